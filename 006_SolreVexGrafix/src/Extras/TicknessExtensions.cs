/*
 * Scale multiplies all four sides of a Thickness and returns the result; Thickness is a struct, so
 * the caller's value is untouched.
 */
using System.Windows;

namespace SolreVex.Grafix.Extras
{
    internal static class TicknessExtensions
    {
        public static Thickness Scale(this Thickness t, double scale)
        {
            t.Left *= scale;
            t.Top *= scale;
            t.Right *= scale;
            t.Bottom *= scale;

            return t;
        }
    }
}
