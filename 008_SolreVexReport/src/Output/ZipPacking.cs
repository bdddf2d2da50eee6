/*
 * Runs ZipHelper.Pack only after the document's ConfirmSaving returns true; the command is
 * available only for a ready document and a paid license.
 */
using SolreVex.Report.Output;

using System.IO.Packaging;

using Utils = SolreVex.Report.Utils;

namespace SolreVex.Report.Output {
	public static class ZipPacking {

		public static void PackZipExecute() {
			if (App.DataModel.Document.ConfirmSaving()) {
				ZipHelper.Pack();
			}
		}

		public static bool PackZipCanExecute() {
			return App.ViewModel.DocumentIsReady() && Helper.IsPaidLicense();
		}
	}
}
