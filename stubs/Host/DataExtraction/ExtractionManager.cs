// Replacement of the data extraction engine: the extraction manager, which owns the data set and
// the output settings and at the end inserts the extraction table in the current drawing and/or
// writes the external file (comma- or tab-separated text, or an Excel workbook through NPOI).
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DataExtraction.AdoOutput;
using Autodesk.AutoCAD.EditorInput;
using TableEntity = Autodesk.AutoCAD.DatabaseServices.Table;

namespace Autodesk.AutoCAD.DataExtraction
{
	public class TableSettings
	{
		internal TableSettings()
		{
			Title = "";
			IsInsertTable = true;
			Database db = HostApplicationServices.WorkingDatabase;
			TableStyle = db == null ? ObjectId.Null : db.Tablestyle;
		}

		public string Title { get; set; }
		/// <summary>The table style; by default the drawing's current one.</summary>
		public ObjectId TableStyle { get; set; }
		public bool IsInsertTable { get; set; }
		public bool IsNotificationActive { get; set; }
	}

	public class ExtractToFileSettings
	{
		internal ExtractToFileSettings()
		{
		}

		public OutputType Ext { get; set; }
		public string FileName { get; set; }
		public bool IsExportFile { get; set; }
	}

	public class ExtractionManager
	{
		public ExtractionManager()
		{
			DrawingDataSet = new DrawingDataSet();
		}

		/// <summary>The one data set of this manager; it is never replaced.</summary>
		public DrawingDataSet DrawingDataSet { get; private set; }

		/// <summary>The data set's template.</summary>
		public Template Template
		{
			get { return DrawingDataSet.Template; }
			set { DrawingDataSet.Template = value; }
		}

		/// <summary>The template's output settings.</summary>
		public TableSettings TableSettings { get { return Template.TableSettings; } }
		public ExtractToFileSettings ExtractToFileSettings { get { return Template.ExtractToFileSettings; } }

		/// <summary>The data set's report, made on first use.</summary>
		public DxBlockDataReport BlockReport
		{
			get
			{
				if (DrawingDataSet.DataReport == null)
					DrawingDataSet.DataReport = new DxBlockDataReport(DrawingDataSet);
				return DrawingDataSet.DataReport;
			}
		}

		public ArrayList ValidateDrawingList()
		{
			return ValidateDrawingList(Template);
		}

		/// <summary>The listed drawing paths whose file does not exist (none when CurrentDwgOnly).</summary>
		public static ArrayList ValidateDrawingList(Template template)
		{
			ArrayList missing = new ArrayList();
			if (template == null || template.ExtractSettings.Drawings.CurrentDwgOnly)
				return missing;
			foreach (object d in DxDrawingList.Listed(template.ExtractSettings.Drawings))
			{
				string path = d as string;
				if (path != null && !File.Exists(Util.FullPath(path)))
					missing.Add(path);
			}
			return missing;
		}

		/// <summary>The block references picked in the active document, or null when none.</summary>
		public static ObjectIdCollection SelectBlocks()
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			if (doc == null)
				return null;
			PromptSelectionResult result = doc.Editor.GetSelection(typeof(BlockReference));
			return result.Status == PromptStatus.OK ? result.Value : null;
		}

		public void Finish()
		{
			Finish(false);
		}

		/// <summary>Inserts the table and/or writes the file, as the settings say.</summary>
		public void Finish(bool fromCommandLine)
		{
			DataTable data = BlockReport.BuildSummaryTable(true);
			if (TableSettings.IsInsertTable)
				InsertTable(data);
			if (ExtractToFileSettings.IsExportFile)
				WriteFile(data);
		}

