/*
 * Sets out what every curve shape shares: a numbered, named curve with start and end points, each
 * held as an id plus X, Y, Z coordinates.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ICurve
    {
        /// <summary>
        /// There is no setter here, so callers using this interface cannot change the reported
        /// shape.
        /// </summary>
        CurveType CurveType { get; }
        int CurveNumber { get; set; }
        string CurveName { get; set; }
        int StartPointId { get; set; }
        double StartPointX { get; set; }
        double StartPointY { get; set; }
        double StartPointZ { get; set; }
        int EndPointId { get; set; }
        double EndPointX { get; set; }
        double EndPointY { get; set; }
       double EndPointZ { get; set; }
    }
}
