using System;
using System.Collections.Generic;
using AppKit;
using Aspose.Email.Mapi;

namespace MsgViewer
{
	// A message row: attachment flag, from, to, subject, date, delivery time, size in KB, message.
	public class Table
	{
		public Table (string first, string second, string third, string forth, string fifth, string sixth, string seventh, MapiMessage eight)
		{
			FirstColumn = first;
			SecondColumn = second;
			ThirdColumn = third;
			ForthColumn = forth;
			FifthColumn = fifth;
			SixthColumn = sixth;
			SeventhColumn = seventh;
			EightColumn = eight;
		}

		public string FirstColumn { get; }
		public string SecondColumn { get; }
		public string ThirdColumn { get; }
		public string ForthColumn { get; }
		public string FifthColumn { get; }
		public string SixthColumn { get; }
		public string SeventhColumn { get; }
		public MapiMessage EightColumn { get; }
	}

	public class TableDataSource : NSTableViewDataSource
	{
		public List<Table> TableList = new List<Table> ();

		public override nint GetRowCount (NSTableView tableView)
		{
			return TableList.Count;
		}
	}

	// Columns Col1 to Col6 show the attachment flag, from, to, subject, date and size.
	public class TableDelegate : NSTableViewDelegate
	{
		readonly TableDataSource dataSource;

		public TableDelegate (TableDataSource dataSource)
		{
			this.dataSource = dataSource;
		}

		public override NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			Table item = dataSource.TableList [(int)row];
			string[] values = { item.FirstColumn, item.SecondColumn, item.ThirdColumn, item.ForthColumn, item.FifthColumn, item.SeventhColumn };
			return new NSTextField { StringValue = values [int.Parse (tableColumn.Identifier.Substring (3)) - 1] ?? "" };
		}
	}
}
