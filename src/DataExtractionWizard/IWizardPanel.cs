namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/**
	 * IWizardPanel and the WizardPanel class define the wizard control
	 * visual elements that should be enabled or disabled.  They allow wizard panels
	 * to declaratively add wizard operations they need.
	 * 
	 * Defined seperately as a class and an interface to provide flexibility.
	 * The primary reason is for usages of the wizard outside of design time where we may
	 * write a WizardPanel and a WizardPanelWithNavigation wizard entrance panel.  Or we may
	 * write non visual IWizardPanel Implementations that have no controls at all.
	 */
	public interface IWizardPanel
	{
		/// <summary>
		/// When false, Previous is only disabled. The Next and Finish flags both disable and hide
		/// their buttons.
		/// </summary>
		bool ShowNavigatePrevious
		{
			get;
		}

		bool ShowNavigateNext
		{
			get;
		}

		bool ShowNavigateFinish
		{
			get;
		}

		bool ShowNavigateCancel
		{
			get;
		}

		/// <summary>
		/// Controls only whether the dialog's banner is visible while this panel is shown.
		/// </summary>
		bool ShowBanner
		{
			get;
		}
	}
}
