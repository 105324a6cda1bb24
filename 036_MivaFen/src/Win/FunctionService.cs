/*
 * Validates and normalizes a token string: it rejects characters from forbidden sets, strips or
 * blanks others, passes the text through TreeNodeProvider.ReplaceEmulator, then checks the result
 * against further forbidden sets and a quoting rule before returning it. Every character set is a
 * static field of TextFileOptions. The JoinLine overloads test whether a set occurs, and the
 * SortTeltanex overloads delete matches. In char[][] sets, a one-element entry is a single
 * character and a two-element entry is an inclusive range. Each rejection throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Win
{
	class FunctionService
	{
		#region Constructors

		public FunctionService()
		{
		}

		#endregion

		internal static string AttachEditor(string reasonSet)
		{
			if (reasonSet == null)
			{
				throw new ArgumentNullException("token");
			}
			StringBuilder builder = new StringBuilder(reasonSet);
			// This first check runs on the raw input, before any character is removed or replaced.
			if (JoinLine(builder, TextFileOptions.reasonSet))
			{
				throw new ArgumentException("Exception_XpsTokenInvalidCharacter");
			}
			// Strips every wrapperSet character, so none of them reach the later checks.
			SortTeltanex(builder, TextFileOptions.wrapperSet);
			// Each colorToken character becomes a space one for one, so the length stays the same.
			for (int i = 0; i < builder.Length; i++)
			{
				if (Array.IndexOf(TextFileOptions.colorToken, builder[i]) != -1)
				{
					builder[i] = ' ';
				}
			}
			builder = new StringBuilder(TreeNodeProvider.ReplaceEmulator(builder.ToString()));
			// Any character from any of these sets anywhere in the converted text rejects the
			// whole token.
			if (JoinLine(builder, TextFileOptions.colorToken) || JoinLine(builder, TextFileOptions.nodeSet) || (JoinLine(builder, TextFileOptions.variableLength) || (JoinLine(builder, TextFileOptions.keywordsSet) || JoinLine(builder, TextFileOptions.containerToken) || (JoinLine(builder, TextFileOptions.session) || JoinLine(builder, TextFileOptions.versionList) || (JoinLine(builder, TextFileOptions.parentCaption) || JoinLine(builder, TextFileOptions.rootLine))))))
			{
				throw new ArgumentException("Exception_XpsTokenInvalidCharacter");
			}
			bool num2 = JoinLine(builder, TextFileOptions.currentCaption);
			bool reasonSet2 = JoinLine(builder, TextFileOptions.querySet);
			// Characters from currentCaption and querySet may not appear together.
			if (num2 && reasonSet2)
			{
				throw new ArgumentException("Exception_XpsTokenInvalidCharacter");
			}
			if (num2)
			{
				// num2 being true means the builder holds at least one character, so both indexes
				// are in range. If currentCaption held only 'x', "xabx" would pass and "axb" would
				// throw.
				if (!JoinLine(builder[0], TextFileOptions.currentCaption) || !JoinLine(builder[builder.Length - 1], TextFileOptions.currentCaption))
				{
					throw new ArgumentException("Exception_XpsTokenInvalidCharacter");
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Returns true on the first set character found anywhere in the builder. An empty set or
		/// an empty builder gives false.
		/// </summary>
		private static bool JoinLine(StringBuilder reasonSet, char[] wrapperSet)
		{
			for (int i = 0; i < wrapperSet.Length; i++)
			{
				char match = wrapperSet[i];
				for (int j = 0; j < reasonSet.Length; j++)
				{
					if (match == reasonSet[j])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Entries of any other length are ignored. For example, the entry {'0','9'} matches "a5"
		/// through its '5'.
		/// </summary>
		private static bool JoinLine(StringBuilder reasonSet, char[][] wrapperSet)
		{
			for (int i = 0; i < wrapperSet.Length; i++)
			{
				char[] chArray = wrapperSet[i];
				if (1 == chArray.Length)
				{
					char match = chArray[0];
					for (int k = 0; k < reasonSet.Length; k++)
					{
						if (match == reasonSet[k])
						{
							return true;
						}
					}
				}
				else if (2 == chArray.Length)
				{
					char num2 = chArray[0];
					char ch4 = chArray[1];
					for (int j = 0; j < reasonSet.Length; j++)
					{
						if ((num2 <= reasonSet[j]) && (ch4 >= reasonSet[j]))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same entry rules as the builder overload, applied to one character.
		/// </summary>
		private static bool JoinLine(char reasonSet, char[][] wrapperSet)
		{
			for (int i = 0; i < wrapperSet.Length; i++)
			{
				char[] chArray = wrapperSet[i];
				if (1 == chArray.Length)
				{
					if (reasonSet == chArray[0])
					{
						return true;
					}
				}
				else if (2 == chArray.Length)
				{
					char ch2 = chArray[0];
					char ch3 = chArray[1];
					if ((ch2 <= reasonSet) && (ch3 >= reasonSet))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static void SortTeltanex(StringBuilder reasonSet, char[] wrapperSet)
		{
			for (int i = 0; i < wrapperSet.Length; i++)
			{
				char match = wrapperSet[i];
				int index = 0;
				// index advances only when nothing was removed, so the character that shifts into
				// place is checked too. Removing 'a' from "aab" leaves "b".
				while (index < reasonSet.Length)
				{
					if (match == reasonSet[index])
					{
						reasonSet.Remove(index, 1);
					}
					else
					{
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Works like the char[] overload, but range entries also delete every character between
		/// the two bounds inclusive.
		/// </summary>
		private static void SortTeltanex(StringBuilder reasonSet, char[][] wrapperSet)
		{
			for (int i = 0; i < wrapperSet.Length; i++)
			{
				char[] chArray = wrapperSet[i];
				if (1 == chArray.Length)
				{
					char match = chArray[0];
					int index = 0;
					while (index < reasonSet.Length)
					{
						if (match == reasonSet[index])
						{
							reasonSet.Remove(index, 1);
						}
						else
						{
							index++;
						}
					}
				}
				else if (2 == chArray.Length)
				{
					char num2 = chArray[0];
					char ch4 = chArray[1];
					int index = 0;
					while (index < reasonSet.Length)
					{
						if ((num2 <= reasonSet[index]) && (ch4 >= reasonSet[index]))
						{
							reasonSet.Remove(index, 1);
						}
						else
						{
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Each occurrence of wrapperSet[i] is replaced in place by queryID[i], or only deleted
		/// when that entry is null. queryID needs at least as many entries as wrapperSet.
		/// </summary>
		private static void CloneStore(StringBuilder reasonSet, char[] wrapperSet, string[] queryID)
		{
			for (int i = 0; i < wrapperSet.Length; i++)
			{
				char match = wrapperSet[i];
				int startIndex = 0;
				while (startIndex < reasonSet.Length)
				{
					if (match == reasonSet[startIndex])
					{
						StringBuilder reasonSet1 = reasonSet.Remove(startIndex, 1);
						if (queryID[i] != null)
						{
							StringBuilder builder2 = reasonSet.Insert(startIndex, queryID[i]);
							// Moves startIndex onto the last inserted character rather than past
							// the whole replacement.
							startIndex += queryID[i].Length - 1;
						}
					}
					else
					{
						startIndex++;
					}
				}
			}
		}
	}
}
