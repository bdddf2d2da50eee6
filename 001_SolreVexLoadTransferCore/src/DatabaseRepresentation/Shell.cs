using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class representing a shell
	/// </summary>
	public class Shell
	{
		public Shell()
		{
			// The list is created here so that a shell read without LineNumbers, or built in code,
			// is never null.
			LineNumbers = new List<int>();
			// false is already the default of a bool; the assignment only states it outright.
			IsOpening = false;
		}

		/// <summary>
		/// gets or sets the shell number
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int Number { get; set; }

		/// <summary>
		/// gets or sets if this shell is an opening
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public bool IsOpening { get; set; }

		/// <summary>
		/// gets or sets the line numbers of the shell
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public List<int> LineNumbers { get; set; }
	}
}
