using MivaFen.Core.Encodings;
using System;
using System.Globalization;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    internal class ByteStream
    {
        public ByteStream()
        { }

        /// <summary>
        /// The table is indexed by a nibble from 0 to 15, so it must hold at least 16 characters.
        /// </summary>
        private static readonly string s_hexChars = TreeNodeService.ClearVector(449352);

        /// <summary>
        /// Writes the low 16 bits of c as four characters, high nibble first, into buf[offset]
        /// through buf[offset + 3]; for c = 0x12AB the table is read at 1, 2, 10 and 11.
        /// </summary>
        internal static void AppendHex(int c, byte[] buf, int offset)
        {
            buf[offset] = (byte)s_hexChars[(c >> 12) & 0xf];
            buf[offset + 1] = (byte)s_hexChars[(c >> 8) & 0xf];
            buf[offset + 2] = (byte)s_hexChars[(c >> 4) & 0xf];
            buf[offset + 3] = (byte)s_hexChars[c & 0xf];
        }

        #region UTF32 to chars.

        /// <summary>
        /// UTF-32 uses four bytes per code point, so a surrogate pair becomes one int;
        /// Encoding.UTF32 is little-endian, so on a little-endian machine each int equals its code
        /// point.
        /// </summary>
        internal static int[] GetUTF32Chars(string text)
        {
            byte[] b = System.Text.Encoding.UTF32.GetBytes(text);

            int[] chars = new int[b.Length / 4];

            Buffer.BlockCopy(b, 0, chars, 0, b.Length);

            return chars;
        }

        #endregion

        #region GetEncodeBytes

        /// <summary>
        /// Null gives null. Text accepted by PdfEncoding.AllocateClient becomes an FE FF mark
        /// followed by big-endian UTF-16, so "ab" yields 6 bytes; any other text goes to
        /// ReplaceBitmap.ClearMenu.
        /// </summary>
        internal static byte[] GetEncodeBytes(string value)
        {
            if (value == null)
                return null;

            byte[] data = null;

            if (PdfEncoding.AllocateClient(value))
            {
                data = new byte[value.Length * 2 + 2];
                data[0] = 0xFE;
                data[1] = 0xFF;

                int l = System.Text.Encoding.BigEndianUnicode.GetBytes(value, 0, value.Length, data, 2);
            }
            else
            {
                data = TreeNodeProvider.ReplaceBitmap.ClearMenu(value);
            }

            return data;
        }

        #endregion

        #region GetTextString

        /// <summary>
        /// Picks the decoder from a leading byte order mark: EF BB BF selects UTF-8, and FE FF or
        /// FF FE select big- or little-endian UTF-16, which skip the two mark bytes. Unmarked input
        /// and any range running past the array end go to ReplaceBitmap.AddStub; null data or a
        /// count of zero or less gives an empty string.
        /// </summary>
        internal static string GetTextString(byte[] data, int startIndex, int count)
        {
            if (data != null && count > 0)
            {
                if ((startIndex + count) <= data.Length)
                {
                    if ((startIndex + 2) < data.Length)
                    {
                        if ((data[startIndex] == 0xEF) && (data[startIndex + 1] == 0xBB) && (data[startIndex + 2] == 0xBF))
                        {
                            //UTF8 encoding supported.
                            return System.Text.Encoding.UTF8.GetString(data, startIndex, count);
                        }
                    }

                    if ((startIndex + 1) < data.Length)
                    {
                        if ((data[startIndex] == 0xFE) && (data[startIndex + 1] == 0xFF))
                        {
                            //UTF16 BigEndian encoding supported.
                            return System.Text.Encoding.BigEndianUnicode.GetString(data, startIndex + 2, count - 2);
                        }
                        else if ((data[startIndex] == 0xFF) && (data[startIndex + 1] == 0xFE))
                        {
                            //UTF16 encoding supported.
                            return System.Text.Encoding.Unicode.GetString(data, startIndex + 2, count - 2);
                        }
                    }

                    return TreeNodeProvider.ReplaceBitmap.AddStub(data, startIndex, count);
                }

                return TreeNodeProvider.ReplaceBitmap.AddStub(data, startIndex, count);
            }

            return string.Empty;
        }

        #endregion

        #region ToString

        internal static string ToString(byte[] data)
        {
            if (data == null)
                return TreeNodeService.ClearVector(449271);

            return ToString(data, 0, data.Length);
        }

        internal static string ToString(byte[] data, int startIndex, int count)
        {
            StringBuilder str = new StringBuilder();

            StringBuilder r = str.Append(TreeNodeService.ClearVector(26327));
            ToHexString(data, startIndex, count, str);
            str.Append(TreeNodeService.ClearVector(26330));

            return str.ToString();
        }

        /// <summary>
        /// The range is clamped first: with 5 bytes, startIndex 3 and count 10 gives count 2, so
        /// bytes 3 and 4 are written. Formatting uses the invariant culture.
        /// </summary>
        internal static void ToHexString(byte[] data, int startIndex, int count, StringBuilder text)
        {
            if (data != null)
            {
                startIndex = Math.Min(startIndex, data.Length);
                count = Math.Min(count, data.Length - startIndex);

                for (int i = startIndex; i < startIndex + count; ++i)
                {
                    StringBuilder f = text.AppendFormat(CultureInfo.InvariantCulture, TreeNodeService.ClearVector(68866), data[i]);
                }
            }
        }

        #endregion

        #region Canonical form.

        #region FloatToCanonicalFormat

        internal static double ToDouble(byte[] data)
        {
            return ToDouble(data, 0, data.Length);
        }

        /// <summary>
        /// Walks the bytes from last to first; fp adds each digit times its place value a, which
        /// grows tenfold per digit. A '.' divides the sum so far by a, turning it into the
        /// fraction, and resets a, so "12.5" goes 5, 0.5, 2.5, 12.5. A '-' negates the sum unless a
        /// sign was already met, and punctuation or any other byte is ignored.
        /// </summary>
        internal static double ToDouble(byte[] data, int startIndex, int count)
        {
            double fp = 0;
            double a = 1;
            bool n = false;

            for (int i = (startIndex + count - 1); i >= startIndex; i--)
            {
                switch (data[i])
                {
                    case (byte)'\n':
                    case (byte)'\r':
                    case (byte)' ':
                    case (byte)'!':
                    case (byte)'\"':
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

                        break;
                    case (byte)'.':
                        fp = (fp / a);
                        a = 1;

                        break;
                    case (byte)'+':
                        n = true;

                        break;
                    case (byte)'-':
                        if (!n)
                            fp = -fp;

                        n = true;

                        break;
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
                        fp += (data[i] - 48) * a;
                        a *= 10;

                        break;
                }
            }

            return fp;
        }


        /// <summary>
        /// Writes value as ASCII digits into data at offset and returns the offset just past them.
        /// buffer is filled from its end backwards, so it must fit eight fraction digits, a point,
        /// the integer digits and a sign.
        /// </summary>
        internal static int GetCanonicalFormat(double value, byte[] data, int offset, byte[] buffer)
        {
            buffer[0] = (byte)'0';
            buffer[1] = (byte)' ';

            // Capping at 1e9 keeps value * 1e9 at or below 1e18, within long; dividing by 10 then
            // leaves eight fraction digits, truncated rather than rounded.
            if (value > 1000000000)
                value = 1000000000;

            long d = (long)(value * 1000000000);

            if (d < 0)
                d = -d;

            d /= 10;

            if (d == 0)
            {
                data[offset++] = ((byte)'0');
            }
            else
            {
                int i = buffer.Length - 1;

                int e = 0;

                // Fraction digits come least significant first, and e marks the first non-zero
                // one, so trailing zeros fall outside the copied range.
                for (int n = 0; n < 8; n++)
                {
                    byte r = (byte)(d % 10);

                    d /= 10;

                    buffer[i] = (byte)(r + 48);

                    if (r != 0 && e == 0)
                    {
                        e = i;
                    }

                    i--;
                }

                if (e != 0)
                {
                    buffer[i] = (byte)'.';
                    i--;
                }
                else
                {
                    e = i;
                }

                // For 1.5, d is 150000000: the loop stores 00000005 with e on the 5, then '.' and
                // '1' go in front, and "1.5" is copied. For 2.0 no fraction digit is non-zero, e
                // moves to the integer part, and only "2" is copied.
                while (true)
                {
                    byte t = (byte)(d % 10);

                    d /= 10;

                    buffer[i] = (byte)(t + 48);

                    if (d == 0)
                    {
                        if (value < 0)
                        {
                            i--;
                            buffer[i] = (byte)'-';
                        }

                        break;
                    }

                    i--;
                }

                Array.Copy(buffer, i, data, offset, e - i + 1);

                offset = offset + e - i + 1;
            }

            return offset;
        }


        #endregion

        #region DateTime

        /// <summary>
        /// DateTime.MinValue is replaced by the current time. The offset from
        /// OutlineService.OrderNetwork follows the date as a sign, hours, a separator and minutes.
        /// </summary>
        internal static string GetPdfDateTimeString(DateTime value)
        {
            //Value cannot be 0.
            if (value == DateTime.MinValue)
                value = DateTime.Now;

            string s = value.ToString(TreeNodeService.ClearVector(449276), CultureInfo.InvariantCulture);

            TimeSpan o = OutlineService.OrderNetwork(value);

            // The sign comes from Ticks, not Hours, so an offset of minus 30 minutes, whose Hours
            // is 0, still gets the negative sign; hours and minutes are then made positive.
            string n = (o.Ticks < 0) ? TreeNodeService.ClearVector(31031) : TreeNodeService.ClearVector(25528);

            int h = (o.Hours < 0) ? -o.Hours : o.Hours;
            int m = (o.Minutes < 0) ? -o.Minutes : o.Minutes;

            s += n + h.ToString(TreeNodeService.ClearVector(31139), CultureInfo.InvariantCulture) + TreeNodeService.ClearVector(449315) + m.ToString(TreeNodeService.ClearVector(31139), CultureInfo.InvariantCulture);

            return s;
        }

        /// <summary>
        /// Follows the same scheme with a prefix, another date pattern and a separator after the
        /// minutes too. No format provider is given for the date part, so it follows the current
        /// culture.
        /// </summary>
        internal static string GetXmpDateTimeString(DateTime value)
        {
            //Value cannot be 0.
            if (value == DateTime.MinValue)
                value = DateTime.Now;

            string s = TreeNodeService.ClearVector(449318) + value.ToString(TreeNodeService.ClearVector(449323));

            TimeSpan o = OutlineService.OrderNetwork(value);

            string n = (o.Ticks < 0) ? TreeNodeService.ClearVector(31031) : TreeNodeService.ClearVector(25528);

            int h = (o.Hours < 0) ? -o.Hours : o.Hours;
            int m = (o.Minutes < 0) ? -o.Minutes : o.Minutes;

            s += n + h.ToString(TreeNodeService.ClearVector(31139), CultureInfo.InvariantCulture) + TreeNodeService.ClearVector(81984) + m.ToString(TreeNodeService.ClearVector(31139), CultureInfo.InvariantCulture) + TreeNodeService.ClearVector(81984);

            return s;
        }

        internal static DateTime GetDateTime(string value)
        {
            DateTime time = DateTime.MinValue;

            if (value != "")
            {
                if (value != null)
                {
                    if (value.StartsWith(TreeNodeService.ClearVector(449318)))
                    {
                        value = value.Substring(2);
                    }

                    // The offset part starts at the first '+', '-' or 'Z'; if none is found, a
                    // fixed default offset is used.
                    int z = value.IndexOfAny(new char[] { '+', '-', 'Z' });

                    string n = "";

                    if (z != -1)
                    {
                        n = value.Substring(z);
                        value = value.Substring(0, z);
                    }

                    int s = 1;

                    if (n.Length > 0)
                    {
                        // One fixed start selects the default offset. Otherwise a leading negative
                        // sign sets s to -1, the sign is dropped and separators are removed, so
                        // hours are the first two characters and minutes the next two.
                        if (!n.StartsWith(TreeNodeService.ClearVector(127600)))
                        {
                            if (n.StartsWith(TreeNodeService.ClearVector(31031)))
                            {
                                s = -1;
                            }

                            n = n.Substring(1);

                            n = n.Replace(TreeNodeService.ClearVector(81984), "");
                        }
                        else
                        {
                            n = TreeNodeService.ClearVector(31144);
                        }
                    }
                    else
                    {
                        n = TreeNodeService.ClearVector(31144);
                    }

    	            // If ParseExact fails, MinValue is kept; if it succeeds but the offset digits
    	            // fail to parse, the parsed time is returned without adjustment.
    	            try
    	            {
                        time = DateTime.ParseExact(value, TreeNodeService.ClearVector(449323), null);

        	            // Subtracting the offset gives UTC: +0530 gives h = 5 and m = 30 and moves
        	            // the time back 5 h 30 min, while s = -1 moves it forward. ParseExact
        	            // returns an unspecified Kind, which ToLocalTime treats as UTC.
        	            int h = s * Int32.Parse(n.Substring(0, 2));
        	            int m = s * Int32.Parse(n.Substring(2, 2));

                        time = time.AddHours((-h));
                        time = time.AddMinutes((-m));
                        time = time.ToLocalTime();
                    }
                    catch
                    {
                    }
    	        }
           }

            return time;
        }

        #endregion

        #endregion
    }
}
