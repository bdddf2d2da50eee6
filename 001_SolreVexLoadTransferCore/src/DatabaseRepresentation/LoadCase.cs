using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class representing a load case in the database
	/// </summary>
	public class LoadCase
	{
		/// <summary>
		/// The XmlSerializer needs this public parameterless constructor. Description may be null
		/// and is then left out of the file.
		/// </summary>
		public LoadCase()
		{
		}

		/// <summary>
		/// gets or sets the loadcase number
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LoadCaseNumber { get; set; }

		/// <summary>
		/// gets or sets the state attribute of the load case
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public StateAttribute StateAttribute { get; set; }
		
		/// <summary>
		/// gets or sets the description of the loadcase
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string Description { get; set; }
	}
}
