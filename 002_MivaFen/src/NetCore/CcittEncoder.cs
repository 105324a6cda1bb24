using System.IO;

using MivaFen.Core;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Encodes a bilevel image, rows of packed bits, as CCITT Group 4 (T.6) data. With blackIs1 a
    /// 1 bit is a black pixel, otherwise a 0 bit is; decoding the result with the same BlackIs1
    /// value gives the input bits back. Also holds the T.4 code tables that ActionList decodes
    /// with.
    /// </summary>
    internal class CcittEncoder
    {
        /// <summary>Terminating codes for white runs 0 to 63.</summary>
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

        /// <summary>Make-up codes for white runs 64 to 1728, in steps of 64.</summary>
        internal static readonly string[] WhiteMakeUp =
        {
            "11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101",
            "01101000", "01100111", "011001100", "011001101", "011010010", "011010011", "011010100", "011010101",
            "011010110", "011010111", "011011000", "011011001", "011011010", "011011011", "010011000", "010011001",
            "010011010", "011000", "010011011"
        };

        /// <summary>Terminating codes for black runs 0 to 63.</summary>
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

        /// <summary>Make-up codes for black runs 64 to 1728, in steps of 64.</summary>
        internal static readonly string[] BlackMakeUp =
        {
            "0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100",
            "0000001101101", "0000001001010", "0000001001011", "0000001001100", "0000001001101", "0000001110010", "0000001110011", "0000001110100",
            "0000001110101", "0000001110110", "0000001110111", "0000001010010", "0000001010011", "0000001010100", "0000001010101", "0000001011010",
            "0000001011011", "0000001100100", "0000001100101"
        };

        /// <summary>Make-up codes shared by both colours for runs 1792 to 2560, in steps of 64.</summary>
        internal static readonly string[] ExtendedMakeUp =
        {
            "00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101",
            "000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111"
        };

        internal const string EndOfLine = "000000000001";
        internal const string PassMode = "0001";
        internal const string HorizontalMode = "001";

        /// <summary>Vertical mode codes for a1 - b1 = -3 to 3.</summary>
        internal static readonly string[] VerticalModes = { "0000010", "000010", "010", "1", "011", "000011", "0000011" };

        private int width;
        private int height;
        private Stream input;
        private bool blackIs1;

        private byte[] buffer = new byte[1];
        private int bitCount;
        private PdfBlockStream output;

        internal CcittEncoder(int width, int height, Stream input, bool blackIs1)
        {
            this.width = width;
            this.height = height;
            this.input = input;
            this.blackIs1 = blackIs1;
        }

        internal PdfStream Encode()
        {
            output = new PdfBlockStream();
            bitCount = 0;
            buffer[0] = 0;

            byte[] row = new byte[(width + 7) / 8];
            // The reference line above the first row is all white.
            int[] reference = ChangingElements(null);
            for (int y = 0; y < height; y++)
            {
                int read = 0;
                int count;
                while (read < row.Length && (count = input.Read(row, read, row.Length - read)) > 0)
                {
                    read += count;
                }
                for (int i = read; i < row.Length; i++)
                {
                    row[i] = blackIs1 ? (byte)0 : (byte)0xFF;
                }

                int[] coding = ChangingElements(row);
                EncodeRow(coding, reference);
                reference = coding;
            }

            // End of facsimile block: two EOL codes.
            WriteBits(EndOfLine);
            WriteBits(EndOfLine);
            if (bitCount > 0)
            {
                output.Write(buffer, 0, 1);
            }
            output.Position = 0;
            return output;
        }

        /// <summary>
        /// The positions where the colour changes along a row, starting from white before the first
        /// pixel, so even indexes start black runs and odd ones white runs. Three copies of the
        /// width follow as end markers. A null row is all white.
        /// </summary>
        private int[] ChangingElements(byte[] row)
        {
            System.Collections.Generic.List<int> changes = new System.Collections.Generic.List<int>();
            bool black = false;
            for (int x = 0; row != null && x < width; x++)
            {
                bool bit = (row[x >> 3] & (0x80 >> (x & 7))) != 0;
                if ((bit == blackIs1) != black)
                {
                    changes.Add(x);
                    black = !black;
                }
            }
            changes.Add(width);
            changes.Add(width);
            changes.Add(width);
            return changes.ToArray();
        }

        /// <summary>
        /// b1 is the first changing element of the reference line right of a0 whose colour is
        /// opposite to a0's; with a white a0 that is a change to black, an even index.
        /// </summary>
        internal static int FindB1(int[] reference, int a0, bool black)
        {
            int i = 0;
            while (reference[i] <= a0 && reference[i] < reference[reference.Length - 1])
            {
                i++;
            }
            if ((i % 2 == 0) == black)
            {
                i++;
            }
            return i;
        }

        private void EncodeRow(int[] coding, int[] reference)
        {
            int a0 = -1;
            bool black = false;
            int next = 0;
            while (a0 < width)
            {
                while (coding[next] <= a0 && coding[next] < width)
                {
                    next++;
                }
                int a1 = coding[next];
                int b1Index = FindB1(reference, a0, black);
                int b1 = reference[b1Index];
                int b2 = reference[b1Index + 1];

                if (b2 < a1)
                {
                    WriteBits(PassMode);
                    a0 = b2;
                }
                else if (a1 - b1 >= -3 && a1 - b1 <= 3)
                {
                    WriteBits(VerticalModes[a1 - b1 + 3]);
                    a0 = a1;
                    black = !black;
                }
                else
                {
                    int a2 = coding[next + 1];
                    WriteBits(HorizontalMode);
                    WriteRun(a1 - (a0 < 0 ? 0 : a0), black);
                    WriteRun(a2 - a1, !black);
                    a0 = a2;
                }
            }
        }

        private void WriteRun(int run, bool black)
        {
            while (run >= 2560)
            {
                WriteBits(ExtendedMakeUp[ExtendedMakeUp.Length - 1]);
                run -= 2560;
            }
            if (run >= 1792)
            {
                WriteBits(ExtendedMakeUp[run / 64 - 28]);
            }
            else if (run >= 64)
            {
                WriteBits((black ? BlackMakeUp : WhiteMakeUp)[run / 64 - 1]);
            }
            WriteBits((black ? BlackTerminating : WhiteTerminating)[run % 64]);
        }

        private void WriteBits(string code)
        {
            for (int i = 0; i < code.Length; i++)
            {
                if (code[i] == '1')
                {
                    buffer[0] |= (byte)(0x80 >> bitCount);
                }
                if (++bitCount == 8)
                {
                    output.Write(buffer, 0, 1);
                    buffer[0] = 0;
                    bitCount = 0;
                }
            }
        }
    }
}
