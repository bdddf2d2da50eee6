using System;
using System.Windows;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Message box with two buttons whose captions the caller gives, for example "Replace" and
    /// "Keep".
    /// </summary>
    public partial class YesNoMessageBox : BaseWindow
    {
        public enum ResultOption
        {
            Vague = 0,
            No    = 1,
            Yes   = 2
        }

        public YesNoMessageBox(string message, string caption, string yesText, string noText)
        {
            InitializeComponent();
            this.textBoxMessage.Text = message;
            this.Title = caption;
            this.buttonYes.Content = yesText;
            this.buttonNo.Content = noText;
            // Closing from the title bar leaves Vague, which callers treat like No.
            Result = ResultOption.Vague;
        }

        public ResultOption Result { get; private set; }

        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            Result = ResultOption.Yes;
            Close();
        }

        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            Result = ResultOption.No;
            Close();
        }
    }
}
