/*
 * Runs one round trip through RemxUtil on a file named on the command line and prints each step;
 * the exit code tells whether the bytes came back unchanged.
 */
using System;
using System.IO;
using System.Linq;
using SolreVex.FileCrypt;

namespace FileCryptExample
{
    public static class Program
    {
        /// <summary>
        /// Encrypts the file named on the command line to FILE.remx, checks it, and decrypts it
        /// again to FILE.decrypted. An optional second argument is the password.
        /// </summary>
        public static int Main(string[] args)
        {
            // Exits with 1 before any output is written when no file is named or the named file
            // does not exist.
            if (args.Length < 1 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: FileCryptExample FILE [PASSWORD]");
                return 1;
            }
            string file = args[0];
            string password = args.Length > 1 ? args[1] : "example";
            string encrypted = file + ".remx";
            string decrypted = file + ".decrypted";

            bool ok = RemxUtil.Encrypt(file, encrypted, password);
            Console.WriteLine("Encrypt " + file + " -> " + encrypted + ": " + ok);
            Console.WriteLine("IsEncrypted with the password: " + RemxUtil.IsEncrypted(encrypted, password));
            // Appending one character gives a password other than the one used to encrypt.
            Console.WriteLine("IsEncrypted with a wrong password: " + RemxUtil.IsEncrypted(encrypted, password + "x"));
            ok = RemxUtil.Decrypt(encrypted, decrypted, password);
            Console.WriteLine("Decrypt " + encrypted + " -> " + decrypted + ": " + ok);

            // Only this byte comparison decides the exit code; the results of Encrypt and Decrypt
            // are printed but not checked.
            bool same = File.ReadAllBytes(file).SequenceEqual(File.ReadAllBytes(decrypted));
            Console.WriteLine("Decrypted file equals the original: " + same);
            return same ? 0 : 1;
        }
    }
}
