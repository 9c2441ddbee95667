using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using AppKit;

namespace MsgViewer
{
	// The save sheet: the destination and the filters of the extraction, handed on through Constants.
	public partial class SaveDlgController : NSViewController
	{
		public SaveDlgController (IntPtr handle) : base (handle)
		{
		}

		partial void BrowseClick (Foundation.NSObject sender)
		{
			try {
				NSOpenPanel dlg = NSOpenPanel.OpenPanel;
				dlg.CanChooseFiles = false;
				dlg.CanChooseDirectories = true;
				dlg.AllowsMultipleSelection = false;
				if (dlg.RunModal () == 1 && dlg.Urls.Length > 0) {
					DestPathText.StringValue = dlg.Urls [0].Path;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in SDC.BC01");
			}
		}

		partial void CancelClick (Foundation.NSObject sender)
		{
			DismissViewController (this);
		}

		// Sets the destination and the filters, then asks the ViewController whether to go on
		// ("From SaveDlg Prep" sets iContinueFlag to 1 when nothing is selected), and starts the run.
		partial void SaveClick (Foundation.NSObject sender)
		{
			try {
				if (DestPathText.StringValue.Trim ().Length == 0) {
					new NSAlert() {
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Please select a destination folder.",
						MessageText = "Destination Missing"
					}.RunModal();
					return;
				}

				Constants.savingDestPath = DestPathText.StringValue;
				Constants.FilterRoot = Flag (FilterCheck);
				Constants.Check1 = Flag (FromCheck);
				Constants.Check11 = Flag (FromFilterCheck);
				Constants.Check1Text = FromText.StringValue;
				Constants.Check2 = Flag (ToCheck);
				Constants.Check21 = Flag (ToFilterCheck);
				Constants.ToList = Terms (ToText);
				Constants.Check3 = Flag (CcCheck);
				Constants.Check31 = Flag (CcFilterCheck);
				Constants.CcList = Terms (CcText);
				Constants.Check4 = Flag (BccCheck);
				Constants.Check41 = Flag (BccFilterCheck);
				Constants.BccList = Terms (BccText);
				Constants.Check5 = Flag (SubjectCheck);
				Constants.Check51 = Flag (SubjectFilterCheck);
				Constants.Check5Text = SubjectText.StringValue;
				Constants.Check6 = Flag (SizeCheck);
				Constants.Check6SizeDouble = SizeText.DoubleValue;
				// The pop-up lists KB, then MB: size type 1 and 2.
				Constants.Check6SizeType = (int)SizeUnitPopUp.IndexOfSelectedItem + 1;
				Constants.Check7 = Flag (DateCheck);
				Constants.Check8SDate = (DateTime)StartDatePicker.DateValue;
				Constants.Check8EDate = (DateTime)EndDatePicker.DateValue;
				Constants.Check8 = Flag (AttachmentCheck);

				Constants.iContinueFlag = 0;
				NSNotificationCenter.DefaultCenter.PostNotificationName ("From SaveDlg Prep", null);
				if (Constants.iContinueFlag == 1) {
					return;
				}
				DismissViewController (this);
				NSNotificationCenter.DefaultCenter.PostNotificationName ("From SaveDlg", null);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in SDC.SC01");
			}
		}

		static int Flag (NSButton check)
		{
			return check.State == NSCellStateValue.On ? 1 : 0;
		}

		// The text split at commas, each term trimmed.
		static List<string> Terms (NSTextField text)
		{
			return text.StringValue.Split (',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries).ToList ();
		}
	}
}
