using System;
using System.Text;

#pragma warning disable 1591

namespace MivaFen.Wpf
{
    /// <summary>
    /// Applies a string-preparation profile: reject characters first, drop mapped-out ones, map
    /// some to space, normalize, then check prohibited and bidirectional rules.
    /// </summary>
    internal class BookmarkSerializer
    {
        /// <summary>
        /// Prepares a string: removes and maps characters, normalizes it and checks prohibited and bidirectional characters.
        /// </summary>
        /// <param name="text">The string to prepare.</param>
        internal static string EditStore(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(StubEventArgs.RebuildConfig(504329));
            }
            var stringBuilder = new StringBuilder(text);
            // This check runs on the raw input, before any mapping or normalization.
            if (ContainsAny(stringBuilder, BookmarkSettings.activeCancel))
            {
                throw new ArgumentException(StubEventArgs.RebuildConfig(504340));
            }
            RemoveAll(stringBuilder, BookmarkSettings.optionsHandle);
            for (int i = 0; i < stringBuilder.Length; i++)
            {
                if (Array.IndexOf<char>(BookmarkSettings.uriInstance, stringBuilder[i]) != -1)
                {
                    // Characters of this table become a plain space; the same table is also in the
                    // prohibited check after normalization, so normalization must not bring them
                    // back.
                    stringBuilder[i] = ' ';
                }
            }
            // Normalization comes after mapping so that the prohibited checks below see the final
            // form.
            stringBuilder = new StringBuilder(StubFactory.FormatResource(stringBuilder.ToString()));
            // All prohibited tables are checked against the normalized text; any hit rejects the
            // whole string.
            if (ContainsAny(stringBuilder, BookmarkSettings.uriInstance) || (ContainsAny(stringBuilder, BookmarkSettings.lineLength) || (ContainsAny(stringBuilder, BookmarkSettings.parentFilter) || (ContainsAny(stringBuilder, BookmarkSettings.propStoreHandle) || (ContainsAny(stringBuilder, BookmarkSettings.childUserData) || (ContainsAny(stringBuilder, BookmarkSettings.childId) || (ContainsAny(stringBuilder, BookmarkSettings.colorMap) || (ContainsAny(stringBuilder, BookmarkSettings.rootPath) || ContainsAny(stringBuilder, BookmarkSettings.reasonAvailable)))))))))
            {
                throw new ArgumentException(StubEventArgs.RebuildConfig(504421));
            }
            bool flag = ContainsAny(stringBuilder, BookmarkSettings.uriSet);
            bool flag2 = ContainsAny(stringBuilder, BookmarkSettings.containerMap);
            // Text may not mix characters of both directional tables.
            if (flag && flag2)
            {
                throw new ArgumentException(StubEventArgs.RebuildConfig(504502));
            }
            // If any character of the first directional table appears, the first and last
            // characters must both be from that table; an empty string never reaches this, as flag
            // needs a match.
            if (flag && (!IsInTable(stringBuilder[0], BookmarkSettings.uriSet) || !IsInTable(stringBuilder[stringBuilder.Length - 1], BookmarkSettings.uriSet)))
            {
                throw new ArgumentException(StubEventArgs.RebuildConfig(504502));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns whether the text contains any of the given characters.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="chars">The characters to look for.</param>
        private static bool ContainsAny(StringBuilder text, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                for (int j = 0; j < text.Length; j++)
                {
                    if (c == text[j])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether the text contains any character of the given table of characters and ranges.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="table">Single characters or inclusive ranges.</param>
        private static bool ContainsAny(StringBuilder text, char[][] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char[] array = table[i];
                // Entries of any other length are skipped.
                if (1 == array.Length)
                {
                    char c = array[0];
                    for (int j = 0; j < text.Length; j++)
                    {
                        if (c == text[j])
                        {
                            return true;
                        }
                    }
                }
                else if (2 == array.Length)
                {
                    char c2 = array[0];
                    char c3 = array[1];
                    for (int k = 0; k < text.Length; k++)
                    {
                        if (c2 <= text[k] && c3 >= text[k])
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether the character is in the given table of characters and ranges.
        /// </summary>
        /// <param name="value">The character to test.</param>
        /// <param name="table">Single characters or inclusive ranges.</param>
        private static bool IsInTable(char value, char[][] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char[] array = table[i];
                if (1 == array.Length)
                {
                    if (value == array[0])
                    {
                        return true;
                    }
                }
                else if (2 == array.Length)
                {
                    char c = array[0];
                    char c2 = array[1];
                    if (c <= value && c2 >= value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes all occurrences of the given characters.
        /// </summary>
        /// <param name="text">The text to change.</param>
        /// <param name="chars">The characters to remove.</param>
        private static void RemoveAll(StringBuilder text, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                int j = 0;
                while (j < text.Length)
                {
                    if (c == text[j])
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
        /// Removes all characters of the given table of characters and ranges.
        /// </summary>
        /// <param name="text">The text to change.</param>
        /// <param name="table">Single characters or inclusive ranges.</param>
        private static void RemoveAll(StringBuilder text, char[][] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char[] array = table[i];
                if (1 == array.Length)
                {
                    char c = array[0];
                    int j = 0;
                    while (j < text.Length)
                    {
                        if (c == text[j])
                        {
                            text.Remove(j, 1);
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
                    int k = 0;
                    while (k < text.Length)
                    {
                        if (c2 <= text[k] && c3 >= text[k])
                        {
                            text.Remove(k, 1);
                        }
                        else
                        {
                            k++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all occurrences of the given characters with their substitutes.
        /// </summary>
        /// <param name="text">The text to change.</param>
        /// <param name="chars">The characters to replace.</param>
        /// <param name="substitutes">The substitute for each character, or null to remove it.</param>
        private static void ReplaceAll(StringBuilder text, char[] chars, string[] substitutes)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                int j = 0;
                while (j < text.Length)
                {
                    if (c == text[j])
                    {
                        text.Remove(j, 1);
                        if (substitutes[i] != null)
                        {
                            text.Insert(j, substitutes[i]);
                            // Minus one because the loop does not advance after a removal; this
                            // skips past the inserted substitute so it is not rescanned, and a
                            // null substitute simply deletes.
                            j += substitutes[i].Length - 1;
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
