using System;
using System.IO;
using System.Security.Cryptography;

namespace MivaFen.NetCore {
	/// <summary>
	/// Provides methods to encrypt data with the RC4 or AES encryption.  
	/// </summary>
	internal class StreamEncryptor {
		/// <summary>The underlying cipher.</summary>
		private ProjectFactory cipher;

		/// <summary>Initializes a new instance of the StreamEncryptor class with the specified states.</summary>
		/// <param name="useAES">true if AES encryption is used, otherwise false.</param>
		/// <param name="key">The key.</param>
		/// <param name="objectMark">The unique PDF object mark.</param>
		public StreamEncryptor(bool useAES, byte[] key, byte[] objectMark) {
			this.cipher = new ProjectFactory();
			// The argument order here is AES flag, object mark, key, which differs from the
			// constructor's key, object mark order.
			this.cipher.CloseNode(useAES, objectMark, key);

			if (useAES) {
				byte[] iv = Encrypt(objectMark, 0, objectMark.Length);
			}
		}

		/// <summary>Encrypts the byte array and returns the result in a new byte array.</summary>
		/// <param name="data">An array of 8-bit unsigned integers.</param>
		/// <returns>A encrypted array.</returns>
		internal byte[] Encrypt(byte[] data) {
			return Encrypt(data, 0, data.Length);
		}

		/// <summary>Encrypts a region of the specified byte array and copies the encrypted data to a new array.</summary>
		/// <param name="data">An array of 8-bit unsigned integers.</param>
		/// <param name="offset">The zero-based offset in data at which to begin using data.</param>
		/// <param name="count">The number of bytes to be used from data.</param>
		/// <returns>A encrypted array.</returns>
		internal byte[] Encrypt(byte[] data, int offset, int count) {
			// If ShowFile gives zero or less, no buffer is allocated and null is returned.
			int size = this.cipher.ShowFile(count);
			byte[] result = null;

			if (size > 0) {
				result = new byte[size];
			} else {
				size = 0;
			}

			this.cipher.ViewAddin(data, offset, count, result, 0);

			return result;
		}

		/// <summary>Finishes the encryption and returns the final block.</summary>
		/// <returns>The final encrypted block.</returns>
		internal byte[] FinishEncryption() {
			// InsertPath(0) sizes the buffer. InsertRegistry reports the bytes actually written,
			// and the array is trimmed to that count when it differs.
			byte[] result = new byte[cipher.InsertPath(0)];
			int size = 0;

			size = cipher.InsertRegistry(result, 0);
			if (size != result.Length) {
				byte[] tmp = new byte[size];
				Array.Copy(result, 0, tmp, 0, size);
				return tmp;
			} else {
				return result;
			}
		}

		/// <summary>Encrypts the last data and finishes the encryption.</summary>
		/// <param name="data">The last data to encrypt.</param>
		/// <returns>The encrypted data followed by the final block.</returns>
		internal byte[] EncryptFinal(byte[] data) {
			using (MemoryStream mm = new MemoryStream()) {
				byte[] extension = Encrypt(data, 0, data.Length);

				// Encrypt may return null or an empty array, and only non-empty output is written.
				if (extension != null && extension.Length > 0) {
					mm.Write(extension, 0, extension.Length);
				}

				byte[] dummy = FinishEncryption();
				mm.Write(dummy, 0, dummy.Length);
				// The result is the data output followed by the final block.
				return mm.ToArray();
			}
		}
	}
}
