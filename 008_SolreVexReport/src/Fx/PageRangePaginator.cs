/*
 * Exposes a clamped sub-range of another paginator's pages and, for pages backed by a builder
 * Page, returns a visual redrawn from that page's header, entries, footer, watermark and border
 * instead of the original FixedPage visual.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolreVex.Report.Fx
{
    public class PageRangePaginator : DocumentPaginator
    {
        private int _startIndex;
        private int _endIndex;
        private DocumentPaginator _paginator;

        public PageRangePaginator(DocumentPaginator paginator)
            : this(paginator, new System.Windows.Controls.PageRange(1, paginator.PageCount))
        {
        }

        public PageRangePaginator(DocumentPaginator paginator, System.Windows.Controls.PageRange pageRange)
        {
            // One-based PageFrom and PageTo become zero-based indexes clamped to existing pages:
            // with 10 pages, 3 to 20 gives indexes 2 to 9, eight pages. With no pages both become
            // 0.
            _startIndex = System.Math.Max(0, System.Math.Min(pageRange.PageFrom - 1, paginator.PageCount - 1));
            _endIndex = System.Math.Max(0, System.Math.Min(pageRange.PageTo - 1, paginator.PageCount - 1));
            _paginator = paginator;
        }

        public override bool IsPageCountValid
        {
            get { return _paginator.IsPageCountValid; }
        }

        public override int PageCount
        {
            get
            {
                // The wrapped count is re-read each time, so a range now starting past the end, or
                // reversed, reports zero pages.
                if (_startIndex > _paginator.PageCount - 1) return 0;
                if (_startIndex > _endIndex) return 0;
                return _endIndex - _startIndex + 1;
            }
        }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return _paginator.Source; }
        }

        /// <summary>
        /// pageNumber is relative to the range and shifted by the start index. The redraw keeps the
        /// original size, bleed and content boxes and leaves out the highlight rectangles; when no
        /// builder page owns the FixedPage the original page is returned.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            var builder = App.DataModel.Document.FxBuilder;
            var documentPage = _paginator.GetPage(pageNumber + _startIndex);
            DocumentPage reloadedPageNumberPage = null;
            var fixedPage = documentPage.Visual as FixedPage;
            if (fixedPage != null)
            {
                var page = FindPage(builder, fixedPage);
                if (page != null)
                {
                    var containerVisual = new ContainerVisual();
                    if (page.Header != null) page.Header.DrawTo(containerVisual);
                    foreach (var entry in page.Entries)
                    {
                        entry.DrawTo(containerVisual);
                    }
                    if (page.Footer != null) page.Footer.DrawTo(containerVisual);
                    if (page.Watermark != null) page.Watermark.DrawTo(containerVisual);
                    if (page.Border != null) page.Border.DrawTo(containerVisual);
                    reloadedPageNumberPage = new DocumentPage(
                        containerVisual, documentPage.Size, documentPage.BleedBox, documentPage.ContentBox);
                }
            }
            return reloadedPageNumberPage ?? documentPage;
        }

        private Page FindPage(Builder builder, FixedPage fixedPage)
        {
            foreach (var p in builder.Pages)
            {
                if (p.FixedPage == fixedPage) return p;
            }
            return null;
        }
    }
}
