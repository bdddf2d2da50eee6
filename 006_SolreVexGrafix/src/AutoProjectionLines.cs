/*
 * Holds the settings for projection lines generated automatically from curve points: stroke style,
 * the Location rule for choosing points, tag text formatting, and the zero-tag and tag-relax flags
 * that GraphGroup reads when it builds and draws each line.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class AutoProjectionLines
    {
        public double Thickness;
        public DashType Pattern;
        public Color Stroke;
        public AutoProjectionLocation Location;
        public bool IsTagged;
        public bool DoTagZero;
        public bool DoTagRelax;
        public double Angle;
        public Offset Offset;
        public int NumDigits;
        public NumPrec NumPrec;
        public double TextSize;
        public Color Fill;
        public Color TextColor;
    }
}
