using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class to save the curve results in theory 1st order plus delta 2nd order
	/// </summary>
	public class CurveResult
	{
		public CurveResult()
		{
			// Parts is created so that a curve without parts serializes and reads back as an empty
			// list, not null.
			Parts = new List<Part>();
		}

		/// <summary>
		/// gets or set the curve number
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int CurveNumber { get; set; }

		/// <summary>
		/// gets or sets the calculated results on the line
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="Part")]
		public List<Part> Parts { get; set;}
	}
}
