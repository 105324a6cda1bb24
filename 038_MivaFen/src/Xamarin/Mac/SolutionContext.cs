/*
 * Converts between .NET values and the byte and text forms a PDF file stores: digit characters,
 * byte strings framed by fixed strings, text with a byte-order mark, ASCII numbers and dates with
 * a time-zone offset. Every routine is static and keeps no state. The date writer CloseDockingPane
 * and the parser AddForm share the prefix, format and separator strings from
 * ProcessTable.HideMenu, so AddForm strips and parses what CloseDockingPane writes. UnregisterLine
 * builds its output through BatchBuildOutline.
 */
using System;
using System.Runtime.CompilerServices;

using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Helper routines for converting strings, numbers and dates to and from their PDF forms.
    /// </summary>
    internal class SolutionContext
    {
        public SolutionContext()
        {
        }

        static readonly string hexDigits = ProcessTable.HideMenu(448728);
        /// <summary>
        /// Writes the low 16 bits of value as four characters from hexDigits, one per 4-bit group,
        /// most significant first; higher bits are ignored. For 0x1A2F the table indexes used are
        /// 1, 10, 2 and 15.
        /// </summary>
        internal static void HideMenu(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)SolutionContext.hexDigits[(value >> 12) & 0xf];
            buffer[offset + 1] = (byte)SolutionContext.hexDigits[(value >> 8) & 0xf];
            buffer[offset + 2] = (byte)SolutionContext.hexDigits[(value >> 4) & 0xf];
            buffer[offset + 3] = (byte)SolutionContext.hexDigits[value & 0xf];
        }

        /// <summary>
        /// Encoding.UTF32 writes four little-endian bytes per code point, and BlockCopy copies
        /// those bytes raw into the ints. On a little-endian machine each int is therefore one code
        /// point, and a surrogate pair becomes a single value such as 0x1F600 rather than two
        /// UTF-16 units.
        /// </summary>
        internal static int[] SelectTeltanex(string text)
        {
            byte[] bytes = System.Text.Encoding.UTF32.GetBytes(text);
            int[] chars = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);

            return chars;
        }

        /// <summary>
        /// Null gives null. When PdfEncoding.AddDisk accepts the text, the result is an FE FF
        /// byte-order mark followed by big-endian UTF-16 at two bytes per char, so "Hi" becomes FE
        /// FF 00 48 00 69. Any other text goes to IncreaseBitmap.ExtractAssistant.
        /// </summary>
        internal static byte[] ProcessTeltanex(string text)
        {
            byte[] result = null;

            if (text != null)
            {
                if (PdfEncoding.AddDisk(text))
                {
                    result = new byte[(text.Length * 2) + 2];
                    result[0] = 0xfe;
                    result[1] = 0xff;

                    int length = System.Text.Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
                }
                else
                {
                    result = FunctionDesigner.IncreaseBitmap.ExtractAssistant(text);
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes length bytes from offset according to a leading byte-order mark: EF BB BF as
        /// UTF-8 over the whole range, FE FF as big-endian UTF-16 and FF FE as little-endian UTF-16
        /// over the bytes after the mark. Ranges without a mark, and ranges running past the array,
        /// go to IncreaseBitmap.RebuildTreeNode. Null data or a length of 0 or less gives an empty
        /// string.
        /// </summary>
        internal static string RemoveLine(byte[] data, int offset, int length)
        {
            if (data != null)
            {
                if (length > 0)
                {
                    if (offset + length <= data.Length)
                    {
                        if ((offset + 2 < data.Length) && (data[offset] == 0xef) && (data[offset + 1] == 0xbb) && (data[offset + 2] == 0xbf))
                        {
                            return System.Text.Encoding.UTF8.GetString(data, offset, length);
                        }

                        if (offset + 1 < data.Length)
                        {
                            if ((data[offset] == 0xfe) && (data[offset + 1] == 0xff))
                            {
                                return System.Text.Encoding.BigEndianUnicode.GetString(data, offset + 2, length - 2);
                            }
                            else if ((data[offset] == 0xff) && (data[offset + 1] == 0xfe))
                            {
                                return System.Text.Encoding.Unicode.GetString(data, offset + 2, length - 2);
                            }
                        }

                        return FunctionDesigner.IncreaseBitmap.RebuildTreeNode(data, offset, length);
                    }

                    return FunctionDesigner.IncreaseBitmap.RebuildTreeNode(data, offset, length);
                }
            }

            return "";
        }

        internal static string UnregisterLine(byte[] data)
        {
            if (data == null)
            {
                return ProcessTable.HideMenu(448647);
            }

            return UnregisterLine(data, 0, data.Length);
        }

        internal static string UnregisterLine(byte[] data, int offset, int length)
        {
            System.Text.StringBuilder charCodes = new System.Text.StringBuilder();

            charCodes.Append(ProcessTable.HideMenu(26011));
            BatchBuildOutline(data, offset, length, charCodes);
            charCodes.Append(ProcessTable.HideMenu(26014));

            return charCodes.ToString();
        }

        /// <summary>
        /// Clamps offset and length so a range running past the end is cut short: with 10 bytes,
        /// offset 8 and length 5 become 8 and 2, so only bytes 8 and 9 are formatted. Null data
        /// appends nothing.
        /// </summary>
        internal static void BatchBuildOutline(byte[] data, int offset, int length, System.Text.StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                length = Math.Min(length, data.Length - offset);

                for (int s = offset; s < offset + length; s++)
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ProcessTable.HideMenu(68550), data[s]);
                }
            }
        }

        internal static double IncreasePartition(byte[] data)
        {
            return IncreasePartition(data, 0, data.Length);
        }

        /// <summary>
        /// Reads an ASCII number from the last byte back to the first. Each digit adds digit times
        /// power and multiplies power by 10. A '.' divides the sum so far by power and resets
        /// power, turning those digits into the fraction. A '-' negates the result unless a sign
        /// was already seen. Listed punctuation, spaces, line ends and any byte with no case are
        /// skipped. For "-12.5" the running value goes 5, 0.5, 2.5, 12.5, then -12.5. Because the
        /// scan runs backwards, the sign nearest the digits wins, and an empty range gives 0.
        /// </summary>
        internal static double IncreasePartition(byte[] data, int offset, int length)
        {
            double result = 0.0;
            double power = 1.0;
            bool signExists = false;

            for (int i = offset + length - 1; i >= offset; i--)
            {
                switch (data[i])
                {
                    case 0x0a:
                        break;
                    case 0x0d:
                        break;
                    case 0x20:
                        break;
                    case 0x21:
                        break;
                    case 0x22:
                        break;
                    case 0x23:
                        break;
                    case 0x24:
                        break;
                    case 0x25:
                        break;
                    case 0x26:
                        break;
                    case 0x27:
                        break;
                    case 0x28:
                        break;
                    case 0x29:
                        break;
                    case 0x2a:
                        break;
                    case 0x2c:
                        break;
                    case 0x2f:
                        break;
                    case 0x2e:
                        result = result / power;
                        power = 1.0;
                        break;
                    case 0x2b:
                        signExists = true;
                        break;
                    case 0x2d:
                        if (!signExists)
                        {
                            result = -result;
                        }

                        signExists = true;
                        break;
                    case 0x30:
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:

                        result = result + (power * (data[i] - 0x30));
                        power = power * 10.0;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes value as ASCII into buffer at offset and returns the offset after the last byte
        /// written. Values above 1e9 are capped at 1e9. The value is then scaled by 1e9, made
        /// positive and divided by 10, giving an integer that carries eight fraction digits,
        /// truncated rather than rounded. The text is built right to left at the end of tempBuffer
        /// and then copied into buffer.
        /// </summary>
        internal static int UnregisterOptions(double value, byte[] buffer, int offset, byte[] tempBuffer)
        {
            tempBuffer[0] = 0x30;
            tempBuffer[1] = 0x20;

            if (value > 1000000000)
            {
                value = 1000000000;
            }

            long number = (long)(value * 1000000000);

            if (number < 0)
            {
                number = -number;
            }

            number = number / 10;

            // A result of zero, for instance 5e-9, which scales to 5 and then 0, is written as the
            // single byte '0'.
            if (number == 0)
            {
                buffer[offset++] = 0x30;
            }
            else
            {
                int iTempBuf = tempBuffer.Length - 1;
                int index = 0;

                // Takes out the eight fraction digits, and index marks the rightmost non-zero one
                // so trailing zeros are left out of the copy. For 1.5 the integer is 150000000:
                // seven zeros and a 5 come out, index points at the 5, and 1 remains for the
                // integer part.
                for (int i = 0; i < 8; i++)
                {
                    byte digit = (byte)(number % 10);
                    number = number / 10;
                    tempBuffer[iTempBuf] = (byte)(digit + 0x30);

                    if ((digit != 0) && (index == 0))
                    {
                        index = iTempBuf;
                    }

                    iTempBuf--;
                }

                // A non-zero fraction gets a '.' before it. An all-zero fraction makes index the
                // last integer digit, so no point is written.
                if (index != 0)
                {
                    tempBuffer[iTempBuf] = 0x2e;
                    iTempBuf--;
                }
                else
                {
                    index = iTempBuf;
                }

                // Writes integer digits until none remain, always at least one, so -0.25 gets a
                // '0' here and then the '-', giving "-0.25".
                while (true)
                {
                    byte digit = (byte)(number % 10);
                    number = number / 10;
                    tempBuffer[iTempBuf] = (byte)(digit + 0x30);

                    if (number == 0)
                    {
                        if (value < 0)
                        {
                            iTempBuf--;
                            tempBuffer[iTempBuf] = 0x2d;
                        }

                        break;
                    }

                    iTempBuf--;
                }

                Array.Copy(tempBuffer, iTempBuf, buffer, offset, index - iTempBuf + 1);
                offset = offset + index - iTempBuf + 1;
            }

            return offset;
        }

        /// <summary>
        /// DateTime.MinValue is taken as now. The offset comes from NodeContext.ResolveMemory and
        /// takes its sign from the tick count. Hours and minutes are made positive because TimeSpan
        /// components carry the span's sign: an offset of -5:30 has Hours -5 and Minutes -30, which
        /// become 5 and 30 in the HideMenu(30823) format after the negative sign string.
        /// </summary>
        internal static string RemoveActivity(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }

            string result = date.ToString(ProcessTable.HideMenu(448652), System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan timespan = NodeContext.ResolveMemory(date);
            string offSign = timespan.Ticks < 0 ? ProcessTable.HideMenu(30715) : ProcessTable.HideMenu(25212);
            int offHour = timespan.Hours < 0 ? -(timespan.Hours) : timespan.Hours;
            int offMinute = timespan.Minutes < 0 ? -(timespan.Minutes) : timespan.Minutes;

            result += offSign + offHour.ToString(ProcessTable.HideMenu(30823), System.Globalization.CultureInfo.InvariantCulture) + ProcessTable.HideMenu(448691) + offMinute.ToString(ProcessTable.HideMenu(30823), System.Globalization.CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// Handles the offset the same way as RemoveActivity, but the date gets the
        /// HideMenu(448694) prefix and the HideMenu(448699) format under the current culture, since
        /// no provider is passed. The HideMenu(81668) separator follows both the hours and the
        /// minutes.
        /// </summary>
        internal static string CloseDockingPane(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }

            string dateString = ProcessTable.HideMenu(448694) + date.ToString(ProcessTable.HideMenu(448699));
            TimeSpan timespan = NodeContext.ResolveMemory(date);
            string offSign = timespan.Ticks < 0 ? ProcessTable.HideMenu(30715) : ProcessTable.HideMenu(25212);
            int offHour = timespan.Hours < 0 ? -(timespan.Hours) : timespan.Hours;
            int offMinute = timespan.Minutes < 0 ? -(timespan.Minutes) : timespan.Minutes;
            dateString += offSign + offHour.ToString(ProcessTable.HideMenu(30823), System.Globalization.CultureInfo.InvariantCulture) + ProcessTable.HideMenu(81668) + offMinute.ToString(ProcessTable.HideMenu(30823), System.Globalization.CultureInfo.InvariantCulture) + ProcessTable.HideMenu(81668);

            return dateString;
        }

        /// <summary>
        /// Parses text in the form CloseDockingPane writes and returns local time. Null or empty
        /// text gives DateTime.MinValue.
        /// </summary>
        internal static DateTime AddForm(string text)
        {
            DateTime pdfDate = DateTime.MinValue;

            if (text != null)
            {
                if (text != "")
                {
                    if (text.StartsWith(ProcessTable.HideMenu(448694)))
                    {
                        text = text.Substring(2);
                    }

                    // The first '+', '-' or 'Z' starts the offset, and everything before it must
                    // match the HideMenu(448699) format.
                    int offsetPos = text.IndexOfAny(new char[] { '+', '-', 'Z' });
                    string offsetString = "";
                    if (offsetPos != -1)
                    {
                        offsetString = text.Substring(offsetPos);
                        text = text.Substring(0, offsetPos);
                    }

                    int offSign = 1;
                    if (offsetString.Length > 0)
                    {
                        if (!offsetString.StartsWith(ProcessTable.HideMenu(127284)))
                        {
                            if (offsetString.StartsWith(ProcessTable.HideMenu(30715)))
                            {
                                offSign = -1;
                            }

                            offsetString = offsetString.Substring(1);
                            offsetString = offsetString.Replace(ProcessTable.HideMenu(81668), "");
                        }
                        else
                        {
                            offsetString = ProcessTable.HideMenu(30828);
                        }
                    }
                    else
                    {
                        offsetString = ProcessTable.HideMenu(30828);
                    }

                    // Subtracting the offset turns the parsed time into UTC, which ToLocalTime
                    // then converts when the value's kind is unspecified. For a negative offset
                    // with digits 0530, offHour is -5 and offMinute is -30, so 10:00 becomes 15:30
                    // before conversion. If ParseExact throws, the result stays MinValue; if only
                    // the offset parse throws, the unadjusted parsed date is returned.
                    try
                    {
                        pdfDate = DateTime.ParseExact(text, ProcessTable.HideMenu(448699), null);
                        int offHour = offSign * int.Parse(offsetString.Substring(0, 2));
                        int offMinute = offsetString.Length > 2 ? offSign * int.Parse(offsetString.Substring(2, 2)) : 0;
                        pdfDate = pdfDate.AddHours(-offHour);
                        pdfDate = pdfDate.AddMinutes(-offMinute);
                        pdfDate = pdfDate.ToLocalTime();
                    }
                    catch
                    {
                    }
                }
            }
            return pdfDate;
        }
    }
}
