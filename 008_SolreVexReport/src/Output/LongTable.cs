using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.XPath;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Output
{
    // Summarize all pagination parameters needed to paginate a long table
    class LongTablePaginationInfo
    {
        // Used to keep the original page margins; Can use these as clip drawing width and height
        public Rect HeadBox { get; set; }

        // Use the width and height of content control as the bound box for current printer
        public Rect BoundBox { get; set; }

        // To supporte new-line character in long table, seems RSE has not supporte this yet
        public int RowCount { get; set; }

        // Each column will not need new-line character, ignore it currently
        public int ColumnCount { get; set; }

        public double HeadHeight { get; set; }

        public double LineHeight { get; set; }

        public bool IsCompleted { get; set; }

        public bool IsLastPartOfTable { get; set; }

        public LongTablePaginationInfo()
        {
            this.RowCount = 0;
            this.ColumnCount = 0;
            this.HeadHeight = 0;
            this.LineHeight = 0;
            this.IsCompleted = false;
            this.IsLastPartOfTable = false;
        }

        public LongTablePaginationInfo(Rect boundBox, int rowCount, int columnCount)
        {
            this.BoundBox = boundBox;
            this.RowCount = rowCount;
            this.ColumnCount = columnCount;
        }
    }

    // Save first line index and last line index of one row.
    class MultiLinesRowPos
    {
        public int StartIndex;
        public int EndIndex;

        public MultiLinesRowPos(int startIndex, int endIndex)
        {
            this.StartIndex = startIndex;
            this.EndIndex = endIndex;
        }
    }

    // Intermediate variable
    class LongTablePrintingInfo
    {
        // Store the visibility of table head. Should be hidden when printing second part
        public bool IsVisible { get; set; }

        // Store the start, end index of each multilines table row. Could be used to find row items.
        public List<MultiLinesRowPos> MultiLinesRowPosList { get; set; }

        // Store each column's width
        public List<double> TableColumnsWidthList { get; set; }

        public LongTablePrintingInfo(bool isvisible)
        {
            this.IsVisible = isvisible;
            this.MultiLinesRowPosList = new List<MultiLinesRowPos>();
            this.TableColumnsWidthList = new List<double>();
        }
    }

}
