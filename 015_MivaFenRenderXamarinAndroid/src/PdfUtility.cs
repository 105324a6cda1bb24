/*
 * Static helpers for raw PDF bytes and names, plus random data and enum parsing. The lexer relies
 * on IsWhitespace, and name escaping takes its prefix and format text from ResourceStrings, as
 * does the character table for random strings.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PdfUtility
	{
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private PdfUtility() { }

		/// <summary>
		/// CreateRandomString indexes positions 0 to 61 of this string, so it needs at least 62
		/// characters.
		/// </summary>
		private static string randomCharacters = ResourceStrings.GetString(19);
		#region Methods

		/// <summary>
		/// Searches for pattern from startIndex with a bad-character skip table, where shifts holds
		/// each byte's distance from its last occurrence in the pattern to the pattern's end.
		/// Pattern 'ab' in 'xxab': at 0, 'x' mismatches and the search moves 1; at 1, 'a'
		/// mismatches with shift 1; at 2 both bytes match and 2 is returned. -1 means not found.
		/// </summary>
		internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
		{
			int index = 0;
			byte[] shifts = new byte[256];

			for (index = 0; index < pattern.Length; index++)
				shifts[(int)pattern[index]] = (byte)(pattern.Length - index - 1);

			index = startIndex;
			while (index <= (data.Length - pattern.Length))
			{
				int position;
				for (position = pattern.Length - 1; (position >= 0) && (pattern[position] == data[index + position]); position--) ;
				if (position < 0)
					return index;
				else
					index += Math.Max(shifts[(int)data[index + position]] - pattern.Length + 1 + position, 1);

			}
			return -1;

		}
  
		/// <summary>
		/// Compares count bytes from the two offsets; a count of 0 gives true, and a range past an
		/// array's end throws IndexOutOfRangeException.
		/// </summary>
		internal static bool BytesEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool equal = true;
			for (int i = 0; i < count; i++)
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					equal = false;
					break;
				}
			return equal;
		}

		internal static bool IsWhitespace(int value)
		{
			switch (value)
			{
				case '\n':
				case '\f':
				case '\r':
				case ' ':
				case '\0':
				case '\t':
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// '%' is not in this list, so EscapeName tests for it separately.
		/// </summary>
		internal static bool IsDelimiter(int value)
		{
			switch (value)
			{
				case '(':
				case ')':
				case '<':
				case '>':
				case '[':
				case ']':
				case '{':
				case '}':
				case '/':
					return true;

				default:
					return false;
			}
		}
        internal static string EscapeName(string name)
        {
            return PdfUtility.EscapeName(name, false);
        }
        /// <summary>
        /// Encodes the name as UTF-8 and passes delimiters, whitespace, bytes above 0x7F, '#' and
        /// '%' through format string 4, copying all other bytes as characters; with hasPrefix,
        /// string 1 takes the place of the first byte.
        /// </summary>
        internal static string EscapeName(string name, bool hasPrefix)
		{
			StringBuilder sb = new StringBuilder(hasPrefix == true ? ResourceStrings.GetString(1) : "");
			byte[] storage = Encoding.UTF8.GetBytes(name);
			for (int i = hasPrefix == true ? 1 : 0; i < storage.Length; i++)
			{
				if (IsDelimiter(storage[i]) || IsWhitespace(storage[i]) || storage[i] > 0x7F || storage[i] == '#' || storage[i] == '%')
					sb.AppendFormat(CultureInfo.InvariantCulture, ResourceStrings.GetString(4), storage[i]);
				else
					sb.Append((char)storage[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Turns '#' plus two hex characters into one character, so 'A#20B' gives 'A B'; a '#' with
		/// fewer than two characters after it, or with non-hex ones, is kept. Null gives an empty
		/// string.
		/// </summary>
		internal static string UnescapeName(string name)
		{
			if (name == null)
				return "";

			StringBuilder sb = new StringBuilder();
			for (int index = 0; index < name.Length; index++)
			{
				if (name[index] == '#')
				{
					if (index + 2 < name.Length)
					{
						string hex = name.Substring(index + 1, 2);
						int code;
						if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						{
							sb.Append((char)code);
							index += 2;
							continue;
						}
					}
					sb.Append(name[index]);
				}
				else
					sb.Append(name[index]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Sets up to 32 bytes, then copies the filled prefix onto the rest, doubling the block
		/// each time; for 100 bytes, copies go to 32 (32 bytes) and to 64 (36 bytes).
		/// </summary>
		internal static void Fill(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int position = 0;
			int end = Math.Min(blockSize, buffer.Length);
			while (position < end)
				buffer[position++] = value;

			end = buffer.Length;
			while (position < end)
			{
				Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, end - position));
				position += blockSize;
				blockSize *= 2;
			}
		}

		internal static byte[] CreateRandomBytes(int length)
		{
			var storage = new byte[length];
			using (var generator = RandomNumberGenerator.Create())
				generator.GetBytes(storage);
			return storage;
		}

		internal static string CreateRandomString(int length)
		{
			// Seeds from memory use and two clocks, and each call builds a new generator.
			var random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
			var sb = new StringBuilder();
			for (int i = 0; i < length; i++)
				sb.Append(PdfUtility.randomCharacters[random.Next(62)]);
			return sb.ToString();
		}

		/// <summary>
		/// Drops the first character, then parses the rest if it names a TEnum member. IsDefined is
		/// case-sensitive, so only exact names match, and strings of length 0 or 1 give
		/// defaultValue.
		/// </summary>
		internal static TEnum ParseEnum<TEnum>(string value, TEnum defaultValue)
		{
			TEnum result = defaultValue;
			if (value.Length > 1)
			{
				value = value.Substring(1);
				if (System.Enum.IsDefined(typeof(TEnum), value))
					result = (TEnum)System.Enum.Parse(typeof(TEnum), value, true);
			}

			return result;
		}


		#endregion
	}
}
