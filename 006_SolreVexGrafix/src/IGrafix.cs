/*
 * Lets any element draw itself into a caller-supplied DrawingGroup, given a DrawingArgument.
 */
using System.Windows.Media;

namespace SolreVex.Grafix
{
    public interface IGrafix
    {
        void DrawSelf(DrawingGroup drawing, DrawingArgument argument);
    }
}
