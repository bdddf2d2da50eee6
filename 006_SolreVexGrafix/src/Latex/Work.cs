/*
 * Layout cursor shared by the Latex elements; the copy constructor takes only SizeFactor and Top,
 * so Right and Height restart at 0.
 */
namespace SolreVex.Grafix.Latex
{
    internal class Work
    {
        public double Top;
        public double Right;
        public double Height;
        public double SizeFactor = 1.0;

        public Work()
        {
        }

        public Work(Work work)
        {
            SizeFactor = work.SizeFactor;
            Top = work.Top;
        }
    }
}
