using System.Collections.Generic;
using Foundation;

namespace MsgViewer
{
	// An item of the tree: itemFlag 1 is a folder, 2 a file; State 1 unchecked, 2 checked, 3 mixed.
	public class Node : NSObject
	{
		public Node (string name, string fullName, string root, int itemFlag, int fileCount)
		{
			Name = name;
			FullName = fullName;
			this.root = root;
			this.itemFlag = itemFlag;
			this.fileCount = fileCount;
		}

		public string Name { get; set; }
		public string FullName { get; set; }
		public string root { get; set; }
		public int itemFlag { get; set; }
		public int fileCount { get; set; }
		public Node Parent { get; set; }
		public int State { get; set; }
		public List<Node> leaf { get; } = new List<Node> ();
		public List<Node> NodeList => leaf;
		public bool HasChildren => leaf.Count > 0;
	}
}
