using System.IO;

namespace MivaFen.NetCore {
	/// <summary>
	/// Reads big-endian values from a stream.  
	/// </summary>
	internal class BigEndianStreamReader : BinaryStreamReader {
		/// <summary>The read buffer.</summary>
		private byte[] buffer;

		/// <summary>Initializes a new instance of the BigEndianStreamReader class with the specified stream.</summary>
		/// <param name="stream">The stream.</param>
		internal BigEndianStreamReader(Stream stream) : base(stream) {
			// The 8-byte buffer is reused by every read, and at most 4 bytes of it are used.
			this.buffer = new byte[8];
		}

		/// <summary>Reads a big-endian 16-bit signed integer.</summary>
		/// <returns>The value.</returns>
		internal override short ReadInt16() {
			ReadFully(buffer, 2);
			// 0x12 0x34 gives 0x1234. The cast wraps, so 0xFF 0xFE gives -2.
			return (short)(buffer[1] + buffer[0] * 256);
		}

		/// <summary>Reads a big-endian 16-bit unsigned integer.</summary>
		/// <returns>The value.</returns>
		internal override ushort ReadUInt16() {
			ReadFully(buffer, 2);
			return (ushort)(buffer[1] + buffer[0] * 256);
		}

		/// <summary>Reads a big-endian 32-bit signed integer.</summary>
		/// <returns>The value.</returns>
		internal override int ReadInt32() {
			ReadFully(buffer, 4);
			// This is int arithmetic. A first byte of 0x80 or more wraps to a negative value in an
			// unchecked context: FF FF FF FE gives -2.
			return buffer[3] + buffer[2] * 256 + buffer[1] * 256 * 256 + buffer[0] * 256 * 256 * 256;
		}

		/// <summary>Reads a big-endian 32-bit unsigned integer.</summary>
		/// <returns>The value.</returns>
		internal override uint ReadUInt32() {
			ReadFully(buffer, 4);
			// The 256u factors keep the sum in uint, so a high first byte cannot go negative.
			return (uint)(buffer[3] + buffer[2] * 256u + buffer[1] * 256u * 256u + buffer[0] * 256u * 256u * 256u);
		}
	}
}
