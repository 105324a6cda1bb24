/*
 * Byte and string helpers for PDF-style text. The search and compare helpers work on byte buffers.
 * The whitespace and delimiter tests feed name escaping, and GenerateResource reverses the '#'-hex
 * form. Other helpers fill buffers, make random bytes and names, and parse enums from a prefixed
 * token. All members are static and share only the nameChars table, which is read once from
 * TextFileSerializer.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace MivaFen.Render.Xamarin.Android
{
	class AssistantEditor
	{
		AssistantEditor()
		{ }

		/// <summary>
		/// HidePackage indexes this with values 0 through 61, so it must hold at least 62
		/// characters.
		/// </summary>
		static string nameChars = TextFileSerializer.OpenDisk(19);

		/// <summary>
		/// Bad-character skip search for pattern in buffer starting at offset; returns the match
		/// index or -1. charMap gives each pattern byte its distance from the pattern end, with the
		/// last occurrence winning; bytes absent from the pattern stay 0. An empty pattern matches
		/// at offset at once.
		/// </summary>
		static internal int OpenDisk(byte[] buffer, int offset, byte[] pattern)
		{
			int keyOffset = 0;

			byte[] charMap = new byte[256];

			keyOffset = 0;
			for (; keyOffset < pattern.Length; keyOffset++)
			{
				charMap[pattern[keyOffset]] = (byte)(pattern.Length - keyOffset - 1);
			}

			keyOffset = offset;

			while (keyOffset <= buffer.Length - pattern.Length)
			{
				int patternOffset = pattern.Length - 1;
				for (; patternOffset >= 0 && pattern[patternOffset] == buffer[keyOffset + patternOffset]; patternOffset--) ;

				if (patternOffset < 0)
				{
					return keyOffset;
				}

				// After a mismatch at patternOffset the window moves by the mismatched byte's
				// table value adjusted for where the mismatch lay, never by less than 1; e.g.
				// pattern "abc" with 'x' at patternOffset 2 gives 0-3+1+2=0, so the shift is 1.
				keyOffset += Math.Max(charMap[buffer[keyOffset + patternOffset]] - pattern.Length + 1 + patternOffset, 1);
			}

			return -1;
		}

		/// <summary>
		/// True when patternLength bytes match; a zero length gives true. Indices are not checked,
		/// so short arrays throw.
		/// </summary>
		static internal bool SplitDirectory(byte[] buffer, int bufferOffset, byte[] pattern, int patternOffset, int patternLength)
		{
			bool matched = true;

			for (int i = 0; i < patternLength; i++)
			{
				if (buffer[bufferOffset + i] != pattern[patternOffset + i])
				{
					matched = false;
					break;
				}
			}

			return matched;
		}

		/// <summary>
		/// The six PDF whitespace bytes: NUL, tab, line feed, form feed, carriage return and space.
		/// </summary>
		static internal bool FreeConfig(int ch)
		{
			return ch == 0x00 ||
				ch == 0x09 ||
				ch == 0x0A ||
				ch == 0x0C ||
				ch == 0x0D ||
				ch == 0x20;
		}

		/// <summary>
		/// Parentheses, angle brackets, square brackets, braces and slash.
		/// </summary>
		static internal bool QuoteDockingPane(int ch)
		{
			return ch == 0x28 ||
				ch == 0x29 ||
				ch == 0x3C ||
				ch == 0x3E ||
				ch == 0x5B ||
				ch == 0x5D ||
				ch == 0x7B ||
				ch == 0x7D ||
				ch == 0x2F;
		}

		static internal string OpenPath(string s)
		{
			return OpenPath(s, false);
		}

		/// <summary>
		/// Each delimiter, whitespace, non-ASCII, '#' or '%' byte of the UTF-8 form goes through
		/// the format string from TextFileSerializer.OpenDisk(4); other bytes are copied as
		/// characters. With startsWithSlash the builder starts with OpenDisk(1) and the input's
		/// first byte is skipped.
		/// </summary>
		static internal string OpenPath(string s, bool startsWithSlash)
		{
			StringBuilder builder = new StringBuilder(startsWithSlash ? TextFileSerializer.OpenDisk(1) : "");
			byte[] data = System.Text.Encoding.UTF8.GetBytes(s);

			for (int i = startsWithSlash ? 1 : 0; i < data.Length; i++)
			{
				if (QuoteDockingPane(data[i]) || FreeConfig(data[i]) || data[i] > 127 || data[i] == (byte)'#' || data[i] == (byte)'%')
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, TextFileSerializer.OpenDisk(4), data[i]);
				}
				else
				{
					builder.Append((char)data[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Turns each '#' followed by two hex digits back into one character, e.g. "A#20B" becomes
		/// "A B"; a '#' without two parsable digits is kept. Each decoded byte becomes a single
		/// char, so multi-byte UTF-8 sequences are not recombined.
		/// </summary>
		static internal string GenerateResource(string s)
		{
			if (s == null)
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();

			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '#' && (i + 2) < s.Length)
				{
					string hexString = s.Substring(i + 1, 2);
					int ch;

					if (int.TryParse(hexString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ch))
					{
						builder.Append((char)ch);
						i += 2;
					}
					else
					{
						builder.Append(s[i]);
					}

				} 
				else
				{
					builder.Append(s[i]);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Fills all of dst with value: 32 bytes directly, then copies the filled prefix forward in
		/// doubling chunks; for 100 bytes, copies of 32 and 36 bytes finish it.
		/// </summary>
		static internal void TogglePane(byte[] dst, byte value)
		{
			int len = 32;

			int i = 0;
			int finalLen = Math.Min(len, dst.Length);
			while (i < finalLen)
			{
				dst[i++] = value;
			}

			finalLen = dst.Length;
			while (i < finalLen)
			{
				Buffer.BlockCopy(dst, 0, dst, i, Math.Min(len, finalLen - i));
				i += len;
				len *= 2;
			}
		}

		/// <summary>
		/// Returns size bytes from the cryptographic random generator.
		/// </summary>
		static internal byte[] OpenTextFile(int size)
		{
			byte[] data = new byte[size];

			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(data);
			}

			return data;
		}

		static internal string HidePackage(int size)
		{
			// The seed mixes memory use, clock ticks and uptime; unchecked lets the sum wrap into
			// an int.
			Random rng = new Random(unchecked((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount)));

			StringBuilder name = new StringBuilder();
			for (int i = 0; i < size; i++)
			{
				name.Append(nameChars[rng.Next(62)]);
			}

			return name.ToString();
		}

		/// <summary>
		/// Drops the first character of s, then parses the rest into enum T only if it exactly
		/// names a defined member. Otherwise, or when s has one character or less, defaultValue is
		/// returned.
		/// </summary>
		static internal T DisconnectBookmark<T>(string s, T defaultValue)
		{
			T result = defaultValue;

			if (s.Length > 1)
			{
				s = s.Substring(1);

				if (Enum.IsDefined(typeof(T), s))
				{
					result = (T)Enum.Parse(typeof(T), s, true);
				}
			}

			return result;
		}
	}
}
