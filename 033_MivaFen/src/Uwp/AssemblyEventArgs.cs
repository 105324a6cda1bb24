/*
 * Reads three PFB segment headers in order, checking each for the 128 marker and the expected type
 * (1, 2, 1), and appends each body to one PdfBlockStream; any mismatch throws. The stream must
 * support Length and Position.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    // Unpacks a PFB (Type 1 font binary) file into its three segments.
    internal class AssemblyEventArgs
    {
        public AssemblyEventArgs()
        {
        }

        // Reads the ASCII, binary and trailer segments, each behind a 6-byte header,
        // and returns their concatenated data together with the segment lengths.
        internal static PdfBlockStream JoinTemplate(Stream stream, out int[] segmentLengths)
        {
            int streamLength = (int)stream.Length;
            int segmentLength = 0;
            PdfBlockStream pdfBlockStream = new PdfBlockStream();
            segmentLengths = new int[3];
            int[] segmentTypes = new int[3] { 1, 2, 1 };
            for (int i = 0; i < 3; i++)
            {
                if (stream.ReadByte() != 128)
                {
                    throw new Exception("Section " + i + " identifier is invalid in PDF stream");
                }
                if (stream.ReadByte() != segmentTypes[i])
                {
                    throw new Exception("Section " + i + " type is invalid in PFB stream");
                }
                // The length is little-endian over four bytes, e.g. 0x10 0x27 0x00 0x00 gives
                // 10000.
                segmentLength = stream.ReadByte();
                segmentLength += stream.ReadByte() << 8;
                segmentLength += stream.ReadByte() << 16;
                segmentLength += stream.ReadByte() << 24;
                // This records the header's value, even for the trailer, whose copied count can
                // differ.
                segmentLengths[i] = segmentLength;
                int bytesToCopy = segmentLength;
                if (i == 2)
                {
                    // The trailer copies whatever remains: the total minus the three 6-byte
                    // headers (18) minus the first two bodies, e.g. 1000 - 18 - 300 - 600 = 82.
                    bytesToCopy = streamLength - 18 - segmentLengths[0] - segmentLengths[1];
                }
                // Rejects negative or oversized counts before the buffer is allocated.
                if (bytesToCopy < 0 || bytesToCopy > stream.Length - stream.Position)
                {
                    throw new Exception("Section " + i + " length is invalid in PFB stream");
                }
                byte[] buffer = new byte[bytesToCopy];
                stream.Read(buffer, 0, buffer.Length);
                pdfBlockStream.Write(buffer, 0, bytesToCopy);
            }
            return pdfBlockStream;
        }
    }
}
