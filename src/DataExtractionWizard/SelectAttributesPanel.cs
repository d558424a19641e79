using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AutoCAD.DataExtraction;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Wizard panel for choosing the blocks and the properties (columns) to extract.
	/// </summary>
	public class SelectAttributesPanel : WizardPanelWithNavigation
	{
		private System.Windows.Forms.Label InstructionLabel;
		private System.Windows.Forms.Label BlocksLabel;
		private System.Windows.Forms.Label PropertiesLabel;
		private System.Windows.Forms.CheckedListBox BlocksList;
		private System.Windows.Forms.CheckedListBox PropertiesList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// The IDxColumn of each entry of PropertiesList, in the same order.
		private ArrayList m_columns = new ArrayList();

		public SelectAttributesPanel(WizardManager wManager, string name, string previous, string next,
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
			this.BlocksLabel = new System.Windows.Forms.Label();
			this.PropertiesLabel = new System.Windows.Forms.Label();
			this.BlocksList = new System.Windows.Forms.CheckedListBox();
			this.PropertiesList = new System.Windows.Forms.CheckedListBox();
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
			this.InstructionLabel.Text = LocalResources.GetString("SelectAttributesInstruction");
			// 
			// BlocksLabel
			// 
			this.BlocksLabel.Location = new System.Drawing.Point(8, 44);
			this.BlocksLabel.Name = "BlocksLabel";
			this.BlocksLabel.Size = new System.Drawing.Size(264, 18);
			this.BlocksLabel.TabIndex = 1;
			this.BlocksLabel.Text = LocalResources.GetString("SelectAttributesBlocksLabel");
			// 
			// BlocksList
			// 
			this.BlocksList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.BlocksList.CheckOnClick = true;
			this.BlocksList.IntegralHeight = false;
			this.BlocksList.Location = new System.Drawing.Point(8, 64);
			this.BlocksList.Name = "BlocksList";
			this.BlocksList.Size = new System.Drawing.Size(264, 268);
			this.BlocksList.Sorted = true;
			this.BlocksList.TabIndex = 2;
			// 
			// PropertiesLabel
			// 
			this.PropertiesLabel.Location = new System.Drawing.Point(288, 44);
			this.PropertiesLabel.Name = "PropertiesLabel";
			this.PropertiesLabel.Size = new System.Drawing.Size(264, 18);
			this.PropertiesLabel.TabIndex = 3;
			this.PropertiesLabel.Text = LocalResources.GetString("SelectAttributesPropertiesLabel");
			// 
			// PropertiesList
			// 
			this.PropertiesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PropertiesList.CheckOnClick = true;
			this.PropertiesList.IntegralHeight = false;
			this.PropertiesList.Location = new System.Drawing.Point(288, 64);
			this.PropertiesList.Name = "PropertiesList";
			this.PropertiesList.Size = new System.Drawing.Size(264, 268);
			this.PropertiesList.TabIndex = 4;
			// 
			// SelectAttributesPanel
			// 
			this.Controls.Add(this.InstructionLabel);
			this.Controls.Add(this.BlocksLabel);
			this.Controls.Add(this.BlocksList);
			this.Controls.Add(this.PropertiesLabel);
			this.Controls.Add(this.PropertiesList);
			this.Name = "SelectAttributesPanel";
			this.Size = new System.Drawing.Size(560, 340);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The lists are filled only when the page is placed under the wizard's UI root, which
			// means it is being shown.
			if (wizardManager == null || wizardManager.WizardBase == null ||
				this.Parent != wizardManager.WizardBase.UIRoot)
				return;
			FillLists();
		}

		/// <summary>
		/// Fills the block list from the key table and the property list from the template
		/// columns. The block-name and count columns are not offered as properties.
		/// </summary>
		private void FillLists()
		{
			DrawingDataSet ds = wizardManager.DataExtractionManager.DrawingDataSet;

			// A null filter on the block-name column keeps every block.
			IDxColumn blockNameColumn = wizardManager.DataExtractionManager.BlockReport.GetBlockNameColumn();
			IDxValueFilter blockFilter = (blockNameColumn != null) ? blockNameColumn.ValueFilter : null;

			BlocksList.BeginUpdate();
			BlocksList.Items.Clear();
			if (ds.KeyTable != null)
			{
				foreach (DataRow row in ds.KeyTable.Rows)
				{
					string blockName = row[DrawingDataSet.Schema.ColumnNames.BlockName].ToString();
					BlocksList.Items.Add(blockName, blockFilter == null || blockFilter.IsOk(blockName));
				}
			}
			BlocksList.EndUpdate();

			PropertiesList.BeginUpdate();
			PropertiesList.Items.Clear();
			m_columns.Clear();
			foreach (IDxColumn column in ds.Template.ExtractSettings.Columns)
			{
				if (column.ColumnName == DrawingDataSet.Schema.ColumnNames.BlockName ||
					column.ColumnName == DrawingDataSet.Schema.ColumnNames.ObjectInstanceCount)
					continue;
				m_columns.Add(column);
				PropertiesList.Items.Add(column.DisplayNameAlias,
					(column.Flags & PropertyFlags.IsSelected) == PropertyFlags.IsSelected);
			}
			PropertiesList.EndUpdate();
		}

		/// <summary>
		/// Writes the checked blocks and properties back to the template. At least one of each
		/// must be checked.
		/// </summary>
		public override bool TryNext()
		{
			if (BlocksList.CheckedItems.Count == 0)
			{
				MessageBox.Show(ParentForm,
					LocalResources.GetString("SelectAttributesNoBlock"),
					LocalResources.GetString("AppName"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				BlocksList.Focus();
				return false;
			}
			if (PropertiesList.CheckedItems.Count == 0)
			{
				MessageBox.Show(ParentForm,
					LocalResources.GetString("SelectAttributesNoProperty"),
					LocalResources.GetString("AppName"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				PropertiesList.Focus();
				return false;
			}

			// With every block checked the filter is removed instead of kept as a list that
			// excludes nothing.
			IDxColumn blockNameColumn = wizardManager.DataExtractionManager.BlockReport.GetBlockNameColumn();
			if (blockNameColumn != null)
			{
				if (BlocksList.CheckedItems.Count == BlocksList.Items.Count)
				{
					blockNameColumn.ValueFilter = null;
				}
				else
				{
					DxValueListFilter filter = new DxValueListFilter();
					foreach (object item in BlocksList.CheckedItems)
					{
						filter.Add(item as string);
					}
					blockNameColumn.ValueFilter = filter;
				}
			}

			for (int i = 0; i < m_columns.Count; i++)
			{
				IDxColumn column = m_columns[i] as IDxColumn;
				if (PropertiesList.GetItemChecked(i))
					column.Flags |= PropertyFlags.IsSelected;
				else
					column.Flags &= ~PropertyFlags.IsSelected;
			}

			wizardManager.Dirty = true;
			return true;
		}
	}
}
