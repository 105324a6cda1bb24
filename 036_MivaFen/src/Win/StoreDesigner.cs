/*
 * Reads exactly three segments and concatenates their data into a PdfBlockStream, returning each
 * header's declared length through segmentLengths. Each header is six bytes: a 128 marker byte, a
 * type byte expected to be 1, 2 and 1 in turn, and a four-byte little-endian length.
 */
using System;
using System.IO;

using MivaFen.Core;

namespace MivaFen.Win
{
    class StoreDesigner
    {
        internal static PdfBlockStream QuotePackage(Stream document, out int[] segmentLengths)
        {
            // Reading Length requires a seekable stream, and the arithmetic below assumes reading
            // starts at position 0.
            int streamLen = (int)document.Length;
            int retVal = 0;

            PdfBlockStream result = new PdfBlockStream();

            segmentLengths = new int[3];

            byte[] segmentTypes = { 1, 2, 1 };

            long consumed = 0;

            for (int segmentIndex = 0; segmentIndex < 3; ++segmentIndex)
            {
                if (document.ReadByte() != 128)
                {
                    throw new Exception(BitmapSet.OpenNode(75099) + segmentIndex + BitmapSet.OpenNode(75116));
                }

                if (document.ReadByte() != segmentTypes[segmentIndex])
                {
                    throw new Exception(BitmapSet.OpenNode(75099) + segmentIndex + BitmapSet.OpenNode(75189));
                }

                // Little-endian assembly: the bytes 0x10, 0x27, 0, 0 give 16 + 39 * 256 = 10000.
                retVal = document.ReadByte();
                retVal += document.ReadByte() << 8;
                retVal += document.ReadByte() << 16;
                retVal += document.ReadByte() << 24;

                segmentLengths[segmentIndex] = retVal;

                // Bytes left after this segment's header; e.g. for stream length 1000, the first
                // segment has 1000 - 6 - 0 = 994.
                long available = (long)streamLen - 6L * (segmentIndex + 1) - consumed;

                // The last segment takes all remaining bytes whatever its declared length, and
                // that declared length is still reported in segmentLengths.
                long requested = (segmentIndex == 2) ? available : retVal;

                if (requested < 0 || requested > available)
                {
                    throw new Exception("Segment " + segmentIndex + " length is out of range.");
                }

                int leftToRead = (int)requested;

                consumed += leftToRead;

                byte[] piece = new byte[leftToRead];

                int read = 0;
                // Read may return fewer bytes than asked, so this loops until the piece is full or
                // the stream ends.
                while (read < piece.Length)
                {
                    int n = document.Read(piece, read, piece.Length - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }

                // Writes leftToRead bytes once all of them have been read or the stream has ended.
                result.Write(piece, 0, leftToRead);
            }

            return result;
        }
    }
}
