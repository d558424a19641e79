using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtractionUI;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Last wizard panel: shows the rows that will be written and finishes the extraction.
	/// </summary>
	public class FinishPanel : WizardPanelWithNavigation
	{
		private System.Windows.Forms.Label FinishLabel;
		private Autodesk.AutoCAD.DataExtractionUI.AcDxDataGrid PreviewGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FinishPanel(WizardManager wManager, string name, string previous, string next,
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
			this.FinishLabel = new System.Windows.Forms.Label();
			this.PreviewGrid = new Autodesk.AutoCAD.DataExtractionUI.AcDxDataGrid();
			((System.ComponentModel.ISupportInitialize)(this.PreviewGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// FinishLabel
			// 
			this.FinishLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.FinishLabel.Location = new System.Drawing.Point(8, 8);
			this.FinishLabel.Name = "FinishLabel";
			this.FinishLabel.Size = new System.Drawing.Size(544, 44);
			this.FinishLabel.TabIndex = 0;
			// 
			// PreviewGrid
			// 
			this.PreviewGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PreviewGrid.CaptionVisible = false;
			this.PreviewGrid.DataMember = "";
			this.PreviewGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.PreviewGrid.Location = new System.Drawing.Point(8, 56);
			this.PreviewGrid.Name = "PreviewGrid";
			this.PreviewGrid.ReadOnly = true;
			this.PreviewGrid.Size = new System.Drawing.Size(544, 276);
			this.PreviewGrid.TabIndex = 1;
			// 
			// FinishPanel
			// 
			this.Controls.Add(this.FinishLabel);
			this.Controls.Add(this.PreviewGrid);
			this.Name = "FinishPanel";
			this.Size = new System.Drawing.Size(560, 340);
			((System.ComponentModel.ISupportInitialize)(this.PreviewGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The preview is built only when the page is placed under the wizard's UI root, which
			// means it is being shown.
			if (wizardManager == null || wizardManager.WizardBase == null ||
				this.Parent != wizardManager.WizardBase.UIRoot)
				return;

			ExtractionManager dxMan = wizardManager.DataExtractionManager;
			string text = LocalResources.GetString("FinishPanelText");
			// EATTEXTEDIT's wizard (no Begin page) rebuilds its table and writes no file, so it announces neither.
			bool outputs = wizardManager.Panels[0] is BeginPanel;
			if (outputs && dxMan.TableSettings.IsInsertTable)
				text += " " + LocalResources.GetString("FinishPanelInsertTable");
			if (outputs && dxMan.ExtractToFileSettings.IsExportFile)
				text += " " + string.Format(LocalResources.GetString("FinishPanelExportFile"),
					dxMan.ExtractToFileSettings.FileName);
			FinishLabel.Text = text;

			// A new table is built each time, so the old column styles are dropped first.
			DataTable dt = dxMan.BlockReport.BuildSummaryTable(true);
			PreviewGrid.TableStyles.Clear();
			PreviewGrid.DataSource = dt;
			PreviewGrid.AutoSizeCol();
		}

		public override bool TryFinish()
		{
			return true;
		}
	}
}