		void InsertTable(DataTable data)
		{
			Database db = HostApplicationServices.WorkingDatabase;
			if (db == null)
				return;
			ExtractSettings settings = Template.ExtractSettings;
			bool currentOnly = settings.Drawings.CurrentDwgOnly;
			if (currentOnly)
				settings.TrackingTable = BlockReport.BuildChangeTrackingTable();
			ObjectId style = db.IsValid(TableSettings.TableStyle) ? TableSettings.TableStyle : db.Tablestyle;
			DxTableWrapper wrapper;
			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
				BlockTableRecord modelSpace = (BlockTableRecord)tr.GetObject(db.ModelSpace.ObjectId, OpenMode.ForWrite);
				TableEntity table = new TableEntity();
				modelSpace.AppendEntity(table);
				TableBuilder.BuildTable(table, new TableInfo(style, data, TableSettings.Title));
				wrapper = new DxTableWrapper(table.ObjectId, Template)
				{
					Title = TableSettings.Title,
					IsNotificationEnabled = currentOnly,
					IsNotificationActive = TableSettings.IsNotificationActive
				};
				wrapper.SaveDxData();
				tr.Commit();
			}
			if (wrapper.IsNotificationEnabled)
			{
				DxDocument doc = DxApplication.CurrentDocument();
				if (doc != null)
					doc.Add(DxTableMonitor.Create(wrapper, doc));
			}
			Util.Message("\nData extraction table {0} added to model space.\n",
				wrapper.Table.Handle.ToString("X", CultureInfo.InvariantCulture));
		}

		void WriteFile(DataTable data)
		{
			string fileName = Util.NormalizePath(ExtractToFileSettings.FileName);
			if (string.IsNullOrEmpty(fileName))
			{
				Util.Message("\nNo output file name was given; nothing was written.\n");
				return;
			}
			try
			{
				switch (ExtractToFileSettings.Ext)
				{
					case OutputType.Csv:
						File.WriteAllText(fileName, Delimited(data, ",", Csv), new UTF8Encoding(false));
						break;
					case OutputType.Tab:
						File.WriteAllText(fileName, Delimited(data, "\t", TabText), new UTF8Encoding(false));
						break;
					case OutputType.Excel:
						if (!WriteExcel(fileName, data))
							return;
						break;
					default:
						Util.Message("\nAccess output is not available here; nothing was written.\n");
						return;
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				Util.Message("\nCannot write {0}: {1}\n", fileName, e.Message);
				return;
			}
			Util.Message("\nData extraction written to {0}.\n", fileName);
		}

		/// <summary>A header row and one line per row, lines ending in CR LF.</summary>
		static string Delimited(DataTable data, string separator, Func<string, string> field)
		{
			StringBuilder text = new StringBuilder();
			text.Append(string.Join(separator, data.Columns.Cast<DataColumn>().Select(c => field(c.ColumnName)))).Append("\r\n");
			foreach (DataRow row in data.Rows)
				text.Append(string.Join(separator, row.ItemArray.Select(v => field(Convert.ToString(v, CultureInfo.CurrentCulture))))).Append("\r\n");
			return text.ToString();
		}

		/// <summary>RFC 4180: quoted (quotes doubled) when it holds a comma, a quote or a line break.</summary>
		static string Csv(string value)
		{
			if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
				return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>Tabs and line breaks inside a value become spaces.</summary>
		static string TabText(string value)
		{
			return value.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
		}

		static bool WriteExcel(string fileName, DataTable data)
		{
			try
			{
				ExcelOutput.Write(fileName, data);
				return true;
			}
			catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is TypeLoadException || e is MissingMethodException || e is BadImageFormatException)
			{
				Util.Message("\nExcel output is not available here ({0}); nothing was written.\n", e.Message);
				return false;
			}
		}
	}

	/// <summary>Writes an Excel workbook (.xls) with NPOI; kept apart so a missing NPOI shows at the call.</summary>
	static class ExcelOutput
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Write(string fileName, DataTable data)
		{
			NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
			NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet("Sheet1");
			NPOI.SS.UserModel.IRow header = sheet.CreateRow(0);
			for (int c = 0; c < data.Columns.Count; c++)
				header.CreateCell(c).SetCellValue(data.Columns[c].ColumnName);
			for (int r = 0; r < data.Rows.Count; r++)
			{
				NPOI.SS.UserModel.IRow row = sheet.CreateRow(r + 1);
				for (int c = 0; c < data.Columns.Count; c++)
				{
					object value = data.Rows[r][c];
					if (value is int)
						row.CreateCell(c).SetCellValue((int)value);
					else
						row.CreateCell(c).SetCellValue(Convert.ToString(value, CultureInfo.CurrentCulture));
				}
			}
			using (FileStream stream = File.Create(fileName))
				workbook.Write(stream);
		}
	}
}
