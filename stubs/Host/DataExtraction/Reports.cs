// Replacement of the data extraction engine: the reports that group the extracted rows into
// items and build the summary table (one row per item, with its count) and the change tracking
// table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Autodesk.AutoCAD.DataExtraction
{
	public class DxDataReport
	{
		internal const string ColumnProperty = "IDxColumn";

		/// <summary>
		/// A new table with the named columns of the rows (DataRow objects of one table), keeping
		/// each column's type and extended properties (the IDxColumn).
		/// </summary>
		public static DataTable AssembleDataTable(ArrayList rows, ArrayList columnNames)
		{
			DataTable result = new DataTable("Assembled");
			DataTable source = rows.Count > 0 ? ((DataRow)rows[0]).Table : null;
			foreach (string name in columnNames)
			{
				DataColumn from = source != null && source.Columns.Contains(name) ? source.Columns[name] : null;
				DataColumn column = result.Columns.Add(name, from != null ? from.DataType : typeof(string));
				if (from != null)
				{
					foreach (DictionaryEntry e in from.ExtendedProperties)
						column.ExtendedProperties[e.Key] = e.Value;
				}
			}
			foreach (DataRow row in rows)
			{
				DataRow copy = result.NewRow();
				foreach (string name in columnNames)
				{
					if (row.Table.Columns.Contains(name))
						copy[name] = row[name];
				}
				result.Rows.Add(copy);
			}
			return result;
		}
	}

	/// <summary>The extracted rows of one item: one block name with one set of selected values.</summary>
	public class DxDataReportItem
	{
		internal DxDataReportItem()
		{
			Rows = new List<DataRow>();
		}

		public List<DataRow> Rows { get; private set; }

		public int RowCount
		{
			get { return Rows.Count; }
		}
	}

	/// <summary>
	/// Groups the extracted rows that pass every column filter into items, one per block name and
	/// values of the selected columns. The three modes share this grouping.
	/// </summary>
	public class DxBlockDataReport : DxDataReport
	{
		public enum ReportMode
		{
			RelatedInstanceCount,
			Edit,
			BlockOffspring
		}

		const string HandleColumn = "(Handle)";
		readonly DrawingDataSet dataSet;

		public DxBlockDataReport(DrawingDataSet ds)
		{
			dataSet = ds;
			Items = new ArrayList();
		}

		public ReportMode Mode { get; set; }

		/// <summary>The DxDataReportItem objects of the last Update.</summary>
		public ArrayList Items { get; private set; }

		IDxColumns Columns
		{
			get { return dataSet.Template.ExtractSettings.Columns; }
		}

		static bool IsCount(IDxColumn c)
		{
			return c.ColumnName == DrawingDataSet.Schema.ColumnNames.ObjectInstanceCount;
		}

		static string Text(IDxColumn c, DataRow row)
		{
			string value = Convert.ToString(row[c.ColumnName], CultureInfo.CurrentCulture);
			IDxValueFormatter formatter = c.ValueFormatter;
			return formatter == null ? value : Convert.ToString(formatter.Format(value), CultureInfo.CurrentCulture);
		}

		/// <summary>The template's columns that the current data has, in template order.</summary>
		List<IDxColumn> ExtractedColumns()
		{
			DataTable data = dataSet.ExtractedDataTable;
			List<IDxColumn> result = new List<IDxColumn>();
			foreach (IDxColumn c in Columns)
			{
				if ((c.Flags & PropertyFlags.IsExtracted) != 0 && (IsCount(c) || data.Columns.Contains(c.ColumnName)))
					result.Add(c);
			}
			return result;
		}

		public void Update()
		{
			DataTable data = dataSet.ExtractedDataTable;
			List<IDxColumn> rowColumns = ExtractedColumns().Where(c => !IsCount(c)).ToList();
			List<IDxColumn> keyColumns = rowColumns.Where(c => (c.Flags & PropertyFlags.IsSelected) != 0).ToList();
			Dictionary<string, DxDataReportItem> groups = new Dictionary<string, DxDataReportItem>();
			List<DxDataReportItem> items = new List<DxDataReportItem>();
			foreach (DataRow row in data.Rows)
			{
				if (!rowColumns.All(c => c.ValueFilter == null || c.ValueFilter.IsOk(Text(c, row))))
					continue;
				string key = Convert.ToString(row[DrawingDataSet.Schema.ColumnNames.BlockName], CultureInfo.InvariantCulture)
					+ "\0" + string.Join("\0", keyColumns.Select(c => Text(c, row)));
				DxDataReportItem item;
				if (!groups.TryGetValue(key, out item))
				{
					item = new DxDataReportItem();
					groups.Add(key, item);
					items.Add(item);
				}
				item.Rows.Add(row);
			}
			IDxColumn count = Columns[DrawingDataSet.Schema.ColumnNames.ObjectInstanceCount];
			IDxValueFilter countFilter = count == null ? null : count.ValueFilter;
			Items = new ArrayList(items.Where(i => countFilter == null
				|| countFilter.IsOk(i.RowCount.ToString(CultureInfo.CurrentCulture))).ToList());
		}

		/// <summary>
		/// One row per item (grouped afresh), the columns named by alias in template order with the
		/// IDxColumn in ExtendedProperties["IDxColumn"], sorted by the template's sort expression.
		/// With onlyVisible, only the columns whose three flags are set.
		/// </summary>
		public DataTable BuildSummaryTable(bool onlyVisible)
		{
			Update();
			const PropertyFlags visible = PropertyFlags.IsSelected | PropertyFlags.IsExtracted | PropertyFlags.IsDisplayable;
			List<IDxColumn> shown = ExtractedColumns().Where(c => !onlyVisible || (c.Flags & visible) == visible).ToList();
			DataTable table = new DataTable("Summary");
			foreach (IDxColumn c in shown)
			{
				string baseName = string.IsNullOrEmpty(c.DisplayNameAlias) ? c.ColumnName : c.DisplayNameAlias;
				string name = baseName;
				for (int n = 2; table.Columns.Contains(name); n++)
					name = baseName + " (" + n.ToString(CultureInfo.InvariantCulture) + ")";
				DataColumn column = table.Columns.Add(name, IsCount(c) ? typeof(int) : typeof(string));
				column.ExtendedProperties[ColumnProperty] = c;
			}

			List<object[]> rows = new List<object[]>();
			foreach (DxDataReportItem item in Items)
			{
				if (item.Rows.Count == 0)
					continue;
				rows.Add(shown.Select(c => IsCount(c) ? (object)item.RowCount : Text(c, item.Rows[0])).ToArray());
			}

			string alias;
			bool descending;
			int sortIndex = -1;
			if (ParseSort(dataSet.Template.ExtractSettings.SortExpression, out alias, out descending))
			{
				DataColumn sortColumn = table.Columns.Contains(alias) ? table.Columns[alias] : null;
				sortIndex = sortColumn == null ? -1 : sortColumn.Ordinal;
			}
			if (sortIndex >= 0)
			{
				IComparer<object> comparer = new CellComparer();
				rows = (descending ? rows.OrderByDescending(r => r[sortIndex], comparer) : rows.OrderBy(r => r[sortIndex], comparer)).ToList();
			}
			foreach (object[] values in rows)
				table.Rows.Add(values);
			return table;
		}

		/// <summary>"[alias] ASC|DESC" (brackets and order optional).</summary>
		static bool ParseSort(string expression, out string alias, out bool descending)
		{
			alias = (expression ?? "").Trim();
			descending = false;
			if (alias.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase))
			{
				descending = true;
				alias = alias.Substring(0, alias.Length - 5).Trim();
			}
			else if (alias.EndsWith(" ASC", StringComparison.OrdinalIgnoreCase))
				alias = alias.Substring(0, alias.Length - 4).Trim();
			if (alias.StartsWith("[") && alias.EndsWith("]") && alias.Length >= 2)
				alias = alias.Substring(1, alias.Length - 2);
			return alias.Length > 0;
		}

		/// <summary>Counts compare as numbers, text without regard to case.</summary>
		sealed class CellComparer : IComparer<object>
		{
			public int Compare(object a, object b)
			{
				if (a is int && b is int)
					return ((int)a).CompareTo((int)b);
				return StringComparer.CurrentCultureIgnoreCase.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture));
			}
		}

		/// <summary>
		/// The handle and values (all extracted columns but File) of each source block reference,
		/// which the table monitor compares with the drawing later.
		/// </summary>
		public DataTable BuildChangeTrackingTable()
		{
			DataTable data = dataSet.ExtractedDataTable;
			DataTable table = new DataTable("TrackingTable");
			table.Columns.Add(HandleColumn, typeof(string));
			List<DataColumn> copied = data.Columns.Cast<DataColumn>()
				.Where(c => c.ColumnName != DrawingDataSet.Schema.ColumnNames.FileName).ToList();
			foreach (DataColumn c in copied)
				table.Columns.Add(c.ColumnName, typeof(string));
			for (int i = 0; i < data.Rows.Count; i++)
			{
				List<object> values = new List<object> { i < dataSet.RowHandles.Count ? dataSet.RowHandles[i] : "" };
				values.AddRange(copied.Select(c => (object)Convert.ToString(data.Rows[i][c], CultureInfo.InvariantCulture)));
				table.Rows.Add(values.ToArray());
			}
			return table;
		}

		/// <summary>The block name column (null before an extraction).</summary>
		public IDxColumn GetBlockNameColumn()
		{
			return Columns[DrawingDataSet.Schema.ColumnNames.BlockName];
		}
	}
}
