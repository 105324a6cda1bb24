using System.ComponentModel;
using System.IO;

namespace MivaFen.Services;

/// <summary>
/// Reads big-endian numbers from a stream.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class PdfNumberReader
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PdfNumberReader"/> class.
	/// </summary>
	public PdfNumberReader()
	{
	}

	/// <summary>
	/// Reads next byte data from stream.
	/// </summary>
	/// <param name="stream">Stream to read data.</param>
	/// <returns>Byte read from stream.</returns>
	public static int ReadByte(Stream stream)
	{
		return stream.ReadByte();
	}

	public static double ReadF2Dot14(Stream stream, byte[] buffer)
	{
		var value = ReadUShort(stream, buffer);
		// Top two bits hold the signed integer part, bottom 14 the fraction: 0x7000 gives 1 +
		// 0x3000/16384 = 1.75.
		ushort integerPart = (ushort)(value >> 14);
		if ((integerPart & 2) == 2)
		{
			// Sign-extends the two-bit part, so bit pattern 3 becomes -1.
			integerPart |= 65534;
		}

		return (short)integerPart + (value & 16383) / 16384f;
	}

	/// <summary>
	/// Reads next unsigned integer byte data from stream.
	/// </summary>
	/// <param name="buffer">Byte array buffer.</param>
	/// <param name="stream">The stream.</param>
	/// <returns>Unsigned integer read from stream.</returns>
	public static uint ReadUInt(Stream stream, byte[] buffer)
	{
		return (uint)ReadInt(stream, buffer);
	}

	/// <summary>
	/// Reads next integer byte data from stream.
	/// </summary>
	/// <param name="stream">Stream to read data.</param>
	/// <param name="buffer">Byte array buffer.</param>
	/// <returns>Int read from stream.</returns>
	public static int ReadInt(Stream stream, byte[] buffer)
	{
		// The return value of Read is ignored, so a short read leaves old buffer bytes in the
		// result; the buffer needs at least 4 bytes.
		stream.Read(buffer, 0, 4);
		// Big-endian: bytes 00 01 00 00 give 65536.
		return (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
	}

	/// <summary>
	/// Reads next 3 byte unsigned integer data from stream.
	/// </summary>
	/// <param name="stream">Stream to read data.</param>
	/// <param name="buffer">Byte array buffer.</param>
	/// <returns>Unsigned int read from stream.</returns>
	public static uint ReadUInt24(Stream stream, byte[] buffer)
	{
		stream.Read(buffer, 0, 3);
		return (uint)(buffer[0] << 16) + ((uint)buffer[1] << 8) + buffer[2];
	}

	/// <summary>
	/// Reads next fixed value from stream.
	/// </summary>
	/// <param name="stream">Stream to read data.</param>
	/// <param name="buffer">Byte array buffer.</param>
	/// <returns>Fixed number.</returns>
	public static double ReadFixed(Stream stream, byte[] buffer)
	{
		// 16.16 fixed point read as signed, so 0x00018000 gives 1.5 and 0xFFFF8000 gives -0.5.
		return (float)ReadInt(stream, buffer) / 65536;
	}

	/// <summary>
	/// Reads next unsigned short byte data from stream.
	/// </summary>
	/// <param name="stream">Stream to read data.</param>
	/// <param name="buffer">Byte array buffer.</param>
	/// <returns>Unsigned short read from stream.</returns>
	public static ushort ReadUShort(Stream stream, byte[] buffer)
	{
		stream.Read(buffer, 0, 2);
		// Big-endian: bytes 01 02 give 258.
		return (ushort)((buffer[0] << 8) + buffer[1]);
	}

	/// <summary>
	/// Reads next short byte data from stream.
	/// </summary>
	/// <param name="stream">Stream to read data.</param>
	/// <param name="buffer">Byte array buffer.</param>
	/// <returns>Short read from stream.</returns>
	public static short ReadShort(Stream stream, byte[] buffer)
	{
		// The cast reinterprets the bits, so 0xFFFF gives -1.
		return (short)ReadUShort(stream, buffer);
	}
}
