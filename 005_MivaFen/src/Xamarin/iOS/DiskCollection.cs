/*
 * Reads a Type 1 font laid out as three PFB segments, text, binary and text, each behind a
 * six-byte header, and copies just the segment bodies, in order, into one PdfBlockStream. The
 * declared lengths come back through segmentLengths, and any bad marker, type or length throws.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.iOS
{
    internal class DiskCollection
    {
        internal static PdfBlockStream ConnectComponent(Stream pfbStream, out int[] segmentLengths)
        {
            var pfbStreamLength = (int)pfbStream.Length;

            var segmentLength = 0;

            var result = new PdfBlockStream();

            segmentLengths = new int[3];

            var segmentTypes = new byte[] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                // Each header is a 128 marker byte, the segment type and a four-byte little-endian
                // length; reading past the end gives -1, which fails these checks.
                if (pfbStream.ReadByte() != 128)
                {
                    throw new Exception("Invalid stream data provided during type 1 font segment #" + i.ToString() + " processing.");
                }

                if (pfbStream.ReadByte() != segmentTypes[i])
                {
                    throw new Exception("Invalid stream data provided during type 1 font segment #" + i.ToString() + " processing.");
                }

                segmentLength = (int)pfbStream.ReadByte();
                segmentLength += (int)pfbStream.ReadByte() << 8;
                segmentLength += (int)pfbStream.ReadByte() << 16;
                segmentLength += (int)pfbStream.ReadByte() << 24;

                segmentLengths[i] = segmentLength;

                var actualSegmentLength = segmentLength;

                if (i == 2)
                {
                    // The last segment's size is taken from what remains: the total length minus
                    // 18 header bytes minus the first two bodies, while segmentLengths[2] still
                    // keeps the declared value.
                    actualSegmentLength = pfbStreamLength - 18 - segmentLengths[0] - segmentLengths[1];
                }

                if (actualSegmentLength < 0 || actualSegmentLength > pfbStream.Length - pfbStream.Position)
                {
                    throw new Exception("Invalid stream data provided during type 1 font segment #" + i.ToString() + " processing.");
                }

                var buffer = new byte[actualSegmentLength];

                pfbStream.Read(buffer, 0, buffer.Length);

                result.Write(buffer, 0, actualSegmentLength);
            }

            return result;
        }
    }
}
