/*
 * Names the five shapes a curve can take. XmlEnum with no name serializes each member under its
 * own name, and each member also carries an EnumString attribute with that same text.
 */
using SolreVex.Tools;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Enumerations
{
    /// <summary>
    /// Values start at 1, so a default CurveType of 0 matches no member.
    /// </summary>
    public enum CurveType
    {
        [XmlEnum()]
        [EnumString("StraightLine")]
        StraightLine = 1,
        [XmlEnum()]
        [EnumString("CircularArc")]
        CircularArc = 2,
        [XmlEnum()]
        [EnumString("EllipticalArc")]
        EllipticalArc = 3,
        [XmlEnum()]
        [EnumString("QuadraticParabola")]
        QuadraticParabola = 4,
        [XmlEnum()]
        [EnumString("CubicParabola")]
        CubicParabola = 5,
    }
}
