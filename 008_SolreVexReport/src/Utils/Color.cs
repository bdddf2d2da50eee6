/*
 * Converts colors between System.Drawing, WPF and HTML text, and does the alpha arithmetic for
 * drawing them over white or over each other. Channels are handled as floats from 0 to 1 and are
 * clamped and rounded back to bytes by FloatToByte.
 */
using System;
using System.Drawing;
using RichEditColor = System.Windows.Media.Color;

namespace SolreVex.Report.Utils
{
	static class Color
	{
		static public string ColorToString(this RichEditColor color)
		{
			return(color.ToString());
		}
		static public RichEditColor TranslateColorFromHtml(ColorHtml colorHtml)
		{
			return(TranslateColor(ColorTranslator.FromHtml(colorHtml.ToString())));
		}
		static public RichEditColor TranslateColor(System.Drawing.Color c)
		{
			return(RichEditColor.FromArgb(c.A, c.R, c.G, c.B));
		}
		static public RichEditColor? CallColorDialog(string oldColorHtml)	// Returns null in case of cancel
		{
			System.Drawing.Color oldColor = ColorTranslator.FromHtml(oldColorHtml);
			System.Windows.Forms.ColorDialog colorDialog =
				new System.Windows.Forms.ColorDialog
				{
					AllowFullOpen = true,
					FullOpen = true,
					Color = oldColor
				};

			RichEditColor? result = null;
			if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				result = TranslateColor(colorDialog.Color);
			}
			return(result);
		}
		static public void BlendOverWhite(ref System.Drawing.Color color)
		{
			float a = Convert.ToSingle(color.A) / 0xFF;
			float r = Convert.ToSingle(color.R) / 0xFF;
			float g = Convert.ToSingle(color.G) / 0xFF;
			float b = Convert.ToSingle(color.B) / 0xFF;

			// Flattens the color onto white. For example, red at A=128 (a≈0.502) keeps r=1, and g
			// becomes 0*0.502+1-0.502≈0.498, which gives an opaque (255,127,127).
			r = r * a + 1 - a;
			g = g * a + 1 - a;
			b = b * a + 1 - a;
			a = 1;
			color = System.Drawing.Color.FromArgb(FloatToByte(a), FloatToByte(r), FloatToByte(g), FloatToByte(b));
		}
		static public void MakeTransparentOverWhite(ref System.Drawing.Color color)
		{
			float r = Convert.ToSingle(color.R) / 0xFF;
			float g = Convert.ToSingle(color.G) / 0xFF;
			float b = Convert.ToSingle(color.B) / 0xFF;

			// mostWhite is the lowest alpha that still reproduces the color over white. For
			// example, (255,128,128) gives mostWhite≈0.498 and g=0, which is red at A=127. Pure
			// white gives 0, skips the division and becomes fully transparent.
			float mostWhite = Math.Max(Math.Max(1 - r, 1 - g), 1 - b);

			if (mostWhite > 0)
			{
				r = (r - (1 - mostWhite)) / mostWhite;
				g = (g - (1 - mostWhite)) / mostWhite;
				b = (b - (1 - mostWhite)) / mostWhite;
			}

			color = System.Drawing.Color.FromArgb(FloatToByte(mostWhite), FloatToByte(r), FloatToByte(g), FloatToByte(b));
		}

		static public RichEditColor Blend(RichEditColor fg, RichEditColor bg)
		{
			RichEditColor	result			= new RichEditColor();
				// Uses the "over" formula: premultiplied channels are summed and then divided by
				// the result alpha. When that alpha is zero, RGB is left at zero.
				result.ScA	= fg.ScA + bg.ScA * (1 - fg.ScA);

			if (result.A != 0)
			{
				result.ScR	= (fg.ScR * fg.ScA + bg.ScR * bg.ScA * (1 - fg.ScA)) / result.ScA;
				result.ScG	= (fg.ScG * fg.ScA + bg.ScG * bg.ScA * (1 - fg.ScA)) / result.ScA;
				result.ScB	= (fg.ScB * fg.ScA + bg.ScB * bg.ScA * (1 - fg.ScA)) / result.ScA;
			}
			return result;
		}
		public static RichEditColor? TryBlend(RichEditColor? fg, RichEditColor? bg)
		{
			// A missing color yields the other one, and two missing colors yield null.
			return fg.HasValue ? bg.HasValue ? Blend(fg.Value, bg.Value) : fg : bg;
		}

		private static byte FloatToByte(float f)
		{
			return BitConverter.GetBytes(Convert.ToInt32(Math.Round(Math.Max(Math.Min(f, 1), 0)*0xFF)))[0];
		}

		public static string ExtractRgb(string htmlArgb)
		{
			// Drops the "#" and the two alpha digits of "#AARRGGBB", so "#ff112233" becomes
			// "112233".
			return htmlArgb.Substring(3);
		}
	}
}
