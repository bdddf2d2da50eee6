namespace SolreVex.FileCrypt {

	/// <summary>
	/// Some methods to encrypt or decrypt files and streams using the AES algorithm.
	/// </summary>
	public static class JalrivoUtil {

		private const string Header = "JALRIVO";

		/// <summary>
		/// Checks whether or not the given file is encrypted by the methods in this utility class.
		/// </summary>
		/// <param name="file">The file to check.</param>
		/// <param name="password">The password to use.</param>
		/// <returns>true if the file is encrypted using this utility class using the given password.</returns>
		public static bool IsEncrypted(string file, string password) {
			return Util.IsEncrypted(file, password, Header);
		}

		/// <summary>
		/// Encrypts the given file.
		/// </summary>
		/// <param name="inFile">The file to encrypt.</param>
		/// <param name="outFile">The file to write the encrypted data to.</param>
		/// <param name="password">The password to use for the encryption.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool Encrypt(string inFile, string outFile, string password) {
			return Util.Encrypt(inFile, outFile, password, Header);
		}

		/// <summary>
		/// Encrypts the given stream and writes the encrypted data to the given file.
		/// </summary>
		/// <param name="inStream">The stream to encrypt.</param>
		/// <param name="outFile">The file to write the encrypted data to.</param>
		/// <param name="password">The password to use for the encryption.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool Encrypt(System.IO.Stream inStream, string outFile, string password) {
			return Util.Encrypt(inStream, outFile, password, Header);
		}

		/// <summary>
		/// Decrypts the given file.
		/// </summary>
		/// <param name="inFile">The file to decrypt.</param>
		/// <param name="outFile">The file to write the decrypted data to.</param>
		/// <param name="password">The password to use for the decryption.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool Decrypt(string inFile, string outFile, string password) {
			return Util.Decrypt(inFile, outFile, password, Header);
		}

		/// <summary>
		/// Decrypts the given file and writes the decrypted data to the given stream.
		/// </summary>
		/// <param name="inFile">The file to decrypt.</param>
		/// <param name="outStream">The stream to write the decrypted data to.</param>
		/// <param name="password">The password to use for the decryption.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public static bool Decrypt(string inFile, System.IO.Stream outStream, string password) {
			return Util.Decrypt(inFile, outStream, password, Header);
		}
	}
}
