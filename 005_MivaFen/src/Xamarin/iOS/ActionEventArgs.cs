/*
 * Static helpers for raw bytes and strings: a shift-based byte pattern search, a range comparison,
 * checks for whitespace and delimiter byte values, an escape routine built on those checks, a
 * decoder for '#' plus two hex digits, an array fill, and generators for random bytes and random
 * strings. The methods share no state except the static character table used for random strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;

namespace MivaFen.Xamarin.iOS
{
	#region ActionEventArgs Class

	/// <summary>
	/// Encoding extensions.
	/// </summary>
	class ActionEventArgs
	{
		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private ActionEventArgs()
		{
		}

		// Random chars.
		private static string chars = DiskService.ShowVector(487153);

		#region Internal Methods

        /// <summary>
        /// Returns the first index at or after start where pattern occurs in input, or -1. Bytes
        /// are compared from the end of the pattern backwards, and a mismatch shifts by a table
        /// lookup.
        /// </summary>
        internal static int ShowVector(byte[] input, int start, byte[] pattern)
		{
            int i = 0;
			byte[] badShift = new byte[256];

			for (i = 0; i < pattern.Length; i++)
			{
				// Later occurrences overwrite earlier ones, so each byte maps to the distance from
				// its last place in the pattern to the pattern end. Bytes not in the pattern keep
				// 0.
				badShift[pattern[i]] = (byte) (pattern.Length - i - 1);
			}

			for (i = start; i <= input.Length - pattern.Length;)
			{
				int j;

				for (j = pattern.Length - 1; j >= 0 && pattern[j] == input[i + j]; --j)
				{
					;
				}

				if (j < 0)
				{
					return i;
				}

				// Example with pattern "ab" over "xab": at i=0 the 'b' mismatches 'a' with j=1, so
				// the shift is 1-2+1+1=1. At i=1 both bytes match and 1 is returned. The shift
				// never drops below 1.
				i += Math.Max(badShift[input[i + j]] - pattern.Length + 1 + j, 1);
			}
			return -1;
		}

        /// <summary>
        /// True when length bytes match from both offsets, so a length of 0 gives true.
        /// Out-of-range offsets throw IndexOutOfRangeException.
        /// </summary>
        internal static bool AttachNode(byte[] source, int sourceStart, byte[] destination, int destinationStart, int length)
		{
			bool result = true;

			for (int i = 0; i < length; ++i)
			{
                if (source[sourceStart + i] != destination[destinationStart + i])
				{
					result = false;
					break;
				}
			}

			return result;
		}

        internal static bool ProcessAction(int b)
		{
			switch (b)
			{
				case ' ':
				case '\f':
				case '\t':
				case '\r':
				case '\n':
				case '\0':
					return true;
				default:
					return false;
			}
		}

        internal static bool SearchClient(int b)
		{
			switch (b)
			{
				case '/':
				case '[':
				case ']':
				case '(':
				case ')':
				case '<':
				case '>':
				case '{':
				case '}':
					return true;
				default:
					return false;
			}
		}

        internal static string SortQueue(string source)
		{
			return SortQueue(source, false);
		}

        internal static string SortQueue(string source, bool appendSlash)
		{
			StringBuilder builer = new StringBuilder(appendSlash ? DiskService.ShowVector(131) : "");

            // Works on UTF-8 bytes, so a non-ASCII char becomes several escaped bytes, one per
            // byte.
            byte[] buffer = Encoding.UTF8.GetBytes(source);

			// With appendSlash the builder starts with a prefix and the first byte of source is
			// skipped.
			for (int i = appendSlash ? 1 : 0; i < buffer.Length; ++i)
			{
				// Delimiters, whitespace, bytes above 127, '#' and '%' go through a format string,
				// and every other byte is appended as its ASCII char.
				if (SearchClient(buffer[i]) || ProcessAction(buffer[i]) || buffer[i] > 127 || buffer[i] == '#' || buffer[i] == '%')
				{
					builer.AppendFormat(CultureInfo.InvariantCulture, DiskService.ShowVector(487138), buffer[i]);
				}
				else
				{
					builer.Append((char) buffer[i]);
				}
			}

			return builer.ToString();
		}

        internal static string AddConnection(string source)
		{
			if (source == null)
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();
			List<byte> pending = new List<byte>();

			for (int i = 0; i < source.Length; ++i)
			{
				if (source[i] == '#')
				{
					// Needs two chars after '#'. For "#41" at i=0, 2 < 3 holds and 0x41 is added,
					// while a trailing "#4" stays literal.
					if (i + 2 < source.Length)
					{
						int extendedBit;
                        // Two hex digits after '#' become one byte, and consecutive bytes are
                        // decoded as UTF-8. Invalid hex keeps the '#' literally and scanning goes on.
                        if (Int32.TryParse(source.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out extendedBit))
						{
							pending.Add((byte) extendedBit);
							i += 2;
						}
						else
						{
							FlushBytes(builder, pending);
							builder.Append(source[i]);
						}
					}
					else
					{
						FlushBytes(builder, pending);
						builder.Append(source[i]);
					}
				}
				else
				{
					// A plain char ends a run of pending bytes, so the run is decoded first to
					// keep the output in order.
					FlushBytes(builder, pending);
					builder.Append(source[i]);
				}
			}

			FlushBytes(builder, pending);
			return builder.ToString();
		}

		private static void FlushBytes(StringBuilder builder, List<byte> pending)
		{
			if (pending.Count == 0)
			{
				return;
			}

			byte[] bytes = pending.ToArray();
			pending.Clear();
			try
			{
				// The throwing decoder makes invalid sequences raise DecoderFallbackException,
				// while "#C3#A9" gives the two bytes of "é".
				builder.Append(new UTF8Encoding(false, true).GetString(bytes));
			}
			catch (DecoderFallbackException)
			{
				// Bytes that are not valid UTF-8 are kept one char per byte.
				foreach (byte b in bytes)
				{
					builder.Append((char) b);
				}
			}
		}

		#region Utility

        internal static void PrintCondition(byte[] destinationArray, byte value)
		{
			// The first 32 bytes are set one by one, then the filled prefix is copied forward in
			// blocks that double each pass.
			int blockSectionLevel = 32;

			int i = 0;
            int length = Math.Min(blockSectionLevel, destinationArray.Length);

			while (i < length)
			{
                destinationArray[i++] = value;
			}

            length = destinationArray.Length;
			while (i < length)
			{
                // For a 100-byte array, 32 bytes are copied to 32 and i becomes 64, then 36 bytes
                // are copied to 64 and i becomes 128. The copied source range is always already
                // filled.
                Buffer.BlockCopy(destinationArray, 0, destinationArray, i, Math.Min(blockSectionLevel, length - i));
				i += blockSectionLevel;
				blockSectionLevel <<= 1;
			}
		}

        internal static byte[] FindView(int count)
		{
			// Filled from the platform cryptographic generator; a count of 0 gives an empty array.
			byte[] result = new byte[count];

			// Use cryptographically strong random bytes for encryption.
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(result);
			}

			return result;
		}

        internal static string UncheckPlugin(int length)
		{
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				StringBuilder keyBuilder = new StringBuilder();
				byte[] value = new byte[4];

				for (int i = 0; i < length; ++i)
				{
					random.GetBytes(value);
					// Each char takes a random 32-bit value modulo 62 as an index, so the table
					// must hold at least 62 chars.
					keyBuilder.Append(ActionEventArgs.chars[(int) (BitConverter.ToUInt32(value, 0) % 62)]);
				}

				return keyBuilder.ToString();
			}
		}

        internal static T AddDatabase<T>(string id, T defaultValue)
		{
			Type type = typeof (T);

			T result = defaultValue;
			// The first char of id is dropped and the rest must exactly match a defined name of
			// enum T. An id of length 0 or 1, or an unknown name, yields defaultValue.
			// Enum.IsDefined is case-sensitive, so the ignore-case parse only sees names already
			// matched.
			if (id.Length > 1)
			{
				id = id.Substring(1);
				if (Enum.IsDefined(type, id))
				{
					result = (T) Enum.Parse(type, id, true);
				}
			}

			return result;
		}

		#endregion

		#endregion
	}

	#endregion
}
