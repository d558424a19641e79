using System.Resources;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	/// <summary>
	/// Strings of the wizard and the command-line interface, read from the embedded string table
	/// LocalResources.resx.
	/// </summary>
	internal static class LocalResources
	{
		private static readonly ResourceManager resources = new ResourceManager(typeof(LocalResources));

		public static string GetString(string key)
		{
			return resources.GetString(key);
		}
	}
}
