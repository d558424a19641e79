// Replacement of the data extraction engine: the data set that reads the drawings of a template
// and collects their block references and attribute values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.DataExtraction
{
	public class DrawingDataSet : IDisposable
	{
		public static class Schema
		{
			public static class ColumnNames
			{
				public const string BlockName = "Name";
				public const string FileName = "File";
				public const string Layer = "Layer";
				public const string ObjectInstanceCount = "Count";
			}
		}

		public delegate void ExportProgress(object sender, ExportProgressEventArgs ea);

		/// <summary>Raised before each drawing is loaded and before it is extracted.</summary>
		public event ExportProgress OnExport;

		Template template;

		public DrawingDataSet() : this(new Template())
		{
		}

		public DrawingDataSet(Template template)
		{
			Template = template;
			ExtractedDataTable = NewExtractedDataTable();
			KeyTable = NewKeyTable();
			RowHandles = new List<string>();
		}

		/// <summary>Setting another template marks the data set as not extracted.</summary>
		public Template Template
		{
			get { return template; }
			set
			{
				if (!object.ReferenceEquals(value, template))
					Extracted = false;
				template = value ?? new Template();
			}
		}

		public DxBlockDataReport DataReport { get; set; }

		/// <summary>One row per block reference: Name, File, Layer, then one column per attribute tag.</summary>
		public DataTable ExtractedDataTable { get; private set; }

		/// <summary>One row per block name found (column Name).</summary>
		public DataTable KeyTable { get; private set; }

		public bool Extracted { get; private set; }

		/// <summary>The handle of the block reference of each row of ExtractedDataTable.</summary>
		internal List<string> RowHandles { get; private set; }

		/// <summary>
		/// Reads the template's drawings and collects their block references. Returns false when a
		/// progress handler cancels (the previous results stay) or there is no current drawing.
		/// The engine shows no UI of its own, whatever showUi says.
		/// </summary>
		public bool Extract(bool showUi)
		{
			ExtractSettings settings = Template.ExtractSettings;
			List<object> sources = new List<object>();
			if (settings.Drawings.CurrentDwgOnly)
			{
				if (HostApplicationServices.WorkingDatabase == null)
					return false;
				sources.Add(HostApplicationServices.WorkingDatabase);
			}
			else
				sources.AddRange(DxDrawingList.Listed(settings.Drawings));

			Hashtable open = Util.GetOpenDrawings();
			BlockCollector collector = new BlockCollector(settings);
			foreach (object source in sources)
			{
				Database db = source as Database;
				string fileName = db != null ? db.Filename ?? "" : Util.FullPath((string)source);
				if (Raise(fileName, ExportProgressEventType.StartingToLoad))
					return false;
				if (db == null)
				{
					db = open[fileName.ToLower()] as Database;
					if (db == null)
					{
						try
						{
							db = new Database(fileName);
						}
						catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException || e is FormatException || e is ArgumentException)
						{
							Util.Message("\nCannot read drawing {0}: {1}\n", fileName, e.Message);
							continue;
						}
					}
				}
				if (Raise(fileName, ExportProgressEventType.StartingToExtract))
					return false;
				collector.Collect(db, fileName, db == HostApplicationServices.WorkingDatabase);
			}

			Fill(collector.Records);
			UpdateColumns();
			Extracted = true;
			Template.IsNew = false;
			return true;
		}

		bool Raise(string fileName, ExportProgressEventType type)
		{
			ExportProgress handler = OnExport;
			if (handler == null)
				return false;
			ExportProgressEventArgs ea = new ExportProgressEventArgs(fileName, type);
			handler(this, ea);
			return ea.CancelExport;
		}

		static DataTable NewExtractedDataTable()
		{
			DataTable table = new DataTable("ExtractedData");
			table.Columns.Add(Schema.ColumnNames.BlockName, typeof(string));
			table.Columns.Add(Schema.ColumnNames.FileName, typeof(string));
			table.Columns.Add(Schema.ColumnNames.Layer, typeof(string));
			return table;
		}

		static DataTable NewKeyTable()
		{
			DataTable table = new DataTable("Keys");
			table.Columns.Add(Schema.ColumnNames.BlockName, typeof(string));
			return table;
		}

		void Fill(List<BlockRecord> records)
		{
			DataTable data = NewExtractedDataTable();
			DataTable keys = NewKeyTable();
			List<string> handles = new List<string>();
			HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
			{
				Schema.ColumnNames.BlockName, Schema.ColumnNames.FileName, Schema.ColumnNames.Layer, Schema.ColumnNames.ObjectInstanceCount
			};
			// Attribute tags are matched without regard to case; a tag that clashes with a fixed
			// column gets a numbered name.
			Dictionary<string, string> tagColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (BlockRecord r in records)
			{
				foreach (AttributeReference a in r.Attributes)
				{
					string tag = a.Tag ?? "";
					if (tagColumns.ContainsKey(tag))
						continue;
					string baseName = tag.Length == 0 ? "Attribute" : tag;
					string name = baseName;
					for (int n = 2; used.Contains(name); n++)
						name = baseName + n.ToString(CultureInfo.InvariantCulture);
					used.Add(name);
					tagColumns.Add(tag, name);
					data.Columns.Add(name, typeof(string)).DefaultValue = "";
				}
			}

			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (BlockRecord r in records)
			{
				DataRow row = data.NewRow();
				foreach (DataColumn c in data.Columns)
					row[c] = "";
				row[Schema.ColumnNames.BlockName] = r.Name;
				row[Schema.ColumnNames.FileName] = r.File;
				row[Schema.ColumnNames.Layer] = r.Layer;
				foreach (AttributeReference a in r.Attributes)
					row[tagColumns[a.Tag ?? ""]] = a.TextString ?? "";
				data.Rows.Add(row);
				handles.Add(r.Handle);
				if (names.Add(r.Name))
					keys.Rows.Add(r.Name);
			}

			ExtractedDataTable = data;
			KeyTable = keys;
			RowHandles = handles;
		}

		/// <summary>
		/// Keeps the template's columns (aliases, flags, filters, order): the ones found now are
		/// marked extracted and displayable, the others not; new ones are appended, selected.
		/// </summary>
		void UpdateColumns()
		{
			IDxColumns columns = Template.ExtractSettings.Columns;
			List<string> found = new List<string> { Schema.ColumnNames.ObjectInstanceCount };
			foreach (DataColumn c in ExtractedDataTable.Columns)
				found.Add(c.ColumnName);
			const PropertyFlags extracted = PropertyFlags.IsExtracted | PropertyFlags.IsDisplayable;
			foreach (IDxColumn c in columns)
			{
				if (found.Contains(c.ColumnName, StringComparer.OrdinalIgnoreCase))
					c.Flags |= extracted;
				else
					c.Flags &= ~extracted;
			}
			foreach (string name in found)
			{
				if (columns[name] == null)
					columns.Insert(columns.Count, new DxColumn(name) { Flags = extracted | PropertyFlags.IsSelected });
			}
		}

		public void Dispose()
		{
		}
	}

	/// <summary>One collected block reference.</summary>
	sealed class BlockRecord
	{
		internal string Name;
		internal string File;
		internal string Layer;
		internal string Handle;
		internal List<AttributeReference> Attributes;
	}

	/// <summary>Collects the block references of drawings under a template's settings.</summary>
	sealed class BlockCollector
	{
		readonly ExtractSettings settings;
		readonly bool selectedOnly;
		readonly HashSet<long> selectedHandles = new HashSet<long>();
		internal readonly List<BlockRecord> Records = new List<BlockRecord>();

		internal BlockCollector(ExtractSettings settings)
		{
			this.settings = settings;
			List<DxBlockReferenceEnumerator> enumerators = settings.DwgObjectEnumerators.OfType<DxBlockReferenceEnumerator>().ToList();
			selectedOnly = enumerators.Count > 0 && enumerators.All(e => e.IsSelectedObjectsMode);
			foreach (DxBlockReferenceEnumerator e in enumerators)
			{
				foreach (ObjectId id in e.SelectedIds)
					selectedHandles.Add(id.Handle);
			}
		}

		bool Has(ExtractFlags flag)
		{
			return (settings.ExtractFlags & flag) == flag;
		}

		/// <summary>
		/// The block references of one drawing (file is its name in the File column). Selected
		/// objects apply to the current drawing only.
		/// </summary>
		internal void Collect(Database db, string file, bool isCurrentDrawing)
		{
			List<BlockTableRecord> xrefs = new List<BlockTableRecord>();
			List<BlockTableRecord> spaces = Has(ExtractFlags.ModelSpaceBlockRef)
				? new List<BlockTableRecord> { db.ModelSpace } : db.Spaces.ToList();
			foreach (BlockTableRecord space in spaces)
			{
				foreach (ObjectId id in space)
				{
					if (selectedOnly && !(isCurrentDrawing && selectedHandles.Contains(id.Handle)))
						continue;
					BlockReference br = db.GetObject(id) as BlockReference;
					if (br != null)
						Add(db, br, file, "", new HashSet<string>(StringComparer.OrdinalIgnoreCase), xrefs);
				}
			}
			if (!Has(ExtractFlags.XrefBlocks))
				return;
			if (!selectedOnly)
				xrefs = db.Blocks.Where(b => b.IsFromExternalReference).ToList();
			HashSet<string> chain = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			if (!string.IsNullOrEmpty(db.Filename))
				chain.Add(db.Filename);
			AddXrefs(db, xrefs, file, "", chain);
		}

		void Add(Database db, BlockReference br, string file, string prefix, HashSet<string> nesting, List<BlockTableRecord> xrefs)
		{
			BlockTableRecord definition = db.GetBlock(br.Name);
			if (definition != null && definition.IsFromExternalReference)
			{
				// An xref instance is no block of its own: its drawing is read as an xref.
				if (!xrefs.Contains(definition))
					xrefs.Add(definition);
				return;
			}
			Records.Add(new BlockRecord
			{
				Name = prefix + br.Name,
				File = file,
				Layer = br.Layer,
				Handle = br.ObjectId.Handle.ToString("X", CultureInfo.InvariantCulture),
				Attributes = br.Attributes
			});
			if (!Has(ExtractFlags.Nested) || definition == null || !nesting.Add(definition.Name))
				return;
			foreach (ObjectId id in definition)
			{
				BlockReference inner = db.GetObject(id) as BlockReference;
				if (inner != null)
					Add(db, inner, file, prefix, nesting, xrefs);
			}
			nesting.Remove(definition.Name);
		}

		/// <summary>
		/// The model space block references of each xref drawing (and of its own xrefs), named
		/// "XREF|BLOCK" unless XrefCombine is set. A missing xref file is skipped.
		/// </summary>
		void AddXrefs(Database host, List<BlockTableRecord> xrefs, string file, string prefix, HashSet<string> chain)
		{
			foreach (BlockTableRecord xref in xrefs)
			{
				string path = ResolveXrefPath(host, xref.PathName);
				if (path == null || !File.Exists(path) || chain.Contains(path))
					continue;
				Database xdb;
				try
				{
					xdb = new Database(path);
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException || e is FormatException || e is ArgumentException)
				{
					continue;
				}
				string xprefix = Has(ExtractFlags.XrefCombine) ? "" : prefix + xref.Name + "|";
				List<BlockTableRecord> inner = new List<BlockTableRecord>();
				foreach (ObjectId id in xdb.ModelSpace)
				{
					BlockReference br = xdb.GetObject(id) as BlockReference;
					if (br != null)
						Add(xdb, br, file, xprefix, new HashSet<string>(StringComparer.OrdinalIgnoreCase), inner);
				}
				chain.Add(path);
				AddXrefs(xdb, xdb.Blocks.Where(b => b.IsFromExternalReference).ToList(), file, xprefix, chain);
				chain.Remove(path);
			}
		}

		/// <summary>The full path of an xref: absolute, or relative to the host drawing's folder.</summary>
		internal static string ResolveXrefPath(Database host, string pathName)
		{
			if (string.IsNullOrEmpty(pathName))
				return null;
			try
			{
				string path = Util.NormalizePath(pathName);
				if (!Path.IsPathRooted(path) && !string.IsNullOrEmpty(host.Filename))
					path = Path.Combine(Path.GetDirectoryName(host.Filename), path);
				return Path.GetFullPath(path);
			}
			catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
			{
				return null;
			}
		}
	}
}
