/*
 * Places a field's drawing on the page in one of three ways. The subclass draws the content
 * through DrawContent, and DrawBackground may add a padded rectangle behind it. With Point set,
 * the drawing is aligned against that point and rotated about it, and Point wins over Margin. With
 * Margin set and Aside Left or Right, the drawing is docked beside DrawingArgument.InnerBounds, so
 * callers must fill InnerBounds first. Other Aside values take a two-pass lazy path through
 * LazyGrafices and DoDrawLazies, and with neither Point nor Margin set nothing is drawn.
 */
using System.Windows;
using System.Windows.Media;
using SolreVex.Grafix.Extras;

namespace SolreVex.Grafix {
	abstract class Field : IGrafix {
		#region Methods (6)

		public void DrawSelf(DrawingGroup drawing, DrawingArgument argument) {
			if (this.Point.HasValue) {
				this.DrawAtPoint(drawing, argument);
			} else if (this.Margin.HasValue) {
				this.DrawAtMargin(drawing, argument);
			}
		}

		private void DrawAtPoint(DrawingGroup drawing, DrawingArgument argument) {
			var drawingGroup = new DrawingGroup();
			var contentBounds = this.DrawContent(drawingGroup, argument);
			// The background is drawn after the content because its rectangle is sized from the
			// content bounds that DrawContent returns.
			this.DrawBackground(drawingGroup, argument, contentBounds);

			// These bounds include the background and padding. Subtracting their origin puts the
			// drawing's top-left on Point. Example: Point (10,20), bounds X 2 Y 3 W 40 H 8,
			// CentreX and Bottom give left -12 and top 9, so the drawing spans x -10..30 and ends
			// at y 20.
			var objectRect = drawingGroup.Bounds;
			double left = this.Point.Value.X - objectRect.X;
			double top = this.Point.Value.Y - objectRect.Y;
			// CentreX is checked before Right, so with both bits set the drawing is centred; with
			// neither, its left edge stays on the point. The vertical test works the same way,
			// with CentreY before Bottom.
			if ((this.Alignment & Alignment.CentreX) != 0) {
				left -= 0.5 * objectRect.Width;
			} else if ((this.Alignment & Alignment.Right) != 0) {
				left -= objectRect.Width;
			}
			if ((this.Alignment & Alignment.CentreY) != 0) {
				top -= 0.5 * objectRect.Height;
			} else if ((this.Alignment & Alignment.Bottom) != 0) {
				top -= objectRect.Height;
			}

			var transform = new TransformGroup();
			transform.Children.Add(new TranslateTransform(left, top));
			// TransformGroup applies its children in order, so the drawing is translated first and
			// then turned about Point. WPF's y axis points down and a positive RotateTransform
			// angle turns clockwise on screen, so negating Angle makes a positive Angle turn
			// counterclockwise.
			transform.Children.Add(new RotateTransform(-this.Angle, this.Point.Value.X, this.Point.Value.Y));
			drawingGroup.Transform = transform;

			drawing.Children.Add(drawingGroup);
		}

		private void DrawAtMargin(DrawingGroup drawing, DrawingArgument argument) {
			if (this.Aside == AsideType.Right || this.Aside == AsideType.Left) {
				this.DrawAside(drawing, argument);
			} else {
				// The first visit only registers the field in LazyGrafices and draws nothing. A
				// later visit draws only if the field is already registered and DoDrawLazies is
				// set. Contains keeps the field listed once, however often it is visited.
				if(!argument.LazyGrafices.Contains(this)) {
					argument.LazyGrafices.Add(this);
				} else if(argument.DoDrawLazies) {
					var drawingGroup = new DrawingGroup();
					var cb = this.DrawContent(drawingGroup, argument);
					this.DrawBackground(drawingGroup, argument, cb);

					var transform = new TransformGroup();
					drawingGroup.Transform = transform;
					transform.Children.Add(new RotateTransform(-this.Angle));

					// Bounds is read after the rotation is attached and is given to
					// TranslateAlignment as the rectangle to align within the content area. The
					// returned offset is appended after the rotation, so it moves the drawing as
					// already rotated.
					var rec = drawingGroup.Bounds;
					var pos = ScaleHelper.TranslateAlignment(argument.InnerBounds, argument.InnerScale, this.Alignment, this.Margin.Value, rec);

					transform.Children.Add(new TranslateTransform(pos.X, pos.Y));

					drawing.Children.Add(drawingGroup);
				}
			}

		}

