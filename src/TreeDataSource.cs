using System;
using AppKit;
using Foundation;

namespace MsgViewer
{
	// The root is the only top row; each node's rows are its leaf list.
	public class TreeDataSource : NSOutlineViewDataSource
	{
		public Node Root;

		public TreeDataSource (Node root)
		{
			Root = root;
		}

		public override nint GetChildrenCount (NSOutlineView outlineView, NSObject item)
		{
			return item == null ? 1 : ((Node)item).leaf.Count;
		}

		public override NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item)
		{
			return item == null ? Root : ((Node)item).leaf [(int)childIndex];
		}

		public override bool ItemExpandable (NSOutlineView outlineView, NSObject item)
		{
			return ((Node)item).HasChildren;
		}
	}
}
