
/*
 * Converts group-by operators to lowercase tokens and back. GetValue tries each enum member
 * through GetText and returns the first exact, case-sensitive match, or null.
 */
namespace SolreVex.Report.UserModifications
{
    public static class GroupByOperatorExtensions
    {
        public static string GetText(this GroupByOperator compareCondition)
        {
            switch (compareCondition)
            {
                case GroupByOperator.CommonValue:
                    return "commonvalue";
                case GroupByOperator.Threshold:
                    return "threshold";
                case GroupByOperator.Triple:
                    return "triple";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Because this is a linear scan over GetText, for example "threshold" maps to Threshold,
        /// and an unknown symbol gives null.
        /// </summary>
        public static GroupByOperator? GetValue(string symbol)
        {
            foreach (GroupByOperator compareCondition in System.Enum.GetValues(typeof(GroupByOperator)))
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
