/*
 * Static byte and string helpers: a right-to-left pattern search, range comparison, whitespace and
 * delimiter tests, name escaping and unescaping, block filling, and random bytes and strings.
 * Several methods pull fixed strings from Assistant's table by offset, so they depend on its
 * static constructor having run.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System;
	using System.Text;
	using System.Globalization;
	using System.Security.Cryptography;

	internal class BitmapLoader
	{
		BitmapLoader()
		{
		}

		/// <summary>
		/// BuildActivity indexes this modulo 62, so the string at this offset must hold at least 62
		/// characters.
		/// </summary>
		private static string characters = Assistant.DetachQueue(19);

		/// <summary>
		/// Compares right to left at each candidate position. On a mismatch it shifts so the last
		/// occurrence of the mismatched data byte lines up, by at least one. Bytes absent from the
		/// pattern keep a zero skip entry and advance by one. Returns the first match at or after
		/// start, or -1.
		/// </summary>
		internal static int DetachQueue(byte[] data, int start, byte[] pattern)
		{
			int i = 0;

			byte[] skip = new byte[256];

			for (i = 0; i < pattern.Length; i++)
			{
				skip[pattern[i]] = (byte)(pattern.Length - i - 1);
			}

			for (i = start; i <= data.Length - pattern.Length;)
			{
				int j = pattern.Length - 1;

				for (; j >= 0 && pattern[j] == data[i + j]; j--)
					;

				if (j < 0)
				{
					return i;
				}

				i += Math.Max(skip[data[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}

		internal static bool ExtractWindow(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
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

		internal static bool JoinPlugin(int value)
		{
			return value == 0x09 || value == 0x0A || value == 0x0C || value == 0x0D || value == 0x20 || value == 0x00;
		}

		/// <summary>
		/// True for the nine delimiter bytes: parentheses, angle, square and curly brackets, and
		/// slash. '%' is not included, so callers test it separately.
		/// </summary>
		internal static bool PrintDockingPane(int value)
		{
			switch (value)
			{
				case 0x28:
				case 0x29:
				case 0x3C:
				case 0x3E:
				case 0x5B:
				case 0x5D:
				case 0x7B:
				case 0x7D:
				case 0x2F:
					return true;
				default:
					return false;
			}
		}

		internal static string ChangeNode(string name)
		{
			return ChangeNode(name, false);
		}

		/// <summary>
		/// Escapes each UTF-8 byte that is a delimiter, whitespace, non-ASCII, '#' or '%' through
		/// the format string at offset 4. With hasPrefix, the first byte is dropped and the string
		/// at offset 1 is emitted in its place.
		/// </summary>
		internal static string ChangeNode(string name, bool hasPrefix)
		{
			StringBuilder builder = new StringBuilder(hasPrefix ? Assistant.DetachQueue(0x01) : "");

			byte[] bytes = Encoding.UTF8.GetBytes(name);

			for (int i = (hasPrefix ? (byte)0x01 : (byte)0x00); i < bytes.Length; i++)
			{
				if (BitmapLoader.PrintDockingPane(bytes[i]) || BitmapLoader.JoinPlugin(bytes[i]) || bytes[i] > 0x7F || bytes[i] == '#' || bytes[i] == '%')
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, Assistant.DetachQueue(0x04), bytes[i]);
				}
				else
				{
					builder.Append((char)bytes[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Reverses hex escapes: '#' plus two hex digits becomes that character, so "A#20B" gives
		/// "A B". A '#' without two parseable digits is copied unchanged.
		/// </summary>
		internal static string PrintServer(string name)
		{
			if (name == null)
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();

			for (int i = 0x00; i < name.Length; i++)
			{
				if (name[i] == '#' && i + 0x02 < name.Length)
				{
					int result = 0x00;

					if (int.TryParse(name.Substring(i + 0x01, 0x02), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result))
					{
						builder.Append((char)result);
						i += 0x02;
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
		/// Sets up to 32 bytes one at a time, then copies the filled prefix forward in doubling
		/// blocks. For 100 bytes: 32 are set, 32 are copied to 32..63, then 36 are copied to
		/// 64..99.
		/// </summary>
		internal static void ConnectActivity(byte[] buffer, byte value)
		{
			int blockLength = 32;

			int index = 0;
			int length = Math.Min(blockLength, buffer.Length);

			while (index < length)
			{
				buffer[index++] = value;
			}

			length = buffer.Length;

			while (index < length)
			{
				Buffer.BlockCopy(buffer, 0, buffer, index, System.Math.Min(blockLength, length - index));
				index += blockLength;
				blockLength *= 0x02;
			}
		}

		internal static byte[] ProcessLine(int length)
		{
			byte[] result = new byte[length];

			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(result);
			}

			return result;
		}

		internal static string BuildActivity(int length)
		{
			byte[] randomBytes = new byte[Math.Max(length, 0)];

			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(randomBytes);
			}

			StringBuilder builder = new StringBuilder();

			for (int i = 0; i < length; ++i)
			{
				builder.Append(BitmapLoader.characters[randomBytes[i] % 62]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Drops the first character of name, then returns defaultValue unless the rest is a
		/// defined member name. The match is case-sensitive, because Enum.IsDefined checks before
		/// Parse runs. Names of length 0 or 1 keep the default.
		/// </summary>
		internal static TEnum DisconnectCommand<TEnum>(string name, TEnum defaultValue)
		{
			TEnum result = defaultValue;

			if (name.Length > 1)
			{
				name = name.Substring(1);

				if (Enum.IsDefined(typeof(TEnum), name))
				{
					result = (TEnum)Enum.Parse(typeof(TEnum), name, true);
				}
			}

			return result;
		}
	}
}
