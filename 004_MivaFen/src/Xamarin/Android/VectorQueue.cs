/*
 * Checks and normalizes one input string, returning the result or throwing ArgumentNullException
 * or ArgumentException. RemoveDevice runs the steps in order: reject forbidden characters, delete
 * ignorable ones, turn separator characters into spaces, pass the text through
 * AddinService.ReduceSymbol, then run the final character-set checks. The private overloads search
 * or edit a shared StringBuilder. A set is either a flat char array or a list of entries, where a
 * one-char entry is a literal and a two-char entry is an inclusive range.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    internal class VectorQueue
	{
        public VectorQueue()
        {
        }

        internal static string RemoveDevice(string currentWindow)
		{
			if (currentWindow == null)
			{
				throw new ArgumentNullException(ReferenceFactory.SelectSymbol(504409));
			}
            StringBuilder stringBuilder = new StringBuilder(currentWindow);
            // This check runs on the raw text, before any characters are deleted, so a forbidden
            // character fails the call even if a later step would remove it.
            if (SelectSymbol(stringBuilder, XmlFileConverter.currentWindow))
			{
				throw new ArgumentException(ReferenceFactory.SelectSymbol(504420));
			}
            ResolvePage(stringBuilder, XmlFileConverter.managerLength);
			// Each matching character is replaced in place, so the length stays the same until
			// ReduceSymbol runs.
			for (int i = 0; i < stringBuilder.Length; i++)
			{
                if (Array.IndexOf(XmlFileConverter.idCollection, stringBuilder[i]) != -1)
				{
					stringBuilder[i] = ' ';
				}
			}
			stringBuilder = new StringBuilder(AddinService.ReduceSymbol(stringBuilder.ToString()));
			// The checks stop at the first set that matches, and every match throws the same
			// message.
			if (SelectSymbol(stringBuilder, XmlFileConverter.idCollection) || (SelectSymbol(stringBuilder, XmlFileConverter.versionCount) || (SelectSymbol(stringBuilder, XmlFileConverter.rootSyncObject) || (SelectSymbol(stringBuilder, XmlFileConverter.activeValues) || (SelectSymbol(stringBuilder, XmlFileConverter.categoryCollection) || (SelectSymbol(stringBuilder, XmlFileConverter.urlInstance) || (SelectSymbol(stringBuilder, XmlFileConverter.generatorMap) || (SelectSymbol(stringBuilder, XmlFileConverter.lastSyncObject) || SelectSymbol(stringBuilder, XmlFileConverter.valuesCollection)))))))))
			{
				throw new ArgumentException(ReferenceFactory.SelectSymbol(504501));
			}
            bool flag = SelectSymbol(stringBuilder, XmlFileConverter.logToken);
            bool flag2 = SelectSymbol(stringBuilder, XmlFileConverter.optionsAvailable);
			// The two sets may not appear together, and this case shares its message with the
			// edge-position rule below.
			if (flag && flag2)
			{
				throw new ArgumentException(ReferenceFactory.SelectSymbol(504582));
			}
			// The string is non-empty here because flag can only be true if a character matched.
			// For example, with logToken holding '"', the text "x"y" fails because its first
			// character is not '"'.
			if (flag && (!SelectSymbol(stringBuilder[0], XmlFileConverter.logToken) || !SelectSymbol(stringBuilder[stringBuilder.Length - 1], XmlFileConverter.logToken)))
			{
				throw new ArgumentException(ReferenceFactory.SelectSymbol(504582));
			}
			return stringBuilder.ToString();
		}

		private static bool SelectSymbol(StringBuilder currentWindow, char[] managerLength)
		{
			for (int i = 0; i < managerLength.Length; i++)
			{
				char c = managerLength[i];
				for (int j = 0; j < currentWindow.Length; j++)
				{
					if (c == currentWindow[j])
					{
						return true;
					}
				}
			}
            return false;
        }

		/// <summary>
		/// Entries of any length other than 1 or 2 are skipped. An entry {'a','z'} matches any
		/// character from 'a' to 'z' inclusive.
		/// </summary>
		private static bool SelectSymbol(StringBuilder currentWindow, char[][] managerLength)
		{
			for (int i = 0; i < managerLength.Length; i++)
			{
				char[] array = managerLength[i];
				if (1 == array.Length)
				{
					char c = array[0];
					for (int j = 0; j < currentWindow.Length; j++)
					{
						if (c == currentWindow[j])
						{
							return true;
						}
					}
				}
				else if (2 == array.Length)
				{
					char c = array[0];
					char c2 = array[1];
					int k = 0;
					while (k < currentWindow.Length)
					{
						if (c <= currentWindow[k] && c2 >= currentWindow[k])
						{
							return true;
						}
						k++;
					}
				}
			}
			return false;
		}

		private static bool SelectSymbol(char currentWindow, char[][] managerLength)
		{
			for (int i = 0; i < managerLength.Length; i++)
			{
				char[] array = managerLength[i];
				if (1 == array.Length)
				{
					if (currentWindow == array[0])
					{
						return true;
					}
				}
				else if (2 == array.Length)
				{
					char c = array[0];
					char c2 = array[1];
					if (c <= currentWindow && c2 >= currentWindow)
					{
						return true;
					}
				}
			}
			return false;
		}

		private static void ResolvePage(StringBuilder currentWindow, char[] managerLength)
		{
			for (int i = 0; i < managerLength.Length; i++)
			{
				char c = managerLength[i];
				int j = 0;
				// After Remove the index stays put, so the character that shifts into slot j is
				// also checked. For "aab" with 'a', the passes go "ab", then "b", and then j moves
				// past 'b'.
				while (j < currentWindow.Length)
				{
					if (c == currentWindow[j])
					{
						currentWindow.Remove(j, 1);
					}
					else
					{
						j++;
					}
				}
			}
		}

		private static void ResolvePage(StringBuilder currentWindow, char[][] managerLength)
		{
			for (int i = 0; i < managerLength.Length; i++)
			{
				char[] array = managerLength[i];
				if (1 == array.Length)
				{
					char c = array[0];
					int j = 0;
					while (j < currentWindow.Length)
					{
						if (c == currentWindow[j])
						{
							currentWindow.Remove(j, 1);
						}
						else
						{
							j++;
						}
					}
				}
				else if (2 == array.Length)
				{
					char c = array[0];
					char c2 = array[1];
					int j = 0;
					while (j < currentWindow.Length)
					{
						if (c <= currentWindow[j] && c2 >= currentWindow[j])
						{
							currentWindow.Remove(j, 1);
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
		/// currentMessage[i] replaces every match of managerLength[i], so both arrays must be at
		/// least as long as managerLength. A null replacement just deletes the character.
		/// </summary>
		private static void ViewConnection(StringBuilder currentWindow, char[] managerLength, string[] currentMessage)
		{
			for (int i = 0; i < managerLength.Length; i++)
			{
				char c = managerLength[i];
				int j = 0;
				while (j < currentWindow.Length)
				{
					if (c == currentWindow[j])
					{
						currentWindow.Remove(j, 1);
						if (currentMessage[i] != null)
						{
							currentWindow.Insert(j, currentMessage[i]);
							// j lands on the last inserted character, which is then compared
							// against c again rather than skipped.
							j += currentMessage[i].Length - 1;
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
