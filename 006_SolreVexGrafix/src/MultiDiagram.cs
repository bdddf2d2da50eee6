/*
 * Renders a chart made of standalone graphs and graph groups into a WPF DrawingGroup. DrawSelf
 * first computes the effective X range and the scaled Y range from every graph's points, narrowed
 * by any RangeX/RangeY bounds that are set. It then draws the grid, filled areas, frame parts,
 * curves and projection lines into an inner group transformed by Matrix. Legends are drawn last,
 * into the outer untransformed group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    /// <summary>
    /// 単一の図に用いること
    /// </summary>
    internal class MultiDiagram : IDiagram, IGrafix
    {
        #region プロパティ
        public Vertex StartAxisX { get; private set; }
        public Vertex EndAxisX { get; private set; }
        public Direction DirectionY { get; private set; }
        public double ScaleY { get; private set; }

        public Range RangeX { get; private set; }
        public Range RangeY { get; private set; }

        /// <summary>
        /// Iterated without null checks in drawing, range finding and legend code, so Graphs and
        /// GraphGroups must be non-null; the optional parts below are skipped when null.
        /// </summary>
        private List<Graph> Graphs { get; set; }

        private List<GraphGroup> GraphGroups { get; set; }

        public Border Border { get; private set; }
        public XAxis XAxis { get; private set; }
        public YAxis YAxis { get; private set; }
        public XLabel XLabel { get; private set; }
        public YLabel YLabel { get; private set; }
        public XTicks XTicks { get; private set; }
        public YTicks YTicks { get; private set; }
        private Grid Grid { get; set; }
        public List<ProjectionLine> ProjectionLines { get; private set; }
        private Legend Legend { get; set; }

        /// <summary>
        /// Y軸の増加とスクリーンの上下の増加の組合せに用いる
        /// </summary>
        public double DirectionSignY
        {
            get
            {
                // Any value other than Positive gives -1, so a Direction added later would be
                // treated like the negative direction.
                if (DirectionY != Direction.Positive)
                    return -1;
                else
                    return 1;
            }
        }

        public double Angle
        {
            get
            {
                return DiagramHelper.GetAngle(this);
            }
        }

        public Matrix Matrix
        {
            get
            {
                // Rebuilt from the current state on every read, so DrawSelf reads it once and
                // reuses the result.
                return DiagramHelper.CreateMatrix(this, 0);
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Stores the given references as they are; the lists are kept rather than copied, so later
        /// changes by the caller appear in the next DrawSelf.
        /// </summary>
        public MultiDiagram(
            Vertex startAxisX, Vertex endAxisX, Direction directionY, double scaleY,
            Range rangeX, Range rangeY,
            List<Graph> graphs, List<GraphGroup> graphGroups,
            Border border, XAxis xAxis, YAxis yAxis,
            XLabel xLabel, YLabel yLabel,
            XTicks xTicks, YTicks yTicks,
            Grid grid, List<ProjectionLine> projectLines, Legend legend)
        {
            StartAxisX = startAxisX;
            EndAxisX = endAxisX;
            DirectionY = directionY;
            ScaleY = scaleY;

            RangeX = rangeX;
            RangeY = rangeY;

            Graphs = graphs;
            GraphGroups = graphGroups;

            Border = border;
            XAxis = xAxis;
            YAxis = yAxis;

            XLabel = xLabel;
            YLabel = yLabel;

            XTicks = xTicks;
            YTicks = yTicks;

            Grid = grid;
            ProjectionLines = projectLines;
            Legend = legend;
        }
        #endregion

        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            // Held in a local so the transform of the inner group and the projection lines use the
            // same matrix.
            Matrix matrix = this.Matrix;

            DrawingGroup inner = new DrawingGroup();
            inner.Transform = new MatrixTransform(matrix);

            // 現在の範囲をまず調べる
            Range effRangeX = FindRangeX();
            Range effRangeScaledY = FindRangeScaledY();

            DrawGrid(inner, argument, effRangeX, effRangeScaledY);

            // 線を引く前に、面を描いて線と座標軸の後ろに置く
            foreach (var current in Graphs)
            {
                current.DrawArea(inner, argument, this, effRangeScaledY);
            }
            foreach (var group in GraphGroups)
            {
                group.DrawAreas(inner, argument, this, effRangeScaledY);
            }

            // 枠線等を描く
            DrawBorderEtc(inner, argument, effRangeX, effRangeScaledY);

            // 曲線
            foreach (var current in Graphs)
            {
                current.DrawCurve(inner, argument, this);
            }
            foreach (var group in GraphGroups)
            {
                group.DrawCurves(inner, argument, this);
            }

            // 射影線は一番最後
            foreach (var current in Graphs)
            {
                current.DrawProjectionLines(inner, argument, this, ProjectionLines, effRangeScaledY, true, matrix);
            }
            foreach (var group in GraphGroups)
            {
                group.DrawProjectionLines(inner, argument, this, effRangeScaledY, true, matrix);
            }

            // 描いたものに変換行列を作用させて、外の描画グループに入れる
            drawing.Children.Add(inner);

            // 凡例
            // 枠からはみ出ている場合には拡大する
            if (IsAnyLegendAside())
            {
                // Taken only after the inner group is complete, so these bounds cover everything
                // drawn through the transform.
                Rect contentBounds = inner.Bounds;

                DrawingArgument argForLeg = argument;
                // Only InnerBounds changes; the legend can use it to lay itself out beside the
                // plotted content.
                argForLeg.InnerBounds = contentBounds;

                DrawLegends(drawing, argForLeg);
            }
            else
                DrawLegends(drawing, argument);
        }

        #region 範囲調整
        /// <summary>
        /// グラフすべてからX方向の範囲を求める
        /// </summary>
        /// <returns></returns>
        public Range FindRangeX()
        {
            // Starts as an inverted range so the first graph's values set both bounds.
            Range ret = new Range(double.MaxValue, double.MinValue);
            foreach (var current in Graphs)
            {
                List<Point> points = current.SampledPoints;
                // The minimum sampled X is stored in xmax and the maximum in xmin; both are passed
                // to Update. Every graph needs at least one sampled point, because LINQ Min and
                // Max throw on an empty list.
                double xmax = points.Min((Point p) => p.X);
                double xmin = points.Max((Point p) => p.X);

                ret.Update(xmax, xmin);
            }
            foreach (var group in GraphGroups)
            {
                foreach (var current in group.Graphs)
                {
                    List<Point> points = current.SampledPoints;
                    double xmax = points.Min((Point p) => p.X);
                    double xmin = points.Max((Point p) => p.X);

                    ret.Update(xmax, xmin);
                }
            }

            // A bound equal to double.MinValue (lower) or double.MaxValue (upper) counts as unset
            // and keeps the data bound. For example, data spanning 0 to 10 with
            // RangeX(double.MinValue, 5) gives 0 to 5.
            if (RangeX != null)
            {
                // 境界をそろえる
                double lower = ret.Lower;
                // Only a set bound replaces the data bound. An unset one keeps what the sampled
                // points gave.
                if (RangeX.Lower != double.MinValue)
                    lower = RangeX.Lower;

                double upper = ret.Upper;
                if (RangeX.Upper != double.MaxValue)
                    upper = RangeX.Upper;

                ret = new Range(lower, upper);
            }

            return ret;
        }
        /// <summary>
        /// すべての点を、yの方向と倍率に従ってy'に対応させ、y'の範囲を求める
        /// </summary>
        public Range FindRangeScaledY()
        {
            // Built from the points after ScalePoints applies the Y direction and ScaleY, so the
            // result is in y' units, the units the matrix and the drawing parts receive.
            Range ret = new Range(double.MaxValue, double.MinValue);
            foreach (var current in Graphs)
            {
                List<Point> points = current.ScalePoints(DirectionY, ScaleY);
                double y_max = points.Min((Point p) => p.Y);
                double y_min = points.Max((Point p) => p.Y);

                ret.Update(y_max, y_min);
            }
            foreach (var group in GraphGroups)
            {
                foreach (var current in group.Graphs)
                {
                    List<Point> points = current.ScalePoints(DirectionY, ScaleY);
                    double y_max = points.Min((Point p) => p.Y);
                    double y_min = points.Max((Point p) => p.Y);

                    ret.Update(y_max, y_min);
                }
            }

            if (RangeY != null)
            {
                // Unscaled RangeY bounds are mapped into y' with this factor. It is -ScaleY for
                // Positive and +ScaleY otherwise, matching DirectionSignY.
                double scaling = -1 * DirectionSignY * ScaleY;

                double lower = ret.Lower;
                double upper = ret.Upper;
                // With Positive the sign flip reverses order, so Upper sets the lower y' bound.
                // Example: ScaleY 2 and RangeY 0 to 5 give lower = -2*5 = -10 and upper = -2*0 =
                // 0. With Negative the same input gives 0 to 10.
                if (DirectionY == Direction.Positive)
                {
                    if (RangeY.Upper != double.MaxValue)
                        lower = scaling * RangeY.Upper;

                    if (RangeY.Lower != double.MinValue)
                        upper = scaling * RangeY.Lower;
                }
                else
                {
                    if (RangeY.Lower != double.MinValue)
                        lower = scaling * RangeY.Lower;

                    if (RangeY.Upper != double.MaxValue)
                        upper = scaling * RangeY.Upper;
                }
                ret = new Range(lower, upper);
            }

            return ret;
        }

        /// <summary>
        /// True when the diagram legend or any group legend is placed at Right or Left; a null
        /// legend counts as false.
        /// </summary>
        private bool IsAnyLegendAside()
        {
            bool anyAside = false;
            if (Legend != null)
                anyAside = (
                    Legend.Aside == AsideType.Right
                    || Legend.Aside == AsideType.Left
                );

            // OR-accumulated, so one aside group legend is enough to switch DrawSelf to the
            // bounds-aware argument.
            foreach (var groups in GraphGroups)
            {
                if (groups.Legend != null)
                    anyAside |= (
                        groups.Legend.Aside == AsideType.Right
                        || groups.Legend.Aside == AsideType.Left
                    );
            }

            return anyAside;
        }
        #endregion

        #region 描画部品
        private void DrawGrid(DrawingGroup drawing, DrawingArgument argument, Range effRangeX, Range effRangeY)
        {
            // Called before anything else in DrawSelf, so grid lines sit beneath areas, axes and
            // curves.
            if (Grid != null && Grid.CanDraw)
                Grid.Draw(drawing, argument, this, effRangeX, effRangeY);
        }

        private void DrawBorderEtc(DrawingGroup drawing, DrawingArgument argument, Range effRangeX, Range effRangeScaledY)
        {
            // Each part receives the effective ranges, so it fits the narrowed data range rather
            // than RangeX/RangeY alone.
            if (Border != null)
                Border.Draw(drawing, argument, this, effRangeX, effRangeScaledY);
            if (XAxis != null)
                XAxis.Draw(drawing, argument, this, effRangeX, effRangeScaledY);
            if (YAxis != null)
                YAxis.Draw(drawing, argument, this, effRangeX, effRangeScaledY);

            if (XTicks != null)
                XTicks.Draw(drawing, argument, this, effRangeX, effRangeScaledY);

            if (YTicks != null)
                YTicks.Draw(drawing, argument, this, effRangeX, effRangeScaledY);
        }

        private void DrawLegends(DrawingGroup drawing, DrawingArgument argument)
        {
            if (Legend != null)
            {
                // The list is rebuilt on every call, so repeated DrawSelf calls do not collect
                // duplicate entries. It holds the standalone graphs plus the graphs of groups that
                // have no legend of their own.
                Legend.Graphs = new List<Graph>();
                Legend.Graphs.AddRange(Graphs);
                foreach (GraphGroup group in GraphGroups)
                {
                    if (group.Legend == null)
                    {
                        Legend.Graphs.AddRange(group.Graphs);
                    }
                }
                Legend.DrawSelf(drawing, argument);
            }
            // Every group's DrawLegend is called, including for groups whose Legend is null.
            foreach (var group in GraphGroups)
            {
                group.DrawLegend(drawing, argument);
            }
        }
        #endregion
    }
}
