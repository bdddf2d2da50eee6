/*
 * Lays out a table of row groups, rows and cells with row and column spans, measuring it as one
 * entry and also spreading its cells over report pages. Measurement runs a fixed pipeline: cell
 * colors and limits, column widths from Pixel, Auto or Star lengths, cell widths, blocks of rows
 * tied together by spans, row heights from cell content, then cell heights. MeasureInner stores
 * the column widths in ColumnWidths and caches the size in _areaSize, and the LeftTop setter reads
 * both to place each cell. AddEntries repeats the pipeline and moves to a new page whenever a
 * block of rows would not fit, leaving running headers to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SolreVex.Report.Fx
{
    public abstract class TableEntry : Entry
    {
        public TableEntry()
        {
            Columns = new List<TableColumn>();
            RowGroups = new List<TableRowGroup>();
        }

        /// <summary>
        /// Must be set before measuring or AddEntries whenever any cell, row, group, table or
        /// odd/even row style is present, since InitCells calls it for those.
        /// </summary>
        public StyleExtractor StyleExtractor { get; set; }
        public List<TableColumn> Columns { get; private set; }

        /// <summary>
        /// Filled by MeasureInner and read by the LeftTop setter; AddEntries computes its own
        /// widths and leaves this unchanged.
        /// </summary>
        public List<double> ColumnWidths { get; set; }

        public List<TableRowGroup> RowGroups { get; private set; }

        public double CellSpacing { get; set; }

        public Thickness Padding { get; set; }
        public Thickness Margin { get; set; }

        public bool IsHighlighted { get; set; }

        public Style Style { get; set; }

        /// <summary>
        /// Colors go straight to every cell entry; the table itself keeps none.
        /// </summary>
        public override void SetForeground(Color brush)
        {
            ForEachCell( tc => tc.Entry.SetForeground(brush) );
        }

        public override void SetBackground(Color brush)
        {
            ForEachCell( tc => tc.Entry.SetBackground(brush) );
        }

        /// <summary>
        /// The placed element is only the Area rectangle; each cell is placed as a separate
        /// element.
        /// </summary>
        public override UIElement FixedElement
        {
            get { return Area; }
        }

        /// <summary>
        /// These plain properties do not clear the cached size; call ResetMeasure after changing
        /// them.
        /// </summary>
        public override double MaxWidth { get; set; }
        public override double MaxHeight { get; set; }

        /// <summary>
        /// Moving the table repositions every cell. Measure runs first when no size is cached,
        /// because it fills ColumnWidths and the cell widths and heights used here.
        /// </summary>
        public override Point LeftTop
        {
            get { return _leftTop; }
            set
            {
                _leftTop = value;

                if ( _areaSize == null ) Measure();

                int colCount = Columns.Count;
                // colSpanRows[c] counts how many coming rows are still covered in column c by a
                // cell from a row above; such columns are skipped and their count drops. For
                // example, a cell with RowSpan 3 and ColumnSpan 2 at column 1 sets columns 1 and 2
                // to 2, so the next two rows skip them. The list is shared by all groups.
                List<int> colSpanRows = new List<int>(new int[colCount]);
                List<double> colWidths = ColumnWidths;

                Point leftTop = value;
                // Cells start inside the margin and padding, matching MeasureInner.
                leftTop.X += Margin.Left + Padding.Left;
                leftTop.Y += Margin.Top + Padding.Top;

                foreach (TableRowGroup groupData in RowGroups)
                {
                    int i = 0;
                    while (i < groupData.Rows.Count)
                    {
                        TableRow rowData = groupData.Rows[i];

                        Point cellLT = leftTop;

                        // Starts at int.MaxValue so the first cell met sets the step. A row that
                        // places no cell advances by one row.
                        int rowSpan = Int32.MaxValue;
                        double maxCellHeight = 0;

                        int iCol = 0;
                        int iCell = 0;
                        while (iCol < colCount)
                        {
                            if (colSpanRows[iCol] > 0)
                            {
                                // Covered columns, and columns with no cell left, still advance X
                                // by their full width so that later cells stay aligned.
                                cellLT.X += colWidths[iCol];
                                colSpanRows[iCol]--;
                                iCol++;
                                continue;
                            }

                            if (iCell >= rowData.Cells.Count)
                            {
                                cellLT.X += colWidths[iCol];
                                iCol++;
                                continue;
                            }

                            TableCell cellData = rowData.Cells[iCell];

                            // Only a strictly smaller RowSpan replaces the step, so the height
                            // taken is that of the first cell with the smallest span in the row.
                            // That cell's Height is the sum of its rows, so stepping by it lands
                            // on the row after the span.
                            if (cellData.RowSpan < rowSpan)
                            {
                                rowSpan = cellData.RowSpan;
                                maxCellHeight = cellData.Entry.Height;
                            }

                            cellData.Entry.LeftTop = cellLT;

                            // UpdateCellWidths set Entry.Width to the sum of the spanned columns,
                            // so this advance matches the column-width advance in MeasureInner.
                            cellLT.X += cellData.Entry.Width;

                            for (int j = 0; j < cellData.ColumnSpan; j++) colSpanRows[iCol + j] = cellData.RowSpan - 1;

                            iCol += cellData.ColumnSpan;
                            iCell++;
                        }

                        if (rowSpan == Int32.MaxValue) rowSpan = 1;
                        i += rowSpan;
                        // Rows skipped by a step larger than one were never visited, so their
                        // share comes off every count at once. Example: a row whose cells all have
                        // RowSpan 2 moves i by 2 and lowers a count of 1 to 0, and Max keeps
                        // counts from going negative.
                        for (int j = 0; j < colCount; j++) colSpanRows[j] = Math.Max(0, colSpanRows[j] - (rowSpan - 1));
                        leftTop.Y += maxCellHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached size when present; otherwise it measures with no body-row limit, so
        /// the bottom margin and padding are included.
        /// </summary>
        public override Size Measure()
        {
            if (_areaSize != null) return _areaSize.Value;
            else
            {
                Size result = MeasureInner(MaxWidth, MaxHeight, int.MaxValue);
                _areaSize = result;
                return result;
            }
        }

        /// <summary>
        /// Clears the table's cache and every cell entry's, so the next Measure re-runs the whole
        /// pipeline.
        /// </summary>
        public override void ResetMeasure()
        {
            _areaSize = null;

            foreach (TableRowGroup groupData in RowGroups)
            {
                foreach (TableRow rowData in groupData.Rows)
                {
                    foreach (TableCell cellData in rowData.Cells)
                    {
                        cellData.Entry.ResetMeasure();
                    }
                }
            }
        }

        /// <summary>
        /// A maxBodyRowCount of int.MaxValue measures the complete table. Any other value limits
        /// each group after the first and leaves out the bottom margin and padding.
        /// </summary>
        protected Size MeasureInner(double maxContentWidth,
                                    double maxContentHeight,
                                    int maxBodyRowCount)
        {
            int colCount = Columns.Count;
            List<int> colSpanRows = new List<int>(new int[colCount]);

            maxContentWidth -= Margin.Left + Margin.Right;
            maxContentWidth -= Padding.Left + Padding.Right;

            maxContentHeight -= Margin.Top;
            if (maxBodyRowCount == Int32.MaxValue) maxContentHeight -= Margin.Bottom;
            maxContentHeight -= Padding.Top;
            if (maxBodyRowCount == Int32.MaxValue) maxContentHeight -= Padding.Bottom;

            // The order matters: cell limits and colors come first, then column widths, which the
            // cell widths depend on, then row heights and the cell heights built from them.
            InitCells(maxContentWidth, maxContentHeight);

            List<double> colWidths = DetermineColumnWidths(maxContentWidth);
            ColumnWidths = colWidths;

            UpdateCellWidths(colWidths);
            List<List<int>> groupRowSpans = DetermineRowSpans();
            List<List<double>> groupRowHeights = DetermineAutoRowHeights();
            UpdateCellHeights(groupRowHeights);

            // The bounds start as a zero-size rect at the content origin, so the unions grow it
            // from there. The measured size is the extent of the cells only.
            Rect entryBounds = new Rect();

            Point groupLeftTop = new Point();
            groupLeftTop.X += Margin.Left + Padding.Left;
            groupLeftTop.Y += Margin.Top + Padding.Top;
            entryBounds.Location = groupLeftTop;

            for (int iGroup = 0; iGroup < RowGroups.Count; ++iGroup)
            {
                TableRowGroup groupData = RowGroups[iGroup];
                List<int> rowSpans = groupRowSpans[iGroup];
                List<double> rowHeights = groupRowHeights[iGroup];

                int currMaxBodyRowCount;
                if (iGroup == 0) currMaxBodyRowCount = Int32.MaxValue;
                else currMaxBodyRowCount = maxBodyRowCount;

                int iRow = 0;
                for (int iRowSpan = 0; iRowSpan < rowSpans.Count; ++iRowSpan)
                {
                    // Later groups stop at the first block that starts at or after maxBodyRowCount
                    // rows, so a block can run past the limit. Example: a limit of 3 with blocks
                    // of 2 and 2 rows places all 4 rows. The first group is never limited.
                    if (iRow >= currMaxBodyRowCount) break;

                    double groupRowHeight = 0;
                    // Blocks are placed whole: groupRowHeight is the total of the block's rows and
                    // moves groupLeftTop down after the block, while rowLeftTop steps through the
                    // rows inside it.
                    for (int offset = 0; offset < rowSpans[iRowSpan]; ++offset)
                        groupRowHeight += rowHeights[iRow + offset];

                    Point rowLeftTop = groupLeftTop;
                    for (int offset = 0; offset < rowSpans[iRowSpan]; ++offset)
                    {
                        TableRow rowData = groupData.Rows[iRow + offset];

                        Point cellLT = rowLeftTop;

                        int iCol = 0;
                        int iCell = 0;

                        while (iCol < colCount)
                        {
                            if (colSpanRows[iCol] > 0)
                            {
                                cellLT.X += colWidths[iCol];
                                colSpanRows[iCol]--;
                                iCol++;
                                continue;
                            }

                            if (iCell >= rowData.Cells.Count)
                            {
                                cellLT.X += colWidths[iCol];
                                iCol++;
                                continue;
                            }

                            TableCell cellData = rowData.Cells[iCell];

                            cellData.Entry.LeftTop = cellLT;

                            Rect cellBounds = cellData.Entry.Position;
                            // The table's bounds grow by each cell's Position as its entry reports
                            // it.
                            entryBounds.Union(cellBounds);

                            // X advances by the widths of the spanned columns, not by the cell's
                            // own measured width.
                            for (int offsetCell = 0; offsetCell < cellData.ColumnSpan; ++offsetCell)
                                cellLT.X += colWidths[iCol + offsetCell];

                            for (int offsetCell = 0; offsetCell < cellData.ColumnSpan; ++offsetCell)
                                colSpanRows[iCol + offsetCell] = cellData.RowSpan - 1;

                            iCol += cellData.ColumnSpan;
                            iCell++;
                        }

                        rowLeftTop.Y += rowHeights[iRow + offset];
                    }

                    iRow += rowSpans[iRowSpan];

                    groupLeftTop.Y += groupRowHeight;
                }
            }

            Size entryBoundsSize = entryBounds.Size;

            // Margins and padding are added back around the cell extent. The bottom ones are added
            // only for an unlimited measure, matching the deductions made at the start.
            entryBoundsSize.Width += Padding.Left + Padding.Right;
            entryBoundsSize.Width += Margin.Left + Margin.Right;

            entryBoundsSize.Height += Padding.Top;
            if (maxBodyRowCount == Int32.MaxValue) entryBoundsSize.Height += Padding.Bottom;
            entryBoundsSize.Height += Margin.Top;
            if (maxBodyRowCount == Int32.MaxValue) entryBoundsSize.Height += Margin.Bottom;

            return entryBoundsSize;
        }

        public override Rect Position
        {
            get { return new Rect(LeftTop, Measure()); }
        }

        /// <summary>
        /// Created by AddTo with the measured size and removed by RemoveFrom; null while the table
        /// is not on a page.
        /// </summary>
        private Rectangle Area { get; set; }

        private Rectangle MakeArea()
        {
            Size size = this.Measure();
            return new Rectangle
            {
                Width = size.Width,
                Height = size.Height,
            };
        }

        /// <summary>
        /// Setting the flag also copies it to every cell entry.
        /// </summary>
        public override bool IsInitialLoad
        {
            get { return base.IsInitialLoad; }
            set
            {
                base.IsInitialLoad = value;
                ForEachCell(tc => tc.Entry.IsInitialLoad = value);
            }
        }

        /// <summary>
        /// While IsInitialLoad is set, the first call clears it on the table and on all cells and
        /// places nothing. A later call places the Area rectangle at LeftTop and then every cell on
        /// the same page. A further call while Area exists does nothing.
        /// </summary>
        public override void AddTo(FixedPage fixedPage)
        {
            if (Area == null)
            {
                if (this.IsInitialLoad)
                {
                    this.IsInitialLoad = false;
                }
                else
                {
                    this.Area = MakeArea();
                    fixedPage.Children.Add(this.Area);
                    FixedPage.SetLeft(this.Area, this.LeftTop.X);
                    FixedPage.SetTop(this.Area, this.LeftTop.Y);
                    ForEachCell(tc => tc.Entry.AddTo(fixedPage));
                }
            }
        }

        /// <summary>
        /// Removes the rectangle and then each cell, and only when the table is currently placed.
        /// </summary>
        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (Area != null)
            {
                fixedPage.Children.Remove(Area);
                Area = null;
                ForEachCell(tc => tc.Entry.RemoveFrom(fixedPage));
            }
        }

        /// <summary>
        /// Only the cells are drawn; the Area rectangle has no drawing of its own.
        /// </summary>
        public override void DrawTo(System.Windows.Media.ContainerVisual cv)
        {
            ForEachCell(tc => tc.Entry.DrawTo(cv));
        }
        
        private void ForEachCell(Action<TableCell> action)
        {
            foreach (TableRowGroup tg in RowGroups)
            {
                foreach (TableRow tr in tg.Rows)
                {
                    foreach (TableCell tc in tr.Cells)
                        action.Invoke(tc);
                }
            }
        }

        /// <summary>
        /// Prepares every cell entry before measuring: limits, padding, alignment and border, then
        /// colors. Colors are blended in this order: the nearest style, the row's odd/even style
        /// background, and the configured highlight colors when the cell, its row or the table is
        /// highlighted. A color is applied only when one results, so a cell with none keeps
        /// whatever colors its entry already had.
        /// </summary>
        private void InitCells(double maxContentWidth, double maxContentHeight)
        {
            foreach (TableRowGroup tg in RowGroups)
            {
                foreach (TableRow tr in tg.Rows)
                {
                    foreach (TableCell tc in tr.Cells)
                    {
                        // Every cell gets the whole table content width and height as limits, not
                        // the width of its own columns.
                        tc.Entry.MaxWidth = maxContentWidth;
                        tc.Entry.MaxHeight = maxContentHeight;
                        tc.Entry.Padding = tc.Padding;
                        tc.Entry.ContentAlignment = tc.ContentAlignment;
                        tc.Entry.StrokeColor = tc.BorderColor;
                        tc.Entry.StrokeThickness = tc.BorderThickness;

                        // list is inspected in reverse order to determine background/forground of this entry
                        Style cellStyle = tc.Style ?? tr.Style ?? tg.Style ?? Style;
                        Color? bgColor = null;
                        Color? fgColor = null;
                          
                        if (cellStyle != null)
                        {
                            bgColor = Utils.Color.TryBlend(this.StyleExtractor.GetTextElementBackground(cellStyle), bgColor);
                            fgColor = Utils.Color.TryBlend(this.StyleExtractor.GetTextElementForeground(cellStyle), fgColor);
                        
                        }
                        if (tr.OddEvenRowStyle != null)
                        {
                            bgColor = Utils.Color.TryBlend(this.StyleExtractor.GetTextElementBackground(tr.OddEvenRowStyle), bgColor);
                        }

                        if (tc.IsHighlighted || tr.IsHighlighted || this.IsHighlighted)
                        {
                            // The highlight colors are strings from the page configuration;
                            // ColorConverter.ConvertFromString throws on text it cannot parse.
                            var pc = App.DataModel.Configuration.PageConfig;
                            if (pc.UseHighlightBackground)
                            {
                                bgColor = Utils.Color.TryBlend((Color?)ColorConverter.ConvertFromString(pc.HighlightBackground), bgColor);
                            }

                            if (pc.UseHighlightForeground)
                            {
                                fgColor = Utils.Color.TryBlend((Color?)ColorConverter.ConvertFromString(pc.HighlightForeground), fgColor);
                            }
                        }
              

                        if (bgColor != null)
                        {
                            tc.Entry.SetBackground(bgColor.Value);
                        }

                        if (fgColor != null)
                        {
                            tc.Entry.SetForeground(fgColor.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns content widths per column in two passes over all cells. The first pass sets each
        /// column to its widest single-column cell. The second pass checks cells that span several
        /// columns and, when one is wider than the columns it covers, adds the shortfall to its
        /// first column. Example: a cell over columns of 40 and 30 that needs 100 makes the first
        /// column 70.
        /// </summary>
        private List<double> DetermineAutoColWidths()
        {
            int colCount = Columns.Count;
            List<double> colWidths = new List<double>(new double[colCount]);
            List<int> colSpanRows = new List<int>(new int[colCount]);

            foreach (TableRowGroup groupData in RowGroups)
            {
                foreach (TableRow rowData in groupData.Rows)
                {
                    int iCol = 0;
                    int iCell = 0;

                    while (iCol < colCount)
                    {
                        if (colSpanRows[iCol] > 0)
                        {
                            colSpanRows[iCol]--;
                            iCol++;
                            continue;
                        }

                        if (iCell >= rowData.Cells.Count)
                        {
                            iCol++;
                            continue;
                        }

                        TableCell cellData = rowData.Cells[iCell];

                        if (cellData.ColumnSpan == 1)
                        {
                            Size size = cellData.Entry.MeasureEntries();
                            colWidths[iCol] = Math.Max(colWidths[iCol], size.Width);
                        }

                        for (int i = 0; i < cellData.ColumnSpan; i++) colSpanRows[iCol + i] = cellData.RowSpan - 1;

                        iCol += cellData.ColumnSpan;
                        iCell++;
                    }
                }
            }

            colSpanRows.ForEach(i => i = 0);

            foreach (TableRowGroup groupData in RowGroups)
            {
                foreach (TableRow rowData in groupData.Rows)
                {
                    int iCol = 0;
                    int iCell = 0;

                    while (iCol < colCount)
                    {
                        if (colSpanRows[iCol] > 0)
                        {
                            colSpanRows[iCol]--;
                            iCol++;
                            continue;
                        }

                        if (iCell >= rowData.Cells.Count)
                        {
                            iCol++;
                            continue;
                        }

                        TableCell cellData = rowData.Cells[iCell];

                        if (cellData.ColumnSpan > 1)
                        {
                            double sum = 0.0;
                            for (int i = 0; i < cellData.ColumnSpan; i++)
                            {
                                // Spans past the last column count only the columns that exist.
                                if (iCol + i < colWidths.Count)
                                {
                                    sum += colWidths[iCol + i];
                                }
                            }

                            double width = cellData.Entry.MeasureEntries().Width;
                            if (width > sum)
                            {
                                colWidths[iCol] += width - sum;
                            }
                        }

                        for (int i = 0; i < cellData.ColumnSpan; i++) colSpanRows[iCol + i] = cellData.RowSpan - 1;

                        iCol += cellData.ColumnSpan;
                        iCell++;
                    }
                }
            }

            return colWidths;
        }

        /// <summary>
        /// Pixel columns take their value, Auto columns take the content widths, and Star columns
        /// share what is left of maxContentWidth equally, whatever their star factor. Example: a
        /// width of 500 with a 100-pixel column, an Auto column 80 wide and two Star columns gives
        /// each Star column (500 - 180) / 2 = 160. Other unit types stay at zero.
        /// </summary>
        private List<double> DetermineColumnWidths(double maxContentWidth)
        {
            int colCount = this.Columns.Count;

            int autoCols = 0;
            int starCols = 0;
            List<double> colWidths = new List<double>(new double[colCount]);

            for (int i = 0; i < colCount; i++)
            {
                GridLength gl = Columns[i].Width;
                switch (gl.GridUnitType)
                {
                    case GridUnitType.Pixel:
                        colWidths[i] = gl.Value;
                        break;
                    case GridUnitType.Auto:
                        autoCols++;
                        break;
                    case GridUnitType.Star:
                        starCols++;
                        break;
                    default:
                        break;
                }
            }

            if (autoCols > 0)
            {
                // Content widths are measured for every column but kept only for Auto columns.
                List<double> autoWidths = DetermineAutoColWidths();

                for (int i = 0; i < colCount; i++)
                {
                    if (Columns[i].Width.IsAuto) colWidths[i] = autoWidths[i];
                }
            }

            if (starCols > 0)
            {
                double remainingWidth = maxContentWidth;
                // Star entries are still zero at this point, so the sum covers only the Pixel and
                // Auto widths.
                remainingWidth -= colWidths.Aggregate(new Func<double, double, double>((w0, w1) => { return w0 + w1; }));
                remainingWidth /= starCols;

                for (int i = 0; i < colCount; i++)
                {
                    if (Columns[i].Width.IsStar) colWidths[i] = remainingWidth;
                }
            }

            return colWidths;
        }

        /// <summary>
        /// Sets each placed cell's width to the sum of the columns it spans, walking the rows with
        /// the same span bookkeeping as the layout loops.
        /// </summary>
        private void UpdateCellWidths(List<double> colWidths)
        {
            int colCount = Columns.Count;
            List<int> colSpanRows = new List<int>(new int[colCount]);

            foreach (TableRowGroup groupData in RowGroups)
            {
                foreach (TableRow rowData in groupData.Rows)
                {
                    int iCol = 0;
                    int iCell = 0;

                    while (iCol < colCount)
                    {
                        if (colSpanRows[iCol] > 0)
                        {
                            colSpanRows[iCol]--;
                            iCol++;
                            continue;
                        }

                        if (iCell >= rowData.Cells.Count)
                        {
                            iCol++;
                            continue;
                        }

                        TableCell cellData = rowData.Cells[iCell];

                        double width = 0;
                        for (int i = 0; i < cellData.ColumnSpan; i++)
                        {
                            width += colWidths[iCol + i];
                        }

                        cellData.Entry.Width = width;

                        for (int i = 0; i < cellData.ColumnSpan; i++) colSpanRows[iCol + i] = cellData.RowSpan - 1;

                        iCol += cellData.ColumnSpan;
                        iCell++;
                    }
                }
            }
        }

        /// <summary>
        /// For each group, lists the blocks of rows that must stay together. A block's length is
        /// the largest RowSpan of the block's first row only, so a longer span starting lower down
        /// is not joined into it. A row with no cells forms a block of one row.
        /// </summary>
        private List<List<int>> DetermineRowSpans()
        {
            List<List<int>> groupRowSpans = new List<List<int>>();

            foreach (TableRowGroup groupData in RowGroups)
            {
                List<int> rowSpans = new List<int>();

                int i = 0;
                while (i < groupData.Rows.Count)
                {
                    int rowSpan = 1;
                    foreach (TableCell tc in groupData.Rows[i].Cells)
                    {
                        rowSpan = Math.Max(rowSpan, tc.RowSpan);
                    }

                    rowSpans.Add(rowSpan);
                    i += rowSpan;
                }

                groupRowSpans.Add(rowSpans);
            }

            return groupRowSpans;
        }

        /// <summary>
        /// Uses two passes per group, as the column widths do. Each row first takes the height of
        /// its tallest single-row cell; then any cell spanning rows that is taller than those rows
        /// together adds the shortfall to its first row. Example: a RowSpan 2 cell needing 50 over
        /// rows of 20 and 15 raises the first row to 35. A row whose cells all span several rows
        /// starts at zero.
        /// </summary>
        private List<List<double>> DetermineAutoRowHeights()
        {
            List<List<double>> groupRowHeights = new List<List<double>>();

            foreach (TableRowGroup groupData in RowGroups)
            {
                List<double> rowHeights = new List<double>();
                foreach (TableRow rowData in groupData.Rows)
                {
                    double rowHeight = 0;
                    foreach (TableCell cellData in rowData.Cells)
                    {
                        if (cellData.RowSpan == 1)
                        {
                            Size size = cellData.Entry.MeasureEntries();
                            rowHeight = Math.Max(rowHeight, size.Height);
                        }
                    }
                    rowHeights.Add(rowHeight);
                }
                groupRowHeights.Add(rowHeights);
            }

            for (int iGroup = 0; iGroup < RowGroups.Count; ++iGroup)
            {
                TableRowGroup groupData = RowGroups[iGroup];
                List<double> rowHeights = groupRowHeights[iGroup];

                int iRow = 0;
                foreach (TableRow rowData in groupData.Rows)
                {
                    foreach (TableCell cellData in rowData.Cells)
                    {
                        if (cellData.RowSpan > 1)
                        {
                            double sum = 0.0;
                            for (int i = 0; i < cellData.RowSpan; i++)
                            {
                                // A span running past the group's last row counts only the rows
                                // that exist.
                                if (iRow + i < rowHeights.Count)
                                {
                                    sum += rowHeights[iRow + i];
                                }
                            }

                            Size size = cellData.Entry.MeasureEntries();
                            if (size.Height > sum)
                            {
                                rowHeights[iRow] += size.Height - sum;
                            }
                        }
                    }

                    iRow++;
                }
            }

            return groupRowHeights;
        }

        /// <summary>
        /// Sets each cell's height to the sum of the rows it covers, starting at the row that holds
        /// the cell.
        /// </summary>
        private void UpdateCellHeights(List<List<double>> groupRowHeights)
        {
            for (int iGroup = 0; iGroup < RowGroups.Count; ++iGroup)
            {
                TableRowGroup groupData = RowGroups[iGroup];
                List<double> rowHeights = groupRowHeights[iGroup];

                for (int iRow = 0; iRow < groupData.Rows.Count; ++iRow)
                {
                    foreach (TableCell cellData in groupData.Rows[iRow].Cells)
                    {
                        double height = 0;
                        for (int i = 0; i < cellData.RowSpan; i++)
                        {
                            height += rowHeights[iRow + i];
                        }

                        cellData.Entry.Height = height;
                    }
                }
            }
        }

        /// <summary>
        /// Places the table's cells onto the builder's pages instead of as one entry. After the
        /// same width and height pipeline as MeasureInner, blocks of span-linked rows go below the
        /// last page's content, and a block that would overflow the page starts a new page, so a
        /// block is never split. ColumnWidths and the cached size are not updated here.
        /// </summary>
        public void AddEntries(Builder builder,
                               Section parentSection,
                               double maxContentWidth, double maxContentHeight)
        {
            maxContentWidth -= Margin.Left + Margin.Right;
            maxContentWidth -= Padding.Left + Padding.Right;

            // maxContentHeight is passed on with no margin or padding taken off.
            InitCells(maxContentWidth, maxContentHeight);

            int colCount = Columns.Count;
            // The span counts carry across page breaks and groups, so a cell reaching into the
            // next block still reserves its columns there.
            List<int> colSpanRows = new List<int>(new int[colCount]);

            List<double> colWidths = DetermineColumnWidths(maxContentWidth);

            UpdateCellWidths(colWidths);
            List<List<int>> groupRowSpans = DetermineRowSpans();
            List<List<double>> groupRowHeights = DetermineAutoRowHeights();
            UpdateCellHeights(groupRowHeights);

            Page lastPage = builder.GetLastPage();

            Size maxSize = lastPage.MaxContentSize;
            Rect contentPos = lastPage.ContentPosition;
            // Rows never start left of the page's content origin.
            if (contentPos.X < lastPage.ContentOrigin.X)
                contentPos.X = lastPage.ContentOrigin.X;

            Point groupLeftTop = contentPos.BottomLeft;
            groupLeftTop.X += Margin.Left + Padding.Left;
            groupLeftTop.Y += Margin.Top + Padding.Top;

            for (int iGroup = 0; iGroup < RowGroups.Count; ++iGroup)
            {
                TableRowGroup groupData = RowGroups[iGroup];
                List<int> rowSpans = groupRowSpans[iGroup];
                List<double> rowHeights = groupRowHeights[iGroup];

                int iRow = 0;
                for (int iRowSpan = 0; iRowSpan < rowSpans.Count; ++iRowSpan)
                {
                    double groupRowHeight = 0;
                    for (int offset = 0; offset < rowSpans[iRowSpan]; ++offset)
                        groupRowHeight += rowHeights[iRow + offset];

                    contentPos = lastPage.ContentPosition;
                    // The check reads the page's current ContentPosition before each block.
                    // Example: with 700 of room, 650 used and a block 60 high, 710 exceeds 700 and
                    // the block goes to a new page.
                    if (contentPos.Height + groupRowHeight > maxSize.Height)
                    {
                        builder.CreatePage();
                        lastPage = builder.GetLastPage();
                        // On a new page, rows start at the content origin with only the horizontal
                        // margin and padding added back.
                        groupLeftTop = lastPage.ContentOrigin;
                        groupLeftTop.X += Margin.Left + Padding.Left;

                        // Groups after the first get a running header on each new page, and the
                        // header may move groupLeftTop through the ref argument.
                        if (iGroup > 0)
                        {
                            AddRunningHeader(parentSection, lastPage, ref groupLeftTop,
                                             colWidths, groupRowSpans, groupRowHeights);
                        }
                    }

                    Point rowLeftTop = groupLeftTop;
                    for (int offset = 0; offset < rowSpans[iRowSpan]; ++offset)
                    {
                        TableRow rowData = groupData.Rows[iRow + offset];

                        Point cellLT = rowLeftTop;

                        int iCol = 0;
                        int iCell = 0;

                        while (iCol < colCount)
                        {
                            if (colSpanRows[iCol] > 0)
                            {
                                cellLT.X += colWidths[iCol];
                                colSpanRows[iCol]--;
                                iCol++;
                                continue;
                            }

                            if (iCell >= rowData.Cells.Count)
                            {
                                cellLT.X += colWidths[iCol];
                                iCol++;
                                continue;
                            }

                            TableCell cellData = rowData.Cells[iCell];

                            cellData.Entry.LeftTop = cellLT;

                            // With a parent section, each cell entry goes to both the page and the
                            // section; without one, the page gets the cell's inner entries instead
                            // of the cell itself.
                            if (parentSection != null)
                            {
                                lastPage.Entries.Add(cellData.Entry);
                                parentSection.Entries.Add(cellData.Entry);
                            }
                            else
                            {
                                lastPage.Entries.AddRange(cellData.Entry.Entries);
                            }

                            for (int i = 0; i < cellData.ColumnSpan; i++) cellLT.X += colWidths[iCol + i];

                            for (int i = 0; i < cellData.ColumnSpan; i++) colSpanRows[iCol + i] = cellData.RowSpan - 1;

                            iCol += cellData.ColumnSpan;
                            iCell++;
                        }

                        rowLeftTop.Y += rowHeights[iRow + offset];
                    }

                    iRow += rowSpans[iRowSpan];

                    groupLeftTop.Y += groupRowHeight;
                }
            }

            // The bottom padding and margin become a spacer entry below the last row, moved to a
            // fresh page when it would not fit.
            double verticalSpace = Padding.Bottom + Margin.Bottom;
            contentPos = lastPage.ContentPosition;
            if (contentPos.Height + verticalSpace > maxSize.Height)
            {
                builder.CreatePage();
                lastPage = builder.GetLastPage();
                groupLeftTop = lastPage.ContentOrigin;
                groupLeftTop.X += Margin.Left + Padding.Left;
            }

            // maxContentWidth has already had the horizontal margins and padding taken off.
            RectangleEntry bottomLine = new RectangleEntry
            {
                LeftTop = groupLeftTop,
                Width = maxContentWidth,
                Height = verticalSpace,
            };
            if (parentSection != null)
            {
                lastPage.Entries.Add(bottomLine);
                parentSection.Entries.Add(bottomLine);
            }
            else
            {
                lastPage.Entries.Add(bottomLine);
            }
        }

        /// <summary>
        /// Called after a page break for groups after the first, so a subclass can add a header on
        /// the new page. leftTop is passed by ref so the subclass can move where the following rows
        /// start.
        /// </summary>
        protected abstract void AddRunningHeader(Section parentSection,
                                        Page lastPage,
                                        ref Point leftTop,
                                        List<double> colWidths,
                                        List<List<int>> groupRowSpans,
                                        List<List<double>> groupRowHeights);

        private Point _leftTop;
        /// <summary>
        /// Cached result of Measure; only ResetMeasure clears it.
        /// </summary>
        private Size? _areaSize;
    }
}
