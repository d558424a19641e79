/*
 * Runs data extraction from the AutoCAD command line. A keyword prompt picks the source: the
 * current drawing, selected blocks, a list of drawings, or a template. Unless a template was
 * accepted at that first prompt, further prompts set the xref and nested-block flags, an optional
 * template, the output type and the output path. Every choice is written into the one
 * ExtractionManager held in dxMan. After the prompts, the drawing list is validated, extraction
 * runs, and Finish is called only if rows came out. At each path prompt, typing "~" opens a file
 * dialog instead, and cancelling most prompts ends the command without extracting.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Data;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using ACWin = Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtraction.AdoOutput;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.DataExtractionWizard {
	/// <summary>
	/// Holds the prompt keywords and the extraction state for one command-line run; DoUiAndExtract
	/// is the entry point.
	/// </summary>
	public class DXCommandLineInterface {

		#region Class Constants
		internal const string ObjectsKW = "Objects";
		internal const string CurrentdwgKW = "Currentdwg";
		internal const string SelectdwgKW = "Selectdwg";
		internal const string TemplateKW = "Template";

		internal const string NoKW = "No";
		internal const string YesKW = "Yes";

		internal const string CsvKW = "Csv";
		internal const string TxtKW = "Txt";
		internal const string XlsKW = "Xls";
		internal const string MdbKW = "Mdb";

		/// <summary>
		/// Keyword lists are space-separated because that is the global keyword format
		/// PromptKeywordOptions takes.
		/// </summary>
		internal const string KeywordsSource = ObjectsKW + " " + CurrentdwgKW + " " +
			SelectdwgKW + " " + TemplateKW;

		internal const string KeywordsYesNo = YesKW + " " + NoKW;
		internal const string KeywordsOutput = CsvKW + " " + TxtKW + " " + XlsKW + " " + MdbKW;
		#endregion

		#region PathGetTypeCharFlags Enum
		/// <summary>
		/// Bit flags returned by the shell's PathGetCharType for a single character; only Wildcard
		/// is tested here.
		/// </summary>
		public enum CharTypeFlags : uint {
			Invalid = 0,
			LongFileName = 1,
			ShortFileName = 2,
			Wildcard = 4,
			Separator = 8
		}

		#endregion

		#region Class Member Variables

		/// <summary>
		/// Shared by every method: the prompts, dialogs and validators all write their results into
		/// this manager.
		/// </summary>
		internal ExtractionManager dxMan;
		#endregion

		#region Class Full Constructor
		public DXCommandLineInterface() {
			dxMan = new ExtractionManager();
			// Table insertion starts off, so by default a run exports to a file and does not
			// insert a table.
			dxMan.TableSettings.IsInsertTable = false;
		}
		#endregion

		#region PathGetCharType
		/// <summary>
		/// Called once per character of a typed output path, to reject wildcard characters.
		/// </summary>
		[DllImport("shlwapi.dll", EntryPoint = "PathGetCharType")]
		static extern CharTypeFlags PathGetCharType(char ch);
		#endregion

		#region UserInterface and Extraction
		public void DoUiAndExtract() {
			string selectionStr;
			bool bGoodTemplate = false;
			var ed = Application.DocumentManager.MdiActiveDocument.Editor;
			PromptKeywordOptions sourceChoices = new PromptKeywordOptions(LocalResources.GetString("IDS_MAIN_EATTEXT_PROMPT"),
				KeywordsSource);
			// Pressing Enter at the first prompt chooses the current drawing.
			sourceChoices.Keywords.Default = CurrentdwgKW;
			PromptResult choicesResult = ed.GetKeywords(sourceChoices);
			if (choicesResult.Status != PromptStatus.OK)
				return;
			string strFileNames;
			switch (choicesResult.StringResult) {
				case CurrentdwgKW:
					dxMan.Template.ExtractSettings.Drawings.CurrentDwgOnly = true;
					DxBlockReferenceEnumerator blockReferenceEnumeratorCurrent = new DxBlockReferenceEnumerator();
					// Clearing first leaves a single enumerator that covers every block reference
					// in the current drawing.
					dxMan.Template.ExtractSettings.DwgObjectEnumerators.Clear();
					dxMan.Template.ExtractSettings.DwgObjectEnumerators.Add(blockReferenceEnumeratorCurrent);
					break;

				case ObjectsKW:
					dxMan.Template.ExtractSettings.Drawings.CurrentDwgOnly = true;
					ObjectIdCollection blocks = ExtractionManager.SelectBlocks();
					if (blocks == null || blocks.Count == 0) {
						ed.WriteMessage(LocalResources.GetString("IDS_ERROR_NO_BLOCK_SELECTED"));
						return;
					}
					// Restricts extraction to the block references the user just selected.
					DxBlockReferenceEnumerator blockReferenceEnumeratorObj = new DxBlockReferenceEnumerator(blocks);
					dxMan.Template.ExtractSettings.DwgObjectEnumerators.Add(blockReferenceEnumeratorObj);
					break;

				case SelectdwgKW:
					bool bGoodFiles = false;
					string sLabel = LocalResources.GetString("IDS_GETDWG_PROMPT");
					// Repeats until a usable file list is given; empty input simply asks again.
					while (!bGoodFiles) {
						PromptStringOptions psdwg = new PromptStringOptions(sLabel);
						psdwg.AllowSpaces = true;
						choicesResult = ed.GetString(psdwg);
						if (choicesResult.Status != PromptStatus.OK) {
							return;
						}
						if (choicesResult.StringResult.Length > 0) {
							if (choicesResult.StringResult.Length == 1 &&
								choicesResult.StringResult == "~") {
								// "~" switches to the file browser, and cancelling the browser
								// ends the command.
								if (BrowseLoadDwg()) {
									bGoodFiles = true;
								} else {
									return;
								}
							} else {
								strFileNames = choicesResult.StringResult;
								const string comma = ",";
								// Splits input such as "a.dwg,b.dwg" into two names;
								// checkMultipleFiles sets the drawing list only if every name
								// exists.
								ArrayList strFilesArray = Util.ConvertStringToTokens(strFileNames, comma);
								if (strFilesArray.Count > 0) {
									if (checkMultipleFiles(strFilesArray)) {
										bGoodFiles = true;
									}
								}
							}
						}
					}
					break;

				case TemplateKW:
					while (!bGoodTemplate) {
						PromptStringOptions psbk = new PromptStringOptions(LocalResources.GetString("IDS_GETBLK_PROMPT"));
						psbk.AllowSpaces = true;
						choicesResult = ed.GetString(psbk);
						if (choicesResult.Status != PromptStatus.OK) {
							return;
						}
						if (choicesResult.StringResult.Length > 0) {
							if (choicesResult.StringResult.Length == 1 &&
								choicesResult.StringResult == "~") {
								if (BrowseLoadTemplate()) {
									bGoodTemplate = true;
								} else {
									return;
								}
							} else if (checkFile(choicesResult.StringResult)) {
								// loadTemplateFile accepts only .blk files; a bad template reports
								// the problem and the prompt repeats.
								if (loadTemplateFile(choicesResult.StringResult)) {
									bGoodTemplate = true;
								} else {
									ed.WriteMessage(LocalResources.GetString("TemplateBad"));
								}
							}
							// A template that names no drawings and is not set to the current
							// drawing cannot be extracted, so the prompt repeats.
							if (!(dxMan.DrawingDataSet.Template.ExtractSettings.Drawings.Count > 0) &&
								!dxMan.DrawingDataSet.Template.ExtractSettings.Drawings.CurrentDwgOnly) {
								ed.WriteMessage(LocalResources.GetString("Template.FilesNotFound.CommandLine"));
								bGoodTemplate = false;
							}
						}
					}
					break;

				default:
					return;
			}
			// An accepted template already carries its own settings, so all the remaining prompts
			// are skipped.
			if (!bGoodTemplate) {
				// Should Xrefs be processed ?
				sourceChoices.SetMessageAndKeywords(LocalResources.GetString("IDS_XREF_PROMPT") +
					LocalResources.GetString("IDS_YESNO_KEYWORDS_PROMPT"), KeywordsYesNo);

				sourceChoices.Keywords.Default = YesKW;
				choicesResult = ed.GetKeywords(sourceChoices);
				if (choicesResult.Status != PromptStatus.OK)
					return;

				switch (choicesResult.StringResult) {
					case YesKW:
						// Sets or clears just the one flag bit and leaves the other extract flags
						// unchanged.
						dxMan.Template.ExtractSettings.ExtractFlags |= ExtractFlags.ProcessXrefs;
						break;
					case NoKW:
						dxMan.Template.ExtractSettings.ExtractFlags &= ~ExtractFlags.ProcessXrefs;
						break;
					default:
						return;
				}

				//Should nested blocks be processed
				sourceChoices.SetMessageAndKeywords(LocalResources.GetString("IDS_NESTED_BLOCKS_PROMPT") +
					LocalResources.GetString("IDS_YESNO_KEYWORDS_PROMPT"), KeywordsYesNo);

				sourceChoices.Keywords.Default = YesKW;
				choicesResult = ed.GetKeywords(sourceChoices);
				if (choicesResult.Status != PromptStatus.OK)
					return;

				switch (choicesResult.StringResult) {
					case YesKW:
						dxMan.Template.ExtractSettings.ExtractFlags |= ExtractFlags.ProcessNestedBlocks;
						break;
					case NoKW:
						dxMan.Template.ExtractSettings.ExtractFlags &= ~ExtractFlags.ProcessNestedBlocks;
						break;
					default:
						return;
				}

				//Should we test for templates
				sourceChoices.SetMessageAndKeywords(LocalResources.GetString("IDS_TEMPLATE_PROMPT") +
					LocalResources.GetString("IDS_YESNO_KEYWORDS_PROMPT"), KeywordsYesNo);
				sourceChoices.Keywords.Default = YesKW;
				choicesResult = ed.GetKeywords(sourceChoices);
				// A cancelled answer here skips the template question instead of ending the
				// command.
				if (choicesResult.Status == PromptStatus.OK) {
					switch (choicesResult.StringResult) {
						case YesKW:
							bool bTemplateLoaded = false;
							while (!bTemplateLoaded) {
								PromptStringOptions psbk = new PromptStringOptions(LocalResources.GetString("IDS_TEMPLATE_PATH_PROMPT"));
								psbk.AllowSpaces = true;
								choicesResult = ed.GetString(psbk);
								if (choicesResult.Status != PromptStatus.OK) {
									return;
								}
								if (choicesResult.StringResult.Length > 0) {
									if (choicesResult.StringResult.Length == 1 &&
										choicesResult.StringResult == "~") {
										if (BrowseLoadTemplate()) {
											bTemplateLoaded = true;
										} else {
											return;
										}
									} else if (checkFile(choicesResult.StringResult)) {
										// Drawings and flags chosen earlier are carried over into
										// the loaded template.
										if (loadTemplateFile(choicesResult.StringResult)) {
											bTemplateLoaded = true;
										} else {
											ed.WriteMessage(LocalResources.GetString("TemplateBad"));
										}
									}
								}
							}
							break;
						case NoKW:
							break;
						default:
							return;
					}
				}

				//Get Output type
				sourceChoices.SetMessageAndKeywords(LocalResources.GetString("IDS_OUTPUT_TYPE_PROMPT"),
					KeywordsOutput);
				sourceChoices.Keywords.Default = CsvKW;

				choicesResult = ed.GetKeywords(sourceChoices);
				if (choicesResult.Status != PromptStatus.OK)
					return;
				selectionStr = choicesResult.StringResult;

				// Txt maps to OutputType.Tab, which is tab-separated text.
				switch (selectionStr) {
					case CsvKW:
						dxMan.ExtractToFileSettings.Ext = OutputType.Csv;
						break;
					case TxtKW:
						dxMan.ExtractToFileSettings.Ext = OutputType.Tab;
						break;
					case XlsKW:
						dxMan.ExtractToFileSettings.Ext = OutputType.Excel;
						break;
					case MdbKW:
						dxMan.ExtractToFileSettings.Ext = OutputType.Access;
						break;
					default:
						return;
				}

				bool bGoodResult = false;
				while (!bGoodResult) {
					PromptStringOptions psbk = new PromptStringOptions(LocalResources.GetString("IDS_OUTPUT_PATH_PROMPT"));
					psbk.AllowSpaces = true;
					choicesResult = ed.GetString(psbk);
					if (choicesResult.Status != PromptStatus.OK) {
						return;
					}
					if (choicesResult.StringResult.Length > 0) {
						if (choicesResult.StringResult.Length == 1 &&
							choicesResult.StringResult == "~") {
							// A name picked in the dialog is stored as it is, without
							// ValidateOutputFilename.
							if (BrowseOutputType(selectionStr)) {
								bGoodResult = true;
							} else {
								return;
							}
						} else {
							// An invalid name leaves bGoodResult false, so the path prompt is
							// shown again.
							bGoodResult = ValidateOutputFilename(choicesResult.StringResult);
						}
					}
				}
				// Marks the run as a file export, with no table inserted.
				dxMan.ExtractToFileSettings.IsExportFile = true;
				dxMan.TableSettings.IsInsertTable = false;
			}

			// Returns the drawings that could not be found; any missing drawing aborts the run
			// before extraction.
			ArrayList aNotFound = dxMan.ValidateDrawingList();

			//Verify all entries in aNotFound list
			if (aNotFound.Count > 0) {
				ed.WriteMessage(LocalResources.GetString("Template.FilesNotFound.CommandLine"));
				return;
			}

			// Now we have everything that is needed
			dxMan.DrawingDataSet.Extract(true);

			// When table insertion is enabled, the block report is put in edit mode and refreshed
			// before finishing.
			if (dxMan.TableSettings.IsInsertTable) {
				DxBlockDataReport bdr = dxMan.BlockReport;
				bdr.Mode = DxBlockDataReport.ReportMode.Edit;
				bdr.Update();
			}

			// Finish runs only when extraction produced at least one row.
			if (dxMan.DrawingDataSet.ExtractedDataTable.Rows.Count > 0) {
				dxMan.Finish(true);
			} else {
				ed.WriteMessage(LocalResources.GetString("NoBlocksInSelectedFilesErrorText"));
			}
		}
		#endregion


		#region File and Directory Name Validations
		/// <summary>
		/// Checks a typed output path and stores it in ExtractToFileSettings.FileName only on
		/// success; any failure returns false so the caller prompts again.
		/// </summary>
		private bool ValidateOutputFilename(string sUserInput) {
			string ext;
			string filepath;

			try {
				ext = Path.GetExtension(sUserInput);
				filepath = sUserInput;
				// Any wildcard character, such as '*' or '?', rejects the whole path.
				foreach (char ch in filepath.ToCharArray()) {
					CharTypeFlags flags = PathGetCharType(ch);
					if ((flags & CharTypeFlags.Wildcard) != 0) {
						return false;
					}
				}

				FileInfo fileInfo = new FileInfo(filepath);
				// A path that ends in a separator, such as "C:\out\", has an empty Name and is
				// rejected.
				if (fileInfo.Name.Length <= 0) {
					return false;
				}

				// With no extension, one is appended to match the chosen type; for example,
				// "C:\out\parts" with Excel becomes "C:\out\parts.xls".
				if (ext.Length == 0) {
					if (dxMan.ExtractToFileSettings.Ext == OutputType.Csv) {
						filepath = sUserInput + "." + LocalResources.GetString("csvSystemDefaultExt");
					} else if (dxMan.ExtractToFileSettings.Ext == OutputType.Tab) {
						filepath = sUserInput + "." + LocalResources.GetString("tabSystemDefaultExt");
					} else {
						// Excel and Access files take the extensions xls and mdb.
						filepath = sUserInput + "." + (dxMan.ExtractToFileSettings.Ext == OutputType.Excel ? "xls" : "mdb");
					}
				}

			} catch (PathTooLongException) {
				return false;
			} catch (ArgumentException) {
				return false;
			} catch (UnauthorizedAccessException) {
				return false;
			} catch (IOException) {
				return false;
			}
			dxMan.ExtractToFileSettings.FileName = filepath;

			return true;
		}

		/// <summary>
		/// Checks only that the file exists, and prints a message when it does not.
		/// </summary>
		internal bool checkFile(string strFileName) {
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Editor ed = doc.Editor;

			if (!File.Exists(strFileName)) {
				ed.WriteMessage(LocalResources.GetString("InvalidName"));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Replaces the drawing list with the given names, but only if every name exists; on the
		/// first missing name it prints a message, returns false and leaves the list unchanged.
		/// </summary>
		internal bool checkMultipleFiles(ArrayList strFilesArray) {
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Editor ed = doc.Editor;

			for (int i = 0; i < strFilesArray.Count; i++) {
				if (!File.Exists(strFilesArray[i] as string)) {
					ed.WriteMessage(LocalResources.GetString("InvalidName"));
					return false;
				}
			}

			// Make sure there aren't duplicates
			ArrayList al = new ArrayList();
			// Removes duplicates without regard to case, so "A.dwg" and "a.DWG" keep only the
			// first entry.
			for (int ii = 0; ii < strFilesArray.Count; ii++) {
				DebugUtil.Assert((strFilesArray[ii] as string).Length > 0);
				bool bDup = false;
				for (int j = 0; j < al.Count; j++) {
					DebugUtil.Assert((al[j] as string).Length > 0);
					if ((strFilesArray[ii] as string).ToUpper().CompareTo((al[j] as string).ToUpper()) == 0) {
						bDup = true;
						break;
					}
				}
				if (!bDup) {
					al.Add(strFilesArray[ii]);
				}
			}
			// The list is empty only if no names were passed in.
			if (al.Count == 0) {
				return false;
			}

			//Set it
			dxMan.Template.ExtractSettings.Drawings.Clear();
			foreach (string sFile in al) {
				dxMan.Template.ExtractSettings.Drawings.Add(sFile);
			}
			return true;
		}

		#endregion

		#region Template
		/// <summary>
		/// Only a file whose extension is ".blk", in any case, is tried; any other returns false
		/// with no message.
		/// </summary>
		internal bool loadTemplateFile(string sResult) {
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Editor ed = doc.Editor;
			FileInfo fileinfo = new FileInfo(sResult);
			if (string.Compare(fileinfo.Extension, ".blk", true) == 0) {
				try {
					// Any exception while reading the template is reported as a bad template and
					// gives false.
					Template templ = Template.FromFile(sResult);
					if (templ != null) {
						// If drawings are already chosen, carry them and the extract
						// flags over to the new template.
						if (dxMan.DrawingDataSet.Template.ExtractSettings.Drawings.Count > 0) {
							templ.ExtractSettings.Drawings.CurrentDwgOnly = dxMan.DrawingDataSet.Template.ExtractSettings.Drawings.CurrentDwgOnly;
							templ.ExtractSettings.Drawings = dxMan.DrawingDataSet.Template.ExtractSettings.Drawings;
							templ.ExtractSettings.ExtractFlags =
								dxMan.DrawingDataSet.Template.ExtractSettings.ExtractFlags;
						}
						// Replaces the data set's template, so later extraction uses its settings.
						dxMan.DrawingDataSet.Template = templ;
						return true;
					} else {
						return false;
					}
				} catch (FileLoadException) {
					ed.WriteMessage(LocalResources.GetString("TemplateBad"));
				} catch (System.Exception) {
					ed.WriteMessage(LocalResources.GetString("TemplateBad"));
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Lets the user pick several drawings at once and passes them through checkMultipleFiles;
		/// cancelling returns false. The loop body runs only once.
		/// </summary>
		private bool BrowseLoadDwg() {
			ACWin.OpenFileDialog.OpenFileDialogFlags openFdFlags =
				ACWin.OpenFileDialog.OpenFileDialogFlags.ShowPreviewButton |
				ACWin.OpenFileDialog.OpenFileDialogFlags.NoDereferenceLinks |
				ACWin.OpenFileDialog.OpenFileDialogFlags.AllowMultiple;

			ACWin.OpenFileDialog openFd = new ACWin.OpenFileDialog
				(LocalResources.GetString("Select Files"),
				"",
				"dwg",
				"AcDxBeginPanel",
				openFdFlags);

			while (true) {
				if (openFd.ShowDialog() == DialogResult.OK)	{
					ArrayList a = new ArrayList();
					foreach(string aa in openFd.GetFilenames())
						a.Add(aa);
					return checkMultipleFiles(a);
				} else {
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the dialog again after each template that fails to load, with a message box, until
		/// one loads or the user cancels.
		/// </summary>
		private bool BrowseLoadTemplate() {
			ACWin.OpenFileDialog.OpenFileDialogFlags  openFdFlags =
				ACWin.OpenFileDialog.OpenFileDialogFlags.ShowPreviewButton |
				ACWin.OpenFileDialog.OpenFileDialogFlags.NoDereferenceLinks;

			ACWin.OpenFileDialog openFd = new ACWin.OpenFileDialog
				(LocalResources.GetString("OpenDialog"),
				"",
				"blk",
				"AcDxBeginPanel",
				openFdFlags);

			bool browse = true;
			while (browse) {
				if (openFd.ShowDialog() == DialogResult.OK)	{
					if (loadTemplateFile(openFd.Filename)) {
						browse = false;
						return true;
					}
					MessageBox.Show(LocalResources.GetString("TemplateBad"),
						String.Format(LocalResources.GetString("MsgTitle"),
						HostApplicationServices.Current.Product),
						MessageBoxButtons.OK);
				} else {
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Opens a save dialog in the user's documents folder, filtered by the chosen output
		/// keyword, and stores the picked name.
		/// </summary>
		private bool BrowseOutputType(string sExtension) {
			ACWin.SaveFileDialog.SaveFileDialogFlags  saveFdFlags =
				ACWin.SaveFileDialog.SaveFileDialogFlags.ShowPreviewButton |
				ACWin.SaveFileDialog.SaveFileDialogFlags.Picklayer;

			string sRoot = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// Ensures a trailing backslash so the folder is treated as a directory root.
			if (!sRoot.EndsWith("\\")) {
				sRoot += "\\";
			}

			ACWin.SaveFileDialog saveFd = new ACWin.SaveFileDialog
				(LocalResources.GetString("Export"),
				sRoot,
				sExtension,
				"AcDxExport",
				saveFdFlags);
			while (true) {
				if (saveFd.ShowDialog() == DialogResult.OK)	{
					dxMan.ExtractToFileSettings.FileName = saveFd.Filename;
					return true;
				} else {
					break;
				}
			}
			return false;
		}
	}
}
