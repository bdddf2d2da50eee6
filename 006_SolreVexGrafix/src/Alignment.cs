/*
 * Flags for horizontal (Left, CentreX, Right) and vertical (Top, CentreY, Bottom) placement; each
 * combined member ORs one of each, e.g. LeftTop = 1 | 8 = 9.
 */
using System;

namespace SolreVex.Grafix
{
    [Flags]
    public enum Alignment
    {
        None = 0,
        Left = 1,
        CentreX = 2,
        Right = 4,
        Top = 8,
        CentreY = 16,
        Bottom = 32,
        LeftTop = 9,
        LeftCentreY = 17,
        LeftBottom = 33,
        CentreXTop = 10,
        CentreXCentreY = 18,
        CentreXBottom = 34,
        RightTop = 12,
        RightCentreY = 20,
        RightBottom = 36
    }
}
