/*
 * Static helpers convert between text, numbers, dates and byte arrays. A string becomes bytes
 * either as big-endian UTF-16 behind leading marker bytes or through another encoder, and a byte
 * range becomes a string by checking for a UTF-8 or UTF-16 byte-order prefix before falling back
 * to that encoder. Numbers are read from ASCII digit bytes scanned right to left, and written back
 * as digit bytes with trailing fractional zeros dropped. Dates are written with a signed
 * hours-and-minutes UTC offset, and EditSymbol reads back the prefixed form that ExitAssistant
 * writes.
 */
using System;
using System.Text;
using System.Globalization;

namespace MivaFen.Inspector
{
    internal class AssistantEditor
    {
        public AssistantEditor()
        {
        }

        /// <summary>
        /// Lookup table of characters. NavigateXmlFile indexes it by masked bit fields of a value,
        /// so every masked field must be smaller than its length.
        /// </summary>
        private static readonly string digits = IconConverterContextEditor.NavigateXmlFile(497158);

        /// <summary>
        /// Writes four characters into buffer starting at offset. Each one is looked up in digits
        /// by a field of value, taken by shift and mask. The last uses only the mask, so the
        /// rightmost character comes from the lowest bits. The caller must leave four bytes of
        /// room, and each character is narrowed to a byte.
        /// </summary>
        internal static void NavigateXmlFile(int value, byte[] buffer, int offset)
        {
            buffer[offset] = (byte) AssistantEditor.digits[value >> PaneManagerContextEditor.SaveLine(1669413) & PaneManagerContextEditor.SaveLine(1669417)];
            buffer[offset + PaneManagerContextEditor.SaveLine(1669421)] = (byte) AssistantEditor.digits[value >> PaneManagerContextEditor.SaveLine(1669425) & PaneManagerContextEditor.SaveLine(1669429)];
            buffer[offset + PaneManagerContextEditor.SaveLine(1669433)] = (byte) AssistantEditor.digits[value >> PaneManagerContextEditor.SaveLine(1669437) & PaneManagerContextEditor.SaveLine(1669441)];
            buffer[offset + PaneManagerContextEditor.SaveLine(1669445)] = (byte) AssistantEditor.digits[value & PaneManagerContextEditor.SaveLine(1669449)];
        }

        /// <summary>
        /// Encodes text as UTF-32, which uses four bytes per code point, then block-copies the raw
        /// bytes into an int array. On a little-endian machine each element therefore equals one
        /// code point, and a surrogate pair yields a single value.
        /// </summary>
        internal static int[] SaveLine(string text)
        {
            byte[] bytes = System.Text.Encoding.UTF32.GetBytes(text);
            int[] values = new int[bytes.Length / PaneManagerContextEditor.SaveLine(1669453)];

            System.Buffer.BlockCopy(bytes, PaneManagerContextEditor.SaveLine(1669457), values, PaneManagerContextEditor.SaveLine(1669461), bytes.Length);

            return values;
        }

