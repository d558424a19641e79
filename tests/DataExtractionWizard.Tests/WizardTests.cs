using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtractionWizard;
using Xunit;

namespace DataExtractionWizard.Tests
{
	/// <summary>EATTEXT, EATTEXTEDIT and EATTEXTUPDATE, driven through the host program and the real dialogs.</summary>
	public class WizardTests : HostRun
	{
		/// <summary>On the page of type T: act on it, then click the button that pick chooses.</summary>
		public static Func<Form, bool> OnPage<T>(Action<T> act, Func<IWizardDialog, Button> pick) where T : Control
		{
			return f =>
			{
				WizardBase wizard = f as WizardBase;
				if (wizard == null || wizard.UIRoot.Controls.Count == 0 || !(wizard.UIRoot.Controls[0] is T))
					return false;
				if (act != null)
					act((T)wizard.UIRoot.Controls[0]);
				// Clicked after the tick, so that a dialog the click opens does not run inside it.
				wizard.BeginInvoke((Action)(() => pick(wizard).PerformClick()));
				return true;
			};
		}

		static Button Next(IWizardDialog w) { return w.NavigateNext; }
		static Button Finish(IWizardDialog w) { return w.NavigateFinish; }

		public static Table[] Tables(Database db)
		{
			return db.ModelSpace.Cast<ObjectId>().Select(id => db.GetObject(id)).OfType<Table>().ToArray();
		}

		/// <summary>Inserts an extraction table of the current drawing as Finish does, and saves the drawing.</summary>
		string InsertTable(string layer)
		{
			Document doc = Application.DocumentManager.Open(PathOf("sample.dwg"));
			ExtractionManager manager = new ExtractionManager();
			manager.Template.ExtractSettings.Drawings.CurrentDwgOnly = true;
			manager.TableSettings.Title = "Doors";
			manager.ExtractToFileSettings.IsExportFile = true;
			manager.ExtractToFileSettings.FileName = PathOf("doors.csv");
			manager.DrawingDataSet.Extract(false);
			manager.Finish();
			Table table = Tables(doc.Database).Single();
			table.Layer = layer;
			doc.Database.SaveAs(PathOf("sample.dwg"));
			return table.ObjectId.Handle.ToString("X");
		}

		void ChangeDrawing(string from, string to)
		{
			File.WriteAllText(PathOf("sample.dwg"), File.ReadAllText(PathOf("sample.dwg")).Replace(from, to));
		}

		static string[] Cells(Table table)
		{
			return Enumerable.Range(0, table.NumRows).SelectMany(r => Enumerable.Range(0, table.NumColumns).Select(c => table.TextString(r, c))).ToArray();
		}

		[Fact]
		public void WizardInsertsTheTableAndWritesTheFileAsChosen()
		{
			GridColumnStylesCollection grid = null;
			bool listInPage = false;
			Script(
				OnPage<BeginPanel>(null, Next),
				OnPage<SelectDrawingsPanel>(p =>
				{
					// The drawing list, hidden when the page opens, is drawn inside the page once its mode is chosen.
					Field<RadioButton>(p, "SelectedDrawingsRadioBtn").PerformClick();
					ListView list = Field<ListView>(p, "DrawingsListView");
					listInPage = list.Visible && p.RectangleToScreen(list.Bounds).Contains(list.PointToScreen(System.Drawing.Point.Empty));
					Field<RadioButton>(p, "CurrentDrawingRadioBtn").PerformClick();
				}, Next),
				OnPage<SelectAttributesPanel>(p => Field<CheckedListBox>(p, "BlocksList").SetItemChecked(Field<CheckedListBox>(p, "BlocksList").Items.IndexOf("WINDOW"), false), Next),
				OnPage<FinalizeOutputPanel>(p => { Field<CheckBox>(p, "ExportFileCheckBox").Checked = true; Field<TextBox>(p, "FileNameTextBox").Text = PathOf("out.csv"); }, Next),
				OnPage<TableStyleSettingsPanel>(p => Field<TextBox>(p, "TitleTextBox").Text = "Door schedule", Next),
				OnPage<FinishPanel>(p => grid = Field<Autodesk.AutoCAD.DataExtractionUI.AcDxDataGrid>(p, "PreviewGrid").TableStyles[0].GridColumnStyles, Finish));
			Run("sample.dwg", "EATTEXT", "QSAVE", "QUIT");

			string[] rows = File.ReadAllLines(PathOf("out.csv"));
			Table table = Tables(new Database(PathOf("sample.dwg"))).Single();
			Assert.Contains(rows, r => r.StartsWith("2,DOOR,"));
			Assert.DoesNotContain(rows, r => r.Contains("WINDOW"));
			Assert.Equal("Door schedule", table.TextString(0, 0));
			Assert.Equal(rows.Length + 1, table.NumRows);
			Assert.True(grid["File"].Width > 3 * grid["Count"].Width);
			Assert.True(listInPage);
		}

