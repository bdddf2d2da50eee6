using System;
using System.ComponentModel;
using System.Windows;
using SolreVex.Report.Ui;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Modeless box shown while a fixed document is written asynchronously to a printer or an XPS
	/// file. Its Cancel button, closing it, or NotifyCancel (e.g. when another process hands over a
	/// new data file) stops the write; Finish closes it once the write has ended.
	/// </summary>
	public partial class CancelMessageBox : BaseWindow
	{
		private Action cancelWriting;
		private bool isFinished;

		internal CancelMessageBox(Action cancelWriting)
		{
			InitializeComponent();
			this.cancelWriting = cancelWriting;
			Title = Constants.reportName;
			textBlockMessage.Text = (string)Application.Current.TryFindResource("MFPBPrinting");
			var cancelText = Application.Current.TryFindResource("PMHFCancel") as string;
			if (!string.IsNullOrEmpty(cancelText))
			{
				buttonCancel.Content = cancelText;
			}
			Owner = Application.Current.MainWindow;
		}

		/// <summary>
		/// Stops the running write once and closes the box.
		/// </summary>
		public void NotifyCancel()
		{
			Action cancel = cancelWriting;
			cancelWriting = null;
			if (cancel != null)
			{
				cancel();
			}
			Finish();
		}

		/// <summary>
		/// Closes the box without cancelling anything.
		/// </summary>
		internal void Finish()
		{
			if (!isFinished)
			{
				isFinished = true;
				cancelWriting = null;
				Close();
			}
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			NotifyCancel();
		}

		private void BaseWindow_Closing(object sender, CancelEventArgs e)
		{
			if (!isFinished)
			{
				// Closed by the user: counts as Cancel.
				Action cancel = cancelWriting;
				cancelWriting = null;
				isFinished = true;
				if (cancel != null)
				{
					cancel();
				}
			}
		}
	}
}
