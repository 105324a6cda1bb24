/*
 * Writes numbers and text to streams as single-byte characters: decimals with up to eight
 * fractional digits, integers, a header carrying a version, and text placed inside a rectangle on
 * a PdfCosStream. Every number is followed by a separator byte. Every string goes out one byte per
 * character through EditComponent, which the other methods use for their fixed text. SortPane
 * pairs a run of numbers with one of two trailing strings chosen by count and a flag.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    internal class TemplateToken
    {
        /// <summary>
        /// Counts of 1, 3 and 4 each select one of two strings by alternate; any other count writes
        /// the numbers alone.
        /// </summary>
        internal static void SortPane(Stream stream, double[] values, int offset, int count, bool alternate)
        {
            TemplateToken.ClearPlugin(stream, values, offset, count);
            switch (count)
            {
                case 1:
                    {
                        string text;
                        if (!alternate)
                        {
                            text = EmulatorEventArgs.EditComponent(73346);
                        }
                        else
                        {
                            text = EmulatorEventArgs.EditComponent(73351);
                        }
                        TemplateToken.EditComponent(stream, text);
                        return;
                    }
                case 3:
                    {
                        TemplateToken.EditComponent(stream, alternate ? EmulatorEventArgs.EditComponent(73450) : EmulatorEventArgs.EditComponent(73443));
                        return;
                    }
                case 4:
                    {
                        TemplateToken.EditComponent(stream, alternate ? EmulatorEventArgs.EditComponent(73397) : EmulatorEventArgs.EditComponent(73392));
                        return;
                    }
                default:
                    return;
            }
        }

        /// <summary>
        /// Each char is cast to a byte, keeping only its low eight bits, and the bytes are written
        /// in one call.
        /// </summary>
        internal static void EditComponent(Stream stream, string text)
        {
            var bytes = new byte[text.Length];
            int i = 0;
            while (i < text.Length)
            {
                bytes[i] = (byte)text[i];
                i++;
            }
            stream.Write(bytes, 0, bytes.Length);
        }

        internal static void ClearPlugin(Stream stream, params double[] values)
        {
            TemplateToken.ClearPlugin(stream, values, 0, values.Length);
        }

        /// <summary>
        /// Writes each value truncated to eight decimal places, dropping trailing fractional zeros
        /// and a bare decimal point; e.g. 1.5 gives "1.5", 2 gives "2" and -0.25 gives "-0.25".
        /// </summary>
        internal static void ClearPlugin(Stream stream, double[] values, int offset, int count)
        {
            var buffer = new byte[128];
            // Byte 0 holds the digit zero and byte 1 the separator written after every value;
            // digits are built backwards from the buffer's end.
            buffer[0] = 48;
            buffer[1] = 32;
            for (int i = 0; i < count; i++)
            {
                // Values above 1e9 are clamped in the caller's own array.
                if (values[i + offset] > 1000000000.0)
                {
                    values[i + offset] = 1000000000.0;
                }
                // Scaling by 1e9 and then dividing by 10 leaves units of 1e-8, e.g. 1.5 becomes
                // 150000000.
                long scaled = (long)(values[i + offset] * 1000000000.0);
                if (scaled < 0)
                {
                    scaled = -scaled;
                }
                scaled /= 10;
                // Magnitudes below 1e-8 print as a bare zero with no sign.
                if (scaled == 0L)
                {
                    stream.Write(buffer, 0, 1);
                }
                else
                {
                    int index = buffer.Length - 1;
                    int j = 0;
                    int lastIndex = 0;
                    // The eight low digits are the fraction; lastIndex marks the rightmost nonzero
                    // one, so trailing zeros are cut. For 150000000 the digits run 0,0,0,0,0,0,0,5
                    // and lastIndex points at the 5.
                    for (; j < 8; j++)
                    {
                        byte digit = (byte)(scaled % 10);
                        scaled /= 10;
                        buffer[index] = (byte)(digit + 48);
                        if (digit != 0 && lastIndex == 0)
                        {
                            lastIndex = index;
                        }
                        index--;
                    }
                    // With no nonzero fraction digit, the point is omitted and the output ends at
                    // the units digit about to be written.
                    if (lastIndex != 0)
                    {
                        buffer[index] = 46;
                        index--;
                    }
                    else
                    {
                        lastIndex = index;
                    }
                    // Writes at least one integer digit, so 0.5 keeps its leading zero, and adds
                    // the minus sign last from the original value.
                    while (true)
                    {
                        byte digit2 = (byte)(scaled % 10);
                        scaled /= 10;
                        buffer[index] = (byte)(digit2 + 48);
                        if (scaled == 0L)
                        {
                            if (values[i + offset] < 0.0)
                            {
                                index--;
                                buffer[index] = 45;
                            }
                            break;
                        }
                        index--;
                    }
                    // Writes from the sign or leading digit through lastIndex.
                    stream.Write(buffer, index, lastIndex - index + 1);
                }
                stream.Write(buffer, 1, 1);
            }
        }

        /// <summary>
        /// Writes each long in decimal followed by a separator byte; zero is a single digit.
        /// </summary>
        internal static void OpenPackage(Stream stream, params long[] values)
        {
            var buffer = new byte[128];
            for (int i = 0; i < values.Length; i++)
            {
                long value = values[i];
                if (value == 0)
                {
                    stream.WriteByte(48);
                }
                else
                {
                    int index = buffer.Length;
                    while (value != 0)
                    {
                        // Taking Abs of the remainder, instead of negating the value, avoids
                        // overflow on long.MinValue; e.g. -305 gives digits 5, 0, 3 filled right
                        // to left, then the sign.
                        byte digit = (byte)System.Math.Abs(value % 10);
                        value /= 10;
                        index--;
                        buffer[index] = (byte)(digit + 48);
                    }
                    if (values[i] < 0)
                    {
                        index--;
                        buffer[index] = 45;
                    }
                    stream.Write(buffer, index, buffer.Length - index);
                }
                stream.WriteByte(32);
            }
        }

        /// <summary>
        /// Writes a ten-byte header line whose bytes 5 to 7 are the first three characters of
        /// version, which must have at least three; then a line holding the EmulatorEventArgs
        /// marker string.
        /// </summary>
        internal static void FormatActivity(Stream stream, string version)
        {
            var header = new byte[10]
            {
                37,
                80,
                68,
                70,
                45,
                0,
                0,
                0,
                13,
                10
            };
            header[5] = (byte)version[0];
            header[6] = (byte)version[1];
            header[7] = (byte)version[2];
            byte[] headerBytes = header;
            stream.Write(headerBytes, 0, headerBytes.Length);

            string marker = EmulatorEventArgs.EditComponent(458958);
            var markerBytes = new byte[marker.Length + 3];
            markerBytes[0] = 37;
            for (int i = 0; i < marker.Length; i++)
            {
                // Adding 128 sets the high bit for characters below 128; larger characters are
                // truncated by the byte cast.
                markerBytes[i + 1] = (byte)(128 + marker[i]);
            }
            // The marker line ends with the same two bytes as the header.
            markerBytes[markerBytes.Length - 2] = 13;
            markerBytes[markerBytes.Length - 1] = 10;
            stream.Write(markerBytes, 0, markerBytes.Length);
        }

        /// <summary>
        /// Writes the same text twice into the stream, once at LLX + 2, URY - 25 and once at LLX +
        /// 2, LLY + 5, then replaces the content with its filtered form.
        /// </summary>
        internal static void SearchTemplate(PdfCosStream cosStream, PdfStandardRectangle rectangle)
        {
            string x = EmulatorEventArgs.EditComponent(458999);
            var dictionary = new Dictionary<char, string>();
            dictionary['0'] = EmulatorEventArgs.EditComponent(472903);
            dictionary['1'] = EmulatorEventArgs.EditComponent(474245);
            dictionary['2'] = EmulatorEventArgs.EditComponent(474300);
            dictionary['3'] = EmulatorEventArgs.EditComponent(475528);
            dictionary['4'] = EmulatorEventArgs.EditComponent(477380);
            dictionary['5'] = EmulatorEventArgs.EditComponent(477766);
            dictionary['6'] = EmulatorEventArgs.EditComponent(478824);
            dictionary['7'] = EmulatorEventArgs.EditComponent(480554);
            dictionary['8'] = EmulatorEventArgs.EditComponent(480720);
            dictionary['9'] = EmulatorEventArgs.EditComponent(483104);
            dictionary['.'] = EmulatorEventArgs.EditComponent(484694);
            // A second map gives each of the same eleven characters a number, written plus 1.5
            // after that character's string.
            var dictionary2 = new Dictionary<char, double>();
            dictionary2['0'] = 14.0625;
            dictionary2['1'] = 3.125;
            dictionary2['2'] = 13.8125;
            dictionary2['3'] = 11.515626;
            dictionary2['4'] = 14.71875;
            dictionary2['5'] = 12.421874;
            dictionary2['6'] = 13.46875;
            dictionary2['7'] = 14.125;
            dictionary2['8'] = 13.937504;
            dictionary2['9'] = 13.593752;
            dictionary2['.'] = 3.812504;
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485286));
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485317));
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485328));
            TemplateToken.EditComponent(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(485435), new object[2]
            {
                rectangle.LLX + 2.0,
                rectangle.URY - 25.0
            }));
            TemplateToken.EditComponent(cosStream.InternalStream, x);
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485506));
            // Each character of the looked-up string selects an entry from both maps; a character
            // outside the eleven keys throws KeyNotFoundException.
            for (int i = 0; i < EmulatorEventArgs.EditComponent(485543).Length; i++)
            {
                string glyph = dictionary[EmulatorEventArgs.EditComponent(485543)[i]];
                TemplateToken.EditComponent(cosStream.InternalStream, glyph);
                TemplateToken.EditComponent(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(485560), new object[1]
                {
                    dictionary2[EmulatorEventArgs.EditComponent(485543)[i]] + 1.5
                }));
            }
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485611));
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(25314));
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485618));
            TemplateToken.EditComponent(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(485435), new object[2]
            {
                rectangle.LLX + 2.0,
                rectangle.LLY + 5.0
            }));
            TemplateToken.EditComponent(cosStream.InternalStream, x);
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485506));
            for (int j = 0; j < EmulatorEventArgs.EditComponent(485543).Length; j++)
            {
                string glyph2 = dictionary[EmulatorEventArgs.EditComponent(485543)[j]];
                TemplateToken.EditComponent(cosStream.InternalStream, glyph2);
                TemplateToken.EditComponent(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, EmulatorEventArgs.EditComponent(485560), new object[1]
                {
                    dictionary2[EmulatorEventArgs.EditComponent(485543)[j]] + 1.5
                }));
            }
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(485611));
            TemplateToken.EditComponent(cosStream.InternalStream, EmulatorEventArgs.EditComponent(25314));
            // Rewinding first lets Filter.UpdateTreeNode read the whole content; the Filter entry
            // is then set to FlateDecode for the replaced stream.
            cosStream.InternalStream.Position = 0L;
            cosStream.InternalStream = Filter.UpdateTreeNode(cosStream.InternalStream);
            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
