/*
 * Tests the XML repository through its set and get methods and through save and load round trips
 * to a file. Each test builds a new repository and stores records either by hand or through the
 * reflection helpers StoreFamily, AssertStored and SaveAndLoad. It then checks what the getters
 * and model queries return, mostly on the reloaded copy, so the file format is covered as well.
 * Failure paths are checked too: a failed load returns false and keeps the old content, a lookup
 * of an absent key returns null, and an unknown curve throws. The temporary file field is removed
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.LoadCaseResults;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using SolreVex.LoadTransferCore.LoadSuperpositionResults;
using SolreVex.LoadTransferCore.Repository;
using Xunit;
using static SolreVex.LoadTransferCore.Tests.ResultRecords;

namespace SolreVex.LoadTransferCore.Tests
{
    public class XmlRepositoryTests : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file when the instance is constructed; xUnit
        /// constructs one instance per test, so each test writes to its own file.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Only the load case, the point and the Ax value (with Mz as its negative) vary, so tests
        /// tell records apart by PointResultAx; SupportType.Support puts the point among the
        /// supported points.
        /// </summary>
        private static LoadCasePointResult PointResult(int loadCase, int point, double ax)
        {
            return new LoadCasePointResult
            {
                LoadCaseNumber = loadCase, LoadCaseDescription = "LC " + loadCase, LoadCaseStateAttribute = StateAttribute.G1,
                PointNumber = point, PointName = "P" + point, PointX = 1.5, PointY = 2.5, PointZ = -0.5,
                SupportType = SupportType.Support, PointResultAx = ax, PointResultMz = -ax,
            };
        }

        [Fact]
        public void NewStore_IsEmpty()
        {
            XmlRepository store = new XmlRepository();

            Assert.Empty(store.LoadCaseNumbers);
            Assert.Empty(store.LoadCombinationNumbers);
            Assert.Empty(store.LoadSuperpositionNumbers);
            Assert.Empty(store.PointSupportNumbers);
            Assert.Empty(store.SupportedCurves);
            // A getter for an absent key returns null rather than throwing.
            Assert.Null(store.getLoadCasePointResult(1, 1));
            LoadTransferInfo info = store.getLoadTransferInfo();
            // A new repository already carries a header: version "1.0" and the current date as
            // day.month.year in the invariant culture.
            Assert.Equal("1.0", info.LoadTransferVersion);
            Assert.Equal(DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture), info.CreationDate);
        }

        [Fact]
        public void SaveAndLoad_ReplacesContent_FailedLoadKeepsIt()
        {
            XmlRepository store = new XmlRepository();
            store.setLoadCasePointResult(PointResult(1, 10, 4.5));
            store.serialize(file);

            // The saved file is read as plain XML to check its root element name and that a
            // General element is present.
            XDocument xml = XDocument.Load(file);
            Assert.Equal("LoadTransferDatabase", xml.Root.Name.LocalName);
            Assert.NotNull(xml.Root.Element("General"));

            XmlRepository loaded = new XmlRepository();
            // A record for load case 9 is stored before loading; after a successful load only load
            // case 1 is listed, so deserialize replaces the content rather than merging into it.
            loaded.setLoadCasePointResult(PointResult(9, 90, 1));
            Assert.True(loaded.deserialize(file));
            Assert.Equal(new[] { 1 }, loaded.LoadCaseNumbers);
            Assert.Equal(4.5, loaded.getLoadCasePointResult(1, 10).PointResultAx);

            // A missing file, a cut-off file and a number that does not parse: false, content kept.
            string text = File.ReadAllText(file);
            Assert.False(loaded.deserialize(file + ".missing"));
            // Half of the text leaves the XML unclosed, so parsing fails.
            File.WriteAllText(file, text.Substring(0, text.Length / 2));
            Assert.False(loaded.deserialize(file));
            // PointX is written as "1.5"; with a comma it no longer parses as a number, which
            // makes the load fail.
            File.WriteAllText(file, text.Replace("\"1.5\"", "\"1,5\""));
            Assert.False(loaded.deserialize(file));
            // After three failed loads the value from the last successful load is still there.
            Assert.Equal(4.5, loaded.getLoadCasePointResult(1, 10).PointResultAx);
        }

        [Fact]
        public void FileHeader_IsSavedAndLoaded()
        {
            XmlRepository store = new XmlRepository();
            // Every header field gets a distinct value so that each can be checked after the round
            // trip.
            LoadTransferInfo info = new LoadTransferInfo
            {
                ProgramName = "Pier", ProgramVersion = "7.2", ProgramBuildNr = "815", CreationDate = "01.02.2026", CreationTime = "9:05:00",
                StandardLoadConcept = "EN 1990", StandardDesign = "EN 1992", MemberName = "Pier 3", PositionName = "Pos 12", Originator = "A. Engineer",
            };
            store.setLoadTransferInfo(info);

            LoadTransferInfo loaded = SaveAndLoad(store).getLoadTransferInfo();
            Assert.Equal("1.0", loaded.LoadTransferVersion);
            // The program name, version and build number are joined as name, space, version, "
            // Build: ", build number: "Pier", "7.2" and "815" give "Pier 7.2 Build: 815".
            Assert.Equal("Pier 7.2 Build: 815", loaded.CombinedProgramVersionString);
            // Date and time are joined with a single space.
            Assert.Equal("01.02.2026 9:05:00", loaded.CombinedCreationDateAndTime);
            Assert.Equal(new[] { "EN 1990", "EN 1992", "Pier 3", "Pos 12", "A. Engineer" },
                new[] { loaded.StandardLoadConcept, loaded.StandardDesign, loaded.MemberName, loaded.PositionName, loaded.Originator });
        }

        [Fact]
        public void LoadCaseResults_PointAndPartsOfEachShape()
        {
            XmlRepository store = new XmlRepository();
            // Family number 1 with value seed 10 stores one point and two parts on each of five
            // curves: 11 records and 21 expected lookups (1 point, plus 10 parts each found by
            // part number and by start position).
            List<StoredResult> stored = StoreFamily(store, "LoadCase", 1, 10);
            // Exporting again sets every part a second time; it replaces the stored part.
            StoreFamily(store, "LoadCase", 1, 10);
            // AssertStored compares every public property of each getter's result on the reloaded
            // repository with the record that was set.
            AssertStored(SaveAndLoad(store), stored);
        }

        [Fact]
        public void LoadCombinationResults_PointAndPartsOfEachShape()
        {
            XmlRepository store = new XmlRepository();
            // The same check for load combination 2; the combination point also carries a
            // LoadCaseFactor list, compared by number, gamma and psi.
            List<StoredResult> stored = StoreFamily(store, "LoadCombination", 2, 10);
            // Exporting again sets every part a second time; it replaces the stored part.
            StoreFamily(store, "LoadCombination", 2, 10);
            AssertStored(SaveAndLoad(store), stored);
        }

        [Fact]
        public void LoadSuperpositionResults_PointAndPartsOfEachShape()
        {
            XmlRepository store = new XmlRepository();
            // The same check for load superposition 3, whose records carry both the combination
            // and the leading-result criterion.
            List<StoredResult> stored = StoreFamily(store, "LoadSuperposition", 3, 10);
            // Exporting again sets every part a second time; it replaces the stored part.
            StoreFamily(store, "LoadSuperposition", 3, 10);
            AssertStored(SaveAndLoad(store), stored);
        }

        /// <summary>
        /// Foundation-design results use the same combination number, curves and points as the
        /// ordinary ones, with other values; each getter answers from its own results.
        /// </summary>
        [Fact]
        public void FoundationDesignCombinationResults_KeptApartFromOrdinaryOnes()
        {
            // Both families share number 2 and the same geometry seeds, so their keys coincide.
            XmlRepository store = new XmlRepository();
            List<StoredResult> stored = StoreFamily(store, "LoadCombination", 2, 10);
            // Value seed 20 instead of 10 changes every force, for example point values 2000+i
            // instead of 1000+i. A getter that answered from the other family would fail the
            // property comparison.
            stored.AddRange(StoreFamily(store, "FoundationDesignCombination", 2, 20));
            AssertStored(SaveAndLoad(store), stored);
        }

        [Fact]
        public void FoundationDesignSuperpositionResults_KeptApartFromOrdinaryOnes()
        {
            XmlRepository store = new XmlRepository();
            // The same pairing for superposition 3, with ordinary values from seed 10 and
            // foundation-design values from seed 20.
            List<StoredResult> stored = StoreFamily(store, "LoadSuperposition", 3, 10);
            stored.AddRange(StoreFamily(store, "FoundationDesignSuperposition", 3, 20));
            AssertStored(SaveAndLoad(store), stored);
        }

        [Fact]
        public void PartNumbersAndStartPositionsOfOneCurve_InStoredOrder()
        {
            XmlRepository store = new XmlRepository();
            // Each entry holds the prefix passed to StoreFamily, the name used in the
            // getPartNumbersFor…AndCurve method, and the family number. For load cases that name
            // is "Loadcase", as the method is spelled.
            var families = new[] { ("LoadCase", "Loadcase", 1), ("LoadCombination", "LoadCombination", 2), ("LoadSuperposition", "LoadSuperposition", 3),
                                   ("FoundationDesignCombination", "FoundationDesignCombination", 2), ("FoundationDesignSuperposition", "FoundationDesignSuperposition", 3) };
            // Value seeds 10, 20, 30, 40 and 50 give each family its own part data, while the
            // foundation-design families reuse numbers 2 and 3.
            var stored = families.Select((f, i) => StoreFamily(store, f.Item1, f.Item3, 10 * (i + 1))).ToList();
            XmlRepository loaded = SaveAndLoad(store);

            for (int i = 0; i < families.Length; i++)
            {
                (string family, string partNumbersName, int number) = families[i];
                // Only the ByPartNumber expectations are used, one per part. Grouping them by
                // curve number gives each curve's two parts in the order they were set.
                foreach (var curve in stored[i].Where(s => s.Getter.EndsWith("ByPartNumber")).GroupBy(s => (int)Get(s.Expected, "CurveNumber")))
                {
                    // Part numbers must come back as the same sequence, in stored order.
                    Assert.Equal(curve.Select(s => (int)Get(s.Expected, "PartNumber")),
                        (List<int>)Call(loaded, "getPartNumbersFor" + partNumbersName + "AndCurve", number, curve.Key));
                    // Start positions are doubles and must read back exactly for the sequences to
                    // be equal.
                    Assert.Equal(curve.Select(s => (double)Get(s.Expected, "PartXStartPosition")),
                        (List<double>)Call(loaded, "get" + family + "PartXStartPositions", number, curve.Key));
                }
                // A curve without results under this number is an error, not an empty list.
                Assert.Throws<InvalidOperationException>(() => Call(loaded, "get" + family + "PartXStartPositions", number, 999));
            }
        }

        [Fact]
        public void ModelQueries_SupportsCurvesAndNumbers()
        {
            XmlRepository store = new XmlRepository();
            // Point 1 of load case 1 is a support, point 2 of load case 2 is virtual, and point 3
            // of load case 2 is a support.
            store.setLoadCasePointResult(PointResult(1, 1, 1));
            LoadCasePointResult virtualPoint = PointResult(2, 2, 2);
            virtualPoint.SupportType = SupportType.Virtual;
            store.setLoadCasePointResult(virtualPoint);
            store.setLoadCasePointResult(PointResult(2, 3, 3));

            // Curves 10 to 15 cover all five shapes. Curves 12 (elliptical arc) and 15 (straight
            // line) are virtual and the rest are supports, each with its own point ids.
            store.setLoadCaseStraightLinePartResult(new LoadCaseStraightLinePartResult { LoadCaseNumber = 1, CurveNumber = 10, StartPointId = 100, EndPointId = 101, EndPointX = 4, CurveSupportType = SupportType.Support });
            store.setLoadCaseCircularArcPartResult(new LoadCaseCircularArcPartResult { LoadCaseNumber = 1, CurveNumber = 11, StartPointId = 110, EndPointId = 111, CentrePointId = 112, CurveSupportType = SupportType.Support });
            store.setLoadCaseEllipticalArcPartResult(new LoadCaseEllipticalArcPartResult { LoadCaseNumber = 1, CurveNumber = 12, StartPointId = 120, EndPointId = 121, CentrePointId = 122, CurveSupportType = SupportType.Virtual });
            store.setLoadCaseQuadraticParabolaPartResult(new LoadCaseQuadraticParabolaPartResult { LoadCaseNumber = 1, CurveNumber = 13, StartPointId = 130, EndPointId = 131, Point2Id = 132, CurveSupportType = SupportType.Support });
            store.setLoadCaseCubicParabolaPartResult(new LoadCaseCubicParabolaPartResult { LoadCaseNumber = 1, CurveNumber = 14, StartPointId = 140, EndPointId = 141, Point2Id = 142, Point3Id = 143, CurveSupportType = SupportType.Support });
            store.setLoadCaseStraightLinePartResult(new LoadCaseStraightLinePartResult { LoadCaseNumber = 1, CurveNumber = 15, StartPointId = 150, EndPointId = 151, CurveSupportType = SupportType.Virtual });
            store.setLoadCombinationPointResult(new LoadCombinationPointResult { LoadCombinationNumber = 7, LoadCombinationCriterion = CombinationCriterion.BasicCombination, PointNumber = 1, SupportType = SupportType.Support });
            store.setLoadSuperpositionPointResult(new LoadSuperpositionPointResult { LoadSuperpositionNumber = 8, CombinationCriterion = CombinationCriterion.BasicCombination, LeadingResultCriterion = LeadingResultCriterion.MaxAz, PointNumber = 1, SupportType = SupportType.Support });

            XmlRepository loaded = SaveAndLoad(store);
            // Only supported points are listed here; the virtual point 2 is reported separately.
            Assert.Equal(new[] { 1, 3 }, loaded.PointSupportNumbers);
            Assert.Equal(new[] { 2 }, loaded.VirtualPointSupports);
            Assert.Equal(new[] { "P1", "P3" }, loaded.SupportedPoints.Select(p => p.PointName));
            // Curve supports split the same way: 10, 11, 13 and 14 are supported, and 12 and 15
            // are virtual.
            Assert.Equal(new[] { 10, 11, 13, 14 }, loaded.CurveSupportNumbers);
            Assert.Equal(new[] { 12, 15 }, loaded.VirtualCurveSupports);
            Assert.Equal(new[] { 10 }, loaded.StraightLineSupportNumbers);
            Assert.Equal(new[] { 10 }, loaded.StraightLines.Select(c => c.CurveNumber));
            Assert.Equal(new[] { 11 }, loaded.CircularArcs.Select(c => c.CurveNumber));
            // The only elliptical arc, curve 12, is virtual, so the per-shape lists hold supported
            // curves only.
            Assert.Empty(loaded.EllipticalArcs);
            Assert.Equal(new[] { 13 }, loaded.QuadraticParabolas.Select(c => c.CurveNumber));
            Assert.Equal(new[] { 14 }, loaded.CubicParabolas.Select(c => c.CurveNumber));
            // Cubic parabola 14 comes before quadratic parabola 13, so this order follows neither
            // curve number nor the order of the per-shape properties above.
            Assert.Equal(new[] { 10, 11, 14, 13 }, loaded.SupportedCurves.Select(c => c.CurveNumber));
            // Load case numbers and descriptions come from the two load cases stored through point
            // results.
            Assert.Equal(new[] { 1, 2 }, loaded.LoadCaseNumbers);
            Assert.Equal(new[] { "LC 1", "LC 2" }, loaded.LoadCases.Select(lc => lc.Description));
            Assert.Equal(new[] { 7 }, loaded.LoadCombinationNumbers);
            Assert.Equal(new[] { 8 }, loaded.LoadSuperpositionNumbers);
            // The point's coordinates come from the point result; the PointResult helper sets Y to
            // 2.5.
            Assert.Equal(2.5, loaded.getPointByPointNumber(3).Y);
            // Curve 10's start point is the point with StartPointId 100, and its end point carries
            // EndPointX 4.
            Assert.Equal(100, loaded.getStartPointByCurveNumber(10).PointNumber);
            Assert.Equal(4, loaded.getEndPointByCurveNumber(10).X);
        }

        [Fact]
        public void Lookups_NullForWhatIsNotStored_FirstPointResultKept()
        {
            XmlRepository store = new XmlRepository();
            store.setLoadCasePointResult(PointResult(1, 10, 4.5));
            // A second point result with the same load case and point numbers is set.
            store.setLoadCasePointResult(PointResult(1, 10, 9.9));
            store.setLoadCaseStraightLinePartResult(new LoadCaseStraightLinePartResult { LoadCaseNumber = 1, CurveNumber = 20, StartPointId = 21, EndPointId = 22, PartNumber = 1, PartXStartPosition = 0.5, CurveSupportType = SupportType.Support });

            // The first record (4.5) is returned, not the second (9.9).
            Assert.Equal(4.5, store.getLoadCasePointResult(1, 10).PointResultAx);
            // Each key part must match: a different load case, point, part number, start position,
            // shape or family each finds nothing.
            Assert.Null(store.getLoadCasePointResult(2, 10));
            Assert.Null(store.getLoadCasePointResult(1, 11));
            Assert.Null(store.getLoadCaseStraightLinePartResultByPartNumber(1, 20, 2));
            Assert.Null(store.getLoadCaseStraightLinePartResultByPartXStartPosition(1, 20, 0.25));
            Assert.Null(store.getLoadCaseCircularArcPartResultByPartNumber(1, 20, 1));
            Assert.Null(store.getLoadCombinationStraightLinePartResultByPartNumber(1, 20, 1));
        }

        /// <summary>
        /// The file is culture-independent and its numbers read back exactly, so that a part is
        /// found again by a computed start position.
        /// </summary>
        [Fact]
        public void RoundTrip_UnderGermanCulture_FindsComputedStartPosition()
        {
            // The German culture uses a comma as its decimal separator. The old culture is
            // restored in finally so that later code on this thread is not affected.
            CultureInfo before = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // In double arithmetic 0.1 + 0.2 gives 0.30000000000000004, not 0.3. A file that
                // stored a shorter rounding would no longer match this computed position.
                double position = 0.1 + 0.2;
                XmlRepository store = new XmlRepository();
                store.setLoadCaseStraightLinePartResult(new LoadCaseStraightLinePartResult { LoadCaseNumber = 1, CurveNumber = 5, StartPointId = 1, EndPointId = 2, EndPointX = 2.75, PartNumber = 1, PartXStartPosition = position, PartAxStart = -1234.5678, CurveSupportType = SupportType.Support });
                store.setLoadCombinationPointResult(new LoadCombinationPointResult
                {
                    LoadCombinationNumber = 2, LoadCombinationCriterion = CombinationCriterion.BasicCombination, PointNumber = 3, SupportType = SupportType.Support,
                    LoadCasesInCombination = new List<LoadCaseFactor> { new LoadCaseFactor { LoadCaseNumber = 1, Gamma = 1.35, Psi = 0.7 } },
                });
                store.serialize(file);

                string text = File.ReadAllText(file);
                // The file holds the full round-trip text with a dot, whatever the current culture
                // is.
                Assert.Contains("\"0.30000000000000004\"", text);
                Assert.Contains("\"1.35\"", text);
                Assert.DoesNotContain("2,75", text);

                XmlRepository loaded = new XmlRepository();
                Assert.True(loaded.deserialize(file));
                // The part is looked up by the exact computed position read back from the file.
                LoadCaseStraightLinePartResult part = loaded.getLoadCaseStraightLinePartResultByPartXStartPosition(1, 5, position);
                Assert.Equal(-1234.5678, part.PartAxStart);
                Assert.Equal(2.75, part.EndPointX);
                Assert.Equal(new[] { position }, loaded.getLoadCasePartXStartPositions(1, 5));
                LoadCaseFactor factor = loaded.getLoadCombinationPointResult(2, 3).LoadCasesInCombination.Single();
                // The gamma and psi values of the factor in the combination's list read back
                // unchanged.
                Assert.Equal((1.35, 0.7), (factor.Gamma, factor.Psi));
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }
    }
}
