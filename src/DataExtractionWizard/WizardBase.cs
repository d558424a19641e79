using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// The wizard frame: the banner on top, the page area (panel1, the UIRoot that WizardManager
	/// puts the current page into) in the middle, and the Back, Next, Finish and Cancel buttons
	/// along the bottom. The pages are laid out for a 560 x 340 page area.
	/// </summary>
	public class WizardBase : System.Windows.Forms.Form, IWizardDialog
	{
		private WizardGraphic banner;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Label separatorLine;
		private System.Windows.Forms.Button BackBtn;
		private System.Windows.Forms.Button NextBtn;
		private System.Windows.Forms.Button FinishBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.ComponentModel.IContainer components = null;

		public WizardBase()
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

		#region IWizardDialog Members

		public Button NavigatePrevious
		{
			get { return BackBtn; }
		}

		public Button NavigateNext
		{
			get { return NextBtn; }
		}

		public Button NavigateFinish
		{
			get { return FinishBtn; }
		}

		public Button NavigateCancel
		{
			get { return CancelBtn; }
		}

		public WizardGraphic Banner
		{
			get { return banner; }
		}

		/// <summary>
		/// The page area. Its parent is the wizard form, whose title WizardManager sets.
		/// </summary>
		public Panel UIRoot
		{
			get { return panel1; }
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardBase));
			this.banner = new Autodesk.AutoCAD.DataExtractionWizard.WizardGraphic();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.separatorLine = new System.Windows.Forms.Label();
			this.BackBtn = new System.Windows.Forms.Button();
			this.NextBtn = new System.Windows.Forms.Button();
			this.FinishBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// banner
			// 
			this.banner.Dock = System.Windows.Forms.DockStyle.Top;
			this.banner.Location = new System.Drawing.Point(0, 0);
			this.banner.Name = "banner";
			this.banner.Size = new System.Drawing.Size(560, 60);
			this.banner.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
			this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 60);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(560, 340);
			this.panel1.TabIndex = 1;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.BackBtn);
			this.buttonPanel.Controls.Add(this.NextBtn);
			this.buttonPanel.Controls.Add(this.FinishBtn);
			this.buttonPanel.Controls.Add(this.CancelBtn);
			this.buttonPanel.Controls.Add(this.separatorLine);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 400);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(560, 46);
			this.buttonPanel.TabIndex = 2;
			// 
			// separatorLine
			// 
			this.separatorLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.separatorLine.Location = new System.Drawing.Point(0, 0);
			this.separatorLine.Name = "separatorLine";
			this.separatorLine.Size = new System.Drawing.Size(560, 2);
			this.separatorLine.TabIndex = 4;
			// 
			// BackBtn
			// 
			this.BackBtn.Location = new System.Drawing.Point(311, 12);
			this.BackBtn.Name = "BackBtn";
			this.BackBtn.Size = new System.Drawing.Size(75, 23);
			this.BackBtn.TabIndex = 0;
			this.BackBtn.Text = resources.GetString("BackBtn.Text");
			// 
			// NextBtn
			// 
			// Next and Finish share one place: a page offers one of them.
			this.NextBtn.Location = new System.Drawing.Point(386, 12);
			this.NextBtn.Name = "NextBtn";
			this.NextBtn.Size = new System.Drawing.Size(75, 23);
			this.NextBtn.TabIndex = 1;
			this.NextBtn.Text = resources.GetString("NextBtn.Text");
			// 
			// FinishBtn
			// 
			this.FinishBtn.Location = new System.Drawing.Point(386, 12);
			this.FinishBtn.Name = "FinishBtn";
			this.FinishBtn.Size = new System.Drawing.Size(75, 23);
			this.FinishBtn.TabIndex = 2;
			this.FinishBtn.Text = resources.GetString("FinishBtn.Text");
			// 
			// CancelBtn
			// 
			this.CancelBtn.Location = new System.Drawing.Point(473, 12);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 3;
			this.CancelBtn.Text = resources.GetString("CancelBtn.Text");
			// 
			// WizardBase
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(560, 446);
			// The page area is added first, so that it fills what the banner and the button row
			// leave free.
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.banner);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardBase";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = resources.GetString("$this.Text");
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
