/*
 * Declares the arrow and line style settings that every concrete axis must provide, and derives
 * ArrowLength as twice ArrowHeight, so an ArrowHeight of 4 gives an arrow length of 8.
 */
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    internal abstract class Axis
    {
        public abstract bool HasArrow { get; set; }
        public abstract ArrowType ArrowType { get; set; }
        public abstract double ArrowHeight { get; set; }
        public abstract SingleOffset ArrowOffset { get; set; }
        public abstract Color Fill { get; set; }
        public abstract double Thickness { get; set; }
        public abstract DashType Pattern { get; set; }
        public abstract Color Stroke { get; set; }

        protected double ArrowLength
        {
            get { return 2d * ArrowHeight; }
        }
    }
}
