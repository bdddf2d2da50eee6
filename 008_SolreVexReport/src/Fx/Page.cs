/*
 * Models one output page and the visuals placed on its FixedPage. The constructor builds
 * decorations from configuration and hooks the entry collection so the content bounds grow as
 * entries arrive, which FreeContentSize reads to tell the remaining height. Load and Unload attach
 * and detach header, highlight rectangles, entries, found-text coloring, footer, watermark and
 * border in matching order. Mouse handlers hit-test entries and select the owning node in the
 * level tree and outline, and the search helpers recolor matched text while saving original
 * backgrounds for restoration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using SolreVex.Report.Output;
using SolreVex.Report.Utils;
using Color = System.Windows.Media.Color;

namespace SolreVex.Report.Fx
{
    public class Page
    {
        private Rect _accumulatedContentPosition;
        /// <summary>
        /// When true the OnAdd hook keeps the content bounds current instead of re-unioning all
        /// entries on each read; nothing in this class shrinks the kept rectangle.
        /// </summary>
        private readonly bool _doAccumulateContentPosition = true;
        /// <summary>
        /// Alpha 102 of 255 makes the highlight translucent, which enables the blending branch in
        /// HighlightFoundTextRange.
        /// </summary>
        private static readonly Color FoundColor = Color.FromArgb(102, 0, 120, 255);

        public Page(int index)
        {
            // Set first because IsOdd, and through it each origin below, is derived from Index.
            Index = index;

            string masterPath = App.DataModel.Configuration.PageMasterPath;
            // Header, footer, watermark and border exist only with a master path; otherwise they
            // stay null and Load, Unload and the paginator skip them.
            if (!string.IsNullOrEmpty(masterPath))
            {
                Header = new HeaderFooterEntry(isHeader: true)
                {
                    LeftTop = PageConfig.OddOrEvenHeaderOrigin(IsOdd),
                    Path = masterPath,
                    GridSize = PageConfig.HeaderSize,
                    PageNumber = index,
                };

                Footer = new HeaderFooterEntry(isHeader: false)
                {
                    LeftTop = PageConfig.OddOrEvenFooterOrigin(IsOdd),
                    Path = masterPath,
                    GridSize = PageConfig.FooterSize,
                    PageNumber = index,
                };

                // A watermark is added on any license other than Paid, or when watermark printing
                // is on and has content.
                if (App.DataModel.Configuration.License != ViewModel.SoftwareLicense.Paid
                    || (PageConfig.PrintWaterMark && !string.IsNullOrEmpty(PageConfig.WaterMarkContent)))
                {
                    Watermark = new WatermarkEntry();
                }

                if (PageConfig.DrawPageBorder)
                {
                    Border = new RectangleEntry()
                    {
                        LeftTop = PageConfig.OddOrEvenHeaderOrigin(IsOdd),
                        Width = PageConfig.PageSize.Width - PageConfig.Margins.Left - PageConfig.Margins.Right,
                        Height = PageConfig.PageSize.Height - PageConfig.Margins.Top - PageConfig.Margins.Bottom,
                        StrokeColor = PageConfig.PageBorderColor,
                        StrokeThickness = PageConfig.PageBorderThickness
                    };
                }
            }

            Entries = new EntryCollection();
            if (_doAccumulateContentPosition)
            {
                // Starting as a zero-size rect at the content origin keeps the origin in the
                // union, so the measured height runs from the top of the content area to the
                // lowest entry.
                _accumulatedContentPosition = new Rect(ContentOrigin, new Size());
                Entries.OnAdd = new Action<Entry>(e =>
                {
                    var position = e.Position;
                    _accumulatedContentPosition.Union(position);
                });
            }
        }

        public int Index { get; private set; }
        public bool IsOdd
        {
            get
            {
                // Without odd/even mode every page is odd. Otherwise Index is zero-based: Index 0
                // gives (0 + 1) % 2 == 1, odd; Index 1 gives even.
                return PageConfig.IsOddEvenPageMode == false || ((Index + 1) % 2) == 1;
            }
        }
        public FixedPage FixedPage { get; set; }
        public HeaderFooterEntry Header { get; set; }
        public HeaderFooterEntry Footer { get; set; }
        public WatermarkEntry Watermark { get; set; }
        public RectangleEntry Border { get; set; }
        public RectangleEntry ReloadHighlightRect { get; set; }
        public RectangleEntry HighlightRect { get; set; }
        public EntryCollection Entries { get; private set; }

        private PageConfig PageConfig
        {
            get { return App.DataModel.Configuration.PageConfig; }
        }

        public Size PageSize
        {
            get { return PageConfig.PageSize; }
        }

        public Point ContentOrigin
        {
            get { return PageConfig.OddOrEvenContentOrigin(IsOdd); }
        }

        public Size MaxContentSize
        {
            get { return PageConfig.ContentSize; }
        }

        public Rect ContentPosition
        {
            get
            {
                if (_doAccumulateContentPosition)
                {
                    return _accumulatedContentPosition;
                }
                else
                {
                    var position = new Rect(ContentOrigin, new Size());
                    foreach (var entry in Entries)
                    {
                        var entryPosition = entry.Position;
                        position.Union(entryPosition);
                    }
                    return position;
                }
            }
        }

        /// <summary>
        /// Width is the full content width; height is what remains below the used bounds, clamped
        /// at zero. Content height 700 with bounds 250 high gives 450; bounds 800 high give 0.
        /// </summary>
        public Size FreeContentSize
        {
            get
            {
                var rect = ContentPosition;
                return new Size(MaxContentSize.Width, Math.Max(0, MaxContentSize.Height - rect.Height));
            }
        }

        /// <summary>
        /// The current coloring is undone first so saved backgrounds are restored before
        /// FoundStartEnds is replaced; passing null only clears.
        /// </summary>
        internal void AssignFound(TextRangeFinder.FoundTextRange textRange)
        {
            if (FoundTextRange != null)
            {
                ClearFoundTextRange();
            }
            FoundTextRange = textRange;
            if (FoundTextRange != null)
            {
                HighlightFoundTextRange();
            }
        }

        internal void ClearFound()
        {
            if (FoundTextRange != null)
            {
                ClearFoundTextRange();
            }
            FoundTextRange = null;
        }

        internal TextRangeFinder.FoundTextRange FoundTextRange { get; private set; }
        private List<FoundStartEnd> FoundStartEnds { get; set; }

        /// <summary>
        /// Later children of a FixedPage paint over earlier ones, so header and highlight
        /// rectangles sit beneath the entries while footer, watermark and border end on top.
        /// </summary>
        public void Load(object sender, RoutedEventArgs e)
        {
            var fixedPage = sender as FixedPage;
            if (fixedPage != null)
            {
                if (Header != null) Header.AddTo(fixedPage);
                if (ReloadHighlightRect != null) ReloadHighlightRect.AddTo(fixedPage);
                if (HighlightRect != null) HighlightRect.AddTo(fixedPage);
                // An exception from one entry stops the remaining entries, but the decorations
                // after the try block are still attached.
                try
                {
                    foreach (var entry in Entries)
                    {
                        entry.AddTo(fixedPage);
                    }
                }
                catch
                {
                    // Safeguard against exceptions that may be thrown from within the XAML code
                }
                // Unload reset FoundStartEnds, so the coloring is applied again here on each load.
                if (FoundTextRange != null)
                {
                    HighlightFoundTextRange();
                }
                if (Footer != null) Footer.AddTo(fixedPage);
                if (Watermark != null) Watermark.AddTo(fixedPage);
                if (Border != null) Border.AddTo(fixedPage);
            }
        }

        /// <summary>
        /// Mirrors Load. The found range is kept and only its coloring is undone, so a later Load
        /// restores it.
        /// </summary>
        public void Unload(object sender, RoutedEventArgs e)
        {
            var fixedPage = sender as FixedPage;
            if (fixedPage != null)
            {
                if (Header != null) Header.RemoveFrom(fixedPage);
                if (ReloadHighlightRect != null) ReloadHighlightRect.RemoveFrom(fixedPage);
                if (HighlightRect != null) HighlightRect.RemoveFrom(fixedPage);
                foreach (var entry in Entries)
                {
                    entry.RemoveFrom(fixedPage);
                }
                if (FoundTextRange != null)
                {
                    ClearFoundTextRange();
                }
                if (Footer != null) Footer.RemoveFrom(fixedPage);
                if (Watermark != null) Watermark.RemoveFrom(fixedPage);
                if (Border != null) Border.RemoveFrom(fixedPage);
            }
        }

        /// <summary>
        /// Takes the mouse position relative to FixedPage, picks the first entry in collection
        /// order whose rect contains it, and asks the root level which container lists that entry;
        /// null when no entry is hit.
        /// </summary>
        private INode FindHitContainer()
        {
            var hitPoint = Mouse.GetPosition(FixedPage);
            Entry hitEntry = null;
            foreach (var entry in Entries)
            {
                if (entry.Position.Contains(hitPoint))
                {
                    hitEntry = entry;
                    break;
                }
            }
            if (hitEntry != null)
            {
                return App.DataModel.Document.FxBuilder.RootLevel.FindParentContainer(hitEntry);
            }
            return null;
        }

        /// <summary>
        /// True only when the hit container also has an outline item; the container is highlighted
        /// even when none is found.
        /// </summary>
        private bool SelectHitSection()
        {
            var parent = FindHitContainer();
            if (parent != null)
            {
                App.DataModel.Document.FxBuilder.HighlightSelectedContainer(parent.XamlIdName, false, true);
                var tvi = App.DataModel.Document.OutlineTree.FindOutlineItemByID(parent.XamlIdName);
                if (tvi != null)
                {
                    tvi.IsExpanded = true;
                    tvi.IsSelected = true;
                    App.ReportControl.SetupRibbonButton(tvi);
                    return true;
                }
            }
            return false;
        }

        public void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var fixedPage = sender as FixedPage;
            if (fixedPage != null)
            {
                SelectHitSection();
            }
        }

        public void ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var fixedPage = sender as FixedPage;
            if (fixedPage != null)
            {
                // The menu is assigned only after a successful selection; otherwise the page's
                // ContextMenu is left as it was.
                if (SelectHitSection())
                {
                    fixedPage.ContextMenu = App.ReportControl.TryFindResource("rtReportContextMenu") as ContextMenu;
                    App.ReportControl.outlineTreeView_ContextMenuOpening(sender, e);
                }
            }
        }

        public void ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            var fixedPage = sender as FixedPage;
            if (fixedPage != null)
            {
                fixedPage.ContextMenu = null;
            }
        }

        private class FoundStartEnd
        {
            public FoundStartEnd(TextRange textRange)
            {
                TextRange = textRange;
            }
            public TextRange TextRange { get; private set; }
            public object Background { get; set; }
        }

        /// <summary>
        /// Maps the range [start, start + length) onto per-inline text ranges. Each inline
        /// contributes the length of the text run after its ContentStart, and the overlap is
        /// converted to local offsets. Example: inlines of 5 and 7 characters, start 3, length 6:
        /// the first yields offsets 3 to 5, the second 0 to 4 (global 5 to 9).
        /// </summary>
        private static List<FoundStartEnd> FindStartEnds(InlineCollection inlines, int start, int length)
        {
            int end = start + length;
            var foundStartEnds = new List<FoundStartEnd>();
            int passed = 0;

            foreach (var inline in inlines)
            {
                var startXY = inline.ContentStart;
                int inlineLength = startXY.GetTextRunLength(LogicalDirection.Forward);
                int next = passed + inlineLength;

                if (passed < end && next > start)
                {
                    int localStart = Math.Max(start, passed);
                    int localEnd = Math.Min(end, next);
                    if (localEnd > localStart)
                    {
                        var textRange = new TextRange(startXY.GetPositionAtOffset(localStart - passed), startXY.GetPositionAtOffset(localEnd - passed));
                        foundStartEnds.Add(new FoundStartEnd(textRange));
                    }
                }
                passed = next;
            }
            return foundStartEnds;
        }

        /// <summary>
        /// Skipped when pieces are already stored, so the highlight color is never saved as an
        /// original background.
        /// </summary>
        private void HighlightFoundTextRange()
        {
            var textBlock = FoundTextRange.Paragraph.TextBlock;
            if (textBlock != null && FoundStartEnds == null)
            {
                FoundStartEnds = FindStartEnds(textBlock.Inlines, FoundTextRange.StartIndex, FoundTextRange.Length);
                foreach (var item in FoundStartEnds)
                {
                    item.Background = item.TextRange.GetPropertyValue(TextElement.BackgroundProperty);
                    Color color = FoundColor;
                    // A translucent highlight over a solid brush is blended with it; any other
                    // background is replaced by the plain highlight color.
                    if (FoundColor.A != 0xFF && item.Background is SolidColorBrush)
                    {
                        var orgColor = (item.Background as SolidColorBrush).Color;
                        color = Utils.Color.Blend(FoundColor, orgColor);
                    }
                    item.TextRange.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(color));
                }
            }
        }

        /// <summary>
        /// Needs FoundTextRange set. FoundStartEnds is reset even when the text block is gone, so
        /// the next highlight recomputes its pieces.
        /// </summary>
        private void ClearFoundTextRange()
        {
            if (FoundTextRange.Paragraph.TextBlock != null && FoundStartEnds != null)
            {
                foreach (var item in FoundStartEnds)
                {
                    item.TextRange.ApplyPropertyValue(TextElement.BackgroundProperty, item.Background);
                }
            }
            FoundStartEnds = null;
        }
    }

    public struct RebuildInfo
    {
        public int MaxPagesAcross { get; set; }
        public double Zoom { get; set; }
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
    }
}
