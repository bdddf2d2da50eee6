using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SolreVex.Report.Fx;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Print paginator of the flow document (printer, PDF, T2W, XPS, preview). The document is
	/// laid out in the content area of the page master's page (page size less margins, header and
	/// footer); every printed page gets the content page at the content origin, the header and
	/// footer with their page placeholders filled, the page border and the watermark, in the same
	/// way Fx.Page builds a fixed page:
	/// - page marks (PageBreakParameters) add their gap to the numbers of their page and all later
	///   pages, uncounted XPS reference pages take their count off the numbers of later pages;
	/// - XPS reference pages get no watermark, and in Replace mode no header, footer or border;
	/// - a user page range limits the printed pages, their numbers stay those of the document.
	/// The document's own page settings are changed for this and put back by RestoreData.
	/// </summary>
	internal class PrintPaginator : DocumentPaginator
	{
		private readonly FlowDocument document;
		private readonly DocumentPaginator flowPaginator;
		private readonly PageConfig pageConfig;
		private readonly string pageMasterPath;
		private readonly int firstPageIndex;
		private readonly int pageCount;
		private readonly int[] pageNumberOffsets;
		private readonly int publishedPageCount;
		private readonly Dictionary<int, RefAddingMode> xpsPages = new Dictionary<int, RefAddingMode>();

		private readonly double savedPageWidth;
		private readonly double savedPageHeight;
		private readonly Thickness savedPagePadding;
		private readonly double savedColumnWidth;

		/// <summary>
		/// Builds the paginator on the UI thread (the document belongs to it), so it can be called
		/// from the print worker as well.
		/// </summary>
		public static PrintPaginator CreateWithVisibles(PrintParam printParam)
		{
			PrintPaginator paginator = null;
			Application.Current.Dispatcher.Invoke(() => paginator = new PrintPaginator(printParam));
			return paginator;
		}

		private PrintPaginator(PrintParam printParam)
		{
			document = printParam.sourceDocument;
			pageConfig = printParam.pageConfig;
			pageMasterPath = App.DataModel.Configuration.PageMasterPath;

			savedPageWidth = document.PageWidth;
			savedPageHeight = document.PageHeight;
			savedPagePadding = document.PagePadding;
			savedColumnWidth = document.ColumnWidth;

			Size contentSize = pageConfig.ContentSize;
			document.PageWidth = contentSize.Width;
			document.PageHeight = contentSize.Height;
			document.PagePadding = new Thickness(0);
			document.ColumnWidth = contentSize.Width;

			flowPaginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
			flowPaginator.PageSize = contentSize;
			flowPaginator.ComputePageCount();
			int documentPageCount = flowPaginator.PageCount;

			// The marks were located before this layout, so they are located again in the printed
			// pagination.
			List<PageBreakParameters> pageBreaks = printParam.pageBreaksList == null
				? new List<PageBreakParameters>()
				: PageBreakHelper.AnchoredPageBreaks(document);

			pageNumberOffsets = new int[documentPageCount];
			int totalOffset = 0;
			foreach (var pageBreak in pageBreaks)
			{
				if (pageBreak.documentPageNumber < 0)
				{
					continue;
				}
				for (int i = pageBreak.documentPageNumber; i < documentPageCount; i++)
				{
					pageNumberOffsets[i] += pageBreak.pageNumberGap;
				}
				totalOffset += pageBreak.pageNumberGap;
			}
			if (printParam.xpsReferencesList != null)
			{
				foreach (var xpsReference in printParam.xpsReferencesList)
				{
					if (xpsReference.addedPageCount == 0 || xpsReference.documentSection == null
						|| xpsReference.documentSection.Blocks.FirstBlock == null)
					{
						continue;
					}
					int low = Tools.FlowDocumentHelper.GetPageNumber(document, xpsReference.documentSection.Blocks.FirstBlock);
					if (low < 0)
					{
						continue;
					}
					xpsReference.documentPageNumberLow = low;
					int high = Math.Min(low + xpsReference.addedPageCount, documentPageCount);
					for (int i = low; i < high; i++)
					{
						xpsPages[i] = xpsReference.insertMode;
					}
					if (!xpsReference.areCounted)
					{
						for (int i = high; i < documentPageCount; i++)
						{
							pageNumberOffsets[i] -= xpsReference.addedPageCount;
						}
						totalOffset -= xpsReference.addedPageCount;
					}
				}
			}
			publishedPageCount = documentPageCount + totalOffset;

			// PageRange is one-based; it is clamped to the existing pages.
			firstPageIndex = 0;
			int lastPageIndex = documentPageCount - 1;
			if (printParam.userPageRange.HasValue)
			{
				firstPageIndex = Math.Max(0, printParam.userPageRange.Value.PageFrom - 1);
				lastPageIndex = Math.Min(lastPageIndex, printParam.userPageRange.Value.PageTo - 1);
			}
			pageCount = Math.Max(0, lastPageIndex - firstPageIndex + 1);
		}

		/// <summary>
		/// Puts the document's own page settings back.
		/// </summary>
		public void RestoreData()
		{
			document.PageWidth = savedPageWidth;
			document.PageHeight = savedPageHeight;
			document.PagePadding = savedPagePadding;
			document.ColumnWidth = savedColumnWidth;
		}

		public override bool IsPageCountValid
		{
			get { return true; }
		}

		public override int PageCount
		{
			get { return pageCount; }
		}

		/// <summary>
		/// Always the page master's page size; the content is laid out for it.
		/// </summary>
		public override Size PageSize
		{
			get { return pageConfig.PageSize; }
			set { }
		}

		public override IDocumentPaginatorSource Source
		{
			get { return document; }
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			int index = firstPageIndex + pageNumber;
			DocumentPage contentPage = flowPaginator.GetPage(index);
			// Index 0 is page 1 and counts as odd; every page is odd without odd/even mode.
			bool isOdd = !pageConfig.IsOddEvenPageMode || index % 2 == 0;
			RefAddingMode xpsInsertMode;
			bool isXpsPage = xpsPages.TryGetValue(index, out xpsInsertMode);
			bool isReplacingPage = isXpsPage && xpsInsertMode == RefAddingMode.Replace;
			int publishedPageNumber = index + pageNumberOffsets[index];

			var pageVisual = new ContainerVisual();
			Point contentOrigin = pageConfig.OddOrEvenContentOrigin(isOdd);
			var contentVisual = new ContainerVisual();
			contentVisual.Children.Add(contentPage.Visual);
			contentVisual.Transform = new TranslateTransform(contentOrigin.X, contentOrigin.Y);
			pageVisual.Children.Add(contentVisual);

			if (!isReplacingPage)
			{
				if (!string.IsNullOrEmpty(pageMasterPath))
				{
					AddHeaderFooter(pageVisual, true, pageConfig.OddOrEvenHeaderOrigin(isOdd), pageConfig.HeaderSize, publishedPageNumber);
					AddHeaderFooter(pageVisual, false, pageConfig.OddOrEvenFooterOrigin(isOdd), pageConfig.FooterSize, publishedPageNumber);
				}
				if (pageConfig.DrawPageBorder)
				{
					AddBorder(pageVisual, pageConfig.OddOrEvenHeaderOrigin(isOdd));
				}
			}
			// Same rule as Fx.Page: any licence other than Paid, or a watermark the page master
			// switches on.
			if (!isXpsPage && (App.DataModel.Configuration.License != ViewModel.SoftwareLicense.Paid
				|| (pageConfig.PrintWaterMark && !string.IsNullOrEmpty(pageConfig.WaterMarkContent))))
			{
				new WatermarkEntry().DrawTo(pageVisual);
			}

			Rect pageRect = new Rect(pageConfig.PageSize);
			return new DocumentPage(pageVisual, pageConfig.PageSize, pageRect, new Rect(contentOrigin, pageConfig.ContentSize));
		}

		private void AddHeaderFooter(ContainerVisual pageVisual, bool isHeader, Point origin, Size size, int publishedPageNumber)
		{
			var headerGrid = new Grid();
			var headerPlaceholders = new List<HeaderFooterPlaceholder>();
			var headerSize = new Size();
			var footerGrid = new Grid();
			var footerPlaceholders = new List<HeaderFooterPlaceholder>();
			var footerSize = new Size();
			HeaderFooter.CreateHeaderFooter(pageMasterPath,
			                                ref headerGrid, ref headerPlaceholders, ref headerSize,
			                                ref footerGrid, ref footerPlaceholders, ref footerSize,
			                                isHeader, !isHeader, false);
			Grid grid = isHeader ? headerGrid : footerGrid;
			CreateHeaderFooterVisual(publishedPageNumber, publishedPageCount, grid, isHeader ? headerPlaceholders : footerPlaceholders);
			grid.Measure(size);
			grid.Arrange(new Rect(origin, size));
			grid.UpdateLayout();
			pageVisual.Children.Add(grid);
		}

		private void AddBorder(ContainerVisual pageVisual, Point leftTop)
		{
			var border = new DrawingVisual();
			using (DrawingContext drawingContext = border.RenderOpen())
			{
				var pen = new Pen(new SolidColorBrush(pageConfig.PageBorderColor), pageConfig.PageBorderThickness);
				drawingContext.DrawRectangle(null, pen, new Rect(leftTop.X, leftTop.Y,
					pageConfig.PageSize.Width - pageConfig.Margins.Left - pageConfig.Margins.Right,
					pageConfig.PageSize.Height - pageConfig.Margins.Top - pageConfig.Margins.Bottom));
			}
			pageVisual.Children.Add(border);
		}

		/// <summary>
		/// Fills the page placeholders of a header or footer grid: the text boxes named by the
		/// placeholders get their text with the page number (pageNumber is zero-based, as Fx pages
		/// count), the page count, the global page number (page plus the user's start offset; empty
		/// without one) and the user's prefix and suffix.
		/// </summary>
		public static void CreateHeaderFooterVisual(int pageNumber, int pageCount, Grid grid, List<HeaderFooterPlaceholder> placeholders)
		{
			if (grid == null || placeholders == null)
			{
				return;
			}
			int? pageNumberGlobal = App.PageNumberingModule.GetPageNumberGlobal();
			string prefix = App.PageNumberingModule.GetPageNumberPrefix() ?? "";
			string suffix = App.PageNumberingModule.GetPageNumberSuffix() ?? "";
			foreach (var placeholder in placeholders)
			{
				var textBox = LogicalTreeHelper.FindLogicalNode(grid, placeholder.TextBoxName) as TextBox;
				if (textBox == null || placeholder.Text == null)
				{
					continue;
				}
				textBox.Text = placeholder.Text
					.Replace(Placeholders.Markupify("A", "PageNumber"), (pageNumber + 1).ToString())
					.Replace(Placeholders.Markupify("A", "AmountOfPages"), pageCount.ToString())
					.Replace(Placeholders.Markupify("U", "PageNumberGlobal"),
					         pageNumberGlobal.HasValue ? (pageNumber + 1 + pageNumberGlobal.Value).ToString() : "")
					.Replace(Placeholders.Markupify("U", "PageNumberPrefix"), prefix)
					.Replace(Placeholders.Markupify("U", "PageNumberSuffix"), suffix);
			}
		}
	}
}
