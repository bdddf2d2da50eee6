using System;
using SolreVex.Report.PageMaster;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Shows, in three read-only ribbon text boxes, the page master file in use, the file the page
    /// master was copied from and the file the mask was copied from. ConfiguresModule passes the
    /// page master path and origin whenever they change; LayoutsModule.OpenReport passes the mask
    /// origin on each open.
    /// </summary>
    internal class OriginModule
    {
        private readonly TextBoxData pageMasterPath;
        private readonly TextBoxData pageMasterOrigin;
        private readonly TextBoxData maskOrigin;

        /// <summary>
        /// The boxes are created with the module, so values set before the ribbon is bound are
        /// kept.
        /// </summary>
        public OriginModule()
        {
            pageMasterPath = CreateTextBox("MFOriginCurrentPageMaster");
            pageMasterOrigin = CreateTextBox("MFOriginPageMaster");
            maskOrigin = CreateTextBox("MFOriginMask");
        }

        private static TextBoxData CreateTextBox(string labelKey)
        {
            return new TextBoxData
            {
                LabelIsKey = true,
                Label = labelKey,
                ToolTipTitleIsKey = true,
                ToolTipTitle = labelKey + "ToolTip",
                ToolTipDescriptionIsKey = true,
                ToolTipDescription = labelKey + "Description",
                IsReadOnly = true,
            };
        }

        public ControlData PageMasterPath
        {
            get { return App.ViewModel.GetControlData("Origin Current Page Master", () => pageMasterPath); }
        }

        public ControlData PageMasterOrigin
        {
            get { return App.ViewModel.GetControlData("Origin Page Master", () => pageMasterOrigin); }
        }

        public ControlData MaskOrigin
        {
            get { return App.ViewModel.GetControlData("Origin Mask", () => maskOrigin); }
        }

        public void SetPageMasterPath(string path)
        {
            pageMasterPath.Text = path;
        }

        public void SetPageMasterOrigin(Origin origin)
        {
            pageMasterOrigin.Text = FormatOrigin(origin.SourcePath, origin.CopyDate);
        }

        public void SetMaskOrigin(UserModifications.MaskOrigin origin)
        {
            maskOrigin.Text = FormatOrigin(origin.SourcePath, origin.CopyDate);
        }

        /// <summary>
        /// "source path (copy date)"; either part is left out when unknown.
        /// </summary>
        private static string FormatOrigin(string sourcePath, DateTime? copyDate)
        {
            if (!copyDate.HasValue)
            {
                return sourcePath;
            }
            string date = copyDate.Value.ToString("g");
            return string.IsNullOrEmpty(sourcePath) ? date : string.Format("{0} ({1})", sourcePath, date);
        }
    }
}
