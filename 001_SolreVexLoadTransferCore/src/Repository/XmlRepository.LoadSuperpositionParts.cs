/*
 * Assembles and stores load superposition results for one part of a curve in the XML-backed
 * repository, for straight lines, circular arcs, elliptical arcs, and quadratic and cubic
 * parabolas. Each getter looks up the curve of the requested kind and the points it references. It
 * then looks up the load superposition, the curve support and the stored result set, narrows that
 * set to the curve's result, and finally picks the part inside it. A getter returns null at the
 * first record it cannot find. Parts are selected either by part number or by their start position
 * along the curve. Each setter shown hands its result to helpers that create the curve's extra
 * defining points, then the curve itself, then the objects shared by all curve kinds.
 */
using System.Linq;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;

namespace SolreVex.LoadTransferCore.Repository {
  public partial class XmlRepository : ILoadTransferRepository {
    /// <summary>
    /// Copies every start and end value of the computed part into a new stored part and appends it
    /// to the curve result, in place of a stored part with the same number, so calling it twice
    /// for one part leaves one record for the lookups by part number or start position.
    /// </summary>
    private void insertNewPartTheory1stPlusDelta2ndOrder(LoadSuperpositionCurvePartResult cpResult, CurveResult curveResult) {
      // The start block copies the position along the curve, the A and M components on x, y and z,
      // and their D-prefixed counterparts. The end block below mirrors this set field for field,
      // so a field added to one block needs adding to the other.
      PartTheory1stPlusDelta2ndOrder part = new PartTheory1stPlusDelta2ndOrder();
      part.PartNumber = cpResult.PartNumber;
      part.XStartPosition = cpResult.PartXStartPosition;
      part.AxStart = cpResult.PartAxStart;
      part.AyStart = cpResult.PartAyStart;
      part.AzStart = cpResult.PartAzStart;
      part.MxStart = cpResult.PartMxStart;
      part.MyStart = cpResult.PartMyStart;
      part.MzStart = cpResult.PartMzStart;
      part.DAxStart = cpResult.PartDAxStart;
      part.DAyStart = cpResult.PartDAyStart;
      part.DAzStart = cpResult.PartDAzStart;
      part.DMxStart = cpResult.PartDMxStart;
      part.DMyStart = cpResult.PartDMyStart;
      part.DMzStart = cpResult.PartDMzStart;

      // The end values follow the same order as the start block. A field left out here keeps
      // whatever value a newly constructed part has, and no error is raised.
      part.XEndPosition = cpResult.PartXEndPosition;
      part.AxEnd = cpResult.PartAxEnd;
      part.AyEnd = cpResult.PartAyEnd;
      part.AzEnd = cpResult.PartAzEnd;
      part.MxEnd = cpResult.PartMxEnd;
      part.MyEnd = cpResult.PartMyEnd;
      part.MzEnd = cpResult.PartMzEnd;
      part.DAxEnd = cpResult.PartDAxEnd;
      part.DAyEnd = cpResult.PartDAyEnd;
      part.DAzEnd = cpResult.PartDAzEnd;
      part.DMxEnd = cpResult.PartDMxEnd;
      part.DMyEnd = cpResult.PartDMyEnd;
      part.DMzEnd = cpResult.PartDMzEnd;

      // Matching uses only the part number, so uniqueness is kept for part numbers alone; start
      // positions are not compared here. Because the new part is appended at the end, list order
      // follows insertion order. For example, with parts 1, 2, 3 stored, reinserting 2 leaves the
      // order 1, 3, 2.
      curveResult.Parts.RemoveAll(p => p.PartNumber == part.PartNumber);
      curveResult.Parts.Add(part);
    }

    /// <summary>
    /// Resolves records in dependency order. The curve comes first, because its start and end point
    /// ids are needed for the point lookups. Then come the load superposition, the curve support,
    /// the result set, the curve's result and finally the part. Any null along the way ends the
    /// method with null, so the caller cannot tell which record was missing.
    /// </summary>
    public LoadSuperpositionStraightLinePartResult getLoadSuperpositionStraightLinePartResultByPartNumber(int loadSuperpositionNumber, int curveNumber, int partNumber) {
      StraightLine curve = getCurveByCurveNumber<StraightLine>(curveNumber);
      if (curve == null) return null;
      // Points are looked up through the ids stored on the curve, not through the curve number. A
      // curve whose point record is absent makes the whole lookup return null.
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      // The load superposition definition and its stored result are looked up separately by the
      // same number. A definition that has no stored result still yields null at the step after
      // the curve support.
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      // The curve support is found by the curve number, not by an id held on the curve.
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      // The part search below is limited to this one curve result, so the part number only has to
      // identify a part within that curve's result.
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionStraightLinePartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint);
    }
    /// <summary>
    /// SingleOrDefault returns null when no curve result carries the number. It throws
    /// InvalidOperationException when more than one does, so a duplicate curve number inside one
    /// result set surfaces as an exception from every getter that reaches this step, not as null.
    /// </summary>
    private CurveResult getCurveResultFromLoadSuperpositionResultByCurveNumber(int curveNumber, LoadSuperpositionResult loadSuperpositionResult) {
      return (from lcr in loadSuperpositionResult.CurveResults where lcr.CurveNumber == curveNumber select lcr).SingleOrDefault();
    }
    /// <summary>
    /// Same rule across the whole database: no result for the number gives null, while two or more
    /// results with that number throw instead of returning null.
    /// </summary>
    private LoadSuperpositionResult getLoadSuperpositionResultByLoadSuperpositionNumber(int loadSuperpositionNumber) {
      return (from lcr in xmlDatabase.LoadSuperpositionResults where lcr.LoadSuperpositionNumber == loadSuperpositionNumber select lcr).SingleOrDefault();
    }
    /// <summary>
    /// Same lookup chain as the part-number variant. Only the last step differs: it selects the
    /// part by its start position along the curve, given as a double, instead of by its number.
    /// </summary>
    public LoadSuperpositionStraightLinePartResult getLoadSuperpositionStraightLinePartResultByPartXStartPosition(int loadSuperpositionNumber, int curveNumber, double partXStartPosition) {
      StraightLine curve = getCurveByCurveNumber<StraightLine>(curveNumber);
      if (curve == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionStraightLinePartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint);
    }

