/*
 * Writes raw PDF bytes into streams: strings at one byte per character, real numbers and integers
 * each followed by a space, the file header, and a fixed content sequence. GenerateIcon and
 * AttachEmulator produce digits by filling a 128-byte buffer from its end, with no
 * culture-dependent formatting. ConnectTemplate writes numbers through GenerateIcon and then an
 * operator string through BatchBuildMethod. ConnectPath writes a sequence of strings into a
 * PdfCosStream and then replaces its content with the output of Filter.SelectAssistant.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace MivaFen.Wpf
{
    class PackageInvoker
    {
        internal static void ConnectTemplate(Stream stream, double[] values, int startIndex, int count, bool stroke)
        {
            GenerateIcon(stream, values, startIndex, count);

            // The operator depends on how many numbers were written (1, 3 or 4) and on stroke. For
            // any other count, the numbers are written with no operator after them.
            switch (count)
            {
                case 1:
                    BatchBuildMethod(stream, stroke ? MemoryInfo.BatchBuildMethod(76790) : MemoryInfo.BatchBuildMethod(76785));
                    break;

                case 4:
                    BatchBuildMethod(stream, stroke ? MemoryInfo.BatchBuildMethod(76836) : MemoryInfo.BatchBuildMethod(76831));
                    break;

                case 3:
                    BatchBuildMethod(stream, stroke ? MemoryInfo.BatchBuildMethod(76889) : MemoryInfo.BatchBuildMethod(76882));
                    break;
            }
        }

        /// <summary>
        /// Writes the provided string to the specified stream.
        /// </summary>
        /// <param name="streamToWrite">The output stream.</param>
        /// <param name="value">The string to write, one byte per character.</param>
        internal static void BatchBuildMethod(Stream streamToWrite, string value)
        {
            // Each character keeps only its low 8 bits. 'A' (65) gives byte 65, but U+0141 (321)
            // also gives 65, so only single-byte characters come out unchanged. An empty string
            // writes nothing.
            var buffer = new byte[value.Length];
            var i = 0;

            while (i < value.Length)
            {
                buffer[i] = (byte)value[i];
                i++;
            }

            streamToWrite.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes all the doubles into the specified stream.
        /// </summary>
        /// <param name="streamToWrite">The output stream.</param>
        /// <param name="values">The values to write.</param>
        internal static void GenerateIcon(Stream streamToWrite, params double[] values)
        {
            GenerateIcon(streamToWrite, values, 0, values.Length);
        }

        /// <summary>
        /// Writes all the doubles starting at the specified index into the specified stream.
        /// </summary>
        /// <param name="streamToWrite">The output stream.</param>
        /// <param name="values">The values to write.</param>
        /// <param name="startIndex">The index of the first value to write.</param>
        /// <param name="count">The number of values to write.</param>
        internal static void GenerateIcon(Stream streamToWrite, double[] values, int startIndex, int count)
        {
            var buffer = new byte[128];
            // buffer[0] holds '0', written for values that come out as zero, and buffer[1] holds
            // the space written after every value. Digits are built from the buffer's end and need
            // at most 18 digits plus a point and a sign, so they never reach these two slots.
            buffer[0] = 48;
            buffer[1] = 32;

            for (var i = 0; i < count; i++)
            {
                // Values above 1e9 are clamped, and the clamped value is written back into the
                // caller's array. Negative values are not clamped.
                if (values[i + startIndex] > 1000000000)
                {
                    values[i + startIndex] = 1000000000;
                }

                // Scaling by 1e9 and truncating, then dividing by 10 below, keeps eight fractional
                // digits and cuts the rest instead of rounding. For example, 0.123456789 becomes
                // 123456789, then 12345678, and is written as 0.12345678.
                var value = (long)(values[i + startIndex] * 1000000000.0);

                if (value < 00000000)
                {
                    value = -value;
                }

                value /= 10;

                // Magnitudes below 1e-8, such as 0.000000009, reach 0 here and are written as a
                // bare 0 with no sign.
                if (value == 00000000)
                {
                    streamToWrite.Write(buffer, 0, 1);
                }
                else
                {
                    var lastIndex = buffer.Length - 1;
                    var decimalIndex = 0;

                    // The eight fractional digits come out least significant first. The first
                    // nonzero one marks where the written text ends, which cuts trailing zeros.
                    for (var j = 0; j < 8; j++)
                    {
                        var remainder = (byte)(value % 10);

                        value /= 10;

                        buffer[lastIndex] = (byte)(remainder + '0');

                        if (remainder != 0 && decimalIndex == 0)
                        {
                            decimalIndex = lastIndex;
                        }

                        lastIndex--;
                    }

                    if (decimalIndex != 0)
                    {
                        // Decimal point
                        buffer[lastIndex] = (byte)'.';
                        lastIndex--;
                    }
                    else
                    {
                        decimalIndex = lastIndex;
                    }

                    // At least one integer digit is always written, so 0.5 keeps its leading 0.
                    // Trace for 12.5: 12.5e9 / 10 = 1250000000. Seven zeros and a 5 fill slots 127
                    // to 120, so decimalIndex = 120. The '.' goes to 119, then 2 and 1 go to 118
                    // and 117, and slots 117 to 120 give "12.5".
                    while (true)
                    {
                        var remainder = (byte)(value % 10);

                        value /= 10;

                        buffer[lastIndex] = (byte)(remainder + '0');

                        if (value == 0)
                        {
                            // Negative sign
                            if (values[i + startIndex] < 0)
                            {
                                lastIndex--;
                                buffer[lastIndex] = (byte)'-';
                            }

                            break;
                        }

                        lastIndex--;
                    }

                    streamToWrite.Write(buffer, lastIndex, decimalIndex - lastIndex + 1);
                }

                streamToWrite.Write(buffer, 1, 1);
            }
        }

        /// <summary>
        /// Writes all the long integers into the specified stream.
        /// </summary>
        /// <param name="streamToWrite">The output stream.</param>
        /// <param name="values">The values to write.</param>
        internal static void AttachEmulator(Stream streamToWrite, params long[] values)
        {
            var buffer = new byte[128];

            for (var i = 0; i < values.Length; i++)
            {
                var val = values[i];

                // Zero needs this branch because the loop below writes no digits when val starts
                // at 0.
                if (val == 0)
                {
                    streamToWrite.WriteByte((byte)'0');
                }
                else
                {
                    var lastIndex = buffer.Length;

                    while (val != 0)
                    {
                        // Math.Abs is applied to each remainder rather than negating val first, so
                        // long.MinValue, which has no positive counterpart, still writes all its
                        // digits. For -42 the remainders are 2 and 4, and the output is "-42 ".
                        var remainder = (byte)Math.Abs(val % 10);

                        val /= 10;

                        lastIndex--;

                        buffer[lastIndex] = (byte)(remainder + '0');
                    }

                    if (values[i] < 0)
                    {
                        //negative sign
                        lastIndex--;
                        buffer[lastIndex] = (byte)'-';
                    }

                    streamToWrite.Write(buffer, lastIndex, buffer.Length - lastIndex);
                }

                streamToWrite.WriteByte((byte)' ');
            }
        }

        /// <summary>
        /// Writes the PDF header into the specified stream.
        /// </summary>
        /// <param name="streamToWrite">The output stream.</param>
        /// <param name="version">The PDF version, as three characters.</param>
        internal static void LoadDisk(Stream streamToWrite, string version)
        {
            // version must have at least three characters, or indexing it throws
            // IndexOutOfRangeException. Only the first three are used, each cut to one byte.
            var header = new byte[]
            {
                (byte)'%',
                (byte)'P',
                (byte)'D',
                (byte)'F',
                (byte)'-',
                0,
                0,
                0,

                (byte)'\r',
                (byte)'\n'
            };

            //Specify the PDF version to use.
            header[5] = (byte)version[0];
            header[6] = (byte)version[1];
            header[7] = (byte)version[2];

            streamToWrite.Write(header, 0, header.Length);

            // The second header line is '%', then each character of this string plus 128, cut to a
            // byte, then CR LF. Any character below 128 thus becomes a byte from 128 to 255,
            // forming the high-byte comment line that follows a PDF header.
            var binaryBytes = MemoryInfo.BatchBuildMethod(460508);

            var headerBytes = new byte[binaryBytes.Length + 3];
            headerBytes[0] = 37; //%
            for (var i = 0; i < binaryBytes.Length; i++)
            {
                headerBytes[i + 1] = (byte)(128 + binaryBytes[i]);
            }
            headerBytes[headerBytes.Length - 2] = 13;
            headerBytes[headerBytes.Length - 1] = 10;

            streamToWrite.Write(headerBytes, 0, headerBytes.Length);
        }

        internal static void ConnectPath(PdfCosStream stream, PdfStandardRectangle rectangle)
        {
            var messages = MemoryInfo.BatchBuildMethod(460549);

            var instrs = new Dictionary<char, string>();
            instrs['0'] = MemoryInfo.BatchBuildMethod(474453);
            instrs['1'] = MemoryInfo.BatchBuildMethod(475795);
            instrs['2'] = MemoryInfo.BatchBuildMethod(475850);
            instrs['3'] = MemoryInfo.BatchBuildMethod(477078);
            instrs['4'] = MemoryInfo.BatchBuildMethod(478930);
            instrs['5'] = MemoryInfo.BatchBuildMethod(479316);
            instrs['6'] = MemoryInfo.BatchBuildMethod(480374);
            instrs['7'] = MemoryInfo.BatchBuildMethod(482104);
            instrs['8'] = MemoryInfo.BatchBuildMethod(482270);
            instrs['9'] = MemoryInfo.BatchBuildMethod(484654);
            instrs['.'] = MemoryInfo.BatchBuildMethod(486244);

            var values = new Dictionary<char, double>();
            values['0'] = 14.0625;
            values['1'] = 3.125;
            values['2'] = 13.8125;
            values['3'] = 11.515626;
            values['4'] = 14.71875;
            values['5'] = 12.421874;
            values['6'] = 13.46875;
            values['7'] = 14.125;
            values['8'] = 13.937504;
            values['9'] = 13.593752;
            values['.'] = 3.812504;

            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(486836));
            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(486867));
            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(486878));

            // InvariantCulture keeps '.' as the decimal separator whatever the current culture is.
            // The same block is written twice, differing only in its second coordinate: with LLX
            // 0, LLY 0 and URY 792, the first block starts at 2, 767 and the second at 2, 5.
            BatchBuildMethod(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(486985), rectangle.LLX + 2, rectangle.URY - 25));
            BatchBuildMethod(stream.InternalStream, messages);
            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(487056));

            // Every character of this string is a key into both instrs and values, which only have
            // entries for the ten digits and '.'. Any other character makes the indexer throw
            // KeyNotFoundException.
            for (var i = 0; i < MemoryInfo.BatchBuildMethod(487093).Length; i++)
            {
                var image = instrs[MemoryInfo.BatchBuildMethod(487093)[i]];
                BatchBuildMethod(stream.InternalStream, image);

                // The number written after each character's string is its table value plus 1.5;
                // for '1' that is 3.125 + 1.5 = 4.625.
                BatchBuildMethod(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(487110), values[MemoryInfo.BatchBuildMethod(487093)[i]] + 1.5));
            }

            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(487161));

            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(24803));
            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(487168));

            BatchBuildMethod(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(486985), rectangle.LLX + 2, rectangle.LLY + 5));
            BatchBuildMethod(stream.InternalStream, messages);
            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(487056));

            for (var i = 0; i < MemoryInfo.BatchBuildMethod(487093).Length; i++)
            {
                var image = instrs[MemoryInfo.BatchBuildMethod(487093)[i]];
                BatchBuildMethod(stream.InternalStream, image);

                BatchBuildMethod(stream.InternalStream, string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(487110), values[MemoryInfo.BatchBuildMethod(487093)[i]] + 1.5));
            }

            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(487161));

            BatchBuildMethod(stream.InternalStream, MemoryInfo.BatchBuildMethod(24803));

            // The position is reset to 0 before the stream is passed to Filter.SelectAssistant,
            // whose result replaces InternalStream. The Filter entry is then set to FlateDecode,
            // so PDF readers decode the new content with Flate.
            stream.InternalStream.Position = 0;
            stream.InternalStream = Filter.SelectAssistant(stream.InternalStream);
            stream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
        }
    }
}
