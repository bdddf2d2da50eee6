/*
 * A curve defined by a centre point id plus start and end angles.
 */
using SolreVex.LoadTransferCore.Enumerations;
using System.Xml.Serialization;
using SolreVex.Tools;

namespace SolreVex.LoadTransferCore.CurveTypes
{
    public class EllipticalArc : Curve
    {
        public EllipticalArc()
        {
        }

        public override CurveType CurveType => CurveType.EllipticalArc;
        [XmlAttribute]
        public int CentrePointId { get; set; }

        [XmlIgnore]
        public double StartAngle { get; set; }

        [XmlIgnore]
        public double EndAngle { get; set; }

        /// <summary>
        /// The double StartAngle is marked XmlIgnore, and this string twin is serialized in its
        /// place under the attribute name StartAngle; both directions go through the XMLTools
        /// helpers, so reading XML fills StartAngle through this setter.
        /// </summary>
        [XmlAttribute(AttributeName = nameof(StartAngle))]
        public string startAngle
        {
            get => XMLTools.DoubleToStringInvariant(StartAngle);

            set => StartAngle = XMLTools.DoubleParseInvariant(value);
        }

        /// <summary>
        /// The same pattern for EndAngle.
        /// </summary>
        [XmlAttribute(AttributeName = nameof(EndAngle))]
        public string endAngle
        {
            get => XMLTools.DoubleToStringInvariant(EndAngle);

            set => EndAngle = XMLTools.DoubleParseInvariant(value);
        }
    }
}
