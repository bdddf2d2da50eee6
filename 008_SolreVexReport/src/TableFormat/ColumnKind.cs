/*
 * Column content kinds: text, number, mixed, or unsortable.
 */
namespace SolreVex.Report.TableFormat
{
    public enum ColumnKind
    {
        Text,
        Number,
        Mixed,
        Unsortable
    }
}
