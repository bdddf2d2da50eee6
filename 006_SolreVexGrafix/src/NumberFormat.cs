/*
 * Four number format choices; Fixed is 0, the default for unset fields.
 */
namespace SolreVex.Grafix
{
    public enum NumberFormat
    {
        Fixed,
        MeterCentimeter,
        MeterMillimeter,
        Millimeter
    }
}
