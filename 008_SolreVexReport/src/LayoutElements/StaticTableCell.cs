/*
 * Represents one cell of a static table and adds a data type on top of TableCell's parsing and
 * output. ParseCell reads the optional DataType attribute after the base parse.
 * GenerateXlsxTableCell2 uses that type to write the cell as a spreadsheet number when it holds
 * exactly one content item. The XAML and Word generators pass straight through to TableCell.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;
using SolreVex.Report.Xlsx;
using System.Xml;
using System.Xml.Linq;
using System;
using System.Linq;

namespace SolreVex.Report.LayoutElements
{
    /// <summary>
    /// A cell of a static table. It consists of a single paragraph, that may have multiple 'spans'.
    /// </summary>
    sealed class StaticTableCell : TableCell
    {
        /// <summary> Table cells data type; parsed from the optional TableCell.DataType attribute. </summary>
        public SolreVex.Report.TableFormat.ColumnKind CellDataType { get; set; }


        /// <summary>
        /// A null node returns before the base parse, so the cell stays unparsed.
        /// </summary>
        public override void ParseCell(XmlNode nodeTableCell)
        {
            if (nodeTableCell == null)
            {
                return;
            }

            base.ParseCell(nodeTableCell);

            // Cell data type (number)
            CellDataType = SolreVex.Report.TableFormat.ColumnKind.Text;
            // CellDataType is reset to Text on every parse. "number" and "unsortable" are matched
            // ignoring case, so DataType="Number" gives Number, and any other value keeps Text.
            if (nodeTableCell.Attributes["DataType"] != null)
            {
                string varType = nodeTableCell.Attributes["DataType"].Value;
                if (string.Equals(varType, "number", StringComparison.OrdinalIgnoreCase))
                {
                    CellDataType = SolreVex.Report.TableFormat.ColumnKind.Number;
                }
                else if (string.Equals("unsortable", varType, StringComparison.OrdinalIgnoreCase))
                {
                    CellDataType = SolreVex.Report.TableFormat.ColumnKind.Unsortable;
                }
            }

        }


        /*
<TableCell DataType="number">
	<TableCell.ContentProperties>
		<Paragraph Style="{DynamicResource BodyText}">
			 <Paragraph.ContentProperties>
				<Span Style="{DynamicResource BodyText}">Test</Span>
			</Paragraph.ContentProperties>
		</Paragraph>
	</TableCell.ContentProperties>
</TableCell>	
        */
        public override System.Xml.Linq.XElement GenerateCell(XElement nodeTableRow, DataIterator iterTable)
        {
            return base.GenerateCell(nodeTableRow, iterTable);
        }

        public override DocumentFormat.OpenXml.Spreadsheet.Cell GenerateXlsxTableCell2(DocumentFormat.OpenXml.Packaging.WorksheetPart wsPart, DocumentFormat.OpenXml.Spreadsheet.Row xlsxRow, DataIterator iterTable, int rowIndex, int columnIndex, CellValues enumCellValues, int? contentIndex = null)
        {
            // The caller's cell value type becomes Number only for a number cell with exactly one
            // content item. A number cell with two spans keeps the type the caller passed.
            if (CellDataType == SolreVex.Report.TableFormat.ColumnKind.Number
                && CellContents.Count == 1)
            {
                enumCellValues = CellValues.Number;
            }

            return base.GenerateXlsxTableCell2(wsPart, xlsxRow, iterTable, rowIndex, columnIndex, enumCellValues, contentIndex);
        }

        public override DocumentFormat.OpenXml.Wordprocessing.TableCell GenerateDocxCell(DocumentFormat.OpenXml.Wordprocessing.TableRow wTableRow, DataIterator iterTable)
        {
            return base.GenerateDocxCell(wTableRow, iterTable);
        }
    }
}
