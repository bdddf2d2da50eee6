/*
 * Draws a run of plain text with every space removed: Text renders it into a fresh group against a
 * copy of the work state, the group is shifted to the current right edge, and work.Right then
 * grows by the child's Right.
 */
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Normal : MathElement
    {
        private string _text;

        public Normal(string text)
        {
            _text = text;
        }

        public override void Draw(GeometryGroup textGeo, Option option, Work work)
        {
            var drawText = _text.Replace(" ", "");

            // Text made only of spaces draws nothing and leaves work unchanged.
            if (!string.IsNullOrEmpty(drawText))
            {
                var elementGeo = new GeometryGroup();
                var normalText = new Text(drawText);
                var normalWork = new Work(work);

                normalText.Draw(elementGeo, option, normalWork);

                var right = work.Right;

                elementGeo.Transform = new TranslateTransform(right, 0);
                textGeo.Children.Add(elementGeo);

                work.Right += normalWork.Right;
            }
        }
    }
}
