// Stand-in for macOS's AppKit (Xamarin.Mac): a plain, headless replacement holding only the members
// that MsgViewer calls, each doing the least that lets the program run. Modal panels and alerts
// print what they show and read their answer from standard input (see NSApplication). See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;

namespace AppKit
{
	public enum NSCellStateValue { Mixed = -1, Off = 0, On = 1 }

	public enum NSWindowButton { CloseButton, MiniaturizeButton, ZoomButton }

	public enum NSAlertStyle { Warning, Informational, Critical }

	public enum NSImageName { Caution, Go }

	public enum NSButtonType { Switch }

	public class NSImage : NSObject
	{
		public static NSImage ImageNamed (NSImageName name) => new NSImage ();
	}

	public class NSColor : NSObject
	{
		NSColor (string name) { Name = name; }
		public string Name { get; }

		public static NSColor Gray { get; } = new NSColor ("Gray");
		public static NSColor DarkGray { get; } = new NSColor ("DarkGray");
		public static NSColor LightGray { get; } = new NSColor ("LightGray");
		public static NSColor SystemGray { get; } = new NSColor ("SystemGray");
	}

	public class NSAppearance : NSObject
	{
		public string Name { get; internal set; }
	}

	public class NSView : NSObject
	{
		public NSWindow Window { get; internal set; }
		public string ToolTip { get; set; }
		public bool Hidden { get; set; }

		// Dark when the environment variable AppleInterfaceStyle is "Dark", as macOS's setting would be.
		public NSAppearance GetEffectiveAppearance ()
		{
			bool dark = Environment.GetEnvironmentVariable ("AppleInterfaceStyle") == "Dark";
			return new NSAppearance { Name = dark ? "NSAppearanceNameDarkAqua" : "NSAppearanceNameAqua" };
		}
	}

	public class NSScrollView : NSView { }

	public class NSSplitView : NSView { }

	public class NSBox : NSView
	{
		public NSColor FillColor { get; set; }
	}

	public class NSControl : NSView
	{
		public string StringValue { get; set; } = "";
		public bool Enabled { get; set; } = true;
		public event EventHandler Activated;

		public double DoubleValue {
			get { double.TryParse (StringValue, out double d); return d; }
			set { StringValue = value.ToString (); }
		}

		internal void RaiseActivated () => Activated?.Invoke (this, EventArgs.Empty);
	}

	public class NSTextField : NSControl { }

	public class NSButton : NSControl
	{
		public string Title { get; set; } = "";
		public NSCellStateValue State { get; set; }

		public void SetButtonType (NSButtonType type)
		{
		}
	}

	public class NSPopUpButton : NSButton
	{
		internal readonly List<string> Items = new List<string> ();
		public nint IndexOfSelectedItem { get; internal set; }
	}

	public class NSDatePicker : NSControl
	{
		public NSDate DateValue { get; set; } = new NSDate (DateTime.Today);
	}

	public class NSProgressIndicator : NSView
	{
		public double DoubleValue { get; set; }
		public void StartAnimation (NSObject sender) { }
		public void StopAnimation (NSObject sender) { }
	}

	public class NSTextStorage : NSObject
	{
		public NSMutableString MutableString { get; } = new NSMutableString ();
	}

	public class NSTextView : NSView
	{
		public NSColor BackgroundColor { get; set; }
		public NSTextStorage TextStorage { get; } = new NSTextStorage ();
	}

	public class NSTabViewItem : NSObject { }

	public class NSTabView : NSView
	{
		internal readonly List<NSTabViewItem> Items = new List<NSTabViewItem> ();
		public NSTabViewItem Selected { get; private set; }

		public NSTabViewItem Item (nint index) => Items [(int)index];
		public void Select (NSTabViewItem item) { Selected = item; }
	}

	public class NSTableColumn : NSObject
	{
		public string Identifier { get; set; }
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount (NSTableView tableView) => 0;
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	public class NSTableView : NSControl
	{
		internal readonly List<NSTableColumn> Columns = new List<NSTableColumn> ();
		public NSTableViewDataSource DataSource { get; set; }
		public NSTableViewDelegate Delegate { get; set; }
		public nint ClickedRow { get; internal set; } = -1;

		public void ReloadData () { }
		public void ScrollRowToVisible (nint row) { }

		internal virtual int RowCount => DataSource == null ? 0 : (int)DataSource.GetRowCount (this);
		internal virtual NSView CellView (NSTableColumn column, int row) => Delegate?.GetViewForItem (this, column, row);
		internal virtual int Level (int row) => 0;
	}