    /// <summary>
    /// Stores a circular arc part result by calling three helpers in a fixed order: the centre
    /// point, then the arc, then the objects every curve kind shares. Nothing is returned, so a
    /// caller reads the part back through one of the getters below to get the stored form.
    /// </summary>
    public void setLoadSuperpositionCircularArcPartResult(LoadSuperpositionCircularArcPartResult result) {
      createCentrePointOfCircularArcIfNotAlreadyThere(result);
      createCircularArcIfNotAlreadyThere(result);
      createCommonLoadSuperpositionCurvePartObjectsIfNotAlreadyThere(result);
    }
    /// <summary>
    /// Follows the straight-line chain, but an arc also needs its centre point. The centre point is
    /// resolved first from the curve's centre point id, and a missing one returns null. It is
    /// passed to the constructor as the last argument, after the end point.
    /// </summary>
    public LoadSuperpositionCircularArcPartResult getLoadSuperpositionCircularArcPartResultByPartNumber(int loadSuperpositionNumber, int curveNumber, int partNumber) {
      CircularArc curve = getCurveByCurveNumber<CircularArc>(curveNumber);
      if (curve == null) return null;
      Point centrePoint = getPointByPointNumber(curve.CentrePointId);
      if (centrePoint == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionCircularArcPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, centrePoint);
    }
    /// <summary>
    /// Circular arc counterpart of the start-position lookup. The centre, start and end points are
    /// resolved in the same order as in the part-number variant, and only the final part selection
    /// differs.
    /// </summary>
    public LoadSuperpositionCircularArcPartResult getLoadSuperpositionCircularArcPartResultByPartXStartPosition(int loadSuperpositionNumber, int curveNumber, double partXStartPosition) {
      CircularArc curve = getCurveByCurveNumber<CircularArc>(curveNumber);
      if (curve == null) return null;
      Point centrePoint = getPointByPointNumber(curve.CentrePointId);
      if (centrePoint == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionCircularArcPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, centrePoint);
    }
    
    /// <summary>
    /// Uses the same three-step order as the circular arc setter, with the elliptical arc's own
    /// helpers for its centre point and the curve. The shared-objects helper is the same one every
    /// setter here calls last.
    /// </summary>
    public void setLoadSuperpositionEllipticalArcPartResult(LoadSuperpositionEllipticalArcPartResult eapResult) {
      createCentrePointOfEllipticalArcIfNotAlreadyThere(eapResult);
      createEllipticalArcIfNotAlreadyThere(eapResult);
      createCommonLoadSuperpositionCurvePartObjectsIfNotAlreadyThere(eapResult);
    }
    /// <summary>
    /// Mirrors the circular arc getter except for the curve kind requested and the result type
    /// built. The centre point is still resolved before the start and end points and is passed last
    /// to the constructor.
    /// </summary>
    public LoadSuperpositionEllipticalArcPartResult getLoadSuperpositionEllipticalArcPartResultByPartNumber(int loadSuperpositionNumber, int curveNumber, int partNumber) {
      EllipticalArc curve = getCurveByCurveNumber<EllipticalArc>(curveNumber);
      if (curve == null) return null;
      Point centrePoint = getPointByPointNumber(curve.CentrePointId);
      if (centrePoint == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionEllipticalArcPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, centrePoint);
    }
    /// <summary>
    /// Elliptical arc lookup by start position. Every step before the part selection matches the
    /// part-number variant above, including the null return at the first missing record.
    /// </summary>
    public LoadSuperpositionEllipticalArcPartResult getLoadSuperpositionEllipticalArcPartResultByPartXStartPosition(int loadSuperpositionNumber, int curveNumber, double partXStartPosition) {
      EllipticalArc curve = getCurveByCurveNumber<EllipticalArc>(curveNumber);
      if (curve == null) return null;
      Point centrePoint = getPointByPointNumber(curve.CentrePointId);
      if (centrePoint == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionEllipticalArcPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, centrePoint);
    }

