/*
 * Checks and normalizes a string against character sets held in ServerType. UncheckActivator
 * deletes some characters, turns others into spaces, and reformats the text through
 * MemoryConverter.FormatPath. It then throws ArgumentException if characters from listed sets
 * remain or a delimiter set is misused. The private helpers scan a StringBuilder for characters
 * given either as a flat char array or as a jagged array, where one-element entries are single
 * characters and two-element entries inclusive ranges. InsertToolbox deletes matches in place, and
 * FindDomain swaps each match for a replacement string.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
    internal class WindowLayout
    {
        internal static string UncheckActivator(string userDataCount)
        {
            if (userDataCount == null)
            {
                throw new ArgumentNullException(StubSettings.ConnectConfig(536578));
            }
            StringBuilder stringBuilder = new StringBuilder(userDataCount);
            // This check runs on the raw input, before any removal, so these characters cause an
            // exception rather than being dropped.
            if (ConnectConfig(stringBuilder, ServerType.userDataCount))
            {
                throw new ArgumentException(StubSettings.ConnectConfig(536589));
            }
            InsertToolbox(stringBuilder, ServerType.previousUserData);
            for (int i = 0; i < stringBuilder.Length; i++)
            {
                // Characters from ServerType.nextData become spaces, so the length stays the same
                // before formatting.
                if (Array.IndexOf<char>(ServerType.nextData, stringBuilder[i]) != -1)
                {
                    stringBuilder[i] = ' ';
                }
            }
            stringBuilder = new StringBuilder(MemoryConverter.FormatPath(stringBuilder.ToString()));
            // Runs on FormatPath's output, so it applies to the text that is returned; the ||
            // chain stops at the first set found.
            if (ConnectConfig(stringBuilder, ServerType.nextData) || (ConnectConfig(stringBuilder, ServerType.reasonHandle) || (ConnectConfig(stringBuilder, ServerType.parentMessage) || (ConnectConfig(stringBuilder, ServerType.windowPosition) || ConnectConfig(stringBuilder, ServerType.currentCaption) || ConnectConfig(stringBuilder, ServerType.lastVersion) || ConnectConfig(stringBuilder, ServerType.variableHandle) || (ConnectConfig(stringBuilder, ServerType.uriCollection) || ConnectConfig(stringBuilder, ServerType.keywordsInitialized)))))) 
            {
                throw new ArgumentException(StubSettings.ConnectConfig(536670));
            }
            // The two sets may not both appear, and text containing firstContainer characters must
            // also begin and end with one. A true flag means the text has at least one character,
            // so reading the first and last positions is in range.
            bool flag = ConnectConfig(stringBuilder, ServerType.firstContainer);
            bool flag2 = ConnectConfig(stringBuilder, ServerType.categoryInitialized);
            if (flag && flag2)
            {
                throw new ArgumentException(StubSettings.ConnectConfig(536751));
            }
            if (flag)
            {
                if (!ConnectConfig(stringBuilder[0], ServerType.firstContainer) || !ConnectConfig(stringBuilder[stringBuilder.Length - 1], ServerType.firstContainer))
                {
                    throw new ArgumentException(StubSettings.ConnectConfig(536751));
                }
            }
            return stringBuilder.ToString();
        }

        private static bool ConnectConfig(StringBuilder userDataCount, char[] previousUserData)
        {
            // Returns true as soon as any listed character occurs; an empty set or empty text
            // gives false.
            for (int i = 0; i < previousUserData.Length; i++)
            {
                char c = previousUserData[i];
                int j = 0;
                while (j < userDataCount.Length)
                {
                    if (c == userDataCount[j])
                    {
                        return true;
                    }
                    j++;
                }
            }
            return false;
        }

        private static bool ConnectConfig(StringBuilder userDataCount, char[][] previousUserData)
        {
            // A one-element entry matches a single char and a two-element entry an inclusive range
            // by char code, so a pair of 'a' and 'f' matches 'c'. Entries of any other length
            // never match.
            for (int i = 0; i < previousUserData.Length; i++)
            {
                char[] array = previousUserData[i];
                if (1 == array.Length)
                {
                    char c = array[0];
                    int j = 0;
                    while (j < userDataCount.Length)
                    {
                        if (c == userDataCount[j])
                        {
                            return true;
                        }
                        j++;
                    }
                }
                else if (2 == array.Length)
                {
                    char c2 = array[0];
                    char c3 = array[1];
                    int j = 0;
                    while (j < userDataCount.Length)
                    {
                        if (c2 <= userDataCount[j] && c3 >= userDataCount[j])
                        {
                            return true;
                        }
                        j++;
                    }
                }
            }
            return false;
        }

        private static bool ConnectConfig(char userDataCount, char[][] previousUserData)
        {
            // Same entry rules as the StringBuilder overload, applied to a single character.
            for (int i = 0; i < previousUserData.Length; i++)
            {
                char[] array = previousUserData[i];
                if (1 == array.Length)
                {
                    if (userDataCount == array[0])
                    {
                        return true;
                    }
                }
                else if (2 == array.Length)
                {
                    char c = array[0];
                    char c2 = array[1];
                    if (c <= userDataCount && c2 >= userDataCount)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void InsertToolbox(StringBuilder userDataCount, char[] previousUserData)
        {
            for (int i = 0; i < previousUserData.Length; i++)
            {
                char c = previousUserData[i];
                int j = 0;
                // After Remove, the next character shifts into position j, so j advances only on a
                // non-match; removing 'a' from "aab" leaves "b".
                while (j < userDataCount.Length)
                {
                    if (c == userDataCount[j])
                    {
                        userDataCount.Remove(j, 1);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        private static void InsertToolbox(StringBuilder userDataCount, char[][] previousUserData)
        {
            for (int i = 0; i < previousUserData.Length; i++)
            {
                char[] array = previousUserData[i];
                if (1 == array.Length)
                {
                    char c = array[0];
                    int j = 0;
                    while (j < userDataCount.Length)
                    {
                        if (c == userDataCount[j])
                        {
                            userDataCount.Remove(j, 1);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
                else if (2 == array.Length)
                {
                    char c2 = array[0];
                    char c3 = array[1];
                    int j = 0;
                    while (j < userDataCount.Length)
                    {
                        // Range form of the same deletion: any character between the pair's bounds
                        // inclusive is removed, and j stays put after each removal.
                        if (c2 <= userDataCount[j])
                        {
                            if (c3 >= userDataCount[j])
                            {
                                userDataCount.Remove(j, 1);
                                continue;
                            }
                        }
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of previousUserData[i] with propStoreID[i], or just deletes it
        /// when that entry is null, so propStoreID needs at least as many entries as
        /// previousUserData. After an insert, j moves to the inserted text's last character and
        /// scanning continues from there, not from the start of the insert.
        /// </summary>
        private static void FindDomain(StringBuilder userDataCount, char[] previousUserData, string[] propStoreID)
        {
            for (int i = 0; i < previousUserData.Length; i++)
            {
                char c = previousUserData[i];
                int j = 0;
                while (j < userDataCount.Length)
                {
                    if (c == userDataCount[j])
                    {
                        StringBuilder stringBuilder = userDataCount.Remove(j, 1);
                        if (propStoreID[i] != null)
                        {
                            userDataCount.Insert(j, propStoreID[i]);
                            j += propStoreID[i].Length - 1;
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
