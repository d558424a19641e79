using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Lists the drawings of an extraction that cannot be found. The caller fills FileList and may
	/// replace the footer text under the list.
	/// </summary>
	public class UpdateErrorDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label HeaderLabel;
		public System.Windows.Forms.ListBox FileList;
		private System.Windows.Forms.Label FooterLabel;
		private System.Windows.Forms.Button OKBtn;
		private System.ComponentModel.IContainer components = null;

		public UpdateErrorDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Text shown under the list of drawings.
		/// </summary>
		public string MessageFooter
		{
			set
			{
				FooterLabel.Text = value;
			}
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
			this.HeaderLabel = new System.Windows.Forms.Label();
			this.FileList = new System.Windows.Forms.ListBox();
			this.FooterLabel = new System.Windows.Forms.Label();
			this.OKBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// HeaderLabel
			// 
			this.HeaderLabel.Location = new System.Drawing.Point(12, 12);
			this.HeaderLabel.Name = "HeaderLabel";
			this.HeaderLabel.Size = new System.Drawing.Size(396, 30);
			this.HeaderLabel.TabIndex = 0;
			this.HeaderLabel.Text = LocalResources.GetString("UpdateErrorDlg.Header");
			// 
			// FileList
			// 
			this.FileList.BackColor = System.Drawing.SystemColors.Window;
			this.FileList.HorizontalScrollbar = true;
			this.FileList.IntegralHeight = false;
			this.FileList.Location = new System.Drawing.Point(12, 44);
			this.FileList.Name = "FileList";
			this.FileList.Size = new System.Drawing.Size(396, 150);
			this.FileList.TabIndex = 1;
			// 
			// FooterLabel
			// 
			this.FooterLabel.Location = new System.Drawing.Point(12, 202);
			this.FooterLabel.Name = "FooterLabel";
			this.FooterLabel.Size = new System.Drawing.Size(396, 30);
			this.FooterLabel.TabIndex = 2;
			this.FooterLabel.Text = LocalResources.GetString("UpdateErrorDlg.Footer");
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(333, 240);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(75, 23);
			this.OKBtn.TabIndex = 3;
			this.OKBtn.Text = LocalResources.GetString("Dialog.OK");
			// 
			// UpdateErrorDlg
			// 
			this.AcceptButton = this.OKBtn;
			this.CancelButton = this.OKBtn;
			this.ClientSize = new System.Drawing.Size(420, 275);
			this.Controls.Add(this.HeaderLabel);
			this.Controls.Add(this.FileList);
			this.Controls.Add(this.FooterLabel);
			this.Controls.Add(this.OKBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateErrorDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = LocalResources.GetString("UpdateErrorDlg.Title");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
