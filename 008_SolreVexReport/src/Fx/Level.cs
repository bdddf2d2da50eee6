/*
 * Holds a report's nested layout tree and the helpers that fill it. A Level owns its own entries,
 * sections, position frames and child levels; GetPosition unions their bounds on a page, and the
 * Find methods walk the tree by XAML id, most of them visiting later children first so the most
 * recently added match wins. LevelCache records where levels start, then Build cuts a flat entry
 * list into consecutive slices, creates one level per slice through the Builder and feeds each
 * slice to a LevelBuilder, which places paragraph entries and lists them in the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace SolreVex.Report.Fx
{
    public class Level : IContainerNode
    {
        public Level(string xamlIdName, Page firstPage)
        {
            XamlIdName = xamlIdName;
            FirstPage = firstPage;
            Children = new List<Level>();
            Entries = new List<Entry>();
            Sections = new List<Section>();
            PositionFrames = new List<PositionFrame>();
        }

        public string XamlIdName { get; private set; }
        public Page FirstPage { get; private set; }

        /// <summary>
        /// Starts from the bounds of this level's own entries on the page, as computed by
        /// Section.GetPosition, and widens it by each non-empty bound of the child levels, sections
        /// and position frames, so the result covers the whole subtree on that page.
        /// </summary>
        public Rect GetPosition(Page page)
        {
            Rect position = Section.GetPosition(Entries, page);
            foreach (var child in Children)
            {
                Rect levelPosition = child.GetPosition(page);
                if (!levelPosition.IsEmpty) position.Union(levelPosition);
            }
            foreach (var section in Sections)
            {
                Rect sectionPosition = section.GetPosition(page);
                if (!sectionPosition.IsEmpty) position.Union(sectionPosition);
            }
            foreach (var positionFrame in PositionFrames)
            {
                Rect positionFramePosition = positionFrame.GetPosition(page);
                if (!positionFramePosition.IsEmpty) position.Union(positionFramePosition);
            }
            return position;
        }

        public List<Level> Children { get; private set; }
        public List<Entry> Entries { get; private set; }
        public List<Section> Sections { get; private set; }
        public List<PositionFrame> PositionFrames { get; private set; }

        /// <summary>
        /// Returns the deepest level whose id is a prefix of xamlIdName. Children are tried last to
        /// first and each answers before this level, so with children "A1" and "A2" under "A", the
        /// id "A2x" resolves to "A2"; null means not even this level's id is a prefix.
        /// </summary>
        public Level FindParentLevel(string xamlIdName)
        {
            // AsEnumerable().Reverse() is the LINQ extension and yields a reversed sequence;
            // List<T>.Reverse() would reorder Children in place and return nothing.
            foreach (var child in Children.AsEnumerable().Reverse())
            {
                var parent = child.FindParentLevel(xamlIdName);
                if (parent != null) return parent;
            }
            if (xamlIdName.StartsWith(XamlIdName)) return this;
            return null;
        }

        /// <summary>
        /// Same prefix search as FindParentLevel, except a position frame can also be the answer:
        /// after all children, this level's frames are checked last to first, and only then the
        /// level itself.
        /// </summary>
        public IContainerNode FindParent(string xamlIdName)
        {
            foreach (var child in Children.Reverse<Level>())
            {
                var parent = child.FindParent(xamlIdName);
                if (parent != null) return parent;
            }
            foreach (var positionFrame in PositionFrames.Reverse<PositionFrame>())
            {
                if (xamlIdName.StartsWith(positionFrame.XamlIdName)) return positionFrame;
            }
            if (xamlIdName.StartsWith(XamlIdName)) return this;
            return null;
        }

        /// <summary>
        /// Exact-id lookup over levels, sections and frames. Unlike the other Find methods it
        /// checks this level, its sections, then each frame and that frame's sections before
        /// descending, and walks children in stored order, returning the first match.
        /// </summary>
        public INode FindContainer(string xamlIdName)
        {
            if (XamlIdName == xamlIdName) return this;
            foreach (var section in Sections)
            {
                if (section.XamlIdName == xamlIdName) return section;
            }
            foreach (var positionFrame in PositionFrames)
            {
                if (positionFrame.XamlIdName == xamlIdName) return positionFrame;
                foreach (var section in positionFrame.Sections)
                {
                    if (section.XamlIdName == xamlIdName) return section;
                }
            }
            foreach (var child in Children)
            {
                var node = child.FindContainer(xamlIdName);
                if (node != null) return node;
            }
            return null;
        }

        /// <summary>
        /// Exact-id lookup for levels only; when ids repeat, a match in a later child wins over
        /// earlier children and over this level.
        /// </summary>
        public Level FindLevel(string xamlIdName)
        {
            foreach (var child in Children.AsEnumerable().Reverse())
            {
                var childLevel = child.FindLevel(xamlIdName);
                if (childLevel != null) return childLevel;
            }
            if (XamlIdName == xamlIdName) return this;
            return null;
        }

        /// <summary>
        /// Descendants are searched first, later children before earlier ones, then this level's
        /// own frames last to first.
        /// </summary>
        public PositionFrame FindPositionFrame(string xamlIdName)
        {
            foreach (var child in Children.AsEnumerable().Reverse())
            {
                var positionFrame = child.FindPositionFrame(xamlIdName);
                if (positionFrame != null) return positionFrame;
            }
            foreach (var positionFrame in PositionFrames.Reverse<PositionFrame>())
            {
                if (positionFrame.XamlIdName == xamlIdName) return positionFrame;
            }
            return null;
        }

        /// <summary>
        /// Priority is sections inside child levels, then sections inside this level's frames, then
        /// its direct sections, each group scanned last to first.
        /// </summary>
        public Section FindSection(string xamlIdName)
        {
            foreach (var child in Children.AsEnumerable().Reverse())
            {
                var section = child.FindSection(xamlIdName);
                if (section != null) return section;
            }
            foreach (var positionFrame in PositionFrames.Reverse<PositionFrame>())
            {
                foreach (var section in positionFrame.Sections.Reverse<Section>())
                {
                    if (section.XamlIdName == xamlIdName) return section;
                }
            }
            foreach (var section in Sections.Reverse<Section>())
            {
                if (section.XamlIdName == xamlIdName) return section;
            }
            return null;
        }

        /// <summary>
        /// Finds the node that directly lists the entry: this level, a section, a frame or a
        /// section inside that frame, then the children recursively. Membership uses List.Contains,
        /// so Entry's Equals decides; null when nothing in the subtree lists it.
        /// </summary>
        public INode FindParentContainer(Entry entry)
        {
            if (Entries.Contains(entry)) return this;
            foreach (var section in Sections)
            {
                if (section.Entries.Contains(entry)) return section;
            }
            foreach (var positionFrame in PositionFrames)
            {
                if (positionFrame.Entries.Contains(entry)) return positionFrame;
                foreach (var section in positionFrame.Sections)
                {
                    if (section.Entries.Contains(entry)) return section;
                }
            }
            foreach (var child in Children)
            {
                var node = child.FindParentContainer(entry);
                if (node != null) return node;
            }
            return null;
        }
    }

    /// <summary>
    /// Only paragraph entries are acted on; every other entry kind reaches an empty visit and is
    /// left out of the level.
    /// </summary>
    public class LevelBuilder
    {
        private Adder _adder;

        public LevelBuilder(Builder builder, Level level)
        {
            _adder = new Adder(builder, level);
        }

        /// <summary>
        /// Cleared before each dispatch so it afterwards tells whether this entry was placed; a
        /// null entry leaves it false.
        /// </summary>
        public void Add(Entry entry)
        {
            _adder.IsVisited = false;
            if (entry != null) entry.Accept(_adder);
        }

        private class Adder : IEntryVisitor
        {
            private Builder _builder;
            private Level _level;

            public bool IsVisited { get; set; }

            public Adder(Builder builder, Level level)
            {
                _builder = builder;
                _level = level;
            }

            public void visit(CellEntry cell)
            {
            }

            public void visit(HeaderFooterEntry headerFooter)
            {
            }

            public void visit(HeaderTableEntry table)
            {
            }

            public void visit(StaticTableEntry table)
            {
            }

            public void visit(DynamicTableEntry table)
            {
            }

            public void visit(PositionFrameTableEntry table)
            {
            }

            public void visit(PixelImageEntry pixelImage)
            {
            }

            public void visit(RectangleEntry rectangle)
            {
            }

            /// <summary>
            /// The width is capped to the last page's content width before AddEntry, and listing
            /// the paragraph in the level's entries is what lets GetPosition and
            /// FindParentContainer see it.
            /// </summary>
            public void visit(ParagraphEntry paragraph)
            {
                Page page = _builder.GetLastPage();
                paragraph.MaxWidth = page.MaxContentSize.Width;
                _builder.AddEntry(paragraph, false);
                _level.Entries.Add(paragraph);
                IsVisited = true;
            }

            public void visit(VectorImageEntry vectorImage)
            {
            }

            public void visit(WatermarkEntry watermark)
            {
            }

            public void visit(XmlImageEntry xmlImage)
            {
            }

            public void visit(XpsReferenceEntry xpsReference)
            {
            }
        }
    }

    public class LevelCache
    {
        private List<LevelElement> _levelElements;

        public LevelCache()
        {
            _levelElements = new List<LevelElement>();
        }

        public int Count
        {
            get
            {
                return _levelElements.Count;
            }
        }

        /// <summary>
        /// previousEntry is the entry just before this level begins; Build uses it as the last
        /// entry of the preceding level.
        /// </summary>
        public void Add(string xamlIdName, bool hasNewPage, Entry previousEntry)
        {
            _levelElements.Add(new LevelElement { XamlIdName = xamlIdName, HasNewPage = hasNewPage, PreviousEntry = previousEntry });
        }

        /// <summary>
        /// Consumes allLevelEntries from the front. Each level but the last takes entries up to and
        /// including the next element's PreviousEntry; the last takes the rest. Example: entries a
        /// b c d e with L0, L1 (previous b) and L2 (previous d) give L0 = a b, L1 = c d, L2 = e,
        /// and the caller's list ends empty. A null PreviousEntry, or one not in the list (IndexOf
        /// gives -1), leaves the current level without entries.
        /// </summary>
        public void Build(Builder builder, IList<Entry> allLevelEntries)
        {
            for (int i = 0; i < _levelElements.Count; i++)
            {
                var newLevelEntries = new List<Entry>();
                if (i + 1 < _levelElements.Count)
                {
                    var entryThatStopsTheLevel = _levelElements[i + 1].PreviousEntry;
                    if (entryThatStopsTheLevel != null)
                    {
                        int iStop = allLevelEntries.IndexOf(entryThatStopsTheLevel);
                        // Both loops run iStop + 1 times; removing index 0 each time drops exactly
                        // the copied prefix, so the next IndexOf counts from the new front.
                        for (int j = 0; j <= iStop; j++) newLevelEntries.Add(allLevelEntries[j]);
                        for (int j = 0; j <= iStop; j++) allLevelEntries.RemoveAt(0);
                    }
                }
                else
                {
                    newLevelEntries.AddRange(allLevelEntries);
                    allLevelEntries.Clear();
                }
                var level = builder.AddLevel(_levelElements[i].XamlIdName, _levelElements[i].HasNewPage);
                var levelBuilder = new LevelBuilder(builder, level);
                foreach (var entry in newLevelEntries)
                {
                    levelBuilder.Add(entry);
                }
            }
            _levelElements.Clear();
        }

        private class LevelElement
        {
            public string XamlIdName { get; set; }
            public bool HasNewPage { get; set; }
            public Entry PreviousEntry { get; set; }
        }
    }
}
