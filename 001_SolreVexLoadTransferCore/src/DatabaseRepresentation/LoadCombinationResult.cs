using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class to save the results of a load combination design
	/// </summary>
	public class LoadCombinationResult
	{
		public LoadCombinationResult()
		{
			// Point results of combinations use the 1st order plus delta 2nd order type, unlike
			// load case results.
			this.PointResults = new List<PointResultTheory1stPlusDelta2ndOrder>();
			// The curve list is created so that an empty result never holds a null collection.
			this.CurveResults = new List<CurveResult>();
		}

		/// <summary>
		/// gets or sets the number of the load combination
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LoadCombinationNumber { get; set; }

		/// <summary>
		/// gets or sets the point results
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("PointResult", typeof(PointResultTheory1stPlusDelta2ndOrder))]
		[System.Xml.Serialization.XmlArray("PointResults")]
		public List<PointResultTheory1stPlusDelta2ndOrder> PointResults { get; set; }

		/// <summary>
		/// gets or sets the curve results
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("CurveResult", typeof(CurveResult))]
		[System.Xml.Serialization.XmlArray("CurveResults")]
		public List<CurveResult> CurveResults { get; set; }
	}
}
