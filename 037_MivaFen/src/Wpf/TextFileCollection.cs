/*
 * Converts between strings, numbers, dates and byte arrays through static helpers that share no
 * mutable state. Text goes to bytes either as big-endian UTF-16 behind an FE FF marker or through
 * DirectoryTable.ToggleSelection, and comes back by checking the leading byte-order marker.
 * Numbers are parsed from ASCII digits and written back as ASCII with at most eight fractional
 * digits. Dates are formatted with a sign, hours and minutes taken from
 * ContextService.ConnectTemplate, and parsed back by splitting that offset part off. Fixed format
 * strings come from MemoryInfo.BatchBuildMethod.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Class with static methods for converting text, numbers and dates to and from bytes.
	/// </summary>
	internal class TextFileCollection
	{
		// hex digits helper
		private static readonly string hexDigits = MemoryInfo.BatchBuildMethod(450910); 
		
		/// <summary>
		/// Writes exactly four bytes, starting at offset, from the low 16 bits of value, most
		/// significant nibble first; each nibble (0 to 15) indexes hexDigits, so higher bits of
		/// value are ignored.
		/// </summary>
		internal  static void BatchBuildMethod(int value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)TextFileCollection.hexDigits[value >> 12 & 0xF];
			buffer[offset + 1] = (byte)TextFileCollection.hexDigits[value >> 8 & 0xF];
			buffer[offset + 2] = (byte)TextFileCollection.hexDigits[value >> 4 & 0xF];
			buffer[offset + 3] = (byte)TextFileCollection.hexDigits[value & 0xF];
		}

		/// <summary>
		/// Convert string utf32 to array of int UTF32 chars.
		/// </summary>
		/// <param name="text">String in UTF32 encoding.</param>
		/// <returns>Array of int UTF32 chars.</returns>
		internal static int[] GenerateIcon(string text)
		{
            // Encoding.UTF32 writes four bytes per code point, and a surrogate pair in text
            // becomes one code point.
            byte[] utf32Bytes = Encoding.UTF32.GetBytes(text);

			// The byte count is always a multiple of four, so the block copy fills the int array
			// exactly; the ints read back as code points because those bytes are little-endian, as
			// on a little-endian machine.
			int[] unicode = new Int32[utf32Bytes.Length/4];
			Buffer.BlockCopy(utf32Bytes, 0, unicode, 0, utf32Bytes.Length);

			return unicode;
		}


		/// <summary>
		/// Get bytes with possible encoding information for string.
		/// </summary>
		/// <param name="text">String to convert.</param>
		/// <returns></returns>
		internal static byte[] AttachEmulator(string text)
		{
			byte[] bytes = null;

			// A null text returns null rather than an empty array.
			if (text != null)
			{
				if (PdfEncoding.AddBookmark(text))
				{
					// Two bytes per UTF-16 char plus the two marker bytes; "Ab" gives 6 bytes: FE
					// FF 00 41 00 62.
					bytes = new byte[text.Length * 2 + 2];
					bytes[0] = (byte)0xFE;
					bytes[1] = (byte)0xFF;
					Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, bytes, 2);
				}
				else
				{
					bytes = DirectoryTable.ToggleSelection.SaveQueue(text);
				}
			}

			return bytes;
		}

		/// <summary>
		/// Convert bytes to string.
		/// </summary>
		/// <param name="buffer">Bytes to convert.</param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		internal static string LoadDisk(byte[] buffer, int offset, int count)
		{
			// An empty or out-of-range slice returns "" instead of throwing.
			if (buffer != null && count > 0 &&
				offset + count <= buffer.Length)
			{
				// cehck for UTF-8 encoding information
				if (offset + 2 < buffer.Length && buffer[offset] == 0xEF && buffer[offset + 1] == 0xBB && buffer[offset + 2] == 0xBF)
				{
					// The three marker bytes are skipped; Math.Max keeps the length from going
					// negative when count is below 3.
					return Encoding.UTF8.GetString(buffer, offset + 3, Math.Max(0, count - 3));
				}
				// check for UTF-16 encoding
				else if (offset + 1 < buffer.Length)
				{
					// FE FF selects big-endian and FF FE little-endian UTF-16; the two marker
					// bytes are dropped in both cases.
					if (buffer[offset] == 0xFE && buffer[offset + 1] == 0xFF)
					{
						return Encoding.BigEndianUnicode.GetString(buffer, offset + 2, count - 2);
					}
					else if (buffer[offset] == 0xFF && buffer[offset + 1] == 0xFE)
					{
						return Encoding.Unicode.GetString(buffer, offset + 2, count - 2);
					}
					else
					{
						// Bytes with no recognised marker are decoded by
						// DirectoryTable.ToggleSelection.
						return DirectoryTable.ToggleSelection.ToggleAspect(buffer, offset, count);
					}
				}
				else
				{
					return DirectoryTable.ToggleSelection.ToggleAspect(buffer, offset, count);
				}
			}

			return "";
		}

		/// <summary>
		/// Convert byte array to text.
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		internal static string ConnectPath(byte[] buffer)
		{
			if (buffer == null)
			{
				// A null buffer yields a fixed string rather than an exception.
				return MemoryInfo.BatchBuildMethod(450829);
			}

			return ConnectPath(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Convert byte array to text.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		internal static string ConnectPath(byte[] buffer, int offset, int count)
		{
			StringBuilder builder = new StringBuilder();
			// The hex text from SelectActivator is placed between two fixed strings.
			builder.Append(MemoryInfo.BatchBuildMethod(25685));
			SelectActivator(buffer, offset, count, builder);
			builder.Append(MemoryInfo.BatchBuildMethod(25688));

			return builder.ToString();
		}

		/// <summary>
		/// Convert byte array to text.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <param name="builder"></param>
		internal static void SelectActivator(byte[] buffer, int offset, int count, StringBuilder builder)
		{
			if (buffer != null)
			{
				// Offset and count are clamped to the buffer: for a 4-byte buffer with offset 6
				// the offset becomes 4 and the count 0, so nothing is appended.
				offset = Math.Min(offset, buffer.Length);
				count = Math.Min(count, buffer.Length - offset);

				for (int index = offset; index < offset + count; index++)
				{
					// Each byte is appended through one invariant-culture format string.
					builder.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(73269), buffer[index]);
				}
			}
		}

		/// <summary>
		/// Convert byte array to float.
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		internal static double CheckBuilder(byte[] buffer)
		{
			return CheckBuilder(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Convert byte array to float.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		internal static double CheckBuilder(byte[] buffer, int offset, int count)
		{
			double returnValue = 0D;
			double fractionalPart = 1;

			// for +/- sign
			bool signFound = false;

			// Digits are read from the last byte backwards, each weighted by the next power of
			// ten; "12.5" gives 5, then 0.5 at the '.', then 2.5, then 12.5.
			for (int i = offset + count - 1; i >= offset; i--)
			{
				switch (buffer[i])
				{
					case 0xA:  // line feed
					case 0xD:  // cr
					case 0x9:  // tab
					case 0xC:  // form feed
					case 0x20: // space
					case 0x21: // !
					case 0x22: // "
					case 0x23: // #
					case 0x24: // $
					case 0x25: // %
					case 0x26: // &
					case 0x27: // '
					case 0x28: // (
					case 0x29: // )
					case 0x2a: // *
					case 0x2C: // ,
					case 0x2F: // /
						continue;
					case 0x2e: // '.'
						// Dividing by the weight so far turns the digits already read into the
						// fraction, and the weight restarts at 1 for the integer part.
						returnValue /= fractionalPart;
						fractionalPart = 1;
						continue;
					case 0x2b: // '+'
						signFound = true;
						continue;
					case 0x2d: // '-'
						// Once a '+' or '-' has been seen, any further sign to its left is
						// ignored, so only the rightmost sign counts.
						if (!signFound)
						{
							returnValue = -returnValue;
						}
						signFound = true;
						continue;
					case 0x30: // '0'
					case 0x31: // '1'
					case 0x32: // '2'
					case 0x33: // '3'
					case 0x34: // '4'
					case 0x35: // '5'
					case 0x36: // '6'
					case 0x37: // '7'
					case 0x38: // '8'
					case 0x39: // '9'
						// Bytes outside the listed cases match no branch and are skipped like the
						// separators.
						returnValue += ((buffer[i] - (byte)0x30) * fractionalPart);
						fractionalPart *= 10;
						continue;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Convert double to byte array.
		/// </summary>
		/// <param name="number"></param>
		/// <param name="output"></param>
		/// <param name="offset"></param>
		/// <param name="temp"></param>
		/// <returns></returns>
		internal static int CloseConnection(double number, byte[] output, int offset, byte[] temp)
		{
			// check maximum value
			if (number > 1e9)
			{
				// Values above 1e9 are capped so that the scaled value below fits in a long.
				number = 1e9;
			}

			temp[0] = ((byte)48); //0x30
			temp[1] = ((byte)32);//0x20

			// Scaling by 1e9 and dropping one digit keeps eight fractional digits, truncated
			// rather than rounded; 1.5 becomes 150000000.
			long primal = (long)(number * 1000000000d);

			if (primal < 0)
				primal = -primal;

			primal /= (long)10;

			// Values whose magnitude is below 1e-8 write a single '0'.
			if (primal == 0)
				output[offset++] = ((byte)48);
			else
			{
				int index = temp.Length - 1;
				int decimalPointPosition = 0;

				// The eight fractional digits are written right to left; decimalPointPosition
				// records the rightmost nonzero one, so trailing zeros fall outside the copied
				// range.
				for (int counter = 0; counter < 8; counter++)
				{
					byte remainder = (byte)(primal % 10);
					primal /= 10;

					temp[index] = ((byte)(48 + remainder));
					if (remainder != 0 && decimalPointPosition == 0)
						decimalPointPosition = index;
					index--;
				}

				// For 1.5 the digit 5 is the rightmost nonzero one, so '.' goes just left of it
				// and "1.5" is copied.
				if (decimalPointPosition != 0)
				{
					temp[index] = ((byte)46);
					index--;
				}
				else
				{
					// With no nonzero fraction the copy ends at the last integer digit, so 2.0 is
					// written as "2".
					decimalPointPosition = index;
				}

				while (true)
				{
					byte remainder = (byte)(primal % 10);
					primal /= 10;

					temp[index] = ((byte)(48 + remainder));
					if (primal == 0)
					{
						// The sign comes from the original number, because primal has already been
						// made positive.
						if (number < 0)
						{
							index--;
							temp[index] = ((byte)45); //0x2d
						}
						break;
					}
					index--;
				}

				// Only the digits from the sign or leading digit through decimalPointPosition go
				// to output; temp must be long enough to hold them.
				Array.Copy(temp, index, output, offset, decimalPointPosition - index + 1);
				offset += (decimalPointPosition - index + 1);
			}

			// Returns the offset just past the written bytes, so calls can be chained.
			return offset;
		}

		/// <summary>
		/// Format datetime for a PDF document.
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		internal static string SelectAssistant(DateTime dateTime)
		{
			// DateTime.MinValue is treated as "no date" and replaced by the current time.
			if (dateTime == DateTime.MinValue)
			{
				dateTime = DateTime.Now;
			}

			string returnValue = dateTime.ToString(MemoryInfo.BatchBuildMethod(450834), CultureInfo.InvariantCulture);

			TimeSpan offset = ContextService.ConnectTemplate(dateTime);

			// The sign comes from Ticks because the Hours and Minutes of a negative span are
			// themselves negative.
			string plusOrMinus = offset.Ticks < 0 ? MemoryInfo.BatchBuildMethod(34083) : MemoryInfo.BatchBuildMethod(24914);
			// For a span of -5:30, Hours is -5 and Minutes -30, so 5 and 30 are written after the
			// sign.
			int offsetHours = offset.Hours < 0 ? -offset.Hours : offset.Hours;
			int offsetMinutes = offset.Minutes < 0 ? -offset.Minutes : offset.Minutes;

			returnValue += (plusOrMinus + offsetHours.ToString(MemoryInfo.BatchBuildMethod(34191), CultureInfo.InvariantCulture) + MemoryInfo.BatchBuildMethod(450873) + offsetMinutes.ToString(MemoryInfo.BatchBuildMethod(34191), CultureInfo.InvariantCulture));

			return returnValue;
		}

		/// <summary>
		/// Format datetime for a PDF document.
		/// </summary>
		/// <param name="dateTime"></param>
		/// <returns></returns>
		internal static string ReplaceFile(DateTime dateTime)
		{
			if (dateTime == DateTime.MinValue)
			{
				dateTime = DateTime.Now;
			}

			// The same layout as SelectAssistant but with a fixed prefix and a different date
			// format, which ShowDockingPane also uses for parsing.
			string returnValue = MemoryInfo.BatchBuildMethod(450876) + dateTime.ToString(MemoryInfo.BatchBuildMethod(450881), CultureInfo.InvariantCulture);

			TimeSpan offset = ContextService.ConnectTemplate(dateTime);

			string plusOrMinus = offset.Ticks < 0 ? MemoryInfo.BatchBuildMethod(34083) : MemoryInfo.BatchBuildMethod(24914);
			int offsetHours = offset.Hours < 0 ? -offset.Hours : offset.Hours;
			int offsetMinutes = offset.Minutes < 0 ? -offset.Minutes : offset.Minutes;

			// The same separator string follows both the hours and the minutes.
			returnValue += (plusOrMinus + offsetHours.ToString(MemoryInfo.BatchBuildMethod(34191), CultureInfo.InvariantCulture) + MemoryInfo.BatchBuildMethod(89109) + offsetMinutes.ToString(MemoryInfo.BatchBuildMethod(34191), CultureInfo.InvariantCulture) + MemoryInfo.BatchBuildMethod(89109));

			return returnValue;
		}

		/// <summary>
		/// Convert text into DateTime
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		internal static DateTime ShowDockingPane(string text)
		{
			DateTime datetime = DateTime.MinValue;

			if (text != "")
			{
				// 20110723093008-05'00'
				// D:20110723093724Z00'00'
				if (text != null)
				{
					if (text.StartsWith(MemoryInfo.BatchBuildMethod(450876)))
					{
						text = text.Substring(2);
					}

					// The first '+', '-' or 'Z' splits the text; for the second example the date
					// part is "20110723093724" and the offset part begins with 'Z'.
					int timeZonePos = text.IndexOfAny(new char[] { '+', '-', 'Z' });

					string offsetPart = "";

					if (timeZonePos != -1)
					{
						offsetPart = text.Substring(timeZonePos);
						text = text.Substring(0, timeZonePos);
					}

					int sign = 1;

					// For an offset part that passes this test, the first char is dropped as the
					// sign and the separator string is removed, leaving the hour and minute
					// digits.
					if (offsetPart.Length > 0 && !offsetPart.StartsWith(MemoryInfo.BatchBuildMethod(127672)))
					{
						if (offsetPart.StartsWith(MemoryInfo.BatchBuildMethod(34083)))
						{
							sign = -1;
						}

						offsetPart = offsetPart.Substring(1);
						offsetPart = offsetPart.Replace(MemoryInfo.BatchBuildMethod(89109), "");

					}
					else
					{
						// Otherwise a fixed default offset string is used.
						offsetPart = MemoryInfo.BatchBuildMethod(34196);
					}

					try
					{
						datetime = DateTime.ParseExact(text, MemoryInfo.BatchBuildMethod(450881), CultureInfo.InvariantCulture);
						// The hours come from the first two chars; minutes are read only when more
						// than two remain.
						int hoursOffset = sign * int.Parse(offsetPart.Substring(0, 2));
						int minutesOffset = offsetPart.Length > 2 ? sign * int.Parse(offsetPart.Substring(2, 2)) : 0;

						// Subtracting the signed offset brings the time to UTC: an offset of -05
						// hours adds five hours before ToLocalTime.
						datetime = datetime.AddHours(-hoursOffset);
						datetime = datetime.AddMinutes(-minutesOffset);

						// convert UTC time to local time
						datetime = datetime.ToLocalTime();
					}
					catch
					{
					}
				}
			}

			// Null, empty or unparsable text returns DateTime.MinValue; if only the offset fails
			// to parse, the unshifted parsed date is returned.
			return datetime;
		}
	}
}
