namespace SolreVex.Grafix
{
    /// <summary>
    /// Inner is first, so a new value places the end inside the view.
    /// </summary>
    public enum EndLocationType
    {
        /// <summary>The end is considered to be inside the view.</summary>
        Inner,
        /// <summary>The end is considered to be left of the view.</summary>
        Left,
        /// <summary>The end is considered to be right of the view.</summary>
        Right,
        /// <summary>Name Support uses for Inner: the support sits inside and is drawn at both ends.</summary>
        Double = Inner
    }
}
