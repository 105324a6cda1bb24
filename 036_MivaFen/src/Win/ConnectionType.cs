/*
 * Validates and normalizes a method identifier string through InsertMethod, using character tables
 * held in BookmarkStack. The string goes through rejection, removal, replacement with spaces, a
 * ReferenceManager.FindComponent transform and a final check of leftover characters, throwing
 * ArgumentException at the first rule it breaks. The private helpers work over either a plain
 * char[] set or a char[][] table whose entries are a single character or a two-character inclusive
 * range. StringBuilder lets removals and replacements edit the text in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Security.Permissions;

namespace MivaFen.Win
{
	internal class ConnectionType
	{
		// inserts method identifier
		internal static string InsertMethod(string lastFont)
		{
			// if argument is null throw ArgumentNullException
			if (lastFont == null)
				throw new ArgumentNullException("unexpected method identifier : null");

			StringBuilder methodIdentifier = new StringBuilder(lastFont);

			// cannot contain forbidden characters
			if (ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.lastFont) == true)
				throw new ArgumentException("unexpected method identifier : invalid method identifier");

			// Characters in BookmarkStack.lastPath are deleted without any error before the space
			// replacement below.
			ConnectionType.RegisterClient(methodIdentifier, BookmarkStack.lastPath);

			// replace these characters with space
			for (int i = 0; i < methodIdentifier.Length; i++)
			{
				// Array.IndexOf returns -1 when the character is not in BookmarkStack.urlHandle;
				// each match is overwritten with a space, so the length does not change.
				if (Array.IndexOf(BookmarkStack.urlHandle, methodIdentifier[i]) != -1)
					methodIdentifier[i] = ' ';
			}

			// The text is rebuilt from ReferenceManager.FindComponent, and every later check runs
			// on that result rather than on the input.
			methodIdentifier = new StringBuilder(ReferenceManager.FindComponent(methodIdentifier.ToString()));

			// unexpected characters do not exist
			if ((ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.urlHandle) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.previousNode) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.handlerInstance) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.nameHandle) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.pathSet) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.lockEnabled) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.versionEnabled) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.userDataCollection) == true) ||
				(ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.lastManager) == true))
				throw new ArgumentException("unexpected method identifier : invalid method identifier characters");

			// both kinds of characters cannot exist at the same time
			bool containsLiteralString = ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.sessionPosition);
			bool containsHexString = ConnectionType.ConnectActivity(methodIdentifier, BookmarkStack.fontInitialized);

			if (containsLiteralString == true && containsHexString == true)
				throw new ArgumentException("unexpected method identifier : invalid method identifier string");

			// Reaching this point means the string holds at least one character, so index 0 is in
			// range. A sessionPosition character found only in the middle fails unless the first
			// and last characters also match.
			if (containsLiteralString == true)
			{
				// the first and the last characters must be delimiters
				if (ConnectionType.ConnectActivity(methodIdentifier[0], BookmarkStack.sessionPosition) == false ||
					ConnectionType.ConnectActivity(methodIdentifier[methodIdentifier.Length - 1], BookmarkStack.sessionPosition) == false)
					throw new ArgumentException("unexpected method identifier : invalid method identifier string");
			}

			return methodIdentifier.ToString();
		}

		// test position of symbol in method identifier
		private static bool ConnectActivity(System.Text.StringBuilder lastFont, char[] lastPath)
		{
			// Returns true at the first character of the builder that equals any entry of
			// lastPath; an empty set or an empty builder gives false.
			for (int a = 0; a < lastPath.Length; a++)
			{
				char dataCollection = lastPath[a];

				for (int localData = 0; localData < lastFont.Length; localData++)
				{
					if (dataCollection == lastFont[localData])
						return true;
				}
			}

			return false;
		}

		// test position of symbol in method identifier
		private static bool ConnectActivity(System.Text.StringBuilder lastFont, char[][] lastPath)
		{
			// Each table entry is one character or an inclusive range {low, high}: for {'a', 'z'}
			// any of 'a' through 'z' matches. Entries of any other length are ignored.
			for (int a = 0; a < lastPath.Length; a++)
			{
				char[] dataCollection = lastPath[a];

				// test for terminal character
				if (1 == dataCollection.Length)
				{
					char localData = dataCollection[0];

					for (int node = 0; node < lastFont.Length; node++)
					{
						if (localData == lastFont[node])
							return true;
					}
				}
				// test for range
				else if (2 == dataCollection.Length)
				{
					char handlerInstance = dataCollection[0];
					char attributeData = dataCollection[1];

					for (int syncLock = 0; syncLock < lastFont.Length; syncLock++)
					{
						if (handlerInstance <= lastFont[syncLock] && attributeData >= lastFont[syncLock])
							return true;
					}
				}
			}

			return false;
		}

		// test the character for delimiter
		private static bool ConnectActivity(char lastFont, char[][] lastPath)
		{
			// Applies the same table rules to one character: a range {'0', '9'} accepts '5'
			// because '0' <= '5' <= '9'.
			for (int a = 0; a < lastPath.Length; a++)
			{
				char[] dataCollection = lastPath[a];

				// test for terminal character
				if (1 == dataCollection.Length)
				{
					if (lastFont == dataCollection[0])
						return true;
				}
				// test for range
				else if (2 == dataCollection.Length)
				{
					char handlerInstance = dataCollection[0];
					char attributeData = dataCollection[1];

					if (handlerInstance <= lastFont && attributeData >= lastFont)
						return true;
				}
			}

			return false;
		}

		// remove symbols from method identifier
		private static void RegisterClient(System.Text.StringBuilder lastFont, char[] lastPath)
		{
			for (int a = 0; a < lastPath.Length; a++)
			{
				char dataCollection = lastPath[a];

				// The index advances only when nothing is removed, because Remove shifts the next
				// character into the current slot; removing 'a' from "aab" leaves "b".
				for (int localData = 0; localData < lastFont.Length; )
				{
					if (dataCollection == lastFont[localData])
						lastFont.Remove(localData, 1);
					else
						localData++;
				}
			}
		}

		// remove symbols from method identifier
		private static void RegisterClient(System.Text.StringBuilder lastFont, char[][] lastPath)
		{
			// Deletes every character that equals a single-character entry or falls inside a range
			// entry, using the same index rule as the char[] overload.
			for (int a = 0; a < lastPath.Length; a++)
			{
				char[] dataCollection = lastPath[a];

				// test for terminal character
				if (1 == dataCollection.Length)
				{
					char localData = dataCollection[0];

					for (int node = 0; node < lastFont.Length;)
					{
						if (localData == lastFont[node])
							lastFont.Remove(node, 1);
						else
							node++;
					}
				}
				// test for range
				else if (2 == dataCollection.Length)
				{
					char handlerInstance = dataCollection[0];
					char attributeData = dataCollection[1];

					for (int syncLock = 0; syncLock < lastFont.Length; )
					{
						if (handlerInstance <= lastFont[syncLock] && attributeData >= lastFont[syncLock])
							lastFont.Remove(syncLock, 1);
						else
							syncLock++;
					}
				}
			}
		}

		// replace symbols in the method identifier
		private static void OrderDockingPane(System.Text.StringBuilder lastFont, char[] lastPath, string[] wrapperCount)
		{
			// wrapperCount is a parallel array in which wrapperCount[a] replaces lastPath[a], and
			// a null entry turns the replacement into a plain deletion. For lastPath {'&'} and
			// wrapperCount {"and"}, "a&b" becomes "aandb".
			for (int a = 0; a < lastPath.Length; a++)
			{
				char dataCollection = lastPath[a];

				for (int localData = 0; localData < lastFont.Length;)
				{
					// the symbol is found
					if (dataCollection == lastFont[localData])
					{
						lastFont.Remove(localData, 1);

						// the symbol has a replacement
						if (wrapperCount[a] != null)
						{
							lastFont.Insert(localData, wrapperCount[a]);
							// The index moves past the inserted text, so the replacement is
							// not compared again.
							localData += wrapperCount[a].Length;
						}
					}
					else
						localData++;
				}
			}
		}
	}
}
