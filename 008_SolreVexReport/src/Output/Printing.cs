/*
 * Decides whether printing is possible and prints the report in one of two ways. If the
 * fixed-document viewer has pages, it uses a page range from that viewer. Otherwise it prints the
 * flow document. PrintFile keeps the reader's document in CurrentDocument, shows an empty
 * placeholder and disables the window, then starts a merge of XPS references. PrintMergedFile runs
 * on a BackgroundWorker or inline: it waits for the merge, builds a PrintPaginator and prints on
 * the dispatcher. FinishPrintMergedFile then undoes the merge and paginator changes, puts the
 * document back in the reader and calls PrePostPrinting.Restore, which pairs with the Prepare call
 * made before the dialog.
 */
using SolreVex.Report.Fx;
using SolreVex.Report.LayoutElements;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;
using SolreVex.Report.Ui;
using System.Security;
using Utils = SolreVex.Report.Utils;
using System.Windows.Threading;
using System.IO;
using MessageBox = SolreVex.Report.Ui.MessageBox;

namespace SolreVex.Report.Output {
	partial class Printing {

		/// <summary>
		/// A new worker is created for each asynchronous PrintFile call and set back to null on
		/// dispose. While it is null, ReportMergedStatusProgress does nothing, so synchronous
		/// printing reports no progress.
		/// </summary>
		private BackgroundWorker mergedPrintBackgroundWorker;
		/// <summary>
		/// Kept so that FinishPrintMergedFile can call RestoreData on the last paginator built. It
		/// is null until the first PrintMergedFile call, which is why that call is
		/// null-conditional.
		/// </summary>
		private PrintPaginator currentPaginator;

		/// <summary>
		/// Holds the real report while the reader shows an empty FlowDocument;
		/// FinishPrintMergedFile assigns it back to the reader.
		/// </summary>
		public FlowDocument CurrentDocument { get; set; }

		public static bool CanPrint() {
			if (CanPrintFx()) {
				return true;
			}
			if (!App.IsUserControlReady || !App.LayoutsModule.IsDocumentAssembled || App.ReportControl == null
			|| App.ReportControl.flowDocReader == null || App.ReportControl.flowDocReader.Document == null) {
				return false;
			}
			// Equals is used because == with NaN is always false, while Double.Equals treats two
			// NaNs as equal. This rejects a document whose ColumnWidth is still WPF's automatic
			// NaN default.
			if (App.ReportControl.flowDocReader.Document.ColumnWidth.Equals(Double.NaN)) {
				return false;
			}
			return true;
		}

		public static bool CanPrintFx() {
			return (App.IsUserControlReady && App.LayoutsModule.IsDocumentAssembled && App.DataModel.Document.FxBuilder != null
				&& App.ReportControl != null && App.ReportControl.fixedDocViewer != null
				&& App.ReportControl.fixedDocViewer.Document != null && App.ReportControl.fixedDocViewer.PageCount > 0);
		}

		/// <summary>
		/// Has a side effect: every check also sets the view model's print-enabled flag, so the UI
		/// follows the latest result.
		/// </summary>
		public static bool CanExecutePrinting() {
			bool isAvailable = CanPrint() && !Helper.IsTrialLicense();
			App.ViewModel.FlowDocReaderSettings.IsPrintEnabled = isAvailable;
			return isAvailable;
		}

		/// <summary>
		/// Returns null when printing can run. A missing printable document is reported before the
		/// trial-license reason.
		/// </summary>
		public static string StartUpErrorMessage() {
			string errorMessage = null;
			if (!CanPrint()) {
				errorMessage = Utils.EncodedException.DecodeMessage(6010);
			}
			else if (Helper.IsTrialLicense()) {
				errorMessage = Utils.EncodedException.DecodeMessage(6011);
			}
			return errorMessage;
		}

		public void StartUpPrinting() {
			if (CanExecutePrinting()) {
				ExecutePrinting();
			}
			else {
				MessageBox.Show(StartUpErrorMessage());
				Environment.Exit(1);
			}
		}

