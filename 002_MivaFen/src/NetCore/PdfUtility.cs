using System;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;
using System.Globalization;

namespace MivaFen.NetCore {
	/// <summary>Defines helper methods.</summary>
	internal class PdfUtility {
		/// <summary>Initializes a new instance of the PdfUtility class.</summary>
		private PdfUtility() {
		}

		/// <summary>Searches the array for the specified pattern.</summary>
		/// <param name="value">The original.</param>
		/// <param name="startIndex">The start index of original.</param>
		/// <param name="pattern">The expected.</param>
		/// <returns>The start index of the match, or -1.</returns>
		internal static int IndexOf(byte[] value, int startIndex, byte[] pattern) {
			int i = 0;
			// Each byte maps to its distance from its last occurrence to the pattern's end. For
			// "abc": a=2, b=1, c=0. Absent bytes stay 0.
			byte[] skip = new byte[256];

			for (i = 0; i < pattern.Length; i++)
				skip[pattern[i]] = (byte)(pattern.Length - i - 1);

			i = startIndex;
			// An empty pattern returns startIndex at once if startIndex is at most value.Length.
			while (i <= value.Length - pattern.Length) {
				int j = pattern.Length - 1;

				while (j >= 0 && pattern[j] == value[i + j])
					j--;

				if (j < 0)
					return i;

				// For "abc" in "xxabc" at i=0: 'c' mismatches 'a', so the shift is 2-3+1+2 = 2 and
				// the next try matches. Absent bytes advance by only 1.
				i += Math.Max(skip[value[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}

		/// <summary>Determines whether the specified array matches another array.</summary>
		/// <param name="value1">The array.</param>
		/// <param name="startIndex1">The index of the element where the comparison base.</param>
		/// <param name="value2">The array to compare.</param>
		/// <param name="startIndex2">The index of the element where comparison starts.</param>
		/// <param name="count2">The number of elements to compare.</param>
		/// <returns><b>true</b> if the specified array and another array match, otherwise <b>false</b>.</returns>
		internal static bool Matches(byte[] value1, int startIndex1, byte[] value2, int startIndex2, int count2) {
			bool equal = true;

			// There are no bounds checks, so both ranges must fit their arrays. A count2 of 0
			// returns true.
			for (int i = 0; i < count2; i++)
				if (value1[startIndex1 + i] != value2[startIndex2 + i]) {
					equal = false;
					break;
				}

			return equal;
		}

		/// <summary>Determines whether the specified character is a white space character.</summary>
		/// <param name="character">The character.</param>
		/// <returns><b>true</b> if the specified character is a white space character, otherwise <b>false</b>.</returns>
		internal static bool IsWhiteSpace(int character) {
			// NUL, space, tab, CR, LF and form feed.
			return character == 0x0 || character == 0x20 || character == 0x9 || character == 0xD || character == 0xA || character == 0xC;
		}

		/// <summary>Determines whether the specified character is a delimiter character.</summary>
		/// <param name="character">The character.</param>
		/// <returns><b>true</b> if the specified character is a delimiter character, otherwise <b>false</b>.</returns>
		internal static bool IsDelimiter(int character) {
			return character == '(' || character == ')' || character == '<' || character == '>' || character == '[' || character == ']' || character == '{' || character == '}' || character == '/';
		}

		/// <summary>Encodes unsafe characters within PDF name by using ISO32000:1.7 NameObject rules.</summary>
		/// <param name="name">The name to be encoded.</param>
		/// <returns>The encoded name.</returns>
		internal static string EncodeName(string name) {
			return EncodeName(name, false);
		}

		/// <summary>Encodes unsafe characters within PDF name by using ISO32000:1.7 NameObject rules.</summary>
		/// <param name="name">The name to be encoded.</param>
		/// <param name="includesSlash">true if the name starts with the slash, which is kept as it is.</param>
		/// <returns>The encoded name.</returns>
		internal static string EncodeName(string name, bool includesSlash) {
			StringBuilder result = new StringBuilder(includesSlash ? "/" : "");

			// With includesSlash, the first character is skipped and "/" is emitted for it,
			// whatever it was.
			for (int i = includesSlash ? 1 : 0; i < name.Length; i++) {
				// "A B" becomes "A#20B" and "#" becomes "#23". The (byte) cast keeps the low 8
				// bits, so 'é' (0xE9) becomes "#E9".
				if (IsDelimiter(name[i]) || IsWhiteSpace(name[i]) || name[i] > 127 || name[i] == '#' || name[i] == '%') {
					result.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", (byte)name[i]);
				} else {
					result.Append(name[i]);
				}
			}
			return result.ToString();
		}

		/// <summary>Decodes the encoded ISO32000:1.7 PDF name.</summary>
		/// <param name="name">The encoded name.</param>
		/// <returns>The decoded ISO32000:1.7 PDF name.</returns>
		internal static string DecodeName(string name) {
			if (name == null) {
				return "";
			}
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < name.Length; i++) {
				// A '#' without two characters after it is copied as is. Non-hex digits make
				// int.Parse throw FormatException.
				if (name[i] == '#' && i + 2 < name.Length) {
					int c = int.Parse(name.Substring(i + 1, 2), NumberStyles.HexNumber);
					// "A#20B" gives "A B". Each escape yields one char from 0 to 255.
					result.Append((char)c);
					i += 2;
				} else {
					result.Append(name[i]);
				}
			}
			return result.ToString();
		}

		/// <summary>Fills the byte array by specified value.</summary>
		/// <param name="value">The array to be filled in.</param>
		/// <param name="fillValue">The value to by used for filling in.</param>
		internal static void Fill(byte[] value, byte fillValue) {
			// The first 32 bytes are set one by one, then filled prefixes are doubled by copying.
			// For length 100: 32 bytes are set, then 32 copied to index 32, then 36 to index 64.
			int blockSize = 32;
			int index = 0;
			int uBound = Math.Min(blockSize, value.Length);
			while (index < uBound) {
				value[index++] = fillValue;
			}

			uBound = value.Length;
			while (index < uBound) {
				// index always equals blockSize here, so source [0, index) and destination never
				// overlap.
				Buffer.BlockCopy(value, 0, value, index, Math.Min(blockSize, uBound - index));
				index += blockSize;
				blockSize = blockSize * 2;
			}
		}

		/// <summary>Generates random bytes with specified array length.</summary>
		/// <param name="length">The expected length.</param>
		/// <returns>The randomly generated bytes.</returns>
		internal static byte[] GenerateRandomBytes(int length) {
			byte[] randomValue = new byte[length];
			// A cryptographic generator is used. A length of 0 gives an empty array.
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create()) {
				generator.GetBytes(randomValue);
			}
			return randomValue;
		}

		/// <summary>Converts the PDF name (the first character is skipped) to the enumeration value.</summary>
		/// <param name="name">The PDF name.</param>
		/// <param name="defaultValue">The value returned when the name is not a member of the enumeration.</param>
		/// <returns>The enumeration value.</returns>
		internal static T ParseEnum<T>(string name, T defaultValue) {
			T result = defaultValue;
			// The leading character is dropped: "/Foo" is looked up as "Foo". An empty or
			// one-character name returns defaultValue.
			if (name.Length > 1) {
				name = name.Substring(1);

				// IsDefined matches names case-sensitively, so ignoreCase in Parse never widens
				// the match.
				if (Enum.IsDefined(typeof(T), name)) {
					result = (T)Enum.Parse(typeof(T), name, true);
				}
			}
			return result;
		}
	}
}
