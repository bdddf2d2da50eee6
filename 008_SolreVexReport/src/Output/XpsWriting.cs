/*
 * Writes the report to an XPS file, or, for print preview, to a file shown in a preview window and
 * then deleted. A populated fixed-document viewer is handed to ExecutePrintingFx. Otherwise a path
 * is chosen, an asynchronous merge starts with status-bar milestones, and the reader shows an
 * empty document while the window is disabled. At idle priority WriteMergedXps waits for the
 * merge, paginates and writes. The completion handler restores the document, window and status,
 * then opens or previews the result.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;

using SolreVex.Report.Ui;

using Microsoft.Win32;

using Utils = SolreVex.Report.Utils;

using System.Windows.Markup;
using System.IO.Packaging;
using System.Windows.Threading;
using SolreVex.Report.LayoutElements;
using System.Collections.Generic;
using MessageBox = SolreVex.Report.Ui.MessageBox;

namespace SolreVex.Report.Output {

	public partial class XpsWriting {

		/// <summary>
		/// Static, so the path stays set across instances. CanExecuteQuietPrinting needs it to be
		/// non-empty.
		/// </summary>
		private static string outputXpsFilePath = "";
		private FlowDocument currentDocument;

		public static string OutputXpsFilePath {
			get {
				return outputXpsFilePath;
			}
			private set {
				outputXpsFilePath = value;
			}
		}

		public static bool CanExecutePrinting() {
			return Printing.CanPrint() && !Helper.IsTrialLicense();
		}

		public static bool CanExecuteQuietPrinting() {
			return CanExecutePrinting() && !string.IsNullOrEmpty(OutputXpsFilePath);
		}

		public void StartUpPrinting(string xpsPath) {
			if (CanExecutePrinting()) {
				ExecutePrinting(xpsPath);
			}
			else {
				string message = Printing.StartUpErrorMessage();
				string reportName = Constants.reportName;
				MessageBox.Show(message, reportName);
				// Startup export that cannot run ends the process with exit code 1.
				Environment.Exit(1);
			}
		}

		public void ExecutePrinting(string xpsPath, bool isPrintPreview = false) {
			if (Printing.CanPrintFx()) {
				ExecutePrintingFx(xpsPath, isPrintPreview);
				return;
			}
			PrePostPrinting.Prepare();
			// An empty path asks the user. If the user still gives none, the process exits when
			// started in XPS mode; otherwise the Prepare step is undone.
			if (string.IsNullOrEmpty(xpsPath)) {
				xpsPath = ChooseXpsPath();
			}
			if (!string.IsNullOrEmpty(xpsPath)) {
				OutputXpsFilePath = xpsPath;
				currentDocument = App.ReportControl.flowDocReader.Document;
				var xpsReferencesList = new List<XpsReferenceParameters>();
				var xpsReferenceMerger = new XpsReferenceMerger();
				// Each merge event updates the status bar through Dispatcher.Invoke so the update
				// runs on the UI thread whichever thread raises it; the fixed values 2, 5 and 70
				// are milestones.
				xpsReferenceMerger.MergeStarted += (sender, e) => {
					Application.Current.Dispatcher.Invoke(() => {
						StatusBarHelpers.SetStatus(AppStatus.Preparing);
						StatusBarHelpers.SetProgressMax(100);
						StatusBarHelpers.SetProgressValue(2);
					});
				};
				xpsReferenceMerger.MergeChanged += (sender, e) => {
					Application.Current.Dispatcher.Invoke(() => {
						StatusBarHelpers.SetProgressValue(5);
					});
				};
				xpsReferenceMerger.MergeCompleted += (sender, e) => {
					Application.Current.Dispatcher.Invoke(() => {
						StatusBarHelpers.SetProgressValue(70);
					});
				};
				xpsReferenceMerger.MergeAsync(currentDocument, xpsReferencesList);
				var pmp = new PrintMergedParam {
					destinationPath = xpsPath,
					xpsReferencesList = xpsReferencesList,
					xpsReferenceMerger = xpsReferenceMerger,
					isPrintPreview = isPrintPreview
				};
				// Show dummy document during XPS production.
				App.ReportControl.flowDocReader.Document = new FlowDocument();
				Application.Current.MainWindow.IsEnabled = false;
				// ApplicationIdle ranks below Render, so the placeholder and disabled window are
				// drawn before WriteMergedXps blocks on the merge.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)delegate {
					WriteMergedXps(pmp);
				});
			}
			else if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Xps)) {
				Environment.Exit(0);
			}
			else {
				PrePostPrinting.Restore();
			}
		}

		/// <summary>
		/// Logs how an XPS write ended: cancelled, failed or completed.
		/// </summary>
		private static void DebugInfoWritingCompleted(System.Windows.Documents.Serialization.WritingCompletedEventArgs e) {
			string appDebugInfo = null;
			if (e.Cancelled) {
				appDebugInfo = "Warning: " + (string)Application.Current.TryFindResource("MFPBCanceled");
			}
			else if (e.Error != null) {
				appDebugInfo = "Error: " + (string)Application.Current.TryFindResource("MFPBError");
			}
			else {
				appDebugInfo = "Info: " + (string)Application.Current.TryFindResource("MFPBCompleted");
			}
			App.DebugInfo(appDebugInfo);
		}

		private string ChooseXpsPath() {
			FileInfo proposedFi = Utils.Files.ProposeFileInInputDirectory(".xps");
			string allFilter = (string)Application.Current.TryFindResource("MFAllFilter");
			string xpsFilter = (string)Application.Current.TryFindResource("MFXPSFilter");
			// With labels X and A, the final filter reads "X (*.xps)| *.xps|A (*.*)|*.*".
			string secondBitOfFilter = string.Format("(*{0})| *{0}", ".xps");

			return Helper.GetFilePath(xpsFilter + " " + secondBitOfFilter + "|" + allFilter + " (*.*)|*.*", proposedFi);
		}

		private void WriteMergedXps(PrintMergedParam printMergedParam) {
			if (printMergedParam.xpsReferenceMerger != null)
				printMergedParam.xpsReferenceMerger.MergeWaitOne();
			PrintPaginator paginator;

			try {
				// Preview writes synchronously so the preview window can open right after; a
				// normal export uses WriteAsync.
				bool workAsync = printMergedParam.isPrintPreview ? false : true;
				PrintParam printParam = new PrintParam();
				printParam.sourceDocument = currentDocument;
				printParam.pageConfig = App.DataModel.Configuration.PageConfig;

				printParam.destinationFilePath = printMergedParam.destinationPath;
				printParam.workAsync = workAsync;
				printParam.xpsReferencesList = printMergedParam.xpsReferencesList;
				printParam.pageBreaksList = PageBreakHelper.AnchoredPageBreaks(currentDocument);

				paginator = PrintPaginator.CreateWithVisibles(printParam);

				DocumentPaginatorToXpsWriter writer = new DocumentPaginatorToXpsWriter(paginator, printMergedParam.destinationPath);

				// Restores the document, window and status on every outcome. Only on success does
				// it show and delete the preview file, or open the written file when not quiet.
				Action<object, System.Windows.Documents.Serialization.WritingCompletedEventArgs> writingCompleted = (sender, e) => {

					DebugInfoWritingCompleted(e);
					paginator.RestoreData();
					printMergedParam.xpsReferenceMerger.Restore(currentDocument, printMergedParam.xpsReferencesList);
					App.LayoutsModule.AssignDocumentToReader(currentDocument);
					Application.Current.MainWindow.IsEnabled = true;
					PrePostPrinting.Restore();
					StatusBarHelpers.SetStatus(AppStatus.Ready);
					StatusBarHelpers.IncreaseProgressValue(100);
					if (!e.Cancelled && e.Error == null) {
						if (printMergedParam.isPrintPreview) {
							var printPreviewWindow = new PrintPreviewWindow();
							printPreviewWindow.XpsPath = printMergedParam.destinationPath;
							printPreviewWindow.ShowDialog();
							// Temporäre XPS-Datei für die druckvorschau löschen
							try {
								File.Delete(printMergedParam.destinationPath);
							}
							catch {
								App.DebugInfo("Info: " + string.Format("Cannot delete file \"{0}\"", printMergedParam.destinationPath));
							}
						}
						else if (!App.StartupArguments.IsQuiet) {
							Helper.OpenXpsFile(printParam.destinationFilePath);
						}
					}
					if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Xps)) {
						Environment.Exit(0);
					}
				};

				writer.AddWritingCompletedEventHandler(
					new System.Windows.Documents.Serialization.WritingCompletedEventHandler(writingCompleted)
				);
				writer.AddWritingProgressChangedEventHandler(
					new System.Windows.Documents.Serialization.WritingProgressChangedEventHandler(
					(sender, e) => {
						// Only page-level events move the bar, using integer division: page 3 of
						// 12 gives 100 * 3 / 12 = 25.
						if (e.WritingLevel == System.Windows.Documents.Serialization.WritingProgressChangeLevel.FixedPageWritingProgress) {
							App.DebugInfo("Info: " + e.WritingLevel.ToString() + " - " + e.Number.ToString());
							StatusBarHelpers.SetProgressValue(100 * e.Number / paginator.PageCount);
						}
					}
				));
				StatusBarHelpers.SetStatus(AppStatus.Printing);
				if (workAsync) {
					writer.WriteAsync();
				}
				else {
					writer.Write();
					// After the synchronous Write, the handler is called directly with a success
					// result so the same restore and preview steps run.
					writingCompleted(null, new System.Windows.Documents.Serialization.WritingCompletedEventArgs(false, null, null));
				}
			}
			catch (Exception exc) {
				// A failure in setup or in a synchronous write restores the reader and window,
				// then rethrows as an encoded exception: code 6001 with the destination path for
				// an IOException, code 6000 for anything else.
				App.LayoutsModule.AssignDocumentToReader(currentDocument);
				Application.Current.MainWindow.IsEnabled = true;
				PrePostPrinting.Restore();
				if (exc is IOException) {
					App.DebugInfo("Error: " + string.Format("Print XPS error at {0}, Message: {1}", exc.Source, exc.Message));
					int encodingIndex = 6001;
					string exceptionMessage = Utils.EncodedException.DecodeMessage(encodingIndex, printMergedParam.destinationPath);
					throw new Utils.EncodedException(encodingIndex, exceptionMessage);
				}
				else {
					App.DebugInfo("Error: " + string.Format("Print XPS error at {0}, Message: {1}", exc.Source, exc.Message));
					throw new Utils.EncodedException(6000, exc.Message, exc);
				}
			}
		}

		public static CancelMessageBox CancelMessageBox { get; private set; }
	}
}
