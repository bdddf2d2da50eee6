/*
 * A curve defined by two further points besides its start and end, held by id in Point2Id and
 * Point3Id, with its type fixed to CubicParabola.
 */
using SolreVex.LoadTransferCore.Enumerations;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.CurveTypes
{
    public class CubicParabola : Curve
    {
        public CubicParabola()
        {
        }

        public override CurveType CurveType => CurveType.CubicParabola;
        [XmlAttribute]
        public int Point2Id { get; set; }

        [XmlAttribute]
        public int Point3Id { get; set; }
    }
}
