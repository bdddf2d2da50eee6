/*
 * Status values for an inter-process job; None is the zero default.
 */
namespace SolreVex.Report.InterProcess
{
    public enum ProcessStatus
    {
        None,
        Running,
        Changed,
        Suspend
    }
}
