using System;
using System.IO;
using System.Security.Cryptography;

namespace MivaFen.NetCore {
	/// <summary>
	/// Reads values from a stream.  
	/// </summary>
	internal class BinaryStreamReader {
		/// <summary>The underlying stream.</summary>
		protected Stream stream;

		/// <summary>Initializes a new instance of the BinaryStreamReader class with the specified stream.</summary>
		/// <param name="stream">The stream.</param>
		internal BinaryStreamReader(Stream stream) {
			this.stream = stream;
		}

		/// <summary>Gets the stream.</summary>
		/// <returns>The stream.</returns>
		internal Stream BaseStream {
			get {
				return stream;
			}
		}

		/// <summary>Reads a byte from the stream.</summary>
		/// <returns>The byte value.</returns>
		internal virtual int ReadByte() {
			// This returns -1 at end of stream, as Stream.ReadByte does.
			return stream.ReadByte();
		}

		/// <summary>Reads the specified number of bytes from the stream.</summary>
		/// <param name="count">The number of bytes to read.</param>
		/// <returns>The byte array, or null when nothing was read.</returns>
		internal byte[] ReadBytes(int count) {
			byte[] readValue = new byte[count];
			// A single Read may return fewer bytes than requested, and only what this one call
			// delivers is returned.
			int n = stream.Read(readValue, 0, readValue.Length);

			// At end of stream, or when count is 0, the result is null rather than an empty array.
			if (n <= 0) {
				return null;
			}

			// A short read is trimmed, so Length always equals the number of bytes read.
			if (n != count) {
				byte[] smallerBuffer = new byte[n];
				Buffer.BlockCopy(readValue, 0, smallerBuffer, 0, n);
				readValue = smallerBuffer;
			}

			return readValue;
		}

		/// <summary>Fills buffer with count bytes; throws at end of stream.</summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="count">The number of bytes to read.</param>
		protected void ReadFully(byte[] buffer, int count) {
			int total = 0;
			while (total < count) {
				int read = stream.Read(buffer, total, count - total);
				if (read <= 0) {
					throw new EndOfStreamException();
				}
				total += read;
			}
		}

		/// <summary>Reads a 16-bit signed integer.</summary>
		/// <returns>The short value.</returns>
		internal virtual short ReadInt16() {
			// Without an override, these typed reads consume nothing and return fixed values: -1
			// for signed, 0 for unsigned.
			return -1;
		}

		/// <summary>Reads a 16-bit unsigned integer.</summary>
		/// <returns>The unsigned short value.</returns>
		internal virtual ushort ReadUInt16() {
			return 0;
		}

		/// <summary>Reads a 32-bit signed integer.</summary>
		/// <returns>The integer value.</returns>
		internal virtual int ReadInt32() {
			return -1;
		}

		/// <summary>Reads a 32-bit unsigned integer.</summary>
		/// <returns>The unsigned integer value.</returns>
		internal virtual uint ReadUInt32() {
			return 0;
		}
	}
}
