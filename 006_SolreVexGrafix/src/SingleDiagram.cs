/*
 * Base for one diagram. It holds the axis endpoints, curve points, y direction, scale and offset,
 * the ranges, and the decorations: border, axes, labels, ticks, grid and projection lines.
 * DrawSelf builds a DrawingGroup transformed by the diagram's Matrix and calls the subclass's
 * DrawDiagram and then DrawProjectLines. It adds the group to the caller's drawing only when there
 * are at least two curve points. The protected helpers draw paths, the grid, the border, axes and
 * ticks, projection lines and automatic projection lines into whatever group they are given.
 * Geometry, matrices, ranges and projection-line placement are handed to DiagramHelper and
 * PolylineHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    /// <summary>
    /// 1個のIDiagramインターフェースを実装した各種クラスが実装する抽象クラス
    /// </summary>
    internal abstract class SingleDiagram : IDiagram, IGrafix
    {
        #region 抽象メソッド
        /// <summary>
        /// 図の定義域を算定する抽象メソッド
        /// (IDiagramインターフェースを実装した各種クラスが必要実装するメソッド)
        /// </summary>
        protected abstract Range FindRangeX();
        /// <summary>
        /// スケーリング後のyの定義域を算定する抽象メソッド
        /// </summary>
        protected abstract Range FindRangeScaledY();
        /// <summary>
        /// 図を描く抽象メソッド
        /// </summary>
        protected abstract void DrawDiagram(DrawingGroup diagramDrawing, DrawingArgument argument);
        /// <summary>
        /// 投影線を描く抽象メソッド
        /// </summary>
        protected abstract void DrawProjectLines(DrawingGroup diagramDrawing, DrawingArgument argument);
        #endregion 抽象メソッド

        #region プロパティ(IDiagramインターフェースで規定されたもの)

        /// <summary>
        /// 【x座標】
        /// </summary>
        public Vertex StartAxisX { get; protected set; }

        /// <summary>
        /// 【x座標】
        /// </summary>
        public Vertex EndAxisX { get; protected set; }

        /// <summary>
        /// DrawSelf draws nothing when this holds fewer than two points, and the list must not be
        /// null when DrawSelf runs.
        /// </summary>
        protected List<Point> CurvePoints { get; set; } = new List<Point>();

        /// <summary>
        /// 【xおよびy座標】
        /// </summary>
        public Direction DirectionY { get; protected set; } = Direction.Positive;

        /// <summary>
        /// 【y座標】
        /// </summary>
        public double ScaleY { get; protected set; } = 1.0;

        /// <summary>
        /// Used only when Matrix is built, where it is passed to DiagramHelper.CreateMatrix.
        /// </summary>
        protected double OffsetY { get; set; } = 0.0;

        /// <summary>
        /// A null range means no filter: DrawAutoProjectLines skips the range check on an axis
        /// whose range is null.
        /// </summary>
        public Range RangeX { get; protected set; } = null;

        public Range RangeY { get; protected set; } = null;

        public Border Border { get; protected set; } = null;

        public XAxis XAxis { get; protected set; } = null;

        public YAxis YAxis { get; protected set; } = null;

        public XLabel XLabel { get; protected set; } = null;

        public YLabel YLabel { get; protected set; } = null;

        public XTicks XTicks { get; protected set; } = null;

        public YTicks YTicks { get; protected set; } = null;

        protected Grid Grid { get; set; } = null;

        /// <summary>
        /// DrawProjectLine iterates this list, so it must be non-null whenever that helper is
        /// called.
        /// </summary>
        public List<ProjectionLine> ProjectionLines { get; protected set; } = null;

        /// <summary>
        /// DrawAutoProjectLines reads all of its settings from this object, so it must be set
        /// before that helper runs.
        /// </summary>
        protected AutoProjectionLines AutoProjectionLines { get; set; } = null;

        #endregion (IDiagramインターフェースで規定されたもの)

        #region プロパティ（これ以外）
        /// <summary>
        /// yの向きに関する符号
        /// </summary>
        public double DirectionSignY
        {
            get
            {
                // +1 for Direction.Positive and -1 for any other direction, the same rule
                // Graph.ScalePoints uses.
                return DirectionY == Direction.Positive ? 1.0 : -1.0;
            }
        }

        /// <summary>
        /// 角度
        /// </summary>
        public double Angle
        {
            get
            {
                return DiagramHelper.GetAngle(this);
            }
        }

        /// <summary>
        /// 自らの事前変換Matrix
        /// </summary>
        public Matrix Matrix
        {
            get
            {
                // Built anew on each read. Matrix is a value type, so callers that invert the
                // result change only their own copy.
                return DiagramHelper.CreateMatrix(this, this.OffsetY);
            }
        }
        #endregion プロパティ（これ以外）

        #region コンストラクタ
        /// <summary>
        /// 全てのプロパティを初期化して作成
        /// </summary>
        protected SingleDiagram(Vertex startAxisX, Vertex endAxisX, List<Point> curvePoints, Direction directionY, double scaleY, double offsetY,
            Range rangeX, Range rangeY,
            Border border, XAxis xAxis, YAxis yAxis, XLabel xLabel, YLabel yLabel, XTicks xTicks, YTicks yTicks, Grid grid,
            List<ProjectionLine> projectLines, AutoProjectionLines autoProjectionLines)
        {
            // Every argument is stored as given; nothing is copied or checked for null.
            this.StartAxisX = startAxisX;
            this.EndAxisX = endAxisX;
            this.CurvePoints = curvePoints;
            DirectionY = directionY;
            ScaleY = scaleY;
            OffsetY = offsetY;
            RangeX = rangeX;
            RangeY = rangeY;
            Border = border;
            XAxis = xAxis;
            YAxis = yAxis;
            XLabel = xLabel;
            YLabel = yLabel;
            XTicks = xTicks;
            YTicks = yTicks;
            Grid = grid;
            ProjectionLines = projectLines;
            AutoProjectionLines = autoProjectionLines;
        }
        #endregion コンストラクタ

        #region 描画
        /// <summary>
        /// points[]から連続しているPathFigureを作る
        /// </summary>
        protected static PathFigure CreatePathFigure(List<Point> points)
        {
            PathFigure path = new PathFigure();
            // points must hold at least one element, because points[0] is read. A single point
            // gives a figure with only a start point; each further point adds a stroked straight
            // segment, and the figure stays open.
            path.StartPoint = points[0];
            for (int k = 1; k < points.Count; k++)
            {
                path.Segments.Add(new LineSegment(points[k], true));
            }
            return path;
        }

        /// <summary>
        /// Pathを追加する
        /// </summary>
        protected void DrawPath(DrawingGroup diagramDrawing, DrawingArgument argument,
            PathGeometry positivePath, Appearance appearance)
        {
            // The pen width is the appearance thickness times argument.PenScale. For example,
            // thickness 1.5 at PenScale 2 gives a pen 3 units wide.
            double penScale = argument.PenScale;
            GeometryGroup geometries = new GeometryGroup();
            geometries.Children.Add(positivePath);
            var curveDrawing = new GeometryDrawing()
            {
                Geometry = geometries,
                Brush = new SolidColorBrush(appearance.Fill),
                Pen = new Pen(new SolidColorBrush(appearance.Stroke), appearance.Thickness * penScale)
            };
            curveDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(appearance.Pattern);
            // Non-solid patterns get flat dash caps so the caps do not lengthen each dash beyond
            // its set length.
            if (appearance.Pattern != DashType.Solid)
            {
                curveDrawing.Pen.DashCap = PenLineCap.Flat;
            }
            diagramDrawing.Children.Add(curveDrawing);
        }

        /// <summary>
        /// Pathを追加する
        /// </summary>
        protected void DrawArea(DrawingGroup diagramDrawing, DrawingArgument argument,
            PathGeometry positivePath, Appearance appearance)
        {
            // Fill only, with no pen, unlike DrawPath.
            GeometryGroup geometries = new GeometryGroup();
            geometries.Children.Add(positivePath);
            var curveDrawing = new GeometryDrawing()
            {
                Geometry = geometries,
                Brush = new SolidColorBrush(appearance.Fill),
            };
            diagramDrawing.Children.Add(curveDrawing);
        }

        /// <summary>
        /// 曲線を描く
        /// </summary>
        protected void DrawCurve(DrawingGroup diagramDrawing, DrawingArgument argument,
            PathGeometry positivePath, Appearance appearance)
        {
            // Stroke only: no brush is set, so the interior of the path is not painted.
            double penScale = argument.PenScale;
            GeometryGroup geometries = new GeometryGroup();
            geometries.Children.Add(positivePath);
            var curveDrawing = new GeometryDrawing()
            {
                Geometry = geometries,
                Pen = new Pen(new SolidColorBrush(appearance.Stroke), appearance.Thickness * penScale)
            };
            curveDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(appearance.Pattern);
            if (appearance.Pattern != DashType.Solid)
            {
                curveDrawing.Pen.DashCap = PenLineCap.Flat;
            }
            diagramDrawing.Children.Add(curveDrawing);
        }

        /// <summary>
        /// 描く
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument)
        {
            Matrix matrix = this.Matrix;
            DrawingGroup diagramDrawing = new DrawingGroup();
            // The transform is set on the group, so everything the overrides add is given in the
            // diagram's own coordinates and mapped by Matrix.
            diagramDrawing.Transform = new MatrixTransform(matrix);

            // With fewer than two curve points, neither override runs and nothing is added to
            // drawing.
            if (this.CurvePoints.Count < 2)
            {
                return;
            }
            // The diagram is added to the group before its projection lines, so the lines come
            // later among the group's children and are drawn over it.
            DrawDiagram(diagramDrawing, argument);
            DrawProjectLines(diagramDrawing, argument);

            // The group joins the caller's drawing only after both overrides have filled it.
            drawing.Children.Add(diagramDrawing);

        }

        /// <summary>
        /// グリッドを引く(rangeXとrangeYは現用の定義域)
        /// </summary>
        protected void DrawGrid(DrawingGroup drawing, DrawingArgument argument, Range effRangeX, Range effRangeY)
        {
            if (Grid != null)
            {
                // The grid is drawn only when Grid.CanDraw is anything but false and at least one
                // tick set exists and is likewise not marked false.
                if (Grid.CanDraw != false)
                {
                    if ((XTicks != null && XTicks.CanDraw != false) || (YTicks != null && YTicks.CanDraw != false))
                    {
                        Grid.Draw(drawing, argument, this, effRangeX, effRangeY);
                    }
                }
            }
        }
        
        /// <summary>
        /// 囲いなどを描く
        /// </summary>
        protected void DrawBorderEtc(DrawingGroup drawing, DrawingArgument argument, Range effRangeX, Range effRangeY)
        {
            // Draws the border, then both axes, then both tick sets, skipping each one that is
            // null; later items are drawn over earlier ones. The labels are not drawn here.
            if (Border != null)
            {
                this.Border.Draw(drawing, argument, this, effRangeX, effRangeY);
            }
            if (XAxis != null)
            {
                this.XAxis.Draw(drawing, argument, this, effRangeX, effRangeY);
            }
            if (YAxis != null)
            {
                this.YAxis.Draw(drawing, argument, this, effRangeX, effRangeY);
            }
            if (XTicks != null)
            {
                this.XTicks.Draw(drawing, argument, this, effRangeX, effRangeY);
            }
            if (YTicks != null)
            {
                this.YTicks.Draw(drawing, argument, this, effRangeX, effRangeY);
            }
        }

        /// <summary>
        /// 投影線を描く
        /// </summary>
        protected void DrawProjectLine(DrawingGroup drawing, DrawingArgument argument, List<Point> scaledCurvePoints,
            Range effRangeX, Range effRangeY, bool doShowZero, ProjectionLine.ChangeSign changeSignInText = ProjectionLine.ChangeSign.False)
        {
            // The diagram's own Matrix is inverted and handed to DiagramHelper, together with
            // floor and ceiling levels computed from effRangeY and argument.SizeFactor.
            var drawingMatrix = this.Matrix;
            drawingMatrix.Invert();
            double floor = DiagramHelper.ComputeFloorY(this, effRangeY, argument.SizeFactor);
            double ceiling = DiagramHelper.ComputeCeilingY(this, effRangeY, argument.SizeFactor);
            foreach (var pline in ProjectionLines)
            {
                DiagramHelper.DrawProjectionLineInRange(drawing, argument, this, pline, scaledCurvePoints,
                    floor, ceiling, doShowZero, changeSignInText, drawingMatrix);
            }
        }


        /// <summary>
        /// 座標値のスケーリングした定義域内の座標だけを配列として抜き出す。
        /// </summary>
        protected List<List<Point>> ExtractScaledPointsInRange(List<Point> scaledPoints, bool doArea)
        {
            // Passes this diagram to DiagramHelper. doArea selects the same area or line mode that
            // Graph.DrawArea and Graph.DrawCurve use.
            return DiagramHelper.ExtractScaledPointsInRange(this, scaledPoints, doArea);
        }

        /// <summary>
        /// 自動投影線を描く
        /// </summary>
        protected void DrawAutoProjectLines(DrawingGroup drawing, DrawingArgument argument,
            List<Point> minScaledPoints, List<Point> maxScaledPoints, Range rangeX, Range rangeY,
            ProjectionLine.ChangeSign changeSignInText)
        {
            // Scaled y values were multiplied by the Y direction sign and ScaleY, negated.
            // Dividing by this factor maps them back to the units of RangeY. For example, with
            // Direction.Positive and ScaleY 2 the factor is -2, so a scaled y of -6 is compared against
            // RangeY as 3.
            double signOfArea = -1.0 * this.DirectionSignY * this.ScaleY;
            // baseY becomes the y of every automatic line's Position.
            double baseY = DiagramHelper.GetBaseY(this, rangeY, argument.SizeFactor);
            // The min curve tags only negative values, and the max curve tags only positive ones.
            var scaledCurves = new List<ProjectionLine.ScaledCurve>
            {
                new ProjectionLine.ScaledCurve { Points = minScaledPoints, TagOnlyNegative = true},
                new ProjectionLine.ScaledCurve { Points = maxScaledPoints, TagOnlyPositive = true}
            };
            // One ProjectionLine is built from the AutoProjectionLines settings and reused for
            // every index; only its Position changes from one iteration to the next.
            ProjectionLine autoProjectionLine = new ProjectionLine(
                new Point(0.0, 0.0),
                ProjectionLinePositionType.Diagram,
                AutoProjectionLines.Thickness, AutoProjectionLines.Pattern, AutoProjectionLines.Stroke,
                AutoProjectionLines.IsTagged, AutoProjectionLines.Offset, AutoProjectionLines.Angle,
                AutoProjectionLines.Fill, AutoProjectionLines.TextColor,
                AutoProjectionLines.TextSize, AutoProjectionLines.NumDigits, AutoProjectionLines.NumPrec);

            // Tags are collected only when DoTagRelax is set. Otherwise drawnTags stays null and
            // no overlap pass runs afterwards.
            List<ProjectionLine.DrawnTag> drawnTags = null;
            if (this.AutoProjectionLines.DoTagRelax)
            {
                drawnTags = new List<ProjectionLine.DrawnTag>();
            }

            // ここのiの範囲は、面積が注入された事前スケーリングした曲線群
            for (int i = 0; i < minScaledPoints.Count; i++)
            {
                // maxScaledPoints is indexed with the same i, so it must hold at least as many
                // points as minScaledPoints.
                bool doProjectionLineMin = PolylineHelper.EvaluateDoProjectionLine(minScaledPoints, i, AutoProjectionLines.Location);
                bool doProjectionLineMax = PolylineHelper.EvaluateDoProjectionLine(maxScaledPoints, i, AutoProjectionLines.Location);
                // A line is considered when either curve asks for one at i, but the range checks
                // below test only the min curve's point.
                if (doProjectionLineMin || doProjectionLineMax)
                {
                    // z.RangeXによる判定
                    if (this.RangeX != null)
                    {
                        // x is compared with RangeX directly, since scaling never changes x.
                        if (this.RangeX.Contains(minScaledPoints[i].X) == false)
                        {
                            continue;
                        }
                    }
                    // z.RangeYによる判定
                    if (this.RangeY != null)
                    {
                        // YはSetupTableしたものだから、scaleにはrangeYの拡張時のものは含まれない。＞scaleが入っていない。
                        if (this.RangeY.Contains(minScaledPoints[i].Y / signOfArea) == false)
                        {
                            continue;
                        }
                    }
                    //InnerYはSetupTableで考慮する必要があるもので、補填をScaledCurvesの中に含める必要がある。
                    autoProjectionLine.Position = new Point(minScaledPoints[i].X, baseY);
                    // Matrix.Identity is passed here, whereas DrawProjectLine passes the inverted
                    // diagram matrix.
                    autoProjectionLine.DrawAuto(drawing, argument, this, scaledCurves, AutoProjectionLines.DoTagZero,
                        changeSignInText, Matrix.Identity, drawnTags);
                }
            }
            if (drawnTags != null)
            {
                // Overlapping tags are resolved once, after all lines have been drawn and their
                // tags collected.
                DiagramHelper.ResolveOverlappingTags(drawing, drawnTags);
            }
        }
        #endregion 描画
    }
}
