/*
 * Static helpers for a byte-level PDF reader: a right-to-left byte pattern search, range
 * comparison, classifiers for whitespace and delimiter byte values, escaping and unescaping of
 * names with '#' hex codes, block filling of buffers, random bytes and strings from
 * RNGCryptoServiceProvider, and enum parsing from a prefixed token. ReferenceResolver uses the
 * whitespace classifier while it tokenizes.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Mono
{
	class DiskDictionary
	{
		private DiskDictionary()
		{ }

		/// <summary>
		/// ProcessGroup indexes this with a random byte modulo 62, so it must hold at least 62
		/// characters.
		/// </summary>
		static string randomCharacters = IconManager.UpdateDrive(43310);

		/// <summary>
		/// Returns the first index at or after startIndex where pattern occurs in data, or -1 if
		/// there is none. Each window is compared from its last byte backwards. On a mismatch the
		/// window moves by an amount from the shift table, but always by at least one byte, so the
		/// loop ends.
		/// </summary>
		internal static int UpdateDrive(byte[] data, int startIndex, byte[] pattern)
		{
			int index = 0;
			byte[] shiftTable = new byte[256];

			for (index = 0; index < pattern.Length; index++)
			{
				shiftTable[pattern[index]] = (byte)(pattern.Length - index - 1);
			}

			index = startIndex;
			while (index <= data.Length - pattern.Length)
			{
				int patternIndex = pattern.Length - 1;
				while ((patternIndex >= 0) && (pattern[patternIndex] == data[index + patternIndex]))
					patternIndex--;

				if (patternIndex < 0)
					return index;
				else
					index += Math.Max(shiftTable[data[index + patternIndex]] - pattern.Length + 1 + patternIndex, 1);
			}

			return -1;
		}

		/// <summary>
		/// True when count bytes match from the two offsets; a count of zero gives true.
		/// </summary>
		internal static bool DetachPage(byte[] first, int firstIndex, byte[] second, int secondIndex, int count)
		{
			bool equal = true;

			for (int i = 0; i < count; i++)
			{
				if (first[firstIndex + i] != second[secondIndex + i])
				{
					equal = false;
					break;
				}
			}

			return equal;
		}

		/// <summary>
		/// True for the byte values NUL, tab, LF, FF, CR and space. The -1 an exhausted stream
		/// returns gives false, which ends skip loops.
		/// </summary>
		internal static bool RebuildTreeNode(int value)
		{
			switch (value)
			{
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// True for the delimiters ( ) &lt; &gt; [ ] { } and /. '%' is not among them, so callers
		/// test it separately.
		/// </summary>
		internal static bool EnableView(int value)
		{
			switch (value)
			{
				case 40:
				case 41:
				case 60:
				case 62:
				case 91:
				case 93:
				case 123:
				case 125:
				case 47:
					return true;
				default:
					return false;
			}
		}

		internal static string EnableTreeNode(string name)
		{
			return DiskDictionary.EnableTreeNode(name, false);
		}

		/// <summary>
		/// Name bytes are taken as UTF-8. Delimiters, whitespace, '#', '%' and each byte above 127
		/// are written one byte at a time through the format string, so a two-byte character gives
		/// two escapes. With addPrefix the first byte of name is skipped and the prefix string
		/// takes its place.
		/// </summary>
		internal static string EnableTreeNode(string name, bool addPrefix)
		{
			StringBuilder builder = new StringBuilder(addPrefix ? IconManager.UpdateDrive(41059) : "");
			byte[] bytes = Encoding.UTF8.GetBytes(name);
			for (int i = addPrefix ? 1 : 0; i < bytes.Length; i++)
				if (!DiskDictionary.EnableView(bytes[i]) && !DiskDictionary.RebuildTreeNode(bytes[i]) && bytes[i] <= 127 && bytes[i] != '#' && bytes[i] != '%')
					builder.Append((char)bytes[i]);
				else
					builder.AppendFormat(CultureInfo.InvariantCulture, IconManager.UpdateDrive(43295), bytes[i]);

			return builder.ToString();
		}

		/// <summary>
		/// Turns each '#' followed by two hex digits into one char with that code, e.g. "A#20B"
		/// gives "A B". A '#' without valid hex after it, or too near the end, stays as it is.
		/// </summary>
		internal static string SearchReference(string name)
		{
			if (name == null)
				return "";
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (name[i] == '#' && i + 2 < name.Length)
				{
					int code;
					if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
					{
						builder.Append((char)code);
						i += 2;
					}
					else
					{
						builder.Append(name[i]);
					}
				}
				else
				{
					builder.Append(name[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Sets the first 32 bytes directly, then copies in doubling blocks: for 100 bytes it
		/// copies 32 bytes to offset 32, then the remaining 36 to offset 64.
		/// </summary>
		internal static void QuoteAspect(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int index = 0;
			int count = Math.Min(blockSize, buffer.Length);
			while (index < count)
				buffer[index++] = value;

			count = buffer.Length;
			while (index < count)
			{
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, count - index));
				index += blockSize; blockSize *= 2;
			}
		}

		internal static byte[] ExitBookmark(int length)
		{
			byte[] bytes = new byte[length];
			using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
				generator.GetBytes(bytes);
			return bytes;
		}

		/// <summary>
		/// A negative length gives an empty string.
		/// </summary>
		internal static string ProcessGroup(int length)
		{
			byte[] randomBytes = DiskDictionary.ExitBookmark(Math.Max(length, 0));
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < length; i++)
				builder.Append(DiskDictionary.randomCharacters[randomBytes[i] % 62]);

			return builder.ToString();
		}

		/// <summary>
		/// Drops the first character and parses the rest as a name of enum T. Enum.IsDefined is
		/// case-sensitive, so only exact-case names match even though the parse ignores case. Text
		/// of one character or less returns defaultValue.
		/// </summary>
		internal static T SplitWindow<T>(string text, T defaultValue)
		{
			T result = defaultValue;
			if (text.Length > 1)
			{
				text = text.Substring(1);
				if (Enum.IsDefined(typeof(T), text))
					result = (T)Enum.Parse(typeof(T), text, true);
			}
			return result;
		}
	}
}
