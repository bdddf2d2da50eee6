/*
 * Parses a comma-separated thickness of one to four invariant-culture numbers, ordered left, top,
 * right, bottom, into a WPF Thickness. Missing sides are filled from the values given.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SolreVex.Report.Utils
{
    internal static class ThicknessHelper
    {
        public static Thickness StringToThickness(string thicknessText)
        {
            string[] basedThicknesses = thicknessText.Split(new char[] { ',' });
            // Split always returns at least one element, so the first value is always parsed. An
            // empty string therefore fails to parse instead of giving 0.
            double baseValue = basedThicknesses.Length > 0 ? double.Parse(basedThicknesses[0], CultureInfo.InvariantCulture) : 0;
            double top = basedThicknesses.Length > 1 ? double.Parse(basedThicknesses[1], CultureInfo.InvariantCulture) : baseValue;
            double right = basedThicknesses.Length > 2 ? double.Parse(basedThicknesses[2], CultureInfo.InvariantCulture) : baseValue;
            // Examples: "5" gives 5 on all sides, "1,2" gives left 1, top 2, right 1, bottom 2,
            // "1,2,3" gives bottom 2, and "1,2,3,4" sets each side directly.
            double bottom = basedThicknesses.Length > 3 ? double.Parse(basedThicknesses[3], CultureInfo.InvariantCulture) : basedThicknesses.Length > 1 ? top : baseValue;
            return new Thickness()
            {
                Left = baseValue,
                Top = top,
                Right = right,
                Bottom = bottom,
            };
        }
    }
}
