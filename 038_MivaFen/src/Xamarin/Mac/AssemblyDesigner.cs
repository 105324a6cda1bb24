/*
 * Validates and normalizes a source pattern. Null input is rejected, and so is input holding any
 * character from DialogManager.optionsDisposed. Otherwise every DialogManager.nextOptions
 * character is stripped, each DialogManager.firstTimer character becomes a space, and the text is
 * passed through FileEventArgs.InsertPlugin. The transformed text is then checked against several
 * more DialogManager character sets, and any hit throws ArgumentException. The ContainsAny and
 * RemoveAll helpers take either a plain char array or an array of entries, where each entry is one
 * character or an inclusive two-character range.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Mac
{
	internal class AssemblyDesigner
	{
		internal static string SearchFunction(string srcPattern)
		{
			if (srcPattern == null)
			{
				throw new ArgumentNullException("srcPattern");
			}
			StringBuilder builder = new StringBuilder(srcPattern);
			// This rejection test runs on the raw input, before any character has been removed or
			// replaced.
			if (ContainsAny(builder, DialogManager.optionsDisposed))
			{
				throw new ArgumentException("Source pattern is invalid.");
			}
			// Removal runs before the space substitution, so a character that is in both sets is
			// dropped rather than turned into a space.
			RemoveAll(builder, DialogManager.nextOptions);
			for (int i = 0; i < builder.Length; i++)
			{
				if (Array.IndexOf(DialogManager.firstTimer, builder[i]) != -1)
				{
					builder[i] = ' ';
				}
			}
			// The checks that follow run on InsertPlugin's output, not on the input, so firstTimer
			// is tested again even though its characters were already spaced out.
			builder = new StringBuilder(FileEventArgs.InsertPlugin(builder.ToString()));
			if (ContainsAny(builder, DialogManager.firstTimer) || ContainsAny(builder, DialogManager.containerLength) || ContainsAny(builder, DialogManager.propStoreLength) || ContainsAny(builder, DialogManager.lineAvailable) || ContainsAny(builder, DialogManager.windowCollection) || ContainsAny(builder, DialogManager.messageDisposed) || ContainsAny(builder, DialogManager.versionCache) || ContainsAny(builder, DialogManager.uriList) || ContainsAny(builder, DialogManager.pathCollection))
			{
				throw new ArgumentException("Source pattern is invalid.");
			}
			// The dataCollection and previousCaption sets exclude each other: text holding
			// characters from both is rejected with the message built by
			// ActionProvider.InsertToolbox.
			bool bReferenceDiscovered = ContainsAny(builder, DialogManager.dataCollection);
			bool bThirdParty = ContainsAny(builder, DialogManager.previousCaption);
			if (bReferenceDiscovered && bThirdParty)
			{
				throw new ArgumentException(ActionProvider.InsertToolbox(504266));
			}
			if (bReferenceDiscovered)
			{
				// When dataCollection characters occur anywhere, the text must also start and end
				// with one. builder cannot be empty here, because ContainsAny only returns true
				// after finding a match.
				if (!ContainsAny(builder[0], DialogManager.dataCollection) || !ContainsAny(builder[builder.Length - 1], DialogManager.dataCollection))
				{
					throw new ArgumentException(ActionProvider.InsertToolbox(504266));
				}
			}
			return builder.ToString();
		}

		private static bool ContainsAny(StringBuilder text, char[] chars)
		{
			for (int j = 0; j < chars.Length; j++)
			{
				char ch = chars[j];
				for (int i = 0; i < text.Length; i++)
				{
					if (ch == text[i])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// An entry with one element matches that character, and an entry with two matches any
		/// character from the first to the second inclusive. Entries of any other length match
		/// nothing. Empty text or an empty ranges array gives false.
		/// </summary>
		private static bool ContainsAny(StringBuilder text, char[][] ranges)
		{
			for (int j = 0; j < ranges.Length; j++)
			{
				char[] chArray = ranges[j];
				if (1 == chArray.Length)
				{
					char ch = chArray[0];
					for (int num2 = 0; num2 < text.Length; num2++)
					{
						if (ch == text[num2])
						{
							return true;
						}
						continue;
					}
				}
				else if (2 == chArray.Length)
				{
					char ch2 = chArray[0];
					char ch3 = chArray[1];
					for (int num3 = 0; num3 < text.Length; num3++)
					{
						if (ch2 <= text[num3] && ch3 >= text[num3])
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Applies the same single-character and inclusive-range entry rules as the StringBuilder
		/// overload, but to one character.
		/// </summary>
		private static bool ContainsAny(char value, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] chArray = ranges[i];
				if (1 == chArray.Length)
				{
					if (value == chArray[0])
					{
						return true;
					}
				}
				else if (2 == chArray.Length)
				{
					char ch2 = chArray[0];
					char ch = chArray[1];
					if (ch2 <= value && ch >= value)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Deletes every occurrence in place. The index only advances when nothing was removed, so
		/// adjacent repeats such as two identical characters in a row are both deleted.
		/// </summary>
		private static void RemoveAll(StringBuilder text, char[] chars)
		{
			for (int j = 0; j < chars.Length; j++)
			{
				char ch = chars[j];
				int i = 0;
				while (i < text.Length)
				{
					if (ch == text[i])
					{
						text.Remove(i, 1);
					}
					else
					{
						i++;
					}
				}
			}
		}

		private static void RemoveAll(StringBuilder text, char[][] ranges)
		{
			for (int j = 0; j < ranges.Length; j++)
			{
				char[] chArray = ranges[j];
				if (1 == chArray.Length)
				{
					char ch = chArray[0];
					int num2 = 0;
					while (num2 < text.Length)
					{
						if (ch == text[num2])
						{
							text.Remove(num2, 1);
						}
						else
						{
							num2++;
						}
					}
				}
				else if (2 == chArray.Length)
				{
					char ch2 = chArray[0];
					char ch3 = chArray[1];
					int num3 = 0;
					while (num3 < text.Length)
					{
						if (ch2 <= text[num3] && ch3 >= text[num3])
						{
							text.Remove(num3, 1);
						}
						else
						{
							num3++;
						}
					}
				}
			}
		}

		private static void ReplaceAll(StringBuilder text, char[] chars, string[] replacements)
		{
			for (int j = 0; j < chars.Length; j++)
			{
				char ch = chars[j];
				int i = 0;
				while (i < text.Length)
				{
					if (ch == text[i])
					{
						text.Remove(i, 1);
						if (replacements[j] != null)
						{
							text.Insert(i, replacements[j]);
							i += replacements[j].Length - 1;
						}
					}
					else
					{
						i++;
					}
				}
			}
		}

		public AssemblyDesigner()
		{
		}
	}
}