    /// <summary>
    /// A quadratic parabola has one extra defining point, point 2, which is created before the
    /// curve itself. The shared objects follow as the last step, as in the arc setters.
    /// </summary>
    public void setLoadSuperpositionQuadraticParabolaPartResult(LoadSuperpositionQuadraticParabolaPartResult qppResult) {
      createPoint2OfQuadraticParabolaIfNotAlreadyThere(qppResult);
      createQuadraticParabolaIfNotAlreadyThere(qppResult);
      createCommonLoadSuperpositionCurvePartObjectsIfNotAlreadyThere(qppResult);
    }
    /// <summary>
    /// Point 2 is resolved before the start and end points. It is passed to the constructor last,
    /// after the end point, where the arc getters pass the centre point.
    /// </summary>
    public LoadSuperpositionQuadraticParabolaPartResult getLoadSuperpositionQuadraticParabolaPartResultByPartNumber(int loadSuperpositionNumber, int curveNumber, int partNumber) {
      QuadraticParabola curve = getCurveByCurveNumber<QuadraticParabola>(curveNumber);
      if (curve == null) return null;
      Point point2 = getPointByPointNumber(curve.Point2Id);
      if (point2 == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionQuadraticParabolaPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, point2);
    }
    /// <summary>
    /// Quadratic parabola lookup by start position. Point 2, the start point and the end point must
    /// all exist, or null is returned before any result record is read.
    /// </summary>
    public LoadSuperpositionQuadraticParabolaPartResult getLoadSuperpositionQuadraticParabolaPartResultByPartXStartPosition(int loadSuperpositionNumber, int curveNumber, double partXStartPosition) {
      QuadraticParabola curve = getCurveByCurveNumber<QuadraticParabola>(curveNumber);
      if (curve == null) return null;
      Point point2 = getPointByPointNumber(curve.Point2Id);
      if (point2 == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionQuadraticParabolaPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, point2);
    }

    /// <summary>
    /// A cubic parabola has two extra defining points, so point 2 and point 3 are each created, in
    /// that order, before the curve and the shared objects.
    /// </summary>
    public void setLoadSuperpositionCubicParabolaPartResult(LoadSuperpositionCubicParabolaPartResult cppResult) {
      createPoint2OfCubicParabolaIfNotAlreadyThere(cppResult);
      createPoint3OfCubicParabolaIfNotAlreadyThere(cppResult);
      createCubicParabolaIfNotAlreadyThere(cppResult);
      createCommonLoadSuperpositionCurvePartObjectsIfNotAlreadyThere(cppResult);
    }
    /// <summary>
    /// Needs four points in total: point 2, point 3, the start point and the end point. If any one
    /// of them is missing, the method returns null. Points 2 and 3 go to the constructor after the
    /// end point, in that order.
    /// </summary>
    public LoadSuperpositionCubicParabolaPartResult getLoadSuperpositionCubicParabolaPartResultByPartNumber(int loadSuperpositionNumber, int curveNumber, int partNumber) {
      CubicParabola curve = getCurveByCurveNumber<CubicParabola>(curveNumber);
      if (curve == null) return null;
      Point point2 = getPointByPointNumber(curve.Point2Id);
      if (point2 == null) return null;
      Point point3 = getPointByPointNumber(curve.Point3Id);
      if (point3 == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionCubicParabolaPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, point2, point3);
    }
    /// <summary>
    /// Cubic parabola lookup by start position. It resolves the same four points in the same order
    /// as the part-number variant, so a missing point ends the lookup before any result record is
    /// read.
    /// </summary>
    public LoadSuperpositionCubicParabolaPartResult getLoadSuperpositionCubicParabolaPartResultByPartXStartPosition(int loadSuperpositionNumber, int curveNumber, double partXStartPosition) {
      CubicParabola curve = getCurveByCurveNumber<CubicParabola>(curveNumber);
      if (curve == null) return null;
      Point point2 = getPointByPointNumber(curve.Point2Id);
      if (point2 == null) return null;
      Point point3 = getPointByPointNumber(curve.Point3Id);
      if (point3 == null) return null;
      Point startPoint = getPointByPointNumber(curve.StartPointId);
      if (startPoint == null) return null;
      Point endPoint = getPointByPointNumber(curve.EndPointId);
      if (endPoint == null) return null;
      LoadSuperposition xmlLoadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (xmlLoadSuperposition == null) return null;
      CurveSupport xmlCurveSupport = getCurveSupportByCurveNumber(curveNumber);
      if (xmlCurveSupport == null) return null;
      LoadSuperpositionResult loadSuperpositionResult = getLoadSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
      if (loadSuperpositionResult == null) return null;
      CurveResult curveResult = getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, loadSuperpositionResult);
      if (curveResult == null) return null;
      PartTheory1stPlusDelta2ndOrder part = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
      if (part == null) return null;
      return new LoadSuperpositionCubicParabolaPartResult(xmlLoadSuperposition, curve, xmlCurveSupport, part, startPoint, endPoint, point2, point3);
    }    
  }
}
