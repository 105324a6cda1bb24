using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class EmulatorEditor
	{
		private EmulatorEditor()
		{
		}

		/// <summary>
		/// Characters used by AllocateToolbox; the index there is taken modulo 62, so this string
		/// must hold at least 62 characters.
		/// </summary>
		private static string randomChars = DomainSettings.ListControl(19);

		/// <summary>
		/// Searches a byte sequence of arbitrary length within an input
		/// buffer using the Boyer-Moore-Horspool algorithm.
		/// </summary>
		internal static int ListControl(byte[] buffer, int offset, byte[] pattern)
		{
			int i = 0;
			byte[] table = new byte[256];

			for (i = 0; i < pattern.Length; i++)
			{
				// Each byte maps to its distance from the pattern end; a later occurrence
				// overwrites an earlier one, so the smallest distance wins. Bytes absent from the
				// pattern stay 0.
				table[pattern[i]] = (byte)(pattern.Length - i - 1);
			}

			i = offset;
			// An empty pattern matches at offset, provided offset is within the buffer length.
			while (i <= buffer.Length - pattern.Length)
			{
				int n = pattern.Length - 1;
				while ((n >= 0) && (pattern[n] == buffer[i + n]))
				{
					n -= 1;
				}

				if (n < 0)
				{
					return i;
				}

				// Shift from the mismatched byte, never less than 1. Example: pattern length 4,
				// mismatch at n = 1, table value 0 gives 0 - 4 + 1 + 1 = -2, so the shift becomes
				// 1.
				i += Math.Max(table[buffer[i + n]] - pattern.Length + 1 + n, 1);
			}

			return -1;
		}

		/// <summary>
		/// Compares segments of buffers.
		/// </summary>
		internal static bool RemoveCondition(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
		{
			bool result = true;
			for (int i = 0; i < length; i++)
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
		/// Returns true if white space symbol.
		/// </summary>
		internal static bool UpdateDomain(int symbol)
		{
			// Codes 0, 9, 10, 12, 13 and 32 are the PDF white-space characters.
			return (symbol == 0) || (symbol == 9) || (symbol == 10) ||
				(symbol == 12) || (symbol == 13) || (symbol == 32);
		}

		/// <summary>
		/// Returns true if delimiter.
		/// </summary>
		internal static bool ProcessControl(int symbol)
		{
			// Codes 40, 41, 60, 62, 91, 93, 123, 125 and 47 are the PDF delimiters: ( ) < > [ ] {
			// } /.
			return (symbol == 40) || (symbol == 41) || (symbol == 60) ||
				(symbol == 62) || (symbol == 91) || (symbol == 93) ||
				(symbol == 123) || (symbol == 125) || (symbol == 47);
		}

		/// <summary>
		/// Converts string to PDF name format.
		/// </summary>
		/// <param name="text">String to convert.</param>
		/// <returns>String represented in PDF name format.</returns>
		internal static string UpdateSymbol(string text)
		{
			return UpdateSymbol(text, false);
		}

		/// <summary>
		/// Converts string to PDF name format.
		/// </summary>
		/// <param name="text">String to convert.</param>
		/// <param name="skipFirst">Indicates if the first character is skipped and the result starts with the name prefix.</param>
		/// <returns>String represented in PDF name format.</returns>
		static internal string UpdateSymbol(string text, bool skipFirst)
		{
			StringBuilder builder = new StringBuilder(skipFirst ? DomainSettings.ListControl(1) : "");
			// Works on UTF-8 bytes, so a non-ASCII character becomes several escaped bytes.
			byte[] bytes = Encoding.UTF8.GetBytes(text);

			// With skipFirst the first byte is dropped and the builder starts with the prefix
			// instead; this assumes the first character encodes to one byte.
			for (int i = skipFirst ? 1 : 0; i < bytes.Length; i++)
			{
				// Delimiters, white space, bytes above 127, '#' (35) and '%' (37) are escaped as a
				// formatted byte; every other byte is copied as is.
				if ((EmulatorEditor.ProcessControl(bytes[i])) ||
					(EmulatorEditor.UpdateDomain(bytes[i])) || (bytes[i] > 127) ||
					(bytes[i] == 35) || (bytes[i] == 37))
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, DomainSettings.ListControl(4), bytes[i]);
				}
				else
				{
					builder.Append((char)bytes[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Converts PDF name coded string to .NET string.
		/// </summary>
		/// <param name="text">PDF name coded string to convert.</param>
		/// <returns>.NET string.</returns>
		internal static string DisconnectForm(string text)
		{
			if (text == null)
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				// The condition needs at least three characters after '#', so a "#41" that ends
				// the string is left undecoded.
				if ((text[i] == '#') && (i + 2) < text.Length)
				{
					int code;
					if (int.TryParse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
					{
						// Each decoded byte becomes one char, so multi-byte UTF-8 sequences are
						// not recombined.
						builder.Append((char)code);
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

			return builder.ToString();
		}

		/// <summary>
		/// Fills buffer with specified byte value.
		/// </summary>
		/// <param name="buffer">Buffer to fill.</param>
		/// <param name="value">Fill value.</param>
		internal static void BuildPlugin(byte[] buffer, byte value)
		{
			// Fills the first 32 bytes one at a time, then copies the filled prefix forward in
			// chunks that double in size, so larger buffers take few BlockCopy calls.
			int blockSize = 32;
			int index = 0;
			int limit = Math.Min(blockSize, buffer.Length);

			while (index < limit)
			{
				buffer[index++] = value;
			}

			limit = buffer.Length;

			while (index < limit)
			{
				// Overlapping source and destination is fine here, because only the already filled
				// region [0, index) is read. Example: 100 bytes gives copies of 32 bytes at 32 and
				// 36 bytes at 64.
				Buffer.BlockCopy(buffer, 0, buffer, index, Math.Min(blockSize, limit - index));
				index = index + blockSize;
				blockSize = blockSize * 2;
			}
		}

		/// <summary>
		/// Generates random array of bytes with specified size.
		/// </summary>
		/// <param name="size">Array size.</param>
		/// <returns>Array of bytes.</returns>
		internal static byte[] OpenVector(int size)
		{
			byte[] data = new byte[size];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(data);
			}
			return data;
		}

		/// <summary>
		/// Generates random string.
		/// </summary>
		/// <param name="size">String length.</param>
		/// <returns>Random string</returns>
		internal static string AllocateToolbox(int size)
		{
			StringBuilder builder = new StringBuilder();
			byte[] data = new byte[4];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				for (int i = 0; i < size; i++)
				{
					generator.GetBytes(data);
					// Taking a 32-bit value modulo 62 slightly favours the lower indices, since
					// 2^32 is not a multiple of 62.
					builder.Append(randomChars[(int)(BitConverter.ToUInt32(data, 0) % 62)]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Returns request token from query string.
		/// </summary>
		/// <typeparam name="E">Enum</typeparam>
		/// <param name="query">Query.</param>
		/// <param name="defaultValue">Enum default value.</param>
		/// <returns></returns>
		internal static E ProcessMemory<E>(string query, E defaultValue)
		{
			E current = defaultValue;

			// The first character is dropped before matching; a query of length 0 or 1 returns
			// defaultValue. A null query throws.
			if (query.Length > 1)
			{
				query = query.Substring(1);

				// IsDefined is case-sensitive, so the ignoreCase flag of Parse has an effect only
				// after an exact match.
				if (Enum.IsDefined(typeof(E), query))
				{
					current = (E)Enum.Parse(typeof(E), query, true);
				}
			}
			return current;
		}
	}
}
