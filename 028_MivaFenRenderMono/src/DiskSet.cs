/*
 * Static helpers for byte and string work. One group searches for and compares byte patterns.
 * Another classifies byte codes as whitespace or delimiters, escapes the UTF-8 bytes of a name and
 * decodes '#' followed by two hex digits. The rest fill buffers, generate random bytes or strings,
 * and parse a prefixed enum name. The methods share no state except the static alphabet read by
 * AllocateProject, and no call order is required.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds only static helpers; the private constructor prevents instances.
	/// </summary>
	internal class DiskSet
	{

		// Methods --------------------------------------------------------------

		#region Implementation ("Private")

		private DiskSet()
		{
		}

		#endregion

		// Methods ---------------------------------------------------------------------

		#region Internal ("Assembly")

		private static string alphabet = PartitionStream.FindBuilder(43310);

		/// <summary>
		/// Returns the first index &gt;= startIndex where pattern occurs in data, or -1 if there is
		/// none. Bytes are compared right to left inside each window, and on a mismatch the window
		/// moves ahead by the bad-shift table. An empty pattern matches at once, returning
		/// startIndex when startIndex &lt;= data.Length.
		/// </summary>
		internal static int FindBuilder(byte[] data, int startIndex, byte[] pattern)
		{
			int i, j;
			byte[] badShift;

			// initialize the bad shift table
			badShift = new byte[256];
			// Later occurrences overwrite earlier ones, so each byte ends up with its distance
			// from its rightmost position to the end of the pattern; bytes absent from the pattern
			// stay 0. For pattern "abc", a=2, b=1 and c=0.
			for (i = 0; i < pattern.Length; i++)
			{
				// For each possible character (0-255), store the number of characters in the current pattern that appear
				// after the rightmost occurance of the character.
				badShift[(byte)pattern[i]] = (byte)(pattern.Length - i - 1);
			}

			// search the pattern
			i = startIndex;
			while (i <= data.Length - pattern.Length)
			{
				for (j = pattern.Length - 1; j >= 0 && pattern[j] == data[i + j]; j--)
				{
				}

				if (j < 0)
				{
					return i;
				}

				// The shift aligns the mismatched data byte with its rightmost copy in the
				// pattern, and is at least 1. For pattern "abc" mismatching at j=2 on data byte
				// 'a': 2 - 3 + 1 + 2 = 2. A byte not in the pattern gives j - m + 1 <= 0, so the
				// window moves by 1.
				i += Math.Max(badShift[data[i + j]] - pattern.Length + 1 + j, 1);
			}
			return -1;
		}

		/// <summary>
		/// True when length bytes match at both offsets; stops at the first difference. Length 0
		/// returns true, and offsets running past either array throw.
		/// </summary>
		internal static bool FindCommand(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
		{
			bool equal = true;

			for (int i = 0; i < length; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					equal = false;
					break;
				}

			}

			//Return resulting
			return equal;
		}

		/// <summary>
		/// True for byte codes 0, 9, 10, 12, 13 and 32; CheckTemplate escapes these.
		/// </summary>
		internal static bool ProcessDrive(int value)
		{
			switch (value)
			{
				case 0x00:
					// NULL
					return true;
				case 9:
					// TAB
					return true;
				case 10:
					// LF (new line)
					return true;
				case 12:
					// FF (form feed)
					return true;
				case 13:
					// CR (carriage return)
					return true;
				case 32:
					// SPACE
					return true;
			}

			return false;
		}

		/// <summary>
		/// True only for the nine parenthesis, angle, bracket, brace and slash codes listed.
		/// </summary>
		internal static bool DisposeDomain(int value)
		{
			switch (value)
			{
				case 40:   // '('
				case 41:   // ')'
				case 60:   // '<'
				case 62:   // '>'
				case 91:   // '['
				case 93:   // ']'
				case 123:  // '{'
				case 125:  // '}'
				case 47:   // '/'
					return true;
			}

			return false;
		}

		internal static string CheckTemplate(string name)
		{
			return DiskSet.CheckTemplate(name, false);
		}

		/// <summary>
		/// Converts name to UTF-8 and escapes each byte that is whitespace per ProcessDrive, a
		/// delimiter per DisposeDomain, above 127, '#' or '%'. Escaped bytes are formatted with the
		/// pattern from PartitionStream.FindBuilder(43295), and other bytes are appended as ASCII
		/// characters. With skipFirst, byte 0 is skipped and the result starts with another fetched
		/// string.
		/// </summary>
		internal static string CheckTemplate(string name, bool skipFirst)
		{
			StringBuilder           result = new StringBuilder(skipFirst ? PartitionStream.FindBuilder(41059) : "");
			byte[]                  bytes    = System.Text.Encoding.UTF8.GetBytes(name);

			for (int i = (skipFirst != false ? 1 : 0); i < bytes.Length; i++)
			{
				if (DiskSet.DisposeDomain(bytes[i]) || DiskSet.ProcessDrive(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
				{
					result.AppendFormat(CultureInfo.InvariantCulture, PartitionStream.FindBuilder(43295), bytes[i]);
				}
				else
				{
					result.Append((char)bytes[i]);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Turns each '#' followed by two hex digits into the character with that code, so "A#20B"
		/// becomes "A B". A '#' without two parseable digits after it is kept as is, and null
		/// returns an empty string.
		/// </summary>
		internal static string CloneView(string value)
		{
			if (value == null)
			{
				return "";
			}

			StringBuilder result = new StringBuilder();
			for (int i = 0; i < value.Length; i++)
			{
				// i + 2 < Length ensures both digit positions exist, so a '#' in either of the
				// last two places is copied literally.
				if (value[i] == '#' && i + 2 < value.Length)
				{
					int code;
					if (int.TryParse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
					{
						result.Append((char)code);
						// Skips the two digits just consumed; the loop's i++ then steps past the
						// last one.
						i += 2; // Jump 2 chars
					}
					else
					{
						result.Append(value[i]);
					}
				}
				else
				{
					result.Append(value[i]);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Sets every byte of buffer to value. The first 32 bytes are written directly, then the
		/// filled prefix is copied onto the next block, doubling the block size each round.
		/// </summary>
		internal static void NavigateImage(byte[] buffer, byte value)
		{
			int                     i, length, blockSize = 32;

			i = 0;
			length = Math.Min(blockSize, buffer.Length);
			while (i < length)
			{
				buffer[i++] = value;
			}

			length = buffer.Length;
			while (i < length)
			{
				// Each copy starts when i equals blockSize, so bytes 0..blockSize-1 are already
				// filled. For length 100 the steps are 32 bytes to 32..63, then 36 bytes to
				// 64..99; a buffer of 32 bytes or fewer never enters this loop.
				Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, length - i));
				i += blockSize;
				blockSize *= 2;
			}
		}

		/// <summary>
		/// Returns length bytes from the cryptographic generator; length 0 yields an empty array.
		/// </summary>
		internal static byte[] SearchBitmap(int length)
		{
			byte[] buffer = new byte[length];
			using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
			{
				generator.GetBytes(buffer);
			}
			return buffer;
		}

		internal static string AllocateProject(int length)
		{
			// The seed adds memory use, clock ticks and uptime, and the long sum is truncated to
			// int by the cast.
			Random                  random = new Random((int)(GC.GetTotalMemory(forceFullCollection: false) + System.DateTime.Now.Ticks + Environment.TickCount));
			StringBuilder           result = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				// Only the first 62 characters of alphabet can be picked, so it must be at least
				// that long; length <= 0 returns an empty string.
				result.Append(DiskSet.alphabet[random.Next(62)]);
			}
			return result.ToString();
		}

		/// <summary>
		/// Drops the first character of value and returns the matching member of enum T. It returns
		/// defaultValue when value has at most one character or the rest is not a defined name.
		/// Enum.IsDefined compares names case-sensitively, so the ignoreCase flag passed to Parse
		/// never widens the match, and T must be an enum type.
		/// </summary>
		internal static T ReplacePane<T>(string value, T defaultValue)
		{
			T                       result = defaultValue;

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

		#endregion
	}
}
