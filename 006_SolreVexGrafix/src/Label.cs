/*
 * Defines the abstract set of label settings and two labels that draw them as rotated text at a
 * point chosen by Border. XLabel and YLabel each draw Tag through Draw and LowerTag through
 * DrawLower, skipping a null or empty string. The text angle is made effective through
 * DiagramHelper.ComputeEffectiveAngle, and the gap is Offset plus the tick offset, in millimetres.
 * The Lower variants push the text the opposite way and swap alignments so the two tags sit on
 * opposite sides of their point.
 */
using System;
using System.Windows.Media;

namespace SolreVex.Grafix
{
    // Common interface of XLabel and YLabel
    internal abstract class Label
    {
        /// <summary>
        /// Border draws a label only when Type is Border.
        /// </summary>
        public abstract XyLabelType Type { get; set; }
        /// <summary>
        /// Tag is drawn by Draw and LowerTag by DrawLower; a null or empty value draws nothing.
        /// </summary>
        public abstract System.String Tag { get; set; }
        public abstract System.String LowerTag { get; set; }
        public abstract System.Double Offset { get; set; }
        public abstract System.Boolean IsLatex { get; set; }
        public abstract System.Double TagAngle { get; set; }
        public abstract System.String Font { get; set; }
        public abstract System.Double TextSize { get; set; }
        public abstract System.Windows.Media.Color TextColor { get; set; }
    }

    internal class XLabel : Label
    {
        #region Implementation of Label

        public override XyLabelType Type { get; set; }
        public override System.String Tag { get; set; }
        public override System.String LowerTag { get; set; }
        public override System.Double Offset { get; set; }
        public override System.Boolean IsLatex { get; set; }
        public override System.Double TagAngle { get; set; }
        public override System.String Font { get; set; }
        public override Double TextSize { get; set; }
        public override Color TextColor { get; set; }

        #endregion

        /// <summary>
        /// The text is offset by Offset plus tickOffset in the first component only, and is
        /// right-aligned when the effective angle is nonzero and left-aligned at exactly 0.
        /// </summary>
        public void Draw( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, System.Windows.Point position, double tickOffset )
        {
            if( String.IsNullOrEmpty( this.Tag ) == false )
            {
                // Align to x-axis
                double effAngle = DiagramHelper.ComputeEffectiveAngle( diagram, this.TagAngle );
                Offset offset = new Offset( this.Offset + tickOffset, 0.0, UnitType.Millimeter, UnitType.Millimeter);
                Text text = new Text( position, (System.Math.Abs( effAngle ) > 0.0) ? 
                    Alignment.RightCentreY : Alignment.LeftCentreY, TextStyle.Regular, effAngle, 
                    offset, this.Font, this.TextSize, this.TextColor, this.Tag, "", "", 
                    this.IsLatex );
                text.DrawSelf( drawing, argument );
            }
        }

        public void DrawLower( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, System.Windows.Point position, double tickOffset )
        {
            if( String.IsNullOrEmpty( this.LowerTag ) == false )
            {
                // Align to x-axis
                double effAngle = DiagramHelper.ComputeEffectiveAngle( diagram, this.TagAngle );
                // The negated offset and swapped alignments place the lower tag on the other side
                // of its point from Draw's text.
                Offset offset = new Offset( -1.0 * (this.Offset + tickOffset), 0.0, UnitType.Millimeter, UnitType.Millimeter );
                Text text = new Text( position, (System.Math.Abs( effAngle ) > 0.0) ? 
                    Alignment.LeftCentreY : Alignment.RightCentreY, TextStyle.Regular, effAngle,
                    offset, this.Font, this.TextSize, this.TextColor, this.LowerTag, "", "", 
                    this.IsLatex );
                text.DrawSelf( drawing, argument );
            }
        }
    }

    internal class YLabel : Label
    {
        #region Implementation of Label

