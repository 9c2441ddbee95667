using System;
using System.IO;

namespace MsgViewer
{
	// Writes to the log folder that ViewController.ViewWillAppear makes on the Desktop.
	public static class Log
	{
		static readonly object gate = new object ();

		public static void WriteLog (string text)
		{
			Write ("SavingLog.txt", text);
		}

		public static void WriteErrorLog (string text)
		{
			Write ("ErrorLog.txt", DateTime.Now.ToString () + text);
		}

		static void Write (string fileName, string text)
		{
			try {
				string path = Environment.GetFolderPath (Environment.SpecialFolder.Desktop) + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;
				lock (gate) {
					File.AppendAllText (path + "/" + fileName, text + "\n");
				}
			}
			catch {
			}
		}
	}
}
