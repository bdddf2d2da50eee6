/*
 * Turns a spacing command into horizontal advance. The command's table factor scales the width
 * measured for a single space character, and work.Right grows by the result. No geometry reaches
 * textGeo, so a space is only a gap.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SolreVex.Grafix.Latex
{
    internal class Space : MathElement
    {
        private class SpaceInfo
        {
            public string Command { get; private set; }
            public double Factor { get; private set; }
            public SpaceInfo(string command, double factor)
            {
                Command = command;
                Factor = factor;
            }
        }

        private static readonly string ms_space = " ";
        /// <summary>
        /// Factors are multiples of one measured space, so "\ " is 1.0 and \quad is 2.52. For
        /// example, \, gives 1/6 × 2.52 = 0.42 and \qquad gives 5.04.
        /// </summary>
        private static readonly double ms_quadOverSpace = 2.52;
        private static readonly List<SpaceInfo> ms_spaceInfos = new List<SpaceInfo>()
        {
            new SpaceInfo(@"\,", 1.0/6.0*ms_quadOverSpace),
            new SpaceInfo(@"\:", 2.0/9.0*ms_quadOverSpace),
            new SpaceInfo(@"\;", 5.0/18.0*ms_quadOverSpace),
            new SpaceInfo(@"\ ", 1.0),
            new SpaceInfo(@"\quad", ms_quadOverSpace),
            new SpaceInfo(@"\qquad", 2.0*ms_quadOverSpace),
        };

        private string _text;

        public static bool IsSpaceCommand(string text)
        {
            return FindSpaceInfo(text) != null;
        }

        public Space(string text)
        {
            _text = text;
        }

        public override void Draw(GeometryGroup textGeo, Option option, Work work)
        {
            var spaceInfo = FindSpaceInfo(_text);

            if (spaceInfo != null)
            {
                // The space glyph is drawn into a throwaway group only to measure its width in
                // spaceWork.Right.
                var elementGeo = new GeometryGroup();
                var spaceText = new Text(ms_space);
                var spaceWork = new Work(work);

                spaceText.Draw(elementGeo, option, spaceWork);
                // Example: a measured width of 10 with \; (factor 0.7) becomes 7.
                spaceWork.Right *= spaceInfo.Factor;
                work.Right += spaceWork.Right;
            }
        }
        
        /// <summary>
        /// Linear scan with exact, case-sensitive equality; returns null when no entry matches,
        /// including for null text.
        /// </summary>
        private static SpaceInfo FindSpaceInfo(string text)
        {
            foreach (var spaceInfo in ms_spaceInfos)
            {
                if (spaceInfo.Command == text)
                {
                    return spaceInfo;
                }
            }

            return null;
        }
    }
}
