/*
 * Settings handed to drawing calls: pen and size scaling, bounding-box-only mode, pixel density,
 * lazily drawn items, inner bounds and scale, plus an internal list pairing a Field with a
 * DrawingGroup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    public struct DrawingArgument
    {
        public double PenScale;
        public double SizeFactor;
        public bool OnlyBoundingBox;
        public double PixelsPerDip;
        public bool DoDrawLazies;
        public List<IGrafix> LazyGrafices;
        public Rect InnerBounds;
        public Vector InnerScale;

        internal List<Aside> Asides;
        internal class Aside
        {
            public Field Field;
            public DrawingGroup DrawingGroup;
        }
    }
}
