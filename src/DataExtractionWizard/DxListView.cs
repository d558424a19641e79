/*
 * Displays a block data report's summary table in a sortable, filterable list view whose columns
 * stay in step with the extraction template's column settings. Init pulls the drawing data set and
 * block report from the wizard manager, builds the summary DataTable, creates one header per table
 * column (each header's Tag holding its DataColumn), restores the sort from the template and fills
 * the rows. Each DataColumn carries its IDxColumn in its ExtendedProperties, so a header leads to
 * its DataColumn and then to its IDxColumn. Hiding, showing, reordering, renaming, sorting and
 * filtering columns all write back to the template's column list, flags, aliases, value filters or
 * sort expression. Filter changes end in a full Init, which rebuilds the table and the view.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Custom List view supporting DX specific stuff, incl. sorting, displaying a bitmap on
    /// each header, DX specific column header editing, and DX row filtering.
	/// </summary>
	public class DxListView : ExListView
	{
    /// <summary>
    /// Key under which each DataColumn's ExtendedProperties store its IDxColumn;
    /// GetIDxColumn(DataColumn) reads it.
    /// </summary>
    protected const string keyIDxColumn = "IDxColumn";
    protected WizardManager wizardManager;
    protected DrawingDataSet m_dds;
    protected DxBlockDataReport m_blockReport;
    /// <summary>
    /// Summary table currently shown; Init and Sort replace it, after which header tags must be
    /// rebound to its columns.
    /// </summary>
    protected DataTable m_dt;

    public DxListView() : base()
    {
      cleanup();
    }

    protected void cleanup()
    {
      Items.Clear();
      Columns.Clear();
      wizardManager = null;
      m_dds = null;
      m_blockReport = null;
      m_dt = null;
    }

    public void Init(WizardManager wm)
    {
      // Clears the old headers, items and references first so a repeated Init, as run after every
      // filter change, starts from an empty view.
      cleanup();
      wizardManager = wm;
      m_dds = wizardManager.DataExtractionManager.DrawingDataSet;
      m_blockReport = wizardManager.DataExtractionManager.BlockReport;
      m_blockReport.Mode = DxBlockDataReport.ReportMode.BlockOffspring;
      // The report mode is set before Update, so the refreshed report reflects the block offspring
      // mode.
      m_blockReport.Update();
      DebugUtil.Assert(m_blockReport != null);
      if (m_blockReport == null)
        return;

      m_dt = m_blockReport.BuildSummaryTable(false);
      DebugUtil.Assert(m_dt != null);
      CreateColumnHeaders();
      // Sort settings are parsed after the headers exist, because the template's sort column is
      // found by matching header aliases.
      InitSortSettingsFromTemplate();
      // Sort rebuilds the summary table again and fills the rows; CreateColumnHeaders adds no
      // items.
      Sort();
    }

    protected void CreateColumnHeaders()
    {
      BeginUpdate();
      try
      {
        Items.Clear();
        Columns.Clear();
        int width;
        ExColumnHeader ch;
        foreach (DataColumn dc in m_dt.Columns)
        {
          width = GetDefaultColumnWidth(dc);
          // Each header's text equals its DataColumn name, which UpdateTemplateColumnsFromDisplay
          // relies on when it looks columns up by header text.
          ch = this.Columns.Add(dc.ColumnName, width, HorizontalAlignment.Left) as ExColumnHeader;
          ch.Tag = dc;
        }
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// Rebinds each header's Tag to the same-named column of the freshly built m_dt; a header whose
    /// name no longer exists gets a null Tag.
    /// </summary>
    protected void UpdateColumnHeaderTags()
    {
      DataColumn dc;
      foreach (ExColumnHeader ch in this.Columns)
      {
        dc = ch.Tag as DataColumn;
        if (m_dt.Columns.Contains(dc.ColumnName))
        {
          dc = m_dt.Columns[dc.ColumnName];
        }
        else
          dc = null;
        ch.Tag = dc;
      }
    }

    /// <summary>
    /// Width is the widest of the header text (plus the image width and 10) and every cell text in
    /// the column, plus 10 more. For example, header 40, image 16 and widest cell 80 give max(66,
    /// 80) + 10 = 90. Columns that fail IsColumnVisible get width 0, which hides them.
    /// </summary>
    protected int GetDefaultColumnWidth(DataColumn dc)
    {
      if (!this.IsColumnVisible(dc))
        return 0;
      float fWidth = 0.0f;
      StringFormat strFmt = new StringFormat(StringFormat.GenericTypographic);
      SizeF sizeF;
      Graphics g = Graphics.FromHwnd(this.Handle);

      try
      {
        string str = dc.ColumnName;
        // MeasureString is limited to a 500-pixel layout width, which bounds how wide a single
        // text can make the column.
        sizeF = g.MeasureString(str, this.Font, 500, strFmt);
        fWidth = sizeF.Width + m_imageList.ImageSize.Width + 10;
        foreach (DataRow dr in dc.Table.Rows)
        {
          str = dr[dc.Ordinal].ToString();
          sizeF = g.MeasureString(str, this.Font, 500, strFmt);
          if (sizeF.Width > fWidth)
            fWidth = sizeF.Width;
        }
      }
      finally
      {
        if (g != null)
          g.Dispose();
        strFmt.Dispose();
      }
      return (int)fWidth + 10;
    }

    public void FillListView()
    {
      BeginUpdate();
      try
      {
        // Number of old items; the new rows are appended after them, so removing index 0 exactly
        // this many times later deletes only the old ones.
        int count = Items.Count;
        ListViewItem lvi;

        foreach (DataRow dr in m_dt.Rows)
        {
          lvi = CreateListViewItem(dr);
          // Per-subitem colors apply only when the item's style is not used for its subitems,
          // which the shading below needs.
          lvi.UseItemStyleForSubItems = false;
          Items.Add(lvi);
        }
        // remove old items in a separate loop
        {
          for (int i=0; i<count; i++)
            Items.RemoveAt(0);
          // set color for rows that are filtered
          {
            IDxColumn idxCol;
            IDxValueListFilter vlf;
            // Every cell of a column whose IDxColumn has a non-empty value-list filter is shaded,
            // marking filtered columns.
            for (int i=0; i<Columns.Count; i++)
            {
              idxCol = this.GetIDxColumn(i);
              vlf = idxCol.ValueFilter as IDxValueListFilter;
              if (vlf != null && vlf.Count > 0)
              {
                foreach (ListViewItem litem in this.Items)
                {
                  litem.SubItems[i].BackColor = Color.WhiteSmoke;
                }
              }
            }
          }
        }
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// The row's first column becomes the item text and each later column a subitem, so subitem
    /// indices match table ordinals; Tag keeps the source DataRow.
    /// </summary>
    public static ListViewItem CreateListViewItem(DataRow dr)
    {
      ListViewItem lvi = new ListViewItem(dr[0].ToString() );
      lvi.Tag = dr;
      int count = dr.Table.Columns.Count;
      for (int i = 1; i < count; i++)
        lvi.SubItems.Add(dr[i].ToString());
      return lvi;
    }

    public static IDxColumn GetIDxColumn(DataColumn dc)
    {
      DebugUtil.Assert(dc != null);
      if (dc == null)
        return null;
      DebugUtil.Assert(dc.ExtendedProperties.Contains(keyIDxColumn));
      if (!dc.ExtendedProperties.Contains(keyIDxColumn))
        return null;
      return dc.ExtendedProperties[keyIDxColumn] as IDxColumn;
    }

    /// <summary>
    /// Resolves list-view column index to header, header to DataColumn (its Tag), then to
    /// IDxColumn; an out-of-range index returns null.
    /// </summary>
    public IDxColumn GetIDxColumn(int index)
    {
      if ((index < 0) || (index >= this.Columns.Count))
        return null;
      ExColumnHeader ch = this.Columns[index] as ExColumnHeader;
      return this.GetIDxColumn(ch);
    }

    public IDxColumn GetIDxColumn(ExColumnHeader ch)
    {
      if (ch == null)
        return null;
      DataColumn dc = GetDataColumn(ch);
      return GetIDxColumn(dc);
    }

    DataColumn GetDataColumn(int index)
    {
      if ((index < 0) || (index >= this.Columns.Count))
        return null;
      ExColumnHeader ch = this.Columns[index] as ExColumnHeader;
      return GetDataColumn(ch);
    }

    DataColumn GetDataColumn(ExColumnHeader ch)
    {
      DebugUtil.Assert(ch != null, "null column header in GetDataColumn");
      if (ch == null)
        return null;
      return (ch.Tag as DataColumn);
    }

    public bool IsColumnVisible(DataColumn dc)
    {
      DebugUtil.Assert(dc != null);
      if (dc == null)
        return false;
      IDxColumn idc = GetIDxColumn(dc);
      DebugUtil.Assert(idc != null);
      return IsColumnVisible(idc);
    }

    /// <summary>
    /// Visible only when all bits of the mask 13 are set in the flags: flags 15 give 15 &amp; 13 =
    /// 13 (visible), while flags 12 give 12 &amp; 13 = 12 (hidden).
    /// </summary>
    public bool IsColumnVisible(IDxColumn c)
    {
      return (((int)c.Flags & 13) == 13);
    }

    /// <summary>
    /// Updates the template column order to match display.
    /// Also updates IDxColumn visibility to match width != 0
    /// </summary>
    public void UpdateTemplateColumnsFromDisplay()
    {
      // Walks headers in display order, so a column dragged to position 2 is moved to index 2 of
      // the template's column list.
      ExColumnHeader[] chArray = GetColumnHeadersInDisplayOrder();

      IDxColumns templCols = this.m_dds.Template.ExtractSettings.Columns;
      int index = 0;
      DataColumn dc;
      IDxColumn ic;
      foreach (ExColumnHeader ch in chArray)
      {
        dc = m_dt.Columns[ch.Text];
        ic = GetIDxColumn(dc);
        // Remove then Insert moves the IDxColumn to the display position instead of adding it a
        // second time.
        templCols.Remove(ic);
        templCols.Insert(index++, ic);
        // Width decides selection: a header of width 0 (hidden) or up to 4 pixels clears
        // IsSelected, any wider header sets it.
        if (ch.Width > 4)
          ic.Flags |= PropertyFlags.IsSelected;
        else
          ic.Flags &= ~PropertyFlags.IsSelected;
      }
    }

    public DataTable BuildTableFromDisplay()
    {
      // Syncs the template order and selection first, so the visibility test below sees flags that
      // match the current widths.
      UpdateTemplateColumnsFromDisplay();
      ExColumnHeader[] chArray = GetColumnHeadersInDisplayOrder();
      ArrayList list = new ArrayList(chArray.Length);
      IDxColumn c;
      foreach (ExColumnHeader ch in chArray)
      {
        c = GetIDxColumn(ch);
        if (IsColumnVisible(c))
          list.Add(ch.Text);
      }
      ArrayList rows = new ArrayList(m_dt.Rows.Count);
      foreach (DataRow dr in m_dt.Rows)
        rows.Add(dr);
      // Column names are taken in display order and only for visible columns; all rows of the
      // summary table are passed.
      return DxDataReport.AssembleDataTable(rows, list);
    }

    public override int SortColumn
    {
      get
      {
        return base.SortColumn;
      }
      set
      {
        // Every change of sort column writes a matching expression into the template, which is ""
        // when the column is -1.
        base.SortColumn = value;
        if (m_dds != null)
          m_dds.Template.ExtractSettings.SortExpression = GetSortString();
      }
    }

    public override SortOrder Sorting
    {
      get
      {
        return base.Sorting;
      }
      set
      {
        base.Sorting = value;
        if (m_dds != null)
        {
          // Unlike the SortColumn setter, an empty expression is not written here, so changing the
          // order while no column is sorted keeps the stored expression.
          string expr = GetSortString();
          if (expr != null && expr.Length > 0)
            m_dds.Template.ExtractSettings.SortExpression = expr;
        }
      }
    }

    /// <summary>
    /// Nothing is reordered in the view itself: the summary table is rebuilt from the block report,
    /// headers are rebound to the new columns and the rows are refilled in the order the table
    /// holds them.
    /// </summary>
    public override void Sort()
    {
      m_dt = m_blockReport.BuildSummaryTable(false);
      DebugUtil.Assert(m_dt != null);
      UpdateColumnHeaderTags();
      FillListView();
    }

    public void HideColumn(int index)
    {
      if (index < 0)
        return;
      IDxColumn c = this.GetIDxColumn(index);
      DebugUtil.Assert(c != null);
      if (c == null)
        return;
      // The flag is cleared before the width is set to 0; UpdateTemplateColumnsFromDisplay would
      // also clear it later from the zero width.
      c.Flags &= ~PropertyFlags.IsSelected;

      ExColumnHeader ch = this.Columns[index] as ExColumnHeader;
      // A hidden column cannot stay the sort column, so sorting is turned off (-1), which also
      // writes an empty sort expression to the template.
      if (index == this.SortColumn)
        this.SortColumn = -1;
      ch.Width = 0;
    }

    public void UnHideColumn(int index)
    {
      // The sync runs before the flag is set; running it after setting the flag but before
      // widening the column would clear the flag again because the width is still 0.
      UpdateTemplateColumnsFromDisplay();
      if (index < 0)
        return;

      IDxColumn c = this.GetIDxColumn(index);
      DebugUtil.Assert(c != null);
      if (c == null)
        return;

      c.Flags |= PropertyFlags.IsSelected;

      ExColumnHeader ch = this.Columns[index] as ExColumnHeader;
      DataColumn dc = GetDataColumn(ch);
      DebugUtil.Assert(dc != null);
      // GetMaxCellWidth sizes the column from its contents, making it wider than 4 pixels so the
      // later sync keeps IsSelected set.
      ch.Width = GetMaxCellWidth(index, true);

      UpdateTemplateColumnsFromDisplay(); // cheesy, but making m_dds be updated regardless of caller's context
    }

    public void ShowAllColumns()
    {
      UpdateTemplateColumnsFromDisplay();
      IDxColumn c;
      for (int i=0; i<this.Columns.Count; i++)
      {
        c = this.GetIDxColumn(i);
        DebugUtil.Assert(c != null);
        // Only columns whose IsSelected flag is clear are unhidden; UnHideColumn syncs flags from
        // widths each time.
        if ((c.Flags & PropertyFlags.IsSelected) != PropertyFlags.IsSelected)
          UnHideColumn(i);
      }
      // Without a sort column, the first column is made the ascending sort and the view is
      // rebuilt.
      if (this.SortColumn == -1)
      {
        this.SortColumn = 0;
        this.Sorting = SortOrder.Ascending;
        this.Sort();
      }

      UpdateTemplateColumnsFromDisplay(); // cheesy, but making m_dds be updated regardless of caller's context
    }

    /// <summary>
    /// Builds the template sort expression from the sort column's display alias, e.g. alias "Count"
    /// with descending order gives "[Count] DESC"; no sort column, no IDxColumn or an empty alias
    /// gives "".
    /// </summary>
    protected string GetSortString()
    {
      if (SortColumn < 0)
        return "";
      bool desc = (Sorting == SortOrder.Descending);
      IDxColumn c = this.GetIDxColumn(this.SortColumn);
      if (c == null)
        return "";
      return GetSortString(c.DisplayNameAlias, desc);
    }

    protected string GetSortString(string sCol, bool bDesc)
    {
      if (sCol == null || sCol.Length < 1)
        return "";
      return string.Format("[{0}] {1}", sCol, bDesc ? "DESC" : "ASC");
    }

    /// <summary>
    /// Parses an expression of the form GetSortString produces. An empty expression means first
    /// column ascending. "[Name] DESC" loses its 5-character " DESC" suffix, then its brackets,
    /// leaving "Name", which is matched case-sensitively against header aliases.
    /// </summary>
    protected void InitSortSettingsFromTemplate()
    {
      string strOrig = m_dds.Template.ExtractSettings.SortExpression;
      if (strOrig == null || strOrig.Length == 0)
      {
        // Sorting is set after SortColumn here; its setter writes the new "[alias] ASC" expression
        // to the template.
        this.SortColumn = 0;
        this.Sorting = SortOrder.Ascending;
        return;
      }

      if (strOrig.EndsWith(" DESC"))
      {
        strOrig = strOrig.Substring(0, strOrig.Length - 5);
        this.Sorting = SortOrder.Descending;
      }
      else // ASC is the default, so don't have to check it
      {
        this.Sorting = SortOrder.Ascending;
        if (strOrig.EndsWith(" ASC")) // in case someone typed "ASC," for example, check anyhow
          strOrig = strOrig.Substring(0, strOrig.Length - 4);
      }

      if (strOrig.StartsWith("["))
        strOrig = strOrig.Substring(1);
      if (strOrig.EndsWith("]"))
        strOrig = strOrig.Substring(0, strOrig.Length - 1);

      int colIndex = 0; // default to first column
      bool found = false;
      IDxColumn c;
      foreach (ExColumnHeader ch in this.Columns)
      {
        c = this.GetIDxColumn(ch);
        DebugUtil.Assert(c != null, "null IDxColumn associated with Column header in DxListView");
        found = c != null && (string.Compare(c.DisplayNameAlias, strOrig) == 0);
        if (found)
          break;
        colIndex++;
      }
      // An alias not found among the headers falls back to the first column.
      if (!found)
        colIndex = 0; // default to first column
      this.SortColumn = colIndex;
    }

    protected override void OnAfterColumnLabelEdit(LabelEditEventArgs ea)
    {
      base.OnAfterColumnLabelEdit(ea);

      if (!ea.CancelEdit) // ea.Label is null if unmodified
      {
        if (ea.Label != null)
        {
          int col = ea.Item;

          // A rejected label cancels the edit, shows the message box titled with the host product
          // name and reopens the editor on the same column, so the user must enter an acceptable
          // name or cancel.
          ColumnLabelStatus status = validateColumnLabel(ea);
          switch (status)
          {
            case ColumnLabelStatus.Duplicate:
              string sErr1 = LocalResources.GetString("IDS_DUPLICATE_COLUMN_NAME");
              MessageBox.Show(sErr1, 
                string.Format(LocalResources.GetString("MsgTitle"), 
                Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.Product.ToString() ),
                MessageBoxButtons.OK);
              ea.CancelEdit = true;
              this.EditColumnLabel(col);
              return;
            case ColumnLabelStatus.Invalid:
              string sErr2 = LocalResources.GetString("IDS_INVALID_COLUMN_NAME");
              MessageBox.Show(sErr2, 
                string.Format(LocalResources.GetString("MsgTitle"), 
                Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.Product.ToString() ),
                MessageBoxButtons.OK);
              ea.CancelEdit = true;
              this.EditColumnLabel(col);
              return;
            default: // assume Ok
              break;
          }

          string sNew = ea.Label.Trim();

          IDxColumn c = this.GetIDxColumn(col);
          DataColumn dc = GetDataColumn(col);
          // The DataColumn name and the IDxColumn alias are renamed together to the trimmed label,
          // keeping header text, table column and template alias in step.
          dc.ColumnName = sNew;
          c.DisplayNameAlias = sNew;
          // The sort expression refers to the alias, so renaming the sort column must rewrite it.
          if (this.SortColumn == ea.Item)
          {
            if (m_dds != null)
              m_dds.Template.ExtractSettings.SortExpression = GetSortString();
          }
        }
      }
    }

    protected enum ColumnLabelStatus {Ok, Invalid, Duplicate};
    /// <summary>
    /// Trims the label; an empty result is invalid. A duplicate is any other template column whose
    /// alias matches ignoring case, so "Name" clashes with an existing "name", while the column
    /// being edited is excluded by reference.
    /// </summary>
    protected ColumnLabelStatus validateColumnLabel(LabelEditEventArgs ea)
    {
      string sNew = ea.Label.Trim();
      if (sNew.Length == 0)
        return ColumnLabelStatus.Invalid;
      IDxColumn colEdit = this.GetIDxColumn(ea.Item);
      foreach (IDxColumn c in m_dds.Template.ExtractSettings.Columns)
      {
        if (!object.ReferenceEquals(c, colEdit))
        {
          if (string.Compare(c.DisplayNameAlias, sNew, true)==0)
            return ColumnLabelStatus.Duplicate;
        }
      }
      return ColumnLabelStatus.Ok;
    }

    /// <summary>
    /// Shows the distinct values of a column in a checklist dialog and replaces the column's value
    /// filter with the checked ones. Values in the old filter start checked, and newly found values
    /// start checked only when no filter existed before. Only rows whose block name passes the
    /// block name column's own filter contribute values.
    /// </summary>
    public void FilterRows(int selectedIndex)
    {
      if (selectedIndex < 0)
        return;

      IDxColumn idxColumn = GetIDxColumn(selectedIndex);
      DebugUtil.Assert(idxColumn != null);
      if (idxColumn == null)
        return;

      DxValueListFilter oldfilter = null;
      if (idxColumn.ValueFilter is DxValueListFilter)
      {
        oldfilter = idxColumn.ValueFilter as DxValueListFilter;
      }

      FilterDialog fd = new FilterDialog();
      fd.Text = string.Format(LocalResources.GetString("IDS_FilterDialogTitle"), idxColumn.DisplayNameAlias);

      // Maps each distinct formatted value to its initial checked state; Hashtable gives no
      // ordering, so the dialog lists values in no set order.
      Hashtable ht = new Hashtable(); // String/boolean pairs for distinct row values/what to do with them
      // Starts as the old filter's values; each value found in the data is removed, so what
      // remains are filtered values that no longer occur, and they are dropped from ht afterwards.
      ArrayList aur = new ArrayList(); // Used rows - for bookkeeping whether an entry still exists

      // Put all the previously filtered values into ht with bool = true
      if (oldfilter != null)
      {
        foreach (string s in oldfilter)
        {
          ht[s] = true;
          aur.Add(s);
        }
      }

      // So, start with each row in the data table and add any more names to ht
      // depending on whether they're excluded due by the IDxColumn.ValueFilter
      if (idxColumn.ColumnName == DrawingDataSet.Schema.ColumnNames.ObjectInstanceCount)
      {
        IDxValueFormatter ivf;
        IDxColumn  colBlockName = m_blockReport.GetBlockNameColumn();
        DataRow drHead;
        string strCount;
        string strBlockName;
        foreach (DxDataReportItem item in this.m_blockReport.Items)
        {
          if (item.Rows.Count == 0) // find an item to get header values from
            continue;
          drHead = item.Rows[0];
          strCount = item.RowCount.ToString();
          ivf = idxColumn.ValueFormatter;
          if (ivf != null)
            strCount = ivf.Format(strCount) as string;

          strBlockName = drHead[colBlockName.ColumnName].ToString();
          ivf = colBlockName.ValueFormatter;
          if (ivf != null)
            strBlockName = ivf.Format(strBlockName) as string;

          if (colBlockName.ValueFilter == null || colBlockName.ValueFilter.IsOk(strBlockName))
          {
            if (!ht.Contains(strCount))
            {
              if (oldfilter == null)
                ht[strCount] = true;
              else
                ht[strCount] = false;
            }
            aur.Remove(strCount);
          }
        }
        for (int i=0; i<aur.Count; i++)
        {
          ht.Remove(aur[i]);
        }
      }
      else
      {
        string strCol;
        string strBlockName;
        IDxValueFormatter ivf;
        IDxColumn colBlockName = m_blockReport.GetBlockNameColumn();
        // Other columns read every row of the extracted data table, not the summary table, so
        // values are collected before summarizing.
        foreach (DataRow dr in m_dds.ExtractedDataTable.Rows)
        {
          strCol = dr[idxColumn.ColumnName].ToString();
          ivf = idxColumn.ValueFormatter;
          if (ivf != null)
            strCol = ivf.Format(strCol) as string;

          strBlockName = dr[colBlockName.ColumnName].ToString();
          ivf = colBlockName.ValueFormatter;
          if (ivf != null)
            strBlockName = ivf.Format(strBlockName) as string;

          if (colBlockName.ValueFilter == null || colBlockName.ValueFilter.IsOk(strBlockName))
          {
            if (!ht.Contains(strCol))
            {
              if (oldfilter == null)
                ht[strCol] = true;
              else
                ht[strCol] = false;
            }
            aur.Remove(strCol)  ;
          }
        }
        for (int i=0; i<aur.Count; i++)
        {
          ht.Remove(aur[i]);
        }
      }

      // now add all ht entries to the dialog's value list
      foreach (DictionaryEntry de in ht)
      {
        string s = de.Key as string;
        ListViewItem item = new ListViewItem(s);
        item.Checked = (bool)de.Value;
        fd.lvValues.Items.Add(item);
      }

      // show the dialog and then filter out the distinct row values
      DialogResult res = Application.ShowModalDialog(wizardManager.WizardBase.UIRoot, fd);
      if (res == DialogResult.Cancel)
        return;
      DxValueListFilter newfilter = new DxValueListFilter();
      foreach (ListViewItem item in fd.lvValues.CheckedItems)
      {
        newfilter.Add(item.Text);
      }
      // The checked texts become the new filter; if every value is checked the filter is set to
      // null instead, since it would exclude nothing.
      idxColumn.ValueFilter = newfilter;
      if (fd.lvValues.Items.Count == fd.lvValues.CheckedItems.Count)
        idxColumn.ValueFilter = null; // all items checked - filter is unnecessary

      // Rebuild the summary data and the view
      this.Init(wizardManager);
    }

    /// <summary>
    /// Clears the value filter of every column, then rebuilds through Init. Each DataColumn's
    /// ordinal is used as a list-view column index, which matches because CreateColumnHeaders adds
    /// headers in table column order.
    /// </summary>
    public void ResetAllFilters()
    {
      DataColumnCollection dcc = m_dt.Columns;
      IDxColumn idxCol;
      foreach (DataColumn dc in dcc)
      {
        idxCol = GetIDxColumn(dc.Ordinal);
        idxCol.ValueFilter = null;
      }
      // Rebuild the summary data and the view
      this.Init(wizardManager);
    }

    public void ResetOneFilter(int selectedIndex)
    {
      if(selectedIndex < 0)
        return;

      IDxColumn column = GetIDxColumn(selectedIndex);
      DebugUtil.Assert(column != null);
      if (column == null)
        return;

      // Init runs only when a filter was actually removed, avoiding a rebuild when the column had
      // none.
      if (column.ValueFilter != null)
      {
        column.ValueFilter = null;
        // Rebuild the summary data and the view
        this.Init(wizardManager);
      }
    }
  }
}
