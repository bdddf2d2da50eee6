/*
 * Describes a numbered, named point with X, Y, Z coordinates.
 */
namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface IPoint
    {
        int PointNumber { get; set; }
        string PointName { get; set; }
        double PointX { get; set; }
        double PointY { get; set; }
        double PointZ { get; set; }
    }
}
