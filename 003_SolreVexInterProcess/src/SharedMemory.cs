using System;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace SolreVex.InterProcess
{
    /// <summary>
    /// A class of holding a single instance of data across processes at the same time
    /// The data is written by one process acting as a server process where multiple other processes can read the data.
    /// A single call to Write from a server process should be followed by call to Read and in the end Dispose from the OTHER processes acting as clients to this server process.
    /// Possibly multiple server processes can exist as long as all the mappingNames and lockerNames are pairswise different.
    /// 
    /// The lockerName is important for ensuring the data same is avoided.
    /// 
    /// Calling Dispose should only be done once from one client.
    /// </summary>
    /// <typeparam name="T">The type of data stored in the shared memory.</typeparam>
    public class SharedMemory<T> : IDisposable where T:IShareable, new()
    {
        /// <summary>
        /// Named system mutex shared by every process that uses the same lockerName; it serializes
        /// access to the mapped bytes.
        /// </summary>
        protected Mutex _locker;
        protected MemoryMappedFile _memoryMappedFile;
        protected MemoryMappedViewAccessor _viewAccessor;

        public SharedMemory(string mappingName, int dataSize, string lockerName)
        {            
            _locker = new Mutex(false, lockerName);
            // Opens the mapping if another process already created it under this name, otherwise
            // creates it, so the first caller fixes the size.
            _memoryMappedFile = MemoryMappedFile.CreateOrOpen(mappingName, dataSize);
            // The view covers bytes 0 to dataSize; T.DataSize() must not exceed dataSize or the
            // view accesses go out of range.
            _viewAccessor = _memoryMappedFile.CreateViewAccessor(0, dataSize);
        }

        /// <summary>
        /// Release the memory mapped file and the locker.
        /// </summary>
        public void Dispose()
        {
            // Taken before disposing so no read or write in this process is mid-access while the
            // view goes away.
            _locker.WaitOne();
            _viewAccessor.Dispose();
            _memoryMappedFile.Dispose();
            _locker.ReleaseMutex();
            _locker.Close();
        }

        /// <summary>
        /// Write data from the server process.
        /// </summary>
        /// <param name="data">The data to be written.</param>
        public void Write(T data)
        {
            _locker.WaitOne();
            try
            {
                // Copies DataSize() bytes from Data, so Data must hold at least that many bytes.
                _viewAccessor.WriteArray(0, data.Data, 0, data.DataSize());
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Read the data from shared memory into the calling process.
        /// </summary>
        /// <returns>The data read from shared memory. If reading fails the default value of the data type is returned.</returns>
        public T Read()
        {
            // A fresh T is needed only to learn how many bytes to read.
            var data = new T();
            _locker.WaitOne();
            try
            {
                var dataRead = new byte[data.DataSize()];
                _viewAccessor.ReadArray(0, dataRead, 0, data.DataSize());
                data.Data = dataRead;
                return data;
            }
            catch
            {
                // On failure this is null for reference types; the mutex is still released by the
                // finally block.
                return default(T);
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

    }
}
