/*
 * Writes the fixed document built by FxBuilder to an XPS file, going through a PageRangePaginator
 * and a DocumentPaginatorToXpsWriter. The status bar and progress are set before writing, and one
 * completion handler does all the finishing work for both modes. For a preview, Write runs
 * synchronously and the handler is called by hand. For an export, WriteAsync runs and the writer
 * raises the handler when done. Failures to set up or start the write close the CancelMessageBox.
 * They are then rethrown as EncodedException: code 6001 with a message built from the path for an
 * IOException, and code 6000 for anything else.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents.Serialization;
using SolreVex.Report.Fx;
using SolreVex.Report.Ui;

using Utils = SolreVex.Report.Utils;

namespace SolreVex.Report.Output {

	public partial class XpsWriting {

		/// <summary>
		/// Writes the built fixed document to the XPS file (asking for it when none is given); a
		/// preview is written synchronously to its temporary file, shown and deleted. An export
		/// runs asynchronously behind a CancelMessageBox and opens the file unless quiet.
		/// </summary>
		public void ExecutePrintingFx(string xpsPath, bool isPrintPreview) {
			if (string.IsNullOrEmpty(xpsPath)) {
				xpsPath = ChooseXpsPath();
			}
			// An empty path here means no path came in and the chooser gave none either; in XPS
			// startup mode the process ends rather than leaving the application open.
			if (string.IsNullOrEmpty(xpsPath)) {
				if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Xps)) {
					Environment.Exit(0);
				}
				return;
			}
			// Only an export records its path, because a preview's file is deleted again once its
			// window closes.
			if (!isPrintPreview) {
				OutputXpsFilePath = xpsPath;
			}
			var paginator = new PageRangePaginator(App.DataModel.Document.FxBuilder.FixedDocument.DocumentPaginator);
			try {
				var writer = new DocumentPaginatorToXpsWriter(paginator, xpsPath);
				Action<object, WritingCompletedEventArgs> writingCompleted = (sender, e) => {
					if (CancelMessageBox != null) {
						CancelMessageBox.Finish();
						CancelMessageBox = null;
					}
					DebugInfoWritingCompleted(e);
					StatusBarHelpers.SetStatus(AppStatus.Ready);
					StatusBarHelpers.IncreaseProgressValue(100);
					if (!e.Cancelled && e.Error == null) {
						if (isPrintPreview) {
							var printPreviewWindow = new PrintPreviewWindow();
							printPreviewWindow.XpsPath = xpsPath;
							// ShowDialog blocks until the preview window closes, and that window
							// closes its XpsDocument on Closed, so the delete below can reach the
							// file.
							printPreviewWindow.ShowDialog();
							try {
								File.Delete(xpsPath);
							}
							catch {
								App.DebugInfo("Info: " + string.Format("Cannot delete file \"{0}\"", xpsPath));
							}
						}
						else if (!App.StartupArguments.IsQuiet) {
							Helper.OpenXpsFile(xpsPath);
						}
					}
					if (App.StartupArguments.PrintMode.Equals(StartupPrintModes.Xps)) {
						Environment.Exit(0);
					}
				};
				writer.AddWritingCompletedEventHandler(new WritingCompletedEventHandler(writingCompleted));
				writer.AddWritingProgressChangedEventHandler(new WritingProgressChangedEventHandler((sender, e) => {
					if (e.WritingLevel == WritingProgressChangeLevel.FixedPageWritingProgress && paginator.PageCount > 0) {
						// Integer percentage of pages written: page 3 of 12 gives 100 * 3 / 12 =
						// 25; the PageCount check keeps an empty document from dividing by zero.
						StatusBarHelpers.SetProgressValue(100 * e.Number / paginator.PageCount);
					}
				}));
				StatusBarHelpers.SetStatus(AppStatus.Printing);
				StatusBarHelpers.SetProgressMax(100);
				if (isPrintPreview) {
					writer.Write();
					// Write has already finished at this point, so the handler is invoked directly
					// with "not cancelled, no error" so that the preview is shown.
					writingCompleted(null, new WritingCompletedEventArgs(false, null, null));
				}
				else {
					CancelMessageBox = new CancelMessageBox(() => writer.CancelAsync());
					CancelMessageBox.Show();
					writer.WriteAsync();
				}
			}
			catch (Exception exc) {
				if (CancelMessageBox != null) {
					CancelMessageBox.Finish();
					CancelMessageBox = null;
				}
				StatusBarHelpers.SetStatus(AppStatus.Ready);
				App.DebugInfo("Error: " + string.Format("Print XPS error at {0}, Message: {1}", exc.Source, exc.Message));
				// An IOException is reported with the XPS path rather than the exception text, so
				// an unwritable or locked file gets its own message.
				if (exc is IOException) {
					int encodingIndex = 6001;
					string exceptionMessage = Utils.EncodedException.DecodeMessage(encodingIndex, xpsPath);
					throw new Utils.EncodedException(encodingIndex, exceptionMessage);
				}
				throw new Utils.EncodedException(6000, exc.Message, exc);
			}
		}
	}
}
