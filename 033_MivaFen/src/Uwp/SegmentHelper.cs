/*
 * Reads the three segments of a PFB font program from a stream and concatenates their bodies into
 * one block stream. Each segment header is checked for the 128 marker and the expected type, 1, 2
 * and then 1. Each header's 4-byte little-endian length is reported through segmentLengths, and
 * that many body bytes are copied.
 */
using System;
using System.IO;

using MivaFen.Core;

namespace MivaFen.Uwp
{
    internal class SegmentHelper
    {
        public SegmentHelper()
        {
        }

        internal static PdfBlockStream ReadSegments(Stream stream, out int[] segmentLengths)
        {
            // Casting the length to int limits the input to streams under 2 GB. The stream must
            // support Length.
            int fileLength = (int)stream.Length;

            Int32 tmp = 0;

            PdfBlockStream newStream = new PdfBlockStream();

            segmentLengths = new int[3];

            byte[] types = new byte[] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                if (stream.ReadByte() != 128)
                {
                    throw new Exception("Section " + i + " identifier is invalid in PDF stream");
                }

                if (stream.ReadByte() != types[i])
                {
                    throw new Exception("Section " + i + " type is invalid in PFB stream");
                }

                // The four bytes are little-endian. Example: 10, 1, 0, 0 give 10 + (1 << 8) = 266.
                tmp = stream.ReadByte();

                tmp += stream.ReadByte() << 8;

                tmp += stream.ReadByte() << 16;

                tmp += stream.ReadByte() << 24;

                segmentLengths[i] = tmp;

                int sectionLength = tmp;

                if (i == 2)
                {
                    // Three headers of 6 bytes each (marker, type and four length bytes) make 18.
                    // The last body is therefore whatever the file holds after the headers and the
                    // first two bodies, not its declared length.
                    sectionLength = fileLength - 18 - segmentLengths[0] - segmentLengths[1];
                }

                byte[] data = new byte[sectionLength];

                int readedBytes = 0;

                while (readedBytes < data.Length)
                {
                    int count = stream.Read(data, readedBytes, data.Length - readedBytes);

                    // A short stream ends the loop early. The unread tail of data stays zero yet
                    // is still written in full.
                    if (count <= 0)
                    {
                        break;
                    }

                    readedBytes += count;
                }

                newStream.Write(data, 0, sectionLength);
            }

            return newStream;
        }
    }
}
