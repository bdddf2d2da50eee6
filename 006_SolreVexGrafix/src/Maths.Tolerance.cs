namespace SolreVex.Grafix
{
    static partial class Maths
    {
        /// <summary>
        /// Default tolerance of the fuzzy comparisons; a const, so it can serve as a default
        /// parameter value.
        /// </summary>
        public const double eps = 1e-6;
    }
}
