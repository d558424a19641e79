// Replacement of the data extraction engine: the table classes. An extraction table is a table
// entity that carries the engine's data (template, title, checksum, notification flags) in
// Table.ExtractionData; a monitor compares the drawing with the template's tracking table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using TableEntity = Autodesk.AutoCAD.DatabaseServices.Table;

namespace Autodesk.AutoCAD.DataExtraction
{
	public class TableInfo
	{
		public TableInfo(ObjectId tableStyle, DataTable data, string title)
		{
			TableStyle = tableStyle;
			Data = data;
			Title = title;
		}

		internal ObjectId TableStyle { get; private set; }
		internal DataTable Data { get; private set; }
		internal string Title { get; private set; }
	}

	public static class TableBuilder
	{
		/// <summary>
		/// Sizes the table and fills it: the title row (unless the table suppresses it), the
		/// header row with the column names, then one row per data row.
		/// </summary>
		public static void BuildTable(TableEntity table, TableInfo info)
		{
			DataTable data = info.Data ?? new DataTable();
			int first = table.IsTitleSuppressed ? 0 : 1;
			table.SetSize(first + 1 + data.Rows.Count, Math.Max(1, data.Columns.Count));
			if (!info.TableStyle.IsNull)
				table.TableStyle = info.TableStyle;
			if (first == 1)
				table.SetTextString(0, 0, info.Title ?? "");
			for (int c = 0; c < data.Columns.Count; c++)
			{
				table.SetTextString(first, c, data.Columns[c].ColumnName);
				for (int r = 0; r < data.Rows.Count; r++)
					table.SetTextString(first + 1 + r, c, Convert.ToString(data.Rows[r][c], CultureInfo.CurrentCulture));
			}
		}
	}

	/// <summary>The engine's view of an extraction table.</summary>
	public class DxTableWrapper
	{
		const string RootName = "dataExtractionTable";

		internal DxTableWrapper(ObjectId table, Template template)
		{
			Table = table;
			Template = template;
			Title = "";
		}

		/// <summary>A wrapper for a table that holds extraction data, else null.</summary>
		public static DxTableWrapper Create(ObjectId table)
		{
			if (table.IsNull || !table.Database.IsValid(table))
				return null;
			TableEntity entity = table.Database.GetObject(table) as TableEntity;
			XElement data = entity == null ? null : entity.ExtractionData;
			if (data == null || data.Name.LocalName != RootName)
				return null;
			Template template;
			uint checkSum;
			try
			{
				template = Template.FromXml(data.Elements().FirstOrDefault());
			}
			catch (SerializationException)
			{
				return null;
			}
			uint.TryParse(Attr(data, "checkSum"), NumberStyles.Integer, CultureInfo.InvariantCulture, out checkSum);
			return new DxTableWrapper(table, template)
			{
				Title = Attr(data, "title"),
				CheckSum = checkSum,
				IsNotificationEnabled = Attr(data, "notificationEnabled") == "true",
				IsNotificationActive = Attr(data, "notificationActive") == "true",
				IsDirty = Attr(data, "dirty") == "true"
			};
		}

		static string Attr(XElement e, string name)
		{
			XAttribute a = e.Attribute(name);
			return a == null ? "" : a.Value;
		}

		public ObjectId Table { get; private set; }
		public Template Template { get; private set; }
		public string Title { get; set; }
		public bool IsDirty { get; set; }
		public bool IsNotificationEnabled { get; set; }
		public bool IsNotificationActive { get; set; }

		/// <summary>The table's checksum when the data was last saved.</summary>
		public uint CheckSum { get; private set; }

		/// <summary>
		/// Stores the template, title, flags and the table's current checksum on the table (inside
		/// the caller's transaction, if any).
		/// </summary>
		public void SaveDxData()
		{
			TableEntity table = (TableEntity)Table.Database.TransactionManager.GetObject(Table, OpenMode.ForWrite);
			CheckSum = CheckSumOf(table);
			table.ExtractionData = new XElement(RootName,
				new XAttribute("title", Title ?? ""),
				new XAttribute("checkSum", CheckSum.ToString(CultureInfo.InvariantCulture)),
				new XAttribute("notificationEnabled", IsNotificationEnabled ? "true" : "false"),
				new XAttribute("notificationActive", IsNotificationActive ? "true" : "false"),
				new XAttribute("dirty", IsDirty ? "true" : "false"),
				Template.ToXml());
		}

		/// <summary>A checksum (FNV-1a) of the table's size and current cell texts.</summary>
		public static uint GetCheckSum(ObjectId table)
		{
			if (table.IsNull || !table.Database.IsValid(table))
				return 0;
			TableEntity entity = table.Database.GetObject(table) as TableEntity;
			return entity == null ? 0 : CheckSumOf(entity);
		}

		static uint CheckSumOf(TableEntity table)
		{
			uint hash = 2166136261;
			Action<string> add = text =>
			{
				foreach (char ch in text)
				{
					hash = (hash ^ (byte)ch) * 16777619;
					hash = (hash ^ (byte)(ch >> 8)) * 16777619;
				}
				hash = (hash ^ 0xFF) * 16777619;
			};
			add(table.NumRows.ToString(CultureInfo.InvariantCulture) + "x" + table.NumColumns.ToString(CultureInfo.InvariantCulture));
			for (int r = 0; r < table.NumRows; r++)
			{
				for (int c = 0; c < table.NumColumns; c++)
					add(table.TextString(r, c) ?? "");
			}
			return hash;
		}

