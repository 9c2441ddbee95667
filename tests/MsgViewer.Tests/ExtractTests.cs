/*
 * End-to-end tests drive the app through a Session, whose Run feeds it script lines (click, type,
 * check, wait, show) and returns the text it prints. Each test writes .eml files, runs an
 * extraction, then checks that text for alerts, table rows and progress, and reads the CSV files
 * and SavingLog.txt the run produced. Extract holds the script the tests share, from adding a
 * folder to showing the result table. The stop test starts its own process instead, so it can read
 * progress while the run is still going.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace MsgViewer.Tests
{
	public class ExtractTests : IDisposable
	{
		readonly Session s = new Session ();

		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own Session home, and
		/// that home is deleted after the test.
		/// </summary>
		public void Dispose () => Directory.Delete (s.Home, true);

		/// <summary>
		/// Single throws unless the run made exactly one folder inside out, so reading Out also
		/// checks that one run wrote output.
		/// </summary>
		string Out => Directory.GetDirectories (s.Folder ("out")).Single ();

		// Adds the folder, checks row 1, fills the save sheet and runs the extraction to its end.
		string Extract (string folder, params string[] sheet)
		{
			string[] lines = { "click Add Folder", folder, "wait", "check TreeOutlineView 1", "click Save", "type DestPathText " + s.Folder ("out") };
			// The two empty lines come after the run ends, where the first test sees both a
			// completion alert and a trial alert.
			return s.Run (lines.Concat (sheet).Concat (new [] { "click SaveButton", "wait", "", "", "show Tab22Table" }).ToArray ());
		}

		[Fact]
		public void ExtractsTheAddressesOfCheckedItems ()
		{
			string mail = s.Folder ("mail");
			Session.Eml (mail, "a.eml", "Ann, Lee <ann@x.org>", "bob@x.org, cy@x.org", more: "Cc: dee@x.org\nBcc: eve@x.org\n");
			Session.Eml (Path.Combine (mail, "sub"), "b.eml", "fay@x.org", "gus@x.org");
			string file = Session.Eml (s.Folder ("single"), "c.eml", "hal@x.org", "ivy@x.org");
			string output = s.Run ("click Add Folder", mail, "wait", "click Add Files", file,
				"check TreeOutlineView 1", "check TreeOutlineView 3",
				"click Save", "type DestPathText " + s.Folder ("out"), "click SaveButton", "wait", "", "",
				"show Tab22Table", "show ProgressBar");
			Assert.Contains ("alert: Conversion Complete | Eml file processing is completed successfully.", output);
			Assert.Contains ("alert: Trial version", output);
			// Each row reads path | total | processed | status: one row per folder, plus one row
			// for the file added on its own.
			Assert.Contains ("Tab22Table:\n0: " + mail + " | 1 | 1 | Complete\n1: " + mail + "/sub | 1 | 1 | Complete\n2: " + file + " | 1 | 1 | Complete\n", output);
			Assert.EndsWith ("ProgressBar: 100\n", output);
			// Row 1 comes after a header. The comma in the display name "Ann, Lee" comes out as a
			// space, which leaves two spaces, so each row still has three columns: address, name
			// and full form.
			Assert.Equal ("ann@x.org,Ann  Lee,\"Ann  Lee\" <ann@x.org>", File.ReadAllLines (Path.Combine (Out, "mail", "From.csv")) [1]);
			Assert.Equal ("bob@x.org cy@x.org", Session.Addresses (Path.Combine (Out, "mail", "To.csv")));
			Assert.Equal ("dee@x.org", Session.Addresses (Path.Combine (Out, "mail", "Cc.csv")));
			Assert.Equal ("eve@x.org", Session.Addresses (Path.Combine (Out, "mail", "Bcc.csv")));
			Assert.Equal ("fay@x.org", Session.Addresses (Path.Combine (Out, "mail", "sub", "From.csv")));
			Assert.Equal ("hal@x.org", Session.Addresses (Path.Combine (Out, "From.csv")));
			string log = File.ReadAllText (Path.Combine (s.LogFolder, "SavingLog.txt"));
			// The 5 for mail counts ann, bob, cy, dee and eve. The total of 9 adds fay and gus
			// from sub and hal and ivy from the single file.
			Assert.Contains ("Folder: " + mail + "\nTotal Eml Files: 1\nProcessed Eml Files: 1\nEmail Addresses Saved : 5\n", log);
			Assert.Contains ("Total Email Address Saved : 9\n", log);
			Assert.Contains ("Conversion completed successfully", log);
		}

		[Fact]
		public void RefusesARunWithoutDestinationOrSelection ()
		{
			// The first SaveButton has no destination and the second has no checked row. Each ""
			// dismisses the alert, and nothing is written to out.
			string output = s.Run ("click Save", "click SaveButton", "", "type DestPathText " + s.Folder ("out"),
				"click SaveButton", "", "click CancelButton", "show window");
			Assert.Contains ("alert: Destination Missing", output);
			Assert.Contains ("alert: Details Missing", output);
			Assert.Empty (Directory.GetFileSystemEntries (s.Folder ("out")));
		}

		[Fact]
		public void WritesEachAddressOncePerFolder ()
		{
			string mail = s.Folder ("mail");
			Session.Eml (mail, "a.eml", "ann@x.org", "bob@x.org");
			// The To line repeats bob, this time with a display name, yet bob appears only once in
			// To.csv.
			Session.Eml (mail, "b.eml", "ann@x.org", "bob@x.org, Bob <bob@x.org>");
			// An address that lies inside one already written is still its own address.
			Session.Eml (mail, "d.eml", "ann@x.org", "joann@x.org, ann@x.org");
			Session.Eml (Path.Combine (mail, "sub"), "c.eml", "ann@x.org", "bob@x.org");
			string output = Extract (mail);
			Assert.Equal ("ann@x.org", Session.Addresses (Path.Combine (Out, "mail", "From.csv")));
			// To.csv holds ann, bob and joann once each. Sorting makes the check independent of
			// the order they are written in.
			Assert.Equal ("ann@x.org bob@x.org joann@x.org", string.Join (" ",
				Session.Addresses (Path.Combine (Out, "mail", "To.csv")).Split (' ').OrderBy (x => x)));
			Assert.Equal ("ann@x.org", Session.Addresses (Path.Combine (Out, "mail", "sub", "From.csv")));
			Assert.Contains ("0: " + mail + " | 3 | 2 | Complete\n", output);
		}

		[Fact]
		public void TrialStopsAfterTwentyFiveAddresses ()
		{
			string mail = s.Folder ("mail");
			// 20 messages with two addresses each. After 12 messages there are 24 addresses, which
			// is under 25, so message 13 is written too (26 in all), and the run stops after it.
			for (int i = 0; i < 20; i++)
				Session.Eml (mail, i + ".eml", "from" + i + "@x.org", "to" + i + "@x.org");
			string output = Extract (mail);
			// The limit is read before each message, so the message that passes 25 is still written.
			Assert.Equal (13, Session.Addresses (Path.Combine (Out, "mail", "From.csv")).Split (' ').Length);
			Assert.Equal (13, Session.Addresses (Path.Combine (Out, "mail", "To.csv")).Split (' ').Length);
			Assert.Contains ("alert: Trial version | This will extract first 25 items in trial edition.", output);
		}

		/// <summary>
		/// Each expected value lists From|To|Cc|Bcc as sorted local parts. INVOICE matches "Invoice
		/// March" and "April invoice" but not "Party". A size of 2 drops message 2, whose
		/// 3000-character attachment makes it larger, while 1 MB keeps all three. The date range
		/// drops the 11 Mar message. With the recipient filters on, From.csv gets no addresses and
		/// only matching recipients are kept.
		/// </summary>
		[Theory]
		[InlineData ("click SubjectCheck|click SubjectFilterCheck|type SubjectText INVOICE", "ann ivy|bob jo|cat|dan")]
		[InlineData ("click SizeCheck|type SizeText 2", "ann ivy|bob jo|cat|dan")]
		[InlineData ("click SizeCheck|type SizeText 1|type SizeUnitPopUp MB", "ann eve ivy|bob fay jo|cat gil|dan")]
		[InlineData ("click DateCheck|type StartDatePicker 2025-03-01|type EndDatePicker 2025-03-10", "ann eve|bob fay|cat gil|dan")]
		[InlineData ("click AttachmentCheck", "eve|fay|gil|")]
		[InlineData ("click FromCheck|click FromFilterCheck|type FromText EVE", "eve|||")]
		[InlineData ("click ToCheck|click ToFilterCheck|type ToText jo, bob|click CcCheck|click CcFilterCheck|type CcText gil|click BccCheck|click BccFilterCheck|type BccText dan", "|bob jo|gil|dan")]
		public void FiltersKeepOnlyMatchingMessagesAndRecipients (string sheet, string expected)
		{
			string mail = s.Folder ("mail");
			Session.Eml (mail, "1.eml", "ann@x.org", "bob@x.org", "Invoice March", "1 Mar 2025", "Cc: cat@x.org\nBcc: dan@x.org\n");
			Session.Eml (mail, "2.eml", "eve@x.org", "fay@x.org", "Party", "10 Mar 2025", "Cc: gil@x.org\n", "a.txt", new string ('x', 3000));
			Session.Eml (mail, "3.eml", "ivy@x.org", "jo@x.org", "April invoice", "11 Mar 2025");
			// FilterCheck turns filtering on, and splitting on | turns the sheet into separate
			// script lines.
			Extract (mail, ("click FilterCheck|" + sheet).Split ('|'));
			string[] found = new [] { "From", "To", "Cc", "Bcc" }.Select (f => string.Join (" ",
				Session.Addresses (Path.Combine (Out, "mail", f + ".csv")).Replace ("@x.org", "").Split (' ').OrderBy (x => x))).ToArray ();
			Assert.Equal (expected, string.Join ("|", found));
		}

		[Fact]
		public void StopEndsTheRunAtTheNextFile ()
		{
			string mail = s.Folder ("mail");
			string first = Session.Eml (mail, "0.eml", "ann@x.org", "bob@x.org");
			// 8000 copies keep the run going long enough to stop it partway through.
			for (int i = 1; i < 8000; i++)
				File.Copy (first, Path.Combine (mail, i + ".eml"));
			using Process p = s.Start ();
			foreach (string line in new [] { "click Add Folder", mail, "wait", "check TreeOutlineView 1", "click Save",
				"type DestPathText " + s.Folder ("out"), "click SaveButton" })
				p.StandardInput.WriteLine (line);
			// Waits until the run has read a message, as a person would see it move.
			string shown;
			do {
				p.StandardInput.WriteLine ("show ProgressStatusText");
				// Other output lines are skipped until the status line comes back. The outer loop
				// repeats until that line shows a count of the form n / total.
				while (!(shown = p.StandardOutput.ReadLine ()).StartsWith ("ProgressStatusText:")) { }
			} while (!shown.Contains (" / "));
			string output = Session.Finish (p, "click Tab22StopButton", "Ok", "wait", "", "", "show Tab22Table", "show ProgressStatusText");
			Assert.Contains ("alert: Conversion Aborted", output);
			// The row keeps the full total of 8000 but only 1 processed, marked Aborted.
			Assert.Matches ("0: " + mail + " \\| 8000 \\| 1 \\| Aborted\n", output);
			// Progress never reaches the last file.
			Assert.DoesNotContain ("ProgressStatusText: 8000 / 8000", output);
		}
	}
}
