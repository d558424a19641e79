// Replacement of the data extraction engine: the template (what to extract from which drawings,
// the columns and the sort order), its drawing list and object enumerators, saved and read as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.DataExtraction
{
	/// <summary>
	/// The drawings to extract from: paths or open databases. When CurrentDwgOnly is set, the list
	/// stands for the current drawing alone (Count 1, enumerating the working database) and the
	/// listed entries are kept aside.
	/// </summary>
	public interface IDxDrawingList : IEnumerable
	{
		bool CurrentDwgOnly { get; set; }
		int Count { get; }
		void Clear();
		/// <summary>Adds a drawing path (string) or an open Database.</summary>
		void Add(object pathOrDatabase);
	}

	sealed class DxDrawingList : IDxDrawingList
	{
		readonly ArrayList items = new ArrayList();

		public bool CurrentDwgOnly { get; set; }

		public int Count
		{
			get { return CurrentDwgOnly ? (HostApplicationServices.WorkingDatabase == null ? 0 : 1) : items.Count; }
		}

		public void Clear()
		{
			items.Clear();
		}

		public void Add(object pathOrDatabase)
		{
			if (!(pathOrDatabase is string) && !(pathOrDatabase is Database))
				throw new ArgumentException("a drawing is a path or a Database", "pathOrDatabase");
			items.Add(pathOrDatabase);
		}

		public IEnumerator GetEnumerator()
		{
			if (!CurrentDwgOnly)
				return items.ToArray().GetEnumerator();
			Database db = HostApplicationServices.WorkingDatabase;
			return (db == null ? new object[0] : new object[] { db }).GetEnumerator();
		}

		/// <summary>The listed drawings, whatever CurrentDwgOnly says.</summary>
		internal static IEnumerable<object> Listed(IDxDrawingList list)
		{
			DxDrawingList own = list as DxDrawingList;
			if (own != null)
				return own.items.Cast<object>().ToList();
			return list.CurrentDwgOnly ? new List<object>() : list.Cast<object>().ToList();
		}
	}

	public interface IDxDwgObjectEnumerator
	{
	}

	/// <summary>
	/// Yields block references: all of them (the default constructor), or only the given ones of
	/// the current drawing (selected objects mode).
	/// </summary>
	public class DxBlockReferenceEnumerator : IDxDwgObjectEnumerator, IEnumerator
	{
		readonly List<ObjectId> selected;
		List<ObjectId> items;
		int position = -1;

		public DxBlockReferenceEnumerator()
		{
		}

		public DxBlockReferenceEnumerator(ObjectIdCollection ids)
		{
			selected = new List<ObjectId>();
			foreach (ObjectId id in ids)
				selected.Add(id);
		}

		public bool IsSelectedObjectsMode
		{
			get { return selected != null; }
		}

		/// <summary>The selected ids (empty unless in selected objects mode).</summary>
		internal IList<ObjectId> SelectedIds
		{
			get { return selected ?? new List<ObjectId>(); }
		}

		public void Reset()
		{
			if (selected != null)
				items = new List<ObjectId>(selected);
			else
			{
				items = new List<ObjectId>();
				Database db = HostApplicationServices.WorkingDatabase;
				if (db != null)
				{
					foreach (BlockTableRecord space in db.Spaces)
					{
						foreach (ObjectId id in space)
						{
							if (db.GetObject(id) is BlockReference)
								items.Add(id);
						}
					}
				}
			}
			position = -1;
		}

		public bool MoveNext()
		{
			if (items == null)
				Reset();
			if (position < items.Count)
				position++;
			return position < items.Count;
		}

		public object Current
		{
			get
			{
				if (items == null || position < 0 || position >= items.Count)
					throw new InvalidOperationException("the enumerator is not on an element");
				return items[position];
			}
		}
	}

	public class ExtractSettings
	{
		readonly ArrayList enumerators = new ArrayList();
		readonly DxColumnCollection columns = new DxColumnCollection();
		IDxDrawingList drawings = new DxDrawingList();

		internal ExtractSettings()
		{
			SortExpression = "";
		}

		public IDxDrawingList Drawings
		{
			get { return drawings; }
			set { drawings = value ?? new DxDrawingList(); }
		}

		/// <summary>
		/// IDxDwgObjectEnumerator objects. None at all means every block reference; a selected
		/// objects enumerator limits the current drawing to its ids.
		/// </summary>
		public ArrayList DwgObjectEnumerators
		{
			get { return enumerators; }
		}

		public ExtractFlags ExtractFlags { get; set; }

		/// <summary>The block references and values the table was built from, for change tracking.</summary>
		public DataTable TrackingTable { get; set; }

		public IDxColumns Columns
		{
			get { return columns; }
		}

		/// <summary>"[alias] ASC" or "[alias] DESC", or empty.</summary>
		public string SortExpression { get; set; }
	}

	/// <summary>What to extract and how to show it; saved as a template file (.blk) or on a table.</summary>
	public class Template
	{
		const string RootName = "extractionTemplate";

		public Template()
		{
			ExtractSettings = new ExtractSettings();
			TableSettings = new TableSettings();
			ExtractToFileSettings = new ExtractToFileSettings();
			IsNew = true;
		}

		public ExtractSettings ExtractSettings { get; private set; }
		/// <summary>The output settings travel with the template, so a loaded template carries them.</summary>
		internal TableSettings TableSettings { get; private set; }
		internal ExtractToFileSettings ExtractToFileSettings { get; private set; }

		/// <summary>True until the template has been extracted (or when read from a file).</summary>
		public bool IsNew { get; set; }

		/// <summary>Reads a template file; throws SerializationException when it is not one.</summary>
		public static Template FromFile(string path)
		{
			XDocument doc;
			try
			{
				doc = XDocument.Load(Util.NormalizePath(path));
			}
			catch (XmlException e)
			{
				throw new SerializationException(path + " is not a data extraction template", e);
			}
			return FromXml(doc.Root);
		}

		public void Save(string path)
		{
			new XDocument(ToXml()).Save(Util.NormalizePath(path));
		}

		internal XElement ToXml()
		{
			ExtractSettings s = ExtractSettings;
			XElement drawings = new XElement("drawings", new XAttribute("currentDwgOnly", s.Drawings.CurrentDwgOnly ? "true" : "false"));
			foreach (object d in DxDrawingList.Listed(s.Drawings))
			{
				Database db = d as Database;
				drawings.Add(new XElement("drawing", new XAttribute("path", db != null ? db.Filename ?? "" : (string)d)));
			}

			XElement enumerators = new XElement("enumerators");
			foreach (object e in s.DwgObjectEnumerators)
			{
				DxBlockReferenceEnumerator blocks = e as DxBlockReferenceEnumerator;
				if (blocks == null)
					continue;
				XElement x = new XElement("blockReferences", new XAttribute("selected", blocks.IsSelectedObjectsMode ? "true" : "false"));
				foreach (ObjectId id in blocks.SelectedIds)
					x.Add(new XElement("id", id.Handle.ToString("X", CultureInfo.InvariantCulture)));
				enumerators.Add(x);
			}

			XElement columns = new XElement("columns");
			foreach (IDxColumn c in s.Columns)
			{
				XElement x = new XElement("column", new XAttribute("name", c.ColumnName),
					new XAttribute("alias", c.DisplayNameAlias ?? c.ColumnName),
					new XAttribute("flags", ((int)c.Flags).ToString(CultureInfo.InvariantCulture)));
				IDxValueListFilter filter = c.ValueFilter as IDxValueListFilter;
				if (filter != null)
				{
					XElement f = new XElement("filter");
					foreach (object v in filter)
						f.Add(new XElement("value", v.ToString()));
					x.Add(f);
				}
				columns.Add(x);
			}

			XElement root = new XElement(RootName, new XAttribute("version", "1"),
				new XAttribute("extractFlags", ((int)s.ExtractFlags).ToString(CultureInfo.InvariantCulture)),
				new XElement("sort", s.SortExpression ?? ""), drawings, enumerators, columns,
				new XElement("output", new XAttribute("insertTable", TableSettings.IsInsertTable ? "true" : "false"),
					new XAttribute("exportFile", ExtractToFileSettings.IsExportFile ? "true" : "false"),
					new XAttribute("type", ExtractToFileSettings.Ext.ToString()),
					new XAttribute("file", ExtractToFileSettings.FileName ?? "")));
			if (s.TrackingTable != null)
				root.Add(TableToXml(s.TrackingTable));
			return root;
		}

		internal static Template FromXml(XElement root)
		{
			if (root == null || root.Name.LocalName != RootName)
				throw new SerializationException("not a data extraction template");
			try
			{
				Template t = new Template();
				ExtractSettings s = t.ExtractSettings;
				t.IsNew = false;
				s.ExtractFlags = (ExtractFlags)int.Parse(Attr(root, "extractFlags", "0"), CultureInfo.InvariantCulture);
				s.SortExpression = (string)root.Element("sort") ?? "";

				XElement drawings = root.Element("drawings");
				if (drawings != null)
				{
					s.Drawings.CurrentDwgOnly = Attr(drawings, "currentDwgOnly", "false") == "true";
					foreach (XElement d in drawings.Elements("drawing"))
						s.Drawings.Add(Attr(d, "path", ""));
				}

				XElement enumerators = root.Element("enumerators");
				if (enumerators != null)
				{
					foreach (XElement e in enumerators.Elements("blockReferences"))
					{
						if (Attr(e, "selected", "false") != "true")
						{
							s.DwgObjectEnumerators.Add(new DxBlockReferenceEnumerator());
							continue;
						}
						ObjectIdCollection ids = new ObjectIdCollection();
						foreach (XElement id in e.Elements("id"))
							ids.Add(new ObjectId(HostApplicationServices.WorkingDatabase, Database.ParseHandle(id.Value)));
						s.DwgObjectEnumerators.Add(new DxBlockReferenceEnumerator(ids));
					}
				}

				XElement columns = root.Element("columns");
				if (columns != null)
				{
					DxColumnCollection list = (DxColumnCollection)s.Columns;
					foreach (XElement c in columns.Elements("column"))
					{
						string name = Attr(c, "name", "");
						if (name.Length == 0 || list[name] != null)
							throw new FormatException("a template column needs a unique name");
						DxColumn column = new DxColumn(name);
						column.DisplayNameAlias = Attr(c, "alias", name);
						column.Flags = (PropertyFlags)int.Parse(Attr(c, "flags", "0"), CultureInfo.InvariantCulture);
						XElement f = c.Element("filter");
						if (f != null)
						{
							DxValueListFilter filter = new DxValueListFilter();
							foreach (XElement v in f.Elements("value"))
								filter.Add(v.Value);
							column.ValueFilter = filter;
						}
						list.Add(column);
					}
				}

				XElement output = root.Element("output");
				if (output != null)
				{
					t.TableSettings.IsInsertTable = Attr(output, "insertTable", "true") == "true";
					t.ExtractToFileSettings.IsExportFile = Attr(output, "exportFile", "false") == "true";
					t.ExtractToFileSettings.Ext = (AdoOutput.OutputType)Enum.Parse(typeof(AdoOutput.OutputType), Attr(output, "type", "Csv"));
					t.ExtractToFileSettings.FileName = Attr(output, "file", "");
				}

				XElement tracking = root.Element("trackingTable");
				if (tracking != null)
					s.TrackingTable = TableFromXml(tracking);
				return t;
			}
			catch (FormatException e)
			{
				throw new SerializationException("bad data extraction template: " + e.Message, e);
			}
			catch (OverflowException e)
			{
				throw new SerializationException("bad data extraction template: " + e.Message, e);
			}
		}

		/// <summary>A copy made through the XML form.</summary>
		internal Template Clone()
		{
			return FromXml(ToXml());
		}

		static string Attr(XElement e, string name, string fallback)
		{
			XAttribute a = e.Attribute(name);
			return a == null ? fallback : a.Value;
		}

		static XElement TableToXml(DataTable table)
		{
			XElement x = new XElement("trackingTable");
			foreach (DataColumn c in table.Columns)
				x.Add(new XElement("column", new XAttribute("name", c.ColumnName)));
			foreach (DataRow r in table.Rows)
				x.Add(new XElement("row", r.ItemArray.Select(v => new XElement("cell", Convert.ToString(v, CultureInfo.InvariantCulture)))));
			return x;
		}

		static DataTable TableFromXml(XElement x)
		{
			DataTable table = new DataTable("TrackingTable");
			foreach (XElement c in x.Elements("column"))
				table.Columns.Add(Attr(c, "name", ""), typeof(string));
			foreach (XElement r in x.Elements("row"))
			{
				string[] cells = r.Elements("cell").Select(c => c.Value).ToArray();
				if (cells.Length != table.Columns.Count)
					throw new FormatException("a tracking table row has the wrong number of cells");
				table.Rows.Add(cells);
			}
			return table;
		}
	}
}
