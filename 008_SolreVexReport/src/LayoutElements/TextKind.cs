/*
 * Text is normal, bound to data, or a sum.
 */
namespace SolreVex.Report.LayoutElements
{
    public enum TextKind
    {
        Normal,
        Binding,
        Sum
    }
}
