// Replacement of the data extraction engine: small helpers for paths, open drawings and the
// stand-in's sheet-set files (.dst: plain XML listing sheet drawings, relative to the file).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.DataExtraction
{
	public static class Util
	{
		/// <summary>The tokens between separators, trimmed; empty ones are dropped.</summary>
		public static ArrayList ConvertStringToTokens(string s, string separator)
		{
			ArrayList tokens = new ArrayList();
			if (string.IsNullOrEmpty(s))
				return tokens;
			foreach (string token in s.Split(new[] { separator }, StringSplitOptions.None))
			{
				string t = token.Trim();
				if (t.Length > 0)
					tokens.Add(t);
			}
			return tokens;
		}

		public static string GetDatabaseFilename(Database db)
		{
			return db == null ? null : db.Filename;
		}

		/// <summary>The open drawings: lower-cased full path -> Database (the active document's).</summary>
		public static Hashtable GetOpenDrawings()
		{
			Hashtable open = new Hashtable();
			Document doc = Application.DocumentManager.MdiActiveDocument;
			if (doc != null && !string.IsNullOrEmpty(doc.Database.Filename))
				open[doc.Database.Filename.ToLower()] = doc.Database;
			return open;
		}

		/// <summary>The plug-in joins paths with '\'; on this system the separator is '/'.</summary>
		internal static string NormalizePath(string path)
		{
			if (path == null || Path.DirectorySeparatorChar == '\\')
				return path;
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}

		internal static string FullPath(string path)
		{
			try
			{
				return Path.GetFullPath(NormalizePath(path));
			}
			catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
			{
				return path;
			}
		}

		/// <summary>Writes on the active document's command line.</summary>
		internal static void Message(string format, params object[] args)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			if (doc != null)
				doc.Editor.WriteMessage(format, args);
			else
				Console.Out.Write(args.Length == 0 ? format : string.Format(format, args));
		}
	}

	public static class AcSmUtils
	{
		/// <summary>Same full path, without regard to case.</summary>
		public static bool IsSameFile(string a, string b)
		{
			if (a == null || b == null)
				return a == b;
			return string.Equals(Util.FullPath(a), Util.FullPath(b), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Adds the full path of each sheet drawing of a sheet-set file
		/// (&lt;sheetSet&gt;&lt;sheet path="a.dwg"/&gt;&lt;/sheetSet&gt;) as a key of result. A file
		/// that cannot be read as a sheet set adds nothing.
		/// </summary>
		public static void GetDrawingsFromSheetSet(string dstPath, Hashtable result)
		{
			string file = Util.FullPath(dstPath);
			XElement root;
			try
			{
				root = XDocument.Load(file).Root;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException)
			{
				return;
			}
			if (root == null || root.Name.LocalName != "sheetSet")
				return;
			string folder = Path.GetDirectoryName(file);
			foreach (XElement sheet in root.Descendants("sheet"))
			{
				XAttribute path = sheet.Attribute("path");
				if (path == null || path.Value.Trim().Length == 0)
					continue;
				string full = Util.FullPath(Path.Combine(folder, Util.NormalizePath(path.Value.Trim())));
				if (!result.ContainsKey(full))
					result[full] = path.Value;
			}
		}
	}
}
