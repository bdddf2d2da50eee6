using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace SolreVex.InterProcess
{
    public class SharedMemoryAtIds<T> : IEnumerable<T> where T : IShareable, new()
    {
        /// <summary>
        /// Never assigned, so the id count always sits at offset 0, ahead of the entries.
        /// </summary>
        private readonly int positionNumIds;
        private int maxNumberOfIds;
        private Mutex locker;
        private MemoryMappedFile memoryMappedFile;
        private MemoryMappedViewAccessor viewAccessor;
        private int DataSize { get; set; }
                
        /// <summary>
        /// Each entry is a 4-byte id followed by DataSize bytes of data.
        /// </summary>
        private static int IdSize => sizeof(int);

        /// <summary>
        /// Creates a interprocess shared memory that indexed by unique integer ids and the corresponding data stored along the id.
        /// Only the owner process is allowed to write data to shared memory, while the others processes are only reading.
        /// This class provides read-only access to the shared memory. Only the owner process can delete the shared memory.
        /// </summary>
        /// <param name="mappingName">Unique name for the shared memory blocks</param>
        /// <param name="lockerName">Name of mutex locker for the shared memory.</param>        
        /// <param name="maxNumberOfIds">The maximum number of ids the shared memory can hold.</param>        
        public SharedMemoryAtIds(string mappingName, string lockerName, int maxNumberOfIds)
        {            
            this.maxNumberOfIds = maxNumberOfIds;            
            // All records share one size, taken from a default-constructed T.
            this.DataSize = new T().DataSize();

            locker = new Mutex(false, lockerName);
            // Held across open-or-create so only one process can see the name missing and create
            // and zero the mapping.
            locker.WaitOne();
            bool ownerProcess = false;
            try
            {
                memoryMappedFile = MemoryMappedFile.OpenExisting(mappingName);
            }
            catch (FileNotFoundException)
            {
                ownerProcess = true;              
                memoryMappedFile = MemoryMappedFile.CreateNew(mappingName, GetMaxSize());                
            }
            viewAccessor = memoryMappedFile.CreateViewAccessor(0, GetMaxSize());
            if (ownerProcess)
            {                  
                int numIds = 0;
                // Only the owner sets the count to zero; later openers keep the existing entries.
                viewAccessor.Write(positionNumIds, numIds); // no ids in start
            }
            locker.ReleaseMutex();
        }

        /// <summary>
        /// Only to be called from owner process. Free resources.
        /// </summary>
        ~SharedMemoryAtIds()
        {
            memoryMappedFile.Dispose();
        }

        private int GetMaxSize()
        {
            // Count header plus full entries. Example: DataSize 8 and 10 ids give 4 + 10 * 12 =
            // 124 bytes.
            return IdSize + maxNumberOfIds * (IdSize + DataSize);
        }

        /// <summary>
        /// Byte offset of entry index. Example: DataSize 8, index 2 gives 0 + 4 + 2 * 12 = 28.
        /// </summary>
        private int GetPositionOfIndex(int index)
        {
            return positionNumIds + IdSize + index * (IdSize + DataSize);
        }

        /// <summary>
        /// Find the position of the data block corresponding to the id.
        /// </summary>
        /// <param name="id">Id for which to find the datablock position</param>
        /// <returns>The position in the shared memory of the corresponding data block. If the id is not found, a negative number is returned.</returns>
        private int FindPosition(int id)
        {            
            int position = -1;
            // A Mutex can be re-entered by the thread that owns it, so callers already holding the
            // lock can call this without blocking.
            locker.WaitOne();
            try
            {
                int numIds = viewAccessor.ReadInt32(positionNumIds);
                bool found = false;
                // Linear scan over the first numIds entries; the first matching id wins.
                for (int i = 0; i < numIds && !found; i++)
                {
                    position = GetPositionOfIndex(i);
                    found = viewAccessor.ReadInt32(position) == id;
                }
                if (!found)
                {
                    position = -1;
                }
            }
            finally
            {
                locker.ReleaseMutex();
            }
            return position;
        }

        /// <summary>
        /// Insert new or update existing data corresponding to an id.
        /// </summary>
        /// <param name="id">the id to be updated or inserted</param>
        /// <param name="data">the data corresponding to the id</param>
        public void Insert(int id, T data)
        {
            locker.WaitOne();
            try
            {
                // Search and append both happen under the one lock, so no other process can add
                // the same id in between.
                int position = FindPosition(id);                                

                if (position < 0) // id not found 
                {
                    // Appends at the end of the used entries; nothing here checks numIds against
                    // maxNumberOfIds.
                    int numIds = viewAccessor.ReadInt32(positionNumIds);
                    position = GetPositionOfIndex(numIds);
                    // Writing the id first means a full memory throws before the count is changed.
                    viewAccessor.Write(position, id);
                    numIds++;
                    viewAccessor.Write(positionNumIds, numIds);
                }

                // The id is rewritten even on update, which leaves the stored value unchanged.
                viewAccessor.Write(position, id);
                int positionData = position + IdSize;                
                viewAccessor.WriteArray(positionData, data.Data, 0, data.DataSize());
            }
            finally
            {
                locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// Remove the data and id from the shared memory
        /// </summary>
        /// <param name="id">The id to be removed</param>
        public void Remove(int id)
        {
            locker.WaitOne();
            try
            {
                int position = FindPosition(id);
                if (position > 0)
                {
                    int numIds = viewAccessor.ReadInt32(0);
                    // Offset of the entry right after the one being removed.
                    int nextId = position + IdSize + DataSize;

                    // Bytes from that next entry up to the end of the used entries; zero when the
                    // last entry is removed.
                    int numBytes = GetPositionOfIndex(numIds) - nextId;

                    byte[] entries = new byte[numBytes];
                    viewAccessor.ReadArray(nextId, entries, 0, numBytes);
                    // Shifts the later entries down one slot, keeping them contiguous and in
                    // order.
                    viewAccessor.WriteArray(position, entries, 0, numBytes);

                    var tail = new byte[IdSize + DataSize];
                    // Zeroes the now-unused last slot.
                    viewAccessor.WriteArray(position + numBytes, tail, 0, tail.Length);

                    numIds--;
                    viewAccessor.Write(0, numIds);                    
                }
            }
            finally
            {
                locker.ReleaseMutex();
            }

        }

        /// <summary>
        /// Read the data corresponding to an id
        /// </summary>
        /// <param name="id">The id at which to read the data</param>
        /// <returns>The data corresponding to the id. If reading fails the default value of the data type is returned.</returns>
        public T Read(int id)
        {
            var data = new T();
            locker.WaitOne();
            try
            {
                int position = FindPosition(id);
                // An id that is not found leaves data as the freshly constructed T instead of
                // returning null.
                if (position > 0)
                {
                    byte[] entry = new byte[data.DataSize()];                    
                    int positionOfData = position + IdSize;
                    viewAccessor.ReadArray(positionOfData, entry, 0, data.DataSize());
                    data.Data = entry;
                }
                return data;
            }
            catch
            {
                return default(T);
            }
            finally
            {
                locker.ReleaseMutex();
            }

        }

        /// <summary>
        /// Read from the shared memory to enumerable for iteration.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // The lock is held from the first MoveNext until enumeration ends or the enumerator is
            // disposed, blocking other processes meanwhile; the enumeration must run on one thread
            // because a mutex is released by the thread that owns it.
            locker.WaitOne();
            try
            {
                var numIds = viewAccessor.ReadInt32(positionNumIds);
                
                for (int i = 0; i < numIds; i++)
                {                    
                    int position = GetPositionOfIndex(i);
                    var sharedMemory = new byte[DataSize];                    
                    int positionOfData = position + IdSize;
                    viewAccessor.ReadArray(positionOfData, sharedMemory, 0, DataSize);
                    var data = new T();
                    data.Data = sharedMemory;
                    // Only the data is yielded, not its id, in stored order.
                    yield return data;
                }
            }
            finally
            {
                locker.ReleaseMutex();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        

    }

}
