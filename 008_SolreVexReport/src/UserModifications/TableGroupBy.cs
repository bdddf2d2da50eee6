using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using SolreVex.Report.TableFormat;
using SolreVex.Report.Ui;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Group-by criterion of a table as stored in a rtum file.
    /// </summary>
    public class TableGroupBy
    {
        /// <summary>
        /// Remembers whether the group-by is active.
        /// </summary>
        private bool isActive = true;

        /// <summary>
        /// Lower boundary of a range criterion.
        /// </summary>
        public string LowerValue { get; set; }

        /// <summary>
        /// Upper boundary of a range criterion.
        /// </summary>
        public string UpperValue { get; set; }

        /// <summary>
        /// Value compared with for a non-range criterion.
        /// </summary>
        public string ComparedValue { get; set; }

        /// <summary>
        /// Name of the grouped column.
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// The operator of the group-by.
        /// </summary>
        public GroupByOperator GroupByOperator { get; set; }

        /// <summary>
        /// Whether the group-by is active.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }

            set { isActive = value; }
        }

        /// <summary>
        /// The data type of the grouped column.
        /// </summary>
        public ColumnKind ColumnKind { get; set; }

        /// <summary>
        /// Gets the criterion text (range boundaries are separated by a comma).
        /// </summary>
        private string GetCriterion()
        {
            // Only the Triple operator stores a range; every other operator keeps its single value
            // in ComparedValue and leaves the range boundaries unused.
            if (this.GroupByOperator != GroupByOperator.Triple)
                return ComparedValue;

            // Boundaries are joined with a comma, e.g. "10" and "20" give "10,20";
            // GetRangeBoundaries splits this text back into the two values when it is read.
            return FormatRangeCriterion(LowerValue, UpperValue);
        }

        /// <summary>
        /// Tests whether another group-by has the same values.
        /// </summary>
        public bool HasEqualValues(TableGroupBy other)
        {
            // Both the raw fields and the derived criterion text are compared, so two group-bys
            // count as equal only when every stored value matches.
            return LowerValue == other.LowerValue &&
                UpperValue == other.UpperValue &&
                ComparedValue == other.ComparedValue &&
                GetCriterion() == other.GetCriterion() &&
                ColumnName == other.ColumnName &&
                this.GroupByOperator == other.GroupByOperator &&
                IsActive == other.IsActive &&
                ColumnKind == other.ColumnKind;
        }

        /// <summary>
        /// Reads the group-by from its rtum element.
        /// </summary>
        public void Init(XmlElement groupByElement)
        {
            // The Operator, Criterion and ColumnName attributes are required; an element without
            // one of them throws when its Value is read.
            string operatorText = groupByElement.Attributes["Operator"].Value;
            GroupByOperator? groupByOperator = GroupByOperatorExtensions.GetValue(operatorText);
            // An operator text that GetValue does not recognise makes the nullable empty, and
            // reading Value then throws.
            this.GroupByOperator = groupByOperator.Value;

            string criterion = groupByElement.Attributes["Criterion"].Value;

            if (this.GroupByOperator == GroupByOperator.Triple)
            {
                // A range criterion must hold at least one comma, otherwise indexing the second
                // boundary throws. A value that contains a comma itself splits into more parts,
                // and only the first two are kept.
                string[] boundaries = GetRangeBoundaries(criterion);
                LowerValue = boundaries[0];
                UpperValue = boundaries[1];
            }
            else
            {
                ComparedValue = criterion;
            }

            ColumnName = groupByElement.Attributes["ColumnName"].Value;

            // A missing IsActive attribute leaves the default, which is true; any text other than
            // "false" in any casing also counts as active.
            if (groupByElement.Attributes["IsActive"] != null)
            {
                string isActiveText = groupByElement.Attributes["IsActive"].Value.ToLower();
                IsActive = isActiveText != "false";
            }
        }

        /// <summary>
        /// Converts the group-by to the info used by the group-by dialog.
        /// </summary>
        internal GroupByInfo ConvertToGroupByInfo(List<string> columnNames)
        {
            GroupByInfo result = new GroupByInfo();
            // IndexOf gives -1 when the column is not in the list, for example after the column
            // has been renamed or removed.
            result.ColumnIndex = columnNames.IndexOf(ColumnName);
            result.ColumnName = ColumnName;
            result.Operator = this.GroupByOperator;

            if (this.GroupByOperator == GroupByOperator.Triple)
                result.SetRangeCriteria(LowerValue, UpperValue);
            else
                result.Criteria = ComparedValue.ToString();

            return result;
        }

        private static string[] GetRangeBoundaries(string criterion)
        {
            // StringSplitOptions.None keeps empty parts, so ",20" still yields an empty lower
            // boundary at index 0 and the upper boundary at index 1.
            string[] separators = new string[] { "," };
            return criterion.Split(separators, StringSplitOptions.None);
        }

        private static string FormatRangeCriterion(string minValue, string maxValue)
        {
            return minValue + "," + maxValue;
        }

        /// <summary>
        /// Serializes the group-by to its rtum element.
        /// </summary>
        public XElement SerializeToXElement()
        {
            XElement result = new XElement("TableGroupBy");
            result.Add(new XAttribute("Operator", GroupByOperatorExtensions.GetText(this.GroupByOperator)));
            // The criterion is written in the same format that Init parses back, so a save
            // followed by a load gives the same values.
            result.Add(new XAttribute("Criterion", GetCriterion()));
            result.Add(new XAttribute("ColumnName", ColumnName));
            result.Add(new XAttribute("IsActive", IsActive ? "true" : "false"));

            return result;
        }
    }
}
