// Stand-in for the CAD host's internal utilities (Internal, Internal.Forms): debug asserts,
// warning-dialog bits and the help provider. The host itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Internal
{
	public static class DebugUtil
	{
		public static void Assert(bool condition) { Assert(condition, null, null); }
		public static void Assert(bool condition, string message) { Assert(condition, message, null); }

		/// <summary>A failed assert is written to standard error; execution goes on.</summary>
		public static void Assert(bool condition, string message, string detail)
		{
			if (!condition)
				Console.Error.WriteLine("Assert failed: " + message + (detail == null ? "" : "\n" + detail));
		}
	}

	public static class Utils
	{
		static uint hiddenWarnings;

		public static IntPtr GetAcadFrameHandle() { return ApplicationServices.Application.MainWindow.Handle; }
		public static bool GetHideWarningDialogs(uint bit) { return (hiddenWarnings & bit) != 0; }

		public static void SetHideWarningDialogs(uint bit, bool hide)
		{
			hiddenWarnings = hide ? hiddenWarnings | bit : hiddenWarnings & ~bit;
		}
	}
}

namespace Autodesk.AutoCAD.Internal.Forms
{
	/// <summary>Help topics for controls; invoking help names the file and topic on the command line.</summary>
	public class HelpProvider
	{
		readonly Dictionary<Control, int> topics = new Dictionary<Control, int>();

		public void Add(Control control, int helpId) { topics[control] = helpId; }

		public void InvokeHelp(string helpFile, string topic)
		{
			ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor
				.WriteMessage("\nHelp: {0} [{1}]\n", helpFile, topic);
		}
	}
}
