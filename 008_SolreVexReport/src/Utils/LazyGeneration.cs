/*
 * Keeps one shared object, created on first read of Instance, that holds a list of DataIterator
 * objects and an on/off flag for every caller.
 */
using System.Collections.Generic;
using SolreVex.Report.LayoutElements;

namespace SolreVex.Report.Utils
{
    internal sealed class LazyGeneration
    {
        private static LazyGeneration instance;
        /// <summary>
        /// The setter is private, so callers add to this one list rather than replacing it.
        /// </summary>
        public List<DataIterator> LazyIterators { get; private set; }
        public bool IsAddLazily { get; set; }

        public static LazyGeneration Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LazyGeneration();
                }
                return instance;
            }
        }

        private LazyGeneration()
        {
            LazyIterators = new List<DataIterator>();
        }
    }
}
