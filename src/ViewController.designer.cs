using Foundation;

namespace MsgViewer
{
	[Register ("ViewController")]
	partial class ViewController
	{
		[Outlet]
		AppKit.NSBox Box2 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Col1 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Col2 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Col3 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Col4 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Col5 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Col6 { get; set; }

		[Outlet]
		AppKit.NSTabView DownPaneTab { get; set; }

		[Outlet]
		AppKit.NSTextField FooterLabelText { get; set; }

		[Outlet]
		AppKit.NSView LeftPane { get; set; }

		[Outlet]
		AppKit.NSScrollView LeftPaneTree { get; set; }

		[Outlet]
		AppKit.NSScrollView MailBodyLabel { get; set; }

		[Outlet]
		AppKit.NSTextView MailBodyTextView { get; set; }

		[Outlet]
		AppKit.NSBox MainBox { get; set; }

		[Outlet]
		AppKit.NSProgressIndicator ProgressBar { get; set; }

		[Outlet]
		AppKit.NSTextField ProgressStatusText { get; set; }

		[Outlet]
		AppKit.NSView RightPane { get; set; }

		[Outlet]
		AppKit.NSTableView RPaneTable { get; set; }

		[Outlet]
		AppKit.NSSplitView SplitView { get; set; }

		[Outlet]
		AppKit.NSTextField StatusText { get; set; }

		[Outlet]
		AppKit.NSTabViewItem Tab1 { get; set; }

