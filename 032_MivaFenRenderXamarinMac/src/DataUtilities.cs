/*
 * Static byte and string helpers for parsing and writing. They cover a skip-table byte search,
 * range comparison, whitespace and delimiter tests on byte values, and escaping and unescaping of
 * names. They also provide a doubling array fill, random bytes and strings, and enum parsing. The
 * only shared state is the character set, which is read once for random strings.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DataUtilities
	{
		private DataUtilities()
		{
		}

		/// <summary>
		/// CreateRandomString picks from the first 62 characters, so this string must hold at least
		/// that many.
		/// </summary>
		private static string characterSet = DatabaseSet.AttachAction(19);

		/// <summary>
		/// Returns the first offset at or after startIndex where the pattern occurs, or -1. An
		/// empty pattern matches at startIndex itself when startIndex is at most data.Length.
		/// </summary>
		internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
		{
			int index = 0;
			byte[] skipTable = new byte[256];
			for (index = 0; index < pattern.Length; index++)
			{
				// Maps each byte to its distance from the pattern's last position, with the
				// rightmost occurrence winning. Bytes absent from the pattern stay 0.
				skipTable[(int)pattern[index]] = (byte)(pattern.Length - index - 1);
			}
			for (index = startIndex; index <= data.Length - pattern.Length;)
			{
				int patternIndex;
				for (patternIndex = pattern.Length - 1; patternIndex >= 0 && pattern[patternIndex] == data[index + patternIndex]; patternIndex--)
				{
				}
				if (patternIndex < 0)
				{
					return index;
				}
				// After a mismatch at patternIndex, the shift lines up the rightmost occurrence of
				// the mismatched data byte in the pattern under that spot. Bytes absent from the
				// pattern, and shifts that would not advance, move one step.
				index += Math.Max((int)skipTable[(int)data[index + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
			}
			return -1;
		}

		internal static bool AreEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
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

		internal static bool IsWhiteSpace(int value)
		{
			// ASCII codes for NUL, tab, line feed, form feed, carriage return and space.
			return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
		}

		internal static bool IsDelimiter(int value)
		{
			// ASCII codes for the parentheses, angle brackets, square brackets, braces and slash.
			return value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47;
		}

		internal static string EscapeName(string name)
		{
			return DataUtilities.EscapeName(name, false);
		}

		/// <summary>
		/// With hasPrefix, the builder starts from DatabaseSet.AttachAction(1) in place of the
		/// name's first byte. Delimiters, whitespace, bytes above 127, and ASCII '#' (35) and '%'
		/// (37) go through the format string DatabaseSet.AttachAction(4), one UTF-8 byte at a time.
		/// </summary>
		internal static string EscapeName(string name, bool hasPrefix)
		{
			StringBuilder stringBuilder = new StringBuilder(hasPrefix ? DatabaseSet.AttachAction(1) : "");
			byte[] bytes = Encoding.UTF8.GetBytes(name);
			for (int i = (hasPrefix ? 1 : 0); i < bytes.Length; i++)
			{
				if (DataUtilities.IsDelimiter((int)bytes[i]) || DataUtilities.IsWhiteSpace((int)bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
				{
					stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, DatabaseSet.AttachAction(4), new object[]
					{
						bytes[i]
					});
				}
				else
				{
					stringBuilder.Append((char)bytes[i]);
				}
			}
			return stringBuilder.ToString();
		}

		internal static string UnescapeName(string name)
		{
			if (name == null)
			{
				return "";
			}
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				// Only a '#' with at least two characters after it is decoded, so 'A#20B' becomes
				// 'A B'. A '#' whose next two characters are not hex is kept as it is.
				if (name[i] == '#' && i + 2 < name.Length)
				{
					int code;
					if (int.TryParse(name.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
					{
						stringBuilder.Append((char)code);
						i += 2;
					}
					else
					{
						stringBuilder.Append(name[i]);
					}
				}
				else
				{
					stringBuilder.Append(name[i]);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes the first 32 bytes directly, then copies the filled prefix forward, doubling the
		/// block each time, so the copy source is always already filled. For 100 bytes, 32 are
		/// written, then 32 are copied, then the last 36.
		/// </summary>
		internal static void Fill(byte[] array, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int end = Math.Min(blockSize, array.Length);
			while (index < end)
			{
				array[index++] = value;
			}
			end = array.Length;
			while (index < end)
			{
				Buffer.BlockCopy(array, 0, array, index, Math.Min(blockSize, end - index));
				index += blockSize;
				blockSize *= 2;
			}
		}

		internal static byte[] CreateRandomBytes(int count)
		{
			byte[] array = new byte[count];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(array);
			}
			return array;
		}

		internal static string CreateRandomString(int length)
		{
			// The seed is the sum of memory in use, clock ticks and the tick count, truncated to
			// int.
			Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + (long)Environment.TickCount));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				stringBuilder.Append(DataUtilities.characterSet[random.Next(62)]);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Drops the first character and parses the rest. Enum.IsDefined matches names
		/// case-sensitively, and input of one character or less, or an unknown name, returns
		/// defaultValue.
		/// </summary>
		internal static T ParseEnum<T>(string value, T defaultValue)
		{
			T result = defaultValue;
			if (value.Length > 1)
			{
				value = value.Substring(1);
				if (Enum.IsDefined(typeof(T), value))
				{
					result = (T)((object)Enum.Parse(typeof(T), value, true));
				}
			}
			return result;
		}

	}
}
