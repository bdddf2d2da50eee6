/*
 * Lays out table data as fixed-width text inside a WPF flow document table, for the long-table
 * formats. Controller takes the styles and builds a ContentController. That controller measures
 * one space character in the row font, turns each layout column width into a whole number of
 * characters, writes the rounded widths back to the layout table, and asks a RowController per
 * data row to split its cells into padded text lines. All lines go into one paragraph in a single
 * cell spanning every column, each cell text being a Run styled by row parity and highlight.
 * Column widths and multi-line row positions are also stored for printing when the document holds
 * an entry for the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolreVex.Report.TableFormat
{
    public static class ColumnKindExtensions
    {
        /// <summary>
        /// Maps each ColumnKind to its lowercase text name; a value not handled in the switch gives
        /// null.
        /// </summary>
        public static string GetText(this ColumnKind columnType)
        {
            switch (columnType)
            {
                case ColumnKind.Number:
                    return "number";
                case ColumnKind.Text:
                    return "text";
                case ColumnKind.Mixed:
                    return "mixed";
                case ColumnKind.Unsortable:
                    return "unsortable";
            }
            return null;
        }

        /// <summary>
        /// Reverse of GetText: walks every ColumnKind value and returns the first one whose text
        /// equals the argument by ordinal, case-sensitive comparison, so "mixed" gives Mixed while
        /// "Mixed" gives null; no match gives null.
        /// </summary>
        public static ColumnKind? GetValue(string columnTypeText)
        {
            foreach (ColumnKind value in System.Enum.GetValues(typeof(ColumnKind)))
            {
                if (value.GetText() != columnTypeText) continue;
                return value;
            }
            return null;
        }
    }

    public class ColumnAttributes
    {
        public double Width { get; set; }
        public bool IsAuto { get; set; }
        public ColumnKind ColumnKind { get; set; }
        public ColumnAttributes()
        {

        }
    }
    
    #region ContentController

    /// <summary>
    /// Renders the data rows of one layout table. The styles must be assigned before Format is
    /// called, which Controller does: long-table formatting always reads EvenRowStyle for the font
    /// and copies the content, odd, even and highlighted styles per row.
    /// </summary>
    class ContentController
    {
        #region member

        public System.Windows.Style ContentStyle { get; set; }
        public System.Windows.Style EvenRowStyle { get; set; }
        public System.Windows.Style OddRowStyle { get; set; }
        public System.Windows.Style HighlightedContentStyle { get; set; }
        public System.Windows.Style HighlightedEvenRowStyle { get; set; }
        public System.Windows.Style HighlightedOddRowStyle { get; set; }
        public FormatType TableFormatType { get; set; }
        public LayoutElements.Table Table { get; set; }
        /// <summary>
        /// One inner list per data row, holding that row's cells in the flat order RowController
        /// expects: all stacked cells of the first column, then those of the next, and so on.
        /// </summary>
        List<List<Utils.ProcessedTableCell>> TableData { get; set; }

        #endregion
        #region construction/destruction

        public ContentController(List<List<Utils.ProcessedTableCell>> tableData, LayoutElements.Table table, FormatType FormatType)
        {
            this.TableData = tableData;
            this.Table = table;
            this.TableFormatType = FormatType;
        }

        #endregion
        #region method

        /// <summary>
        /// Reads the width of each layout column in column order; FormatLongTable turns these into
        /// character counts.
        /// </summary>
        static List<double> GetColumnsWidth(LayoutElements.Table table)
        {
            List<double> columnsWidths = new List<double>();
            foreach (var c in table.Columns.ColumnAttributes)
                columnsWidths.Add(c.Width);
            return columnsWidths;
        }

        /// <summary>
        /// Writes widths back by position. The list passed by FormatLongTable comes from
        /// CalculateAdjustedColumnWidth, which yields one entry per width read by GetColumnsWidth,
        /// so the positions line up with ColumnAttributes.
        /// </summary>
        static void SetColumnsWidth(LayoutElements.Table table, List<double> widthList)
        {
            int i = 0;
            foreach (double iWidth in widthList)
            {
                table.Columns.ColumnAttributes[i].Width = iWidth;
                i++;
            }
        }

        /// <summary>
        /// Looks through the setters of EvenRowStyle for FontSize and FontFamily and writes their
        /// values into the ref arguments. A missing setter leaves the caller's value as it was, and
        /// when a property is set more than once the last setter wins. The font family is taken as
        /// the setter value's string form.
        /// </summary>
        public void GetFontSizeAndTypeface(System.Windows.Style style, ref double fontSize, ref string typeface)
        {
            foreach (System.Windows.SetterBase iSetter in this.EvenRowStyle.Setters)
            {
                System.Windows.Setter setter = iSetter as System.Windows.Setter;
                if (setter.Property.ToString() == "FontSize")
                {
                    string iFontSize = setter.Value.ToString();
                    double fontSizeT = 0;
                    // The thread culture is switched to en-US before parsing, so a font size such
                    // as "12.5" is read with a dot as the decimal separator.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    if (double.TryParse(iFontSize, out fontSizeT))
                    {
                        fontSize = fontSizeT;
                    }
                }
                if (setter.Property.ToString() == "FontFamily")
                {
                    typeface = setter.Value.ToString();
                }
            }
        }

        //get the table column adjust based on orign collam width and the monospaced font name
        public List<int> CalculateAdjustedColumnWidth(List<double> OrignalColWidth, string strTypeface,
            double fontSize, out List<double> AdjustedColumnLength)
        {
            // Pixels per device-independent pixel of the document reader, used only for text
            // measurement; it is 1 when no reader exists, and 1 again if the reported value is not
            // positive.
            double dpi = 1;
            if (App.ReportControl.flowDocReader != null)
            {
                dpi = System.Windows.Media.VisualTreeHelper.GetDpi(App.ReportControl.flowDocReader).PixelsPerDip;
            }
            List<int> NewColWidth = new List<int>();
            List<double> AdjustedColLength = new List<double>();
            System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(strTypeface);
                        // Measures a single space in the given typeface and size, trailing
                        // whitespace included; that width then serves as the width of every
                        // character, which holds for monospaced fonts.
                        System.Windows.Media.FormattedText formattedText =
                            new System.Windows.Media.FormattedText(" ", System.Globalization.CultureInfo.CurrentCulture,
                            System.Windows.FlowDirection.LeftToRight, typeface, fontSize,
                                            System.Windows.Media.Brushes.Blue, dpi > 0 ? dpi : 1);
            
            double monoSpaceCharWidth = formattedText.WidthIncludingTrailingWhitespace;
            double dblTotalWidth = 0;
            int iTotalWidth = 0;
            // Rounds the running total rather than each column, so rounding error does not pile up
            // across columns. With a character width of 7 and widths 100 and 50: 100/7 = 14.29
            // rounds to 14 characters (98 units); the running total 150/7 = 21.43 rounds to 21, so
            // the second column gets 21 - 14 = 7 characters (49 units). The returned list holds
            // character counts, the out list those counts times the character width.
            for (int i = 0; i < OrignalColWidth.Count; i++)
            {
                dblTotalWidth += OrignalColWidth[i];
                int iNewColWidth = (int)(dblTotalWidth / monoSpaceCharWidth + 0.5);
                int iActualColWidth = iNewColWidth - iTotalWidth;
                NewColWidth.Add(iActualColWidth);
                AdjustedColLength.Add(iActualColWidth * monoSpaceCharWidth);
                // Same as setting the running character total to the rounded cumulative value.
                iTotalWidth += iNewColWidth - iTotalWidth;
            }
            AdjustedColumnLength = AdjustedColLength;
            return NewColWidth;
        }

        /// <summary>
        /// Zebra variant: same output as the plain long table, but rows alternate between the odd
        /// and even styles.
        /// </summary>
        void FormatZebraLongTable(ref System.Windows.Documents.TableRowGroup tableContentContainer)
        {
            FormatLongTable(ref tableContentContainer, true);
        }

        /// <summary>
        /// Builds one TableRow whose single cell holds a paragraph with every data row as
        /// fixed-width text. The steps run in a fixed order: font lookup, conversion of layout
        /// widths to character counts, writing the rounded widths back to Table, per-row splitting
        /// into lines and styled Runs, then storing print information.
        /// </summary>
        void FormatLongTable(ref System.Windows.Documents.TableRowGroup tableContentContainer, bool doPaintZebra = false)
        {
            //the number of characters that can be fit into a row depends on the page width and the font 
            //first create a container for this row
            System.Windows.Documents.Paragraph rowsDataParagraph = new System.Windows.Documents.Paragraph();

            //find the font size and font type from content style
            double fontSize = 0;
            string fontType = "";
            // Font size and family come from EvenRowStyle in both long-table formats; fontSize
            // stays 0 if no FontSize setter is found.
            GetFontSizeAndTypeface(this.EvenRowStyle, ref fontSize, ref fontType);

            //Get the orign column width
            List<double> columnsWidths = new List<double>();
            columnsWidths = GetColumnsWidth(Table);

            List<double> ciActualColWidth = new List<double>();
            //Calculate and adjusted column width based on monospace font
            List<int> Column_Width = CalculateAdjustedColumnWidth(columnsWidths, fontType, fontSize, out ciActualColWidth);
            //refill table columns width
            SetColumnsWidth(Table, ciActualColWidth);

            // Alignments are taken from the layout table's first row, so the table needs at least
            // one row; they are applied to every data row.
            var textAlignments = Table.TableRows[0].GatherCellContentAlignment();

            // Collects the first and last line index of each row that spans more than one text
            // line, for the printing info stored below.
            List<Output.MultiLinesRowPos> multiLinesRowPosList = new List<Output.MultiLinesRowPos>();
            #region format the values of the table
            // Running count of text lines emitted so far, which is the line index where the next
            // data row starts.
            int rowCount = 0;
            // Starts false, so in zebra mode the first data row takes the odd styles and the
            // second the even ones, alternating from there.
            bool doPaintZebraOdd = false;

            foreach (List<Utils.ProcessedTableCell> iRow in this.TableData)
            {
                // MultiRowLayout gives, per column, how many cells are stacked in one data row;
                // the same layout is used for every row.
                RowController rc = new RowController(iRow, this.Table.MultiRowLayout());

                System.Text.StringBuilder sb;
                int iNumberOfLines;
                List<List<string>> cellsOfLines; // list of lines // 1 space between cells, no pipes.
                List<bool> highlightsOfLine;

                #region Single/Multi row format
                if (!rc.IsSingleLineFormatWithTextAlignment(Column_Width, textAlignments, out sb, out iNumberOfLines, out cellsOfLines, out highlightsOfLine))
                {
                    //i use rowCount as a number of row value of the table here
                    //imagine two object in the table
                    //	|		|		|		|	if rowCount = 0
                    // ---------------------------
                    //B1 |	C	|	A	|	B2  |	rowCount++;
                    //                              |	if iHelpMultiLines > 1 these rows should next following   
                    // ----------------------------
                    //E	 |   D	|	E	|	E	|	rowCount++;
                    //second row has 2 lines in the table
                    //we make a change for render -> replace the value line with "\r" to mark the start position of rows of the line 
                    //Line 1 -> B1, C, A,B2 / Line 2-> E, D, E, E

                    //the calculate for start and end position are same
                    //remenber to do remainder 1 from the starting number at the end
                    Output.MultiLinesRowPos iMultiLinesRowPos = new Output.MultiLinesRowPos(rowCount, rowCount + iNumberOfLines - 1);
                    multiLinesRowPosList.Add(iMultiLinesRowPos);
                    // Example: a first single-line row leaves rowCount at 1; a second row of 3
                    // lines then records positions 1 to 3 and moves rowCount to 4.
                    rowCount += iNumberOfLines;
                }
                //for the single row, just increate 1 to the number
                else
                {
                    // A row that fits adds exactly one line and gets no position entry.
                    rowCount++;
                }
                #endregion

                System.Windows.Style ciContentStyle;
                System.Windows.Style ciHighlightedContentStyle;

                // Styles are copied per row into new Run styles; highlighted cells use the
                // highlighted variant chosen in the same branch.
                if (doPaintZebra & doPaintZebraOdd)
                {
                    ciContentStyle = CopyRunStyle(this.EvenRowStyle);
                    ciHighlightedContentStyle = CopyRunStyle(this.HighlightedEvenRowStyle);
                    doPaintZebraOdd = false;
                }
                else if (doPaintZebra)
                {
                    ciContentStyle = CopyRunStyle(this.OddRowStyle);
                    ciHighlightedContentStyle = CopyRunStyle(this.HighlightedOddRowStyle);
                    doPaintZebraOdd = true;
                }
                else
                {
                    ciContentStyle = CopyRunStyle(this.ContentStyle);
                    ciHighlightedContentStyle = CopyRunStyle(this.HighlightedContentStyle);
                }

                // Every row goes into the same paragraph; line breaks come from the newlines
                // RowController appends to the last cell of each line.
                AddCellsOfLines(rowsDataParagraph, cellsOfLines, ciContentStyle, highlightsOfLine, ciHighlightedContentStyle);
            }

            // Print data is stored only when the document already holds an entry for this table's
            // ID; otherwise it is not recorded.
            if (App.DataModel.Document.LongTablePrintingInfos.ContainsKey(Table.ID))
            {
                App.DataModel.Document.LongTablePrintingInfos[Table.ID].TableColumnsWidthList = ciActualColWidth;
            }
            if (App.DataModel.Document.LongTablePrintingInfos.ContainsKey(Table.ID))
            {
                App.DataModel.Document.LongTablePrintingInfos[Table.ID].MultiLinesRowPosList = multiLinesRowPosList;
            }
            #endregion
            // The whole body is one row with one cell, so column alignment rests on the
            // fixed-width text rather than on table cells.
            System.Windows.Documents.TableRow outRow = new System.Windows.Documents.TableRow();
            outRow.Cells.Add(new System.Windows.Documents.TableCell(rowsDataParagraph));
            // Spanning all columns lets the single cell cover the full table width; with no
            // columns the span is left at its default.
            if (Column_Width.Count > 0)
                outRow.Cells[0].ColumnSpan = Column_Width.Count;
            tableContentContainer.Rows.Add(outRow);
        }
        /// <summary>
        /// Builds a Run-targeted style holding the setters of the given style, so it can be applied
        /// to the Run elements that carry cell text.
        /// </summary>
        static System.Windows.Style CopyRunStyle(System.Windows.Style inRunStyle)
        {
            System.Windows.Style ciContentStyle = new System.Windows.Style();
            foreach (var iSetter in inRunStyle.Setters)
            {
                ciContentStyle.Setters.Add(iSetter);
            }
            ciContentStyle.TargetType = typeof(System.Windows.Documents.Run);
            return ciContentStyle;
        }
        /// <summary>
        /// Cells take the highlight flags in order across all lines. This assumes the flag list
        /// holds one flag per cell of every line.
        /// </summary>
        void AddCellsOfLines(System.Windows.Documents.Paragraph rowsDataParagraph, 
            List<List<string>> cellsOfLines, System.Windows.Style runStyle, List<bool> highlightsOfLine, 
            System.Windows.Style runStyleHighlighted)
        {
            // Highlight flags are consumed in step with the cells, line by line and left to right.
            var enHighlight = highlightsOfLine.GetEnumerator();
            foreach (var line in cellsOfLines)
            {
                foreach (var cell in line)
                {
                    enHighlight.MoveNext();
                    var r = new System.Windows.Documents.Run();
                    r.Text = cell;
                    if (enHighlight.Current)
                    {
                        r.Style = runStyleHighlighted;
                    }
                    else
                    {
                        r.Style = runStyle;
                    }

                    rowsDataParagraph.Inlines.Add(r);
                }
            }
        }

        /// <summary>
        /// Creates the row group styled with ContentStyle and fills it according to the format
        /// type; only LongTable and ZebraLongTable add rows, and any other type returns the group
        /// empty.
        /// </summary>
        public System.Windows.Documents.TableRowGroup Format()
        {
            System.Windows.Documents.TableRowGroup tableContentContainer = new System.Windows.Documents.TableRowGroup();
            tableContentContainer.Style = this.ContentStyle;
            switch (TableFormatType)
            {
                case FormatType.ZebraLongTable:
                    FormatZebraLongTable(ref tableContentContainer);
                    break;
                case FormatType.LongTable:
                    FormatLongTable(ref tableContentContainer);
                    break;
            }
            return tableContentContainer;
        }

        #endregion
    }

    #endregion

    #region Long Table Controller

    /// <summary>
    /// Entry point for formatting one long table: call SetTableStyle, then Format. It holds the
    /// styles, hands them to its ContentController and returns the resulting row group.
    /// </summary>
    class Controller
    {
        #region member
        LayoutElements.TableHeaders TableHeader { get; set; }
        public System.Windows.Style TableStyle { get; set; }
        public System.Windows.Style HeaderStyle { get; set; }
        public System.Windows.Style ContentStyle { get; set; }
        public System.Windows.Style EvenRowStyle { get; set; }
        public System.Windows.Style OddRowStyle { get; set; }
        public System.Windows.Style HighlightedContentStyle { get; set; }
        public System.Windows.Style HighlightedEvenRowStyle { get; set; }
        public System.Windows.Style HighlightedOddRowStyle { get; set; }
        public FormatType TableFormatType { get; set; }
        public LayoutElements.Table Table { get; set; }

        /// <summary>
        /// Table, header, content and highlighted-content styles are taken as given; each even, odd
        /// and highlighted row style is combined with ContentStyle, so it carries the content
        /// settings plus its own.
        /// </summary>
        public void SetTableStyle(Utils.TableStyleCollection tableStyleCollection)
        {
            this.TableStyle = tableStyleCollection.TableStyle;
            this.HeaderStyle = tableStyleCollection.HeaderStyle;
            this.ContentStyle = tableStyleCollection.ContentStyle;
            this.HighlightedContentStyle = tableStyleCollection.HighlightedContentStyle;
            this.EvenRowStyle = CreateCombinedStyle(ContentStyle, tableStyleCollection.EvenRowStyle);
            this.HighlightedEvenRowStyle = CreateCombinedStyle(ContentStyle, tableStyleCollection.HighlightedEvenRowStyle);
            this.OddRowStyle = CreateCombinedStyle(ContentStyle, tableStyleCollection.OddRowStyle);
            this.HighlightedOddRowStyle = CreateCombinedStyle(ContentStyle, tableStyleCollection.HighlightedOddRowStyle);
        }

        /// <summary>
        /// Returns a new style holding all setters of rawStyle followed by all setters of
        /// modifierStyle, in that order; neither input style is changed.
        /// </summary>
        static System.Windows.Style CreateCombinedStyle(System.Windows.Style rawStyle, System.Windows.Style modifierStyle)
        {
            System.Windows.Style outStyle = new System.Windows.Style();
            foreach (var setter in rawStyle.Setters)
            {
                outStyle.Setters.Add(setter);
            }
            foreach (var setter in modifierStyle.Setters)
            {
                outStyle.Setters.Add(setter);
            }
            return outStyle;
        }
        ContentController ContentFormatController { get; set; }
        #endregion

        #region construction/destruction

        public Controller(List<List<Utils.ProcessedTableCell>> tableData, LayoutElements.Table table, FormatType formatType)
        {
            this.Table = table;
            this.TableHeader = this.Table.Headers;
            this.TableFormatType = formatType;
            // The content controller gets the same table object, so the width changes it makes are
            // seen through this.Table as well.
            this.ContentFormatController = new ContentController(tableData, this.Table, formatType);
        }

        #endregion

        #region method

        //get the width of the table
        public List<double> GetColumnsWidth()
        {
            // Width of each layout column in column order, read from the current Table.
            List<double> columnsWidths = new List<double>();
            int cols = this.Table.Columns.ColumnAttributes.Count;
            for (int j = 0; j < cols; j++)
            {
                columnsWidths.Add(this.Table.Columns.ColumnAttributes[j].Width);
            }
            return columnsWidths;
        }

        //format the table
        public List<System.Windows.Documents.TableRowGroup> Format()
        {
            List<System.Windows.Documents.TableRowGroup> tableRowGroupList = new List<System.Windows.Documents.TableRowGroup>();
            
            // Styles are handed to the content controller only here, so the values set by
            // SetTableStyle before Format are the ones used.
            this.ContentFormatController.ContentStyle = this.ContentStyle;
            this.ContentFormatController.EvenRowStyle = this.EvenRowStyle;
            this.ContentFormatController.OddRowStyle = this.OddRowStyle;
            this.ContentFormatController.HighlightedContentStyle = this.HighlightedContentStyle;
            this.ContentFormatController.HighlightedEvenRowStyle = this.HighlightedEvenRowStyle;
            this.ContentFormatController.HighlightedOddRowStyle = this.HighlightedOddRowStyle;

            // Formatting also rewrites the column widths of the table to whole character widths.
            var tableContentContainer = this.ContentFormatController.Format();
            this.Table = this.ContentFormatController.Table; // ViewModel does not have a bindable notification, hack the response through the service here
            // The list always holds exactly one row group.
            tableRowGroupList.Add(tableContentContainer);
            return tableRowGroupList;
        }

        #endregion
    }

    #endregion

    #region RowController

    /// <summary>
    /// Splits one data row into padded fixed-width text lines. Long text wraps into chunks one
    /// character shorter than the column, each followed by a space, so adjacent columns stay
    /// separated.
    /// </summary>
    class RowController
    {
        #region member

        List<Utils.ProcessedTableCell> CellDataInRow { get; set; }
        /// <summary>
        /// Per column, how many cells of CellDataInRow are stacked in this row; the cells of column
        /// j start at the sum of the counts before j.
        /// </summary>
        List<int> MultiRowCountPerColumn { get; set; }

        #endregion

        #region constru/destru

        public RowController(List<Utils.ProcessedTableCell> celldataInRow, List<int> multiRowCountPerColumn)
        {
            CellDataInRow = celldataInRow;
            MultiRowCountPerColumn = multiRowCountPerColumn;
        }

        #endregion

        #region function

        /// <summary>
        /// Returns the row as text lines. A cell shorter than its width is padded on the right;
        /// otherwise its first width-1 characters plus a space are written and continuation lines
        /// follow. Example with width 5 and "abcdefghij": "abcd ", then offset 4 with 6 left gives
        /// "efgh ", then offset 8 with 2 left gives "ij   ".
        /// </summary>
        public System.Text.StringBuilder FormatRow(List<int> widthList)
        {
            int columnWidth = 0;
            bool fits = true;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (Utils.ProcessedTableCell iCell in this.CellDataInRow)
            {
                // Cells beyond the width list are skipped.
                if (i >= widthList.Count) continue;
                columnWidth = widthList[i];
                i++;
                // Strictly shorter only: text exactly as long as the column also wraps, since one
                // position is kept for the separating space.
                if (iCell.CanSortFilterText.Length < columnWidth)
                {
                    string firstRow=iCell.CanSortFilterText.PadRight(columnWidth);
                    sb.Append(firstRow);
                }
                else
                {
                    string iFirstRow = iCell.CanSortFilterText.Substring(0, columnWidth - 1);
                    sb.Append(iFirstRow);
                    sb.Append(' '); // 1 space carachter between cells
                    fits = false;
                }
            }
            if (!fits)
            {
                bool keepGoing = true;
                int k = 1;

                while (keepGoing)
                {
                    keepGoing = false;
                    sb.AppendLine();
                    i = 0;
                    foreach (Utils.ProcessedTableCell iCell in this.CellDataInRow)
                    {
                        if (i >= widthList.Count) continue;
                        columnWidth = widthList[i];
                        // Line k of a wrapped cell starts at k*(width-1), since each earlier line
                        // took width-1 characters of it.
                        int columnCharOffset = k * (columnWidth - 1);
                        // check if we need to write down some more data

                        if (iCell.CanSortFilterText.Length > columnCharOffset)
                        {
                            int iRemainingLength = iCell.CanSortFilterText.Length - columnCharOffset;

                            if (iRemainingLength > columnWidth - 1)
                            { /* the remaining part of the string is longer than the one row should contain,
                                 we need to add another row in later iteration step */

                                string sColumnWidthSubsting = iCell.CanSortFilterText.Substring(columnCharOffset, columnWidth - 1);
                                sb.Append(sColumnWidthSubsting);
                                sb.Append(' '); // 1 space carachter between cells
                                keepGoing = true;
                            }
                            else
                            { // we can put the rest of the string here
                                string onlyOneRow = iCell.CanSortFilterText.Substring(columnCharOffset, iRemainingLength).PadRight(columnWidth);
                                sb.Append(onlyOneRow);
                            }
                        }
                        else
                        { /* everything from here to the next column has to be empty */
                            // A cell whose text is used up fills its whole width with spaces,
                            // keeping later columns aligned.
                            sb.Append(' ', widthList[i]);
                        }
                        i++;
                    }
                    k++;
                }
            }
            return sb;
        }

        /// <summary>
        /// Same layout as FormatRow, but it also reports the line count and ends the text with a
        /// newline. Returns true when every cell fits on one line.
        /// </summary>
        public bool IsSingleLineFormat(List<int> widthList, out System.Text.StringBuilder strFormat, out int iNumberOfLines)
        {
            int columnWidth = 0;
            bool fits = true; // this bool indicates that the text fits in one line
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            foreach (Utils.ProcessedTableCell iCell in this.CellDataInRow)
            {
                if (i >= widthList.Count) continue;
                columnWidth = widthList[i];
                i++;
                if (iCell.CanSortFilterText.Length < columnWidth)
                {
                    string firstRow = iCell.CanSortFilterText.PadRight(columnWidth);
                    sb.Append(firstRow);
                }
                else
                {
                    string iFirstRow = iCell.CanSortFilterText.Substring(0, columnWidth - 1);
                    sb.Append(iFirstRow);
                    sb.Append(' '); // 1 space carachter between cells
                    fits = false;
                }
            }
            int k = 1;
            if (!fits)
            {
                bool keepGoing = true;

                while (keepGoing)
                {
                    keepGoing = false;
                    sb.AppendLine();
                    i = 0;
                    foreach (Utils.ProcessedTableCell iCell in this.CellDataInRow)
                    {
                        if (i >= widthList.Count) continue;
                        columnWidth = widthList[i];
                        int columnCharOffset = k * (columnWidth - 1);
                        // check if we need to write down some more data

                        if (iCell.CanSortFilterText.Length > columnCharOffset)
                        {
                            int iRemainingLength = iCell.CanSortFilterText.Length - columnCharOffset;

                            if (iRemainingLength > columnWidth - 1)
                            { /* the remaining part of the string is longer than the one row should contain,
                                 we need to add another row in later iteration step */

                                string sColumnWidthSubsting = iCell.CanSortFilterText.Substring(columnCharOffset, columnWidth - 1);
                                sb.Append(sColumnWidthSubsting);
                                sb.Append(' '); // 1 space carachter between cells
                                keepGoing = true;
                            }
                            else
                            { // we can put the rest of the string here
                                string onlyOneRow = iCell.CanSortFilterText.Substring(columnCharOffset, iRemainingLength).PadRight(columnWidth);
                                sb.Append(onlyOneRow);
                            }
                        }
                        else
                        { /* everything from here to the next column has to be empty */
                            sb.Append(' ', widthList[i]);
                        }
                        i++;
                    }
                    k++;
                }
            }
            // k is 1 for a single line; otherwise it ends one past the last continuation line,
            // which equals the total line count. For "abcdefghij" at width 5 the loop runs for k =
            // 1 and 2, leaving 3.
            iNumberOfLines = k;
            strFormat = sb;
            strFormat.AppendLine();
            return fits;
        }


        /// <summary>
        /// Aligned variant used by long tables. It handles columns that stack several cells: for
        /// each stacked position i it builds one line across all columns, blank where a column has
        /// fewer cells, then continuation lines for any wrapped text. Besides the whole text, it
        /// returns the lines as lists of cell strings plus the highlight flags. Returns false if
        /// any column stacks more than one cell or any cell wraps.
        /// </summary>
        public bool IsSingleLineFormatWithTextAlignment(List<int> widthList,
            List<System.Windows.TextAlignment> textAlignmentList,
            out System.Text.StringBuilder formattedString,
            out int numberOfLines,
            out List<List<string>> cellsOfLines, // list of lines // 1 space between cells, no pipes.
            out List<bool> highlightsOfLine)
        {
            numberOfLines = 0;
            highlightsOfLine = new List<bool>();
            int columnWidth = 0;
            bool fits = true; // this bool indicates that the text fits in one line
            cellsOfLines = new List<List<string>>();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The tallest column decides how many stacked sub-rows the row has.
            int NumberOfMultiRows = this.MultiRowCountPerColumn.Max();
            if (NumberOfMultiRows > 1)
            {
                fits = false;
            }
            for (int i = 0; i < NumberOfMultiRows; i++)
            {
                cellsOfLines.Add(new List<string>());
                bool isLastLine = true;
                for (int j = 0; j < MultiRowCountPerColumn.Count; j++)
                {
                    Utils.ProcessedTableCell selectedCell = null;
                    if (i  < MultiRowCountPerColumn[j])
                    {
                        // Cells of column j start after all cells of earlier columns. With counts
                        // [1, 2, 1], sub-row 1 of column 1 is cell 1 + 1 = 2, while column 2 has
                        // no cell at sub-row 1 and is left blank.
                        int totalMultiRows = MultiRowCountPerColumn.Take(j).Sum();
                        int selecteCellIndex = totalMultiRows + i;
                        selectedCell = CellDataInRow[selecteCellIndex];
                    }
                    columnWidth = widthList[j];
                    // Columns with a width of one or less get 2 added, so a zero-width column
                    // renders 2 spaces wide.
                    if (columnWidth <= 1)
                    {
                        // make table output handle empty columns more gracefully:
                        // here it resizes empty columns by force to have at least width of 2 chars, using format "| |"
                        columnWidth++;
                        columnWidth++;
                    }

                    if (selectedCell != null)
                    {
                        // One flag is added per cell of every line; empty slots add false and
                        // wrap lines repeat the flag of their cell.
                        highlightsOfLine.Add(selectedCell.IsHighlighted);
                        var iLongerText = selectedCell.CanSortFilterText;
                        // Alignment applies only when the whole text fits on this line: right pads
                        // on the left, center splits the padding, and anything else pads on the
                        // right.
                        if (iLongerText.Length < columnWidth)
                        {
                            if (textAlignmentList[j] == System.Windows.TextAlignment.Right)
                            {
                                string firstRow = iLongerText.PadLeft(columnWidth);
                                sb.Append(firstRow);
                                cellsOfLines.Last().Add(firstRow);
                            }
                            else if (textAlignmentList[j] == System.Windows.TextAlignment.Center)
                            {
                                string firstRow = PadCentered(iLongerText, columnWidth);
                                sb.Append(firstRow);
                                cellsOfLines.Last().Add(firstRow);
                            }
                            else
                            {
                                string firstRow = iLongerText.PadRight(columnWidth);
                                sb.Append(firstRow);
                                cellsOfLines.Last().Add(firstRow);
                            }
                        }
                        else
                        {
                            // Text as long as the column or longer keeps width-1 characters and a
                            // space, and marks this sub-row as needing continuation lines.
                            string firstRow = iLongerText.Substring(0, columnWidth - 1);
                            firstRow += " ";
                            sb.Append(firstRow);
                            cellsOfLines.Last().Add(firstRow);
                            isLastLine = false;
                        }
                    }
                    else
                    {
                        highlightsOfLine.Add(false);
                        string firstRow = new string(' ', columnWidth);
                        sb.Append(firstRow);
                        cellsOfLines.Last().Add(firstRow);
                    }
                }
                // fits stays true only if no sub-row wrapped.
                fits &= isLastLine;
                int k = 1;
                if (!isLastLine)
                {
                    bool keepGoing = true;

                    while (keepGoing)
                    {
                        sb.AppendLine();
                        // A newline is appended to the last cell string of the finished line, so
                        // the lines break when the cells are added as Runs in sequence.
                        cellsOfLines.Last()[cellsOfLines.Last().Count - 1] += Environment.NewLine;
                        cellsOfLines.Add(new List<string>());
                        keepGoing = false;
                        for (int j = 0; j < MultiRowCountPerColumn.Count; j++)
                        {
                            Utils.ProcessedTableCell selectedCell = null;
                            if (i < MultiRowCountPerColumn[j])
                            {
                                int totalMultiRows = MultiRowCountPerColumn.Take(j).Sum();
                                int selecteCellIndex = totalMultiRows + i;
                                selectedCell = CellDataInRow[selecteCellIndex];
                            }

                            columnWidth = widthList[j];
                            if (columnWidth <= 1)
                            {
                                // make table output handle empty columns more gracefully:
                                // here it resizes empty columns by force to have at least width of 2 chars, using format "| |"
                                columnWidth++;
                                columnWidth++;
                            }
                            // Uses the same widened width as the first line, so the offsets match
                            // the chunks already written. Example with width 4 and "abcdefg": the
                            // first line holds "abc ", k=1 gives "def ", k=2 gives "g   ", and k
                            // ends at 3.
                            int columnCharOffset = k * (columnWidth - 1);
                            highlightsOfLine.Add(selectedCell != null && selectedCell.IsHighlighted);
                            // check if we need to write down some more data
                            if (selectedCell != null)
                            {
                                var iLongerText = selectedCell.CanSortFilterText;
                                if (iLongerText.Length > columnCharOffset)
                                {
                                    int iRemainingLength = iLongerText.Length - columnCharOffset;

                                    if (iRemainingLength > columnWidth - 1)
                                    { /* the remaining part of the string is longer than the one row should contain,
                   we need to add another row in later iteration step */

                                        string sColumnWidthSubsting = iLongerText.Substring(columnCharOffset, columnWidth - 1);
                                        sColumnWidthSubsting += " ";
                                        sb.Append(sColumnWidthSubsting);
                                        cellsOfLines.Last().Add(sColumnWidthSubsting);
                                        keepGoing = true;
                                    }
                                    else
                                    { // we can put the rest of the string here
                                        // Continuation lines are left-aligned whatever the
                                        // column's alignment.
                                        string onlyOneRow = iLongerText.Substring(columnCharOffset, iRemainingLength).PadRight(columnWidth);
                                        sb.Append(onlyOneRow);
                                        cellsOfLines.Last().Add(onlyOneRow);
                                    }
                                }
                                else
                                { /* everything from here to the next column has to be empty */
                                    var empty = new string(' ', columnWidth);
                                    sb.Append(empty);
                                    cellsOfLines.Last().Add(empty);
                                }
                            }
                            else
                            {
                                var empty = new string(' ', columnWidth);
                                sb.Append(empty);
                                cellsOfLines.Last().Add(empty);
                            }
                        }
                        k++;
                    }
                }
                // Adds this sub-row's line count (k, which is 1 when nothing wrapped) to the row
                // total used for the multi-line positions.
                numberOfLines += k;
                sb.AppendLine();
                cellsOfLines.Last()[cellsOfLines.Last().Count - 1] += Environment.NewLine;
            }
            formattedString = sb;
            return fits;
        }

        /// <summary>
        /// Centers text in width, putting the extra space on the left when the padding is odd:
        /// "abc" in 6 gives 2 spaces left and 1 right. Text as wide as width or wider is returned
        /// unchanged.
        /// </summary>
        static string PadCentered(string text, int width)
        {
            if(width > text.Length)
            {
                int missingSpaces = width - text.Length;
                string leftPad = new string(' ', missingSpaces / 2 + missingSpaces % 2);
                string rightPad = new string(' ', missingSpaces / 2);
                return leftPad + text + rightPad;
            }
            return text;
        }
        #endregion
    }

    #endregion
}
