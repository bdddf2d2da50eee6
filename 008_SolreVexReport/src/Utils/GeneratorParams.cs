/*
 * Carries the inputs of one report generation run (data and mask paths, builder, progress option)
 * plus its XAML result and collected exception.
 */
using System;
using System.Xml.XPath;

using SystemIO = System.IO;

namespace SolreVex.Report.Utils
{
	internal sealed class GeneratorParams
	{
		public string DataFilePath { get; set; }
		public XPathNodeIterator DataFileRootIterator { get; set; }
		public string MaskFilePath { get; set; }
		public string ResultFlowDocumentXamlCode {get; set;}
		public Report.Fx.Builder FxBuilder {get; set;}
		public bool ShowProgressBarWindow {get; set;}
		public AggregateException Exception {get; set;}
	}
}
