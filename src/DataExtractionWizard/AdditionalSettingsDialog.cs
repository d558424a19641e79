/*
 * Shows a modal dialog for editing block-related extraction flags on a DataExtraction Template.
 * The constructor registers a help context ID for each control and stores the template. OnLoad
 * copies the template's ExtractFlags into one radio pair and three check boxes. OKBtn_Click writes
 * each control back as a single bit and keeps every other bit. Cancel only closes the dialog, so
 * the template stays unchanged. The Help button reads the static HelpFile, which all instances
 * share, so it should be set before the dialog is shown.
 */
using System;
using Autodesk.AutoCAD.Internal;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using acApp=Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// AdditionalSettingsDialog is a simple dialog displaying 
	/// the extra settings for doing extraction.
	/// </summary>
	
	public class AdditionalSettingsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each value is above int.MaxValue, so the constructor casts it with unchecked to get the
		/// int that helpProvider.Add takes; a checked cast would throw.
		/// </summary>
		const uint HIDC_BLOCK_SETTINGS_GROUPBOX = 0x806607D1;
		const uint HIDC_COUNT_SETTINGS_GROUPBOX = 0x806607D2;
		const uint HIDC_MODEL_SPACE_BLOCK_RADIO_BTN = 0x806607D3;
		const uint HIDC_NESTED_BLOCKS_CHECKBOX = 0x80660817;
		const uint HIDC_ENTIRE_DRAWING_RADIOBTN = 0x80660818;
		const uint HIDC_XREF_BLOCKS_CHECKBOX = 0x80660819;
		const uint HIDC_XREF_BLOCK_COUNTS_CHECKBOX = 0x8066081A;
		const uint HIDC_CANCEL_BTN = 0x8066081B;
		const uint HIDC_HELP_BTN = 0x8066081C;
		const uint HIDC_OK_BTN = 0x8066081D;

		private System.Windows.Forms.GroupBox BlockSettingsGroupBox;
		private System.Windows.Forms.GroupBox CountSettingsGroupBox;
		private System.Windows.Forms.RadioButton ModelSpaceBlocksRadioBtn;
		private System.Windows.Forms.CheckBox NestedBlocksCheckBox;
		private System.Windows.Forms.RadioButton EntireDrawingRadioBtn;
		private System.Windows.Forms.CheckBox XrefBlocksCheckBox;
		private System.Windows.Forms.CheckBox XrefBlockCountsCheckBox;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button HelpBtn;
		private System.Windows.Forms.Button OKBtn;
		/// <summary>
		/// Static, so one assignment to HelpFile serves every dialog instance.
		/// </summary>
		private static string helpFile ;
		private System.ComponentModel.Container components = null;
		static public string HelpFile 
		{ 
			get { return helpFile; } 
			set { helpFile = value; } 
		} // HelpFile

		/// <summary>
		/// Stays null if the constructor got null; OnLoad and OKBtn_Click then skip all flag
		/// handling, and OK only closes the dialog.
		/// </summary>
		Autodesk.AutoCAD.DataExtraction.Template m_template = null;
		private Autodesk.AutoCAD.Internal.Forms.HelpProvider helpProvider;

		public AdditionalSettingsDialog(Autodesk.AutoCAD.DataExtraction.Template template)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			helpProvider = new  Autodesk.AutoCAD.Internal.Forms.HelpProvider();
			helpProvider.Add(BlockSettingsGroupBox,unchecked((int)HIDC_BLOCK_SETTINGS_GROUPBOX));
			helpProvider.Add(CountSettingsGroupBox,unchecked((int)HIDC_COUNT_SETTINGS_GROUPBOX));
			helpProvider.Add(ModelSpaceBlocksRadioBtn,unchecked((int)HIDC_MODEL_SPACE_BLOCK_RADIO_BTN));
			helpProvider.Add(NestedBlocksCheckBox,unchecked((int)HIDC_NESTED_BLOCKS_CHECKBOX));
			helpProvider.Add(EntireDrawingRadioBtn,unchecked((int)HIDC_ENTIRE_DRAWING_RADIOBTN));
			helpProvider.Add(XrefBlocksCheckBox,unchecked((int)HIDC_XREF_BLOCKS_CHECKBOX));
			helpProvider.Add(XrefBlockCountsCheckBox,unchecked((int)HIDC_XREF_BLOCK_COUNTS_CHECKBOX));
			helpProvider.Add(CancelBtn,unchecked((int)HIDC_CANCEL_BTN));
			helpProvider.Add(HelpBtn,unchecked((int)HIDC_HELP_BTN));
			helpProvider.Add(OKBtn,unchecked((int)HIDC_OK_BTN));
			
			// The assert reports a null template only in debug builds; in release the early return
			// below leaves m_template null.
			DebugUtil.Assert(template != null);
			
			if (template == null) return;
			
			m_template = template;

		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			if (m_template != null)
			{
				Autodesk.AutoCAD.DataExtraction.ExtractFlags extractFlags = m_template.ExtractSettings.ExtractFlags;
				// The radio pair encodes one bit: set means model-space blocks only, clear means
				// the entire drawing.
				ModelSpaceBlocksRadioBtn.Checked = ((extractFlags & Autodesk.AutoCAD.DataExtraction.ExtractFlags.ModelSpaceBlockRef) == Autodesk.AutoCAD.DataExtraction.ExtractFlags.ModelSpaceBlockRef);
				EntireDrawingRadioBtn.Checked = !ModelSpaceBlocksRadioBtn.Checked;
				// Each check box mirrors exactly one flag, tested as (flags & X) == X so the named
				// bit must be present.
				NestedBlocksCheckBox.Checked = ((extractFlags & Autodesk.AutoCAD.DataExtraction.ExtractFlags.Nested) == Autodesk.AutoCAD.DataExtraction.ExtractFlags.Nested);
				XrefBlockCountsCheckBox.Checked = ((extractFlags & Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefCombine) == Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefCombine);
				XrefBlocksCheckBox.Checked = ((extractFlags & Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefBlocks) == Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefBlocks);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on the explicit Dispose path, not from the
			// finalizer.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AdditionalSettingsDialog));
			this.BlockSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.XrefBlockCountsCheckBox = new System.Windows.Forms.CheckBox();
			this.XrefBlocksCheckBox = new System.Windows.Forms.CheckBox();
			this.NestedBlocksCheckBox = new System.Windows.Forms.CheckBox();
			this.CountSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.EntireDrawingRadioBtn = new System.Windows.Forms.RadioButton();
			this.ModelSpaceBlocksRadioBtn = new System.Windows.Forms.RadioButton();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.HelpBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.BlockSettingsGroupBox.SuspendLayout();
			this.CountSettingsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// BlockSettingsGroupBox
			// 
			this.BlockSettingsGroupBox.AccessibleDescription = resources.GetString("BlockSettingsGroupBox.AccessibleDescription");
			this.BlockSettingsGroupBox.AccessibleName = resources.GetString("BlockSettingsGroupBox.AccessibleName");
			this.BlockSettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BlockSettingsGroupBox.Anchor")));
			this.BlockSettingsGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BlockSettingsGroupBox.BackgroundImage")));
			this.BlockSettingsGroupBox.Controls.Add(this.XrefBlockCountsCheckBox);
			this.BlockSettingsGroupBox.Controls.Add(this.XrefBlocksCheckBox);
			this.BlockSettingsGroupBox.Controls.Add(this.NestedBlocksCheckBox);
			this.BlockSettingsGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BlockSettingsGroupBox.Dock")));
			this.BlockSettingsGroupBox.Enabled = ((bool)(resources.GetObject("BlockSettingsGroupBox.Enabled")));
			this.BlockSettingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BlockSettingsGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("BlockSettingsGroupBox.Font")));
			this.BlockSettingsGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BlockSettingsGroupBox.ImeMode")));
			this.BlockSettingsGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("BlockSettingsGroupBox.Location")));
			this.BlockSettingsGroupBox.Name = "BlockSettingsGroupBox";
			this.BlockSettingsGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BlockSettingsGroupBox.RightToLeft")));
			this.BlockSettingsGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("BlockSettingsGroupBox.Size")));
			this.BlockSettingsGroupBox.TabIndex = ((int)(resources.GetObject("BlockSettingsGroupBox.TabIndex")));
			this.BlockSettingsGroupBox.TabStop = false;
			this.BlockSettingsGroupBox.Text = resources.GetString("BlockSettingsGroupBox.Text");
			this.BlockSettingsGroupBox.Visible = ((bool)(resources.GetObject("BlockSettingsGroupBox.Visible")));
			// 
			// XrefBlockCountsCheckBox
			// 
			this.XrefBlockCountsCheckBox.AccessibleDescription = resources.GetString("XrefBlockCountsCheckBox.AccessibleDescription");
			this.XrefBlockCountsCheckBox.AccessibleName = resources.GetString("XrefBlockCountsCheckBox.AccessibleName");
			this.XrefBlockCountsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("XrefBlockCountsCheckBox.Anchor")));
			this.XrefBlockCountsCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("XrefBlockCountsCheckBox.Appearance")));
			this.XrefBlockCountsCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("XrefBlockCountsCheckBox.BackgroundImage")));
			this.XrefBlockCountsCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("XrefBlockCountsCheckBox.CheckAlign")));
			this.XrefBlockCountsCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("XrefBlockCountsCheckBox.Dock")));
			this.XrefBlockCountsCheckBox.Enabled = ((bool)(resources.GetObject("XrefBlockCountsCheckBox.Enabled")));
			this.XrefBlockCountsCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("XrefBlockCountsCheckBox.FlatStyle")));
			this.XrefBlockCountsCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("XrefBlockCountsCheckBox.Font")));
			this.XrefBlockCountsCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("XrefBlockCountsCheckBox.Image")));
			this.XrefBlockCountsCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("XrefBlockCountsCheckBox.ImageAlign")));
			this.XrefBlockCountsCheckBox.ImageIndex = ((int)(resources.GetObject("XrefBlockCountsCheckBox.ImageIndex")));
			this.XrefBlockCountsCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("XrefBlockCountsCheckBox.ImeMode")));
			this.XrefBlockCountsCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("XrefBlockCountsCheckBox.Location")));
			this.XrefBlockCountsCheckBox.Name = "XrefBlockCountsCheckBox";
			this.XrefBlockCountsCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("XrefBlockCountsCheckBox.RightToLeft")));
			this.XrefBlockCountsCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("XrefBlockCountsCheckBox.Size")));
			this.XrefBlockCountsCheckBox.TabIndex = ((int)(resources.GetObject("XrefBlockCountsCheckBox.TabIndex")));
			this.XrefBlockCountsCheckBox.Text = resources.GetString("XrefBlockCountsCheckBox.Text");
			this.XrefBlockCountsCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("XrefBlockCountsCheckBox.TextAlign")));
			this.XrefBlockCountsCheckBox.Visible = ((bool)(resources.GetObject("XrefBlockCountsCheckBox.Visible")));
			// 
			// XrefBlocksCheckBox
			// 
			this.XrefBlocksCheckBox.AccessibleDescription = resources.GetString("XrefBlocksCheckBox.AccessibleDescription");
			this.XrefBlocksCheckBox.AccessibleName = resources.GetString("XrefBlocksCheckBox.AccessibleName");
			this.XrefBlocksCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("XrefBlocksCheckBox.Anchor")));
			this.XrefBlocksCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("XrefBlocksCheckBox.Appearance")));
			this.XrefBlocksCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("XrefBlocksCheckBox.BackgroundImage")));
			this.XrefBlocksCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("XrefBlocksCheckBox.CheckAlign")));
			this.XrefBlocksCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("XrefBlocksCheckBox.Dock")));
			this.XrefBlocksCheckBox.Enabled = ((bool)(resources.GetObject("XrefBlocksCheckBox.Enabled")));
			this.XrefBlocksCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("XrefBlocksCheckBox.FlatStyle")));
			this.XrefBlocksCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("XrefBlocksCheckBox.Font")));
			this.XrefBlocksCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("XrefBlocksCheckBox.Image")));
			this.XrefBlocksCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("XrefBlocksCheckBox.ImageAlign")));
			this.XrefBlocksCheckBox.ImageIndex = ((int)(resources.GetObject("XrefBlocksCheckBox.ImageIndex")));
			this.XrefBlocksCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("XrefBlocksCheckBox.ImeMode")));
			this.XrefBlocksCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("XrefBlocksCheckBox.Location")));
			this.XrefBlocksCheckBox.Name = "XrefBlocksCheckBox";
			this.XrefBlocksCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("XrefBlocksCheckBox.RightToLeft")));
			this.XrefBlocksCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("XrefBlocksCheckBox.Size")));
			this.XrefBlocksCheckBox.TabIndex = ((int)(resources.GetObject("XrefBlocksCheckBox.TabIndex")));
			this.XrefBlocksCheckBox.Text = resources.GetString("XrefBlocksCheckBox.Text");
			this.XrefBlocksCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("XrefBlocksCheckBox.TextAlign")));
			this.XrefBlocksCheckBox.Visible = ((bool)(resources.GetObject("XrefBlocksCheckBox.Visible")));
			// 
			// NestedBlocksCheckBox
			// 
			this.NestedBlocksCheckBox.AccessibleDescription = resources.GetString("NestedBlocksCheckBox.AccessibleDescription");
			this.NestedBlocksCheckBox.AccessibleName = resources.GetString("NestedBlocksCheckBox.AccessibleName");
			this.NestedBlocksCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("NestedBlocksCheckBox.Anchor")));
			this.NestedBlocksCheckBox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("NestedBlocksCheckBox.Appearance")));
			this.NestedBlocksCheckBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("NestedBlocksCheckBox.BackgroundImage")));
			this.NestedBlocksCheckBox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("NestedBlocksCheckBox.CheckAlign")));
			this.NestedBlocksCheckBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("NestedBlocksCheckBox.Dock")));
			this.NestedBlocksCheckBox.Enabled = ((bool)(resources.GetObject("NestedBlocksCheckBox.Enabled")));
			this.NestedBlocksCheckBox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("NestedBlocksCheckBox.FlatStyle")));
			this.NestedBlocksCheckBox.Font = ((System.Drawing.Font)(resources.GetObject("NestedBlocksCheckBox.Font")));
			this.NestedBlocksCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("NestedBlocksCheckBox.Image")));
			this.NestedBlocksCheckBox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("NestedBlocksCheckBox.ImageAlign")));
			this.NestedBlocksCheckBox.ImageIndex = ((int)(resources.GetObject("NestedBlocksCheckBox.ImageIndex")));
			this.NestedBlocksCheckBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("NestedBlocksCheckBox.ImeMode")));
			this.NestedBlocksCheckBox.Location = ((System.Drawing.Point)(resources.GetObject("NestedBlocksCheckBox.Location")));
			this.NestedBlocksCheckBox.Name = "NestedBlocksCheckBox";
			this.NestedBlocksCheckBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("NestedBlocksCheckBox.RightToLeft")));
			this.NestedBlocksCheckBox.Size = ((System.Drawing.Size)(resources.GetObject("NestedBlocksCheckBox.Size")));
			this.NestedBlocksCheckBox.TabIndex = ((int)(resources.GetObject("NestedBlocksCheckBox.TabIndex")));
			this.NestedBlocksCheckBox.Text = resources.GetString("NestedBlocksCheckBox.Text");
			this.NestedBlocksCheckBox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("NestedBlocksCheckBox.TextAlign")));
			this.NestedBlocksCheckBox.Visible = ((bool)(resources.GetObject("NestedBlocksCheckBox.Visible")));
			// 
			// CountSettingsGroupBox
			// 
			this.CountSettingsGroupBox.AccessibleDescription = resources.GetString("CountSettingsGroupBox.AccessibleDescription");
			this.CountSettingsGroupBox.AccessibleName = resources.GetString("CountSettingsGroupBox.AccessibleName");
			this.CountSettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("CountSettingsGroupBox.Anchor")));
			this.CountSettingsGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("CountSettingsGroupBox.BackgroundImage")));
			this.CountSettingsGroupBox.Controls.Add(this.EntireDrawingRadioBtn);
			this.CountSettingsGroupBox.Controls.Add(this.ModelSpaceBlocksRadioBtn);
			this.CountSettingsGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("CountSettingsGroupBox.Dock")));
			this.CountSettingsGroupBox.Enabled = ((bool)(resources.GetObject("CountSettingsGroupBox.Enabled")));
			this.CountSettingsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CountSettingsGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("CountSettingsGroupBox.Font")));
			this.CountSettingsGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("CountSettingsGroupBox.ImeMode")));
			this.CountSettingsGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("CountSettingsGroupBox.Location")));
			this.CountSettingsGroupBox.Name = "CountSettingsGroupBox";
			this.CountSettingsGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("CountSettingsGroupBox.RightToLeft")));
			this.CountSettingsGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("CountSettingsGroupBox.Size")));
			this.CountSettingsGroupBox.TabIndex = ((int)(resources.GetObject("CountSettingsGroupBox.TabIndex")));
			this.CountSettingsGroupBox.TabStop = false;
			this.CountSettingsGroupBox.Text = resources.GetString("CountSettingsGroupBox.Text");
			this.CountSettingsGroupBox.Visible = ((bool)(resources.GetObject("CountSettingsGroupBox.Visible")));
			// 
			// EntireDrawingRadioBtn
			// 
			this.EntireDrawingRadioBtn.AccessibleDescription = resources.GetString("EntireDrawingRadioBtn.AccessibleDescription");
			this.EntireDrawingRadioBtn.AccessibleName = resources.GetString("EntireDrawingRadioBtn.AccessibleName");
			this.EntireDrawingRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("EntireDrawingRadioBtn.Anchor")));
			this.EntireDrawingRadioBtn.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("EntireDrawingRadioBtn.Appearance")));
			this.EntireDrawingRadioBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("EntireDrawingRadioBtn.BackgroundImage")));
			this.EntireDrawingRadioBtn.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("EntireDrawingRadioBtn.CheckAlign")));
			this.EntireDrawingRadioBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("EntireDrawingRadioBtn.Dock")));
			this.EntireDrawingRadioBtn.Enabled = ((bool)(resources.GetObject("EntireDrawingRadioBtn.Enabled")));
			this.EntireDrawingRadioBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("EntireDrawingRadioBtn.FlatStyle")));
			this.EntireDrawingRadioBtn.Font = ((System.Drawing.Font)(resources.GetObject("EntireDrawingRadioBtn.Font")));
			this.EntireDrawingRadioBtn.Image = ((System.Drawing.Image)(resources.GetObject("EntireDrawingRadioBtn.Image")));
			this.EntireDrawingRadioBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("EntireDrawingRadioBtn.ImageAlign")));
			this.EntireDrawingRadioBtn.ImageIndex = ((int)(resources.GetObject("EntireDrawingRadioBtn.ImageIndex")));
			this.EntireDrawingRadioBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("EntireDrawingRadioBtn.ImeMode")));
			this.EntireDrawingRadioBtn.Location = ((System.Drawing.Point)(resources.GetObject("EntireDrawingRadioBtn.Location")));
			this.EntireDrawingRadioBtn.Name = "EntireDrawingRadioBtn";
			this.EntireDrawingRadioBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("EntireDrawingRadioBtn.RightToLeft")));
			this.EntireDrawingRadioBtn.Size = ((System.Drawing.Size)(resources.GetObject("EntireDrawingRadioBtn.Size")));
			this.EntireDrawingRadioBtn.TabIndex = ((int)(resources.GetObject("EntireDrawingRadioBtn.TabIndex")));
			this.EntireDrawingRadioBtn.TabStop = true;
			this.EntireDrawingRadioBtn.Text = resources.GetString("EntireDrawingRadioBtn.Text");
			this.EntireDrawingRadioBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("EntireDrawingRadioBtn.TextAlign")));
			this.EntireDrawingRadioBtn.Visible = ((bool)(resources.GetObject("EntireDrawingRadioBtn.Visible")));
			// 
			// ModelSpaceBlocksRadioBtn
			// 
			this.ModelSpaceBlocksRadioBtn.AccessibleDescription = resources.GetString("ModelSpaceBlocksRadioBtn.AccessibleDescription");
			this.ModelSpaceBlocksRadioBtn.AccessibleName = resources.GetString("ModelSpaceBlocksRadioBtn.AccessibleName");
			this.ModelSpaceBlocksRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ModelSpaceBlocksRadioBtn.Anchor")));
			this.ModelSpaceBlocksRadioBtn.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ModelSpaceBlocksRadioBtn.Appearance")));
			this.ModelSpaceBlocksRadioBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ModelSpaceBlocksRadioBtn.BackgroundImage")));
			this.ModelSpaceBlocksRadioBtn.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ModelSpaceBlocksRadioBtn.CheckAlign")));
			this.ModelSpaceBlocksRadioBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ModelSpaceBlocksRadioBtn.Dock")));
			this.ModelSpaceBlocksRadioBtn.Enabled = ((bool)(resources.GetObject("ModelSpaceBlocksRadioBtn.Enabled")));
			this.ModelSpaceBlocksRadioBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ModelSpaceBlocksRadioBtn.FlatStyle")));
			this.ModelSpaceBlocksRadioBtn.Font = ((System.Drawing.Font)(resources.GetObject("ModelSpaceBlocksRadioBtn.Font")));
			this.ModelSpaceBlocksRadioBtn.Image = ((System.Drawing.Image)(resources.GetObject("ModelSpaceBlocksRadioBtn.Image")));
			this.ModelSpaceBlocksRadioBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ModelSpaceBlocksRadioBtn.ImageAlign")));
			this.ModelSpaceBlocksRadioBtn.ImageIndex = ((int)(resources.GetObject("ModelSpaceBlocksRadioBtn.ImageIndex")));
			this.ModelSpaceBlocksRadioBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ModelSpaceBlocksRadioBtn.ImeMode")));
			this.ModelSpaceBlocksRadioBtn.Location = ((System.Drawing.Point)(resources.GetObject("ModelSpaceBlocksRadioBtn.Location")));
			this.ModelSpaceBlocksRadioBtn.Name = "ModelSpaceBlocksRadioBtn";
			this.ModelSpaceBlocksRadioBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ModelSpaceBlocksRadioBtn.RightToLeft")));
			this.ModelSpaceBlocksRadioBtn.Size = ((System.Drawing.Size)(resources.GetObject("ModelSpaceBlocksRadioBtn.Size")));
			this.ModelSpaceBlocksRadioBtn.TabIndex = ((int)(resources.GetObject("ModelSpaceBlocksRadioBtn.TabIndex")));
			this.ModelSpaceBlocksRadioBtn.TabStop = true;
			this.ModelSpaceBlocksRadioBtn.Text = resources.GetString("ModelSpaceBlocksRadioBtn.Text");
			this.ModelSpaceBlocksRadioBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ModelSpaceBlocksRadioBtn.TextAlign")));
			this.ModelSpaceBlocksRadioBtn.Visible = ((bool)(resources.GetObject("ModelSpaceBlocksRadioBtn.Visible")));
			// 
			// CancelBtn
			// 
			this.CancelBtn.AccessibleDescription = resources.GetString("CancelBtn.AccessibleDescription");
			this.CancelBtn.AccessibleName = resources.GetString("CancelBtn.AccessibleName");
			this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("CancelBtn.Anchor")));
			this.CancelBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("CancelBtn.BackgroundImage")));
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("CancelBtn.Dock")));
			this.CancelBtn.Enabled = ((bool)(resources.GetObject("CancelBtn.Enabled")));
			this.CancelBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("CancelBtn.FlatStyle")));
			this.CancelBtn.Font = ((System.Drawing.Font)(resources.GetObject("CancelBtn.Font")));
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CancelBtn.ImageAlign")));
			this.CancelBtn.ImageIndex = ((int)(resources.GetObject("CancelBtn.ImageIndex")));
			this.CancelBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("CancelBtn.ImeMode")));
			this.CancelBtn.Location = ((System.Drawing.Point)(resources.GetObject("CancelBtn.Location")));
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("CancelBtn.RightToLeft")));
			this.CancelBtn.Size = ((System.Drawing.Size)(resources.GetObject("CancelBtn.Size")));
			this.CancelBtn.TabIndex = ((int)(resources.GetObject("CancelBtn.TabIndex")));
			this.CancelBtn.Text = resources.GetString("CancelBtn.Text");
			this.CancelBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CancelBtn.TextAlign")));
			this.CancelBtn.Visible = ((bool)(resources.GetObject("CancelBtn.Visible")));
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// HelpBtn
			// 
			this.HelpBtn.AccessibleDescription = resources.GetString("HelpBtn.AccessibleDescription");
			this.HelpBtn.AccessibleName = resources.GetString("HelpBtn.AccessibleName");
			this.HelpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("HelpBtn.Anchor")));
			this.HelpBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("HelpBtn.BackgroundImage")));
			this.HelpBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("HelpBtn.Dock")));
			this.HelpBtn.Enabled = ((bool)(resources.GetObject("HelpBtn.Enabled")));
			this.HelpBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("HelpBtn.FlatStyle")));
			this.HelpBtn.Font = ((System.Drawing.Font)(resources.GetObject("HelpBtn.Font")));
			this.HelpBtn.Image = ((System.Drawing.Image)(resources.GetObject("HelpBtn.Image")));
			this.HelpBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("HelpBtn.ImageAlign")));
			this.HelpBtn.ImageIndex = ((int)(resources.GetObject("HelpBtn.ImageIndex")));
			this.HelpBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("HelpBtn.ImeMode")));
			this.HelpBtn.Location = ((System.Drawing.Point)(resources.GetObject("HelpBtn.Location")));
			this.HelpBtn.Name = "HelpBtn";
			this.HelpBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("HelpBtn.RightToLeft")));
			this.HelpBtn.Size = ((System.Drawing.Size)(resources.GetObject("HelpBtn.Size")));
			this.HelpBtn.TabIndex = ((int)(resources.GetObject("HelpBtn.TabIndex")));
			this.HelpBtn.Text = resources.GetString("HelpBtn.Text");
			this.HelpBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("HelpBtn.TextAlign")));
			this.HelpBtn.Visible = ((bool)(resources.GetObject("HelpBtn.Visible")));
			this.HelpBtn.Click += new System.EventHandler(this.HelpBtn_Click);
			// 
			// OKBtn
			// 
			this.OKBtn.AccessibleDescription = resources.GetString("OKBtn.AccessibleDescription");
			this.OKBtn.AccessibleName = resources.GetString("OKBtn.AccessibleName");
			this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("OKBtn.Anchor")));
			this.OKBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("OKBtn.BackgroundImage")));
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("OKBtn.Dock")));
			this.OKBtn.Enabled = ((bool)(resources.GetObject("OKBtn.Enabled")));
			this.OKBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("OKBtn.FlatStyle")));
			this.OKBtn.Font = ((System.Drawing.Font)(resources.GetObject("OKBtn.Font")));
			this.OKBtn.Image = ((System.Drawing.Image)(resources.GetObject("OKBtn.Image")));
			this.OKBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OKBtn.ImageAlign")));
			this.OKBtn.ImageIndex = ((int)(resources.GetObject("OKBtn.ImageIndex")));
			this.OKBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("OKBtn.ImeMode")));
			this.OKBtn.Location = ((System.Drawing.Point)(resources.GetObject("OKBtn.Location")));
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("OKBtn.RightToLeft")));
			this.OKBtn.Size = ((System.Drawing.Size)(resources.GetObject("OKBtn.Size")));
			this.OKBtn.TabIndex = ((int)(resources.GetObject("OKBtn.TabIndex")));
			this.OKBtn.Text = resources.GetString("OKBtn.Text");
			this.OKBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OKBtn.TextAlign")));
			this.OKBtn.Visible = ((bool)(resources.GetObject("OKBtn.Visible")));
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// AdditionalSettingsDialog
			// 
			this.AcceptButton = this.OKBtn;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScale = false;
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.CancelBtn;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.HelpBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.CountSettingsGroupBox);
			this.Controls.Add(this.BlockSettingsGroupBox);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "AdditionalSettingsDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.BlockSettingsGroupBox.ResumeLayout(false);
			this.CountSettingsGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if (m_template != null)
			{
				// Starting from the current flags keeps bits this dialog does not show. For
				// example, if flags hold Nested|XrefBlocks plus an unrelated bit and only Nested
				// is unchecked, the result is XrefBlocks plus that unrelated bit.
				Autodesk.AutoCAD.DataExtraction.ExtractFlags extractFlags = m_template.ExtractSettings.ExtractFlags;
				if (ModelSpaceBlocksRadioBtn.Checked)
					extractFlags |= Autodesk.AutoCAD.DataExtraction.ExtractFlags.ModelSpaceBlockRef;
				else
					extractFlags &= ~Autodesk.AutoCAD.DataExtraction.ExtractFlags.ModelSpaceBlockRef;
				if (NestedBlocksCheckBox.Checked)
					extractFlags |= Autodesk.AutoCAD.DataExtraction.ExtractFlags.Nested;
				else
					extractFlags &= ~Autodesk.AutoCAD.DataExtraction.ExtractFlags.Nested;
				if (XrefBlockCountsCheckBox.Checked)
					extractFlags |= Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefCombine;
				else
					extractFlags &= ~Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefCombine;
				if (XrefBlocksCheckBox.Checked)
					extractFlags |= Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefBlocks;
				else
					extractFlags &= ~Autodesk.AutoCAD.DataExtraction.ExtractFlags.XrefBlocks;
				// extractFlags is a local enum value, so the edits reach the template only through
				// this assignment.
				m_template.ExtractSettings.ExtractFlags = extractFlags;
			}
			// Setting DialogResult on a modal form closes it and returns OK from ShowDialog.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void HelpBtn_Click(object sender, System.EventArgs e)
		{
			// Opens the topic for this dialog from HelpFile.
			helpProvider.InvokeHelp(HelpFile,"AttributeExtractionAdditionalSettingsDialog");
		}
	}
}
