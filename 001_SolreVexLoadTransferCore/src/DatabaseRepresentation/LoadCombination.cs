using System.Collections.Generic;
using System.Linq;
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class representing a load combination read from the database
	/// </summary>
	public class LoadCombination
	{
		public LoadCombination()
		{
			// The list starts empty so that a combination without factors stays usable, with no
			// null check needed.
			LoadCasesInCombination = new List<LoadCaseFactor>();
		}
		/// <summary>
		/// number of the load combination
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LoadCombinationNumber { get; set; }

		/// <summary>
		/// gets or sets which combination criterion should be used
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public CombinationCriterion LoadCombinationCriterion { get; set; }

		/// <summary>
		/// gets or sets the description of the load combination
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string LoadCombinationDescription { get; set; }

		/// <summary>
		/// gets or sets all load cases that are included in the load combination
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("LoadCaseFactor", typeof(LoadCaseFactor))]
		[System.Xml.Serialization.XmlArray("LoadCaseFactors")]
		public List<LoadCaseFactor> LoadCasesInCombination { get; set; }
	}
}
