/*
 * Draws a projection line from a fixed position to where it crosses one or more scaled curves, and
 * can tag each crossing with its numeric value. Draw handles a single curve: GetValues reads the
 * curve at the projected X, DrawLine strokes a segment to each value, and DrawLabel places
 * formatted, rotated text. DrawAuto runs the same steps over several curves, but only for points
 * that are not ordinary. It then chooses extreme values to label and passes overall left and right
 * minima and maxima so labels can be moved onto them. Every step first maps Position through
 * GetScaledPosition, so all drawing happens in the curves' scaled coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix {
  /// <summary><para>Represents a single diagram element: a line-segment or an short line-segment
  /// , a label string and color properties.</para>
  /// <para>A label string is value of diagram's curve in the point.</para></summary>
  internal class ProjectionLine {
    #region Nested types
    /// <summary>
    /// Record of one drawn label: the curve point it belongs to (not the possibly moved text
    /// position), its formatted text and the group holding its background and text.
    /// </summary>
    public class DrawnTag {
      public double X { get; set; }
      public double Y { get; set; }
      public string Text { get; set; }
      public DrawingGroup DrawingGroup { get; set; }
    }

    /// <summary>
    /// How ConvertSign alters the displayed number: False keeps it, True negates it, Absolute takes
    /// its magnitude; the drawn line itself is unaffected.
    /// </summary>
    public enum ChangeSign {
      False,
      True,
      Absolute
    }

    /// <summary>
    /// A curve already in scaled coordinates plus filters read only by DrawAuto: at a non-ordinary
    /// point, TagOnlyPositive drops it when both sides are fuzzily at most zero, and
    /// TagOnlyNegative drops it when both sides are at least zero.
    /// </summary>
    public struct ScaledCurve {
      public List<Point> Points;
      public bool TagOnlyPositive;
      public bool TagOnlyNegative;
    }
    #endregion

    #region Auto
    /// <summary>
    /// Draws projections to each curve whose crossing lies in the diagram's Y range, but only where
    /// the curve has a non-ordinary point as reported by PolylineHelper. Lines go to every such
    /// point; when tagged, labels are limited to the extreme values among them, chosen by the signs
    /// of the overall maximum and minimum.
    /// </summary>
    public void DrawAuto(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram
      , List<ScaledCurve> scaledCurves, bool doShowZero, ChangeSign changeSignInText, Matrix invMatrix
      , List<DrawnTag> drawnTags) {

      var directionY = diagram.DirectionY;
      var scaleY = diagram.ScaleY;
      if (scaledCurves.Count == 0) {
        return;
      }

      var projectPosition = GetScaledPosition(diagram, invMatrix);

      var directionSignY = diagram.DirectionSignY;
      // Turns a scaled Y back into a diagram value for the range test; it is the negative of the
      // factor GetScaledPosition applies, matching the conversion in DrawLabel.
      double labelY = -1.0 * directionSignY * scaleY;

      var evals = new List<Evaluation>();

      foreach (var scaledCurve in scaledCurves) {
        var eval = EvaluateAt(scaledCurve.Points, projectPosition);

        // Out-of-range crossings are dropped and take no part in the extremes below; in-range
        // ordinary ones are kept, so they still feed gg0, gl0, gg1 and gl1.
        if (IsInRangeY(diagram.RangeY, labelY, eval)) {
          evals.Add(eval);

          // Evaluation is a class, so setting IsIgnored here also changes the instance already
          // added to evals.
          if (!eval.IsOrdinary) {
            if (scaledCurve.TagOnlyNegative) {
              if (Maths.FuzzySign(eval.Left) >= 0 && Maths.FuzzySign(eval.Right) >= 0) {
                eval.IsIgnored = true;
              }
            }
            if (scaledCurve.TagOnlyPositive) {
              if (Maths.FuzzySign(eval.Left) <= 0 && Maths.FuzzySign(eval.Right) <= 0) {
                eval.IsIgnored = true;
              }
            }
          }
        }
      }

      // Returns when every kept evaluation is ordinary or filtered out, and also when evals is
      // empty; this guarantees the filtered Max and Min calls below see at least one element.
      if (evals.Aggregate(true, (b, e) => b && e.IsOrdinaryOrIgnored)) {
        return;
      }

      foreach (var eval in evals) {
        if (eval.IsOrdinaryOrIgnored == false) {
          var values = new List<double>();
          values.Add(eval.Left);
          // A discontinuity gets lines to both its left and its right value; other non-ordinary
          // kinds get only Left, since Right equals Left for them.
          if (eval.Kind == PolylineHelper.PointKind.Discontinuity) {
            values.Add(eval.Right);
          }

          DrawLine(drawing, argument, diagram, values, doShowZero, invMatrix);
        }
      }

      if (!IsTagged) {
        return;
      }

      // Extremes over all kept evaluations, ordinary ones included; DrawLabel moves the first
      // label to a left extreme and later labels to a right extreme of the same sign.
      double gg0 = evals.Max(e => e.Left);
      double gl0 = evals.Min(e => e.Left);
      double gg1 = evals.Max(e => e.Right);
      double gl1 = evals.Min(e => e.Right);

      var valuesList = new List<List<double>>();
      {
        var gdg = evals.Where(e => !e.IsOrdinaryOrIgnored).Max(e => e.Left);
        var gdl = evals.Where(e => !e.IsOrdinaryOrIgnored).Min(e => e.Left);
        var g1g = evals.Where(e => !e.IsOrdinaryOrIgnored).Max(e => e.Right);
        var g1l = evals.Where(e => !e.IsOrdinaryOrIgnored).Min(e => e.Right);

        // zgdl is the largest and zgdh the smallest drawn value on either side. Example: drawn
        // lefts 2 and -3 with rights 2 and -1 give gdg 2, gdl -3, g1g 2, g1l -1, so zgdl is 2 and
        // zgdh is -3.
        var zgdl = Math.Max(gdg, g1g);
        var zgdh = Math.Min(gdl, g1l);

        var s1 = Maths.FuzzySign(zgdl);
        var s2 = Maths.FuzzySign(zgdh);
        // All drawn values negative: label only the minima, once when the left and right minima
        // coincide, otherwise both.
        if (s1 == -1 && s2 == -1) {
          if (Maths.FuzzyCompare(gdl, g1l) == 0) {
            valuesList.Add(new List<double>() { gdl });
          } else {
            valuesList.Add(new List<double>() { gdl, g1l });
          }
        } else if (s1 == 1 && s2 == 1) {
          if (Maths.FuzzyCompare(gdg, g1g) == 0) {
            valuesList.Add(new List<double>() { gdg });
          } else {
            valuesList.Add(new List<double>() { gdg, g1g });
          }
        } else {
          if (Maths.FuzzyCompare(gdg, g1g) == 0) {
            valuesList.Add(new List<double>() { gdg });
          } else {
            var values = new List<double>();

            if (Maths.FuzzySign(gdg) == s1) {
              values.Add(gdg);
            }
            if (Maths.FuzzySign(g1g) == s1) {
              values.Add(g1g);
            }

            valuesList.Add(values);
          }

          if (Maths.FuzzyCompare(gdl, g1l) == 0) {
            valuesList.Add(new List<double>() { gdl });
          } else {
            var values = new List<double>();
            if (Maths.FuzzySign(gdl) == s2) {
              values.Add(gdl);
            }
            if (Maths.FuzzySign(g1l) == s2) {
              values.Add(g1l);
            }

            valuesList.Add(values);
          }
        }

        // Each list is one DrawLabel call, so two values in the same list are shifted to opposite
        // sides of the line, while separate lists are not.
        foreach (var values in valuesList) {
          DrawLabel(drawing, argument, diagram, values, doShowZero, changeSignInText, invMatrix
            , gl0, gg0, gl1, gg1
            , drawnTags);
        }
      }

    }

    /// <summary>
    /// Reads a curve at the projected X. Landing on a vertex (FindIndex non-negative) takes that
    /// vertex; at a discontinuity the right value is the vertex multiplicity steps later. Otherwise
    /// the curve is interpolated, and if Evaluate returns null, Kind stays Ordinary and Left and
    /// Right stay 0.
    /// </summary>
    private Evaluation EvaluateAt(List<Point> curve, Point projectPosition) {
      var eval = new Evaluation();
      eval.Kind = PolylineHelper.PointKind.Ordinary;

      int index = PolylineHelper.FindIndex(curve, projectPosition.X);
      if (index >= 0) {
        if (PolylineHelper.IsDiscontinuity(curve, index)) {
          int multiplicity = PolylineHelper.CountMultiplicity(curve, index);
          eval.Kind = PolylineHelper.PointKind.Discontinuity;
          eval.Left = curve[index].Y;
          eval.Right = curve[index + multiplicity].Y;
        } else {
          eval.Kind = PolylineHelper.EvaluatePointKind(curve, index);
          eval.Left = curve[index].Y;
          eval.Right = eval.Left;
        }
      } else {
        var yValue = PolylineHelper.Evaluate(curve, projectPosition.X);
        if (yValue != null) {
          eval.Kind = PolylineHelper.PointKind.Ordinary;
          eval.Left = yValue.Value;
          eval.Right = eval.Left;
        }
      }
      return eval;
    }

    /// <summary>
    /// Result of reading one curve; Left and Right differ only at a discontinuity.
    /// </summary>
    private class Evaluation {
      public PolylineHelper.PointKind Kind;
      public double Left;
      public double Right;
      public bool IsIgnored;
      public bool IsOrdinary { get { return Kind == PolylineHelper.PointKind.Ordinary; } }
      public bool IsOrdinaryOrIgnored { get { return IsOrdinary || IsIgnored; } }
    }
    #endregion

    #region Common
    /// <summary>
    /// World positions go through the inverse matrix; other types keep X and scale Y by the
    /// diagram's sign and scale, placing the position in the same scaled space as the curve points.
    /// </summary>
    private Point GetScaledPosition(IDiagram diagram, Matrix invMatrix) {
      // scaling of position
      if (HasAbsoluteType) {
        return Position * invMatrix;
      }
      //// NOTE : a diagram coordinate plays same role as a world coordinate in the method Draw.
      var directionSignY = diagram.DirectionSignY;
      var scaleY = diagram.ScaleY;

      return new Point(Position.X, Position.Y * directionSignY * scaleY);
    }

    private static double ConvertSign(double value, ChangeSign changeSign) {
      if (changeSign == ChangeSign.True) {
        return -value;
      } else if (changeSign == ChangeSign.Absolute) {
        return Math.Abs(value);
      } else {
        return value;
      }
    }

    /// <summary>
    /// A null range accepts everything; otherwise both sides must fall inside after dividing by
    /// factorY.
    /// </summary>
    private bool IsInRangeY(Range rangeY, double factorY, Evaluation eval) {
      return (rangeY == null) || (rangeY.Contains(eval.Left / factorY) && rangeY.Contains(eval.Right / factorY));
    }
    #endregion

    #region Static
    /// <summary>
    /// Returns no value when the X misses the curve, two at a discontinuity (left, then right) and
    /// one otherwise; unlike DrawAuto it does not separate ordinary points from others.
    /// </summary>
    public List<double> GetValues(List<Point> scaledCurvePoints, IDiagram diagram, Matrix invMatrix) {
      var projectPosition = GetScaledPosition(diagram, invMatrix);

      // list of values corresponding to crossed point of line and curve
      var valuesTemp = new List<double>();

      int index = PolylineHelper.FindIndex(scaledCurvePoints, projectPosition.X);
      if (index >= 0) {
        if (PolylineHelper.IsDiscontinuity(scaledCurvePoints, index)) {
          int multiplicity = PolylineHelper.CountMultiplicity(scaledCurvePoints, index);
          valuesTemp.Add(scaledCurvePoints[index].Y);
          valuesTemp.Add(scaledCurvePoints[index + multiplicity].Y);
        } else {
          valuesTemp.Add(scaledCurvePoints[index].Y);
        }
      } else {
        var yValue = PolylineHelper.Evaluate(scaledCurvePoints, projectPosition.X);
        if (yValue != null) {
          valuesTemp.Add(yValue.Value);
        }
      }

      return valuesTemp;
    }

    /// <summary>
    /// Single-curve path: draws lines to every crossing and, if tagged, labels them in place,
    /// because all four bounds passed to DrawLabel are null.
    /// </summary>
    public void Draw(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram
      , List<Point> scaledCurvePoints, bool doShowZero, ChangeSign changeSignInText, Matrix invMatrix
      , List<DrawnTag> drawnTags) {

      // list of values corresponding to crossed point of line and curve
      var values = GetValues(scaledCurvePoints, diagram, invMatrix);

      if (values.Count == 0) {
        return;
      }

      DrawLine(drawing, argument, diagram, values, doShowZero, invMatrix);

      if (IsTagged) {
        DrawLabel(drawing, argument, diagram, values, doShowZero, changeSignInText, invMatrix, null, null, null, null, drawnTags);
      }
    }

    /// <summary>
    /// Draws one segment per value from the projected position along Y to the curve value at the
    /// same X; a value fuzzily equal to zero is skipped unless doShowZero.
    /// </summary>
    private void DrawLine(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram, List<double> values, bool doShowZero, Matrix invMatrix) {
      var projectPosition = GetScaledPosition(diagram, invMatrix);

      // list of lines passing values which are drawn
      foreach (var value in values) {
        var endPoint = new Point(projectPosition.X, value);
        bool isValueZero = Maths.FuzzyCompare(endPoint.Y, 0.0) == 0;
        if (doShowZero || !isValueZero) {
          var line = new Line(Thickness, projectPosition, endPoint, Stroke, Pattern);
          line.DrawSelf(drawing, argument);
        }
      }
    }

    /// <summary>Draw numeric tag</summary>
    private void DrawLabel(DrawingGroup drawing, DrawingArgument argument, IDiagram diagram
      , List<double> values, bool doShowZero, ChangeSign changeSignInText, Matrix invMatrix
      , double? leftMinY, double? leftMaxY, double? rightMinY, double? rightMaxY
      , List<DrawnTag> drawnTags) {

      var directionY = diagram.DirectionY;
      var scaleY = diagram.ScaleY;
      var directionSignY = diagram.DirectionSignY;

      var projectPosition = GetScaledPosition(diagram, invMatrix);

      // list of labels which are drawn
      var m = (values.Count == 1) ? 0 : -1;
      // m sets the sideways shift: 0 for a single value, otherwise -1 for the first drawn label
      // and then 1 after m = m * m, so a pair of labels sits on opposite sides of the line.
      bool isFirstLabel = true;
      foreach (var value in values) {
        // Zero counts as negative here, which sets the direction of the Y offset and skips the
        // width correction below.
        var valueSign = Maths.FuzzyCompare(value, 0.0) <= 0 ? -1 : 1;
        var valuePoint = new Point(projectPosition.X, value);
        if (Maths.FuzzyCompare(value, 0.0) != 0 || doShowZero) {
          // therefore, convert y-coordinate of curve to y-value of diagram
          var valueTemp = -value * directionSignY / scaleY;

          // Displayed text is the scaled Y turned back into a diagram value, sign-converted, then
          // formatted by NumPrec when it is set or rounded to NumDigits otherwise.
          string formattedNumber;
          if (NumPrec != null) {
            var convertedValue = ConvertSign(valueTemp, changeSignInText);
            formattedNumber = NumPrec.WriteFormatted(convertedValue);
          } else {
            formattedNumber = Tools.FormatNumber(ConvertSign(Math.Round(valueTemp, NumDigits), changeSignInText), NumDigits);
          }

          // create text and set.
          var ztext = Text.CreateDefaultText();
          ztext.Content = formattedNumber;
          ztext.Angle = 0.0;
          ztext.TextSize = TextSize;
          ztext.TextColor = TextColor;

          var zTextY = value;

          // Only DrawAuto supplies these bounds. The first drawn label uses the left bounds and
          // later labels the right ones; the text moves to the bound of the value's sign (minimum
          // first for negatives, maximum first otherwise), or stays at the value when neither
          // bound shares that sign.
          if (leftMinY.HasValue && leftMaxY.HasValue && rightMinY.HasValue && rightMaxY.HasValue) {
            // ignoring region, adjust the position of the labels
            var sg0 = Maths.FuzzySign(value);
            var minl = leftMinY.Value;
            var maxl = leftMaxY.Value;
            var minr = rightMinY.Value;
            var maxr = rightMaxY.Value;

            if (isFirstLabel) {
              if (sg0 == -1) {
                if (sg0 == Maths.FuzzySign(minl)) zTextY = minl;
                else if (sg0 == Maths.FuzzySign(maxl)) zTextY = maxl;
                else zTextY = value;
              } else {
                if (sg0 == Maths.FuzzySign(maxl)) zTextY = maxl;
                else if (sg0 == Maths.FuzzySign(minl)) zTextY = minl;
                else zTextY = value;
              }
            } else {
              if (sg0 == -1) {
                if (sg0 == Maths.FuzzySign(minr)) zTextY = minr;
                else if (sg0 == Maths.FuzzySign(maxr)) zTextY = maxr;
                else zTextY = value;
              } else {
                if (sg0 == Maths.FuzzySign(maxr)) zTextY = maxr;
                else if (sg0 == Maths.FuzzySign(minr)) zTextY = minr;
                else zTextY = value;
              }
            }
          }

          var ang0 = Angle;
          // ang1 is the label's angle plus the diagram's rotation; past ±90 the label's own angle
          // is turned by 180 and it is right-aligned. Example: Angle 30 with diagram angle 80
          // gives ang1 110, so ang0 becomes -150.
          var ang1 = Maths.TransformToSymmetricAngle(Angle + diagram.Angle);
          if (ang1 > 90.0) {
            ang0 -= 180.0;
          } else if (ang1 < -90.0) {
            ang0 += 180.0;
          }

          ztext.Position = new Point(valuePoint.X, zTextY);
          ztext.Alignment = (Math.Abs(ang1) > 90.0 ? Alignment.RightBottom : Alignment.LeftBottom);

          var tzDrawing = new DrawingGroup();
          var lzDrawing = new DrawingGroup();
          var lzArgument = argument;
          // A bounding-box-only pass into a throwaway group measures the text before the real
          // drawing.
          lzArgument.OnlyBoundingBox = true;
          ztext.DrawSelf(lzDrawing, lzArgument);
          {
            var color = Fill;
            // The background rectangle is added before the text so it lies underneath; a fully
            // transparent Fill adds none.
            if (color.A > 0) {
              var background = new GeometryDrawing();
              background.Geometry = new RectangleGeometry(lzDrawing.Bounds);
              background.Brush = new SolidColorBrush(Fill);
              tzDrawing.Children.Add(background);
            }
          }

          var bounds = lzDrawing.Bounds;

          Double lzH = bounds.Height;
          Double lzW = bounds.Width;

          ztext.DrawSelf(tzDrawing, argument);

          // Shifts sideways by m times half the text height plus the offset's X part, and away
          // from zero by the offset's Y part, both computed from the text height.
          var move = new Vector(
            m * (0.5 * lzH + Offset.CalcX(lzH, argument.SizeFactor)),
            valueSign * Offset.CalcY(lzH, argument.SizeFactor));

          var rotate = -1.0 * ang0;

          // For positive values the label is pulled back by its own width along its rotated
          // baseline.
          if (valueSign == 1) {
            // to compensate(correct) the rotation of the label around my positions
            var temp = new Vector(lzW * Math.Cos(rotate * Math.PI / 180.0), lzW * Math.Sin(rotate * Math.PI / 180.0));
            move -= temp;
          }

          // The rotation about the text position is applied first and the translation after it, so
          // move is in unrotated coordinates, which is why the width vector above is rotated by
          // hand.
          var transformGroup = new TransformGroup();
          transformGroup.Children.Add(new RotateTransform(rotate, ztext.Position.X, ztext.Position.Y));
          transformGroup.Children.Add(new TranslateTransform(move.X, move.Y));

          tzDrawing.Transform = transformGroup;
          drawing.Children.Add(tzDrawing);

          // Tags are recorded at the curve point, not at the moved text position.
          if (drawnTags != null) {
            drawnTags.Add(new DrawnTag() {
              X = valuePoint.X
              , Y = valuePoint.Y
              , Text = formattedNumber
              , DrawingGroup = tzDrawing
            });
          }

          // Only drawn labels advance m and isFirstLabel, so a skipped zero does not use up the
          // first slot.
          m = m * m;
          isFirstLabel = false;
        }
      }
    }
    #endregion

    /// <summary>
    /// PositionType decides in GetScaledPosition whether Position is a world point or a diagram
    /// point.
    /// </summary>
    public ProjectionLine(Point position, ProjectionLinePositionType positionType, double thickness, DashType pattern, Color stroke, bool isTagged, Offset offset, double angle, Color fill, Color textColor, double textSize, int numDigits, NumPrec numPrec) {
      Position = position;
      PositionType = positionType;
      Thickness = thickness;
      Pattern = pattern;
      Stroke = stroke;
      IsTagged = isTagged;
      Offset = offset;
      Angle = angle;
      Fill = fill;
      TextColor = textColor;
      TextSize = textSize;
      NumDigits = numDigits;
      NumPrec = numPrec;
    }

    /// <summary>
    /// Copies a line by passing each property of rhs to the main constructor.
    /// </summary>
    public ProjectionLine(ProjectionLine rhs) :
      this(rhs.Position, rhs.PositionType, rhs.Thickness, rhs.Pattern, rhs.Stroke, rhs.IsTagged, rhs.Offset, rhs.Angle, rhs.Fill, rhs.TextColor, rhs.TextSize, rhs.NumDigits, rhs.NumPrec) {
    }

    /// <summary>
    /// The only property settable after construction, so a line can be moved while its style stays
    /// fixed.
    /// </summary>
    public Point Position { get; set; }
    public ProjectionLinePositionType PositionType { get; private set; }
    public double Thickness { get; private set; }
    public DashType Pattern { get; private set; }
    public Color Stroke { get; private set; }
    public bool IsTagged { get; private set; }
    public Offset Offset { get; private set; }
    public double Angle { get; private set; }
    public Color Fill { get; private set; }
    public Color TextColor { get; private set; }
    public double TextSize { get; private set; }
    public int NumDigits { get; private set; }
    public NumPrec NumPrec { get; private set; }

    public bool HasRelativeType { get { return (PositionType == ProjectionLinePositionType.Diagram); } }
    public bool HasAbsoluteType { get { return (PositionType == ProjectionLinePositionType.World); } }
  }
}
