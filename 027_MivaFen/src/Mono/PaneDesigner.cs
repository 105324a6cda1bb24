/*
 * Converts between .NET values and the byte and text forms used in PDF data. Strings become bytes,
 * with a UTF-16 big-endian marker when PdfEncoding.DetachDockingPane accepts them, and bytes
 * become strings by checking for byte-order marks. Bytes are also turned into hex text, digit
 * bytes are parsed into doubles, and doubles are written into a caller's buffer as trimmed
 * fixed-point text. Dates are formatted with a signed hour and minute offset from DeviceDictionary
 * and parsed back to local time. All members are static, and the only stored state is the hex
 * digit table.
 */
using System;
using System.Text;
using System.Globalization;

using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
    internal class PaneDesigner
    {
        public PaneDesigner()
        {

        }

        /// <summary>
        /// Indexed by nibble value 0 to 15, so it must hold at least 16 characters.
        /// </summary>
        static readonly string hexDigits = PaneStack.CleanServer(448729);

        /// <summary>
        /// Writes the low 16 bits of value as four characters, highest nibble first, and drops any
        /// higher bits. For 0x1A2F the indices are 1, 10, 2 and 15; buffer needs four bytes from
        /// offset.
        /// </summary>
        internal static void CleanServer(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)PaneDesigner.hexDigits[(value >> 12) & 15];
            buffer[offset + 1] = (byte)PaneDesigner.hexDigits[(value >> 8) & 15];
            buffer[offset + 2] = (byte)PaneDesigner.hexDigits[(value >> 4) & 15];
            buffer[offset + 3] = (byte)PaneDesigner.hexDigits[(value) & 15];
        }

        /// <summary>
        /// Returns one int per code point: UTF-32 turns a surrogate pair into one four-byte unit.
        /// BlockCopy reinterprets the little-endian bytes as ints, which equal the code points on
        /// little-endian machines. 'A' followed by one emoji gives two ints.
        /// </summary>
        internal static int[] SortActivator(string text)
        {
            byte[] data = Encoding.UTF32.GetBytes(text);
            int[] res = new int[data.Length / 4];
            System.Buffer.BlockCopy(data, 0, res, 0, data.Length);
            return res;
        }

        /// <summary>
        /// Null text gives null. When DetachDockingPane accepts the text, the result is FE FF
        /// followed by big-endian UTF-16; Length * 2 + 2 is the exact size because Length counts
        /// UTF-16 units. Otherwise QuoteMethod makes the bytes.
        /// </summary>
        internal static byte[] ViewPath(string text)
        {
            byte[] res = null;
            if (text != null)
            {
                if (PdfEncoding.DetachDockingPane(text))
                {
                    res = new byte[(text.Length) * 2 + 2];

                    res[0] = (254);
                    res[1] = (255);

                    int count = Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, res, 2);
                }
                else
                {
                    res = TemplateList.DisposeBuilder.QuoteMethod(text);
                }
            }
            return res;
        }

        /// <summary>
        /// Picks a decoder from a mark at offset. EF BB BF selects UTF-8 over the whole range. FE
        /// FF selects big-endian UTF-16 and FF FE little-endian UTF-16, each with the two mark
        /// bytes skipped. Any other start, or a range running past the array, goes to SearchView.
        /// Null data or count of zero or less gives an empty string.
        /// </summary>
        internal static string DisableBuilder(byte[] data, int offset, int count)
        {
            if ((data != null) && (count > 0))
            {
                if (offset + count <= data.Length)
                {
                    if ((offset + 2 < data.Length) && (data[offset] == 239) && (data[offset + 1] == 187) && (data[offset + 2] == 191))
                    {
                        return Encoding.UTF8.GetString(data, offset, count);
                    }
                    else if (offset + 1 < data.Length)
                    {
                        if ((data[offset] == 254) && (data[offset + 1] == 255))
                        {
                            return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
                        }
                        else if ((data[offset] == 255) && (data[offset + 1] == 254))
                        {
                            return Encoding.Unicode.GetString(data, offset + 2, count - 2);
                        }
                        else
                        {
                            return TemplateList.DisposeBuilder.SearchView(data, offset, count);
                        }
                    }
                    else
                    {
                        return TemplateList.DisposeBuilder.SearchView(data, offset, count);
                    }
                }
                else
                {
                    return TemplateList.DisposeBuilder.SearchView(data, offset, count);
                }

            }
            return "";
        }

        /// <summary>
        /// A null array gives a fixed looked-up string, not an empty wrapper.
        /// </summary>
        internal static string DisconnectConnection(byte[] data)
        {
            if (data == null)
                return PaneStack.CleanServer(448648);
            else
                return DisconnectConnection(data, 0, data.Length);
        }

        /// <summary>
        /// Wraps the formatted bytes between two looked-up strings.
        /// </summary>
        internal static string DisconnectConnection(byte[] data, int offset, int count)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(PaneStack.CleanServer(25880));

            PaneDesigner.EnableXmlFile(data, offset, count, sb);

            sb.Append(PaneStack.CleanServer(25883));

            return sb.ToString();
        }

        internal static void EnableXmlFile(byte[] data, int offset, int count, StringBuilder builder)
        {
            if (data != null)
            {
                // Clamps offset and count to the array's end, so an offset past the end appends
                // nothing.
                offset = Math.Min(offset, data.Length);
                count = Math.Min(count, data.Length - offset);

                for (int pos = offset; pos < offset + count; pos++)
                {
                    builder.AppendFormat(CultureInfo.InvariantCulture, PaneStack.CleanServer(68419), data[pos]);
                }
            }
        }

        internal static double IncreaseLine(byte[] data)
        {
            return IncreaseLine(data, 0, data.Length);
        }

        /// <summary>
        /// Scans from the last byte back. Each digit is added at the current place value. A '.'
        /// divides what has been gathered by the place value, turning it into the fraction, and
        /// restarts at units. A '-' negates only if no sign has been met yet to its right, and
        /// other bytes are skipped. Trace for '-12.5': 5, 0.5, 2.5, 12.5, -12.5.
        /// </summary>
        internal static double IncreaseLine(byte[] data, int offset, int count)
        {
            double number = 0;
            double mul = 1;
            bool potitive = false;

            for (int index = offset + count - 1; index >= offset; index--)
            {
                switch (data[index])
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
                        number = number + (data[index] - (byte)'0') * mul;
                        mul *= 10;
                        break;
                    case (byte)'.':
                        number /= mul;
                        mul = 1;
                        break;
                    case (byte)'+':
                        potitive = true;
                        break;
                    case (byte)'-':
                        if (potitive == false)
                        {
                            number = -number;
                        }
                        potitive = true;
                        break;
                }
            }

            return number;
        }

        /// <summary>
        /// Writes value into output at position in the same trimmed fixed-point form as
        /// GroupProvider.SortActivator, with no trailing space, and returns the position just past
        /// it. Digits are built from the end of scratch. For magnitudes up to 1e9 the text takes at
        /// most 20 bytes: a sign, ten integer digits, a point and eight fraction digits.
        /// </summary>
        internal static int UncheckQueue(double value, byte[] output, int position, byte[] scratch)
        {
            scratch[0] = (byte)'0';
            scratch[1] = (byte)' ';

            if (value > 1e+9)
                value = 1e+9;

            long l = (long)(value * 1e9);

            if (l < 0)
                l = -l;

            l /= 10;

            // Magnitudes below 1e-8 leave l at 0 and take the else branch, writing a lone '0'.
            if (l != 0)
            {

                int t = scratch.Length - 1;

                int nonzero = 0;

                for (int i = 0; i < 8; i++)
                {
                    byte c = (byte)(l % 10);
                    l /= 10;

                    scratch[t] = (byte)(c + (byte)'0');

                    if ((c != 0) && (nonzero == 0))
                    {
                        nonzero = t;
                    }

                    t--;
                }

                if (nonzero != 0)
                {
                    scratch[t] = 46;
                    t--;
                }
                else
                {
                    nonzero = t;
                }

                while (true)
                {

                    byte c = (byte)(l % 10);
                    l /= 10;

                    scratch[t] = (byte)(c + 48);

                    if (l == 0)
                    {
                        if (value < 0)
                        {
                            t--;
                            scratch[t] = 45;
                        }
                        break;
                    }

                    t--;
                }

                // Copies from the sign or first digit up to the last kept digit: for 0.25, l is
                // 25000000 and the four bytes '0.25' are copied.
                Array.Copy(scratch, t, output, position, nonzero - t + 1);
                position = position + nonzero - t + 1;
            }
            else
            {
                output[position++] = (byte)'0';
            }

            return position;
        }

        /// <summary>
        /// Formats the date with an invariant pattern, then appends a sign, hours, a separator and
        /// minutes from DeviceDictionary.DisableToolbox; DateTime.MinValue stands for now. The sign
        /// comes from Ticks because an offset of minus 30 minutes has Hours of 0. Hours and Minutes
        /// carry the sign themselves, so only their magnitudes are written.
        /// </summary>
        internal static string ResolveSymbol(DateTime date)
        {
            if (date == DateTime.MinValue)
                date = DateTime.Now;

            string t = date.ToString(PaneStack.CleanServer(448653), CultureInfo.InvariantCulture);

            TimeSpan zone = DeviceDictionary.DisableToolbox(date);
            string zone_sign = zone.Ticks < 0 ? PaneStack.CleanServer(30584) : PaneStack.CleanServer(25070);
            int offset_hours = zone.Hours < 0 ? -zone.Hours : zone.Hours;
            int offset_minutes = zone.Minutes < 0 ? -zone.Minutes : zone.Minutes;
            t = t + zone_sign + offset_hours.ToString(PaneStack.CleanServer(30692), CultureInfo.InvariantCulture)
                + PaneStack.CleanServer(448692) + offset_minutes.ToString(PaneStack.CleanServer(30692), CultureInfo.InvariantCulture);

            return t;
        }

        /// <summary>
        /// Uses the same offset logic with a prefix and a different separator, which also follows
        /// the minutes. No provider is passed for the date pattern, so the current culture applies.
        /// </summary>
        internal static string JoinStub(DateTime date)
        {
            if (date == DateTime.MinValue)
                date = DateTime.Now;

            string t = PaneStack.CleanServer(448695) + date.ToString(PaneStack.CleanServer(448700));

            TimeSpan zone = DeviceDictionary.DisableToolbox(date);
            string zone_sign = zone.Ticks < 0 ? PaneStack.CleanServer(30584) : PaneStack.CleanServer(25070);
            int offset_hours = zone.Hours < 0 ? -zone.Hours : zone.Hours;
            int offset_minutes = zone.Minutes < 0 ? -zone.Minutes : zone.Minutes;
            t = t + zone_sign + offset_hours.ToString(PaneStack.CleanServer(30692), CultureInfo.InvariantCulture)
                + PaneStack.CleanServer(88636) + offset_minutes.ToString(PaneStack.CleanServer(30692), CultureInfo.InvariantCulture) + PaneStack.CleanServer(88636);

            return t;
        }

        /// <summary>
        /// Reverses JoinStub's form and gives DateTime.MinValue for null or empty text. A text
        /// starting with the prefix loses its first two characters.
        /// </summary>
        internal static DateTime FreeTemplate(string text)
        {
            DateTime res = DateTime.MinValue;

            if ((text != "") && (text != null))
            {
                if (text.StartsWith(PaneStack.CleanServer(448695)))
                {
                    text = text.Substring(2);
                }

                // Everything from the first '+', '-' or 'Z' is the offset; without one, a default
                // offset string is used.
                int pos = text.IndexOfAny(new char[] { '+', '-', 'Z' });
                string zone = "";

                if (pos != -1)
                {
                    zone = text.Substring(pos);
                    text = text.Substring(0, pos);
                }

                int mul = 1;

                if (zone.Length > 0)
                {
                    // A zone starting with the looked-up string gets the default. Otherwise mul
                    // takes the sign, then the sign character and the separators are removed,
                    // leaving hours and minutes as the first four digits.
                    if (!zone.StartsWith(PaneStack.CleanServer(127214)))
                    {
                        if (zone.StartsWith(PaneStack.CleanServer(30584)))
                        {
                            mul = -1;
                        }
                        zone = zone.Substring(1);
                        zone = zone.Replace(PaneStack.CleanServer(88636), "");
                    }
                    else
                    {
                        zone = PaneStack.CleanServer(30697);
                    }
                }
                else
                {
                    zone = PaneStack.CleanServer(30697);
                }

                // Subtracting the offset gives UTC, and ToLocalTime treats ParseExact's
                // Unspecified result as UTC; offset digits 0530 with mul 1 take off 5 hours 30
                // minutes. Failures are swallowed. A failed date parse leaves MinValue, while a
                // bad offset after a good parse leaves the unadjusted parsed time.
                try
                {
                    res = DateTime.ParseExact(text, PaneStack.CleanServer(448700), null);

                    int hour_offset = mul * int.Parse(zone.Substring(0, 2));
                    int min_offset = mul * int.Parse(zone.Substring(2, 2));

                    res = res.AddHours(-hour_offset);
                    res = res.AddMinutes(-min_offset);

                    res = res.ToLocalTime();
                }
                catch
                {
                }
            }
            return res;
        }

    }
}
