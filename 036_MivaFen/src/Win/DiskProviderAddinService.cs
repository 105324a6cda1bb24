/*
 * Byte-array search and comparison helpers, plus name escaping: QuoteMenu replaces selected
 * characters with a formatted code, and DisconnectForm turns each '#' and the two hex digits after
 * it back into one character. All members are static and share no state.
 */
using System;
using System.Text;
using System.Globalization;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	// implements the Boyer-Moore string search algorithm
	internal class DiskProviderAddinService // string search
	{
		private DiskProviderAddinService() { }

		/// <summary>
		/// Returns the index of the first occurrence of the pattern in the data at or after the start position, or -1.
		/// </summary>
		internal static int OpenClient(byte[] data, int start, byte[] pattern)
		{
			int i = 0;

			// Each byte in the pattern maps to its distance from the last position, with the
			// rightmost occurrence winning: for "abc", a=2, b=1, c=0. Bytes not in the pattern
			// stay 0.
			byte[] skip = new byte[256];

			for (i = 0; i < pattern.Length; ++i)
				skip[pattern[i]] = (byte)(pattern.Length - i - 1);

			i = start;
			while (i <= data.Length - pattern.Length)
			{
				int j = pattern.Length - 1;
				while (j >= 0 && pattern[j] == data[i + j])
					j--;

				// A negative j means all bytes matched right to left. Otherwise the shift comes
				// from the mismatched data byte and is at least 1, so the scan always advances.
				if (j < 0)
					return i;
				else
					i += Math.Max(skip[data[i + j]] - pattern.Length + 1 + j, 1);
			}

			return -1;
		}

		/// <summary>
		/// Stops at the first differing byte; a length of zero returns true.
		/// </summary>
		internal static bool EditPlugin(byte[] data, int dataOffset, byte[] pattern, int patternOffset, int length)
		{
			bool equals = true;

            int j = 0;
			while (j < length)
			{
				if (data[dataOffset + j] != pattern[patternOffset + j])
				{
					equals = false;
					break;
				}
                j++;
			}

			return equals;
		}

		internal static string QuoteMenu(string name)
		{
			return QuoteMenu(name, false);
		}

		internal static string QuoteMenu(string name, bool withPrefix)
		{
			StringBuilder sb = new StringBuilder(withPrefix ? VectorSiteAddinService.EditPlugin(340) : "");

			// With a prefix, the name's first character is dropped and the prefix text stands in
			// its place.
			for (var i = withPrefix ? 1 : 0; i < name.Length; ++i)
			{
				if (ActivatorDictionaryAddinService.QuoteMenu(name[i]) || ActivatorDictionaryAddinService.EditPlugin(name[i]) || name[i] > (char)127 || name[i] == '#')
					sb.AppendFormat(CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin(168467), (byte)name[i]);
				else
					sb.Append(name[i]);
			}

			return sb.ToString();
		}

		internal static string DisconnectForm(string name)
		{
			if (name == null)
				return "";

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < name.Length; ++i)
			{
				if (name[i] == '#')
				{
					// Needs two characters after '#', or Substring throws; "a#41" decodes to "aA".
					string s = name.Substring(i + 1, 2);
					int n = int.Parse(s, System.Globalization.NumberStyles.HexNumber);
					sb.Append((char)n);
					i += 2;
				}
				else
					sb.Append(name[i]);
			}

			return sb.ToString();
		}
	}
}
