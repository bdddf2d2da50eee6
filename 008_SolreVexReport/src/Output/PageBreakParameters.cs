/*
 * Pairs a page-number gap with a document page number for page breaks.
 */
namespace SolreVex.Report.Output
{
    internal struct PageBreakParameters
    {
        public int pageNumberGap;
        public int documentPageNumber;
    }
}
