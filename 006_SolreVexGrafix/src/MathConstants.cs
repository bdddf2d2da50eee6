using System;

namespace SolreVex.Grafix
{
    static class MathConstants
    {
        /// <summary>
        /// 60 degrees in radians (π/3); the height of an equilateral triangle of side a is
        /// a × sin 60°.
        /// </summary>
        public const double rad60 = Math.PI / 3.0;
    }
}
