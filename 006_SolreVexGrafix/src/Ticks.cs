/*
 * Serves as the abstract base for axis tick settings: subclasses supply property storage, and this
 * class adds shared derived values. CanDraw reports whether there is anything to draw.
 * ReflectedPlacement swaps In and Out for ticks on the opposite tick line. HasTagAt lets regular
 * ticks skip positions held by an explicit tag. Tag pairs a position with its label, and TickLine
 * describes one line along which ticks are drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    abstract class Ticks
    {
        #region Properties

        public abstract TickType Type { get; set; }
        public abstract double Increment { get; set; }
        public abstract TickPlacement Placement { get; set; }
        public abstract double Length { get; set; }
        public abstract double Offset { get; set; }
        public abstract int NumberOfDigits { get; set; }
        public abstract bool IsLatex { get; set; }
        public abstract double TagAngle { get; set; }
        public abstract List<Tag> Tags { get; set; }
        public abstract double Thickness { get; set; }
        public abstract DashType Pattern { get; set; }
        public abstract Color Stroke { get; set; }
        public abstract string Font { get; set; }
        public abstract double TextSize { get; set; }
        public abstract Color TextColor { get; set; }

        /// <summary>
        /// True for a positive increment or at least one explicit tag. Tags is read only when
        /// Increment is not positive, and must then be non-null.
        /// </summary>
        public bool CanDraw { get { return Increment > 0.0 || Tags.Count > 0; } }
        protected NumberFormat NumberFormat { get { return NumberFormat.Fixed; } }
        /// <summary>
        /// In becomes Out and Out becomes In; Mid and any other value is returned unchanged.
        /// </summary>
        protected TickPlacement ReflectedPlacement
        {
            get
            {
                switch (Placement)
                {
                    case TickPlacement.In:
                        return TickPlacement.Out;
                    case TickPlacement.Out:
                        return TickPlacement.In;
                    default:
                        return Placement;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scans every tag on each call and matches within the tolerance 1e-06 passed to
        /// Maths.IsFuzzyEqual.
        /// </summary>
        protected bool HasTagAt(double position)
        {
            foreach (Tag tag in Tags)
            {
                if (Maths.IsFuzzyEqual(tag.Position, position, 1e-06))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion


        #region Nested Type: Tag

        internal class Tag
        {
            public Tag(double position, string label)
            {
                Position = position;
                Label = label;
            }

            public double Position { get; private set; }
            public string Label { get; private set; }
        }

        #endregion

        #region Nested Type: TickLine

        /// <summary>
        /// In XTicks, Position is the Y coordinate of the line, IsReflected selects
        /// ReflectedPlacement, and HasTags controls whether labels are drawn along the line.
        /// </summary>
        protected class TickLine
        {
            public TickLine(double position, bool isReflected, bool hasTags)
            {
                Position = position;
                IsReflected = isReflected;
                HasTags = hasTags;
            }

            public double Position { get; set; }
            public bool IsReflected { get; set; }
            public bool HasTags { get; set; }
        }

        #endregion
    }
}
