/*
 * Runs the main window of a macOS viewer and address extractor for .eml mail files. Files or
 * folders picked by the user become nodes under one root in an outline tree. Clicking a tree item
 * loads its messages with Aspose.Email on a BackgroundWorker and fills the right-hand table, and
 * clicking a table row fills the detail pane. Export is driven by two notifications: the prep
 * handler gathers the nodes with State 2 or 3 into parallel lists, which must already be filled
 * when the second handler starts bkThreadSavingPst. That worker filters each message by the
 * settings in Constants and appends new From, To, Cc and Bcc addresses to CSV files. Background
 * methods make every UI change through BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Text;
using Foundation;
using AppKit;
using System.ComponentModel;
using System.Diagnostics; 
using Aspose.Email;
using Aspose.Email.Mapi;

namespace MsgViewer
{
	public partial class ViewController : NSViewController
	{
		/// <summary>
		/// Root of the outline tree. Added file and folder nodes hang under it, and its FullName
		/// "DesktopRoot" is the marker that DeleteNodes and GetSelectedItems test for.
		/// </summary>
		protected Node nodeTree;
		private TreeDataSource treeDataSourceObj;
		private TableDataSource tableDataSourceObj;
		/// <summary>
		/// Worker started by the latest tree click. Display workers compare their sender with it
		/// and drop their rows once another click has replaced it. It is set to null when the
		/// selection is cleared or the shown node is removed.
		/// </summary>
		private BackgroundWorker displayWorker;
		/// <summary>
		/// Set to 1 while a folder pick or scan is running, so AddFolder returns at once. Every
		/// exit path of AddFolder and FillDataForTree puts it back to 0.
		/// </summary>
		private int AddFolderFlag;
		/// <summary>
		/// Set by ViewWillDisappear so that the next ViewWillAppear returns early once and skips
		/// its setup.
		/// </summary>
		private bool downFlag;
		private NSUrl[] folderUrls;
		/// <summary>
		/// Counter that DeleteNodes raises. RemoveItem reads 0 as "nothing was selected".
		/// </summary>
		private int removeFlag;
		private int curSelectedRow;
		/// <summary>
		/// Name of the last clicked tree node. DeleteNodes compares removed nodes with it to decide
		/// whether the right pane must be cleared.
		/// </summary>
		private string curSelectedRowName;
		/// <summary>
		/// RemoveItem keeps repeating DeleteNodes passes while a pass sets this to 1, that is,
		/// until a pass removes nothing.
		/// </summary>
		private int deleteFlag;
		/// <summary>
		/// Set on the main thread by the Stop confirmation. The export worker reads it before each
		/// item and each file.
		/// </summary>
		private bool bStopFlag;
		/// <summary>
		/// Number of messages in the current export item that set bPrintFlag. It is reset per item
		/// and copied into TotExportedCountList.
		/// </summary>
		private int iExportedMailCount;
		private string strConfigBasePath;
		private string CONFIGFILEPATH;
		/// <summary>
		/// Product type read from the config file. "2" selects the standard title. "1" turns on the
		/// 25-address cap in the export and the trial notice afterwards.
		/// </summary>
		private string strProductType;
		/// <summary>
		/// Addresses written for the current item, reset for each item. iTotAttCountGlobal counts
		/// them for the whole run, and only that global count is checked against the cap.
		/// </summary>
		private int iTotAttCount;
		private int iTotAttCountGlobal;
		private Tab22TableDataSource Tab22DataSourceObj;
		/// <summary>
		/// Files handled in the current item, which is used for the "n / total" text and the bar.
		/// iFileCountForDisplay is the one-based count of items started in this run.
		/// </summary>
		private int iFileCount;
		private int iFileCountForDisplay;
		/// <summary>
		/// Percentage of the progress bar that one file is worth. UpdateProgressBar multiplies it
		/// by iFileCount.
		/// </summary>
		private double ProgressValue;
		/// <summary>
		/// 1 for the light appearance and 2 for the dark one. It is copied to Constants.iBKModeG
		/// for code outside this class.
		/// </summary>
		private int iBKMode;

		/// <summary>
		/// Paths of every added file and folder, compared exactly for duplicates when files or
		/// folders are added, and trimmed by DeleteNodes.
		/// </summary>
		public List<string> inputList = new List<string>();
		public List<int> removeList = new List<int>();
		/// <summary>
		/// inputListFin, inputListFinRoot and TotMailCountList are parallel. Index i of each
		/// describes the same export item: a type digit plus path, the relative output folder, and
		/// the .eml count.
		/// </summary>
		public List<string> inputListFin = new List<string>();
		public List<string> inputListFinRoot = new List<string>();
		public List<int> TotFilesPerFolderCountList = new List<int>();

        /// <summary>
        /// Addresses already written in the current scope, used so that each is written once. They
        /// are cleared at the start of a run and of each folder item, but not for single-file
        /// items, which share the set with the items before them.
        /// </summary>
        public List<string> FromListF = new List<string>();
        public List<string> ToListF = new List<string>();
        public List<string> CcListF = new List<string>();
        public List<string> BccListF = new List<string>();

        /// <summary>
        /// Per-item progress rows, kept parallel to inputListFin by the iLoop index.
        /// UpdateExportStatus turns them into the rows of the progress table.
        /// </summary>
        public List<string> ExportedItemName = new List<string>();
		public List<string> ExportedStatusList = new List<string>();
		public List<int> TotMailCountList = new List<int>();
		public List<int> TotExportedCountList = new List<int>();


		public ViewController (IntPtr handle) : base (handle)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// The light mode is published before the appearance check runs, so Constants.iBKModeG
			// has a value even if that check throws.
			iBKMode = 1;
			Constants.iBKModeG = iBKMode;

			try {
				NSAppearance appearance = View.GetEffectiveAppearance();
				// Appearance names are compared as plain strings. Any name other than these two
				// leaves mode 1.
				if (appearance.Name == "NSAppearanceNameDarkAqua") {
					iBKMode = 2;
					Constants.iBKModeG = iBKMode;
				}
				if (appearance.Name == "NSAppearanceNameAqua") {
					iBKMode = 1;
					Constants.iBKModeG = iBKMode;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.AFN0101");
			}

			try {
				// Only the dark appearance recolors the boxes and the body view. Light mode keeps
				// the colors from the nib.
				if (iBKMode == 2) {
					Tab1Box1.FillColor = NSColor.Gray;
					Tab1Body.FillColor = NSColor.DarkGray;
					MailBodyTextView.BackgroundColor = NSColor.LightGray;
					Box2.FillColor = NSColor.SystemGray;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.AFN0102");
			}
				
			downFlag = false;
			try {
				// Built before the data sources because TreeDataSource takes it. If this throws,
				// nodeTree stays null and the later steps fail inside their own try blocks.
				nodeTree = new Node ("Desktop", "DesktopRoot", "", 0, 0);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VDL03");
			}

			try{


				// The outline view's data source and delegate share one TreeDataSource, which is
				// built over nodeTree. Nodes added to nodeTree later appear after RefreshTree.
				treeDataSourceObj = new TreeDataSource (nodeTree);
				TreeOutlineView.DataSource = treeDataSourceObj;
				TreeOutlineView.Delegate = new TreeDelegate (treeDataSourceObj);

				// The right-hand table's source is only created here. RefreshTable binds it to
				// RPaneTable each time it runs.
				tableDataSourceObj = new TableDataSource (); 
				AddFolderFlag = 0;

			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.AFN01");
			}




			try {
				var tabViewAtZero = TabView.Item(0);
				TabView.Select (tabViewAtZero);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FSD03");
			}


		}

		public override void ViewDidLoad ()
		{
			try {

				// These two notification names are the only link from the save dialog into the
				// export flow. "From SaveDlg Prep" gathers the selection and "From SaveDlg" starts
				// the worker.
				NSNotificationCenter.DefaultCenter.AddObserver ((NSString)"From SaveDlg", FromSaveDlg);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VDL01");
			}

			try {
				NSNotificationCenter.DefaultCenter.AddObserver ((NSString)"From SaveDlg Prep", FromSaveDlgPrep);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VDL0202");
			}

			try {
				// The Stop button stays disabled until ShowStopButton runs at the start of an
				// export.
				Tab22StopButton.Enabled = false;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VDL02");
			}

			// The root has no parent and starts with State 1. GetSelectedItems collects nothing
			// while the root's State is 1.
			nodeTree.Parent = null;
			nodeTree.State = 1;
			curSelectedRow = 0;
			curSelectedRowName = "";
			deleteFlag = 0;
			curSelectedRowName = "";
			base.ViewDidLoad ();
		}

		public override void ViewWillDisappear ()
		{
			try {
				// If the window's close button reports the On state, the whole process is killed
				// instead of letting the view go away.
				if  (View.Window.StandardWindowButton(NSWindowButton.CloseButton).State == NSCellStateValue.On) {
					Process.GetCurrentProcess().Kill();
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VWD01");
			}
			// Makes the next ViewWillAppear skip license, config and title setup once.
			downFlag = true;

		}

        /// <summary>
        /// Loads the Aspose.Email license from an embedded Base64 string, decoding it to bytes,
        /// then to UTF-8 text, then back to bytes for the stream. Any failure is silently ignored.
        /// </summary>
        public void ReadEncodedLic()
         {
			try {
							string cont = "<ASPOSE_LICENSE_BASE64>";
							byte[] tempArr = Convert.FromBase64String(cont);
							string tempStr = System.Text.Encoding.UTF8.GetString(tempArr);
							MemoryStream newMemStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(tempStr));
							License license = new Aspose.Email.License();
							license.SetLicense(newMemStream);


         }
         catch
         {
         }
      }

		public override void ViewWillAppear ()
		{
			
			base.ViewWillAppear ();

			try {

				// The early return also skips the tab selection, the log-folder check and the
				// re-creation of Tab22DataSourceObj.
				if (downFlag) {
					downFlag = false;
					return;	
				}
                try
                {
                    // The license is set before any message is loaded, on every appearance that is
                    // not skipped.
                    ReadEncodedLic();
                }
                catch
                {
                }
                // CONFIGFILEPATH must be set before ReadEntryFromConfigFile is called, since that
                // method builds the config file path from it.
                strConfigBasePath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.UserProfile);

				CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;

				// A missing config file makes the read return "1", so the demo title is shown.
				strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
				Constants.strProdTypeG = strProductType;
				if (strProductType == "2") {
					SetWindowTitle (Constants.STANDARD_PRODUCTNAME);
				} 
				else {
					SetWindowTitle (Constants.PRODUCTNAMEDEMO);
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VWA01");
			}

			try {
				var tabViewAtZero = TabView.Item(0);
				TabView.Select (tabViewAtZero);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VWA02");
			}


			try {
				// Makes sure the Desktop subfolder exists. OnExportComplete later opens
				// SavingLog.txt in this same folder.
				string strLogPathTemp = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Desktop);
				strLogPathTemp = strLogPathTemp + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;

				if (!Directory.Exists(strLogPathTemp)) {
					Directory.CreateDirectory (strLogPathTemp);
				}		
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.VWA03");
			}


			// UpdateExportStatus uses this source, so an export depends on ViewWillAppear having
			// run at least once.
			Tab22DataSourceObj = new Tab22TableDataSource ();
		}


		public override NSObject RepresentedObject {
			get {
				return base.RepresentedObject;
			}
			set {
				base.RepresentedObject = value;
			}
		}

		/// <summary>
		/// Reloads the outline and expands the root and its direct children without expanding
		/// recursively. Added folders therefore show their first level of subfolders, and deeper
		/// levels stay collapsed.
		/// </summary>
		public void RefreshTree()
		{
			try {
				TreeOutlineView.ReloadData ();
				TreeOutlineView.ExpandItem (nodeTree, false);
				if (nodeTree.HasChildren) {
					foreach (Node nx in nodeTree.leaf) {
						TreeOutlineView.ExpandItem (nx, false);
					}
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.RT01");
			}

		}

		/// <summary>
		/// Lets the user pick one or more .eml files and adds each new one as a child of the root.
		/// </summary>
		public void AddFiles (NSObject sender)
		{

			NSUrl[] fileUrls;

			try{
				NSOpenPanel dlg = NSOpenPanel.OpenPanel;
				nint result = 0;
				try{
					dlg.CanChooseFiles = true;
					dlg.AllowsMultipleSelection = true;
					dlg.CanChooseDirectories = false;
					dlg.AllowedFileTypes = new string[]{"eml"};
					result = dlg.RunModal ();
				}
				catch (Exception e) {
					string msgE = string.Format("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.AF01");
					new NSAlert() {
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding file(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					return;
				}

				// RunModal returns 1 for OK and 0 for Cancel. Any other value is logged and
				// reported as an error.
				if (result == 1) {
					fileUrls = dlg.Urls;
					if (fileUrls.Length == 0) {
						Log.WriteErrorLog ("dlg.Urls size is 0 in VC.AF02");
						new NSAlert() {
							AlertStyle = NSAlertStyle.Warning,
							Icon = NSImage.ImageNamed(NSImageName.Caution),
							InformativeText = "Error in adding file(s). Please try again.",
							MessageText = "Error"
						}.RunModal();
						return;
					}
					foreach (NSUrl x in fileUrls) {
						string strname = x.Path;
						// A duplicate triggers the alert only when exactly one file was picked. In
						// a multiple pick, duplicates are skipped without notice.
						if (FindFileInInputList (strname)) {
							if (fileUrls.Length == 1) {
								new NSAlert() {
									AlertStyle = NSAlertStyle.Warning,
									Icon = NSImage.ImageNamed(NSImageName.Caution),
									InformativeText = "Selected file(s) already exists. Please select some other file(s).",
									MessageText = "Already Exists"
								}.RunModal();
							}
						} else {
							inputList.Add (strname);
							// File nodes get the full path as both of the first two constructor
							// arguments. TreeOutlineViewClick passes Name to DisplayFileInTable as
							// the path.
							Node obj = new Node (strname, strname, "", 2, 1);

							if (obj == null) {
								Log.WriteErrorLog ("obj is Null in VC.AF03");
							} else {
								obj.Parent = nodeTree;
								obj.State = 1;


								nodeTree.NodeList.Add (obj);
							}
							// The tree is reloaded after each added file, not once after the loop.
							RefreshTree ();
						}
					}

				} else if (result != 0) {
					Log.WriteErrorLog ("result = 0 in VC.AF04");
					new NSAlert() {
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding file(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.AF05");
			}

		}

		/// <summary>
		/// Exact, case-sensitive comparison over the whole list, so "/a/x.eml" and "/a/X.eml" count
		/// as different files. An empty list returns false.
		/// </summary>
		public bool FindFileInInputList(string fileName)
		{
			bool ret;
			try {
				ret = false;
				if (inputList.Count == 0) {
					ret = false;
				}
				inputList.ForEach (delegate(string item) {
					if (fileName == item) {
						ret = true;	
					}	
				});

				return ret;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FFIIL01");
				return false;
			}
		}

		/// <summary>
		/// Returns true when the path was present. List.Remove drops only the first matching entry.
		/// </summary>
		public bool RemoveItemFromInputList(string fileName)
		{
			bool findFlag;
			try {

				bool ret = false;
				findFlag = false;
				if (inputList.Count == 0) {
					ret = false;
				}

				inputList.ForEach (delegate(string item) {
					if (fileName == item) {
						findFlag = true;	
					}	
				});

				if (findFlag) {
					inputList.Remove (fileName);
					ret = true;
				} else {
					ret = false;
				}
				return ret;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FFIIL01");
				return false;
			}
		}

		/// <summary>
		/// Lets the user pick folders, then scans them on a worker thread. AddFolderFlag blocks a
		/// second scan while one is running.
		/// </summary>
		public void AddFolder(NSObject sender)
		{

			try{
				if (AddFolderFlag == 1) {
					return;
				}

				AddFolderFlag = 1; //in case of race condition
				NSOpenPanel dlg = NSOpenPanel.OpenPanel;
				nint result = 0;
				try{
					dlg.CanChooseFiles = false;
					dlg.AllowsMultipleSelection = true;
					dlg.CanChooseDirectories = true;
					result = dlg.RunModal ();
				}
				catch (Exception e) {
					string msgE = string.Format("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.AFOL01");
					new NSAlert() {
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding folder(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					AddFolderFlag = 0;
					return;
				}

				if (result == 1) {

					// The spinner starts here and is stopped by FillDataForTree on each of its
					// exits.
					ShowProgressBar ();

					folderUrls = dlg.Urls;
					if (folderUrls.Length == 0) {
						Log.WriteErrorLog ("dlg.Urls size is 0 in VC.AFOL02");
						new NSAlert() {
							AlertStyle = NSAlertStyle.Warning,
							Icon = NSImage.ImageNamed(NSImageName.Caution),
							InformativeText = "Error in adding folder(s). Please try again.",
							MessageText = "Error"
						}.RunModal();
						AddFolderFlag = 0;
						HideProgressBar ();
						return;
					}

					// The folder scan and the subfolder recursion run off the main thread. The
					// panel's URLs are handed over through the folderUrls field, so they must not
					// change until the worker has read them.
					BackgroundWorker bw = new BackgroundWorker ();
					bw.DoWork += FillDataForTree;
					bw.RunWorkerAsync ();

					// AddFolderFlag stays 1 past this return, until the worker clears it.
					return;

				} else if (result != 0) {
					Log.WriteErrorLog ("result = 0 in VC.AFOL04");
					new NSAlert() {
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding file(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					AddFolderFlag = 0;
				} else {
					// On Cancel, only the guard is cleared.
					AddFolderFlag = 0;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.AFOL05");
				AddFolderFlag = 0;
			}

		}

		/// <summary>
		/// Shown on the main thread at FillDataForTree's request when a single picked folder is
		/// already in the tree.
		/// </summary>
		public void AddFolderAlert()
		{
			try {
				new NSAlert() {
					AlertStyle = NSAlertStyle.Warning,
					Icon = NSImage.ImageNamed(NSImageName.Caution),
					InformativeText = "Selected folder(s) already exists. Please select some other folder(s).",
					MessageText = "Already Exists"
				}.RunModal();
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.AFOLA01");
			}
		}

		/// <summary>
		/// Runs on the worker for AddFolder. It builds one node per picked folder with its whole
		/// subfolder tree, then attaches it to the root on the main thread.
		/// </summary>
		public void FillDataForTree(object sender, DoWorkEventArgs e)

		{
			try {
			foreach (NSUrl x in folderUrls) {

				string strPath = x.Path;
                string strRoot = strPath;

                // This check acts only when one folder was picked. With more folders, each one is
                // added whatever inputList holds.
                if (FindFileInInputList (strPath) && folderUrls.Length == 1) {
						BeginInvokeOnMainThread(delegate {
							AddFolderAlert();
						});
						// Cleared on the worker thread, before the alert and the spinner stop have
						// run on the main thread.
						AddFolderFlag = 0;
						BeginInvokeOnMainThread(delegate {
							HideProgressBar ();
						});
						return;
                }

                // rootFolder is the last path segment once a trailing slash is dropped. For
                // example, "/data/Mail/" becomes "/data/Mail" and then "Mail". A path without any
                // slash leaves it as "".
                string rootFolder = "";
                int ind = strRoot.Length;
                int indR = strRoot.LastIndexOf("/");
                if (indR == (ind - 1))
                {
                    strRoot = strRoot.Remove(indR, 1);
                    indR = strRoot.LastIndexOf("/");
                }
                if (indR != -1)
                {
                    rootFolder = strRoot.Substring(indR + 1);
                }
                inputList.Add (strPath);
				// Counts only the .eml files directly in this folder. Each subfolder gets its own
				// count in AddSubDir.
				int msgCount = getMsgFileCountInDir (strPath);
				Node obj = new Node (new DirectoryInfo (strPath).Name, strPath, rootFolder, 1, msgCount);
				if (obj == null) {
					Log.WriteErrorLog ("obj is Null in VC.AFOL03");
					AddFolderFlag = 0;
					BeginInvokeOnMainThread(delegate {
						HideProgressBar ();
					});
					return;
				}
				obj.Parent = nodeTree;
				obj.State = 1;
				// The whole subtree is built on the worker before the node is attached, so the
				// outline never shows a half-built folder.
				AddSubDir (strPath, obj, rootFolder);


				// nodeTree is changed on the main thread, with RefreshTree, since the tree reads it
				// there.
				BeginInvokeOnMainThread(delegate {
					nodeTree.NodeList.Add (obj);
					RefreshTree ();
				});
			}
			// Reached only when every picked folder was processed without an early return.
			AddFolderFlag = 0;
			BeginInvokeOnMainThread(delegate {
				HideProgressBar ();
			});
			}
			catch (Exception ex)
			{
				string msgE = string.Format("{0} exception caught", ex);
				Log.WriteErrorLog (" " + msgE + " in VC.FDFT01");
				AddFolderFlag = 0;
				BeginInvokeOnMainThread(delegate {
					HideProgressBar ();
				});
			}
				
		}

		/// <summary>
		/// Counts the .eml files in the top level of dir. An unreadable folder throws to the
		/// caller.
		/// </summary>
		public int getMsgFileCountInDir(string dir)
		{
			int eCount = 0;
			foreach (string file in Directory.EnumerateFiles (dir, "*.eml"))
			{
				eCount++;
			}
			return eCount;
		}

		/// <summary>
		/// Depth first, it adds a node for every subfolder of dir, including folders with no .eml
		/// files. Each child is finished before it is added to parent.leaf. The try block wraps the
		/// whole loop, so an error in one subfolder stops the scan of the siblings after it.
		/// </summary>
		public void AddSubDir(string dir, Node parent, string root)
		{
			try{
				string[] subdirectoryEntries;
				subdirectoryEntries = Directory.GetDirectories (dir, "*.*",
					searchOption: SearchOption.TopDirectoryOnly);
				if (subdirectoryEntries.Length == 0) {
					return;
				}
				foreach (var x in subdirectoryEntries) {
					DirectoryInfo diSub = new DirectoryInfo (x);
					// Each subfolder's root extends its parent's. For example, "Mail" becomes
					// "Mail/Sub", which is the relative output folder of bkThreadSavingPst.
					string subRoot = root + "/" + diSub.Name;
					int msgCount = getMsgFileCountInDir (x);
					Node obj = new Node (diSub.Name, x, subRoot, 1, msgCount);
					if (obj == null) { 
						Log.WriteErrorLog (" Memory allocation error in VC.ASD01 for " + x);
						return;
					}
					obj.State = 1;
					obj.Parent = parent;
					AddSubDir (x, obj, subRoot);
					parent.leaf.Add (obj);
				}

			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.ASD02");
			}
		}

		/// <summary>
		/// Blanks the detail pane with single spaces. TreeOutlineViewClick and DeleteNodes call it
		/// before the table is emptied.
		/// </summary>
		public void ResetMailDetails()
		{
			try {
				Tab1From.StringValue = " ";
				Tab1From.ToolTip = " ";
				Tab1To.StringValue = " ";
				Tab1To.ToolTip = " ";
				Tab1Sub.StringValue = " ";
				Tab1Sub.ToolTip = " ";
				Tab1Date.StringValue = " ";
				Tab1Date.ToolTip = " ";
				Tab1Cc.StringValue = " ";
				Tab1Bcc.StringValue = " ";
				Tab1Att.StringValue = " ";

				MailBodyTextView.TextStorage.MutableString.SetString(" ");

			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.RMD01");
			}
		}

		/// <summary>
		/// Rebinds the shared table source and a new delegate on every call, then reloads the
		/// table.
		/// </summary>
		public void RefreshTable()
		{	
			try{
				RPaneTable.DataSource = tableDataSourceObj;
				RPaneTable.Delegate = new TableDelegate (tableDataSourceObj);			
				RPaneTable.ReloadData ();
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.RT01");
			}
		}

		/// <summary>
		/// Scrolls to the last row and shows the row count. With an empty list, the row index is
		/// -1.
		/// </summary>
		public void ShowLastLineInTable()
		{
			try {

				RPaneTable.ScrollRowToVisible (tableDataSourceObj.TableList.Count - 1);
				FooterLabelText.StringValue = "Items: " + tableDataSourceObj.TableList.Count.ToString ();


			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.SLLIT01");
			}
		}

		/// <summary>
		/// Runs on a worker for a clicked file node. It loads one message and replaces the table
		/// with a single row.
		/// </summary>
		public void DisplayFileInTable(object sender, DoWorkEventArgs e)

		{
			try {

				string path = (string)e.Argument;

				try {
					BeginInvokeOnMainThread(delegate {
						ShowProgressBar ();
					});
				}
				catch (Exception ex) {
					string msgE = string.Format("{0} exception caught", ex);
					Log.WriteErrorLog (" " + msgE + " in VC.DFIT01");
				}

				string strHasAtt;


				// The division is done on the long length before the conversion to double, so
				// sizes are truncated. For example, 1500 bytes gives 1 and 900 bytes gives 0.
				double fileLengthInKB = new FileInfo(path).Length/1024;
				MailMessage msg = null;
				MapiMessage msgMapi = null;

				msg = MailMessage.Load (path);
				// The MAPI form is stored in the row. TableViewClick later reads Cc, Bcc,
				// attachments and body from it.
				msgMapi = MapiMessage.FromMailMessage (msg, MapiConversionOptions.UnicodeFormat);
				strHasAtt = "false";
				if (msgMapi.Attachments.Count > 0) {
					strHasAtt = "true";
				}


				// A file click replaces the table with that single message, and the footer then
				// shows "Items: 1". The row is added on the main thread, and only while this is
				// still the tree item that was clicked last.
				Table row = new Table(strHasAtt,
					msg.From.ToString(), msg.To.ToString(), msg.Subject, msg.Date.ToString (), msgMapi.DeliveryTime.ToString (), fileLengthInKB.ToString(), msgMapi);

				BeginInvokeOnMainThread (delegate {
					if (sender != displayWorker)
						return;
					tableDataSourceObj.TableList.Clear ();
					tableDataSourceObj.TableList.Add(row);
					ShowFooterStatus();
				});
				// The refresh and the spinner stop run even for a stale worker. Only the row
				// update above is guarded.
				BeginInvokeOnMainThread (delegate {
					RefreshTable();
				});
				BeginInvokeOnMainThread(delegate {
					HideProgressBar ();
				});

			}
			catch (Exception ex) {
				// On failure the spinner stops, and the footer is blanked only while this worker
				// is still the current one.
				BeginInvokeOnMainThread(delegate {
					HideProgressBar ();
				});
				string msgE = string.Format("{0} exception caught", ex);
				Log.WriteErrorLog (" " + msgE + " in VC.DFIT02");

				BeginInvokeOnMainThread(delegate {
					if (sender == displayWorker)
						ResetFooterStatus ();
				});
			}
		}

		public void ShowFooterStatus()
		{
			try {
				FooterLabelText.StringValue = "Items: 1";
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.SFS01");
			}
		}

		public void ResetFooterStatus()
		{
			try {
				FooterLabelText.StringValue = " ";
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog(" " + msgE + " in VC.RFS01");
			}
		}

		/// <summary>
		/// Runs on a worker for a clicked folder node. It lists the .eml files in the top level of
		/// the folder only, without recursion. TreeOutlineViewClick has already emptied the table.
		/// </summary>
		public void DisplayFolderFileInTable(object sender, DoWorkEventArgs e)

		{

			try {



				string path = (string)e.Argument;

				try {
					BeginInvokeOnMainThread(delegate {
						ShowProgressBar ();
					});
				}
				catch (Exception ex) {
					string msgE = string.Format("{0} exception caught", ex);
					Log.WriteErrorLog (" " + msgE + " in VC.DFFIT01");
				}

				string strHasAtt;


				MailMessage msg = null;
				MapiMessage msgMapi = null;

				// Rows are added one message at a time on the main thread, each with a refresh, so
				// the table fills in progressively; only while this is still the tree item that was
				// clicked last. A message that fails to load is logged and left out.
				foreach (String file in Directory.EnumerateFiles (path, "*.eml")) {
					try {
						// Size in whole KB with the same truncation as in DisplayFileInTable.
						double fileLengthInKB = new FileInfo(file).Length/1024;

						msg = MailMessage.Load (file);
						msgMapi = MapiMessage.FromMailMessage (msg, MapiConversionOptions.UnicodeFormat);
						strHasAtt = "false";
						if (msgMapi.Attachments.Count > 0) {
							strHasAtt = "true";
						}

						Table row = new Table(strHasAtt,
							msg.From.ToString(), msg.To.ToString(), msg.Subject, msg.Date.ToString (), msgMapi.DeliveryTime.ToString (), fileLengthInKB.ToString(), msgMapi);

						// RefreshTable also runs for a stale worker, but its row is not added.
						BeginInvokeOnMainThread (delegate {
							if (sender == displayWorker)
								tableDataSourceObj.TableList.Add(row);
							RefreshTable();
						});
					}
					catch (Exception ex) {
						string msgE = string.Format("{0} exception caught", ex);
						Log.WriteErrorLog (" " + msgE + " in VC.DFFIT03");
					}
				}

				// The final scroll and the "Items: n" footer run only for the current worker.
				BeginInvokeOnMainThread (delegate {
					if (sender == displayWorker)
						ShowLastLineInTable();
				});

				BeginInvokeOnMainThread(delegate {
					HideProgressBar ();
				});

			}
			catch (Exception ex) {
				BeginInvokeOnMainThread(delegate {
					HideProgressBar ();
				});
				string msgE = string.Format("{0} exception caught", ex);
				Log.WriteErrorLog (" " + msgE + " in VC.DFFIT02");
			}
		}

		/// <summary>
		/// Asks for confirmation and sets bStopFlag. The worker checks the flag before each item
		/// and each file, so the message in progress still finishes.
		/// </summary>
		partial void Tab22StopClick(Foundation.NSObject sender)
		{
			try {
				var alert = new NSAlert () {
					AlertStyle = NSAlertStyle.Informational,
					InformativeText = "Are you sure, you want to stop ?",
					Icon = NSImage.ImageNamed (NSImageName.Caution),
					MessageText = "Abort"
				};
				alert.AddButton ("Ok");
				alert.AddButton ("Cancel");

				// 1000 is the return value for the first added button, "Ok".
				if (alert.RunModal () == 1000) {
					bStopFlag = true;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.T22SC01");
			}
		}

		/// <summary>
		/// Fills the detail pane from the clicked row of the right-hand table.
		/// </summary>
		partial void TableViewClick(Foundation.NSObject sender)
		{
			try {
				// ClickedRow is negative when the click lands below the last row, and then nothing
				// changes.
				int row = (int) RPaneTable.ClickedRow;
				if (row < 0) {
					return;
				}

				string strFrom = tableDataSourceObj.TableList [row].SecondColumn;
				string strTo = tableDataSourceObj.TableList [row].ThirdColumn;
				string strSub = tableDataSourceObj.TableList [row].ForthColumn;
				string strDate = tableDataSourceObj.TableList [row].SixthColumn;


				Tab1From.StringValue = strFrom;
				Tab1From.ToolTip = strFrom;

				Tab1To.StringValue = strTo;
				Tab1To.ToolTip = strTo;

				Tab1Sub.ToolTip = strSub;
				Tab1Sub.StringValue = strSub;

				Tab1Date.StringValue = strDate;
				Tab1Date.ToolTip = strDate;

				// Cc and Bcc are blanked first, so a null value on the message leaves the field
				// empty rather than showing the previous row's value.
				Tab1Cc.StringValue = " ";
				Tab1Bcc.StringValue = " ";


				    try {
				        if (tableDataSourceObj.TableList [row].EightColumn.DisplayCc != null) {
				        		Tab1Cc.StringValue = tableDataSourceObj.TableList [row].EightColumn.DisplayCc;
					Tab1Cc.ToolTip = tableDataSourceObj.TableList [row].EightColumn.DisplayCc;

				        }
				 
				        if (tableDataSourceObj.TableList [row].EightColumn.DisplayBcc != null) {
				        		Tab1Bcc.StringValue = tableDataSourceObj.TableList [row].EightColumn.DisplayBcc;
					Tab1Bcc.ToolTip = tableDataSourceObj.TableList [row].EightColumn.DisplayBcc;

				        }
				    }
				    catch (Exception e) {
				    		string msgE = string.Format("{0} exception caught", e);
				        Log.WriteErrorLog (" " + msgE + " in VC.TVC01");
				    }


				Tab1Att.StringValue = " ";
				string strAtt = string.Empty;
				try {
					// Each attachment's name is taken from LongFileName, else DisplayName, else
					// FileName. Unnamed attachments are skipped, and a separator follows every
					// name. For example, two files give "a.pdf; b.png; ".
					foreach (MapiAttachment item in tableDataSourceObj.TableList [row].EightColumn.Attachments) {
						string constrName = string.Empty;
						if (item.LongFileName != null) {
							constrName = item.LongFileName;
						} else if (item.DisplayName != null) {
							constrName = item.DisplayName;
						} else if (item.FileName != null) {
							constrName = item.FileName;
						}
						if (constrName.Length > 0) {
							strAtt = strAtt + constrName;
							strAtt = strAtt + "; ";
						}
					}

					Tab1Att.StringValue = strAtt;
					Tab1Att.ToolTip = strAtt;
				} catch (Exception e) {
					string msgE = string.Format("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.TVC02");
			    }



				// The body is set last, outside the header try blocks, so a header failure does
				// not stop it.
				MailBodyTextView.TextStorage.MutableString.SetString (tableDataSourceObj.TableList [row].EightColumn.Body);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.TVC03");
			}
		}

		/// <summary>
		/// Shows the clicked tree item's messages. It clears the right pane, then starts a display
		/// worker for a file node or a folder node.
		/// </summary>
		partial void TreeOutlineViewClick(Foundation.NSObject sender)
		{
			try{
				nint row = TreeOutlineView.ClickedRow;
				// Row 0 is the root and -1 is empty space. Both empty the table, and the null
				// displayWorker makes any worker still running drop its rows.
				if (row <= 0) {
					displayWorker = null;
					FooterLabelText.StringValue = "Items: 0";
					tableDataSourceObj.TableList.Clear ();
					ResetMailDetails ();
					RPaneTable.ReloadData ();
					return;
				}

                //swith to display tab
                try
                {
                    var tabViewAtZero = TabView.Item(0);
                    TabView.Select(tabViewAtZero);
                }
                catch (Exception e)
                {
                    string msgE = string.Format("{0} exception caught", e);
                    Log.WriteErrorLog(" " + msgE + " in VC.TOVC01");
                }

                curSelectedRow = (int) row; 
				FooterLabelText.StringValue = "Loading...";
				// The table is emptied on the main thread before the worker starts, so the worker
				// only ever adds rows.
				tableDataSourceObj.TableList.Clear ();
				ResetMailDetails ();
				RPaneTable.ReloadData ();

				Node obj = (Node)TreeOutlineView.ItemAtRow (row);
				curSelectedRowName = obj.Name;

				// itemFlag 2 sends the node's Name as the path, and itemFlag 1 sends FullName.
				// Other values start no worker and leave "Loading..." in the footer.
				if (obj.itemFlag == 2) {
					BackgroundWorker bw = new BackgroundWorker ();
					bw.DoWork += DisplayFileInTable;
					// displayWorker is set before RunWorkerAsync, so the worker's first check
					// already sees itself as current.
					displayWorker = bw;
					bw.RunWorkerAsync (obj.Name);
				} else if (obj.itemFlag == 1) {
					BackgroundWorker bw = new BackgroundWorker ();
					bw.DoWork += DisplayFolderFileInTable;
					displayWorker = bw;
					bw.RunWorkerAsync (obj.FullName);
				}


			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.TOVC01");
			}

		}

		/// <summary>
		/// Removes the nodes whose State is 2, after asking for confirmation, then resets every
		/// node to State 1.
		/// </summary>
		public void RemoveItem (NSObject sender)
		{
			try{
				bool bFlag = false;
				CheckForDeleteNodeSelection (nodeTree, ref bFlag);
				if (bFlag) {
					NSAlert alert = new NSAlert () {
						AlertStyle = NSAlertStyle.Warning,
						InformativeText = "Are you sure, you want to remove the selected item(s) from tree control.",
						Icon = NSImage.ImageNamed (NSImageName.Caution),
						MessageText = "Remove Confirmation"
					};
					alert.AddButton ("Yes");
					alert.AddButton ("No");
					// 1001 is the second button, "No".
					if (alert.RunModal () == 1001) {
						return;
					}
				}

				removeFlag = 0;
				deleteFlag = 1;
				// Each pass of DeleteNodes stops its sibling loop after one removal, so passes
				// repeat until one removes nothing.
				while (deleteFlag == 1) {
					deleteFlag = 0;
					DeleteNodes (nodeTree);
				}
				if (removeFlag == 0) {
					new NSAlert() {
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Please select onr or more items to remove.",
						MessageText = "No Selection"
					}.RunModal();
				}
				// After the removal every remaining node, the root included, goes back to State 1.
				ResetNodes (nodeTree);
				RefreshTree ();
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.TOVC01");
			}

		}

		/// <summary>
		/// Sets bFlag once any node in the tree has State 2. It stops descending into a branch at
		/// the first match, and it only ever sets bFlag to true.
		/// </summary>
		public void CheckForDeleteNodeSelection (Node node, ref bool bFlag)
		{
			try{
				if (node.State == 2) {
					bFlag = true;
					return;
				}

				if (node.HasChildren) {
					foreach (Node nx in node.leaf) {
						CheckForDeleteNodeSelection (nx, ref bFlag);
					}
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.CFDNS01");
			}
		}

		/// <summary>
		/// For a non-root node with State 2, it finds the node's position j among its parent's leaf
		/// entries by Name and State. It removes the node's path from inputList and entry j from
		/// the parent's NodeList, sets deleteFlag, and then still visits the node's own children.
		/// </summary>
		public void DeleteNodes (Node node)
		{
			
			try{
				if (node.State == 2) {
					removeFlag++;
					if (node.State == 2 && node.FullName != "DesktopRoot") {
						int j = 0;
						if (removeList.Count > 0) {
							removeList.Clear ();	
						}
						foreach (Node nx in node.Parent.leaf) {
							if (nx.State == 2) {
								removeFlag++;
								// Siblings are matched by Name, so with two siblings of the same
								// name the first one with State 2 is the one removed.
								if (nx.State == 2 && node.Name == nx.Name) {
									// If the removed node is the one on display, the right pane
									// and footer are cleared and its worker is dropped.
									if (node.Name == curSelectedRowName) {
										displayWorker = null;
										tableDataSourceObj.TableList.Clear ();

										ResetMailDetails ();
										RPaneTable.ReloadData ();
										ResetFooterStatus ();
									}
									RemoveItemFromInputList (node.FullName);
									node.Parent.NodeList.RemoveAt (j);
									deleteFlag = 1;
									RefreshTree ();
									break;
								}
							}
							j++;
						}
					}
				}

				if (node.HasChildren) {
					foreach (Node nx in node.leaf) {
						DeleteNodes (nx);
					}
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.DN01");
			}
		}

		/// <summary>
		/// Sets State 1 on the node and every descendant.
		/// </summary>
		public void ResetNodes(Node node)
		{
			try{
				node.State = 1;
				if (node.HasChildren) {
					foreach (Node nx in node.leaf) {
						ResetNodes (nx);
					}
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.RN01");
			}
		}

		public void ShowStatus(string text)
		{
			StatusText.StringValue = text;
		}

		public void HideStatus(string text)
		{
			StatusText.StringValue = "";
		}

		/// <summary>
		/// Starts the WaitCursor animation, and HideProgressBar stops it. Background callers post
		/// both through BeginInvokeOnMainThread.
		/// </summary>
		public void ShowProgressBar()
		{
			try {
				WaitCursor.StartAnimation (this);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.SPB01");
			}
		}

		public void HideProgressBar()
		{
			try {
				WaitCursor.StopAnimation (this);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.HPB01");
			}
		}

		/// <summary>
		/// Re-reads the product type from the config file and sets the window title to match.
		/// </summary>
		public void PostActivation() {
			strProductType = ReadEntryFromConfigFile (Constants.CONFIGFILE, "PType:");
			if (strProductType == "2") {
				try {
					SetWindowTitle (Constants.STANDARD_PRODUCTNAME);
				}
				catch (Exception e) {
					string msgE = string.Format("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.PA01");
				}
			}
			else{
				try {
					SetWindowTitle (Constants.PRODUCTNAMEDEMO);
				}
				catch (Exception e) {
					string msgE = string.Format("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.PA02");
				}
			}
		}

		public void SetWindowTitle(string strTitle) {
			try {
				View.Window.Title = strTitle;
			}
			catch (Exception e) { 
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.SetWindowTitle func");
			}
		}

		/// <summary>
		/// Returns the text after the key from the first decrypted line that contains it. For
		/// "PType:" and the line "PType:2", this is "2". A missing file or a read error gives "1",
		/// and a key that no line contains gives "".
		/// </summary>
		public string ReadEntryFromConfigFile(string strFileName, string strDataToRead) {
			string retStrData = "";
			try {
				string filePath = CONFIGFILEPATH + "/" + strFileName;

				if (!File.Exists (filePath)) {
					return "1";
				}

				StreamReader reader = new StreamReader (new FileStream (filePath, FileMode.Open, FileAccess.Read));
				string line;

				while ((line = reader.ReadLine ()) != null) {
					// Each line is decrypted on its own with Constants.ENC_DEC_KEY before the
					// search.
					string strDec = Security.Decrypt (line, Constants.ENC_DEC_KEY);
					if(strDec.Contains(strDataToRead)){		
						// The value is cut at the key's length from the start of the line, so the
						// key is expected at the line's start.
						retStrData = strDec.Substring (strDataToRead.Length);
						break;
					}
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in RConfig");
				new NSAlert () {
					AlertStyle = NSAlertStyle.Warning,
					MessageText = "ErrorCode008: Error in reading product config file. ",
					Icon = NSImage.ImageNamed (NSImageName.Caution)
				}.RunModal ();

				retStrData = "1";
			}
			return retStrData;
		}

		/// <summary>
		/// Clears the export lists and refills them from the tree. If nothing was collected, it
		/// warns and sets Constants.iContinueFlag to 1.
		/// </summary>
		public void FromSaveDlgPrep (NSNotification nSNotification)
		{
			try {
				inputListFin.Clear ();
				inputListFinRoot.Clear ();
				TotMailCountList.Clear ();
				// ExportedItemName is cleared here, while ExportedStatusList and
				// TotExportedCountList are cleared by the worker.
				ExportedItemName.Clear ();
				GetSelectedItems (nodeTree);
			} catch (Exception e) {
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FSD01");
			}

			try {
				if (inputListFin.Count <= 0) {
					new NSAlert () {
						AlertStyle = NSAlertStyle.Warning,
						InformativeText = "You have not selected any file/folders. Please select mbox file/folder(s) from left side tree explorer.",
						Icon = NSImage.ImageNamed (NSImageName.Caution),
						MessageText = "Details Missing"
					}.RunModal ();
					Constants.iContinueFlag = 1;
				}
			} catch (Exception e) {
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FSD02");
			}
		}

		/// <summary>
		/// Switches to the progress tab, creates the run's destination subfolder, hides the close
		/// button and starts bkThreadSavingPst.
		/// </summary>
		public void FromSaveDlg (NSNotification nSNotification)
		{
			try {
				var tabViewAtOne = TabView.Item(1);
				TabView.Select (tabViewAtOne);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FSD03");
			}

			try {
				DateTime oDate = DateTime.Now;
				string[] formats = oDate.GetDateTimeFormats (System.Globalization.CultureInfo.InvariantCulture);
				// This appends a subfolder named after one entry of the current time's format
				// list, that of the invariant culture (for example "2026-12-14 10:21 AM"), so the
				// name does not change with the user's culture.
				Constants.savingDestPath = Constants.savingDestPath + "/" + formats[15];
				Directory.CreateDirectory(Constants.savingDestPath);
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FSD.04");
			}

			try {
				// The close button stays hidden during the export. OnExportComplete and
				// OnExportCompleteInCaseOfError show it again.
				HideXButton();
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FSD05");
			}
			BackgroundWorker bw = new BackgroundWorker ();
			bw.DoWork += bkThreadSavingPst;
			bw.RunWorkerAsync();

		}

		/// <summary>
		/// Walks the tree and adds an export entry for each non-root node with State 2 or 3 and a
		/// nonzero fileCount. A branch with State 1 is skipped whole. The root's own State 1 stops
		/// the walk, and so does State 2 when the root has no children.
		/// </summary>
		public void GetSelectedItems (Node node)
		{
			try{
				if (node.FullName == "DesktopRoot") {
					if (node.State == 1) {
						return;	
					} else if(node.State == 2) {
						if (!node.HasChildren) {
							return;		
						}
					}
				} else {
					if (node.HasChildren) {
						if (node.State == 1) {
							return;
						} else if (node.State == 2 || node.State == 3) {
							if (node.fileCount != 0) {
								// Both branches produce the same result: the type digit followed
								// by the full path, which is the form bkThreadSavingPst parses.
								String str = node.itemFlag.ToString ();
								if (str == "1") {
									str = str + node.FullName;
								} else {
									str = str + node.FullName;
								}
								// For example, itemFlag 1 with FullName "/data/Mail" gives the
								// entry "1/data/Mail".
								inputListFin.Add (str);
								inputListFinRoot.Add(node.root);
								// TotFilesPerFolderCountList is not cleared by FromSaveDlgPrep,
								// unlike TotMailCountList.
								TotFilesPerFolderCountList.Add (node.fileCount);
								TotMailCountList.Add (node.fileCount);
							}
						}
					} else {
						if (node.State == 2 || node.State == 3) {
							if (node.fileCount != 0) {
								String str = node.itemFlag.ToString ();
								if (str == "1") {
									str = str + node.FullName;
								} else {
									str = str + node.FullName;
								}
								inputListFin.Add (str);
								inputListFinRoot.Add(node.root);
								TotFilesPerFolderCountList.Add (node.fileCount);
								TotMailCountList.Add (node.fileCount);
							}
						}
						return;
					}
				}

				foreach (Node nx in node.leaf) {
					GetSelectedItems (nx);
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.GetSelectedItems func");
			}
		}




		/// <summary>
		/// Worker for the export. For each collected item, it reads its .eml files, keeps the
		/// messages that pass the filters in Constants, and appends new addresses to From.csv,
		/// To.csv, Cc.csv and Bcc.csv. It updates the progress table and writes a summary to the
		/// log as it goes.
		/// </summary>
		private void bkThreadSavingPst(object sender, DoWorkEventArgs eArgs)
		{
			try{
				Log.WriteLog ("\n\n");
				Log.WriteLog ("----------------------------------------------");
				Log.WriteLog ("Start Date & Time : " + DateTime.Now.ToString ());
				Log.WriteLog ("----------------------------------------------");
				Log.WriteLog ("\n");
			} catch (Exception e) {
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.Thread01");
			}


			try {

				Log.WriteLog ("Saving Type : EML Email Address Extraction");
				Log.WriteLog ("\n");





				// TotExportedCount counts the messages in the run that set bPrintFlag. iLoop is
				// the item index into every parallel list and advances once per item, on the skip
				// path too.
				int TotExportedCount = 0;
				int iLoop = 0;


				// All per-run counters and dedupe lists start empty, so a second export does not
				// carry over the first one's addresses.
				try {
					iFileCount = 0;
					iFileCountForDisplay = 0;
					TotExportedCountList.Clear ();
					ExportedStatusList.Clear ();
					iExportedMailCount = 0;
					ProgressValue = 0.0;
					bStopFlag = false;
					iTotAttCountGlobal = 0;
					FromListF.Clear ();
					ToListF.Clear ();
					CcListF.Clear ();
					BccListF.Clear ();

				} catch (Exception e) {
					string msgE = string.Format ("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.Thread02");
				}

				iTotAttCountGlobal = 0;
				iTotAttCount = 0;

				try {
					BeginInvokeOnMainThread(delegate {
						ShowStopButton();
					});
				}
				catch (Exception e) {
					string msgE = string.Format("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.Thread03");
				}

				foreach (String item in inputListFin) {
					try {
						if (bStopFlag) {
							break;
						}
						// With product type "1", the run stops once 25 addresses are written. The
						// check runs only before items and files, so the message in progress can
						// pass 25. For example, a message with 5 new addresses moves the count
						// from 24 to 29.
						if (strProductType == "1" && iTotAttCountGlobal >= 25) {
							break;
						}

						// Splits the entry built by GetSelectedItems into its leading type digit
						// and the path after it.
						int itemFlagType = int.Parse (item.Substring(0,1));
						String filePath = item.Remove (0, 1);

						// A single file takes the whole bar in one step. UpdateProgressBar
						// multiplies the step by iFileCount, so one file fills the bar to 100.
						ProgressValue = 100;
						iTotAttCount = 0;
						iFileCountForDisplay++;

						try {
							// The lists start empty and iLoop grows by one per item, so each
							// insert at iLoop appends.
							ExportedStatusList.Insert (iLoop, "in progress");
							ExportedItemName.Insert (iLoop, filePath);
							TotExportedCountList.Insert (iLoop, 0);
						}
						catch (Exception e) {
							string msgE = string.Format ("{0} exception caught", e);
							Log.WriteErrorLog (" " + msgE + " in VC.Thread0301");
						}


						iExportedMailCount = 0;
						try {
							BeginInvokeOnMainThread(delegate {
								UpdateExportStatus();
							});
						}
						catch (Exception e) {
							string msgE = string.Format("{0} exception caught", e);
							Log.WriteErrorLog (" " + msgE + " in VC.Thread03");
						}


						string[] filePaths;
						string destPath = Constants.savingDestPath;

						if (itemFlagType == 1) {
							iTotAttCount = 0;
							try {
								// Each file is worth this share of the bar. For example, 40
								// messages give 2.5, and UpdateProgressBar reaches 100 after the
								// 40th file.
								ProgressValue = 100.0 / (TotMailCountList [iLoop]);
							} catch (Exception e) {
								string msgE = string.Format ("{0} exception caught", e);
								Log.WriteErrorLog (" " + msgE + " in VC.Thread0400");
								ProgressValue = 100;
							}

							try {
								// Only the top level of the folder is read, matching the count
								// taken when the tree was built. On failure the item is skipped,
								// and its status stays "in progress".
								filePaths = Directory.GetFiles (filePath, "*.eml");
							} catch (Exception e) {
								string msgE = string.Format ("{0} exception caught", e);
								Log.WriteErrorLog (" " + msgE + " in VC.Thread04");

								iLoop++;
								continue;
							}

							try {
								FromListF.Clear ();
								ToListF.Clear ();
								CcListF.Clear ();
								BccListF.Clear ();
							} catch (Exception e) {
								string msgE = string.Format ("{0} exception caught", e);
								Log.WriteErrorLog (" " + msgE + " in VC.Thread0401");
							}

							// Folder items write into the relative folder kept for them, such as
							// "Mail/Sub". Single-file items write straight into savingDestPath.
							destPath = destPath + "/" + inputListFinRoot [iLoop];
							try {
								Directory.CreateDirectory (destPath);
							} catch (Exception e) {
								string msgE = string.Format ("{0} exception caught", e);
								Log.WriteErrorLog (" " + msgE + " in VC.Thread06");
							}
						} else {
							filePaths = new string[1];
							filePaths [0] = filePath;
						}

						iFileCount = 0;
						foreach (var x in filePaths) {
							try {
								bool bPrintFlag = false;
								// The extension test is case-insensitive and checks only the last
								// three letters.
								if (x.ToLower ().EndsWith ("eml")) {
									if (bStopFlag) {
										break;
									}

									if (strProductType == "1" && iTotAttCountGlobal >= 25) {
										break;
									}

									try {
										// Empty files are counted as handled and skipped without
										// being loaded.
										if (new FileInfo(x).Length <= 0) { 
											iFileCount++;
											continue;
										}
									} catch (Exception e) {
										string msgE = string.Format ("{0} exception caught", e);
										Log.WriteErrorLog (" " + msgE + " in VC.Thread0601");
									}

                                    MailMessage msg = null;
                                    MapiMessage msgMapi = null;
                                    try {
                                        // A message that cannot be loaded or converted is counted
                                        // as handled, and the next file starts.
                                        msg = MailMessage.Load(x);
                                        msgMapi = MapiMessage.FromMailMessage(msg, MapiConversionOptions.UnicodeFormat);
                                    } catch (Exception e) {
                                        string msgE = string.Format ("{0} exception caught", e);
                                        Log.WriteErrorLog (" " + msgE + " in VC.Thread20");

                                        if (msgMapi != null)
                                        msgMapi.Dispose ();
                                        if (msg != null)
                                        msg.Dispose ();

                                        iFileCount++;
                                        continue;
                                    }

                                    bool bFlag = true;

                                    try {

										// With FilterRoot on, the subject, size, date and
										// attachment filters apply in that order. Each is
										// evaluated only while the message still passes, and a
										// message that fails any of them writes no address.
										if (Constants.FilterRoot == 1) {

											if (Constants.Check5 == 1 && Constants.Check51 == 1) {
												if (msg.Subject.IndexOf(Constants.Check5Text, StringComparison.CurrentCultureIgnoreCase) < 0) {
													bFlag = false;
												} else {
													bFlag = true;
												}
											}

											if (Constants.Check6 == 1 & bFlag == true) {
												if (CheckSize (msg)) {
													bFlag = true;
												} else {
													bFlag = false;
												}
											}

											if (Constants.Check7 == 1 & bFlag == true) {
												DateTime mailDate = msg.Date;
												if (CheckDate (mailDate)) {
													bFlag = true;
												} else {
													bFlag = false;
												}
											}

											if (Constants.Check8 == 1 & bFlag == true) {
												if (msgMapi.Attachments.Count > 0) {
													bFlag = true;
												} else {
													bFlag = false;
												}
											}


											if (bFlag) {
												// When none of the four address options is on, every
												// new address of a passing message is written.
												// bPrintFlag is set even when no address is new.
												if (Constants.Check1 == 0 && Constants.Check2 == 0 &&
													Constants.Check3 == 0 && Constants.Check4 == 0) {

													bPrintFlag = true;

													if (FindAddressInFromFList(msg.From.Address) == false) { 
														writeEmailAddr (destPath, "From.csv", msg.From);
														FromListF.Add (msg.From.Address);

														iTotAttCount++;
														iTotAttCountGlobal++;
														bPrintFlag = true;
													}

													foreach (MailAddress t1 in msg.To) {
														if (FindAddressInToFList (t1.Address) == false) {
															writeEmailAddr(destPath, "To.csv", t1);
															ToListF.Add (t1.Address);

															iTotAttCount++;
															iTotAttCountGlobal++;
															bPrintFlag = true;
														}
													}

													foreach (MailAddress t2 in msg.CC) {
														if (FindAddressInCcFList (t2.Address) == false) {
															writeEmailAddr (destPath, "Cc.csv", t2);
															CcListF.Add (t2.Address);

															iTotAttCount++;
															iTotAttCountGlobal++;
															bPrintFlag = true;
														}
													}

													foreach (MailAddress t3 in msg.Bcc) {
														if (FindAddressInBccFList (t3.Address) == false) {
															writeEmailAddr (destPath, "Bcc.csv", t3);
															BccListF.Add (t3.Address);

															iTotAttCount++;
															iTotAttCountGlobal++;
															bPrintFlag = true;
														}
													}


												} else {
													// With an address option on, only that header is
													// written. Its second flag limits the header to
													// addresses that contain the option's text or list
													// entries.
													if (Constants.Check1 == 1) {
														if (Constants.Check11 == 1) {
															if (msg.From.Address.IndexOf (Constants.Check1Text, StringComparison.CurrentCultureIgnoreCase) < 0) {
																bFlag = false;
															} else {
																bFlag = true;
																if (FindAddressInFromFList (msg.From.Address) == false) {
																	writeEmailAddr (destPath, "From.csv", msg.From);
																	FromListF.Add (msg.From.Address);

																	iTotAttCount++;
																	iTotAttCountGlobal++;
																	bPrintFlag = true;
																}
															}
														} else {
															if (FindAddressInFromFList (msg.From.Address) == false) {
																writeEmailAddr (destPath, "From.csv", msg.From);
																FromListF.Add (msg.From.Address);

																iTotAttCount++;
																iTotAttCountGlobal++;
																bPrintFlag = true;
															}
														}
													}
			
													if (Constants.Check2 == 1) {
														if (Constants.Check21 == 1) {
															int toFlag = 0;

															MailAddressCollection tempList = msg.To;
															foreach (String s in Constants.ToList) {
																foreach (MailAddress t in tempList) {
																	string teststr = t.ToString ();
																	// To and Cc matches test the whole address string,
																	// including the display name, and deduplicate on
																	// that string rather than on Address. Bcc matches
																	// use Address alone. An address that matches several
																	// list entries is still written once.
																	if (teststr.Contains (s, StringComparison.CurrentCultureIgnoreCase)) {
																		bFlag = true;
																		toFlag = 1;
																		if (FindAddressInToFList (teststr) == false) {
																			writeEmailAddr (destPath, "To.csv", t);
																			ToListF.Add (teststr);

																			iTotAttCount++;
																			iTotAttCountGlobal++;
																			bPrintFlag = true;
																		}
																	}
																}
															}

															if (toFlag == 0) {
																bFlag = false;
															}
														} else {
															foreach (MailAddress t in msg.To) {
																if (FindAddressInToFList (t.Address) == false) {
																	writeEmailAddr(destPath, "To.csv", t);
																	ToListF.Add (t.Address);

																	iTotAttCount++;
																	iTotAttCountGlobal++;
																	bPrintFlag = true;
																}
															}
														}
													}

													if (Constants.Check3 == 1) {
														if (Constants.Check31 == 1) {
															int ccFlag = 0;

															MailAddressCollection tempList = msg.CC;
															foreach (String s in Constants.CcList) {

																foreach (MailAddress t in tempList) {
																	string teststr = t.ToString ();
																	if (teststr.Contains (s, StringComparison.CurrentCultureIgnoreCase)) {
																		bFlag = true;
																		ccFlag = 1;
																		if (FindAddressInCcFList (teststr) == false) {
																			writeEmailAddr (destPath, "Cc.csv", t);
																			CcListF.Add (teststr);

																			iTotAttCount++;
																			iTotAttCountGlobal++;
																			bPrintFlag = true;
																		}

																	}
																}
															}


															if (ccFlag == 0) {
																bFlag = false;
															}
														} else {
															foreach (MailAddress t in msg.CC) {
																if (FindAddressInCcFList (t.Address) == false) {
																	writeEmailAddr (destPath, "Cc.csv", t);
																	CcListF.Add (t.Address);

																	iTotAttCount++;
																	iTotAttCountGlobal++;
																	bPrintFlag = true;
																}
															}
														}
													}

													if (Constants.Check4 == 1) {
														if (Constants.Check41 == 1) {
															int bccFlag = 0;

															MailAddressCollection tempList = msg.Bcc;
															foreach (String s in Constants.BccList) {


																foreach (MailAddress t in tempList) {
																	string teststr = t.Address;
																	if (teststr.Contains (s, StringComparison.CurrentCultureIgnoreCase)) {
																		bFlag = true;
																		bccFlag = 1;
																		if (FindAddressInBccFList (teststr) == false) {
																			writeEmailAddr (destPath, "Bcc.csv", t);
																			BccListF.Add (teststr);

																			iTotAttCount++;
																			iTotAttCountGlobal++;
																			bPrintFlag = true;
																		}
																	}
																}
															}

															if (bccFlag == 0) {
																bFlag = false;
															}
														} else {
															foreach (MailAddress t in msg.Bcc) {
																if (FindAddressInBccFList (t.Address) == false) {
																	writeEmailAddr (destPath, "Bcc.csv", t);
																	BccListF.Add (t.Address);

																	iTotAttCount++;
																	iTotAttCountGlobal++;
																	bPrintFlag = true;
																}
															}
														}
													}
												
												}
											}
										} else {
											// Without filters, every new From, To, Cc and Bcc
											// address is written, each kind deduplicated against
											// its own list.
											if (FindAddressInFromFList (msg.From.Address) == false) {
												writeEmailAddr (destPath, "From.csv", msg.From);
												FromListF.Add (msg.From.Address);

												iTotAttCount++;
												iTotAttCountGlobal++;
												bPrintFlag = true;
											}

											foreach (MailAddress t1 in msg.To) {
												if (FindAddressInToFList (t1.Address) == false) {
													writeEmailAddr(destPath, "To.csv", t1);
													ToListF.Add (t1.Address);

													iTotAttCount++;
													iTotAttCountGlobal++;
													bPrintFlag = true;
												}
											}

											foreach (MailAddress t2 in msg.CC) {
												if (FindAddressInCcFList (t2.Address) == false) {
													writeEmailAddr (destPath, "Cc.csv", t2);
													CcListF.Add (t2.Address);

													iTotAttCount++;
													iTotAttCountGlobal++;
													bPrintFlag = true;
												}
											}

											foreach (MailAddress t3 in msg.Bcc) {
												if (FindAddressInBccFList (t3.Address) == false) {
													writeEmailAddr (destPath, "Bcc.csv", t3);
													BccListF.Add (t3.Address);

													iTotAttCount++;
													iTotAttCountGlobal++;
													bPrintFlag = true;
												}
											}

										}
									} catch (Exception e) {
										string msgE = string.Format ("{0} exception caught", e);
										Log.WriteErrorLog (" " + msgE + " in VC.Thread12");
									}

									try {
										// A message counts as exported when bPrintFlag was set.
										// The progress table is updated at once for it.
										if (bPrintFlag) {
											iExportedMailCount++;
											TotExportedCountList [iLoop] = iExportedMailCount;
											TotExportedCount = TotExportedCount + 1;
											BeginInvokeOnMainThread (delegate {
												UpdateExportStatus ();
											});
										}
									} catch (Exception e) {
										string msgE = string.Format ("{0} exception caught", e);
										Log.WriteErrorLog (" " + msgE + " in VC.Thread1301");
									}

									// Both message objects are disposed after each file, whether
									// or not it was exported.
									if (msgMapi != null) {
										msgMapi.Dispose ();
									}
									if (msg != null) {
										msg.Dispose ();
									}
									BeginInvokeOnMainThread(delegate {
										UpdateExportStatus();
									});


								}
								// Counts every file that reached the end of the loop body, then
								// updates the "n / total" text and the bar.
								iFileCount++;
								BeginInvokeOnMainThread (delegate {
									UpdateExtractionCount ();
								});
							} catch (Exception e) {
								string msgE = string.Format ("{0} exception caught", e);
								Log.WriteErrorLog (" " + msgE + " in VC.Thread7700");
							}

						}

						{
							if (itemFlagType == 1) {
								Log.WriteLog ("Folder: " + inputListFin [iLoop].Remove(0,1) );
								Log.WriteLog ("Total Eml Files: " + TotMailCountList [iLoop].ToString());
								Log.WriteLog ("Processed Eml Files: " + TotExportedCountList [iLoop].ToString());
								Log.WriteLog ("Email Addresses Saved : " + iTotAttCount.ToString());
								Log.WriteLog ("\n");
							} else {
								Log.WriteLog ("File: " + inputListFin [iLoop].Remove(0,1) );
								Log.WriteLog ("Email Addresses Saved : " + iTotAttCount.ToString());
							}
							// An item that is interrupted by Stop is marked "Aborted". Items never
							// reached keep no row.
							if (bStopFlag) {
								ExportedStatusList [iLoop] = "Aborted";
							} else {
								ExportedStatusList [iLoop] = "Complete";
							}
						}
					} catch (Exception e) {
						string msgE = string.Format ("{0} exception caught", e);
						Log.WriteErrorLog (" " + msgE + " in VC.Thread7701");
					}
					iLoop++;
				}

				Log.WriteLog ("Destination Path :" + Constants.savingDestPath);
				Log.WriteLog ("\n");
				Log.WriteLog ("Total Eml Files Processed :" + TotExportedCount.ToString ());
				Log.WriteLog ("Total Email Address Saved : " + iTotAttCountGlobal.ToString());
				Log.WriteLog ("\n");
				if (bStopFlag) {
					Log.WriteLog ("Conversion aborted.");
				} else {
					Log.WriteLog ("Conversion completed successfully");
				}					
				Log.WriteLog ("----------------------------------------------");


				// A final table update runs before the completion dialog is queued.
				BeginInvokeOnMainThread(delegate {
					UpdateExportStatus();
				});
				BeginInvokeOnMainThread(delegate {
					OnExportComplete();
				});
			}
			catch (Exception e) {
				// Only a failure outside the per-item try blocks ends up here. It shows the error
				// dialog instead of the completion one.
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.Thread78");
				BeginInvokeOnMainThread(delegate {
					OnExportCompleteInCaseOfError();
				});
			}

		}

		/// <summary>
		/// Runs on the main thread after the export. It restores the close button, disables Stop,
		/// reports a finished or aborted run, and opens the log on "Ok" and then the destination
		/// folder.
		/// </summary>
		public void OnExportComplete()
		{
			try {
				ShowXButton();
				try {
					Tab22StopButton.Enabled = false;
				} catch (Exception e) {
					string msgE = string.Format ("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in VC.OEC0101");
				}
				NSAlert alert;
				if (bStopFlag) {
					alert = new NSAlert(){
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = "Eml file processing is aborted. Please check destination folder " + Constants.savingDestPath,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						MessageText = "Conversion Aborted"
					};
				} else {
					alert = new NSAlert(){
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = "Eml file processing is completed successfully. Please check destination folder " + Constants.savingDestPath,
						Icon = NSImage.ImageNamed(NSImageName.Go),
						MessageText = "Conversion Complete"
					};
				}

				alert.AddButton("Ok");
				alert.AddButton("Cancel");
				nint res = alert.RunModal ();

				// The trial notice appears whenever the product type is "1", whether or not the
				// cap was reached.
				if (strProductType == "1") {
					new NSAlert() {
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = "This will extract first 25 items in trial edition. Purchase licensed edition for extracting all data.",
						Icon = NSImage.ImageNamed (NSImageName.Go),
						MessageText = "Trial version"
					}.RunModal ();
				}

				// 1000 means "Ok" was pressed, which opens SavingLog.txt. The destination folder
				// is opened either way.
				if (res == 1000) {
					string savingLogPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Desktop);
					try {
						savingLogPath = savingLogPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
						System.Diagnostics.Process.Start (savingLogPath);
					} catch (Exception e) {
						string msgE = string.Format ("{0} exception caught", e);
						Log.WriteErrorLog (" " + msgE + " in OEC01");
					}
				}
				try {
					System.Diagnostics.Process.Start (Constants.savingDestPath);
				} catch (Exception e) {
					string msgE = string.Format ("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in OEC02");
				}
			} catch (Exception e) {
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in OEC03");
			}

		}

		/// <summary>
		/// Error counterpart of OnExportComplete, with the same log and folder handling.
		/// </summary>
		public void OnExportCompleteInCaseOfError()
		{
			try {
				ShowXButton();
				var alert = new NSAlert(){
					AlertStyle = NSAlertStyle.Informational,
					InformativeText = "Eml file processing is not complete due to some error. Please check destination folder " + Constants.savingDestPath,
					Icon = NSImage.ImageNamed(NSImageName.Caution),
					MessageText = "Aborted"
				};

				alert.AddButton("Ok");
				alert.AddButton("Cancel");
				nint res = alert.RunModal ();

				if (strProductType == "1") {
					new NSAlert() {
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = "This will extract first 25 items in trial edition. Purchase licensed edition for extracting all data.",
						Icon = NSImage.ImageNamed (NSImageName.Go),
						MessageText = "Trial version"
					}.RunModal ();
				}
				if (res == 1000) {
					string savingLogPath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Desktop);
					try {
						savingLogPath = savingLogPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
						System.Diagnostics.Process.Start (savingLogPath);
					} catch (Exception e) {
						string msgE = string.Format ("{0} exception caught", e);
						Log.WriteErrorLog (" " + msgE + " in OECICOE01");
					}
				}
				try {
					System.Diagnostics.Process.Start (Constants.savingDestPath);
				} catch (Exception e) {
					string msgE = string.Format ("{0} exception caught", e);
					Log.WriteErrorLog (" " + msgE + " in OECICOE02");
				}
			} catch (Exception e) {
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in OECICOE03");
			}
		}

		/// <summary>
		/// Rebuilds the progress table from the parallel lists for every item started so far, then
		/// scrolls to the newest row.
		/// </summary>
		public void UpdateExportStatus()
		{
			try {
				Tab22DataSourceObj.Tab22TableList.Clear ();
				// The table is rebuilt from the parallel lists up to the number of items started.
				// Rows whose lists are not yet filled are skipped, so a partial insert in bkThreadSavingPst
				// leaves out a row rather than throwing.
				for (int i = 0; i < iFileCountForDisplay; i++) {
					if (ExportedItemName.Count >= i + 1 && TotMailCountList.Count >= i + 1 &&
						TotExportedCountList.Count >= i + 1 && ExportedStatusList.Count >= i + 1) {
						Tab22DataSourceObj.Tab22TableList.Add (new Tab22Table (ExportedItemName [i], TotMailCountList [i].ToString (), TotExportedCountList [i].ToString (), ExportedStatusList [i]));
					}
				}

				Tab22Table.DataSource = Tab22DataSourceObj;
				Tab22Table.Delegate = new Tab22TableDelegate (Tab22DataSourceObj);	
				Tab22Table.ReloadData ();
				Tab22Table.ScrollRowToVisible (iFileCountForDisplay - 1);
			}
			catch (Exception e) {
				string msgE = string.Format ("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.UES01");
			}
		}

		/// <summary>
		/// Saves the message to memory as EML and compares the byte length with the user's limit.
		/// Size type 1 means KB, 2 means MB, and any other value means bytes. For example, 2 in MB
		/// is 2097152, and only smaller messages pass. A failure excludes the message.
		/// </summary>
		public bool CheckSize(MailMessage obj)
		{
			try {
				MemoryStream memStream = new MemoryStream ();	
				obj.Save (memStream, SaveOptions.DefaultEml);
				long iMailSize = memStream.Length;
				double iSizeUserInput = Constants.Check6SizeDouble;
				if (Constants.Check6SizeType == 1) {
					iSizeUserInput = iSizeUserInput * 1024;
				}
				if (Constants.Check6SizeType == 2) {
					iSizeUserInput = iSizeUserInput * 1024 * 1024;
				}

				// Convert.ToInt64 rounds the limit, so 1.5 bytes with size type 0 becomes 2.
				long iSizeUserInputFinal = Convert.ToInt64 (iSizeUserInput);
				if (iMailSize < iSizeUserInputFinal) {
					return true;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in CS001");
			}
			return false;
		}

		/// <summary>
		/// Returns true when the mail's calendar day falls within the configured range. Any
		/// exception returns false, which excludes the message.
		/// </summary>
		public bool CheckDate(DateTime mailDate)
		{		
			try {



				DateTime start = Constants.Check8SDate;
				DateTime end = Constants.Check8EDate;

				// The time of day is dropped. Both the start day and the end day are included.
				// For example, with the range 1–10 March, mail dated 10 March is kept.
				DateTime startDate = new DateTime (start.Year, start.Month, start.Day);
				DateTime mailDay = new DateTime (mailDate.Year, mailDate.Month, mailDate.Day);
				if (DateTime.Compare (mailDay, startDate) >= 0) {
					DateTime endDate = new DateTime (end.Year, end.Month, end.Day);
					if (DateTime.Compare (mailDay, endDate) <= 0) {
						return true;
					}
					return false;
				} else {
					return false;
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in CD001");
				return false;
			}
		}


		/// <summary>
		/// Appends one CSV line in the form "address,display name,original string" and writes the
		/// header first if the file is missing. Commas in the last two fields become spaces so the
		/// line keeps three columns. For example, "Doe, J" becomes "Doe  J". The address itself is
		/// written unchanged.
		/// </summary>
		public void writeEmailAddr(string path, string file, MailAddress data)
		{
			string filePath = path + "/" + file;
			if (!File.Exists (filePath)) {
				File.WriteAllText (filePath, "Email Address, Display Name, Email String", Encoding.UTF8);
				File.AppendAllText (filePath, "\n");
				string t1 = data.DisplayName.Replace (",", " ");
				string t2 = data.OriginalAddressString.Replace (",", " ");
				string str = data.Address + "," + t1 + "," + t2;
				File.AppendAllText (filePath, str);
				File.AppendAllText (filePath, "\n");
			} else {
				string t1 = data.DisplayName.Replace (",", " ");
				string t2 = data.OriginalAddressString.Replace (",", " ");
				string str = data.Address + "," + t1 + "," + t2;
				File.AppendAllText (filePath, str);
				File.AppendAllText (filePath, "\n");
			}
		}

		/// <summary>
		/// Returns true only when the exact, case-sensitive string is already in FromListF. The
		/// search is linear. The To, Cc and Bcc versions below work the same way on their own
		/// lists.
		/// </summary>
		public bool FindAddressInFromFList(string strName)
		{
			try {
				bool ret = true; 
				if (FromListF.Count == 0) {
					ret = false;
				}
				if (FromListF.Find(x => x == strName) == null) {
						ret = false;
				}
				return ret;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FFIFFL01");
				return false;
			}
		}

		public bool FindAddressInToFList(string strName)
		{
			try {
				bool ret = true; 
				if (ToListF.Count == 0) {
					ret = false;
				}
				if (ToListF.Find(x => x == strName) == null) {
					ret = false;
				}
				return ret;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FFITFL01");
				return false;
			}
		}

		public bool FindAddressInCcFList(string strName)
		{
			try {
				bool ret = true; 
				if (CcListF.Count == 0) {
					ret = false;
				}
				if (CcListF.Find(x => x == strName) == null) {
					ret = false;
				}
				return ret;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FFICFL01");
				return false;
			}
		}

		public bool FindAddressInBccFList(string strName)
		{
			try {
				bool ret = true; 
				if (BccListF.Count == 0) {
					ret = false;
				}
				if (BccListF.Find(x => x == strName) == null) {
					ret = false;
				}
				return ret;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.FFIBFL01");
				return false;
			}
		}



		/// <summary>
		/// Has no try block of its own. FromSaveDlg wraps its call.
		/// </summary>
		public void HideXButton()
		{
			View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
		}

		public void ShowXButton()
		{
			View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = false;
		}

		/// <summary>
		/// Called on the main thread at the start of an export. OnExportComplete disables Stop
		/// again.
		/// </summary>
		public void ShowStopButton()
		{
			try {
				Tab22StopButton.Enabled = true;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.SSB01");
			}
		}

		public void UpdateExtractionCount()
		{
			try {
				// iFileCountForDisplay is one-based and counts items started so far, so
				// subtracting 1 gives the current item's row in TotMailCountList. It must be
				// incremented before the first call to this method, or the index is -1.
				ProgressStatusText.StringValue = iFileCount.ToString () + " / " + TotMailCountList [iFileCountForDisplay - 1].ToString ();
				// The bar moves only when the item's total is above zero. For example, the text
				// reads "12 / 40" partway through a folder of 40.
				if (TotMailCountList [iFileCountForDisplay - 1] > 0) {
					UpdateProgressBar ();
				}
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in VC.UEC01");
			}
		}

		/// <summary>
		/// Fills the bar with ProgressValue times iFileCount. For example, 2.5 times 12 is 30.
		/// </summary>
		public void UpdateProgressBar()
		{
			try {
				ProgressBar.DoubleValue = ProgressValue * iFileCount;
			}
			catch (Exception e) {
				string msgE = string.Format("{0} exception caught", e);
				Log.WriteErrorLog (" " + msgE + " in UPB.01");
			}
		}
			
	}
}
