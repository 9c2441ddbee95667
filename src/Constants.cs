using System;
using System.Collections.Generic;

namespace MsgViewer
{
	public static class Constants
	{
		public const string PRODUCTNAMEDIR = "MsgViewer";
		public const string CONFIGFILE = "MsgViewer.cfg";
		public const string STANDARD_PRODUCTNAME = "MsgViewer";
		public const string PRODUCTNAMEDEMO = "MsgViewer Demo";
		public const string ENC_DEC_KEY = "";

		// 1 is the light and 2 the dark appearance; strProdTypeG is "2" for the licensed edition.
		public static int iBKModeG;
		public static string strProdTypeG;

		// Set by the save sheet: iContinueFlag 1 keeps the sheet open.
		public static int iContinueFlag;
		public static string savingDestPath;

		// The save sheet's filters, 1 = on.
		public static int FilterRoot;
		public static int Check1;
		public static int Check11;
		public static string Check1Text = "";
		public static int Check2;
		public static int Check21;
		public static List<string> ToList = new List<string> ();
		public static int Check3;
		public static int Check31;
		public static List<string> CcList = new List<string> ();
		public static int Check4;
		public static int Check41;
		public static List<string> BccList = new List<string> ();
		public static int Check5;
		public static int Check51;
		public static string Check5Text = "";
		public static int Check6;
		public static double Check6SizeDouble;
		public static int Check6SizeType;
		public static int Check7;
		public static DateTime Check8SDate;
		public static DateTime Check8EDate;
		public static int Check8;
	}
}
