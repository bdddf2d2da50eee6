/*
 * A fixed-page layout entry that shows a page header or footer. Its grid is built on demand from
 * the stored Path and is filled with the published page number and page count. AddTo places the
 * grid on a FixedPage at most once until RemoveFrom clears it. DrawTo builds a separate grid for
 * each visual, and Position is always LeftTop plus the externally assigned GridSize.
 */
using System.Collections.Generic;
using SolreVex.Report.Output;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Automation;

namespace SolreVex.Report.Fx
{
    public class HeaderFooterEntry : Entry
    {
        private Size _gridSize;

        public HeaderFooterEntry(bool isHeader)
        {
            IsHeader = isHeader;
        }

        public bool IsHeader
        {
            get;
            private set;
        }

        public string Path { get; set; }
        public int PageNumber { get; set; }

        public int PageNumberOffset { private get; set; }
        /// <summary>
        /// The number printed on the page is shifted by the offset, e.g. PageNumber 3 with
        /// PageNumberOffset 10 prints 13.
        /// </summary>
        int PublishedPageNumber { get { return PageNumber + PageNumberOffset; } }

        public int PublishedPageCount { private get; set; }

        #region override properties

        /// <summary>
        /// Header and footer colours come from the built grid, so colour requests are ignored.
        /// </summary>
        public override void SetForeground(Color brush)
        {
        }

        public override void SetBackground(Color brush)
        {
        }

        public override double MaxWidth { get; set; }
        public override double MaxHeight { get; set; }

        public override Point LeftTop { get; set; }

        public override Rect Position
        {
            get { return new Rect(LeftTop, Measure()); }
        }
        Grid Grid
        {
            get;
            set;
        }
        public override UIElement FixedElement { get { return Grid; } }
        #endregion

        public Size GridSize
        {
            get { return _gridSize; }
            set { _gridSize = value; }
        }

        /// <summary>
        /// No measuring happens here: the size is whatever GridSize was last set to, so GridSize
        /// must be assigned before Position is used.
        /// </summary>
        public override Size Measure()
        {
            return GridSize;
        }

        public override void ResetMeasure()
        {
        }

        /// <summary>
        /// Returns null when no data file is loaded, and callers skip placement in that case. Both
        /// header and footer outputs are prepared, but only the side chosen by IsHeader is filled
        /// with page numbers and returned.
        /// </summary>
        Grid ReadGrid()
        {
            if (App.DataModel.Configuration.DataFileRootIterator == null)
            {
                return null;
            }
            var headerGrid = new Grid();
            var headerControls = new List<HeaderFooterPlaceholder>();
            var gridSize = new Size();
            var footerGrid = new Grid();
            var footerControls = new List<HeaderFooterPlaceholder>();
            var footerGridSize = new Size();

            HeaderFooter.CreateHeaderFooter(Path,
                                            ref headerGrid, ref headerControls, ref gridSize,
                                            ref footerGrid, ref footerControls, ref footerGridSize,
                                            IsHeader,
                                            !IsHeader,
                                            false);
            if (IsHeader)
            {
                PrintPaginator.CreateHeaderFooterVisual(PublishedPageNumber, PublishedPageCount, headerGrid, headerControls);
            }
            else
            {
                PrintPaginator.CreateHeaderFooterVisual(PublishedPageNumber, PublishedPageCount, footerGrid, footerControls);
            }
            return IsHeader ? headerGrid : footerGrid;
        }

        public override void Accept(IEntryVisitor visitor)
        {
            visitor.visit(this);
        }

        public override void AddTo(FixedPage fixedPage)
        {
            if (Grid == null)
            {
                // The first call on an empty grid only clears the flag, so the grid is built on a
                // later call.
                if (IsInitialLoad)
                {
                    // Erste FixPage und Header eigentlich sichtbar
                    // Wegen ShowHeaderFooter in Builder
                    // und Testansicht gestartet, die zugehörigen 
                    // Bookmarks noch nicht da.
                    IsInitialLoad = false;
                    return;
                }
                Grid = ReadGrid();
                if(Grid != null)
                { 
                fixedPage.Children.Add(Grid);

                // Placement uses Position, so it depends on GridSize at the time of adding.
                FixedPage.SetLeft(Grid, Position.Left);
                FixedPage.SetTop(Grid, Position.Top);
                }
            }
        }

        public override void RemoveFrom(FixedPage fixedPage)
        {
            if (Grid != null)
            {
                fixedPage.Children.Remove(Grid);
                // Clearing Grid lets the next AddTo rebuild it, which picks up the current page
                // number, offset and count.
                Grid = null;
            }
        }

        public override void DrawTo(ContainerVisual cv)
        {
            // A new grid is built on every call and is not stored in Grid, so drawing does not
            // affect what AddTo has placed.
            var grid = ReadGrid();
            if (grid != null)
            {
                grid.Arrange(Position);

                cv.Children.Add(grid);
            }
        }
    }
}
