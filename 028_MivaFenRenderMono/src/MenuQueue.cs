using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Static helpers for byte searching, PDF name escaping, buffer filling, random data and enum
	/// parsing.
	/// </summary>
	class MenuQueue
	{
		/// <summary>
		/// Prevents a default instance of the <see cref="MenuQueue"/> class from being created.
		/// </summary>
		private MenuQueue()
		{ }

		/// <summary>
		/// The characters used for random strings.
		/// </summary>
		static string characterSet = "_qViKEvwmVHPRNWpBsaTl6zM0kdgLbFYcZjCxSnAfD12OhXy758J9GoIteruq4WUUugRdhyDEYpyutsxhNsny0htXSEd6mX93YvSNF2n2bbew11ZygzUieZQv6bDXMCmquzYZI2hohdscFcQ48yqn1SegVWIzbETtOZfQ0AXcPGcrrLaZsX4Z6EFDml53Npfhomsc_etybqa0T8WtiF7oqwwkUJ1_D95PHG5SN5JrKYRxuVtAnt4esD1vc3LCy2HgGBMaqULbPB9jgflO_fpdW6rjRIOZX_8d_JajkUXgDzOV";

		/// <summary>
		/// Searches a byte array for a byte pattern.
		/// </summary>
		/// <param name="data">The data to search.</param>
		/// <param name="startIndex">The position where the search starts.</param>
		/// <param name="pattern">The pattern to find.</param>
		/// <returns>The position of the pattern, or -1 if it was not found.</returns>
		internal static int BatchBuildEditor(byte[] data, int startIndex, byte[] pattern)
		{
			var index = 0;

			// Bytes absent from the pattern keep a skip value of zero; repeated bytes keep the
			// value from their last occurrence.
			var skipTable = new byte[256];

			for (index = 0; index < pattern.Length; ++index)
			{
				// The last pattern byte gets zero, the first gets the pattern length minus one.
				skipTable[pattern[index]] = (byte)((pattern.Length - index) - 1);
			}

			index = startIndex;

			// An empty pattern matches at startIndex when startIndex is within the data.
			while (index <= data.Length - pattern.Length)
			{
				var position = pattern.Length - 1;

				// Compares from the last pattern byte backwards, so a mismatch near the end is
				// found first.
				for (; position >= 0 && pattern[position] == data[index + position]; --position)
				{
				}

				if (position < 0)
				{
					return index;
				}

				// The shift is always at least one byte, so the loop always ends.
				index += Math.Max(skipTable[data[index + position]] - pattern.Length + 1 + position, 1);
			}

			return -1;
		}

		/// <summary>
		/// Compares two byte ranges.
		/// </summary>
		/// <param name="first">The first array.</param>
		/// <param name="firstOffset">The start of the range in the first array.</param>
		/// <param name="second">The second array.</param>
		/// <param name="secondOffset">The start of the range in the second array.</param>
		/// <param name="count">The number of bytes to compare.</param>
		internal static bool ViewCondition(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			// A count of zero or less compares nothing and returns true.
			var equal = true;

			for (var index = 0; index < count; ++index)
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
		/// Determines whether a character code is a white-space character.
		/// </summary>
		/// <param name="code">The character code.</param>
		/// <returns></returns>
		internal static bool TestSymbol(int code)
		{
			// The six PDF white-space codes: null, tab, line feed, form feed, carriage return and
			// space.
			switch (code)
			{
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether a character code is a delimiter character.
		/// </summary>
		/// <param name="code">The character code.</param>
		internal static bool NavigateActivator(int code)
		{
			switch (code)
			{
				case 40:  // (
				case 41:  // )
				case 47:  // /
				case 60:  // <
				case 62:  // >
				case 91:  // [
				case 93:  // ]
				case 123: // {
				case 125: // }

					return true;
			}

			return false;
		}

		/// <summary>
		/// Escapes a name.
		/// </summary>
		/// <param name="name">The name.</param>
		internal static string SplitReference(string name)
		{
			return SplitReference(name, false);
		}

		/// <summary>
		/// Escapes a name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="hasPrefix">if set to <c>true</c> the name starts with a prefix character that is kept as a slash.</param>
		internal static string SplitReference(string name, bool hasPrefix)
		{
			// With a prefix, the first UTF-8 byte is dropped and a slash is written in its place.
			var builder = new StringBuilder(hasPrefix ? "/" : "");

			var bytes = Encoding.UTF8.GetBytes(name);

			for (var index = hasPrefix ? 1 : 0;
				index < bytes.Length; ++index)
			{
				// Delimiters, white space, non-ASCII bytes, '#' and '%' become '#' plus two hex
				// digits, so "a b" becomes "a#20b".
				if (NavigateActivator(bytes[index]) || TestSymbol(bytes[index]) || bytes[index] > 127 || bytes[index] == 35 || bytes[index] == 37)
					builder.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", bytes[index]);
				else
					builder.Append((char)bytes[index]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Unescapes a name.
		/// </summary>
		/// <param name="name">The escaped name.</param>
		/// <returns></returns>
		internal static string SortAddin(string name)
		{
			// A null name gives an empty string.
			if (name == null)
			{
				return "";
			}

			var builder = new StringBuilder();

			for (var index = 0; index < name.Length; ++index)
			{
				if (name[index] == '#')
				{
					// A '#' needs two characters after it and a third beyond them, so "#20" at the
					// very end of a name is kept as written.
					if (index + 2 < name.Length)
					{
						int code;

						if (int.TryParse(name.Substring(index + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						{
							// Each decoded code becomes one char, so multi-byte UTF-8 sequences
							// are not joined back into one character.
							builder.Append((char)code);
							index += 2;
							continue;
						}
					}
				}

				builder.Append(name[index]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Fills a byte array with a value.
		/// </summary>
		/// <param name="buffer">The array to fill.</param>
		/// <param name="value">The value.</param>
		internal static void FindContext(byte[] buffer, byte value)
		{
			// The first 32 bytes are set one by one; after that each copy doubles the filled
			// prefix.
			int sa = 32;
			int sb = 0;

			int limit = Math.Min(sa, buffer.Length);

			while (sb < limit)
			{
				buffer[sb++] = value;
			}

			limit = buffer.Length;

			while (sb < limit)
			{
				// Copies the already-filled prefix forward; the last copy is cut to the remaining
				// length.
				Buffer.BlockCopy(buffer, 0, buffer, sb, Math.Min(sa, limit - sb));
				sb += sa;
				// The block size always equals the filled length, e.g. 32, 64, 128, so copies
				// never overlap.
				sa *= 2;
			}
		}

		/// <summary>
		/// Creates an array of random bytes.
		/// </summary>
		/// <param name="length">The number of bytes.</param>
		internal static byte[] FormatProject(int length)
		{
			var bytes = new byte[length];

			using (var generator = new RNGCryptoServiceProvider())
			{
				generator.GetBytes(bytes);
			}

			return bytes;
		}

		/// <summary>
		/// Creates a random string.
		/// </summary>
		/// <param name="length">The number of characters.</param>
		internal static string ListDevice(int length)
		{
			// The seed mixes memory use, clock ticks and uptime; the cast to int keeps only the
			// low 32 bits.
			var random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));

			var builder = new StringBuilder();

			for (var index = 0; index < length; ++index)
			{
				// Only the first 62 characters of the set can be chosen.
				builder.Append(MenuQueue.characterSet[random.Next(62)]);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Parses an enumeration value from a prefixed name.
		/// </summary>
		/// <param name="name">The name, including its prefix character.</param>
		/// <param name="defaultValue">The value returned when the name is not defined.</param>
		internal static T CloneProject<T>(string name, T defaultValue)
		{
			var result = defaultValue;

			// A name of one character or less, being prefix only, returns the default.
			if (name.Length > 1)
			{
				name = name.Substring(1);

				// IsDefined is case-sensitive, so only exact-case names get past this check.
				if (Enum.IsDefined(typeof(T), name))
				{
					result = (T)Enum.Parse(typeof(T), name, true);
				}
			}

			return result;
		}
	}
}
