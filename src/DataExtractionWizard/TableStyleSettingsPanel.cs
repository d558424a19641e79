/*
 * Lets the user choose the table style and title of the inserted table. When the page is shown,
 * DoDataExchange(false) fills the combo box with the working drawing's table styles, then selects
 * a style and loads the title. When the page is left by Next or Previous, DoDataExchange(true)
 * writes both back to TableSettings. m_styleIds holds the ObjectId of each combo entry at the same
 * index, so FillTableStyles must run before any selection or save. If no table is to be inserted,
 * the inputs are disabled and a note is shown instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DataExtraction;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Wizard panel for the table style and the title of the inserted table.
	/// </summary>
	public class TableStyleSettingsPanel : WizardPanelWithNavigation
	{
		private System.Windows.Forms.Label InstructionLabel;
		private System.Windows.Forms.Label TableStyleLabel;
		private System.Windows.Forms.ComboBox TableStyleComboBox;
		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.TextBox TitleTextBox;
		private System.Windows.Forms.Label NotInsertedLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// The ObjectId of each entry of TableStyleComboBox, in the same order.
		private ArrayList m_styleIds = new ArrayList();

		public TableStyleSettingsPanel(WizardManager wManager, string name, string previous, string next,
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
			this.TableStyleLabel = new System.Windows.Forms.Label();
			this.TableStyleComboBox = new System.Windows.Forms.ComboBox();
			this.TitleLabel = new System.Windows.Forms.Label();
			this.TitleTextBox = new System.Windows.Forms.TextBox();
			this.NotInsertedLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// InstructionLabel
			// 
			this.InstructionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.InstructionLabel.Location = new System.Drawing.Point(8, 8);
			this.InstructionLabel.Name = "InstructionLabel";
			this.InstructionLabel.Size = new System.Drawing.Size(544, 32);
			this.InstructionLabel.TabIndex = 0;
			this.InstructionLabel.Text = LocalResources.GetString("TableStyleInstruction");
			// 
			// TableStyleLabel
			// 
			this.TableStyleLabel.Location = new System.Drawing.Point(8, 55);
			this.TableStyleLabel.Name = "TableStyleLabel";
			this.TableStyleLabel.Size = new System.Drawing.Size(120, 18);
			this.TableStyleLabel.TabIndex = 1;
			this.TableStyleLabel.Text = LocalResources.GetString("TableStyleLabel");
			// 
			// TableStyleComboBox
			// 
			this.TableStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TableStyleComboBox.Location = new System.Drawing.Point(136, 52);
			this.TableStyleComboBox.Name = "TableStyleComboBox";
			this.TableStyleComboBox.Size = new System.Drawing.Size(260, 21);
			this.TableStyleComboBox.TabIndex = 2;
			// 
			// TitleLabel
			// 
			this.TitleLabel.Location = new System.Drawing.Point(8, 91);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(120, 18);
			this.TitleLabel.TabIndex = 3;
			this.TitleLabel.Text = LocalResources.GetString("TableTitleLabel");
			// 
			// TitleTextBox
			// 
			this.TitleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TitleTextBox.Location = new System.Drawing.Point(136, 88);
			this.TitleTextBox.Name = "TitleTextBox";
			this.TitleTextBox.Size = new System.Drawing.Size(416, 20);
			this.TitleTextBox.TabIndex = 4;
			// 
			// NotInsertedLabel
			// 
			this.NotInsertedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.NotInsertedLabel.Location = new System.Drawing.Point(8, 128);
			this.NotInsertedLabel.Name = "NotInsertedLabel";
			this.NotInsertedLabel.Size = new System.Drawing.Size(544, 32);
			this.NotInsertedLabel.TabIndex = 5;
			this.NotInsertedLabel.Text = LocalResources.GetString("TableNotInserted");
			this.NotInsertedLabel.Visible = false;
			// 
			// TableStyleSettingsPanel
			// 
			this.Controls.Add(this.InstructionLabel);
			this.Controls.Add(this.TableStyleLabel);
			this.Controls.Add(this.TableStyleComboBox);
			this.Controls.Add(this.TitleLabel);
			this.Controls.Add(this.TitleTextBox);
			this.Controls.Add(this.NotInsertedLabel);
			this.Name = "TableStyleSettingsPanel";
			this.Size = new System.Drawing.Size(560, 340);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The settings are loaded only when the page is placed under the wizard's UI root,
			// which means it is being shown.
			if (wizardManager == null || wizardManager.WizardBase == null ||
				this.Parent != wizardManager.WizardBase.UIRoot)
				return;
			DoDataExchange(false);
		}

		public override bool TryNext()
		{
			DoDataExchange(true);
			return true;
		}

		public override bool TryPrevious()
		{
			// Saving on Previous as well keeps the user's edits when they come back to this page.
			DoDataExchange(true);
			return true;
		}

		/// <summary>
		/// Exchange the table style and title between this page and the TableSettings.
		/// </summary>
		private void DoDataExchange(bool bSave)
		{
			TableSettings settings = wizardManager.DataExtractionManager.TableSettings;
			if (!bSave)
			{
				FillTableStyles();

				// A style already chosen (or read from the edited table) wins over the drawing's
				// current style.
				ObjectId preselect = settings.TableStyle;
				// For example, a saved style that is null or no longer listed falls back to the
				// working database's Tablestyle.
				if (preselect.IsNull || !m_styleIds.Contains(preselect))
					preselect = HostApplicationServices.WorkingDatabase.Tablestyle;
				int index = m_styleIds.IndexOf(preselect);
				// If that style is not listed either, the first entry is taken. With an empty list
				// the index stays -1, which leaves the box with no selection.
				if (index < 0 && m_styleIds.Count > 0)
					index = 0;
				TableStyleComboBox.SelectedIndex = index;

				TitleTextBox.Text = settings.Title != null ? settings.Title : "";

				bool insert = settings.IsInsertTable;
				TableStyleLabel.Enabled = insert;
				TableStyleComboBox.Enabled = insert;
				TitleLabel.Enabled = insert;
				TitleTextBox.Enabled = insert;
				NotInsertedLabel.Visible = !insert;
			}
			else
			{
				int index = TableStyleComboBox.SelectedIndex;
				// A -1 index keeps the TableStyle already in the settings. The title is written
				// every time, even when no table is inserted.
				if (index >= 0 && index < m_styleIds.Count)
					settings.TableStyle = (ObjectId)m_styleIds[index];
				settings.Title = TitleTextBox.Text;
			}
		}

		/// <summary>
		/// Fills the combo box with the table styles of the current drawing.
		/// </summary>
		private void FillTableStyles()
		{
			TableStyleComboBox.BeginUpdate();
			TableStyleComboBox.Items.Clear();
			m_styleIds.Clear();
			Database db = HostApplicationServices.WorkingDatabase;
			if (db != null)
			{
				using (ReadOnlyTransaction transaction = new ReadOnlyTransaction(db))
				{
					foreach (ObjectId id in db.TableStyles)
					{
						TableStyle style = transaction.GetObject(id) as TableStyle;
						// Skipping an id that does not open as a TableStyle happens before either
						// list is appended, so m_styleIds and the combo items keep the same order
						// and count.
						if (style == null)
							continue;
						m_styleIds.Add(id);
						TableStyleComboBox.Items.Add(style.Name);
					}
				}
			}
			TableStyleComboBox.EndUpdate();
		}
	}
}
