using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/**
	 * Base interface defined to simplify wizard management
	 * Designates critical objects that should exist in all wizard dialogs
	 */
	 public interface IWizardDialog
	 {	
		/// <summary>
		/// SetDialog throws if Previous, Next, Finish, Banner or UIRoot is null.
		/// </summary>
		Button NavigatePrevious
		{
			get;
		}

		Button NavigateNext
		{
			get;
		}

		Button NavigateFinish
		{
			get;
		}

        Button NavigateCancel
        {
            get;
        }

		WizardGraphic Banner
		{
			get;
		}

		Panel UIRoot
		{
			get;
		}
	 }
}
