/*
 * Provides the header form of a table cell. Parsing reuses TableCell, then switches every content
 * paragraph to ParagraphKind.StaticContent and reads the IsGroupHeader attribute. Normal cell
 * generation goes straight to the base class. The two GenerateTableHeaderTooltipGridCell overloads
 * build the same tooltip cell as either a XAML TextBlock element or a live WPF TextBlock, at the
 * grid row and column that TableHeaderRow computes. In both, the cell's spans and alignment become
 * grid attached values, and each paragraph's inline content is flattened into one TextBlock with
 * newline runs between paragraphs.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// Represents a table header cell.
    /// </summary>
    internal sealed class TableHeaderCell : TableCell
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this cell is a group header.
        /// </summary>
        /// <value><c>true</c> if this cell is a group header cell; otherwise, <c>false</c>.</value>
        public bool IsGroupHeader { get; set; }
        #endregion

        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TableHeaderCell"/> class.
        /// </summary>
        public TableHeaderCell()
            : base()
        {
        }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Parses the specified cell node.
        /// </summary>
        /// <param name="nodeTableCell">The cell node.</param>
        public override void ParseCell(XmlNode nodeTableCell)
        {
            // Base parsing fills CellContents, so it must run before the loop below reads them.
            base.ParseCell(nodeTableCell);

            foreach (IContent content in this.CellContents)
            {
                // A direct cast, so every content of a header cell must be a Paragraph; any other
                // IContent makes parsing throw InvalidCastException.
                Paragraph paragraph = (Paragraph)content;

                // Whatever kind base parsing gave the paragraph is replaced, so all header
                // paragraphs end up as static content.
                paragraph.Kind = ParagraphKind.StaticContent;
            }

            // With no attribute, IsGroupHeader keeps its current value, which is false on a new
            // cell. Only the text "false" in any letter case gives false. Any other value gives
            // true, so "False" yields false while "0", "no" or an empty value yield true.
            if (nodeTableCell.Attributes["IsGroupHeader"] != null)
            {
                if (string.Equals(nodeTableCell.Attributes["IsGroupHeader"].Value, "false", StringComparison.OrdinalIgnoreCase))
                {
                    this.IsGroupHeader = false;
                }
                else
                {
                    this.IsGroupHeader = true;
                }
            }
        }

        /// <summary>
        /// Generates the cell.
        /// </summary>
        /// <param name="nodeTableRow">The table row node.</param>
        /// <param name="iterTable">The table iterator.</param>
        public override XElement GenerateCell(XElement nodeTableRow, DataIterator iterTable)
        {
            // Header cells produce the same table cell output as ordinary cells; the
            // header-specific behaviour lies only in parsing and in the tooltip methods.
            return base.GenerateCell(nodeTableRow, iterTable);
        }

        /// <summary>
        /// Generates the table header tooltip grid cell.
        /// </summary>
        /// <param name="nodeGrid">The grid node.</param>
        /// <param name="iRowIndex">Index of the row.</param>
        /// <param name="iColumnIndex">Index of the column.</param>
        public void GenerateTableHeaderTooltipGridCell(XElement nodeGrid, int iRowIndex, int iColumnIndex)
        {
            // The WPF presentation namespace is applied to the TextBlock and Run elements so that
            // they load as WPF types when the XAML is parsed.
            XNamespace xnPresentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XElement nodeTextBlock = new XElement(xnPresentation + "TextBlock");
            nodeTextBlock.Add(new XAttribute("Grid.Row", iRowIndex));
            nodeTextBlock.Add(new XAttribute("Grid.Column", iColumnIndex));
            // Spans of 1 or less are left out, so the grid's default span of one applies.
            if (this.RowSpan > 1)
            {
                nodeTextBlock.Add(new XAttribute("Grid.RowSpan", this.RowSpan));
            }
            if (this.ColumnSpan > 1)
            {
                nodeTextBlock.Add(new XAttribute("Grid.ColumnSpan", this.ColumnSpan));
            }

            // HorizontalAlignment has no justify value, so Justify is shown as Center.
            if (this.CellContentAlignment == TextAlignment.Left)
            {
                nodeTextBlock.Add(new XAttribute("HorizontalAlignment", "Left"));
            }
            else if (TextAlignment.Right == this.CellContentAlignment)
            {
                nodeTextBlock.Add(new XAttribute("HorizontalAlignment", "Right"));
            }
            else if (TextAlignment.Center == this.CellContentAlignment || TextAlignment.Justify == this.CellContentAlignment)
            {
                nodeTextBlock.Add(new XAttribute("HorizontalAlignment", "Center"));
            }

            int iContentIndex = 0;
            // The typed foreach casts each content to Paragraph and throws on anything else,
            // whereas the Grid overload below skips non-paragraphs.
            foreach (Paragraph paragraph in this.CellContents)
            {
                // A newline Run goes before every paragraph except the first, so paragraphs A, B
                // and C render as A, newline, B, newline, C in one TextBlock.
                if (iContentIndex > 0)
                {
                    XElement nodeLineBreak = new XElement(xnPresentation + "Run");

                    nodeLineBreak.Add(new XAttribute("Text", "\n"));
                    nodeTextBlock.Add(nodeLineBreak);
                }

                // The paragraph writes its XAML into this scratch element. Only the children of
                // its first child are then copied into the TextBlock, so the generated paragraph
                // element itself is dropped. This relies on the first generated node being an
                // element; otherwise the cast gives null and the loop throws.
                XElement nodeParagraph = new XElement("TempTableCell");
                // Each paragraph is generated with its own new iterator rather than one passed in
                // from the row or table.
                DataIterator iterParagraph = new DataIterator();

                paragraph.GenerateXamlNode(nodeParagraph, iterParagraph);

                foreach (XNode n in (nodeParagraph.FirstNode as XElement).Nodes())
                {
                    // These nodes still belong to nodeParagraph, so LINQ to XML adds clones of
                    // them, and the collection being enumerated is not changed.
                    nodeTextBlock.Add(n);
                }

                iContentIndex++;
            }

            // The finished TextBlock is attached last, after all its attributes and inlines are in
            // place.
            nodeGrid.Add(nodeTextBlock);
        }

        /// <summary>
        /// Generates the table header tooltip grid cell.
        /// </summary>
        /// <param name="grid">The grid node.</param>
        /// <param name="iRowIndex">Index of the row.</param>
        /// <param name="iColumnIndex">Index of the column.</param>
        public void GenerateTableHeaderTooltipGridCell(System.Windows.Controls.Grid grid, int iRowIndex, int iColumnIndex)
        {
            // This builds the same result as the XElement overload, but as live WPF objects set
            // through attached dependency properties.
            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
            textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, iRowIndex);
            textBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, iColumnIndex);
            if (this.RowSpan > 1)
            {
                textBlock.SetValue(System.Windows.Controls.Grid.RowSpanProperty, this.RowSpan);
            }
            if (this.ColumnSpan > 1)
            {
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, this.ColumnSpan);
            }

            if (this.CellContentAlignment == TextAlignment.Left)
            {
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            else if (TextAlignment.Right == this.CellContentAlignment)
            {
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }
            else if (TextAlignment.Center == this.CellContentAlignment || TextAlignment.Justify == this.CellContentAlignment)
            {
                textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }

            int iContentIndex = 0;
            foreach (IContent content in this.CellContents)
            {
                // Contents that are not paragraphs are skipped, and they do not advance
                // iContentIndex, so newline separators appear only between real paragraphs.
                Paragraph paragraph = content as Paragraph;

                if (paragraph != null)
                {
                    if (iContentIndex > 0)
                    {
                        System.Windows.Documents.Run run = new System.Windows.Documents.Run("\n");
                        textBlock.Inlines.Add(run);
                    }

                    // A Section is used as a scratch block container; GenerateBlock appends the
                    // paragraph's blocks to its Blocks collection.
                    System.Windows.Documents.Section blockParagraph = new System.Windows.Documents.Section();
                    System.Windows.Documents.BlockCollection tempBlock = blockParagraph.Blocks;
                    DataIterator iterParagraph = new DataIterator();

                    paragraph.GenerateBlock(tempBlock, iterParagraph);

                    // Only the first generated block is used, and it must be a WPF Paragraph; any
                    // other block type gives null, and the loop below then throws.
                    System.Windows.Documents.Paragraph block = blockParagraph.Blocks.FirstBlock as System.Windows.Documents.Paragraph;
                    // An inline can belong to only one parent, so each one is removed from the
                    // scratch paragraph before it is added to the TextBlock. Always taking the
                    // first inline keeps the original order.
                    while (block.Inlines.FirstInline != null)
                    {
                        System.Windows.Documents.Inline inline = block.Inlines.FirstInline;
                        block.Inlines.Remove(inline);
                        textBlock.Inlines.Add(inline);
                    }

                    iContentIndex++;
                }
            }

            // The TextBlock becomes a child of the grid, which reads the Row, Column and span
            // values set above.
            grid.Children.Add(textBlock);
        }
        #endregion
    }
}
