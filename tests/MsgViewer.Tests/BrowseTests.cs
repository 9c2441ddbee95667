/*
 * Drives the viewer through scripted command lists from a Session and checks the text each "show"
 * prints. The tests cover the trial window and its appearance, adding files and folders to the
 * tree, tri-state checking, removal behind a Yes/No prompt, and listing and showing messages. The
 * strings that follow a click are what the script gives that click's prompt. Each test owns a
 * Session whose Home directory holds everything it writes.
 */
using System;
using System.IO;
using Xunit;

namespace MsgViewer.Tests
{
	public class BrowseTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance for every test, so each test gets its own Session and
		/// Home.
		/// </summary>
		readonly Session s = new Session ();

		/// <summary>
		/// Deletes Home recursively, including the log folder, config and mail the test created.
		/// </summary>
		public void Dispose () => Directory.Delete (s.Home, true);

		[Fact]
		public void StartsAsTheTrialWithItsLogFolderAndAppearance ()
		{
			// Started with the Dark appearance, Tab1Box1 reports Gray.
			using (var p = s.Start ("Dark")) {
				string dark = Session.Finish (p, "show window", "show Tab1Box1");
				Assert.Contains ("window: MsgViewer Demo\n", dark);
				Assert.Contains ("Tab1Box1: Gray\n", dark);
			}
			// Running creates the log folder but no MsgViewer folder under Home.
			Assert.True (Directory.Exists (s.LogFolder));
			Assert.False (Directory.Exists (Path.Combine (s.Home, "MsgViewer")));
			// A later plain run shows an empty Tab1Box1, so the Dark choice applies only to the
			// start that passed it.
			Assert.Contains ("Tab1Box1: \n", s.Run ("show Tab1Box1"));

			// A config file that cannot be read is reported, and the trial stays.
			Directory.CreateDirectory (Path.Combine (s.Home, "MsgViewer"));
			// A line that is not a config entry makes the whole file unreadable.
			File.WriteAllText (Path.Combine (s.Home, "MsgViewer", "MsgViewer.cfg"), "not a config line\n");
			string output = s.Run ("", "show window");
			Assert.Contains ("alert: ErrorCode008: Error in reading product config file. ", output);
			Assert.Contains ("window: MsgViewer Demo\n", output);
		}

		[Fact]
		public void AddsFilesOnceEach ()
		{
			string mail = s.Folder ("mail");
			string a = Session.Eml (mail, "a.eml", "a@x.org", "b@x.org");
			string b = Session.Eml (mail, "b.eml", "c@x.org", "d@x.org");
			// The first add includes a path that does not exist, and the later adds repeat paths
			// already in the tree.
			string output = s.Run (
				"click Add Files", a + ";" + b + ";" + Path.Combine (mail, "none.eml"),
				"click Add Files", a, "",
				"click Add Files", a + ";" + b,
				"click Add Files", "",
				"show TreeOutlineView");
			// However often a path is re-added, only one Already Exists alert is expected.
			Assert.Single (System.Text.RegularExpressions.Regex.Matches (output, "alert: Already Exists"));
			// Each file appears once under Desktop, and the missing file is left out.
			Assert.EndsWith ("TreeOutlineView:\n0: [ ] Desktop\n1:   [ ] " + a + "\n2:   [ ] " + b + "\n", output);
		}

		[Fact]
		public void AddsFoldersWithTheirSubfoldersAndCounts ()
		{
			string mail = s.Folder ("mail");
			Session.Eml (mail, "a.eml", "a@x.org", "b@x.org");
			Session.Eml (mail, "b.eml", "c@x.org", "d@x.org");
			File.WriteAllText (Path.Combine (mail, "note.txt"), "not a message");
			// The count beside each folder includes only its own messages, so note.txt is skipped:
			// mail (2), sub (1).
			Session.Eml (Path.Combine (mail, "sub"), "c.eml", "e@x.org", "f@x.org");
			// Adding the same folder again raises the folder form of the Already Exists alert.
			string output = s.Run (
				"click Add Folder", mail, "wait",
				"click Add Folder", mail, "wait", "",
				"show TreeOutlineView");
			Assert.Contains ("alert: Already Exists | Selected folder(s) already exists.", output);
			Assert.EndsWith ("TreeOutlineView:\n0: [ ] Desktop\n1:   [ ] mail (2)\n2:     [ ] sub (1)\n", output);
		}

		[Fact]
		public void ChecksReachDownAndUpTheTree ()
		{
			string mail = s.Folder ("mail");
			Session.Eml (Path.Combine (mail, "one"), "a.eml", "a@x.org", "b@x.org");
			Session.Eml (Path.Combine (mail, "two"), "b.eml", "c@x.org", "d@x.org");
			// Row 1 (mail) checks everything below and above it. Row 3 then unchecks two, leaving
			// mail and Desktop mixed [-]. Row 2 unchecks one, which clears every row.
			string output = s.Run ("click Add Folder", mail, "wait",
				"check TreeOutlineView 1", "show TreeOutlineView",
				"check TreeOutlineView 3", "show TreeOutlineView",
				"check TreeOutlineView 2", "show TreeOutlineView");
			Assert.Contains ("0: [x] Desktop\n1:   [x] mail (0)\n2:     [x] one (1)\n3:     [x] two (1)\n", output);
			Assert.Contains ("0: [-] Desktop\n1:   [-] mail (0)\n2:     [x] one (1)\n3:     [ ] two (1)\n", output);
			Assert.EndsWith ("0: [ ] Desktop\n1:   [ ] mail (0)\n2:     [ ] one (1)\n3:     [ ] two (1)\n", output);
		}

