/*
 * Startup output mode: Normal, printer variants, or XPS, DOCX or RTF export.
 */
namespace SolreVex.Report.Output
{
    using SolreVex.Report;

    public enum StartupPrintModes
    {
        Normal,
        PrinterDialog,
        Xps,
        Docx,
        Rtf,
        PrinterDefault,
        PrinterT2w,
        PrinterPdf
    }
}
