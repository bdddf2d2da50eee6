using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Class that stores some params for generate xlsx cell 
    /// </summary>
    class XlsxCellParam
    {
        public Row Row
        {
            get;
            set;
        }

        public WorksheetPart WorksheetPart
        {
            get;
            set;
        }

        public int RowIndex
        {
            get;
            set;
        }

        public int ColumnIndex
        {
            get;
            set;
        }
    }
}
