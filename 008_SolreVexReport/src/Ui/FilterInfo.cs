/*
 * Holds one filter condition for display and editing: the target column, the compare operator, the
 * criterion text and how the condition joins its neighbours. Range operators keep both bounds in
 * one Criteria string, which SetRangeCriteria writes as a bracketed pair and GetCriteriaRange
 * splits back. The copy constructor and Assign copy every property. ClearValue resets the
 * condition fields but leaves Header and LogicOperation as they were.
 */
using System.Windows.Controls;
using SolreVex.Report.UserModifications;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Ui
{
    public class FilterInfo
    {
        private const char openRangeLowerParenthesis = '(';
        private const char openRangeUpperParenthesis = ')';
        private const char closedRangeLowerBracket = '[';
        private const char closedRangeUpperBracket = ']';

        private const char rangeDelimiter = ',';

        /// <summary>
        /// Represents the display text of the filter definition within the interface, 
        /// with column information appended after the text.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Represents the UI presentation blocks of the Header, 
        /// where special characters have been reformatted into run elements for display.
        /// </summary>
        public TextBlock HeaderTextBlock
        {
            get
            {
                // A new TextBlock is built on every read, so each caller gets its own element with
                // freshly parsed runs of Header.
                var result = new TextBlock();
                foreach (var run in Facility.ParseSpecialCharacterAndGenerateRuns(Header))
                {
                    result.Inlines.Add(run);
                }

                return result;
            }
        }

        public string ColumnName { get; set; }

        public int ColumnIndex { get; set; }

        public CompareCondition Operator { get; set; }

        public string Criteria { get; set; }

        /// <summary>
        /// Logical Operation: and or or not ...
        /// </summary>
        public LogicOperation LogicOperation { get; set; }

        public void SetRangeCriteria(string min, string max)
        {
            // For min "1" and max "5" this gives "(1,5)" for an open range and "[1,5]" for a
            // closed one; any other operator leaves Criteria unchanged.
            if (Operator == CompareCondition.InOpenRange)
            {
                this.Criteria = openRangeLowerParenthesis + min + rangeDelimiter + max + openRangeUpperParenthesis;
            }
            else if (Operator == CompareCondition.InClosedRange)
            {
                this.Criteria = closedRangeLowerBracket + min + rangeDelimiter + max + closedRangeUpperBracket;
            }
        }

        public string[] GetCriteriaRange()
        {
            char[] boundaries = new char[] { openRangeLowerParenthesis, openRangeUpperParenthesis, closedRangeLowerBracket, closedRangeUpperBracket };
            char[] delimiter = new char[] { rangeDelimiter };

            // Trim strips any mix of the four bracket characters from both ends, so "[1,5)" also
            // yields "1" and "5"; a bound that contains a comma splits into more than two parts.
            return this.Criteria.Trim(boundaries).Split(delimiter);
        }

        public FilterInfo()
        {
        }

        public FilterInfo(FilterInfo filterItemInfo)
        {
            Assign(filterItemInfo);
        }

        public void Assign(FilterInfo filterItemInfo)
        {
            Header = filterItemInfo.Header;
            ColumnName = filterItemInfo.ColumnName;
            ColumnIndex = filterItemInfo.ColumnIndex;
            Operator = filterItemInfo.Operator;
            Criteria = filterItemInfo.Criteria;
            LogicOperation = filterItemInfo.LogicOperation;
        }

        public void ClearValue()
        {
            this.ColumnName = "";
            // An index of -1 is the same value List.IndexOf gives for a column name that is not
            // found.
            this.ColumnIndex = -1;
            this.Operator = CompareCondition.Equal;
            this.Criteria = "";
        }
    }
}
