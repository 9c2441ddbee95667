using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace MsgViewer.Tests
{
	// Starts the program with a home folder of its own (holding Desktop) and types lines to it.
	public sealed class Session
	{
		public readonly string Home = Directory.CreateTempSubdirectory ("msgviewer").FullName;

		public Session ()
		{
			Directory.CreateDirectory (Desktop);
		}

		public string Desktop => Path.Combine (Home, "Desktop");
		public string LogFolder => Path.Combine (Desktop, "TalsaTix", "MsgViewer");

		public Process Start (string appearance = null)
		{
			var info = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "MsgViewer.dll")) {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			info.Environment ["HOME"] = Home;
			info.Environment.Remove ("XDG_CONFIG_HOME");
			info.Environment.Remove ("AppleInterfaceStyle");
			if (appearance != null)
				info.Environment ["AppleInterfaceStyle"] = appearance;
			return Process.Start (info);
		}

		// Types the lines, ends the input and returns all that the program printed.
		public string Run (params string[] lines)
		{
			using Process p = Start ();
			return Finish (p, lines);
		}

		public static string Finish (Process p, params string[] lines)
		{
			foreach (string line in lines)
				p.StandardInput.WriteLine (line);
			p.StandardInput.Close ();
			string output = p.StandardOutput.ReadToEnd ();
			Assert.True (p.WaitForExit (60000));
			return output;
		}

		public string Folder (string name)
		{
			return Directory.CreateDirectory (Path.Combine (Home, name)).FullName;
		}

		// Writes a message; an attachment name makes it multipart with that attachment.
		public static string Eml (string folder, string name, string from, string to, string subject = "Hello",
			string date = "10 Mar 2025", string more = "", string attachment = null, string body = "Hi there.")
		{
			Directory.CreateDirectory (folder);
			string text = "From: " + from + "\nTo: " + to + "\nSubject: " + subject + "\nDate: Mon, " + date +
				" 10:00:00 +0000\n" + more + "MIME-Version: 1.0\n";
			text += attachment == null ? "Content-Type: text/plain\n\n" + body + "\n" :
				"Content-Type: multipart/mixed; boundary=\"b\"\n\n--b\nContent-Type: text/plain\n\n" + body +
				"\n--b\nContent-Type: text/plain\nContent-Disposition: attachment; filename=\"" + attachment + "\"\n\ndata\n--b--\n";
			string path = Path.Combine (folder, name);
			File.WriteAllText (path, text);
			return path;
		}

		// The addresses of a CSV file that the extraction wrote, in order; none when it is missing.
		public static string Addresses (string file)
		{
			if (!File.Exists (file))
				return "";
			string[] lines = File.ReadAllLines (file);
			Assert.Equal ("Email Address, Display Name, Email String", lines [0]);
			return string.Join (" ", lines.Skip (1).Select (l => l.Split (',') [0]));
		}
	}
}
