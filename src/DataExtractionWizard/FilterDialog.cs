using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Lets the user choose the values of a column to keep: the caller fills lvValues with one
	/// checked or unchecked item per value and reads the checked ones back after OK.
	/// </summary>
	public class FilterDialog : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ListView lvValues;
		private System.Windows.Forms.ColumnHeader ValueColumn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.ComponentModel.IContainer components = null;

		public FilterDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null))
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvValues = new System.Windows.Forms.ListView();
			this.ValueColumn = new System.Windows.Forms.ColumnHeader();
			this.OKBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvValues
			// 
			this.lvValues.CheckBoxes = true;
			this.lvValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.ValueColumn});
			this.lvValues.FullRowSelect = true;
			this.lvValues.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvValues.HideSelection = false;
			this.lvValues.Location = new System.Drawing.Point(12, 12);
			this.lvValues.MultiSelect = false;
			this.lvValues.Name = "lvValues";
			this.lvValues.Size = new System.Drawing.Size(276, 266);
			this.lvValues.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvValues.TabIndex = 0;
			this.lvValues.View = System.Windows.Forms.View.Details;
			// 
			// ValueColumn
			// 
			this.ValueColumn.Text = LocalResources.GetString("FilterDialog.ValueColumn");
			this.ValueColumn.Width = 250;
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(132, 290);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(75, 23);
			this.OKBtn.TabIndex = 1;
			this.OKBtn.Text = LocalResources.GetString("Dialog.OK");
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(213, 290);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 2;
			this.CancelBtn.Text = LocalResources.GetString("Dialog.Cancel");
			// 
			// FilterDialog
			// 
			this.AcceptButton = this.OKBtn;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(300, 325);
			this.Controls.Add(this.lvValues);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.CancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FilterDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = LocalResources.GetString("FilterDialog.Title");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
