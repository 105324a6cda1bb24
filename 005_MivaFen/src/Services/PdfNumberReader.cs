/*
 * Decodes big-endian integers and fixed-point numbers from a stream. Each reader fills the front
 * of the caller's scratch buffer and assembles the bytes most significant first, so the 32-bit
 * readers need a buffer of at least four bytes. The signed, unsigned and fractional variants are
 * built on ReadUShort and ReadInt.
 */
using System.IO;

namespace MivaFen.Services
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfNumberReader
	{
		public static int ReadByte(System.IO.Stream stream)
		{
			return stream.ReadByte();
		}

		/// <summary>
		/// The top two bits are a signed integer part and the low 14 bits are a fraction over
		/// 16384. For example, 0x7000 gives 1 + 0.75 = 1.75. With 0xC000 the integer bits are 3,
		/// which the sign extension turns into -1.
		/// </summary>
		public static double ReadF2Dot14(System.IO.Stream stream, byte[] buffer)
		{
			ushort value = ReadUShort(stream, buffer);
			ushort integerPart = (ushort)(value >> 14);
			if ((integerPart & 2) == 2)
			{
				integerPart = (ushort)(integerPart | 0xFFFE);
			}

			return (short)integerPart + (((int)value & 0x3FFF) / 16384f);
		}

		public static uint ReadUInt(System.IO.Stream stream, byte[] buffer)
		{
			return (uint)ReadInt(stream, buffer);
		}

		public static int ReadInt(System.IO.Stream stream, byte[] buffer)
		{
			int count = stream.Read(buffer, 0, 4);
			return (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
		}

		public static uint ReadUInt24(System.IO.Stream stream, byte[] buffer)
		{
			int count = stream.Read(buffer, 0, 3);
			return ((uint)buffer[0] << 16) + ((uint)buffer[1] << 8) + buffer[2];
		}

		/// <summary>
		/// Reads a 16.16 value: 0x00018000 is 98304 / 65536 = 1.5.
		/// </summary>
		public static double ReadFixed(System.IO.Stream stream, byte[] buffer)
		{
			return ReadInt(stream, buffer) / 65536f;
		}

		public static ushort ReadUShort(System.IO.Stream stream, byte[] buffer)
		{
			int count = stream.Read(buffer, 0, 2);
			return (ushort)((buffer[0] << 8) + buffer[1]);
		}

		public static short ReadShort(System.IO.Stream stream, byte[] buffer)
		{
			return (short)ReadUShort(stream, buffer);
		}
	}
}
