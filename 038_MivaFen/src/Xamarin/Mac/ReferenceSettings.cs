/*
 * Splits a stream of three headed segments into one PdfBlockStream holding only the segment
 * bodies, and returns the three header length values through startPosition. Each header is byte
 * 128, then a type byte matching 1, 2, 1 in turn, then a four-byte little-endian length.
 */
using System;
using System.IO;

using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class ReferenceSettings
    {
        public ReferenceSettings()
        {
            // Default constructor.
        }

        internal static PdfBlockStream GeneratePlugin(Stream stream, out int[] startPosition)
        {
            // Stream.Length is cast to int, so the stream must report a length and fit in int
            // range.
            int length = (int)stream.Length;
            int temp = 0;

            PdfBlockStream handle = new PdfBlockStream();
            startPosition = new int[3];
            byte[] startArray = new byte[] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                if (stream.ReadByte() != 128)
                {
                    throw new Exception("Start_Marker_Error" + i.ToString() + "_1");
                }
                if (stream.ReadByte() != startArray[i])
                {
                    throw new Exception("Start_Marker_Error" + i.ToString() + "_2");
                }

                // Bytes combine low byte first: 16, 0, 0, 0 gives 16, and 0, 1, 0, 0 gives 256.
                temp = stream.ReadByte();
                temp += (stream.ReadByte() << 8);
                temp += (stream.ReadByte() << 16);
                temp += (stream.ReadByte() << 24);

                startPosition[i] = temp;
                int bytesToRead = temp;

                if (i == 2)
                {
                    // The third header's length is stored but not used for reading. The body size
                    // is what remains after three six-byte headers (18 bytes) and the first two
                    // bodies. Example: a length of 1000 with bodies of 200 and 300 gives 482.
                    bytesToRead = length - 18 - startPosition[0] - startPosition[1];
                }

                // Rejects negative lengths, or lengths beyond the bytes left, before the buffer is
                // allocated.
                long remaining = (long)length - stream.Position;
                if (bytesToRead < 0 || bytesToRead > remaining)
                {
                    throw new Exception("Segment_Length_Error" + i.ToString());
                }

                byte[] buffer = new byte[bytesToRead];
                int readed = stream.Read(buffer, 0, buffer.Length);
                handle.Write(buffer, 0, bytesToRead);
            }

            return handle;
        }
    }
}
