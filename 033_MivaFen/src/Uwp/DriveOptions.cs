/*
 * Converts between strings, bytes, numbers and dates in forms used for PDF data: four-digit hex,
 * UTF-32 code points, text with byte-order marks, angle-bracketed hex, loosely written decimal
 * numbers and "D:" dates. Every method is static and stands alone, sharing only the hex digit
 * table. SymbolTable.FreeProcess handles text when no Unicode marker is chosen or found. The date
 * writers take the local offset from QueueOptions.ChangePage, while the reader relies on
 * DateTime.ToLocalTime.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	internal class DriveOptions
	{
		static readonly string HexDigits = "0123456789ABCDEF";

		/// <summary>
		/// Writes the low 16 bits as four uppercase hex ASCII bytes, high nibble first, so 0x1A3F
		/// becomes "1A3F"; higher bits are dropped.
		/// </summary>
		internal static void ChangePartition(int value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)DriveOptions.HexDigits[value >> 12 & 15];
			buffer[offset + 1] = (byte)DriveOptions.HexDigits[value >> 8 & 15];
			buffer[offset + 2] = (byte)DriveOptions.HexDigits[value >> 4 & 15];
			buffer[offset + 3] = (byte)DriveOptions.HexDigits[value & 15];
		}


		/// <summary>
		/// GetBytes writes no byte-order mark, so every four bytes are one code point and a
		/// surrogate pair becomes one int; BlockCopy keeps the little-endian byte order, so the
		/// ints equal code points on a little-endian machine.
		/// </summary>
		internal static int[] BuildStub(string text)
		{
			byte[] bytes = System.Text.Encoding.UTF32.GetBytes(text);
			int[] codePoints = new int[bytes.Length / 4];
			System.Buffer.BlockCopy(bytes, 0, codePoints, 0, bytes.Length);
			return codePoints;
		}


		/// <summary>
		/// Null stays null; text accepted by PdfEncoding.PrintMemory becomes the FE FF marker plus
		/// big-endian UTF-16, so "Ab" gives six bytes.
		/// </summary>
		internal static byte[] CleanActivator(string text)
		{
			byte[] result = null;
			if (text != null)
			{
				if (PdfEncoding.PrintMemory(text))
				{
					result = new byte[text.Length * 2 + 2];
					result[0] = 254;
					result[1] = 255;
					System.Text.Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
				}
				else
				{
					result = SymbolTable.FreeProcess.AddTeltanex(text);
				}
			}
			return result;
		}


		/// <summary>
		/// Null data or a non-positive length gives an empty string. For the FE FF and FF FE
		/// markers the two marker bytes are skipped and the rest is decoded as big- or
		/// little-endian UTF-16; a slice running past the array skips marker detection entirely.
		/// </summary>
		internal static string ChangeConfig(byte[] data, int offset, int length)
		{
			if (data != null)
			{
				if (length > 0)
				{
					if (offset + length <= data.Length)
					{
						if (offset + 2 < data.Length && data[offset] == 239 && data[offset + 1] == 187 && data[offset + 2] == 191)
						{
							return System.Text.Encoding.UTF8.GetString(data, offset, length);
						}
						if (offset + 1 < data.Length)
						{
							if (data[offset] == 254 && data[offset + 1] == 255)
							{
								return System.Text.Encoding.BigEndianUnicode.GetString(data, offset + 2, length - 2);
							}
							if (data[offset] == 255 && data[offset + 1] == 254)
							{
								return System.Text.Encoding.Unicode.GetString(data, offset + 2, length - 2);
							}
						}
						return SymbolTable.FreeProcess.ShowDrive(data, offset, length);
					}
					return SymbolTable.FreeProcess.ShowDrive(data, offset, length);
				}
			}
			return "";
		}


		internal static string ListAspect(byte[] data)
		{
			if (data == null)
			{
				return "<>";
			}
			return ListAspect(data, 0, data.Length);
		}


		/// <summary>
		/// Wraps the slice's hex in angle brackets, so bytes 0A FF give "&lt;0AFF&gt;".
		/// </summary>
		internal static string ListAspect(byte[] data, int offset, int length)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append("<");
			ToggleControl(data, offset, length, stringBuilder);
			stringBuilder.Append(">");
			return stringBuilder.ToString();
		}


		internal static void ToggleControl(byte[] data, int offset, int length, System.Text.StringBuilder builder)
		{
			if (data != null)
			{
				// Clamping means an overlong slice yields fewer digits instead of an index error;
				// null data appends nothing.
				offset = System.Math.Min(offset, data.Length);
				length = System.Math.Min(length, data.Length - offset);
				for (int i = offset; i < offset + length; i++)
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", data[i]);
				}
			}
		}


		internal static double ConnectEditor(byte[] data)
		{
			return ConnectEditor(data, 0, data.Length);
		}


		/// <summary>
		/// Scans right to left and skips every byte except digits, '.', '+' and '-'. Each digit
		/// adds digit times scale and scale grows tenfold; '.' divides by scale, turning digits
		/// seen so far into the fraction, and restarts scale. Tracing "-12.5": 5, then 0.5, 2.5,
		/// 12.5, then -12.5.
		/// </summary>
		internal static double ConnectEditor(byte[] data, int offset, int length)
		{
			double value = 0.0;
			double scale = 1.0;
			bool signFound = false;
			for (int i = offset + length - 1; i >= offset; i--)
			{
				switch (data[i])
				{
				default:
					continue;
				case 10:
					continue;
				case 13:
					continue;
				case 32:
					continue;
				case 33:
					continue;
				case 34:
					continue;
				case 35:
					continue;
				case 36:
					continue;
				case 37:
					continue;
				case 38:
					continue;
				case 39:
					continue;
				case 40:
					continue;
				case 41:
					continue;
				case 42:
					continue;
				case 44:
					continue;
				case 47:
					continue;
				case 46:
					value /= scale;
					scale = 1.0;
					continue;
				case 43:
					signFound = true;
					continue;
				case 45:
					// Scanning from the right, only the rightmost sign counts.
					if (!signFound)
					{
						value = -value;
					}
					signFound = true;
					continue;
				case 48:
					break;
				case 49:
					break;
				case 50:
					break;
				case 51:
					break;
				case 52:
					break;
				case 53:
					break;
				case 54:
					break;
				case 55:
					break;
				case 56:
					break;
				case 57:
					break;
				}
				value += (double)(data[i] - 48) * scale;
				scale *= 10.0;
			}
			return value;
		}


		/// <summary>
		/// Caps values above 1E9 and keeps eight truncated fractional digits. For 1.5 the number is
		/// 150000000: the first loop writes the fraction digits into the end of scratch and marks
		/// the last nonzero one as end, a '.' follows, the second loop writes the 1, and "1.5" is
		/// copied; the return value is the offset after the written text.
		/// </summary>
		internal static int PublishFunction(double value, byte[] buffer, int offset, byte[] scratch)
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
				int end = 0;
				for (int i = 0; i < 8; i++)
				{
					byte digit = (byte)(number % 10L);
					number /= 10L;
					scratch[position] = (byte)(digit + 48);
					if (digit != 0 && end == 0)
					{
						end = position;
					}
					position--;
				}
				// With no nonzero fraction digit the point is left out, so 2.0 is written as "2".
				if (end != 0)
				{
					scratch[position] = 46;
					position--;
				}
				else
				{
					end = position;
				}
				for (;;)
				{
					byte digit = (byte)(number % 10L);
					number /= 10L;
					scratch[position] = (byte)(digit + 48);
					if (number == 0L)
					{
						// The sign comes from value because number was made positive above.
						if (!(value < 0.0))
						{
							break;
						}
						position--;
						scratch[position] = 45;
						break;
					}
					else
					{
						position--;
					}
				}
				System.Array.Copy(scratch, position, buffer, offset, end - position + 1);
				offset = offset + end - position + 1;
			}
			return offset;
		}


		internal static string ProcessXmlFile(System.DateTime date)
		{
			// MinValue stands for the current time.
			if (date == System.DateTime.MinValue)
			{
				date = System.DateTime.Now;
			}
			string text = date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			System.TimeSpan timeSpan = QueueOptions.ChangePage(date);
			// Hours and Minutes each carry the sign, so an offset of -30 minutes has Hours 0;
			// Ticks keeps the sign for such offsets.
			string sign = (timeSpan.Ticks < 0L) ? "-" : "+";
			int hours = (timeSpan.Hours < 0) ? (-timeSpan.Hours) : timeSpan.Hours;
			int minutes = (timeSpan.Minutes < 0) ? (-timeSpan.Minutes) : timeSpan.Minutes;
			text = string.Concat(new string[]
			{
				text,
				sign,
				hours.ToString("00", CultureInfo.InvariantCulture),
				":",
				minutes.ToString("00", CultureInfo.InvariantCulture)
			});
			return text;
		}


		internal static string CleanStub(System.DateTime date)
		{
			if (date == System.DateTime.MinValue)
			{
				date = System.DateTime.Now;
			}
			// Same offset rule, in the form D:yyyyMMddHHmmss+05'30'.
			string text = "D:" + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			System.TimeSpan timeSpan = QueueOptions.ChangePage(date);
			string sign = (timeSpan.Ticks < 0L) ? "-" : "+";
			int hours = (timeSpan.Hours < 0) ? (-timeSpan.Hours) : timeSpan.Hours;
			int minutes = (timeSpan.Minutes < 0) ? (-timeSpan.Minutes) : timeSpan.Minutes;
			text = string.Concat(new string[]
			{
				text,
				sign,
				hours.ToString("00", CultureInfo.InvariantCulture),
				"'",
				minutes.ToString("00", CultureInfo.InvariantCulture),
				"'"
			});
			return text;
		}


		/// <summary>
		/// Accepts text with or without "D:"; the zone starts at the first '+', '-' or 'Z', and a
		/// missing zone or 'Z' means 0000. Null or "" gives MinValue.
		/// </summary>
		internal static System.DateTime QuoteStream(string text)
		{
			System.DateTime result = System.DateTime.MinValue;
			if (text != "" && text != null)
			{
				if (text.StartsWith("D:"))
				{
					text = text.Substring(2);
				}
				int index = text.IndexOfAny(new char[]
				{
					'+',
					'-',
					'Z'
				});
				string zone = "";
				if (index != -1)
				{
					zone = text.Substring(index);
					text = text.Substring(0, index);
				}
				int sign = 1;
				if (zone.Length > 0 && !zone.StartsWith("Z"))
				{
					if (zone.StartsWith("-"))
					{
						sign = -1;
					}
					zone = zone.Substring(1);
					// Removing apostrophes turns "05'30'" into "0530".
					zone = zone.Replace("'", "");
				}
				else
				{
					zone = "0000";
				}
				try
				{
					// All fourteen digits are required; any failure is swallowed, leaving result
					// as it stood at the failing step.
					result = System.DateTime.ParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
					int hours = sign * int.Parse(zone.Substring(0, 2));
					int minutes = sign * int.Parse(zone.Substring(2, 2));
					// Subtracting the offset gives UTC; the parsed Unspecified kind is treated as
					// UTC by ToLocalTime, so 12:00 at +05'30' becomes 06:30 UTC before conversion.
					result = result.AddHours((double)(-(double)hours));
					result = result.AddMinutes((double)(-(double)minutes));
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
