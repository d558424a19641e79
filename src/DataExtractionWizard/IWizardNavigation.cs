namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/**
	 * Interface defined to allow wizards that use state to control 
	 * the navigatino order to integrate into the Wizard Manager.
	 */
	public interface IWizardNavigation
	{
		//Do we want to use the generic enumeration or explicit names
		bool SupportNamedNavigation
		{
			// When this is false, the target names are ignored and panels are stepped through in
			// the order they were added.
			get;
		}

		string NavigateName
		{
			get;
		}

		string NavigatePreviousTarget
		{
			get;
		}

		string NavigateNextTarget
		{
			get;
		}
	}
}
