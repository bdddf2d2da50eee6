/*
 * Shows a message in a modal window owned by the application's main window, and keeps at most one
 * such window in a static field. Every Show overload passes its arguments to ShowAll. ShowAll
 * builds the window only when none exists and shows it only when it is not already visible. The
 * Closed handler clears the field, so the next call builds a fresh window with the new text.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MessageBox : BaseWindow
    {
        /// <summary>
        /// Null until ShowAll builds a window, and null again once that window has closed.
        /// </summary>
        private static MessageBox rtmessageBox;

        /// <summary>
        /// Width and height are applied only when given, so the overloads without them keep the
        /// sizes set in XAML.
        /// </summary>
        private MessageBox(string message, string caption, int? width, int? height)
        {
            InitializeComponent();
            this.textBoxMessage.Text = message;
            this.Title = caption;
            if (width != null)
            {
                Width = (int) width;
            }
            if (height != null)
            {
                Height = (int)height;
            }           
        }

        /// <summary>
        /// Gives the OK button keyboard focus once the template is applied.
        /// </summary>
        public override void OnApplyTemplate() { base.OnApplyTemplate(); this.Tag = "MessageBox"; this.buttonOk.Focus(); }

        public static void Show(string message, string caption, int width, int height)
        {
            ShowAll(message, caption, width, height);
        }

        public static void Show(string message, string caption)
        {          
            ShowAll(message, caption, null, null);
        }

        public static void Show(string message)
        {
            ShowAll(message, "", null, null);
        }

        private static void ShowAll(string message, string caption, int? width, int? height)
        {           
            // While a box is open, a second call finds the field set and the window visible, so
            // its message and caption are dropped.
            if (rtmessageBox == null)
            {
                rtmessageBox = new MessageBox(message, caption, width, height);
                rtmessageBox.Owner = Application.Current.MainWindow;
            }
            if (!rtmessageBox.IsVisible)
            {
                // ShowDialog blocks the caller until the window closes.
                rtmessageBox.ShowDialog();
            }
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BaseWindow_Closed(object sender, EventArgs e)
        {
            if (rtmessageBox != null)
            {
                rtmessageBox.Close();
            }
            // Clearing the field lets the next ShowAll construct a new window instead of reusing
            // this closed one.
            rtmessageBox = null;
        }

    }
        
}
