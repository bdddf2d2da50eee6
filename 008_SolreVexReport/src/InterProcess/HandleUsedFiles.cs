/*
 * Publishes the state of each running report process through named shared memory, so that another
 * process can find which instance has a given input data file open. SharedProcessInfo packs a
 * process id, a status and a path into a fixed 4096-byte record. AppProcessInfo binds one such
 * record, named after a process id, to a SharedMemory under a common lock name.
 * MultipleProcessInfo supplies those names and scans running processes, reading each one's record
 * to match a path. A process creates its own record with doWriteProcId true and then updates its
 * path and status; FindProcessIdOpeningInputFileName opens other processes' records without
 * writing them.
 */
using System;
using System.Text;

namespace SolreVex.Report.InterProcess
{
	using SolreVex.InterProcess;
    using System;
    using System.Text;

	/// <summary>Shared info for a single running application process</summary>
	public class SharedProcessInfo : IShareable
    {
        #region public IShareable interface
		/// <summary>
		/// Total record size in bytes. The path bytes get what remains after three 4-byte integers:
		/// 4096 − 12 = 4084 bytes, or at most 2042 UTF-16 code units.
		/// </summary>
		private static int capacity = 4096;
        public int DataSize()
        {
            // Sums to capacity, so every record has the same size whatever the path length;
            // AppProcessInfo creates the shared memory with exactly this size.
            return 4 + 4 + 4 + (SharedProcessInfo.capacity - 4 - 4 - 4);
		}
		/// <summary>
		/// Layout: bytes 0–3 hold the process id, 4–7 the status as an int, 8–11 the path byte
		/// count, then the path in UTF-16 (Encoding.Unicode). Unused tail bytes stay zero.
		/// BitConverter uses machine byte order, so writer and reader must share it.
		/// </summary>
		public byte[] Data
		{
			get
			{
                byte[] data = new byte[this.DataSize()];

                int offs = 0;
                // processId
                byte[] baTempo = BitConverter.GetBytes(this.processId);
                Array.Copy(baTempo, 0, data, offs, baTempo.Length);
                offs += baTempo.Length;

                // processStatus
                baTempo = BitConverter.GetBytes((int)this.processStatus);
                Array.Copy(baTempo, 0, data, offs, baTempo.Length);

                // inputDataFilePath
                byte[] baPath = Encoding.Unicode.GetBytes(this.inputDataFilePath);
                // Moves past the status integer, so offs is now 8, where the length prefix goes.
                offs += baTempo.Length;
                baTempo = BitConverter.GetBytes(baPath.Length);
                Array.Copy(baTempo, 0, data, offs, baTempo.Length);
                offs += baTempo.Length;
                // ... and path itself
                Array.Copy(baPath, 0, data, offs, baPath.Length);

                return data;
			}
			set
			{
                // Reads the fields back in the order Data writes them. The stored length decides
                // how many bytes form the path, so the zero tail is never decoded; for example,
                // length 10 decodes bytes 12–21 as five characters.
                int offs = 0;

                //processId
                byte[] baTempo = new byte[sizeof(Int32)];
                Array.Copy(value, offs, baTempo, 0, baTempo.Length);
                this.processId = BitConverter.ToInt32(baTempo, 0);
                offs += baTempo.Length;

                // processStatus
                baTempo = new byte[sizeof(Int32)];
                Array.Copy(value, offs, baTempo, 0, baTempo.Length);
                this.processStatus = (ProcessStatus)BitConverter.ToInt32(baTempo, 0);
                offs += baTempo.Length;

                // inputDataFilePath
                baTempo = new byte[sizeof(Int32)];
                Array.Copy(value, offs, baTempo, 0, baTempo.Length);
                Int32 len = BitConverter.ToInt32(baTempo, 0);
                offs += baTempo.Length;
                byte[] baPath = new byte[len];
                Array.Copy(value, offs, baPath, 0, baPath.Length);
                this.inputDataFilePath = Encoding.Unicode.GetString(baPath);
            }
			}
        #endregion
        
        public int processId;
        public ProcessStatus processStatus;
        /// <summary>
        /// Starts empty so that Data can encode a record that has no path; Encoding.GetBytes throws
        /// on a null string.
        /// </summary>
        public string inputDataFilePath = "";
    }

	/// <summary>Wraps a intershared process with generic shared info container</summary>
	public class AppProcessInfo : IDisposable
	{
		#region constructors

