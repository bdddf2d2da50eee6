/*
 * Collects a list of graphs with an optional legend, explicit projection lines and optional auto
 * projection settings, and forwards each drawing pass to every graph in list order. Areas, curves,
 * legend and projection lines are separate public methods, so the caller decides the layering.
 * DrawProjectionLines merges the diagram's projection lines with the group's own, hands the merged
 * list to every graph, and then, if auto settings exist, builds one extra line per qualifying
 * curve point. DrawLegend writes the group's graph list into the legend before drawing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    class GraphGroup
    {

        #region Properties

        string Title { get; set; }
        public Legend Legend { get; private set; }
        public List<Graph> Graphs { get; private set; }
        /// <summary>
        /// Must be non-null, because DrawProjectionLines passes it to List.AddRange, which throws
        /// ArgumentNullException on null.
        /// </summary>
        private List<ProjectionLine> ProjectionLines { get; set; }
        /// <summary>
        /// May be null, and then DrawProjectionLines draws no automatic lines. DrawAutoProjectLines
        /// reads it without a null check, so it may only be called while this is set.
        /// </summary>
        private AutoProjectionLines AutoProjectionLines { get; set; }

        #endregion

        #region Construction

        public GraphGroup(string title,
                          Legend legend, List<Graph> graphs,
                          List<ProjectionLine> projectionLines,
                          AutoProjectionLines autoProLines)
        {
            Title = title;
            Legend = legend;
            Graphs = graphs;
            ProjectionLines = projectionLines;
            AutoProjectionLines = autoProLines;
        }

        #endregion

        #region Methods

        public void DrawAreas(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeY)
        {
            foreach (Graph graph in Graphs)
            {
                graph.DrawArea(drawing, argument, diagram, effRangeY);
            }
        }

        public void DrawCurves(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram)
        {
            foreach (Graph graph in Graphs)
            {
                graph.DrawCurve(drawing, argument, diagram);
            }
        }

        public void DrawLegend(DrawingGroup drawing, DrawingArgument argument)
        {
            if (Legend != null)
            {
                // The legend's graph list is overwritten on every call. A Legend object shared by
                // several groups therefore shows whichever group drew it last.
                Legend.Graphs = Graphs;
                Legend.DrawSelf(drawing, argument);
            }
        }

        // Projection lines.
        public void DrawProjectionLines(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeY,
                                        bool doShowZero, Matrix matrix)
        {
            // Diagram-level lines come first and the group's lines follow. A fresh list is built
            // on each call, so repeated draws do not accumulate lines.
            List<ProjectionLine> proLines = new List<ProjectionLine>();
            proLines.AddRange(diagram.ProjectionLines);
            proLines.AddRange(ProjectionLines);

            foreach (Graph graph in Graphs)
            {
                graph.DrawProjectionLines(drawing, argument, diagram, proLines, effRangeY, doShowZero, matrix);
            }

            // The DoTagZero setting is passed as doShowZero here. The caller's doShowZero argument
            // therefore affects only the per-graph lines drawn above.
            if (AutoProjectionLines != null)
            {
                DrawAutoProjectLines(drawing, argument, diagram, effRangeY, AutoProjectionLines.DoTagZero);
            }
        }

        public void DrawAutoProjectLines(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeY, bool doShowZero)
        {
            Direction dir = diagram.DirectionY;
            double scaleY = diagram.ScaleY;
            double dirSignY = diagram.DirectionSignY;
            // negSign turns a scaled Y back into data units for the RangeY test below. For
            // example, with DirectionSignY 1 and ScaleY 2, negSign is -2, and a scaled Y of -6
            // becomes 3.
            double negSign = -1.0 * dirSignY * scaleY;
            // Every automatic line starts at this common Y, at the X of the curve point that
            // produced it.
            double yBase = DiagramHelper.GetBaseY(diagram, effRangeY, argument.SizeFactor);

            // Every graph's scaled curve is collected here. Each automatic line later receives all
            // of these curves, not only the curve that produced it.
            List<ProjectionLine.ScaledCurve> scaledCurves = new List<ProjectionLine.ScaledCurve>();
            List<ProjectionLine> proLines = new List<ProjectionLine>();

            foreach (Graph graph in Graphs)
            {
                List<Point> scaledPoints = graph.ScalePoints(dir, scaleY);
                ProjectionLine.ScaledCurve curve = new ProjectionLine.ScaledCurve() { Points = scaledPoints };
                scaledCurves.Add(curve);

                for (int k = 0; k < scaledPoints.Count; k++)
                {
                    // A point outside either diagram range gets no line. A null range places no
                    // limit on that axis.
                    if (diagram.RangeX != null)
                    {
                        if (!diagram.RangeX.Contains(scaledPoints[k].X))
                        {
                            continue;
                        }
                    }

                    if (diagram.RangeY != null)
                    {
                        if (!diagram.RangeY.Contains(scaledPoints[k].Y / negSign)) // Note negSign
                        {
                            continue;
                        }
                    }

                    // PolylineHelper decides from the whole point list, the index k and the
                    // Location setting whether point k gets a line.
                    if (PolylineHelper.EvaluateDoProjectionLine(scaledPoints, k, AutoProjectionLines.Location))
                    {
                        // The line is placed in diagram coordinates, and every style and tag
                        // setting is copied from the shared AutoProjectionLines.
                        ProjectionLine proLine = new ProjectionLine(new Point(scaledPoints[k].X, yBase),
                                                                    ProjectionLinePositionType.Diagram,
                                                                    AutoProjectionLines.Thickness, AutoProjectionLines.Pattern,
                                                                    AutoProjectionLines.Stroke, AutoProjectionLines.IsTagged,
                                                                    AutoProjectionLines.Offset, AutoProjectionLines.Angle,
                                                                    AutoProjectionLines.Fill, AutoProjectionLines.TextColor,
                                                                    AutoProjectionLines.TextSize, AutoProjectionLines.NumDigits,
                                                                    AutoProjectionLines.NumPrec);

                        proLines.Add(proLine);
                    }
                }
            }

            // With DoTagRelax off, this list stays null, DrawAuto receives null, and the overlap
            // pass at the end is skipped.
            List<ProjectionLine.DrawnTag> drawnTags = null;
            if (AutoProjectionLines.DoTagRelax)
            {
                drawnTags = new List<ProjectionLine.DrawnTag>();
            }

            foreach (ProjectionLine proLine in proLines)
            {

                // Unlike the per-graph pass, no caller matrix is applied here: Matrix.Identity and
                // ChangeSign.False are always passed.
                proLine.DrawAuto(drawing, argument, diagram, scaledCurves, doShowZero, ProjectionLine.ChangeSign.False, Matrix.Identity, drawnTags);
            }

            // Overlapping tags are resolved only after every line has been drawn, so all of the
            // group's automatic tags are handled together.
            if (drawnTags != null)
            {
                DiagramHelper.ResolveOverlappingTags(drawing, drawnTags);
            }
        }

        #endregion
    }
}
