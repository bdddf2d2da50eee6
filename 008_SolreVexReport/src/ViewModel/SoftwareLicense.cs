/*
 * License tiers from Trial through Paid; Trial is the zero default.
 */
namespace SolreVex.Report.ViewModel
{
    internal enum SoftwareLicense
    {
        Trial,
        Student,
        University,
        Demo,
        Paid
    }
}
