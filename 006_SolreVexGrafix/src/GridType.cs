/*
 * Flags choosing grid axes; XY equals X | Y.
 */
using System;

namespace SolreVex.Grafix
{
    [Flags]
    public enum GridType
    {
        None = 0,
        X = 1,
        Y = 2,
        XY = 3
    }
}
