/*
 * Static helpers for byte and text handling. They cover a bad-character search and a range
 * comparison over byte arrays, and ASCII whitespace and delimiter tests. Those tests drive an
 * escaping routine, paired with a decoder that turns '#' plus two hex digits back into a
 * character. The rest are a doubling buffer fill and cryptographic random bytes and strings. No
 * method keeps mutable state; ConnectActivity is the only reader of the static character set, and
 * strings for escaping and that set come from EmulatorTree.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Text;
using global::System.Text.RegularExpressions;
using global::System.Globalization;
using global::System.Reflection;
using global::System.Security.Cryptography;

namespace MivaFen.Render.Xamarin.iOS {

	#region ComponentFactory Class

	internal class ComponentFactory
	{
		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private ComponentFactory()
		{
		}

		#region PrivateConstants

		/// <summary>
		/// Alphabet for ConnectActivity, which indexes it with values 0 to 61, so it must hold at
		/// least 62 characters.
		/// </summary>
		private static string randomCharacters = EmulatorTree.FindAction(19);

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns the first index at or after startIndex where pattern occurs in buffer, or -1,
		/// comparing each candidate from the pattern's last byte backward.
		/// </summary>
		internal static int FindAction(byte[] buffer, int startIndex, byte[] pattern)
		{
            int index = 0;
            byte[] skipTable = new byte[256];
            index = 0;
            for (; index < pattern.Length; index++)
            {
                // Stores each byte's distance from its last occurrence to the pattern end; for
                // "abc" that is a=2, b=1, c=0, and absent bytes stay 0.
                skipTable[pattern[index]] = (byte)(pattern.Length - index - 1);
            }
            index = startIndex;
            while (index <= buffer.Length - pattern.Length)
            {
                int offset = pattern.Length - 1;
                for (; offset >= 0 && pattern[offset] == buffer[index + offset]; offset--)
                    ;
                if (offset < 0)
                {
                    {
                        return index;
                    }
                }
                // Shifts so the pattern's last copy of the mismatched buffer byte lines up under
                // it, at least one step; with "abc", a mismatch at offset 2 on 'a' gives 2-3+1+2 =
                // 2.
                index += Math.Max(skipTable[buffer[index + offset]] - pattern.Length + 1 + offset, 1);
            }
            {
                return -1;
            }
        }

		/// <summary>
		/// True when count bytes from both offsets match, and also when count is 0.
		/// </summary>
		internal static bool IncreaseDatabase(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool equal = true;
			for (int index = 0; index < count; index++)
			{
				if (first[firstOffset + index] != second[secondOffset + index])
				{
					equal = false;
					break;
				}
			}
			return equal;
		}

		/// <summary>
		/// ASCII NUL, tab, line feed, form feed, carriage return and space.
		/// </summary>
		internal static bool CheckTextFile(int character)
		{
            switch (character)
            {
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

		/// <summary>
		/// ASCII ( ) &lt; &gt; [ ] { } and /.
		/// </summary>
		internal static bool DeployPath(int character)
		{
			switch (character)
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
					{
						return true;
					}
				default:
					{
						return false;
					}
			}
		}

		internal static string ExitDirectory(string text)
		{
			return ExitDirectory(text, false);
		}

		/// <summary>
		/// With addPrefix the result starts with an EmulatorTree string in place of the first UTF-8
		/// byte of text, which is skipped.
		/// </summary>
		internal static string ExitDirectory(string text, bool addPrefix)
		{
			System.Text.StringBuilder builder = new StringBuilder(addPrefix ? EmulatorTree.FindAction(1) : "");
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			for (int index = addPrefix ? 1 : 0; index < bytes.Length; index++)
			{
				// Delimiters, whitespace, non-ASCII bytes, '#' and '%' go through the format
				// string; other bytes are copied as characters.
				if (DeployPath(bytes[index]) || CheckTextFile(bytes[index]) || bytes[index] > 127 || bytes[index] == 35 || bytes[index] == 37)
				{
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, EmulatorTree.FindAction(4), bytes[index]);
				}
				else
				{
                    builder.Append((char)bytes[index]);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Null gives an empty string; "A#20B" gives "A B", and a '#' not followed by two hex
		/// digits is kept as is.
		/// </summary>
		internal static string CopyOptions(string text)
		{
			if (text == null)
			{
				return "";
			}

			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int index = 0; index < text.Length; index++)
			{
				if (text[index] == '#' && index + 2 < text.Length)
				{
					int code = 0;
					if (int.TryParse(text.Substring(index + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code))
					{
						builder.Append((char)code);
                        index += 2;
					}
					else
					{
						builder.Append(text[index]);
					}
				}
				else
				{
					builder.Append(text[index]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Fills buffer with value: the first 32 bytes directly, then by copying the filled prefix
		/// in doubling blocks; for 100 bytes, 32 copied to 32..63, then 36 to 64..99.
		/// </summary>
		internal static void RemoveControl(byte[] buffer, byte value)
		{
			int blockSize = 32;
			int position = 0;
			int limit = Math.Min(blockSize, buffer.Length);
			while (position < limit)
			{
				buffer[position++] = value;
			}

			limit = buffer.Length;
			while (position < limit)
			{
				Buffer.BlockCopy(buffer, 0, buffer, position, Math.Min(blockSize, limit - position));
				position += blockSize;
				blockSize *= 2;
			}
		}

		internal static byte[] CloseEmulator(int length)
		{
			byte[] data = new byte[length];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(data);
			}
			return data;
		}

		/// <summary>
		/// Bytes from 248 up are rejected, so the 248 kept values split evenly into four per
		/// character under modulo 62; length 0 or less yields an empty string.
		/// </summary>
		internal static string ConnectActivity(int length)
		{
			System.Text.StringBuilder builder = new StringBuilder();
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				byte[] sample = new byte[1];
				while (builder.Length < length)
				{
					generator.GetBytes(sample);
					if (sample[0] < 248)
					{
						builder.Append(ComponentFactory.randomCharacters[sample[0] % 62]);
					}
				}
			}
            return builder.ToString();
        }

		/// <summary>
		/// Drops the first character of name and returns the matching enum member, or defaultValue
		/// when name is one character or shorter or no member matches; "/Foo" gives Foo.
		/// </summary>
		internal static T ResolvePage<T>(string name, T defaultValue)
		{
			T result = defaultValue;
			if (name.Length > 1)
			{
				name = name.Substring(1);
				// IsDefined is case-sensitive, so only an exact member name gets past this check.
				if (Enum.IsDefined(typeof(T), name))
					result = (T)Enum.Parse(typeof(T), name, true);
			}
			return result;
		}


		#endregion
	}

	#endregion
}
