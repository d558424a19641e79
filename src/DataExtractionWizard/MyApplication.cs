/*
 * Initialize runs when the module loads. It creates a form and reads one wizard resource string in
 * the product's culture, then loads AcTable.arx unless the "AcadAcTable" service is already
 * registered. Terminate does nothing.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	public class MyApplication : IExtensionApplication
	{
		#region IExtensionApplication Members

		public void Terminate() 
		{
		}

		public void Initialize()
		{
			// We create a Form and a ResourceManager to pre-load the localized resources.
			System.Windows.Forms.Form f = new System.Windows.Forms.Form();
			System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(WizardBase));
			rm.GetString("panel1.AccessibleDescription",
							new System.Globalization.CultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid, true));
			if( !Autodesk.AutoCAD.Runtime.SystemObjects.ServiceDictionary.Contains("AcadAcTable") )
				Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.LoadModule("AcTable.arx", false, false);
		}

		#endregion
	}
}
