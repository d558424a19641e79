using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.AutoCAD.DataExtractionWizard;

namespace Autodesk.AutoCAD.DataExtractionUI
{
	/// <summary>
	/// Warns that a data extraction table was changed since the extraction wrote it, and that
	/// rebuilding it overwrites those changes. OK goes on, Cancel stops; the check box lets the
	/// user turn the warning off.
	/// </summary>
	public class AcDxWarningDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox WarningIcon;
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.CheckBox DontShowAgainCheckBox;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.ComponentModel.IContainer components = null;

		public AcDxWarningDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// True when "Do not show this message again" is checked.
		/// </summary>
		public bool DontShowAgain
		{
			get
			{
				return DontShowAgainCheckBox.Checked;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
				if (WarningIcon.Image != null)
				{
					WarningIcon.Image.Dispose();
					WarningIcon.Image = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.WarningIcon = new System.Windows.Forms.PictureBox();
			this.MessageLabel = new System.Windows.Forms.Label();
			this.DontShowAgainCheckBox = new System.Windows.Forms.CheckBox();
			this.OKBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.WarningIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// WarningIcon
			// 
			this.WarningIcon.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
			this.WarningIcon.Location = new System.Drawing.Point(12, 12);
			this.WarningIcon.Name = "WarningIcon";
			this.WarningIcon.Size = new System.Drawing.Size(32, 32);
			this.WarningIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.WarningIcon.TabIndex = 0;
			this.WarningIcon.TabStop = false;
			// 
			// MessageLabel
			// 
			this.MessageLabel.Location = new System.Drawing.Point(56, 12);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(332, 78);
			this.MessageLabel.TabIndex = 1;
			this.MessageLabel.Text = LocalResources.GetString("AcDxWarningDlg.Message");
			// 
			// DontShowAgainCheckBox
			// 
			this.DontShowAgainCheckBox.Location = new System.Drawing.Point(56, 96);
			this.DontShowAgainCheckBox.Name = "DontShowAgainCheckBox";
			this.DontShowAgainCheckBox.Size = new System.Drawing.Size(332, 20);
			this.DontShowAgainCheckBox.TabIndex = 2;
			this.DontShowAgainCheckBox.Text = LocalResources.GetString("AcDxWarningDlg.DontShowAgain");
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(232, 128);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(75, 23);
			this.OKBtn.TabIndex = 3;
			this.OKBtn.Text = LocalResources.GetString("Dialog.OK");
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(313, 128);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 4;
			this.CancelBtn.Text = LocalResources.GetString("Dialog.Cancel");
			// 
			// AcDxWarningDlg
			// 
			this.AcceptButton = this.OKBtn;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(400, 163);
			this.Controls.Add(this.WarningIcon);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.DontShowAgainCheckBox);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.CancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AcDxWarningDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = LocalResources.GetString("AcDxWarningDlg.Title");
			((System.ComponentModel.ISupportInitialize)(this.WarningIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
