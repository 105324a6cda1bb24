/*
 * Reads three consecutive segments from a seekable stream and appends their payloads, without
 * headers, to a new PdfBlockStream. Each header's declared length is reported through lengths.
 */
using System;

namespace MivaFen.Mono
{
    using MivaFen.Graphics;

    internal class PageResolver
    {
        public PageResolver()
        {
        }

        internal static MivaFen.Core.PdfBlockStream BatchBuildTeltanex(System.IO.Stream stream, out int[] lengths)
        {
            int length = (int)stream.Length;
            int currlength = 0;
            MivaFen.Core.PdfBlockStream syncObjectHandle = new MivaFen.Core.PdfBlockStream();
            lengths = new int[3];

            // Expected type codes for segments 0, 1 and 2. Each header is the byte 128, this code,
            // then a four-byte little-endian length: six bytes in all.
            byte[] type = new byte[] { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                if (stream.ReadByte() != 128)
                {
                    throw new Exception("Error reading segment " + i + ": Incorrect start-of-segment signature");
                }
                else if (stream.ReadByte() != type[i])
                {
                    throw new Exception("Error reading segment " + i + ": Incorrect segment type code");
                }

                currlength = stream.ReadByte();
                currlength += (stream.ReadByte() << 8);
                currlength += (stream.ReadByte() << 16);
                currlength += (stream.ReadByte() << 24);
                lengths[i] = currlength;
                int actualLength = currlength;

                // The third payload ignores its declared length and takes the remainder after
                // three six-byte headers: a 1000-byte stream with lengths 300 and 600 gives 1000 -
                // 18 - 900 = 82. lengths[2] still keeps the declared value.
                if (i == 2)
                {
                    actualLength = length - 18 - lengths[0] - lengths[1];
                }
                // A negative size, or a size larger than the bytes left after the header, stops
                // the read with an exception; an early end of stream also fails the marker check
                // above.
                if (actualLength < 0 || actualLength > length - stream.Position)
                {
                    throw new Exception("Error reading segment " + i + ": Incorrect segment length");
                }
                byte[] data = new byte[actualLength];
                int read = stream.Read(data, 0, data.Length);
                syncObjectHandle.Write(data, 0, actualLength);
            }
            return syncObjectHandle;
        }
    }
}
