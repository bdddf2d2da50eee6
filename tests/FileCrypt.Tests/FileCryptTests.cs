/*
 * Runs the same encryption tests against RemxUtil and JalrivoUtil by looking each class up by name
 * in a table of delegates, so each theory case tests one class. Every test works in its own new
 * temp folder, which Dispose deletes with its contents; xUnit creates a new instance for each test
 * case, so the folders never collide. The plaintext is 5000 seeded random bytes, identical on
 * every run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolreVex.FileCrypt;
using Xunit;

namespace SolreVex.FileCrypt.Tests
{
    public class FileCryptTests : IDisposable
    {
        /// <summary>
        /// The public methods of one of the two classes, which differ only in their file header.
        /// </summary>
        public sealed class Facade
        {
            /// <summary>
            /// Each method group binds to the overload that matches its delegate type, so
            /// EncryptFile and EncryptStream pick the path and Stream overloads of the same
            /// Encrypt.
            /// </summary>
            public Func<string, string, bool> IsEncrypted;
            public Func<string, string, string, bool> EncryptFile;
            public Func<Stream, string, string, bool> EncryptStream;
            public Func<string, string, string, bool> DecryptFile;
            public Func<string, Stream, string, bool> DecryptToStream;
        }

        private static readonly Dictionary<string, Facade> Facades = new Dictionary<string, Facade>
        {
            ["Remx"] = new Facade { IsEncrypted = RemxUtil.IsEncrypted, EncryptFile = RemxUtil.Encrypt, EncryptStream = RemxUtil.Encrypt, DecryptFile = RemxUtil.Decrypt, DecryptToStream = RemxUtil.Decrypt },
            ["Jalrivo"] = new Facade { IsEncrypted = JalrivoUtil.IsEncrypted, EncryptFile = JalrivoUtil.Encrypt, EncryptStream = JalrivoUtil.Encrypt, DecryptFile = JalrivoUtil.Decrypt, DecryptToStream = JalrivoUtil.Decrypt },
        };

        /// <summary>
        /// The non-ASCII letters make the round trip depend on the password being turned into the
        /// same bytes when encrypting and when decrypting.
        /// </summary>
        private const string Password = "pässwörd";

        private readonly string dir = Directory.CreateTempSubdirectory("FileCryptTests").FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// More than one 4 KB block and not a multiple of the AES block.
        /// </summary>
        private static byte[] Content()
        {
            // 5000 is 4096 + 904, so it spans two 4 KB blocks, and 5000 = 312 * 16 + 8, so it
            // leaves 8 bytes past the last full 16-byte AES block.
            byte[] data = new byte[5000];
            new Random(7).NextBytes(data);
            return data;
        }

        [Theory]
        [InlineData("Remx")]
        [InlineData("Jalrivo")]
        public void EncryptAndDecrypt_FileAndStream(string name)
        {
            Facade util = Facades[name];
            byte[] content = Content();
            File.WriteAllBytes(PathOf("plain"), content);

            Assert.True(util.EncryptFile(PathOf("plain"), PathOf("fromFile"), Password));
            // Compares the last 5000 bytes of the encrypted file with the plaintext, so the output
            // must not end with the plain data; it also needs the encrypted file to be at least
            // 5000 bytes, or the range throws.
            Assert.NotEqual(content, File.ReadAllBytes(PathOf("fromFile"))[^content.Length..]);
            Assert.True(util.DecryptFile(PathOf("fromFile"), PathOf("decrypted"), Password));
            Assert.Equal(content, File.ReadAllBytes(PathOf("decrypted")));

            Assert.True(util.EncryptStream(new MemoryStream(content), PathOf("fromStream"), Password));
            MemoryStream output = new MemoryStream();
            Assert.True(util.DecryptToStream(PathOf("fromStream"), output, Password));
            Assert.Equal(content, output.ToArray());

            // A wrong password decrypts nothing.
            output = new MemoryStream();
            // A wrong password must return false and write no bytes into the output stream.
            Assert.False(util.DecryptToStream(PathOf("fromStream"), output, "wrong"));
            Assert.Equal(0, output.Length);
        }

        [Theory]
        [InlineData("Remx", "Jalrivo")]
        [InlineData("Jalrivo", "Remx")]
        public void IsEncrypted_OnlyForOwnHeaderAndPassword(string name, string otherName)
        {
            Facade util = Facades[name];
            File.WriteAllBytes(PathOf("plain"), Content());
            Assert.True(util.EncryptFile(PathOf("plain"), PathOf("encrypted"), Password));

            Assert.True(util.IsEncrypted(PathOf("encrypted"), Password));
            Assert.False(util.IsEncrypted(PathOf("encrypted"), "wrong"));
            // The other class rejects the file even with the right password, because the headers
            // differ.
            Assert.False(Facades[otherName].IsEncrypted(PathOf("encrypted"), Password));
            Assert.False(util.IsEncrypted(PathOf("plain"), Password));
            // A missing file gives false instead of an exception.
            Assert.False(util.IsEncrypted(PathOf("missing"), Password));
        }

        [Fact]
        public void IsEncrypted_WrongPasswordLeavesAnEmptyFileClosed()
        {
            // An empty plaintext is encrypted so that the password check runs on the smallest
            // possible encrypted file.
            File.WriteAllBytes(PathOf("plain"), new byte[0]);
            Assert.True(RemxUtil.Encrypt(PathOf("plain"), PathOf("encrypted"), Password));

            Assert.False(RemxUtil.IsEncrypted(PathOf("encrypted"), "wrong"));
            // Nothing holds the file any more, so it opens for exclusive use.
            using (new FileStream(PathOf("encrypted"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
    }
}
