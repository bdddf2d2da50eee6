/*
 * A curve defined by its start and end points plus one further point, held by id in Point2Id, with
 * its type fixed to QuadraticParabola.
 */
using SolreVex.LoadTransferCore.Enumerations;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.CurveTypes
{
    public class QuadraticParabola : Curve
    {
        public QuadraticParabola()
        {
        }

        public override CurveType CurveType => CurveType.QuadraticParabola;

        [XmlAttribute]
        public int Point2Id { get; set; }
    }
}
