using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtractionWizard;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace DataExtractionWizard.Tests
{
	/// <summary>The column list of the output page, on an extraction of the sample drawing.</summary>
	public class ColumnListTests : HostRun
	{
		readonly WizardManager wm = new WizardManager();
		readonly DxListView list = new DxListView();

		public ColumnListTests()
		{
			Application.DocumentManager.Open(PathOf("sample.dwg"));
			wm.SetDialog(new WizardBase());
			wm.DataExtractionManager.Template.ExtractSettings.Drawings.CurrentDwgOnly = true;
			wm.DoExtraction();
			wm.WizardBase.UIRoot.Controls.Add(list);
			list.Init(wm);
		}

		int Column(string text) { return list.Columns.Cast<ColumnHeader>().ToList().FindIndex(c => c.Text == text); }
		IDxColumn TemplateColumn(string name) { return wm.DataExtractionManager.Template.ExtractSettings.Columns[name]; }
		string[] Cells(string column) { return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[Column(column)].Text).ToArray(); }

		[Fact]
		public void HeaderClicksSortAndFlipTheOrderInTheTemplate()
		{
			Invoke(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(Column("WIDTH")));
			Assert.Equal("[WIDTH] ASC", wm.DataExtractionManager.Template.ExtractSettings.SortExpression);
			Invoke(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(Column("WIDTH")));
			Assert.Equal("[WIDTH] DESC", wm.DataExtractionManager.Template.ExtractSettings.SortExpression);
			Assert.Equal("900", Cells("WIDTH")[0]);
		}

		[Fact]
		public void RenamedHeaderRenamesTheColumnInTheTemplate()
		{
			list.EditColumnLabel(Column("WIDTH"));
			TextBox box = list.Controls.OfType<TextBox>().Single();
			box.Text = " Width (mm) ";
			Invoke(box, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.Equal("Width (mm)", TemplateColumn("WIDTH").DisplayNameAlias);
			Assert.True(Column("Width (mm)") >= 0);
			Assert.Contains(wm.DataExtractionManager.BlockReport.BuildSummaryTable(true).Columns.Cast<DataColumn>(), c => c.ColumnName == "Width (mm)");
		}

		[Fact]
		public void EscapeKeepsTheHeader()
		{
			list.EditColumnLabel(Column("WIDTH"));
			TextBox box = list.Controls.OfType<TextBox>().Single();
			box.Text = "Other";
			Invoke(box, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Escape));
			Assert.Equal("WIDTH", TemplateColumn("WIDTH").DisplayNameAlias);
			Assert.True(Column("WIDTH") >= 0);
		}

		[Fact]
		public void HiddenColumnsLeaveTheOutputAndShowAllBringsThemBack()
		{
			list.HideColumn(Column("WIDTH"));
			list.HideColumn(Column("MATERIAL"));
			list.UpdateTemplateColumnsFromDisplay();
			DataTable hidden = wm.DataExtractionManager.BlockReport.BuildSummaryTable(true);
			Assert.DoesNotContain(hidden.Columns.Cast<DataColumn>(), c => c.ColumnName == "WIDTH");
			Assert.Contains(hidden.Rows.Cast<DataRow>(), r => r["Name"].ToString() == "DOOR" && r["Count"].ToString() == "3");

			list.ShowAllColumns();
			Assert.True(list.Columns[Column("WIDTH")].Width > 4);
			Assert.Contains(wm.DataExtractionManager.BlockReport.BuildSummaryTable(true).Columns.Cast<DataColumn>(), c => c.ColumnName == "WIDTH");
		}

		[Fact]
		public void UncheckedFilterValuesDisappearFromTheListUntilTheFiltersAreReset()
		{
			string uncheck = "Pine";
			Func<Form, bool> filter = f =>
			{
				FilterDialog dialog = f as FilterDialog;
				if (dialog == null)
					return false;
				dialog.lvValues.Items.Cast<ListViewItem>().Single(i => i.Text == uncheck).Checked = false;
				dialog.DialogResult = DialogResult.OK;
				return true;
			};
			Script(filter, filter);
			list.FilterRows(Column("MATERIAL"));
			Assert.DoesNotContain("Pine", Cells("MATERIAL"));
			Assert.Contains("Oak", Cells("MATERIAL"));
			uncheck = "1";
			list.FilterRows(Column("Count"));
			Assert.Equal(new[] { "2" }, Cells("Count"));

			list.ResetAllFilters();
			Assert.Contains("Pine", Cells("MATERIAL"));
		}
	}
}
