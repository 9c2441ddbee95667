// Stand-in for macOS's Foundation (Xamarin.Mac): a plain, headless replacement holding only the
// members that MsgViewer calls. See README.
using System;
using System.Collections.Generic;

namespace Foundation
{
	/// <summary>
	/// Imitations of Foundation attributes, object wrappers and a notification center, with
	/// main-thread work handed to AppKit.MainQueue.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage (AttributeTargets.Property)]
	public class OutletAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Method)]
	public class ActionAttribute : Attribute
	{
		public ActionAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public class NSObject : IDisposable
	{
		// The storyboard's <action selector target> of a control or toolbar item.
		internal NSObject Target;
		internal string Action;

		public NSObject ()
		{
		}

		protected NSObject (IntPtr handle)
		{
		}

		public virtual void AwakeFromNib ()
		{
		}

		public void BeginInvokeOnMainThread (Action action)
		{
			AppKit.MainQueue.Post (action);
		}

		public void Dispose ()
		{
		}
	}

	public class NSString : NSObject
	{
		protected string value;

		public NSString (string value) { this.value = value; }

		public static explicit operator NSString (string value) => new NSString (value);

		public override string ToString () => value;
	}

	public class NSMutableString : NSString
	{
		public NSMutableString () : base ("") { }

		public void SetString (string value) { this.value = value; }
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string path) { Path = path; }
		public string Path { get; }
	}

	public class NSDate : NSObject
	{
		readonly DateTime value;

		public NSDate (DateTime value) { this.value = value; }

		public static explicit operator DateTime (NSDate date) => date.value;
	}

	public class NSNotification : NSObject
	{
		public NSNotification (string name) { Name = name; }
		public string Name { get; }
	}

	// Delivers a posted notification at once to every observer of its name, on the posting thread.
	public class NSNotificationCenter : NSObject
	{
		public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter ();

		readonly List<(string name, Action<NSNotification> handler)> observers = new List<(string, Action<NSNotification>)> ();

		public NSObject AddObserver (NSString name, Action<NSNotification> handler)
		{
			observers.Add ((name.ToString (), handler));
			return new NSObject ();
		}

		/// <summary>
		/// Unlike Foundation, where the posted object travels with the notification, obj is ignored
		/// here and each handler gets a new NSNotification holding only the name.
		/// </summary>
		public void PostNotificationName (string name, NSObject obj)
		{
			foreach (var o in observers.ToArray ()) {
				if (o.name == name)
					o.handler (new NSNotification (name));
			}
		}
	}
}
