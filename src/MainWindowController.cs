using System;
using Foundation;
using AppKit;

namespace MsgViewer
{
	// The main window: its toolbar items act on the content ViewController.
	[Register ("MainWindowController")]
	public class MainWindowController : NSWindowController
	{
		public MainWindowController (IntPtr handle) : base (handle)
		{
		}

		ViewController Content => (ViewController)ContentViewController;

		[Action ("AddFiles:")]
		void AddFiles (NSObject sender)
		{
			Content.AddFiles (sender);
		}

		[Action ("AddFolder:")]
		void AddFolder (NSObject sender)
		{
			Content.AddFolder (sender);
		}

		[Action ("RemoveItem:")]
		void RemoveItem (NSObject sender)
		{
			Content.RemoveItem (sender);
		}

		[Action ("Save:")]
		void Save (NSObject sender)
		{
			ContentViewController.PresentViewControllerAsSheet ((NSViewController)Storyboard.InstantiateControllerWithIdentifier ("SaveDlg"));
		}
	}
}
