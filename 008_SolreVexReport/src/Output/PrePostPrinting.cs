/*
 * Saves and restores the report reader's view state around flow-document printing: Prepare records
 * the highlighted node, the page number and, when not already in page mode, the viewing mode, then
 * fades the highlight and switches to page mode; Restore puts back each recorded value and clears
 * it, so a second Restore without a new Prepare does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using SolreVex.Report.Ui;

namespace SolreVex.Report.Output
{
    static class PrePostPrinting
    {
        /// <summary>
        /// Stays null when the reader was already in page mode, so Restore then leaves the mode
        /// alone.
        /// </summary>
        static FlowDocumentReaderViewingMode? PrePrintingViewingMode { get; set; }
        static DependencyObject PrePrintingHighlightedNode { get; set; }
        static int? PrePrintingPageNumber { get; set; }

        public static void Prepare()
        {
            // Save "pre-print status" to restore it later
            PrePrintingHighlightedNode = App.ReportControl.HighlightedNode;
            App.ReportControl.FadeHighlightedNode();

            PrePrintingPageNumber = App.ReportControl.flowDocReader.PageNumber;

            if (App.ReportControl.flowDocReader.ViewingMode != FlowDocumentReaderViewingMode.Page)
            {
                // When not in page mode while printing page by page, we get a WPF exception. 
                // Therefore store "pre-print viewing mode" and resume in function Restore.
                PrePrintingViewingMode = App.ReportControl.flowDocReader.ViewingMode;
                App.ReportControl.SwitchViewingMode(FlowDocumentReaderViewingMode.Page);
            }
        }


        public static void Restore()
        {
            // The viewing mode is restored before the page number, so GoToPage runs in the
            // reader's original mode.
            if (PrePrintingViewingMode != null)
            {
                App.ReportControl.SwitchViewingMode((FlowDocumentReaderViewingMode) PrePrintingViewingMode);
                PrePrintingViewingMode = null;
            }

            if (PrePrintingHighlightedNode != null)
            {
                App.ReportControl.HighlightNode(PrePrintingHighlightedNode);
                PrePrintingHighlightedNode = null;
            }

            if (PrePrintingPageNumber != null)
            {
                App.ReportControl.GoToPage((int) PrePrintingPageNumber);
                PrePrintingPageNumber = null;
            }
        }
    }
}
