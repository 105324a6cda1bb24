/*
 * Converts between text, bytes and numbers: strings to byte arrays with a byte order mark and
 * back, byte runs to a delimited list of formatted values, ASCII decimals to and from doubles, and
 * dates to and from a text form with a signed hours-and-minutes offset. All literal strings and
 * formats come from ActionProvider.InsertToolbox. DetachContext reads the prefix, sign, separator
 * and format that ProcessPackage writes. The methods are static and share only the hex lookup
 * string.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
	internal class ProcessSettings
	{
		private static readonly string hexDigits = ActionProvider.InsertToolbox(449036);

		/// <summary>
		/// Writes four characters for the low 16 bits of value, most significant nibble first, each
		/// taken from hexDigits at that 4-bit index. The buffer needs four free bytes at offset.
		/// </summary>
		internal static void InsertToolbox(int value, byte[] buffer, int offset)
		{
			buffer[offset] = (byte)ProcessSettings.hexDigits[value >> 12 & 0xF];
			buffer[offset + 1] = (byte)ProcessSettings.hexDigits[value >> 8 & 0xF];
			buffer[offset + 2] = (byte)ProcessSettings.hexDigits[value >> 4 & 0xF];
			buffer[offset + 3] = (byte)ProcessSettings.hexDigits[value & 0xF];
		}

		internal static int[] BatchBuildSelection(string text)
		{
			// UTF-32 uses four bytes per code point, so BlockCopy packs each group into one int.
			// On a little-endian machine each int is the code point, and a surrogate pair becomes
			// a single value.
			byte[] bytes = Encoding.UTF32.GetBytes(text);
			int[] array = new int[bytes.Length / 4];
			Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
			return array;
		}

		internal static byte[] PrintStore(string text)
		{
			byte[] array = null;
			if (text != null)
			{
				if (PdfEncoding.TestAssistant(text))
				{
					// Each UTF-16 char takes two bytes, plus two for the FE FF mark, which Attach
					// recognizes and decodes as big-endian UTF-16.
					array = new byte[text.Length * 2 + 2];
					array[0] = 254;
					array[1] = byte.MaxValue;
					Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, array, 2);
				}
				else
				{
					array = ActivityQueue.OrderGroup.ExitTeltanex(text);
				}
			}
			return array;
		}

		internal static string Attach(byte[] data, int offset, int length)
		{
			// Null data or a non-positive length gives an empty string. A leading EF BB BF decodes
			// as UTF-8. FE FF decodes as big-endian and FF FE as little-endian UTF-16, skipping
			// the two mark bytes. No mark, or a range past the array end, falls back to
			// OrderGroup.AddSelection.
			if (data != null && length > 0)
			{
				if (offset + length <= data.Length)
				{
					if (offset + 2 < data.Length && data[offset] == 239 && data[offset + 1] == 187 && data[offset + 2] == 191)
					{
						return Encoding.UTF8.GetString(data, offset, length);
					}
					if (offset + 1 < data.Length)
					{
						if (data[offset] == 254 && data[offset + 1] == 255)
						{
							return Encoding.BigEndianUnicode.GetString(data, offset + 2, length - 2);
						}
						if (data[offset] == byte.MaxValue && data[offset + 1] == 254)
						{
							return Encoding.Unicode.GetString(data, offset + 2, length - 2);
						}
					}
				}
				return ActivityQueue.OrderGroup.AddSelection(data, offset, length);
			}
			return "";
		}

		internal static string UpdateOptions(byte[] data)
		{
			if (data == null)
			{
				return ActionProvider.InsertToolbox(448955);
			}
			return UpdateOptions(data, 0, data.Length);
		}

		internal static string UpdateOptions(byte[] data, int offset, int length)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(ActionProvider.InsertToolbox(26011));
			SelectProcess(data, offset, length, stringBuilder);
			stringBuilder.Append(ActionProvider.InsertToolbox(26014));
			return stringBuilder.ToString();
		}

		internal static void SelectProcess(byte[] data, int offset, int length, StringBuilder builder)
		{
			if (data != null)
			{
				// Only the upper bounds are clamped: with 10 bytes, offset 12 becomes 10 and
				// length becomes 0, so nothing is appended. The offset must not be negative.
				offset = Math.Min(offset, data.Length);
				length = Math.Min(length, data.Length - offset);
				for (int i = offset; i < offset + length; i++)
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, ActionProvider.InsertToolbox(68550), data[i]);
				}
			}
		}

		internal static double SplitAspect(byte[] data)
		{
			return SplitAspect(data, 0, data.Length);
		}

		internal static double SplitAspect(byte[] data, int offset, int length)
		{
			double result = 0.0;
			double scale = 1.0;
			bool signSeen = false;
			// Scans right to left so each digit's weight is the running scale, and skips any other
			// byte. For "-12.5", 5 gives 5, '.' divides by 10 to 0.5 and resets the scale, 2 and 1
			// bring it to 12.5, and '-' negates it.
			for (int i = offset + length - 1; i >= offset; i--)
			{
				switch (data[i])
				{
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
					result += (double)(data[i] - 48) * scale;
					scale *= 10.0;
					break;
				case 46:
					result /= scale;
					scale = 1.0;
					break;
				case 43:
					signSeen = true;
					break;
				case 45:
					// Only the first sign met, which is the rightmost one, takes effect.
					if (!signSeen)
					{
						result = 0.0 - result;
					}
					signSeen = true;
					break;
				}
			}
			return result;
		}

		internal static int ExtractStore(double value, byte[] buffer, int offset, byte[] scratch)
		{
			scratch[0] = 48;
			scratch[1] = 32;
			// Capping at 1e9 keeps value times 1e9 within the range of a long.
			if (value > 1000000000.0)
			{
				value = 1000000000.0;
			}
			long scaled = (long)(value * 1000000000.0);
			if (scaled < 0)
			{
				scaled = -scaled;
			}
			// Dividing by 10 leaves eight fractional digits, and the cast's truncation drops
			// anything smaller.
			scaled /= 10;
			if (scaled == 0L)
			{
				buffer[offset++] = 48;
			}
			else
			{
				int position = scratch.Length - 1;
				int end = 0;
				for (int i = 0; i < 8; i++)
				{
					byte digit = (byte)(scaled % 10);
					scaled /= 10;
					scratch[position] = (byte)(digit + 48);
					// end marks the lowest nonzero fractional digit so that trailing zeros are cut
					// off. It stays 0 when the fraction is all zeros.
					if (digit != 0 && end == 0)
					{
						end = position;
					}
					position--;
				}
				if (end != 0)
				{
					scratch[position] = 46;
					position--;
				}
				else
				{
					// With an all-zero fraction no point is written and the copy stops at the last
					// integer digit, so 3.0 prints as 3.
					end = position;
				}
				// At least one integer digit is always written, so 0.25 prints as 0.25. A minus
				// sign goes before the digits when value is negative.
				while (true)
				{
					byte digit = (byte)(scaled % 10);
					scaled /= 10;
					scratch[position] = (byte)(digit + 48);
					if (scaled == 0)
					{
						if (!(value < 0.0))
						{
							break;
						}
						position--;
						scratch[position] = 45;
						break;
					}
					position--;
				}
				// Copies from the first written character through end and returns the offset just
				// past it. For 12.5 this is the four bytes of 12.5.
				Array.Copy(scratch, position, buffer, offset, end - position + 1);
				offset = offset + end - position + 1;
			}
			return offset;
		}

		internal static string InsertPlugin(DateTime date)
		{
			if (date == DateTime.MinValue)
			{
				date = DateTime.Now;
			}
			string text = date.ToString(ActionProvider.InsertToolbox(448960), CultureInfo.InvariantCulture);
			// The sign of the offset picks the sign string, and its hours and minutes are written
			// as absolute values.
			TimeSpan timeSpan = CommandSite.SearchFunction(date);
			string str = (timeSpan.Ticks < 0) ? ActionProvider.InsertToolbox(30715) : ActionProvider.InsertToolbox(25212);
			int hours = (timeSpan.Hours < 0) ? (-timeSpan.Hours) : timeSpan.Hours;
			int minutes = (timeSpan.Minutes < 0) ? (-timeSpan.Minutes) : timeSpan.Minutes;
			text = text + str + hours.ToString(ActionProvider.InsertToolbox(30823), CultureInfo.InvariantCulture) + ActionProvider.InsertToolbox(448999) + minutes.ToString(ActionProvider.InsertToolbox(30823), CultureInfo.InvariantCulture);
			return text;
		}

		internal static string ProcessPackage(DateTime date)
		{
			if (date == DateTime.MinValue)
			{
				date = DateTime.Now;
			}
			// Works like InsertPlugin, but adds a leading prefix, uses a different date format,
			// and also puts the separator string after the minutes.
			string text = ActionProvider.InsertToolbox(449002) + date.ToString(ActionProvider.InsertToolbox(449007));
			TimeSpan timeSpan = CommandSite.SearchFunction(date);
			string str = (timeSpan.Ticks < 0) ? ActionProvider.InsertToolbox(30715) : ActionProvider.InsertToolbox(25212);
			int hours = (timeSpan.Hours < 0) ? (-timeSpan.Hours) : timeSpan.Hours;
			int minutes = (timeSpan.Minutes < 0) ? (-timeSpan.Minutes) : timeSpan.Minutes;
			text = text + str + hours.ToString(ActionProvider.InsertToolbox(30823), CultureInfo.InvariantCulture) + ActionProvider.InsertToolbox(81668) + minutes.ToString(ActionProvider.InsertToolbox(30823), CultureInfo.InvariantCulture) + ActionProvider.InsertToolbox(81668);
			return text;
		}

		internal static DateTime DetachContext(string text)
		{
			DateTime result = DateTime.MinValue;
			// Empty or null text, or any parse failure, leaves DateTime.MinValue. If only the
			// offset fails to parse, the unadjusted parsed time is returned.
			if (text != "" && text != null)
			{
				if (text.StartsWith(ActionProvider.InsertToolbox(449002)))
				{
					text = text.Substring(2);
				}
				// The offset starts at the first '+', '-' or 'Z', so the date part before it must
				// contain none of these characters.
				int zoneIndex = text.IndexOfAny(new char[3]
				{
					'+',
					'-',
					'Z'
				});
				string zone = "";
				if (zoneIndex != -1)
				{
					zone = text.Substring(zoneIndex);
					text = text.Substring(0, zoneIndex);
				}
				int sign = 1;
				// With no zone, or one starting with the string from 127284, the default offset
				// string is used. Otherwise the sign character is dropped and separators are
				// removed, leaving hours then minutes as digits.
				if (zone.Length > 0 && !zone.StartsWith(ActionProvider.InsertToolbox(127284)))
				{
					if (zone.StartsWith(ActionProvider.InsertToolbox(30715)))
					{
						sign = -1;
					}
					zone = zone.Substring(1);
					zone = zone.Replace(ActionProvider.InsertToolbox(81668), "");
				}
				else
				{
					zone = ActionProvider.InsertToolbox(30828);
				}
				try
				{
					result = DateTime.ParseExact(text, ActionProvider.InsertToolbox(449007), null);
					// Subtracting the signed offset converts to UTC: "0530" with a minus sign
					// gives -5 and -30, so 5 h 30 min are added. ToLocalTime then treats the
					// result as UTC.
					int hours = sign * int.Parse(zone.Substring(0, 2));
					int minutes = sign * int.Parse(zone.Substring(2, 2));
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
