using System;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class storing all generic information within the database
	/// </summary>
	public class LoadTransferInfo
	{
		public LoadTransferInfo()
		{
			// The invariant culture keeps the date and time text fixed no matter the local
			// settings.
			var culture = System.Globalization.CultureInfo.InvariantCulture;
			// This is the structure version of the file; a file that is read replaces it with its
			// own value.
			LoadTransferVersion = "1.0";
			// Empty strings instead of null keep each attribute in the file and keep the combined
			// strings from showing null parts.
			this.ProgramName = string.Empty;
			this.ProgramVersion = string.Empty;
			this.ProgramBuildNr = string.Empty;
			// The creation date and time are set at construction; reading a file overwrites them.
			this.CreationDate = System.DateTime.Now.ToString("dd.MM.yyyy", culture);
			// DateTime.Now is read twice, so date and time can disagree across midnight.
			this.CreationTime = System.DateTime.Now.ToString("H:mm:ss", culture);
			this.StandardLoadConcept = string.Empty;
			this.StandardDesign = string.Empty;
			this.MemberName = string.Empty;
			this.PositionName = string.Empty;
			this.Originator = string.Empty;
		}

		/// <summary>
		/// gets or sets the version of the structure of the xml file
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string LoadTransferVersion { get; set; }

		/// <summary>
		/// gets or sets the name of the program that was used to generate the xml-file
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string ProgramName { get; set; }

		/// <summary>
		/// gets or sets the version of the program that was used to generate the xml-file
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string ProgramVersion { get; set; }

		/// <summary>
		/// gets or sets the buildnr of the program that was used to generate the xml-file
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string ProgramBuildNr { get; set; }

		/// <summary>
		/// gets or sets the creation date
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string CreationDate { get; set; }

		/// <summary>
		/// gets or sets the creation time
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string CreationTime { get; set; }

		/// <summary>
		/// gets or sets the name of the loadconcept
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string StandardLoadConcept { get; set; }

		/// <summary>
		/// gets or sets the name of the design concept
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string StandardDesign { get; set; }

		/// <summary>
		/// gets or sets the name of the position
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string PositionName { get; set; }

		/// <summary>
		/// gets or sets the name of the member
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string MemberName { get; set; }

		/// <summary>
		/// gets or sets the name of the person that created the file
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string Originator { get; set; }

		/// <summary>
		/// gets a string containing program name version and buildnr
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string CombinedProgramVersionString
		{
			// With empty fields this gives " Build: ".
			get { return ProgramName + " " + ProgramVersion + " Build: " + ProgramBuildNr; }
		}

		/// <summary>
		/// gets a string containing date and time
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string CombinedCreationDateAndTime
		{
			// For example "05.03.2024" and "9:07:30" give "05.03.2024 9:07:30".
			get { return CreationDate + " " + CreationTime; }
		}
	}
}
