using System.ComponentModel;

namespace SolreVex.Report.ViewModel
{
    /// <summary>
    /// Settings of the flow document reader. IsPrintEnabled is bound one-way to the reader's
    /// IsPrintEnabled (ReportRibbonWindow.InitFlowDocReaderSettings) and written by
    /// Printing.CanExecutePrinting; it is false until a document can be printed.
    /// </summary>
    public class FlowDocReaderSettings : INotifyPropertyChanged
    {
        private bool isPrintEnabled;

        public bool IsPrintEnabled
        {
            get { return isPrintEnabled; }
            set
            {
                if (isPrintEnabled != value)
                {
                    isPrintEnabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPrintEnabled)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
