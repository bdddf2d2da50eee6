/*
 * Extension methods on a WPF Rect that return its horizontal or vertical centre coordinate, or the
 * midpoint of its top, bottom, left or right edge.
 */
using System.Windows;

namespace SolreVex.Grafix.Extras
{
    internal static class RectExtensions
    {
        public static double GetCenterX(this Rect rect)
        {
            return rect.X + 0.5 * rect.Width;
        }
        public static double GetCenterY(this Rect rect)
        {
            return rect.Y + 0.5 * rect.Height;
        }
        public static Point GetTopCenter(this Rect rect)
        {
            // For a rect at X 10, Y 20 with width 40, the top centre is (30, 20); Top is the
            // smaller Y, so in screen coordinates it is the upper edge.
            return new Point() { X = rect.Left + 0.5 * rect.Width, Y = rect.Top };
        }
        public static Point GetBottomCenter(this Rect rect)
        {
            return new Point() { X = rect.Left + 0.5 * rect.Width, Y = rect.Bottom };
        }
        public static Point GetCenterRight(this Rect rect)
        {
            // For a rect at Y 20 with height 10, the right edge midpoint has Y 25.
            return new Point() { X = rect.Right, Y = rect.Top + 0.5 * rect.Height };
        }
        public static Point GetCenterLeft(this Rect rect)
        {
            return new Point() { X = rect.Left, Y = rect.Top + 0.5 * rect.Height };
        }
    }
}
