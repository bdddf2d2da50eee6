/*
 * Describes the result at one point, identified by point number and name. It holds six values Ax,
 * Ay, Az, Mx, My, Mz and six D-prefixed values.
 */
namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface IPointResultTheory1stPlusDelta2ndOrder
    {
        int PointNumber { get; set; }
        string PointName { get; set; }
        double PointResultAx { get; set; }
        double PointResultAy { get; set; }
        double PointResultAz { get; set; }
        double PointResultMx { get; set; }
        double PointResultMy { get; set; }
        double PointResultMz { get; set; }
        /// <summary>
        /// Each D-prefixed property matches one unprefixed property above by its axis letters.
        /// </summary>
        double PointResultDAx { get; set; }
        double PointResultDAy { get; set; }
        double PointResultDAz { get; set; }
        double PointResultDMx { get; set; }
        double PointResultDMy { get; set; }
        double PointResultDMz { get; set; }
    }
}
