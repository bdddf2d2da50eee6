/*
 * Holds one sort choice for a table column: its display header, column name and index, and
 * direction.
 */
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;
using System.Linq;

namespace SolreVex.Report.Ui
{
	public class SortInfo
	{
    public string Header { get; set; }
    /// <summary>
    /// Builds a new TextBlock on each read, filled with the runs parsed from Header, so every
    /// binding gets its own element.
    /// </summary>
    public System.Windows.Controls.TextBlock HeaderTextBlock
    {
      get
      {
        System.Windows.Controls.TextBlock hContainer = new System.Windows.Controls.TextBlock();

        System.Windows.Documents.Run[] runs = Utils.Facility.ParseSpecialCharacterAndGenerateRuns(Header).ToArray();
        foreach (System.Windows.Documents.Run run in runs)
          hContainer.Inlines.Add(run);
        return hContainer;
      }
    }
		public string ColumnName { get; set; }
		public int ColumnIndex { get; set; }
		public SortDirection SortDirection { get; set; }

		public SortInfo()
		{
		}

		/// <summary>
		/// deep copy by passing a source
		/// </summary>
		/// <param name="sortItemInfo"></param>
		public SortInfo(SortInfo sortItemInfo)
		{
			Header = sortItemInfo.Header;
			ColumnName = sortItemInfo.ColumnName;
			ColumnIndex = sortItemInfo.ColumnIndex;
			SortDirection = sortItemInfo.SortDirection;
		}

		/// <summary>
		/// Resets to an empty choice with column index -1 and ascending direction.
		/// </summary>
		public void ClearValue()
		{
			Header = "";
			ColumnName = "";
			ColumnIndex = -1;
			SortDirection = SortDirection.Ascending;
		}
	}
}
