/*
 * A plain holder for the data of one XPS reference. The printing and XPS-writing code pass a list
 * of these to the merger, which fills it in Merge and reads it back in Restore.
 */
using SolreVex.Report.LayoutElements;

using System.Collections.Generic;
using System.Windows.Documents;
using Section = System.Windows.Documents.Section;

namespace SolreVex.Report.Output {
	class XpsReferenceParameters {
		public RefAddingMode insertMode;
		public bool areCounted;
		public string xpsFilePath;
		public Section documentSection;
		public List<Block> preMergeBlocks;
		public PageConfig pageConfig;
		public int addedPageCount;
		public List<double> addedPageScales = new List<double>();
		public string temporaryDirectoryPath;
		public int documentPageNumberLow;
	}
}
