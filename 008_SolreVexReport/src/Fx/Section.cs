using System.Collections.Generic;
using System.Windows;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// A laid-out section of the report: the entries it placed, starting on its first page. A
    /// section belongs to a level or to a position frame.
    /// </summary>
    public class Section : INode
    {
        public Section(string xamlIdName, Page firstPage)
        {
            XamlIdName = xamlIdName;
            FirstPage = firstPage;
            Entries = new List<Entry>();
        }

        public string XamlIdName { get; private set; }
        public Page FirstPage { get; private set; }
        public List<Entry> Entries { get; private set; }

        /// <summary>
        /// Returns the union of this section's entries that lie on the given page, or Rect.Empty
        /// when none does.
        /// </summary>
        public Rect GetPosition(Page page)
        {
            return GetPosition(Entries, page);
        }

        /// <summary>
        /// The union of the given entries that lie on the page, or Rect.Empty; levels and position
        /// frames start their own union with it.
        /// </summary>
        internal static Rect GetPosition(IEnumerable<Entry> entries, Page page)
        {
            Rect position = Rect.Empty;
            foreach (var entry in entries)
            {
                if (page.Entries.Contains(entry))
                {
                    Rect entryPosition = entry.Position;
                    // Zero-size rects, such as the spacer below a table without bottom margin,
                    // would still stretch the union out to their location.
                    if (!entryPosition.IsEmpty && entryPosition.Width > 0 && entryPosition.Height > 0) position.Union(entryPosition);
                }
            }
            return position;
        }
    }
}
