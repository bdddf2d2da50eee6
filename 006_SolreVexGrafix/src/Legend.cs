/*
 * Draws a legend with one row for each tagged graph: the graph's title as text, plus a sample line
 * with the graph's symbol at its midpoint. Untagged graphs take no row. Each row moves down by one
 * measured text height plus the vertical offset. The titles are drawn in a first pass and the
 * samples in a second. In reversed mode the second pass places the samples after the width already
 * drawn, so the order of the two passes matters. The text height is measured by drawing a sample
 * string into a throwaway drawing group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class Legend : Field
    {
        #region Properties

        public double TextSize { get; set; }
        public Color TextColor { get; set; }
        public double SampleLength { get; set; }
        public Offset Offset { get; set; }
        public bool IsReversed { get; set; }
        public bool IsInverted { get; set; }
        /// <summary>
        /// GraphGroup.DrawLegend sets this just before drawing. It must be non-null when
        /// DrawContent runs.
        /// </summary>
        public List<Graph> Graphs { get; set; }

        #endregion

        #region Methods

        protected override Rect DrawContent(DrawingGroup drawingGroup, DrawingArgument argument)
        {
            double sizeFactor = argument.SizeFactor;
            double th = GetTextHeight(argument);
            double offx = Offset.CalcX(th, sizeFactor);
            double offy = Offset.CalcY(th, sizeFactor);
            double samplelength = ScaleHelper.ConvertLength(sizeFactor, SampleLength, LengthUnit.Millimeter);

            // The LINQ Reverse used here yields a reversed sequence and leaves the Graphs list
            // itself unchanged.
            IEnumerable<Graph> graphs = IsInverted ? Graphs.AsEnumerable().Reverse() : Graphs.AsEnumerable();

            // In normal mode the sample occupies x 0 to samplelength and the text starts offx
            // further right. In reversed mode the text starts at 0 and the sample follows it.
            double tx = IsReversed ? 0.0 : (samplelength + offx);
            double ty = 0.5 * offy;
            foreach (Graph graph in graphs)
            {
                if (graph.IsTagged)
                {
                    // Each row's centre is half a text height below its top. For example, with th
                    // 4 and offy 2, the first centre is 1 + 2 = 3 and the next is 3 + 6 = 9.
                    double yy = ty + 0.5 * th;
                    Point tcenter = new Point(tx, yy);
                    Text text = Text.CreateDefaultText();
                    text.Position = tcenter;
                    text.Content = graph.Title;
                    text.Alignment = Alignment.LeftCentreY;
                    text.TextSize = TextSize;
                    text.TextColor = TextColor;

                    text.DrawSelf(drawingGroup, argument);
                    ty += th + offy;
                }
            }

            // At this point the group's width includes the titles drawn in the first pass.
            // Reversed samples therefore start offx to the right of the widest drawn content.
            double lx = IsReversed ? drawingGroup.Bounds.Width + offx : 0.0;
            // Reset so the sample rows line up with the text rows drawn above.
            ty = 0.5 * offy;
            foreach (Graph graph in graphs)
            {
                if (graph.IsTagged)
                {
                    double yy = ty + 0.5 * th;

                    Point pleft = new Point(lx, yy);
                    Point pright = new Point(lx + samplelength, yy);

                    Line line = new Line(graph.Thickness, pleft, pright, graph.Stroke, graph.Pattern);
                    line.DrawSelf(drawingGroup, argument);

                    // The symbol is centred on the sample line and always uses a solid pattern,
                    // whatever the graph's own pattern.
                    Symbol lsymbol = new Symbol(new Point(lx + 0.5*samplelength, yy), graph.Symbol, graph.DeltaSize,
                                            graph.Thickness, DashType.Solid, graph.Stroke, graph.Stroke);
                    lsymbol.DrawSelf(drawingGroup, argument);

                    ty += th + offy;
                }
            }

            // Returns the bounds of everything in the group, not only the legend rows.
            return drawingGroup.Bounds;
        }

        private double GetTextHeight(DrawingArgument argument)
        {
            Text text = Text.CreateDefaultText();
            // Only the height of the drawn bounds is read, so any non-empty text works here.
            text.Content = "hello";
            text.Angle = 0.0;
            text.Position = new Point(0.0, 0.0);
            text.TextSize = TextSize;
            text.TextColor = TextColor;
            text.Alignment = Alignment.LeftCentreY;

            DrawingGroup drawing = new DrawingGroup();
            DrawingArgument arg = argument;
            // The measuring draw always runs with OnlyBoundingBox off, whatever mode the caller
            // passed.
            arg.OnlyBoundingBox = false;
            text.DrawSelf(drawing, arg);

            return drawing.Bounds.Height;
        }

        #endregion
    }
}
