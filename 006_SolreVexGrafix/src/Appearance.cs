/*
 * Holds the stroke thickness, dash pattern, stroke color and fill color used to draw one shape;
 * all four stay settable after either constructor.
 */
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal class Appearance
    {
        public Appearance()
        {
        }

        public Appearance(double thickness, DashType pattern, Color stroke, Color fill)
        {
            Thickness = thickness;
            Pattern = pattern;
            Stroke = stroke;
            Fill = fill;
        }

        public double Thickness { get; set; }
        public DashType Pattern { get; set; }
        public Color Stroke { get; set; }
        public Color Fill { get; set; }
    }
}
