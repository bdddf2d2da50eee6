using System.ComponentModel;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// The user's page numbering: global start number, prefix and suffix, edited in three ribbon
    /// text boxes. They fill the "U" placeholders of header and footer (Docx.HeaderFooterParagraph
    /// and the print paginator). Each open sets them from the report's PageNumbering, read from
    /// its mask if it has one (LayoutsModule.OpenReport); saving the mask writes them back
    /// (DocumentModule.PrepareUserModification). A value the user types marks the document as
    /// modified, so closing offers to save it in the mask.
    /// </summary>
    internal class PageNumberingModule
    {
        private readonly TextBoxData pageNumberGlobal;
        private readonly TextBoxData pageNumberPrefix;
        private readonly TextBoxData pageNumberSuffix;

        /// <summary>
        /// True while the program itself writes a value, which is no user edit.
        /// </summary>
        private bool isSettingText;

        /// <summary>
        /// The boxes are created with the module and not on first use, so the values can be set
        /// and read before the ribbon is bound.
        /// </summary>
        public PageNumberingModule()
        {
            pageNumberGlobal = CreateTextBox("MFPageNumberGlobal");
            pageNumberPrefix = CreateTextBox("MFPageNumberPrefix");
            pageNumberSuffix = CreateTextBox("MFPageNumberSuffix");
        }

        private TextBoxData CreateTextBox(string labelKey)
        {
            TextBoxData textBox = new TextBoxData
            {
                LabelIsKey = true,
                Label = labelKey,
                ToolTipTitleIsKey = true,
                ToolTipTitle = labelKey + "ToolTip",
                ToolTipDescriptionIsKey = true,
                ToolTipDescription = labelKey + "Description",
            };
            textBox.PropertyChanged += TextBox_PropertyChanged;
            return textBox;
        }

        private void TextBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!isSettingText && e.PropertyName == nameof(TextBoxData.Text) && App.ViewModel.DocumentIsReady())
            {
                App.DataModel.Document.IsDocumentModified = true;
            }
        }

        public ControlData PageNumberGlobal
        {
            get { return App.ViewModel.GetControlData("Page Number Global", () => pageNumberGlobal); }
        }

        public ControlData PageNumberPrefix
        {
            get { return App.ViewModel.GetControlData("Page Number Prefix", () => pageNumberPrefix); }
        }

        public ControlData PageNumberSuffix
        {
            get { return App.ViewModel.GetControlData("Page Number Suffix", () => pageNumberSuffix); }
        }

        /// <summary>
        /// Null when the box is empty or holds no whole number.
        /// </summary>
        public int? GetPageNumberGlobal()
        {
            int number;
            if (pageNumberGlobal.Text != null && int.TryParse(pageNumberGlobal.Text.Trim(), out number))
            {
                return number;
            }
            return null;
        }

        /// <summary>
        /// Null when the box is empty.
        /// </summary>
        public string GetPageNumberPrefix()
        {
            return string.IsNullOrEmpty(pageNumberPrefix.Text) ? null : pageNumberPrefix.Text;
        }

        public string GetPageNumberSuffix()
        {
            return string.IsNullOrEmpty(pageNumberSuffix.Text) ? null : pageNumberSuffix.Text;
        }

        public void SetPageNumberGlobal(int? pageNumber)
        {
            SetText(pageNumberGlobal, pageNumber.HasValue ? pageNumber.Value.ToString() : null);
        }

        public void SetPageNumberPrefix(string prefix)
        {
            SetText(pageNumberPrefix, prefix);
        }

        public void SetPageNumberSuffix(string suffix)
        {
            SetText(pageNumberSuffix, suffix);
        }

        private void SetText(TextBoxData textBox, string text)
        {
            isSettingText = true;
            try
            {
                textBox.Text = text;
            }
            finally
            {
                isSettingText = false;
            }
        }
    }
}
