/*
 * A graph defined by an explicit point list: SampledPoints returns the Points list itself, neither
 * resampled nor copied.
 */
using System.Collections.Generic;
using System.Windows;

namespace SolreVex.Grafix
{
    class PolylineGraph : Graph
    {
        public List<Point> Points { get; set; }

        public override List<Point> SampledPoints
        {
            get
            {
                return Points;
            }
        }
    }
}
