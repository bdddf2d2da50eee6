/*
 * Bit flags that combine, e.g. Bold | Underline is 6.
 */
using System;

namespace SolreVex.Grafix
{
    [Flags]
    public enum TextStyle
    {
        Regular = 0,
        Italic = 1,
        Bold = 2,
        Underline = 4,
    }
}
