/*
 * Static helpers that convert strings, numbers and dates to and from the byte or text forms
 * written into PDF content. Text is encoded as WinAnsi when every character allows it, and
 * otherwise as UTF-16 big-endian with a byte-order mark. Decoding picks the encoding from the two
 * leading bytes. Dates are written with the local UTC offset from TimeZoneHelper and parsed back
 * into local time.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using MivaFen.Core.Encodings;


namespace MivaFen.NetCore
{
	internal class PdfStreamLiteralValue
    {
        public PdfStreamLiteralValue()
        {
        }
        
        internal static byte[] EncodeString(string stringValue)
		{
			byte[] result = null;
			// A null string returns null, not an empty array.
			if (stringValue != null)
			{
				if (PdfEncoding.HasNonWinAnsiCharacters(stringValue))
				{
					// Two bytes per UTF-16 code unit, plus two for the FE FF mark at the start.
					result = new byte[stringValue.Length * 2 + 2];
					result[0] = 0xFE;
					result[1] = 0xFF;
					Encoding.BigEndianUnicode.GetBytes(stringValue, 0, stringValue.Length, result, 2);
				}
				else result = WinAnsiEncoding.Instance.GetBytes(stringValue);
			}
			return result;
		}

        internal static string DecodeString(byte[] byteArray, int start, int length)
		{
			if (byteArray != null)
			{
				if (length > 0)
				{
					if (byteArray.Length >= start + length)
					{
						if (start + 1 < byteArray.Length)
						{
							// FE FF marks big-endian UTF-16 and FF FE marks little-endian UTF-16.
							// The two mark bytes are left out of the decoded range, and any other
							// start is read as WinAnsi.
							if (byteArray[start] == 0xFE && byteArray[start + 1] == 0xFF)
							{
                                return Encoding.BigEndianUnicode.GetString(byteArray, start + 2, length - 2);
							}
							else if (byteArray[start] == 0xFF && byteArray[start + 1] == 0xFE)
							{
                                return Encoding.Unicode.GetString(byteArray, start + 2, length - 2);
							}

						}
						return WinAnsiEncoding.Instance.GetString(byteArray, start, length);
					}
					else return WinAnsiEncoding.Instance.GetString(byteArray, start, length);
				}
			}
			// A null array, or a length of 0 or less, gives an empty string.
			return "";
		}

        internal static string ToHexString(byte[] byteArray)
		{
			StringBuilder buffer = new StringBuilder();
			buffer.Append("<");
			if (byteArray != null)
			{
				for (int i = 0; i < byteArray.Length; i++)
				{
					// Each byte becomes two uppercase hex digits, so bytes 0x0A and 0xFF give
					// <0AFF>. A null array gives <>.
					buffer.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", byteArray[i]);
				}
			}
			buffer.Append(">");
			return buffer.ToString();
		}

		internal static double ParseNumber(byte[] byteArray)
		{
			return ParseNumber(byteArray, 0, byteArray.Length);
		}

		internal static double ParseNumber(byte[] byteArray, int startIndex, int length)
		{
			double result = 0;
			double divider = 1;
			int i;
			bool flag = false;
			// Scans from right to left. Each digit adds digit times the current place value, and a
			// dot divides what has been collected by that place value, turning it into the
			// fraction. Example 12.5: 5, then 0.5 at the dot, then 2.5, then 12.5. Any other
			// character is skipped.
			for (i = startIndex + length - 1; i >= startIndex; i--)
			{
				if (!char.IsDigit((char)byteArray[i]))
				{
					if ((char)byteArray[i] == '.')
					{
						result /= divider;
						divider = 1;
					}
					else if ((char)byteArray[i] == '+')
						flag = true;
					else if ((char)byteArray[i] == '-')
					{
						// Only the rightmost sign counts: a minus negates the result unless a sign
						// was already seen to its right.
						if (!flag)
							result = -result;
						flag = true;
					}
					continue;
				}

				result += (byteArray[i] - '0') * divider;
				divider *= 10;
			}
			return result;
		}

		internal static string ToXmpDateString(DateTime value)
		{
			// MinValue is replaced by the current local time.
			if (value == DateTime.MinValue)
				value = DateTime.Now;

			string str = value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

			TimeSpan span = TimeZoneHelper.GetUtcOffset(value);

			string sign = span.Ticks < 0 ? "-" : "+";

			// The sign comes from the whole offset and both parts are made positive, so an offset
			// of minus 5:30 is written as -05:30.
			int hours = span.Hours < 0 ? -span.Hours : span.Hours;
			int minutes = span.Minutes < 0 ? -span.Minutes : span.Minutes;

			str += sign + hours.ToString("00", CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture);

			return str;
		}

		internal static string ToPdfDateString(DateTime date)
		{
			if (date == DateTime.MinValue)
				date = DateTime.Now;

			string dateString = "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

			TimeSpan span = TimeZoneHelper.GetUtcOffset(date);

			string sign = span.Ticks < 0 ? "-" : "+";

			int hours = span.Hours < 0 ? -span.Hours : span.Hours;
			int minutes = span.Minutes < 0 ? -span.Minutes : span.Minutes;

			dateString += sign + hours.ToString("00", CultureInfo.InvariantCulture) + "'" + minutes.ToString("00", CultureInfo.InvariantCulture) + "'";

			return dateString;
		}

		internal static DateTime ParsePdfDate(string str)
		{
			DateTime result = DateTime.MinValue;

			if (str != "")
			{

				if (str != null)
				{
					if (str.StartsWith("D:"))
						str = str.Substring(2);

					// The first +, - or Z starts the offset. A missing offset or Z means 0000, and
					// apostrophes are removed, so +05'30' becomes 0530.
					int zpos = str.IndexOfAny(new char[] { '+', '-', 'Z' });

					string timeZone = "";

					if (zpos != -1)
					{
						timeZone = str.Substring(zpos);
						str = str.Substring(0, zpos);
					}

					int sign = 1;

					if (timeZone.Length > 0 && !timeZone.StartsWith("Z"))
					{
						if (timeZone.StartsWith("-"))
							sign = -1;

						timeZone = timeZone.Substring(1);

						timeZone = timeZone.Replace("'", "");
					}
					else
						timeZone = "0000";

					try
					{
						// Only the full 14-digit form parses. Shorter dates are swallowed, and MinValue
						// is returned. An offset may leave out its minutes.
						result = DateTime.ParseExact(str, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

						int tzh = sign * int.Parse(timeZone.Substring(0, 2));
						int tzm = timeZone.Length > 2 ? sign * int.Parse(timeZone.Substring(2, 2)) : 0;

						// Subtracting the offset gives UTC, and ToLocalTime treats the unspecified
						// kind from ParseExact as UTC. Example: 0530 subtracts 5 hours and 30
						// minutes before the shift to local time.
						result = result.AddHours(-tzh);
						result = result.AddMinutes(-tzm);
						result = result.ToLocalTime();
					}
					catch { }
				}
			}

			return result;
		}
    }
}
