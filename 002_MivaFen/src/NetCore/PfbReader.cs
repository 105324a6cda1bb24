/*
 * Splits a PFB stream into its three segments. Each segment is introduced by a 0x80 marker, a type
 * byte and a four-byte little-endian length. The bodies are appended, without their headers, to
 * one PdfBlockStream, and the declared lengths are returned through sectionLengths.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.NetCore
{
	internal class PfbReader
	{
		public PfbReader()
		{
		}

		internal static PdfBlockStream ReadSegments(Stream pfbStream, out int[] sectionLengths)
		{
			int streamLength = (int)pfbStream.Length;
			int intValue = 0;
			PdfBlockStream stream = new PdfBlockStream();
			sectionLengths = new int[3];
			byte[] types = new byte[3] { 0x01, 0x02, 0x01 };

			for (int section = 0; section < 3; section++)
			{
				if (pfbStream.ReadByte() != 0x80)
					throw new Exception("Section " + section.ToString() + " identifier is invalid in PDF stream");

				if (pfbStream.ReadByte() != types[section])
					throw new Exception("Section " + section.ToString() + " type is invalid in PFB stream");

				// Little-endian bytes: 0x10, 0x02, 0, 0 give 16 + 512 = 528.
				intValue = pfbStream.ReadByte();
				intValue += pfbStream.ReadByte() << 8;
				intValue += pfbStream.ReadByte() << 16;
				intValue += pfbStream.ReadByte() << 24;
				sectionLengths[section] = intValue;

				int toWrite = intValue;

				if (section == 2)
				{
					// The third body takes every byte left after the three 6-byte headers and the
					// first two bodies, not its declared length. A 1000-byte stream with lengths
					// 100 and 800 gives 1000 - 18 - 900 = 82.
					toWrite = streamLength - 6 - 12 - sectionLengths[0] - sectionLengths[1];
				}

				// Compared with the bytes still unread, so a length past the end throws before the
				// buffer is allocated.
				if (toWrite < 0 || toWrite > pfbStream.Length - pfbStream.Position)
					throw new Exception("Section " + section.ToString() + " length is invalid in PFB stream");

				byte[] b = new byte[toWrite];
				int read = 0;
				while (read < b.Length)
				{
					int count = pfbStream.Read(b, read, b.Length - read);
					if (count <= 0)
						break;
					read += count;
				}
				stream.Write(b, 0, toWrite);
			}

			return stream;
		}
	}
}
