/*
 * Entry packs a number and a UTF-8 name into a 64-byte block. The tests open SharedMemory and
 * SharedMemoryAtIds twice under the same map and lock names to check that a second opener sees,
 * and changes, what the first one holds. Every name carries a new GUID, so tests and runs never
 * open an existing map.
 */
using System;
using System.Linq;
using System.Text;
using SolreVex.InterProcess;
using Xunit;

namespace SolreVex.InterProcess.Tests
{
    /// <summary>
    /// The caller's record: a number and a short name in a fixed block of 64 bytes.
    /// </summary>
    public class Entry : IShareable
    {
        private const int Size = 64;

        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;

        public int DataSize()
        {
            return Size;
        }

        public byte[] Data
        {
            get
            {
                // Layout: bytes 0 to 3 hold Number, 4 to 7 hold the name's byte length, and the
                // name starts at byte 8, so at most 56 bytes fit; a longer name makes CopyTo throw
                // an ArgumentException. For example, "report.docx" takes 11 bytes.
                byte[] data = new byte[Size];
                BitConverter.GetBytes(Number).CopyTo(data, 0);
                byte[] name = Encoding.UTF8.GetBytes(Name);
                BitConverter.GetBytes(name.Length).CopyTo(data, 4);
                name.CopyTo(data, 8);
                return data;
            }
            set
            {
                Number = BitConverter.ToInt32(value, 0);
                // The stored length limits the decoding to the name's bytes, so trailing zero
                // padding never reaches Name.
                Name = Encoding.UTF8.GetString(value, 8, BitConverter.ToInt32(value, 4));
            }
        }
    }

    public class SharedMemoryTests
    {
        private static string UniqueName(string what)
        {
            return "SolreVexTest_" + what + "_" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void SharedRecord_WriteReadDispose()
        {
            string map = UniqueName("record"), locker = UniqueName("lock");
            // Both openers pass the same block size, 64 from Entry.DataSize.
            SharedMemory<Entry> writer = new SharedMemory<Entry>(map, new Entry().DataSize(), locker);
            writer.Write(new Entry { Number = 4711, Name = "report.docx" });

            // A second opener of the same names sees what the first one wrote.
            using (SharedMemory<Entry> reader = new SharedMemory<Entry>(map, new Entry().DataSize(), locker))
            {
                Entry read = reader.Read();
                Assert.Equal(4711, read.Number);
                Assert.Equal("report.docx", read.Name);
            }

            writer.Dispose();
            // Once disposed, reading must throw instead of returning stale data.
            Assert.Throws<ObjectDisposedException>(() => writer.Read().Number);
        }

        [Fact]
        public void SharedTable_InsertUpdateReadRemoveEnumerate()
        {
            string map = UniqueName("table"), locker = UniqueName("lock");
            // The table has room for 4 entries.
            SharedMemoryAtIds<Entry> table = new SharedMemoryAtIds<Entry>(map, locker, 4);
            table.Insert(10, new Entry { Number = 1, Name = "first" });
            table.Insert(20, new Entry { Number = 2, Name = "second" });
            table.Insert(30, new Entry { Number = 3, Name = "third" });
            // Inserting an existing id replaces that entry in place, so the enumeration order
            // stays 1, 22, 3.
            table.Insert(20, new Entry { Number = 22, Name = "second, updated" });

            Assert.Equal("second, updated", table.Read(20).Name);
            Assert.Equal(new[] { 1, 22, 3 }, table.Select(e => e.Number).ToArray());

            // A second opener (not the owner) keeps the entries and shares the changes.
            SharedMemoryAtIds<Entry> other = new SharedMemoryAtIds<Entry>(map, locker, 4);
            other.Remove(10);
            // The removal through the second opener is seen through the first one.
            Assert.Equal(new[] { "second, updated", "third" }, table.Select(e => e.Name).ToArray());
            Assert.Equal(3, table.Read(30).Number);

            // An unknown or removed id reads as a fresh record.
            Assert.Equal(0, table.Read(10).Number);
            Assert.Equal(string.Empty, table.Read(99).Name);

            // Removing the last entry, then filling the table up to its size.
            table.Remove(30);
            table.Insert(40, new Entry { Number = 4, Name = "fourth" });
            table.Insert(50, new Entry { Number = 5, Name = "fifth" });
            table.Insert(60, new Entry { Number = 6, Name = "sixth" });
            Assert.Equal(new[] { 22, 4, 5, 6 }, other.Select(e => e.Number).ToArray());
        }

        [Fact]
        public void SharedTable_InsertIntoAFullTableKeepsTheCount()
        {
            string map = UniqueName("full"), locker = UniqueName("lock");
            SharedMemoryAtIds<Entry> table = new SharedMemoryAtIds<Entry>(map, locker, 2);
            table.Insert(1, new Entry { Number = 1, Name = "one" });
            table.Insert(2, new Entry { Number = 2, Name = "two" });

            // The third insert into a table of size 2 must throw ArgumentOutOfRangeException or a
            // subclass and leave both entries in place.
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => table.Insert(3, new Entry { Number = 3, Name = "three" }));
            Assert.Equal(new[] { 1, 2 }, table.Select(e => e.Number).ToArray());
        }
    }
}
