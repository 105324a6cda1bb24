using System;
using System.Globalization;
using System.Text;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Byte-search and PDF name helpers: #XX escaping of names, white-space test, enum lookup.
	/// </summary>
	internal static class PdfSyntaxHelper
	{
		/// <summary>
		/// Returns the first index at or after startIndex where pattern starts, or -1. The pattern
		/// is compared from its last byte backwards and the scan always advances at least one byte.
		/// An empty pattern matches at startIndex.
		/// </summary>
		internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
		{
			int index = 0;
			byte[] shiftTable = new byte[256];

			//Initialize the shift table
			for (index = 0; index < pattern.Length; index++)
			{
				shiftTable[pattern[index]] = (byte)(pattern.Length - index - 1);
			}

			//Searching
			index = startIndex;
			while (index <= data.Length - pattern.Length)
			{
				int compareIndex = pattern.Length - 1;
				while (compareIndex >= 0 && pattern[compareIndex] == data[index + compareIndex])
				{
					--compareIndex;
				}

				if (compareIndex < 0)
				{
					return index;
				}

				index += Math.Max(shiftTable[data[index + compareIndex]] - pattern.Length + 1 + compareIndex, 1);
			}

			return -1;
		}

		/// <summary>
		/// Compares count bytes starting at the two offsets. A count of 0 gives true.
		/// </summary>
		internal static bool Matches(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool result = true;

			for (int i = 0; i < count; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					result = false;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// The PDF white-space bytes: NUL, space, tab, line feed, form feed and carriage return.
		/// </summary>
		internal static bool IsWhiteSpace(int value)
		{
			return value == 0x0 || value == 0x20 || value == 0X9 || value == 0XA || value == 0XC || value == 0XD;
		}

		private static bool IsDelimiter(int value)
		{
			return value == 0X28 || value == 0X3C || value == 0X3E || value == 0X5B || value == 0X5D || value == 0X7B || value == 0X7D || value == 0X29 || value == 0X2F;
		}

		internal static string EncodeName(string text)
		{
			return EncodeName(text, false);
		}

		/// <summary>
		/// Works on UTF-8 bytes. Bytes over 127, '#', '%', white space and delimiters become '#'
		/// plus two upper-case hex digits, so "a#b" gives "a#23b". With hasLeadingSlash the output
		/// starts with "/" and the first input byte is dropped.
		/// </summary>
		internal static string EncodeName(string text, bool hasLeadingSlash)
		{
			StringBuilder builder = new StringBuilder(hasLeadingSlash ? "/" : "");

			byte[] value = Encoding.UTF8.GetBytes(text);

			for (int i = hasLeadingSlash ? 1 : 0; i < value.Length; i++)
			{
				if (IsDelimiter(value[i]) || IsWhiteSpace(value[i]) || value[i] > 127 || value[i] == '#' || value[i] == '%')
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", value[i]);
				}
				else
				{
					builder.Append((char)value[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Reverses #XX escapes one byte per char, so "a#23b" gives "a#b". A multi-byte UTF-8
		/// escape becomes several chars. A '#' without two hex digits after it is kept. Null gives
		/// "".
		/// </summary>
		internal static string DecodeName(string text)
		{
			if (text == null)
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();
			int i = 0;

			while (i < text.Length)
			{
				if (text[i] == '#')
				{
					if (i + 2 < text.Length)
					{
						int value;
						if (Int32.TryParse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
						{
							builder.Append((char)value);
							i += 2;
						}
						else
						{
							builder.Append(text[i]);
						}
					}
					else
					{
						builder.Append(text[i]);
					}
				}
				else
				{
					builder.Append(text[i]);
				}

				i++;
			}

			return builder.ToString();
		}

		/// <summary>
		/// Drops the first character and looks up the rest as a name in enum T. IsDefined is
		/// case-sensitive, so the name must match exactly even though Parse ignores case. Values of
		/// length 0 or 1 return defaultValue.
		/// </summary>
		internal static T ParseEnum<T>(string value, T defaultValue)
		{
			T result = defaultValue;

			if (value.Length > 1)
			{
				value = value.Substring(1);
				if (Enum.IsDefined(typeof(T), value))
				{
					result = (T)Enum.Parse(typeof(T), value, true);
				}
			}

			return result;
		}
	}
}
