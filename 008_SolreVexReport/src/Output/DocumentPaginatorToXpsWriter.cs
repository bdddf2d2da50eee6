using System.IO;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace SolreVex.Report.Output
{
	/// <summary>
	/// Writes the pages of a paginator into a new XPS file. The package is closed before the
	/// completion handlers run (asynchronous writing) or before Write returns, so they can open,
	/// show or delete the file.
	/// </summary>
	internal class DocumentPaginatorToXpsWriter
	{
		private readonly DocumentPaginator paginator;
		private readonly XpsDocument xpsDocument;
		private readonly XpsDocumentWriter xpsDocumentWriter;

		/// <summary>
		/// An existing file at the path is replaced.
		/// </summary>
		public DocumentPaginatorToXpsWriter(DocumentPaginator paginator, string xpsFilePath)
		{
			this.paginator = paginator;
			if (File.Exists(xpsFilePath))
			{
				File.Delete(xpsFilePath);
			}
			xpsDocument = new XpsDocument(xpsFilePath, FileAccess.ReadWrite);
			xpsDocumentWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
			// Subscribed first, so the package is closed before any handler added later runs.
			xpsDocumentWriter.WritingCompleted += (sender, e) => xpsDocument.Close();
		}

		public void AddWritingCompletedEventHandler(WritingCompletedEventHandler handler)
		{
			xpsDocumentWriter.WritingCompleted += handler;
		}

		public void AddWritingProgressChangedEventHandler(WritingProgressChangedEventHandler handler)
		{
			xpsDocumentWriter.WritingProgressChanged += handler;
		}

		/// <summary>
		/// Writes synchronously; no completion event is raised.
		/// </summary>
		public void Write()
		{
			try
			{
				xpsDocumentWriter.Write(paginator);
			}
			finally
			{
				xpsDocument.Close();
			}
		}

		public void WriteAsync()
		{
			try
			{
				xpsDocumentWriter.WriteAsync(paginator);
			}
			catch
			{
				xpsDocument.Close();
				throw;
			}
		}

		/// <summary>
		/// Stops an asynchronous write; the completion handlers then see Cancelled.
		/// </summary>
		public void CancelAsync()
		{
			xpsDocumentWriter.CancelAsync();
		}
	}
}
