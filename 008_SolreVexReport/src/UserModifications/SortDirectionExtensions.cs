
/*
 * Translates sort directions to "ascending" or "descending" and back. GetValue walks every enum
 * member through GetText and returns the first exact, case-sensitive match.
 */
namespace SolreVex.Report.UserModifications
{
    public static class SortDirectionExtensions
    {
        public static string GetText(this SortDirection sortDirection)
        {
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    return "ascending";
                case SortDirection.Descending:
                    return "descending";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unknown names, including "Ascending" with a capital letter, return null and leave the
        /// choice of a fallback to the caller.
        /// </summary>
        public static SortDirection? GetValue(string sortDirectionName)
        {
            foreach (SortDirection sortDirection in System.Enum.GetValues(typeof(SortDirection)))
            {
                if (GetText(sortDirection) == sortDirectionName)
                {
                    return sortDirection;
                }
            }
            return null;
        }
    }
}
