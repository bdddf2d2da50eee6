/*
 * Prints the report to a dedicated printer interface identified by a fixed list of print-queue
 * names. T2wPrintQueue looks up the first installed queue whose full name is in that list, and the
 * permission check and both print routes depend on it. StartUpPrinting prints or shows an error
 * and exits with code 1; ExecutePrinting takes the fixed-document route when Printing.CanPrintFx
 * allows, otherwise it prepares the reader with PrePostPrinting.Prepare and prints the flow
 * document through a hidden print dialog.
 */
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using SolreVex.Report.Fx;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Output
{
    class T2wPrinting
    {
        private Printing printing = new Printing();

        /// <summary>
        /// Exact full queue names accepted as the interface; the first installed one in enumeration
        /// order wins.
        /// </summary>
        private static readonly string[] printQueueNames = 
        {
            "VCmaster t2W Interface"
        };


        /// <summary>
        /// Determines if "T2W" can be printed.
        /// </summary>
        /// <returns></returns>
        public static bool CanExecutePrinting()
        {
            return Printing.CanPrint () && ! Helper.IsTrialLicense() && T2wPrintQueue() != null;
        }


        private static PrintQueue T2wPrintQueue()
        {
            // A null local print server means the interface is treated as missing.
            var printServerDefinition = Printing.OpenLocalPrintServer(false);
            if (printServerDefinition == null)
            {
                return null;
            }

            // Uses the server's default enumeration, not the local-plus-connections query that
            // PdfPrinting uses.
            var pqc = printServerDefinition.GetPrintQueues();
            PrintQueue t2wIfPrintQueueOrNull = null;
            foreach (var printQueue in pqc)
            {
                if (printQueueNames.Contains(printQueue.FullName))
                {
                    t2wIfPrintQueueOrNull = printQueue;
                    break;
                }
            }

            return t2wIfPrintQueueOrNull;
        }


        public void StartUpPrinting()
        {
            if (CanExecutePrinting())
            {
                this.ExecutePrinting();
            }
            else
            {
                var printEx = Printing.StartUpErrorMessage();
                // Message id 6007 is used only when the general startup check reports nothing and
                // the queue is missing.
                if (printEx == null && T2wPrintQueue() == null)
                {
                   printEx = EncodedException.DecodeMessage(6007);
                }
                var appTitle = Constants.reportName;
                MessageBox.Show(printEx, appTitle);
                System.Environment.Exit(1);
            }
        }


        public void ExecutePrinting()
        {
            if (Printing.CanPrintFx())
            {
                ExecutePrintingFx();
                return;
            }

            // Saves and adjusts the reader's view state before the flow document is printed.
            PrePostPrinting.Prepare();

            this.printing.CurrentDocument = App.ReportControl.flowDocReader.Document;

            var param = new PrintParam();
            param.printQueue = T2wPrintQueue();


            if (param.printQueue == null)
            {
                App.DebugInfo(string.Format(
                    "Error: Cannot find T2W printer interface. We are looking for these print queue names: \"{0}\"",
                    printQueueNames.Aggregate((a, b) => a + "\", \"" + b)));
                throw new EncodedException(6007);
            }

            App.DebugInfo(string.Format("Info: Going to print to queue \"{0}\"", param.printQueue.FullName));
            PrintDialog printDialog = printing.SetupHiddenPrintDialog(param);
            Printing.RecreatePrintTicket(printDialog);

            bool silent = true;
            this.printing.PrintFile(printDialog, silent);
        }
        private void ExecutePrintingFx()
        {
            var printQueue = T2wPrintQueue();

            if (printQueue == null)
            {
                App.DebugInfo(string.Format(
                    "Error: Cannot find T2W printer interface. We are looking for these print queue names: \"{0}\"",
                    printQueueNames.Aggregate((a, b) => a + "\", \"" + b)));
                throw new EncodedException(6007);
            }

            App.DebugInfo(string.Format("Info: Going to print to queue \"{0}\"", printQueue.FullName));

            // Applies page settings to the queue's default ticket, which is passed as the job
            // ticket; unlike the PDF route, no job description is set here.
            Printing.SetPrintTicketPage(printQueue.DefaultPrintTicket);

            // The fixed document's paginator is wrapped in a PageRangePaginator before
            // asynchronous printing.
            var fxDoc = new PageRangePaginator(App.DataModel.Document.FxBuilder.FixedDocument.DocumentPaginator);
            Printing.ExecutePrintingFxAsynchronously(fxDoc, printQueue, printQueue.DefaultPrintTicket);
        }

    }
}
