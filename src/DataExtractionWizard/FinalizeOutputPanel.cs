/*
 * The wizard page on which the extracted rows are shown in a DxListView for refinement and the
 * outputs are chosen. When the page is placed under the wizard's UI root, OnParentChanged sets up
 * the list from the WizardManager and loads the check boxes and file name from the
 * ExtractionManager. Leaving by TryNext or TryPrevious first writes the column layout back through
 * UpdateTemplateColumnsFromDisplay and then stores the choices; only TryNext checks them. The
 * context menu records the column under the pointer when it opens, and each menu item acts on that
 * recorded column.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtraction.AdoOutput;
using ACWin = Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Wizard panel showing the extracted data for refinement (rename, hide, filter and sort
	/// columns) and the choice of outputs: a table in the drawing and/or an external file.
	/// </summary>
	public class FinalizeOutputPanel : WizardPanelWithNavigation
	{
		private System.Windows.Forms.Label InstructionLabel;
		private DxListView DataListView;
		private System.Windows.Forms.GroupBox OutputGroupBox;
		private System.Windows.Forms.CheckBox InsertTableCheckBox;
		private System.Windows.Forms.CheckBox ExportFileCheckBox;
		private System.Windows.Forms.TextBox FileNameTextBox;
		private System.Windows.Forms.Button BrowseButton;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuRename;
		private System.Windows.Forms.MenuItem menuHide;
		private System.Windows.Forms.MenuItem menuShowAll;
		private System.Windows.Forms.MenuItem menuSeparator1;
		private System.Windows.Forms.MenuItem menuFilter;
		private System.Windows.Forms.MenuItem menuResetFilter;
		private System.Windows.Forms.MenuItem menuResetAllFilters;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// The column under the pointer when the context menu was opened, or -1.
		private int m_menuColumn = -1;

		public FinalizeOutputPanel(WizardManager wManager, string name, string previous, string next,
			bool finish, bool banner) : base(wManager, name, previous, next, finish, banner)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.InstructionLabel = new System.Windows.Forms.Label();
			this.DataListView = new Autodesk.AutoCAD.DataExtractionWizard.DxListView();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuRename = new System.Windows.Forms.MenuItem();
			this.menuHide = new System.Windows.Forms.MenuItem();
			this.menuShowAll = new System.Windows.Forms.MenuItem();
			this.menuSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuFilter = new System.Windows.Forms.MenuItem();
			this.menuResetFilter = new System.Windows.Forms.MenuItem();
			this.menuResetAllFilters = new System.Windows.Forms.MenuItem();
			this.OutputGroupBox = new System.Windows.Forms.GroupBox();
			this.InsertTableCheckBox = new System.Windows.Forms.CheckBox();
			this.ExportFileCheckBox = new System.Windows.Forms.CheckBox();
			this.FileNameTextBox = new System.Windows.Forms.TextBox();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.OutputGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// InstructionLabel
			// 
			this.InstructionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.InstructionLabel.Location = new System.Drawing.Point(8, 6);
			this.InstructionLabel.Name = "InstructionLabel";
			this.InstructionLabel.Size = new System.Drawing.Size(544, 18);
			this.InstructionLabel.TabIndex = 0;
			this.InstructionLabel.Text = LocalResources.GetString("FinalizeOutputInstruction");
			// 
			// DataListView
			// 
			this.DataListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.DataListView.ContextMenu = this.contextMenu;
			this.DataListView.FullRowSelect = true;
			this.DataListView.GridLines = true;
			this.DataListView.HideSelection = false;
			this.DataListView.Location = new System.Drawing.Point(8, 26);
			this.DataListView.MultiSelect = false;
			this.DataListView.Name = "DataListView";
			this.DataListView.Size = new System.Drawing.Size(544, 206);
			this.DataListView.TabIndex = 1;
			this.DataListView.View = System.Windows.Forms.View.Details;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuRename,
																						this.menuHide,
																						this.menuShowAll,
																						this.menuSeparator1,
																						this.menuFilter,
																						this.menuResetFilter,
																						this.menuResetAllFilters});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// menuRename
			// 
			this.menuRename.Index = 0;
			this.menuRename.Text = LocalResources.GetString("MenuRenameColumn");
			this.menuRename.Click += new System.EventHandler(this.menuRename_Click);
			// 
			// menuHide
			// 
			this.menuHide.Index = 1;
			this.menuHide.Text = LocalResources.GetString("MenuHideColumn");
			this.menuHide.Click += new System.EventHandler(this.menuHide_Click);
			// 
			// menuShowAll
			// 
			this.menuShowAll.Index = 2;
			this.menuShowAll.Text = LocalResources.GetString("MenuShowAllColumns");
			this.menuShowAll.Click += new System.EventHandler(this.menuShowAll_Click);
			// 
			// menuSeparator1
			// 
			this.menuSeparator1.Index = 3;
			this.menuSeparator1.Text = "-";
			// 
			// menuFilter
			// 
			this.menuFilter.Index = 4;
			this.menuFilter.Text = LocalResources.GetString("MenuFilterColumn");
			this.menuFilter.Click += new System.EventHandler(this.menuFilter_Click);
			// 
			// menuResetFilter
			// 
			this.menuResetFilter.Index = 5;
			this.menuResetFilter.Text = LocalResources.GetString("MenuResetFilter");
			this.menuResetFilter.Click += new System.EventHandler(this.menuResetFilter_Click);
			// 
			// menuResetAllFilters
			// 
			this.menuResetAllFilters.Index = 6;
			this.menuResetAllFilters.Text = LocalResources.GetString("MenuResetAllFilters");
			this.menuResetAllFilters.Click += new System.EventHandler(this.menuResetAllFilters_Click);
			// 
			// OutputGroupBox
			// 
			this.OutputGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.OutputGroupBox.Controls.Add(this.InsertTableCheckBox);
			this.OutputGroupBox.Controls.Add(this.ExportFileCheckBox);
			this.OutputGroupBox.Controls.Add(this.FileNameTextBox);
			this.OutputGroupBox.Controls.Add(this.BrowseButton);
			this.OutputGroupBox.Location = new System.Drawing.Point(8, 238);
			this.OutputGroupBox.Name = "OutputGroupBox";
			this.OutputGroupBox.Size = new System.Drawing.Size(544, 96);
			this.OutputGroupBox.TabIndex = 2;
			this.OutputGroupBox.TabStop = false;
			this.OutputGroupBox.Text = LocalResources.GetString("OutputOptionsGroup");
			// 
			// InsertTableCheckBox
			// 
			this.InsertTableCheckBox.Location = new System.Drawing.Point(12, 18);
			this.InsertTableCheckBox.Name = "InsertTableCheckBox";
			this.InsertTableCheckBox.Size = new System.Drawing.Size(520, 20);
			this.InsertTableCheckBox.TabIndex = 0;
			this.InsertTableCheckBox.Text = LocalResources.GetString("InsertTableCheckBox");
			// 
			// ExportFileCheckBox
			// 
			this.ExportFileCheckBox.Location = new System.Drawing.Point(12, 40);
			this.ExportFileCheckBox.Name = "ExportFileCheckBox";
			this.ExportFileCheckBox.Size = new System.Drawing.Size(520, 20);
			this.ExportFileCheckBox.TabIndex = 1;
			this.ExportFileCheckBox.Text = LocalResources.GetString("ExportFileCheckBox");
			this.ExportFileCheckBox.CheckedChanged += new System.EventHandler(this.ExportFileCheckBox_CheckedChanged);
			// 
			// FileNameTextBox
			// 
			this.FileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.FileNameTextBox.Location = new System.Drawing.Point(30, 64);
			this.FileNameTextBox.Name = "FileNameTextBox";
			this.FileNameTextBox.Size = new System.Drawing.Size(460, 20);
			this.FileNameTextBox.TabIndex = 2;
			// 
			// BrowseButton
			// 
			this.BrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BrowseButton.Location = new System.Drawing.Point(496, 62);
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.Size = new System.Drawing.Size(36, 24);
			this.BrowseButton.TabIndex = 3;
			this.BrowseButton.Text = "...";
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// FinalizeOutputPanel
			// 
			this.Controls.Add(this.InstructionLabel);
			this.Controls.Add(this.DataListView);
			this.Controls.Add(this.OutputGroupBox);
			this.Name = "FinalizeOutputPanel";
			this.Size = new System.Drawing.Size(560, 340);
			this.OutputGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Also runs when the page is taken off the UI root or moved under another parent; the
		/// check below returns early in those cases.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The list and the choices are loaded only when the page is placed under the wizard's
			// UI root, which means it is being shown.
			if (wizardManager == null || wizardManager.WizardBase == null ||
				this.Parent != wizardManager.WizardBase.UIRoot)
				return;

			// Runs on every showing of the page, not once in the constructor.
			DataListView.Init(wizardManager);
			// Loading sets the check boxes first, then EnableDisableControls matches the file box
			// and button to the loaded export choice.
			DoDataExchange(false);
			// EATTEXTEDIT's wizard (no Begin page) only rebuilds its table, so it offers no output choice.
			OutputGroupBox.Visible = wizardManager.Panels[0] is BeginPanel;
		}

		#region Event Handlers

		private void ExportFileCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			EnableDisableControls();
		}

		private void EnableDisableControls()
		{
			// When these are disabled, a name typed earlier stays in the box and DoDataExchange
			// still saves it.
			FileNameTextBox.Enabled = ExportFileCheckBox.Checked;
			BrowseButton.Enabled = ExportFileCheckBox.Checked;
		}

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			ACWin.SaveFileDialog.SaveFileDialogFlags flags =
				ACWin.SaveFileDialog.SaveFileDialogFlags.ShowPreviewButton |
				ACWin.SaveFileDialog.SaveFileDialogFlags.Picklayer;

			// The dialog starts at the current name, or in the documents folder; a trailing
			// separator marks a folder.
			string defaultName = FileNameTextBox.Text.Trim();
			// Example: a blank box becomes the documents folder path with a backslash appended, so
			// the dialog opens in that folder.
			if (defaultName.Length == 0)
			{
				defaultName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				if (!defaultName.EndsWith("\\"))
					defaultName += "\\";
			}

			// The extension list names the same four types that GetOutputType accepts.
			ACWin.SaveFileDialog saveFd = new ACWin.SaveFileDialog(
				LocalResources.GetString("Export"),
				defaultName,
				"csv;txt;xls;mdb",
				"AcDxExport",
				flags);
			// On cancel the box keeps its text.
			if (saveFd.ShowDialog() == DialogResult.OK)
			{
				FileNameTextBox.Text = saveFd.Filename;
			}
		}

		/// <summary>
		/// Remembers the column under the pointer and enables the items that apply to it.
		/// </summary>
		private void contextMenu_Popup(object sender, EventArgs e)
		{
			// Control.MousePosition is in screen coordinates; GetColumnAt measures from the list's
			// own left edge, so the point is converted first.
			Point pt = DataListView.PointToClient(Control.MousePosition);
			m_menuColumn = GetColumnAt(pt.X);

			bool onColumn = m_menuColumn >= 0;
			IDxColumn column = onColumn ? DataListView.GetIDxColumn(m_menuColumn) : null;
			menuRename.Enabled = onColumn;
			menuHide.Enabled = onColumn;
			menuFilter.Enabled = onColumn;
			// Show all and Reset all filters are not changed here and stay as they are.
			menuResetFilter.Enabled = column != null && column.ValueFilter != null;
		}

		/// <summary>
		/// The index of the column whose header spans x (list client coordinates), or -1. The
		/// headers are walked in display order by their widths; hidden columns have width 0 and
		/// are never hit.
		/// </summary>
		private int GetColumnAt(int x)
		{
			int left = 0;
			foreach (ExColumnHeader ch in DataListView.GetColumnHeadersInDisplayOrder())
			{
				// Example: display widths 100, 0 and 80 with x = 150: the first spans 0 to 99, the
				// hidden one is skipped and leaves left at 100, and the third spans 100 to 179, so
				// its Index is returned, not its display position.
				if (ch.Width > 0 && x >= left && x < left + ch.Width)
					return ch.Index;
				left += ch.Width;
			}
			return -1;
		}

		private void menuRename_Click(object sender, EventArgs e)
		{
			// m_menuColumn is -1 when the menu was opened off any column.
			if (m_menuColumn >= 0)
				DataListView.EditColumnLabel(m_menuColumn);
		}

		private void menuHide_Click(object sender, EventArgs e)
		{
			// Hide, filter and reset filter pass the recorded column on unchecked;
			// contextMenu_Popup disables their items when it is -1.
			DataListView.HideColumn(m_menuColumn);
		}

		private void menuShowAll_Click(object sender, EventArgs e)
		{
			DataListView.ShowAllColumns();
		}

		private void menuFilter_Click(object sender, EventArgs e)
		{
			DataListView.FilterRows(m_menuColumn);
		}

		private void menuResetFilter_Click(object sender, EventArgs e)
		{
			DataListView.ResetOneFilter(m_menuColumn);
		}

		private void menuResetAllFilters_Click(object sender, EventArgs e)
		{
			DataListView.ResetAllFilters();
		}

		#endregion

		/// <summary>
		/// Keeps the column layout and the output choices; at least one output must be chosen,
		/// and an export needs a file name with one of the known extensions.
		/// </summary>
		public override bool TryNext()
		{
			// Runs before the checks, so the column layout is kept even when the page refuses to
			// move on.
			DataListView.UpdateTemplateColumnsFromDisplay();

			string message = null;
			if (!InsertTableCheckBox.Checked && !ExportFileCheckBox.Checked)
			{
				message = LocalResources.GetString("NoOutputChosen");
			}
			else if (ExportFileCheckBox.Checked && !IsValidOutputFileName(FileNameTextBox.Text.Trim()))
			{
				message = LocalResources.GetString("InvalidOutputFileName");
			}

			if (message != null)
			{
				MessageBox.Show(ParentForm, message,
					LocalResources.GetString("AppName"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The file box gets the focus only when export is checked, which is the case the
				// second message is about.
				if (ExportFileCheckBox.Checked)
					FileNameTextBox.Focus();
				return false;
			}

			// The choices reach the manager only after they pass both checks.
			DoDataExchange(true);
			return true;
		}

		public override bool TryPrevious()
		{
			DataListView.UpdateTemplateColumnsFromDisplay();
			// Going back stores the choices without checking them, so a missing output or a bad
			// file name is kept for the return to this page.
			DoDataExchange(true);
			return true;
		}

		/// <summary>
		/// Exchange the output choices between this page and the DataExtractionManager.
		/// </summary>
		private void DoDataExchange(bool bSave)
		{
			ExtractionManager dxMan = wizardManager.DataExtractionManager;
			if (!bSave)
			{
				InsertTableCheckBox.Checked = dxMan.TableSettings.IsInsertTable;
				ExportFileCheckBox.Checked = dxMan.ExtractToFileSettings.IsExportFile;
				// A null name from the manager shows as an empty box.
				FileNameTextBox.Text = dxMan.ExtractToFileSettings.FileName != null
					? dxMan.ExtractToFileSettings.FileName : "";
				EnableDisableControls();
			}
			else
			{
				dxMan.TableSettings.IsInsertTable = InsertTableCheckBox.Checked;
				dxMan.ExtractToFileSettings.IsExportFile = ExportFileCheckBox.Checked;
				// The trimmed name is stored even when export is unchecked.
				string fileName = FileNameTextBox.Text.Trim();
				dxMan.ExtractToFileSettings.FileName = fileName;
				OutputType ext;
				// An unknown extension leaves the type as it was; TryNext refuses it anyway.
				if (GetOutputType(fileName, out ext))
					dxMan.ExtractToFileSettings.Ext = ext;
			}
		}

		private static bool IsValidOutputFileName(string fileName)
		{
			OutputType ext;
			try
			{
				// Example: "out\.csv" has the extension ".csv" but an empty name, so it is
				// refused; "data.XLS" passes as Excel.
				return Path.GetFileNameWithoutExtension(fileName).Length > 0 &&
					GetOutputType(fileName, out ext);
			}
			catch (ArgumentException)
			{
				// characters not allowed in a path
				return false;
			}
		}

		/// <summary>
		/// The output type named by the file's extension: .csv, .txt, .xls or .mdb.
		/// </summary>
		private static bool GetOutputType(string fileName, out OutputType ext)
		{
			// The out value must be assigned on every path; callers use it only when the method
			// returns true.
			ext = OutputType.Csv;
			string extension;
			try
			{
				// Lowercasing with the invariant culture lets ".CSV" or ".Mdb" match the cases
				// below.
				extension = Path.GetExtension(fileName).ToLower(CultureInfo.InvariantCulture);
			}
			catch (ArgumentException)
			{
				return false;
			}
			switch (extension)
			{
				case ".csv":
					ext = OutputType.Csv;
					return true;
				case ".txt":
					ext = OutputType.Tab;
					return true;
				case ".xls":
					ext = OutputType.Excel;
					return true;
				case ".mdb":
					ext = OutputType.Access;
					return true;
			}
			// Any other extension, and a name with none, gives false with ext left at Csv.
			return false;
		}
	}
}
