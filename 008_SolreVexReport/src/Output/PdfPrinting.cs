/*
 * Sends the report to a printer queue chosen by the user for PDF output, whose name is kept in the
 * registry. The static checks decide whether printing may run, and UsedPrinter returns the stored
 * name only while a queue with that exact full name is found among the local and connected queues
 * of the local print server. StartUpPrinting either prints or shows an error and ends the process
 * with exit code 1. ExecutePrinting takes one of two routes: when Printing.CanPrintFx allows, the
 * fixed document is printed asynchronously to the matching queue; otherwise the reader is prepared
 * with PrePostPrinting.Prepare and its flow document is printed through a hidden print dialog.
 */
using SolreVex.Report.Fx;
using SolreVex.Report.Ui;
using SolreVex.Report.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Output
{
    /// <summary>
    /// Provides PDF printing.
    /// </summary>
    class PdfPrinting
    {
        /// <summary>
        /// Helper used only by the flow-document route; it holds the current document and builds
        /// the hidden print dialog, and each instance has its own.
        /// </summary>
        private Printing printing = new Printing();

        /// <summary>
        /// Determines if "PDF" can be printed.
        /// </summary>
        /// <returns></returns>
        public static bool CanExecutePrinting()
        {
            // Requires general print permission, a non-trial license and a stored printer that is
            // currently installed; when nothing is stored, UsedPrinter is null,
            // IsPrinterAvailable(null) finds no match and the result is false.
            return Printing.CanPrint() && !Helper.IsTrialLicense() && IsPrinterAvailable(UsedPrinter);
        }


        /// <summary>
        /// Determines if it is possibe to use the select a suitable printer for "PDF" printing.
        /// </summary>
        /// <returns></returns>
        public static bool CanSelectPrinting()
        {
            // Same as CanExecutePrinting without the printer check, so a printer can still be
            // picked when the stored one is missing.
            return Printing.CanPrint() && !Helper.IsTrialLicense();
        }


        /// <summary>
        /// Retrieves the default printer name of the system.
        /// </summary>
        /// <returns></returns>
        private static string DefaultPrinter()
        {
            // Opens the local print server and returns the full name of its default queue.
            var printServer = Printing.OpenLocalPrintServer();
            var defaultQueue = printServer.DefaultPrintQueue;
            return defaultQueue.FullName;
        }


        /// <summary>
        /// Determines if the given printer is available in system.
        /// </summary>
        private static bool IsPrinterAvailable(string printer)
        {
            // Builds a fresh list of installed queue names on every call, so each check enumerates
            // the print server again; the match is an exact, case-sensitive string comparison.
            var availablePrinters = new List<string>();
            AddPrinters(availablePrinters);
            return availablePrinters.Contains(printer);
        }


        /// <summary>
        /// Gets the used PDF printer name.
        /// </summary>
        public static string UsedPrinter
        {
            get
            {
                // Name last saved by StorePrinter; null when none was stored.
                var printer = Registry.UserPdfPrinter;

                // A stored name whose queue is no longer installed is logged and dropped, so
                // callers see null just as when nothing was stored.
                if (printer != null && ! IsPrinterAvailable(printer))
                {
                    App.DebugInfo(string.Format
                    (
                        "Error: Cannot find the currently used PDF printer \"{0}\". Please select a different printer.",
                        printer
                    ));

                    EncodedException.DecodeMessage(6008, printer);
                    printer = null;
                }

                return printer;
            }
        }


        /// <summary>
        /// Stores the used PDF printer name.
        /// </summary>
        public static void StorePrinter(string printer)
        {
            Registry.UserPdfPrinter = printer;
        }


        private static PrintQueueCollection GetPrintQueues(PrintServer printServer)
        {
            // Local covers queues installed on this machine and Connections covers network
            // printers the user has connected to, so both kinds can be chosen.
            var printQueueTypes = new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections };
            return printServer.GetPrintQueues(printQueueTypes);
        }


        /// <summary>
        /// Adds the available printers.
        /// </summary>
        public static void AddPrinters(IList<string> availablePrinters)
        {
            // A null server means no names are added to the caller's list.
            var printServerDefinition = Printing.OpenLocalPrintServer(false);

            if (printServerDefinition != null)
            {
                // Names are sorted with the default string comparer and appended to whatever the
                // caller's list already holds; the list is not cleared first.
                foreach (string printerName in GetPrintQueues(printServerDefinition)
                                               .Select(pq => pq.FullName)
                                               .OrderBy(n => n)
                                               .ToList())
                {
                    availablePrinters.Add(printerName);
                }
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
                // Error text comes first from the general startup check; only when that reports
                // nothing is a printer-specific message built.
                var printEx = Printing.StartUpErrorMessage();
                if (printEx == null)
                {
                    // UsedPrinter is null both for a missing registry entry and for a stored
                    // printer that is no longer installed.
                    if (UsedPrinter == null)
                    {
                        printEx = EncodedException.DecodeMessage(6009);
                    }
                    else if (!IsPrinterAvailable(UsedPrinter))
                    {
                        printEx = EncodedException.DecodeMessage(6008, UsedPrinter);
                    }
                }
                var appTitle = Constants.reportName;
                // The process ends with exit code 1 once the message box is closed.
                System.Windows.MessageBox.Show(printEx, appTitle);
                System.Environment.Exit(1);
            }
        }


        public void ExecutePrinting()
        {
            // The fixed-document route replaces the flow-document route entirely; none of the
            // steps below run.
            if (Printing.CanPrintFx())
            {
                ExecutePrintingFx();
                return;
            }

            // Saves highlight, page and viewing mode and switches the reader to page mode before
            // the flow document is printed.
            PrePostPrinting.Prepare();

            this.printing.CurrentDocument = App.ReportControl.flowDocReader.Document;

            var param = new PrintParam();
            param.printQueue = null;

            var printServer = Printing.OpenLocalPrintServer();

            // Without a local print server the method returns without printing or reporting
            // anything.
            if (printServer == null)
            {
                return;
            }

            var queues = GetPrintQueues(printServer);

            // Selects the first queue whose full name equals the stored printer; UsedPrinter is
            // read, and the queues re-enumerated, on each iteration.
            foreach (var queue in queues)
            {
                if (queue.FullName.Equals(UsedPrinter))
                {
                    param.printQueue = queue;
                    break;
                }
            }

            // No match means the printer disappeared after the checks; this is logged and raised
            // as an EncodedException with message id 6008.
            if (param.printQueue == null)
            {
                App.DebugInfo(string.Format(
                    "Error: Cannot find PDF printer, i.e. printer with name \"{0}\"",
                    UsedPrinter));

                var messageId = 6008;
                string message = EncodedException.DecodeMessage(messageId, UsedPrinter);
                throw new EncodedException(messageId, message);
            }

            App.DebugInfo(string.Format("Info: Going to print to queue \"{0}\" for generating PDF", param.printQueue.FullName));
            var printDialog = this.printing.SetupHiddenPrintDialog(param);
            // The dialog's print ticket is rebuilt before the silent print starts.
            Printing.RecreatePrintTicket(printDialog);

            var silent = true;
            this.printing.PrintFile(printDialog, silent);
        }

        private void ExecutePrintingFx()
        {
            var printServer = Printing.OpenLocalPrintServer();

            if (printServer == null)
            {
                return;
            }

            var printQueue = GetPrintQueues(printServer)
                             .FirstOrDefault(pq => pq.FullName.Equals(UsedPrinter));

            if (printQueue == null)
            {
                App.DebugInfo(string.Format(
                    "Error: Cannot find PDF printer, i.e. printer with name \"{0}\"",
                    UsedPrinter));

                var messageId = 6008;
                string message = EncodedException.DecodeMessage(messageId, UsedPrinter);
                throw new EncodedException(messageId, message);
            }

            App.DebugInfo(string.Format("Info: Going to print to queue \"{0}\" for generating PDF", printQueue.FullName));
            // Applies the page settings to the queue's default ticket, which is then passed as the
            // job ticket.
            Printing.SetPrintTicketPage(printQueue.DefaultPrintTicket);

            printQueue.CurrentJobSettings.Description = Printing.GetPrintJobDescription();
            // Wraps the builder's fixed-document paginator in a PageRangePaginator before handing
            // it to the asynchronous print.
            var fxDoc = new PageRangePaginator(App.DataModel.Document.FxBuilder.FixedDocument.DocumentPaginator);
            Printing.ExecutePrintingFxAsynchronously(fxDoc, printQueue, printQueue.DefaultPrintTicket);
        }
    }
}