        /// <summary>
        /// Null text gives null, not an empty array.
        /// </summary>
        internal static byte[] RebuildAddin(string text)
        {
            byte[] result = null;

            if (text != null)
            {
                // When ServerContext.BuildBitmap accepts the text, the result holds marker bytes
                // at fixed indices, followed by the big-endian UTF-16 code units written from a
                // fixed start index. Otherwise the whole conversion is left to
                // TreeNodeQueue.AddAssembly.DetachStore.
                if (ServerContext.BuildBitmap(text))
                {
                    result = new byte[text.Length * PaneManagerContextEditor.SaveLine(1669465) + PaneManagerContextEditor.SaveLine(1669469)];

                    result[PaneManagerContextEditor.SaveLine(1669473)] = (byte)PaneManagerContextEditor.SaveLine(1669477);
                    result[PaneManagerContextEditor.SaveLine(1669481)] = (byte)PaneManagerContextEditor.SaveLine(1669485);

                    System.Text.Encoding.BigEndianUnicode.GetBytes(text, PaneManagerContextEditor.SaveLine(1669489), text.Length, result, PaneManagerContextEditor.SaveLine(1669493));
                }
                else
                {
                    result = TreeNodeQueue.AddAssembly.DetachStore(text);
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes count bytes from offset, picking the encoding from a leading byte-order prefix.
        /// Null data, or a count not above the threshold, gives an empty string rather than null.
        /// </summary>
        internal static string ReplaceComponent(byte[] data, int offset, int count)
        {
            if (data == null || count <= PaneManagerContextEditor.SaveLine(1669497))
            {
                return "";
            }

            // Prefix checks run only when the range fits inside data. A range that runs past the
            // end goes straight to PublishReference without its first bytes being examined.
            if (offset + count <= data.Length)
            {
                // A three-byte prefix selects UTF-8. The prefix is skipped and the count reduced by 3.
                if (offset + PaneManagerContextEditor.SaveLine(1669509) < data.Length && data[offset] == PaneManagerContextEditor.SaveLine(1669513) && data[offset + PaneManagerContextEditor.SaveLine(1669517)] == PaneManagerContextEditor.SaveLine(1669521) && data[offset + PaneManagerContextEditor.SaveLine(1669525)] == PaneManagerContextEditor.SaveLine(1669529))
                {
                    // Math.Max keeps the length from going negative when count is smaller than the
                    // three prefix bytes.
                    return System.Text.Encoding.UTF8.GetString(data, offset + 3, System.Math.Max(0, count - 3));
                }

                // The two-byte prefixes select big-endian or little-endian UTF-16. In both cases
                // the prefix is skipped and count is shortened to match.
                if (offset + PaneManagerContextEditor.SaveLine(1669537) < data.Length)
                {
                    if (data[offset] == PaneManagerContextEditor.SaveLine(1669541) && data[offset + PaneManagerContextEditor.SaveLine(1669545)] == PaneManagerContextEditor.SaveLine(1669549))
                    {
                        return System.Text.Encoding.BigEndianUnicode.GetString(data, offset + PaneManagerContextEditor.SaveLine(1669557), count - PaneManagerContextEditor.SaveLine(1669561));
                    }

                    if (data[offset] == PaneManagerContextEditor.SaveLine(1669565) && data[offset + PaneManagerContextEditor.SaveLine(1669569)] == PaneManagerContextEditor.SaveLine(1669573))
                    {
                        return System.Text.Encoding.Unicode.GetString(data, offset + PaneManagerContextEditor.SaveLine(1669581), count - PaneManagerContextEditor.SaveLine(1669585));
                    }
                }

                // No recognised prefix, so PublishReference decodes the bytes as they stand.
                return TreeNodeQueue.AddAssembly.PublishReference(data, offset, count);
            }
            else
            {
                return TreeNodeQueue.AddAssembly.PublishReference(data, offset, count);
            }
        }

        internal static string AttachDrive(byte[] data)
        {
            // Null data returns a fixed string from the table instead of throwing; otherwise the
            // whole array is formatted.
            return data != null ? AttachDrive(data, PaneManagerContextEditor.SaveLine(1669589), data.Length) : IconConverterContextEditor.NavigateXmlFile(497077);
        }

        /// <summary>
        /// Wraps the ToggleDatabase output between an opening and a closing delimiter, so an empty
        /// or fully clamped range still yields both delimiters.
        /// </summary>
        internal static string AttachDrive(byte[] data, int offset, int count)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.Append(IconConverterContextEditor.NavigateXmlFile(48939));

            ToggleDatabase(data, offset, count, builder);

            builder.Append(IconConverterContextEditor.NavigateXmlFile(48942));

            return builder.ToString();
        }

        /// <summary>
        /// Appends each byte of the range to builder through a format string with the invariant
        /// culture, so the output does not depend on the current culture. Null data appends
        /// nothing.
        /// </summary>
        internal static void ToggleDatabase(byte[] data, int offset, int count, System.Text.StringBuilder builder)
        {
            if (data != null)
            {
                // Clamping offset first and count second keeps reads inside the array. For
                // example, with a 10-byte array, offset 8 and count 5, count becomes 2.
                offset = System.Math.Min(offset, data.Length);
                count = System.Math.Min(count, data.Length - offset);

                for (int i = offset; i < offset + count; i += PaneManagerContextEditor.SaveLine(1669601))
                {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(92602), data[i]);
                }
            }
        }

        internal static double EditConfig(byte[] data)
        {
            // data.Length is read before the call, so data must not be null.
            return EditConfig(data, PaneManagerContextEditor.SaveLine(1669605), data.Length);
        }

        /// <summary>
        /// Reads a signed decimal number from ASCII bytes, walking backwards from the last byte of
        /// the range. Each digit adds its value times scale and then scale grows, so the rightmost
        /// digit carries the smallest weight. Meeting '.' divides everything read so far by scale,
        /// which turns it into the fractional part. scale is then reset for the integer digits to
        /// its left.
        /// </summary>
        internal static double EditConfig(byte[] data, int offset, int count)
        {
            double value = PaneManagerContextEditor.AttachDrive(1669609);
            double scale = PaneManagerContextEditor.AttachDrive(1669617);
            bool signed = PaneManagerContextEditor.SaveLine(1669625) != 0;

            for (int i = offset + count - PaneManagerContextEditor.SaveLine(1669629); i >= offset; i -= PaneManagerContextEditor.SaveLine(1669677))
            {
                byte current = data[i];

                switch (current)
                {
                    #region handle '.'
                    case (byte)'.':
                        {
                            value /= scale;
                            scale = PaneManagerContextEditor.AttachDrive(1669645);
                            break;
                        }
                    #endregion
                    #region handle '+'
                    case (byte)'+':
                        {
                            signed = PaneManagerContextEditor.SaveLine(1669653) != 0;
                            break;
                        }
                    #endregion
                    #region handle '-'
                    // '-' negates the value only when the flag matches. The flag is then
                    // reassigned, so any further '-' to its left is judged against the new flag
                    // value.
                    case (byte)'-':
                        {
                            if ((signed ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669657))
                            {
                                value = -value;
                            }

                            signed = PaneManagerContextEditor.SaveLine(1669661) != 0;
                            break;
                        }
                    #endregion
                    #region handle 0..9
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
                        {
                            value += (data[i] - PaneManagerContextEditor.SaveLine(1669665)) * scale;
                            scale *= PaneManagerContextEditor.AttachDrive(1669669);
                            break;
                        }
                    #endregion
                    // Any other byte is skipped without resetting scale, so digits on either side
                    // of it are combined into one number.
                    default: { break; }
                }
            }

            return value;
        }

        /// <summary>
        /// Writes value as ASCII digit bytes into buffer at offset and returns the offset just past
        /// them. Digits are built right to left in scratch, which must be long enough for the sign,
        /// the integer digits, a separator and the fractional digits. Its two leading bytes are set
        /// first.
        /// </summary>
        internal static int RemoveProcess(double value, byte[] buffer, int offset, byte[] scratch)
        {
            scratch[PaneManagerContextEditor.SaveLine(1669685)] = (byte)PaneManagerContextEditor.SaveLine(1669689);
            scratch[PaneManagerContextEditor.SaveLine(1669693)] = (byte)PaneManagerContextEditor.SaveLine(1669697);

            // Values above the limit are replaced by a fixed cap before scaling.
            if (value > PaneManagerContextEditor.AttachDrive(1669701))
            {
                value = PaneManagerContextEditor.AttachDrive(1669709);
            }

            // Multiplying, truncating to long and then dividing fixes how many fractional digits
            // survive. The sign is dropped here and restored later from value.
            long scaled = (long)(value * PaneManagerContextEditor.AttachDrive(1669717));

            if (scaled < PaneManagerContextEditor.SaveLine(1669725))
            {
                scaled = -scaled;
            }

            scaled /= PaneManagerContextEditor.SaveLine(1669729);

            // A scaled result of zero writes a single byte and skips both digit loops.
            if (scaled == PaneManagerContextEditor.SaveLine(1669733))
            {
                buffer[offset++] = (byte)PaneManagerContextEditor.SaveLine(1669741);
            }
            else
            {
                // The first loop writes a fixed number of fractional digits leftwards from the end
                // of scratch. end records the position of the first nonzero digit met, which is
                // the rightmost significant one, so trailing zeros lie beyond end and are never
                // copied.
                int pos = scratch.Length - PaneManagerContextEditor.SaveLine(1669745);
                int end = PaneManagerContextEditor.SaveLine(1669749);

                for (int i = PaneManagerContextEditor.SaveLine(1669753); i < PaneManagerContextEditor.SaveLine(1669785); i += PaneManagerContextEditor.SaveLine(1669781))
                {
                    byte digit = (byte)(scaled % PaneManagerContextEditor.SaveLine(1669757));
                    scaled /= PaneManagerContextEditor.SaveLine(1669761);

                    scratch[pos] = (byte)(digit + PaneManagerContextEditor.SaveLine(1669765));

                    if (digit != 0 && end == PaneManagerContextEditor.SaveLine(1669769))
                    {
                        end = pos;
                    }

                    pos -= PaneManagerContextEditor.SaveLine(1669777);
                }

                // If a nonzero fractional digit was found, a separator byte goes in front of the
                // fraction. Otherwise end is moved to pos, which drops the all-zero fraction and
                // the separator.
                if ((uint)end > (uint)PaneManagerContextEditor.SaveLine(1669789))
                {
                    scratch[pos] = (byte)PaneManagerContextEditor.SaveLine(1669793);
                    pos -= PaneManagerContextEditor.SaveLine(1669797);
                }
                else
                {
                    end = pos;
                }

                // Integer digits are written leftwards until scaled reaches zero, so at least one
                // is always written. A negative value gets a sign byte in front of them.
                while (true)
                {
                    byte digit = (byte)(scaled % PaneManagerContextEditor.SaveLine(1669801));
                    scaled /= PaneManagerContextEditor.SaveLine(1669805);

                    scratch[pos] = (byte)(digit + PaneManagerContextEditor.SaveLine(1669809));

                    if (scaled == PaneManagerContextEditor.SaveLine(1669813))
                    {
                        if (value < PaneManagerContextEditor.AttachDrive(1669817))
                        {
                            pos -= PaneManagerContextEditor.SaveLine(1669825);
                            scratch[pos] = (byte)PaneManagerContextEditor.SaveLine(1669829);
                        }

                        break;
                    }

                    pos -= PaneManagerContextEditor.SaveLine(1669833);
                }

                // Copies the span from pos up to end into buffer, then advances offset by the same
                // length.
                System.Array.Copy(scratch, pos, buffer, offset, end - pos + PaneManagerContextEditor.SaveLine(1669841));

                offset = offset + end - pos + PaneManagerContextEditor.SaveLine(1669845);
            }

            return offset;
        }

        /// <summary>
        /// Formats date with the invariant culture, followed by the UTC offset from TimeZoneHelper
        /// as a sign plus hours and minutes joined by a separator. DateTime.MinValue stands for the
        /// current local time. Hours and minutes are made non-negative because the sign is written
        /// separately.
        /// </summary>
        internal static string DisposeMethod(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = System.DateTime.Now;
            }

            string text = date.ToString(IconConverterContextEditor.NavigateXmlFile(497082), CultureInfo.InvariantCulture);
            System.TimeSpan utcOffset = MivaFen.NetCore.TimeZoneHelper.GetUtcOffset(date);
            string sign = utcOffset.Ticks < PaneManagerContextEditor.SaveLine(1669849) ? IconConverterContextEditor.NavigateXmlFile(41087) : IconConverterContextEditor.NavigateXmlFile(31656);
            int hours = utcOffset.Hours < PaneManagerContextEditor.SaveLine(1669853) ? -utcOffset.Hours : utcOffset.Hours;
            int minutes = utcOffset.Minutes < PaneManagerContextEditor.SaveLine(1669857) ? -utcOffset.Minutes : utcOffset.Minutes;

            text = text + sign + hours.ToString(IconConverterContextEditor.NavigateXmlFile(55208), CultureInfo.InvariantCulture) + IconConverterContextEditor.NavigateXmlFile(497121) + minutes.ToString(IconConverterContextEditor.NavigateXmlFile(55208), CultureInfo.InvariantCulture);

            return text;
        }

