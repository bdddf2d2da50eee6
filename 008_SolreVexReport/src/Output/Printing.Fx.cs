using System;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using SolreVex.Report.Ui;

namespace SolreVex.Report.Output {
	partial class Printing {

		/// <summary>
		/// Sends the fixed document's pages to the queue without blocking the window; a
		/// CancelMessageBox stays open until the spooling has ended and can stop it. A null
		/// paginator (a page selection the viewer cannot print) prints nothing.
		/// </summary>
		public static void ExecutePrintingFxAsynchronously(DocumentPaginator paginator, PrintQueue printQueue, PrintTicket printTicket) {
			if (paginator == null) {
				return;
			}
			printQueue.CurrentJobSettings.Description = GetPrintJobDescription();
			XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
			writer.WritingProgressChanged += (sender, e) => {
				if (e.WritingLevel == WritingProgressChangeLevel.FixedPageWritingProgress && paginator.PageCount > 0) {
					StatusBarHelpers.SetProgressValue(100 * e.Number / paginator.PageCount);
				}
			};
			writer.WritingCompleted += (sender, e) => {
				if (CancelMessageBox != null) {
					CancelMessageBox.Finish();
					CancelMessageBox = null;
				}
				StatusBarHelpers.SetStatus(AppStatus.Ready);
				StatusBarHelpers.IncreaseProgressValue(100);
				if (e.Cancelled) {
					App.DebugInfo("Warning: " + (string)Application.Current.TryFindResource("MFPBCanceled"));
				}
				else if (e.Error != null) {
					App.DebugInfo("Error: Printing failed. " + e.Error.Message);
				}
				// Same end as the flow path (FinishPrintMergedFile).
				if (App.StartupArguments.IsQuiet) {
					Environment.Exit(0);
				}
				App.StartupArguments.PrintMode = StartupPrintModes.Normal;
				if (e.Error != null) {
					throw new Utils.EncodedException(6010, e.Error);
				}
			};
			StatusBarHelpers.SetStatus(AppStatus.Printing);
			StatusBarHelpers.SetProgressMax(100);
			StatusBarHelpers.SetProgressValue(0);
			CancelMessageBox = new CancelMessageBox(() => writer.CancelAsync());
			CancelMessageBox.Show();
			try {
				writer.WriteAsync(paginator, printTicket);
			}
			catch (Exception exception) {
				CancelMessageBox.Finish();
				CancelMessageBox = null;
				StatusBarHelpers.SetStatus(AppStatus.Ready);
				App.DebugInfo("Error: Printing failed.");
				throw new Utils.EncodedException(6010, exception);
			}
		}
	}
}
