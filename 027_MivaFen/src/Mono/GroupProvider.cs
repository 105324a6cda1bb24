/*
 * Writes numbers and text as raw bytes to a stream, in the forms a PDF file uses. Strings go out
 * one byte per character through CleanServer. Real numbers go out through SortActivator as
 * fixed-point decimals with up to eight fraction digits, with trailing zeros trimmed and a space
 * after each. DisableToolbox pairs a run of numbers with a string picked by the count.
 * DisableBuilder writes the header lines, and DisconnectConnection fills a PDF stream with drawing
 * content, then rewinds it, filters it and marks it as FlateDecode.
 */
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    internal class GroupProvider
    {
        public GroupProvider()
        {

        }

        /// <summary>
        /// Writes count numbers from offset, then, for counts 1, 3 and 4, one of two strings chosen
        /// by alternate; any other count writes the numbers alone. SortActivator can change entries
        /// of values, since it clamps large ones in place.
        /// </summary>
        internal static void DisableToolbox(Stream stream, double[] values, int offset, int count, bool alternate)
        {
            SortActivator(stream, values, offset, count);
            switch (count)
            {
                case 1:
                    CleanServer(stream, (alternate ? PaneStack.CleanServer(73035) : PaneStack.CleanServer(73030)));
                    break;
                case 4:
                    CleanServer(stream, (alternate ? PaneStack.CleanServer(73081) : PaneStack.CleanServer(73076)));
                    break;
                case 3:
                    CleanServer(stream, (alternate ? PaneStack.CleanServer(73134) : PaneStack.CleanServer(73127)));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each character is narrowed to its low byte, so only characters up to 255 come through
        /// unchanged; no text encoding is applied.
        /// </summary>
        internal static void CleanServer(Stream stream, string text)
        {
            byte[] buffer = new byte[text.Length];

            for (int i = 0; i < text.Length; i++)
            {
                buffer[i] = (byte)text[i];
            }

            stream.Write(buffer, 0, buffer.Length);
        }

        internal static void SortActivator(Stream stream, params double[] values)
        {
            SortActivator(stream, values, 0, values.Length);
        }

        /// <summary>
        /// Each value is scaled by 1e9, made positive and divided by 10, giving a whole number of
        /// hundred-millionths. Eight fraction digits are kept and the rest are cut off, not
        /// rounded, so magnitudes below 1e-8 write just '0' with no sign.
        /// </summary>
        internal static void SortActivator(Stream stream, double[] values, int offset, int count)
        {
            // Digits are built backwards from the end. Bytes 0 and 1 hold the '0' written for zero
            // and the space written after each value.
            byte[] buffer = new byte[128];

            buffer[0] = (byte)'0';
            buffer[1] = (byte)' ';

            for (int index = 0; index < count; index++)
            {
                // Only the upper end is clamped, and the clamped value is stored back into the
                // caller's array.
                if (values[index + offset] > 1e9)
                    values[index + offset] = 1e9;

                long l = (long)(values[index + offset] * 1e9);

                if (l < 0)
                    l = -l;

                l /= 10;

                if (l == 0)
                {
                    stream.Write(buffer, 0, 1);
                }
                else
                {
                    int pos = buffer.Length - 1;

                    int nonzero = 0;

                    // The eight lowest digits are the fraction. nonzero keeps the rightmost
                    // non-zero one, so trailing zeros fall outside the written range; 0 means
                    // none, which can't clash with these positions near the buffer's end.
                    for (int i = 0; i < 8; i++)
                    {
                        byte b = (byte)(l % 10);
                        l /= 10;

                        buffer[pos] = (byte)(b + (byte)'0');

                        if ((b != 0) && (nonzero == 0))
                        {
                            nonzero = pos;
                        }

                        pos--;
                    }

                    // With no non-zero fraction digit, the point is left out and the text ends at
                    // the units digit, which goes at pos next.
                    if (nonzero != 0)
                    {
                        buffer[pos] = (byte)'.';
                        pos--;
                    }
                    else
                    {
                        nonzero = pos;
                    }

                    // Runs at least once, so a value below 1 still gets a leading '0'. The sign
                    // comes from the original value because l has lost it.
                    while (true)
                    {

                        byte b = (byte)(l % 10);
                        l /= 10;

                        buffer[pos] = (byte)(b + (byte)'0');

                        if (l == 0)
                        {
                            if (values[index + offset] < 0)
                            {
                                pos--;
                                buffer[pos] = (byte)'-';
                            }
                            break;
                        }
                        pos--;
                    }

                    // Trace for 1.5: l is 150000000, the fraction digits fill positions 127 down
                    // to 120 with nonzero at 120, the point goes at 119 and the 1 at 118, so '1.5'
                    // is written. For 2 only '2' is written.
                    stream.Write(buffer, pos, nonzero - pos + 1);
                }
                stream.Write(buffer, 1, 1);
            }
        }

        /// <summary>
        /// Writes integers in base ten, each followed by a space. The digits are built backwards
        /// from the end of the buffer. Negatives work because % and / truncate toward zero and
        /// each remainder is taken by its magnitude, which also covers long.MinValue.
        /// </summary>
        internal static void ViewPath(Stream stream, params long[] values)
        {
            byte[] buffer = new byte[128];

            for (int i = 0; i < values.Length; i++)
            {
                long value = values[i];

                // Zero needs its own branch because the digit loop would write nothing for it.
                if (value != 0)
                {
                    int pos = buffer.Length;

                    while (value != 0)
                    {
                        byte digit = (byte)System.Math.Abs(value % 10);
                        value /= 10;
                        pos--;
                        buffer[pos] = (byte)(digit + (byte)'0');
                    }

                    if (values[i] < 0)
                    {
                        pos--;
                        buffer[pos] = (byte)'-';
                    }

                    stream.Write(buffer, pos, buffer.Length - pos);
                }
                else
                    stream.WriteByte((byte)'0');

                stream.WriteByte((byte)' ');
            }
        }

        /// <summary>
        /// Writes '%PDF-', the first three characters of version and CR LF, so version needs at
        /// least three characters. Then writes '%', each character of a looked-up string plus 128,
        /// and CR LF; the added 128 puts characters below 128 into the upper byte range.
        /// </summary>
        internal static void DisableBuilder(Stream stream, string version)
        {
            byte[] buffer = new byte[] { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-', (byte)'0', (byte)'0', (byte)'0', (byte)'\x0D', (byte)'\x0A' };
            buffer[5] = (byte)version[0];
            buffer[6] = (byte)version[1];
            buffer[7] = (byte)version[2];

            stream.Write(buffer, 0, buffer.Length);

            string binaryMarker = PaneStack.CleanServer(458642);
            byte[] marker_buffer = new byte[binaryMarker.Length + 3];

            marker_buffer[0] = (byte)'%';

            for (int i = 0; i < binaryMarker.Length; i++)
            {
                marker_buffer[i + 1] = (byte)(128 + binaryMarker[i]);
            }

            marker_buffer[marker_buffer.Length - 2] = (byte)'\x0D';
            marker_buffer[marker_buffer.Length - 1] = (byte)'\x0A';

            stream.Write(marker_buffer, 0, marker_buffer.Length);
        }

        /// <summary>
        /// Writes two identical blocks into the stream's buffer. One is placed at the bounds' left
        /// x plus 2 and top y minus 25, the other at left x plus 2 and bottom y plus 5. In each
        /// block, each character of a looked-up string picks a path from pattern and a width from
        /// metrics.
        /// </summary>
        internal static void DisconnectConnection(PdfCosStream stream, PdfStandardRectangle bounds)
        {
            string text = PaneStack.CleanServer(458683);

            // Keys are the ten digits and '.'; any other character in the string iterated below
            // throws KeyNotFoundException.
            Dictionary<char, string> pattern = new Dictionary<char, string>();

            pattern['0'] = PaneStack.CleanServer(472587);
            pattern['1'] = PaneStack.CleanServer(473929);
            pattern['2'] = PaneStack.CleanServer(473984);
            pattern['3'] = PaneStack.CleanServer(475212);
            pattern['4'] = PaneStack.CleanServer(477064);
            pattern['5'] = PaneStack.CleanServer(477450);
            pattern['6'] = PaneStack.CleanServer(478508);
            pattern['7'] = PaneStack.CleanServer(480238);
            pattern['8'] = PaneStack.CleanServer(480404);
            pattern['9'] = PaneStack.CleanServer(482788);
            pattern['.'] = PaneStack.CleanServer(484378);

            // 1.5 is added to each width when it is written, so for '1' the figure is 3.125 + 1.5
            // = 4.625.
            Dictionary<char, double> metrics = new Dictionary<char, double>();

            metrics['0'] = 14.0625;
            metrics['1'] = 3.125;
            metrics['2'] = 13.8125;
            metrics['3'] = 11.515626;
            metrics['4'] = 14.71875;
            metrics['5'] = 12.421874;
            metrics['6'] = 13.46875;
            metrics['7'] = 14.125;
            metrics['8'] = 13.937504;
            metrics['9'] = 13.593752;
            metrics['.'] = 3.812504;

            CleanServer(stream.InternalStream, PaneStack.CleanServer(484970));

            CleanServer(stream.InternalStream, PaneStack.CleanServer(485001));
            CleanServer(stream.InternalStream, PaneStack.CleanServer(485012));

            // The invariant culture keeps '.' as the decimal separator whatever the machine's
            // settings.
            CleanServer(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, PaneStack.CleanServer(485119), bounds.LLX + 2, bounds.URY - 25));

            CleanServer(stream.InternalStream, text);

            CleanServer(stream.InternalStream, PaneStack.CleanServer(485190));

            for (int i = 0; i < PaneStack.CleanServer(485227).Length; i++)
            {
                string drawing = pattern[PaneStack.CleanServer(485227)[i]];
                CleanServer(stream.InternalStream, drawing);
                CleanServer(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, PaneStack.CleanServer(485244), (metrics[PaneStack.CleanServer(485227)[i]] + 1.5)));
            }

            CleanServer(stream.InternalStream, PaneStack.CleanServer(485295));

            CleanServer(stream.InternalStream, PaneStack.CleanServer(24998));
            CleanServer(stream.InternalStream, PaneStack.CleanServer(485302));

            CleanServer(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, PaneStack.CleanServer(485119), bounds.LLX + 2, bounds.LLY + 5));

            CleanServer(stream.InternalStream, text);

            CleanServer(stream.InternalStream, PaneStack.CleanServer(485190));

            for (int i = 0; i < PaneStack.CleanServer(485227).Length; i++)
            {
                string drawing = pattern[PaneStack.CleanServer(485227)[i]];
                CleanServer(stream.InternalStream, drawing);
                CleanServer(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, PaneStack.CleanServer(485244), (metrics[PaneStack.CleanServer(485227)[i]] + 1.5)));
            }

            CleanServer(stream.InternalStream, PaneStack.CleanServer(485295));

            CleanServer(stream.InternalStream, PaneStack.CleanServer(24998));

            // Rewinds the written buffer before handing it to the filter, whose result replaces
            // it; the Filter entry then names FlateDecode for readers.
            stream.InternalStream.Position = 0;
            stream.InternalStream = Filter.ResolveSymbol(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
        }
    }
}