        /// <summary>
        /// Builds the prefixed form that EditSymbol parses: the prefix, the date in a format
        /// string, then the sign and the hours and minutes, each followed by the same separator. No
        /// format provider is passed, so the date part follows the current culture.
        /// </summary>
        internal static string ExitAssistant(System.DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                date = System.DateTime.Now;
            }

            string text = IconConverterContextEditor.NavigateXmlFile(497124) + date.ToString(IconConverterContextEditor.NavigateXmlFile(497129));
            System.TimeSpan utcOffset = MivaFen.NetCore.TimeZoneHelper.GetUtcOffset(date);
            string sign = utcOffset.Ticks < PaneManagerContextEditor.SaveLine(1669885) ? IconConverterContextEditor.NavigateXmlFile(41087) : IconConverterContextEditor.NavigateXmlFile(31656);
            int hours = utcOffset.Hours < PaneManagerContextEditor.SaveLine(1669889) ? -utcOffset.Hours : utcOffset.Hours;
            int minutes = utcOffset.Minutes < PaneManagerContextEditor.SaveLine(1669893) ? -utcOffset.Minutes : utcOffset.Minutes;

            text = text + sign + hours.ToString(IconConverterContextEditor.NavigateXmlFile(55208), CultureInfo.InvariantCulture) + IconConverterContextEditor.NavigateXmlFile(104796) + minutes.ToString(IconConverterContextEditor.NavigateXmlFile(55208), CultureInfo.InvariantCulture) + IconConverterContextEditor.NavigateXmlFile(104796);

