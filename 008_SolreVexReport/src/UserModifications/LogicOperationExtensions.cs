
/*
 * Converts logic operations to "and" or "or" and back. GetValue reuses GetText over every enum
 * member, so any token added there is parsed as well.
 */
namespace SolreVex.Report.UserModifications
{
    public static class LogicOperationExtensions
    {
        public static string GetText(this LogicOperation logicOperation)
        {
            switch (logicOperation)
            {
                case LogicOperation.And:
                    return "and";
                case LogicOperation.Or:
                    return "or";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matching is case-sensitive: "or" gives Or, but "OR" gives null.
        /// </summary>
        public static LogicOperation? GetValue(string symbol)
        {
            foreach (LogicOperation logicOperation in System.Enum.GetValues(typeof(LogicOperation)))
            {
                if (GetText(logicOperation) == symbol)
                {
                    return logicOperation;
                }
            }
            return null;
        }
    }
}
