// Replacement of the data extraction engine: the flags, enums and progress event arguments that
// the plug-in uses. The engine itself is outside code that no package registry serves; this
// small working replacement does the extraction on the stand-in's drawings.
using System;

namespace Autodesk.AutoCAD.DataExtraction
{
	/// <summary>What an extraction collects besides the block references of the drawing itself.</summary>
	[Flags]
	public enum ExtractFlags
	{
		None = 0,
		/// <summary>Only the block references of model space; otherwise those of every space.</summary>
		ModelSpaceBlockRef = 1,
		/// <summary>Also the references nested in the block definitions of the collected ones.</summary>
		Nested = 2,
		/// <summary>Also the block references of attached xref drawings.</summary>
		XrefBlocks = 4,
		/// <summary>Xref blocks are counted with the host drawing's blocks of the same name.</summary>
		XrefCombine = 8,
		ProcessNestedBlocks = Nested,
		ProcessXrefs = XrefBlocks
	}

	/// <summary>Column flags; a column is shown when all three are set (mask 13).</summary>
	[Flags]
	public enum PropertyFlags
	{
		None = 0,
		IsSelected = 1,
		IsExtracted = 4,
		IsDisplayable = 8
	}

	public enum ExportProgressEventType
	{
		StartingToLoad,
		StartingToExtract
	}

	public class ExportProgressEventArgs : EventArgs
	{
		internal ExportProgressEventArgs(string fileName, ExportProgressEventType eventType)
		{
			FileName = fileName;
			EventType = eventType;
		}

		public string FileName { get; private set; }
		public ExportProgressEventType EventType { get; private set; }
		/// <summary>Set by a handler to stop the extraction.</summary>
		public bool CancelExport { get; set; }
	}
}

namespace Autodesk.AutoCAD.DataExtraction.AdoOutput
{
	/// <summary>The kinds of external file an extraction can be written to.</summary>
	public enum OutputType
	{
		Csv,
		Tab,
		Excel,
		Access
	}
}
