namespace SolreVex.Grafix
{
    /// <summary>
    /// These values are not flags, so only one of them can be chosen at a time.
    /// </summary>
    public enum ArrowType
    {
        /// <summary>Mark just one end with an arrow.</summary>
        Single,
        /// <summary>Mark both ends with an arrow.</summary>
        Double,
        /// <summary>Mark both ends with an arrow, even if end is not within the view.
        /// End points are still connected to original points.</summary>
        TwoHead,
        /// <summary>Use unfilled arrows.</summary>
        Hollow,
        /// <summary>Use unfilled arrows at both ends.</summary>
        TwoHeadHollow,
        /// <summary>Use open arrows.</summary>
        Open
    }
}
