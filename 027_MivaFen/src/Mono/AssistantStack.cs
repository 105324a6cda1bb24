/*
 * Converts between .NET values and the byte and text forms the library writes: four-byte nibble
 * output, UTF-32 code-point arrays, strings with or without a byte-order mark, per-byte formatted
 * dumps, numbers parsed from and printed into ASCII bytes, and date strings with a time-zone
 * suffix. Every method is static and independent of the others. They share only the hexDigits
 * table and strings looked up from ResourceList.FindBuilder by numeric key. ReplacePane and
 * ConnectDrive use the same prefix key, format key and separator key, so ConnectDrive reads text
 * in the shape ReplacePane writes. Text without a byte-order mark is handled by
 * QueueProvider.DisconnectPartition in both directions.
 */
using System;
using System.Globalization;
using System.Text;

namespace MivaFen.Mono
{
		internal class AssistantStack
		{
			/// <summary>
        /// Initializes a new instance of the <see cref="AssistantStack"/> class.
        /// </summary>
        public AssistantStack()
        {
        }

        /// <summary>
        /// FindBuilder indexes this with nibble values 0 to 15, so the looked-up string needs at
        /// least sixteen characters; each character is cast straight to a byte.
        /// </summary>
        private static readonly string hexDigits = ResourceList.FindBuilder(449045);

        /// <summary>
        /// Writes the low sixteen bits of value as four bytes, most significant nibble first, into
        /// buffer[offset] through buffer[offset+3], and ignores bits above sixteen. For 0x1A2F the
        /// table indices are 1, 10, 2 and 15. The buffer must have four bytes free from offset.
        /// </summary>
        internal static void FindBuilder(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte)AssistantStack.hexDigits[(value >> 12) & 0xF];
            buffer[offset + 1] = (byte)AssistantStack.hexDigits[(value >> 8) & 0xF];
            buffer[offset + 2] = (byte)AssistantStack.hexDigits[(value >> 4) & 0xF];
            buffer[offset + 3] = (byte)AssistantStack.hexDigits[value & 0xF];
        }

