namespace SolreVex.Grafix.Latex
{
    /// <summary>
    /// Base of the pieces that make up inline math.
    /// </summary>
    internal abstract class MathElement : Element
    {
    }
}
