namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// DataContext of the outline panel's column (ReportRibbonWindow.InitOutlineModule). No
    /// binding and no code reads a member of it.
    /// </summary>
    internal class OutlineSettings
    {
    }
}