		[Outlet]
		AppKit.NSTabViewItem Tab11 { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1Att { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1Bcc { get; set; }

		[Outlet]
		AppKit.NSBox Tab1Body { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1BodyLabel { get; set; }

		[Outlet]
		AppKit.NSBox Tab1Box1 { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1Cc { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1Date { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1From { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1Sub { get; set; }

		[Outlet]
		AppKit.NSTextField Tab1To { get; set; }

		[Outlet]
		AppKit.NSTabViewItem Tab2 { get; set; }

		[Outlet]
		AppKit.NSTabViewItem Tab22 { get; set; }

		[Outlet]
		AppKit.NSButton Tab22StopButton { get; set; }

		[Outlet]
		AppKit.NSTableView Tab22Table { get; set; }

		[Outlet]
		AppKit.NSTableColumn Tab22TableColumn1 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Tab22TableColumn2 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Tab22TableColumn3 { get; set; }

		[Outlet]
		AppKit.NSTableColumn Tab22TableColumn4 { get; set; }

		[Outlet]
		AppKit.NSTabViewItem Tab3 { get; set; }

		[Outlet]
		AppKit.NSTabViewItem Tab4 { get; set; }

		[Outlet]
		AppKit.NSTabView TabView { get; set; }

		[Outlet]
		AppKit.NSTableColumn TreeColumn1 { get; set; }

		[Outlet]
		AppKit.NSOutlineView TreeOutlineView { get; set; }

		[Outlet]
		AppKit.NSProgressIndicator WaitCursor { get; set; }

		[Action ("Tab22StopClick:")]
		partial void Tab22StopClick (Foundation.NSObject sender);

		[Action ("TableViewClick:")]
		partial void TableViewClick (Foundation.NSObject sender);

		[Action ("TreeOutlineViewClick:")]
		partial void TreeOutlineViewClick (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (Col1 != null) {
				Col1.Dispose ();
				Col1 = null;
			}

			if (Col2 != null) {
				Col2.Dispose ();
				Col2 = null;
			}

			if (Col3 != null) {
				Col3.Dispose ();
				Col3 = null;
			}

			if (Col4 != null) {
				Col4.Dispose ();
				Col4 = null;
			}

			if (Col5 != null) {
				Col5.Dispose ();
				Col5 = null;
			}

			if (Col6 != null) {
				Col6.Dispose ();
				Col6 = null;
			}

			if (DownPaneTab != null) {
				DownPaneTab.Dispose ();
				DownPaneTab = null;
			}

			if (FooterLabelText != null) {
				FooterLabelText.Dispose ();
				FooterLabelText = null;
			}

			if (LeftPane != null) {
				LeftPane.Dispose ();
				LeftPane = null;
			}

			if (LeftPaneTree != null) {
				LeftPaneTree.Dispose ();
				LeftPaneTree = null;
			}

			if (MailBodyLabel != null) {
				MailBodyLabel.Dispose ();
				MailBodyLabel = null;
			}

			if (MailBodyTextView != null) {
				MailBodyTextView.Dispose ();
				MailBodyTextView = null;
			}

			if (MainBox != null) {
				MainBox.Dispose ();
				MainBox = null;
			}

			if (ProgressBar != null) {
				ProgressBar.Dispose ();
				ProgressBar = null;
			}

			if (ProgressStatusText != null) {
				ProgressStatusText.Dispose ();
				ProgressStatusText = null;
			}

			if (RightPane != null) {
				RightPane.Dispose ();
				RightPane = null;
			}

			if (RPaneTable != null) {
				RPaneTable.Dispose ();
				RPaneTable = null;
			}

			if (SplitView != null) {
				SplitView.Dispose ();
				SplitView = null;
			}

			if (StatusText != null) {
				StatusText.Dispose ();
				StatusText = null;
			}

			if (Tab1 != null) {
				Tab1.Dispose ();
				Tab1 = null;
			}

			if (Tab11 != null) {
				Tab11.Dispose ();
				Tab11 = null;
			}

			if (Tab1Att != null) {
				Tab1Att.Dispose ();
				Tab1Att = null;
			}

			if (Tab1Bcc != null) {
				Tab1Bcc.Dispose ();
				Tab1Bcc = null;
			}

			if (Tab1Body != null) {
				Tab1Body.Dispose ();
				Tab1Body = null;
			}

			if (Tab1BodyLabel != null) {
				Tab1BodyLabel.Dispose ();
				Tab1BodyLabel = null;
			}

			if (Tab1Cc != null) {
				Tab1Cc.Dispose ();
				Tab1Cc = null;
			}

			if (Tab1Date != null) {
				Tab1Date.Dispose ();
				Tab1Date = null;
			}

			if (Tab1From != null) {
				Tab1From.Dispose ();
				Tab1From = null;
			}

			if (Tab1Sub != null) {
				Tab1Sub.Dispose ();
				Tab1Sub = null;
			}

			if (Tab1To != null) {
				Tab1To.Dispose ();
				Tab1To = null;
			}

			if (Tab2 != null) {
				Tab2.Dispose ();
				Tab2 = null;
			}

			if (Tab22 != null) {
				Tab22.Dispose ();
				Tab22 = null;
			}

			if (Tab22StopButton != null) {
				Tab22StopButton.Dispose ();
				Tab22StopButton = null;
			}

			if (Tab22Table != null) {
				Tab22Table.Dispose ();
				Tab22Table = null;
			}

			if (Tab22TableColumn1 != null) {
				Tab22TableColumn1.Dispose ();
				Tab22TableColumn1 = null;
			}

			if (Tab22TableColumn2 != null) {
				Tab22TableColumn2.Dispose ();
				Tab22TableColumn2 = null;
			}

			if (Tab22TableColumn3 != null) {
				Tab22TableColumn3.Dispose ();
				Tab22TableColumn3 = null;
			}

			if (Tab22TableColumn4 != null) {
				Tab22TableColumn4.Dispose ();
				Tab22TableColumn4 = null;
			}

			if (Tab3 != null) {
				Tab3.Dispose ();
				Tab3 = null;
			}

			if (Tab4 != null) {
				Tab4.Dispose ();
				Tab4 = null;
			}

			if (TabView != null) {
				TabView.Dispose ();
				TabView = null;
			}

			if (TreeColumn1 != null) {
				TreeColumn1.Dispose ();
				TreeColumn1 = null;
			}

			if (TreeOutlineView != null) {
				TreeOutlineView.Dispose ();
				TreeOutlineView = null;
			}

			if (WaitCursor != null) {
				WaitCursor.Dispose ();
				WaitCursor = null;
			}

			if (Tab1Box1 != null) {
				Tab1Box1.Dispose ();
				Tab1Box1 = null;
			}

			if (Box2 != null) {
				Box2.Dispose ();
				Box2 = null;
			}
		}
	}
}
