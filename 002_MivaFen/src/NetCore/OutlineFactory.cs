using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Conversions between PDF strings, numbers and dates and their .NET values.
    /// </summary>
    internal class OutlineFactory
    {
        /// <summary>
        /// Text that needs it is written as UTF-16BE with a BOM, and everything else in the
        /// single-byte encoding; null input returns null.
        /// </summary>
        internal static byte[] ReducePage(string text)
        {
            byte[] result = null;
            if (text != null)
            {
                if (PdfEncoding.FindDirectory(text))
                {
                    // bytes needs to be in Big Endian format with Byte Order Marker
                    result = new byte[(text.Length * 2) + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;

                    Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
                }
                else
                {
                    result = SymbolTable.BatchBuildMemory.UpdateFile(text);
                }
            }
            return result;
        }

        /// <summary>
        /// Decodes a PDF text string by its BOM: UTF-8, UTF-16BE or UTF-16LE, else the single-byte
        /// encoding; null or empty input gives "".
        /// </summary>
        internal static string OpenDomain(byte[] data, int offset, int count)
        {
            if (data != null && count > 0)
            {
                if ((offset + count) <= data.Length)
                {
                    // The BOM check reads past count when count is below 3, so only the full
                    // buffer length is guarded.
                    if (((offset + 2) < data.Length) && (data[offset] == 0xEF && data[offset + 1] == 0xBB && data[offset + 2] == 0xBF/*UTF8*/))
                    {
                        return Encoding.UTF8.GetString(data, offset + 3, Math.Max(count - 3, 0));
                    }
                    if ((offset + 1) < data.Length)
                    {
                        // check for unicode BOM
                        if ((data[offset] == 0xFE && data[offset + 1] == 0xFF/*UTF-16BE*/))
                        {
                            return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
                        }
                        else if (data[offset] == 0xFF && data[offset + 1] == 0xFE/*UTF-16LE*/)
                        {
                            return Encoding.Unicode.GetString(data, offset + 2, count - 2);
                        }
                    }
                }
                return SymbolTable.BatchBuildMemory.ConnectTemplate(data, offset, count);
            }
            return "";
        }

        /// <summary>
        /// Writes the bytes as a hex string in angle brackets; a null buffer gives "&lt;&gt;".
        /// </summary>
        internal static string ListSelection(byte[] data)
        {
            var builder = new StringBuilder();
            builder.Append("<");
            if (data != null)
            {
                for (var i = 0; i < data.Length; ++i)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", data[i]);
                }
            }
            builder.Append(">");
            return builder.ToString();
        }

        /// <summary>
        /// Parses a PDF number by scanning from the last byte backwards, so every digit can be
        /// weighted by its place; "12.5" builds 5, then 0.5 at the point, then 2.5, then 12.5.
        /// </summary>
        internal static double SelectStore(byte[] data, int offset, int count)
        {
            var value = 0.0;
            var multiplier = 1.0;
            var signSeen = false;

            for (var i = (offset + count - 1); i >= offset; i--)
            {
                switch (data[i])
                {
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

                    case (byte)'.':
                        // Digits after the point were collected as a whole number; dividing by the
                        // running place value makes them a fraction.
                        value = value / multiplier;
                        multiplier = 1.0;
                        continue;

                    case (byte)'+':
                        signSeen = true;
                        continue;

                    // Only the sign nearest the digits counts; signs further left are ignored.
                    case (byte)'-':
                        if (!signSeen)
                        {
                            value = -value;
                        }
                        signSeen = true;
                        continue;

                    // White space, delimiters and stray letters are skipped and do not stop the
                    // parse.
                    default:
                        continue;
                }
                value = value + ((data[i] - (byte)'0') * multiplier);
                multiplier = multiplier * 10.0;
            }
            return value;
        }

        /// <summary>
        /// Formats a date as an XMP stamp with offset, e.g. 2020-01-02T03:04:05+01:00; MinValue is
        /// read as now.
        /// </summary>
        internal static string AttachToolbar(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }
            var result = date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            return result + FormatOffset(date, ":", "");
        }

        /// <summary>
        /// Formats a PDF date such as D:20200102030405+01'00'; MinValue is read as now.
        /// </summary>
        internal static string CloseNode(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }
            var result = "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            return result + FormatOffset(date, "'", "'");
        }

        private static string FormatOffset(DateTime date, string separator, string end)
        {
            var utcOffset = TimeZoneInfo.Local.GetUtcOffset(date);
            var sign = utcOffset.Ticks < 0 ? "-" : "+";
            var hours = utcOffset.Hours < 0 ? -1 * utcOffset.Hours : utcOffset.Hours;
            var minutes = utcOffset.Minutes < 0 ? -1 * utcOffset.Minutes : utcOffset.Minutes;

            return sign + hours.ToString("00", CultureInfo.InvariantCulture) + separator + minutes.ToString("00", CultureInfo.InvariantCulture) + end;
        }

        /// <summary>
        /// Parses a PDF date string into local time; empty, null or malformed input gives
        /// DateTime.MinValue.
        /// </summary>
        internal static DateTime InsertPath(string text)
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
                    // No zone or 'Z' is taken as UTC.
                    zone = "0000";
                }

                try
                {
                    result = DateTime.ParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

                    var offsetHours = sign * int.Parse(zone.Substring(0, 2), CultureInfo.InvariantCulture);
                    var offsetMinutes = sign * int.Parse(zone.Substring(2, 2), CultureInfo.InvariantCulture);

                    // Subtracting the offset turns the local stamp to UTC: 12:00+02'00' gives
                    // 10:00.
                    result = result.AddHours(-offsetHours);
                    result = result.AddMinutes(-offsetMinutes);
                    // ParseExact yields an Unspecified kind, which ToLocalTime treats as UTC.
                    result = result.ToLocalTime();
                }
                catch { }
            }
            return result;
        }
    }
}
