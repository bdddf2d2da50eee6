namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// One choice of the header/footer editor's splitter width list.
    /// </summary>
    public class SplitterThickness
    {
        public SplitterThickness(double thickness)
        {
            Thickness = thickness;
        }

        public double Thickness { get; private set; }
    }
}
