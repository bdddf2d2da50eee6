using System.Collections.Generic;
using System.Windows.Controls;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Carries a print or XPS run from the merge of the XPS references to the writing: the
	/// printer dialog (printing) or the destination file (XPS, preview).
	/// </summary>
	internal class PrintMergedParam
	{
		public List<XpsReferenceParameters> xpsReferencesList;
		public PrintDialog printDialog;
		public XpsReferenceMerger xpsReferenceMerger;
		public bool workAsync;
		public string destinationPath;
		public bool isPrintPreview;
	}
}
