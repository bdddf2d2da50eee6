using System;
using System.Linq;
using SolreVex.Report.Utils;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Ribbon items of the user modifications: insert a page break, a text, an image or an XPS
    /// reference before or after the selected outline node, and sort or filter the selected
    /// table. The work is done by the Click handlers the ribbon XAML gives these controls
    /// (ReportControl.mnuInsert*_Click, mnuSort_Click, mnuFilter_Click); the commands here only
    /// decide whether a control is enabled. The labels of the Before and After items are the
    /// resources UMBefore and UMAfter, which BeforeAfterHelpers.MenuHeaderToEnum reads back from
    /// the item header.
    /// </summary>
    internal class UsersModule
    {
        public ControlData PageBreak
        {
            get
            {
                return App.ViewModel.GetControlData("User Insert Page Break", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFUMPageBreak",
                    LargeImage = AssemblyUri.CreateRelativeUri("Images/user_pagebreak_insert.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFUMPageBreakToolTip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFUMPageBreakDescription",
                    Command = new DelegateCommand(App.ViewModel.NoActionExecuted, InsertCanExecute),
                });
            }
        }

        public ControlData UserText
        {
            get
            {
                return InsertSplitButton("User Insert Text", "MFUMUserText", "Images/user_text_insert.png");
            }
        }

        public ControlData UserTextBefore
        {
            get { return InsertMenuItem("User Insert Text Before", "UMBefore", "MFUMUserTextBeforeToolTip"); }
        }

        public ControlData UserTextAfter
        {
            get { return InsertMenuItem("User Insert Text After", "UMAfter", "MFUMUserTextAfterToolTip"); }
        }

        public ControlData UserImage
        {
            get
            {
                return InsertSplitButton("User Insert Image", "MFUMUserImage", "Images/user_image_insert.png");
            }
        }

        public ControlData UserImageBefore
        {
            get { return InsertMenuItem("User Insert Image Before", "UMBefore", "MFUMUserImageBeforeToolTip"); }
        }

        public ControlData UserImageAfter
        {
            get { return InsertMenuItem("User Insert Image After", "UMAfter", "MFUMUserImageAfterToolTip"); }
        }

        public ControlData UserXPS
        {
            get
            {
                return InsertSplitButton("User Insert XPS", "MFUMUserXPS", "Images/user_xps_insert.png");
            }
        }

        public ControlData UserXPSBefore
        {
            get { return InsertMenuItem("User Insert XPS Before", "UMBefore", "MFUMUserXPSBeforeToolTip"); }
        }

        public ControlData UserXPSAfter
        {
            get { return InsertMenuItem("User Insert XPS After", "UMAfter", "MFUMUserXPSAfterToolTip"); }
        }

        public ControlData SortTable
        {
            get
            {
                return App.ViewModel.GetControlData("User Sort Table", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFUMSortTable",
                    LargeImage = AssemblyUri.CreateRelativeUri("Images/table_sort.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFUMSortTableToolTip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFUMSortTableDescription",
                    Command = new DelegateCommand(App.ViewModel.NoActionExecuted,
                                                  () => TableCanExecute(App.ReportControl.ribbonBtnSortTable.Tag)),
                });
            }
        }

        public ControlData FilterTable
        {
            get
            {
                return App.ViewModel.GetControlData("User Filter Table", () => new ButtonData
                {
                    LabelIsKey = true,
                    Label = "MFUMFilterTable",
                    LargeImage = AssemblyUri.CreateRelativeUri("Images/table_filter.png"),
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = "MFUMFilterTableToolTip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = "MFUMFilterTableDescription",
                    Command = new DelegateCommand(App.ViewModel.NoActionExecuted,
                                                  () => TableCanExecute(App.ReportControl.ribbonBtnFilterTable.Tag)),
                });
            }
        }

        /// <summary>
        /// The split button part only opens the Before/After items.
        /// </summary>
        private ControlData InsertSplitButton(string key, string labelKey, string image)
        {
            return App.ViewModel.GetControlData(key, () => new SplitButtonData
            {
                LabelIsKey = true,
                Label = labelKey,
                LargeImage = AssemblyUri.CreateRelativeUri(image),
                ToolTipTitleIsKey = true,
                ToolTipTitle = labelKey + "ToolTip",
                ToolTipDescriptionIsKey = true,
                ToolTipDescription = labelKey + "Description",
                Command = new DelegateCommand(App.ViewModel.NoActionExecuted, InsertCanExecute),
                DropDownButtonData =
                {
                    ToolTipTitleIsKey = true,
                    ToolTipTitle = labelKey + "ToolTip",
                    ToolTipDescriptionIsKey = true,
                    ToolTipDescription = labelKey + "Description",
                }
            });
        }

        private ControlData InsertMenuItem(string key, string labelKey, string toolTipKey)
        {
            return App.ViewModel.GetControlData(key, () => new MenuItemData
            {
                LabelIsKey = true,
                Label = labelKey,
                ToolTipTitleIsKey = true,
                ToolTipTitle = toolTipKey,
                Command = new DelegateCommand(App.ViewModel.NoActionExecuted, InsertCanExecute),
            });
        }

        /// <summary>
        /// Same rule as the outline context menu (ReportControl.SetupContextMenu): an outline node
        /// other than the root is selected and does not lie inside a position frame.
        /// </summary>
        private static bool InsertCanExecute()
        {
            if (!App.ViewModel.DocumentIsReady())
            {
                return false;
            }
            OutlineItem selectedItem = App.ReportControl.outlineTreeView.SelectedItem as OutlineItem;
            return selectedItem != null
                && selectedItem.Type != "NoType"
                && !selectedItem.CollectParents().Any(parent => parent.Type == "PositionFrame");
        }

        /// <summary>
        /// The Click handler reads the table id from the button's Tag, which
        /// ReportControl.SetupRibbonButton sets when a table is selected in the outline. The Tag
        /// keeps the last table, so the button acts only while that table is the selected item.
        /// </summary>
        private static bool TableCanExecute(object buttonTag)
        {
            OutlineItem selectedItem = App.ReportControl.outlineTreeView.SelectedItem as OutlineItem;
            return App.ViewModel.DocumentIsReady() && !string.IsNullOrEmpty(buttonTag as string)
                && selectedItem != null && selectedItem.ID == (string)buttonTag;
        }
    }
}
