/*
 * Stores and reads per-part load case results for straight lines, circular arcs, elliptical arcs
 * and quadratic and cubic parabolas in the xmlDatabase held by XmlRepository. Each setter splits
 * an incoming result object into its geometry. It first adds any defining point the curve refers
 * to (a centre, Point2 or Point3), then the curve record, and then hands the object to
 * createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere for the shared load case records. The
 * shown create methods only add records and never change an existing one. Each getter walks the
 * other way, from the curve and its points through the load case, support and results down to one
 * first-order part, and builds a fresh result object from them. Any lookup that finds nothing
 * makes the getter return null.
 */
using System.IO;
using System.Xml.Serialization;

using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCaseResults;
using SolreVex.Tools;
using System.Linq;

namespace SolreVex.LoadTransferCore.Repository
{
    public partial class XmlRepository : ILoadTransferRepository
    {
        // ===================================================================================================================================================================

        // Straight Line Slender Pile Load Case Results

        /// <summary>
        /// Surely this could be derived from the File Name passed in to the Load Transfer Parser, but who am I to assume anything
        /// </summary>
        /// <param name="loadCaseNumber"></param>
        /// <param name="curveNumber"></param>
        /// <param name="partXStartPosition"></param>
        /// <returns>Coordinates for specified LoadCaseStraightLinePartResult</returns>
        public LoadCaseStraightLinePartResult getLoadCaseStraightLinePartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition)
        {
            // Geometry is resolved first: the curve by number, then its start and end points by
            // the ids stored on that curve record. Each step returns null as soon as a lookup
            // yields null, so the caller gets null without learning which record was missing.
            StraightLine sl = getCurveByCurveNumber<StraightLine>(curveNumber);
            if (sl == null) return null;

            Point slStart = getPointByPointNumber(sl.StartPointId);
            if (slStart == null) return null;

            Point slEnd = getPointByPointNumber(sl.EndPointId);
            if (slEnd == null) return null;

            // After the geometry come the load case records. The curve support is looked up by
            // curve number alone, not by load case. The curve result can only be searched once
            // loadCaseResult is known, and the part only once curveResult is known, so these three
            // steps must keep this order.
            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            // The part is picked from curveResult by its start position along the curve, not by
            // part number. How a double position is matched against the stored parts is decided by
            // the helper.
            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part1stOrderTheory == null) return null;

