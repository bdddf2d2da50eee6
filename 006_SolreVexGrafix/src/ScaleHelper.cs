/*
 * Converts lengths into WPF units of 1/96 inch, where 1 mm is 96/25.4, about 3.78 units.
 * TranslateAlignment also computes the offset that aligns a drawing within the content area, sized
 * by Parse, around given bounds.
 */
using System.Windows;

namespace SolreVex.Grafix {
	public static class ScaleHelper {
		#region Methods (2)

		public static double LengthToWpf(double length, string unit) {
			double PerMil = 96.0 / 25.4; // 1 Wpf-Length = 1/96 inch = 25.4/96 mm = 0.2645833333333333333333333333333 mm.
			double wpfLength = 0;
			// Only "mm", "cm" and "m" are recognised, compared case-sensitively; any other unit
			// returns 0.
			if (unit == "mm")
				wpfLength = PerMil * length;
			else if (unit == "cm")
				wpfLength = PerMil * 10.0 * length;
			else if (unit == "m")
				wpfLength = PerMil * 1000.0 * length;
			return wpfLength;
		}

		public static double LengthFromMmToWpf(double lengthInMm) {
			return 96.0 / 25.4 * lengthInMm; // 1 Wpf-Length = 1/96 inch = 25.4/96 mm = 0.2645833333333333333333333333333 mm.
		}

		/// <summary>
		/// Extension on the scale: Millimeter multiplies it by 1 and Centimeter by 10, and any
		/// other unit leaves it unchanged before val is multiplied.
		/// </summary>
		public static double ConvertLength(this double scale, double val, LengthUnit unit) {
			double lengthScale = scale;
			switch (unit) {
				case LengthUnit.Millimeter: lengthScale *= 1.0; break;
				case LengthUnit.Centimeter: lengthScale *= 10.0; break;
			}
			return val * lengthScale;
		}

		public static Vector TranslateAlignment(Rect innerBounds, Vector innerScale, Alignment contentAlignment, Thickness contentMargin, Rect? contentBounds) {
			Alignment align = (contentAlignment != Alignment.None) ? contentAlignment : Constants.Defaults.Align;
			// The content area is centred on innerBounds. With inner width 100 and content width
			// 300, X moves left by 100 and the width becomes 300, so both share a centre.
			Rect outerDrawBounds = innerBounds;
			double widthOver = Parse.GetContentWidthInWpf() - outerDrawBounds.Width;
			double heightOver = Parse.GetContentHeightInWpf() - outerDrawBounds.Height;
			outerDrawBounds.X -= widthOver / 2.0;
			outerDrawBounds.Y -= heightOver / 2.0;
			outerDrawBounds.Width = Parse.GetContentWidthInWpf();
			outerDrawBounds.Height = Parse.GetContentHeightInWpf();

			Point point = new Point();

			// The anchor point follows the default-substituted alignment, testing Left before
			// CentreX before Right and Top before CentreY before Bottom. Margins in millimetres
			// are converted to WPF units, and the result is divided by innerScale.
			if ((align & Alignment.Left) != 0) {
				double left = ScaleHelper.LengthFromMmToWpf(contentMargin.Left);
				point.X = (double)(outerDrawBounds.Left + left) / innerScale.X;
			} else if ((align & Alignment.CentreX) != 0) {
				point.X = 0.5 * (outerDrawBounds.Left + outerDrawBounds.Right) / innerScale.X;
			} else if ((align & Alignment.Right) != 0) {
				double right = ScaleHelper.LengthFromMmToWpf(contentMargin.Right);
				point.X = (double)(outerDrawBounds.Right - right) / innerScale.X;
			}
			if ((align & Alignment.Top) != 0) {
				double top = ScaleHelper.LengthFromMmToWpf(contentMargin.Top);
				point.Y = (double)(outerDrawBounds.Top + top) / innerScale.Y;
			} else if ((align & Alignment.CentreY) != 0) {
				point.Y = 0.5 * (outerDrawBounds.Top + outerDrawBounds.Bottom) / innerScale.Y;
			} else if ((align & Alignment.Bottom) != 0) {
				double bottom = ScaleHelper.LengthFromMmToWpf(contentMargin.Bottom);
				point.Y = (double)(outerDrawBounds.Bottom - bottom) / innerScale.Y;
			}

			double tX = point.X, tY = point.Y;
			// Subtracting the matching edge or centre of contentBounds makes that point of the
			// content land on the anchor. Without contentBounds, the anchor itself is returned.
			if (contentBounds.HasValue) {
				if ((contentAlignment & Alignment.Left) != 0) {
					tX -= contentBounds.Value.Left;
				} else if ((contentAlignment & Alignment.CentreX) != 0) {
					tX -= 0.5 * (contentBounds.Value.Left + contentBounds.Value.Right);
				} else if ((contentAlignment & Alignment.Right) != 0) {
					tX -= contentBounds.Value.Right;
				}
				if ((contentAlignment & Alignment.Top) != 0) {
					tY -= contentBounds.Value.Top;
				} else if ((contentAlignment & Alignment.CentreY) != 0) {
					tY -= 0.5 * (contentBounds.Value.Top + contentBounds.Value.Bottom);
				} else if ((contentAlignment & Alignment.Bottom) != 0) {
					tY -= contentBounds.Value.Bottom;
				}
			}

			return new Vector(tX, tY);
		}

		#endregion Methods
	}
}
