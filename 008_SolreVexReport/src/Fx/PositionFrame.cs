using System.Collections.Generic;
using System.Windows;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// A laid-out position frame: its own paragraphs plus the sections placed in its frame cells.
    /// </summary>
    public class PositionFrame : IContainerNode
    {
        public PositionFrame(string xamlIdName, Page firstPage)
        {
            XamlIdName = xamlIdName;
            FirstPage = firstPage;
            Entries = new List<Entry>();
            Sections = new List<Section>();
        }

        public string XamlIdName { get; private set; }
        public Page FirstPage { get; private set; }
        public List<Entry> Entries { get; private set; }
        public List<Section> Sections { get; private set; }

        /// <summary>
        /// Returns the union of the frame's own entries and of its sections on the given page, or
        /// Rect.Empty when nothing lies on that page.
        /// </summary>
        public Rect GetPosition(Page page)
        {
            Rect position = Section.GetPosition(Entries, page);
            foreach (var section in Sections)
            {
                Rect sectionPosition = section.GetPosition(page);
                if (!sectionPosition.IsEmpty) position.Union(sectionPosition);
            }
            return position;
        }
    }
}
