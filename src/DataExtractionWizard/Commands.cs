/*
 * Defines the data-extraction commands. EATTEXT runs the wizard, or the command-line flow when the
 * editor asks for a command-line interface, and calls Finish once the wizard completes; -EATTEXT
 * runs only the command-line flow. EATTEXTUPDATE extracts again for each selected extraction table
 * and rebuilds it in place. EATTEXTEDIT reruns the wizard, seeded from one existing table, and
 * rebuilds that table with the new settings. Update and edit share the same steps: reuse a
 * monitor's wrapper or make a new one, refuse locked layers, warn on a checksum mismatch, build
 * the summary through GetBlockCountReport, rebuild inside a write transaction, then refresh or
 * create the table's monitor.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;   // for dllimport
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DataExtraction;
using Autodesk.AutoCAD.DataExtractionUI;
using Autodesk.AutoCAD.DatabaseServices;
using autocad = Autodesk.AutoCAD.ApplicationServices.Application;
using acad_ed = Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
	public class Commands
	{
        static internal readonly uint m_nDxInsertWarning = 0x400000;
        /// <summary>
        /// Warning bit that both the update and edit commands check, and set when the user ticks
        /// "do not show again", to hide the changed-table warning.
        /// </summary>
        static internal readonly uint m_nDxEditWarning   = 0x800000;

		/// <summary>
		/// Used by UpdateDxTable to give keyboard focus back to the AutoCAD frame window before it
		/// prompts for tables.
		/// </summary>
		[DllImport("User32.dll")]
		private static extern IntPtr SetFocus(IntPtr hWnd);

		/// <summary>
		/// Creates and updates a block report only when the data set has none yet, so a report that
		/// is already attached is reused without a new Update. The report stays attached to ds, and
		/// callers later read it back through ds.DataReport.
		/// </summary>
		public static DataTable GetBlockCountReport(DrawingDataSet ds)
		{
			if( null == ds.DataReport )
			{
				DxBlockDataReport report = new DxBlockDataReport(ds);
				ds.DataReport = report;

				report.Mode = DxBlockDataReport.ReportMode.RelatedInstanceCount;
				report.Update();
			}

			return ds.DataReport.BuildSummaryTable(true);
		}

		// Will configure the extraction manager via the GUI, based on the drawings in the current document.
		[CommandMethod("AttributeExtractionCommands", "EATTEXT", "EATTEXT", CommandFlags.NoBlockEditor, "EATTEXT")]
		public void DoGuiExtraction()
		{
			try
			{
				// When the editor is set for command-line input, the same command switches to the
				// -EATTEXT flow and shows no dialog.
				if (autocad.DocumentManager.MdiActiveDocument.Editor.UseCommandLineInterface)
				{
					DoCommandLineExtraction();
					return;
				}
				else
				{
					using(WizardManager wm = new WizardManager())
					{
						// Each panel gets its own name plus the names of the panels before and
						// after it, with null marking the first and last panel, so the wizard
						// steps through them by name.
						wm.SetDialog(new WizardBase());

						string strBeginPanelName = LocalResources.GetString("BeginPanelName");
						string strSelectDrawingsPanelName = LocalResources.GetString("SelectDrawingsPanelName");
						string strSelectAttributesPanelName = LocalResources.GetString("SelectAttributesPanelName");
						string strFinalizeOutputPanelName = LocalResources.GetString("FinalizeOutputPanelName");
						string strTableStyleSettingsPanelName = LocalResources.GetString("TableStyleSettingsPanelName");
						string strFinishPanelName = LocalResources.GetString("FinishPanelName");

						wm.AddPanel(new BeginPanel(wm, strBeginPanelName, null, strSelectDrawingsPanelName, false, true));
						wm.AddPanel(new SelectDrawingsPanel(wm, strSelectDrawingsPanelName, strBeginPanelName, strSelectAttributesPanelName, false, true));
						wm.AddPanel(new SelectAttributesPanel(wm, strSelectAttributesPanelName, strSelectDrawingsPanelName, strFinalizeOutputPanelName, false, false));
						wm.AddPanel(new FinalizeOutputPanel(wm, strFinalizeOutputPanelName, strSelectAttributesPanelName, strTableStyleSettingsPanelName, false, false));
						wm.AddPanel(new TableStyleSettingsPanel(wm, strTableStyleSettingsPanelName, strFinalizeOutputPanelName, strFinishPanelName, false, true));
						wm.AddPanel(new FinishPanel(wm, strFinishPanelName, strTableStyleSettingsPanelName, null, true, true));

						wm.RunWizard();

						// Finish runs only when the user completed the wizard, so cancelling
						// leaves the drawing unchanged.
						if (wm.Complete)
						{
							wm.DataExtractionManager.Finish();	// Will insert the table into the current drawing.
						}
					}
				}
			}
			catch( System.Exception e )
			{
				// All exceptions end here, reported through a debug assert, so the command never
				// throws back to the host.
				Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "AcDxWizard Exception:\n" + e.Message + "\n", e.StackTrace);
			}
		}

		// Will configure the extraction manager via the command-line, based on the drawings in the current document.
		[CommandMethod("AttributeExtractionCommands", "-EATTEXT", "-EATTEXT", CommandFlags.NoBlockEditor, "EATTEXT")]
		public void DoCommandLineExtraction()
		{
			try
			{
				DXCommandLineInterface dxWiz = new DXCommandLineInterface();
				dxWiz.DoUiAndExtract();
			}
			catch( System.Exception e )
			{
				Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "AcDxWizard Exception:\n" + e.Message + "\n", e.StackTrace);
			}
		}

		// Let the user select one dxtable at a time to update.
		[CommandMethod("EATTEXTUPDATE", CommandFlags.UsePickSet | CommandFlags.Redraw | CommandFlags.NoHistory | CommandFlags.NoBlockEditor)]
		static public void UpdateDxTable()
		{
			try
			{
				// If the drawing is opened in BLOCKEDITOR, deny the command.
				bool bInBlockEditor = Convert.ToBoolean(autocad.GetSystemVariable("BLOCKEDITOR"));
				// Returns silently in the block editor, with no message.
				if (bInBlockEditor)
				{
					return;
				}
				SetFocus(Autodesk.AutoCAD.Internal.Utils.GetAcadFrameHandle());

				ArrayList tableIds = Autodesk.AutoCAD.DataExtractionUI.Commands.SelectDxTables();
				// No selection, or an empty one, ends the command with no change.
				if (tableIds == null || tableIds.Count == 0 )
				{
					return;
				}

				// Get a reference to the Editor for posting command prompts.
				acad_ed.Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

				// Set cursor to hourglass
				Cursor.Current = Cursors.WaitCursor;

				DxDocument dxdoc = DxApplication.CurrentDocument();
				if (dxdoc == null)
				{
					Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "AcDxWizard: Failed to create DxDocument");
					return;
				}

				int nLockedLayerNum = 0; // count of locked layers.
				// Tables on locked layers are counted and skipped, and the count is reported after
				// the loop; continue still disposes the nested using objects.
				foreach (ObjectId id in tableIds)
				{
					DxTableMonitor m = dxdoc.LookupTableMonitor(id);

					// When a monitor already tracks this table, its wrapper is reused so that the
					// later monitor refresh sees the same object; otherwise the table is wrapped
					// fresh, and a null wrapper skips the table.
					DxTableWrapper dxTable = (m != null) ? m.DxTable : DxTableWrapper.Create(id);
					if (dxTable == null)
					{
						continue;
					}

					Database db = HostApplicationServices.WorkingDatabase;
					// A read-only transaction is used here only to read the entity's layer and
					// test whether it is locked.
					using (ReadOnlyTransaction transaction = new ReadOnlyTransaction(db))
					{
						using (Entity entity = (Entity)transaction.GetObject(id))
						{
							using (LayerTableRecord ltr = (LayerTableRecord)transaction.GetObject(entity.LayerId))
							{
								if (ltr.IsLocked)
								{
									nLockedLayerNum++;
									continue;
								}
							}
						}
					}

					// The data set is rebuilt from the template stored with the table and disposed
					// after each table.
					using (DrawingDataSet ds = new DrawingDataSet(dxTable.Template))
					{
						ArrayList warnings = ExtractionManager.ValidateDrawingList(ds.Template);
						// Validation warnings end the whole command, not just this table: tables
						// later in the selection are not updated, and the locked-layer message is
						// not posted.
						if (warnings.Count > 0)
						{
							UpdateErrorDlg errorDlg = new UpdateErrorDlg();
							errorDlg.FileList.Items.AddRange(warnings.ToArray());
							errorDlg.ShowDialog();
							errorDlg.Dispose();
							return;
						}

						// A current checksum that differs from the one stored with the table
						// triggers the warning, unless the user has hidden it. Cancel ends the
						// whole command, and any other result goes on.
						uint nCheckSum = DxTableWrapper.GetCheckSum(id);
						if( dxTable.CheckSum != nCheckSum && !Autodesk.AutoCAD.Internal.Utils.GetHideWarningDialogs(m_nDxEditWarning) )
						{
							// Show warning dialog with "Do not show this message again" checkbox
							using(AcDxWarningDlg warningDlg = new AcDxWarningDlg())
							{
								DialogResult result = warningDlg.ShowDialog();
								switch (result)
								{
									case DialogResult.Cancel:
										return;
									case DialogResult.OK:
										//Set ini setting so that user isn't notified again
										if( warningDlg.DontShowAgain )
										{
											Autodesk.AutoCAD.Internal.Utils.SetHideWarningDialogs(m_nDxEditWarning, warningDlg.DontShowAgain);
										}
										break;
								}
							}
						}

						// Unresolved xrefs also end the whole command, after a message box.
						if( dxTable.HasUnresolvedXrefs() )
						{
							MessageBox.Show(LocalResources.GetString("XRefUnresolved"), String.Format(LocalResources.GetString("MsgTitle"), HostApplicationServices.Current.Product.ToString()));
							return;
						}
					
						// If extraction fails, this table is skipped without a message.
						if (ds.Extract(false))
						{
							// GetBlockCountReport also attaches the report that
							// BuildChangeTrackingTable reads on the next lines.
							DataTable dt = GetBlockCountReport(ds);

							// We're only generating a change tracking table, if the table dialog wasn't presented on edit.
							// The table dialog always uses the current drawing only setting on the table.
							if( ds.Template.ExtractSettings.Drawings.CurrentDwgOnly )
							{
								ds.Template.ExtractSettings.TrackingTable = ds.DataReport.BuildChangeTrackingTable();
							}

							if (dt != null)
							{
								// One write transaction per table. The shown title is read from
								// cell (0,0) before the rebuild, so a title the user edited in the
								// drawing is kept.
								TransactionManager tm = db.TransactionManager;
								Transaction trans = tm.StartTransaction();
								using(trans) 
								{
									Table table = (Table)tm.GetObject(dxTable.Table, OpenMode.ForWrite);
									using(table) 
									{
										if (!table.IsTitleSuppressed)
										{
											dxTable.Title = table.TextString(0, 0);
										}

										TableInfo tabInfo = new TableInfo(table.TableStyle, dt, dxTable.Title);
										TableBuilder.BuildTable(table, tabInfo);
										// The wrapper's data is cleared of its dirty flag and
										// saved before the commit, so it is stored with the same
										// transaction as the rebuilt table.
										dxTable.IsDirty = false;
										dxTable.SaveDxData();
										trans.Commit();

                                        // With notification enabled, an existing monitor is
                                        // enabled only if both the document and the table's
                                        // notification are active; a table without a monitor gets
                                        // a new one added to the document. OnChanged runs in both
                                        // cases.
                                        if( dxTable.IsNotificationEnabled )
                                        {
                                            if( m != null )
                                            {
                                                m.Enabled = dxdoc.Enabled && dxTable.IsNotificationActive;
                                            }
                                            else
                                            {
                                                m = DxTableMonitor.Create(dxTable.Table, dxdoc);
                                                dxdoc.Add(m);
                                            }

                                            m.OnChanged();
                                        }
									}
								}
							}
						}
					}
				}

				// post info message that some table were not updated due to locked layer.
			    if( nLockedLayerNum > 0 )
			    {
					// The count is passed as a format argument, and the singular or plural prompt
					// is picked by it; for example, 3 locked tables use the multiple prompt.
					ed.WriteMessage(
                        LocalResources.GetString(
                            nLockedLayerNum > 1 ? "IDS_LOCKED_LAYER_PROMPT_MULTIPLE" : "IDS_LOCKED_LAYER_PROMPT_SINGLE"), 
                            nLockedLayerNum
                            );
			    }
			}
			catch( System.Exception e )
			{
				Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "AcDxWizard Exception:\n" + e.Message + "\n", e.StackTrace);
			}
		}


		// Let the end user select on dxtable at a time to edit.
		[CommandMethod("EATTEXTEDIT", CommandFlags.UsePickSet | CommandFlags.Redraw | CommandFlags.NoHistory | CommandFlags.NoBlockEditor)]
		public void EditDxTable()
		{
			try
			{
				// If the drawing is opened in BLOCKEDITOR, deny the command.
				bool bInBlockEditor = Convert.ToBoolean(autocad.GetSystemVariable("BLOCKEDITOR"));
				// Same block-editor refusal as the update command.
				if (bInBlockEditor)
				{
					return;
				}

				ObjectId tableId = ObjectId.Null;

				// Edit works on exactly one table; a null id means nothing was selected.
				tableId = Autodesk.AutoCAD.DataExtractionUI.Commands.SelectDxTable();
				if (tableId.IsNull)
				{
					return;
				}

				DxDocument dxdoc = DxApplication.CurrentDocument();
				if (dxdoc == null)
				{
					Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "AcDxWizard: Failed to create DxDocument");
					return;
				}

				DxTableMonitor m = dxdoc.LookupTableMonitor(tableId);
				
				DxTableWrapper dxTable = (m != null) ? m.DxTable : DxTableWrapper.Create(tableId);
				if( dxTable == null )
				{
					return;
				}

				// Get a reference to the Editor for posting command prompts.
				acad_ed.Editor ed = autocad.DocumentManager.MdiActiveDocument.Editor;

				// Set cursor to hourglass
				Cursor.Current = Cursors.WaitCursor;

				Database db = HostApplicationServices.WorkingDatabase;
				// Unlike update, a locked layer ends the edit with the single-table prompt and a
				// count of 1.
				using (ReadOnlyTransaction transaction = new ReadOnlyTransaction(db))
				{
					using (Entity entity = (Entity)transaction.GetObject(tableId))
					{
						using (LayerTableRecord ltr = (LayerTableRecord)transaction.GetObject(entity.LayerId))
						{
							if (ltr.IsLocked)
							{
								ed.WriteMessage(LocalResources.GetString("IDS_LOCKED_LAYER_PROMPT_SINGLE"), 1);
								return;
							}
						}
					}
				}

				uint nCheckSum = DxTableWrapper.GetCheckSum(tableId);
				if( dxTable.CheckSum != nCheckSum && !Autodesk.AutoCAD.Internal.Utils.GetHideWarningDialogs(m_nDxEditWarning) )
				{
					// Show warning dialog with "Do not show this message again" checkbox
					using(AcDxWarningDlg warningDlg = new AcDxWarningDlg())
					{
						DialogResult result = warningDlg.ShowDialog();
						switch (result)
						{
							case DialogResult.Cancel:
								return;
							case DialogResult.OK:
								//Set ini setting so that user isn't notified again
								if( warningDlg.DontShowAgain )
								{
									Autodesk.AutoCAD.Internal.Utils.SetHideWarningDialogs(m_nDxEditWarning, warningDlg.DontShowAgain);
								}
								break;
						}
					}
				}

				// The wizard is seeded from the wrapper's template, title and notification
				// setting. The table's own style, and its cell (0,0) text when the title is shown,
				// then replace the seeded values.
				using(WizardManager wm = new WizardManager())
				{
					wm.DataExtractionManager.Template = dxTable.Template;
					wm.DataExtractionManager.TableSettings.Title = dxTable.Title;
					wm.DataExtractionManager.TableSettings.IsNotificationActive = dxTable.IsNotificationActive;

					TransactionManager tm = db.TransactionManager;
					Transaction trans = tm.StartTransaction();
					using( trans ) 
					{
						Table table = (Table)tm.GetObject(tableId, OpenMode.ForRead);
						using( table ) 
						{
							wm.DataExtractionManager.TableSettings.TableStyle = table.TableStyle;
							if (!table.IsTitleSuppressed)
							{
								wm.DataExtractionManager.TableSettings.Title = table.TextString(0, 0);
							}
						}
					}

					wm.SetDialog(new WizardBase());

					string strSelectDrawingsPanelName = LocalResources.GetString("SelectDrawingsPanelName");
					string strSelectAttributesPanelName = LocalResources.GetString("SelectAttributesPanelName");
					string strFinalizeOutputPanelName = LocalResources.GetString("FinalizeOutputPanelName");
					string strTableStyleSettingsPanelName = LocalResources.GetString("TableStyleSettingsPanelName");
					string strFinishPanelName = LocalResources.GetString("FinishPanelName");

					// The edit wizard starts at drawing selection, with null as its previous
					// panel, so the begin panel is never shown.
					wm.AddPanel(new SelectDrawingsPanel(wm, strSelectDrawingsPanelName, null, strSelectAttributesPanelName, false, true));
					wm.AddPanel(new SelectAttributesPanel(wm, strSelectAttributesPanelName, strSelectDrawingsPanelName, strFinalizeOutputPanelName, false, false));
					wm.AddPanel(new FinalizeOutputPanel(wm, strFinalizeOutputPanelName, strSelectAttributesPanelName, strTableStyleSettingsPanelName, false, false));
					wm.AddPanel(new TableStyleSettingsPanel(wm, strTableStyleSettingsPanelName, strFinalizeOutputPanelName, strFinishPanelName, false, true));
					wm.AddPanel(new FinishPanel(wm, strFinishPanelName, strTableStyleSettingsPanelName, null, true, true));

					wm.RunWizard();

					// Nothing is written unless the wizard completes.
					if (wm.Complete)
					{
						DrawingDataSet ds = wm.DataExtractionManager.DrawingDataSet;
						TableSettings settings = wm.DataExtractionManager.TableSettings;

						DataTable dt = GetBlockCountReport(ds);

						// We're only generating a change tracking table and enabling table notifications, if the table dialog wasn't presented on edit.
						// The table dialog always uses the current drawing only setting on the table.
                        if( ds.Template.ExtractSettings.Drawings.CurrentDwgOnly )
                        {
							// The change-tracking table is built only for extractions limited to
							// the current drawing, matching the notification rule applied below.
							ds.Template.ExtractSettings.TrackingTable = ds.DataReport.BuildChangeTrackingTable();
                        }

						// The transaction manager from the seeding step is reused for a new write
						// transaction.
						trans = tm.StartTransaction();
						using( trans ) 
						{
							Table table = (Table)tm.GetObject(dxTable.Table, OpenMode.ForWrite);
							using( table ) 
							{
								// The style is assigned only when the wizard changed it.
								if (table.TableStyle != settings.TableStyle)
								{
									// The table is already open for write, which the host refuses
									// to upgrade again.
									if (!table.IsWriteEnabled)
										table.UpgradeOpen();
									table.TableStyle = settings.TableStyle;
								}

								dxTable.Title = settings.Title;
								// Notifications can be enabled only when the extraction uses the
								// current drawing alone; whether they are active comes from the
								// wizard's table settings.
								dxTable.IsNotificationEnabled = ds.Template.ExtractSettings.Drawings.CurrentDwgOnly;
								dxTable.IsNotificationActive = settings.IsNotificationActive;

								TableInfo tabInfo = new TableInfo(settings.TableStyle, dt, settings.Title);
								TableBuilder.BuildTable(table, tabInfo);

								dxTable.IsDirty = false;
								dxTable.SaveDxData();
								trans.Commit();

								if( dxTable.IsNotificationEnabled )
								{
									if( m != null )
									{
										// An enabled monitor is switched off first, so the new
										// Enabled value below is always applied from a disabled
										// state.
										if( m.Enabled )
											m.Enabled = false;

										m.Enabled = dxdoc.Enabled && dxTable.IsNotificationActive;
									}
									else
									{
										m = DxTableMonitor.Create(dxTable, dxdoc);
										dxdoc.Add(m);
									}

									// OnChanged runs for both a reused monitor and a new one.
									m.OnChanged();
								}
							}
						}
					}
				}
			}
			catch( System.Exception e )
			{
				// As in the other commands, failures are only reported through the debug assert.
				Autodesk.AutoCAD.Internal.DebugUtil.Assert(false, "AcDxWizard Exception:\n" + e.Message + "\n", e.StackTrace);
			}
		}
	}		// end of class Commands

}
