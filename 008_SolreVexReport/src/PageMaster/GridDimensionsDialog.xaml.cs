/*
 * A modal dialog for choosing a grid's row and column counts, each limited to 1–16. It sets itself
 * as its own DataContext, so XAML bindings read and write RowCount and ColumnCount, and the
 * setters raise PropertyChanged to refresh the bound controls. Pressing OK sets DialogResult to
 * true, clamps both counts into range and closes. Cancel closes without setting DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SolreVex.Report.Ui;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// Interaction logic for GridDimensionsDialog.xaml
    /// </summary>
    public partial class GridDimensionsDialog : BaseWindow, INotifyPropertyChanged
    {
        #region Members
        /// <summary>
        /// These bounds feed the error tooltips, the maximum labels and the clamping in
        /// btnOK_Click.
        /// </summary>
        static readonly int minRow = 1;
        static readonly int maxRow = 16;
        static readonly int minColumn = 1;
        static readonly int maxColumn = 16;

        int rowCount;
        int columnCount;
        #endregion

        #region Properties
        public int RowCount
        {
            get { return rowCount; }
            set
            {
                // Only a real change raises PropertyChanged, so repeated writes of the same value
                // notify nothing.
                if (value != rowCount)
                {
                    rowCount = value;
                    OnPropertyChanged("RowCount");
                }
            }
        }

        public int ColumnCount
        {
            get { return columnCount; }
            set
            {
                if (value != columnCount)
                {
                    columnCount = value;
                    OnPropertyChanged("ColumnCount");
                }
            }
        }

        public string RowErrorToolTip
        {
            get
            {
                // A missing resource yields a null string, which string.Format writes as empty
                // text. The bound values read as "<min text> 1; <max text> 16".
                return string.Format("{0} {1}", (string)Application.Current.TryFindResource("PMSWMin"), minRow.ToString()) + "; "
                         + string.Format("{0} {1}", (string)Application.Current.TryFindResource("PMSWMax"), maxRow.ToString());
            }
        }

        public string ColumnErrorToolTip
        {
            get
            {
                return string.Format("{0} {1}", (string)Application.Current.TryFindResource("PMSWMin"), minColumn.ToString()) + "; "
                         + string.Format("{0} {1}", (string)Application.Current.TryFindResource("PMSWMax"), maxColumn.ToString());
            }
        }
        #endregion

        #region Constructors
        public GridDimensionsDialog()
        {
            InitializeComponent();
            // Set before the counts are assigned so that bindings already target this instance
            // when the first change notifications fire.
            DataContext = this;

            RowCount = minRow;
            ColumnCount = minColumn;

            txtNumRow.Text = minRow.ToString();
            lblMaxNumRow.Content = string.Format("({0} {1})",
                (string)Application.Current.TryFindResource("PMSWMax"), maxRow.ToString());
            txtNumColumn.Text = minColumn.ToString();
            lblMaxNumColumn.Content = string.Format("({0} {1})",
                (string)Application.Current.TryFindResource("PMSWMax"), maxColumn.ToString());
        }
        #endregion

        #region Button Handlers
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            // Clamps into range: 20 becomes Min(20, 16) = 16, and 0 becomes Max(1, 0) = 1.
            RowCount = Math.Max(minRow, Math.Min(RowCount, maxRow));
            ColumnCount = Math.Max(minColumn, Math.Min(ColumnCount, maxColumn));

            Close();
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising the event when nothing is subscribed.
        /// </summary>
        void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
