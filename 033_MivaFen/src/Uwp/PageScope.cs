/*
 * Converts between .NET values and the byte and text forms used for PDF-style data: four-digit hex
 * codes, UTF-32 code points, text bytes with or without a UTF-16BE byte-order mark, BOM-detecting
 * decoding, angle-bracketed hex strings, loose decimal parsing, fixed-point number output, and
 * "D:" and ISO-style date strings. The methods are independent static helpers; the only shared
 * state is the read-only HexDigits table, and PrintActivity uses a scratch array the caller
 * supplies. Text encodings outside the mark cases go to ViewProvider.CopyPane.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
    internal class PageScope
    {
        private static readonly string HexDigits = "0123456789ABCDEF";
        /// <summary>
        /// Writes the low 16 bits of value as four uppercase hex ASCII digits at buffer[offset]
        /// through buffer[offset + 3], e.g. 0x20AC gives "20AC"; higher bits are dropped.
        /// </summary>
        internal static void Disable(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)HexDigits[(value >> 12) & 0xF];
            buffer[offset + 1] = (byte)HexDigits[(value >> 8) & 0xF];
            buffer[offset + 2] = (byte)HexDigits[(value >> 4) & 0xF];
            buffer[offset + 3] = (byte)HexDigits[value & 0xF];
        }
        /// <summary>
        /// Returns one int per UTF-32 unit of text, so a surrogate pair becomes a single code
        /// point. Encoding.UTF32 writes little-endian units, and BlockCopy reinterprets them as
        /// ints in host byte order.
        /// </summary>
        internal static int[] ResolveSymbol(string text)
        {
            var bytes = Encoding.UTF32.GetBytes(text);
            var codePoints = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, codePoints, 0, bytes.Length);
            return codePoints;
        }
        /// <summary>
        /// Returns null for null text. When PdfEncoding.SearchMenuItem accepts the text, it is
        /// written as UTF-16BE after an FE FF mark; otherwise ViewProvider.CopyPane.InsertActivity
        /// encodes it.
        /// </summary>
        internal static byte[] CheckLine(string text)
        {
            byte[] result = null;
            if (text != null)
            {
                if (PdfEncoding.SearchMenuItem(text))
                {
                    // bytes needs to be in Big Endian format with Byte Order Marker
                    result = new byte[(text.Length * 2) + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;

                    // Encoding starts at index 2, after the mark. Two bytes per char fill the
                    // array exactly, e.g. "Ab" gives FE FF 00 41 00 62.
                    var byteCount = System.Text.Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
                }
                else
                {
                    result = ViewProvider.CopyPane.InsertActivity(text);
                }
            }
            return result;
        }
        /// <summary>
        /// Decodes count bytes from offset. Null data or a count of 0 or less gives an empty
        /// string. A UTF-8 (EF BB BF), UTF-16BE (FE FF) or UTF-16LE (FF FE) mark selects that
        /// decoder and is skipped. Anything else, including a range that overruns data, goes to
        /// ViewProvider.CopyPane.CopyDevice.
        /// </summary>
        internal static string GenerateServer(byte[] data, int offset, int count)
        {
            if (data != null && count > 0)
            {
                if ((offset + count) <= data.Length)
                {
                    if (((offset + 2) < data.Length) && (data[offset] == 0xEF && data[offset + 1] == 0xBB && data[offset + 2] == 0xBF/*UTF8*/))
                    {
                        // Math.Max keeps the decoded length from going negative when the range is
                        // shorter than the mark.
                        return System.Text.Encoding.UTF8.GetString(data, offset + 3, Math.Max(count - 3, 0));
                    }
                    if ((offset + 1) < data.Length)
                    {
                        // check for unicode BOM
                        if ((data[offset] == 0xFE && data[offset + 1] == 0xFF/*UTF-16BE*/))
                        {
                            return System.Text.Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
                        }
                        else if (data[offset] == 0xFF && data[offset + 1] == 0xFE/*UTF-16LE*/)
                        {
                            return System.Text.Encoding.Unicode.GetString(data, offset + 2, count - 2);
                        }
                    }
                }
                return ViewProvider.CopyPane.CopyDevice(data, offset, count);
            }
            return "";
        }
        /// <summary>
        /// Null data passes a count of -1, which PublishFile ignores, so the result is "&lt;&gt;".
        /// </summary>
        internal static string ExitAssembly(byte[] data)
        {
            return ExitAssembly(data, 0, data != null ? data.Length : -1);
        }
        /// <summary>
        /// Wraps the hex digits in angle brackets, e.g. {0x0A, 0xFF} gives "&lt;0AFF&gt;".
        /// </summary>
        internal static string ExitAssembly(byte[] data, int offset, int count)
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("<");
            PublishFile(data, offset, count, builder);
            builder.Append(">");
            return builder.ToString();
        }

        /// <summary>
        /// Appends two uppercase hex digits per byte. offset is capped at data.Length and count at
        /// what remains after it, so an overlong range stops at the end of data and a negative
        /// count appends nothing.
        /// </summary>
        internal static void PublishFile(byte[] data, int offset, int count, StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                count = Math.Min(count, data.Length - offset);

                for (var i = offset; i < offset + count; ++i)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", data[i]);
                }
            }
        }

        internal static double ShowCommand(byte[] data)
        {
            return ShowCommand(data, 0, data.Length);
        }

        /// <summary>
        /// Parses a decimal number from ASCII bytes, scanning from the last byte back to offset.
        /// Every byte other than a digit, '.', '+' or '-' is ignored.
        /// </summary>
        internal static double ShowCommand(byte[] data, int offset, int count)
        {
            var value = 0.0;
            var multiplier = 1.0;
            var signSeen = false;

            // Going right to left, each digit adds digit × multiplier, and multiplier then grows
            // tenfold. A '.' divides what was read so far by multiplier, turning it into the
            // fraction. Trace for "12.5": 5 gives 5, '.' gives 0.5, 2 gives 2.5, 1 gives 12.5.
            for (var i = (offset + count - 1); i >= offset; i--)
            {
                switch (data[i])
                {
                    case (byte)'\n':
                    case (byte)'\r':
                    case (byte)' ':
                    case (byte)'!':
                    case (byte)'"':
                    case (byte)'#':
                    case (byte)'$':
                    case (byte)'%':
                    case (byte)'&':
                    case (byte)'\'':
                    case (byte)'(':
                    case (byte)')':
                    case (byte)'*':
                    case (byte)',':
                    case (byte)'/':
                        continue;

                    case (byte)'.':
                        value = value / multiplier;
                        multiplier = 1.0;
                        continue;

                    case (byte)'+':
                        signSeen = true;
                        continue;

                    // Only the rightmost sign counts. A '-' negates once unless a '+' or '-'
                    // already appeared to its right, so "--3" gives -3.
                    case (byte)'-':
                        if (!signSeen)
                        {
                            value = -value;
                        }
                        signSeen = true;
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
                value = value + ((data[i] - (byte)'0') * multiplier);
                multiplier = multiplier * 10.0;
            }
            return value;
        }

        /// <summary>
        /// Writes value into buffer at offset as ASCII decimal with at most eight fraction digits,
        /// truncated and with trailing zeros dropped. Digits are built right to left at the end of
        /// scratch, then copied, and the method returns the offset after the last byte written.
        /// </summary>
        internal static int PrintActivity(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[0] = 48 /*'0'*/;
            scratch[1] = 32 /*' '*/;

            // Positive values are capped at 1e9 so that value × 1e9 stays within the range of
            // long.
            if (value > 1.0E+9)
            {
                value = 1.0E+9;
            }
            // Scaling by 1e9 and then dividing by ten leaves value × 1e8 as an integer, i.e. eight
            // fraction digits truncated toward zero.
            var digits = (long)(value * 1000000000);

            if (digits < 0)
            {
                digits = -digits;
            }
            digits = digits / 10;

            // Any value smaller than 1e-8 in size prints as a single '0' with no sign.
            if (digits == 0)
            {
                buffer[offset++] = 48 /*'0'*/;
            }
            else
            {
                var position = scratch.Length - 1;
                var lastDigit = 0;

                // The eight fraction digits come out least significant first. lastDigit records
                // the position of the first nonzero one met, which is the rightmost significant
                // digit, so the copy below ends there and trailing zeros are cut.
                for (var i = 0; i < 8; ++i)
                {
                    var digit = (byte)(digits % 10);
                    digits /= 10;
                    scratch[position] = (byte)(digit + 48 /*'0'*/);

                    if (digit != 0 && lastDigit == 0)
                    {
                        lastDigit = position;
                    }
                    position--;
                }

                // Decimal point necessary?
                if (lastDigit != 0)
                {
                    scratch[position] = 46 /*'.'*/;
                    position--;
                }
                else
                {
                    // With no nonzero fraction, the copy ends at the units digit written next at
                    // this position, so no point is emitted.
                    lastDigit = position;
                }

                do
                {
                    var digit = (byte)(digits % 10);
                    digits /= 10;
                    scratch[position] = (byte)(digit + 48 /*'0'*/);
                    position--;
                } while (digits != 0);

                // Negative number?
                if ((value < 0.0))
                {
                    scratch[position] = 45 /*'-'*/;
                    position--;
                }
                // Copies from the leftmost written byte through lastDigit. Trace for 1.5: digits
                // is 150000000, the fraction digits are seven zeros and then a 5 with lastDigit on
                // the 5, then '.' and '1' are written, and three bytes "1.5" are copied.
                Array.Copy(scratch, position + 1, buffer, offset, lastDigit - position);
                offset += lastDigit - position;
            }
            return offset;
        }

        /// <summary>
        /// Formats date as yyyy-MM-ddTHH:mm:ss followed by ±hh:mm, taking the offset from
        /// TextFileInfo.ConnectPlugin. DateTime.MinValue means the current local time.
        /// </summary>
        internal static string ViewSelection(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }
            var result = date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            var utcOffset = TextFileInfo.ConnectPlugin(date);

            // The sign comes from the whole offset and the parts are made positive, so an offset
            // of -5:30 gives "-05:30" and zero gives "+00:00".
            var sign = utcOffset.Ticks < 0 ? "-" : "+";
            var hours = utcOffset.Hours < 0 ? -1 * utcOffset.Hours : utcOffset.Hours;
            var minutes = utcOffset.Minutes < 0 ? -1 * utcOffset.Minutes : utcOffset.Minutes;

            result += sign + hours.ToString("00", CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture);

            return result;
        }
        /// <summary>
        /// Formats a PDF date such as D:20200102030405+01'00'; the pattern uses the invariant
        /// culture.
        /// </summary>
        internal static string CopyAction(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }
            var result = "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

            var utcOffset = TextFileInfo.ConnectPlugin(date);
            // Sign handling is the same as in ViewSelection, e.g. an offset of -3:30 gives
            // -03'30'.
            var sign = utcOffset.Ticks < 0 ? "-" : "+";
            var hours = (utcOffset.Hours < 0 ? -1 * utcOffset.Hours : utcOffset.Hours);
            var minutes = (utcOffset.Minutes < 0 ? -1 * utcOffset.Minutes : utcOffset.Minutes);

            result += sign + hours.ToString("00", CultureInfo.InvariantCulture) + "\'" + minutes.ToString("00", CultureInfo.InvariantCulture) + "\'";
            return result;
        }

        /// <summary>
        /// Parses a "D:" date with an optional Z, +hh'mm' or -hh'mm' suffix into local time. Null
        /// or empty text, or a date part that does not parse, yields DateTime.MinValue.
        /// </summary>
        internal static DateTime ProcessCondition(string text)
        {
            var result = DateTime.MinValue;

            if (text != "" && text != null)
            {
                if (text.StartsWith("D:"))
                {
                    text = text.Substring(2);
                }

                // remove the time zone offset information
                var zoneStart = text.IndexOfAny(new[] { '+', '-', 'Z' });
                var zone = "";

                if (zoneStart != -1)
                {
                    zone = text.Substring(zoneStart);
                    text = text.Substring(0, zoneStart);
                }
                var sign = 1;

                // A suffix "+01'00'" becomes "0100", and a 'Z' or missing suffix counts as a zero
                // offset.
                if (zone.Length > 0 && !zone.StartsWith("Z"))
                {
                    if (zone.StartsWith("-"))
                    {
                        sign = -1;
                    }
                    zone = zone.Substring(1);
                    zone = zone.Replace("'", "");
                }
                else
                {
                    zone = "0000";
                }

                try
                {
                    // The date part must match yyyyMMddHHmmss exactly, so shorter forms such as
                    // D:2020 throw, the exception is swallowed, and MinValue is returned. If only
                    // the zone digits fail to parse, the unadjusted date is returned.
                    result = DateTime.ParseExact(text, "yyyyMMddHHmmss", null);

                    var offsetHours = sign * int.Parse(zone.Substring(0, 2));
                    var offsetMinutes = sign * int.Parse(zone.Substring(2, 2));

                    // Subtracting the offset gives UTC, and ToLocalTime treats the Unspecified
                    // result as UTC. Trace for 20200102030405+01'00': 02:04:05 UTC, then converted
                    // to local time.
                    result = result.AddHours(-offsetHours);
                    result = result.AddMinutes(-offsetMinutes);
                    result = result.ToLocalTime();
                }
                catch { }
            }
            return result;
        }
    }
}
