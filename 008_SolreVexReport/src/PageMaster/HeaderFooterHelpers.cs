/*
 * Maps a HeaderFooterType either to a display title looked up in the running application's
 * resources or to a fixed tag string.
 */
using System.Windows;

namespace SolreVex.Report.PageMaster
{
    public static class HeaderFooterHelpers
    {
        public static string GetTitleName(HeaderFooterType type)
        {
            if (type == HeaderFooterType.Header)
                return Application.Current.TryFindResource("PMHFHeader") as string;
            else if (type == HeaderFooterType.Footer)
                return Application.Current.TryFindResource("PMHFFooter") as string;
            // Returns null when the type is neither Header nor Footer, or when the resource is
            // missing or is not a string.
            return null;
        }

        public static string ConvertTypeToTag(HeaderFooterType type)
        {
            if (type == HeaderFooterType.Header)
                return "Header";
            else if (type == HeaderFooterType.Footer)
                return "Footer";
            // Returns null for any type other than Header or Footer.
            return null;
        }
    }
}
