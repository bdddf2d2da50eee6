using System;
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.UserModifications
{
    /// <summary>
    /// helper class for user inserted paragraphs.
    /// </summary>
    public static class BeforeAfterHelpers
    {
        /// <summary>
        /// Converts the header of the menu item to a corresponding value of EInsertDirection.
        ///</summary>
        /// <param name="menuItem">The concerned menu item.</param>
        /// <returns>EInsertDirection.Before if the header contains the "before" text; EInsertDirection.After otherwise.</returns>
        public static EInsertDirection MenuHeaderToEnum(MenuItem menuItem)
        {
            // The header is matched by the localized resource text, so the result follows the
            // current UI language; the text is lowercased on both sides to ignore case.
            string result = menuItem.Header.ToString().ToLower();

            string before = Application.Current.TryFindResource("UMBefore") as string;

            // If the UMBefore resource is missing, TryFindResource gives null and the ToLower call
            // throws.
            before = before.ToLower();

            if (result.Contains(before))
                return EInsertDirection.Before;

            string after = Application.Current.TryFindResource("UMAfter") as string;

            after = after.ToLower();

            // Every header that does not contain the "before" text is treated as After; the
            // "after" resource is looked up but never compared.
            return EInsertDirection.After;
        }
    }
}
