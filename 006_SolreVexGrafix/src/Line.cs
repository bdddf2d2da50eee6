/*
 * Draws a single straight segment from Start to End. The pen width is Thick times the pen scale,
 * with a floor for visible lines. The dash pattern comes from DashHelper, and the pen uses flat
 * dash caps whenever the line is not solid.
 */
using System.Windows;
using System.Windows.Media;


namespace SolreVex.Grafix
{
	class Line : IGrafix
	{
        private Point Start { get; set; }
        private Point End { get; set; }
        private double Thick { get; set; }
        private Color Stroke { get; set; }
        private DashType Pattern { get; set; }

        public Line(double thick, Point start, Point end, Color stroke, DashType pattern)
        {
            Thick = thick;
            Start = start;
            End = end;
            Stroke = stroke;
            Pattern = pattern;
        }

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            var penScale = argument.PenScale;

            // Stops a positive width from shrinking out of sight: Thick 0.5 at penScale 0.001
            // gives 0.0005, which is raised to 0.002. A Thick of 0 is left at 0.
            const double MIN_LINE_WIDTH = 0.002;
            var dThick = Thick * penScale;

            if (Thick > 0 && dThick < MIN_LINE_WIDTH)
            {
                dThick = MIN_LINE_WIDTH;
            }

            var linefigures = new PathFigure();

            linefigures.StartPoint = Start;
            linefigures.Segments.Add(new LineSegment(End, true));

            var geometry = new PathGeometry();
            geometry.Figures.Add(linefigures);

            var geometryGroup = new GeometryGroup();
            geometryGroup.Children.Add(geometry);

            var path = new GeometryDrawing();
            path.Geometry = geometryGroup;
            path.Pen = new Pen(new SolidColorBrush(Stroke), dThick);
            // Non-solid patterns get flat caps on each dash, so the dashes keep the lengths set by
            // the dash style.
            path.Pen.DashStyle = DashHelper.CreateDashStyle(Pattern);
            if (Pattern != DashType.Solid)
                path.Pen.DashCap = PenLineCap.Flat;
            drawing.Children.Add(path);
        }
	}
}
