/*
 * Three modes for adding a reference: intact, shrunk, or replace.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum RefAddingMode
    {
        Intact,
        Shrunk,
        Replace
    }
}
