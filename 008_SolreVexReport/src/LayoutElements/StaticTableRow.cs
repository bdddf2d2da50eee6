/*
 * Parses one TableRow layout node: after the base class reads the row's shared attributes, each
 * element child becomes a StaticTableCell in RowCells, in document order.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System.Xml;

namespace SolreVex.Report.LayoutElements
{
    sealed class StaticTableRow : TableRow
    {
        public override void ParseRow(XmlNode nodeTableRow)
        {
            if (nodeTableRow == null)
            {
                return;
            }

            // Parse common attributes
            base.ParseRow(nodeTableRow);

            // read child nodes
            foreach (XmlNode child in nodeTableRow.ChildNodes)
            {
                // Every element child counts as a cell whatever its name, while text and comment
                // nodes are skipped.
                if (child.NodeType == XmlNodeType.Element)
                {
                    StaticTableCell tableCell = new StaticTableCell();
                    tableCell.ParseCell(child);
                    this.RowCells.Add(tableCell);
                }
            }
        }

    }
}
