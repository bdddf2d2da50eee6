/*
 * Abstract base of the five curve shapes. It holds the curve number, an optional name and the ids
 * of the start and end points, while each subclass fixes CurveType and adds its own point ids or
 * angles. The XmlInclude list lets XmlSerializer write and read those subclasses through a
 * Curve-typed reference.
 */
using SolreVex.LoadTransferCore.Enumerations;
using System.Xml.Serialization;

// Needed for xml serialization of objects inherited from abstract class Curve.
namespace SolreVex.LoadTransferCore.CurveTypes
{
  [XmlInclude(typeof(StraightLine))]
  [XmlInclude(typeof(CircularArc))]
  [XmlInclude(typeof(EllipticalArc))]
  [XmlInclude(typeof(QuadraticParabola))]
  [XmlInclude(typeof(CubicParabola))]
  public abstract class Curve
  {
    private int curveNumber;
    private string curveName;

    public Curve()
    {
    }

    public abstract CurveType CurveType { get; }

    [XmlAttribute]
    public int CurveNumber
    {
      get => curveNumber;

      set => curveNumber = value;
    }

    [XmlAttribute]
    public string CurveName
    {
      // Falls back to the number only when the name was set to an empty string, so CurveNumber 7
      // then gives "7"; a name never set stays null and is returned as null.
      get
      {
        if (curveName == string.Empty)
        {
          return curveNumber.ToString();
        }
        return curveName;
      }
      set => curveName = value;
    }

    [XmlAttribute]
    public int StartPointId { get; set; }

    [XmlAttribute]
    public int EndPointId { get; set; }
  }
}
