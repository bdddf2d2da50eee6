/*
 * Builds a load-transfer store and fills it with a header, support reactions of two load cases at
 * point 1, two parts of a supported line and one load combination. It writes the store to an XML
 * file, reads that file into a second store and prints what came back. The second store is queried
 * only with numbers set in the first one (load cases, point 1, curve 10, the combination numbers),
 * so the printout checks the round trip. The exit code is 1 when the file cannot be loaded and 0
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Enumerations;
using SolreVex.LoadTransferCore.LoadCaseResults;
using SolreVex.LoadTransferCore.LoadCombinationResults;
using SolreVex.LoadTransferCore.Repository;

namespace LoadTransferCoreExample
{
    public static class Program
    {
        /// <summary>
        /// Fills a load-transfer store with a few results, saves it to the XML file named on the
        /// command line (or a temporary file), loads the file into a new store and prints it.
        /// </summary>
        public static int Main(string[] args)
        {
            // With no argument the file goes to the user's temp folder under a fixed name, so
            // repeated runs use the same path.
            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "LoadTransferCoreExample.xml");

            XmlRepository store = new XmlRepository();
            LoadTransferInfo info = new LoadTransferInfo();
            info.ProgramName = "LoadTransferCoreExample";
            info.ProgramVersion = "1.0";
            info.ProgramBuildNr = "1";
            info.MemberName = "Pier 3";
            info.StandardLoadConcept = "EN 1990";
            store.setLoadTransferInfo(info);

            // Support reactions of two load cases at point 1.
            foreach (int loadCase in new[] { 1, 2 })
            {
                LoadCasePointResult pointResult = new LoadCasePointResult();
                pointResult.LoadCaseNumber = loadCase;
                pointResult.LoadCaseDescription = loadCase == 1 ? "Dead load" : "Traffic";
                pointResult.LoadCaseStateAttribute = StateAttribute.G1;
                pointResult.PointNumber = 1;
                pointResult.PointName = "Bearing A";
                pointResult.PointX = 0.0;
                pointResult.SupportType = SupportType.Support;
                // Reactions scale with the load case number: case 1 gets Az -250 and My 12.5, case
                // 2 gets Az -500 and My 25.
                pointResult.PointResultAz = -250.0 * loadCase;
                pointResult.PointResultMy = 12.5 * loadCase;
                store.setLoadCasePointResult(pointResult);
            }

            // Two parts of a supported straight line (wall 10, from point 2 to point 3) under load case 1.
            for (int part = 1; part <= 2; part++)
            {
                LoadCaseStraightLinePartResult line = new LoadCaseStraightLinePartResult();
                line.LoadCaseNumber = 1;
                line.CurveNumber = 10;
                line.CurveName = "Wall";
                line.StartPointId = 2;
                line.EndPointId = 3;
                line.EndPointX = 6.0;
                line.CurveSupportType = SupportType.Support;
                line.PartNumber = part;
                // Part 1 spans 0 to 3 and part 2 spans 3 to 6, so together they cover the line up
                // to EndPointX 6.0; their start positions are the keys read back later.
                line.PartXStartPosition = (part - 1) * 3.0;
                line.PartXEndPosition = part * 3.0;
                // Part 1 runs from -40 to -45 and part 2 from -80 to -90.
                line.PartAzStart = -40.0 * part;
                line.PartAzEnd = -45.0 * part;
                store.setLoadCaseStraightLinePartResult(line);
            }

            // A combination of both load cases at point 1.
            LoadCombinationPointResult combination = new LoadCombinationPointResult();
            combination.LoadCombinationNumber = 100;
            combination.LoadCombinationDescription = "1.35 G + 1.5 Q";
            combination.LoadCombinationCriterion = CombinationCriterion.BasicCombination;
            combination.LoadCasesInCombination = new List<LoadCaseFactor>
            {
                new LoadCaseFactor { LoadCaseNumber = 1, Gamma = 1.35, Psi = 1.0 },
                new LoadCaseFactor { LoadCaseNumber = 2, Gamma = 1.5, Psi = 1.0 },
            };
            combination.PointNumber = 1;
            combination.SupportType = SupportType.Support;
            // Worked out here from the factors and the single-case reactions set above: -1.35 *
            // 250 - 1.5 * 500 = -337.5 - 750 = -1087.5; the value is set directly, not computed
            // from LoadCasesInCombination.
            combination.PointResultAz = -1.35 * 250.0 - 1.5 * 500.0;
            // Printed later as the second-order increment beside PointResultAz.
            combination.PointResultDAz = -8.0;
            store.setLoadCombinationPointResult(combination);

            // The result of serialize is not checked; a failed write shows up as a failed
            // deserialize below.
            store.serialize(file);
            Console.WriteLine("Saved to " + file);

            // A fresh store, so everything printed comes from the file and not from the objects
            // built above.
            XmlRepository loaded = new XmlRepository();
            if (!loaded.deserialize(file))
            {
                Console.Error.WriteLine("Could not load " + file);
                return 1;
            }

            LoadTransferInfo header = loaded.getLoadTransferInfo();
            Console.WriteLine(header.CombinedProgramVersionString + ", " + header.CombinedCreationDateAndTime + ", member " + header.MemberName);
            foreach (LoadCase loadCase in loaded.LoadCases)
            {
                // Point 1 is the only point set for each load case, so this lookup has a result
                // for every listed case.
                LoadCasePointResult point = loaded.getLoadCasePointResult(loadCase.LoadCaseNumber, 1);
                Console.WriteLine("Load case " + loadCase.LoadCaseNumber + " (" + loadCase.Description + "): " + point.PointName
                    + " Az = " + point.PointResultAz + ", My = " + point.PointResultMy);
            }
            // Expected to yield 0 and 3, the start positions of the two parts of curve 10 under
            // load case 1; each one is used as the key to fetch its part.
            foreach (double start in loaded.getLoadCasePartXStartPositions(1, 10))
            {
                LoadCaseStraightLinePartResult part = loaded.getLoadCaseStraightLinePartResultByPartXStartPosition(1, 10, start);
                Console.WriteLine("Load case 1, " + part.CurveName + " part " + part.PartNumber + " [" + part.PartXStartPosition + ", "
                    + part.PartXEndPosition + "]: Az = " + part.PartAzStart + " .. " + part.PartAzEnd);
            }
            // Only combination 100 was stored, and its point result exists at point 1.
            foreach (int number in loaded.LoadCombinationNumbers)
            {
                LoadCombinationPointResult point = loaded.getLoadCombinationPointResult(number, 1);
                Console.WriteLine("Combination " + number + " (" + point.LoadCombinationDescription + ", " + point.LoadCasesInCombination.Count
                    + " load cases): Az = " + point.PointResultAz + " + " + point.PointResultDAz + " (2nd order)");
            }
            return 0;
        }
    }
}
