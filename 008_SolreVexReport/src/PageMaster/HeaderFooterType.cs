/*
 * Header and Footer use distinct bit values, 1 and 2.
 */
namespace SolreVex.Report.PageMaster
{
    public enum HeaderFooterType
    {
        Footer = 0x2,
        Header = 0x1
    }
}
