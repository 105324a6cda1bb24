/*
 * Checks and normalizes a single string in a fixed order: it rejects null, rejects any character
 * from one set, strips a second set, turns a third set into spaces, passes the result through
 * FileTable.BuildActivity, and then rejects the output if it holds a character from nine more
 * sets. The namesToken and managerCount groups may not both appear, and if namesToken appears the
 * text must begin and end with one of its characters. The helpers scan a StringBuilder against
 * either a flat char array or an array of ranges, where a one-element entry matches one char and a
 * two-element entry matches an inclusive low-high span.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class ConnectionSite
	{
		public ConnectionSite()
		{
		}

		internal static string GeneratePlugin(string addressInstance)
		{
			if (null == addressInstance)
				throw new ArgumentNullException(FileCollection.DetachQueue(504409));

			StringBuilder builder = new StringBuilder(addressInstance);

			if (ContainsAny(builder, DeploymentProvider.addressInstance))
				throw new ArgumentException(FileCollection.DetachQueue(504420));

			RemoveAll(builder, DeploymentProvider.queryHeader);

			// activeUrl characters become spaces instead of being removed, so the length stays the
			// same; the BuildActivity output is checked for them again below.
			for (int i = 0; i < builder.Length; i++)
			{
				if (Array.IndexOf(DeploymentProvider.activeUrl, builder[i]) != -1)
				{
					builder[i] = ' ';
				}
			}

			builder = new StringBuilder(FileTable.BuildActivity (builder.ToString()));

			if (ContainsAny(builder, DeploymentProvider.activeUrl) ||
				ContainsAny(builder, DeploymentProvider.namesCount) ||
				ContainsAny(builder, DeploymentProvider.nextWindow) ||
				ContainsAny(builder, DeploymentProvider.variableCount) ||
				ContainsAny(builder, DeploymentProvider.timerSet) ||
				ContainsAny(builder, DeploymentProvider.queryList) ||
				ContainsAny(builder, DeploymentProvider.uriToken) ||
				ContainsAny(builder, DeploymentProvider.pathPosition) ||
				ContainsAny(builder, DeploymentProvider.variableCollection))
				throw new ArgumentException(FileCollection.DetachQueue(504501));

			bool firstGroupFound = ContainsAny(builder, DeploymentProvider.namesToken);
			bool secondGroupFound = ContainsAny(builder, DeploymentProvider.managerCount);

			if (firstGroupFound && secondGroupFound)
				throw new ArgumentException(FileCollection.DetachQueue(504582));

			if (firstGroupFound)
			{
				// firstGroupFound means the builder holds at least one char, so reading index 0
				// and Length - 1 cannot go out of range.
				if (!IsInRanges(builder[0], DeploymentProvider.namesToken) || !IsInRanges(builder[builder.Length - 1], DeploymentProvider.namesToken))
					throw new ArgumentException(FileCollection.DetachQueue(504582));
			}

			return builder.ToString();
		}

		private static bool ContainsAny(StringBuilder text, char[] characters)
		{
			for (int j = 0; j < characters.Length; j++)
			{
				char character = characters[j];

				for (int k = 0; k < text.Length; k++)
				{
					if (character == text[k])
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// An entry whose length is neither one nor two is skipped and can never match.
		/// </summary>
		private static bool ContainsAny(StringBuilder text, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] range = ranges[i];

				if (1 == range.Length)
				{
					char single = range[0];

					for (int j = 0; j < text.Length; j++)
					{
						if (single == text[j])
							return true;
					}
				}
				else if (2 == range.Length)
				{
					char low = range[0];
					char high = range[1];

					for (int j = 0; j < text.Length; j++)
					{
						if (low <= text[j] && high >= text[j])
							return true;
					}
				}
			}

			return false;
		}

		private static bool IsInRanges(char value, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] range = ranges[i];

				if (1 == range.Length)
				{
					if (value == range[0])
						return true;
				}
				else if (2 == range.Length)
				{
					char low = range[0];
					char high = range[1];

					if (low <= value && high >= value)
						return true;
				}
			}

			return false;
		}

		private static void RemoveAll(StringBuilder text, char[] characters)
		{
			for (int i = 0; i < characters.Length; i++)
			{
				char character = characters[i];

				// The index only advances when nothing was removed, so the char that shifts into
				// position j is checked too; for "aab" and 'a', two removals happen at j = 0,
				// leaving "b".
				for (int j = 0; j < text.Length;)
				{
					if (character == text[j])
						text.Remove(j, 1);
					else
						++j;
				}
			}
		}

		/// <summary>
		/// Uses the same range rules as the ContainsAny overload above: one element removes that
		/// char, two remove every char in the inclusive span.
		/// </summary>
		private static void RemoveAll(StringBuilder text, char[][] ranges)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				char[] range = ranges[i];

				if (1 == range.Length)
				{
					char single = range[0];

					for (int j = 0; j < text.Length;)
					{
						if (single == text[j])
							text.Remove(j, 1);
						else
							++j;
					}
				}
				else if (2 == range.Length)
				{
					char low = range[0];
					char high = range[1];

					for (int j = 0; j < text.Length;)
					{
						if (low <= text[j] && high >= text[j])
							text.Remove(j, 1);
						else
							++j;
					}
				}
			}
		}

		private static void ReplaceAll(StringBuilder text, char[] characters, string[] replacements)
		{
			for (int i = 0; i < characters.Length; i++)
			{
				char character = characters[i];

				for (int j = 0; j < text.Length;)
				{
					if (character == text[j])
					{
						text.Remove(j, 1);

						// A null replacement leaves the matched character deleted with nothing put
						// in its place.
						if (null != replacements[i])
						{
							text.Insert(j, replacements[i]);
							j += (replacements[i].Length - 1);
						}
					}
					else
						++j;
				}
			}
		}
	}
}
