using System.Printing;
using System.Windows.Controls;
using SolreVex.Report.Fx;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Output
{
    /// <summary>
    /// Prints without a dialog to the system's default printer (same course as T2wPrinting).
    /// </summary>
    class DefaultPrinting
    {
        private Printing printing = new Printing();

        /// <summary>
        /// Determines if printing to the default printer is possible; queries the print server
        /// on every call.
        /// </summary>
        public static bool CanExecutePrinting()
        {
            return Printing.CanPrint() && !Helper.IsTrialLicense() && DefaultPrintQueue() != null;
        }


        /// <summary>
        /// The default queue, or null when there is no print server or no default printer.
        /// </summary>
        private static PrintQueue DefaultPrintQueue()
        {
            var printServer = Printing.OpenLocalPrintServer(false);
            if (printServer == null)
            {
                return null;
            }
            try
            {
                return printServer.DefaultPrintQueue;
            }
            catch (PrintQueueException)
            {
                App.DebugInfo("Error: Cannot get the default print queue.");
                return null;
            }
        }


        public void StartUpPrinting()
        {
            if (CanExecutePrinting())
            {
                this.ExecutePrinting();
            }
            else
            {
                // A general start-up error comes first; without one the missing default printer
                // is reported. The process then ends with exit code 1.
                var printEx = Printing.StartUpErrorMessage();
                if (printEx == null)
                {
                    printEx = EncodedException.DecodeMessage(6010);
                }
                var appTitle = Constants.reportName;
                System.Windows.MessageBox.Show(printEx, appTitle);
                System.Environment.Exit(1);
            }
        }


        public void ExecutePrinting()
        {
            var printQueue = DefaultPrintQueue();
            if (printQueue == null)
            {
                App.DebugInfo("Error: Cannot find the default printer.");
                throw new EncodedException(6010);
            }

            if (Printing.CanPrintFx())
            {
                ExecutePrintingFx(printQueue);
                return;
            }

            PrePostPrinting.Prepare();

            this.printing.CurrentDocument = App.ReportControl.flowDocReader.Document;

            var param = new PrintParam();
            param.printQueue = printQueue;

            App.DebugInfo(string.Format("Info: Going to print to default queue \"{0}\"", param.printQueue.FullName));
            PrintDialog printDialog = this.printing.SetupHiddenPrintDialog(param);
            Printing.RecreatePrintTicket(printDialog);

            bool silent = true;
            this.printing.PrintFile(printDialog, silent);
        }

        private void ExecutePrintingFx(PrintQueue printQueue)
        {
            App.DebugInfo(string.Format("Info: Going to print to default queue \"{0}\"", printQueue.FullName));

            Printing.SetPrintTicketPage(printQueue.DefaultPrintTicket);

            var fxDoc = new PageRangePaginator(App.DataModel.Document.FxBuilder.FixedDocument.DocumentPaginator);
            Printing.ExecutePrintingFxAsynchronously(fxDoc, printQueue, printQueue.DefaultPrintTicket);
        }
    }
}