		public void ExecutePrinting() {
			if (CanPrintFx()) {
				ExecutePrintingFx();
				return;
			}
			PrePostPrinting.Prepare();
			// An empty flow document ends the print here, right after Prepare.
			if (App.ReportControl.flowDocReader.Document.Blocks.Count == 0) {
				return;
			}
			var printDialog = new PrintDialog();
			SetPrintTicketPage(printDialog.PrintTicket);
			printDialog.UserPageRangeEnabled = true;
			var dialogResult = printDialog.ShowDialog();
			var dialogAccepted = true;
			// ShowDialog returns bool?, so comparing with true treats both null and false as a
			// cancel.
			if (dialogResult == dialogAccepted) {
				PrintFile(printDialog);
			}
			else if (App.StartupArguments.PrintMode == StartupPrintModes.PrinterDialog) {
				// When the process was started only to show the printer dialog, cancelling ends it
				// with exit code 0.
				Environment.Exit(0);
			}
			else {
				PrePostPrinting.Restore();
			}
		}

		/// <summary>
		/// The media size is always A4. Orientation comes from the configured page size: width 297
		/// and height 210 gives Landscape, while equal sides give Portrait.
		/// </summary>
		public static void SetPrintTicketPage(PrintTicket printTicket) {
			printTicket.PageMediaSize = new PageMediaSize(PageMediaSizeName.ISOA4);
			printTicket.PageOrientation = App.DataModel.Configuration.PageConfig.PageSize.Width > App.DataModel.Configuration.PageConfig.PageSize.Height ? PageOrientation.Landscape : PageOrientation.Portrait;
		}

		public static string GetPrintJobDescription() {
			// For example, a data file path ending in "sales.xml" gives the job name "sales".
			return Path.GetFileNameWithoutExtension(App.DataModel.Configuration.DataFilePath);
		}

		public void ExecutePrintingFx() {
			var docViewer = App.ReportControl.fixedDocViewer;
			var printDialog = new PrintDialog();
			SetPrintTicketPage(printDialog.PrintTicket);
			printDialog.CurrentPageEnabled = true;
			printDialog.UserPageRangeEnabled = true;
			printDialog.MinPage = 1;
			// The allowed range is 1 to the fixed document's page count; MakePaginator then turns
			// the dialog's choice into a PageRangePaginator.
			printDialog.MaxPage = (uint)docViewer.Document.DocumentPaginator.PageCount;
			var dialogResult = printDialog.ShowDialog();
			var dialogAccepted = true;
			if (dialogResult == dialogAccepted) {
				PageRangePaginator paginator = docViewer.MakePaginator(printDialog);
				ExecutePrintingFxAsynchronously(paginator, printDialog.PrintQueue, printDialog.PrintTicket);
			}
			else if (App.StartupArguments.PrintMode == StartupPrintModes.PrinterDialog) {
				Environment.Exit(0);
			}
		}

		public static CancelMessageBox CancelMessageBox { get; private set; }

		public PrintDialog SetupHiddenPrintDialog(PrintParam printParam) {
			// Fills printParam with the current document, the page configuration and the
			// application name as its destination path. The returned dialog is bound to the given
			// queue's user ticket and then set to A4 and the configured orientation.
			printParam.sourceDocument = CurrentDocument;
			printParam.pageConfig = App.DataModel.Configuration.PageConfig;
			printParam.destinationFilePath = App.DataModel.Configuration.ApplicationName;
			var printDialog = new PrintDialog {
				PrintQueue = printParam.printQueue,
				PrintTicket = printParam.printQueue.UserPrintTicket
			};
			SetPrintTicketPage(printDialog.PrintTicket);
			return printDialog;
		}

