/*
 * Copies the bodies of three segments from a font stream into one PdfBlockStream. Each segment has
 * a six-byte header: the marker 128, a type byte (1, 2, then 1) and a little-endian 32-bit length.
 * The lengths read from the headers are returned through segmentLengths.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
	internal class ComponentStream
	{
		internal static PdfBlockStream ExtractActivator(Stream fontStream, out int[] segmentLengths)
		{
			int streamLength = (int)fontStream.Length;
			int segmentLength = 0;
			PdfBlockStream result = new PdfBlockStream();
			segmentLengths = new int[3];
			byte[] segmentTypes = new byte[]
			{
				1,
				2,
				1
			};
			for (int i = 0; i < 3; i++)
			{
				if (fontStream.ReadByte() != 128)
				{
					throw new Exception(QueueTree.EditDockingPane(70061) + i.ToString() + QueueTree.EditDockingPane(70078));
				}
				if (fontStream.ReadByte() != segmentTypes[i])
				{
					throw new Exception(QueueTree.EditDockingPane(70061) + i.ToString() + QueueTree.EditDockingPane(70151));
				}
				segmentLength = fontStream.ReadByte();
				segmentLength += fontStream.ReadByte() << 8;
				segmentLength += fontStream.ReadByte() << 16;
				segmentLength += fontStream.ReadByte() << 24;
				segmentLengths[i] = segmentLength;
				int bytesToRead = segmentLength;
				if (i == 2)
				{
					// The third body length comes from what is left, not from its header. Here 18
					// is three 6-byte headers, so a 1000-byte stream with lengths 300 and 600
					// reads 82 bytes. segmentLengths[2] still keeps the header value.
					bytesToRead = streamLength - 18 - segmentLengths[0] - segmentLengths[1];
				}
				if (bytesToRead < 0 || bytesToRead > fontStream.Length - fontStream.Position)
				{
					throw new EndOfStreamException();
				}
				byte[] buffer = new byte[bytesToRead];
				int bytesRead = fontStream.Read(buffer, 0, buffer.Length);
				result.Write(buffer, 0, bytesToRead);
			}
			return result;
		}
	}
}
