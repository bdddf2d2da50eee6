namespace SolreVex.InterProcess
{
    /// <summary>
    /// A general interface - to be used to hold data in the interprocess SharedMemory classes
    /// </summary>
    public interface IShareable
    {
        /// <summary>
        /// Byte count copied into and out of shared memory; it must be the same for every instance
        /// of a type.
        /// </summary>
        int DataSize();
        /// <summary>
        /// Raw bytes of the record; the setter receives a newly allocated array on each read.
        /// </summary>
        byte[] Data { get; set; }

    }
}
