/*
 * Holds the layout settings for a report page: page size, margins, header and footer grids, and
 * drawing options such as gridlines, page border, zebra rows and a watermark. One constructor
 * builds the header and footer grids from a page master path on the application dispatcher, and
 * the other copies an existing configuration. The geometry members work out the header, footer and
 * content positions from the margins and the header and footer heights. For even pages they can
 * swap the left and right margins.
 */
namespace SolreVex.Report.Output
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Collections.Generic;
	using System.Windows.Media;

	internal class PageConfig
	{
		/// <summary>
		/// Backing lists for the placeholders. CreateHeaderFooter fills them through ref, and the
		/// property setters append to them.
		/// </summary>
		List<HeaderFooterPlaceholder> listHeaderPlaceholder = new List<HeaderFooterPlaceholder>();
		List<HeaderFooterPlaceholder> listFooterPlaceholder = new List<HeaderFooterPlaceholder>();

		/// <summary>
		/// A null source leaves every property at its default. The Header and Footer grids are
		/// shared by reference, while the placeholder setters add new HeaderFooterPlaceholder
		/// objects built from the source items.
		/// </summary>
		public PageConfig(PageConfig pageConfig)
		{
			if (pageConfig != null)
			{
				this.PageSize = pageConfig.PageSize;
				this.Margins = pageConfig.Margins;
				this.IsOddEvenPageMode = pageConfig.IsOddEvenPageMode;
				this.Header = pageConfig.Header;
				this.Footer = pageConfig.Footer;
				this.HeaderPlaceholder = pageConfig.HeaderPlaceholder;
				this.FooterPlaceholder = pageConfig.FooterPlaceholder;
				this.RepeatTableHeaders = pageConfig.RepeatTableHeaders;
				this.DrawGridLine = pageConfig.DrawGridLine;
				this.DrawPageBorder = pageConfig.DrawPageBorder;
				this.HeaderSize = pageConfig.HeaderSize;
				this.FooterSize = pageConfig.FooterSize;
				this.PreviewZebra = pageConfig.PreviewZebra;
				this.PrintWaterMark = pageConfig.PrintWaterMark;
				this.WaterMarkContent = pageConfig.WaterMarkContent;
			}
		}

		public PageConfig(
			bool drawGridline,
			string pageMasterPath,
			Thickness pageMargins,
			bool isOddEvenPageMode,
			bool drawPageBorder,
			bool paintZebra,
			Size pageSize,
			bool printWaterMark,
			string waterMarkContent
		)
		{
			// Dispatcher.Invoke runs the grid construction synchronously on the UI thread, because
			// WPF Grid objects belong to the thread that creates them. Header, Footer and their
			// sizes are set before this constructor continues.
			Application.Current.Dispatcher.Invoke(() =>
			{
				this.InitHeaderFooterGrid(pageMasterPath);
			});

			this.DrawGridLine = drawGridline;
			this.PreviewZebra = paintZebra;
			this.DrawPageBorder = drawPageBorder;
			this.Margins = pageMargins;
			this.IsOddEvenPageMode = isOddEvenPageMode;
			this.PageSize = pageSize;
			this.PrintWaterMark = printWaterMark;
			this.WaterMarkContent = waterMarkContent;
		}

		private void InitHeaderFooterGrid(string strPageMasterPath)
		{
			Grid gridHeader = new Grid();
			Size headerSize = new Size();

			Grid gridFooter = new Grid();
			Size footerSize = new Size();

			// The ref arguments let CreateHeaderFooter replace the grids, sizes and placeholder
			// lists it receives.
			Output.HeaderFooter.CreateHeaderFooter(strPageMasterPath,
				ref gridHeader,
				ref listHeaderPlaceholder,
				ref headerSize,
				ref gridFooter,
				ref listFooterPlaceholder,
				ref footerSize,
				true,
				true,
				true
			);

			this.Header = gridHeader;
			this.HeaderSize = headerSize;
			this.Footer = gridFooter;
			this.FooterSize = footerSize;
		}

		public Size PageSize { get; set; }

		public bool IsOddEvenPageMode { get; set; }

		public Thickness Margins { get; set; }

		/// <summary>
		/// Thickness is a struct, so t is a copy and Margins stays unchanged. With Left 20 and
		/// Right 10, an even page gets Left 10 and Right 20, and Top and Bottom are kept.
		/// </summary>
		public Thickness OddOrEvenMargins(bool isOdd)
		{
			if (isOdd)
			{
				return this.Margins;
			}
			else
			{
				Thickness t = this.Margins;
				t.Left = this.Margins.Right;
				t.Right = this.Margins.Left;
				return t;
			}
		}

		public bool PrintWaterMark { get; set; }

		public string WaterMarkContent { get; set; }

		public Grid Header { get; set; }

		public List<HeaderFooterPlaceholder> HeaderPlaceholder
		{
			get { return this.listHeaderPlaceholder; }
			// The setter appends copies instead of replacing the list, so null is ignored and
			// assigning the same list twice adds its items twice.
			set
			{
				if (value != null)
				{
					foreach (var item in value)
					{
						var placeholder = new HeaderFooterPlaceholder(item);
						this.listHeaderPlaceholder.Add(placeholder);
					}
				}
			}
		}

		public Grid Footer { get; set; }

		public List<HeaderFooterPlaceholder> FooterPlaceholder
		{
			get { return this.listFooterPlaceholder; }
			set
			{
				if (value != null)
				{
					foreach (var item in value)
					{
						var placeholder = new HeaderFooterPlaceholder(item);
						this.listFooterPlaceholder.Add(placeholder);
					}
				}
			}
		}

		public bool RepeatTableHeaders { get; set; }

		public bool DrawGridLine { get; set; }

		public bool DrawPageBorder { get; set; }

		internal Color PageBorderColor { get { return Colors.Black; } }

		internal double PageBorderThickness { get { return 1.0; } }

		internal Size HeaderSize { get; private set; }

		public bool PreviewZebra { get; set; }

		public bool UseHighlightBackground { get; set; }

		public string HighlightBackground { get; set; }

		public bool UseHighlightForeground { get; set; }

		public string HighlightForeground { get; set; }

		/// <summary>
		/// Uses the odd-page margins, which equal Margins unchanged.
		/// </summary>
		internal Point HeaderOrigin { get { return OddOrEvenHeaderOrigin(true); } }

		internal Point OddOrEvenHeaderOrigin(bool isOdd)
		{
			Thickness margins = OddOrEvenMargins(isOdd);
			return new Point(margins.Left, margins.Top);
		}

		internal Size FooterSize { get; private set; }

		internal Point FooterOrigin { get { return OddOrEvenFooterOrigin(true); } }

		internal Point OddOrEvenFooterOrigin(bool isOdd)
		{
			Thickness margins = OddOrEvenMargins(isOdd);
			double x = margins.Left;
			// The footer sits just above the bottom margin. With a page height of 1000, a footer
			// height of 50 and a bottom margin of 40, y is 910.
			double y = this.PageSize.Height - this.FooterSize.Height - margins.Bottom;
			return new Point(x, y);
		}

		/// <summary>
		/// The odd/even swap does not change the Left+Right sum, so one width serves both page
		/// kinds. With an 800 by 1000 page, margins of 50 on the left and right, 40 on the top and
		/// bottom, a header of 60 and a footer of 50, the size is 700 by 810. Nothing clamps
		/// negative results.
		/// </summary>
		internal Size ContentSize
		{
			get
			{
				double width = PageSize.Width - (Margins.Left + Margins.Right);
				double height = PageSize.Height - (Margins.Top + HeaderSize.Height + FooterSize.Height + Margins.Bottom);
				return new Size(width, height);
			}
		}


		internal Point ContentOrigin { get { return OddOrEvenContentOrigin(true); } }

		internal Point OddOrEvenContentOrigin(bool isOdd)
		{
			Thickness margins = OddOrEvenMargins(isOdd);
			double x = margins.Left;
			// Content starts directly below the header.
			double y = margins.Top + HeaderSize.Height;
			return new Point(x, y);
		}

	}
}
