/*
 * Error categories are spaced 1000 apart, from Grafix at 1000 to System at 7000, and None is zero.
 */
namespace SolreVex.Report.Utils
{
    public enum ErrorCode
    {
        DataSource = 0xbb8,
        Grafix = 0x3e8,
        Layout = 0x7d0,
        None = 0,
        PageMaster = 0xfa0,
        Printing = 0x1770,
        System = 0x1b58,
        UserManipulation = 0x1388
    }
}
