using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Modeless progress window of an extraction. WizardManager moves the bar and sets the two
	/// texts on every progress event, and stops the extraction once canceled is set.
	/// </summary>
	public class ProgressDialog : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ProgressBar progressBar1;
		public System.Windows.Forms.Label ExtractionEventText;
		public System.Windows.Forms.Label ExtractionProgressText;
		private System.Windows.Forms.Button CancelBtn;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set when the user presses Cancel; read by the progress handler.
		/// </summary>
		public bool canceled = false;

		public ProgressDialog()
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
			this.ExtractionEventText = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.ExtractionProgressText = new System.Windows.Forms.Label();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ExtractionEventText
			// 
			this.ExtractionEventText.AutoEllipsis = true;
			this.ExtractionEventText.Location = new System.Drawing.Point(12, 10);
			this.ExtractionEventText.Name = "ExtractionEventText";
			this.ExtractionEventText.Size = new System.Drawing.Size(370, 17);
			this.ExtractionEventText.TabIndex = 0;
			this.ExtractionEventText.Text = "";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 31);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(370, 18);
			this.progressBar1.TabIndex = 1;
			// 
			// ExtractionProgressText
			// 
			this.ExtractionProgressText.Location = new System.Drawing.Point(12, 54);
			this.ExtractionProgressText.Name = "ExtractionProgressText";
			this.ExtractionProgressText.Size = new System.Drawing.Size(280, 17);
			this.ExtractionProgressText.TabIndex = 2;
			this.ExtractionProgressText.Text = "";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(307, 77);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 3;
			this.CancelBtn.Text = LocalResources.GetString("Dialog.Cancel");
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// ProgressDialog
			// 
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(394, 110);
			this.Controls.Add(this.ExtractionEventText);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.ExtractionProgressText);
			this.Controls.Add(this.CancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = LocalResources.GetString("ProgressDialog.Title");
			this.ResumeLayout(false);

		}
		#endregion

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			// The extraction stops at its next progress event; the button is disabled so the
			// request is seen to be taken.
			canceled = true;
			CancelBtn.Enabled = false;
		}

		/// <summary>
		/// Closing the window is a cancel too. The window stays until the extraction has stopped:
		/// its owner hides and disposes it.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				CancelBtn_Click(this, EventArgs.Empty);
			}
			base.OnFormClosing(e);
		}
	}
}
