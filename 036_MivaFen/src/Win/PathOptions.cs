/*
 * Checks and normalises a string against character tables held in `DeviceAttribute`, throwing
 * `ArgumentException` with messages from `PluginQueue.DeployAspect`. `SplitReference` rejects
 * certain characters, deletes others, turns a further set into spaces, passes the result through
 * `DirectoryList.SaveNode`, and then rejects output containing any of several tables. A table is
 * either a plain character array or an array of entries in which a one-element entry is a single
 * character and a two-element entry is an inclusive low-high range. The private helpers test,
 * match, delete or replace characters in a `StringBuilder` by either form.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Win
{
    internal class PathOptions
    {
        public PathOptions() { }

        /// <summary>
        /// The order matters: deletion and replacement with spaces happen before
        /// `DirectoryList.SaveNode`, and the later checks run on its output, so characters it
        /// produces are checked too. The `firstAddress` characters have just become spaces, so the
        /// later check on that table can only fail if `SaveNode` brings them back.
        /// </summary>
        internal static string SplitReference(String value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(PluginQueue.DeployAspect(537545));
            }

            StringBuilder text = new StringBuilder(value);
            if (ContainsAny(text, DeviceAttribute.versionAvailable))
            {
                throw new ArgumentException(PluginQueue.DeployAspect(537556));
            }

            RemoveAll(text, DeviceAttribute.generator);

            for (int i = 0; i < text.Length; i++)
            {
                if (Array.IndexOf(DeviceAttribute.firstAddress, text[i]) != -1)
                {
                    text[i] = ' ';
                }
            }

            text = new StringBuilder(DirectoryList.SaveNode(text.ToString()));

            if (ContainsAny(text, DeviceAttribute.firstAddress) || ContainsAny(text, DeviceAttribute.urlPosition) || ContainsAny(text, DeviceAttribute.nameCollection) || ContainsAny(text, DeviceAttribute.pathPosition) || ContainsAny(text, DeviceAttribute.urlToken) || ContainsAny(text, DeviceAttribute.childId) || ContainsAny(text, DeviceAttribute.lastHandler) || ContainsAny(text, DeviceAttribute.nameHandle) || ContainsAny(text, DeviceAttribute.fontHeader))
            {
                throw new ArgumentException(PluginQueue.DeployAspect(537637));
            }

            // Characters from `fontHandle` and from `currentVariable` may not appear together. If
            // `fontHandle` characters are present, the first and the last character must both
            // belong to it; a match only in the middle is rejected. Since `containsFirst` being
            // true means the text is not empty, `text[0]` and `text[text.Length - 1]` are valid.
            bool containsFirst = ContainsAny(text, DeviceAttribute.fontHandle);
            bool containsSecond = ContainsAny(text, DeviceAttribute.currentVariable);
            if (containsFirst && containsSecond)
            {
                throw new ArgumentException(PluginQueue.DeployAspect(537718));
            }

            if (containsFirst)
            {
                if (!MatchesAny(text[0], DeviceAttribute.fontHandle) || !MatchesAny(text[text.Length - 1], DeviceAttribute.fontHandle))
                {
                    throw new ArgumentException(PluginQueue.DeployAspect(537718));
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Returns true at the first character found in both arrays; empty text or an empty array
        /// gives false.
        /// </summary>
        private static bool ContainsAny(StringBuilder text, Char[] characters)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                Char character = characters[i];
                for (int j = 0; j < text.Length; j++)
                {
                    if (character == text[j])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A one-element entry must match exactly, and a two-element entry such as {'a','z'}
        /// matches any character from low to high inclusive. Entries of any other length are
        /// ignored.
        /// </summary>
        private static bool ContainsAny(StringBuilder text, Char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                Char[] range = ranges[i];
                if (1 == range.Length)
                {
                    Char character = range[0];
                    for (int j = 0; j < text.Length; j++)
                    {
                        if (character == text[j])
                        {
                            return true;
                        }
                    }
                }
                else if (2 == range.Length)
                {
                    Char low = range[0];
                    Char high = range[1];
                    for (int j = 0; j < text.Length; j++)
                    {
                        if (low <= text[j])
                        {
                            if (high >= text[j])
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same one-element and two-element entry rules as the range overload of
        /// `ContainsAny`, to a single character.
        /// </summary>
        private static bool MatchesAny(char character, Char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                Char[] range = ranges[i];
                if (1 == range.Length)
                {
                    if (character == range[0])
                    {
                        return true;
                    }
                }
                else if (2 == range.Length)
                {
                    Char high = range[1];
                    Char low = range[0];
                    if ((low <= character) && (high >= character))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// After a `Remove` the index is not advanced, because the next character has shifted into
        /// position j and must be checked; removing 'x' from "axxb" gives "ab".
        /// </summary>
        private static void RemoveAll(StringBuilder text, Char[] characters)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                Char character = characters[i];

                for (int j = 0; j < text.Length;)
                {
                    if (character == text[j])
                    {
                        text.Remove(j, 1);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Same in-place deletion as the character overload, with each entry read as a single
        /// character or an inclusive range.
        /// </summary>
        private static void RemoveAll(StringBuilder text, Char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                Char[] range = ranges[i];
                if (1 == range.Length)
                {
                    Char character = range[0];
                    for (int j = 0; j < text.Length;)
                    {
                        if (character == text[j])
                        {
                            text.Remove(j, 1);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }
                else if (2 == range.Length)
                {
                    Char low = range[0];
                    Char high = range[1];
                    for (int j = 0; j < text.Length; )
                    {
                        if (low <= text[j])
                        {
                            if (high >= text[j])
                            {
                                text.Remove(j, 1);
                                continue;
                            }
                        }
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of `characters[i]` with `replacements[i]`, so the two arrays
        /// are paired by index; a null replacement deletes the character. After an insert, j is
        /// moved onto the last inserted character, which the next pass of the loop examines before
        /// moving on.
        /// </summary>
        private static void ReplaceAll(StringBuilder text, Char[] characters, String[] replacements)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                Char character = characters[i];

                for (int j = 0; j < text.Length;)
                {
                    if (character == text[j])
                    {
                        text.Remove(j, 1);

                        if (replacements[i] != null)
                        {
                            text.Insert(j, replacements[i]);
                            j += replacements[i].Length - 1;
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
