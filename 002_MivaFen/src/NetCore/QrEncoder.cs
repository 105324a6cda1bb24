using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    /// <summary>
    /// QR code encoder (ISO/IEC 18004, model 2): picks numeric, alphanumeric or byte mode, the
    /// smallest version (1 to 40) that holds the data at the requested error correction level,
    /// adds Reed-Solomon error correction, places the modules and applies the mask with the
    /// lowest penalty (QrMask's rules). The result includes the quiet zones; dark
    /// modules are 0 and light modules 1, as PdfQrBarcode draws them.
    /// </summary>
    internal class QrEncoder
    {
        private const string Alphanumeric = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

        // Error correction blocks per version, for levels L, M, Q, H: EC codewords per block,
        // then pairs of (block count, data codewords per block).
        private static readonly int[][][] blocks =
        {
            new[] { new[] { 7, 1, 19 }, new[] { 10, 1, 16 }, new[] { 13, 1, 13 }, new[] { 17, 1, 9 } },
            new[] { new[] { 10, 1, 34 }, new[] { 16, 1, 28 }, new[] { 22, 1, 22 }, new[] { 28, 1, 16 } },
            new[] { new[] { 15, 1, 55 }, new[] { 26, 1, 44 }, new[] { 18, 2, 17 }, new[] { 22, 2, 13 } },
            new[] { new[] { 20, 1, 80 }, new[] { 18, 2, 32 }, new[] { 26, 2, 24 }, new[] { 16, 4, 9 } },
            new[] { new[] { 26, 1, 108 }, new[] { 24, 2, 43 }, new[] { 18, 2, 15, 2, 16 }, new[] { 22, 2, 11, 2, 12 } },
            new[] { new[] { 18, 2, 68 }, new[] { 16, 4, 27 }, new[] { 24, 4, 19 }, new[] { 28, 4, 15 } },
            new[] { new[] { 20, 2, 78 }, new[] { 18, 4, 31 }, new[] { 18, 2, 14, 4, 15 }, new[] { 26, 4, 13, 1, 14 } },
            new[] { new[] { 24, 2, 97 }, new[] { 22, 2, 38, 2, 39 }, new[] { 22, 4, 18, 2, 19 }, new[] { 26, 4, 14, 2, 15 } },
            new[] { new[] { 30, 2, 116 }, new[] { 22, 3, 36, 2, 37 }, new[] { 20, 4, 16, 4, 17 }, new[] { 24, 4, 12, 4, 13 } },
            new[] { new[] { 18, 2, 68, 2, 69 }, new[] { 26, 4, 43, 1, 44 }, new[] { 24, 6, 19, 2, 20 }, new[] { 28, 6, 15, 2, 16 } },
            new[] { new[] { 20, 4, 81 }, new[] { 30, 1, 50, 4, 51 }, new[] { 28, 4, 22, 4, 23 }, new[] { 24, 3, 12, 8, 13 } },
            new[] { new[] { 24, 2, 92, 2, 93 }, new[] { 22, 6, 36, 2, 37 }, new[] { 26, 4, 20, 6, 21 }, new[] { 28, 7, 14, 4, 15 } },
            new[] { new[] { 26, 4, 107 }, new[] { 22, 8, 37, 1, 38 }, new[] { 24, 8, 20, 4, 21 }, new[] { 22, 12, 11, 4, 12 } },
            new[] { new[] { 30, 3, 115, 1, 116 }, new[] { 24, 4, 40, 5, 41 }, new[] { 20, 11, 16, 5, 17 }, new[] { 24, 11, 12, 5, 13 } },
            new[] { new[] { 22, 5, 87, 1, 88 }, new[] { 24, 5, 41, 5, 42 }, new[] { 30, 5, 24, 7, 25 }, new[] { 24, 11, 12, 7, 13 } },
            new[] { new[] { 24, 5, 98, 1, 99 }, new[] { 28, 7, 45, 3, 46 }, new[] { 24, 15, 19, 2, 20 }, new[] { 30, 3, 15, 13, 16 } },
            new[] { new[] { 28, 1, 107, 5, 108 }, new[] { 28, 10, 46, 1, 47 }, new[] { 28, 1, 22, 15, 23 }, new[] { 28, 2, 14, 17, 15 } },
            new[] { new[] { 30, 5, 120, 1, 121 }, new[] { 26, 9, 43, 4, 44 }, new[] { 28, 17, 22, 1, 23 }, new[] { 28, 2, 14, 19, 15 } },
            new[] { new[] { 28, 3, 113, 4, 114 }, new[] { 26, 3, 44, 11, 45 }, new[] { 26, 17, 21, 4, 22 }, new[] { 26, 9, 13, 16, 14 } },
            new[] { new[] { 28, 3, 107, 5, 108 }, new[] { 26, 3, 41, 13, 42 }, new[] { 30, 15, 24, 5, 25 }, new[] { 28, 15, 15, 10, 16 } },
            new[] { new[] { 28, 4, 116, 4, 117 }, new[] { 26, 17, 42 }, new[] { 28, 17, 22, 6, 23 }, new[] { 30, 19, 16, 6, 17 } },
            new[] { new[] { 28, 2, 111, 7, 112 }, new[] { 28, 17, 46 }, new[] { 30, 7, 24, 16, 25 }, new[] { 24, 34, 13 } },
            new[] { new[] { 30, 4, 121, 5, 122 }, new[] { 28, 4, 47, 14, 48 }, new[] { 30, 11, 24, 14, 25 }, new[] { 30, 16, 15, 14, 16 } },
            new[] { new[] { 30, 6, 117, 4, 118 }, new[] { 28, 6, 45, 14, 46 }, new[] { 30, 11, 24, 16, 25 }, new[] { 30, 30, 16, 2, 17 } },
            new[] { new[] { 26, 8, 106, 4, 107 }, new[] { 28, 8, 47, 13, 48 }, new[] { 30, 7, 24, 22, 25 }, new[] { 30, 22, 15, 13, 16 } },
            new[] { new[] { 28, 10, 114, 2, 115 }, new[] { 28, 19, 46, 4, 47 }, new[] { 28, 28, 22, 6, 23 }, new[] { 30, 33, 16, 4, 17 } },
            new[] { new[] { 30, 8, 122, 4, 123 }, new[] { 28, 22, 45, 3, 46 }, new[] { 30, 8, 23, 26, 24 }, new[] { 30, 12, 15, 28, 16 } },
            new[] { new[] { 30, 3, 117, 10, 118 }, new[] { 28, 3, 45, 23, 46 }, new[] { 30, 4, 24, 31, 25 }, new[] { 30, 11, 15, 31, 16 } },
            new[] { new[] { 30, 7, 116, 7, 117 }, new[] { 28, 21, 45, 7, 46 }, new[] { 30, 1, 23, 37, 24 }, new[] { 30, 19, 15, 26, 16 } },
            new[] { new[] { 30, 5, 115, 10, 116 }, new[] { 28, 19, 47, 10, 48 }, new[] { 30, 15, 24, 25, 25 }, new[] { 30, 23, 15, 25, 16 } },
            new[] { new[] { 30, 13, 115, 3, 116 }, new[] { 28, 2, 46, 29, 47 }, new[] { 30, 42, 24, 1, 25 }, new[] { 30, 23, 15, 28, 16 } },
            new[] { new[] { 30, 17, 115 }, new[] { 28, 10, 46, 23, 47 }, new[] { 30, 10, 24, 35, 25 }, new[] { 30, 19, 15, 35, 16 } },
            new[] { new[] { 30, 17, 115, 1, 116 }, new[] { 28, 14, 46, 21, 47 }, new[] { 30, 29, 24, 19, 25 }, new[] { 30, 11, 15, 46, 16 } },
            new[] { new[] { 30, 13, 115, 6, 116 }, new[] { 28, 14, 46, 23, 47 }, new[] { 30, 44, 24, 7, 25 }, new[] { 30, 59, 16, 1, 17 } },
            new[] { new[] { 30, 12, 121, 7, 122 }, new[] { 28, 12, 47, 26, 48 }, new[] { 30, 39, 24, 14, 25 }, new[] { 30, 22, 15, 41, 16 } },
            new[] { new[] { 30, 6, 121, 14, 122 }, new[] { 28, 6, 47, 34, 48 }, new[] { 30, 46, 24, 10, 25 }, new[] { 30, 2, 15, 64, 16 } },
            new[] { new[] { 30, 17, 122, 4, 123 }, new[] { 28, 29, 46, 14, 47 }, new[] { 30, 49, 24, 10, 25 }, new[] { 30, 24, 15, 46, 16 } },
            new[] { new[] { 30, 4, 122, 18, 123 }, new[] { 28, 13, 46, 32, 47 }, new[] { 30, 48, 24, 14, 25 }, new[] { 30, 42, 15, 32, 16 } },
            new[] { new[] { 30, 20, 117, 4, 118 }, new[] { 28, 40, 47, 7, 48 }, new[] { 30, 43, 24, 22, 25 }, new[] { 30, 10, 15, 67, 16 } },
            new[] { new[] { 30, 19, 118, 6, 119 }, new[] { 28, 18, 47, 31, 48 }, new[] { 30, 34, 24, 34, 25 }, new[] { 30, 20, 15, 61, 16 } }
        };

        private static readonly byte[] exp = new byte[512];
        private static readonly int[] log = new int[256];

        static QrEncoder()
        {
            // GF(256) with the QR field polynomial x^8 + x^4 + x^3 + x^2 + 1.
            int x = 1;
            for (int i = 0; i < 255; i++)
            {
                exp[i] = (byte)x;
                log[x] = i;
                x <<= 1;
                if (x > 255)
                {
                    x ^= 0x11D;
                }
            }
            for (int i = 255; i < 512; i++)
            {
                exp[i] = exp[i - 255];
            }
        }

        /// <summary>
        /// Encodes text: digits only in numeric mode, the 45 alphanumeric characters in
        /// alphanumeric mode, anything else as bytes of the character set (an ECI designator is
        /// added for sets other than ISO-8859-1).
        /// </summary>
        internal ByteMatrix Generate(string data, PdfQrBarcodeErrorCorrectionLevel level, PdfQrBarcodeCharacterSet characterSet, int quietLeft, int quietRight, int quietTop, int quietBottom)
        {
            int mode = 4;
            bool numeric = data.Length > 0;
            bool alphanumeric = data.Length > 0;
            foreach (char c in data)
            {
                numeric &= c >= '0' && c <= '9';
                alphanumeric &= Alphanumeric.IndexOf(c) >= 0;
            }

            byte[] bytes = null;
            int eci = -1;
            if (numeric)
            {
                mode = 1;
            }
            else if (alphanumeric)
            {
                mode = 2;
            }
            else
            {
                switch (characterSet)
                {
                    case PdfQrBarcodeCharacterSet.Cp437:
                        bytes = Encoding.GetEncoding(437).GetBytes(data);
                        eci = 2;
                        break;
                    case PdfQrBarcodeCharacterSet.ShiftJIS:
                        bytes = Encoding.GetEncoding("shift_jis").GetBytes(data);
                        eci = 20;
                        break;
                    default:
                        bytes = Encoding.GetEncoding(28591).GetBytes(data);
                        break;
                }
            }

            return Encode(mode, data, bytes, eci, level, quietLeft, quietRight, quietTop, quietBottom);
        }

        /// <summary>
        /// Encodes raw bytes in byte mode.
        /// </summary>
        internal ByteMatrix Generate(byte[] data, PdfQrBarcodeErrorCorrectionLevel level, int quietLeft, int quietRight, int quietTop, int quietBottom)
        {
            return Encode(4, null, data, -1, level, quietLeft, quietRight, quietTop, quietBottom);
        }

        private ByteMatrix Encode(int mode, string text, byte[] bytes, int eci, PdfQrBarcodeErrorCorrectionLevel level, int quietLeft, int quietRight, int quietTop, int quietBottom)
        {
            int count = mode == 4 ? bytes.Length : text.Length;
            int ecIndex = (int)level;

            // The smallest version whose data capacity holds the header and the data.
            int version = 0;
            int capacity = 0;
            for (int v = 1; v <= 40; v++)
            {
                capacity = DataCodewords(v, ecIndex);
                int countBits = CountBits(mode, v);
                if (count < (1 << countBits) && HeaderBits(eci) + countBits + DataBits(mode, count) <= capacity * 8)
                {
                    version = v;
                    break;
                }
            }
            if (version == 0)
            {
                throw new ArgumentException("The data is too long for a QR code at this error correction level.");
            }

            List<bool> bits = new List<bool>();
            if (eci >= 0)
            {
                Append(bits, 7, 4);
                Append(bits, eci, 8);
            }
            Append(bits, mode, 4);
            Append(bits, count, CountBits(mode, version));
            if (mode == 1)
            {
                for (int i = 0; i < text.Length; i += 3)
                {
                    int n = Math.Min(3, text.Length - i);
                    Append(bits, int.Parse(text.Substring(i, n)), n * 3 + 1);
                }
            }
            else if (mode == 2)
            {
                for (int i = 0; i < text.Length; i += 2)
                {
                    if (i + 1 < text.Length)
                    {
                        Append(bits, Alphanumeric.IndexOf(text[i]) * 45 + Alphanumeric.IndexOf(text[i + 1]), 11);
                    }
                    else
                    {
                        Append(bits, Alphanumeric.IndexOf(text[i]), 6);
                    }
                }
            }
            else
            {
                foreach (byte b in bytes)
                {
                    Append(bits, b, 8);
                }
            }

            // Terminator, padding to a byte, then the alternating pad codewords.
            Append(bits, 0, Math.Min(4, capacity * 8 - bits.Count));
            Append(bits, 0, (8 - bits.Count % 8) % 8);
            byte[] dataCodewords = new byte[capacity];
            for (int i = 0; i < capacity; i++)
            {
                if (i * 8 < bits.Count)
                {
                    int value = 0;
                    for (int j = 0; j < 8; j++)
                    {
                        value = (value << 1) | (bits[i * 8 + j] ? 1 : 0);
                    }
                    dataCodewords[i] = (byte)value;
                }
                else
                {
                    dataCodewords[i] = (i - bits.Count / 8) % 2 == 0 ? (byte)0xEC : (byte)0x11;
                }
            }

            byte[] codewords = Interleave(dataCodewords, blocks[version - 1][ecIndex]);
            return BuildSymbol(version, ecIndex, codewords, quietLeft, quietRight, quietTop, quietBottom);
        }

        private static int DataCodewords(int version, int ecIndex)
        {
            int[] b = blocks[version - 1][ecIndex];
            int total = 0;
            for (int i = 1; i < b.Length; i += 2)
            {
                total += b[i] * b[i + 1];
            }
            return total;
        }

        private static int CountBits(int mode, int version)
        {
            int range = version <= 9 ? 0 : version <= 26 ? 1 : 2;
            switch (mode)
            {
                case 1: return new[] { 10, 12, 14 }[range];
                case 2: return new[] { 9, 11, 13 }[range];
                default: return new[] { 8, 16, 16 }[range];
            }
        }

        private static int HeaderBits(int eci)
        {
            return (eci >= 0 ? 12 : 0) + 4;
        }

        private static int DataBits(int mode, int count)
        {
            switch (mode)
            {
                case 1: return count / 3 * 10 + (count % 3 == 0 ? 0 : count % 3 * 3 + 1);
                case 2: return count / 2 * 11 + count % 2 * 6;
                default: return count * 8;
            }
        }

        private static void Append(List<bool> bits, int value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bits.Add(((value >> i) & 1) != 0);
            }
        }

        /// <summary>
        /// Splits the data into blocks, adds each block's error correction and interleaves the
        /// data codewords, then the error correction codewords, block by block.
        /// </summary>
        private static byte[] Interleave(byte[] data, int[] layout)
        {
            int ecLength = layout[0];
            List<byte[]> dataBlocks = new List<byte[]>();
            List<byte[]> ecBlocks = new List<byte[]>();
            int offset = 0;
            for (int i = 1; i < layout.Length; i += 2)
            {
                for (int j = 0; j < layout[i]; j++)
                {
                    byte[] block = new byte[layout[i + 1]];
                    Array.Copy(data, offset, block, 0, block.Length);
                    offset += block.Length;
                    dataBlocks.Add(block);
                    ecBlocks.Add(ReedSolomon(block, ecLength));
                }
            }

            List<byte> result = new List<byte>();
            int longest = dataBlocks[dataBlocks.Count - 1].Length;
            for (int i = 0; i < longest; i++)
            {
                foreach (byte[] block in dataBlocks)
                {
                    if (i < block.Length)
                    {
                        result.Add(block[i]);
                    }
                }
            }
            for (int i = 0; i < ecLength; i++)
            {
                foreach (byte[] block in ecBlocks)
                {
                    result.Add(block[i]);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The remainder of the data polynomial divided by the generator polynomial of degree
        /// ecLength (roots alpha^0 to alpha^(ecLength - 1)).
        /// </summary>
        internal static byte[] ReedSolomon(byte[] data, int ecLength)
        {
            byte[] generator = new byte[ecLength + 1];
            generator[0] = 1;
            for (int i = 0; i < ecLength; i++)
            {
                // Multiply by (x - alpha^i); coefficients run from the highest power down.
                for (int j = i + 1; j > 0; j--)
                {
                    generator[j] = (byte)(generator[j] ^ Multiply(generator[j - 1], exp[i]));
                }
            }

            byte[] remainder = new byte[ecLength];
            foreach (byte d in data)
            {
                int factor = d ^ remainder[0];
                Array.Copy(remainder, 1, remainder, 0, ecLength - 1);
                remainder[ecLength - 1] = 0;
                for (int j = 0; j < ecLength; j++)
                {
                    remainder[j] ^= Multiply(generator[j + 1], (byte)factor);
                }
            }
            return remainder;
        }

        private static byte Multiply(byte a, byte b)
        {
            return a == 0 || b == 0 ? (byte)0 : exp[log[a] + log[b]];
        }

        /// <summary>
        /// Places function patterns and data, tries the eight masks and keeps the one with the
        /// lowest penalty. Modules are 1 (dark), 0 (light) or -1 (not yet set) while building.
        /// </summary>
        private static ByteMatrix BuildSymbol(int version, int ecIndex, byte[] codewords, int quietLeft, int quietRight, int quietTop, int quietBottom)
        {
            int size = version * 4 + 17;
            ByteMatrix best = null;
            int bestPenalty = int.MaxValue;
            for (int mask = 0; mask < 8; mask++)
            {
                ByteMatrix matrix = new ByteMatrix(size, size);
                matrix.Clear((sbyte)-1);
                PlaceFunctionPatterns(matrix, version);
                PlaceFormatAndVersion(matrix, version, ecIndex, mask);
                PlaceData(matrix, codewords, mask);
                int penalty = QrMask.RunPenalty(matrix) + QrMask.BlockPenalty(matrix) + QrMask.PatternPenalty(matrix) + QrMask.BalancePenalty(matrix);
                if (penalty < bestPenalty)
                {
                    bestPenalty = penalty;
                    best = matrix;
                }
            }

            ByteMatrix symbol = new ByteMatrix(size + quietLeft + quietRight, size + quietTop + quietBottom);
            symbol.Clear((sbyte)1);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    symbol.Set(x + quietLeft, y + quietTop, best.Get(x, y) == 1 ? 0 : 1);
                }
            }
            return symbol;
        }

        private static void PlaceFunctionPatterns(ByteMatrix matrix, int version)
        {
            int size = matrix.GetWidth();
            PlaceFinder(matrix, 0, 0);
            PlaceFinder(matrix, size - 7, 0);
            PlaceFinder(matrix, 0, size - 7);

            for (int i = 8; i < size - 8; i++)
            {
                matrix.Set(i, 6, (i + 1) % 2);
                matrix.Set(6, i, (i + 1) % 2);
            }

            if (version >= 2)
            {
                int[] positions = AlignmentPositions(version);
                int last = positions.Length - 1;
                for (int i = 0; i <= last; i++)
                {
                    for (int j = 0; j <= last; j++)
                    {
                        // The three corners next to the finder patterns get no alignment pattern.
                        if ((i == 0 && j == 0) || (i == 0 && j == last) || (i == last && j == 0))
                        {
                            continue;
                        }
                        int cx = positions[j];
                        int cy = positions[i];
                        for (int dy = -2; dy <= 2; dy++)
                        {
                            for (int dx = -2; dx <= 2; dx++)
                            {
                                int ring = Math.Max(Math.Abs(dx), Math.Abs(dy));
                                matrix.Set(cx + dx, cy + dy, ring == 1 ? 0 : 1);
                            }
                        }
                    }
                }
            }

            // The dark module beside the lower-left finder.
            matrix.Set(8, size - 8, 1);
        }

        /// <summary>
        /// A 7x7 finder pattern at (left, top) with its light separator.
        /// </summary>
        private static void PlaceFinder(ByteMatrix matrix, int left, int top)
        {
            int size = matrix.GetWidth();
            for (int dy = -1; dy <= 7; dy++)
            {
                for (int dx = -1; dx <= 7; dx++)
                {
                    int x = left + dx;
                    int y = top + dy;
                    if (x < 0 || y < 0 || x >= size || y >= size)
                    {
                        continue;
                    }
                    int ring = Math.Max(Math.Abs(dx - 3), Math.Abs(dy - 3));
                    matrix.Set(x, y, ring == 4 || ring == 2 ? 0 : 1);
                }
            }
        }

        private static int[] AlignmentPositions(int version)
        {
            int count = version / 7 + 2;
            int step = version == 32 ? 26 : (version * 4 + count * 2 + 1) / (count * 2 - 2) * 2;
            int[] result = new int[count];
            result[0] = 6;
            for (int i = count - 1, position = version * 4 + 10; i >= 1; i--, position -= step)
            {
                result[i] = position;
            }
            return result;
        }

        private static void PlaceFormatAndVersion(ByteMatrix matrix, int version, int ecIndex, int mask)
        {
            int size = matrix.GetWidth();
            // Level bits: L 01, M 00, Q 11, H 10.
            int levelBits = new[] { 1, 0, 3, 2 }[ecIndex];
            int format = Bch((levelBits << 3) | mask, 0x537, 10) ^ 0x5412;
            for (int i = 0; i < 15; i++)
            {
                int bit = (format >> i) & 1;
                // Copy around the upper-left finder.
                if (i < 6)
                {
                    matrix.Set(8, i, bit);
                }
                else if (i < 8)
                {
                    matrix.Set(8, i + 1, bit);
                }
                else if (i == 8)
                {
                    matrix.Set(7, 8, bit);
                }
                else
                {
                    matrix.Set(14 - i, 8, bit);
                }
                // Copy split between the upper-right and lower-left finders.
                if (i < 8)
                {
                    matrix.Set(size - 1 - i, 8, bit);
                }
                else
                {
                    matrix.Set(8, size - 15 + i, bit);
                }
            }

            if (version >= 7)
            {
                int info = Bch(version, 0x1F25, 12);
                for (int i = 0; i < 18; i++)
                {
                    int bit = (info >> i) & 1;
                    matrix.Set(size - 11 + i % 3, i / 3, bit);
                    matrix.Set(i / 3, size - 11 + i % 3, bit);
                }
            }
        }

        /// <summary>
        /// The value followed by its BCH remainder of the given degree.
        /// </summary>
        private static int Bch(int value, int polynomial, int degree)
        {
            int remainder = value << degree;
            for (int i = 31 - degree; i >= 0; i--)
            {
                if (((remainder >> (i + degree)) & 1) != 0)
                {
                    remainder ^= polynomial << i;
                }
            }
            return (value << degree) | remainder;
        }

        /// <summary>
        /// Fills the free modules in the two-column zigzag from the lower right, skipping the
        /// vertical timing column, with the mask applied.
        /// </summary>
        private static void PlaceData(ByteMatrix matrix, byte[] codewords, int mask)
        {
            int size = matrix.GetWidth();
            int bitIndex = 0;
            int totalBits = codewords.Length * 8;
            bool upward = true;
            for (int right = size - 1; right >= 1; right -= 2)
            {
                if (right == 6)
                {
                    right = 5;
                }
                for (int step = 0; step < size; step++)
                {
                    int y = upward ? size - 1 - step : step;
                    for (int dx = 0; dx < 2; dx++)
                    {
                        int x = right - dx;
                        if (matrix.Get(x, y) != -1)
                        {
                            continue;
                        }
                        int bit = 0;
                        if (bitIndex < totalBits)
                        {
                            bit = (codewords[bitIndex >> 3] >> (7 - (bitIndex & 7))) & 1;
                            bitIndex++;
                        }
                        if (QrMask.IsMasked(mask, x, y))
                        {
                            bit ^= 1;
                        }
                        matrix.Set(x, y, bit);
                    }
                }
                upward = !upward;
            }
        }
    }
}
