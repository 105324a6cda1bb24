/*
 * Writes PDF syntax as raw bytes: real numbers trimmed to at most eight decimals, signed integers,
 * two opening lines built from a version string, and a generated content stream. Each number is
 * emitted as ASCII digits followed by a space delimiter, while operator text comes from
 * CommandDictionary and is narrowed to one byte per character by CopyClient. HidePackage chains
 * the number writer with an operator write, and ConnectDomain builds a whole stream from
 * CopyClient calls before giving it a FlateDecode filter.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class PartitionToken
    {
        public PartitionToken()
        {
        }

        /// <summary>
        /// Writes count numbers from values starting at offset, then one operator picked by count
        /// and by stroking; counts 1, 3 and 4 each have a stroking and a non-stroking operator,
        /// while any other count writes the numbers alone.
        /// </summary>
        internal static void HidePackage(Stream stream, double[] values, int offset, int count, bool stroking)
        {
            ChangeAssistant(stream, values, offset, count);

            switch (count)
            {
                case 1:
                    {
                        var output = stream;
                        string op;
                        if (stroking)
                        {
                            op = CommandDictionary.CopyClient(73166);
                        }
                        else
                        {
                            op = CommandDictionary.CopyClient(73161);
                        }
                        CopyClient(output, op);
                    }
                    break;
                case 3:
                    {
                        var op = stroking ? CommandDictionary.CopyClient(73265) : CommandDictionary.CopyClient(73258);
                        CopyClient(stream, op);
                    }
                    break;
                case 4:
                    {
                        var op = stroking ? CommandDictionary.CopyClient(73212) : CommandDictionary.CopyClient(73207);
                        CopyClient(stream, op);
                    }
                    break;
            }
        }

        /// <summary>
        /// Narrows each character to its low byte, so only characters up to 0xFF come out intact;
        /// higher ones are written truncated rather than encoded.
        /// </summary>
        internal static void CopyClient(Stream stream, string text)
        {
            byte[] bytes = new byte[text.Length];

            for(int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte)text[i];
            }

            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Overload that writes every element of values.
        /// </summary>
        internal static void ChangeAssistant(Stream stream, params double[] values)
        {
            ChangeAssistant(stream, values, 0, values.Length);
        }

        internal static void ChangeAssistant(Stream stream, double[] values, int offset, int count)
        {
            // Index 0 holds the digit zero used for tiny values and index 1 the space written
            // after every number; digits are built from the end of the buffer backwards.
            byte[] pdfNumeralBuffer = new byte[128];
            pdfNumeralBuffer[0] = 0x30;
            pdfNumeralBuffer[1] = 0x20;

            for(int i = 0; i < count; i++)
            {
                // Values above 1E9 are clamped, and the clamp is written back into the caller's
                // array; 1E9 scaled by 1E9 is 1E18, which still fits in a long.
                if(values[i + offset] > 1E9)
                {
                    values[i + offset] = 1E9;
                }

                // Scaling by 1E9 and dividing by 10 keeps eight decimal places as an integer and
                // truncates the rest: 1.5 becomes 1500000000, then 150000000.
                long intPart = (long)(values[i + offset] * 1E9);

                if(intPart < 0)
                {
                    intPart = -intPart;
                }

                intPart = intPart / 10;

                // Magnitudes below 1E-8, negative ones included, print as a single 0 with no sign.
                if(intPart == 0)
                {
                    // output just 0
                    stream.Write(pdfNumeralBuffer, 0, 1);
                }
                else
                {
                    int j = pdfNumeralBuffer.Length - 1;
                    int decimalsLeft = 0;

                    // write 8 decimal digits
                    for(int k = 0; k < 8; k++)
                    {
                        byte digit = (byte)(intPart % 10);
                        intPart /= 10;
                        pdfNumeralBuffer[j] = (byte)((int)digit + 0x30);

                        // decimalsLeft remembers the rightmost nonzero decimal so trailing zeros
                        // are dropped; for 150000000 the digits land at indexes 127 down to 120
                        // and decimalsLeft becomes 120. Every such index is above zero, so zero
                        // still means none was found.
                        if(digit != 0 && decimalsLeft == 0)
                        {
                            decimalsLeft = j;
                        }

                        j--;
                    }

                    // With any nonzero decimal a point goes before the decimals; otherwise
                    // decimalsLeft is set to the next free slot, which the first integer digit
                    // then fills, so 2.0 prints as 2.
                    if(decimalsLeft != 0)
                    {
                        pdfNumeralBuffer[j] = 0x2E;
                        j--;
                    }
                    else
                    {
                        decimalsLeft = j;
                    }

                    // write integer part
                    while(true)
                    {
                        byte digit = (byte)(intPart % 10);
                        intPart /= 10;
                        pdfNumeralBuffer[j] = (byte)((int)digit + 0x30);

                        if(intPart == 0)
                        {
                            // The sign comes from the stored value, not from intPart, which was
                            // made positive earlier; -1.5 prints as -1.5.
                            if(values[i + offset] < 0.0)
                            {
                                j--;
                                pdfNumeralBuffer[j] = 0x2D;
                            }

                            break;
                        }

                        j--;
                    }

                    // Writes from the leading digit or sign through decimalsLeft: for 1.5 that is
                    // 1 at 118, the point at 119 and 5 at 120, three bytes in all.
                    stream.Write(pdfNumeralBuffer, j, decimalsLeft - j + 1);
                }

                // Every number, a lone 0 included, is followed by the space kept at buffer index
                // 1.
                stream.Write(pdfNumeralBuffer, 1, 1);

            }
        }

        // Set a variable number of integer values in PDF stream.
        // View pdf documentation on how to set integers, delimiter is [space]
        internal static void DisconnectPage(Stream stream, params long[] values)
        {
            byte[] pdfIntegerBuffer = new byte[128];

            for(int i = 0; i < values.Length; i++)
            {
                long integerValue = values[i];

                if(integerValue == 0)
                {
                    stream.WriteByte((byte)0x30);
                }
                else
                {
                    // Digits fill from the end of the 128-byte buffer, more than the 19 digits and
                    // sign a long can need.
                    int j = pdfIntegerBuffer.Length;
                    while(integerValue != 0)
                    {
                        // Math.Abs on each remainder handles negative input digit by digit instead
                        // of negating the whole value, so even long.MinValue prints; -42 yields
                        // digits 2 and 4, then the sign, giving -42 and a space.
                        byte digit = (byte)Math.Abs(integerValue % 10);
                        integerValue /= 10;
                        j--;
                        pdfIntegerBuffer[j] = (byte)((int)digit + 0x30); // 0x30 = Digit0
                    }

                    if(values[i] < 0)
                    {
                        j--;
                        pdfIntegerBuffer[j] = 0x2D;
                    }

                    stream.Write(pdfIntegerBuffer, j, pdfIntegerBuffer.Length - j);
                }

                stream.WriteByte((byte)0x20);
            }
        }

        /// <summary>
        /// Writes a fixed ten-byte line whose slots 5 to 7 take the first three characters of
        /// version, which must therefore have at least three, then a line led by byte 0x25 whose
        /// CommandDictionary characters are each raised by 0x80 and which ends with the same two
        /// closing bytes as the first line.
        /// </summary>
        internal static void ListVector(Stream stream, string version)
        {
            byte[] firstPageBytes = { 0x25, 0x50, 0x44, 0x46, 0x2D, 0, 0, 0, 0x0D, 0x0A };
            firstPageBytes[5] = (byte)version[0];
            firstPageBytes[6] = (byte)version[1];
            firstPageBytes[7] = (byte)version[2];

            stream.Write(firstPageBytes, 0, firstPageBytes.Length);

            string secondLine = CommandDictionary.CopyClient(458641);
            byte[] secondLineBytes = new byte[secondLine.Length + 3];
            secondLineBytes[0] = 0x25;

            for(int i = 0; i < secondLine.Length; i++)
            {
                secondLineBytes[i + 1] = (byte)(0x80 + secondLine[i]);
            }

            secondLineBytes[secondLineBytes.Length - 2] = 0x0D;
            secondLineBytes[secondLineBytes.Length - 1] = 0x0A;

            stream.Write(secondLineBytes, 0, secondLineBytes.Length);
        }

        /// <summary>
        /// Draws the characters of one CommandDictionary string twice, once near the rectangle's
        /// top at URY - 25 and once near its bottom at LLY + 5, both starting at LLX + 2. Each
        /// character maps through ch to a glyph string and through width to an advance of its width
        /// plus 1.5, so the string may hold only digits and '.', or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        internal static void ConnectDomain(PdfCosStream stream, PdfStandardRectangle rectangle)
        {
            string prefix = CommandDictionary.CopyClient(458682);

            Dictionary<char, string> ch = new Dictionary<char, string>();
            ch['0'] = CommandDictionary.CopyClient(472586);
            ch['1'] = CommandDictionary.CopyClient(473928);
            ch['2'] = CommandDictionary.CopyClient(473983);
            ch['3'] = CommandDictionary.CopyClient(475211);
            ch['4'] = CommandDictionary.CopyClient(477063);
            ch['5'] = CommandDictionary.CopyClient(477449);
            ch['6'] = CommandDictionary.CopyClient(478507);
            ch['7'] = CommandDictionary.CopyClient(480237);
            ch['8'] = CommandDictionary.CopyClient(480403);
            ch['9'] = CommandDictionary.CopyClient(482787);
            ch['.'] = CommandDictionary.CopyClient(484377);

            Dictionary<char, double> width = new Dictionary<char, double>();
            width['0'] = 14.0625;
            width['1'] = 3.125;
            width['2'] = 13.8125;
            width['3'] = 11.515626;
            width['4'] = 14.71875;
            width['5'] = 12.421874;
            width['6'] = 13.46875;
            width['7'] = 14.125;
            width['8'] = 13.937504;
            width['9'] = 13.593752;
            width['.'] = 3.812504;

            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(484969));
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485000));
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485011));
            // InvariantCulture keeps '.' as the decimal separator in the written coordinates
            // whatever the device locale is.
            CopyClient(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, CommandDictionary.CopyClient(485118), rectangle.LLX + 2, rectangle.URY - 25));
            CopyClient(stream.InternalStream, prefix);
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485189));

            // The same string is fetched again on every pass; both passes write identical glyph
            // runs and differ only in their starting position.
            for (int p = 0; p < CommandDictionary.CopyClient(485226).Length; p++)
            {
                string glyph = ch[CommandDictionary.CopyClient(485226)[p]];
                CopyClient(stream.InternalStream, glyph);
                CopyClient(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, CommandDictionary.CopyClient(485243), width[CommandDictionary.CopyClient(485226)[p]] + 1.5));
            }

            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485294));
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(24487));
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485301));
            CopyClient(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, CommandDictionary.CopyClient(485118), rectangle.LLX + 2, rectangle.LLY + 5));
            CopyClient(stream.InternalStream, prefix);
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485189));

            for(int i = 0; i < CommandDictionary.CopyClient(485226).Length; i++)
            {
                string glyph = ch[CommandDictionary.CopyClient(485226)[i]];
                CopyClient(stream.InternalStream, glyph);
                CopyClient(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, CommandDictionary.CopyClient(485243), width[CommandDictionary.CopyClient(485226)[i]] + 1.5));
            }

            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(485294));
            CopyClient(stream.InternalStream, CommandDictionary.CopyClient(24487));

            // The content is rewound to position 0 before Filter.AttachView wraps it, and the
            // Filter entry is set to FlateDecode so readers apply that filter to the stored bytes.
            stream.InternalStream.Position = 0;
            stream.InternalStream = Filter.AttachView(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
