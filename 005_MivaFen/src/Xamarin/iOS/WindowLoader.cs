/*
 * Splits a seekable stream into three segments. Each has a six-byte header: marker 0x80, a type
 * byte expected as 1, 2, 1, and a little-endian length. The bodies are copied back to back into
 * one PdfBlockStream.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
	internal class WindowLoader
	{
		internal static PdfBlockStream BatchBuildLine(Stream pfbStream, out int[] segmentLengths)
		{
			long bytesCount = pfbStream.Length;
			int read = 0;

			// Create a new block stream to hold the Type1
			PdfBlockStream cleartext = new PdfBlockStream();
			segmentLengths = new int[3];
			byte[] segmentTypes = new byte[] { 0x01, 0x02, 0x01 };

			// see appendix 3 for a descriptio of the pfb file
			for (int blockCount = 0; blockCount < 3; blockCount++)
			{

				if (pfbStream.ReadByte() != 0x80)
				{
					throw new System.Exception("Type 1 segment headers corrupt at " + blockCount + ".  First Segment Byte is incorrect");
				}
				if (pfbStream.ReadByte() != segmentTypes[blockCount])
				{
					throw new System.Exception("Type 1 segment headers corrupt at " + blockCount + ".  Second Segment Byte is incorrect");
				}
				read = pfbStream.ReadByte();
				// For example, length bytes 10 27 00 00 in hex give 0x2710 = 10000.
				read += pfbStream.ReadByte() << 8;
				read += pfbStream.ReadByte() << 16;
				read += pfbStream.ReadByte() << 24;

				segmentLengths[blockCount] = read;
				int stride = read;
				if (blockCount == 2) // padding at the end
				{
					// The last body takes everything after its header. With 10000 bytes and
					// lengths 500 and 8000, stride is 10000 - 18 - 8500 = 1482, where 18 is three
					// six-byte headers.
					stride = (int)bytesCount - 18 - segmentLengths[0] - segmentLengths[1];
				}
				if (stride < 0 || stride > bytesCount - pfbStream.Position)
				{
					throw new System.Exception("Type 1 segment headers corrupt at " + blockCount + ".  Segment length is incorrect");
				}
				byte[] type1 = new byte[stride];
				ClientTree.ReadFully(pfbStream, type1, 0, type1.Length);
				cleartext.Write(type1, 0, stride);
			}
			return cleartext;
		}
	}
}
