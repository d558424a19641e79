// Stand-in for the CAD host's database API (DatabaseServices). The host itself is not rebuilt:
// a drawing here is an in-memory object table read from and written to the stand-in's own plain
// XML file (the files keep the .dwg name). Handles are hexadecimal and stable across save and load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public enum OpenMode { ForRead, ForWrite, ForNotify }

	public struct ObjectId
	{
		public static readonly ObjectId Null = new ObjectId();
		readonly Database database;
		readonly long handle;

		public ObjectId(Database database, long handle) { this.database = database; this.handle = handle; }
		public Database Database { get { return database; } }
		/// <summary>
		/// Handle is a plain long in this stub; in AutoCAD, ObjectId.Handle is a Handle structure.
		/// </summary>
		public long Handle { get { return handle; } }
		public bool IsNull { get { return database == null || handle == 0; } }
		public static bool operator ==(ObjectId a, ObjectId b) { return a.database == b.database && a.handle == b.handle; }
		public static bool operator !=(ObjectId a, ObjectId b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is ObjectId && this == (ObjectId)obj; }
		public override int GetHashCode() { return handle.GetHashCode(); }
		public override string ToString() { return "(" + handle.ToString("X", CultureInfo.InvariantCulture) + ")"; }
	}

	public class ObjectIdCollection : IEnumerable
	{
		readonly List<ObjectId> ids = new List<ObjectId>();
		public ObjectIdCollection() { }
		public ObjectIdCollection(IEnumerable<ObjectId> items) { ids.AddRange(items); }
		public int Count { get { return ids.Count; } }
		public ObjectId this[int index] { get { return ids[index]; } }
		public void Add(ObjectId id) { ids.Add(id); }
		public bool Contains(ObjectId id) { return ids.Contains(id); }
		public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
	}

	public abstract class DBObject : IDisposable
	{
		internal Database database;
		internal long handle;

		public ObjectId ObjectId { get { return new ObjectId(database, handle); } }
		public Database Database { get { return database; } }
		/// <summary>
		/// This stub keeps IsWriteEnabled only as a flag, and no setter checks it, whereas AutoCAD
		/// throws when an object opened for read is modified.
		/// </summary>
		public bool IsWriteEnabled { get; internal set; }

		/// <summary>Refused, as by the host, for an object already open for write.</summary>
		public void UpgradeOpen()
		{
			if (IsWriteEnabled)
				throw new InvalidOperationException("The object is already open for write.");
			IsWriteEnabled = true;
		}
		/// <summary>
		/// Dispose does nothing in this stub; in AutoCAD, disposing a DBObject closes an object
		/// opened with Open and deletes one that is not in a database.
		/// </summary>
		public void Dispose() { }

		internal abstract XElement ToXml();

		internal static DBObject FromXml(XElement e)
		{
			switch (e.Name.LocalName)
			{
				case "layer": return new LayerTableRecord(e);
				case "tableStyle": return new TableStyle(e);
				case "block":
				case "xref":
				case "space": return new BlockTableRecord(e);
				case "blockRef": return new BlockReference(e);
				case "table": return new Table(e);
			}
			throw new FormatException("unknown drawing element <" + e.Name.LocalName + ">");
		}

		protected XElement Element(string name, params object[] content)
		{
			return new XElement(name, new XAttribute("handle", handle.ToString("X", CultureInfo.InvariantCulture)), content);
		}

		protected static string Attr(XElement e, string name, string fallback = "")
		{
			XAttribute a = e.Attribute(name);
			return a == null ? fallback : a.Value;
		}
	}

	public class LayerTableRecord : DBObject
	{
		public string Name { get; set; }
		public bool IsLocked { get; set; }

		public LayerTableRecord(string name) { Name = name; }
		internal LayerTableRecord(XElement e) { Name = Attr(e, "name"); IsLocked = Attr(e, "locked") == "true"; }
		internal override XElement ToXml() { return Element("layer", new XAttribute("name", Name), new XAttribute("locked", IsLocked ? "true" : "false")); }
	}

	public class TableStyle : DBObject
	{
		public string Name { get; set; }

		public TableStyle(string name) { Name = name; }
		internal TableStyle(XElement e) { Name = Attr(e, "name"); }
		internal override XElement ToXml() { return Element("tableStyle", new XAttribute("name", Name)); }
	}

	/// <summary>
	/// A block definition, an xref definition (IsFromExternalReference, PathName) or a space
	/// (IsLayout; model space is named "Model"). Blocks and spaces own entities.
	/// </summary>
	public class BlockTableRecord : DBObject, IEnumerable
	{
		internal readonly List<long> entities = new List<long>();
		internal readonly XElement[] pendingEntities;

		public string Name { get; set; }
		public bool IsLayout { get; private set; }
		public bool IsFromExternalReference { get { return PathName != null; } }
		public string PathName { get; set; }
		public List<string> AttributeTags { get; private set; }

		public BlockTableRecord(string name, bool isLayout)
		{
			Name = name;
			IsLayout = isLayout;
			AttributeTags = new List<string>();
		}

		internal BlockTableRecord(XElement e) : this(Attr(e, "name"), e.Name.LocalName == "space")
		{
			if (e.Name.LocalName == "xref")
				PathName = Attr(e, "path");
			AttributeTags.AddRange(e.Elements("attdef").Select(a => Attr(a, "tag")));
			pendingEntities = e.Elements().Where(c => c.Name.LocalName != "attdef").ToArray();
		}

		/// <summary>
		/// This stub has no open-for-write check on the record, unlike AutoCAD, which throws when
		/// the record was opened for read. Here the new entity is also recorded in the active
		/// transaction on its own, where AutoCAD needs a separate AddNewlyCreatedDBObject call.
		/// </summary>
		public ObjectId AppendEntity(Entity entity)
		{
			ObjectId id = database.Add(entity);
			entity.ownerHandle = handle;
			entities.Add(id.Handle);
			return id;
		}

		public IEnumerator GetEnumerator()
		{
			return entities.Select(h => new ObjectId(database, h)).ToList().GetEnumerator();
		}

		internal override XElement ToXml()
		{
			string kind = IsLayout ? "space" : IsFromExternalReference ? "xref" : "block";
			XElement e = Element(kind, new XAttribute("name", Name));
			if (IsFromExternalReference)
				e.Add(new XAttribute("path", PathName));
			foreach (string tag in AttributeTags)
				e.Add(new XElement("attdef", new XAttribute("tag", tag)));
			foreach (long h in entities)
				e.Add(database.GetObject(new ObjectId(database, h)).ToXml());
			return e;
		}
	}

	public abstract class Entity : DBObject
	{
		internal long ownerHandle;

		/// <summary>
		/// This stub accepts any layer name, and LayerId then gives ObjectId.Null; AutoCAD throws
		/// when the named layer does not exist.
		/// </summary>
		public string Layer { get; set; }
		public ObjectId OwnerId { get { return new ObjectId(database, ownerHandle); } }
		public ObjectId LayerId { get { return database.GetLayerId(Layer); } }

		protected Entity() { Layer = "0"; }
		protected Entity(XElement e) { Layer = Attr(e, "layer", "0"); }
	}

	public class AttributeReference
	{
		public string Tag { get; set; }
		public string TextString { get; set; }
	}

	public class BlockReference : Entity
	{
		public string Name { get; set; }
		public List<AttributeReference> Attributes { get; private set; }

		public BlockReference(string blockName) { Name = blockName; Attributes = new List<AttributeReference>(); }

		internal BlockReference(XElement e) : base(e)
		{
			Name = Attr(e, "block");
			Attributes = e.Elements("attribute")
				.Select(a => new AttributeReference { Tag = Attr(a, "tag"), TextString = Attr(a, "value") }).ToList();
		}

		public BlockTableRecord BlockTableRecord { get { return database.GetBlock(Name); } }

		internal override XElement ToXml()
		{
			return Element("blockRef", new XAttribute("block", Name), new XAttribute("layer", Layer),
				Attributes.Select(a => new XElement("attribute", new XAttribute("tag", a.Tag), new XAttribute("value", a.TextString))));
		}
	}

	public class Table : Entity
	{
		List<string[]> rows = new List<string[]>();

		public bool IsTitleSuppressed { get; set; }
		public ObjectId TableStyle { get; set; }
		/// <summary>The extraction data that the data extraction engine keeps on a table, or null.</summary>
		public XElement ExtractionData { get; set; }

		public Table() { }

		internal Table(XElement e) : base(e)
		{
			IsTitleSuppressed = Attr(e, "titleSuppressed") == "true";
			styleName = Attr(e, "style", null);
			rows = e.Elements("row").Select(r => r.Elements("cell").Select(c => c.Value).ToArray()).ToList();
			XElement data = e.Element("extractionData");
			ExtractionData = data == null ? null : data.Elements().FirstOrDefault();
		}

		internal string styleName;
		public int NumRows { get { return rows.Count; } }
		public int NumColumns { get { return rows.Count == 0 ? 0 : rows[0].Length; } }

		public void SetSize(int numRows, int numColumns)
		{
			rows = Enumerable.Range(0, numRows).Select(r => Enumerable.Repeat("", numColumns).ToArray()).ToList();
		}

		public string TextString(int row, int column) { return rows[row][column]; }
		public void SetTextString(int row, int column, string text) { rows[row][column] = text ?? ""; }

		internal override XElement ToXml()
		{
			TableStyle style = TableStyle.IsNull ? null : database.GetObject(TableStyle) as TableStyle;
			XElement e = Element("table", new XAttribute("layer", Layer),
				new XAttribute("style", style == null ? "" : style.Name),
				new XAttribute("titleSuppressed", IsTitleSuppressed ? "true" : "false"),
				rows.Select(r => new XElement("row", r.Select(c => new XElement("cell", c)))));
			if (ExtractionData != null)
				e.Add(new XElement("extractionData", ExtractionData));
			return e;
		}
	}

	/// <summary>
	/// One drawing: layers, table styles, block and xref definitions and the spaces with their
	/// entities, all reachable by handle.
	/// </summary>
	public class Database : IDisposable
	{
		readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
		long nextHandle = 1;
		internal Transaction activeTransaction;

		public string Filename { get; private set; }
		public TransactionManager TransactionManager { get; private set; }

		/// <summary>An empty drawing with layer 0, table style Standard and model space.</summary>
		public Database()
		{
			TransactionManager = new TransactionManager(this);
			Register(new LayerTableRecord("0"));
			Register(new TableStyle("Standard"));
			Register(new BlockTableRecord("Model", true));
		}

		/// <summary>Reads a drawing file of the stand-in's XML format.</summary>
		public Database(string fileName)
		{
			TransactionManager = new TransactionManager(this);
			Filename = System.IO.Path.GetFullPath(fileName);
			XElement root = XDocument.Load(Filename).Root;
			List<XElement> all = root.Descendants().Where(e => e.Attribute("handle") != null).ToList();
			if (all.Count > 0)
				nextHandle = all.Max(e => ParseHandle(e.Attribute("handle").Value)) + 1;
			foreach (XElement e in root.Elements())
				Load(e, 0);
			foreach (Table table in All<Table>())
				ResolveStyle(table);
		}

		long Load(XElement e, long owner)
		{
			XAttribute h = e.Attribute("handle");
			DBObject obj = DBObject.FromXml(e);
			obj.handle = h == null ? 0 : ParseHandle(h.Value);
			Register(obj);
			Entity entity = obj as Entity;
			if (entity != null)
				entity.ownerHandle = owner;
			BlockTableRecord btr = obj as BlockTableRecord;
			if (btr != null)
			{
				foreach (XElement child in btr.pendingEntities)
					btr.entities.Add(Load(child, btr.handle));
			}
			return obj.handle;
		}

		void ResolveStyle(Table table)
		{
			if (table.styleName != null)
				table.TableStyle = Find<TableStyle>(s => s.Name == table.styleName);
			table.styleName = null;
		}

		public static long ParseHandle(string text)
		{
			return long.Parse(text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		}

		void Register(DBObject obj)
		{
			if (obj.handle == 0)
				obj.handle = nextHandle++;
			obj.database = this;
			objects.Add(obj.handle, obj);
		}

		internal ObjectId Add(DBObject obj)
		{
			Register(obj);
			if (activeTransaction != null)
				activeTransaction.added.Add(obj.handle);
			return obj.ObjectId;
		}

		internal void Remove(long handle)
		{
			Entity entity = objects[handle] as Entity;
			if (entity != null && objects.ContainsKey(entity.ownerHandle))
				((BlockTableRecord)objects[entity.ownerHandle]).entities.Remove(handle);
			objects.Remove(handle);
		}

		internal void Replace(long handle, XElement saved)
		{
			DBObject old = objects[handle];
			DBObject restored = DBObject.FromXml(saved);
			restored.handle = handle;
			restored.database = this;
			Entity entity = restored as Entity;
			if (entity != null)
				entity.ownerHandle = ((Entity)old).ownerHandle;
			if (restored is BlockTableRecord)
				((BlockTableRecord)restored).entities.AddRange(((BlockTableRecord)old).entities);
			objects[handle] = restored;
			if (restored is Table)
				ResolveStyle((Table)restored);
		}

		public bool IsValid(ObjectId id) { return id.Database == this && objects.ContainsKey(id.Handle); }

		public DBObject GetObject(ObjectId id)
		{
			DBObject obj;
			if (id.Database != this || !objects.TryGetValue(id.Handle, out obj))
				throw new ArgumentException("invalid object id " + id);
			return obj;
		}

		IEnumerable<T> All<T>() where T : DBObject { return objects.Values.OfType<T>(); }

		ObjectId Find<T>(Func<T, bool> match) where T : DBObject
		{
			T found = All<T>().FirstOrDefault(match);
			return found == null ? ObjectId.Null : found.ObjectId;
		}

		public ObjectIdCollection Layers { get { return new ObjectIdCollection(All<LayerTableRecord>().Select(o => o.ObjectId)); } }
		public ObjectIdCollection TableStyles { get { return new ObjectIdCollection(All<TableStyle>().Select(o => o.ObjectId)); } }
		/// <summary>The current table style: the first one in the drawing.</summary>
		public ObjectId Tablestyle { get { return Find<TableStyle>(s => true); } }
		/// <summary>Block and xref definitions, without the spaces.</summary>
		public IEnumerable<BlockTableRecord> Blocks { get { return All<BlockTableRecord>().Where(b => !b.IsLayout).ToList(); } }
		public IEnumerable<BlockTableRecord> Spaces { get { return All<BlockTableRecord>().Where(b => b.IsLayout).ToList(); } }
		public BlockTableRecord ModelSpace { get { return All<BlockTableRecord>().First(b => b.IsLayout && b.Name == "Model"); } }

		public BlockTableRecord GetBlock(string name)
		{
			return All<BlockTableRecord>().FirstOrDefault(b => !b.IsLayout && string.Compare(b.Name, name, true) == 0);
		}

		public ObjectId GetLayerId(string name)
		{
			return Find<LayerTableRecord>(l => string.Compare(l.Name, name, true) == 0);
		}

		public void SaveAs(string fileName)
		{
			XElement root = new XElement("drawing");
			foreach (DBObject obj in objects.Values)
			{
				Entity entity = obj as Entity;
				if (entity == null || !objects.ContainsKey(entity.ownerHandle))
					root.Add(obj.ToXml());
			}
			new XDocument(root).Save(fileName);
			Filename = System.IO.Path.GetFullPath(fileName);
		}

		public void Dispose() { }
	}

	public sealed class HostApplicationServices
	{
		static readonly HostApplicationServices current = new HostApplicationServices();

		public static HostApplicationServices Current { get { return current; } }
		public static Database WorkingDatabase { get; set; }
		/// <summary>
		/// This stub returns a fixed name; in AutoCAD, Product gives the name of the running
		/// product.
		/// </summary>
		public string Product { get { return "Drawing Host"; } }
	}

	public class TransactionManager
	{
		readonly Database database;

		internal TransactionManager(Database database) { this.database = database; }

		public Transaction StartTransaction() { return new Transaction(database); }

		/// <summary>
		/// With no active transaction, this stub still returns the object and ignores the mode,
		/// whereas AutoCAD's TransactionManager.GetObject throws when no transaction is active.
		/// </summary>
		public DBObject GetObject(ObjectId id, OpenMode mode)
		{
			if (database.activeTransaction != null)
				return database.activeTransaction.GetObject(id, mode);
			return database.GetObject(id);
		}
	}

	/// <summary>
	/// Objects opened for write are saved when first opened; disposing without Commit restores
	/// them and removes the objects added meanwhile.
	/// </summary>
	public class Transaction : IDisposable
	{
		readonly Database database;
		readonly Transaction outer;
		readonly Dictionary<long, XElement> saved = new Dictionary<long, XElement>();
		internal readonly List<long> added = new List<long>();
		bool done;

		internal Transaction(Database database)
		{
			this.database = database;
			outer = database.activeTransaction;
			database.activeTransaction = this;
		}

		public DBObject GetObject(ObjectId id, OpenMode mode)
		{
			DBObject obj = database.GetObject(id);
			obj.IsWriteEnabled = mode == OpenMode.ForWrite;
			if (mode == OpenMode.ForWrite && !saved.ContainsKey(id.Handle) && !added.Contains(id.Handle))
				saved[id.Handle] = obj.ToXml();
			return obj;
		}

		public void Commit()
		{
			done = true;
			database.activeTransaction = outer;
		}

		public void Dispose()
		{
			if (done)
				return;
			foreach (KeyValuePair<long, XElement> entry in saved)
				database.Replace(entry.Key, entry.Value);
			foreach (long handle in added)
				database.Remove(handle);
			done = true;
			database.activeTransaction = outer;
		}
	}

	public class ReadOnlyTransaction : IDisposable
	{
		readonly Database database;

		public ReadOnlyTransaction(Database database) { this.database = database; }
		public DBObject GetObject(ObjectId id) { return database.GetObject(id); }
		public void Dispose() { }
	}
}
