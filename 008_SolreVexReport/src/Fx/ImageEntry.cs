/*
 * Holds the sizing and placement settings shared by image entries. By default an image takes the
 * full page width and is centred.
 */
using System.Windows;
using System.Windows.Controls;
using SolreVex.Report.LayoutElements;
using System.Windows.Interop;
using System.Windows.Automation;

namespace SolreVex.Report.Fx
{
    public abstract class ImageEntry : Entry
    {
        protected ImageEntry()
        {
            this.PageWidthPercent = 100.0;
            this.Alignment = TextAlignment.Center;
        }

        public double PageWidthPercent { get; set; }
        public string WidthFormat { get; set; }
        internal MaxWidthMode MaxWidthFormat { get; set; }

        public override double MaxWidth { get; set; }
        public override double MaxHeight { get; set; }

        public Thickness Margin { get; set; }
        public TextAlignment Alignment { get; set; }

        /// <summary>
        /// The formatted width can exceed MaxWidth, so it is clamped afterwards. For example, a
        /// formatted 800 with MaxWidth 600 gives 600, while 400 stays 400.
        /// </summary>
        protected double ComputeWidth(double originalWidthPx)
        {
            var w = LayoutElements.Image.ComputeFormattedWidth(originalWidthPx, WidthFormat, PageWidthPercent, MaxWidth);
            if (w > MaxWidth)
            {
                w = MaxWidth;
            }
            return w;
        }
    }
}
