/*
 * Fuzzy comparison with an eps tolerance underlies the angle normalization, line intersection and
 * cross-product tests here. The other members wrap WPF Vector operations and convert between
 * radians and degrees. PolylineHelper classifies points and signs through FuzzyCompare and
 * FuzzySign, so changing how tolerance is applied changes its results as well.
 */
using System;
using System.Windows;

namespace SolreVex.Grafix
{
    static partial class Maths
    {
        #region Basic - (not like Abs, Sqrt, Pow, or Make, Get, Set, Do, Push, or Pop)

        #region Fuzzy

        /// <summary>
        /// Returns -1, 0 or +1 from the difference left - right, and only a gap larger than
        /// tolerance counts. With tolerance 0.01, comparing 1.005 to 1.0 gives 0, and comparing
        /// 1.02 to 1.0 gives +1.
        /// </summary>
        public static int FuzzyCompare(double left, double right, double tolerance = eps)
        {
            if (left - right < -tolerance)
            { return -1; }
            else if (left - right > +tolerance)
            { return +1; }
            return 0;
        }

        public static bool IsFuzzyEqual(double left, double right, double tolerance = eps)
        {
            return FuzzyCompare(left, right, tolerance) == 0;
        }

        public static int FuzzySign(double value, double tolerance = eps)
        {
            return FuzzyCompare(value, 0.0, tolerance);
        }

        #endregion Fuzzy

        /// <summary>
        /// Adds or subtracts 360 until the angle lands in [0, 360) under fuzzy comparison, so -30
        /// becomes 330 and 725 becomes 5. A value within eps below 360 is shifted to a tiny
        /// negative number, which then compares as zero and stops the loop. The loop takes one step
        /// per full turn, so its running time grows with the size of the input.
        /// </summary>
        public static double TransformAngle(double angle)
        {
            var angleNew = angle;
            var inRange = false;
            while (!inRange)
            {
                if (FuzzyCompare(angleNew, 0.0, eps) == -1)
                { angleNew += 360.0; }
                else if (FuzzyCompare(angleNew, 360.0, eps) >= 0)
                { angleNew -= 360.0; }
                else
                { inRange = true; }
            }
            return angleNew;
        }

        /// <summary>
        /// Maps the normalized angle into (-180, 180]: 190 becomes -170, while exactly 180 stays
        /// 180.
        /// </summary>
        public static double TransformToSymmetricAngle(double angleInDegree)
        {
            var result = Maths.TransformAngle(angleInDegree);
            if (result > 180.0)
            {
                return result - 360.0;
            }
            return result;
        }

        /// <summary>
        /// 将角度转换为主角度, 范围在 [-90, +90].
        /// 逆时针转动的角度为正, 顺时针的为负.
        /// </summary>
        public static double TransformToPrincipalAngle(double angleInDegree)
        {
            // Folds the [0, 360) value by half turns: 100 becomes -80, 200 becomes 20 and 300
            // becomes -60. A direction and its opposite therefore give the same result.
            var result = Maths.TransformAngle(angleInDegree);
            if (result > 90.0)
            {
                if (result > 270.0)
                { return result - 360.0; }
                return result - 180.0;
            }
            return result;
        }

        #endregion Basic

        #region Intersection

        /// <summary>
        /// Finds where the two infinite lines through point00-point01 and point10-point11 cross,
        /// not the segments, so the point may lie outside both. It writes intersectionPoint only
        /// when the determinant a*d - c*b is outside eps; parallel lines return false and leave it
        /// untouched. Example: (0,0)-(2,2) against (0,2)-(2,0) gives determinant -8 and the point
        /// (1, 1). The Y formula divides by b*c - d*a, which is the same determinant with the
        /// opposite sign.
        /// </summary>
        public static bool Intersect(Point point00, Point point01, Point point10, Point point11, ref Point intersectionPoint)
        {
            var a = point01.Y - point00.Y;
            var b = point01.X - point00.X;
            var c = point10.Y - point11.Y;
            var d = point10.X - point11.X;
            if (Maths.FuzzyCompare(a * d - c * b, 0.0, Maths.eps) != 0)
            {
                double a1 = (point01.X - point00.X) * point00.Y - ((point01.Y - point00.Y) * point00.X);
                double a2 = (point10.X - point11.X) * point11.Y - ((point10.Y - point11.Y) * point11.X);
                intersectionPoint.X = (a2 * b - a1 * d) / (a * d - c * b);
                intersectionPoint.Y = (a1 * c - a2 * a) / (b * c - d * a);
                return true;
            }
            return false;
        }

        #endregion Intersection

        #region Angle & Radian

        /// <summary>
        /// Returns the signed angle in degrees from Vector.AngleBetween. The Point and Vector
        /// overloads below return radians from Atan2, in (-π, π].
        /// </summary>
        public static double CalculateAngle(Vector v1, Vector v2)
        {
            return Vector.AngleBetween(v1, v2);
        }

        public static double CalculateAngle(Point p)
        {
            double rResult = Math.Atan2(p.Y, p.X);
            return rResult;
        }

        public static double CalculateAngle(Vector v)
        {
            double rResult = Math.Atan2(v.Y, v.X);
            return rResult;
        }

        public static double RadianToDegree(double angleInRadian)
        { return angleInRadian * 180.0 / Math.PI; }

        public static double DegreeToRadian(double angleInDegree)
        { return angleInDegree * Math.PI / 180.0; }

        #endregion Angle & Radian

        #region Vector

        public static double CalculateLength(Vector v)
        { return v.Length; }

        public static double CalculateLength(Point p1, Point p2)
        { return CalculateLength(p2 - p1); }

        /// <summary>
        /// The ref parameter lets the struct be normalized in the caller's own variable.
        /// </summary>
        public static void Normalize(ref Vector v)
        {
            v.Normalize();
        }

        /// <summary>
        /// True when the cross product v1.X*v2.Y - v1.Y*v2.X is below -eps; for example, (1,0)
        /// followed by (0,-1) gives -1. Near-parallel vectors return false.
        /// </summary>
        public static bool Clockwise(Vector v1, Vector v2)
        {
            if (Maths.FuzzyCompare(Vector.CrossProduct(v1, v2), 0.0, Maths.eps) < 0)
            { return true; }
            return false;
        }

        /// <summary>
        /// Rotates the tangent a quarter turn without normalizing it: (x, y) becomes (-y, x), so
        /// (3, 0) gives (0, 3).
        /// </summary>
        internal static Vector RightHandNormal(Vector tangent)
        {
            Vector vector;
            vector = default(Vector);
            vector.X = -tangent.Y;
            vector.Y = tangent.X;
            return vector;
        }

        /// <summary>
        /// Unit normal perpendicular to v; for left, (1, 0) gives (0, -1), otherwise (-0,
        /// 1). A zero vector normalizes to NaN components.
        /// </summary>
        internal static Vector UnitNormal(Vector v, bool left = true)
        {
            var result = v;
            result.Normalize();

            var temp = result.X;
            result.X = left ? result.Y : -result.Y;
            result.Y = left ? -temp : temp;
            return result;
        }
        #endregion

    }
}
