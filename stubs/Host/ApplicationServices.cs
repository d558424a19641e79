// Stand-in for the CAD host's application API (ApplicationServices): one open document, the
// system variables the plug-in reads, the main window and modal dialogs on Windows Forms.
// The host itself is not rebuilt.
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
	public class Document
	{
		public Document(Database database)
		{
			Database = database;
			Editor = new Editor(this);
		}

		public Database Database { get; private set; }
		public Editor Editor { get; private set; }
		public string Name { get { return Database.Filename; } }
	}

	public class DocumentCollection
	{
		public Document MdiActiveDocument { get; private set; }

		/// <summary>Opens the drawing as the active (and only) document.</summary>
		public Document Open(string fileName)
		{
			MdiActiveDocument = new Document(new Database(fileName));
			HostApplicationServices.WorkingDatabase = MdiActiveDocument.Database;
			return MdiActiveDocument;
		}
	}

	/// <summary>The host's main window: a handle that belongs to no Windows Forms control.</summary>
	public sealed class MainWindow : IWin32Window
	{
		public IntPtr Handle { get { return new IntPtr(-1); } }
	}

	public static class Application
	{
		static readonly DocumentCollection documents = new DocumentCollection();
		static readonly MainWindow mainWindow = new MainWindow();

		public static DocumentCollection DocumentManager { get { return documents; } }
		public static MainWindow MainWindow { get { return mainWindow; } }

		public static object GetSystemVariable(string name)
		{
			Document doc = documents.MdiActiveDocument;
			switch (name.ToUpperInvariant())
			{
				case "DWGNAME": return Path.GetFileName(doc.Name);
				case "DWGPREFIX": return Path.GetDirectoryName(doc.Name) + Path.DirectorySeparatorChar;
				case "BLOCKEDITOR": return (short)0;
			}
			throw new ArgumentException("unknown system variable " + name);
		}

		public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow)
		{
			return ShowModalDialog(owner, formToShow, true);
		}

		public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persist)
		{
			Control ownerControl = owner as Control;
			return ownerControl != null ? formToShow.ShowDialog(ownerControl) : formToShow.ShowDialog();
		}
	}
}
