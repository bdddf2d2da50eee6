using SolreVex.Report.UserModifications;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace SolreVex.Report.Output
{
    /// <summary>
    /// Provides helper for page breaks
    /// </summary>
    static class PageBreakHelper
    {
        /// <summary>
        /// Collects the anchored page breaks.
        /// </summary>
        public static List<PageBreakParameters> AnchoredPageBreaks(FlowDocument flowDocument)
        {
            // Only InsertInfoMark entries count, and a mark is skipped while its InsertedId is
            // among the user's hidden contents. The result has one entry per visible mark, in the
            // order UserInsertedInfos.Values enumerates.
            var retval = new List<PageBreakParameters>();
            foreach (var info in App.DataModel.Document.UserInsertedInfos.Values)
            {
                var markInfo = info as InsertInfoMark;
                if ((markInfo != null) && !App.DataModel.Document.UserHiddenDocContents.ContainsKey(markInfo.InsertedId))
                {
                    Section markSection = null;
                    int markPageNumber = -1;
                    //Note: wpf document re-layout may include restore to larger fonts while there is a hidden printer
                    //to a notwepad app for extracting textual information from the pages. This led to empty spooler pages
                    //Trying to serialize the whole re-layouting into the main gui dispatcher
                    Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        // The mark is found by its InsertedId as the name of a Section in the
                        // logical tree. Any other element type gives null here.
                        markSection = LogicalTreeHelper.FindLogicalNode(flowDocument, markInfo.InsertedId) as Section;
                        markPageNumber = Tools.FlowDocumentHelper.GetPageNumber(flowDocument, markSection);
                    });
                    // Dispatcher.Invoke is synchronous, so both captured values are set by the
                    // time they are used here.
                    var param = new PageBreakParameters
                    {
                        pageNumberGap = markInfo.PageCount,
                        documentPageNumber = markPageNumber
                    };
                    retval.Add(param);
                }
            }
            return retval;
        }
    }
}
