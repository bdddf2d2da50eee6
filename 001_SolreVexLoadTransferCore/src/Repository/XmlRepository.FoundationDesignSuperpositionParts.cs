/*
 * Reads and writes foundation-design superposition results held in xmlDatabase, and joins them
 * with the points, curves, curve supports and load superpositions that other parts of this partial
 * class look up. Each getter resolves the objects it needs in a fixed order and returns null as
 * soon as any lookup yields null, so a result object is built only when every referenced piece
 * exists. Each setter first makes sure its curve-specific geometry exists, then the shared objects
 * (start and end points, curve support, load superposition), and finally places the part into a
 * result tree keyed first by superposition number and then by curve number. Lookups over these
 * collections use SingleOrDefault, so two entries with the same number make the query throw
 * InvalidOperationException instead of picking one.
 */
using System.Linq;
using SolreVex.LoadTransferCore.CurveTypes;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Interfaces;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;

namespace SolreVex.LoadTransferCore.Repository
{
    public partial class XmlRepository : ILoadTransferRepository
    {
        /// <summary>
        /// Combines a point, a load superposition, that superposition's stored result entry, the
        /// point's entry inside it and the point's support into one result object. Lookups run in
        /// that order and the method returns null at the first one that finds nothing. For example,
        /// with superposition 3 and point 7, if a result for 3 exists but holds no entry for point
        /// 7, the method returns null even though point 7 and superposition 3 both exist.
        /// </summary>
        public FoundationDesignSuperpositionPointResult getFoundationDesignSuperpositionPointResult(int loadSuperpositionNumber, int pointNumber)
        {
            var point = getPointByPointNumber(pointNumber);
            if (point == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            // SingleOrDefault gives null when no result carries this superposition number and
            // throws when more than one does. Finding the superposition definition above does not
            // guarantee that any result has been stored for it yet.
            var loadSuperpositionResult =
                xmlDatabase.FoundationDesignSuperpositionResults.Where(
                    lcRes => lcRes.LoadSuperpositionNumber == loadSuperpositionNumber).SingleOrDefault();
            if (loadSuperpositionResult == null)
            {
                return null;
            }

            // Only the point entries of the matching superposition result are searched, so the
            // same point number under another superposition is never picked up here.
            var pointResultTheory1stPlusDelta2ndOrder =
                loadSuperpositionResult.PointResults.Where(
                    ptRes2 => ptRes2.PointNumber == pointNumber).SingleOrDefault();

            if (pointResultTheory1stPlusDelta2ndOrder == null)
            {
                return null;
            }

            // The support is looked up last but is still required: a point that has stored results
            // but no support yields null, not a result with an empty support.
            var pointSupport = getPointSupportByPointNumber(pointNumber);
            if (pointSupport == null)
            {
                return null;
            }
            // Arguments go in the constructor's order: superposition, point, the point's result
            // entry, then its support.
            return new FoundationDesignSuperpositionPointResult(loadSuperposition, point,
                                                       pointResultTheory1stPlusDelta2ndOrder,
                                                       pointSupport);
        }

        /// <summary>
        /// Creates the straight line itself if it is absent, then hands the same result to the
        /// shared routine, which adds the endpoints, support and superposition and finally files
        /// the part under its superposition and curve.
        /// </summary>
        public void setFoundationDesignSuperpositionStraightLinePartResult(
            FoundationDesignSuperpositionStraightLinePartResult result)
        {
            createStraightLineIfNotAlreadyThere(result);
            createCommonFoundationDesignSuperpositionCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Shared final step of every curve-type setter in this file. The geometry and definition
        /// objects are created if absent, one after another; only then is the part itself inserted
        /// into the result tree, so the stored part has its start and end points, curve support and
        /// load superposition in place beside it.
        /// </summary>
        private void createCommonFoundationDesignSuperpositionCurvePartObjectsIfNotAlreadyThere(
            LoadSuperpositionCurvePartResult result)
        {
            createStartPointIfNotAlreadyThere(result);
            createEndPointIfNotAlreadyThere(result);
            createCurveSupportIfNotAlreadyThere(result);
            createLoadSuperpositionIfNotAlreadyThere(result);
            createFoundationDesignSuperpositionResultDependenciesIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Files one part into the result tree in one of three ways. If no result exists for the
        /// superposition, a new superposition result and a new curve result are created and the
        /// part goes into that curve result. If the superposition result exists but holds no curve
        /// result for this curve, only a new curve result is added. If both exist, the part is
        /// added to the existing curve result. Example: the first call for superposition 2 and
        /// curve 5 creates both levels, a second call for curve 5 appends to that curve result, and
        /// a call for curve 6 adds a sibling curve result under superposition 2.
        /// </summary>
        private void createFoundationDesignSuperpositionResultDependenciesIfNotAlreadyThere(
            LoadSuperpositionCurvePartResult result)
        {
            var loadCaseResult =
               xmlDatabase.FoundationDesignSuperpositionResults.Where(
                       lcr => lcr.LoadSuperpositionNumber == result.LoadSuperpositionNumber).
                       SingleOrDefault();

            // A null here means no result has been stored for this superposition number; a
            // duplicate number would already have thrown in SingleOrDefault above.
            if (loadCaseResult == null)
            {
                // CurveResults is used with Add straight after construction, so this path expects
                // a new LoadSuperpositionResult to come with that collection ready.
                loadCaseResult = new LoadSuperpositionResult();
                loadCaseResult.LoadSuperpositionNumber = result.LoadSuperpositionNumber;
                var curveResult = new CurveResult();
                curveResult.CurveNumber = result.CurveNumber;
                // The part is inserted before the new curve result is attached, so the curve
                // result never sits in the tree without this part.
                insertNewPartTheory1stPlusDelta2ndOrder(result, curveResult);
                loadCaseResult.CurveResults.Add(curveResult);

                // The new superposition result joins the database only once its curve result and
                // part are in place, then the method returns so the later branches are not
                // reached.
                xmlDatabase.FoundationDesignSuperpositionResults.Add(loadCaseResult);
                return;
            }
            var ncurveResult = loadCaseResult.CurveResults.Where(
                cr => cr.CurveNumber == result.CurveNumber).SingleOrDefault();

            // The superposition result exists but has no entry for this curve number yet.
            if (ncurveResult == null)
            {
                ncurveResult = new CurveResult();
                ncurveResult.CurveNumber = result.CurveNumber;
                insertNewPartTheory1stPlusDelta2ndOrder(result, ncurveResult);
                loadCaseResult.CurveResults.Add(ncurveResult);

                // Returning here keeps the part from being inserted a second time by the last step
                // below.
                return;
            }

            // Both levels already exist; whether an identical part already stored there is
            // replaced or added again is left to insertNewPartTheory1stPlusDelta2ndOrder.
            insertNewPartTheory1stPlusDelta2ndOrder(result, ncurveResult);
        }

        /// <summary>
        /// Builds a straight-line part result by walking from the curve to its endpoints, the load
        /// superposition, the curve support, the superposition's stored result, the curve's entry
        /// in it and finally the part with the given number. The first lookup that returns null
        /// ends the method with null, so callers cannot tell which link was absent.
        /// </summary>
        public FoundationDesignSuperpositionStraightLinePartResult
            getFoundationDesignSuperpositionStraightLinePartResultByPartNumber(int loadSuperpositionNumber,
                                                                               int curveNumber, int partNumber)
        {
            // The curve is requested as a StraightLine because its StartPointId and EndPointId
            // drive the next two lookups.
            var curve = this.getCurveByCurveNumber<StraightLine>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            // Endpoints are found by the ids stored on the curve, not by any argument of this
            // method.
            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            // The superposition definition is checked separately from its stored result, and both
            // have to exist for a result to be returned.
            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            // Same query as the inline ones in the point-result getter and in the dependency
            // creator, wrapped in the helper below.
            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            // The curve result is searched only inside this superposition's result, so parts of
            // the same curve under other superpositions are not seen.
            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            // The part is chosen by its number within the curve result; how that number is matched
            // is decided by the helper called here.
            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            // Constructor order: superposition, curve, support, part, then start and end points.
            return new FoundationDesignSuperpositionStraightLinePartResult(loadSuperposition, curve, curveSupport,
                                                                   partTheory1STPlusDelta2NDOrder, startPoint,
                                                                   endPoint);
        }

        /// <summary>
        /// Returns the stored result for one superposition number, or null if none is stored; more
        /// than one entry with that number makes SingleOrDefault throw.
        /// </summary>
        private LoadSuperpositionResult getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(
            int loadSuperpositionNumber)
        {
            return
                xmlDatabase.FoundationDesignSuperpositionResults.Where(
                    lcr => lcr.LoadSuperpositionNumber == loadSuperpositionNumber).SingleOrDefault();
        }

        /// <summary>
        /// Follows the same chain of lookups as the part-number variant; only the last step
        /// differs, choosing the part by its start position along the curve. Whether that double is
        /// matched exactly or within a tolerance is up to the called helper.
        /// </summary>
        public FoundationDesignSuperpositionStraightLinePartResult
            getFoundationDesignSuperpositionStraightLinePartResultByPartXStartPosition(int loadSuperpositionNumber,
                                                                                       int curveNumber,
                                                                                       double partXStartPosition)
        {
            var curve = this.getCurveByCurveNumber<StraightLine>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            // Returns the same result type as the part-number variant, so callers can use either
            // kind of lookup.
            return new FoundationDesignSuperpositionStraightLinePartResult(loadSuperposition, curve, curveSupport,
                                                                   partTheory1STPlusDelta2NDOrder, startPoint,
                                                                   endPoint);
        }

        /// <summary>
        /// The arc's centre point is created before the arc, then the shared routine adds
        /// endpoints, support, superposition and the part itself.
        /// </summary>
        public void setFoundationDesignSuperpositionCircularArcPartResult(
            FoundationDesignSuperpositionCircularArcPartResult result)
        {
            createCentrePointOfCircularArcIfNotAlreadyThere(result);
            createCircularArcIfNotAlreadyThere(result);
            createCommonFoundationDesignSuperpositionCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Despite its name, loadCaseNumber is used as a load superposition number both for the
        /// definition lookup and for the stored result lookup. The centre point is resolved before
        /// the start and end points, and any null along the chain returns null.
        /// </summary>
        public FoundationDesignSuperpositionCircularArcPartResult
            getFoundationDesignSuperpositionCircularArcPartResultByPartNumber(int loadCaseNumber, int curveNumber,
                                                                              int partNumber)
        {
            // Requested as a CircularArc so that CentrePointId is available for the next lookup.
            var curve = this.getCurveByCurveNumber<CircularArc>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            // An arc whose centre point cannot be found yields null even if the rest of its data
            // is present.
            var centrePoint = getPointByPointNumber(curve.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadCaseNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            // Same superposition result helper as the straight-line getters, keyed here by
            // loadCaseNumber.
            var foundationDesignSuperpositionResult = getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadCaseNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            // The arc result takes the centre point as its last constructor argument, after the
            // start and end points.
            return new FoundationDesignSuperpositionCircularArcPartResult(loadSuperposition, curve, curveSupport,
                                                                  partTheory1STPlusDelta2NDOrder, startPoint, endPoint,
                                                                  centrePoint);
        }

        /// <summary>
        /// Same chain as the circular-arc part-number getter, ending with a lookup by start
        /// position along the arc instead of by part number; loadCaseNumber again serves as the
        /// superposition number.
        /// </summary>
        public FoundationDesignSuperpositionCircularArcPartResult
            getFoundationDesignSuperpositionCircularArcPartResultByPartXStartPosition(int loadCaseNumber,
                                                                                      int curveNumber,
                                                                                      double partXStartPosition)
        {
            var curve = this.getCurveByCurveNumber<CircularArc>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            // The centre point is checked first, so an arc without one returns null before its
            // endpoints are looked up.
            var centrePoint = getPointByPointNumber(curve.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadCaseNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult = getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadCaseNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            // Only this final lookup differs from the part-number variant of the arc getter.
            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            return new FoundationDesignSuperpositionCircularArcPartResult(loadSuperposition, curve, curveSupport,
                                                                  partTheory1STPlusDelta2NDOrder, startPoint, endPoint,
                                                                  centrePoint);
        }

        /// <summary>
        /// Same order as the circular-arc setter: centre point, then the elliptical arc, then the
        /// shared objects and the part.
        /// </summary>
        public void setFoundationDesignSuperpositionEllipticalArcPartResult(
            FoundationDesignSuperpositionEllipticalArcPartResult eapResult)
        {
            createCentrePointOfEllipticalArcIfNotAlreadyThere(eapResult);
            createEllipticalArcIfNotAlreadyThere(eapResult);
            createCommonFoundationDesignSuperpositionCurvePartObjectsIfNotAlreadyThere(eapResult);
        }

        /// <summary>
        /// Mirrors the circular-arc part-number getter with the curve requested as an
        /// EllipticalArc; the centre point, start and end points all have to resolve for a result
        /// to be built.
        /// </summary>
        public FoundationDesignSuperpositionEllipticalArcPartResult
            getFoundationDesignSuperpositionEllipticalArcPartResultByPartNumber(int loadSuperpositionNumber,
                                                                                int curveNumber, int partNumber)
        {
            // The type argument means the curve's point ids are read from an EllipticalArc,
            // including CentrePointId.
            var curve = this.getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            var centrePoint = getPointByPointNumber(curve.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            // The centre point again comes last in the constructor, after start and end points.
            return new FoundationDesignSuperpositionEllipticalArcPartResult(loadSuperposition, curve, curveSupport,
                                                                    partTheory1STPlusDelta2NDOrder, startPoint, endPoint,
                                                                    centrePoint);
        }

        /// <summary>
        /// Same lookups as the elliptical part-number getter except for the final step, which
        /// chooses the part by its start position.
        /// </summary>
        public FoundationDesignSuperpositionEllipticalArcPartResult
            getFoundationDesignSuperpositionEllipticalArcPartResultByPartXStartPosition(int loadSuperpositionNumber,
                                                                                        int curveNumber,
                                                                                        double partXStartPosition)
        {
            var curve = this.getCurveByCurveNumber<EllipticalArc>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            // The centre point lookup comes before the endpoints, matching the part-number
            // variant.
            var centrePoint = getPointByPointNumber(curve.CentrePointId);
            if (centrePoint == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            // The start position is passed on unchanged as a double, and any rounding or tolerance
            // is left to the helper.
            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            return new FoundationDesignSuperpositionEllipticalArcPartResult(loadSuperposition, curve, curveSupport,
                                                                    partTheory1STPlusDelta2NDOrder, startPoint, endPoint,
                                                                    centrePoint);
        }

        /// <summary>
        /// Point2 of the parabola is created before the parabola itself, then the shared routine
        /// adds endpoints, support, superposition and the part.
        /// </summary>
        public void setFoundationDesignSuperpositionQuadraticParabolaPartResult(
            FoundationDesignSuperpositionQuadraticParabolaPartResult result)
        {
            createPoint2OfQuadraticParabolaIfNotAlreadyThere(result);
            createQuadraticParabolaIfNotAlreadyThere(result);
            createCommonFoundationDesignSuperpositionCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Like the arc getters, but the extra point is the parabola's Point2 instead of a centre
        /// point; it is resolved before the start and end points.
        /// </summary>
        public FoundationDesignSuperpositionQuadraticParabolaPartResult
            getFoundationDesignSuperpositionQuadraticParabolaPartResultByPartNumber(int loadSuperpositionNumber,
                                                                                    int curveNumber, int partNumber)
        {
            var curve = this.getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            // Point2 is read from the QuadraticParabola and has to exist, or the method returns
            // null.
            var point2 = getPointByPointNumber(curve.Point2Id);
            if (point2 == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            // Point2 is the last constructor argument, after the start and end points.
            return new FoundationDesignSuperpositionQuadraticParabolaPartResult(loadSuperposition, curve, curveSupport,
                                                                        partTheory1STPlusDelta2NDOrder, startPoint,
                                                                        endPoint, point2);
        }

        /// <summary>
        /// Same chain as the quadratic part-number getter, ending with a lookup by part start
        /// position.
        /// </summary>
        public FoundationDesignSuperpositionQuadraticParabolaPartResult
            getFoundationDesignSuperpositionQuadraticParabolaPartResultByPartXStartPosition(
                int loadSuperpositionNumber, int curveNumber, double partXStartPosition)
        {
            var curve = this.getCurveByCurveNumber<QuadraticParabola>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            // The same Point2 check as the part-number variant, done before the endpoints.
            var point2 = getPointByPointNumber(curve.Point2Id);
            if (point2 == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            // Only this final lookup differs from the part-number variant of the parabola getter.
            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartXStartPosition(partXStartPosition, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            return new FoundationDesignSuperpositionQuadraticParabolaPartResult(loadSuperposition, curve, curveSupport,
                                                                        partTheory1STPlusDelta2NDOrder, startPoint,
                                                                        endPoint, point2);
        }

        /// <summary>
        /// Creates Point2 and then Point3 of the cubic parabola, then the curve, then the shared
        /// objects and finally files the part.
        /// </summary>
        public void setFoundationDesignSuperpositionCubicParabolaPartResult(
            FoundationDesignSuperpositionCubicParabolaPartResult result)
        {
            createPoint2OfCubicParabolaIfNotAlreadyThere(result);
            createPoint3OfCubicParabolaIfNotAlreadyThere(result);
            createCubicParabolaIfNotAlreadyThere(result);
            createCommonFoundationDesignSuperpositionCurvePartObjectsIfNotAlreadyThere(result);
        }

        /// <summary>
        /// Resolves the cubic parabola, its Point2 and Point3, its start and end points, the
        /// superposition, the support, the stored result, the curve's entry and the numbered part,
        /// and returns null at the first one missing.
        /// </summary>
        public FoundationDesignSuperpositionCubicParabolaPartResult
            getFoundationDesignSuperpositionCubicParabolaPartResultByPartNumber(int loadSuperpositionNumber,
                                                                                int curveNumber, int partNumber)
        {
            var curve = this.getCurveByCurveNumber<CubicParabola>(curveNumber);
            if (curve == null)
            {
                return null;
            }

            var point2 = getPointByPointNumber(curve.Point2Id);
            if (point2 == null)
            {
                return null;
            }

            // Point3 has to exist just like Point2; a cubic parabola missing either one yields
            // null.
            var point3 = getPointByPointNumber(curve.Point3Id);
            if (point3 == null)
            {
                return null;
            }

            var startPoint = getPointByPointNumber(curve.StartPointId);
            if (startPoint == null)
            {
                return null;
            }

            var endPoint = getPointByPointNumber(curve.EndPointId);
            if (endPoint == null)
            {
                return null;
            }

            var loadSuperposition = getLoadSuperpositionByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (loadSuperposition == null)
            {
                return null;
            }

            var curveSupport = getCurveSupportByCurveNumber(curveNumber);
            if (curveSupport == null)
            {
                return null;
            }

            var foundationDesignSuperpositionResult =
                getFoundationDesignSuperpositionResultByLoadSuperpositionNumber(loadSuperpositionNumber);
            if (foundationDesignSuperpositionResult == null)
            {
                return null;
            }

            var curveResult =
                getCurveResultFromLoadSuperpositionResultByCurveNumber(curveNumber, foundationDesignSuperpositionResult);
            if (curveResult == null)
            {
                return null;
            }

            var
                partTheory1STPlusDelta2NDOrder =
                    getPart1stPlusDelta2ndOrderFromCurveResultByPartNumber(partNumber, curveResult);
            if (partTheory1STPlusDelta2NDOrder == null)
            {
                return null;
            }

            // Point2 and Point3 are passed last, in that order, after the start and end points.
            return new FoundationDesignSuperpositionCubicParabolaPartResult(loadSuperposition, curve, curveSupport,
                                                                    partTheory1STPlusDelta2NDOrder, startPoint, endPoint,
                                                                    point2, point3);
        }
    }
}
