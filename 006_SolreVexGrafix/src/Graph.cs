/*
 * Base for graphs drawn as polylines. A subclass supplies SampledPoints, and the drawing methods
 * turn those points into filled areas, stroked lines with point symbols, and projection lines.
 * Each drawing method first scales the y values by the diagram's direction sign and ScaleY through
 * ScalePoints. DiagramHelper then extracts point lists inside the diagram's range before any
 * geometry is built. The remaining properties hold line, fill, symbol, label and text settings,
 * the title, and the graph's own projection lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace SolreVex.Grafix
{
    /// <summary>
    /// 折れ線グラフ用
    /// </summary>
    internal abstract class Graph
    {
        /// <summary>
        /// 線分の算定事前蔵書計処理（必要に応じてサーブる）
        /// </summary>
        public abstract List<Point> SampledPoints { get; }
        #region 折れ線プロパティ
        /// <summary>
        /// 線の太さ
        /// </summary>
        public double Thickness { get; set; } = 1.0;

        /// <summary>
        /// 線の種別
        /// </summary>
        public DashType Pattern { get; set; } = DashType.Solid;

        /// <summary>
        /// 内部の色
        /// </summary>
        public Color Fill { get; set; } = InitValue.Fill;

        /// <summary>
        /// 線の色
        /// </summary>
        public Color Stroke { get; set; } = InitValue.Stroke;

        /// <summary>
        /// 記号の種別
        /// </summary>
        public SymbolType Symbol { get; set; } = SymbolType.None;

        /// <summary>
        /// 記号のサイズ
        /// </summary>
        public double DeltaSize { get; set; } = 1.0;
        #endregion 折れ線プロパティ

        #region スケールラベルの書式
        /// <summary>
        /// 書込番号の書式
        /// </summary>
        public string VertexNumberFormat { get; set; } = null;

        /// <summary>
        /// 書込番号を付記するか
        /// </summary>
        public bool ShowEdgeNumber { get; set; } = false;
        #endregion スケールラベルの書式

        #region 文字記載に関連した設定
        /// <summary>
        /// 文字サイズ
        /// </summary>
        public double TextSize { get; set; } = InitValue.TextSizeEm;
        /// <summary>
        /// テキスト色
        /// </summary>
        public Color TextColor { get; set; } = InitValue.Fill;
        #endregion 文字記載に関連した設定

        /// <summary>
        /// 凡例の表題
        /// </summary>
        public string Title { get; set; } = null;

        /// <summary>
        /// このグラフの説明ラベルを表示するか
        /// </summary>
        public bool IsTagged { get; set; } = false;

        #region 小口金具集
        /// <summary>
        /// 投影線
        /// </summary>
        public List<ProjectionLine> ProjectionLines { get; set; } = new List<ProjectionLine>();
        #endregion 小口金具集

        #region 描く
        /// <summary>
        /// 塗りつぶす
        /// </summary>
        public void DrawArea(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, Range effRangeY)
        {
            Direction directionY = diagram.DirectionY;
            double scaleY = diagram.ScaleY;

            // innerY is passed to PolylineHelper.MakePaths as the level used to build the upper
            // and lower fill paths.
            double innerY = DiagramHelper.GetInnerY(diagram, effRangeY);

            // 密度がゼロなら描けないのでスキップ
            if (this.Fill.A > 0)
            {
                // 縮小後の線分
                List<Point> scaledPoints = ScalePoints(directionY, scaleY);
                // yの定義域で一度スケールした曲線群を定義域内に収め、定義域外にははみ出さないようにしたものに更に相殺位置を加えた、描くべき全ての曲線群を配列にする。
                var curves = DiagramHelper.ExtractScaledPointsInRange(diagram, scaledPoints, true);

                // Each extracted point list is filled on its own; null or empty lists are skipped.
                foreach (var curvePoints in curves)
                {
                    if (curvePoints != null && curvePoints.Count > 0)
                    {
                        // 上側と下側の領域を塗りつぶす。
                        var paths = PolylineHelper.MakePaths(curvePoints, false, innerY, null); 
                        // Both paths get the same Fill brush and no pen, so neither area has an
                        // outline.
                        DrawPathArea(drawing, argument, paths.UpperPath);
                        DrawPathArea(drawing, argument, paths.LowerPath);
                    }
                }
            }
        }

        /// <summary>
        /// 線を引く
        /// </summary>
        public void DrawCurve(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram)
        {
            Direction directionY = diagram.DirectionY;
            double scaleY = diagram.ScaleY;

            // 縮小後の線分
            List<Point> scaledPoints = ScalePoints(directionY, scaleY);
            // doArea is false here, unlike in DrawArea, so the points are extracted in the mode
            // used for stroking instead of filling.
            var curves = DiagramHelper.ExtractScaledPointsInRange(diagram, scaledPoints, false);

            // 前処理
            List<double> dashes = new List<double>();
            // The Normal shape, the empty dash list and the flattening tolerance of 1.0 are fixed
            // for every graph. Only thickness, pattern and colours come from the properties.
            PolyLineShape polyLineShape = PolyLineShape.Normal;
            double flatteningTolerance = 1.0;
            double thickness = this.Thickness;
            DashType pattern = this.Pattern;
            Color fill = this.Fill;
            Color stroke = this.Stroke;

            foreach (var points in curves)
            {
                if (points != null && points.Count > 0)
                {
                    // 線の描写
                    // + Polylineを使用して描画
                    Polyline polyline = new Polyline(thickness, pattern, stroke, fill, points, dashes, polyLineShape, flatteningTolerance, null);
                    polyline.DrawSelf(drawing, argument);

                    // 記号
                    // + Symbolを使用して描画
                    Symbol symbol = new Symbol(default(Point), this.Symbol, this.DeltaSize, thickness, DashType.Solid, stroke, stroke);
                    foreach (Point p in points)
                    {
                        symbol.Point = p;
                        symbol.DrawSelf(drawing, argument);
                    }
                }
            }
        }

        /// <summary>
        /// 投影線を引く
        /// </summary>
        public void DrawProjectionLines(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram,
            List<ProjectionLine> projectionLines, Range effRangeY, bool doShowZero, Matrix matrix)
        {
            // Returns before any computation when neither the passed-in list nor this graph's own
            // list has lines.
            if (projectionLines.Count == 0 && ProjectionLines.Count == 0)
            {
                return;
            }
            double floorY = DiagramHelper.ComputeFloorY(diagram, effRangeY, argument.SizeFactor);
            double ceilingY = DiagramHelper.ComputeCeilingY(diagram, effRangeY, argument.SizeFactor);
            // Matrix is a value type, so inverting this copy leaves the caller's matrix unchanged.
            // A non-invertible matrix makes Invert throw.
            var inverseMatrix = matrix;
            inverseMatrix.Invert();
            // The projection lines are placed against the same scaled points the curve is drawn
            // from.
            List<Point> scaledPoints = ScalePoints(diagram.DirectionY, diagram.ScaleY);

            // 投影線（線図形内）
            foreach (var projectionLine in projectionLines)
            {
                DiagramHelper.DrawProjectionLineInRange(drawing, argument, diagram, projectionLine,
                    scaledPoints, floorY, ceilingY, doShowZero, ProjectionLine.ChangeSign.False, inverseMatrix);
            }

            // 投影線（線図形外から描く）
            foreach (var projectionLine in ProjectionLines)
            {
                // The graph's own lines are drawn after the passed-in ones. Both groups use
                // ChangeSign.False and the same inverse matrix.
                DiagramHelper.DrawProjectionLineInRange(drawing, argument, diagram, projectionLine,
                    scaledPoints, floorY, ceilingY, doShowZero, ProjectionLine.ChangeSign.False, inverseMatrix);
            }
        }

        /// <summary>
        /// 縮小する
        /// </summary>
        public List<Point> ScalePoints(Direction directionY, double scaleY)
        {
            // Any direction other than Positive flips the sign. For example, Direction.Negative
            // with scaleY 2 maps (5, 3) to (5, -6); x is never changed.
            double sign = directionY == Direction.Positive ? +1.0 : -1.0;

            List<Point> lpoints = new List<Point>();
            // Reads SampledPoints afresh on each call. For FunctionGraph, this parses and samples
            // the formula again every time.
            foreach (Point p in this.SampledPoints)
            {
                Point lp = new Point(p.X, p.Y * sign * scaleY);
                lpoints.Add(lp);
            }
            return lpoints;
        }

        /// <summary>
        /// Path上を塗りつぶす
        /// </summary>
        private void DrawPathArea(DrawingGroup diagramDrawing, DrawingArgument argument, PathGeometry positivePath)
        {
            // Fills with the graph's Fill colour and no pen, so the area has no outline.
            Graph graph = this;
            GeometryGroup geometries = new GeometryGroup();
            geometries.Children.Add(positivePath);
            var curveDrawing = new GeometryDrawing()
            {
                Geometry = geometries,
                Brush = new SolidColorBrush(graph.Fill),
            };
            diagramDrawing.Children.Add(curveDrawing);
        }
        #endregion 描く
    }
}
