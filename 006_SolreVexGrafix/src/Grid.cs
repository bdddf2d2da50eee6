using System;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Draws grid lines across the effective plot range; Type chooses the X lines, the Y lines, or
    /// both.
    /// </summary>
    internal class Grid
    {
        #region Properties

        /// <summary>
        /// Gets or sets one of the enums <see cref="GridType"/>.
        /// </summary>
        /// <remarks>Default is <c>GridType.None</c>; meaning <see cref="Grid"/> is not drawn at all.</remarks>
        public GridType Type { get; set; }

        /// <summary>
        /// Gets or sets the thickness in Pt.
        /// </summary>
        public Double Thickness { get; set; }

        /// <summary>
        /// Gets or sets one of the enums <see cref="DashType"/>.
        /// </summary>
        public DashType Pattern { get; set; }

        /// <summary>
        /// Gets or sets the line color of grid.
        /// </summary>
        public System.Windows.Media.Color Stroke { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Grid"/> can be drawn.
        /// </summary>
        public Boolean CanDraw
        {
            get
            {
                return ((this.Type == GridType.None) ? false : true);
            }
        }

        #endregion

        #region Render methods

        /// <summary>
        /// Draws this <see cref="Grid"/> on the specified <see cref="System.Windows.Media.DrawingGroup"/>.
        /// </summary>
        /// <param name="drawing"><see cref="System.Windows.Media.DrawingGroup"/> to draw on.</param>
        /// <param name="argument"><see cref="DrawingArgument"/> specifying scaling and offsets.</param>
        /// <param name="diagram"><see cref="IDiagram"/> for access to calculated fields.</param>
        /// <param name="effRangeX">Instance of the <see cref="Range"/> actually used for drawing.</param>
        /// <param name="effRangeY">Instance of the <see cref="Range"/> actually used for drawing.</param>
        public void Draw( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument, IDiagram diagram,
            Range effRangeX, Range effRangeY )
        {
            Direction direcY = diagram.DirectionY;
            Double yScaling = diagram.ScaleY;
            Border border = diagram.Border;
            // Each direction needs its ticks; with no tick object, that direction draws no lines
            // even if Type asks for them.
            if( (diagram.XTicks != null) && ((this.Type & GridType.X) != GridType.None) )
            {
                this.DrawXLines( drawing, argument, diagram, effRangeX, effRangeY );
            }

            if( (diagram.YTicks != null) && ((this.Type & GridType.Y) != GridType.None) )
            {
                this.DrawYLines( drawing, argument, diagram, effRangeX, effRangeY );
            }
        }

        private void DrawXLines( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument, IDiagram diagram,
            Range effRangeX, Range effRangeY )
        {
            Border border = diagram.Border;
            XTicks xTicks = diagram.XTicks;
            Double yBorder = 0.0;

            if( border != null )
            {
                // Lines reach past the range by the border gap so that they meet the border frame.
                yBorder = border.Offset.CalcY( 1.0, argument.SizeFactor );
            }

            if( xTicks.Increment > 0.0 )
            {
                Double step = xTicks.Increment;
                // Steps are anchored at 0, so lines fall on whole multiples of the increment. The
                // loop moves x down to the first multiple at or below Lower.
                Double x = 0.0;
                while( x >= effRangeX.Lower + step )
                {
                    x -= step;
                }

                // Contains filters out the anchor step that may still lie below Lower.
                while( x <= effRangeX.Upper )
                {
                    if( effRangeX.Contains( x ) == true )
                    {
                        Line line = new Line( this.Thickness, new System.Windows.Point( x, effRangeY.Lower - yBorder ),
                            new System.Windows.Point( x, effRangeY.Upper + yBorder ), this.Stroke, this.Pattern );
                        line.DrawSelf( drawing, argument );
                    }
                    x += step;
                }
            }

            // Explicit tag positions get extra lines in addition to the regular steps, even where
            // the two coincide.
            if( xTicks.Tags != null )
            {
                foreach( Ticks.Tag tag in xTicks.Tags )
                {
                    if( effRangeX.Contains( tag.Position ) == true )
                    {
                        Line line = new Line( this.Thickness, new System.Windows.Point( tag.Position, effRangeY.Lower - yBorder ),
                            new System.Windows.Point( tag.Position, effRangeY.Upper + yBorder ), this.Stroke, this.Pattern );
                        line.DrawSelf( drawing, argument );
                    }
                }
            }
        }

        private void DrawYLines( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument, IDiagram diagram,
            Range effRangeX, Range effRangeY )
        {
            Direction direcY = diagram.DirectionY;
            Double yScaling = diagram.ScaleY;
            Border border = diagram.Border;
            YTicks yTicks = diagram.YTicks;
            Double yBorder = 0.0;

            if( border != null )
            {
                yBorder = border.Offset.CalcX( 1.0, argument.SizeFactor );
            }

            // The increment is multiplied by ScaleY into drawn units; a scale of zero or less
            // would make the stepping loop endless or empty, so it is skipped.
            if( (yTicks.Increment > 0.0) && (yScaling > 0.0) )
            {
                Double step = yTicks.Increment * yScaling;
                Double y = 0.0;
                while( y >= effRangeY.Lower + step )
                {
                    y -= step;
                }

                while( y <= effRangeY.Upper )
                {
                    if( effRangeY.Contains( y ) == true )
                    {
                        Line line = new Line( this.Thickness, new System.Windows.Point( effRangeX.Lower - yBorder, y ),
                            new System.Windows.Point( effRangeX.Upper + yBorder, y ), this.Stroke, this.Pattern );
                        line.DrawSelf( drawing, argument );
                    }
                    y += step;
                }
            }

            if( yTicks.Tags != null )
            {
                // Tag positions are value units and are mapped to drawn Y with the same signed
                // scale as the clipped curves.
                Double scale = -1.0 * (double)diagram.DirectionSignY * diagram.ScaleY;

                foreach( Ticks.Tag tag in yTicks.Tags )
                {
                    if( effRangeY.Contains( scale * tag.Position ) == true )
                    {
                        Line line = new Line( this.Thickness, new System.Windows.Point( effRangeX.Lower - yBorder, scale * tag.Position ),
                            new System.Windows.Point( effRangeX.Upper + yBorder, scale * tag.Position ), this.Stroke, this.Pattern );
                        line.DrawSelf( drawing, argument );
                    }
                }
            }
        }

        #endregion
    }
}
