/*
 * Demonstrates the InterProcess shared memory types with a record that packs itself into a fixed
 * byte block. First a single named record is written and read back, then a keyed table is filled,
 * changed and listed. Each shared area is paired with a named lock.
 */
using System;
using System.Text;
using SolreVex.InterProcess;

namespace InterProcessExample
{
    /// <summary>
    /// A process record: its id and the file it has open, in a fixed block of 256 bytes.
    /// </summary>
    public class ProcessRecord : IShareable
    {
        public int ProcessId { get; set; }
        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// Fixed block size; it matches the 256 bytes the single record's shared memory is created
        /// with.
        /// </summary>
        public int DataSize()
        {
            return 256;
        }

        public byte[] Data
        {
            get
            {
                // Layout: bytes 0 to 3 hold ProcessId, 4 to 7 the name's byte count, 8 onward the
                // UTF-8 name, so a name fits only up to 248 bytes; the rest stays zero.
                byte[] data = new byte[DataSize()];
                byte[] name = Encoding.UTF8.GetBytes(FileName);
                BitConverter.GetBytes(ProcessId).CopyTo(data, 0);
                BitConverter.GetBytes(name.Length).CopyTo(data, 4);
                name.CopyTo(data, 8);
                return data;
            }
            set
            {
                // Reads back exactly the stored byte count, so the zero padding after the name
                // does not become part of FileName.
                ProcessId = BitConverter.ToInt32(value, 0);
                FileName = Encoding.UTF8.GetString(value, 8, BitConverter.ToInt32(value, 4));
            }
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // One shared record.
            using (var record = new SharedMemory<ProcessRecord>("InterProcessExample.Record", 256, "InterProcessExample.RecordLock"))
            {
                record.Write(new ProcessRecord { ProcessId = 1234, FileName = "bridge.ltx" });
                ProcessRecord read = record.Read();
                Console.WriteLine("Record: process " + read.ProcessId + " has " + read.FileName + " open");
            }

            // A small table keyed by id.
            var table = new SharedMemoryAtIds<ProcessRecord>("InterProcessExample.Table", "InterProcessExample.TableLock", 8);
            table.Insert(1, new ProcessRecord { ProcessId = 1, FileName = "pier.ltx" });
            table.Insert(2, new ProcessRecord { ProcessId = 2, FileName = "abutment.ltx" });
            table.Insert(3, new ProcessRecord { ProcessId = 3, FileName = "deck.ltx" });
            table.Insert(2, new ProcessRecord { ProcessId = 2, FileName = "abutment-v2.ltx" });
            table.Remove(1);

            Console.WriteLine("Table after updating id 2 and removing id 1:");
            foreach (ProcessRecord entry in table)
                Console.WriteLine("  " + entry.ProcessId + ": " + entry.FileName);
            Console.WriteLine("Id 3 reads: " + table.Read(3).FileName);
        }
    }
}
