/*
 * Text layout settings: size scale, bounding-box-only mode, wrap width, style, size, colour, font
 * name and pixel density.
 */
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Option
    {
        public double SizeFactor;
        public bool OnlyBoundingBox;
        public double? MaxTextWidth;
        public TextStyle TextStyle;
        public double TextSize;
        public Color TextColor;
        public string FontName;
        public double PixelsPerDip;
    }
}