        /// <summary>
        /// Encoding.UTF32 emits four little-endian bytes per code point and merges surrogate pairs,
        /// so the array holds one int per code point. BlockCopy copies the bytes as they are, so
        /// the ints read back as code points on a little-endian machine. An empty string gives an
        /// empty array.
        /// </summary>
        internal static int[] FindCommand(string text)
        {
            byte[] bytes = Encoding.UTF32.GetBytes(text);
            int[] characters = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, characters, 0, bytes.Length);
            return characters;
        }

        /// <summary>
        /// Returns null for null text. When PdfEncoding.ClearMethod accepts the text, it is stored
        /// as UTF-16 big-endian behind the FE FF byte-order mark; otherwise the bytes come from
        /// QueueProvider.DisconnectPartition.PrintFile.
        /// </summary>
        internal static byte[] ProcessDrive(string text)
        {
            byte[] result = null;
            if (text != null)
            {
                if (MivaFen.Core.Encodings.PdfEncoding.ClearMethod(text))
                {
                    // Two bytes per UTF-16 char plus two for the mark, so "AB" gives six bytes: FE
                    // FF 00 41 00 42.
                    result = new byte[(text.Length * 2) + 2];
                    result[0] = 0xFE;
                    result[1] = 0xFF;
                    int encoded = Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
                }
                else
                {
                    result = QueueProvider.DisconnectPartition.PrintFile(text);
                }
            }

            return result;
        }

        /// <summary>
        /// Reverses ProcessDrive by choosing the decoder from a byte-order mark at offset. Null
        /// data or a non-positive length gives an empty string. A range running past the array, or
        /// data without a recognised mark, goes to QueueProvider.DisconnectPartition.UpdateNetwork.
        /// </summary>
        internal static string DisposeDomain(byte[] data, int offset, int length)
        {
            if (data != null && length > 0)
            {
                if ((offset + length) <= data.Length)
                {
                    if (((offset + 2) < data.Length) && data[offset] == 0xEF && data[offset + 1] == 0xBB && data[offset + 2] == 0xBF)
                    {
                        return Encoding.UTF8.GetString(data, offset, length);
                    }

                    if ((offset + 1) < data.Length)
                    {
                        if (data[offset] == 0xFE && data[offset + 1] == 0xFF)
                        {
                            // Both UTF-16 branches skip the two mark bytes, so length - 2 bytes
                            // are decoded; FE FF means big-endian and FF FE little-endian.
                            return Encoding.BigEndianUnicode.GetString(data, offset + 2, length - 2);
                        }
                        if (data[offset] == 0xFF && data[offset + 1] == 0xFE)
                        {
                            return Encoding.Unicode.GetString(data, offset + 2, length - 2);
                        }
                    }
                }

                return QueueProvider.DisconnectPartition.UpdateNetwork(data, offset, length);
            }

            return string.Empty;
        }

        /// <summary>
        /// Null data yields a fixed looked-up string rather than an exception; otherwise the whole
        /// array is rendered.
        /// </summary>
        internal static string CheckTemplate(byte[] data)
        {
            if (data == null)
            {
                return ResourceList.FindBuilder(448964);
            }

            return CheckTemplate(data, 0, data.Length);
        }

        /// <summary>
        /// Places the per-byte output of CloneView between an opening and a closing string looked
        /// up by key. A null array produces just those two strings.
        /// </summary>
        internal static string CheckTemplate(byte[] data, int offset, int length)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ResourceList.FindBuilder(26196));
            CloneView(data, offset, length, sb);
            sb.Append(ResourceList.FindBuilder(26199));

            return sb.ToString();
        }

        internal static void CloneView(byte[] data, int offset, int length, StringBuilder builder)
        {
            if (data != null)
            {
                // Clamps the range to the array, so offset 8 with length 10 on a 12-byte array
                // covers bytes 8 to 11.
                offset = Math.Min(offset, data.Length);
                length = Math.Min(length, data.Length - offset);

                for (int i = offset; i < offset + length; i++)
                {
                    // Each byte goes through the same looked-up format with invariant culture, so
                    // the output does not vary with the current culture.
                    builder.AppendFormat(CultureInfo.InvariantCulture, ResourceList.FindBuilder(68735), data[i]);
                }
            }
        }

        internal static double NavigateImage(byte[] data)
        {
            return NavigateImage(data, 0, data.Length);
        }

        /// <summary>
        /// Parses an ASCII number by scanning from the last byte back to offset. Each digit adds
        /// digit times scale and multiplies scale by 10. A '.' divides the value so far by scale,
        /// turning the digits to its right into the fraction. Tracing "12.5": '5' gives 5 (scale
        /// 10), '.' gives 0.5 (scale 1), '2' gives 2.5, and '1' gives 12.5.
        /// </summary>
        internal static double NavigateImage(byte[] data, int offset, int length)
        {
            double value = 0;
            double scale = 1.0;
            bool sign = false;

            for (int i = offset + length - 1; i >= offset; i--)
            {
                byte b = data[i];
                switch (b)
                {
                    // Line breaks, spaces, these punctuation bytes and any other non-digit are
                    // skipped, so delimiters around or inside the number do not stop the scan.
                    case 0x0A:
                    case 0x0D:
                    case 0x20:
                    case 0x21:
                    case 0x22:
                    case 0x23:
                    case 0x24:
                    case 0x25:
                    case 0x26:
                    case 0x27:
                    case 0x28:
                    case 0x29:
                    case 0x2A:
                    case 0x2C:
                    case 0x2F:
                        continue;
                    case 0x2E:
                        value = value / scale; // decimal separator - apply scaling factor
                        scale = 1.0; // reset scale factor
                        continue;
                    case 0x2B:
                        sign = true;
                        continue;
                    // The scan runs right to left, so '-' negates only what was read to its right.
                    // The first '+' or '-' met sets sign, and after that a further '-' no longer
                    // negates. "-3" yields -3.
                    case 0x2D:
                        if (!sign)
                        {
                            value = -value;
                        }
                        sign = true;
                        continue;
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
                        break;
                    default:
                        continue;
                }

                // data[i] - 48 is the digit value of the ASCII byte.
                value = value + ((data[i] - 48) * scale);
                scale = scale * 10;
            }

            return value;
        }

        /// <summary>
        /// Writes value as ASCII into buffer at offset and returns the offset just past the last
        /// byte written. The number is built right to left in scratch with up to eight fractional
        /// digits, trailing zeros dropped, and then copied out. Scratch must be long enough for
        /// eight fraction digits, the point, the integer digits and a sign.
        /// </summary>
        internal static int SearchBitmap(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[0] = (byte)'0';
            scratch[1] = (byte)' ';

            // Caps positive input at 1e9, so the integer part has at most ten digits.
            if (value > 1000000000)
            {
                value = 1000000000;
            }

            // Converts to fixed point with nine fractional digits, truncated; the division by 10
            // below drops the ninth digit, leaving units of 1e-8. For 1.5 this gives 1500000000
            // and then 150000000.
            long scaled = (long)(value * 1000000000);

            if (scaled < 0)
            {
                scaled = -scaled;
            }

            scaled = scaled / 10;

            // Magnitudes below 1e-8 print as a single '0' with no sign.
            if (scaled == 0)
            {
                buffer[offset++] = (byte)'0';
            }
            else
            {
                double fres = value;
                int curTmp = scratch.Length - 1;
                int end = 0;
                // Emits the eight fractional digits from the end of scratch backwards. end records
                // the first non-zero digit met, which is the last one to keep: for 1.5 it points
                // at the '5', so the seven zeros after it are not copied. end uses 0 to mean none
                // found yet, which works because these digits sit in the last eight slots.
                for (int i = 0; i < 8; i++)
                {
                    byte b = (byte)(scaled % 10);
                    scaled = scaled / 10;
                    scratch[curTmp] = (byte)(b + (byte)'0');

                    if (b != 0 && end == 0)
                    {
                        end = curTmp;
                    }

                    curTmp--;
                }

                // With no non-zero fractional digit, the point is omitted and end moves to where
                // the integer digits start, so 2.0 prints as "2".
                if (end != 0)
                {
                    scratch[curTmp] = (byte)'.';
                    curTmp--;
                }
                else
                {
                    end = curTmp;
                }

                // Writes the integer digits, least significant first. The loop runs at least once,
                // so a zero integer part still writes '0' and 0.25 becomes "0.25". The sign comes
                // from the capped input value, not from the absolute scaled value.
                while (true)
                {
                    byte b = (byte)(scaled % 10);
                    scaled = scaled / 10;
                    scratch[curTmp] = (byte)(b + (byte)'0');
                    if (scaled == 0)
                    {
                        // sign
                        if (fres < 0)
                        {
                            curTmp--;
                            scratch[curTmp] = (byte)'-';
                        }
                        break;
                    }

                    curTmp--;
                }

                // Copies from the leftmost byte written through end, inclusive.
                Array.Copy(scratch, curTmp, buffer, offset, end - curTmp + 1);
                offset = offset + end - curTmp + 1;
            }

            return offset;
        }

        /// <summary>
        /// Formats date with a looked-up format under invariant culture and appends a zone suffix
        /// built from the TimeSpan that TemplateList.CloseConnection returns. The suffix is a sign
        /// string chosen by whether the span is negative, then the hours and minutes as absolute
        /// values around a looked-up separator. A span of -5:30 gives the negative sign string, 5
        /// and 30. DateTime.MinValue is replaced by the current local time.
        /// </summary>
        internal static string AllocateProject(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }

            string value = date.ToString(ResourceList.FindBuilder(448969), CultureInfo.InvariantCulture);

            TimeSpan diff = TemplateList.CloseConnection(date);

            string diffSign = diff.Ticks < 0 ? ResourceList.FindBuilder(30900) : ResourceList.FindBuilder(25386);
            int diffHour = diff.Hours < 0 ? -diff.Hours : diff.Hours;
            int diffMinute = diff.Minutes < 0 ? -diff.Minutes : diff.Minutes;

            value = value + diffSign + diffHour.ToString(ResourceList.FindBuilder(31008), CultureInfo.InvariantCulture) + ResourceList.FindBuilder(449008) + diffMinute.ToString(ResourceList.FindBuilder(31008), CultureInfo.InvariantCulture);

            return value;
        }
        /// <summary>
        /// Builds the same zone suffix in a different layout: a looked-up prefix, a format used
        /// with the current culture, and the separator string after both the hours and the minutes.
        /// ConnectDrive parses this layout back.
        /// </summary>
        internal static string ReplacePane(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = DateTime.Now;
            }

            string value = ResourceList.FindBuilder(449011) + date.ToString(ResourceList.FindBuilder(449016));

            TimeSpan diff = TemplateList.CloseConnection(date);

            string diffSign = diff.Ticks < 0 ? ResourceList.FindBuilder(30900) : ResourceList.FindBuilder(25386);
            int diffHour = diff.Hours < 0 ? -diff.Hours : diff.Hours;
            int diffMinute = diff.Minutes < 0 ? -diff.Minutes : diff.Minutes;

            value = value + diffSign + diffHour.ToString(ResourceList.FindBuilder(31008), CultureInfo.InvariantCulture) + ResourceList.FindBuilder(88952) + diffMinute.ToString(ResourceList.FindBuilder(31008), CultureInfo.InvariantCulture) + ResourceList.FindBuilder(88952);

            return value;
        }

        /// <summary>
        /// Returns DateTime.MinValue for null text, for text equal to the string under key 30755,
        /// or when ParseExact fails.
        /// </summary>
        internal static DateTime ConnectDrive(string text)
        {
            DateTime result = DateTime.MinValue;
            if (text != ResourceList.FindBuilder(30755))
            {
                if (text != null)
                {
                    if (text.StartsWith(ResourceList.FindBuilder(449011)))
                    {
                        // Drops two characters where the text starts with the prefix stored under
                        // the same key that ReplacePane writes.
                        text = text.Substring(2);
                    }

                    // The zone starts at the first '+', '-' or 'Z'. Without one the zone is empty
                    // and the default under key 31013 is used.
                    int zoneIndex = text.IndexOfAny(new char[] { '+', '-', 'Z' });
                    string zone = String.Empty;
                    if (zoneIndex != -1)
                    {
                        zone = text.Substring(zoneIndex);
                        text = text.Substring(0, zoneIndex);
                    }

                    int zoneSign = 1;
                    if (zone.Length > 0)
                    {
                        if (!zone.StartsWith(ResourceList.FindBuilder(127530)))
                        {
                            if (zone.StartsWith(ResourceList.FindBuilder(30900)))
                            {
                                zoneSign = -1;
                            }

                            // Removes the sign character, then replaces the separator written by
                            // ReplacePane with the key-30755 string, leaving hours and minutes as
                            // the first four characters.
                            zone = zone.Substring(1);
                            zone = zone.Replace(ResourceList.FindBuilder(88952), ResourceList.FindBuilder(30755));
                        }
                        else
                        {
                            zone = ResourceList.FindBuilder(31013);
                        }
                    }
                    else
                    {
                        zone = ResourceList.FindBuilder(31013);
                    }

                    // Any failure is swallowed. If ParseExact succeeds but the zone digits fail to
                    // parse, result keeps the parsed, unshifted time.
                    try
                    {
                        result = DateTime.ParseExact(text, ResourceList.FindBuilder(449016), null);
                        // Zone hours and minutes share the sign, and subtracting them shifts the
                        // time to UTC. A zone of minus 0530 gives -5 and -30, so 5 hours and 30
                        // minutes are added.
                        int zoneHours = zoneSign * int.Parse(zone.Substring(0, 2));
                        int zoneMinutes = zoneSign * int.Parse(zone.Substring(2, 2));
                        result = result.AddHours(-zoneHours);
                        result = result.AddMinutes(-zoneMinutes);
                        // ParseExact returns an Unspecified kind, which ToLocalTime treats as UTC.
                        result = result.ToLocalTime();
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }

		}
}