		/// <summary>
		/// Each alignment case moves one corner or edge point of the field's bounds onto a corner
		/// or edge point of InnerBounds. It then adds the margin, scaled by SizeFactor, as a gap
		/// away from the body.
		/// </summary>
		private void DrawAside(DrawingGroup drawing, DrawingArgument argument) {
			var drawingGroup = new DrawingGroup();
			var contentBounds = this.DrawContent(drawingGroup, argument);
			this.DrawBackground(drawingGroup, argument, contentBounds);

			var transform = new TransformGroup();
			drawingGroup.Transform = transform;
			transform.Children.Add(new RotateTransform(-this.Angle));

			var boundsRect = drawingGroup.Bounds;
			var margin = new Thickness(0.0);
			if (this.Margin.HasValue) {
				// Without a Margin the gap stays zero on every side.
				margin = this.Margin.Value.Scale(argument.SizeFactor);
			}
			var pointRect = argument.InnerBounds;

			// Alignment.None falls back to the default alignment. Any value matching none of the
			// nine cases below leaves translation at zero.
			Alignment align = (this.Alignment != Alignment.None) ? this.Alignment : Constants.Defaults.Align;
			Vector translation = new Vector(0.0, 0.0);
			
			// Wenn Feld rechts neben Körper muss in passendem Schritt von rechts angelegt werden:
			if (this.Aside == AsideType.Right) {
				// The Top cases put the field's bottom edge on the body's top edge, so the field
				// sits above the body, lifted by margin.Bottom. The three chains test different
				// values, so at most one assignment runs.
				if (align == Alignment.LeftTop) {
					translation = (pointRect.TopLeft - boundsRect.BottomLeft) + new Vector(margin.Left, -margin.Bottom);
				} else if (align == Alignment.CentreXTop) {
					translation = pointRect.GetTopCenter() - boundsRect.GetBottomCenter() + new Vector(0.0, -margin.Bottom);
				} else if (align == Alignment.RightTop) {
					translation = (pointRect.TopRight - boundsRect.BottomRight) + new Vector(-margin.Right, -margin.Bottom);
				}

				if (align == Alignment.LeftCentreY) {
					// Example: InnerBounds (0,0,100,50), field bounds (0,0,20,10), margin left 2
					// top 1 give (100,0)-(0,0)+(2,1) = (102,1). The field starts 2 right of the
					// body and 1 below its top.
					translation = (pointRect.TopRight - boundsRect.TopLeft) + new Vector(margin.Left, margin.Top);
				} else if (align == Alignment.CentreXCentreY) {
					translation = pointRect.GetCenterRight() - boundsRect.GetCenterLeft() + new Vector(margin.Left, 0.0);
				} else if (align == Alignment.RightCentreY) {
					translation = (pointRect.BottomRight - boundsRect.BottomLeft) + new Vector(margin.Left, -margin.Bottom);
				}

				// The Bottom cases put the field's top edge on the body's bottom edge, lowered by
				// margin.Top.
				if (align == Alignment.LeftBottom) {
					translation = (pointRect.BottomLeft - boundsRect.TopLeft) + new Vector(margin.Left, margin.Top);
				} else if (align == Alignment.CentreXBottom) {
					translation = pointRect.GetBottomCenter() - boundsRect.GetTopCenter() + new Vector(0.0, margin.Top);
				} else if (align == Alignment.RightBottom) {
					translation = (pointRect.BottomRight - boundsRect.TopRight) + new Vector(-margin.Right, margin.Top);
				}
			}
			// Wenn Feld links neben Körper muss in passendem Schritt von links angelegt werden:
			else if (this.Aside == AsideType.Left)
			{
				// On the left side the corner cases put the field's opposite corner on the body's
				// corner. For example, LeftTop moves the field's bottom-right onto the body's
				// top-left, so the field sits diagonally outside that corner.
				if (align == Alignment.LeftTop) {
					translation = (pointRect.TopLeft - boundsRect.BottomRight) + new Vector(-margin.Left, -margin.Bottom);
				} else if (align == Alignment.CentreXTop) {
					translation = pointRect.GetTopCenter() - boundsRect.GetBottomCenter() + new Vector(0.0, -margin.Bottom);
				} else if (align == Alignment.RightTop) {
					translation = (pointRect.TopRight - boundsRect.BottomLeft) + new Vector(margin.Right, -margin.Bottom);
				}

				if (align == Alignment.LeftCentreY) {
					// The CentreY cases put the field's right edge on the body's left edge, with
					// margin.Left as the gap.
					translation = (pointRect.TopLeft - boundsRect.TopRight) + new Vector(-margin.Left, margin.Top);
				} else if (align == Alignment.CentreXCentreY) {
					translation = pointRect.GetCenterLeft() - boundsRect.GetCenterRight() + new Vector(-margin.Left, 0.0);
				} else if (align == Alignment.RightCentreY) {
					translation = (pointRect.BottomLeft - boundsRect.BottomRight) + new Vector(-margin.Left, -margin.Bottom);
				}

				if (align == Alignment.LeftBottom) {
					translation = (pointRect.BottomLeft - boundsRect.TopRight) + new Vector(-margin.Left, margin.Top);
				} else if (align == Alignment.CentreXBottom) {
					translation = pointRect.GetBottomCenter() - boundsRect.GetTopCenter() + new Vector(0.0, margin.Top);
				} else if (align == Alignment.RightBottom)
				{
					translation = (pointRect.BottomRight - boundsRect.TopLeft) + new Vector(margin.Right, margin.Top);
				}
			} 

			transform.Children.Add(new TranslateTransform(translation.X, translation.Y));

			// With an Asides list supplied, the field is wrapped in its own group and handed over
			// together with a reference to itself, instead of being added to drawing.
			if (argument.Asides != null) {
				var asideGroup = new DrawingGroup();
				asideGroup.Children.Add(drawingGroup);
				argument.Asides.Add(new DrawingArgument.Aside() { Field = this, DrawingGroup = asideGroup });
			} else {
				drawing.Children.Add(drawingGroup);
			}
		}

