using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Reads the big-endian numbers of the font outlines (glyph records) and image segments the part
	/// parses, through the caller's scratch buffer. Written from its callers: a contour count and
	/// coordinates are signed 16-bit, end points, flags, glyph indices and segment lengths unsigned
	/// 16-bit, and the scale of a composite glyph is a 2.14 fixed-point number.
	/// </summary>
	internal static class RegistryLayout
	{
		internal static short EditConfig(Stream stream, byte[] buffer)
		{
			return (short)ToggleDatabase(stream, buffer);
		}

		internal static ushort ToggleDatabase(Stream stream, byte[] buffer)
		{
			int read = 0;
			while (read < 2)
			{
				int n = stream.Read(buffer, read, 2 - read);
				if (n <= 0)
					throw new EndOfStreamException();
				read += n;
			}
			return (ushort)(buffer[0] << 8 | buffer[1]);
		}

		internal static double NavigateXmlFile(Stream stream, byte[] buffer)
		{
			return EditConfig(stream, buffer) / 16384.0;
		}

		internal static int OrderPartition(Stream stream)
		{
			int value = stream.ReadByte();
			if (value < 0)
				throw new EndOfStreamException();
			return value;
		}
	}
}
