/*
 * Writes PDF content as bytes into streams. Numbers are formatted by hand into ASCII, and strings
 * are narrowed one char to one byte. ConnectForm and ChangePage write through ShowDomain and
 * JoinImage, taking their fixed text from TextFileStack.ShowDomain by number. ConnectServer emits
 * a file header. ChangePage fills a COS stream with text at two spots of a rectangle, then swaps
 * the stream's data through Filter.FindCommand.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.IO;
    using System.Globalization;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using System.Collections.Generic;
    using MivaFen.Core.Filters;
    using MivaFen.Graphics;

    internal class ProjectDesigner
    {
        /// <summary>
        /// Writes count numbers starting at offset, then a string chosen by count and by the
        /// stroking flag. For count 2, or any count other than 1, 3 or 4, only the numbers are
        /// written.
        /// </summary>
        internal static void ConnectForm(Stream stream, double[] values, int offset, int count, bool stroking)
        {
            JoinImage(stream, values, offset, count);
            
            switch (count)
            {
                case 1:
                    ShowDomain(stream, stroking ? TextFileStack.ShowDomain(73482) : TextFileStack.ShowDomain(73477));
                    break;
                case 2:
                    break;
                case 3:
                    ShowDomain(stream, stroking ? TextFileStack.ShowDomain(73581) : TextFileStack.ShowDomain(73574));
                    break;
                case 4:
                    ShowDomain(stream, stroking ? TextFileStack.ShowDomain(73528) : TextFileStack.ShowDomain(73523));
                    break;
            }
        }

        /// <summary>
        /// Casting each char to byte keeps only its low 8 bits, so text is meant to stay in the
        /// single-byte range. An empty string writes zero bytes.
        /// </summary>
        internal static void ShowDomain(Stream stream, string text)
        {
            byte[] bytes = new byte[text.Length];

            for(int i=0; i < text.Length; i++)
			{
				bytes[i] = (byte)text[i];
			}

            stream.Write(bytes, 0, bytes.Length);
        }

        internal static void JoinImage(Stream stream, params double[] values)
        {
            JoinImage(stream, values, 0, values.Length);
        }

        /// <summary>
        /// Formats each value with up to eight truncated fractional digits, drops trailing zeros,
        /// and writes a space after each number. Digits are built backward from the end of the
        /// buffer, so bytes 0 and 1 stay fixed as the "0" used for zero and the separator.
        /// </summary>
        internal static void JoinImage(Stream stream, double[] values, int offset, int count)
        {
            byte[] buffer = new byte[128];
            buffer[0] = (byte)'0';
            buffer[1] = (byte)' ';

            for (int i = 0; i < count; ++i)
            {
                // Only large positive values are capped. The capped value is written back into the
                // caller's array.
                if (values[i + offset] > 1e9)
                {
                    values[i + offset] = 1e9;
                }

                // Scaling by 1e9 and then dividing by 10 leaves the magnitude in units of 1e-8.
                // The cast truncates toward zero, so 0.123456789 prints as 0.12345678.
                long scaled = (long)(values[i + offset] * 1e9);

                if (scaled < 0) { scaled = -scaled; }

                scaled /= 10;

                // Magnitudes below 1e-8 print as a single "0".
                if (scaled == 0)
                {
                    stream.Write(buffer, 0, 1);
                }
                else
                {
                    int position = buffer.Length - 1;
                    int end = 0;

                    // Produces exactly eight fractional digits. end records the rightmost nonzero
                    // one, so trailing zeros fall outside the written range.
                    for (int m = 0; m < 8; m++)
                    {
                        byte fractionDigit = (byte)(scaled % 10); scaled /= 10;
                        buffer[position] = (byte)(fractionDigit + '0');
                        if (fractionDigit != 0 && end == 0) { end = position; }
                        position--;
                    }

                    if (end != 0)
                    {
                        // Example: 2.5 scales to 25000000. The fractional digits are seven zeros
                        // and a 5, so end is at the 5, and the dot goes just before it.
                        buffer[position] = (byte)'.';
                        position--;
                    }
                    else
                    {
                        // Whole numbers get no dot. Example: 3.0 leaves end on the integer digit
                        // and prints "3".
                        end = position;
                    }

                    // Always writes at least one integer digit, so -0.25 prints "-0.25". The sign
                    // comes from the original value because scaled was made positive.
                    while (true)
                    {
                        byte digit = (byte)(scaled % 10); scaled /= 10;
                        buffer[position] = (byte)(digit + (byte)'0');

                        if (scaled == 0)
                        {
                            if (values[i + offset] < 0)
                            {
                                position--;
                                buffer[position] = ((byte)'-');
                            }

                            break;
                        }

                        position--;
                    }

                    stream.Write(buffer, position, end - position + 1);
                }

                // Separator taken from buffer[1].
                stream.Write(buffer, 1, 1);
            }
        }

        /// <summary>
        /// Writes each integer followed by a space, including the last one.
        /// </summary>
        internal static void ReduceOutline(Stream stream, params long[] values)
        {
            byte[] buffer = new byte[128];

            for (int i = 0; i < values.Length; i++)
            {
                long value = values[i];

                if (value == 0)
                {
                    stream.WriteByte((byte)'0');
                }
                else
                {
                    int position = buffer.Length;

                    while (value != 0)
                    {
                        // Taking Math.Abs of each remainder, instead of negating the value, keeps
                        // long.MinValue printable. Example: for -42 the remainders -2 and -4 give
                        // "42", and the sign is added after.
                        byte digit = (byte)Math.Abs(value % 10);
                        value /= 10;
                        position--;
                        buffer[position] = (byte)(digit + (byte)'0');
                    }

                    if (values[i] < 0)
                    {
                        position--;
                        buffer[position] = (byte)'-';
                    }

                    stream.Write(buffer, position, buffer.Length - position);
                }

                stream.WriteByte((byte)' ');
            }
        }

        /// <summary>
        /// Uses exactly the first three chars of version, so a shorter string throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static void ConnectServer(Stream stream, string version)
        {
            byte[] header = { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-', (byte)0, (byte)0, (byte)0, (byte)'\r', (byte)'\n' };
            header[5] = (byte)version[0];
            header[6] = (byte)version[1];
            header[7] = (byte)version[2];
            stream.Write(header, 0, header.Length);

            // Each marker char is raised by 128 into the high-bit range, as PDF writers put on the
            // second line to mark a file as binary. A char of 128 or more wraps in the byte cast.
            string marker = TextFileStack.ShowDomain(459265);
            byte[] line = new byte[marker.Length + 3];
			line[0] = (byte)'%';
			
            for (int i = 0; i < marker.Length; i++)
            {
                line[1 + i] = (byte)(128 + marker[i]);
            }
			
			line[line.Length-2] = (byte)'\r';
            line[line.Length-1] = (byte)'\n';
			stream.Write(line, 0, line.Length);
        }

        internal static void ChangePage(PdfCosStream cosStream, PdfStandardRectangle rectangle)
        {
            string prefix = TextFileStack.ShowDomain(459306);
            // Per-character strings and numbers are keyed only by the digits and '.'. Any other
            // char in the text being drawn throws KeyNotFoundException.
            var glyphs = new Dictionary<char, string>();
            glyphs['0'] = TextFileStack.ShowDomain(473210);
            glyphs['1'] = TextFileStack.ShowDomain(474552);
            glyphs['2'] = TextFileStack.ShowDomain(474607);
            glyphs['3'] = TextFileStack.ShowDomain(475835);
            glyphs['4'] = TextFileStack.ShowDomain(477687);
            glyphs['5'] = TextFileStack.ShowDomain(478073);
            glyphs['6'] = TextFileStack.ShowDomain(479131);
            glyphs['7'] = TextFileStack.ShowDomain(480861);
            glyphs['8'] = TextFileStack.ShowDomain(481027);
            glyphs['9'] = TextFileStack.ShowDomain(483411);
            glyphs['.'] = TextFileStack.ShowDomain(485001);

            var advances = new Dictionary<char, double>();
            advances['0'] = 14.0625;
            advances['1'] = 3.125;
            advances['2'] = 13.8125;
            advances['3'] = 11.515626;
            advances['4'] = 14.71875;
            advances['5'] = 12.421874;
            advances['6'] = 13.46875;
            advances['7'] = 14.125;
            advances['8'] = 13.937504;
            advances['9'] = 13.593752;
            advances['.'] = 3.812504;
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485593));
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485624));
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485635));
            // InvariantCulture keeps '.' as the decimal separator. The first spot is 2 units in
            // from the left edge and 25 below the top.
            ShowDomain(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(485742), rectangle.LLX + 2, rectangle.URY - 25));
            ShowDomain(cosStream.InternalStream, prefix);
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485813));

            // For each char, writes its string, then the formatted value of its number plus 1.5.
            // For '1' that value is 4.625.
            for (int i = 0; i < TextFileStack.ShowDomain(485850).Length; i++)
            {
                string glyph = glyphs[TextFileStack.ShowDomain(485850)[i]];
                ShowDomain(cosStream.InternalStream, glyph);
                ShowDomain(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(485867), advances[TextFileStack.ShowDomain(485850)[i]] + 1.5));
            }

            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485918));
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(24803));

            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485925));
            // Repeats the same sequence at 2 units in from the left and 5 above the bottom edge.
            ShowDomain(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(485742), rectangle.LLX + 2, rectangle.LLY + 5));
            ShowDomain(cosStream.InternalStream, prefix);
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485813));

            for (int i = 0; i < TextFileStack.ShowDomain(485850).Length; i++)
            {
                string glyph = glyphs[TextFileStack.ShowDomain(485850)[i]];
                ShowDomain(cosStream.InternalStream, glyph);
                ShowDomain(cosStream.InternalStream, string.Format(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(485867), advances[TextFileStack.ShowDomain(485850)[i]] + 1.5));
            }

            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(485918));
            ShowDomain(cosStream.InternalStream, TextFileStack.ShowDomain(24803));

            // Rewinds so Filter.FindCommand reads the content from its start.
            cosStream.InternalStream.Position = 0;
            cosStream.InternalStream = Filter.FindCommand(cosStream.InternalStream);
            // Records FlateDecode as the Filter entry for the replaced data.
            cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
