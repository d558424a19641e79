/*
 * The first wizard page offers a choice between starting from scratch and loading a ".blk"
 * template file, and it lets the user move forward only when that choice can be used.
 * EnableDisableControls sets the template inputs and the wizard's Next button from the radio
 * buttons and the file name text box. TryNext, the page's override that answers whether it may be
 * left, accepts the scratch choice at once. Otherwise it checks the file and loads it through
 * LoadTemplate, and BrowseTemplate loads files the same way from the host's open-file dialog.
 * m_strTemplate holds the path of the last template loaded, and both success paths set
 * wizardManager.Dirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.DataExtraction;
using acad = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	public class BeginPanel : WizardPanelWithNavigation
	{
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.RadioButton TemplateButton;
		private System.Windows.Forms.RadioButton ScratchButton;
		private System.Resources.ResourceManager resources = new
			System.Resources.ResourceManager(typeof(BeginPanel));
		/// <summary>
		/// Path of the last template loaded through this page; it is cleared whenever the template
		/// radio button changes, and it is also the starting point for the browse dialog.
		/// </summary>
		private string m_strTemplate;
		private System.Windows.Forms.Button BrowseButton;
		private System.Windows.Forms.TextBox Filename_textBox;
		private System.Windows.Forms.Label TemplateNameLabel;
		private System.Windows.Forms.Button SeparatorLineButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// All wizard wiring goes to the base panel; the constructor only builds the controls.
        /// </summary>
        public BeginPanel(WizardManager wManager, string name, string previous, string next,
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BeginPanel));
            this.TemplateButton = new System.Windows.Forms.RadioButton();
            this.ScratchButton = new System.Windows.Forms.RadioButton();
            this.TemplateNameLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.Filename_textBox = new System.Windows.Forms.TextBox();
            this.SeparatorLineButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // TemplateButton
            // 
            this.TemplateButton.AccessibleDescription = resources.GetString("TemplateButton.AccessibleDescription");
            this.TemplateButton.AccessibleName = resources.GetString("TemplateButton.AccessibleName");
            this.TemplateButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("TemplateButton.Anchor")));
            this.TemplateButton.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("TemplateButton.Appearance")));
            this.TemplateButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("TemplateButton.BackgroundImage")));
            this.TemplateButton.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("TemplateButton.CheckAlign")));
            this.TemplateButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("TemplateButton.Dock")));
            this.TemplateButton.Enabled = ((bool)(resources.GetObject("TemplateButton.Enabled")));
            this.TemplateButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("TemplateButton.FlatStyle")));
            this.TemplateButton.Font = ((System.Drawing.Font)(resources.GetObject("TemplateButton.Font")));
            this.TemplateButton.Image = ((System.Drawing.Image)(resources.GetObject("TemplateButton.Image")));
            this.TemplateButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("TemplateButton.ImageAlign")));
            this.TemplateButton.ImageIndex = ((int)(resources.GetObject("TemplateButton.ImageIndex")));
            this.TemplateButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("TemplateButton.ImeMode")));
            this.TemplateButton.Location = ((System.Drawing.Point)(resources.GetObject("TemplateButton.Location")));
            this.TemplateButton.Name = "TemplateButton";
            this.TemplateButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("TemplateButton.RightToLeft")));
            this.TemplateButton.Size = ((System.Drawing.Size)(resources.GetObject("TemplateButton.Size")));
            this.TemplateButton.TabIndex = ((int)(resources.GetObject("TemplateButton.TabIndex")));
            this.TemplateButton.Text = resources.GetString("TemplateButton.Text");
            this.TemplateButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("TemplateButton.TextAlign")));
            this.TemplateButton.Visible = ((bool)(resources.GetObject("TemplateButton.Visible")));
            this.TemplateButton.CheckedChanged += new System.EventHandler(this.TemplateButton_CheckedChanged);
            // 
            // ScratchButton
            // 
            this.ScratchButton.AccessibleDescription = resources.GetString("ScratchButton.AccessibleDescription");
            this.ScratchButton.AccessibleName = resources.GetString("ScratchButton.AccessibleName");
            this.ScratchButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ScratchButton.Anchor")));
            this.ScratchButton.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ScratchButton.Appearance")));
            this.ScratchButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ScratchButton.BackgroundImage")));
            this.ScratchButton.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ScratchButton.CheckAlign")));
            this.ScratchButton.Checked = true;
            this.ScratchButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ScratchButton.Dock")));
            this.ScratchButton.Enabled = ((bool)(resources.GetObject("ScratchButton.Enabled")));
            this.ScratchButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ScratchButton.FlatStyle")));
            this.ScratchButton.Font = ((System.Drawing.Font)(resources.GetObject("ScratchButton.Font")));
            this.ScratchButton.Image = ((System.Drawing.Image)(resources.GetObject("ScratchButton.Image")));
            this.ScratchButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ScratchButton.ImageAlign")));
            this.ScratchButton.ImageIndex = ((int)(resources.GetObject("ScratchButton.ImageIndex")));
            this.ScratchButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ScratchButton.ImeMode")));
            this.ScratchButton.Location = ((System.Drawing.Point)(resources.GetObject("ScratchButton.Location")));
            this.ScratchButton.Name = "ScratchButton";
            this.ScratchButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ScratchButton.RightToLeft")));
            this.ScratchButton.Size = ((System.Drawing.Size)(resources.GetObject("ScratchButton.Size")));
            this.ScratchButton.TabIndex = ((int)(resources.GetObject("ScratchButton.TabIndex")));
            this.ScratchButton.TabStop = true;
            this.ScratchButton.Text = resources.GetString("ScratchButton.Text");
            this.ScratchButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ScratchButton.TextAlign")));
            this.ScratchButton.Visible = ((bool)(resources.GetObject("ScratchButton.Visible")));
            // 
            // TemplateNameLabel
            // 
            this.TemplateNameLabel.AccessibleDescription = resources.GetString("TemplateNameLabel.AccessibleDescription");
            this.TemplateNameLabel.AccessibleName = resources.GetString("TemplateNameLabel.AccessibleName");
            this.TemplateNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("TemplateNameLabel.Anchor")));
            this.TemplateNameLabel.AutoSize = ((bool)(resources.GetObject("TemplateNameLabel.AutoSize")));
            this.TemplateNameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("TemplateNameLabel.Dock")));
            this.TemplateNameLabel.Enabled = ((bool)(resources.GetObject("TemplateNameLabel.Enabled")));
            this.TemplateNameLabel.Font = ((System.Drawing.Font)(resources.GetObject("TemplateNameLabel.Font")));
            this.TemplateNameLabel.Image = ((System.Drawing.Image)(resources.GetObject("TemplateNameLabel.Image")));
            this.TemplateNameLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("TemplateNameLabel.ImageAlign")));
            this.TemplateNameLabel.ImageIndex = ((int)(resources.GetObject("TemplateNameLabel.ImageIndex")));
            this.TemplateNameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("TemplateNameLabel.ImeMode")));
            this.TemplateNameLabel.Location = ((System.Drawing.Point)(resources.GetObject("TemplateNameLabel.Location")));
            this.TemplateNameLabel.Name = "TemplateNameLabel";
            this.TemplateNameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("TemplateNameLabel.RightToLeft")));
            this.TemplateNameLabel.Size = ((System.Drawing.Size)(resources.GetObject("TemplateNameLabel.Size")));
            this.TemplateNameLabel.TabIndex = ((int)(resources.GetObject("TemplateNameLabel.TabIndex")));
            this.TemplateNameLabel.Text = resources.GetString("TemplateNameLabel.Text");
            this.TemplateNameLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("TemplateNameLabel.TextAlign")));
            this.TemplateNameLabel.Visible = ((bool)(resources.GetObject("TemplateNameLabel.Visible")));
            // 
            // label5
            // 
            this.label5.AccessibleDescription = resources.GetString("label5.AccessibleDescription");
            this.label5.AccessibleName = resources.GetString("label5.AccessibleName");
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
            this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
            this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
            this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
            this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
            this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
            this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
            this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
            this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
            this.label5.Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
            this.label5.Name = "label5";
            this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
            this.label5.Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
            this.label5.TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
            this.label5.Text = resources.GetString("label5.Text");
            this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
            this.label5.Visible = ((bool)(resources.GetObject("label5.Visible")));
            // 
            // label6
            // 
            this.label6.AccessibleDescription = resources.GetString("label6.AccessibleDescription");
            this.label6.AccessibleName = resources.GetString("label6.AccessibleName");
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label6.Anchor")));
            this.label6.AutoSize = ((bool)(resources.GetObject("label6.AutoSize")));
            this.label6.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label6.Dock")));
            this.label6.Enabled = ((bool)(resources.GetObject("label6.Enabled")));
            this.label6.Font = ((System.Drawing.Font)(resources.GetObject("label6.Font")));
            this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
            this.label6.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.ImageAlign")));
            this.label6.ImageIndex = ((int)(resources.GetObject("label6.ImageIndex")));
            this.label6.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label6.ImeMode")));
            this.label6.Location = ((System.Drawing.Point)(resources.GetObject("label6.Location")));
            this.label6.Name = "label6";
            this.label6.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label6.RightToLeft")));
            this.label6.Size = ((System.Drawing.Size)(resources.GetObject("label6.Size")));
            this.label6.TabIndex = ((int)(resources.GetObject("label6.TabIndex")));
            this.label6.Text = resources.GetString("label6.Text");
            this.label6.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label6.TextAlign")));
            this.label6.Visible = ((bool)(resources.GetObject("label6.Visible")));
            // 
            // BrowseButton
            // 
            this.BrowseButton.AccessibleDescription = resources.GetString("BrowseButton.AccessibleDescription");
            this.BrowseButton.AccessibleName = resources.GetString("BrowseButton.AccessibleName");
            this.BrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BrowseButton.Anchor")));
            this.BrowseButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BrowseButton.BackgroundImage")));
            this.BrowseButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BrowseButton.Dock")));
            this.BrowseButton.Enabled = ((bool)(resources.GetObject("BrowseButton.Enabled")));
            this.BrowseButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BrowseButton.FlatStyle")));
            this.BrowseButton.Font = ((System.Drawing.Font)(resources.GetObject("BrowseButton.Font")));
            this.BrowseButton.Image = ((System.Drawing.Image)(resources.GetObject("BrowseButton.Image")));
            this.BrowseButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BrowseButton.ImageAlign")));
            this.BrowseButton.ImageIndex = ((int)(resources.GetObject("BrowseButton.ImageIndex")));
            this.BrowseButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BrowseButton.ImeMode")));
            this.BrowseButton.Location = ((System.Drawing.Point)(resources.GetObject("BrowseButton.Location")));
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BrowseButton.RightToLeft")));
            this.BrowseButton.Size = ((System.Drawing.Size)(resources.GetObject("BrowseButton.Size")));
            this.BrowseButton.TabIndex = ((int)(resources.GetObject("BrowseButton.TabIndex")));
            this.BrowseButton.Text = resources.GetString("BrowseButton.Text");
            this.BrowseButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BrowseButton.TextAlign")));
            this.BrowseButton.Visible = ((bool)(resources.GetObject("BrowseButton.Visible")));
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // Filename_textBox
            // 
            this.Filename_textBox.AccessibleDescription = resources.GetString("Filename_textBox.AccessibleDescription");
            this.Filename_textBox.AccessibleName = resources.GetString("Filename_textBox.AccessibleName");
            this.Filename_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("Filename_textBox.Anchor")));
            this.Filename_textBox.AutoSize = ((bool)(resources.GetObject("Filename_textBox.AutoSize")));
            this.Filename_textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Filename_textBox.BackgroundImage")));
            this.Filename_textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("Filename_textBox.Dock")));
            this.Filename_textBox.Enabled = ((bool)(resources.GetObject("Filename_textBox.Enabled")));
            this.Filename_textBox.Font = ((System.Drawing.Font)(resources.GetObject("Filename_textBox.Font")));
            this.Filename_textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("Filename_textBox.ImeMode")));
            this.Filename_textBox.Location = ((System.Drawing.Point)(resources.GetObject("Filename_textBox.Location")));
            this.Filename_textBox.MaxLength = ((int)(resources.GetObject("Filename_textBox.MaxLength")));
            this.Filename_textBox.Multiline = ((bool)(resources.GetObject("Filename_textBox.Multiline")));
            this.Filename_textBox.Name = "Filename_textBox";
            this.Filename_textBox.PasswordChar = ((char)(resources.GetObject("Filename_textBox.PasswordChar")));
            this.Filename_textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("Filename_textBox.RightToLeft")));
            this.Filename_textBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("Filename_textBox.ScrollBars")));
            this.Filename_textBox.Size = ((System.Drawing.Size)(resources.GetObject("Filename_textBox.Size")));
            this.Filename_textBox.TabIndex = ((int)(resources.GetObject("Filename_textBox.TabIndex")));
            this.Filename_textBox.Text = resources.GetString("Filename_textBox.Text");
            this.Filename_textBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("Filename_textBox.TextAlign")));
            this.Filename_textBox.Visible = ((bool)(resources.GetObject("Filename_textBox.Visible")));
            this.Filename_textBox.WordWrap = ((bool)(resources.GetObject("Filename_textBox.WordWrap")));
            this.Filename_textBox.TextChanged += new System.EventHandler(this.Filename_textBox_TextChanged);
            // 
            // SeparatorLineButton
            // 
            this.SeparatorLineButton.AccessibleDescription = resources.GetString("SeparatorLineButton.AccessibleDescription");
            this.SeparatorLineButton.AccessibleName = resources.GetString("SeparatorLineButton.AccessibleName");
            this.SeparatorLineButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SeparatorLineButton.Anchor")));
            this.SeparatorLineButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SeparatorLineButton.BackgroundImage")));
            this.SeparatorLineButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SeparatorLineButton.Dock")));
            this.SeparatorLineButton.Enabled = ((bool)(resources.GetObject("SeparatorLineButton.Enabled")));
            this.SeparatorLineButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("SeparatorLineButton.FlatStyle")));
            this.SeparatorLineButton.Font = ((System.Drawing.Font)(resources.GetObject("SeparatorLineButton.Font")));
            this.SeparatorLineButton.Image = ((System.Drawing.Image)(resources.GetObject("SeparatorLineButton.Image")));
            this.SeparatorLineButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SeparatorLineButton.ImageAlign")));
            this.SeparatorLineButton.ImageIndex = ((int)(resources.GetObject("SeparatorLineButton.ImageIndex")));
            this.SeparatorLineButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SeparatorLineButton.ImeMode")));
            this.SeparatorLineButton.Location = ((System.Drawing.Point)(resources.GetObject("SeparatorLineButton.Location")));
            this.SeparatorLineButton.Name = "SeparatorLineButton";
            this.SeparatorLineButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SeparatorLineButton.RightToLeft")));
            this.SeparatorLineButton.Size = ((System.Drawing.Size)(resources.GetObject("SeparatorLineButton.Size")));
            this.SeparatorLineButton.TabIndex = ((int)(resources.GetObject("SeparatorLineButton.TabIndex")));
            this.SeparatorLineButton.TabStop = false;
            this.SeparatorLineButton.Text = resources.GetString("SeparatorLineButton.Text");
            this.SeparatorLineButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SeparatorLineButton.TextAlign")));
            this.SeparatorLineButton.Visible = ((bool)(resources.GetObject("SeparatorLineButton.Visible")));
            // 
            // BeginPanel
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.SeparatorLineButton);
            this.Controls.Add(this.BrowseButton);
            this.Controls.Add(this.Filename_textBox);
            this.Controls.Add(this.TemplateButton);
            this.Controls.Add(this.ScratchButton);
            this.Controls.Add(this.TemplateNameLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BeginPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

		}
		#endregion

        // Enable/Disable Controls
        private void EnableDisableControls()
        {
            // Starting from scratch needs no file, so Next is always allowed and the template
            // inputs are greyed out.
            if (ScratchButton.Checked)
            {
                wizardManager.WizardBase.NavigateNext.Enabled = true;
                TemplateNameLabel.Enabled = false;
                Filename_textBox.Enabled = false;
                BrowseButton.Enabled = false;
            }
            else
            {
                // Only an empty text box blocks Next here; whether the file exists and has the
                // right extension is checked later in TryNext.
                wizardManager.WizardBase.NavigateNext.Enabled = (Filename_textBox.Text.Length != 0);
                TemplateNameLabel.Enabled = true;
                Filename_textBox.Enabled = true;
                BrowseButton.Enabled = true;
            }
        }

        // Handle when [Start from scratch] button was clicked
        private void ScratchButton_CheckedChanged(object sender, EventArgs e)
        {
            this.EnableDisableControls();
        }

        // Respond to selection of template name
        private void Filename_textBox_TextChanged(object sender, EventArgs e)
        {
            this.EnableDisableControls();
        }

        // Browse Temlapte file
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // Create a OpenFileDialog and browse any template in the directory
            this.BrowseTemplate();
        }

        // Handle when use template button is clecked
        private void TemplateButton_CheckedChanged(object sender, EventArgs e)
        {
            // Because the template and scratch radio buttons share a container, this runs on every
            // switch between them; clearing the remembered path makes the next TryNext reload the
            // file rather than reuse an older load.
            m_strTemplate = null;
            this.EnableDisableControls();
        }

        // Give template data to DataExtraction Manager
        public override bool TryNext()
        {
            try
            {
                // The scratch choice leaves any loaded template untouched and always lets the
                // wizard go on.
                if (ScratchButton.Checked)
                {
                    wizardManager.Dirty = true;
                    return true;
                }
                // An empty or malformed path makes this constructor throw ArgumentException, which
                // the first catch below reports as a bad template.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(Filename_textBox.Text);
                // The extension test ignores case, so a file ending in ".BLK" is also taken.
                if (fileInfo.Exists && string.Compare(fileInfo.Extension, ".blk", true) == 0)
                {
                    // "&&" binds tighter than "||", so the file is reused without reloading only
                    // when the text matches m_strTemplate, ignoring case, and the manager already
                    // has a template. For example, text "C:\a.blk" against a stored "c:\A.BLK"
                    // with a template present skips LoadTemplate; in any other case LoadTemplate
                    // decides.
                    if (string.Compare(m_strTemplate, Filename_textBox.Text, true) == 0 &&
                        wizardManager.DataExtractionManager.Template != null ||
                        LoadTemplate(fileInfo.FullName))
                    {
                        // Remembering the accepted path lets a later TryNext with unchanged text
                        // skip the reload.
                        m_strTemplate = Filename_textBox.Text;
                        wizardManager.Dirty = true;
                        return true;
                    }
                    else
                    {
                        // On a failed load the page stays put, Next is disabled, and focus returns
                        // to the text box for correction.
                        wizardManager.WizardBase.NavigateNext.Enabled = false;
                        Filename_textBox.Focus();
                        return false;
                    }
                }
                else
                {
                    // A missing file and a file with another extension get the same "not found"
                    // warning, which is built from the typed text.
                    System.Windows.Forms.MessageBox.Show(string.Format(
                        LocalResources.GetString("FileNotFound"), Filename_textBox.Text),
                        LocalResources.GetString("OpenDialog"), MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    wizardManager.WizardBase.NavigateNext.Enabled = false;
                    Filename_textBox.Focus();
                    return false;
                }
            }
            catch (ArgumentException)
            {
                // Argument, format and IO failures each show the same bad-template warning and
                // keep the user on this page.
                MessageBox.Show(LocalResources.GetString("TemplateBad"),
                    LocalResources.GetString("ExtractAlert"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wizardManager.WizardBase.NavigateNext.Enabled = false;
                Filename_textBox.Focus();
            }
            catch (FormatException)
            {
                MessageBox.Show(LocalResources.GetString("TemplateBad"),
                    LocalResources.GetString("ExtractAlert"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wizardManager.WizardBase.NavigateNext.Enabled = false;
                Filename_textBox.Focus();
            }
            catch (IOException)
            {
                MessageBox.Show(LocalResources.GetString("TemplateBad"),
                    LocalResources.GetString("ExtractAlert"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                wizardManager.WizardBase.NavigateNext.Enabled = false;
                Filename_textBox.Focus();
            }
            catch (System.Exception ex)
            {
                // Any other exception trips a debug assertion and is then passed on to the caller.
                DebugUtil.Assert(false, ex.Message);
                throw ex;
            }
            // Reached only after one of the handled exceptions, so the page refuses to advance.
            return false;
        }

        // Load template file and set data to WizardManager.DataExtractionManager
        private bool LoadTemplate(string fullName)
        {
            try
            {
                // A null result and a SerializationException are treated alike: both show the
                // bad-template message and return false. Any other exception propagates after the
                // debug assertion.
                Template tempTemplate = Template.FromFile(fullName);
                if (tempTemplate != null)
                {
                    // On success the loaded template is stored in the drawing data set of the
                    // shared DataExtractionManager.
                    wizardManager.DataExtractionManager.DrawingDataSet.Template = tempTemplate;
                    return true;
                }
                MessageBox.Show(LocalResources.GetString("TemplateBad"),
                  string.Format(LocalResources.GetString("MsgTitle"), HostApplicationServices.Current.Product.ToString()),
                  MessageBoxButtons.OK);
                return false;
            }
            catch (SerializationException)
            {
                MessageBox.Show(LocalResources.GetString("TemplateBad"),
                    string.Format(LocalResources.GetString("MsgTitle"), HostApplicationServices.Current.Product.ToString()),
                    MessageBoxButtons.OK);
                return false;
            }
            catch (System.Exception ex)
            {
                DebugUtil.Assert(false, ex.Message);
                throw ex;
            }
        }

        // Create a OpenFileDialog and browse any template in the directory
        private void BrowseTemplate()
        {
            short sHideReadOnly = 0;
            short sHideExternalReference = 0;
            short sOpenMultiple = 0;
            short sPopFileListDialog = 1;

            // Each option short is multiplied by its flag bit. With the values above, only the 512
            // and 128 bits are set, giving 640.
            Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags flags =
                (Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags)
                ((1 * sHideReadOnly) | (2 * sHideExternalReference) | (4 * sOpenMultiple) | (512 * sPopFileListDialog) | 128);

            string strFileNameEx = "";
            // The dialog opens at the last loaded template when there is one, and otherwise at the
            // user's documents folder with a trailing backslash added.
            if (m_strTemplate != null && m_strTemplate.Length > 0)
                strFileNameEx = m_strTemplate;
            else
            {
                strFileNameEx = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                if (!strFileNameEx.EndsWith("\\"))
                    strFileNameEx += "\\";
            }

            Autodesk.AutoCAD.Windows.OpenFileDialog openFileDialog =
                    new Autodesk.AutoCAD.Windows.OpenFileDialog(LocalResources.GetString("OpenDialog"),
                    strFileNameEx, "blk", "AcDxBeginPanel", flags);

            // Despite its name, "done" stays true while the dialog should reopen: a chosen file
            // that fails to load shows the dialog again, and cancel ends the loop.
            bool done = true;
            while (done)
            {
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (LoadTemplate(openFileDialog.Filename))
                    {
                        // The stored path is set before the text box changes, so the TextChanged
                        // handler can enable Next. Because the two values then match, TryNext can
                        // skip reloading this same file.
                        m_strTemplate = openFileDialog.Filename;
                        done = false;
                        // same string to textbox filename
                        this.Filename_textBox.Text = m_strTemplate;
                    }
                }
                else
                    done = false;
            }
        }
    }
}