		[Fact]
		public void RemovesCheckedItemsAfterYes ()
		{
			string mail = s.Folder ("mail");
			string a = Session.Eml (mail, "a.eml", "a@x.org", "b@x.org");
			string b = Session.Eml (mail, "b.eml", "c@x.org", "d@x.org");
			// "No" keeps the checked file; "Yes" removes it. A later Remove with nothing checked
			// gives No Selection.
			string output = s.Run ("click Add Files", a + ";" + b,
				"check TreeOutlineView 1", "click Remove", "No", "show TreeOutlineView",
				"click Remove", "Yes", "show TreeOutlineView",
				"click Remove", "",
				"click Add Files", a, "show TreeOutlineView");
			Assert.Contains ("TreeOutlineView:\n0: [-] Desktop\n1:   [x] " + a + "\n2:   [ ] " + b + "\n", output);
			Assert.Contains ("TreeOutlineView:\n0: [ ] Desktop\n1:   [ ] " + b + "\nalert: No Selection", output);
			// A removed file can be added again.
			Assert.EndsWith ("TreeOutlineView:\n0: [ ] Desktop\n1:   [ ] " + b + "\n2:   [ ] " + a + "\n", output);
		}

		[Fact]
		public void ListsTheMessagesOfAFolderOrFileAndShowsOne ()
		{
			string mail = s.Folder ("mail");
			string a = Session.Eml (mail, "a.eml", "Ann <ann@x.org>", "bob@x.org, Cy <cy@x.org>", "Plans", "3 Mar 2025",
				"Cc: Dee <dee@x.org>\nBcc: eve@x.org\n", "plan.pdf", "See the plan.");
			Session.Eml (mail, "b.eml", "fay@x.org", "gus@x.org", "Hello", "4 Mar 2025");
			string output = s.Run ("click Add Files", a, "click Add Folder", mail, "wait",
				"click TreeOutlineView 1", "wait", "show RPaneTable", "show FooterLabelText",
				"click RPaneTable 0", "show Tab1From", "show Tab1To", "show Tab1Sub", "show Tab1Date",
				"show Tab1Cc", "show Tab1Bcc", "show Tab1Att", "show MailBodyTextView",
				"click TreeOutlineView 2", "wait", "show RPaneTable", "show FooterLabelText",
				"click TreeOutlineView 0", "show RPaneTable", "show FooterLabelText");
			// In the row, display names are quoted and multiple recipients are joined with ", ".
			string ann = "true | \"Ann\" <ann@x.org> | bob@x.org, \"Cy\" <cy@x.org> | Plans | 03/03/2025 10:00:00 | 0\n";
			Assert.Contains ("RPaneTable:\n0: " + ann + "FooterLabelText: Items: 1\n", output);
			Assert.Contains ("Tab1From: \"Ann\" <ann@x.org>\nTab1To: bob@x.org, \"Cy\" <cy@x.org>\nTab1Sub: Plans\n" +
				"Tab1Date: 03/03/2025 10:00:00\nTab1Cc: Dee\nTab1Bcc: eve@x.org\nTab1Att: plan.pdf; \nMailBodyTextView: See the plan.\n", output);
			// The folder's two rows may come in either order, so the regex accepts each row in
			// either position.
			Assert.Matches ("RPaneTable:\n(\\d: (" + System.Text.RegularExpressions.Regex.Escape (ann) +
				"|false \\| fay@x.org \\| gus@x.org \\| Hello \\| 03/04/2025 10:00:00 \\| 0\n)){2}FooterLabelText: Items: 2\n", output);
			// Clicking the Desktop root lists no messages.
			Assert.EndsWith ("RPaneTable:\nFooterLabelText: Items: 0\n", output);
		}

		[Fact]
		public void ListsOnlyTheItemClickedLastLeavingOutMessagesThatFailToLoad ()
		{
			string one = s.Folder ("one"), two = s.Folder ("two");
			// One hundred messages make folder one slower to list than folder two, which is
			// clicked right after it.
			for (int i = 0; i < 100; i++)
				Session.Eml (one, i + ".eml", "one@x.org", "b@x.org");
			Session.Eml (two, "a.eml", "two@x.org", "b@x.org");
			File.WriteAllText (Path.Combine (two, "broken.eml"), "");
			string output = s.Run ("click Add Folder", one + ";" + two, "wait",
				"click TreeOutlineView 1", "click TreeOutlineView 2", "wait", "show RPaneTable", "show FooterLabelText");
			// Only the last-clicked folder's rows remain, and the empty broken.eml gets no row.
			Assert.EndsWith ("RPaneTable:\n0: false | two@x.org | b@x.org | Hello | 03/10/2025 10:00:00 | 0\nFooterLabelText: Items: 1\n", output);
		}

		[Fact]
		public void ClosingTheWindowEndsTheProcess ()
		{
			// After close, the second show prints nothing, so only one window line appears.
			string output = s.Run ("show window", "close", "show window");
			Assert.Equal ("window: MsgViewer Demo\n", output);
		}
	}
}
