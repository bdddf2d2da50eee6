/*
 * Observable list of SplitterThickness items that raises change notifications when edited.
 */
using System.Collections.ObjectModel;

namespace SolreVex.Report.PageMaster
{
    public class SplitterThicknesses : ObservableCollection<SplitterThickness>
    {
        public SplitterThicknesses()
            : base()
        {
        }
    }
}
