using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolreVex.Report.Utils;

namespace SolreVex.Report.Docx
{
	/// <summary>
	/// Class that represents paragraph style describing basic document text style
	/// </summary>
	public sealed class ParagraphStyle
	{
		/// <summary>
		/// Gets or sets text font-family
		/// </summary>
		public string FontFamily { get; set; }

		/// <summary>
		/// Gets or sets text font size
		/// </summary>
		public double FontSize { get; set; }

		/// <summary>
		/// Gets or sets text font weight bold?
		/// </summary>
		public bool IsBold { get; set; }

		/// <summary>
		/// Gets or sets font style italic?
		/// </summary>
		public bool IsItalic { get; set; }

		/// <summary>
		/// Gets or sets text decoration (none, underline, etc.)
		/// </summary>
		public Utils.TextDecoration TextDecoration { get; set; }

		/// <summary>
		/// Gets or sets foreground color ("#AARRGGBB")
		/// </summary>
		public string Foreground { get; set; }

		/// <summary>
		/// Gets or sets background color ("#AARRGGBB")
		/// </summary>
		public string Background { get; set; }

		/// <summary>
		/// Gets or sets paragraph element inner padding
		/// Not used in Export. Left is equal paragraph indentation, Bottom is equal paragraph spacing
		/// </summary>
		public Thickness Padding { get; set; }

		/// <summary>
		/// Gets or sets paragraph element outer margin
		/// Only Used for space after paragraph
		/// </summary>
		public Thickness Margin { get; set; }
	}

	/// <summary>
	/// Class to encapsulate a second frame that able to mapping around a huge WPF grid with multi-frame from the first frame
	/// </summary>
	class FrameBorderInfo
	{
		/// <summary>
		/// NaN marks a grid line width as not yet set, so it can be told apart from a real zero
		/// width.
		/// </summary>
		public FrameBorderInfo()
		{
			this.RightGridLineWidth = double.NaN;
			this.BottomGridLineWidth = double.NaN;
		}
		public double RightGridLineWidth { get; set; }
		public double BottomGridLineWidth { get; set; }
	}

	class FrameColumnInfo
	{
		/// <summary>
		/// Number of the row span to merge with cell only in Y-Axis
		/// </summary>
		public int RowSpanCount { get; set; }

		/// <summary>
		/// Number of the column span to merge with cell only in X-Axis
		/// </summary>
		public int ColumnSpan { get; set; }
	}
}
