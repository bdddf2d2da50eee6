using System;
using System.Windows;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Asks, before the report is closed or regenerated, whether the user's changes are saved as a
    /// mask in the project folder.
    /// </summary>
    public partial class ConfirmSavingDialog : BaseWindow
    {
        public enum ResultOption
        {
            Vague            = 0,
            SaveToProjectDir = 1,
            DoNotSave        = 2,
            Cancel           = 3
        }

        public ConfirmSavingDialog()
        {
            InitializeComponent();
            // Result stays Vague when the window closes without a button, such as from the title
            // bar; the caller then goes on without saving, as for DoNotSave.
            Result = ResultOption.Vague;
        }

        public ResultOption Result { get; private set; }

        private void btnSave_Click(Object sender, RoutedEventArgs e)
        {
            Result = ResultOption.SaveToProjectDir;
            Close();
        }

        private void btnDoNotSave_Click(Object sender, RoutedEventArgs e)
        {
            Result = ResultOption.DoNotSave;
            Close();
        }

        private void btnCancel_Click(Object sender, RoutedEventArgs e)
        {
            Result = ResultOption.Cancel;
            Close();
        }
    }
}
