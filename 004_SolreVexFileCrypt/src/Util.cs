using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace SolreVex.FileCrypt {

	internal static class Util {
		/// <summary>
		/// Salt size in bytes.
		/// </summary>
		private const int _SaltSize = 32;

		/// <summary>
		/// Key size.
		/// 256 is the maximum key size for the AES 
		/// encryption algorithm.
		/// </summary>
		private const int _KeySize = 256;

		/// <summary>
		/// Block size for AES is always 128.
		/// </summary>
		private const int _BlockSize = 128;

		/// <summary>
		/// Padding mode governs what happens on the 
		/// final block if the message is short, or if 
		/// the message is not a multiple of the block size (128).
		/// </summary>
		private const PaddingMode _PaddingMode = PaddingMode.PKCS7;

		/// <summary>
		/// Cipher mode governs the way in which 
		/// data that needs to span more than one 
		/// block of data is encrypted. CFB works 
		/// with short blocks.
		/// </summary>
		private const CipherMode _CipherMode = CipherMode.CFB;

		/// <summary>
		/// Number of iterations for the key derivation.
		/// More iterations make a more secure encryption.
		/// </summary>
		private const int _Iterations = 50000;

		internal static bool IsEncrypted(string file, string password, string header) {
			bool retVal = false;

			try {
				retVal = DecryptData(file, null, password, header);
			} catch(Exception) {
				retVal = false;
			}

			return retVal;
		}
		internal static bool Encrypt(string inFile, string outFile, string password, string header) {
			bool retVal = false;

			FileStream fin = null;
			try {
				fin = new FileStream(inFile, FileMode.Open, FileAccess.Read);
				retVal = EncryptData(fin, outFile, password, header);
			} catch {
				retVal = false;
			} finally {
				if(fin != null)
					fin.Close();
			}

			return retVal;
		}
		internal static bool Encrypt(Stream inStream, string outFile, string password, string header) {
			bool retVal = false;

			try {
				retVal = EncryptData(inStream, outFile, password, header);
			} catch {
				retVal = false;
			}

			return retVal;
		}
		internal static bool Decrypt(string inFile, string outFile, string password, string header) {
			bool retVal = false;

			FileStream fout = null;
			try {
				fout = new FileStream(outFile, FileMode.Create);
				retVal = DecryptData(inFile, fout, password, header);
			} catch {
				retVal = false;
			} finally {
				if(fout != null)
					fout.Close();
			}

			return retVal;
		}
		internal static bool Decrypt(string inFile, Stream outStream, string password, string header) {
			bool retVal = false;

			try {
				retVal = DecryptData(inFile, outStream, password, header);
			} catch {
				retVal = false;
			}

			return retVal;
		}
		private static byte[] GenerateRandomSalt() {
			RandomNumberGenerator rng = RandomNumberGenerator.Create();
			byte[] data = new byte[_SaltSize];

			//fill the salt with random bytes
			for(int i = 0; i < 10; i++)
				rng.GetBytes(data);

			return data;
		}
		private static bool EncryptData(Stream inputStream, string outputFile, string password, string header) {
			byte[] salt = GenerateRandomSalt();

			//create output file stream
			FileStream outStream = new FileStream(outputFile, FileMode.Create);

			//convert password string to byte arrray
			byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(password);

			//set Rijndael encryption parameters
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.KeySize = _KeySize;
			aes.BlockSize = _BlockSize;
			aes.Padding = PaddingMode.PKCS7;

			//generate key from password
			Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(passwordBytes, salt, _Iterations);

			//set Rijndael key and IV
			aes.Key = key.GetBytes(aes.KeySize / 8);
			aes.IV = key.GetBytes(aes.BlockSize / 8);

			//specify encryption mode
			aes.Mode = CipherMode.CFB;

			// Write the header text first.
			byte[] headerBytes = System.Text.Encoding.UTF8.GetBytes(header);
			outStream.Write(headerBytes, 0, headerBytes.Length);

			// Then append the salt.
			outStream.Write(salt, 0, salt.Length);

			//create Rijndael encryptor object
			CryptoStream encryptStream = new CryptoStream(outStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
			// Write the header again, to allow for file corruption detection.
			encryptStream.Write(headerBytes, 0, headerBytes.Length);

			// Process all data in 4KB blocks.
			bool result = true;
			try {
				int bytesRead;
				byte[] block = new byte[4 * 1024];
				while((bytesRead = inputStream.Read(block, 0, block.Length)) > 0) {
					encryptStream.Write(block, 0, bytesRead);
				}
			} catch(Exception) {
				result = false;
			} finally {
				encryptStream.Close();
				outStream.Close();
			}

			return result;
		}
		private static bool DecryptData(string inputFile, Stream outputStream, string password, string header) {
			//create the file stream
			FileStream inStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read);

			//read the header
			byte[] headerBytes = new byte[System.Text.Encoding.UTF8.GetBytes(header).Length];
			if(inStream.Read(headerBytes, 0, headerBytes.Length) < headerBytes.Length || !AreEqual(headerBytes, System.Text.Encoding.UTF8.GetBytes(header))) {
				inStream.Close();
				return false;
			}

			//read the salt
			byte[] salt = new byte[_SaltSize];
			if(inStream.Read(salt, 0, salt.Length) < salt.Length) {
				inStream.Close();
				return false;
			}

			//convert password string to byte arrray
			byte[] passwordBytes = System.Text.Encoding.UTF8.GetBytes(password);

			//set Rijndael encryption parameters
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.KeySize = _KeySize;
			aes.BlockSize = _BlockSize;
			aes.Padding = PaddingMode.PKCS7;

			//generate key from password
			Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(passwordBytes, salt, _Iterations);

			//set Rijndael key and IV
			aes.Key = key.GetBytes(aes.KeySize / 8);
			aes.IV = key.GetBytes(aes.BlockSize / 8);

			//specify decryption mode
			aes.Mode = CipherMode.CFB;

			//create Rijndael decryptor object
			CryptoStream decryptStream = new CryptoStream(inStream, aes.CreateDecryptor(), CryptoStreamMode.Read);

			//read the header
			bool headerBad;
			try {
				headerBad = decryptStream.Read(headerBytes, 0, headerBytes.Length) < headerBytes.Length || !AreEqual(headerBytes, System.Text.Encoding.UTF8.GetBytes(header));
			} catch {
				inStream.Close();
				throw;
			}
			if(headerBad) {
				try {
					decryptStream.Close(); //the file is corrupted, or the password is wrong
					return false;
				} catch(System.Security.Cryptography.CryptographicException) {
					return false;
				} finally {
					inStream.Close();
				}
			}

			//exit if it is a "verification-only" call
			if(outputStream == null) {
				try {
					decryptStream.Close();
					return true;
				} catch(System.Security.Cryptography.CryptographicException) {
					return true; //there is nothing to decrypt there is only the checking of the password and file against corruption
				} finally {
					inStream.Close();
				}
			}

			//decrypt the rest of the data
			bool result = true;

			try {
				int bytesRead;
				byte[] block = new byte[4 * 1024];

				//copy all the data
				while((bytesRead = decryptStream.Read(block, 0, block.Length)) > 0) {
					outputStream.Write(block, 0, bytesRead);
				}
			} catch(System.Security.Cryptography.CryptographicException) {
				//the file is corrupted, or the password is wrong
				result = false;
			} catch {
				//some other problem
				result = false;
			}
			try {
				decryptStream.Close(); //the file is corrupted, or the password is wrong
			} catch(System.Security.Cryptography.CryptographicException) {
				result = false;
			} catch {
				result = false;
			} finally {
				inStream.Close();
			}
			return result;
		}
		private static bool AreEqual(byte[] a, byte[] b) {
			if(a.Length != b.Length)
				return false;

			for(int i = 0; i < a.Length && i < b.Length; i++)
				if(a[i] != b[i])
					return false;

			return true;
		}
	}
}
