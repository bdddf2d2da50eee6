using System.Windows.Media;

namespace SolreVex.Grafix
{
    /// <summary>
    /// Initial values of graph properties before the parser assigns the styled ones.
    /// </summary>
    static class InitValue
    {
        public static readonly Color Fill = Constants.Defaults.Fill;
        public static readonly Color Stroke = Constants.Defaults.Stroke;
        /// <summary>
        /// Text size in the same unit as the "textsize" attribute.
        /// </summary>
        public static readonly double TextSizeEm = Constants.Defaults.TextSize;
    }
}
