/*
 * Flags for automatic projection locations; All combines StartEnd, Discontinuities and Extrema.
 */
using System;

namespace SolreVex.Grafix
{
    [Flags]
    public enum AutoProjectionLocation
    {
        None = 0,
        StartEnd = 1,
        Discontinuities = 2,
        Extrema = 4,
        All = StartEnd | Discontinuities | Extrema
    }
}
