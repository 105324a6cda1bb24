/*
 * Checks and prepares a string against character tables from DialogList. It refuses some
 * characters, strips or blanks others and normalizes the text through ActionSettings.HideCommand.
 * It then refuses the result if it holds characters from a further set of tables, or if it breaks
 * a rule on two character classes. Every failure is an ArgumentException; success returns the
 * normalized text. Tables come either as plain character lists or as lists of one-character
 * entries and inclusive two-character ranges, and each shape has its own helper overloads.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
	internal class MenuInfo
	{
		/// <summary>
		/// Creates a new instance of the MenuInfo class.
		/// </summary>
		public MenuInfo()
		{
		}

		/// <summary>
		/// Normalizes the specified string and rejects it if it holds disallowed characters.
		/// </summary>
		///
		/// <param name="serverTask">
		/// The character string to convert.
		/// </param>
		internal static string PrintForm(string serverTask)
		{
			if (serverTask == null)
			{
				throw new ArgumentNullException("serverTask");
			}

			StringBuilder displayError = new StringBuilder(serverTask);

			// This check runs before any removal, so these characters are refused even if a later
			// step would have dropped them.
			if (SchemaMessage(displayError, DialogList.generator))
			{
				throw new ArgumentException("ECMAScript does not support Regular Character Referencing. (parameter : serverTask)");
			}

			RegisterTask(displayError, DialogList.currentManager);

			// Blanking happens before normalization, so HideCommand sees spaces in place of these
			// characters.
			for (int i = 0; i < displayError.Length; i++)
			{
				if (Array.IndexOf(DialogList.nodeInstance, displayError[i]) != -1)
				{
					displayError[i] = ' ';
				}
			}

			displayError = new StringBuilder(ActionSettings.HideCommand(displayError.ToString()));

			// After normalization the text must hold no entry of any of these nine tables.
			if (SchemaMessage(displayError, DialogList.nodeInstance) ||
				SchemaMessage(displayError, DialogList.syncObjectList) ||
				SchemaMessage(displayError, DialogList.wrapperCount) ||
				SchemaMessage(displayError, DialogList.reasonAvailable) ||
				SchemaMessage(displayError, DialogList.namesHeader) ||
				SchemaMessage(displayError, DialogList.versionPosition) ||
				SchemaMessage(displayError, DialogList.valuesLength) ||
				SchemaMessage(displayError, DialogList.caption) ||
				SchemaMessage(displayError, DialogList.urlList))
			{
				throw new ArgumentException("ECMAScript does not support Reserved Words. (parameter : serverTask)");
			}

			bool containsLeftAngleBracket = SchemaMessage(displayError, DialogList.parentWrapper);
			bool containsSolidus = SchemaMessage(displayError, DialogList.colorList);

			// Text with characters from both parentWrapper and colorList is refused outright.
			if (containsLeftAngleBracket && containsSolidus)
			{
				throw new ArgumentException("XML Closing Tag is not Allowed. (parameter : serverTask)");
			}

			// Text with any parentWrapper character must also start and end with one; a match was
			// found, so the text is not empty and indexing its first and last characters is valid.
			if (containsLeftAngleBracket)
			{
				if (!SchemaMessage(displayError[0], DialogList.parentWrapper) || !SchemaMessage(displayError[displayError.Length - 1], DialogList.parentWrapper))
				{
					throw new ArgumentException("XML Closing Tag is not Allowed. (parameter : serverTask)");
				}
			}

			return displayError.ToString();
		}

		/// <summary>
		/// True when any listed character occurs anywhere in the text; an empty list or empty text
		/// gives false.
		/// </summary>
		private static bool SchemaMessage(StringBuilder serverTask, char[] scriptDescription)
		{
			for (int i = 0; i < scriptDescription.Length; i++)
			{
				char temp = scriptDescription[i];

				for (int j = 0; j < serverTask.Length; j++)
				{
					if (temp == serverTask[j])
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A length-1 entry matches one character and a length-2 entry an inclusive range such as
		/// {'a','z'}; entries of other lengths are ignored.
		/// </summary>
		private static bool SchemaMessage(StringBuilder serverTask, char[][] scriptDescription)
		{
			for (int i = 0; i < scriptDescription.Length; i++)
			{
				char[] temp = scriptDescription[i];

				if (1 == temp.Length)
				{
					char tempFirst = temp[0];

					for (int j = 0; j < serverTask.Length; j++)
					{
						if (tempFirst == serverTask[j])
						{
							return true;
						}
					}
				}
				else if (2 == temp.Length)
				{
					char tempFirst = temp[0];
					char tempSecond = temp[1];

					for (int j = 0; j < serverTask.Length; j++)
					{
						if (tempFirst <= serverTask[j] && tempSecond >= serverTask[j])
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same entry rules, applied to a single character.
		/// </summary>
		private static bool SchemaMessage(char serverTask, char[][] scriptDescription)
		{
			for (int i = 0; i < scriptDescription.Length; i++)
			{
				char[] temp = scriptDescription[i];

				if (1 == temp.Length)
				{
					if (serverTask == temp[0])
					{
						return true;
					}
				}
				else if (2 == temp.Length)
				{
					if (temp[0] <= serverTask && temp[1] >= serverTask)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Deletes every occurrence; j is not advanced after a removal because the next character
		/// has shifted into position j.
		/// </summary>
		private static void RegisterTask(StringBuilder serverTask, char[] scriptDescription)
		{
			for (int i = 0; i < scriptDescription.Length; i++)
			{
				char temp = scriptDescription[i];

				for (int j = 0; j < serverTask.Length;)
				{
					if (temp == serverTask[j])
					{
						serverTask.Remove(j, 1);
					}
					else
					{
						j++;
					}
				}
			}
		}

		/// <summary>
		/// Range-table form of the removal above, with the same length-1 and length-2 entry rules.
		/// </summary>
		private static void RegisterTask(StringBuilder serverTask, char[][] scriptDescription)
		{
			for (int i = 0; i < scriptDescription.Length; i++)
			{
				char[] temp = scriptDescription[i];

				if (1 == temp.Length)
				{
					char tempFirst = temp[0];
					for (int j = 0; j < serverTask.Length;)
					{
						if (tempFirst == serverTask[j])
						{
							serverTask.Remove(j, 1);
						}
						else
						{
							j++;
						}
					}
				}
				else if (2 == temp.Length)
				{
					char tempFirst = temp[0];
					char tempSecond = temp[1];
					for (int j = 0; j < serverTask.Length;)
					{
						if (tempFirst <= serverTask[j] && tempSecond >= serverTask[j])
						{
							serverTask.Remove(j, 1);
						}
						else
						{
							j++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Each occurrence of scriptDescription[i] is replaced with socketView[i], or deleted when
		/// that entry is null; both arrays are read by the same index, so socketView must be at
		/// least as long.
		/// </summary>
		private static void SortImage(StringBuilder serverTask, char[] scriptDescription, string[] socketView)
		{
			for (int i = 0; i < scriptDescription.Length; i++)
			{
				char temp = scriptDescription[i];

				for (int j = 0; j < serverTask.Length;)
				{
					if (temp == serverTask[j])
					{
						serverTask.Remove(j, 1);

						if (socketView[i] != null)
						{
							serverTask.Insert(j, socketView[i]);

							j += socketView[i].Length - 1;
						}
					}
					else
					{
						j++;
					}
				}
			}
		}
	}
}