	public class NSOutlineViewDataSource : NSObject
	{
		public virtual nint GetChildrenCount (NSOutlineView outlineView, NSObject item) => 0;
		public virtual NSObject GetChild (NSOutlineView outlineView, nint childIndex, NSObject item) => null;
		public virtual bool ItemExpandable (NSOutlineView outlineView, NSObject item) => false;
	}

	public class NSOutlineViewDelegate : NSObject
	{
		public virtual NSView GetView (NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
	}

	// Rows are the data source's top items, each followed by the children of an expanded item.
	public class NSOutlineView : NSTableView
	{
		readonly HashSet<NSObject> expanded = new HashSet<NSObject> ();
		public new NSOutlineViewDataSource DataSource { get; set; }
		public new NSOutlineViewDelegate Delegate { get; set; }

		public void ExpandItem (NSObject item, bool expandChildren)
		{
			if (item != null && DataSource.ItemExpandable (this, item))
				expanded.Add (item);
		}

		public NSObject ItemAtRow (nint row)
		{
			var rows = Rows ();
			return row >= 0 && row < rows.Count ? rows [(int)row].item : null;
		}

		List<(NSObject item, int level)> Rows ()
		{
			var rows = new List<(NSObject, int)> ();
			if (DataSource != null)
				AddRows (null, 0, rows);
			return rows;
		}

		void AddRows (NSObject parent, int level, List<(NSObject, int)> rows)
		{
			nint count = DataSource.GetChildrenCount (this, parent);
			for (nint i = 0; i < count; i++) {
				NSObject child = DataSource.GetChild (this, i, parent);
				rows.Add ((child, level));
				if (expanded.Contains (child))
					AddRows (child, level + 1, rows);
			}
		}

		internal override int RowCount => Rows ().Count;
		internal override NSView CellView (NSTableColumn column, int row) => Delegate?.GetView (this, column, ItemAtRow (row));
		internal override int Level (int row) => Rows () [row].level;
	}

	public class NSToolbarItem : NSObject
	{
		public string Label { get; set; }
	}

	public class NSWindow : NSObject
	{
		readonly NSButton closeButton = new NSButton ();
		public string Title { get; set; } = "";

		public NSButton StandardWindowButton (NSWindowButton button) => closeButton;
	}

	public class NSAlert : NSObject
	{
		readonly List<string> buttons = new List<string> ();
		public NSAlertStyle AlertStyle { get; set; }
		public NSImage Icon { get; set; }
		public string MessageText { get; set; } = "";
		public string InformativeText { get; set; } = "";

		public NSButton AddButton (string title)
		{
			buttons.Add (title);
			return new NSButton { Title = title };
		}

		// Prints the alert and reads the title of the button to press; an empty line presses the first.
		public nint RunModal ()
		{
			if (buttons.Count == 0)
				buttons.Add ("OK");
			Console.WriteLine ("alert: " + MessageText + " | " + InformativeText + " | " + string.Join ("/", buttons));
			string answer = NSApplication.ReadAnswer ();
			int index = buttons.FindIndex (b => string.Equals (b, answer, StringComparison.OrdinalIgnoreCase));
			return 1000 + Math.Max (index, 0);
		}
	}

	public class NSOpenPanel : NSObject
	{
		public static NSOpenPanel OpenPanel => new NSOpenPanel ();
		public bool CanChooseFiles { get; set; } = true;
		public bool CanChooseDirectories { get; set; }
		public bool AllowsMultipleSelection { get; set; }
		public string[] AllowedFileTypes { get; set; }
		public NSUrl[] Urls { get; private set; } = new NSUrl[0];

		// Prints the panel and reads the chosen paths, separated by ";"; an empty line is Cancel (0).
		// Only existing paths that the panel allows are returned.
		public nint RunModal ()
		{
			Console.WriteLine ("open panel:");
			string answer = NSApplication.ReadAnswer ();
			if (answer.Trim ().Length == 0)
				return 0;
			Urls = answer.Split (';').Select (p => p.Trim ()).Where (Allowed).Select (p => new NSUrl (p)).ToArray ();
			return 1;
		}

		bool Allowed (string path)
		{
			if (Directory.Exists (path))
				return CanChooseDirectories;
			return File.Exists (path) && CanChooseFiles && (AllowedFileTypes == null ||
				AllowedFileTypes.Any (t => path.EndsWith ("." + t, StringComparison.OrdinalIgnoreCase)));
		}
	}
}
