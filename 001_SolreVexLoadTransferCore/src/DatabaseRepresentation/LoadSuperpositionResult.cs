using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class to save the results of a load superposition design
	/// </summary>
	public class LoadSuperpositionResult
	{

		public LoadSuperpositionResult()
		{
			// Point results use the 1st order plus delta 2nd order type, as for load combinations.
			this.PointResults = new List<PointResultTheory1stPlusDelta2ndOrder>();
			// The curve list is created so that an empty result never holds a null collection.
			this.CurveResults = new List<CurveResult>();
		}

		/// <summary>
		/// gets or sets the number of the load superposition
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LoadSuperpositionNumber { get; set; }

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