		/// <summary>
		/// True when the template takes xref blocks and an xref of a source drawing (or of its
		/// xrefs) has no file.
		/// </summary>
		public bool HasUnresolvedXrefs()
		{
			ExtractSettings settings = Template.ExtractSettings;
			if ((settings.ExtractFlags & ExtractFlags.XrefBlocks) == 0)
				return false;
			IEnumerable<object> sources = settings.Drawings.CurrentDwgOnly
				? new object[] { HostApplicationServices.WorkingDatabase }
				: DxDrawingList.Listed(settings.Drawings);
			foreach (object source in sources)
			{
				Database db = source as Database ?? Open(Util.FullPath(source as string));
				if (db != null && HasMissingXref(db, new HashSet<string>(StringComparer.OrdinalIgnoreCase)))
					return true;
			}
			return false;
		}

		static Database Open(string path)
		{
			if (path == null || !File.Exists(path))
				return null;
			try
			{
				return new Database(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException || e is FormatException || e is ArgumentException)
			{
				return null;
			}
		}

		static bool HasMissingXref(Database db, HashSet<string> chain)
		{
			foreach (BlockTableRecord xref in db.Blocks.Where(b => b.IsFromExternalReference))
			{
				string path = BlockCollector.ResolveXrefPath(db, xref.PathName);
				if (path == null || !File.Exists(path))
					return true;
				if (!chain.Add(path))
					continue;
				Database xdb = Open(path);
				if (xdb != null && HasMissingXref(xdb, chain))
					return true;
			}
			return false;
		}
	}

	/// <summary>Watches one extraction table of a document.</summary>
	public class DxTableMonitor
	{
		DxTableMonitor(DxTableWrapper table, DxDocument document)
		{
			DxTable = table;
			Enabled = document.Enabled && table.IsNotificationActive;
		}

		public static DxTableMonitor Create(ObjectId table, DxDocument document)
		{
			return Create(DxTableWrapper.Create(table), document);
		}

		public static DxTableMonitor Create(DxTableWrapper table, DxDocument document)
		{
			return table == null || document == null ? null : new DxTableMonitor(table, document);
		}

		public DxTableWrapper DxTable { get; private set; }
		public bool Enabled { get; set; }

		/// <summary>
		/// Extracts the table's template again from the current drawing and compares the block
		/// references and values with the template's tracking table; sets the table's IsDirty and,
		/// when dirty and enabled, says on the command line that the table is out of date.
		/// </summary>
		public void OnChanged()
		{
			ExtractSettings settings = DxTable.Template.ExtractSettings;
			if (!DxTable.IsNotificationEnabled || !settings.Drawings.CurrentDwgOnly || settings.TrackingTable == null)
				return;
			using (DrawingDataSet ds = new DrawingDataSet(DxTable.Template.Clone()))
			{
				if (!ds.Extract(false))
					return;
				DataTable now = new DxBlockDataReport(ds).BuildChangeTrackingTable();
				DxTable.IsDirty = !RowKeys(settings.TrackingTable).SequenceEqual(RowKeys(now));
			}
			if (DxTable.IsDirty && Enabled)
				Util.Message("\nThe data extraction table {0} is out of date: EATTEXTUPDATE updates it.\n",
					DxTable.Table.Handle.ToString("X", CultureInfo.InvariantCulture));
		}

		/// <summary>Each row as "column=value" pairs (empty values left out), sorted.</summary>
		static List<string> RowKeys(DataTable table)
		{
			List<string> keys = new List<string>();
			foreach (DataRow row in table.Rows)
			{
				keys.Add(string.Join("\u0001", table.Columns.Cast<DataColumn>()
					.Select(c => new { Name = c.ColumnName.ToUpperInvariant(), Value = Convert.ToString(row[c], CultureInfo.InvariantCulture) })
					.Where(p => p.Value.Length > 0)
					.OrderBy(p => p.Name, StringComparer.Ordinal)
					.Select(p => p.Name + "=" + p.Value)));
			}
			keys.Sort(StringComparer.Ordinal);
			return keys;
		}
	}

	/// <summary>The engine's view of a document: its table monitors.</summary>
	public class DxDocument
	{
		readonly List<DxTableMonitor> monitors = new List<DxTableMonitor>();

		internal DxDocument()
		{
			Enabled = true;
		}

		public bool Enabled { get; set; }

		public void Add(DxTableMonitor monitor)
		{
			if (monitor == null)
				return;
			monitors.RemoveAll(m => m.DxTable.Table == monitor.DxTable.Table);
			monitors.Add(monitor);
		}

		public DxTableMonitor LookupTableMonitor(ObjectId table)
		{
			return monitors.Find(m => m.DxTable.Table == table);
		}
	}

	public static class DxApplication
	{
		static readonly Dictionary<Document, DxDocument> documents = new Dictionary<Document, DxDocument>();

		/// <summary>The active document's DxDocument (one per document), or null without one.</summary>
		public static DxDocument CurrentDocument()
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			if (doc == null)
				return null;
			DxDocument dx;
			if (!documents.TryGetValue(doc, out dx))
			{
				dx = new DxDocument();
				documents.Add(doc, dx);
			}
			return dx;
		}
	}
}
