using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using SolreVex.Report.UserModifications;
using Section = System.Windows.Documents.Section;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Puts the pages of the user-inserted XPS references into the flow document before printing
	/// or XPS writing, and takes them out again afterwards. A reference is found like a page mark
	/// (PageBreakHelper): its InsertInfoRef's InsertedId names a Section of the document; hidden
	/// references are left out.
	/// </summary>
	internal class XpsReferenceMerger
	{
		private readonly ManualResetEvent mergeDone = new ManualResetEvent(true);

		public event EventHandler MergeStarted;
		public event EventHandler MergeChanged;
		public event EventHandler MergeCompleted;

		/// <summary>
		/// Merges on the calling thread; the list receives one entry per merged reference.
		/// </summary>
		public void Merge(FlowDocument flowDocument, List<XpsReferenceParameters> xpsReferencesList)
		{
			mergeDone.Reset();
			try
			{
				MergeAll(flowDocument, xpsReferencesList);
			}
			finally
			{
				mergeDone.Set();
			}
		}

		/// <summary>
		/// Merges on a worker thread; MergeWaitOne blocks until it has finished. Every access to
		/// the document goes through the UI dispatcher.
		/// </summary>
		public void MergeAsync(FlowDocument flowDocument, List<XpsReferenceParameters> xpsReferencesList)
		{
			mergeDone.Reset();
			Task.Run(() =>
			{
				try
				{
					MergeAll(flowDocument, xpsReferencesList);
				}
				catch (Exception exc)
				{
					App.DebugInfo(string.Format("Error: Merging XPS references failed at {0}, {1}", exc.Source, exc.Message));
				}
				finally
				{
					mergeDone.Set();
				}
			});
		}

		/// <summary>
		/// Waits for the merge. On the UI thread the dispatcher keeps running meanwhile, because
		/// the merge itself hands each page to the UI thread.
		/// </summary>
		public void MergeWaitOne()
		{
			Dispatcher dispatcher = Application.Current.Dispatcher;
			if (!dispatcher.CheckAccess())
			{
				mergeDone.WaitOne();
				return;
			}
			if (mergeDone.WaitOne(0))
			{
				return;
			}
			var frame = new DispatcherFrame();
			ThreadPool.RegisterWaitForSingleObject(mergeDone, (state, timedOut) =>
			{
				dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => frame.Continue = false));
			}, null, Timeout.Infinite, true);
			Dispatcher.PushFrame(frame);
		}

		/// <summary>
		/// Puts the sections' own blocks back and deletes the temporary page files.
		/// </summary>
		public void Restore(FlowDocument flowDocument, List<XpsReferenceParameters> xpsReferencesList)
		{
			foreach (var xpsReference in xpsReferencesList)
			{
				Application.Current.Dispatcher.Invoke(() => XpsReferenceHelpers.RestoreXpsRefInDocument(xpsReference));
				try
				{
					XpsReferenceHelpers.CleanUpXpsOfDocument(xpsReference);
				}
				catch (System.IO.IOException exc)
				{
					App.DebugInfo(string.Format("Warning: Cannot delete temporary XPS files \"{0}\": {1}", xpsReference.temporaryDirectoryPath, exc.Message));
				}
			}
			xpsReferencesList.Clear();
		}

		private void MergeAll(FlowDocument flowDocument, List<XpsReferenceParameters> xpsReferencesList)
		{
			OnEvent(MergeStarted);
			var pageConfig = App.DataModel.Configuration.PageConfig;
			List<XpsReferenceParameters> found = null;
			Application.Current.Dispatcher.Invoke(() => found = FindReferences(flowDocument, pageConfig));
			foreach (var xpsReference in found)
			{
				XpsReferenceHelpers.MergeXpsIntoDocument(xpsReference);
				xpsReferencesList.Add(xpsReference);
				OnEvent(MergeChanged);
			}
			OnEvent(MergeCompleted);
		}

		private static List<XpsReferenceParameters> FindReferences(FlowDocument flowDocument, PageConfig pageConfig)
		{
			var result = new List<XpsReferenceParameters>();
			foreach (var info in App.DataModel.Document.UserInsertedInfos.Values)
			{
				var refInfo = info as InsertInfoRef;
				if (refInfo == null || App.DataModel.Document.UserHiddenDocContents.ContainsKey(refInfo.InsertedId))
				{
					continue;
				}
				var section = LogicalTreeHelper.FindLogicalNode(flowDocument, refInfo.InsertedId) as Section;
				if (section == null)
				{
					continue;
				}
				result.Add(new XpsReferenceParameters
				{
					insertMode = refInfo.InsertMode,
					areCounted = refInfo.IsCount,
					xpsFilePath = refInfo.Url,
					documentSection = section,
					pageConfig = pageConfig
				});
			}
			return result;
		}

		private void OnEvent(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
