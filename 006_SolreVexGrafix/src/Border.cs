/*
 * Draws a frame around the plot area and places any axis labels whose type is Border at the
 * frame's corners. Draw widens the effective X and Y ranges by the size-scaled Offset to get four
 * corners and passes them to DrawLines. Each side is drawn only if its flag is set in Type. The
 * label helpers then pick a corner from the sides that are set and from DiagramHelper's
 * DirectionY, and push the text out by the tick reach from GetTickOffset. All five settings are
 * set only in the constructor.
 */
using System;

namespace SolreVex.Grafix
{
    internal class Border
    {
        /// <summary>
        /// Type is tested as a set of bit flags: each of Left, Right, Top and Bottom that is set
        /// draws one side and enables the labels tied to that side.
        /// </summary>
        public BorderType Type { get; private set; }
        /// <summary>
        /// How far the frame sits outside the effective ranges; Draw resolves it with a factor of
        /// 1.0 and the drawing's SizeFactor.
        /// </summary>
        public Offset Offset { get; private set; }
        public Double Thickness { get; private set; }
        public DashType Pattern { get; private set; }
        public System.Windows.Media.Color Stroke { get; private set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Border"/> class.
        /// </summary>
        /// <param name="type">Parameter wrapper</param>
        /// <param name="offset">Parameter wrapper</param>
        /// <param name="thickness">Parameter wrapper</param>
        /// <param name="pattern">Parameter wrapper</param>
        /// <param name="stroke">Parameter wrapper</param>
        public Border( BorderType type, Offset offset, Double thickness, DashType pattern,
            System.Windows.Media.Color stroke )
        {
            // The setters are private, so these values stay as given here for the life of the
            // object.
            this.Type = type;
            this.Offset = offset;
            this.Thickness = thickness;
            this.Pattern = pattern;
            this.Stroke = stroke;
        }

        #endregion

        #region Render methods

        // Draw border with its part config
        public void Draw( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, Range effRangeX, Range effRangeY )
        {
            // The vector's X widens the frame to the left and right, and its Y widens it at both Y
            // bounds; e.g. ranges 0..10 and 0..5 with a vector (1, 2) give corners from (-1, -2)
            // to (11, 7).
            System.Windows.Vector border = this.Offset.Calculate( 1.0, argument.SizeFactor );

            // The corners named Top use the lower Y bound and the corners named Bottom use the
            // upper one; the label helpers choose corners by these names.
            System.Windows.Point leftTop = new System.Windows.Point( 
                effRangeX.Lower - border.X, effRangeY.Lower - border.Y );
            System.Windows.Point rightTop = new System.Windows.Point( 
                effRangeX.Upper + border.X, effRangeY.Lower - border.Y );
            System.Windows.Point leftBottom = new System.Windows.Point( 
                effRangeX.Lower - border.X, effRangeY.Upper + border.Y );
            System.Windows.Point rightBottom = new System.Windows.Point( 
                effRangeX.Upper + border.X, effRangeY.Upper + border.Y );

            // The frame is added to the DrawingGroup before any label, so labels come later among
            // its children and render over the lines.
            this.DrawLines( drawing, argument, leftTop, rightTop, leftBottom, rightBottom ); 
                
            // Labels are placed here only when their Type is Border; a null label skips this step.
            if( (diagram.XLabel != null) && (diagram.XLabel.Type == XyLabelType.Border) )
            {
                this.DrawLabelX( drawing, argument, diagram, rightTop, rightBottom );
                this.DrawLowerLabelX( drawing, argument, diagram, leftTop, leftBottom );
            }

            if( (diagram.YLabel != null) && (diagram.YLabel.Type == XyLabelType.Border) )
            {
                // Both Y label calls receive the two left corners, because Y labels attach only to
                // the left side.
                this.DrawLabelY( drawing, argument, diagram, leftTop, leftBottom );
                this.DrawLowerLabelY( drawing, argument, diagram, leftTop, leftBottom );
            }
        }

        // This decodes the Type property
        private void DrawLines( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            System.Windows.Point leftTop, System.Windows.Point rightTop,
            System.Windows.Point leftBottom, System.Windows.Point rightBottom )
        {
            // Left
            if( (this.Type & BorderType.Left) != BorderType.None )
            {
                // Side lines run from the bottom corner to the top corner, and the top and bottom
                // lines run left to right; a Type with no side flags draws nothing.
                Line leftLine = new Line( this.Thickness, leftBottom, leftTop, this.Stroke, this.Pattern );
                leftLine.DrawSelf( drawing, argument );
            }
            
            // Right
            if( (this.Type & BorderType.Right) != BorderType.None )
            {
                Line rightLine = new Line( this.Thickness, rightBottom, rightTop, this.Stroke, this.Pattern );
                rightLine.DrawSelf( drawing, argument );
            }
            
            // Top
            if( (this.Type & BorderType.Top) != BorderType.None )
            {
                Line topLine = new Line( this.Thickness, leftTop, rightTop, this.Stroke, this.Pattern );
                topLine.DrawSelf( drawing, argument );
            }
            
            // Bottom
            if( (this.Type & BorderType.Bottom) != BorderType.None )
            {
                Line bottomLine = new Line( this.Thickness, leftBottom, rightBottom, this.Stroke, this.Pattern );
                bottomLine.DrawSelf( drawing, argument );
            }
        }

        private void DrawLabelX( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, System.Windows.Point rightTop, System.Windows.Point rightBottom )
        {
            System.Windows.Point? position = null;

            // The main X label goes at the right end of the bottom side for Positive DirectionY
            // and of the top side for Negative; if that side's flag is not set, position stays
            // null and nothing is drawn.
            if( (diagram.DirectionY == Direction.Positive) && 
                ((this.Type & BorderType.Bottom) != BorderType.None) )
            {
                position = rightBottom;
            }
            else if( (diagram.DirectionY == Direction.Negative) && 
                ((this.Type & BorderType.Top) != BorderType.None) )
            {
                position = rightTop;
            }

            if( position != null )
            {
                // The X label's distance is based on the Y ticks' placement, so the text clears
                // ticks that reach out of the frame.
                double tickOffset = this.GetTickOffset( diagram.YTicks );
                diagram.XLabel.Draw( drawing, argument, diagram, position.Value, tickOffset );
            }
        }

        private void DrawLowerLabelX( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, System.Windows.Point leftTop, System.Windows.Point leftBottom )
        {
            System.Windows.Point? position = null;

            // Mirrors DrawLabelX on the same side, but uses its left end and the label's
            // DrawLower.
            if( (diagram.DirectionY == Direction.Positive) && 
                ((this.Type & BorderType.Bottom) != BorderType.None) )
            {
                position = leftBottom;
            }
            else if( (diagram.DirectionY == Direction.Negative) && 
                ((this.Type & BorderType.Top) != BorderType.None) )
            {
                position = leftTop;
            }

            if( position != null )
            {
                double tickOffset = this.GetTickOffset( diagram.YTicks );
                diagram.XLabel.DrawLower( drawing, argument, diagram, position.Value, tickOffset );
            }
        }

        private void DrawLabelY( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, System.Windows.Point leftTop, System.Windows.Point leftBottom )
        {
            System.Windows.Point? position = null;

            // Y labels need only the Left flag; the main tag goes to leftTop for Positive
            // DirectionY and to leftBottom otherwise.
            if( (this.Type & BorderType.Left) != BorderType.None )
            {
                position = ((int)diagram.DirectionY == (int)Direction.Positive) ? leftTop : leftBottom;
            }

            if( position != null )
            {
                // The Y label's distance is based on the X ticks' placement.
                double tickOffset = this.GetTickOffset( diagram.XTicks );
                diagram.YLabel.Draw( drawing, argument, diagram, position.Value, tickOffset );
            }
        }

        private void DrawLowerLabelY( System.Windows.Media.DrawingGroup drawing, DrawingArgument argument,
            IDiagram diagram, System.Windows.Point leftTop, System.Windows.Point leftBottom )
        {
            System.Windows.Point? position = null;

            if( (this.Type & BorderType.Left) != BorderType.None )
            {
                // Takes the corner opposite to DrawLabelY's, so the two Y tags sit at the two ends
                // of the left side.
                position = ((int)diagram.DirectionY == (int)Direction.Positive) ? leftBottom : leftTop;
            }

            if( position != null )
            {
                double tickOffset = this.GetTickOffset( diagram.XTicks );
                diagram.YLabel.DrawLower( drawing, argument, diagram, position.Value, tickOffset );
            }
        }

        /// <summary>
        /// Returns how far ticks reach past the frame: 0 for null ticks or In, half the length for
        /// Mid and the full length for Out; e.g. Length 2 with Mid gives 1. Any other placement
        /// leaves 0.
        /// </summary>
        private double GetTickOffset( Ticks ticks )
        {
            double offset = 0.0;

            if( ticks != null )
            {
                switch( ticks.Placement )
                {
                    case TickPlacement.In:
                    {
                        offset = 0.0;
                        break;
                    }

                    case TickPlacement.Mid:
                    {
                        offset = 0.5 * ticks.Length;
                        break;
                    }

                    case TickPlacement.Out:
                    {
                        offset = ticks.Length;
                        break;
                    }
                }
            }

            return offset;
        }

        #endregion
    }
}
