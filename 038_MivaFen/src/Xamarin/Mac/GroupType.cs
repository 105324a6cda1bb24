/*
 * Reads three segments from a font stream. Each segment starts with a 6-byte header: the byte 128,
 * a type byte expected to be 1, 2 and 1 in turn, and a 4-byte little-endian length. The bodies are
 * copied back to back into one PdfBlockStream, and the declared lengths are reported through
 * segmentLengths.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class GroupType
	{
		public GroupType()
		{
		}

		internal static PdfBlockStream BatchBuildMenu(Stream stream, out int[] segmentLengths)
		{
			int length = (int)stream.Length;
			int segmentLength = 0;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			segmentLengths = new int[] { 0, 0, 0 };
			int[] segmentTypes = new int[] { 1, 2, 1 };
			for (int i = 0; i < 3; i++)
			{
				if (stream.ReadByte() != 128)
				{
					throw new Exception(PaneInfo.ReplaceView(70061) + i.ToString() + PaneInfo.ReplaceView(70078));
				}
				if (stream.ReadByte() != segmentTypes[i])
				{
					throw new Exception(PaneInfo.ReplaceView(70061) + i.ToString() + PaneInfo.ReplaceView(70151));
				}
				segmentLength = stream.ReadByte();
				// Little-endian: the bytes 0x10 0x27 0 0 give 10000.
				segmentLength = segmentLength + (stream.ReadByte() << 8);
				segmentLength = segmentLength + (stream.ReadByte() << 16);
				segmentLength = segmentLength + (stream.ReadByte() << 24);
				segmentLengths[i] = segmentLength;
				int bytesToCopy = segmentLength;
				if (i == 2)
				{
					// The last body's size comes from the remaining stream length: the total minus
					// the three 6-byte headers and the first two bodies. Its declared length still
					// goes into segmentLengths.
					bytesToCopy = length - 18 - segmentLengths[0] - segmentLengths[1];
				}
				// A negative size, or one that runs past the stream's end, aborts. A truncated
				// header fails earlier, because ReadByte returns -1, which matches neither 128 nor
				// a type.
				if (bytesToCopy < 0 || bytesToCopy > stream.Length - stream.Position)
				{
					throw new Exception("Invalid length of font segment " + i.ToString());
				}
				byte[] buffer = new byte[bytesToCopy];
				stream.Read(buffer, 0, buffer.Length);
				pdfBlockStream.Write(buffer, 0, bytesToCopy);
			}
			return pdfBlockStream;
		}
	}
}
