namespace SolreVex.Grafix
{
    /// <summary>
    /// Girder is first, so it is the value a new variable gets by default.
    /// </summary>
    public enum AnchorType
    {
        /// <summary>Girder anchor type (default)</summary>
        Girder,
        /// <summary>Plate anchor type</summary>
        Plate,
        /// <summary>Head anchor type</summary>
        Head,
        /// <summary>No anchor head is drawn.</summary>
        Undefined,
        /// <summary>H-profile anchor; its cap is sized from "flange" and "web".</summary>
        H
    }
}
