using System.Linq;
using AppKit;
using Foundation;

namespace MsgViewer
{
	// Each row is a checkbox. Checking a node checks all below it; each ancestor is then checked (2),
	// unchecked (1) or mixed (3) by its children, the states that GetSelectedItems and DeleteNodes read.
	public class TreeDelegate : NSOutlineViewDelegate
	{
		readonly TreeDataSource dataSource;

		public TreeDelegate (TreeDataSource dataSource)
		{
			this.dataSource = dataSource;
		}

		public override NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
		{
			Node node = (Node)item;
			NSButton check = new NSButton ();
			check.SetButtonType (NSButtonType.Switch);
			check.Title = node.itemFlag == 1 ? node.Name + " (" + node.fileCount + ")" : node.Name;
			check.State = node.State == 2 ? NSCellStateValue.On : node.State == 3 ? NSCellStateValue.Mixed : NSCellStateValue.Off;
			check.Activated += delegate {
				SetState (node, check.State == NSCellStateValue.On ? 2 : 1);
				for (Node parent = node.Parent; parent != null; parent = parent.Parent) {
					if (parent.leaf.All (x => x.State == 2)) {
						parent.State = 2;
					} else if (parent.leaf.All (x => x.State == 1)) {
						parent.State = 1;
					} else {
						parent.State = 3;
					}
				}
				outlineView.ReloadData ();
			};
			return check;
		}

		void SetState (Node node, int state)
		{
			node.State = state;
			foreach (Node nx in node.leaf) {
				SetState (nx, state);
			}
		}
	}
}
