/*
 * Dialog that edits a page count. It starts from PagesCount, keeps the text box to a whole number
 * from 0 to 10000, and parses the box back into PagesCount when Insert is pressed. Insert sets
 * DialogResult to true, while Cancel closes without setting it, so ShowDialog returns false.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace SolreVex.Report.Ui
{
    /// <summary>
    /// Interaction logic for PageBreakInsertWindow.xaml
    /// </summary>
    public partial class PageBreakInsertWindow : BaseWindow
    {
        public int PagesCount { get; set; }
        public PageBreakInsertWindow()
        {
            this.PagesCount = 0;
            this.InitializeComponent();
            this.Height = Height - 40;
        }

        public PageBreakInsertWindow(int pagesCount)
        {
            this.InitializeComponent();
            this.PagesCount = pagesCount;
           
        }

        private void btnInsert_Click(object sender, RoutedEventArgs e)
        {
            // The parse succeeds because the TextChanged check keeps the trimmed text to one to
            // four digits or 10000.
            this.PagesCount = int.Parse(this.txtboxPageCount.Text.Trim());
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void PageBreakInsertWin_Loaded(object sender, RoutedEventArgs e)
        {
            // Copies the count given to the constructor into the box; this raises TextChanged, so
            // the starting value is validated too.
            this.txtboxPageCount.Text = PagesCount.ToString();
            
        }

        private void txtboxPageCount_TextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as TextBox;
            ValidateNumberRegion(box, e);
        }

        private void ValidateNumberRegion(TextBox textbox, TextChangedEventArgs e)
        {
            string input;
            if (textbox != null)
            {
                input = textbox.Text.Trim();
                e.Handled = true;
                // Accepts one to four digits or exactly 10000, so 0 to 9999 and 10000 pass, while
                // 10001, -5, 1.5 or an empty box fail.
                if (Regex.Match(input, @"^(\d{1,4}|10000)$").Success)
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    if (int.Parse(input.Trim()) < 0)
                    {
                        textbox.Text = "0";
                    }
                }
                else
                {
                    // Writing "0" raises TextChanged again; "0" matches, so the second pass stops
                    // there. Clearing the box therefore yields 0.
                    textbox.Text = "0";
                }
            }

        }
    }
}
