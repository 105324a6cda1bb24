/*
 * Writes PDF content as raw bytes to streams: numbers as ASCII text each followed by a separator,
 * operand lists followed by a token chosen by their count, a file header with a high-bit marker
 * line, and a digit stamp drawn into a PdfCosStream. Strings go out one byte per character through
 * SplitClient, with no text encoding. The stamp method writes the whole stamp into the stream's
 * InternalStream, rewinds it, replaces it with the result of Filter.OpenAddin and marks the stream
 * FlateDecode, so it has to come after all other writes to that stream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    class DialogDesigner
    {
        /// <summary>
        /// Writes count operands and then one of two tokens chosen by count (1, 3 or 4) and by
        /// stroking; any other count writes only the numbers. Values over 1e9 in the caller's array
        /// are clamped in place by UncheckTemplate.
        /// </summary>
        internal static void PrintTeltanex(Stream stream, double[] values, int offset,
            int count, bool stroking)
        {
            UncheckTemplate(stream, values, offset, count);
            switch (count)
            {
                case 1:
                    SplitClient(stream,
                        stroking
                            ? PaneToken.SplitClient(73852)
                            : PaneToken.SplitClient(73847));
                    break;
                case 3:
                    SplitClient(stream,
                        stroking
                            ? PaneToken.SplitClient(73951)
                            : PaneToken.SplitClient(73944));
                    break;
                case 4:
                    SplitClient(stream,
                        stroking
                            ? PaneToken.SplitClient(73898)
                            : PaneToken.SplitClient(73893));
                    break;
            }
        }

        /// <summary>
        /// Writes one byte per char by keeping only each char's low eight bits, so characters above
        /// 255 lose their high bits.
        /// </summary>
        internal static void SplitClient(Stream stream, string text)
        {
            var bytes = new byte[text.Length];
            for (var index = 0; index < text.Length; ++index)
                bytes[index] = (byte)text[index];
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes all values, clamping the passed array in place.
        /// </summary>
        internal static void UncheckTemplate(Stream stream, params double[] values)
        {
            UncheckTemplate(stream, values, 0, values.Length);
        }

        /// <summary>
        /// Uses the same digit algorithm as ClientContext.FindClient but writes to the stream: each
        /// value keeps at most eight truncated decimals, drops trailing zeros and is followed by
        /// the byte 32 held in buffer[1]. Values above 1e9 are overwritten with 1e9 in values
        /// itself. buffer[0] holds the '0' written for magnitudes under 1e-8, and digits are built
        /// from the end of the 128-byte buffer, so a long's at most 19 digits plus point and sign
        /// never reach those two slots.
        /// </summary>
        internal static void UncheckTemplate(Stream stream, double[] values, int offset,
            int count)
        {
            var buffer = new byte[128];
            buffer[0] = 48;
            buffer[1] = 32;
            for (var i = 0; i < count; ++i)
            {
                if (values[i + offset] > 1E+09)
                    values[i + offset] = 1E+09;
                var scaled = (long)(values[i + offset]*1E+09);
                if (scaled < 0L)
                    scaled = -scaled;
                // Example: -0.125 scales to -125000000, which is made positive; digits is
                // 12500000, which gives the fraction digits with lastDigit on the 5, then the
                // point, a 0 and '-', so "-0.125" is written.
                var digits = scaled/10L;
                if (digits == 0L)
                {
                    stream.Write(buffer, 0, 1);
                }
                else
                {
                    var position = buffer.Length - 1;
                    var lastDigit = 0;
                    for (var j = 0; j < 8; ++j)
                    {
                        var digit = (byte)(digits%10L);
                        digits /= 10L;
                        buffer[position] = (byte)(digit + 48);
                        if (digit != (byte)0 && lastDigit == 0)
                            lastDigit = position;
                        --position;
                    }
                    if (lastDigit != 0)
                    {
                        buffer[position] = 46;
                        --position;
                    }
                    else
                        lastDigit = position;
                    for (;;)
                    {
                        var digit = (byte)(digits%10L);
                        digits /= 10L;
                        buffer[position] = (byte)(digit + 48);
                        if (digits != 0L)
                            --position;
                        else
                            break;
                    }
                    if (values[i + offset] < 0.0)
                    {
                        --position;
                        buffer[position] = 45;
                    }
                    // Copies from the sign or first integer digit through the last nonzero
                    // fraction digit.
                    stream.Write(buffer, position, lastDigit - position + 1);
                }
                stream.Write(buffer, 1, 1);
            }
        }

        /// <summary>
        /// Writes each long in decimal followed by a byte 32; zero is written as a single '0'.
        /// Digits are built from the end of a 128-byte buffer, and each remainder is made positive
        /// with Math.Abs instead of negating the whole value, so long.MinValue is written without
        /// overflow.
        /// </summary>
        internal static void AttachServer(Stream stream, params long[] values)
        {
            var buffer = new byte[128];
            for (var index = 0; index < values.Length; ++index)
            {
                var remaining = values[index];
                if (remaining == 0L)
                {
                    stream.WriteByte((byte)48);
                }
                else
                {
                    var position = buffer.Length;
                    while (remaining != 0L)
                    {
                        var digit = (byte)Math.Abs(remaining%10L);
                        remaining /= 10L;
                        --position;
                        buffer[position] = (byte)(digit + 48);
                    }
                    if (values[index] < 0L)
                    {
                        --position;
                        buffer[position] = 45;
                    }
                    stream.Write(buffer, position, buffer.Length - position);
                }
                stream.WriteByte((byte)32);
            }
        }

        /// <summary>
        /// Writes a ten-byte header line whose slots 5 to 7 take the first three chars of version,
        /// so version needs at least three. A second line follows with byte 37, each marker char
        /// plus 128, and the same two closing bytes as the header. Adding 128 moves chars below 128
        /// into the high-bit range; larger chars wrap when cast to byte.
        /// </summary>
        internal static void EnableToolbar(Stream stream, string version)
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
            stream.Write(header, 0, header.Length);
            var marker = PaneToken.SplitClient(459265);
            var binaryLine = new byte[marker.Length + 3];
            binaryLine[0] = 37;
            for (var index = 0; index < marker.Length; ++index)
            {
                binaryLine[index + 1] = (byte)(128 + marker[index]);
            }
            binaryLine[binaryLine.Length - 2] = 13;
            binaryLine[binaryLine.Length - 1] = 10;
            stream.Write(binaryLine, 0, binaryLine.Length);
        }

        /// <summary>
        /// Draws the characters of a fixed token string twice, near the top and bottom left of
        /// bounds. Each character is written as its glyph token followed by an advance of its width
        /// plus 1.5, so a '1' moves 3.125 + 1.5 = 4.625. Every character of that string must be a
        /// key in both dictionaries, or a KeyNotFoundException follows.
        /// </summary>
        internal static void DisposeDialog(PdfCosStream contentStream, PdfStandardRectangle bounds)
        {
            var prefix = PaneToken.SplitClient(459306);
            var glyphs = new Dictionary<char, string>();
            glyphs['0'] = PaneToken.SplitClient(473210);
            glyphs['1'] = PaneToken.SplitClient(474552);
            glyphs['2'] = PaneToken.SplitClient(474607);
            glyphs['3'] = PaneToken.SplitClient(475835);
            glyphs['4'] = PaneToken.SplitClient(477687);
            glyphs['5'] = PaneToken.SplitClient(478073);
            glyphs['6'] = PaneToken.SplitClient(479131);
            glyphs['7'] = PaneToken.SplitClient(480861);
            glyphs['8'] = PaneToken.SplitClient(481027);
            glyphs['9'] = PaneToken.SplitClient(483411);
            glyphs['.'] = PaneToken.SplitClient(485001);
            var widths = new Dictionary<char, double>();
            widths['0'] = 14.0625;
            widths['1'] = 3.125;
            widths['2'] = 13.8125;
            widths['3'] = 11.515626;
            widths['4'] = 14.71875;
            widths['5'] = 12.421874;
            widths['6'] = 13.46875;
            widths['7'] = 14.125;
            widths['8'] = 13.937504;
            widths['9'] = 13.593752;
            widths['.'] = 3.812504;
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485593));
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485624));
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485635));
            // The top line starts at LLX+2, 25 units below URY.
            DialogDesigner.SplitClient(contentStream.InternalStream,
                string.Format((IFormatProvider)CultureInfo.InvariantCulture,
                    PaneToken.SplitClient(485742), bounds.LLX + 2.0,
                    bounds.URY - 25.0));
            DialogDesigner.SplitClient(contentStream.InternalStream, prefix);
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485813));
            for (var index = 0; index < PaneToken.SplitClient(485850).Length; ++index)
            {
                var glyph = glyphs[PaneToken.SplitClient(485850)[index]];
                DialogDesigner.SplitClient(contentStream.InternalStream, glyph);
                DialogDesigner.SplitClient(contentStream.InternalStream,
                    string.Format((IFormatProvider)CultureInfo.InvariantCulture,
                        PaneToken.SplitClient(485867),
                        widths[PaneToken.SplitClient(485850)[index]] + 1.5));
            }
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485918));
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(25456));
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485925));
            // The bottom line starts at LLX+2, 5 units above LLY; this block opens with a
            // different token than the top one.
            DialogDesigner.SplitClient(contentStream.InternalStream,
                string.Format((IFormatProvider)CultureInfo.InvariantCulture,
                    PaneToken.SplitClient(485742), bounds.LLX + 2.0,
                    bounds.LLY + 5.0));
            DialogDesigner.SplitClient(contentStream.InternalStream, prefix);
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485813));
            for (var index = 0; index < PaneToken.SplitClient(485850).Length; ++index)
            {
                var glyph = glyphs[PaneToken.SplitClient(485850)[index]];
                DialogDesigner.SplitClient(contentStream.InternalStream, glyph);
                DialogDesigner.SplitClient(contentStream.InternalStream,
                    string.Format((IFormatProvider)CultureInfo.InvariantCulture,
                        PaneToken.SplitClient(485867),
                        widths[PaneToken.SplitClient(485850)[index]] + 1.5));
            }
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(485918));
            DialogDesigner.SplitClient(contentStream.InternalStream, PaneToken.SplitClient(25456));
            // Rewinding lets Filter.OpenAddin read everything written above. The stream is then
            // replaced by its result and the Filter entry set to FlateDecode, so that result has
            // to be Flate data for readers.
            contentStream.InternalStream.Position = 0L;
            contentStream.InternalStream = Filter.OpenAddin(contentStream.InternalStream);
            contentStream[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;
        }
    }
}
