using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class to represent design results in theory 1st order
	/// </summary>
	public class LoadCaseResult
	{
		public LoadCaseResult()
		{
			// Both lists are created so that an empty result never yields null collections.
			this.PointResults = new List<PointResultTheory1stOrder>();
			// The lists are wrapped in PointResults and CurveResults elements, with one
			// PointResult or CurveResult element per entry.
			this.CurveResults = new List<CurveResult>();
		}

		#region public properties

		/// <summary>
		/// gets or sets the load case number of the results
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LoadCaseNumber { get; set; }

		/// <summary>
		/// gets or sets the results on point level
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("PointResult", typeof(PointResultTheory1stOrder))]
		[System.Xml.Serialization.XmlArray("PointResults")]
		public List<PointResultTheory1stOrder> PointResults { get; set; }

		/// <summary>
		/// gets or sets the results on line level
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("CurveResult", typeof(CurveResult))]
		[System.Xml.Serialization.XmlArray("CurveResults")]

		public List<CurveResult> CurveResults { get; set; }

		#endregion
	}
}
