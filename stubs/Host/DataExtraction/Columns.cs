// Replacement of the data extraction engine: columns, value filters and value formatters.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DataExtraction
{
	/// <summary>
	/// Columns of extracted data carry an alias, flags and an optional list filter, which accepts
	/// only values added to it and treats null as the empty string; the collection finds a column
	/// by name ignoring case and clamps an insert index into range.
	/// </summary>
	public interface IDxValueFilter
	{
		bool IsOk(string value);
	}

	public interface IDxValueListFilter : IDxValueFilter, IEnumerable
	{
		int Count { get; }
	}

	/// <summary>Keeps the values in its list.</summary>
	public class DxValueListFilter : IDxValueListFilter
	{
		readonly List<string> values = new List<string>();

		public DxValueListFilter()
		{
		}

		public void Add(string value)
		{
			if (!values.Contains(value ?? ""))
				values.Add(value ?? "");
		}

		public int Count
		{
			get { return values.Count; }
		}

		public bool IsOk(string value)
		{
			return values.Contains(value ?? "");
		}

		public IEnumerator GetEnumerator()
		{
			return values.GetEnumerator();
		}
	}

	public interface IDxValueFormatter
	{
		object Format(string value);
	}

	public interface IDxColumn
	{
		/// <summary>The name of the column in DrawingDataSet.ExtractedDataTable (or Count).</summary>
		string ColumnName { get; }
		/// <summary>The name shown and used in the sort expression.</summary>
		string DisplayNameAlias { get; set; }
		PropertyFlags Flags { get; set; }
		IDxValueFilter ValueFilter { get; set; }
		IDxValueFormatter ValueFormatter { get; }
	}

	public interface IDxColumns : IEnumerable
	{
		int Count { get; }
		IDxColumn this[int index] { get; }
		/// <summary>The column of that name, or null.</summary>
		IDxColumn this[string columnName] { get; }
		void Remove(IDxColumn column);
		void Insert(int index, IDxColumn column);
	}

	sealed class DxColumn : IDxColumn
	{
		internal DxColumn(string columnName)
		{
			ColumnName = columnName;
			DisplayNameAlias = columnName;
		}

		public string ColumnName { get; private set; }
		public string DisplayNameAlias { get; set; }
		public PropertyFlags Flags { get; set; }

		/// <summary>Null (no filter) or a DxValueListFilter.</summary>
		public IDxValueFilter ValueFilter { get; set; }

		public IDxValueFormatter ValueFormatter
		{
			get { return null; }
		}
	}

	sealed class DxColumnCollection : IDxColumns
	{
		readonly List<IDxColumn> columns = new List<IDxColumn>();

		public int Count
		{
			get { return columns.Count; }
		}

		public IDxColumn this[int index]
		{
			get { return columns[index]; }
		}

		public IDxColumn this[string columnName]
		{
			get { return columns.Find(c => string.Equals(c.ColumnName, columnName, StringComparison.OrdinalIgnoreCase)); }
		}

		public void Remove(IDxColumn column)
		{
			columns.Remove(column);
		}

		public void Insert(int index, IDxColumn column)
		{
			columns.Insert(Math.Max(0, Math.Min(index, columns.Count)), column);
		}

		internal void Add(IDxColumn column)
		{
			columns.Add(column);
		}

		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}
}
