namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class representing a beam that is defining a curve
	/// </summary>
	public class Beam
	{
		/// <summary>
		/// The XmlSerializer needs this public parameterless constructor.
		/// </summary>
		public Beam()
		{
		}

		/// <summary>
		/// gets or sets the number of the beam in the design
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int Number { get; set; }

		/// <summary>
		/// gets or sets the line number this beam is belonging to
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LineNumber { get; set; }
	}
}
