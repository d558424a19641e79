using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionUI
{
	public class AcDxDataGrid : System.Windows.Forms.DataGrid
	{
		public AcDxDataGrid() : base()
		{
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Only DataTable and DataView sources are supported. Any other source asserts and leaves
		/// the columns unchanged.
		/// </summary>
		public void AutoSizeCol()
		{
			if (DataSource == null) 
			{
				return;
			}

			DataTable dt = null;
			if( DataSource is DataTable )
				dt = DataSource as DataTable;
			else if( DataSource is DataView )
				dt = (DataSource as DataView).Table;
			else
			{
				Autodesk.AutoCAD.Internal.DebugUtil.Assert(false);
				return;
			}

			int nNumCol = dt.Columns.Count;

			for (int i = 0; i < nNumCol; ++i) 
			{
				AutoSizeCol(i, dt);
			}
		}

		public void AutoSizeCol(int nCol, DataTable dt)
		{
			if (DataSource == null) 
			{
				return;
			}

			// check if table style already exists, if so, just update column style
			DataGridTableStyle tableStyle;
			// The table style is keyed by table name, so repeated calls reuse one style and only
			// change per-column settings.
			if (TableStyles.Contains(dt.TableName))
			{
				tableStyle = TableStyles[dt.TableName];
			}
			else
			{
				tableStyle = new DataGridTableStyle();
				tableStyle.AllowSorting = false;
				tableStyle.MappingName = dt.TableName;
				tableStyle.RowHeadersVisible = false;
				tableStyle.ReadOnly = true;
				tableStyle.SelectionBackColor = SystemColors.Window;
				tableStyle.SelectionForeColor = SystemColors.WindowText;
				TableStyles.Add(tableStyle);
			}

			float fMaxWidth = 0;
			// The rows the grid shows: those of the bound view, without filtered or deleted rows.
			int nNumRows = (DataSource as DataView ?? dt.DefaultView).Count;

			Graphics g = Graphics.FromHwnd(this.Handle);
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
			
            //Get length of column header
			SizeF stringMeasureNew;
			string strCell = dt.Columns[nCol].ColumnName;

            stringMeasureNew = g.MeasureString(strCell,HeaderFont, 500, sf);
			// The header gets 20 pixels of extra room, which the cells do not get, before the
			// common 10 pixel padding is added.
			fMaxWidth = stringMeasureNew.Width + 20;

			for (int i = 0; i < nNumRows; ++i) 
			{
				//Get length of each cell in that column
				stringMeasureNew = g.MeasureString(this[i,nCol].ToString(), Font, 500, sf);
				
				// If longer, store to output string
				if (stringMeasureNew.Width > fMaxWidth) fMaxWidth = stringMeasureNew.Width;
			}

			g.Dispose();
			sf.Dispose();
			// Add 10 since we can't really pass in a right aligned stringformat to measure
			// the string.  This means when sizing the column to match, we acutally make a
			// column slightly larger that the string we measure it by.
			tableStyle.GridColumnStyles[nCol].Width = (int)fMaxWidth + 10;
			tableStyle.GridColumnStyles[nCol].NullText = ""; // don't show (null) if a cell is empty.
		}

		/// <summary>
		/// Mouse moves over the column headers and resize borders are ignored, so users cannot
		/// resize or sort columns.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			DataGrid.HitTestInfo hit;
			hit = this.HitTest(new Point(e.X, e.Y));
			DataGrid.HitTestType hittype = hit.Type;
			if (hittype == HitTestType.ColumnHeader || hittype == HitTestType.ColumnResize)
			{
				return;
			}
			else
			{
				base.OnMouseMove (e);
			}
		}

		/// <summary>
		/// Clicks on the headers and resize borders are swallowed for the same reason.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			DataGrid.HitTestInfo hit;
			hit = this.HitTest(new Point(e.X, e.Y));
			DataGrid.HitTestType hittype = hit.Type;
			if (hit.Type == HitTestType.ColumnHeader || hittype == HitTestType.ColumnResize)
			{
				return;
			}
			else
			{
				base.OnMouseDown (e);
			}
		}
	}
}
