/*
 * Application states; Ready is zero, so an unset AppStatus reads as Ready, and Error is the only
 * negative value.
 */
namespace SolreVex.Report
{
    public enum AppStatus
    {
        Error = -1,
        Opening = 1,
        Preparing = 2,
        Printing = 3,
        Ready = 0,
        XlsxExporting = 4,
        DocxExporting = 5
    }
}
