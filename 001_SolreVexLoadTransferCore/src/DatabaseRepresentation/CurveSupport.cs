using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class to save the support information of a curve
	/// </summary>
	public class CurveSupport
	{
		/// <summary>
		/// This constructor is internal, unlike those of the sibling classes.
		/// </summary>
		internal CurveSupport()
		{
		}

		/// <summary>
		/// gets or sets the support type
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public SupportType SupportType { get; set; }

		/// <summary>
		/// gets or sets the curve number that is supported
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int CurveNumber { get; set; }
	}
}
