/*
 * Pairs a load case number with its Gamma and Psi factors within a combination.
 */
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	public class LoadCaseFactor
	{
		[XmlAttribute]
		public int LoadCaseNumber { get; set; }

		[XmlIgnore]
		public double Gamma { get; set; }

		[XmlIgnore]
		public double Psi { get; set; }

		/// <summary>
		/// Gamma and Psi are XmlIgnore doubles, so these string twins carry them as attributes
		/// named Gamma and Psi through the XMLTools helpers, filling the doubles when XML is read.
		/// </summary>
		[XmlAttribute(nameof(Gamma))]
		public string gamma
		{
			get => SolreVex.Tools.XMLTools.DoubleToStringInvariant(Gamma);

			set => Gamma = SolreVex.Tools.XMLTools.DoubleParseInvariant(value);
		}

		[XmlAttribute(nameof(Psi))]
		public string psi
		{
			get => SolreVex.Tools.XMLTools.DoubleToStringInvariant(Psi);

			set => Psi = SolreVex.Tools.XMLTools.DoubleParseInvariant(value);
		}
    }
}
