/*
 * Validates and rewrites a string in fixed order. It first rejects one character set, strips a
 * second, turns a third into spaces and passes the result through VectorOptions.FindConnection. It
 * then rejects the output if several further sets remain, if two range sets appear together, or if
 * the first range set is present but does not start and end the string. Private helpers test or
 * delete characters given either as flat arrays or as range tables, where a one-element entry
 * matches one character and a two-element entry matches an inclusive span.
 */
using System;
using System.Text;

namespace MivaFen.Mono
{
    internal class BuilderAttribute
    {
        /// <summary>
        /// All edits happen on a StringBuilder copy, so the caller's string is never changed. Every
        /// failure throws ArgumentNullException or ArgumentException.
        /// </summary>
        internal static string RebuildXmlFile(string wrapper)
        {
            bool hasExclusiveChars;
            if (wrapper == null)
            {
                throw new ArgumentNullException(BookmarkList.ProcessBookmark(504102));
            }

            StringBuilder builder = new StringBuilder(wrapper);
            // This check runs before any removal or mapping, so it tests the caller's raw
            // characters.
            if (BuilderAttribute.ContainsAny(builder, ContextOptions.wrapper))
            {
                throw new ArgumentException(BookmarkList.ProcessBookmark(504113));
            }
            // Deletion runs before the space mapping, so a character listed in both sets is
            // removed rather than turned into a space.
            BuilderAttribute.RemoveAll(builder, ContextOptions.pathEnabled);
            int i = 0;
            // Each matching character is overwritten in place, so the length stays the same
            // through this loop.
            while (i < builder.Length)
            {
                if (Array.IndexOf<char>(ContextOptions.nodeToken, builder[i]) != -1)
                {
                    builder[i] = ' ';
                }
                i++;
            }
            // The builder is replaced with FindConnection's output, so every later check tests
            // that output and not the mapped text.
            builder = new StringBuilder(VectorOptions.FindConnection(builder.ToString()));

            // Any hit in any of these sets throws the same exception. nodeToken is tested again
            // because FindConnection's output has not been checked for it.
            if (BuilderAttribute.ContainsAny(builder, ContextOptions.nodeToken) || BuilderAttribute.ContainsAny(builder, ContextOptions.lineInitialized) || (BuilderAttribute.ContainsAny(builder, ContextOptions.firstQuery) || (BuilderAttribute.ContainsAny(builder, ContextOptions.versionAvailable) || BuilderAttribute.ContainsAny(builder, ContextOptions.userDataID) || (BuilderAttribute.ContainsAny(builder, ContextOptions.lineCollection) || (BuilderAttribute.ContainsAny(builder, ContextOptions.sessionHandle) || (BuilderAttribute.ContainsAny(builder, ContextOptions.propStoreInitialized) || BuilderAttribute.ContainsAny(builder, ContextOptions.dataCache)))))))
            {
                throw new ArgumentException(BookmarkList.ProcessBookmark(504194));
            }
            bool hasBoundaryChars = BuilderAttribute.ContainsAny(builder, ContextOptions.addressCache);
            hasExclusiveChars = BuilderAttribute.ContainsAny(builder, ContextOptions.messageMap);
            // Both flags are computed first, so a string holding characters from both range sets
            // is rejected.
            if (hasBoundaryChars & hasExclusiveChars)
            {
                throw new ArgumentException(BookmarkList.ProcessBookmark(504275));
            }
            // If the first range set appears anywhere, the first and last characters must both
            // belong to it. For example, "xAx", with only A in the set, throws. builder[0] cannot
            // fail here because a true hasBoundaryChars means at least one character exists.
            if (hasBoundaryChars && (!BuilderAttribute.IsInAny(builder[0], ContextOptions.addressCache) || !BuilderAttribute.IsInAny(builder[builder.Length - 1], ContextOptions.addressCache)))
            {
                throw new ArgumentException(BookmarkList.ProcessBookmark(504275));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns true on the first array character found anywhere in text. An empty array or
        /// empty text gives false.
        /// </summary>
        private static bool ContainsAny(StringBuilder text, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char current = chars[i];
                int j = 0;
                while (j < text.Length)
                {
                    if (current == text[j])
                    {
                        return true;
                    }
                    j++;
                }
            }
            return false;
        }

        /// <summary>
        /// One-element entries match exactly, and two-element entries match inclusively from low to
        /// high. Entries of any other length are skipped and never match.
        /// </summary>
        private static bool ContainsAny(StringBuilder text, char[][] ranges)
        {
            bool result;
            for (int i = 0; i < ranges.Length; i++)
            {
                char[] range = ranges[i];
                if (1 == range.Length)
                {
                    char single = range[0];
                    int j = 0;
                    while (j < text.Length)
                    {
                        if (single == text[j])
                        {
                            result = true;
                            return result;
                        }
                        j++;
                    }
                }
                else if (2 == range.Length)
                {
                    char low = range[0];
                    char high = range[1];
                    int j = 0;
                    while (j < text.Length)
                    {
                        if (low <= text[j] && high >= text[j])
                        {
                            result = true;
                            return result;
                        }
                        j++;
                    }
                }
            }
            result = false;
            return result;
        }

        /// <summary>
        /// Tests one character with the same one- or two-element entry rules as the range-table
        /// ContainsAny.
        /// </summary>
        private static bool IsInAny(char value, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                char[] range = ranges[i];
                if (1 == range.Length)
                {
                    if (value == range[0])
                    {
                        return true;
                    }
                }
                else if (2 == range.Length)
                {
                    char low = range[0];
                    char high = range[1];
                    if (low <= value && high >= value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// After a Remove, j is not advanced because the next character has shifted into position
        /// j. This way adjacent duplicates such as "xx" are both deleted.
        /// </summary>
        private static void RemoveAll(StringBuilder text, char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                char current = chars[i];
                int j = 0;
                while (j < text.Length)
                {
                    if (current == text[j])
                    {
                        text.Remove(j, 1);
                        continue;
                    }
                    j++;
                }
            }
        }

        /// <summary>
        /// Uses the same deletion loop as the flat overload, with range-table matching. For
        /// example, an entry {'a','c'} removes every a, b and c.
        /// </summary>
        private static void RemoveAll(StringBuilder text, char[][] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                char[] range = ranges[i];
                if (1 == range.Length)
                {
                    char single = range[0];
                    int j = 0;
                    while (j < text.Length)
                    {
                        if (single == text[j])
                        {
                            text.Remove(j, 1);
                            continue;
                        }
                        j++;
                    }
                }
                else if (2 == range.Length)
                {
                    char low = range[0];
                    char high = range[1];
                    int j = 0;
                    while (j < text.Length)
                    {
                        if (low <= text[j] && high >= text[j])
                        {
                            text.Remove(j, 1);
                            continue;
                        }
                        j++;
                    }
                }
            }
        }
    }
}
