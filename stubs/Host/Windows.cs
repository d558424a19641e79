// Stand-in for the CAD host's file dialogs (Windows): shown as Windows Forms file dialogs.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
	public class OpenFileDialog
	{
		[Flags]
		public enum OpenFileDialogFlags
		{
			AllowMultiple = 4, NoDereferenceLinks = 8, ShowPreviewButton = 16, ForceDefaultFolder = 256,
			DoNotTransferRemoteFiles = 1024
		}

		readonly System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

		public OpenFileDialog(string title, string defaultName, string extension, string dialogName, OpenFileDialogFlags flags)
		{
			FileDialogs.Setup(dialog, title, defaultName, extension);
			dialog.Multiselect = (flags & OpenFileDialogFlags.AllowMultiple) != 0;
		}

		public DialogResult ShowDialog() { return dialog.ShowDialog(); }
		public string Filename { get { return dialog.FileName; } }
		public string[] GetFilenames() { return dialog.FileNames; }
	}

	public class SaveFileDialog
	{
		[Flags]
		public enum SaveFileDialogFlags { ShowPreviewButton = 16, Picklayer = 2048 }

		readonly System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

		public SaveFileDialog(string title, string defaultName, string extension, string dialogName, SaveFileDialogFlags flags)
		{
			FileDialogs.Setup(dialog, title, defaultName, extension);
		}

		public DialogResult ShowDialog() { return dialog.ShowDialog(); }
		public string Filename { get { return dialog.FileName; } }
	}

	static class FileDialogs
	{
		/// <summary>extension is a ';'-separated list such as "dwg;dst"; a default name ending in a
		/// separator is a folder.</summary>
		internal static void Setup(FileDialog dialog, string title, string defaultName, string extension)
		{
			string patterns = string.Join(";", extension.Split(';').Select(e => "*." + e));
			dialog.Title = title;
			dialog.Filter = patterns + "|" + patterns;
			dialog.DefaultExt = extension.Split(';')[0];
			string name = (defaultName ?? "").Replace('\\', Path.DirectorySeparatorChar);
			if (name.EndsWith(Path.DirectorySeparatorChar.ToString()))
				dialog.InitialDirectory = name;
			else if (name.Length > 0)
			{
				dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(name));
				dialog.FileName = Path.GetFileName(name);
			}
		}
	}
}
