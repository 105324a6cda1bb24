/*
 * Converts between .NET values and byte or text forms: strings to bytes and back with UTF-16
 * byte-order-mark detection, byte arrays to a hex string, ASCII digits to a double, and DateTime
 * to and from date strings with a signed UTC offset. Format strings, prefixes and separators come
 * from VectorSiteAddinService.EditPlugin by number, so the date writers and the date parser must
 * use matching entries to round-trip. Non-Unicode text goes through AddinEventArgsAddinService in
 * both directions. The local UTC offset comes from TreeNodeLayoutAddinService.OpenClient.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    /// <summary>
    /// Class for object conversions.
    /// </summary>
    internal class DomainTokenAddinService
    {
        /// <summary>
        /// DomainTokenAddinService constructor.
        /// </summary>
        public DomainTokenAddinService()
        {

        }

        /// <summary>
        /// Converts string to byte array.
        /// </summary>
        /// <param name="uriHeader">String to convert.</param>
        /// <returns>Returns byte array representation of a string.</returns>
        internal static byte[] OpenClient(string uriHeader)
        {
            byte[] result = null;

            // Null input returns null, not an empty array.
            if (uriHeader != null)
            {
                // When PdfEncoding.Detach returns true, the string is stored as big-endian UTF-16
                // after the bytes 254 and 255 (FE FF), two bytes per char plus two; "AB" gives 6
                // bytes: FE FF 00 41 00 42. Otherwise AddinEventArgsAddinService produces the
                // bytes.
                if (PdfEncoding.Detach(uriHeader))
                {
                    result = new byte[(uriHeader.Length * 2) + 2];
                    result[0] = 254;
                    result[1] = 255;
                    int r = Encoding.BigEndianUnicode.GetBytes(uriHeader, 0, uriHeader.Length, result, 2);
                }
                else
                {
                    AddinEventArgsAddinService service = new AddinEventArgsAddinService();
                    result = service.ChangeIcon(uriHeader);
                }
            }

            return result;
        }

        /// <summary>
        /// Converts byte array to string.
        /// </summary>
        /// <param name="uriHeader">byte array to convert.</param>
        /// <param name="keywordsCollection">offset within byte array to start from.</param>
        /// <param name="versionToken">number of bytes to convert.</param>
        /// <returns>Returns string representation of byte array.</returns>
        internal static string EditPlugin(byte[] uriHeader, int keywordsCollection, int versionToken)
        {
            // Null input or a count of zero or less gives an empty string.
            if ((uriHeader != null) && (versionToken > 0))
            {
                if (uriHeader.Length >= keywordsCollection + versionToken)
                {
                    // A byte-order mark is checked only when two bytes exist at the offset: FE FF
                    // selects big-endian and FF FE little-endian UTF-16, and the two mark bytes
                    // are left out of the decoded text. With no mark, or when offset plus count
                    // runs past the array, AddinEventArgsAddinService decodes the bytes instead.
                    if (keywordsCollection + 1 < uriHeader.Length)
                    {
                        if ((uriHeader[keywordsCollection] == 0xFE) && (uriHeader[keywordsCollection + 1] == 0xFF))
                        {
                            return Encoding.BigEndianUnicode.GetString(uriHeader, keywordsCollection + 2, versionToken - 2);
                        }
                        else if ((uriHeader[keywordsCollection] == 0xFF) && (uriHeader[keywordsCollection + 1] == 0xFE))
                        {
                            return Encoding.Unicode.GetString(uriHeader, keywordsCollection + 2, versionToken - 2);
                        }
                    }

                    return new AddinEventArgsAddinService().Unregister(uriHeader, keywordsCollection, versionToken);
                }
                else
                    return new AddinEventArgsAddinService().Unregister(uriHeader, keywordsCollection, versionToken);
            }
            else
                return "";
        }

        /// <summary>
        /// Converts byte array to a hex string.
        /// </summary>
        /// <param name="uriHeader">byte array to convert.</param>
        /// <returns>Returns hex string representation of byte array.</returns>
        internal static string QuoteMenu(byte[] uriHeader)
        {
            StringBuilder result = new StringBuilder();
            // Output is a prefix string, then each byte formatted with entry 4879 in the invariant
            // culture, then a suffix string; null input yields only prefix and suffix.
            result.Append(VectorSiteAddinService.EditPlugin(4894));

            if (uriHeader != null)
            {
                for (int i = 0; i < uriHeader.Length; i++)
                {
                    result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(4879), uriHeader[i]);
                }
            }

            result.Append(VectorSiteAddinService.EditPlugin(4897));

            return result.ToString();
        }

        /// <summary>
        /// Converts ascii bytes to double.
        /// </summary>
        /// <param name="uriHeader">Byte array to convert.</param>
        /// <param name="keywordsCollection">starting index in byte array.</param>
        /// <param name="versionToken">number of bytes to convert.</param>
        /// <returns>Double representation of ascii bytes.</returns>
        internal static double DisconnectForm(byte[] uriHeader, int keywordsCollection, int versionToken)
        {
            double result = 0;
            double factor = 1;

            // Parses right to left so each digit's place value is known when it is met. Digits add
            // value times factor and multiply factor by 10, a '.' divides what has been gathered
            // by factor to make it the fraction and resets factor, '-' negates, and CR, LF and
            // space are skipped. Any other byte is ignored. Example "12.5": 5, then 0.5 at the
            // dot, then 2.5, then 12.5.
            for (int i = (keywordsCollection + versionToken) - 1; i >= keywordsCollection; i--)
            {
                switch (uriHeader[i])
                {
                    case 10:
                    case 13:
                    case 32:
                        {
                            continue;
                        }
                    case 46:
                        {
                            result /= factor;
                            factor = 1;
                            continue;
                        }
                    case 45:
                        {
                            result = -result;
                            continue;
                        }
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
                        {
                            result += (uriHeader[i] - 48) * factor;
                            factor *= 10;
                            continue;
                        }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts datetime to pdf date string.
        /// </summary>
        /// <param name="uriHeader">DateTime to convert.</param>
        /// <returns>Pdf date string representation of the datetime.</returns>
        internal static string AddAddin(DateTime uriHeader)
        {
            // DateTime.MinValue stands for no date and is replaced by the current local time.
            if (uriHeader == DateTime.MinValue)
                uriHeader = DateTime.Now;

            string result = uriHeader.ToString(VectorSiteAddinService.EditPlugin(131664), System.Globalization.CultureInfo.InvariantCulture);

            TimeSpan offset = TreeNodeLayoutAddinService.OpenClient(uriHeader);
            // The sign comes from the whole offset, and hours and minutes are made positive
            // because TimeSpan gives them the offset's sign; an offset of -05:30 yields the minus
            // entry followed by 5 and 30 in the 131703 format, with the 128644 entry between them.
            string plusMinus = ((offset.Ticks < 0) ? VectorSiteAddinService.EditPlugin(128662) : VectorSiteAddinService.EditPlugin(120438));

            int hours = (offset.Hours < 0 ? -offset.Hours : offset.Hours);
            int minutes = (offset.Minutes < 0 ? -offset.Minutes : offset.Minutes);

            result = string.Concat(result, plusMinus, hours.ToString(VectorSiteAddinService.EditPlugin(131703), System.Globalization.CultureInfo.InvariantCulture), VectorSiteAddinService.EditPlugin(128644), minutes.ToString(VectorSiteAddinService.EditPlugin(131703), System.Globalization.CultureInfo.InvariantCulture));

            return result;
        }

        /// <summary>
        /// Converts datetime to pdf date string.
        /// </summary>
        /// <param name="uriHeader">DateTime to convert.</param>
        /// <returns>Pdf date string representation of the datetime.</returns>
        internal static string ConnectPane(DateTime uriHeader)
        {
            if (uriHeader == DateTime.MinValue)
                uriHeader = DateTime.Now;

            // Same layout as AddAddin, but with a leading prefix entry and the 131713 date format
            // in the current culture; the 128866 entry goes both between hours and minutes and
            // after the minutes.
            string result = VectorSiteAddinService.EditPlugin(131708) + uriHeader.ToString(VectorSiteAddinService.EditPlugin(131713));

            TimeSpan offset = TreeNodeLayoutAddinService.OpenClient(uriHeader);
            string plusMinus = ((offset.Ticks < 0) ? VectorSiteAddinService.EditPlugin(128662) : VectorSiteAddinService.EditPlugin(120438));

            int hours = (offset.Hours < 0 ? -offset.Hours : offset.Hours);
            int minutes = (offset.Minutes < 0 ? -offset.Minutes : offset.Minutes);

            result = string.Concat(result, plusMinus, hours.ToString(VectorSiteAddinService.EditPlugin(131703), System.Globalization.CultureInfo.InvariantCulture), VectorSiteAddinService.EditPlugin(128866), minutes.ToString(VectorSiteAddinService.EditPlugin(131703), System.Globalization.CultureInfo.InvariantCulture), VectorSiteAddinService.EditPlugin(128866));

            return result;
        }

        /// <summary>
        /// Converts pdf date string to datetime.
        /// </summary>
        /// <param name="uriHeader">Pdf date string.</param>
        /// <returns>DateTime representation of pdf date string.</returns>
        internal static DateTime FormatConfig(string uriHeader)
        {
            DateTime result = DateTime.MinValue;

            // Empty or null input returns DateTime.MinValue.
            if (uriHeader != "")
            {
                if (uriHeader != null)
                {
                    // The prefix that ConnectPane writes is removed by dropping the first two
                    // characters.
                    if (uriHeader.StartsWith(VectorSiteAddinService.EditPlugin(131708)))
                        uriHeader = uriHeader.Substring(2);

                    // The first '+', '-' or 'Z' splits the text into the date part and the offset
                    // part.
                    int plusMinus = uriHeader.IndexOfAny(new char[] { '+', '-', 'Z' });

                    string offset = "";
                    if (plusMinus != -1)
                    {
                        offset = uriHeader.Substring(plusMinus);

                        uriHeader = uriHeader.Substring(0, plusMinus);
                    }

                    int offsetsign = 1;

                    if (offset.Length > 0)
                    {
                        // An offset that starts with the 19307 entry, or a missing offset, becomes
                        // the 131742 entry. Otherwise the leading sign character is dropped, a
                        // minus entry sets the sign to -1, and 128866 separators are stripped, so
                        // hours and minutes are the first four characters.
                        if (!offset.StartsWith(VectorSiteAddinService.EditPlugin(19307)))
                        {
                            if (offset.StartsWith(VectorSiteAddinService.EditPlugin(128662)))
                                offsetsign = -1;

                            offset = offset.Substring(1);

                            offset = offset.Replace(VectorSiteAddinService.EditPlugin(128866), "");
                        }
                        else
                            offset = VectorSiteAddinService.EditPlugin(131742);
                    }
                    else
                        offset = VectorSiteAddinService.EditPlugin(131742);

                    // Failures are swallowed: if ParseExact throws, MinValue is returned; if the
                    // offset digits fail to parse, the date is returned without the offset
                    // applied.
                    try
                    {
                        // Parsed with the same format entry that ConnectPane writes, in the
                        // current culture.
                        result = System.DateTime.ParseExact(uriHeader, VectorSiteAddinService.EditPlugin(131713), null);

                        // Subtracting the signed offset turns the parsed clock value into UTC:
                        // offset digits 0530 with a plus sign subtract 5 hours and 30 minutes.
                        // ToLocalTime then treats the result, whose Kind is Unspecified, as UTC
                        // and converts it to this machine's zone.
                        int hours = offsetsign * int.Parse(offset.Substring(0, 2));
                        int minutes = offsetsign * int.Parse(offset.Substring(2, 2));

                        result = result.AddHours(-hours);
                        result = result.AddMinutes(-minutes);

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
