/*
 * Models one saved table filter and moves it between three forms: an XML element read by Init, an
 * XElement written by SerializeToXElement, and a FilterInfo for the UI built by
 * ConvertToFilterInfo. Range operators keep their two bounds in FilterLowerValue and
 * FilterUpperValue, which are joined as "min,max" in the stored Criterion attribute. Other
 * operators keep a single ComparedValue. IsActive starts true and is turned off only by an
 * explicit "false".
 */
using System;
using System.Xml;
using System.Xml.Linq;
using SolreVex.Report.Ui;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// Assists in data filtering.
    /// </summary>
    public class TableFilter
    {
        private LogicOperation logicOperation;
        private bool isActive = true;

        public string FilterLowerValue { get; set; }

        public string FilterUpperValue { get; set; }

        public string ComparedValue { get; set; }

        private string GetCriterion()
        {
            // For range operators, lower "10" and upper "20" give "10,20"; every other operator
            // returns ComparedValue as it is.
            if (CompareCondition == CompareCondition.InOpenRange || 
                CompareCondition == CompareCondition.InClosedRange)
            {
                return FormatRangeCriterion(FilterLowerValue, FilterUpperValue);
            }
            else
            {
                return ComparedValue;
            }
        }

        public string ColumnName { get; set; }

        public CompareCondition CompareCondition { get; set; }

        public LogicOperation LogicOperation
        {
            get
            {
                return logicOperation;
            }

            set
            {
                logicOperation = value;
            }
        }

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

        public SolreVex.Report.TableFormat.ColumnKind ColumnKind { get; set; }

        /// <summary>
        /// Compares field by field, including the derived criterion and ColumnKind. The other
        /// filter must not be null, because its members are read directly.
        /// </summary>
        public bool HasEqualValues(TableFilter other)
        {
            // == doesn't work, it'll be false even when all members of the two filters have the same values
            return true
                && FilterLowerValue == other.FilterLowerValue
                && FilterUpperValue == other.FilterUpperValue
                && ComparedValue == other.ComparedValue
                && GetCriterion() == other.GetCriterion()
                && ColumnName == other.ColumnName
                && CompareCondition == other.CompareCondition
                && LogicOperation == other.LogicOperation
                && IsActive == other.IsActive
                && ColumnKind == other.ColumnKind;
        }

        public void Init(XmlElement filterElement)
        {
            string setting;

            // Operator, Criterion and ColumnName are read without checks, so each of them must be
            // present on the element.
            setting = filterElement.Attributes["Operator"].Value;
            CompareCondition = CompareConditionExtensions.GetValue(setting).Value;

            string criterion = filterElement.Attributes["Criterion"].Value;
            if (CompareCondition == CompareCondition.InOpenRange || CompareCondition == CompareCondition.InClosedRange)
            {
                // For criterion "10,20" this gives lower "10" and upper "20". A range criterion
                // must contain a comma, because index 1 is read.
                string[] rangeBoundaries = GetRangeBoundaries(criterion);

                FilterLowerValue = rangeBoundaries[0];
                FilterUpperValue = rangeBoundaries[1];
            }
            else
            {
                ComparedValue = criterion;
            }

            ColumnName = filterElement.Attributes["ColumnName"].Value;

            // LogicOperation and IsActive are optional; when either is absent the current value
            // stays, and for IsActive that value is true.
            if (filterElement.Attributes["LogicOperation"] != null)
            {
                setting = filterElement.Attributes["LogicOperation"].Value;
                LogicOperation = LogicOperationExtensions.GetValue(setting).Value;
            }

            if (filterElement.Attributes["IsActive"] != null)
            {
                string isActiveValue = filterElement.Attributes["IsActive"].Value.ToLower();
                // Any value other than "false" in any letter case counts as true, so "no" or "0"
                // also leave the filter active.
                IsActive = (isActiveValue == "false" ? false : true);
            }
        }

        internal FilterInfo ConvertToFilterInfo(System.Collections.Generic.List<string> columnNames)
        {
            FilterInfo filterInfo = new FilterInfo();

            // A column name that is not in the list gives ColumnIndex -1.
            filterInfo.ColumnIndex = columnNames.IndexOf(ColumnName);
            filterInfo.ColumnName = ColumnName;

            filterInfo.Operator = CompareCondition;
            if (CompareCondition == CompareCondition.InOpenRange || CompareCondition == CompareCondition.InClosedRange)
            {
                // The FilterInfo gets a bracketed criterion such as "(10,20)", unlike the bare
                // "10,20" stored in XML.
                filterInfo.SetRangeCriteria(FilterLowerValue, FilterUpperValue);
            }
            else
            {
                filterInfo.Criteria = ComparedValue.ToString();
            }

            filterInfo.LogicOperation = LogicOperation;

            return filterInfo;
        }

        private static string[] GetRangeBoundaries(string criterion)
        {
            char[] delimiter = new char[] { ',' };

            // Splits on the comma only, so any spaces around the bounds are kept.
            return criterion.Split(delimiter);
        }

        private static string FormatRangeCriterion(string minValue, string maxValue)
        {
            return minValue + ',' + maxValue;
        }

        public XElement SerializeToXElement()
        {
            XElement filter;
            filter = new XElement("TableFilter");

            // LogicOperation and IsActive are always written, so reading the element back through
            // Init restores them.
            filter.Add(new XAttribute("Operator", CompareConditionExtensions.GetText(CompareCondition)));
            filter.Add(new XAttribute("Criterion", this.GetCriterion()));
            filter.Add(new XAttribute("ColumnName", ColumnName));
            filter.Add(new XAttribute("LogicOperation", LogicOperationExtensions.GetText(LogicOperation)));
            filter.Add(new XAttribute("IsActive", IsActive ? "true" : "false"));

            return filter;
        }
    }
}
