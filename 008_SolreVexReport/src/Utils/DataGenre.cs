/*
 * Classifies data as numeric, text, or space.
 */
namespace SolreVex.Report.Utils
{
    internal enum DataGenre
    {
        Numeric,
        Text,
        Space
    }
}
