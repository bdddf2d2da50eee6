using System.Collections.Generic;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// class representing the results of a foundation design
	/// </summary>
	public class FoundationDesignResult
	{
		/// <summary>
		/// Unlike the other result classes, the lists here are not created, so both stay null until
		/// assigned.
		/// </summary>
		public FoundationDesignResult()
		{
		}

		#region public properties
		
		/// <summary>
		/// gets or sets the index of the load crombination
		/// </summary>
		public int LoadCombination { get; set; }

		/// <summary>
		/// gets or sets the results start, end and +1/3L
		/// </summary>
		public List<PointResultTheory1stPlusDelta2ndOrder> PointResults { get; set; }

		/// <summary>
		/// gets or sets the line results if it is specified
		/// </summary>
		public List<CurveResult> LineResults { get; set; }
	
		#endregion
	}
}
