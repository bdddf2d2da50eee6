namespace SolreVex.Grafix
{
    /// <summary>
    /// Normal is first, so it is the default for an unset value.
    /// </summary>
    public enum DiagramType
    {
        /// <summary>Normal diagram like N, V, or M.</summary>
        Normal,
        /// <summary>Min-max diagram can only have integers for istep.</summary>
        MinMax,
        /// <summary>Area steel diagram is constant per segment.</summary>
        AreaSteel
    }
}
