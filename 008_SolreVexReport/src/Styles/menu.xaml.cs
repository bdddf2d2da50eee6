using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Code of Styles/menu.xaml. The handlers of the context menu items live in ReportControl and
    /// are attached to the items of its OutlineContextMenu; a click on an item of
    /// rtReportContextMenu is raised on the item of the same name there, with the Tag that
    /// SetupContextMenu gave this item. An unnamed Before/After item passes it on to the item at the
    /// same place under the same-named parent, with its header, which the insert handlers read
    /// (BeforeAfterHelpers.MenuHeaderToEnum).
    /// </summary>
    public partial class MenuStyles : ResourceDictionary
    {
        private void rtReportContextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuItem)sender;
            ContextMenu outlineContextMenu = App.ReportControl.outlineTreeView.ContextMenu;
            MenuItem outlineItem;
            if (string.IsNullOrEmpty(item.Name))
            {
                var parent = (MenuItem)item.Parent;
                var outlineParent = (MenuItem)LogicalTreeHelper.FindLogicalNode(outlineContextMenu, parent.Name);
                outlineItem = (MenuItem)outlineParent.Items[parent.Items.IndexOf(item)];
                outlineItem.Header = item.Header;
            }
            else
            {
                outlineItem = (MenuItem)LogicalTreeHelper.FindLogicalNode(outlineContextMenu, item.Name);
            }
            outlineItem.Tag = item.Tag;
            outlineItem.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent, outlineItem));
        }
    }
}