            // Nothing is written here; the returned object is built from the looked-up records.
            // The start and end Point records are passed alongside the curve, so the result
            // carries coordinates, while the curve itself holds only point ids.
            return new LoadCaseStraightLinePartResult(loadCase, sl, curveSupport, part1stOrderTheory, slStart, slEnd);
        }

        // ===================================================================================================================================================================

        // Circular Arc Load Case Results

        public void setLoadCaseCircularArcPartResult(LoadCaseCircularArcPartResult capResult)
        {
            // The centre point is added before the arc that refers to it by CentrePointId, and
            // both are added before the shared objects. Each shown step checks before adding, so
            // calling this twice with the same result adds nothing new on the second call.
            createCentrePointOfCircularArcIfNotAlreadyThere(capResult);
            createCircularArcIfNotAlreadyThere(capResult);
            createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere(capResult);
        }

        /// <summary>
        /// Adds the centre point only if no point with that number exists. If one does, the
        /// coordinates in capResult are ignored. For example, with point 7 stored at (0,0,0), a
        /// later result whose CentrePointId is 7 and whose centre is (1,2,3) leaves point 7 at
        /// (0,0,0).
        /// </summary>
        private void createCentrePointOfCircularArcIfNotAlreadyThere(ICircularArc capResult)
        {
            // Create centrePoint point if it does not already exist
            Point centrePoint = xmlDatabase.Points.Where(pt => pt.PointNumber == capResult.CentrePointId)
              .SingleOrDefault();

            // SingleOrDefault gives null when no point has this number and throws
            // InvalidOperationException if two points share it. Point numbers must therefore stay
            // unique for this lookup to work.
            if (centrePoint == null) {
                centrePoint = new Point();
                centrePoint.PointNumber = capResult.CentrePointId;
                centrePoint.X = capResult.CentrePointX;
                centrePoint.Y = capResult.CentrePointY;
                centrePoint.Z = capResult.CentrePointZ;
                xmlDatabase.Points.Add(centrePoint);
            }
        }

        /// <summary>
        /// A match needs both CurveType.CircularArc and the curve number, so a curve of another
        /// type with the same number does not stop a new arc from being added. The arc stores only
        /// point ids; the getters resolve them back to Point records and return null if any is
        /// absent.
        /// </summary>
        private void createCircularArcIfNotAlreadyThere(ICircularArc result)
        {
            // Create circular arc if it does not already exist
            CircularArc circularArc = xmlDatabase.Curves.Where(ca => ca.CurveType == CurveType.CircularArc && ca.CurveNumber == result.CurveNumber)
                .SingleOrDefault() as CircularArc;
            // The as cast gives null when nothing matched. An arc that already exists is left as
            // it is, so a later result with a different CurveName or different point ids does not
            // update it.
            if (circularArc == null) {
                circularArc = new CircularArc();
                circularArc.CurveNumber = result.CurveNumber;
                circularArc.CurveName = result.CurveName;
                circularArc.StartPointId = result.StartPointId;
                circularArc.EndPointId = result.EndPointId;
                circularArc.CentrePointId = result.CentrePointId;
                xmlDatabase.Curves.Add(circularArc);
            }
        }

        /// <summary>
        /// Surely this could be derived from the File Name passed in to the Load Transfer Parser, but who am I to assume anything
        /// </summary>
        /// <param name="loadCaseNumber"></param>
        /// <param name="curveNumber"></param>
        /// <param name="partNumber"></param>
        /// <returns>Coordinates for specified LoadCaseCircularArcPartResult</returns>
        public LoadCaseCircularArcPartResult getLoadCaseCircularArcPartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber)
        {
            // This is the same chain as for the straight line, with one more point: the centre is
            // fetched by CentrePointId before the start and end points. The centre point is the
            // extra argument passed at the end of the result constructor.
            CircularArc ca = getCurveByCurveNumber<CircularArc>(curveNumber);
            if (ca == null) return null;

            Point caCentre = getPointByPointNumber(ca.CentrePointId);
            if (caCentre == null) return null;

            Point caStart = getPointByPointNumber(ca.StartPointId);
            if (caStart == null) return null;

            Point caEnd = getPointByPointNumber(ca.EndPointId);
            if (caEnd == null) return null;

            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            // Here the part is chosen by its part number within curveResult instead of by start
            // position. The other lookups match the position-based overload below.
            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part1stOrderTheory == null) return null;

            return new LoadCaseCircularArcPartResult(loadCase, ca, curveSupport, part1stOrderTheory, caStart, caEnd, caCentre);
        }

        /// <summary>
        /// This is the same lookup chain as the part-number overload above. Only the final part
        /// selection differs: it uses the part's start x position.
        /// </summary>
        public LoadCaseCircularArcPartResult getLoadCaseCircularArcPartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition)
        {
            CircularArc ca = getCurveByCurveNumber<CircularArc>(curveNumber);
            if (ca == null) return null;

            Point caCentre = getPointByPointNumber(ca.CentrePointId);
            if (caCentre == null) return null;

            Point caStart = getPointByPointNumber(ca.StartPointId);
            if (caStart == null) return null;

            Point caEnd = getPointByPointNumber(ca.EndPointId);
            if (caEnd == null) return null;

            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part1stOrderTheory == null) return null;

            return new LoadCaseCircularArcPartResult(loadCase, ca, curveSupport, part1stOrderTheory, caStart, caEnd, caCentre);
        }

        // ===================================================================================================================================================================

        // Elliptical Arc Load Case Results

        public void setLoadCaseEllipticalArcPartResult(LoadCaseEllipticalArcPartResult eapResult)
        {
            // This follows the same order as the circular arc setter. The centre point comes
            // first, then the elliptical arc that refers to it, then the shared load case objects.
            createCentrePointOfEllipticalArcIfNotAlreadyThere(eapResult);
            createEllipticalArcIfNotAlreadyThere(eapResult);
            createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere(eapResult);
        }

        /// <summary>
        /// The rule is the same as for the circular arc centre. The point is added only when its
        /// number is unused, and an existing point keeps its coordinates whatever eapResult
        /// carries.
        /// </summary>
        private void createCentrePointOfEllipticalArcIfNotAlreadyThere(IEllipticalArc eapResult)
        {
            // Create centrePoint point if it does not already exist
            Point centrePoint = xmlDatabase.Points.Where(pt => pt.PointNumber == eapResult.CentrePointId)
              .SingleOrDefault();

            if (centrePoint == null) {
                centrePoint = new Point();
                centrePoint.PointNumber = eapResult.CentrePointId;
                centrePoint.X = eapResult.CentrePointX;
                centrePoint.Y = eapResult.CentrePointY;
                centrePoint.Z = eapResult.CentrePointZ;
                xmlDatabase.Points.Add(centrePoint);
            }
        }

        /// <summary>
        /// Unlike the circular arc, the elliptical arc record also stores StartAngle and EndAngle.
        /// Because an existing curve is never updated, the angles stay as given by the first result
        /// written for that curve number.
        /// </summary>
        private void createEllipticalArcIfNotAlreadyThere(IEllipticalArc eapResult)
        {
            // Create elliptical arc if it does not already exist
            EllipticalArc ellipticalArc = xmlDatabase.Curves.Where(ea => ea.CurveType == CurveType.EllipticalArc && ea.CurveNumber == eapResult.CurveNumber)
                .SingleOrDefault() as EllipticalArc;
            // The type and number must both match, as for the circular arc. A matched curve that
            // is not an EllipticalArc instance also yields null from the as cast.
            if (ellipticalArc == null) {
                ellipticalArc = new EllipticalArc();
                ellipticalArc.CurveNumber = eapResult.CurveNumber;
                ellipticalArc.CurveName = eapResult.CurveName;
                ellipticalArc.StartPointId = eapResult.StartPointId;
                ellipticalArc.EndPointId = eapResult.EndPointId;
                ellipticalArc.CentrePointId = eapResult.CentrePointId;
                ellipticalArc.StartAngle = eapResult.StartAngle;
                ellipticalArc.EndAngle = eapResult.EndAngle;
                xmlDatabase.Curves.Add(ellipticalArc);
            }
        }

        /// <summary>
        /// Surely this could be derived from the File Name passed in to the Load Transfer Parser, but who am I to assume anything
        /// </summary>
        /// <param name="loadCaseNumber"></param>
        /// <param name="curveNumber"></param>
        /// <param name="partNumber"></param>
        /// <returns>Coordinates for specified LoadCaseEllipticalArcPartResult</returns>
        public LoadCaseEllipticalArcPartResult getLoadCaseEllipticalArcPartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber)
        {
            // The curve, the centre, start and end points, the load case, the support, the load
            // case result, the curve result and the part by number are looked up in turn. The
            // first null ends the method with null.
            EllipticalArc ea = getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (ea == null) return null;

            Point eaCentre = getPointByPointNumber(ea.CentrePointId);
            if (eaCentre == null) return null;

            Point eaStart = getPointByPointNumber(ea.StartPointId);
            if (eaStart == null) return null;

            Point eaEnd = getPointByPointNumber(ea.EndPointId);
            if (eaEnd == null) return null;

            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part1stOrderTheory == null) return null;

            return new LoadCaseEllipticalArcPartResult(loadCase, ea, curveSupport, part1stOrderTheory, eaStart, eaEnd, eaCentre);
        }

        /// <summary>
        /// This mirrors the part-number getter above, but selects the part by its start x position.
        /// All earlier lookups and their null exits are the same.
        /// </summary>
        public LoadCaseEllipticalArcPartResult getLoadCaseEllipticalArcPartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition)
        {
            EllipticalArc ea = getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (ea == null) return null;

            Point eaCentre = getPointByPointNumber(ea.CentrePointId);
            if (eaCentre == null) return null;

            Point eaStart = getPointByPointNumber(ea.StartPointId);
            if (eaStart == null) return null;

            Point eaEnd = getPointByPointNumber(ea.EndPointId);
            if (eaEnd == null) return null;

            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part1stOrderTheory == null) return null;

            return new LoadCaseEllipticalArcPartResult(loadCase, ea, curveSupport, part1stOrderTheory, eaStart, eaEnd, eaCentre);
        }

        // ===================================================================================================================================================================

        // Quadratic Parabola Load Case Results

        public void setLoadCaseQuadraticParabolaPartResult(LoadCaseQuadraticParabolaPartResult qppResult)
        {
            // A quadratic parabola is defined by its start and end points plus Point2. Point2 is
            // added to the points before the curve that refers to it by id, then the shared
            // objects follow.
            createPoint2OfQuadraticParabolaIfNotAlreadyThere(qppResult);
            createQuadraticParabolaIfNotAlreadyThere(qppResult);
            createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere(qppResult);
        }

        /// <summary>
        /// Point2 is added only if no point has its number. Otherwise the stored coordinates win
        /// over Point2X, Point2Y and Point2Z from qppResult.
        /// </summary>
        private void createPoint2OfQuadraticParabolaIfNotAlreadyThere(IQuadraticParabola qppResult)
        {
            // Create point2 point if it does not already exist
            Point point2 = xmlDatabase.Points.Where(pt => pt.PointNumber == qppResult.Point2Id)
              .SingleOrDefault();

            if (point2 == null) {
                point2 = new Point();
                point2.PointNumber = qppResult.Point2Id;
                point2.X = qppResult.Point2X;
                point2.Y = qppResult.Point2Y;
                point2.Z = qppResult.Point2Z;
                xmlDatabase.Points.Add(point2);
            }
        }

        /// <summary>
        /// Besides the shared ids, only Point2Id is stored on the curve. Its coordinates live
        /// solely in the Point record created just before this method runs.
        /// </summary>
        private void createQuadraticParabolaIfNotAlreadyThere(IQuadraticParabola qppResult)
        {
            // Create quadratic parabola if it does not already exist
            QuadraticParabola quadraticParabola = xmlDatabase.Curves.Where(ea => ea.CurveType == CurveType.QuadraticParabola && ea.CurveNumber == qppResult.CurveNumber)
                .SingleOrDefault() as QuadraticParabola;
            if (quadraticParabola == null) {
                quadraticParabola = new QuadraticParabola();
                quadraticParabola.CurveNumber = qppResult.CurveNumber;
                quadraticParabola.CurveName = qppResult.CurveName;
                quadraticParabola.StartPointId = qppResult.StartPointId;
                quadraticParabola.EndPointId = qppResult.EndPointId;
                quadraticParabola.Point2Id = qppResult.Point2Id;
                xmlDatabase.Curves.Add(quadraticParabola);
            }
        }

        /// <summary>
        /// Surely this could be derived from the File Name passed in to the Load Transfer Parser, but who am I to assume anything
        /// </summary>
        /// <param name="loadCaseNumber"></param>
        /// <param name="curveNumber"></param>
        /// <param name="partNumber"></param>
        /// <returns>Coordinates for specified LoadCaseQuadraticParabolaPartResult</returns>
        public LoadCaseQuadraticParabolaPartResult getLoadCaseQuadraticParabolaPartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber)
        {
            // Same chain as the arc getters, with Point2 taking the place of the centre point. A
            // missing Point2 record returns null like any other missing lookup.
            QuadraticParabola qp = getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (qp == null) return null;

            // The point referenced by Point2Id is held in qpCentre and passed as the last
            // constructor argument. That is the same position in which the arc getters pass their
            // centre point.
            Point qpCentre = getPointByPointNumber(qp.Point2Id);
            if (qpCentre == null) return null;

            Point qpStart = getPointByPointNumber(qp.StartPointId);
            if (qpStart == null) return null;

            Point qpEnd = getPointByPointNumber(qp.EndPointId);
            if (qpEnd == null) return null;

            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (part1stOrderTheory == null) return null;

            return new LoadCaseQuadraticParabolaPartResult(loadCase, qp, curveSupport, part1stOrderTheory, qpStart, qpEnd, qpCentre);
        }

        /// <summary>
        /// Identical to the part-number getter above except that the part is selected by its start
        /// x position.
        /// </summary>
        public LoadCaseQuadraticParabolaPartResult getLoadCaseQuadraticParabolaPartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition)
        {
            QuadraticParabola qp = getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (qp == null) return null;

            Point qpCentre = getPointByPointNumber(qp.Point2Id);
            if (qpCentre == null) return null;

            Point qpStart = getPointByPointNumber(qp.StartPointId);
            if (qpStart == null) return null;

            Point qpEnd = getPointByPointNumber(qp.EndPointId);
            if (qpEnd == null) return null;

            LoadCase loadCase = getLoadCaseByLoadCaseNumber(loadCaseNumber);
            if (loadCase == null) return null;

            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) return null;

            LoadCaseResult loadCaseResult = getLoadCaseResultByLoadCaseNumber(loadCaseNumber);
            if (loadCaseResult == null) return null;

            CurveResult curveResult = getCurveResultFromLoadCaseResultByCurveNumber(curveNumber, loadCaseResult);
            if (curveResult == null) return null;

            PartTheory1stOrder part1stOrderTheory = getPart1stOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (part1stOrderTheory == null) return null;

            return new LoadCaseQuadraticParabolaPartResult(loadCase, qp, curveSupport, part1stOrderTheory, qpStart, qpEnd, qpCentre);
        }

        // ===================================================================================================================================================================

        // Cubic Parabola Load Case Results

        public void setLoadCaseCubicParabolaPartResult(LoadCaseCubicParabolaPartResult cppResult)
        {
            // A cubic parabola needs two extra defining points, Point2 and Point3, and both are
            // added before the curve that refers to them by id. The shared load case objects are
            // added last.
            createPoint2OfCubicParabolaIfNotAlreadyThere(cppResult);
            createPoint3OfCubicParabolaIfNotAlreadyThere(cppResult);
            createCubicParabolaIfNotAlreadyThere(cppResult);
            createCommonLoadCaseCurvePartObjectsIfNotAlreadyThere(cppResult);
        }

        /// <summary>
        /// Point2 is added only if its number is unused. A point that already has the number keeps
        /// its coordinates, and the X, Y and Z values from cppResult are then dropped.
        /// </summary>
        private void createPoint2OfCubicParabolaIfNotAlreadyThere(ICubicParabola cppResult)
        {
            // Create point2 point if it does not already exist
            Point point2 = xmlDatabase.Points.Where(pt => pt.PointNumber == cppResult.Point2Id)
              .SingleOrDefault();

            if (point2 == null) {
                point2 = new Point();
                point2.PointNumber = cppResult.Point2Id;
                point2.X = cppResult.Point2X;
                point2.Y = cppResult.Point2Y;
                point2.Z = cppResult.Point2Z;
                xmlDatabase.Points.Add(point2);
            }
        }

        /// <summary>
        /// This works like Point2, keyed by Point3Id. If Point2Id and Point3Id are equal, the
        /// Point2 step has already created the point, so this one adds nothing and Point3's
        /// coordinates are not stored.
        /// </summary>
        private void createPoint3OfCubicParabolaIfNotAlreadyThere(ICubicParabola cppResult)
        {
            // Create point3 point if it does not already exist
            Point point3 = xmlDatabase.Points.Where(pt => pt.PointNumber == cppResult.Point3Id)
              .SingleOrDefault();

            if (point3 == null) {
                point3 = new Point();
                point3.PointNumber = cppResult.Point3Id;
                point3.X = cppResult.Point3X;
                point3.Y = cppResult.Point3Y;
                point3.Z = cppResult.Point3Z;
                xmlDatabase.Points.Add(point3);
            }
        }

        /// <summary>
        /// The match needs CurveType.CubicParabola and the curve number. The new record keeps both
        /// Point2Id and Point3Id along with the start and end ids and the name from the first
        /// result written.
        /// </summary>
        private void createCubicParabolaIfNotAlreadyThere(ICubicParabola cppResult)
        {
            // Create cubic parabola if it does not already exist
            CubicParabola cubicParabola = xmlDatabase.Curves.Where(ea => ea.CurveType == CurveType.CubicParabola && ea.CurveNumber == cppResult.CurveNumber)
                .SingleOrDefault() as CubicParabola;
            if (cubicParabola == null) {
                cubicParabola = new CubicParabola();
                cubicParabola.CurveNumber = cppResult.CurveNumber;
                cubicParabola.CurveName = cppResult.CurveName;
                cubicParabola.StartPointId = cppResult.StartPointId;
                cubicParabola.EndPointId = cppResult.EndPointId;
                cubicParabola.Point2Id = cppResult.Point2Id;
                cubicParabola.Point3Id = cppResult.Point3Id;
                xmlDatabase.Curves.Add(cubicParabola);
            }
        }
    }
}