            return text;
        }

        /// <summary>
        /// Parses text in the form ExitAssistant writes and returns it as local time. Null or empty
        /// text, or text that ParseExact rejects, gives DateTime.MinValue.
        /// </summary>
        internal static System.DateTime EditSymbol(string text)
        {
            System.DateTime result = System.DateTime.MinValue;

            if (text != "" && text != null)
            {
                // The prefix is optional and is cut off when present.
                if (text.StartsWith(IconConverterContextEditor.NavigateXmlFile(497124)))
                {
                    text = text.Substring(PaneManagerContextEditor.SaveLine(1669929));
                }

                // The separator set is filled from the table. The first separator found marks
                // where the zone part begins, and text is cut at that index.
                char[] separators = new char[PaneManagerContextEditor.SaveLine(1669933)];
                PaneManagerContextEditor.ToggleDatabase(separators, 1669937);
                int zoneIndex = text.IndexOfAny(separators);
                string zone = "";

                if (zoneIndex != PaneManagerContextEditor.SaveLine(1669944))
                {
                    zone = text.Substring(zoneIndex);
                    text = text.Substring(PaneManagerContextEditor.SaveLine(1669952), zoneIndex);
                }

                int sign = PaneManagerContextEditor.SaveLine(1669956);

                // An empty zone, or one starting with the given marker, falls back to a default
                // zone string. Otherwise the leading sign character sets the multiplier in sign,
                // and separator characters are removed.
                if (zone.Length > PaneManagerContextEditor.SaveLine(1669960) && !zone.StartsWith(IconConverterContextEditor.NavigateXmlFile(35127)))
                {
                    if (zone.StartsWith(IconConverterContextEditor.NavigateXmlFile(41087)))
                    {
                        sign = PaneManagerContextEditor.SaveLine(1669972);
                    }

                    zone = zone.Substring(PaneManagerContextEditor.SaveLine(1669976));

                    zone = zone.Replace(IconConverterContextEditor.NavigateXmlFile(104796), "");
                }
                else
                {
                    zone = IconConverterContextEditor.NavigateXmlFile(55213);
                }

                // Exceptions are swallowed. A ParseExact failure leaves MinValue, while a failure
                // parsing the zone digits leaves the parsed time unadjusted. The null provider
                // means the current culture is used.
                try
                {
                    result = System.DateTime.ParseExact(text, IconConverterContextEditor.NavigateXmlFile(497129), null);

                    // Hours come from the start of zone, and minutes are read only if zone is long
                    // enough. Both are multiplied by sign.
                    int hours = sign * int.Parse(zone.Substring(PaneManagerContextEditor.SaveLine(1669980), PaneManagerContextEditor.SaveLine(1669984)));
                    int minutes = zone.Length > PaneManagerContextEditor.SaveLine(1669988) ? sign * int.Parse(zone.Substring(PaneManagerContextEditor.SaveLine(1669988), PaneManagerContextEditor.SaveLine(1669992))) : 0;

                    // Subtracting the offset moves the parsed wall-clock time to UTC. ToLocalTime
                    // then converts it, treating the Unspecified-kind value from ParseExact as
                    // UTC.
                    result = result.AddHours(-hours);
                    result = result.AddMinutes(-minutes);
                    result = result.ToLocalTime();
                }
                catch
                {
                }
            }

            return result;
        }
    }
}
