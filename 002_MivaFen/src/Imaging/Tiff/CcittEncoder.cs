using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen.Imaging.Tiff
{
    /// <summary>
    /// CCITT Group 4 (T.6) encoder for bilevel images: the source holds packed rows, one bit per
    /// pixel, each row padded to a byte. With blackIs1 a set bit is black, otherwise a clear bit is
    /// black. The result decodes with /K -1 and /Columns width, and ends with the end-of-block
    /// code. The code tables are CcittDecoder's (the decoder).
    /// </summary>
    public class CcittEncoder
    {
        private readonly int width;
        private readonly int height;
        private readonly Stream source;
        private readonly bool blackIs1;

        private MemoryStream output;
        private int bitBuffer;
        private int bitCount;

        public CcittEncoder(int width, int height, Stream source, bool blackIs1)
        {
            this.width = width;
            this.height = height;
            this.source = source;
            this.blackIs1 = blackIs1;
        }

        /// <summary>
        /// Encodes all rows of the source, read from its start.
        /// </summary>
        public PdfStream Encode()
        {
            output = new MemoryStream();
            bitBuffer = 0;
            bitCount = 0;

            int rowBytes = (width + 7) / 8;
            byte[] row = new byte[rowBytes];
            List<int> reference = new List<int>();
            source.Position = 0;

            for (int y = 0; y < height; y++)
            {
                int read = 0;
                while (read < rowBytes)
                {
                    int count = source.Read(row, read, rowBytes - read);
                    if (count <= 0)
                    {
                        break;
                    }
                    read += count;
                }
                // A short source leaves the rest of the image white.
                for (int i = read; i < rowBytes; i++)
                {
                    row[i] = blackIs1 ? (byte)0 : (byte)0xFF;
                }

                List<int> line = GetChangingElements(row);
                EncodeRow(line, reference);
                reference = line;
            }

            WriteCode(CcittDecoder.EndOfLineCode);
            WriteCode(CcittDecoder.EndOfLineCode);
            if (bitCount > 0)
            {
                output.WriteByte((byte)(bitBuffer << (8 - bitCount)));
            }

            PdfBlockStream result = new PdfBlockStream();
            output.Position = 0;
            output.CopyTo(result);
            result.Position = 0;
            return result;
        }

        /// <summary>
        /// Positions where the colour changes along the row, starting from white.
        /// </summary>
        private List<int> GetChangingElements(byte[] row)
        {
            List<int> changes = new List<int>();
            int color = 0;
            for (int x = 0; x < width; x++)
            {
                int bit = (row[x >> 3] >> (7 - (x & 7))) & 1;
                int pixel = blackIs1 ? bit : bit ^ 1;
                if (pixel != color)
                {
                    changes.Add(x);
                    color = pixel;
                }
            }
            return changes;
        }

        private void EncodeRow(List<int> line, List<int> reference)
        {
            int a0 = -1;
            int color = 0;
            int index = 0;
            while (a0 < width)
            {
                // a1 and a2: the next two changing elements of this row to the right of a0.
                while (index < line.Count && line[index] <= a0)
                {
                    index++;
                }
                int a1 = index < line.Count ? line[index] : width;
                int a2 = index + 1 < line.Count ? line[index + 1] : width;

                int b1, b2;
                CcittDecoder.FindB1B2(reference, a0, color, width, out b1, out b2);

                if (b2 < a1)
                {
                    WriteCode(CcittDecoder.PassCode);
                    a0 = b2;
                }
                else if (Math.Abs(a1 - b1) <= 3)
                {
                    WriteCode(CcittDecoder.VerticalCodes[a1 - b1 + 3]);
                    a0 = a1;
                    color ^= 1;
                }
                else
                {
                    WriteCode(CcittDecoder.HorizontalCode);
                    WriteRun(a1 - Math.Max(a0, 0), color);
                    WriteRun(a2 - a1, color ^ 1);
                    a0 = a2;
                }
            }
        }

        private void WriteRun(int run, int color)
        {
            while (run > 2560)
            {
                WriteCode(CcittDecoder.ExtendedMakeUp[CcittDecoder.ExtendedMakeUp.Length - 1]);
                run -= 2560;
            }
            if (run >= 64)
            {
                int makeUp = run / 64;
                if (makeUp >= 28)
                {
                    WriteCode(CcittDecoder.ExtendedMakeUp[makeUp - 28]);
                }
                else
                {
                    WriteCode(color == 0 ? CcittDecoder.WhiteMakeUp[makeUp - 1] : CcittDecoder.BlackMakeUp[makeUp - 1]);
                }
                run %= 64;
            }
            WriteCode(color == 0 ? CcittDecoder.WhiteTerminating[run] : CcittDecoder.BlackTerminating[run]);
        }

        private void WriteCode(string bits)
        {
            for (int i = 0; i < bits.Length; i++)
            {
                bitBuffer = (bitBuffer << 1) | (bits[i] - '0');
                bitCount++;
                if (bitCount == 8)
                {
                    output.WriteByte((byte)bitBuffer);
                    bitBuffer = 0;
                    bitCount = 0;
                }
            }
        }
    }
}
