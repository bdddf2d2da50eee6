/*
 * Flags naming the sides of a border; LeftRight, TopBottom and All are ORs of the single sides.
 */
using System;

namespace SolreVex.Grafix
{
    [Flags]
    public enum BorderType
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        LeftRight = Left | Right,
        TopBottom = Top | Bottom,
        All = Left | Right | Top | Bottom
    }
}