		// Entfernt Vendor-spezifische Elemente (S-Klammern) aus dem PrintTicket, 
		// die manche Druckserver zum Absturz bringen.
		internal static void RecreatePrintTicket(PrintDialog printDialog) {
			// Builds a fresh ticket and copies only the standard properties listed below, so
			// anything else in the dialog's ticket is left out.
			var t = printDialog.PrintTicket;
			PrintTicket recreatedTicket = new PrintTicket();
			recreatedTicket.Collation = t.Collation;
			recreatedTicket.CopyCount = t.CopyCount;
			recreatedTicket.DeviceFontSubstitution = t.DeviceFontSubstitution;
			recreatedTicket.Duplexing = t.Duplexing;
			recreatedTicket.InputBin = t.InputBin;
			recreatedTicket.OutputColor = t.OutputColor;
			recreatedTicket.OutputQuality = t.OutputQuality;
			recreatedTicket.PageBorderless = t.PageBorderless;
			recreatedTicket.PageMediaSize = t.PageMediaSize;
			recreatedTicket.PageMediaType = t.PageMediaType;
			recreatedTicket.PageOrder = t.PageOrder;
			recreatedTicket.PageOrientation = t.PageOrientation;
			recreatedTicket.PageResolution = t.PageResolution;
			recreatedTicket.PageScalingFactor = t.PageScalingFactor;
			recreatedTicket.PagesPerSheet = t.PagesPerSheet;
			recreatedTicket.PagesPerSheetDirection = t.PagesPerSheetDirection;
			recreatedTicket.PhotoPrintingIntent = t.PhotoPrintingIntent;
			recreatedTicket.Stapling = t.Stapling;
			recreatedTicket.TrueTypeFontMode = t.TrueTypeFontMode;
			printDialog.PrintTicket = recreatedTicket;
		}

		public void PrintFile(PrintDialog printDialog, bool workAsync = true) {
			CurrentDocument = App.ReportControl.flowDocReader.Document;
			Application.Current.MainWindow.IsEnabled = false;
			// The reader gets an empty placeholder while the merge and pagination change
			// CurrentDocument.
			App.ReportControl.flowDocReader.Document = new FlowDocument();
			var xpsReferencesList = new List<XpsReferenceParameters>();
			var xpsReferenceMerger = new XpsReferenceMerger();
			// MergeAsync returns at once, and PrintMergedFile later blocks on MergeWaitOne. Merge
			// finishes before the next line runs.
			if (workAsync)
				xpsReferenceMerger.MergeAsync(CurrentDocument, xpsReferencesList);
			else
				xpsReferenceMerger.Merge(CurrentDocument, xpsReferencesList);
			PrintMergedParam p = new PrintMergedParam {
				xpsReferencesList = xpsReferencesList,
				printDialog = printDialog,
				xpsReferenceMerger = xpsReferenceMerger,
				workAsync = workAsync
			};
			if (workAsync) {
				mergedPrintBackgroundWorker = new BackgroundWorker();
				mergedPrintBackgroundWorker.WorkerReportsProgress = true;
				mergedPrintBackgroundWorker.DoWork += (sender, e) => {
					PrintMergedFile(e.Argument);
					// Passes the parameter through so the completion handler can read it as
					// e.Result.
					e.Result = e.Argument;
				};
				mergedPrintBackgroundWorker.ProgressChanged += (sender, e) => {
					StatusBarHelpers.SetProgressValue(e.ProgressPercentage);
				};
				// Rethrowing here raises the worker's error on the UI thread after
				// FinishPrintMergedFile has restored the document and the window.
				mergedPrintBackgroundWorker.RunWorkerCompleted += (sender, e) => {
					if (e.Error != null) {
						App.DebugInfo("Error: Printing raised an error.");
						// When Error is set, reading e.Result throws, so the captured p is used
						// instead.
						FinishPrintMergedFile(p);
						throw e.Error;
					}
					var printMergedParam = e.Result as PrintMergedParam;
					FinishPrintMergedFile(printMergedParam);
				};
				mergedPrintBackgroundWorker.RunWorkerAsync(p);
			}
			else {
				PrintMergedFile(p);
				FinishPrintMergedFile(p);
			}
		}

