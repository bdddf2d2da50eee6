using System.Collections.Generic;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// What PrintPaginator needs for one print or XPS run of the flow document. A null
	/// userPageRange prints every page; destinationFilePath is the XPS file, or for a printer the
	/// job's name.
	/// </summary>
	internal class PrintParam
	{
		public FlowDocument sourceDocument;
		public PrintQueue printQueue;
		public List<XpsReferenceParameters> xpsReferencesList;
		public List<PageBreakParameters> pageBreaksList;
		public PageRange? userPageRange;
		public PageConfig pageConfig;
		public string destinationFilePath;
		public bool workAsync;
	}
}
