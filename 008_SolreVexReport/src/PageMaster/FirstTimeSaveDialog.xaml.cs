/*
 * Asks whether a page master belongs to the user or the company, and records how the window was
 * closed. The window is its own data context, and PageMaster raises PropertyChanged so bound
 * controls stay in step. Result starts as Vague and becomes Okay or Cancel only through the
 * matching button handler.
 */
using System;
using System.Windows;

namespace SolreVex.Report.PageMaster {
    public partial class FirstTimeSaveDialog : Report.Ui.BaseWindow, System.ComponentModel.INotifyPropertyChanged {
        public enum ResultOption {
            /// <summary>
            /// Remains the result when the window is closed without either button.
            /// </summary>
            Vague   = 0,
            Cancel  = 1,
            Okay    = 2
        }
        public enum PageMasterOption {
            User    = 0,
            Company = 1,
        }
        private PageMasterOption pageMasterOption;
        public FirstTimeSaveDialog() {
            InitializeComponent();
            // Makes bindings resolve against this dialog's own properties.
            DataContext = this;
            Result = ResultOption.Vague;
        }
        public ResultOption Result { get; private set; }
        public PageMasterOption PageMaster {
            get => pageMasterOption;
            set {
                // Notifies only on a real change, so re-assigning the same option raises no event.
                if (value != pageMasterOption) {
                    pageMasterOption = value;
                    OnPropertyChanged("PageMaster");
                }
            }
        }
        private void btnOkay_Click(Object sender, RoutedEventArgs e) {
            Result = ResultOption.Okay;
            Close();
        }
        private void btnCancel_Click(Object sender, RoutedEventArgs e) {
            Result = ResultOption.Cancel;
            Close();
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName) {
            // No handler may be attached yet, so invoking without this check would throw.
            if (PropertyChanged != null) {
                PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
    }
}
