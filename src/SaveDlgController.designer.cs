using Foundation;

namespace MsgViewer
{
	[Register ("SaveDlgController")]
	partial class SaveDlgController
	{
		[Outlet]
		AppKit.NSTextField DestPathText { get; set; }

		[Outlet]
		AppKit.NSButton BrowseButton { get; set; }

		[Outlet]
		AppKit.NSButton FilterCheck { get; set; }

		[Outlet]
		AppKit.NSButton FromCheck { get; set; }

		[Outlet]
		AppKit.NSButton FromFilterCheck { get; set; }

		[Outlet]
		AppKit.NSTextField FromText { get; set; }

		[Outlet]
		AppKit.NSButton ToCheck { get; set; }

		[Outlet]
		AppKit.NSButton ToFilterCheck { get; set; }

		[Outlet]
		AppKit.NSTextField ToText { get; set; }

		[Outlet]
		AppKit.NSButton CcCheck { get; set; }

		[Outlet]
		AppKit.NSButton CcFilterCheck { get; set; }

		[Outlet]
		AppKit.NSTextField CcText { get; set; }

		[Outlet]
		AppKit.NSButton BccCheck { get; set; }

		[Outlet]
		AppKit.NSButton BccFilterCheck { get; set; }

		[Outlet]
		AppKit.NSTextField BccText { get; set; }

		[Outlet]
		AppKit.NSButton SubjectCheck { get; set; }

		[Outlet]
		AppKit.NSButton SubjectFilterCheck { get; set; }

		[Outlet]
		AppKit.NSTextField SubjectText { get; set; }

		[Outlet]
		AppKit.NSButton SizeCheck { get; set; }

		[Outlet]
		AppKit.NSTextField SizeText { get; set; }

		[Outlet]
		AppKit.NSPopUpButton SizeUnitPopUp { get; set; }

		[Outlet]
		AppKit.NSButton DateCheck { get; set; }

		[Outlet]
		AppKit.NSDatePicker StartDatePicker { get; set; }

		[Outlet]
		AppKit.NSDatePicker EndDatePicker { get; set; }

		[Outlet]
		AppKit.NSButton AttachmentCheck { get; set; }

		[Outlet]
		AppKit.NSButton SaveButton { get; set; }

		[Outlet]
		AppKit.NSButton CancelButton { get; set; }

		[Action ("BrowseClick:")]
		partial void BrowseClick (Foundation.NSObject sender);

		[Action ("SaveClick:")]
		partial void SaveClick (Foundation.NSObject sender);

		[Action ("CancelClick:")]
		partial void CancelClick (Foundation.NSObject sender);
	}
}
