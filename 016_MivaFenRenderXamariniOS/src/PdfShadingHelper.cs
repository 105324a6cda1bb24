/*
 * Decodes the packed vertex data of PDF mesh shadings into transformed points with RGB colours.
 * Also holds byte-level helpers for PDF names, byte search, fills, random values and enum parsing,
 * plus a small offset/length record. MeshDataReader needs a successful Init before any read: Init
 * takes the bit widths and Decode ranges from the shading stream. Each ReadVertex or ReadVertices
 * call then takes bits in order from one shared BitStreamReader, maps them linearly into the
 * Decode ranges, transforms the point and turns the colour into RGB through the shading's
 * functions and colour space. PdfUtilities has a private constructor and only static members.
 */
using System;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
        /// <summary>
        /// One mesh vertex filled by MeshDataReader: X and Y hold the point after the matrix
        /// transform, and Red, Green and Blue lie in 0 to 1, each a byte from the colour space
        /// divided by 255.
        /// </summary>
        internal class MeshVertex
        {
            internal double X;

            internal double Y;

            internal double Red;

            internal double Green;

            internal double Blue;
        }

        /// <summary>
        /// Reads vertices in sequence from a mesh shading's decoded stream; the only position is
        /// inside bitReader, so calls must follow the stream's layout of flag, point and colour.
        /// </summary>
        internal class MeshDataReader
        {
            private int bitsPerCoordinate;

            private int bitsPerComponent;

            private int bitsPerFlag;

            private int componentCount;

            /// <summary>
            /// Divisor that maps a raw coordinate onto the Decode range; 32 bits is a special case
            /// because an int 1 &lt;&lt; 32 shifts by 0 in C#, which would make the divisor 0.
            /// </summary>
            private uint maxCoordinate;

            private uint maxComponent;

            private double minX;

            private double maxX;

            private double minY;

            private double maxY;

            /// <summary>
            /// Per-component Decode ranges, sized by componentCount, which is 1 when the shading
            /// has functions.
            /// </summary>
            private double[] componentMin;

            private double[] componentMax;

            private PdfColorSpace colorSpace;

            private PdfFunction[] functions;

            private BitStreamReader bitReader;

            internal bool NoMoreData
            {
                get
                {
                    return this.bitReader.NoMoreData;
                }
            }

            /// <summary>
            /// Returns false, leaving the reader unusable, if the shading is not a stream or either
            /// bit width is zero (a missing BitsPerCoordinate reads as 0). It also fails if the
            /// colour space has over 8 components or Decode is not exactly four coordinate bounds
            /// plus a min/max pair per component, e.g. length 10 for 3 components without
            /// functions.
            /// </summary>
            internal bool Init(GraphicShading shading)
            {
                PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
                if (pdfCosStream == null)
                {
                    return false;
                }
                this.bitsPerCoordinate = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
                this.bitsPerComponent = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
                this.bitsPerFlag = (int)((PdfCosDictionary)pdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
                if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
                {
                    return false;
                }
                this.componentCount = shading.ColorSpace.ColorComponentCount;
                // ReadColor uses a fixed 8-slot buffer, so larger colour spaces are rejected here.
                if (this.componentCount > 8)
                {
                    return false;
                }
                // With functions the stream holds one parametric value per vertex instead of
                // colour components, so Decode must have 6 entries.
                if (shading.Functions.Length != 0)
                {
                    this.componentCount = 1;
                }
                this.maxCoordinate = (this.bitsPerCoordinate == 32) ? uint.MaxValue : ((uint)((1 << this.bitsPerCoordinate) - 1));
                this.maxComponent = (1u << this.bitsPerComponent) - 1u;
                PdfCosArray pdfCosArray = ((PdfCosDictionary)pdfCosStream)[PdfNames.Decode] as PdfCosArray;
                if (pdfCosArray == null || pdfCosArray.Length != 4 + this.componentCount * 2)
                {
                    return false;
                }
                this.minX = pdfCosArray.GetElementAsNumber(0);
                this.maxX = pdfCosArray.GetElementAsNumber(1);
                this.minY = pdfCosArray.GetElementAsNumber(2);
                this.maxY = pdfCosArray.GetElementAsNumber(3);
                this.componentMin = new double[this.componentCount];
                this.componentMax = new double[this.componentCount];
                for (int i = 0; i < this.componentCount; i++)
                {
                    this.componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
                    this.componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
                }
                this.bitReader = new BitStreamReader(pdfCosStream.DecodedStream);
                this.bitReader.Init();
                this.colorSpace = shading.ColorSpace;
                this.functions = shading.Functions;
                return true;
            }

            /// <summary>
            /// Only the low two bits are kept, so the flag is 0 to 3 whatever bitsPerFlag is.
            /// </summary>
            private int ReadFlag()
            {
                return this.bitReader.ReadBits(this.bitsPerFlag) & 3;
            }

            /// <summary>
            /// Maps each raw value linearly into its Decode range, X first then Y: with 8 bits
            /// (maxCoordinate 255), Decode 0 to 100 and raw 51, x = 0 + 51 * 100 / 255 = 20.
            /// </summary>
            private void ReadPoint(ref double x, ref double y)
            {
                x = this.minX + (uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.maxX - this.minX) / this.maxCoordinate;
                y = this.minY + (uint)this.bitReader.ReadBits(this.bitsPerCoordinate) * (this.maxY - this.minY) / this.maxCoordinate;
            }

            /// <summary>
            /// Reads componentCount decoded values, runs them through the shading functions if
            /// there are any, converts them to RGB bytes with the colour space and scales each byte
            /// to 0..1.
            /// </summary>
            private void ReadColor(ref double red, ref double green, ref double blue, int pointsPerLine)
            {
                double[] components = new double[8];
                int i = 0;
                while (i < this.componentCount)
                {
                    // Same linear Decode mapping as coordinates: with 10 bits (maxComponent 1023),
                    // range 0 to 1 and raw 1023, the value is 1.0.
                    components[i] = this.componentMin[i] + this.bitReader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponent;
                    i++;
                }
                byte[] rgb = new byte[3];
                if (this.functions.Length == 1)
                {
                    // A single function is evaluated on the single parametric value read above.
                    components = this.functions[0].Calculate(components);
                }
                else if (this.functions.Length > 1)
                {
                    // One function per colour component, each giving that component's value.
                    double[] outputs = new double[Math.Max(8, this.functions.Length)];
                    // Each function gets the same input array and only its first output is kept;
                    // outputs has at least 8 slots, like the components buffer in the other
                    // branches.
                    for (int f = 0; f < this.functions.Length; f++)
                    {
                        outputs[f] = this.functions[f].Calculate(components)[0];
                    }
                    components = outputs;
                }
                this.colorSpace.ConvertToRgb(components, 0, rgb, 0, pointsPerLine);
                red = rgb[0] / 255.0;
                green = rgb[1] / 255.0;
                blue = rgb[2] / 255.0;
            }

            /// <summary>
            /// Reads one vertex as flag, X, Y and colour, then skips to the next byte boundary so
            /// the next vertex starts on a whole byte. Returns the two-bit flag.
            /// </summary>
            internal int ReadVertex(MeshVertex sample, PdfMatrix matrix, int pointsPerLine)
            {
                int result = this.ReadFlag();
                this.ReadPoint(ref sample.X, ref sample.Y);
                matrix.TransformPoint(ref sample.X, ref sample.Y);
                this.ReadColor(ref sample.Red, ref sample.Green, ref sample.Blue, pointsPerLine);
                this.bitReader.ByteAlign();
                return result;
            }

            /// <summary>
            /// Fills samples[startSample] through samples[startSample + numSamples - 1] with
            /// vertices that carry no flag, byte-aligning after each. Returns false once the stream
            /// runs out before a vertex, leaving earlier entries filled and later ones untouched.
            /// The MeshVertex objects must already exist, since their fields are written in place.
            /// </summary>
            internal bool ReadVertices(MeshVertex[] samples, int startSample, int numSamples, PdfMatrix matrix, int pointsPerLine)
            {
                for (int i = startSample; i < startSample + numSamples; i++)
                {
                    if (this.bitReader.NoMoreData)
                    {
                        return false;
                    }
                    this.ReadPoint(ref samples[i].X, ref samples[i].Y);
                    matrix.TransformPoint(ref samples[i].X, ref samples[i].Y);
                    this.ReadColor(ref samples[i].Red, ref samples[i].Green, ref samples[i].Blue, pointsPerLine);
                    this.bitReader.ByteAlign();
                }
                return true;
            }
        }

        internal class VersionInfo
        {
            private const string ProductVersion = "15.4.1";

            internal const string AssemblyVersion = "15.4.1.0";

            internal const string FileVersion = "15.4.1";
        }

            internal class PdfUtilities
            {
                private PdfUtilities()
                {
                }

                /// <summary>
                /// Character pool for GenerateRandomString, which indexes it with values 0 to 61,
                /// so it must hold at least 62 characters.
                /// </summary>
                private static string alphanumericChars = ToolbarConverter.UncheckBookmark(19);

                /// <summary>
                /// Byte search with a bad-character shift table: returns the first index at or
                /// after startIndex where pattern occurs, or -1. An empty pattern matches at
                /// startIndex at once.
                /// </summary>
                internal static int IndexOf(byte[] array, int startIndex, byte[] pattern)
                {
                    int position = 0;
                    var shifts = new byte[256];
                    for (position = 0; position < pattern.Length; position++)
                    {
                        // shifts[b] is the distance from the last occurrence of b to the pattern's
                        // end; bytes missing from the pattern stay 0, as does the pattern's final
                        // byte.
                        shifts[(int)pattern[position]] = (byte)(pattern.Length - position - 1);
                    }
                    position = startIndex;
                    while (position <= array.Length - pattern.Length)
                    {
                        int j = pattern.Length - 1;
                        // Compares from the pattern's last byte backwards; j drops below 0 only on
                        // a full match.
                        while (j >= 0 && pattern[j] == array[position + j])
                        {
                            j--;
                        }
                        if (j < 0)
                        {
                            return position;
                        }
                        // The shift works out to j minus the last index of the mismatched text
                        // byte in the pattern, at least 1. For pattern "abc" (a=2, b=1, c=0), a
                        // mismatch at j=2 on 'a' moves 2 - 3 + 1 + 2 = 2, putting the pattern's
                        // 'a' under it. Missing bytes have shift 0 and move only 1.
                        position += Math.Max((int)shifts[(int)array[position + j]] - pattern.Length + 1 + j, 1);
                    }
                    return -1;
                }

                /// <summary>
                /// True when count bytes match from the two start indexes; count 0 gives true.
                /// Stops at the first difference.
                /// </summary>
                internal static bool Compare(byte[] array, int array1Index, byte[] pattern, int patternIndex, int count)
                {
                    bool result = true;
                    for (int i = 0; i < count; i++)
                    {
                        if (array[array1Index + i] != pattern[patternIndex + i])
                        {
                            result = false;
                            break;
                        }
                    }
                    return result;
                }

                /// <summary>
                /// The six PDF whitespace byte values: NUL, tab, line feed, form feed, carriage
                /// return and space.
                /// </summary>
                internal static bool IsWhiteSpace(int b)
                {
                    return b == 0 || b == 9 || b == 10 || b == 12 || b == 13 || b == 32;
                }

                /// <summary>
                /// ASCII parentheses, angle brackets, slash, square brackets and curly braces.
                /// </summary>
                internal static bool IsDelimiter(int b)
                {
                    return b == 40 || b == 41 || b == 60 || b == 62 || b == 47 || b == 91 || b == 93 || b == 123 || b == 125;
                }

                internal static string EscapeName(string input)
                {
                    return PdfUtilities.EscapeName(input, false);
                }

                /// <summary>
                /// Works on the UTF-8 bytes of input. Delimiters, whitespace, non-ASCII bytes, '#'
                /// and '%' are written through a format string; other bytes are copied as
                /// characters. With chomp the first byte is dropped and the builder starts with a
                /// fixed prefix.
                /// </summary>
                internal static string EscapeName(string input, bool chomp)
                {
                    var stringBuilder = new System.Text.StringBuilder(chomp ? ToolbarConverter.UncheckBookmark(1) : "");
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(input);
                    for (int i = (!chomp) ? 0 : 1; i < bytes.Length; i++)
                    {
                        if (PdfUtilities.IsDelimiter((int)bytes[i]) || PdfUtilities.IsWhiteSpace((int)bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
                        {
                            stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ToolbarConverter.UncheckBookmark(4), new object[] { bytes[i] });
                        }
                        else
                        {
                            stringBuilder.Append((char)bytes[i]);
                        }
                    }
                    return stringBuilder.ToString();
                }

                /// <summary>
                /// Turns '#' plus two hex digits into the character with that code, 0 to 255; a '#'
                /// lacking two following characters or with non-hex digits is kept, e.g. "A#20B"
                /// becomes "A B". Multibyte UTF-8 sequences come back as separate characters, and
                /// null gives "".
                /// </summary>
                internal static string UnescapeName(string value)
                {
                    if (value == null)
                    {
                        return "";
                    }
                    var stringBuilder = new System.Text.StringBuilder();
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] == '#')
                        {
                            // i + 2 < Length makes sure both digit positions exist.
                            if (i + 2 < value.Length)
                            {
                                int code;
                                if (int.TryParse(value.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
                                {
                                    stringBuilder.Append((char)code);
                                    i += 2;
                                }
                                else
                                {
                                    stringBuilder.Append(value[i]);
                                }
                            }
                            else
                            {
                                stringBuilder.Append(value[i]);
                            }
                        }
                        else
                        {
                            stringBuilder.Append(value[i]);
                        }
                    }
                    return stringBuilder.ToString();
                }

                /// <summary>
                /// Sets every byte to b: up to 32 bytes are set one at a time, then the filled
                /// prefix is copied forward in blocks that double in size.
                /// </summary>
                internal static void Fill(byte[] array, byte b)
                {
                    int blockSize = 32;
                    int position = 0;
                    int limit = Math.Min(blockSize, array.Length);
                    while (position < limit)
                    {
                        array[position++] = b;
                    }
                    limit = array.Length;
                    while (position < limit)
                    {
                        // position equals blockSize on each pass, so the source block is already
                        // filled. For 100 bytes: 32 are set, 32 are copied to index 32, then 36 to
                        // index 64.
                        Buffer.BlockCopy(array, 0, array, position, Math.Min(blockSize, limit - position));
                        position += blockSize;
                        blockSize *= 2;
                    }
                }

                /// <summary>
                /// Bytes come from the platform's cryptographic random number generator.
                /// </summary>
                internal static byte[] GenerateRandomBytes(int size)
                {
                    var array = new byte[size];
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    {
                        rng.GetBytes(array);
                    }
                    return array;
                }

                internal static string GenerateRandomString(int length)
                {
                    var stringBuilder = new System.Text.StringBuilder();
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    {
                        byte[] buffer = new byte[1];
                        for (int i = 0; i < length; i++)
                        {
                            // Bytes 248 to 255 are drawn again because 248 is 4 * 62, so buffer[0]
                            // % 62 picks each of the 62 characters equally often.
                            do
                            {
                                rng.GetBytes(buffer);
                            }
                            while (buffer[0] >= 248);
                            stringBuilder.Append(PdfUtilities.alphanumericChars[buffer[0] % 62]);
                        }
                    }
                    return stringBuilder.ToString();
                }

                /// <summary>
                /// Drops the first character of type and returns the enum value with that name, or
                /// defValue if type has at most one character or the name is undefined.
                /// Enum.IsDefined is case-sensitive, so the case-insensitive parse only runs on an
                /// exact name.
                /// </summary>
                internal static T ParseEnum<T>(string type, T defValue)
                {
                    T result = defValue;
                    if (type.Length > 1)
                    {
                        type = type.Substring(1);
                        if (Enum.IsDefined(typeof(T), type))
                        {
                            result = (T)((object)Enum.Parse(typeof(T), type, true));
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Offset, length and entry count tied to a VectorTable, with a comparer for ordering
            /// by offset.
            /// </summary>
            internal class TableEntry
            {
                internal TableEntry ()
                {
                }

                internal TableEntry(ushort offset, ushort length, VectorTable table, ushort count)
                {
                    this.offset = offset;
                    this.length = length;
                    this.table = table;
                    this.count = count;
                }


                internal ushort Offset
                {
                    get
                    {
                        return this.offset;
                    }
                    set
                    {
                        this.offset = value;
                    }
                }

                internal ushort Length
                {
                    get
                    {
                        return this.length;
                    }
                    set
                    {
                        this.length = value;
                    }
                }

                /// <summary>
                /// Offset plus length cut to ushort, so a sum over 65535 wraps around.
                /// </summary>
                internal ushort End
                {
                    get
                    {
                        return (ushort)(offset + length);
                    }
                }

                internal VectorTable Table
                {
                    get
                    {
                        return table;
                    }
                    set
                    {
                        this.table = value;
                    }
                }

                internal ushort Count
                {
                    get
                    {
                        return count;
                    }
                    set
                    {
                        this.count = value;
                    }
                }

                /// <summary>
                /// The ushort values become int before the subtraction, so the sign is right:
                /// offsets 10 and 300 give -290. Fits a Comparison for an ascending sort by offset.
                /// </summary>
                internal static int CompareByOffset(TableEntry x, TableEntry y)
                {
                    return (int)(x.Offset - y.Offset);
                }


                private ushort offset;

                private ushort length;

                private VectorTable table;

                private ushort count;
        }
}
