/*
 * Static helpers that convert between text, bytes and numbers: they encode and decode text strings
 * marked with byte-order marks, format bytes as hex, parse and write numbers as ASCII digits, and
 * format and parse D:-prefixed date strings with a time-zone offset. The methods keep no mutable
 * state; WriteHexCode reads the constant Key, and the text and date helpers pass part of their
 * work to DatabaseSerializer.AttachConfig and BitmapStream. Callers supply and size the buffers
 * for WriteHexCode and WriteNumber.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    internal class ControlContext
    {
        #region Fields

        private static readonly string Key = @"0000000100020003000400050006000700080009000AFB00FB01FB02FB03FB04000B000C000DFB05000E000F0010";
        #endregion

        #region Methods

        /// <summary>
        /// Writes four bytes for the four 4-bit groups of c, most significant first, each taken
        /// from Key at the group's value (0 to 15). Bits above the lowest 16 are ignored, and
        /// buffer needs four bytes of room from index.
        /// </summary>
        internal static void WriteHexCode(int c, byte[] buffer, int index)
        {
            buffer[index] = (byte)Key[(c >> 12) & 0xF];
            buffer[index + 1] = (byte)Key[(c >> 8) & 0xF];
            buffer[index + 2] = (byte)Key[(c >> 4) & 0xF];
            buffer[index + 3] = (byte)Key[(c >> 0) & 0xF];
        }

        internal static int[] GetCodePoints(string str)
        {
            // Encoding.UTF32 is little-endian and the raw bytes are block-copied into ints, so on
            // a little-endian machine each int is one code point. A surrogate pair in str gives a
            // single value.
            byte[] data = Encoding.UTF32.GetBytes(str);
            int[] result = new int[data.Length / 4];
            Buffer.BlockCopy(data, 0, result, 0, data.Length);
            return result;
        }

        internal static byte[] EncodeTextString(string value)
        {
            byte[] result = null;
            if (value != null)
            {
                // Strings that AllocateCondition accepts are written as UTF-16 big-endian after an
                // FE FF mark, two bytes per char plus two, so "AB" becomes FE FF 00 41 00 42.
                // Other strings go through DisableDevice, and a null value returns null.
                if (PdfEncoding.AllocateCondition(value))
                {
                    result = new byte[value.Length * 2 + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;
                    Encoding.BigEndianUnicode.GetBytes(value, 0, value.Length, result, 2);
                }
                else
                {
                    result = DatabaseSerializer.AttachConfig.DisableDevice(value);
                }
            }
            return result;
        }

        internal static string DecodeTextString(byte[] buffer, int index, int count)
        {
            if (buffer != null && count > 0)
            {
                // The mark checks run only when the range fits inside the buffer; otherwise the
                // bytes go straight to NavigateLine.
                if (index + count <= buffer.Length)
                {
                    // An EF BB BF prefix selects UTF-8 over the whole range. FE FF selects
                    // big-endian UTF-16 and FF FE little-endian UTF-16, in both cases skipping the
                    // two mark bytes; anything else goes to NavigateLine. A null buffer or a
                    // non-positive count gives an empty string.
                    if (index + 2 < buffer.Length && buffer[index] == 0xEF && buffer[index + 1] == 0xBB && buffer[index + 2] == 0xBF)
                    {
                        return Encoding.UTF8.GetString(buffer, index, count);
                    }
                    else if (index + 1 < buffer.Length)
                    {
                        if (buffer[index] == 0xFE && buffer[index + 1] == 0xFF)
                        {
                            return Encoding.BigEndianUnicode.GetString(buffer, index + 2, count - 2);
                        }
                        else if (buffer[index] == 0xFF && buffer[index + 1] == 0xFE)
                        {
                            return Encoding.Unicode.GetString(buffer, index + 2, count - 2);
                        }
                    }
                    return DatabaseSerializer.AttachConfig.NavigateLine(buffer, index, count);
                }
                else
                {
                    return DatabaseSerializer.AttachConfig.NavigateLine(buffer, index, count);
                }
            }
            return "";
        }

        internal static string ToHexString(byte[] buffer)
        {
            if (buffer == null)
            {
                // A null buffer produces the word null instead of throwing.
                return "null";
            }
            return ToHexString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The output is 0x[ followed by two uppercase hex digits per byte and ], so {0x0A, 0xFF}
        /// gives 0x[0AFF].
        /// </summary>
        internal static string ToHexString(byte[] buffer, int index, int count)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("0x[");
            AppendHex(buffer, index, count, stringBuilder);
            stringBuilder.Append("]");

            return stringBuilder.ToString();
        }

        internal static void AppendHex(byte[] buffer, int index, int count, StringBuilder stringBuilder)
        {
            if (buffer != null)
            {
                // index and count are clamped to the buffer, so an overlong range prints only the
                // bytes that exist; a null buffer appends nothing.
                index = Math.Min(index, buffer.Length);
                count = Math.Min(count, buffer.Length - index);

                for (int i = index; i < index + count; i++)
                {
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", buffer[i]);
                }
            }
        }

        internal static double ParseNumber(byte[] buffer)
        {
            return ParseNumber(buffer, 0, buffer.Length);
        }

        internal static double ParseNumber(byte[] buffer, int index, int count)
        {
            double result = 0;
            double exponent = 1;
            bool signSet = false;

            // Scans right to left, adding each digit times a growing power of ten, so a decimal
            // point can turn the digits read so far into a fraction. For "12.5": 5 gives 5, '.'
            // gives 0.5, 2 gives 2.5 and 1 gives 12.5.
            for (int i = index + count - 1; i >= index; i--)
            {
                switch (buffer[i])
                {
                    // Whitespace, delimiters and any byte not handled below are skipped, so stray
                    // characters don't stop the scan.
                    case (byte)'\x00':
                        continue;
                    case (byte)'\x09':
                        continue;
                    case (byte)'\x0A':
                        continue;
                    case (byte)'\x0C':
                        continue;
                    case (byte)'\x0D':
                        continue;
                    case (byte)'\x20':
                        continue;
                    case (byte)'(':
                        continue;
                    case (byte)')':
                        continue;
                    case (byte)'<':
                        continue;
                    case (byte)'>':
                        continue;
                    case (byte)'[':
                        continue;
                    case (byte)']':
                        continue;
                    case (byte)'{':
                        continue;
                    case (byte)',':
                        continue;
                    case (byte)'/':
                        continue;
                    case (byte)'.':
                        result /= exponent;
                        exponent = 1;
                        continue;
                    case (byte)'+':
                        signSet = true;
                        continue;
                    // Because the scan runs backwards, the sign is met after the digits, and only
                    // the rightmost sign byte takes effect, so "-5" gives -5.
                    case (byte)'-':
                        if (!signSet)
                        {
                            result = -result;
                        }
                        signSet = true;
                        continue;

                    case (byte)'0':
                    case (byte)'1':
                    case (byte)'2':
                    case (byte)'3':
                    case (byte)'4':
                    case (byte)'5':
                    case (byte)'6':
                    case (byte)'7':
                    case (byte)'8':
                    case (byte)'9':
                        break;

                    default:
                        continue;
                }
                result += (buffer[i] - (byte)'0') * exponent;
                exponent *= 10;
            }

            return result;
        }

        internal static int WriteNumber(double value, byte[] buffer, int index, byte[] additionalBuffer)
        {
            additionalBuffer[0] = (byte)'0';
            additionalBuffer[1] = (byte)' ';

            // Values above 1e9 are capped. The value is then scaled by 1e9 and divided by 10,
            // which leaves an integer with eight fractional digits, so 1.5 becomes 150000000.
            if (value > 1000000000)
            {
                value = 1000000000;
            }
            long remain = (long)(value * 1000000000);

            // Only the magnitude is formatted, and a '-' is added in front at the end for negative
            // values.
            if (remain < 0)
            {
                remain = -remain;
            }

            remain = remain / 10;

            // A magnitude under 1e-8 becomes 0 here and is written as a single '0'.
            if (remain == 0)
            {
                buffer[index++] = (byte)'0';
            }
            else
            {
                int aIndex = additionalBuffer.Length - 1;
                int nonZeroIndex = 0;
                // The eight fraction digits are written from the end of additionalBuffer
                // backwards. nonZeroIndex records the first nonzero one met, which is the last
                // significant fraction digit, so trailing zeros can be cut; 0 serves as "none
                // found", so the buffer must be longer than the digits written.
                for (int i = 0; i < 8; i++)
                {
                    byte integer = (byte)(remain % 10);
                    remain = remain / 10;

                    additionalBuffer[aIndex] = (byte)(integer + (byte)'0');
                    if (integer != 0 && nonZeroIndex == 0)
                    {
                        nonZeroIndex = aIndex;
                    }
                    aIndex--;
                }

                // A point is written only if some fraction digit is nonzero. Otherwise the copy
                // ends at the last integer digit, so 2 is written as 2.
                if (nonZeroIndex != 0)
                {
                    additionalBuffer[aIndex] = (byte)'.';
                    aIndex--;
                }
                else
                {
                    nonZeroIndex = aIndex;
                }

                // At least one integer digit is always written, so 0.5 comes out as 0.5.
                while (true)
                {
                    byte integer = (byte)(remain % 10);
                    remain = remain / 10;
                    additionalBuffer[aIndex] = (byte)(integer + (byte)'0');

                    if (remain == 0)
                    {
                        if (value < 0)
                        {
                            aIndex--;
                            additionalBuffer[aIndex] = (byte)'-';
                        }
                        break;
                    }
                    aIndex--;
                }

                // Copies from the first written byte through nonZeroIndex; for 1.5 that is "1.5",
                // three bytes, and the returned index moves past them.
                Array.Copy(additionalBuffer, aIndex, buffer, index, nonZeroIndex - aIndex + 1);

                index = index + nonZeroIndex - aIndex + 1;
            }
            return index;
        }

        internal static string FormatDate(DateTime dateTime)
        {
            // DateTime.MinValue is replaced by the current time.
            if (dateTime == DateTime.MinValue)
            {
                dateTime = DateTime.Now;
            }
            string value = dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // The offset from BatchBuildTeltanex is written as a sign followed by absolute hours
            // and minutes, so -5:30 becomes -05'30, appended after yyyyMMddHHmmss.
            TimeSpan ts = BitmapStream.BatchBuildTeltanex(dateTime);

            string direction = (ts.Ticks < 0) ? "-" : "+";
            int offsetHours = (ts.Hours < 0) ? -ts.Hours : ts.Hours;
            int offsetMinutes = (ts.Minutes < 0) ? -ts.Minutes : ts.Minutes;

            value = value + direction + offsetHours.ToString("D2", CultureInfo.InvariantCulture) + "'" + offsetMinutes.ToString("D2", CultureInfo.InvariantCulture);

            return value;
        }

        internal static string FormatPdfDate(DateTime dateTime)
        {
            if (dateTime == DateTime.MinValue)
            {
                dateTime = DateTime.Now;
            }
            // Same layout as FormatDate, but with a D: prefix and a closing apostrophe after the
            // minutes, so an offset of +2:00 ends in +02'00'.
            string value = "D:" + dateTime.ToString("yyyyMMddHHmmss");
            TimeSpan ts = BitmapStream.BatchBuildTeltanex(dateTime);

            string direction = (ts.Ticks < 0) ? "-" : "+";
            int offsetHours = (ts.Hours < 0) ? -ts.Hours : ts.Hours;
            int offsetMinutes = (ts.Minutes < 0) ? -ts.Minutes : ts.Minutes;

            value = value + direction + offsetHours.ToString("D2", CultureInfo.InvariantCulture) + "'" + offsetMinutes.ToString("D2", CultureInfo.InvariantCulture) + "'";

            return value;
        }

        internal static DateTime ParsePdfDate(string value)
        {
            DateTime dateTime = DateTime.MinValue;
            if (value != "" && value != null)
            {
                // A null or empty value returns MinValue. Otherwise D: is stripped and the text is
                // split at the first '+', '-' or 'Z': the left part must be exactly yyyyMMddHHmmss
                // and the right part is the offset.
                if (value.StartsWith("D:"))
                {
                    value = value.Substring(2);
                }
                int index = value.IndexOfAny(new char[] { '+', '-', 'Z' });

                string offsetTime = "";
                if (index != -1)
                {
                    offsetTime = value.Substring(index);
                    value = value.Substring(0, index);
                }
                int direction = 1;
                if (offsetTime.Length > 0)
                {
                    // Both Z and a missing offset mean 0000. Otherwise the sign is read and the
                    // apostrophes are dropped, so +02'00' becomes 0200.
                    if (offsetTime.StartsWith("Z"))
                    {
                        offsetTime = "0000";
                    }
                    else
                    {
                        if (offsetTime.StartsWith("-"))
                        {
                            direction = -1;
                        }
                        offsetTime = offsetTime.Substring(1);
                        offsetTime = offsetTime.Replace("'", "");
                    }
                }
                else
                {
                    offsetTime = "0000";
                }

                // Any parse failure is swallowed. A bad date part returns DateTime.MinValue, and
                // an offset shorter than four digits returns the parsed time without adjustment.
                try
                {
                    // Subtracting the signed offset turns the local time into UTC, so a +02'00'
                    // time moves back two hours. ToLocalTime then treats the unspecified-kind
                    // value as UTC and converts it to this machine's zone.
                    dateTime = DateTime.ParseExact(value, "yyyyMMddHHmmss", null);
                    int offsetHours = direction * int.Parse(offsetTime.Substring(0, 2));
                    int offsetMinutes = direction * int.Parse(offsetTime.Substring(2, 2));
                    dateTime = dateTime.AddHours(-offsetHours);
                    dateTime = dateTime.AddMinutes(-offsetMinutes);
                    dateTime = dateTime.ToLocalTime();
                }
                catch
                {
                }
            }
            return dateTime;
        }
        #endregion
    }
}
