/*
 * Long-table formats, with or without zebra styling.
 */
namespace SolreVex.Report.TableFormat
{
    public enum FormatType
    {
        ZebraLongTable,
        LongTable
    }
}