		/// <summary>
		/// Opens the shared record named after procId. With doWriteProcId true, the record is
		/// overwritten with only the id, the default status and an empty path. Pass false when
		/// reading another process's record so that its contents are kept.
		/// </summary>
		public AppProcessInfo(int procId, bool doWriteProcId)
		{
			// This static field is reassigned on every construction, always from the same
			// constant.
			lockerName = MultipleProcessInfo.LockerName;
			this.memoryMapName = MultipleProcessInfo.MemoryMapName(procId);
			this.sharedMemoryProcessInfo = new SharedMemory<SharedProcessInfo>(this.memoryMapName, new SharedProcessInfo().DataSize(), lockerName);
            if (doWriteProcId)
            {
                SharedProcessInfo pi = new SharedProcessInfo() { processId = procId };
                this.sharedMemoryProcessInfo.Write(pi);
            }
		}
		#endregion

		#region public IDisposable interface

		public void Dispose()
		{
			this.sharedMemoryProcessInfo.Dispose();
		}
		#endregion

		#region public shared read destined to Rtman

		public SharedProcessInfo Read()
		{
			return this.sharedMemoryProcessInfo.Read();
		}

		/// <summary>
		/// Returns −1 when the shared memory read yields null; ReadPath and ReadStatus fall back to
		/// null and ProcessStatus.None the same way.
		/// </summary>
		public int ReadProcessId()
		{
            int res = -1;
            SharedProcessInfo pi = this.Read();
            if (pi != null)
            {
                res = pi.processId;
            }

			return res;
		}

		public string ReadPath()
		{
            string res = null;
            SharedProcessInfo pi = this.Read();
            if (pi != null)
            {
                res = pi.inputDataFilePath;
            }

			return res;
		}

		public ProcessStatus ReadStatus()
		{
            ProcessStatus res = ProcessStatus.None;
            SharedProcessInfo pi = this.Read();
            if (pi != null)
            {
                res = pi.processStatus;
            }

			return res;
		}
		#endregion

		#region public shared write destined to itself and RTexec

		public void Write(SharedProcessInfo procInfo)
		{
			this.sharedMemoryProcessInfo.Write(procInfo);
		}

		/// <summary>
		/// Read-modify-write: fetches the whole record, replaces only the path and writes
		/// everything back, so the id and status are preserved; WriteStatus does the same for the
		/// status.
		/// </summary>
		public void WritePath(string inputDataFilePath)
		{
            SharedProcessInfo pi = this.Read();
            pi.inputDataFilePath = inputDataFilePath;
			this.sharedMemoryProcessInfo.Write(pi);
		}

		public void WriteStatus(ProcessStatus processStatus)
		{
            SharedProcessInfo pi = this.Read();
            pi.processStatus = processStatus;
			this.sharedMemoryProcessInfo.Write(pi);
		}
		#endregion

		#region private state

		private static string lockerName;
		private string memoryMapName;
		private SharedMemory<SharedProcessInfo> sharedMemoryProcessInfo;
		#endregion
	}

	/// <summary>Join in push mechanism</summary>
	public static class MultipleProcessInfo
	{
		#region public accessors

		/// <summary>interlock name accessor</summary>
		public static string LockerName
		{
			get
			{
				return MultipleProcessInfo.lockerName;
			}
		}

		/// <summary>Member file name obtain</summary>
		public static string MemoryMapName(int procId)
		{
			// Appends "." and the decimal id to the prefix, so each process gets its own map name
			// while all processes share one lock name.
			return MultipleProcessInfo.memoryMapNamePrefix + "." + procId.ToString();
		}
		#endregion

		#region public Rtman accessors

        /// <summary>
        /// finds among running RTreport processes for that with given opened data file name
        /// </summary>
        /// <returns>process id otherwise -1</returns>
        public static int FindProcessIdOpeningInputFileName(string inputFilePath)
        {
            // Returns the first other process, in GetProcessesByName order, whose stored path
            // equals inputFilePath exactly (ordinal, case-sensitive); otherwise returns −1.
            int procId = -1;

            foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcessesByName(Utils.Registry.GetReportName()))
            {
                // Skips the calling process so that it never finds its own record.
                if (proc.Id != System.Diagnostics.Process.GetCurrentProcess().Id)
                {
                    // Passing false leaves the other process's record intact. The using disposes
                    // the mapping after the single comparison, including on break.
                    using (AppProcessInfo pi = new AppProcessInfo(proc.Id, false))
                    if (pi.ReadPath() == inputFilePath)
                    {
                        procId = proc.Id;
                        break;
                    }
                }
            }

            return procId;
        }

		#endregion

		#region private state

		private static readonly string lockerName = "RTreport_Locker_ca0f5d05-0b22-44fb-a950-8158f9442fa8";
		private static readonly string memoryMapNamePrefix = "RTreport_93c63e56_183e_487c_b7e6_9c3ae44494f6";
        #endregion
	}
}
