/*
 * Lets the user pick where data is extracted from: the current drawing, objects selected in it, or
 * a list of drawing and sheet set files. DoDataExchange copies the template's extract settings
 * into the radio buttons and list when the panel is shown, and writes the choice back when the
 * user moves to another panel. EnableDisableControls shows the list view for the checked mode and
 * turns the wizard's Next button on or off. OnParentChanged stores a hash of the panel state in
 * m_dlgState. TryNext compares that hash with the current state so extraction reruns only when
 * something changed, and sets it to zero after a failure.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtractionUI;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Wizard panel for choosing the drawings to extract data from.
	/// </summary>
	public class SelectDrawingsPanel : WizardPanelWithNavigation
	{
		/// <summary>
		/// Multi-select file dialog built once in the constructor and reused for each browse,
		/// including the reopenings after an error in SelectDrawingsBtn_Click.
		/// </summary>
		private Autodesk.AutoCAD.Windows.OpenFileDialog sdlgOpenFile;
		/// <summary>
		/// Holds the single current-drawing entry shown in current-drawing and select-objects
		/// modes; DrawingsListView holds the user's files in selected-drawings mode.
		/// </summary>
		private ToolTipListView CurrentDrawingList;
		private ToolTip toolTip1;
		private Panel panelDataSource;
		private ImageList smallImageList1;
		private Label ClickToBrowseLabel;
		private Button SelectDrawingsBtn;
		private RadioButton SelectObjectsRadioButton;
		private Button SeparatorLineButton;
		private RadioButton CurrentDrawingRadioBtn;
		private RadioButton SelectedDrawingsRadioBtn;
		private Label SelectBlocksLabel;
		private ImageList selectBlocksImage;
		private GroupBox DataSourceGroupBox;
		private ImageButton SelectBlocksBtn;
		private Label SourceViewLabel;
		private Button AdditionalSettingsBtn;
		private ToolTipListView DrawingsListView;
		private ContextMenu contextMenu;
		private MenuItem menuRemove;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		// to help us determine if something changed within this panel
		//
		private int m_dlgState = 0;

		[DllImport("User32.dll")]
		private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

		/// <summary>
		/// Constructor
		/// </summary>
		public SelectDrawingsPanel(WizardManager wManager, String name, String previous, String next, Boolean finish, Boolean banner)
			: base (wManager, name, previous, next, finish, banner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Reset the menu items
			menuRemove.Enabled = false;

			// Set context menus
			DrawingsListView.ContextMenu = contextMenu;
			// Both list views share one menu, but menuRemove_Click only removes items from
			// DrawingsListView.
			CurrentDrawingList.ContextMenu = contextMenu;

			// Add a column to the ListViews
			DrawingsListView.Columns.Add(
				"", (DrawingsListView.Width
				- (SystemInformation.VerticalScrollBarWidth
				- smallImageList1.ImageSize.Width - 5)),
				HorizontalAlignment.Left);

			// Initial width is list width minus (scrollbar width − icon width − 5); with 300, 17
			// and 16 that is 300 − (−4) = 304. ResizeListViewColumns later replaces it with a
			// width fitted to the longest entry.
			CurrentDrawingList.Columns.Add(
				"", (CurrentDrawingList.Width
				- (SystemInformation.VerticalScrollBarWidth
				- smallImageList1.ImageSize.Width - 5)),
				HorizontalAlignment.Left);

			// Set up file dialog
			//
			Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags ofdFlags =
				Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.AllowMultiple |
				Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DoNotTransferRemoteFiles |
				Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.ForceDefaultFolder;

			string defaultFolder =
				Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// Ensures a trailing separator, as done for DWGPREFIX below.
			if (!defaultFolder.EndsWith("\\"))
				defaultFolder += "\\";

			// The filter admits .dwg and .dst files; SelectDrawingsBtn_Click treats any .dst file
			// as a sheet set.
			sdlgOpenFile = new Autodesk.AutoCAD.Windows.OpenFileDialog(
				LocalResources.GetString("Select Files"),
				defaultFolder,
				"dwg;dst",
				"AcDxSelectDrawings",
				ofdFlags);

			// Add the current drawing to the FileList

			string dwgName
			=	Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("DWGNAME") as string;

			// DWGPREFIX gives the folder and DWGNAME the file name; joined they form the full path
			// listed in CurrentDrawingList.
			string dwgPath
			=	Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("DWGPREFIX") as string;

			// Without the separator the folder and name would run together into a wrong path.
			if (!dwgPath.EndsWith("\\"))
				dwgPath = dwgPath + "\\";

			// Add file to listview
			//
			CurrentDrawingList.Items.Add(dwgPath + dwgName, 0);

			// Loads the template's saved choice into the controls; OnParentChanged repeats this
			// each time the panel is shown.
			DoDataExchange(false);
		}

		/// <summary> 
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectDrawingsPanel));
			this.SourceViewLabel = new System.Windows.Forms.Label();
			this.DataSourceGroupBox = new System.Windows.Forms.GroupBox();
			this.ClickToBrowseLabel = new System.Windows.Forms.Label();
			this.SelectDrawingsBtn = new System.Windows.Forms.Button();
			this.SelectBlocksLabel = new System.Windows.Forms.Label();
			this.SelectBlocksBtn = new ImageButton();
			this.selectBlocksImage = new System.Windows.Forms.ImageList(this.components);
			this.panelDataSource = new System.Windows.Forms.Panel();
			this.SelectObjectsRadioButton = new System.Windows.Forms.RadioButton();
			this.SelectedDrawingsRadioBtn = new System.Windows.Forms.RadioButton();
			this.CurrentDrawingRadioBtn = new System.Windows.Forms.RadioButton();
			this.smallImageList1 = new System.Windows.Forms.ImageList(this.components);
			this.DrawingsListView = new Autodesk.AutoCAD.DataExtractionUI.ToolTipListView();
			this.AdditionalSettingsBtn = new System.Windows.Forms.Button();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuRemove = new System.Windows.Forms.MenuItem();
			this.CurrentDrawingList = new Autodesk.AutoCAD.DataExtractionUI.ToolTipListView();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SeparatorLineButton = new System.Windows.Forms.Button();
			this.DataSourceGroupBox.SuspendLayout();
			this.panelDataSource.SuspendLayout();
			this.SuspendLayout();
			// 
			// SourceViewLabel
			// 
			this.SourceViewLabel.AccessibleDescription = resources.GetString("SourceViewLabel.AccessibleDescription");
			this.SourceViewLabel.AccessibleName = resources.GetString("SourceViewLabel.AccessibleName");
			this.SourceViewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SourceViewLabel.Anchor")));
			this.SourceViewLabel.AutoSize = ((bool)(resources.GetObject("SourceViewLabel.AutoSize")));
			this.SourceViewLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SourceViewLabel.Dock")));
			this.SourceViewLabel.Enabled = ((bool)(resources.GetObject("SourceViewLabel.Enabled")));
			this.SourceViewLabel.Font = ((System.Drawing.Font)(resources.GetObject("SourceViewLabel.Font")));
			this.SourceViewLabel.Image = ((System.Drawing.Image)(resources.GetObject("SourceViewLabel.Image")));
			this.SourceViewLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SourceViewLabel.ImageAlign")));
			this.SourceViewLabel.ImageIndex = ((int)(resources.GetObject("SourceViewLabel.ImageIndex")));
			this.SourceViewLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SourceViewLabel.ImeMode")));
			this.SourceViewLabel.Location = ((System.Drawing.Point)(resources.GetObject("SourceViewLabel.Location")));
			this.SourceViewLabel.Name = "SourceViewLabel";
			this.SourceViewLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SourceViewLabel.RightToLeft")));
			this.SourceViewLabel.Size = ((System.Drawing.Size)(resources.GetObject("SourceViewLabel.Size")));
			this.SourceViewLabel.TabIndex = ((int)(resources.GetObject("SourceViewLabel.TabIndex")));
			this.SourceViewLabel.Text = resources.GetString("SourceViewLabel.Text");
			this.SourceViewLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SourceViewLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.SourceViewLabel, resources.GetString("SourceViewLabel.ToolTip"));
			this.SourceViewLabel.Visible = ((bool)(resources.GetObject("SourceViewLabel.Visible")));
			// 
			// DataSourceGroupBox
			// 
			this.DataSourceGroupBox.AccessibleDescription = resources.GetString("DataSourceGroupBox.AccessibleDescription");
			this.DataSourceGroupBox.AccessibleName = resources.GetString("DataSourceGroupBox.AccessibleName");
			this.DataSourceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("DataSourceGroupBox.Anchor")));
			this.DataSourceGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("DataSourceGroupBox.BackgroundImage")));
			this.DataSourceGroupBox.Controls.Add(this.ClickToBrowseLabel);
			this.DataSourceGroupBox.Controls.Add(this.SelectDrawingsBtn);
			this.DataSourceGroupBox.Controls.Add(this.SelectBlocksLabel);
			this.DataSourceGroupBox.Controls.Add(this.SelectBlocksBtn);
			this.DataSourceGroupBox.Controls.Add(this.panelDataSource);
			this.DataSourceGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("DataSourceGroupBox.Dock")));
			this.DataSourceGroupBox.Enabled = ((bool)(resources.GetObject("DataSourceGroupBox.Enabled")));
			this.DataSourceGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DataSourceGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("DataSourceGroupBox.Font")));
			this.DataSourceGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("DataSourceGroupBox.ImeMode")));
			this.DataSourceGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("DataSourceGroupBox.Location")));
			this.DataSourceGroupBox.Name = "DataSourceGroupBox";
			this.DataSourceGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("DataSourceGroupBox.RightToLeft")));
			this.DataSourceGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("DataSourceGroupBox.Size")));
			this.DataSourceGroupBox.TabIndex = ((int)(resources.GetObject("DataSourceGroupBox.TabIndex")));
			this.DataSourceGroupBox.TabStop = false;
			this.DataSourceGroupBox.Text = resources.GetString("DataSourceGroupBox.Text");
			this.toolTip1.SetToolTip(this.DataSourceGroupBox, resources.GetString("DataSourceGroupBox.ToolTip"));
			this.DataSourceGroupBox.Visible = ((bool)(resources.GetObject("DataSourceGroupBox.Visible")));
			// 
			// ClickToBrowseLabel
			// 
			this.ClickToBrowseLabel.AccessibleDescription = resources.GetString("ClickToBrowseLabel.AccessibleDescription");
			this.ClickToBrowseLabel.AccessibleName = resources.GetString("ClickToBrowseLabel.AccessibleName");
			this.ClickToBrowseLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ClickToBrowseLabel.Anchor")));
			this.ClickToBrowseLabel.AutoSize = ((bool)(resources.GetObject("ClickToBrowseLabel.AutoSize")));
			this.ClickToBrowseLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ClickToBrowseLabel.Dock")));
			this.ClickToBrowseLabel.Enabled = ((bool)(resources.GetObject("ClickToBrowseLabel.Enabled")));
			this.ClickToBrowseLabel.Font = ((System.Drawing.Font)(resources.GetObject("ClickToBrowseLabel.Font")));
			this.ClickToBrowseLabel.Image = ((System.Drawing.Image)(resources.GetObject("ClickToBrowseLabel.Image")));
			this.ClickToBrowseLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ClickToBrowseLabel.ImageAlign")));
			this.ClickToBrowseLabel.ImageIndex = ((int)(resources.GetObject("ClickToBrowseLabel.ImageIndex")));
			this.ClickToBrowseLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ClickToBrowseLabel.ImeMode")));
			this.ClickToBrowseLabel.Location = ((System.Drawing.Point)(resources.GetObject("ClickToBrowseLabel.Location")));
			this.ClickToBrowseLabel.Name = "ClickToBrowseLabel";
			this.ClickToBrowseLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ClickToBrowseLabel.RightToLeft")));
			this.ClickToBrowseLabel.Size = ((System.Drawing.Size)(resources.GetObject("ClickToBrowseLabel.Size")));
			this.ClickToBrowseLabel.TabIndex = ((int)(resources.GetObject("ClickToBrowseLabel.TabIndex")));
			this.ClickToBrowseLabel.Text = resources.GetString("ClickToBrowseLabel.Text");
			this.ClickToBrowseLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ClickToBrowseLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.ClickToBrowseLabel, resources.GetString("ClickToBrowseLabel.ToolTip"));
			this.ClickToBrowseLabel.Visible = ((bool)(resources.GetObject("ClickToBrowseLabel.Visible")));
			// 
			// SelectDrawingsBtn
			// 
			this.SelectDrawingsBtn.AccessibleDescription = resources.GetString("SelectDrawingsBtn.AccessibleDescription");
			this.SelectDrawingsBtn.AccessibleName = resources.GetString("SelectDrawingsBtn.AccessibleName");
			this.SelectDrawingsBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SelectDrawingsBtn.Anchor")));
			this.SelectDrawingsBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SelectDrawingsBtn.BackgroundImage")));
			this.SelectDrawingsBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SelectDrawingsBtn.Dock")));
			this.SelectDrawingsBtn.Enabled = ((bool)(resources.GetObject("SelectDrawingsBtn.Enabled")));
			this.SelectDrawingsBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("SelectDrawingsBtn.FlatStyle")));
			this.SelectDrawingsBtn.Font = ((System.Drawing.Font)(resources.GetObject("SelectDrawingsBtn.Font")));
			this.SelectDrawingsBtn.Image = ((System.Drawing.Image)(resources.GetObject("SelectDrawingsBtn.Image")));
			this.SelectDrawingsBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectDrawingsBtn.ImageAlign")));
			this.SelectDrawingsBtn.ImageIndex = ((int)(resources.GetObject("SelectDrawingsBtn.ImageIndex")));
			this.SelectDrawingsBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SelectDrawingsBtn.ImeMode")));
			this.SelectDrawingsBtn.Location = ((System.Drawing.Point)(resources.GetObject("SelectDrawingsBtn.Location")));
			this.SelectDrawingsBtn.Name = "SelectDrawingsBtn";
			this.SelectDrawingsBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SelectDrawingsBtn.RightToLeft")));
			this.SelectDrawingsBtn.Size = ((System.Drawing.Size)(resources.GetObject("SelectDrawingsBtn.Size")));
			this.SelectDrawingsBtn.TabIndex = ((int)(resources.GetObject("SelectDrawingsBtn.TabIndex")));
			this.SelectDrawingsBtn.Text = resources.GetString("SelectDrawingsBtn.Text");
			this.SelectDrawingsBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectDrawingsBtn.TextAlign")));
			this.toolTip1.SetToolTip(this.SelectDrawingsBtn, resources.GetString("SelectDrawingsBtn.ToolTip"));
			this.SelectDrawingsBtn.Visible = ((bool)(resources.GetObject("SelectDrawingsBtn.Visible")));
			this.SelectDrawingsBtn.Click += new System.EventHandler(SelectDrawingsBtn_Click);
			// 
			// SelectBlocksLabel
			// 
			this.SelectBlocksLabel.AccessibleDescription = resources.GetString("SelectBlocksLabel.AccessibleDescription");
			this.SelectBlocksLabel.AccessibleName = resources.GetString("SelectBlocksLabel.AccessibleName");
			this.SelectBlocksLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SelectBlocksLabel.Anchor")));
			this.SelectBlocksLabel.AutoSize = ((bool)(resources.GetObject("SelectBlocksLabel.AutoSize")));
			this.SelectBlocksLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SelectBlocksLabel.Dock")));
			this.SelectBlocksLabel.Enabled = ((bool)(resources.GetObject("SelectBlocksLabel.Enabled")));
			this.SelectBlocksLabel.Font = ((System.Drawing.Font)(resources.GetObject("SelectBlocksLabel.Font")));
			this.SelectBlocksLabel.Image = ((System.Drawing.Image)(resources.GetObject("SelectBlocksLabel.Image")));
			this.SelectBlocksLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectBlocksLabel.ImageAlign")));
			this.SelectBlocksLabel.ImageIndex = ((int)(resources.GetObject("SelectBlocksLabel.ImageIndex")));
			this.SelectBlocksLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SelectBlocksLabel.ImeMode")));
			this.SelectBlocksLabel.Location = ((System.Drawing.Point)(resources.GetObject("SelectBlocksLabel.Location")));
			this.SelectBlocksLabel.Name = "SelectBlocksLabel";
			this.SelectBlocksLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SelectBlocksLabel.RightToLeft")));
			this.SelectBlocksLabel.Size = ((System.Drawing.Size)(resources.GetObject("SelectBlocksLabel.Size")));
			this.SelectBlocksLabel.TabIndex = ((int)(resources.GetObject("SelectBlocksLabel.TabIndex")));
			this.SelectBlocksLabel.Text = resources.GetString("SelectBlocksLabel.Text");
			this.SelectBlocksLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectBlocksLabel.TextAlign")));
			this.toolTip1.SetToolTip(this.SelectBlocksLabel, resources.GetString("SelectBlocksLabel.ToolTip"));
			this.SelectBlocksLabel.Visible = ((bool)(resources.GetObject("SelectBlocksLabel.Visible")));
			// 
			// SelectBlocksBtn
			// 
			this.SelectBlocksBtn.AccessibleDescription = resources.GetString("SelectBlocksBtn.AccessibleDescription");
			this.SelectBlocksBtn.AccessibleName = resources.GetString("SelectBlocksBtn.AccessibleName");
			this.SelectBlocksBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SelectBlocksBtn.Anchor")));
			this.SelectBlocksBtn.BackColor = System.Drawing.SystemColors.Control;
			this.SelectBlocksBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SelectBlocksBtn.BackgroundImage")));
			this.SelectBlocksBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SelectBlocksBtn.Dock")));
			this.SelectBlocksBtn.Enabled = ((bool)(resources.GetObject("SelectBlocksBtn.Enabled")));
			this.SelectBlocksBtn.Font = ((System.Drawing.Font)(resources.GetObject("SelectBlocksBtn.Font")));
			System.Drawing.Bitmap normal=(Bitmap)resources.GetObject("SelectBlocksBtn.Image"); 
			System.Drawing.Bitmap disabled=(Bitmap)resources.GetObject("SelectBlocksBtn.ImageDis");
			this.SelectBlocksBtn.SetImage(normal,normal,normal,disabled,normal);

			this.SelectBlocksBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SelectBlocksBtn.ImeMode")));
			this.SelectBlocksBtn.Location = ((System.Drawing.Point)(resources.GetObject("SelectBlocksBtn.Location")));
			this.SelectBlocksBtn.Name = "SelectBlocksBtn";
			this.SelectBlocksBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SelectBlocksBtn.RightToLeft")));
			this.SelectBlocksBtn.Size = ((System.Drawing.Size)(resources.GetObject("SelectBlocksBtn.Size")));
			this.SelectBlocksBtn.TabIndex = ((int)(resources.GetObject("SelectBlocksBtn.TabIndex")));
			this.SelectBlocksBtn.Text = resources.GetString("SelectBlocksBtn.Text");
			this.SelectBlocksBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectBlocksBtn.TextAlign")));
			this.toolTip1.SetToolTip(this.SelectBlocksBtn, resources.GetString("SelectBlocksBtn.ToolTip"));
			this.SelectBlocksBtn.Visible = ((bool)(resources.GetObject("SelectBlocksBtn.Visible")));
			this.SelectBlocksBtn.Click += new System.EventHandler(this.SelectBlocksBtn_Click);
			// 
			// selectBlocksImage
			// 
			this.selectBlocksImage.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.selectBlocksImage.ImageSize = ((System.Drawing.Size)(resources.GetObject("selectBlocksImage.ImageSize")));
			this.selectBlocksImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("selectBlocksImage.ImageStream")));
			this.selectBlocksImage.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// panelDataSource
			// 
			this.panelDataSource.AccessibleDescription = resources.GetString("panelDataSource.AccessibleDescription");
			this.panelDataSource.AccessibleName = resources.GetString("panelDataSource.AccessibleName");
			this.panelDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelDataSource.Anchor")));
			this.panelDataSource.AutoScroll = ((bool)(resources.GetObject("panelDataSource.AutoScroll")));
			this.panelDataSource.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelDataSource.AutoScrollMargin")));
			this.panelDataSource.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelDataSource.AutoScrollMinSize")));
			this.panelDataSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelDataSource.BackgroundImage")));
			this.panelDataSource.Controls.Add(this.SelectObjectsRadioButton);
			this.panelDataSource.Controls.Add(this.SelectedDrawingsRadioBtn);
			this.panelDataSource.Controls.Add(this.CurrentDrawingRadioBtn);
			this.panelDataSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelDataSource.Dock")));
			this.panelDataSource.Enabled = ((bool)(resources.GetObject("panelDataSource.Enabled")));
			this.panelDataSource.Font = ((System.Drawing.Font)(resources.GetObject("panelDataSource.Font")));
			this.panelDataSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelDataSource.ImeMode")));
			this.panelDataSource.Location = ((System.Drawing.Point)(resources.GetObject("panelDataSource.Location")));
			this.panelDataSource.Name = "panelDataSource";
			this.panelDataSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelDataSource.RightToLeft")));
			this.panelDataSource.Size = ((System.Drawing.Size)(resources.GetObject("panelDataSource.Size")));
			this.panelDataSource.TabIndex = ((int)(resources.GetObject("panelDataSource.TabIndex")));
			this.panelDataSource.Text = resources.GetString("panelDataSource.Text");
			this.toolTip1.SetToolTip(this.panelDataSource, resources.GetString("panelDataSource.ToolTip"));
			this.panelDataSource.Visible = ((bool)(resources.GetObject("panelDataSource.Visible")));
			// 
			// SelectObjectsRadioButton
			// 
			this.SelectObjectsRadioButton.AccessibleDescription = resources.GetString("SelectObjectsRadioButton.AccessibleDescription");
			this.SelectObjectsRadioButton.AccessibleName = resources.GetString("SelectObjectsRadioButton.AccessibleName");
			this.SelectObjectsRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SelectObjectsRadioButton.Anchor")));
			this.SelectObjectsRadioButton.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("SelectObjectsRadioButton.Appearance")));
			this.SelectObjectsRadioButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SelectObjectsRadioButton.BackgroundImage")));
			this.SelectObjectsRadioButton.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectObjectsRadioButton.CheckAlign")));
			this.SelectObjectsRadioButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SelectObjectsRadioButton.Dock")));
			this.SelectObjectsRadioButton.Enabled = ((bool)(resources.GetObject("SelectObjectsRadioButton.Enabled")));
			this.SelectObjectsRadioButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("SelectObjectsRadioButton.FlatStyle")));
			this.SelectObjectsRadioButton.Font = ((System.Drawing.Font)(resources.GetObject("SelectObjectsRadioButton.Font")));
			this.SelectObjectsRadioButton.Image = ((System.Drawing.Image)(resources.GetObject("SelectObjectsRadioButton.Image")));
			this.SelectObjectsRadioButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectObjectsRadioButton.ImageAlign")));
			this.SelectObjectsRadioButton.ImageIndex = ((int)(resources.GetObject("SelectObjectsRadioButton.ImageIndex")));
			this.SelectObjectsRadioButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SelectObjectsRadioButton.ImeMode")));
			this.SelectObjectsRadioButton.Location = ((System.Drawing.Point)(resources.GetObject("SelectObjectsRadioButton.Location")));
			this.SelectObjectsRadioButton.Name = "SelectObjectsRadioButton";
			this.SelectObjectsRadioButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SelectObjectsRadioButton.RightToLeft")));
			this.SelectObjectsRadioButton.Size = ((System.Drawing.Size)(resources.GetObject("SelectObjectsRadioButton.Size")));
			this.SelectObjectsRadioButton.TabIndex = ((int)(resources.GetObject("SelectObjectsRadioButton.TabIndex")));
			this.SelectObjectsRadioButton.Text = resources.GetString("SelectObjectsRadioButton.Text");
			this.SelectObjectsRadioButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectObjectsRadioButton.TextAlign")));
			this.toolTip1.SetToolTip(this.SelectObjectsRadioButton, resources.GetString("SelectObjectsRadioButton.ToolTip"));
			this.SelectObjectsRadioButton.Visible = ((bool)(resources.GetObject("SelectObjectsRadioButton.Visible")));
			this.SelectObjectsRadioButton.CheckedChanged += new System.EventHandler(this.RadioBtn_CheckedChanged);
			// 
			// SelectedDrawingsRadioBtn
			// 
			this.SelectedDrawingsRadioBtn.AccessibleDescription = resources.GetString("SelectedDrawingsRadioBtn.AccessibleDescription");
			this.SelectedDrawingsRadioBtn.AccessibleName = resources.GetString("SelectedDrawingsRadioBtn.AccessibleName");
			this.SelectedDrawingsRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SelectedDrawingsRadioBtn.Anchor")));
			this.SelectedDrawingsRadioBtn.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("SelectedDrawingsRadioBtn.Appearance")));
			this.SelectedDrawingsRadioBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SelectedDrawingsRadioBtn.BackgroundImage")));
			this.SelectedDrawingsRadioBtn.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectedDrawingsRadioBtn.CheckAlign")));
			this.SelectedDrawingsRadioBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SelectedDrawingsRadioBtn.Dock")));
			this.SelectedDrawingsRadioBtn.Enabled = ((bool)(resources.GetObject("SelectedDrawingsRadioBtn.Enabled")));
			this.SelectedDrawingsRadioBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("SelectedDrawingsRadioBtn.FlatStyle")));
			this.SelectedDrawingsRadioBtn.Font = ((System.Drawing.Font)(resources.GetObject("SelectedDrawingsRadioBtn.Font")));
			this.SelectedDrawingsRadioBtn.Image = ((System.Drawing.Image)(resources.GetObject("SelectedDrawingsRadioBtn.Image")));
			this.SelectedDrawingsRadioBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectedDrawingsRadioBtn.ImageAlign")));
			this.SelectedDrawingsRadioBtn.ImageIndex = ((int)(resources.GetObject("SelectedDrawingsRadioBtn.ImageIndex")));
			this.SelectedDrawingsRadioBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SelectedDrawingsRadioBtn.ImeMode")));
			this.SelectedDrawingsRadioBtn.Location = ((System.Drawing.Point)(resources.GetObject("SelectedDrawingsRadioBtn.Location")));
			this.SelectedDrawingsRadioBtn.Name = "SelectedDrawingsRadioBtn";
			this.SelectedDrawingsRadioBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SelectedDrawingsRadioBtn.RightToLeft")));
			this.SelectedDrawingsRadioBtn.Size = ((System.Drawing.Size)(resources.GetObject("SelectedDrawingsRadioBtn.Size")));
			this.SelectedDrawingsRadioBtn.TabIndex = ((int)(resources.GetObject("SelectedDrawingsRadioBtn.TabIndex")));
			this.SelectedDrawingsRadioBtn.Text = resources.GetString("SelectedDrawingsRadioBtn.Text");
			this.SelectedDrawingsRadioBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SelectedDrawingsRadioBtn.TextAlign")));
			this.toolTip1.SetToolTip(this.SelectedDrawingsRadioBtn, resources.GetString("SelectedDrawingsRadioBtn.ToolTip"));
			this.SelectedDrawingsRadioBtn.Visible = ((bool)(resources.GetObject("SelectedDrawingsRadioBtn.Visible")));
			this.SelectedDrawingsRadioBtn.CheckedChanged += new System.EventHandler(this.RadioBtn_CheckedChanged);
			// 
			// CurrentDrawingRadioBtn
			// 
			this.CurrentDrawingRadioBtn.AccessibleDescription = resources.GetString("CurrentDrawingRadioBtn.AccessibleDescription");
			this.CurrentDrawingRadioBtn.AccessibleName = resources.GetString("CurrentDrawingRadioBtn.AccessibleName");
			this.CurrentDrawingRadioBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("CurrentDrawingRadioBtn.Anchor")));
			this.CurrentDrawingRadioBtn.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("CurrentDrawingRadioBtn.Appearance")));
			this.CurrentDrawingRadioBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("CurrentDrawingRadioBtn.BackgroundImage")));
			this.CurrentDrawingRadioBtn.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CurrentDrawingRadioBtn.CheckAlign")));
			this.CurrentDrawingRadioBtn.Checked = true;
			this.CurrentDrawingRadioBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("CurrentDrawingRadioBtn.Dock")));
			this.CurrentDrawingRadioBtn.Enabled = ((bool)(resources.GetObject("CurrentDrawingRadioBtn.Enabled")));
			this.CurrentDrawingRadioBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("CurrentDrawingRadioBtn.FlatStyle")));
			this.CurrentDrawingRadioBtn.Font = ((System.Drawing.Font)(resources.GetObject("CurrentDrawingRadioBtn.Font")));
			this.CurrentDrawingRadioBtn.Image = ((System.Drawing.Image)(resources.GetObject("CurrentDrawingRadioBtn.Image")));
			this.CurrentDrawingRadioBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CurrentDrawingRadioBtn.ImageAlign")));
			this.CurrentDrawingRadioBtn.ImageIndex = ((int)(resources.GetObject("CurrentDrawingRadioBtn.ImageIndex")));
			this.CurrentDrawingRadioBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("CurrentDrawingRadioBtn.ImeMode")));
			this.CurrentDrawingRadioBtn.Location = ((System.Drawing.Point)(resources.GetObject("CurrentDrawingRadioBtn.Location")));
			this.CurrentDrawingRadioBtn.Name = "CurrentDrawingRadioBtn";
			this.CurrentDrawingRadioBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("CurrentDrawingRadioBtn.RightToLeft")));
			this.CurrentDrawingRadioBtn.Size = ((System.Drawing.Size)(resources.GetObject("CurrentDrawingRadioBtn.Size")));
			this.CurrentDrawingRadioBtn.TabIndex = ((int)(resources.GetObject("CurrentDrawingRadioBtn.TabIndex")));
			this.CurrentDrawingRadioBtn.TabStop = true;
			this.CurrentDrawingRadioBtn.Text = resources.GetString("CurrentDrawingRadioBtn.Text");
			this.CurrentDrawingRadioBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CurrentDrawingRadioBtn.TextAlign")));
			this.toolTip1.SetToolTip(this.CurrentDrawingRadioBtn, resources.GetString("CurrentDrawingRadioBtn.ToolTip"));
			this.CurrentDrawingRadioBtn.Visible = ((bool)(resources.GetObject("CurrentDrawingRadioBtn.Visible")));
			this.CurrentDrawingRadioBtn.CheckedChanged += new System.EventHandler(this.RadioBtn_CheckedChanged);
			// 
			// smallImageList1
			// 
			this.smallImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.smallImageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("smallImageList1.ImageSize")));
			this.smallImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList1.ImageStream")));
			this.smallImageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DrawingsListView
			// 
			this.DrawingsListView.AccessibleDescription = resources.GetString("DrawingsListView.AccessibleDescription");
			this.DrawingsListView.AccessibleName = resources.GetString("DrawingsListView.AccessibleName");
			this.DrawingsListView.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("DrawingsListView.Alignment")));
			this.DrawingsListView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("DrawingsListView.Anchor")));
			this.DrawingsListView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("DrawingsListView.BackgroundImage")));
			this.DrawingsListView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("DrawingsListView.Dock")));
			this.DrawingsListView.Enabled = ((bool)(resources.GetObject("DrawingsListView.Enabled")));
			this.DrawingsListView.Font = ((System.Drawing.Font)(resources.GetObject("DrawingsListView.Font")));
			this.DrawingsListView.FullRowSelect = true;
			this.DrawingsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.DrawingsListView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("DrawingsListView.ImeMode")));
			this.DrawingsListView.LabelWrap = ((bool)(resources.GetObject("DrawingsListView.LabelWrap")));
			this.DrawingsListView.Location = ((System.Drawing.Point)(resources.GetObject("DrawingsListView.Location")));
			this.DrawingsListView.Name = "DrawingsListView";
			this.DrawingsListView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("DrawingsListView.RightToLeft")));
			this.DrawingsListView.Scrollable = true;
			this.DrawingsListView.Size = ((System.Drawing.Size)(resources.GetObject("DrawingsListView.Size")));
			this.DrawingsListView.SmallImageList = this.smallImageList1;
			this.DrawingsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.DrawingsListView.TabIndex = ((int)(resources.GetObject("DrawingsListView.TabIndex")));
			this.DrawingsListView.Text = resources.GetString("DrawingsListView.Text");
			this.toolTip1.SetToolTip(this.DrawingsListView, resources.GetString("DrawingsListView.ToolTip"));
			this.DrawingsListView.View = System.Windows.Forms.View.Details;
			this.DrawingsListView.Visible = ((bool)(resources.GetObject("DrawingsListView.Visible")));
			this.DrawingsListView.SelectedIndexChanged += new System.EventHandler(this.DrawingsListView_SelectedIndexChanged);
			// 
			// AdditionalSettingsBtn
			// 
			this.AdditionalSettingsBtn.AccessibleDescription = resources.GetString("AdditionalSettingsBtn.AccessibleDescription");
			this.AdditionalSettingsBtn.AccessibleName = resources.GetString("AdditionalSettingsBtn.AccessibleName");
			this.AdditionalSettingsBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("AdditionalSettingsBtn.Anchor")));
			this.AdditionalSettingsBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("AdditionalSettingsBtn.BackgroundImage")));
			this.AdditionalSettingsBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("AdditionalSettingsBtn.Dock")));
			this.AdditionalSettingsBtn.Enabled = ((bool)(resources.GetObject("AdditionalSettingsBtn.Enabled")));
			this.AdditionalSettingsBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("AdditionalSettingsBtn.FlatStyle")));
			this.AdditionalSettingsBtn.Font = ((System.Drawing.Font)(resources.GetObject("AdditionalSettingsBtn.Font")));
			this.AdditionalSettingsBtn.Image = ((System.Drawing.Image)(resources.GetObject("AdditionalSettingsBtn.Image")));
			this.AdditionalSettingsBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("AdditionalSettingsBtn.ImageAlign")));
			this.AdditionalSettingsBtn.ImageIndex = ((int)(resources.GetObject("AdditionalSettingsBtn.ImageIndex")));
			this.AdditionalSettingsBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("AdditionalSettingsBtn.ImeMode")));
			this.AdditionalSettingsBtn.Location = ((System.Drawing.Point)(resources.GetObject("AdditionalSettingsBtn.Location")));
			this.AdditionalSettingsBtn.Name = "AdditionalSettingsBtn";
			this.AdditionalSettingsBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("AdditionalSettingsBtn.RightToLeft")));
			this.AdditionalSettingsBtn.Size = ((System.Drawing.Size)(resources.GetObject("AdditionalSettingsBtn.Size")));
			this.AdditionalSettingsBtn.TabIndex = ((int)(resources.GetObject("AdditionalSettingsBtn.TabIndex")));
			this.AdditionalSettingsBtn.Text = resources.GetString("AdditionalSettingsBtn.Text");
			this.AdditionalSettingsBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("AdditionalSettingsBtn.TextAlign")));
			this.toolTip1.SetToolTip(this.AdditionalSettingsBtn, resources.GetString("AdditionalSettingsBtn.ToolTip"));
			this.AdditionalSettingsBtn.Visible = ((bool)(resources.GetObject("AdditionalSettingsBtn.Visible")));
			this.AdditionalSettingsBtn.Click += new System.EventHandler(this.AdditionalSettingsBtn_Click);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuRemove});
			this.contextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu.RightToLeft")));
			// 
			// menuRemove
			// 
			this.menuRemove.Enabled = ((bool)(resources.GetObject("menuRemove.Enabled")));
			this.menuRemove.Index = 0;
			this.menuRemove.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuRemove.Shortcut")));
			this.menuRemove.ShowShortcut = ((bool)(resources.GetObject("menuRemove.ShowShortcut")));
			this.menuRemove.Text = resources.GetString("menuRemove.Text");
			this.menuRemove.Visible = ((bool)(resources.GetObject("menuRemove.Visible")));
			this.menuRemove.Click += new System.EventHandler(this.menuRemove_Click);
			// 
			// CurrentDrawingList
			// 
			this.CurrentDrawingList.AccessibleDescription = resources.GetString("CurrentDrawingList.AccessibleDescription");
			this.CurrentDrawingList.AccessibleName = resources.GetString("CurrentDrawingList.AccessibleName");
			this.CurrentDrawingList.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("CurrentDrawingList.Alignment")));
			this.CurrentDrawingList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("CurrentDrawingList.Anchor")));
			this.CurrentDrawingList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("CurrentDrawingList.BackgroundImage")));
			this.CurrentDrawingList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("CurrentDrawingList.Dock")));
			this.CurrentDrawingList.Enabled = ((bool)(resources.GetObject("CurrentDrawingList.Enabled")));
			this.CurrentDrawingList.Font = ((System.Drawing.Font)(resources.GetObject("CurrentDrawingList.Font")));
			this.CurrentDrawingList.FullRowSelect = true;
			this.CurrentDrawingList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.CurrentDrawingList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("CurrentDrawingList.ImeMode")));
			this.CurrentDrawingList.LabelWrap = ((bool)(resources.GetObject("CurrentDrawingList.LabelWrap")));
			this.CurrentDrawingList.Location = ((System.Drawing.Point)(resources.GetObject("CurrentDrawingList.Location")));
			this.CurrentDrawingList.Name = "CurrentDrawingList";
			this.CurrentDrawingList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("CurrentDrawingList.RightToLeft")));
			this.CurrentDrawingList.Size = ((System.Drawing.Size)(resources.GetObject("CurrentDrawingList.Size")));
			this.CurrentDrawingList.SmallImageList = this.smallImageList1;
			this.CurrentDrawingList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.CurrentDrawingList.TabIndex = ((int)(resources.GetObject("CurrentDrawingList.TabIndex")));
			this.CurrentDrawingList.Text = resources.GetString("CurrentDrawingList.Text");
			this.toolTip1.SetToolTip(this.CurrentDrawingList, resources.GetString("CurrentDrawingList.ToolTip"));
			this.CurrentDrawingList.View = System.Windows.Forms.View.Details;
			this.CurrentDrawingList.Visible = ((bool)(resources.GetObject("CurrentDrawingList.Visible")));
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
			this.SeparatorLineButton.Text = resources.GetString("SeparatorLineButton.Text");
			this.SeparatorLineButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SeparatorLineButton.TextAlign")));
			this.toolTip1.SetToolTip(this.SeparatorLineButton, resources.GetString("SeparatorLineButton.ToolTip"));
			this.SeparatorLineButton.Visible = ((bool)(resources.GetObject("SeparatorLineButton.Visible")));
			this.SeparatorLineButton.TabStop = false;
			// 
			// SelectDrawingsPanel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.SeparatorLineButton);
			this.Controls.Add(this.CurrentDrawingList);
			this.Controls.Add(this.AdditionalSettingsBtn);
			this.Controls.Add(this.DrawingsListView);
			this.Controls.Add(this.DataSourceGroupBox);
			this.Controls.Add(this.SourceViewLabel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SelectDrawingsPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Resize += new System.EventHandler(this.SelectDrawingsPanel_Resize);
			this.DataSourceGroupBox.ResumeLayout(false);
			this.panelDataSource.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region MyRegion

		/// <summary>
		/// Runs when the panel is attached to or detached from a parent. Controls are always
		/// refreshed; the reload and state snapshot happen only when the new parent is the wizard's
		/// UI root.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			EnableDisableControls();
			// Any other parent, such as none on detach, keeps the stored m_dlgState.
			if (this.Parent != wizardManager.WizardBase.UIRoot)
				return;
			// reset dialog state
			DoDataExchange(false);
			// Runs again after the reload so the Next button matches whichever radio
			// DoDataExchange left checked.
			EnableDisableControls();
			// Baseline hash that TryNext compares against to decide whether extraction must rerun.
			m_dlgState = GetDialogState();
		}
		#endregion
		#region Event Handlers

		/// <summary>
		/// All three radio buttons share this handler, and CheckedChanged fires for the button
		/// losing its check as well as the one gaining it.
		/// </summary>
		private void RadioBtn_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableDisableControls();
		}

		/// <summary>
		/// Exactly one branch runs for the checked radio. The select-objects branch leaves Next
		/// alone, so its state stays as SelectBlocksBtn_Click last set it.
		/// </summary>
		private void EnableDisableControls()
		{
			if(SelectObjectsRadioButton.Checked)
			{
				DrawingsListView.Visible = false;
				CurrentDrawingList.Visible = true;
				SourceViewLabel.Text = LocalResources.GetString("DrawingListLabelText");
				SelectBlocksLabel.Enabled = SelectBlocksBtn.Enabled = true;
				ClickToBrowseLabel.Enabled = SelectDrawingsBtn.Enabled = false;
				CurrentDrawingList.Enabled = true;
				DrawingsListView.Enabled = false;
			}
			else if(SelectedDrawingsRadioBtn.Checked)
			{
				DrawingsListView.Visible = true;
				DrawingsListView.Scrollable = true;
				CurrentDrawingList.Visible = false;
				SelectBlocksLabel.Enabled = SelectBlocksBtn.Enabled = false;
				SourceViewLabel.Text = LocalResources.GetString("DrawingListLabelText");
				ClickToBrowseLabel.Enabled = SelectDrawingsBtn.Enabled = true;
				// Next is enabled only once at least one file is listed.
				wizardManager.WizardBase.NavigateNext.Enabled =
					DrawingsListView.Items.Count > 0 ? true : false;
				CurrentDrawingList.Enabled = false;
				DrawingsListView.Enabled = true;
			}
			else if(CurrentDrawingRadioBtn.Checked)
			{
				DrawingsListView.Visible = false;
				CurrentDrawingList.Visible = true;
				SourceViewLabel.Text = LocalResources.GetString("DrawingListLabelText");
				SelectBlocksLabel.Enabled = SelectBlocksBtn.Enabled = false;
				ClickToBrowseLabel.Enabled = SelectDrawingsBtn.Enabled = false;
				// The current drawing is always available, so Next is always enabled here.
				wizardManager.WizardBase.NavigateNext.Enabled = true;
				CurrentDrawingList.Enabled = true;
				DrawingsListView.Enabled = false;
			}
			// Column widths are refitted because the visible list may have changed.
			ResizeListViewColumns();
		}

		private void SelectDrawingsBtn_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DialogResult result = sdlgOpenFile.ShowDialog();

			// The loop repeats only when a dialog reopened after an error returns OK. Each pass
			// sets result to None first, so a clean pass through all files ends the loop.
			while (result == DialogResult.OK)
			{
				// Invariant lowercasing makes the duplicate check ignore case in the same way on
				// every machine.
				CultureInfo      ci = CultureInfo.InvariantCulture;

				// Lowercase snapshot of the listed paths, extended as files are added so a
				// duplicate later in the same selection or sheet set is skipped.
				StringCollection currentDrawings = new StringCollection();
				foreach (ListViewItem item in DrawingsListView.Items)
					currentDrawings.Add(item.Text.ToLower(ci));

				// Filled by GetDrawingsFromSheetSet; its keys are drawing paths and its values are
				// not read here.
				Hashtable loadedLayoutNames = new Hashtable();
				result = DialogResult.None;
				foreach (string fileName in sdlgOpenFile.GetFilenames())
				{
					if (currentDrawings.Contains(fileName.ToLower(ci)))
						continue;

					if (System.IO.File.Exists(fileName))
					{
						// Cleared per file so drawings from an earlier sheet set are not processed
						// again.
						loadedLayoutNames.Clear();
						string ext = System.IO.Path.GetExtension(fileName);
						// The comparison ignores case, so ".DST" is also handled as a sheet set.
						if (string.Compare(ext, ".dst", true) == 0)
						{
							// if this fails for some reason, the AcSmComponents
							// dll may not be registered.
							AcSmUtils.GetDrawingsFromSheetSet( fileName, loadedLayoutNames );
							IDictionaryEnumerator layoutEnum = loadedLayoutNames.GetEnumerator();
							while(layoutEnum.MoveNext())
							{
								DictionaryEntry entry = (DictionaryEntry)layoutEnum.Current;
								string layoutName = entry.Key as string;
								// Only drawings that exist on disk and are not already listed get
								// added.
								if (File.Exists(layoutName) && AddDwgIfNew(layoutName))
									currentDrawings.Add(layoutName.ToLower(ci));
							}

							// A sheet set that yields no drawings shows a warning and reopens the
							// dialog; an OK from it makes the outer loop run another pass.
							if (loadedLayoutNames.Count == 0)
							{
								MessageBox.Show(string.Format(LocalResources.GetString("NoDwgsFoundInSheetSet"), fileName),
									LocalResources.GetString("AppName"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								result = sdlgOpenFile.ShowDialog();
							}
						}
						else if (AddDwgIfNew(fileName))
							currentDrawings.Add(fileName.ToLower(ci));

						// Refits columns after each file so long paths stay visible.
						ResizeListViewColumns();
					}
					else
					{
						// A missing file is reported and the dialog reopened, with the same retry
						// behaviour as an empty sheet set.
						MessageBox.Show(string.Format(LocalResources.GetString("FileNotFound"), fileName),
							LocalResources.GetString("AppName"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						result = sdlgOpenFile.ShowDialog();
					}
				}

				// Updated after every pass, so Next reflects the final list even when a reopened
				// dialog is cancelled.
				wizardManager.WizardBase.NavigateNext.Enabled =
					DrawingsListView.Items.Count > 0 ? true : false;
			}

			// Reassigns every control's tooltip text from the resources after the dialogs close.
			ResetToolTips();
		}

		/// <summary>
		/// Returns false without adding when AcSmUtils.IsSameFile matches any listed item;
		/// otherwise appends the path with icon 0 and returns true. Each call scans the whole list.
		/// </summary>
		bool AddDwgIfNew(string strFile)
		{
			foreach (ListViewItem item in DrawingsListView.Items)
			{
				if (AcSmUtils.IsSameFile(strFile, item.Text))
				{
					return false;
				}
			}

			DrawingsListView.Items.Add(strFile, 0);

			return true;
		}

		private void DeleteBtn_Click(object sender, System.EventArgs e)
		{
			DrawingsListView.Focus();
		}

		/// <summary>
		/// Attempt to move to the next wizard panel
		/// </summary>
		public override Boolean TryNext()
		{
			// The error is only shown here; navigation is stopped by DoDataExchange, which returns
			// false for an empty list in this mode.
			if ((SelectedDrawingsRadioBtn.Checked) 
				&& (DrawingsListView.Items.Count < 1))
			{
				MessageBox.Show(
					ParentForm,
					LocalResources.GetString("SelectDrawingFilesPrompt"),
					LocalResources.GetString("AppName"),
					MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			// on failure, we've already messaged the user
			if ( !DoDataExchange(/*bSave*/true) ) return false;

			DrawingDataSet dataset = wizardManager.DataExtractionManager.DrawingDataSet;
			// Existence checks apply only in list mode, since the current drawing is already open.
			if (!dataset.Template.ExtractSettings.Drawings.CurrentDwgOnly)
			{
				// here we make sure all drawing names in the list exist.
				ArrayList invalidDwgs = wizardManager.DataExtractionManager.ValidateDrawingList();
				// Missing files are shown in UpdateErrorDlg and the panel stays put.
				if (invalidDwgs.Count > 0)
				{
					UpdateErrorDlg dlg = new UpdateErrorDlg();
					dlg.MessageFooter = LocalResources.GetString("Template.FilesNotFound.Footer");
					dlg.FileList.Items.AddRange(invalidDwgs.ToArray());
					dlg.ShowDialog();
					dlg.Dispose();
					m_dlgState = 0; // reset error flag
					return false;
				}
			}

			// if we got here, it was OK. But we still need to figure out if
			// anything changed. If so, we should reset the dataset. comparing
			// the dlg state to the m_dlgState lets us know.
			if (dataset.Extracted && GetDialogState() == m_dlgState)
				return true; // no changes made to anything. Don't do it.

			// set this dataset to "new" so it will reload the db's and update the keys.
			if (dataset.Extracted)
				if (GetDialogState() != m_dlgState)
					dataset.Template.IsNew = true;
			// also rerun the parameters to regather values
			Cursor.Current = Cursors.WaitCursor;
			// Extraction runs under a wait cursor; its result is checked only after the key table.
			bool rslt = wizardManager.DoExtraction();
			Cursor.Current = Cursors.Default;
			// An extraction that produced no key rows is treated as failure even when DoExtraction
			// returned true.
			if (wizardManager.DataExtractionManager.DrawingDataSet.KeyTable.Rows.Count < 1)
			{
				MessageBox.Show(ParentForm,
					LocalResources.GetString("NoBlocksInSelectedFilesErrorText"),
					LocalResources.GetString("AppName"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				m_dlgState = 0; // reset error state
				return false;
			}
			Cursor.Current = Cursors.WaitCursor;
			if (!rslt)
				m_dlgState = 0; // reset error state
			return rslt;
		}

		/// <summary>
		/// Attempt to move to the previous wizard panel
		/// </summary>
		public override Boolean TryPrevious()
		{
			// Saves without blocking: the result is ignored, so an empty list in selected-drawings
			// mode is not saved, yet Previous still proceeds.
			DoDataExchange(true);
			return true;
		}

		/// <summary>
		/// Exchange data between this form and the DataExtractionManager
		/// object.
		/// </summary>
		private bool DoDataExchange(bool bSave)
		{
			// Stays true; the only false result is the early return for an empty list in the save
			// branch.
			bool rslt = true;
			Template template = wizardManager.DataExtractionManager.DrawingDataSet.Template;
			IDxDrawingList list = template.ExtractSettings.Drawings;
			if (!bSave)
			{
				// Current-drawing-only settings map to select-objects mode when
				// IsSelectObjectsMode finds a selected-objects enumerator, otherwise to
				// current-drawing mode.
				if(template.ExtractSettings.Drawings.CurrentDwgOnly)
				{
					SelectedDrawingsRadioBtn.Checked = false;
					SelectObjectsRadioButton.Checked = IsSelectObjectsMode();
					CurrentDrawingRadioBtn.Checked = !SelectObjectsRadioButton.Checked;
				}
				else
				{
					// An empty drawing list leaves the radios as they were and disables Next; the
					// EnableDisableControls call that follows in OnParentChanged then sets Next
					// again for the checked radio.
					if(template.ExtractSettings.Drawings.Count > 0)
					{
						SelectedDrawingsRadioBtn.Checked = true;
						// Cleared first so repeated loads do not duplicate entries.
						DrawingsListView.Items.Clear();
						foreach (object obj in template.ExtractSettings.Drawings)
						{
							// Entries are either path strings or open Database objects, as stored
							// by the save branch below, so both are turned back into paths.
							string strPath = null;
							if (obj is string)
							{
								strPath = obj as string;
							}
							else if (obj is Autodesk.AutoCAD.DatabaseServices.Database)
							{
								strPath = Util.GetDatabaseFilename(obj as Autodesk.AutoCAD.DatabaseServices.Database);
							}
							else
							{
								DebugUtil.Assert(false, "invalid data in template dwgList");
							}

							if (strPath != null)
							{
								DrawingsListView.Items.Add(strPath, 0);
							}
						}

						EnableDisableControls();
					}
					else
					{
						wizardManager.WizardBase.NavigateNext.Enabled = false;
					}
				}
			}
			else // if(bSave)
			{
				// Both current-drawing and select-objects modes count as current drawing only.
				template.ExtractSettings.Drawings.CurrentDwgOnly = !SelectedDrawingsRadioBtn.Checked;
				if( CurrentDrawingRadioBtn.Checked || SelectObjectsRadioButton.Checked)
				{
					// need to set the enumerator to block references as
					// this is the default when only the current drawing
					// is extracted.
					if (!SelectObjectsRadioButton.Checked) // if it is .select objects, block is already created.
					{
						// Current-drawing mode replaces any enumerators with a default block
						// reference enumerator; select-objects mode keeps the one built by
						// SelectBlocksBtn_Click.
						template.ExtractSettings.DwgObjectEnumerators.Clear();
						DxBlockReferenceEnumerator blkEnum = new DxBlockReferenceEnumerator();
						template.ExtractSettings.DwgObjectEnumerators.Add(blkEnum);
					}
				}
				else if(SelectedDrawingsRadioBtn.Checked)
				{
					// Refuses to save an empty list; TryNext relies on this false to stay on the
					// panel.
					if(DrawingsListView.Items.Count<1) return false;

					template.ExtractSettings.DwgObjectEnumerators.Clear();
					DxBlockReferenceEnumerator blkEnum = new DxBlockReferenceEnumerator();
					template.ExtractSettings.DwgObjectEnumerators.Add(blkEnum);

					// if the DrawingsList has an element in it, some of the
					// drawings might already be open in Autocad (that's okay);
					// createObject doesn't accept an open drawing so we need to
					// provide the open database instead
					Hashtable openDwgs = Util.GetOpenDrawings();

					// The template list is rebuilt from the list view on every save, so removed
					// entries disappear.
					list.Clear();
					foreach (ListViewItem item in DrawingsListView.Items)
					{
						string lc = item.Text.ToLower();
						// A lowercased path found in the open-drawings table is stored as that
						// table's value instead of the path text.
						if (openDwgs.Contains(lc))
						{
							list.Add(openDwgs[lc]);
						}
						else
						{
							list.Add(item.Text);
						}
					}
				}
			}

			return rslt;
		}

		/// <summary>
		/// Enable or disable the remove menu item.
		/// </summary>
		private void DrawingsListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Remove is enabled only while at least one item is selected.
			menuRemove.Enabled = 
				DrawingsListView.SelectedItems.Count > 0
					&&
				DrawingsListView.Items.Count > 0;
		}
		#endregion

		private void SelectBlocksBtn_Click(object sender, System.EventArgs e)
		{
			// Enumerators are cleared before the selection is checked, so a cancelled or empty
			// selection leaves none and disables Next.
			Template template = wizardManager.DataExtractionManager.DrawingDataSet.Template;
			ObjectIdCollection ids = ExtractionManager.SelectBlocks();
			template.ExtractSettings.DwgObjectEnumerators.Clear();
			if (ids != null  && ids.Count > 0)
			{
				// The new enumerator carries the picked ids; IsSelectObjectsMode and
				// GetSelectedBlockReferenceIds later read it back from the template.
				DxBlockReferenceEnumerator blkEnum = new DxBlockReferenceEnumerator(ids);
				template.ExtractSettings.DwgObjectEnumerators.Add(blkEnum);
				wizardManager.WizardBase.NavigateNext.Enabled = true;
			}
			else
			{
				wizardManager.WizardBase.NavigateNext.Enabled = false;
			}

			ResizeListViewColumns();
		}

		private void AdditionalSettingsBtn_Click(object sender, System.EventArgs e)
		{
			// show the AdditionalSettingsDialog modal
			AdditionalSettingsDialog dlg = new AdditionalSettingsDialog(wizardManager.DataExtractionManager.Template);
			// call ShowModalDialog to work around disabled dialog owner bug.
			Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(ParentForm, dlg);
		}

		private void menuRemove_Click(object sender, System.EventArgs e)
		{
			// Walks backwards because each removal shrinks SelectedItems; with three selected, i
			// takes 2, 1, 0 and every index stays valid.
			for (int i = DrawingsListView.SelectedItems.Count - 1; i >= 0; i-- )
			{
				DrawingsListView.Items.Remove(DrawingsListView.SelectedItems[i]);
				if (DrawingsListView.Items.Count <= 0)
				{
					wizardManager.WizardBase.NavigateNext.Enabled = false;
				}
			}

			// Selects the focused item or the first remaining one so a further remove can follow.
			if (DrawingsListView.Items.Count > 0 )
			{
				// Selects the focused item left after removal, or the first, so the remove menu
				// stays usable.
				(DrawingsListView.FocusedItem ?? DrawingsListView.Items[0]).Selected = true;
			}

			ResizeListViewColumns();
		}

		private void SelectDrawingsPanel_Resize(object sender, System.EventArgs e)
		{
			ResizeListViewColumns();
		}

		private void ResizeListViewColumns()
		{
			// Width is the widest cell plus icon width plus 5; a 200-pixel path with a 16-pixel
			// icon gives 221.
			DrawingsListView.Columns[ 0 ].Width =
				DrawingsListView.GetMaxCellWidth (0 , false)
				+ smallImageList1.ImageSize.Width + 5;

			CurrentDrawingList.Columns[0].Width
				= CurrentDrawingList.GetMaxCellWidth (0 , false)
				+ smallImageList1.ImageSize.Width + 5;
		}

		#region Helper

		private void ResetToolTips()
		{
			// Reads the same resource keys that InitializeComponent used for each control's
			// tooltip.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectDrawingsPanel));
			toolTip1.SetToolTip(this.SourceViewLabel, resources.GetString("SourceViewLabel.ToolTip"));
			toolTip1.SetToolTip(this.DataSourceGroupBox, resources.GetString("DataSourceGroupBox.ToolTip"));
			toolTip1.SetToolTip(this.ClickToBrowseLabel, resources.GetString("ClickToBrowseLabel.ToolTip"));
			toolTip1.SetToolTip(this.SelectDrawingsBtn, resources.GetString("SelectDrawingsBtn.ToolTip"));
			toolTip1.SetToolTip(this.SelectBlocksLabel, resources.GetString("SelectBlocksLabel.ToolTip"));
			toolTip1.SetToolTip(this.SelectBlocksBtn, resources.GetString("SelectBlocksBtn.ToolTip"));
			toolTip1.SetToolTip(this.panelDataSource, resources.GetString("panelDataSource.ToolTip"));
			toolTip1.SetToolTip(this.SelectObjectsRadioButton, resources.GetString("SelectObjectsRadioButton.ToolTip"));
			toolTip1.SetToolTip(this.SelectedDrawingsRadioBtn, resources.GetString("SelectedDrawingsRadioBtn.ToolTip"));
			toolTip1.SetToolTip(this.CurrentDrawingRadioBtn, resources.GetString("CurrentDrawingRadioBtn.ToolTip"));
			toolTip1.SetToolTip(this.DrawingsListView, resources.GetString("DrawingsListView.ToolTip"));
			toolTip1.SetToolTip(this.AdditionalSettingsBtn, resources.GetString("AdditionalSettingsBtn.ToolTip"));
			toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
		}

		bool IsSelectObjectsMode()
		{
			Template template = wizardManager.DataExtractionManager.DrawingDataSet.Template;
			// A null collection counts as not select-objects mode.
			if (template.ExtractSettings.DwgObjectEnumerators == null)
				return false;
			// must first check to be sure there are no other enums
			// something can only be in what SetupWizard thinks is
			// select object mode if there is only one enumerator
			// and it is a block reference enumerator in selected mode.
			// mixtures in enumerators can very easily get the wizard
			// type into an undefined mode (no value is true for all modes)
			if (template.ExtractSettings.DwgObjectEnumerators.Count > 1)
				return false;
			// With at most one enumerator, the result is true only when it is a block reference
			// enumerator in selected-objects mode; an empty collection gives false.
			foreach(IDxDwgObjectEnumerator enumerator in template.ExtractSettings.DwgObjectEnumerators)
			{
				if (enumerator is DxBlockReferenceEnumerator)
				{
					DxBlockReferenceEnumerator blkEnum = enumerator as DxBlockReferenceEnumerator;
					if (blkEnum.IsSelectedObjectsMode)
						return true;
				}
			}
			return false;
		}

		ObjectIdCollection GetSelectedBlockReferenceIds()
		{
			// Returns an empty collection outside select-objects mode, so callers need not check
			// the mode first.
			ObjectIdCollection ids = new ObjectIdCollection();
			if (!IsSelectObjectsMode()) return ids;
			Template template = wizardManager.DataExtractionManager.DrawingDataSet.Template;
			foreach(IDxDwgObjectEnumerator enumerator in template.ExtractSettings.DwgObjectEnumerators)
			{
				if (enumerator is DxBlockReferenceEnumerator)
				{
					DxBlockReferenceEnumerator blkEnum = enumerator as DxBlockReferenceEnumerator;
					if (blkEnum.IsSelectedObjectsMode)
					{
						// Reset rewinds the enumerator so an earlier enumeration cannot leave ids
						// skipped.
						blkEnum.Reset();
						while(blkEnum.MoveNext())
						{
							ids.Add((ObjectId)blkEnum.Current);
						}
						break;
					}
				}
			}
			return ids;
		}
		
		int GetDialogState()
		{
			// Builds newline-separated text of the extract flags, the three radio states, the
			// listed paths, the select-objects flag and any selected ids, then hashes it; 10000 is
			// only the starting capacity.
			StringBuilder sb = new StringBuilder(10000);
			string strBreak = "\n";
			sb.Append(wizardManager.DataExtractionManager.DrawingDataSet.Template.ExtractSettings.ExtractFlags.ToString() + strBreak);
			sb.Append(SelectObjectsRadioButton.Checked.ToString() + strBreak);
			sb.Append(CurrentDrawingRadioBtn.Checked.ToString() + strBreak);
			sb.Append(SelectedDrawingsRadioBtn.Checked.ToString() + strBreak);
			CultureInfo ci = CultureInfo.InvariantCulture;
			// The list view sorts ascending, so the same files added in a different order give the
			// same text.
			foreach (ListViewItem item in DrawingsListView.Items)
				sb.Append(item.Text.ToLower(ci) + strBreak);
			bool isSelectObj = IsSelectObjectsMode();
			sb.Append(isSelectObj.ToString() + strBreak);
			if (isSelectObj)
			{
				ObjectIdCollection ids = GetSelectedBlockReferenceIds();
				foreach(ObjectId id in ids)
				{
					sb.Append(id.ToString() + strBreak);
				}
			}
			// Two states are treated as unchanged when their string hashes are equal.
			return sb.ToString().GetHashCode();
		}

		#endregion
	}
}
