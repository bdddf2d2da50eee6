/*
 * Walks a WPF visual tree depth-first to find the first descendant of a given type.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Report.Utils
{
    internal static class VisualFinder
    {
        /// <summary>
        /// The parent itself is never tested. Each child is checked before its own subtree, and
        /// that subtree is searched before the next sibling. The loop stops as soon as a match is
        /// found. Null is returned when no descendant matches.
        /// </summary>
        public static T FindFirstVisualDescendant<T>(Visual parent) where T : Visual
        {
            T firstFoundChild = null;
            var childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount && firstFoundChild == null; i++)
            {
                var child = (Visual)VisualTreeHelper.GetChild(parent, i);
                firstFoundChild = child as T;
                if(firstFoundChild == null)
                {
                    firstFoundChild = FindFirstVisualDescendant<T>(child);
                }                
            }
            return firstFoundChild;
        }
    }
}
