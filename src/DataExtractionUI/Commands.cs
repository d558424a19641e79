using System;
using System.Collections;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.EditorInput;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.DataExtractionUI
{
	/// <summary>
	/// Selection of data extraction tables in the active drawing, for the table commands of the
	/// wizard.
	/// </summary>
	public class Commands
	{
		/// <summary>
		/// Asks the user to select tables and returns the ids (boxed ObjectId) of those that hold
		/// data extraction data, in the order picked. Every other selected table is reported on
		/// the command line. Returns null when the selection was cancelled or nothing was picked.
		/// </summary>
		public static ArrayList SelectDxTables()
		{
			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			PromptSelectionResult res = ed.GetSelection(typeof(Table));
			if (res.Status != PromptStatus.OK || res.Value == null || res.Value.Count == 0)
			{
				return null;
			}

			ArrayList tableIds = new ArrayList(res.Value.Count);
			foreach (ObjectId id in res.Value)
			{
				if (DxTableWrapper.Create(id) != null)
				{
					tableIds.Add(id);
				}
				else
				{
					ed.WriteMessage(Autodesk.AutoCAD.DataExtractionWizard.LocalResources.GetString("IDS_NOT_DX_TABLE"));
				}
			}
			return tableIds;
		}

		/// <summary>
		/// Asks the user to select a table and returns the first selected one that holds data
		/// extraction data, or ObjectId.Null.
		/// </summary>
		public static ObjectId SelectDxTable()
		{
			ArrayList tableIds = SelectDxTables();
			if (tableIds == null || tableIds.Count == 0)
			{
				return ObjectId.Null;
			}
			return (ObjectId)tableIds[0];
		}
	}
}
