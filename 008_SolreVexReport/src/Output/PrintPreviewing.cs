/*
 * Previews the report by writing it through XpsWriting to a new XPS file in the temp folder;
 * previewing is allowed exactly when XpsWriting allows printing.
 */
using SolreVex.Report.Utils;
using System;
using System.IO;

namespace SolreVex.Report.Output
{
    class PrintPreviewing
    {
        private XpsWriting xpsWriting = new XpsWriting();

        public void ExecutePreview()
        {
            // A new GUID in the name keeps each preview file distinct.
            string tempPath = Path.GetTempPath() + "RTreport_" + Guid.NewGuid() + ".xps";
            this.xpsWriting.ExecutePrinting(tempPath, true);
        }


        /// <summary>
        /// Determines if a print preview can be executed.
        /// </summary>
        /// <returns></returns>
        public static bool CanExecutePreview()
        {
            return XpsWriting.CanExecutePrinting();
        }
    }
}
