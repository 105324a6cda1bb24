using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    /// <summary>
    /// CCITT fax decoder (the /CCITTFaxDecode filter): Group 3 one-dimensional (K = 0), Group 3
    /// two-dimensional (K &gt; 0) and Group 4 (K &lt; 0) data, with the /DecodeParms entries K,
    /// EndOfLine, EncodedByteAlign, Columns, Rows, EndOfBlock and BlackIs1. Rows come out packed,
    /// one bit per pixel, each row padded to a byte; black is 0 unless BlackIs1 is set. Decoding
    /// stops at the end of the data, at the end-of-block code, after Rows rows or at the first
    /// damaged row; the rows decoded before it are kept. The code tables (ITU-T T.4) are shared
    /// with CcittEncoder.
    /// </summary>
    internal class CcittDecoder
    {
        // Run-length codes per ITU-T T.4: entry i of a terminating table is the code of run i
        // (0 to 63); entry i of a make-up table is the code of run 64 * (i + 1).
        internal static readonly string[] WhiteTerminating =
        {
            "00110101", "000111", "0111", "1000", "1011", "1100", "1110", "1111",
            "10011", "10100", "00111", "01000", "001000", "000011", "110100", "110101",
            "101010", "101011", "0100111", "0001100", "0001000", "0010111", "0000011", "0000100",
            "0101000", "0101011", "0010011", "0100100", "0011000", "00000010", "00000011", "00011010",
            "00011011", "00010010", "00010011", "00010100", "00010101", "00010110", "00010111", "00101000",
            "00101001", "00101010", "00101011", "00101100", "00101101", "00000100", "00000101", "00001010",
            "00001011", "01010010", "01010011", "01010100", "01010101", "00100100", "00100101", "01011000",
            "01011001", "01011010", "01011011", "01001010", "01001011", "00110010", "00110011", "00110100"
        };

        internal static readonly string[] WhiteMakeUp =
        {
            "11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101",
            "01101000", "01100111", "011001100", "011001101", "011010010", "011010011", "011010100", "011010101",
            "011010110", "011010111", "011011000", "011011001", "011011010", "011011011", "010011000", "010011001",
            "010011010", "011000", "010011011"
        };

        internal static readonly string[] BlackTerminating =
        {
            "0000110111", "010", "11", "10", "011", "0011", "0010", "00011",
            "000101", "000100", "0000100", "0000101", "0000111", "00000100", "00000111", "000011000",
            "0000010111", "0000011000", "0000001000", "00001100111", "00001101000", "00001101100", "00000110111", "00000101000",
            "00000010111", "00000011000", "000011001010", "000011001011", "000011001100", "000011001101", "000001101000", "000001101001",
            "000001101010", "000001101011", "000011010010", "000011010011", "000011010100", "000011010101", "000011010110", "000011010111",
            "000001101100", "000001101101", "000011011010", "000011011011", "000001010100", "000001010101", "000001010110", "000001010111",
            "000001100100", "000001100101", "000001010010", "000001010011", "000000100100", "000000110111", "000000111000", "000000100111",
            "000000101000", "000001011000", "000001011001", "000000101011", "000000101100", "000001011010", "000001100110", "000001100111"
        };

        internal static readonly string[] BlackMakeUp =
        {
            "0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100",
            "0000001101101", "0000001001010", "0000001001011", "0000001001100", "0000001001101", "0000001110010", "0000001110011", "0000001110100",
            "0000001110101", "0000001110110", "0000001110111", "0000001010010", "0000001010011", "0000001010100", "0000001010101", "0000001011010",
            "0000001011011", "0000001100100", "0000001100101"
        };

        // Make-up codes 1792 to 2560, the same for both colours.
        internal static readonly string[] ExtendedMakeUp =
        {
            "00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101",
            "000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111"
        };

        // Two-dimensional mode codes: pass, horizontal and vertical with offsets -3 to 3.
        internal const string PassCode = "0001";
        internal const string HorizontalCode = "001";
        internal static readonly string[] VerticalCodes = { "0000010", "000010", "010", "1", "011", "000011", "0000011" };
        internal const string EndOfLineCode = "000000000001";

        private const int Pass = 100;
        private const int Horizontal = 101;
        private const int EndOfLineMode = 102;
        private const int NoCode = int.MinValue;

        private static readonly Dictionary<int, int> whiteCodes = BuildRunCodes(WhiteTerminating, WhiteMakeUp);
        private static readonly Dictionary<int, int> blackCodes = BuildRunCodes(BlackTerminating, BlackMakeUp);
        private static readonly Dictionary<int, int> modeCodes = BuildModeCodes();

        private readonly int k;
        private readonly bool endOfLine;
        private readonly bool byteAlign;
        private readonly int columns;
        private readonly int rows;
        private readonly bool blackIs1;

        private byte[] data;
        private long bitPosition;
        private long bitCount;
        private List<int> referenceLine;

        internal CcittDecoder(PdfCosDictionary parms)
        {
            k = 0;
            columns = 1728;
            if (parms != null)
            {
                k = parms.GetKeyValueAsInteger(PdfNames.K, 0);
                endOfLine = parms.GetKeyValueAsBool(PdfNames.EndOfLine, false);
                byteAlign = parms.GetKeyValueAsBool(PdfNames.EncodedByteAlign, false);
                columns = parms.GetKeyValueAsInteger(PdfNames.Columns, 1728);
                rows = parms.GetKeyValueAsInteger(PdfNames.Rows, 0);
                blackIs1 = parms.GetKeyValueAsBool(PdfNames.BlackIs1, false);
            }
            Reset();
        }

        /// <summary>
        /// Forgets the previous row, so the next data starts as a new image (TIFF strips).
        /// </summary>
        internal void Reset()
        {
            referenceLine = new List<int>();
        }

        internal PdfStream Decode(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            Decode(input, output);
            output.Position = 0;
            return output;
        }

        internal void Decode(Stream input, Stream output)
        {
            MemoryStream encoded = new MemoryStream();
            input.Position = 0;
            input.CopyTo(encoded);
            data = encoded.ToArray();
            bitPosition = 0;
            bitCount = (long)data.Length * 8;

            int rowBytes = (columns + 7) / 8;
            int decodedRows = 0;
            while ((rows <= 0 || decodedRows < rows) && bitPosition < bitCount)
            {
                List<int> line = DecodeRow();
                if (line == null)
                {
                    break;
                }

                output.Write(RenderRow(line, rowBytes), 0, rowBytes);
                referenceLine = line;
                decodedRows++;
            }
        }

        /// <summary>
        /// Decodes one row into its changing elements (even entries start black runs, odd entries
        /// start white runs); null at the end of the data or on a damaged row.
        /// </summary>
        private List<int> DecodeRow()
        {
            if (byteAlign)
            {
                bitPosition = (bitPosition + 7) & ~7L;
            }

            bool twoDimensional = k < 0;
            if (k >= 0)
            {
                // Fill bits and end-of-line codes in front of a row are skipped.
                while (bitPosition < bitCount && PeekBits(12) == 0)
                {
                    bitPosition++;
                }
                while (bitPosition < bitCount && PeekBits(12) == 1)
                {
                    bitPosition += 12;
                }
                if (k > 0)
                {
                    twoDimensional = ReadBit() == 0;
                }
            }
            else if (endOfLine && PeekBits(12) == 1)
            {
                bitPosition += 12;
            }

            if (bitPosition >= bitCount)
            {
                return null;
            }

            return twoDimensional ? DecodeTwoDimensional() : DecodeOneDimensional();
        }

        private List<int> DecodeOneDimensional()
        {
            List<int> line = new List<int>();
            int a0 = 0;
            int color = 0;
            while (a0 < columns)
            {
                int run = ReadRun(color);
                if (run < 0)
                {
                    return null;
                }
                a0 += run;
                line.Add(Math.Min(a0, columns));
                color ^= 1;
            }
            return line;
        }

        private List<int> DecodeTwoDimensional()
        {
            List<int> line = new List<int>();
            int a0 = -1;
            int color = 0;
            while (a0 < columns)
            {
                int b1, b2;
                FindB1B2(referenceLine, a0, color, columns, out b1, out b2);

                int mode = ReadCode(modeCodes, 12);
                int start = Math.Max(a0, 0);
                if (mode == Pass)
                {
                    a0 = b2;
                }
                else if (mode == Horizontal)
                {
                    int run1 = ReadRun(color);
                    int run2 = run1 < 0 ? -1 : ReadRun(color ^ 1);
                    if (run2 < 0)
                    {
                        return null;
                    }
                    int a1 = Math.Min(start + run1, columns);
                    a0 = Math.Min(a1 + run2, columns);
                    line.Add(a1);
                    line.Add(a0);
                }
                else if (mode >= -3 && mode <= 3)
                {
                    a0 = Math.Min(Math.Max(b1 + mode, start), columns);
                    line.Add(a0);
                    color ^= 1;
                }
                else
                {
                    // End of block, uncompressed mode or a bad code.
                    return null;
                }
            }
            return line;
        }

        /// <summary>
        /// b1 is the first changing element of the reference line to the right of a0 whose colour
        /// is opposite to the current colour; b2 the one after it. Missing elements count as the
        /// line width.
        /// </summary>
        internal static void FindB1B2(List<int> reference, int a0, int color, int columns, out int b1, out int b2)
        {
            int i = 0;
            while (i < reference.Count && (reference[i] <= a0 || (i & 1) != color))
            {
                i++;
            }
            b1 = i < reference.Count ? reference[i] : columns;
            b2 = i + 1 < reference.Count ? reference[i + 1] : columns;
        }

        private byte[] RenderRow(List<int> line, int rowBytes)
        {
            byte[] row = new byte[rowBytes];
            if (!blackIs1)
            {
                for (int i = 0; i < rowBytes; i++)
                {
                    row[i] = 0xFF;
                }
            }

            for (int i = 0; i < line.Count; i += 2)
            {
                int start = line[i];
                int end = i + 1 < line.Count ? line[i + 1] : columns;
                for (int x = start; x < end && x < columns; x++)
                {
                    if (blackIs1)
                    {
                        row[x >> 3] |= (byte)(0x80 >> (x & 7));
                    }
                    else
                    {
                        row[x >> 3] &= (byte)~(0x80 >> (x & 7));
                    }
                }
            }
            return row;
        }

        private int ReadRun(int color)
        {
            Dictionary<int, int> codes = color == 0 ? whiteCodes : blackCodes;
            int total = 0;
            while (true)
            {
                int run = ReadCode(codes, 13);
                if (run < 0 || run == EndOfLineMode)
                {
                    return -1;
                }
                total += run;
                if (run < 64)
                {
                    return total;
                }
            }
        }

        /// <summary>
        /// Reads bits until they form a code of the table; NoCode when none matches within
        /// maxLength bits or the data ends.
        /// </summary>
        private int ReadCode(Dictionary<int, int> codes, int maxLength)
        {
            int code = 0;
            for (int length = 1; length <= maxLength; length++)
            {
                if (bitPosition >= bitCount)
                {
                    return NoCode;
                }
                code = (code << 1) | ReadBit();
                int value;
                if (codes.TryGetValue((length << 16) | code, out value))
                {
                    return value;
                }
            }
            return NoCode;
        }

        private int ReadBit()
        {
            if (bitPosition >= bitCount)
            {
                return 0;
            }
            int bit = (data[bitPosition >> 3] >> (7 - (int)(bitPosition & 7))) & 1;
            bitPosition++;
            return bit;
        }

        private int PeekBits(int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                long position = bitPosition + i;
                int bit = position < bitCount ? (data[position >> 3] >> (7 - (int)(position & 7))) & 1 : 0;
                value = (value << 1) | bit;
            }
            return value;
        }

        private static void AddCode(Dictionary<int, int> codes, string bits, int value)
        {
            codes[(bits.Length << 16) | Convert.ToInt32(bits, 2)] = value;
        }

        private static Dictionary<int, int> BuildRunCodes(string[] terminating, string[] makeUp)
        {
            Dictionary<int, int> codes = new Dictionary<int, int>();
            for (int i = 0; i < terminating.Length; i++)
            {
                AddCode(codes, terminating[i], i);
            }
            for (int i = 0; i < makeUp.Length; i++)
            {
                AddCode(codes, makeUp[i], 64 * (i + 1));
            }
            for (int i = 0; i < ExtendedMakeUp.Length; i++)
            {
                AddCode(codes, ExtendedMakeUp[i], 1792 + 64 * i);
            }
            AddCode(codes, EndOfLineCode, EndOfLineMode);
            return codes;
        }

        private static Dictionary<int, int> BuildModeCodes()
        {
            Dictionary<int, int> codes = new Dictionary<int, int>();
            AddCode(codes, PassCode, Pass);
            AddCode(codes, HorizontalCode, Horizontal);
            for (int i = 0; i < VerticalCodes.Length; i++)
            {
                AddCode(codes, VerticalCodes[i], i - 3);
            }
            AddCode(codes, EndOfLineCode, EndOfLineMode);
            return codes;
        }
    }
}
