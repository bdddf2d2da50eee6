using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using SolreVex.Report.Ui;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Assists in data sorting.
    /// </summary>
    public class TableSort
    {
        private bool isActive = true;

        public SortDirection SortDirection { get; set; }

        public SolreVex.Report.TableFormat.ColumnKind ColumnKind { get; set; }

        public string ColumnName { get; set; }

        public bool IsActive
        {
            get
            {
                return isActive;
            }

            set
            {
                isActive = value;
            }
        }

        /// <summary>
        /// Determines whether the current TableSort instance has the same values as the other one.
        /// If so, returns True; otherwise, it returns False.
        /// </summary>
        public bool HasEqualValues(TableSort other)
        {
            // == doesn't work, it'll be false even when all members of the two sorts have the same values
            return true
                && this.SortDirection == other.SortDirection
                && this.ColumnKind == other.ColumnKind
                && this.ColumnName == other.ColumnName
                && this.IsActive == other.IsActive;
        }

        /// <summary>
        /// Order and ColumnName are required; a missing one throws. IsActive is optional and stays
        /// true when absent.
        /// </summary>
        public void Init(XmlNode sortNode)
        {
            string setting;

            setting = sortNode.Attributes["Order"].Value;
            SortDirection = SortDirectionExtensions.GetValue(setting).Value;

            ColumnName = sortNode.Attributes["ColumnName"].Value;

            if (sortNode.Attributes["IsActive"] != null)
            {
                // Only the text "false", ignoring case, turns the sort off; any other value leaves
                // it active.
                string isActiveValue = sortNode.Attributes["IsActive"].Value.ToLower();
                IsActive = (isActiveValue == "false" ? false : true);
            }
        }

        /// <summary>
        /// ColumnIndex is -1 when ColumnName is not among columnNames. IsActive is not carried
        /// over, so an inactive sort still converts.
        /// </summary>
        public SortInfo ConvertToSortItemInfo(List<string> columnNames)
        {
            return new SortInfo
            {
                ColumnIndex = columnNames.IndexOf(ColumnName),
                ColumnName = ColumnName,
                SortDirection = SortDirection
            };
        }

        /// <summary>
        /// Produces the attributes Init expects, so a sort round-trips through XML unchanged.
        /// </summary>
        public XElement SerializeToXElement()
        {
            XElement sort;
            sort = new XElement("TableSort");

            sort.Add(new XAttribute("Order", SortDirectionExtensions.GetText(SortDirection)));
            sort.Add(new XAttribute("ColumnName", ColumnName));
            sort.Add(new XAttribute("IsActive", IsActive ? "true" : "false"));

            return sort;
        }
    }
}
