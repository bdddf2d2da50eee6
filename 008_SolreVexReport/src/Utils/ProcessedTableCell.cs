/*
 * A table cell's text as shown, a separate text used for sorting and filtering, and whether the
 * cell is highlighted.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Utils
{
    public sealed class ProcessedTableCell
    {
        public string OriginalText { get; set; }
        public string CanSortFilterText { get; set; }
        public bool IsHighlighted { get; set; }
    }
}
