/*
 * Static helpers that turn values into byte and string forms and back. They cover four-character
 * hex output, text encoded either as big-endian UTF-16 with a byte order mark or through
 * RebuildSymbol, decoding chosen by leading mark bytes, byte-array literal strings, decimal
 * parsing and formatting over raw bytes, and "D:" date strings with a time-zone suffix. Apart from
 * the SortQueue and PrintCondition overloads delegating to their longer forms, the methods do not
 * call one another; the two date formatters both take their offset from LineInfo.ResolveVector.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;
    using System.Globalization;
    using System.Text;
    using MivaFen.Core.Encodings;
    internal class DeploymentList
    {
        /// <summary>
        /// Writes the low 16 bits of value as four characters from hexDigits, most significant
        /// nibble first, and ignores higher bits; 6703 (0x1A2F) picks indices 1, 10, 2 and 15. The
        /// buffer needs four bytes from offset.
        /// </summary>
        internal static void ShowVector(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)DeploymentList.hexDigits[value >> 12 & 15];
            buffer[offset + 1] = (byte)DeploymentList.hexDigits[value >> 8 & 15];
            buffer[offset + 2] = (byte)DeploymentList.hexDigits[value >> 4 & 15];
            buffer[offset + 3] = (byte)DeploymentList.hexDigits[value & 15];
        }
        /// <summary>
        /// Encodes the text as UTF-32 and copies each four-byte group into one int, so a surrogate
        /// pair yields one element; an empty string gives an empty array.
        /// </summary>
        internal static int[] AttachNode(string text)
        {
            Encoding encoding = Encoding.UTF32;
            byte[] bytes = encoding.GetBytes(text);
            int[] array = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            return array;
        }
        /// <summary>
        /// Returns null for null text. When PdfEncoding.CheckBookmark accepts the text, it is
        /// written as big-endian UTF-16 after the mark bytes 254, 255, taking 2 + 2 bytes per char,
        /// so 8 bytes for three chars; otherwise RebuildSymbol produces the bytes.
        /// </summary>
        internal static byte[] ProcessAction(string text)
        {
            byte[] array = null;
            if (text != null)
            {
                if (PdfEncoding.CheckBookmark(text))
                {
                    array = new byte[text.Length * 2 + 2];
                    array[0] = 254;
                    array[1] = 255;
                    Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, array, 2);
                }
                else
                {
                    array = ProcessContext.QuoteTextFile.RebuildSymbol(text);
                }
            }
            return array;
        }
        /// <summary>
        /// Picks the decoder from the leading bytes. 239,187,191 decodes the whole range as UTF-8;
        /// 254,255 decodes big-endian and 255,254 little-endian UTF-16, each skipping those two
        /// bytes. Anything else, including a range running past the array, goes to
        /// DisconnectDialog. Null data or a non-positive count gives an empty string.
        /// </summary>
        internal static string SearchClient(byte[] data, int offset, int count)
        {
            if (data != null && count > 0)
            {
                if (offset + count <= data.Length)
                {
                    // The UTF-8 mark bytes are passed to GetString along with the text rather than
                    // skipped.
                    if (offset + 2 < data.Length && data[offset] == 239 && data[offset + 1] == 187 && data[offset + 2] == 191)
                    {
                        return Encoding.UTF8.GetString(data, offset, count);
                    }
                    if (offset + 1 < data.Length)
                    {
                        if (data[offset] == 254 && data[offset + 1] == 255)
                        {
                            return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
                        }
                        if (data[offset] == 255 && data[offset + 1] == 254)
                        {
                            return Encoding.Unicode.GetString(data, offset + 2, count - 2);
                        }
                    }
                    return ProcessContext.QuoteTextFile.DisconnectDialog(data, offset, count);
                }
                return ProcessContext.QuoteTextFile.DisconnectDialog(data, offset, count);
            }
            return "";
        }
        /// <summary>
        /// Null data yields the word "null" instead of a literal.
        /// </summary>
        internal static string SortQueue(byte[] data)
        {
            if (data == null)
            {
                return "null";
            }
            return DeploymentList.SortQueue(data, 0, data.Length);
        }
        /// <summary>
        /// Wraps the bytes as a literal; bytes 7 and 8 give "new byte[]{7,8,}", with a comma after
        /// every byte including the last.
        /// </summary>
        internal static string SortQueue(byte[] data, int offset, int count)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("new byte[]{");
            DeploymentList.AddConnection(data, offset, count, stringBuilder);
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Appends each byte in decimal, clamping offset and count to the array, so an out-of-range
        /// request appends fewer bytes or none; null data appends nothing.
        /// </summary>
        internal static void AddConnection(byte[] data, int offset, int count, StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                count = Math.Min(count, data.Length - offset);
                for (int i = offset; i < offset + count; i++)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0},", new object[]
					{
						data[i]
					});
                }
            }
        }
        internal static double PrintCondition(byte[] data)
        {
            return DeploymentList.PrintCondition(data, 0, data.Length);
        }
        /// <summary>
        /// Scans the bytes from right to left, adding digits times rising powers of ten. Bytes 48
        /// to 57 are digits (byte minus 48). Byte 46 divides what was built by the current scale
        /// and restarts it, turning the right side into a fraction. Byte 45 negates unless a sign
        /// byte was already seen further right, 43 only marks a sign, and any other byte is
        /// skipped. For bytes 49, 50, 46, 53 the value goes 5, 0.5, 2.5, 12.5.
        /// </summary>
        internal static double PrintCondition(byte[] data, int offset, int count)
        {
            double value = 0.0;
            double scale = 1.0;
            bool signFound = false;
            for (int i = offset + count - 1; i >= offset; i--)
            {
                switch (data[i])
                {
                    case 43:
                        signFound = true;
                        break;
                    case 45:
                        if (!signFound)
                        {
                            value = -value;
                        }
                        signFound = true;
                        break;
                    case 46:
                        value /= scale;
                        scale = 1.0;
                        break;
                    case 48:
                    case 49:
                    case 50:
                    case 51:
                    case 52:
                    case 53:
                    case 54:
                    case 55:
                    case 56:
                    case 57:
                        value += (double)((int)(data[i] - 48)) * scale;
                        scale *= 10.0;
                        break;
                }
            }
            return value;
        }
        /// <summary>
        /// Writes value as decimal bytes at offset and returns the offset just past them. The value
        /// is capped at 1E+09 and scaled to a long with 8 fraction digits, truncating the rest.
        /// Digits are built right to left in scratch, which must hold the fraction digits, point,
        /// integer digits and sign. Trailing fraction zeros are dropped, and point byte 46 is
        /// written only when a nonzero fraction remains; zero writes a single 48. For 1.5 the long
        /// is 150000000 and the output is 49, 46, 53.
        /// </summary>
        internal static int FindView(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[0] = 48;
            scratch[1] = 32;
            if (value > 1E+09)
            {
                value = 1E+09;
            }
            long number = (long)(value * 1E+09);
            if (number < 0L)
            {
                number = -number;
            }
            number /= 10L;
            if (number == 0L)
            {
                buffer[offset++] = 48;
            }
            else
            {
                int position = scratch.Length - 1;
                int lastDigit = 0;
                for (int i = 0; i < 8; i++)
                {
                    byte digit = (byte)(number % 10L);
                    number /= 10L;
                    scratch[position] = (byte)((int)digit + 48);
                    // lastDigit marks the rightmost nonzero fraction digit, so the copy ends there
                    // and trailing zeros are left out.
                    if (digit != 0 && lastDigit == 0)
                    {
                        lastDigit = position;
                    }
                    position--;
                }
                if (lastDigit != 0)
                {
                    scratch[position] = 46;
                    position--;
                }
                else
                {
                    // With no nonzero fraction digit, the copy ends at the units digit, which the
                    // loop below writes at this position.
                    lastDigit = position;
                }
                while (true)
                {
                    byte digit2 = (byte)(number % 10L);
                    number /= 10L;
                    scratch[position] = (byte)((int)digit2 + 48);
                    if (number == 0L)
                    {
                        // The sign byte 45 goes before the first integer digit when the value was
                        // negative.
                        if (value < 0.0)
                        {
                            position--;
                            scratch[position] = 45;
                        }
                        Array.Copy(scratch, position, buffer, offset, lastDigit - position + 1);
                        offset = offset + lastDigit - position + 1;
                        break;
                    }
                    position--;
                }
            }
            return offset;
        }
        /// <summary>
        /// Formats the date as yyyyMMddHHmmss, then a sign, two-digit hours, an apostrophe and
        /// two-digit minutes from LineInfo.ResolveVector; DateTime.MinValue is replaced by the
        /// current local time. A span of minus 5 hours 30 minutes gives the suffix -05'30.
        /// </summary>
        internal static string UncheckPlugin(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }
            string text = date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            TimeSpan timeSpan = LineInfo.ResolveVector(date);
            // The sign comes from the whole span and both parts are made positive, so -5:30 does
            // not print as -05'-30.
            string str = (timeSpan.Ticks < 0L) ? "-" : "+";
            int hours = (timeSpan.Hours < 0) ? -timeSpan.Hours : timeSpan.Hours;
            int minutes = (timeSpan.Minutes < 0) ? -timeSpan.Minutes : timeSpan.Minutes;
            text = text + str + hours.ToString("00", CultureInfo.InvariantCulture) + "'" + minutes.ToString("00", CultureInfo.InvariantCulture);
            return text;
        }
        /// <summary>
        /// Like UncheckPlugin but with a "D:" prefix and a closing apostrophe after the minutes, as
        /// in +02'00'.
        /// </summary>
        internal static string AddDatabase(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }
            string text = "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            TimeSpan timeSpan = LineInfo.ResolveVector(date);
            string str = (timeSpan.Ticks < 0L) ? "-" : "+";
            int hours = (timeSpan.Hours < 0) ? -timeSpan.Hours : timeSpan.Hours;
            int minutes = (timeSpan.Minutes < 0) ? -timeSpan.Minutes : timeSpan.Minutes;
            text = text + str + hours.ToString("00", CultureInfo.InvariantCulture) + "'" + minutes.ToString("00", CultureInfo.InvariantCulture) + "'";
            return text;
        }
        /// <summary>
        /// Parses text in the form the two formatters produce, and treats a Z or a missing zone as
        /// +0000. It strips an optional "D:", splits at the first +, - or Z, removes apostrophes
        /// from the zone and parses the 14 date digits exactly. The zone offset is subtracted to
        /// reach UTC, which ToLocalTime then converts; for +05'30 the parsed time moves back 5
        /// hours 30 minutes. Null, empty or unparsable date text returns DateTime.MinValue.
        /// </summary>
        internal static DateTime EditMethod(string text)
        {
            DateTime result = DateTime.MinValue;
            if (text != "")
            {
                if (text != null)
                {
                    if (text.StartsWith("D:"))
                    {
                        text = text.Substring(2);
                    }
                    int zoneStart = text.IndexOfAny(new char[]
					{
						'+',
						'-',
						'Z'
					});
                    string zone = "";
                    if (zoneStart != -1)
                    {
                        zone = text.Substring(zoneStart);
                        text = text.Substring(0, zoneStart);
                    }
                    int sign = 1;
                    if (zone.Length > 0 && !zone.StartsWith("Z"))
                    {
                        if (zone.StartsWith("+"))
                        {
                            sign = 1;
                        }
                        else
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
                    // Any exception is swallowed. A bad date part leaves MinValue, while a zone
                    // shorter than four digits after a parsed date leaves the parsed time without
                    // the offset or the local conversion.
                    try
                    {
                        result = DateTime.ParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        int hours = sign * int.Parse(zone.Substring(0, 2));
                        int minutes = sign * int.Parse(zone.Substring(2, 2));
                        result = result.AddHours((double)(-(double)hours));
                        result = result.AddMinutes((double)(-(double)minutes));
                        result = result.ToLocalTime();
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }
        
		/// <summary>
		/// Indexed by nibble in ShowVector; its content comes from DiskService.ShowVector.
		/// </summary>
		private static readonly string hexDigits = DiskService.ShowVector(449352);
	}
}
