using System;

namespace SolreVex.Utensils
{
    /// <summary>
    /// Command-line switches of the form "/flag value". The flag is given without the slash and is
    /// compared without regard to case.
    /// </summary>
    public static class Arguments
    {
        public static bool HasArgument(string[] args, string flag)
        {
            return IndexOf(args, flag) >= 0;
        }

        /// <summary>
        /// Returns the argument after the flag, or null when the flag is absent or is the last
        /// argument.
        /// </summary>
        public static string ExtractArgument(string[] args, string flag)
        {
            int index = IndexOf(args, flag);
            if (index < 0 || index + 1 >= args.Length)
            {
                return null;
            }
            return args[index + 1];
        }

        private static int IndexOf(string[] args, string flag)
        {
            string sw = "/" + flag;
            return Array.FindIndex(args, a => string.Equals(a, sw, StringComparison.OrdinalIgnoreCase));
        }
    }
}
