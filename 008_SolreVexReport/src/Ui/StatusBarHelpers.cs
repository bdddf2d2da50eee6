/*
 * Drives the report control's status bar: a localized status text and a progress bar whose
 * visibility follows its value. Every method reads or writes App.ReportControl controls directly,
 * so they must run on the thread that owns those controls.
 */
using SolreVex.Report.UserModifications;
using System.Windows;
using System.Windows.Controls;



namespace SolreVex.Report.Ui
{
	#region StatusBar-related helpers

	static class StatusBarHelpers
	{
		/// <summary>
		/// Falls back to the enum name when the status has no case here or its resource is missing.
		/// </summary>
		private static string translateStatusToText(AppStatus status)
		{
			string text = null;
			switch (status)
			{
				case AppStatus.Ready:
					text = Application.Current.TryFindResource("MFPBReady") as string;
					break;
				case AppStatus.Opening:
					text = Application.Current.TryFindResource("MFPBOpening") as string;
					break;
				case AppStatus.Preparing:
					text = Application.Current.TryFindResource("MFPBPreparing") as string;
					break;
				case AppStatus.Printing:
					text = Application.Current.TryFindResource("MFPBPrinting") as string;
					break;
				case AppStatus.XlsxExporting:
					text = Application.Current.TryFindResource("MFPBXlsxExporting") as string;
					break;
				case AppStatus.DocxExporting:
					text = Application.Current.TryFindResource("MFPBDocxExporting") as string;
					break;
				default:
					text = null;
					break;
			}

			if (text == null)
				text = status.ToString();
			return text;
		}

		public static void SetStatus(AppStatus status)
		{
			App.ReportControl.statusBarStat.Text = translateStatusToText(status);
		}

		public static void SetIndeterminate(bool isIndeterminate)
		{
			App.ReportControl.statusBarProg.Visibility = Visibility.Visible;
			App.ReportControl.statusBarProg.IsIndeterminate = isIndeterminate;
		}

		// Works nicely even if called more than once without ending first
		public static void SetProgressMax(int maxValue)
		{
			App.ReportControl.statusBarProg.Value = 0;
			// A maximum of -1 means unknown length: the bar turns indeterminate and keeps its
			// previous Maximum.
			if (maxValue == -1)
			{
				App.ReportControl.statusBarProg.IsIndeterminate = true;
				return;
			}
			App.ReportControl.statusBarProg.IsIndeterminate = false;
			App.ReportControl.statusBarProg.Maximum = maxValue;
		}

		public static double GetProgressMax()
		{
			return App.ReportControl.statusBarProg.Maximum;
		}

		public static double GetProgressValue()
		{
			return App.ReportControl.statusBarProg.Value;
		}

		public static void IncreaseProgressValue(double increaseValue)
		{
			// Adds to the bar's current value, which SetProgressMax resets to 0 at the start of a
			// run.
			SetProgressValue(GetProgressValue() + increaseValue);
		}

		/// <summary>
		/// Example: with Maximum 10, values 1 to 9 show the bar, while 10 or more, and 0 or less,
		/// hide it.
		/// </summary>
		public static void SetProgressValue(double progressValue)
		{
			// Show during work.
			if (progressValue > 0)
				App.ReportControl.statusBarProg.Visibility = Visibility.Visible;
			// Update the value.
			App.ReportControl.statusBarProg.Value = progressValue;

			// Hide once ended.
			if (progressValue >= App.ReportControl.statusBarProg.Maximum || progressValue <= 0)
				App.ReportControl.statusBarProg.Visibility = Visibility.Hidden;

			// Blocks the calling thread for 10 ms on each update.
			System.Threading.Thread.Sleep(10);
		}
	}

	#endregion
}
