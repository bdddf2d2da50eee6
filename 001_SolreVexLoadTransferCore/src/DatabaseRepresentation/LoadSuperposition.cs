using System.Collections.Generic;
using System.Linq;
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class representing a load superposition read from the database
	/// </summary>
	public class LoadSuperposition
	{
		public LoadSuperposition()
		{
			// The list starts empty; the factors are written inside a LoadCaseFactors element.
			LoadCasesInSuperposition = new List<LoadCaseFactor>();
		}
		/// <summary>
		/// number of the load superposition
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public int LoadSuperpositionNumber { get; set; }

		/// <summary>
		/// gets or sets which combination criterion of a lead case with the other cases should be used
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public LeadingResultCriterion LeadingResultCriterion { get; set; }

		/// <summary>
		/// gets or sets which combination criterion of combining load cases factorized with psi-factors that are
		/// not the lead case should be used
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public CombinationCriterion CombinationCriterion { get; set; }

		/// <summary>
		/// gets or sets the load combination description
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
		public string LoadSuperpositionDescription { get; set; }

		
		/// <summary>
		/// gets or sets the load cases in this load combination
		/// </summary>
		[System.Xml.Serialization.XmlArrayItem("LoadCaseFactor", typeof(LoadCaseFactor))]
		[System.Xml.Serialization.XmlArray("LoadCaseFactors")]
		public List<LoadCaseFactor> LoadCasesInSuperposition { get; set; }
	}
}
