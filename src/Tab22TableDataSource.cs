using System;
using System.Collections.Generic;
using AppKit;

namespace MsgViewer
{
	// A row of the saving status: item, total, processed, status.
	public class Tab22Table
	{
		public Tab22Table (string item, string total, string processed, string status)
		{
			Values = new [] { item, total, processed, status };
		}

		public string[] Values { get; }
	}

	public class Tab22TableDataSource : NSTableViewDataSource
	{
		public List<Tab22Table> Tab22TableList = new List<Tab22Table> ();

		public override nint GetRowCount (NSTableView tableView)
		{
			return Tab22TableList.Count;
		}
	}

	// Columns Tab22TableColumn1 to Tab22TableColumn4.
	public class Tab22TableDelegate : NSTableViewDelegate
	{
		readonly Tab22TableDataSource dataSource;

		public Tab22TableDelegate (Tab22TableDataSource dataSource)
		{
			this.dataSource = dataSource;
		}

		public override NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			string[] values = dataSource.Tab22TableList [(int)row].Values;
			return new NSTextField { StringValue = values [int.Parse (tableColumn.Identifier.Substring ("Tab22TableColumn".Length)) - 1] };
		}
	}
}
