using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class to description the support in a point
	/// </summary>
	public class PointSupport
	{
		/// <summary>
		/// The XmlSerializer needs this public parameterless constructor.
		/// </summary>
		public PointSupport()
		{
		}

		/// <summary>
		/// gets or sets the support type
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public SupportType SupportType { get; set; }

		/// <summary>
		/// gets or sets the number of the point
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int PointNumber { get; set; }
	}
}
