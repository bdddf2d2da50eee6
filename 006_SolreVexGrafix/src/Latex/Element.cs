using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    /// <summary>
    /// One piece of a label. Draw adds its glyphs to textGeo at the pen position in work and
    /// moves the pen on.
    /// </summary>
    internal abstract class Element
    {
        public abstract void Draw(GeometryGroup textGeo, Option option, Work work);
    }
}