		[Fact]
		public void WizardStartsFromATemplateAndCancelAsksFirst()
		{
			ExtractionManager settings = new ExtractionManager();
			settings.Template.ExtractSettings.Drawings.Add(PathOf("second.dwg"));
			settings.Template.Save(PathOf("good.blk"));
			string[] listed = null, blocks = null;
			bool asked = false;
			Script(
				OnPage<BeginPanel>(p => { Field<RadioButton>(p, "TemplateButton").Checked = true; Field<TextBox>(p, "Filename_textBox").Text = PathOf("good.blk"); }, Next),
				OnPage<SelectDrawingsPanel>(p => listed = Field<ListView>(p, "DrawingsListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(), Next),
				OnPage<SelectAttributesPanel>(p => blocks = Field<CheckedListBox>(p, "BlocksList").Items.Cast<string>().ToArray(), w => w.NavigateCancel),
				f =>
				{
					if (f is WizardBase)
						return false;
					asked = true;
					f.DialogResult = DialogResult.Yes;
					return true;
				});
			Run("sample.dwg", "EATTEXT", "QSAVE", "QUIT");
			Assert.Equal(new[] { PathOf("second.dwg") }, listed);
			Assert.Equal(new[] { "DOOR", "TREE" }, blocks);
			Assert.True(asked);
			Assert.Empty(Tables(new Database(PathOf("sample.dwg"))));
		}

		[Fact]
		public void WizardWithAnUnnamedPanelRunsTwiceAndDisposesIt()
		{
			DesignablePanel panel = new DesignablePanel { NavigateFinish = true };
			WizardManager wm = new WizardManager();
			wm.SetDialog(new WizardBase());
			wm.AddPanel(panel);
			for (int run = 0; run < 2; run++)
			{
				Script(OnPage<DesignablePanel>(null, Finish));
				wm.RunWizard();
				Assert.True(wm.Complete);
			}
			wm.Dispose();
			Assert.True(panel.IsDisposed);
		}

		/// <summary>Picks these files in the drawing file dialog that is showing.</summary>
		static Func<Form, bool> PickFiles(params string[] names)
		{
			return f =>
			{
				// The file name box is the upper of the two plain combo boxes.
				ComboBox name = f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).FirstOrDefault();
				if (f is WizardBase || name == null)
					return false;
				name.Text = string.Join(" ", names.Select(n => "\"" + n + "\""));
				f.BeginInvoke((Action)(() => f.AcceptButton.PerformClick()));
				return true;
			};
		}

		[Fact]
		public void DrawingListTakesFilesPickedAgainAfterAMissingOneAndRemovesWithoutFocus()
		{
			File.Copy(PathOf("second.dwg"), PathOf("gone.dwg"));
			File.Copy(PathOf("second.dwg"), PathOf("third.dwg"));
			Application.DocumentManager.Open(PathOf("sample.dwg"));
			using (WizardManager wm = new WizardManager())
			{
				wm.SetDialog(new WizardBase());
				SelectDrawingsPanel panel = new SelectDrawingsPanel(wm, "drawings", null, null, false, true);
				wm.WizardBase.UIRoot.Controls.Add(panel);
				((Form)wm.WizardBase).Show();
				Field<RadioButton>(panel, "SelectedDrawingsRadioBtn").PerformClick();
				object dialog = Field<object>(panel, "sdlgOpenFile");
				// The second file goes missing after it is picked.
				Field<System.Windows.Forms.OpenFileDialog>(dialog, "dialog").FileOk += (s, e) => File.Delete(PathOf("gone.dwg"));
				Script(
					PickFiles(PathOf("sample.dwg"), PathOf("gone.dwg"), PathOf("second.dwg")),
					f =>
					{
						if (f is WizardBase || f.Controls.OfType<ComboBox>().Any())
							return false;
						f.Controls.OfType<Button>().First().PerformClick();
						return true;
					},
					PickFiles(PathOf("third.dwg")));
				Invoke(panel, typeof(SelectDrawingsPanel), "SelectDrawingsBtn_Click", null, EventArgs.Empty);
				ListView list = Field<ListView>(panel, "DrawingsListView");
				Assert.Equal(new[] { "sample.dwg", "second.dwg", "third.dwg" }, list.Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.Text)));

				// Nothing has the focus, as after the focused item is removed.
				list.Items[0].Selected = true;
				Invoke(panel, typeof(SelectDrawingsPanel), "menuRemove_Click", null, EventArgs.Empty);
				Assert.Equal(2, list.Items.Count);
			}
		}

		[Fact]
		public void CommandLineModeRunsTheCommandLineExtraction()
		{
			Environment.SetEnvironmentVariable("HOST_COMMAND_LINE", "1");
			try
			{
				Run("sample.dwg", "EATTEXT", "", "No", "No", "No", "Csv", PathOf("out.csv"), "QUIT");
			}
			finally
			{
				Environment.SetEnvironmentVariable("HOST_COMMAND_LINE", null);
			}
			Assert.True(File.Exists(PathOf("out.csv")));
		}

