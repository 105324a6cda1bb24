using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Reads the big-endian numbers of the font outlines (glyph records) and image segments the part
	/// parses, through the caller's scratch buffer. Written from its callers: a contour count and
	/// coordinates are signed 16-bit, end points, flags, glyph indices and segment lengths unsigned
	/// 16-bit, the scale of a composite glyph is a 2.14 fixed-point number, and the font handlers'
	/// table offsets and tags are unsigned 24- or 32-bit.
	/// </summary>
	internal static class BigEndianReader
	{
		internal static short ReadInt16(Stream stream, byte[] buffer)
		{
			return (short)ReadUInt16(stream, buffer);
		}

		internal static ushort ReadUInt16(Stream stream, byte[] buffer)
		{
			Fill(stream, buffer, 2);
			return (ushort)(buffer[0] << 8 | buffer[1]);
		}

		internal static uint ReadUInt24(Stream stream, byte[] buffer)
		{
			Fill(stream, buffer, 3);
			return (uint)(buffer[0] << 16 | buffer[1] << 8 | buffer[2]);
		}

		internal static uint ReadUInt32(Stream stream, byte[] buffer)
		{
			Fill(stream, buffer, 4);
			return (uint)buffer[0] << 24 | (uint)(buffer[1] << 16 | buffer[2] << 8 | buffer[3]);
		}

		private static void Fill(Stream stream, byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					throw new EndOfStreamException();
				read += n;
			}
		}

		internal static double ReadF2Dot14(Stream stream, byte[] buffer)
		{
			return ReadInt16(stream, buffer) / 16384.0;
		}

		internal static int ReadByte(Stream stream)
		{
			int value = stream.ReadByte();
			if (value < 0)
				throw new EndOfStreamException();
			return value;
		}
	}
}
