/*
 * Extends the curve contract with two intermediate points, Point2 and Point3, each held as an id
 * and X, Y, Z coordinates alongside the start and end points from ICurve.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.Interfaces
{
    public interface ICubicParabola : ICurve
    {
        int Point2Id { get; set; }
        double Point2X { get; set; }
        double Point2Y { get; set; }
        double Point2Z { get; set; }
        int Point3Id { get; set; }
        double Point3X { get; set; }
        double Point3Y { get; set; }
        double Point3Z { get; set; }
    }
}