        public override XyLabelType Type { get; set; }
        public override System.String Tag { get; set; }
        public override System.String LowerTag { get; set; }
        public override System.Double Offset { get; set; }
        public override System.Boolean IsLatex { get; set; }
        public override System.Double TagAngle { get; set; }
        public override System.String Font { get; set; }
        public override Double TextSize { get; set; }
        public override Color TextColor { get; set; }

        #endregion

        /// <summary>
        /// The offset runs in the second component with DirectionSignY's sign. For Positive
        /// DirectionY the alignment is LeftCentreY at ±90, CentreXTop beyond 90 and CentreXBottom
        /// otherwise; Negative uses RightCentreY, CentreXBottom and CentreXTop. E.g. Positive with
        /// angle 0 gives CentreXBottom.
        /// </summary>
        public void Draw( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, 
            System.Windows.Point position, double tickOffset )
        {
            Direction direcY = diagram.DirectionY;

            if( String.IsNullOrEmpty( this.Tag ) == false )
            {
                double effAngle = DiagramHelper.ComputeEffectiveAngle( diagram, this.TagAngle );
                double dirSign = diagram.DirectionSignY;
                Offset offset = new Offset( 0.0, dirSign * (this.Offset + tickOffset), 
                    UnitType.Millimeter, UnitType.Millimeter );
                Alignment alignment = ((int)direcY == (int)Direction.Positive) ?
                    ( Maths.IsFuzzyEqual( System.Math.Abs( effAngle ), 90.0, 1e-06 ) ? 
                    Alignment.LeftCentreY : ((System.Math.Abs( effAngle ) > 90.0) ? 
                    Alignment.CentreXTop : Alignment.CentreXBottom) ) : 
                    (Maths.IsFuzzyEqual( System.Math.Abs( effAngle ), 90.0, 1e-06 ) ? 
                    Alignment.RightCentreY : ((System.Math.Abs( effAngle ) > 90.0) ? 
                    Alignment.CentreXBottom : Alignment.CentreXTop));
                Text text = new Text( position, alignment, TextStyle.Regular,
                    effAngle, offset, this.Font, this.TextSize, this.TextColor, this.Tag, "",
                    "", this.IsLatex );
                text.DrawSelf( drawing, argument );
            }
        }

        /// <summary>
        /// Negates Draw's offset and swaps its Top and Bottom alignments, keeping the ±90 cases, so
        /// the lower tag sits on the opposite side of its point.
        /// </summary>
        public void DrawLower( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, 
            System.Windows.Point position, double tickOffset )
        {
            Direction direcY = diagram.DirectionY;

            if( String.IsNullOrEmpty( this.LowerTag ) == false )
            {
                double effAngle = DiagramHelper.ComputeEffectiveAngle( diagram, this.TagAngle );
                double dirSign = diagram.DirectionSignY;
                // The extra −1.0 turns the offset the other way from Draw's for the same
                // direction.
                Offset offset = new Offset( 0.0, -1.0 * dirSign * (this.Offset + tickOffset), 
                    UnitType.Millimeter, UnitType.Millimeter );
                Alignment alignment = ((int)direcY == (int)Direction.Positive) ?
                    ( Maths.IsFuzzyEqual( System.Math.Abs( effAngle ), 90.0, 1e-06 ) ? 
                    Alignment.LeftCentreY : ((System.Math.Abs( effAngle ) > 90.0) ? 
                    Alignment.CentreXBottom : Alignment.CentreXTop) ) : 
                    (Maths.IsFuzzyEqual( System.Math.Abs( effAngle ), 90.0, 1e-06 ) ? 
                    Alignment.RightCentreY : ((System.Math.Abs( effAngle ) > 90.0) ? 
                    Alignment.CentreXTop : Alignment.CentreXBottom));
                Text text = new Text( position, alignment, TextStyle.Regular,
                    effAngle, offset, this.Font, this.TextSize, this.TextColor,
                    this.LowerTag, "", "", this.IsLatex );
                text.DrawSelf( drawing, argument );
            }
        }
    }
}
