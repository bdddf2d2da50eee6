/*
 * Draws a superscript. Text longer than one character becomes a Formula, a single character a
 * Normal element. It is drawn at 0.6 of the current size and raised slightly, placed at the
 * current right edge, and the shared Work advances by its width.
 */
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Superscript : MathElement
    {
        private MathElement _element;

        public Superscript(string text)
        {
            if (text.Length > 1)
            {
                _element = new Formula(text);
            }
            else
            {
                _element = new Normal(text);
            }
        }

        public override void Draw(GeometryGroup textGeo, Option option, Work work)
        {
            GeometryGroup geo = new GeometryGroup();

            Work w = new Work(work);
            w.SizeFactor = work.SizeFactor * 0.6;
            // With TextSize 10 and SizeFactor 1 the top rises by 0.15 × 0.6 × 10 = 0.9.
            w.Top = work.Top - work.SizeFactor * 0.15 * 0.6 * option.TextSize;

            _element.Draw(geo, option, w);

            // The copied Work starts with Right 0, so the child draws from x 0 and this transform
            // moves it to the parent's pen position.
            geo.Transform = new TranslateTransform(work.Right, 0);
            textGeo.Children.Add(geo);

            work.Right += w.Right;
        }
    }
}
