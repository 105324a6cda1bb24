using System.IO;

namespace MivaFen.Services
{
	/// <summary>
	/// Represents Pdf number reader.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfNumberReader
	{
		#region methods
		/// <summary>
		/// Reads a byte from the stream.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <returns>Number read.</returns>
		public static int ReadByte(Stream stream)
		{
			return stream.ReadByte();
		}

		/// <summary>
		/// This is a 2.14 signed fixed-point value. The top two bits are the signed integer part
		/// and the low 14 bits are the fraction. For example, 0xC000 reads as -1.0 and 0x7000 reads
		/// as 1.75.
		/// </summary>
		public static double ReadF2Dot14(Stream stream, byte[] buffer)
		{
			ushort u = ReadUShort(stream, buffer);
			ushort i = (ushort)(u >> 14);
			if ((i & 0x2) == 0x2)
			{
				// Sign extension: when the top bit is set, the two-bit integer becomes negative
				// once it is cast to short.
				i |= 0xFFFE;
			}
			return (short)i + ((u & 0x3FFF) / (float)(1 << 14));
		}
		/// <summary>
		/// Reads an unsigned 32-bit integer with big-endian order.
		/// </summary>
		/// <returns>The unsigned integer.</returns>
		/// <param name="stream">Stream.</param>
		/// <param name="buffer">Buffer.</param>
		public static uint ReadUInt(Stream stream, byte[] buffer)
		{
			return (uint)ReadInt(stream, buffer);
		}

		public static int ReadInt(Stream stream, byte[] buffer)
		{
			// The value is assembled from the first four bytes as big-endian. The count returned
			// by Read is not checked, so a short read leaves stale bytes in the buffer.
			stream.Read(buffer, 0, 4);
			return (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
		}

		public static uint ReadUInt24(Stream stream, byte[] buffer)
		{
			int num = stream.Read(buffer, 0, 3);
			return (uint)((buffer[0] << 16) + (buffer[1] << 8) + buffer[2]);
		}
		/// <summary>
		/// Reads a 16.16 fixed-point number with big-endian order.
		/// </summary>
		/// <returns>The number read.</returns>
		/// <param name="stream">Stream.</param>
		/// <param name="buffer">Buffer.</param>
		public static double ReadFixed(Stream stream, byte[] buffer)
		{
			// This is signed 16.16, so 0x00018000 reads as 1.5. Dividing the signed value
			// means negative Fixed values are produced.
			return (double)ReadInt(stream, buffer) / (1 << 16);
		}

		/// <summary>
		/// Read a unsigned Short with big-endian order.
		/// </summary>
		/// <returns>The unsigned short number.</returns>
		/// <param name="stream">Stream.</param>
		/// <param name="buffer">Buffer.</param>
		public static ushort ReadUShort(Stream stream, byte[] buffer)
		{
			// Big-endian. The buffer must hold at least two bytes, and a short read leaves earlier
			// buffer contents in place.
			int num = stream.Read(buffer, 0, 2);
			return (ushort)((buffer[0] << 8) + buffer[1]);
		}

		public static short ReadShort(Stream stream, byte[] buffer)
		{
			return (short)ReadUShort(stream, buffer);
		}
		#endregion


	}
}
