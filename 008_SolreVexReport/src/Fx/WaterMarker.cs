using System.Windows;
using System.Windows.Media;

namespace SolreVex.Report.Fx
{
    /// <summary>
    /// Text, colour and font of the page watermark. Which text and colour a page shows is decided
    /// by WatermarkEntry from the licence in the data file: every licence other than Paid gets its
    /// fixed message here; Paid shows the page master's own watermark text in waterMarkColor. The
    /// colours are translucent because the watermark is drawn on top of the page content.
    /// </summary>
    internal static class WaterMarker
    {
        public const string trialMessage = "Trial Version";
        public const string studentMessage = "Student Version";
        public const string universityMessage = "University Version";
        public const string demoMessage = "Demo Version";

        public static readonly Color trialColor = Color.FromArgb(0x50, 0xFF, 0x00, 0x00);
        public static readonly Color studentColor = Color.FromArgb(0x50, 0x00, 0x00, 0xFF);
        public static readonly Color universityColor = Color.FromArgb(0x50, 0x00, 0x80, 0x00);
        public static readonly Color demoColor = Color.FromArgb(0x50, 0xFF, 0x8C, 0x00);
        public static readonly Color waterMarkColor = Color.FromArgb(0x50, 0x80, 0x80, 0x80);

        public const double waterMarkFontSize = 96.0;
        public static readonly Typeface waterMarkTypeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
    }
}
