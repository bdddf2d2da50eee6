
/*
 * Maps each comparison condition to a short lowercase token and back. GetText gives the token, or
 * null for a member it has no case for. GetValue scans every enum member in declaration order and
 * returns the first whose token equals the symbol, so adding a case to GetText is enough to make a
 * new token parseable.
 */
namespace SolreVex.Report.UserModifications
{
    public static class CompareConditionExtensions
    {
        public static string GetText(this CompareCondition compareCondition)
        {
            switch (compareCondition)
            {
                case CompareCondition.Greater:
                    return "gt";
                case CompareCondition.GreaterEqual:
                    return "ge";
                case CompareCondition.Less:
                    return "lt";
                case CompareCondition.LessEqual:
                    return "le";
                case CompareCondition.Equal:
                    return "eq";
                case CompareCondition.NotEqual:
                    return "ne";
                case CompareCondition.InOpenRange:
                    return "inopenrange";
                case CompareCondition.InClosedRange:
                    return "inclosedrange";
                case CompareCondition.Contains:
                    return "contains";
                case CompareCondition.Minimum:
                    return "min";
                case CompareCondition.Maximum:
                    return "max";
                case CompareCondition.MinimumAbsolute:
                    return "minabs";
                case CompareCondition.MaximumAbsolute:
                    return "maxabs";
                // Members without a case get no token, so a null symbol passed to GetValue matches
                // the first such member, if any exists.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "ge" yields GreaterEqual, while "GE" yields null
        /// rather than an exception.
        /// </summary>
        public static CompareCondition? GetValue(string symbol)
        {
            foreach (CompareCondition compareCondition in System.Enum.GetValues(typeof(CompareCondition)))
            {
                if (GetText(compareCondition) == symbol)
                {
                    return compareCondition;
                }
            }
            return null;
        }
    }
}