		/// <summary>
		/// Runs only when there is something to paint: a fill with non-zero alpha or a positive
		/// stroke thickness. Padding goes through ConvertLength with Millimeter, so SizeFactor 2
		/// and padding 3 widen that side by 6. An empty content rectangle is not padded.
		/// </summary>
		private void DrawBackground(DrawingGroup contentDrawingGroup, DrawingArgument argument, Rect contentBounds) {
			if (this.Fill.A > 0 || this.Thickness > 0.0) {
				double sizeFactor = (double)argument.SizeFactor;
				double penScale = (double)argument.PenScale;

				var r = contentBounds;
				if (!r.IsEmpty) {
					double left = ScaleHelper.ConvertLength(sizeFactor, this.Padding.Left, LengthUnit.Millimeter);
					double top = ScaleHelper.ConvertLength(sizeFactor, this.Padding.Top, LengthUnit.Millimeter);
					double right = ScaleHelper.ConvertLength(sizeFactor, this.Padding.Right, LengthUnit.Millimeter);
					double bottom = ScaleHelper.ConvertLength(sizeFactor, this.Padding.Bottom, LengthUnit.Millimeter);
					r.X -= left;
					r.Y -= top;
					r.Width += left + right;
					r.Height += top + bottom;
				}

				var backgroundDrawingGroup = new GeometryDrawing();
				backgroundDrawingGroup.Geometry = new RectangleGeometry(r);

				if (this.Fill.A > 0) {
					backgroundDrawingGroup.Brush = new SolidColorBrush(this.Fill);
				}
				if (this.Thickness > 0.0) {
					// The stroke width is Thickness times PenScale, so enclosing Groups that
					// divide PenScale also thin the border.
					backgroundDrawingGroup.Pen = new Pen(new SolidColorBrush(this.Stroke), this.Thickness * penScale);
					backgroundDrawingGroup.Pen.DashStyle = DashHelper.CreateDashStyle(this.Pattern);
				}

				// Inserting at index 0 keeps the rectangle behind everything DrawContent drew.
				contentDrawingGroup.Children.Insert(0, backgroundDrawingGroup);
			}
		}

		/// <summary>
		/// Subclasses draw into drawingGroup and return the content rectangle that sizes the
		/// background.
		/// </summary>
		protected abstract Rect DrawContent(DrawingGroup drawingGroup, DrawingArgument argument);

		#endregion Methods

		#region Properties (10)

		/// <summary>
		/// When set, selects point placement and takes precedence over Margin.
		/// </summary>
		public Point? Point { get; set; }

		/// <summary>
		/// Ignored in point placement; otherwise it selects the margin or aside path and supplies
		/// the gaps.
		/// </summary>
		public Thickness? Margin { get; set; }

		public Alignment Alignment { get; set; }

		public AsideType Aside { get; set; }

		/// <summary>
		/// In degrees, negated before use.
		/// </summary>
		public double Angle { get; set; }

		public double Thickness { get; set; }

		public DashType Pattern { get; set; }

		public Color Stroke { get; set; }

		public Color Fill { get; set; }

		public Thickness Padding { get; set; }

		#endregion Properties
	} // end of class Field
}