		[Fact]
		public void ProgressDialogCancelStopsAnExtractionOfSeveralDrawings()
		{
			Application.DocumentManager.Open(PathOf("sample.dwg"));
			using (WizardManager wm = new WizardManager())
			{
				wm.SetDialog(new WizardBase());
				DrawingDataSet ds = wm.DataExtractionManager.DrawingDataSet;
				ds.Template.ExtractSettings.Drawings.Add(PathOf("sample.dwg"));
				ds.Template.ExtractSettings.Drawings.Add(PathOf("second.dwg"));
				int events = 0;
				ds.OnExport += (s, e) =>
				{
					if (events++ == 0)
						System.Windows.Forms.Application.OpenForms.OfType<ProgressDialog>().Single().Controls.OfType<Button>().Single().PerformClick();
				};
				Assert.False(wm.DoExtraction());
				Assert.Equal(2, events);
			}
		}

		[Fact]
		public void UpdateRebuildsTheTableFromTheChangedDrawing()
		{
			string handle = InsertTable("0");
			ChangeDrawing("value=\"800\"", "value=\"700\"");
			Run("sample.dwg", "EATTEXTUPDATE", handle, "QSAVE", "QUIT");
			string[] cells = Cells(Tables(new Database(PathOf("sample.dwg"))).Single());
			Assert.Contains("700", cells);
			Assert.DoesNotContain("800", cells);
			Assert.Equal("Doors", cells[0]);
		}

		[Fact]
		public void UpdateListsTheMissingDrawingsAndLeavesTheTable()
		{
			Document doc = Application.DocumentManager.Open(PathOf("sample.dwg"));
			ExtractionManager manager = new ExtractionManager();
			manager.Template.ExtractSettings.Drawings.Add(PathOf("second.dwg"));
			manager.DrawingDataSet.Extract(false);
			manager.Finish();
			doc.Database.SaveAs(PathOf("sample.dwg"));
			File.Delete(PathOf("second.dwg"));
			string[] missing = null;
			Script(f =>
			{
				UpdateErrorDlg dialog = f as UpdateErrorDlg;
				if (dialog == null)
					return false;
				missing = dialog.FileList.Items.Cast<string>().ToArray();
				dialog.DialogResult = DialogResult.OK;
				return true;
			});
			Run("sample.dwg", "EATTEXTUPDATE", Tables(doc.Database).Single().ObjectId.Handle.ToString("X"), "QUIT");
			Assert.Equal(new[] { PathOf("second.dwg") }, missing);
		}

		[Fact]
		public void UpdateSkipsTablesOnLockedLayers()
		{
			string handle = InsertTable("Locked");
			ChangeDrawing("value=\"800\"", "value=\"700\"");
			string output = Run("sample.dwg", "EATTEXTUPDATE", handle, "QSAVE", "QUIT");
			Assert.Contains("1 table is on a locked layer", output);
			Assert.Contains("800", Cells(Tables(new Database(PathOf("sample.dwg"))).Single()));
		}

		[Fact]
		public void UpdateOfAHandEditedTableAsksFirstAndCancelKeepsIt()
		{
			string handle = InsertTable("0");
			ChangeDrawing("<cell>Oak</cell>", "<cell>Teak</cell>");
			Script(f =>
			{
				if (!(f is Autodesk.AutoCAD.DataExtractionUI.AcDxWarningDlg))
					return false;
				f.DialogResult = DialogResult.Cancel;
				return true;
			});
			Run("sample.dwg", "EATTEXTUPDATE", handle, "QSAVE", "QUIT");
			Assert.Contains("Teak", Cells(Tables(new Database(PathOf("sample.dwg"))).Single()));
		}

		[Fact]
		public void EditStartsAtTheDrawingsAndRebuildsWithTheNewTitleAndStyle()
		{
			string handle = InsertTable("0");
			bool outputOffered = true;
			string finishText = null;
			Script(
				OnPage<SelectDrawingsPanel>(null, Next),
				OnPage<SelectAttributesPanel>(null, Next),
				OnPage<FinalizeOutputPanel>(p => outputOffered = Field<GroupBox>(p, "OutputGroupBox").Visible, Next),
				OnPage<TableStyleSettingsPanel>(p =>
				{
					Assert.Equal("Doors", Field<TextBox>(p, "TitleTextBox").Text);
					Field<TextBox>(p, "TitleTextBox").Text = "Openings";
					Field<ComboBox>(p, "TableStyleComboBox").SelectedItem = "Schedule";
				}, Next),
				OnPage<FinishPanel>(p => finishText = Field<Label>(p, "FinishLabel").Text, Finish));
			Run("sample.dwg", "EATTEXTEDIT", handle, "QSAVE", "QUIT");
			Database db = new Database(PathOf("sample.dwg"));
			Table table = Tables(db).Single();
			Assert.Equal("Openings", table.TextString(0, 0));
			Assert.Equal("Schedule", ((TableStyle)db.GetObject(table.TableStyle)).Name);
			Assert.False(outputOffered);
			Assert.DoesNotContain("doors.csv", finishText);
		}
	}
}
