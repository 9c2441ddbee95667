// Stand-in for macOS's application host (Xamarin.Mac): loads Main.storyboard, runs the main queue,
// and replaces the person at the screen with lines read from standard input. See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	// The main thread's queue. BackgroundWorker reports each worker's start and end here, so the
	// queue knows when workers run.
	class MainQueue : SynchronizationContext
	{
		internal static MainQueue Instance;
		readonly Queue<Action> queue = new Queue<Action> ();
		int operations;

		internal static void Post (Action action)
		{
			if (Instance == null) {
				action ();
				return;
			}
			lock (Instance.queue) {
				Instance.queue.Enqueue (action);
				Monitor.PulseAll (Instance.queue);
			}
		}

		public override void Post (SendOrPostCallback d, object state) => Post (() => d (state));

		public override void OperationStarted ()
		{
			lock (queue)
				operations++;
		}

		public override void OperationCompleted ()
		{
			lock (queue) {
				operations--;
				Monitor.PulseAll (queue);
			}
		}

		internal void RunPending ()
		{
			while (true) {
				Action action;
				lock (queue) {
					if (queue.Count == 0)
						return;
					action = queue.Dequeue ();
				}
				action ();
			}
		}

		// Returns when no worker runs and the queue is empty.
		internal void WaitIdle ()
		{
			while (true) {
				RunPending ();
				lock (queue) {
					if (queue.Count == 0 && operations == 0)
						return;
					if (queue.Count == 0)
						Monitor.Wait (queue);
				}
			}
		}
	}

	public class NSViewController : NSObject
	{
		public NSViewController (IntPtr handle) : base (handle) { }

		public NSView View { get; set; }
		public NSStoryboard Storyboard { get; internal set; }
		public virtual NSObject RepresentedObject { get; set; }

		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear () { }
		public virtual void ViewWillDisappear () { }

		public void PresentViewControllerAsSheet (NSViewController controller)
		{
			NSApplication.Sheet = controller;
			controller.ViewDidLoad ();
			controller.ViewWillAppear ();
		}

		public void DismissViewController (NSViewController controller)
		{
			if (NSApplication.Sheet == controller)
				NSApplication.Sheet = null;
		}
	}

	public class NSWindowController : NSObject
	{
		public NSWindowController (IntPtr handle) : base (handle) { }

		public NSWindow Window { get; set; }
		public NSViewController ContentViewController { get; set; }
		public NSStoryboard Storyboard { get; internal set; }
	}

	// Every element with an id whose name is an AppKit class (outlineView: NSOutlineView, ...) is one
	// object; a customClass is the class registered under that name, built through its (IntPtr)
	// constructor. Outlets, actions, table columns, tab items and the window's content are joined.
	public class NSStoryboard : NSObject
	{
		readonly XDocument document;
		internal readonly Dictionary<NSObject, List<NSObject>> SceneObjects = new Dictionary<NSObject, List<NSObject>> ();

		internal NSStoryboard (string path) { document = XDocument.Load (path); }

		internal NSObject InstantiateInitialController () => Build (ById ((string)document.Root.Attribute ("initialViewController")));

		public NSObject InstantiateControllerWithIdentifier (string identifier) =>
			Build (document.Descendants ().First (e => (string)e.Attribute ("storyboardIdentifier") == identifier));

		XElement ById (string id) => document.Descendants ().First (e => (string)e.Attribute ("id") == id);

		NSObject Build (XElement scene)
		{
			var objects = new Dictionary<string, NSObject> ();
			var byElement = new Dictionary<XElement, NSObject> ();
			foreach (XElement e in scene.DescendantsAndSelf ().Where (e => e.Attribute ("id") != null)) {
				NSObject obj = Create (e);
				if (obj == null)
					continue;
				objects [(string)e.Attribute ("id")] = obj;
				byElement [e] = obj;
				foreach (XAttribute a in e.Attributes ()) {
					PropertyInfo p = obj.GetType ().GetProperty (char.ToUpper (a.Name.LocalName [0]) + a.Name.LocalName.Substring (1));
					if (p != null && p.PropertyType == typeof (string) && p.CanWrite)
						p.SetValue (obj, a.Value);
				}
				if (obj is NSPopUpButton popUp)
					popUp.Items.AddRange (e.Descendants ("menuItem").Select (m => (string)m.Attribute ("title")));
				NSObject owner = e.Ancestors ().Where (byElement.ContainsKey).Select (x => byElement [x]).FirstOrDefault ();
				string key = (string)e.Attribute ("key");
				if (owner is NSViewController vc && key == "view")
					vc.View = (NSView)obj;
				else if (owner is NSWindowController wc && key == "window")
					wc.Window = (NSWindow)obj;
				else if (owner is NSTableView table && obj is NSTableColumn column)
					table.Columns.Add (column);
				else if (owner is NSTabView tabView && obj is NSTabViewItem item)
					tabView.Items.Add (item);
			}

			NSObject controller = byElement [scene];
			foreach (XElement connections in scene.Descendants ("connections")) {
				NSObject owner = byElement [connections.Parent];
				foreach (XElement c in connections.Elements ()) {
					if (c.Name == "outlet") {
						owner.GetType ().GetProperty ((string)c.Attribute ("property"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
							.SetValue (owner, objects [(string)c.Attribute ("destination")]);
					} else if (c.Name == "action") {
						owner.Target = objects [(string)c.Attribute ("target")];
						owner.Action = (string)c.Attribute ("selector");
					} else if (c.Name == "segue" && (string)c.Attribute ("relationship") == "window.shadowedContentViewController") {
						var wc = (NSWindowController)owner;
						wc.ContentViewController = (NSViewController)Build (ById ((string)c.Attribute ("destination")));
						wc.ContentViewController.View.Window = wc.Window;
					}
				}
			}
			if (controller is NSViewController v)
				v.Storyboard = this;
			if (controller is NSWindowController w)
				w.Storyboard = this;
			SceneObjects [controller] = objects.Values.ToList ();
			foreach (NSObject obj in objects.Values)
				obj.AwakeFromNib ();
			return controller;
		}

		static NSObject Create (XElement e)
		{
			string name = (string)e.Attribute ("customClass");
			Type type = name != null
				? AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => a.GetTypes ())
					.First (t => t.GetCustomAttribute<RegisterAttribute> (false)?.Name == name)
				: typeof (NSObject).Assembly.GetType ("AppKit.NS" + char.ToUpper (e.Name.LocalName [0]) + e.Name.LocalName.Substring (1));
			if (type == null)
				return null;
			if (type.GetConstructor (new [] { typeof (IntPtr) }) != null)
				return (NSObject)Activator.CreateInstance (type, IntPtr.Zero);
			return (NSObject)Activator.CreateInstance (type);
		}
	}

	public static class NSApplication
	{
		static NSWindowController windowController;
		internal static NSViewController Sheet;

		public static void Init ()
		{
		}

		// Reads one line of standard input as the answer to a modal panel or alert.
		internal static string ReadAnswer () => Console.ReadLine () ?? "";

		public static void Main (string[] args)
		{
			var queue = new MainQueue ();
			SynchronizationContext.SetSynchronizationContext (queue);
			MainQueue.Instance = queue;
			var storyboard = new NSStoryboard (Path.Combine (AppContext.BaseDirectory, "Main.storyboard"));
			windowController = (NSWindowController)storyboard.InstantiateInitialController ();
			windowController.ContentViewController.ViewDidLoad ();
			windowController.ContentViewController.ViewWillAppear ();

			while (true) {
				queue.RunPending ();
				string line = Console.ReadLine ();
				if (line == null)
					break;
				line = line.Trim ();
				if (line.Length == 0 || line.StartsWith ("#"))
					continue;
				try {
					Execute (line, queue);
				} catch (Exception e) {
					Console.WriteLine ("error: " + line + ": " + e.Message);
				}
			}
			queue.WaitIdle ();
		}

		static void Execute (string line, MainQueue queue)
		{
			string[] words = line.Split (' ', 2);
			string rest = words.Length > 1 ? words [1].Trim () : "";
			int row = -1;
			string[] last = rest.Split (' ');
			if (words [0] != "type" && last.Length > 1 && int.TryParse (last [last.Length - 1], out int number)) {
				row = number;
				rest = string.Join (" ", last.Take (last.Length - 1));
			}
			switch (words [0]) {
			case "click":
				NSObject control = Find (rest);
				if (control is NSTableView table)
					table.ClickedRow = row;
				Click (control);
				break;
			case "check":
				var tableView = (NSTableView)Find (rest);
				Click (tableView.CellView (tableView.Columns.FirstOrDefault (), row));
				break;
			case "expand":
				var outline = (NSOutlineView)Find (rest);
				outline.ExpandItem (outline.ItemAtRow (row), false);
				break;
			case "type":
				string[] parts = rest.Split (' ', 2);
				string text = parts.Length > 1 ? parts [1] : "";
				NSObject field = Find (parts [0]);
				if (field is NSDatePicker picker)
					picker.DateValue = new NSDate (DateTime.ParseExact (text, "yyyy-MM-dd", null));
				else if (field is NSPopUpButton popUp)
					popUp.IndexOfSelectedItem = popUp.Items.IndexOf (text);
				else
					((NSControl)field).StringValue = text;
				break;
			case "show":
				Console.WriteLine (rest == "window" ? "window: " + windowController.Window.Title : Show (rest, Find (rest)));
				break;
			case "wait":
				queue.WaitIdle ();
				break;
			case "close":
				windowController.Window.StandardWindowButton (NSWindowButton.CloseButton).State = NSCellStateValue.On;
				windowController.ContentViewController.ViewWillDisappear ();
				break;
			default:
				Console.WriteLine ("unknown line: " + line);
				break;
			}
		}

		// An outlet of the front controller, else a toolbar item's label or a button's title.
		static NSObject Find (string name)
		{
			NSObject front = Sheet ?? windowController.ContentViewController;
			PropertyInfo outlet = front.GetType ().GetProperty (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (outlet != null && outlet.GetCustomAttribute<OutletAttribute> () != null)
				return (NSObject)outlet.GetValue (front);
			var scenes = windowController.Storyboard.SceneObjects;
			NSObject found = scenes [front].Concat (scenes [windowController]).FirstOrDefault (o =>
				(o as NSToolbarItem)?.Label == name || (o as NSButton)?.Title == name);
			return found ?? throw new ArgumentException ("no control named " + name);
		}

		// A checkbox toggles; then the control's action is sent to its target and Activated raised.
		static void Click (NSObject control)
		{
			if (control is NSButton button)
				button.State = button.State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			if (control.Target != null) {
				MethodInfo method = control.Target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.First (m => m.GetCustomAttribute<ActionAttribute> ()?.Selector == control.Action);
				method.Invoke (control.Target, new object [] { control });
			}
			(control as NSControl)?.RaiseActivated ();
		}

		static string Show (string name, NSObject obj)
		{
			switch (obj) {
			case NSTableView table:
				var lines = new List<string> ();
				for (int i = 0; i < table.RowCount; i++) {
					var cells = table.Columns.Select (c => Cell (table.CellView (c, i)));
					lines.Add (i + ": " + new string (' ', 2 * table.Level (i)) + string.Join (" | ", cells));
				}
				return name + ":" + (lines.Count == 0 ? "" : "\n" + string.Join ("\n", lines));
			case NSTextView textView:
				return name + ": " + textView.TextStorage.MutableString;
			case NSBox box:
				return name + ": " + box.FillColor?.Name;
			case NSProgressIndicator progress:
				return name + ": " + progress.DoubleValue;
			case NSButton button:
				return name + ": " + button.Enabled;
			case NSControl control:
				return name + ": " + control.StringValue;
			}
			return name + ": " + obj;
		}

		static string Cell (NSView view)
		{
			if (view is NSButton b)
				return (b.State == NSCellStateValue.On ? "[x] " : b.State == NSCellStateValue.Mixed ? "[-] " : "[ ] ") + b.Title;
			return (view as NSControl)?.StringValue ?? "";
		}
	}
}
