using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
	/// <summary>
	/// Class representing a design result in a single point for the point idealization using 
	/// theory first order
	/// </summary>
	public class PointResultTheory1stOrder : PointResult
	{
		/// <summary>
		/// This type adds no members; it exists so the XmlInclude on PointResult can tell result
		/// kinds apart.
		/// </summary>
		public PointResultTheory1stOrder() : base()
		{
		}
	}
}
