/*
 * A curve that adds only a centre point, referenced by its id, to the start and end point ids it
 * inherits, with its type fixed to CircularArc.
 */
using SolreVex.LoadTransferCore.Enumerations;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.CurveTypes
{
    public class CircularArc : Curve
    {
        public CircularArc()
        {
        }

        [XmlAttribute]
        public override CurveType CurveType => CurveType.CircularArc;

        [XmlAttribute]
        public int CentrePointId { get; set; }
    }
}
