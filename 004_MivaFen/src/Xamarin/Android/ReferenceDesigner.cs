/*
 * Checks and normalizes a string: null and any character from one set are rejected, a second set
 * is stripped, a third is replaced with spaces, and the result goes through
 * ContextHelper.LoadDrive. The output is then rejected if it holds characters from several further
 * sets, or if characters of the activeVariable set appear anywhere but at both ends or alongside
 * the activeKeywords set. The helpers treat a one-element array as a single character and a
 * two-element array as an inclusive range.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Android
{
	internal class ReferenceDesigner
	{
		public ReferenceDesigner()
		{
		}

		internal static string ChangeStream(string value)
		{
			if (value == null)
			{
				throw new System.ArgumentNullException("lockID");
			}

			var sb = new StringBuilder(value);

			if (ContainsAny(sb, FormInfo.lockID))
			{
				throw new ArgumentException("lockID must not contain chars <10;15> |0x0A;0x0D|");
			}

			// Stripping happens before replacement and before LoadDrive, so the later checks see
			// the transformed text.
			RemoveAll(sb, FormInfo.pathHeader);

			for (var i = 0; i < sb.Length; i++)
			{
				// Matches become spaces in place, so the length is unchanged.
				if (Array.IndexOf(FormInfo.lastQuery, sb[i]) != -1)
				{
					sb[i] = ' ';
				}

			}

			// The second round of checks runs on LoadDrive's output, not on the caller's input.
			sb = new StringBuilder(ContextHelper.LoadDrive(sb.ToString()));

			if (ContainsAny(sb, FormInfo.lastQuery) ||
				ContainsAny(sb, FormInfo.caption) ||
				ContainsAny(sb, FormInfo.versionHandle) ||
				ContainsAny(sb, FormInfo.uriToken) ||
				ContainsAny(sb, FormInfo.addressID) ||
				ContainsAny(sb, FormInfo.idSet) ||
				ContainsAny(sb, FormInfo.managerPosition) ||
				ContainsAny(sb, FormInfo.childGenerator) ||
				ContainsAny(sb, FormInfo.syncObjectDisposed))
			{
				throw new ArgumentException("lockID must not contain chars <0x00 ; 0x1F> |0x09; 0x0A; 0x0D|, |0x20|, chars <0x7F; 0xFF>");
			}

			var leading = ContainsAny(sb, FormInfo.activeVariable);
			var containHyphen = ContainsAny(sb, FormInfo.activeKeywords);

			if (leading && containHyphen)
			{
				throw new ArgumentException("lockID must not contain hyphens in name other than as first or last char");
			}

			// Both the first and last character must be in the set; with some member x, "xax"
			// passes while "xa" or "axb" throws.
			if (leading)
			{
				if (!ContainsAny(sb[0], FormInfo.activeVariable) || !ContainsAny(sb[sb.Length - 1], FormInfo.activeVariable))
				{
					throw new ArgumentException("lockID must not contain hyphens in name other than as first or last char");
				}
			}

			return sb.ToString();
		}

		static bool ContainsAny(StringBuilder text, char[] chars)
		{
			for (int j = 0; j < chars.Length; j++)
			{
				char c = chars[j];

				for (int i = 0; i < text.Length; i++)
				{
					if (c == text[i])
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A one-element entry matches that character and a two-element entry matches the inclusive
		/// range; {'a','z'} matches 'q', and entries of any other length are ignored.
		/// </summary>
		static bool ContainsAny(StringBuilder text, char[][] ranges)
		{
			for (int j = 0; j < ranges.Length; j++)
			{
				char[] chars = ranges[j];

				if (chars.Length == 1)
				{
					char c = chars[0];

					for (int i = 0; i < text.Length; i++)
					{
						if (c == text[i])
							return true;
					}
				}
				else if (chars.Length == 2)
				{
					char s = chars[0];
					char e = chars[1];

					for (int i = 0; i < text.Length; i++)
					{
						if (s <= text[i] && e >= text[i])
							return true;
					}
				}
			}

			return false;
		}

		static bool ContainsAny(char value, char[][] ranges)
		{
			for (int j = 0; j < ranges.Length; j++)
			{
				char[] chars = ranges[j];

				if (chars.Length == 1)
				{
					if (value == chars[0])
						return true;
				}
				else if (chars.Length == 2)
				{
					char s = chars[0];
					char e = chars[1];

					if (s <= value && e >= value)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The index advances only when nothing was removed, because Remove shifts later characters
		/// left; in "aab" index 0 is checked twice.
		/// </summary>
		static void RemoveAll(StringBuilder text, char[] chars)
		{
			for (int j = 0; j < chars.Length; j++)
			{
				char c = chars[j];

				for (int i = 0; i < text.Length; )
				{
					if (c == text[i])
						text.Remove(i, 1);
					else
						i++;
				}
			}
		}

		static void RemoveAll(StringBuilder text, char[][] ranges)
		{
			for (int j = 0; j < ranges.Length; j++)
			{
				char[] chars = ranges[j];

				if (chars.Length == 1)
				{
					char c = chars[0];

					for (int i = 0; i < text.Length; )
					{
						if (c == text[i])
							text.Remove(i, 1);
						else
							i++;
					}
				}
				else if (chars.Length == 2)
				{
					char s = chars[0];
					char e = chars[1];

					for (int i = 0; i < text.Length; )
					{
						if (s <= text[i] && e >= text[i])
							text.Remove(i, 1);
						else
							i++;
					}
				}
			}
		}

		/// <summary>
		/// Each occurrence of chars[j] is removed and replaced by replacements[j] when that is not
		/// null; after an insert, scanning resumes at the last inserted character.
		/// </summary>
		static void ReplaceAll(StringBuilder text, char[] chars, string[] replacements)
		{
			for (int j = 0; j < chars.Length; j++)
			{
				char c = chars[j];

				for (int i = 0; i < text.Length; )
				{
					if (c == text[i])
					{
						text.Remove(i, 1);

						if (replacements[j] != null)
						{
							text.Insert(i, replacements[j]);
							i = i + replacements[j].Length - 1;
						}
					}
					else
					{
						i++;
					}
				}
			}
		}
	}
}
