using System.IO;
using System.Security.Cryptography;

namespace MivaFen.NetCore {
	/// <summary>
	/// Reads little-endian values from a stream.  
	/// </summary>
	internal class LittleEndianStreamReader : BinaryStreamReader {
		/// <summary>The read buffer.</summary>
		private byte[] buffer;

		/// <summary>Initializes a new instance of the LittleEndianStreamReader class with the specified stream.</summary>
		/// <param name="stream">The stream.</param>
		internal LittleEndianStreamReader(Stream stream) : base(stream) {
			this.buffer = new byte[8];
		}

		/// <summary>Reads a little-endian 16-bit signed integer.</summary>
		/// <returns>The value.</returns>
		internal override short ReadInt16() {
			ReadFully(buffer, 2);
			// 0x34 0x12 gives 0x1234. The cast wraps values of 0x8000 and above to negative.
			return (short)(buffer[0] + buffer[1] * 256);
		}

		/// <summary>Reads a little-endian 16-bit unsigned integer.</summary>
		/// <returns>The value.</returns>
		internal override ushort ReadUInt16() {
			ReadFully(buffer, 2);
			return (ushort)(buffer[0] + buffer[1] * 256);
		}

		/// <summary>Reads a little-endian 32-bit signed integer.</summary>
		/// <returns>The value.</returns>
		internal override int ReadInt32() {
			ReadFully(buffer, 4);
			// This is int arithmetic. A last byte of 0x80 or more wraps to negative in an
			// unchecked context: FE FF FF FF gives -2.
			return buffer[0] + buffer[1] * 256 + buffer[2] * 256 * 256 + buffer[3] * 256 * 256 * 256;
		}

		/// <summary>Reads a little-endian 32-bit unsigned integer.</summary>
		/// <returns>The value.</returns>
		internal override uint ReadUInt32() {
			ReadFully(buffer, 4);
			// The 256u factors keep the sum in uint, so a high last byte cannot go negative.
			return (uint)(buffer[0] + buffer[1] * 256u + buffer[2] * 256u * 256u + buffer[3] * 256u * 256u * 256u);
		}
	}
}
