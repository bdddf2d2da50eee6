/*
 * Read-only contract for a diagram: axis end points, X and Y ranges, Y direction, sign and scale,
 * its parts (border, axes, labels, ticks, projection lines), an angle and a transform matrix.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Has no access modifier, so it is internal to this assembly.
    /// </summary>
    interface IDiagram
    {
        Vertex StartAxisX { get; }
        Vertex EndAxisX { get; }
        Direction DirectionY { get; }
        double ScaleY { get; }
        Range RangeX { get; }
        Range RangeY { get; }
        Border Border { get; }
        XAxis XAxis { get; }
        YAxis YAxis { get; }
        XLabel XLabel { get; }
        YLabel YLabel { get; }
        XTicks XTicks { get; }
        YTicks YTicks { get; }
        List<ProjectionLine> ProjectionLines { get; }
        double DirectionSignY { get; }
        double Angle { get; }
        Matrix Matrix { get; }
    }
}
