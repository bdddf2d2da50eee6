/*
 * Reads and writes foundation design results in the in-memory XML database: combination results
 * for the parts of typed curves, and superposition results for points. Each getter builds its
 * result by walking a fixed chain of lookups. It resolves the typed curve, the curve's defining
 * points, the load combination, the curve support, the stored combination result, the curve result
 * inside it and finally the part. It returns null at the first link that is missing. Each
 * curve-part setter creates the curve's extra points first, then the curve, then calls a shared
 * helper. The point setter files a point result under its superposition result, creating that
 * record when needed.
 */
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;
using SolreVex.Tools;
using System.Linq;
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Repository {
    public partial class XmlRepository : ILoadTransferRepository {

        /// <summary>
        /// Returns the straight-line part chosen by its part number, or null if any record in the
        /// chain is missing. All lookups key on the two numbers passed in, so a partly filled
        /// result is never built.
        /// </summary>
        public FoundationDesignCombinationStraightLinePartResult getFoundationDesignCombinationStraightLinePartResultByPartNumber(int loadCombinationNumber, int curveNumber, int partNumber) {
            // The curve is requested as a StraightLine. A null here returns at once, before any
            // point or result collection is read.
            StraightLine sl = getCurveByCurveNumber<StraightLine>(curveNumber);
            if (sl == null) { return null; }
            // The start and end points are found through the ids stored on the curve, not through
            // the curve number. A curve whose point records are absent therefore yields null.
            DatabaseRepresentation.Point slPtStart = getPointByPointNumber(sl.StartPointId);
            if (slPtStart == null) { return null; }
            DatabaseRepresentation.Point slPtEnd = getPointByPointNumber(sl.EndPointId);
            if (slPtEnd == null) { return null; }
            // The load combination definition and its stored result are two separate lookups on
            // the same number. Both must exist for a result to be returned.
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            // The curve support is looked up by curve number and is required. A curve with results
            // but no support record yields null.
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            // Reads from the foundation design combination results through the private helper
            // below, not from any other result collection.
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            // The part is picked by its number within this one curve's result, so part numbers
            // only need to be unique per curve.
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, cResult);
            if (partTh == null) { return null; }
            // Argument order is combination, curve, support, part, start point, end point.
            // Swapping the two points would pass them into the constructor reversed.
            return new FoundationDesignCombinationStraightLinePartResult(loadCombination, sl, curveSupport, partTh, slPtStart, slPtEnd);
        }

        /// <summary>
        /// SingleOrDefault returns null when no entry has the number and throws
        /// InvalidOperationException when two or more do. Load combination numbers must therefore
        /// be unique in this collection. Callers above only handle the null case.
        /// </summary>
        private LoadCombinationResult getFoundationDesignCombinationResultByLoadCombinationNumber(int loadCombinationNumber) {
            return (from lcr in xmlDatabase.FoundationDesignCombinationResults
                    where lcr.LoadCombinationNumber == loadCombinationNumber
                    select lcr).SingleOrDefault();
        }

        /// <summary>
        /// Same chain as the by-number variant, except the part is chosen by its start position
        /// along the curve. How a double position is matched against stored parts is decided by
        /// getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition.
        /// </summary>
        public FoundationDesignCombinationStraightLinePartResult getFoundationDesignCombinationStraightLinePartResultByPartXStartPosition(int loadCombinationNumber, int curveNumber, double partXStartPosition) {
            StraightLine sl = getCurveByCurveNumber<StraightLine>(curveNumber);
            if (sl == null) { return null; }
            DatabaseRepresentation.Point slPtStart = getPointByPointNumber(sl.StartPointId);
            if (slPtStart == null) { return null; }
            DatabaseRepresentation.Point slPtEnd = getPointByPointNumber(sl.EndPointId);
            if (slPtEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            // A position that matches no part of this curve ends the lookup with null, even when
            // the curve and combination exist.
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, cResult);
            if (partTh == null) { return null; }
            return new FoundationDesignCombinationStraightLinePartResult(loadCombination, sl, curveSupport, partTh, slPtStart, slPtEnd);
        }

        /// <summary>
        /// Stores a circular arc part result in three ordered steps. The centre point is created
        /// first and the arc second, so that the arc's records exist before the shared helper
        /// creates the objects common to every curve type.
        /// </summary>
        public void setFoundationDesignCombinationCircularArcPartResult(FoundationDesignCombinationCircularArcPartResult result) {
            createCentrePointOfCircularArcIfNotAlreadyThere(result);
            createCircularArcIfNotAlreadyThere(result);
            createCommonFoundationDesignCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// The loadCaseNumber parameter is used as the load combination number, both for the
        /// definition and for the stored result.
        /// </summary>
        public FoundationDesignCombinationCircularArcPartResult getFoundationDesignCombinationCircularArcPartResultByPartNumber(int loadCaseNumber, int curveNumber, int partNumber) {
            CircularArc ca = getCurveByCurveNumber<CircularArc>(curveNumber);
            if (ca == null) { return null; }
            // An arc needs three points: centre, start and end. The centre is resolved first, but
            // a missing point of any of the three returns null.
            DatabaseRepresentation.Point pt0Centre = getPointByPointNumber(ca.CentrePointId);
            if (pt0Centre == null) { return null; }
            DatabaseRepresentation.Point pt0Start = getPointByPointNumber(ca.StartPointId);
            if (pt0Start == null) { return null; }
            DatabaseRepresentation.Point pt0End = getPointByPointNumber(ca.EndPointId);
            if (pt0End == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCaseNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCaseNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, cResult);
            if (partTh == null) { return null; }
            // The centre point is passed last to the constructor, after start and end, although it
            // was looked up first.
            return new FoundationDesignCombinationCircularArcPartResult(loadCombination, ca, curveSupport, partTh, pt0Start, pt0End, pt0Centre);
        }

        /// <summary>
        /// Position-based twin of the arc getter above. Only the final part selection differs;
        /// loadCaseNumber again serves as the load combination number.
        /// </summary>
        public FoundationDesignCombinationCircularArcPartResult getFoundationDesignCombinationCircularArcPartResultByPartXStartPosition(int loadCaseNumber, int curveNumber, double partXStartPosition) {
            CircularArc ca = getCurveByCurveNumber<CircularArc>(curveNumber);
            if (ca == null) { return null; }
            DatabaseRepresentation.Point pt0Centre = getPointByPointNumber(ca.CentrePointId);
            if (pt0Centre == null) { return null; }
            DatabaseRepresentation.Point pt0Start = getPointByPointNumber(ca.StartPointId);
            if (pt0Start == null) { return null; }
            DatabaseRepresentation.Point pt0End = getPointByPointNumber(ca.EndPointId);
            if (pt0End == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCaseNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCaseNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            // The part is matched by start position within the curve result found for this
            // combination.
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, cResult);
            if (partTh == null) { return null; }
            return new FoundationDesignCombinationCircularArcPartResult(loadCombination, ca, curveSupport, partTh, pt0Start, pt0End, pt0Centre);
        }

        /// <summary>
        /// Same ordering as the circular arc setter: the centre point is created, then the
        /// elliptical arc, then the common curve-part objects.
        /// </summary>
        public void setFoundationDesignCombinationEllipticalArcPartResult(FoundationDesignCombinationEllipticalArcPartResult eapResult) {
            createCentrePointOfEllipticalArcIfNotAlreadyThere(eapResult);
            createEllipticalArcIfNotAlreadyThere(eapResult);
            createCommonFoundationDesignCombinationCurvePartObjectsIfNotAlreadyThere(eapResult);
        }

        /// <summary>
        /// Returns an elliptical arc part by part number. It requires the centre, start and end
        /// points, the combination, the support and the stored part, with null on the first absent
        /// one.
        /// </summary>
        public FoundationDesignCombinationEllipticalArcPartResult getFoundationDesignCombinationEllipticalArcPartResultByPartNumber(int loadCombinationNumber, int curveNumber, int partNumber) {
            EllipticalArc ea = getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (ea == null) { return null; }
            DatabaseRepresentation.Point ptCentre = getPointByPointNumber(ea.CentrePointId);
            if (ptCentre == null) { return null; }
            DatabaseRepresentation.Point ptStart = getPointByPointNumber(ea.StartPointId);
            if (ptStart == null) { return null; }
            DatabaseRepresentation.Point ptEnd = getPointByPointNumber(ea.EndPointId);
            if (ptEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, cResult);
            if (partTh == null) { return null; }
            // Centre point goes last in the constructor call, matching the circular arc layout.
            return new FoundationDesignCombinationEllipticalArcPartResult(loadCombination, ea, curveSupport, partTh, ptStart, ptEnd, ptCentre);
        }

        /// <summary>
        /// Position-based variant of the elliptical arc getter. The lookup chain is identical up to
        /// the final part selection.
        /// </summary>
        public FoundationDesignCombinationEllipticalArcPartResult getFoundationDesignCombinationEllipticalArcPartResultByPartXStartPosition(int loadCombinationNumber, int curveNumber, double partXStartPosition) {
            EllipticalArc ea = getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (ea == null) { return null; }
            DatabaseRepresentation.Point ptCentre = getPointByPointNumber(ea.CentrePointId);
            if (ptCentre == null) { return null; }
            DatabaseRepresentation.Point ptStart = getPointByPointNumber(ea.StartPointId);
            if (ptStart == null) { return null; }
            DatabaseRepresentation.Point ptEnd = getPointByPointNumber(ea.EndPointId);
            if (ptEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, cResult);
            if (partTh == null) { return null; }
            return new FoundationDesignCombinationEllipticalArcPartResult(loadCombination, ea, curveSupport, partTh, ptStart, ptEnd, ptCentre);
        }

        /// <summary>
        /// A quadratic parabola has one extra point, Point2, which is created before the parabola
        /// itself. The common objects come last, as with the other curve types.
        /// </summary>
        public void setFoundationDesignCombinationQuadraticParabolaPartResult(FoundationDesignCombinationQuadraticParabolaPartResult result) {
            createPoint2OfQuadraticParabolaIfNotAlreadyThere(result);
            createQuadraticParabolaIfNotAlreadyThere(result);
            createCommonFoundationDesignCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Resolves Point2, then the start and end points of the parabola. Any missing one returns
        /// null before the combination is read.
        /// </summary>
        public FoundationDesignCombinationQuadraticParabolaPartResult getFoundationDesignCombinationQuadraticParabolaPartResultByPartNumber(int loadCombinationNumber, int curveNumber, int partNumber) {
            QuadraticParabola qp = getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (qp == null) { return null; }
            DatabaseRepresentation.Point ptPoint2 = getPointByPointNumber(qp.Point2Id);
            if (ptPoint2 == null) { return null; }
            DatabaseRepresentation.Point ptStart = getPointByPointNumber(qp.StartPointId);
            if (ptStart == null) { return null; }
            DatabaseRepresentation.Point ptEnd = getPointByPointNumber(qp.EndPointId);
            if (ptEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, cResult);
            if (partTh == null) { return null; }
            // Point2 is passed after start and end, in the slot the arcs use for their centre.
            return new FoundationDesignCombinationQuadraticParabolaPartResult(loadCombination, qp, curveSupport, partTh, ptStart, ptEnd, ptPoint2);
        }

        /// <summary>
        /// Position-based variant of the quadratic parabola getter.
        /// </summary>
        public FoundationDesignCombinationQuadraticParabolaPartResult getFoundationDesignCombinationQuadraticParabolaPartResultByPartXStartPosition(int loadCombinationNumber, int curveNumber, double partXStartPosition) {
            QuadraticParabola qp = getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (qp == null) { return null; }
            DatabaseRepresentation.Point ptPoint2 = getPointByPointNumber(qp.Point2Id);
            if (ptPoint2 == null) { return null; }
            DatabaseRepresentation.Point ptStart = getPointByPointNumber(qp.StartPointId);
            if (ptStart == null) { return null; }
            DatabaseRepresentation.Point ptEnd = getPointByPointNumber(qp.EndPointId);
            if (ptEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            // Only this selection differs from the by-number variant. The part is chosen by x
            // start position instead of part number.
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, cResult);
            if (partTh == null) { return null; }
            return new FoundationDesignCombinationQuadraticParabolaPartResult(loadCombination, qp, curveSupport, partTh, ptStart, ptEnd, ptPoint2);
        }

        /// <summary>
        /// A cubic parabola has two extra points. Point2 and Point3 are both created before the
        /// curve, and the common objects come last.
        /// </summary>
        public void setFoundationDesignCombinationCubicParabolaPartResult(FoundationDesignCombinationCubicParabolaPartResult result) {
            createPoint2OfCubicParabolaIfNotAlreadyThere(result);
            createPoint3OfCubicParabolaIfNotAlreadyThere(result);
            createCubicParabolaIfNotAlreadyThere(result);
            createCommonFoundationDesignCombinationCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Requires four points (Point2, Point3, start, end) plus the combination, support, stored
        /// result and part. The first missing record returns null.
        /// </summary>
        public FoundationDesignCombinationCubicParabolaPartResult getFoundationDesignCombinationCubicParabolaPartResultByPartNumber(int loadCombinationNumber, int curveNumber, int partNumber) {
            CubicParabola cp = getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (cp == null) { return null; }
            DatabaseRepresentation.Point ptPoint2 = getPointByPointNumber(cp.Point2Id);
            if (ptPoint2 == null) { return null; }
            DatabaseRepresentation.Point ptPoint3 = getPointByPointNumber(cp.Point3Id);
            if (ptPoint3 == null) { return null; }
            DatabaseRepresentation.Point ptStart = getPointByPointNumber(cp.StartPointId);
            if (ptStart == null) { return null; }
            DatabaseRepresentation.Point ptEnd = getPointByPointNumber(cp.EndPointId);
            if (ptEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, cResult);
            if (partTh == null) { return null; }
            // Constructor order is start, end, Point2, Point3, which differs from the order the
            // points were looked up in.
            return new FoundationDesignCombinationCubicParabolaPartResult(loadCombination, cp, curveSupport, partTh, ptStart, ptEnd, ptPoint2, ptPoint3);
        }

        /// <summary>
        /// Position-based variant of the cubic parabola getter. The lookups match the by-number
        /// variant except for the final part selection.
        /// </summary>
        public FoundationDesignCombinationCubicParabolaPartResult getFoundationDesignCombinationCubicParabolaPartResultByPartXStartPosition(int loadCombinationNumber, int curveNumber, double partXStartPosition) {
            CubicParabola cp = getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (cp == null) { return null; }
            DatabaseRepresentation.Point ptPoint2 = getPointByPointNumber(cp.Point2Id);
            if (ptPoint2 == null) { return null; }
            DatabaseRepresentation.Point ptPoint3 = getPointByPointNumber(cp.Point3Id);
            if (ptPoint3 == null) { return null; }
            DatabaseRepresentation.Point ptStart = getPointByPointNumber(cp.StartPointId);
            if (ptStart == null) { return null; }
            DatabaseRepresentation.Point ptEnd = getPointByPointNumber(cp.EndPointId);
            if (ptEnd == null) { return null; }
            LoadCombination loadCombination = getLoadCombinationByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombination == null) { return null; }
            CurveSupport curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null) { return null; }
            LoadCombinationResult loadCombinationResult = getFoundationDesignCombinationResultByLoadCombinationNumber(loadCombinationNumber);
            if (loadCombinationResult == null) { return null; }
            CurveResult cResult = getCurveResultFromLoadCombinationResultByCurveNumber(curveNumber, loadCombinationResult);
            if (cResult == null) { return null; }
            PartTheory1stPlusDelta2ndOrder partTh = getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, cResult);
            if (partTh == null) { return null; }
            return new FoundationDesignCombinationCubicParabolaPartResult(loadCombination, cp, curveSupport, partTh, ptStart, ptEnd, ptPoint2, ptPoint3);
        }

        /// <summary>
        /// Adds a point result under its load superposition result. First it calls helpers for the
        /// point, its support and the superposition definition, so those records are in place
        /// before any result refers to them.
        /// </summary>
        public void setFoundationDesignSuperpositionPointResult(FoundationDesignSuperpositionPointResult result) {
            createPointIfNotAlreadyThere(result);
            createPointSupportIfNotAlreadyThere(result);
            createLoadSuperpositionIfNotAlreadyThere(result);

            // Finds the stored superposition result by number. SingleOrDefault throws if two
            // entries share the number, so at most one record per superposition number must be
            // kept.
            LoadSuperpositionResult loadSuperpositionResult = (from lcr in xmlDatabase.FoundationDesignSuperpositionResults
                                                               where lcr.LoadSuperpositionNumber == result.LoadSuperpositionNumber
                                                               select lcr).SingleOrDefault();

            // No record for this superposition yet: a new one is built holding just this point's
            // result.
            if (loadSuperpositionResult == null) {

                loadSuperpositionResult = new LoadSuperpositionResult();
                loadSuperpositionResult.LoadSuperpositionNumber = result.LoadSuperpositionNumber;

                // initPointResult2ndOrder copies the values from the incoming result into the new
                // point result record.
                PointResultTheory1stPlusDelta2ndOrder pr = new PointResultTheory1stPlusDelta2ndOrder();
                initPointResult2ndOrder(result, pr);

                // The point result is attached to the new superposition record before that record
                // is added to the database collection. The collection therefore never holds an
                // empty record from this path.
                loadSuperpositionResult.PointResults.Add(pr);
                xmlDatabase.FoundationDesignSuperpositionResults.Add(loadSuperpositionResult);
            }
            else {
                // The superposition record exists, so search it for a result for this point.
                // SingleOrDefault throws if that record already holds two results for the same
                // point.
                PointResultTheory1stPlusDelta2ndOrder pointResult = (from ptRes in loadSuperpositionResult.PointResults
                                                                     where ptRes.PointNumber == result.PointNumber
                                                                     select ptRes).SingleOrDefault();

                // A point result is only added when none exists for this point; an existing one is
                // neither replaced nor updated. Example: if superposition 3 already holds results
                // for points 1 and 2, a call for point 2 changes nothing, even with new values,
                // and a call for point 5 appends one more result.
                if (pointResult == null) {
                    pointResult = new PointResultTheory1stPlusDelta2ndOrder();
                    initPointResult2ndOrder(result, pointResult);

                    loadSuperpositionResult.PointResults.Add(pointResult);
                }
            }
        }
    }
}