		/// <summary>
		/// Runs on the worker thread in async mode, so status updates and the actual print call are
		/// sent to the UI thread with Dispatcher.Invoke.
		/// </summary>
		private void PrintMergedFile(object pmParam) {
			var printMergedParam = pmParam as PrintMergedParam;
			if (printMergedParam == null) {
				return;
			}
			if (printMergedParam.workAsync && printMergedParam.xpsReferenceMerger != null) {
				// Blocks until the asynchronous merge is done, so the document and reference list
				// are complete before pagination; the synchronous Merge has already finished.
				printMergedParam.xpsReferenceMerger.MergeWaitOne();
			}
			Action setStatus = () => StatusBarHelpers.SetStatus(AppStatus.Printing);
			if (printMergedParam.workAsync)
				Application.Current.Dispatcher.Invoke(setStatus);
			else
				setStatus();
			// Progress values 82 to 91 are fixed milestones.
			ReportMergedStatusProgress(82);
			var printParam = new PrintParam {
				sourceDocument = CurrentDocument,
				printQueue = printMergedParam.printDialog.PrintQueue,
				xpsReferencesList = printMergedParam.xpsReferencesList,
				pageBreaksList = PageBreakHelper.AnchoredPageBreaks(CurrentDocument)
			};
			// Only a user-chosen page range is passed on. Any other selection leaves it null, and
			// the whole document prints.
			if (printMergedParam.printDialog.PageRangeSelection == PageRangeSelection.UserPages) {
				printParam.userPageRange = printMergedParam.printDialog.PageRange;
			}
			else {
				printParam.userPageRange = null;
			}
			ReportMergedStatusProgress(83);
			printParam.pageConfig = App.DataModel.Configuration.PageConfig;
			ReportMergedStatusProgress(84);
			currentPaginator = PrintPaginator.CreateWithVisibles(printParam);
			ReportMergedStatusProgress(85);
			Action doPrint = () => {
				try {
					string description = GetPrintJobDescription();
					printMergedParam.printDialog.PrintDocument(currentPaginator, description);
				}
				catch (Exception exception) {
					App.DebugInfo("Error: Printing failed.");

					// In async mode, Dispatcher.Invoke rethrows this on the worker, so DoWork
					// fails and RunWorkerCompleted gets it as e.Error.
					throw new Utils.EncodedException(6010, exception);
				}
			};
			if (printMergedParam.workAsync)
				Application.Current.Dispatcher.Invoke(doPrint);
			else
				doPrint();
			ReportMergedStatusProgress(91);
		}

		private void ReportMergedStatusProgress(int percentProgress) {
			if (mergedPrintBackgroundWorker != null)
				mergedPrintBackgroundWorker.ReportProgress(percentProgress);
		}

		public void Dispose() {
			DisposeMergedBackgroundWorker();
		}

		private void DisposeMergedBackgroundWorker() {
			if (mergedPrintBackgroundWorker != null) {
				mergedPrintBackgroundWorker.Dispose();
				mergedPrintBackgroundWorker = null;
			}
		}

		private void FinishPrintMergedFile(PrintMergedParam printMergedParam) {
			if (printMergedParam.workAsync) {
				DisposeMergedBackgroundWorker();
			}
			if (App.StartupArguments.IsQuiet) {
				// In quiet mode the process exits here, before any restore step.
				Environment.Exit(0);
			}
			// Resetting to Normal stops later dialog cancels from exiting the process.
			App.StartupArguments.PrintMode = StartupPrintModes.Normal;
			StatusBarHelpers.SetStatus(AppStatus.Ready);
			StatusBarHelpers.IncreaseProgressValue(100);
			// Uses the same list the merger filled, to undo its changes on CurrentDocument before
			// the document goes back to the reader.
			printMergedParam.xpsReferenceMerger.Restore(CurrentDocument, printMergedParam.xpsReferencesList);
			currentPaginator?.RestoreData();
			App.LayoutsModule.AssignDocumentToReader(CurrentDocument);
			Application.Current.MainWindow.IsEnabled = true;
			PrePostPrinting.Restore();
		}

		// Lokalen Druckserver zurückliefern.
		// Kann Exception auslösen, sofern vom Aufrufer nicht unterdrückt
		public static LocalPrintServer OpenLocalPrintServer(bool doThrowError = true) {
			// Returns null when construction fails and doThrowError is false, so such callers must
			// check for null.
			LocalPrintServer localPrintServer = null;
			try {
				localPrintServer = new LocalPrintServer();
			}
			catch {
				App.DebugInfo("Error: System.Printing.LocalPrintServer cannot be instantiated.");
				if (doThrowError) {
					throw new Utils.EncodedException(6015);
				}
			}
			return localPrintServer;
		}
	}
}
