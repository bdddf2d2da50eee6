namespace SolreVex.Grafix
{
    /// <summary>
    /// With None first, an unset value means no scaling.
    /// </summary>
    public enum ArrowScalingType
    {
        /// <summary>Do not scale the arrow.</summary>
        None,
        /// <summary>Scaling over the whole picture.</summary>
        Full,
        /// <summary>Scaling over the length of the member.</summary>
        Length
    }
}
