/*
 * Converts between strings, byte arrays, numbers and dates for text output. Strings are written
 * with a big-endian UTF-16 byte order mark when PdfEncoding.EditDockingPane accepts them, and read
 * back by checking for UTF-8 and UTF-16 byte order marks; in both directions
 * DialogLoader.RebuildSelection handles the other cases. Bytes can also be rendered through
 * per-byte format tokens, ASCII numbers parsed right to left or written with up to eight decimals,
 * and dates written and read with a signed hours and minutes UTC offset. NavigateNode uses the
 * same prefix, format and separator tokens as EnableForm. All members are static and share only
 * the hexDigits string.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
    class ClientContext
    {
        /// <summary>
        /// Lookup string indexed by 4-bit values in SplitClient below, so it must hold at least 16
        /// characters.
        /// </summary>
        private static readonly string hexDigits = PaneToken.SplitClient(449352);

        /// <summary>
        /// Writes four bytes at offset, one per nibble of the low 16 bits of value, most
        /// significant first; e.g. 0x1A2F picks characters 1, 10, 2 and 15 of hexDigits. Bits above
        /// the low 16 are ignored, and buffer needs room for offset+4 bytes.
        /// </summary>
        internal static void SplitClient(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)ClientContext.hexDigits[value >> 12 & 15];
            buffer[offset + 1] = (byte)ClientContext.hexDigits[value >> 8 & 15];
            buffer[offset + 2] = (byte)ClientContext.hexDigits[value >> 4 & 15];
            buffer[offset + 3] = (byte)ClientContext.hexDigits[value & 15];
        }

        /// <summary>
        /// Returns one int per Unicode code point by copying the UTF-32 bytes straight into an int
        /// array, so a surrogate pair becomes one element and the result can be shorter than
        /// text.Length. Encoding.UTF32 emits little-endian bytes and BlockCopy copies them
        /// unchanged, so each int is read in the host's byte order.
        /// </summary>
        internal static int[] UncheckTemplate(string text)
        {
            var bytes = Encoding.UTF32.GetBytes(text);
            var codePoints = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, codePoints, 0, bytes.Length);
            return codePoints;
        }

        /// <summary>
        /// Returns null for null text. When PdfEncoding.EditDockingPane accepts the text, the
        /// result is the big-endian UTF-16 mark 254 255 followed by exactly two bytes per char,
        /// hence the size text.Length*2+2; otherwise DialogLoader.RebuildSelection.DetachQueue does
        /// the encoding.
        /// </summary>
        internal static byte[] AttachServer(string text)
        {
            byte[] result = null;
            if (text != null)
            {
                if (PdfEncoding.EditDockingPane(text))
                {
                    result = new byte[text.Length*2 + 2];
                    result[0] = 254;
                    result[1] = byte.MaxValue;
                    Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
                }
                else
                    result = DialogLoader.RebuildSelection.DetachQueue(text);
            }
            return result;
        }

        /// <summary>
        /// Decodes a byte slice by its leading mark: 239 187 191 is skipped and the rest read as
        /// UTF-8, 254 255 selects big-endian UTF-16 and 255 254 little-endian UTF-16, each skipping
        /// its mark. Null data or a count of zero or less gives an empty string.
        /// </summary>
        internal static string EnableToolbar(byte[] data, int offset, int count)
        {
            if (data != null && count > 0)
            {
                // A slice that runs past the end of the array skips mark detection and goes
                // straight to SplitLine.
                if (offset + count <= data.Length)
                {
                    // Math.Max keeps the UTF-8 length at zero when count is under 3, so a slice
                    // holding only the three mark bytes decodes to an empty string.
                    if (offset + 2 < data.Length && (int)data[offset] == 239 &&
                        data[offset + 1] == 187 && data[offset + 2] == 191)
                        return Encoding.UTF8.GetString(data, offset + 3, Math.Max(count - 3, 0));
                    if (offset + 1 < data.Length)
                    {
                        if (data[offset] == 254 && data[offset + 1] == byte.MaxValue)
                            return Encoding.BigEndianUnicode.GetString(data, offset + 2,
                                count - 2);
                        if (data[offset] == byte.MaxValue && data[offset + 1] == 254)
                            return Encoding.Unicode.GetString(data, offset + 2, count - 2);
                    }
                    // No recognised mark: the whole slice is decoded by
                    // DialogLoader.RebuildSelection.SplitLine.
                    return DialogLoader.RebuildSelection.SplitLine(data, offset, count);
                }

                return DialogLoader.RebuildSelection.SplitLine(data, offset, count);
            }
            return "";
        }

        /// <summary>
        /// Null yields a fixed token string instead of a wrapped rendering; otherwise the whole
        /// array is rendered.
        /// </summary>
        internal static string DisposeDialog(byte[] data)
        {
            if (data == null)
                return PaneToken.SplitClient(449271);
            return ClientContext.DisposeDialog(data, 0, data.Length);
        }

        /// <summary>
        /// Renders the slice between an opening and a closing token, with each byte formatted by
        /// BatchBuildAction.
        /// </summary>
        internal static string DisposeDialog(byte[] data, int offset, int count)
        {
            var builder = new StringBuilder();
            builder.Append(PaneToken.SplitClient(26327));
            ClientContext.BatchBuildAction(data, offset, count, builder);
            builder.Append(PaneToken.SplitClient(26330));
            return builder.ToString();
        }

        /// <summary>
        /// Appends each byte of the slice through one format token with invariant culture. Offset
        /// is clamped to the array length and count to what remains, so an overlong slice is cut
        /// short: with length 10, offset 8 and count 5, only bytes 8 and 9 are rendered. Null data
        /// appends nothing.
        /// </summary>
        internal static void BatchBuildAction(byte[] data, int offset, int count,
            StringBuilder builder)
        {
            if (data != null)
            {
                offset = Math.Min(offset, data.Length);
                count = Math.Min(count, data.Length - offset);
                for (var index = offset; index < offset + count; ++index)
                {
                    builder.AppendFormat((IFormatProvider)CultureInfo.InvariantCulture,
                        PaneToken.SplitClient(68866), (object)data[index]);
                }
            }
        }

        /// <summary>
        /// Parses the whole array, so data must not be null.
        /// </summary>
        internal static double LoadDialog(byte[] data)
        {
            return ClientContext.LoadDialog(data, 0, data.Length);
        }

        /// <summary>
        /// Parses an ASCII number by walking the slice from its last byte to its first, adding each
        /// digit times scale and then multiplying scale by ten. A '.' divides the value gathered so
        /// far by scale and resets scale, which turns those digits into the fraction. Every byte
        /// other than a digit, '+', '-' or '.' is skipped, so whitespace and separators anywhere
        /// are ignored; an empty slice gives 0.
        /// </summary>
        internal static double LoadDialog(byte[] data, int offset, int count)
        {
            var value = 0.0;
            var scale = 1.0;
            var signSeen = false;
            // Trace for "12.5": '5' gives 5 with scale 10, '.' makes 0.5 with scale 1, '2' gives
            // 2.5 and '1' gives 12.5.
            for (var index = offset + count - 1; index >= offset; --index)
            {
                switch (data[index])
                {
                    case 10:
                    case 13:
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                    case 41:
                    case 42:
                    case 44:
                    case 47:
                        continue;
                    case 43:
                        signSeen = true;
                        continue;
                    // Only the sign met first from the right takes effect; a '+' there keeps any
                    // '-' further left from negating the value.
                    case 45:
                        if (!signSeen)
                            value = -value;
                        signSeen = true;
                        continue;
                    case 46:
                        value = value/scale;
                        scale = 1.0;
                        continue;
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
                        break;
                    default:
                        continue;
                }
                value += (data[index] - 48)*scale;
                scale *= 10.0;
            }
            return value;
        }

        /// <summary>
        /// Writes value as ASCII into buffer at offset and returns the offset just past it. Values
        /// above 1e9 are clamped; the number is scaled by 1e9 and then divided by ten, so eight
        /// decimals are kept and the ninth is truncated, not rounded. Digits are assembled in
        /// scratch from its last slot backwards, so scratch must hold the fraction, the point, the
        /// integer digits and the sign.
        /// </summary>
        internal static int FindClient(double value, byte[] buffer, int offset,
            byte[] scratch)
        {
            scratch[0] = 48;
            scratch[1] = 32;
            double clamped = value;
            if (value > 1E+09)
                clamped = 1E+09;
            var scaled = (long)(clamped*1E+09);
            if (scaled < 0L)
                scaled = -scaled;
            // Magnitudes under 1e-8 leave zero here and are written as a single '0' with no sign.
            var digits = scaled/10L;
            if (digits == 0L)
            {
                buffer[offset++] = 48;
            }
            else
            {
                // This loop always writes exactly eight fraction digits; lastDigit records the
                // rightmost nonzero one, so trailing zeros fall outside the copied range.
                var position = scratch.Length - 1;
                var lastDigit = 0;
                for (var i = 0; i < 8; ++i)
                {
                    var digit = (byte)(digits%10L);
                    digits /= 10L;
                    scratch[position] = (byte)(digit + 48);
                    if (digit != (byte)0 && lastDigit == 0)
                        lastDigit = position;
                    --position;
                }
                // With no nonzero fraction digit no point is written, and lastDigit moves to the
                // slot where the integer's last digit goes.
                if (lastDigit != 0)
                {
                    scratch[position] = 46;
                    --position;
                }
                else
                    lastDigit = position;
                // The integer part is written at least once, so 0.25 keeps its leading '0'.
                for (;;)
                {
                    var digit = (byte)(digits%10L);
                    digits /= 10L;
                    scratch[position] = (byte)(digit + 48);
                    if (digits != 0L)
                        --position;
                    else
                        break;
                }
                // The sign comes from clamped, because scaled was made positive above.
                if (clamped < 0.0)
                {
                    --position;
                    scratch[position] = 45;
                }
                // Trace for 2.5: digits is 250000000, the fraction loop writes 50000000 with
                // lastDigit on the 5, then come the point and the 2, so the copied range is "2.5".
                Array.Copy((Array)scratch, position, (Array)buffer, offset, lastDigit - position + 1);
                offset = offset + lastDigit - position + 1;
            }
            return offset;
        }

        /// <summary>
        /// Formats date with an invariant-culture format token, then appends the UTC offset from
        /// DialogToken.PrintTeltanex as a sign, hours, a separator token and minutes.
        /// DateTime.MinValue stands for the current time.
        /// </summary>
        internal static string OpenAddin(DateTime date)
        {
            if (date == DateTime.MinValue)
                date = DateTime.Now;
            var text = date.ToString(PaneToken.SplitClient(449276), (IFormatProvider)CultureInfo.InvariantCulture);
            var utcOffset = DialogToken.PrintTeltanex(date);
            // The sign is taken from Ticks rather than Hours, so an offset of minus 30 minutes,
            // whose Hours is 0, still gets the negative sign; hours and minutes are then written
            // as magnitudes.
            var sign = utcOffset.Ticks < 0L
                ? PaneToken.SplitClient(31031)
                : PaneToken.SplitClient(25528);
            var hours = utcOffset.Hours < 0 ? -utcOffset.Hours : utcOffset.Hours;
            var minutes = utcOffset.Minutes < 0 ? -utcOffset.Minutes : utcOffset.Minutes;
            var result = text + sign + hours.ToString(PaneToken.SplitClient(31139), (IFormatProvider)CultureInfo.InvariantCulture) +
                        PaneToken.SplitClient(449315) +
                        minutes.ToString(PaneToken.SplitClient(31139), (IFormatProvider)CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>
        /// Writes a prefix token, the date in a format token using the current culture, then the
        /// sign, hours and minutes, each of the last two followed by the same separator token.
        /// DateTime.MinValue is replaced by the current time.
        /// </summary>
        internal static string EnableForm(DateTime date)
        {
            if (date == DateTime.MinValue)
                date = DateTime.Now;
            var text = PaneToken.SplitClient(449318) +
                       date.ToString(PaneToken.SplitClient(449323));
            var utcOffset = DialogToken.PrintTeltanex(date);
            var sign = utcOffset.Ticks < 0L
                ? PaneToken.SplitClient(31031)
                : PaneToken.SplitClient(25528);
            var hours = utcOffset.Hours < 0 ? -utcOffset.Hours : utcOffset.Hours;
            var minutes = utcOffset.Minutes < 0 ? -utcOffset.Minutes : utcOffset.Minutes;
            var result = text + sign + hours.ToString(PaneToken.SplitClient(31139), (IFormatProvider)CultureInfo.InvariantCulture) +
                        PaneToken.SplitClient(81984) +
                        minutes.ToString(PaneToken.SplitClient(31139), (IFormatProvider)CultureInfo.InvariantCulture) +
                        PaneToken.SplitClient(81984);
            return result;
        }

        /// <summary>
        /// Parses text in the EnableForm layout into local time. When the prefix token is present,
        /// two characters are removed, and the first '+', '-' or 'Z' starts the zone part. Null,
        /// empty or unparsable text returns DateTime.MinValue, because every exception is
        /// swallowed.
        /// </summary>
        internal static DateTime NavigateNode(string text)
        {
            var dateTime = DateTime.MinValue;
            if (text != "" && text != null)
            {
                if (text.StartsWith(PaneToken.SplitClient(449318)))
                    text = text.Substring(2);
                var zoneIndex = text.IndexOfAny(new char[3]
                {
                    '+',
                    '-',
                    'Z'
                });
                var zone = "";
                if (zoneIndex != -1)
                {
                    zone = text.Substring(zoneIndex);
                    text = text.Substring(0, zoneIndex);
                }
                var sign = 1;
                // A zone that is missing or starts with token 127600 falls back to a default zone
                // token; otherwise the sign is read and the separator token removed, so only the
                // hour and minute digits remain.
                if (zone.Length > 0 && !zone.StartsWith(PaneToken.SplitClient(127600)))
                {
                    if (zone.StartsWith(PaneToken.SplitClient(31031)))
                        sign = -1;
                    zone = zone.Substring(1);
                    zone = zone.Replace(PaneToken.SplitClient(81984),
                        "");
                }
                else
                    zone = PaneToken.SplitClient(31144);
                try
                {
                    // ParseExact gives an unspecified Kind, which ToLocalTime treats as UTC, so
                    // the parsed offset is subtracted first: 10:00 with +02 becomes 08:00 UTC
                    // before the conversion. If ParseExact succeeds but the zone digits fail to
                    // parse, the unadjusted parsed time is returned.
                    dateTime = DateTime.ParseExact(text, PaneToken.SplitClient(449323), (IFormatProvider)null);
                    var hours = sign*int.Parse(zone.Substring(0, 2));
                    var minutes = zone.Length > 2 ? sign*int.Parse(zone.Substring(2, 2)) : 0;
                    dateTime = dateTime.AddHours(-hours);
                    dateTime = dateTime.AddMinutes(-minutes);
                    dateTime = dateTime.ToLocalTime();
                }
                catch
                {
                }
            }
            return dateTime;
        }
    }
}
