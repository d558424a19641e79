using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using Autodesk.AutoCAD.ApplicationServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DataExtraction;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/**
	 * WizardManager - Base Class for Managing Wizards
	 * 
	 * The Wizard Manager Handles all of the events and navigations for the wizard.
	 * It handles displaying, and hiding visual wizard panels, validating panel inputs, 
	 * and passing the final wizard state to the data extractor.
	 */
	public class WizardManager : IDisposable
	{
		//Persistant Wizard Data
		private bool       complete = false;     //Has the wizard been completed
		private int        wizardIndex = -1;     //Currently executing panel
		private IWizardDialog wizardDialog = null;  //Interface access to the wizard dialog

	    [DllImport("User32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
		            
		private ArrayList  wizardPanels = new ArrayList(); //Map index to panels
		private Hashtable  wizardPanelNameMap = new Hashtable(); //Map names to panels
        private bool       m_dirty = false;    //Has changes been made to the wizard state

        ExtractionManager dataExtractionManager = new ExtractionManager();  //Manages the data extraction driver
        private ProgressDialog progressMeter = null;  //Progress indicator shown during extraction
        
		/**
		  * Constructor explicitly registers the progress handler.
		  */
		public WizardManager()
		{
			DataExtractionManager.DrawingDataSet.OnExport += 
				new DrawingDataSet.ExportProgress(ExtractionProgressHandler);

		}

		/**
		 * Cleanup the Wizard Before disposing.
		 */
		public void Dispose()
		{
			// The manager owns the registered panels and the dialog, and disposes each of them.
			foreach (Control navigationPanel in wizardPanels)
			{
				//If we are specific navigation..
				if (navigationPanel!=null)
				{
					navigationPanel.Dispose();
				}
			}
			wizardPanels.Clear();
			if (wizardDialog != null)
				((Form)wizardDialog).Dispose();
		}

        public bool Dirty
        {
            get
            {
                return m_dirty;
            }
            set
            {
                m_dirty = value;
            }
        }

		/**
		 * The dialog needs to implement a specific IWizardDialog interface
		 */
		public void SetDialog(WizardBase dialog)
		{
			IWizardDialog candidateDialog = dialog;

			//Validate dialog
			if (candidateDialog != null)
			{
				if (candidateDialog.NavigatePrevious == null)
				{
					throw new Exception("Wizard dialogs must have a Previous Button");
				}
				if (candidateDialog.NavigateNext == null)
				{
					throw new Exception("Wizard dialogs must have a Next Button");
				}
				if (candidateDialog.NavigateFinish == null)
				{
					throw new Exception("Wizard dialogs must have a Finish Button");
				}
				if (candidateDialog.Banner == null)
				{
					throw new Exception("Wizard dialogs must have a Banner");
				}
				if (candidateDialog.UIRoot == null)
				{
					throw new Exception("Wizard dialogs must have a non null UI Root");
				}
			}
			else
			{
				throw new Exception("Wizard dialogs must support IWizardDialog");
			}

			wizardDialog = candidateDialog;

			//Register listeners for the control buttons
			wizardDialog.NavigatePrevious.Click += new EventHandler(this.Wizard_NavigatePrevious);
			wizardDialog.NavigateNext.Click += new EventHandler(this.Wizard_NavigateNext);
			wizardDialog.NavigateCancel.Click += new EventHandler(Wizard_NavigateCancel);
			wizardDialog.NavigateFinish.Click += new EventHandler(this.Wizard_NavigateFinish);

			//Optional cancel handler for dirty bits
			dialog.Closing += new CancelEventHandler(this.Wizard_Closing);

		}

		/**
		 * Add a wizard Panel to the wizard manager. Since the Wizard Manager doesn't have control
		 * over built-in forms, the contract between panels and managers is implicit through
		 * interfaces.
		 */
		public void AddPanel(Control pnl)
		{
			IWizardPanel wizardPanel = pnl as IWizardPanel;
			IWizardNavigation namedWizardPanel = pnl as IWizardNavigation;
			if (wizardPanel == null)
			{
				throw new Exception("Wizard panels must support IWizardPanel");
			}

			if (namedWizardPanel != null)
			{
				// Names are keys for named navigation, so a duplicate name throws. Panels without
				// IWizardNavigation can only be reached by index.
				if (wizardPanelNameMap.ContainsKey(namedWizardPanel.NavigateName))
				{
					throw new Exception("Wizard Navigation Panels can't share names");
				}
				wizardPanelNameMap[namedWizardPanel.NavigateName] = namedWizardPanel;
			}

			// The order of AddPanel calls is the default Next and Previous order.
			wizardPanels.Add(wizardPanel);
		}

        // only close with a confirmation if the wizard hadn't been completed.
        public void Wizard_Closing(object sender, CancelEventArgs e)
        {
            if (! complete)
            {
                DialogResult dResult = DialogResult.Yes;

                // A wizard with no changes closes without asking.
                if (this.Dirty)
                {
                    dResult = MessageBox.Show(
                                LocalResources.GetString("QuitWizard"),
                                LocalResources.GetString("QuitWizardTitle"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                // if it's not ok to close the wizard, cancel this event
                if (dResult != DialogResult.Yes)
                {
                    // When the user declines to quit, the current step is set up again and the
                    // close is cancelled.
                    Control wizardPanel = wizardPanels[wizardIndex] as Control;
                    if (wizardPanel != null)
                    {
                        this.InitPanel(wizardPanel);
                    }
                    e.Cancel = true;
                }
            }
        }

		/**
		 * Did the user finish all the steps leading up the final screen
		 */
		public bool Complete
		{
			get
			{
				return complete;
			}
		}

		/**
		 * The Wizard Base class containing the UI for the window
		 */
		public IWizardDialog WizardBase
		{
			get
			{
				return wizardDialog;
			}
		}

		/**
		 * All the panels registered with the panels, will be forms 
		 * that are added to the wizard base.
		 */
		public ArrayList Panels
		{
			get
			{
				return wizardPanels;
			}
		}

        public ExtractionManager DataExtractionManager
        {
            get
            {
                return dataExtractionManager;
            }
        }

		/**
		 * The user has hit the last screen and the finish button, need to clean up the UI, 
		 * store pertinent data, and complete the wizard
		 */
		public  void Wizard_NavigateFinish(object sender, EventArgs e)
		{
			// Finish can arrive from Wizard_NavigateNext after the index has moved one past the
			// last panel, where there is no current panel to ask.
			DesignablePanelWithNavigation navigationPanel = wizardIndex < wizardPanels.Count
				? wizardPanels[wizardIndex] as DesignablePanelWithNavigation
				: null;

			if (navigationPanel!=null && !navigationPanel.TryFinish())
			{
				return;
			}

			//Clean up the panels (cut em off at the knees)
			wizardDialog.UIRoot.Controls.Clear();
			// This must be set before Close, so that Wizard_Closing sees a finished wizard and
			// closes without prompting.
			complete = true;

			//Close the dialog
			Form dialogForm = wizardDialog as Form;
			dialogForm.Close();
		}

		/**
		 * The user has cancelled the wizard.
		 */
		public void Wizard_NavigateCancel(object sender, EventArgs e)
		{
			DesignablePanelWithNavigation navigationPanel = wizardPanels[wizardIndex] 
				as DesignablePanelWithNavigation;

			if (navigationPanel!=null && !navigationPanel.TryCancel())
			{
				return;
			}
			//Close the dialog
			Form dialogForm = wizardDialog as Form;
			dialogForm.Close();
		}

		/**
		 * Proceed to the next wizard panel in the list.
		 */
		public  void Wizard_NavigateNext(object sender, EventArgs e)
		{
			DesignablePanelWithNavigation navigationPanel = wizardPanels[wizardIndex]
				as DesignablePanelWithNavigation;

			//Did it hold us here?
			if (navigationPanel!=null && !navigationPanel.TryNext())
			{
				return;
			}

			//Normal Case No Constraints on Layout, just increment
			IWizardNavigation namedWizardPanel = wizardPanels[wizardIndex] as IWizardNavigation;
			if (namedWizardPanel != null && namedWizardPanel.SupportNamedNavigation)
			{
				if (wizardPanelNameMap.ContainsKey(namedWizardPanel.NavigateNextTarget))
				{
					wizardIndex = wizardPanels.IndexOf(
						wizardPanelNameMap[namedWizardPanel.NavigateNextTarget] as IWizardPanel);
				}
				else
				{
					// An unknown next target sets the index to Count, which the check below turns
					// into Finish.
					wizardIndex = wizardPanels.Count;
				}
			}
			else
			{
				wizardIndex++;
			}
			
			//Oh went too far, call finish..
			if (wizardIndex == wizardPanels.Count)
			{
				// Finish runs the same path as the Finish button, including the TryFinish check
				// when a panel is current.
				Wizard_NavigateFinish(sender, e);
				return;
			}

			//Display the next wizard panel
			Control wizardPanel = wizardPanels[wizardIndex] as Control;
			if (wizardPanel != null)
			{
				this.InitPanel(wizardPanel);
				if (this.wizardDialog != null)
				{
					this.wizardDialog.NavigateNext.Focus();
				}
			}
		}

		/**
		 * Proceed to the previous wizard panel
		 */
		public void  Wizard_NavigatePrevious(object sender, EventArgs e)
		{
			DesignablePanelWithNavigation navigationPanel = wizardPanels[wizardIndex] 
				as DesignablePanelWithNavigation;

			//Did it hold us here?
			if (navigationPanel!=null && !navigationPanel.TryPrevious())
			{
				return;
			}

			//Normal Case No Constraints on Layout, just increment
			IWizardNavigation namedWizardPanel = wizardPanels[wizardIndex] as IWizardNavigation;
			if (namedWizardPanel != null && namedWizardPanel.SupportNamedNavigation)
			{
				// An unknown previous target keeps the wizard on the current panel.
				if (wizardPanelNameMap.ContainsKey(namedWizardPanel.NavigatePreviousTarget))
				{
					wizardIndex = wizardPanels.IndexOf(
						wizardPanelNameMap[namedWizardPanel.NavigatePreviousTarget] as IWizardPanel);
				}
				else
				{
					//Can't Go back
					return;
				}

			}
			else if (wizardIndex > 0)
			{
				wizardIndex--;
			}
			else
			{
				//Can't Go back
				return;
			}
						
			//Display the next wizard panel
			Control wizardPanel = wizardPanels[wizardIndex] as Control;
			if (wizardPanel != null)
			{
				this.InitPanel(wizardPanel);
				if (this.wizardDialog != null)
				{
					this.wizardDialog.NavigatePrevious.Focus();
				}
				
			}
		}

		/**
		 * Initiates the modal dialog. 
		 */
		public void RunWizard()
		{
			//Some sanity checks..
			if (wizardPanels.Count == 0)
			{
				throw new Exception("Must add panels to the wizard");
			}
			// A finished wizard may be run again. A wizard that was started but not finished may
			// not.
			if (wizardIndex != -1 && !complete)
			{
				throw new Exception("Wizard has already been started");
			}

			//Initialize persistant data
			complete = false;
			// Navigation always starts at the first panel added.
			wizardIndex = 0;

			//Initialize the first panel
			Control initialWizardPanel = wizardPanels[wizardIndex] as Control;
			if ( initialWizardPanel != null)
			{  
				this.InitPanel(initialWizardPanel);
			}

			//Launch the wizard; the dialog is kept for another run and disposed with the manager
			WizardBase dialog = wizardDialog as WizardBase;
			// Parent the dialog to AutoCAD
			dialog.Parent = System.Windows.Forms.Control.FromHandle( 
				AcadApp.MainWindow.Handle );

			//Show the modal dialog, using AutoCAD to make
			//it a modal dialog box
			AcadApp.ShowModalDialog( AcadApp.MainWindow, dialog, false );
		}

		/**
		 * Initializes the wizard panel by setting up the UI controls
		 */
		private void InitPanel(Control wizardPanel)
		{
			//Refactor Docking
			wizardPanel.Dock = DockStyle.Fill;

			//Initialize the control panel
			IWizardPanel wizardInterface = wizardPanel as IWizardPanel;
			// Only one panel lives in UIRoot at a time. The previous step is removed before the
			// buttons are set for the new one.
			wizardDialog.UIRoot.Controls.Clear();
			wizardDialog.NavigatePrevious.Enabled = wizardInterface.ShowNavigatePrevious;
			wizardDialog.NavigateNext.Enabled = wizardInterface.ShowNavigateNext;
			wizardDialog.NavigateNext.Visible = wizardInterface.ShowNavigateNext;
			wizardDialog.NavigateFinish.Enabled = wizardInterface.ShowNavigateFinish;
			wizardDialog.NavigateFinish.Visible = wizardInterface.ShowNavigateFinish;
			wizardDialog.Banner.Visible = wizardInterface.ShowBanner;
			
			//Display the wizard panel
			wizardDialog.UIRoot.Controls.Add(wizardPanel);

			IWizardNavigation namedWizardPanel = wizardPanel as IWizardNavigation;
			// A panel without IWizardNavigation has no name to add to the title.
			wizardDialog.UIRoot.Parent.Text = LocalResources.GetString("WizardTitlePrefix") + 
                (namedWizardPanel != null ? namedWizardPanel.NavigateName : "");
		}

        // Re-enabled the AutoCAD main window
        public void EndWizard()
        {
            // Turns the AutoCAD main window back on for input through the Win32 EnableWindow call.
            EnableWindow(AcadApp.MainWindow.Handle, true);
        }

        // Do the extraction and show a progress indicator
        public bool DoExtraction()
        {
            // nothing to do
            if (dataExtractionManager.DrawingDataSet.Template.ExtractSettings.Drawings.Count == 0)
            {
                // With no drawings selected, no progress dialog is created and the result is
                // false.
                return false;
            }

            bool success = false;

            // create the progress dialog
            progressMeter = new ProgressDialog();
            progressMeter.progressBar1.Value = 0;
            progressMeter.progressBar1.Minimum = 0;
            // we'll be handling two events for each drawing
            progressMeter.progressBar1.Maximum = dataExtractionManager.DrawingDataSet.Template.ExtractSettings.Drawings.Count * 2;
            progressMeter.Owner = ((WizardBase)this.WizardBase).ParentForm;
            progressMeter.StartPosition = FormStartPosition.Manual;

            // center progress dialog in the wizard
            int x, y;
            // Centres the meter on the wizard. With the wizard at X=100 and 600 wide and the meter
            // 400 wide, x = 100 + 100 = 200.
            x = ((WizardBase)this.WizardBase).Location.X + 
                (((WizardBase)this.WizardBase).Width - progressMeter.Width) / 2;
            y = ((WizardBase)this.WizardBase).Location.Y + 
                (((WizardBase)this.WizardBase).Height - progressMeter.Height) / 2;
            progressMeter.Location = new Point(x,y);

            ((WizardBase)this.WizardBase).Enabled = false;

            // The meter is shown only when the extraction is not limited to the current drawing.
            // It is still created, because the progress handler reads it on every event.
            if (!dataExtractionManager.DrawingDataSet.Template.ExtractSettings.Drawings.CurrentDwgOnly)
            {
                progressMeter.Show();
                progressMeter.BringToFront();
            }

            try
            {
                success = dataExtractionManager.DrawingDataSet.Extract(true);
            }
            catch (Runtime.Exception ex)
            {
                throw ex;
            }
            finally
            {
                ((WizardBase)this.WizardBase).Enabled = true;
                ((WizardBase)this.WizardBase).BringToFront();

                if (progressMeter != null)
                {
                    progressMeter.Hide();
                    progressMeter.Dispose();
                    // A cancel through the progress dialog overrides whatever Extract returned, so
                    // the caller sees false.
                    if (progressMeter.canceled)
                    {
                        success = false;
                    }
                }
            }

            return success;
        }

        private void ExtractionProgressHandler(object sender, ExportProgressEventArgs ea)
        {
            // Extraction runs on the UI thread, so pumping messages here is what lets a click on
            // the progress dialog's cancel button set canceled.
            System.Windows.Forms.Application.DoEvents();
            if (progressMeter.canceled)
            {
                // This asks the exporter to stop. Returning early leaves the bar and text as they
                // were.
                ea.CancelExport = true;
                return;
            }

            string filename = Path.GetFileName(ea.FileName);

            int progress = 0;

            if (ea.EventType == ExportProgressEventType.StartingToLoad)
            {
                progressMeter.ExtractionEventText.Text = 
                    string.Format(LocalResources.GetString("ExtractionFileLoadEventText"), filename);
                // The bar advances once per event, so before the load event of drawing k+1 its
                // value is 2k. With two drawings done the value is 4, and 4 / 2 + 1 = 3 shows "3
                // of N". Other event types leave progress at 0.
                progress = progressMeter.progressBar1.Value / 2 + 1;
            }
            else if (ea.EventType == ExportProgressEventType.StartingToExtract)
            {
                progressMeter.ExtractionEventText.Text = 
                    string.Format(LocalResources.GetString("ExtractionFileExtractEventText"), filename);
                // The extract event arrives after that drawing's load event, so the value is 2k+1.
                // With value 5, (5 + 1) / 2 = 3, the same drawing number the load event showed.
                progress = (progressMeter.progressBar1.Value + 1) / 2;
            }

            // Extra events must not push the value past Maximum, because a ProgressBar throws when
            // Value goes above Maximum.
            if (progressMeter.progressBar1.Value < progressMeter.progressBar1.Maximum)
            {
                progressMeter.progressBar1.Value += 1;
            }

            progressMeter.ExtractionProgressText.Text = 
                string.Format(LocalResources.GetString("ExtractionProgressText"), progress, 
                    dataExtractionManager.DrawingDataSet.Template.ExtractSettings.Drawings.Count);

            progressMeter.Update();
            progressMeter.BringToFront();
        }

		 
	}
}
