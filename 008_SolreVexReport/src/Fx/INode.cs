/*
 * A placed node: its first page, its position Rect on a given page, and its XAML id name.
 */
namespace SolreVex.Report.Fx
{
    using System.Windows;

    public interface INode
    {
        Page FirstPage { get; }
        Rect GetPosition(Page page);
        string XamlIdName { get; }
    }
}
