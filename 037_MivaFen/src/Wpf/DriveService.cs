/*
 * Reads a segmented font program in the PFB layout and copies its three segments, without their
 * headers, into one PdfBlockStream. It also reports each segment's declared length to the caller.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
	/// <exclude/>
    internal class DriveService
    {
        public DriveService()
        {
        }

        internal static PdfBlockStream ConnectTemplate(Stream fontStream, out int[] sectionLengths)
        {
            int length = (int)fontStream.Length;
            int sectionLength = 0;

            PdfBlockStream decodedStream = new PdfBlockStream();

            sectionLengths = new int[3];

            // Segment types are expected in the order 1, 2, 1. A wrong marker or type throws, with
            // the segment index in the message.
            byte[] sectionTypes = new byte[] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                if (fontStream.ReadByte() != 128)
                    throw new Exception(MemoryInfo.BatchBuildMethod(74440) + i.ToString() + MemoryInfo.BatchBuildMethod(74457));

                if (fontStream.ReadByte() != sectionTypes[i])
                    throw new Exception(MemoryInfo.BatchBuildMethod(74440) + i.ToString() + MemoryInfo.BatchBuildMethod(74530));

                // The four bytes form a little-endian length. For example, bytes 10 27 0 0 give 10
                // + 27 * 256 = 6922.
                sectionLength = fontStream.ReadByte();
                sectionLength += fontStream.ReadByte() << 8;
                sectionLength += fontStream.ReadByte() << 16;
                sectionLength += fontStream.ReadByte() << 24;

                sectionLengths[i] = sectionLength;

                int toRead = sectionLength;

                if (i == 2)
                {
                    // The last segment reads everything left after three 6-byte headers and the
                    // first two segments, not its declared length. A 10000-byte file with lengths
                    // 2000 and 7000 reads 982 bytes.
                    toRead = length - 6 - 12 - sectionLengths[0] - sectionLengths[1];
                }

                byte[] buffer = new byte[toRead];

                int bytesRead = fontStream.Read(buffer, 0, buffer.Length);

                decodedStream.Write(buffer, 0, toRead);
            }

            return decodedStream;
        }
    }
}
