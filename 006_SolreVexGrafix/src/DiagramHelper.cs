/*
 * Holds stateless geometry shared by the diagram renderers: the X axis angle and the transform
 * built from it, the half-turn flip applied to tag angles, and clipping of scaled point lists to
 * the display ranges. It also computes the Y base, floor and ceiling values used for projection
 * lines and removes overlapping projection tags. ExtractScaledPointsInRange clips first against
 * RangeX through ExtractScaledPointsInRangeX and then against RangeY. While clipping it inserts
 * crossing points with AddXLimitedPoint and AddYLimitedPoint and splits lines into separate runs.
 * DrawProjectionLineInRange moves or skips a projection line using the floor and ceiling values,
 * and ResolveOverlappingTags works on tags after they have been drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal static class DiagramHelper
    {
        /// <summary>
        /// Vector.AngleBetween gives the signed angle in degrees from the +X direction to the X
        /// axis; e.g. an axis from (0, 0) to (0, 10) gives 90.
        /// </summary>
        public static System.Double GetAngle( IDiagram diagram )
        {
            System.Windows.Vector vector = diagram.EndAxisX - 
                diagram.StartAxisX;
            return System.Windows.Vector.AngleBetween( new Vector( 1.0, 0 ), vector );
        }

        public static Matrix CreateMatrix( IDiagram diagram, double offsetY )
        {
            // The angle is converted to radians because Math.Cos and Math.Sin take radians.
            double angle = Maths.DegreeToRadian( DiagramHelper.GetAngle( diagram ) );
            Point matrixOffset = (diagram.StartAxisX + 
                new System.Windows.Vector( 0, offsetY )).ToPoint();
            // With WPF's row-vector convention this maps (x, y) to (x·cos + y·sin, −x·sin + y·cos)
            // plus the offset, so an angle of 0 leaves only a shift to StartAxisX moved by offsetY
            // along Y.
            Matrix matrix = new Matrix(
                System.Math.Cos( angle ), 
                -System.Math.Sin( angle ),
                System.Math.Sin( angle ), 
                System.Math.Cos( angle ),
                matrixOffset.X, matrixOffset.Y );
            return matrix;
        }

        public static System.Double ComputeEffectiveAngle( IDiagram diagram, System.Double tagAngle )
        {
            System.Double effTagAngle = tagAngle;
            // The tag is turned by a half turn when the normalized sum of the tag and diagram
            // angles falls outside ±90; e.g. a tag of 30 on a diagram whose angle brings the sum
            // to 110 becomes −150. A sum of exactly ±90 keeps the tag angle.
            System.Double angle = Maths.TransformToSymmetricAngle( tagAngle + 
                diagram.Angle );

            if( angle > 90.0 )
            {
                effTagAngle -= 180.0;
            }
            else if( angle < -90.0 )
            {
                effTagAngle += 180.0;
            }

            return effTagAngle;
        }

        // Helper for ExtractScaledPointsInRange
        static System.Collections.Generic.List<System.Windows.Point> ExtractScaledPointsInRangeX( IDiagram diagram, 
            System.Collections.Generic.List<System.Windows.Point> scaledPoints )
        {
            Range rangeX = diagram.RangeX;
            System.Collections.Generic.List<System.Windows.Point> points = null;

            // A null RangeX returns the input list itself rather than a new one, so later changes
            // to the result also change scaledPoints.
            if( rangeX == null )
            {
                points = scaledPoints;
            }
            else
            {
                double lowerX = rangeX.Lower;
                double upperX = rangeX.Upper;
                // Double.MinValue and Double.MaxValue mark an open bound, so no clipping is done
                // on that side.
                bool hasLowerX = rangeX.Lower != System.Double.MinValue;
                bool hasUpperX = rangeX.Upper != System.Double.MaxValue;
                points = new System.Collections.Generic.List<System.Windows.Point>();

                for( int i = 0; i < scaledPoints.Count(); i++ )
                {
                    Point current = scaledPoints[i];

                    // Left side of left limit
                    if( hasLowerX && current.X < lowerX )
                    {
                        // Points left of the limit are dropped; the crossing at lowerX is added
                        // later by the first in-range point that follows.
                        continue;   
                    }

                    // Right side of right limit
                    if( hasUpperX && current.X > upperX )
                    {
                        // Intersect with limit once to enforce upper display limit
                        if( (i > 0) && (scaledPoints[i - 1].X < upperX) )
                        {
                            // When X increases, only the first point past upperX adds a crossing,
                            // because each later one has a predecessor that is also past the
                            // limit.
                            DiagramHelper.AddXLimitedPoint( points, scaledPoints[i - 1], 
                                current, upperX );
                        }

                        continue;
                    }

                    // Test last point for crossing limits
                    if( i > 0 )
                    {
                        Point left = scaledPoints[i - 1];

                        // Insert value at exact limit
                        if( hasLowerX && (left.X < lowerX) )
                        {
                            // The crossing goes in before current; e.g. points (0, 5) and (10, 15)
                            // with lowerX 5 give the crossing at x = 5, if Maths.Intersect reports
                            // one, followed by (10, 15).
                            DiagramHelper.AddXLimitedPoint( points, left, current, lowerX );
                        }
                    }
                    
                    // A point lying exactly on a limit counts as inside.
                    points.Add( current );
                }
            }

            return points;
        }

        // Turns list scaled list of points into a range of scaled lists of points clamped for region X
        public static System.Collections.Generic.List<System.Collections.Generic.List<System.Windows.Point>> ExtractScaledPointsInRange( IDiagram diagram, 
            System.Collections.Generic.List<System.Windows.Point> scaledPoints, bool doArea )
        {
            // Returns a list of runs: a null RangeY gives a single run holding the X-clipped
            // points, which may be scaledPoints itself.
            Range rangeY = diagram.RangeY;
            System.Collections.Generic.List<System.Windows.Point> sparsePoints = 
                DiagramHelper.ExtractScaledPointsInRangeX( diagram, scaledPoints );
            System.Collections.Generic.List<System.Collections.Generic.List<System.Windows.Point>> listOfPoints =
                new System.Collections.Generic.List<System.Collections.Generic.List<System.Windows.Point>>();

            if( rangeY == null )
            {
                listOfPoints.Add( sparsePoints );
            }
            else
            {
                // Y values are compared in scaled units; which source bound becomes lowerY depends
                // on DirectionY, because multiplying by magnitude can reverse their order. E.g.
                // with magnitude −2 and RangeY 1..4, Positive gives lowerY −8 and upperY −2.
                double magnitude = -1.0 * (double)diagram.DirectionSignY * diagram.ScaleY;
                double lowerY = ((int)diagram.DirectionY == (int)Direction.Positive) ?
                    magnitude * rangeY.Upper : magnitude * rangeY.Lower;
                double upperY = ((int)diagram.DirectionY == (int)Direction.Positive) ?
                    magnitude * rangeY.Lower : magnitude * rangeY.Upper;
                // These flags cross over: hasUpperY guards tests against lowerY and hasLowerY
                // guards tests against upperY, because each flag checks the source bound that the
                // opposite scaled value came from.
                bool hasLowerY = (int)diagram.DirectionY == (int)Direction.Positive ?
                    diagram.RangeY.Lower != System.Double.MinValue : diagram.RangeY.Upper != System.Double.MaxValue;
                bool hasUpperY = (int)diagram.DirectionY == (int)Direction.Positive ?
                    diagram.RangeY.Upper != System.Double.MaxValue : diagram.RangeY.Lower != System.Double.MinValue;

                // We have limit to plot
                listOfPoints.Add( new System.Collections.Generic.List<System.Windows.Point>() );

                // The output always holds at least one run, so listOfPoints.Last() always has a
                // list to return.
                for( int i = 0; i < sparsePoints.Count(); i++ )
                {
                    Point current = sparsePoints[i];

                    // Below lower limit
                    if( hasUpperY && (current.Y < lowerY) )
                    {
                        // Crossings are added in travel order: if the previous point was above
                        // upperY, the upperY crossing comes first, then the lowerY crossing if the
                        // previous point was above lowerY.
                        if( i > 0 )
                        {
                            Point left = sparsePoints[i - 1];

                            // Insert value at exact limit
                            if( hasLowerY && (left.Y > upperY) )
                            {
                                DiagramHelper.AddYLimitedPoint( listOfPoints.Last(), left, 
                                    current, upperY );
                            }

                            // Insert value at exact limit
                            if( left.Y > lowerY )
                            {
                                DiagramHelper.AddYLimitedPoint( listOfPoints.Last(), left, 
                                    current, lowerY );
                            }
                        }

                        // With doArea the single run continues and the point is pinned to lowerY
                        // so an area stays closed. Otherwise a new run starts, but only when the
                        // current run is not empty, so consecutive outside points add no empty
                        // runs.
                        if( doArea )
                        {
                            // Add to satisfy last line
                            if( hasUpperY )
                            {
                                listOfPoints.Last().Add( new Point( current.X, lowerY ) );
                            }
                        }
                        else if( listOfPoints.Last().Count > 0 )
                        {
                            listOfPoints.Add( new System.Collections.Generic.List<System.Windows.Point>() );
                        }
                    }
                    // Above upper limit
                    else if( hasLowerY && (current.Y > upperY) )
                    {
                        // Mirrors the below-lowerY case: crossing at lowerY first if the previous
                        // point was below it, then at upperY.
                        if( i > 0 )
                        {
                            Point left = sparsePoints[i - 1];

                            // Insert value at exact limit
                            if( hasUpperY && (left.Y < lowerY) )
                            {
                                DiagramHelper.AddYLimitedPoint( listOfPoints.Last(), left, 
                                    current, lowerY );
                            }

                            // Insert value at exact limit
                            if( left.Y < upperY )
                            {
                                DiagramHelper.AddYLimitedPoint( listOfPoints.Last(), left, 
                                    current, upperY );
                            }
                        }

                        // With doArea the point is pinned to upperY; otherwise the line is split
                        // as in the branch above.
                        if( doArea )
                        {
                            // Add to satisfy last line
                            if( hasLowerY )
                            {
                                listOfPoints.Last().Add( new Point( current.X, upperY ) );
                            }
                        }
                        else if( listOfPoints.Last().Count > 0 )
                        {
                            listOfPoints.Add( new System.Collections.Generic.List<System.Windows.Point>() );
                        }
                    }
                    else
                    {
                        // Test last point for crossing limits
                        if( i > 0 )
                        {
                            // Before adding an in-range point after an outside one, the crossing
                            // at the limit it came from is added to the current run.
                            Point left = sparsePoints[i - 1];

                            // Insert value at exact limit
                            if( hasUpperY && (left.Y < lowerY) )
                            {
                                DiagramHelper.AddYLimitedPoint( listOfPoints.Last(), left, 
                                    current, lowerY );
                            }

                            // Insert value at exact limit
                            if( hasLowerY && (left.Y > upperY) )
                            {
                                DiagramHelper.AddYLimitedPoint( listOfPoints.Last(), left, 
                                    current, upperY );
                            }
                        }

                        // E.g. without doArea, lowerY 0, upperY 10 and points (0, 5), (1, −5), (2,
                        // 5) give two runs. The first is (0, 5) plus its y = 0 crossing; the
                        // second is the next y = 0 crossing plus (2, 5).
                        listOfPoints.Last().Add( current );
                    }
                }
            }

            return listOfPoints;
        }

        // Helper for ExtractScaledPointsInRangeX
        static void AddXLimitedPoint( System.Collections.Generic.List<System.Windows.Point> points, Point left,
            Point current, double limitX )
        {
            // Two points on x = limitX define the vertical limit line that the segment is
            // intersected with; nothing is added if Maths.Intersect reports no crossing.
            Point pointA = new Point( limitX, 0.0 );
            Point pointB = new Point( limitX, 1.0 );
            Point pointI = new Point();

            if( Maths.Intersect( left, current, pointA, 
                pointB, ref pointI ) )
            {
                points.Add( pointI );
            }
        }

        // Helper for ExtractScaledPointsInRange
        static void AddYLimitedPoint( System.Collections.Generic.List<System.Windows.Point> points, Point left,
            Point current, double limitY )
        {
            // Left and current have nearly the same X, so the horizontal line through them below
            // would collapse to a single point; the point at limitY on current's X is added
            // directly.
            if( Maths.IsFuzzyEqual( left.X, current.X, 1e-06 ) )
            {
                // Special case, because intersection would fail here
                points.Add( new Point( current.X, limitY ) );
                return;
            }

            // The horizontal limit line spans from left.X to current.X at limitY.
            Point pointA = new Point( left.X, limitY );
            Point pointB = new Point( current.X, limitY );
            Point pointI = new Point();

            if( Maths.Intersect( left, current, pointA,
                pointB, ref pointI ) )
            {
                points.Add( pointI );
            }
        }

        #region Used only by ProjectionLine

        // Returns innerY value
        public static System.Double GetInnerY( IDiagram diagram, Range effRangeY )
        {
            // Returns the effective Y bound nearest to zero when RangeY is set and the range
            // excludes zero, else 0; e.g. 2..5 gives 2 and −5..−2 gives −2.
            if( diagram.RangeY != null )
            {
                if( effRangeY.Contains( 0 ) == false )
                {
                    return ((System.Math.Abs( effRangeY.Upper ) < System.Math.Abs( effRangeY.Lower )) ?
                        effRangeY.Upper : effRangeY.Lower);
                }
                else
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Picks the Y bound on DirectionY's side when RangeY is set and the range excludes zero,
        /// else 0. It moves that bound out by the border's Y offset, then negates it and divides by
        /// magnitude to turn it back into unscaled units.
        /// </summary>
        public static double GetBaseY( IDiagram diagram, Range effRangeY, double sizeFactor )
        {
            double magnitude = -1.0 * (double)diagram.DirectionSignY * diagram.ScaleY;
            double baseY = diagram.RangeY == null ?
                0 : (effRangeY.Contains( 0 ) ? 0 : ((int)diagram.DirectionY == (int)Direction.Positive ?
                    effRangeY.Upper : effRangeY.Lower));

            if( (diagram.RangeY != null) && (effRangeY.Contains( 0 ) == false) )
            {
                if( diagram.Border != null )
                {
                    baseY += (double)diagram.DirectionSignY * 
                        diagram.Border.Offset.CalcY( 1.0, sizeFactor );
                }
            }

            return (-1.0 * baseY) / magnitude;
        }

        /// <summary>
        /// Takes the Upper bound for Positive DirectionY and the Lower bound otherwise (0 without
        /// RangeY), pushes it out by the border offset along DirectionSignY, and divides by
        /// magnitude.
        /// </summary>
        public static System.Double ComputeFloorY( IDiagram diagram, Range effRangeY, double sizeFactor )
        {
            double magnitude = -1.0 * (double)diagram.DirectionSignY * diagram.ScaleY;
            System.Double floorY = diagram.RangeY == null ? 0 : ((int)diagram.DirectionY == (int)Direction.Positive ?
                effRangeY.Upper : effRangeY.Lower);

            if( diagram.Border != null )
            {
                floorY += (double)diagram.DirectionSignY * 
                    diagram.Border.Offset.CalcY( 1.0, sizeFactor );
            }

            return floorY / magnitude;
        }

        /// <summary>
        /// Uses the opposite bound to ComputeFloorY and subtracts the border offset, so floor and
        /// ceiling move apart by the same amount.
        /// </summary>
        public static System.Double ComputeCeilingY( IDiagram diagram, Range effRangeY, double sizeFactor )
        {
            double magnitude = -1.0 * (double)diagram.DirectionSignY * diagram.ScaleY;
            System.Double ceilingY = diagram.RangeY == null ? 0 : ((int)diagram.DirectionY == (int)Direction.Positive ?
                effRangeY.Lower : effRangeY.Upper);

            if( diagram.Border != null )
            {
                ceilingY -= (double)diagram.DirectionSignY * 
                    diagram.Border.Offset.CalcY( 1.0, sizeFactor );
            }

            return ceilingY / magnitude;
        }

        // Doing some kind of double projection (find tag and project down) when
        // one or both ranges are limited to display
        public static void DrawProjectionLineInRange( DrawingGroup drawing, 
            DrawingArgument argument, IDiagram diagram, ProjectionLine proLine,
            List<Point> scaledPoints, double floorY, double ceilingY, bool doShowZero, 
            ProjectionLine.ChangeSign changeSignInText, System.Windows.Media.Matrix invMatrix )
        {
            // Without RangeX or RangeY the line is drawn unchanged. Otherwise it is skipped when
            // its X lies outside RangeX, and a relative line whose Y lies outside RangeY is moved
            // to the floor or ceiling. It is drawn only if every value from GetValues falls within
            // RangeY.
            double magnitude = -1.0 * (double)diagram.DirectionSignY * diagram.ScaleY;

            if( (diagram.RangeX != null) || (diagram.RangeY != null) )
            {
                // Check x range
                if( (diagram.RangeX != null) && (diagram.RangeX.Contains( proLine.Position.X ) == false) )
                {
                    return;
                }

                ProjectionLine modLine = proLine;

                // Check y range
                if( (proLine.HasRelativeType == true) && (diagram.RangeY != null) )
                {
                    System.Double? modY = null;

                    // Position.Y is negated before it is compared with RangeY, and the floor and
                    // ceiling replacements are negated in the same way.
                    if( diagram.RangeY.IsLess( -1.0 * proLine.Position.Y ) )
                    {
                        modY = -1.0 * floorY;
                    }
                    else if( diagram.RangeY.IsGreater( -1.0 * proLine.Position.Y ) )
                    {
                        modY = -1.0 * ceilingY;
                    }

                    if( modY != null )
                    {
                        // A new ProjectionLine built from proLine takes the moved position, so
                        // proLine's own Position is not reassigned.
                        modLine = new ProjectionLine( proLine );
                        modLine.Position = new Point( proLine.Position.X, modY.Value );
                    }
                }

                // Test two endpoints (in principle endpoints of tag should also be tested)
                bool isInRange = true;

                if( diagram.RangeY != null )
                {
                    // Each value is divided by magnitude so it can be compared with RangeY in
                    // unscaled units.
                    foreach( double value in modLine.GetValues( scaledPoints, diagram, 
                        invMatrix ) )
                    {
                        if( diagram.RangeY.Contains( value / magnitude ) == false )
                        {
                            isInRange = false;
                            break;
                        }
                    }
                }

                if( isInRange == true )
                {
                    modLine.Draw( drawing, argument, diagram, scaledPoints, doShowZero, 
                        changeSignInText, invMatrix, null );
                }
            }
            else
            {
                proLine.Draw( drawing, argument, diagram, scaledPoints, doShowZero, 
                    changeSignInText, invMatrix, null );
            }
        }

        public static void ResolveOverlappingTags( DrawingGroup drawing, 
            List<ProjectionLine.DrawnTag> drawnTags )
        {
            if( drawnTags != null )
            {
                // Null input or fewer than two tags leaves the drawing untouched.
                if( drawnTags.Count() > 1 )
                {
                    // Increasing order
                    drawnTags.Sort( ( a, b ) => Maths.FuzzyCompare( a.X, b.X, 1e-06 ) );
                    List<ProjectionLine.DrawnTag> hiddenTags = new List<ProjectionLine.DrawnTag>();

                    for( int i = 0; i < drawnTags.Count(); i++ )
                    {
                        ProjectionLine.DrawnTag current = drawnTags[i];

                        // This value is used to limit tag overlap detection radius because 
                        // computation of bounds is just too expensive (since Drawing is not 
                        // cached yet)
                        double? minX = null;

                        // minX becomes the second distinct smaller X to the left; the left search
                        // stops at a non-overlapping neighbour whose X lies below it.
                        if( i > 0 )
                        {
                            int moveBuffer = 0;
                            double xRight = current.X;

                            for( int j = i - 1; j >= 0; j-- )
                            {
                                if( Maths.FuzzyCompare( drawnTags[j].X, xRight, 1e-06 ) == -1 )
                                {
                                    moveBuffer++;
                                    xRight = drawnTags[j].X;

                                    if( moveBuffer >= 2 )
                                    {
                                        minX = xRight;
                                        break;
                                    }
                                }
                            }
                        }

                        double? maxX = null;

                        // When maxX is set, the right search stops at a non-overlapping neighbour
                        // whose X lies beyond it.
                        if( i < (drawnTags.Count() - 1 ) )
                        {
                            int moveBuffer = 0;
                            double xLeft = current.X;

                            for( int j = i - 1; j >= 0; j-- )
                            {
                                if( Maths.FuzzyCompare( drawnTags[j].X, xLeft, 1e-06 ) == 1 )
                                {
                                    moveBuffer++;
                                    xLeft = drawnTags[j].X;

                                    if( moveBuffer >= 2 )
                                    {
                                        maxX = xLeft;
                                        break;
                                    }
                                }
                            }
                        }

                        System.Windows.Rect leftBounds = current.DrawingGroup.Bounds;
                        bool hideTag = false;

                        // Search left neighbours
                        if( (i > 0) && (hideTag == false ) )
                        {
                            for( int j = i - 1; j >= 0; j-- )
                            {
                                ProjectionLine.DrawnTag other = drawnTags[j];
                                System.Windows.Rect rightBounds = other.DrawingGroup.Bounds;

                                if( leftBounds.IntersectsWith( rightBounds ) == true )
                                {
                                    // An overlapped tag is hidden if its |Y| is smaller, or if it
                                    // has the same text as a neighbour that is not already hidden.
                                    // E.g. two overlapping tags with equal text and |Y|: the first
                                    // hides itself against the second, so the second survives.
                                    if( Math.Abs( current.Y ) < Math.Abs( other.Y ) )
                                    {
                                        hideTag = true;
                                        break;
                                    }
                                    else if( (current.Text == other.Text) && 
                                        (hiddenTags.Contains( other ) == false) )
                                    {
                                        hideTag = true;
                                        break;
                                    }
                                }
                                else if( minX != null )
                                {
                                    if( Maths.FuzzyCompare( other.X, minX.Value, 1e-06 ) == -1 )
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // Search right neighbours
                        if( ((i < (drawnTags.Count() - 1)) && ( hideTag == false )) )
                        {
                            for( int j = (i + 1); j < drawnTags.Count(); j++ )
                            {
                                ProjectionLine.DrawnTag other = drawnTags[j];
                                System.Windows.Rect rightBounds = other.DrawingGroup.Bounds;

                                if( leftBounds.IntersectsWith( rightBounds ) == true )
                                {
                                    if( Math.Abs( current.Y ) < Math.Abs( other.Y) )
                                    {
                                        hideTag = true;
                                        break;
                                    }
                                    else if( (current.Text == other.Text) && 
                                        (hiddenTags.Contains( other ) == false) )
                                    {
                                        hideTag = true;
                                        break;
                                    }
                                }
                                else if( maxX != null )
                                {
                                    if( Maths.FuzzyCompare( other.X, maxX.Value, 1e-06 ) == 1 )
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        if( hideTag == true )
                        {
                            hiddenTags.Add( current );
                        }
                    }

                    // Remove hidden tags
                    foreach( ProjectionLine.DrawnTag hiddenTag in hiddenTags )
                    {
                        // Tags are removed only after every decision, since hiddenTags is
                        // consulted while deciding later tags.
                        drawing.Children.Remove( hiddenTag.DrawingGroup );
                    }
                }
            }
        }

        #endregion
    }
}
