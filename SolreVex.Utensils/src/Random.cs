namespace SolreVex.Utensils
{
    public static class Random
    {
        /// <summary>
        /// A random non-negative integer.
        /// </summary>
        public static int GetInteger()
        {
            return System.Random.Shared.Next();
        }
    }
}
