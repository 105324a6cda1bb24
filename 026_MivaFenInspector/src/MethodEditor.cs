/*
 * Searches and edits a StringBuilder in place against sets of characters, given either as a flat
 * array or as ranges. In a range list, a one-element array matches that single character, a
 * two-element array matches an inclusive span from low to high, and arrays of any other length are
 * skipped. The search methods return true on the first hit, and the edit methods make one full
 * pass over the builder for each character or range. Because of that order, later passes see text
 * changed by earlier ones. No state is shared between calls.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    internal class MethodEditor
    {
        public MethodEditor()
        {
        }

        /// <summary>
        /// The outer loop runs over the characters and the inner loop over the text, so the cost is
        /// their product. If either input is empty, the result is false.
        /// </summary>
        private static Boolean ContainsAny(StringBuilder text, Char[] chars)
        {
            for (int charIndex = 0; charIndex < chars.Length; charIndex += 1)
            {
                char current = chars[charIndex];
                for (int position = 0; position < text.Length; position += 1)
                {
                    if (current == text[position])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static Boolean ContainsAny(StringBuilder text, Char[][] ranges)
        {
            for (int rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex += 1)
            {
                char[] range = ranges[rangeIndex];
                // For example, {'x'} matches only 'x', while {'a','z'} matches 'm' because 'a' <=
                // 'm' <= 'z'.
                if (1 == range.Length)
                {
                    char single = range[0];
                    for (int position = 0; position < text.Length; position += 1)
                    {
                        if (single == text[position])
                        {
                            return true;
                        }
                    }
                }
                else if (2 == range.Length)
                {
                    char low = range[0];
                    char high = range[1];
                    for (int position = 0; position < text.Length; position += 1)
                    {
                        // Both bounds are inclusive, and a span whose low is above its high
                        // matches nothing.
                        if (low <= text[position] && text[position] <= high)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same range rules as the StringBuilder overload, but to one character.
        /// </summary>
        private static Boolean ContainsAny(char value, Char[][] ranges)
        {
            for (int rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex += 1)
            {
                char[] range = ranges[rangeIndex];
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
                    if (low <= value && value <= high)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void RemoveAll(StringBuilder text, Char[] chars)
        {
            for (int charIndex = 0; charIndex < chars.Length; charIndex += 1)
            {
                char current = chars[charIndex];
                int position = 0;
                while (position < text.Length)
                {
                    // Position is not advanced after a removal, because the next character shifts
                    // into the same index. For example, removing 'a' from "aab" deletes at index 0
                    // twice and leaves "b"; advancing would have skipped the second 'a'.
                    if (current == text[position])
                    {
                        var removed = text.Remove(position, 1);
                    }
                    else
                    {
                        position += 1;
                    }
                }
            }
        }

        private static void RemoveAll(StringBuilder text, char[][] ranges)
        {
            for (int rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex += 1)
            {
                char[] range = ranges[rangeIndex];
                if (1 == range.Length)
                {
                    char single = range[0];
                    int position = 0;
                    while (position < text.Length)
                    {
                        if (single == text[position])
                        {
                            // Stays at the same index after removing, as in the flat-array
                            // overload.
                            var removed = text.Remove(position, 1);
                        }
                        else
                        {
                            position += 1;
                        }
                    }
                }
                else if (2 == range.Length)
                {
                    char low = range[0];
                    char high = range[1];
                    int position = 0;
                    while (position < text.Length)
                    {
                        if (low <= text[position] && text[position] <= high)
                        {
                            // Does not advance here, so adjacent characters in the span are all
                            // removed.
                            var removed = text.Remove(position, 1);
                        }
                        else
                        {
                            position += 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replacements are looked up by the same index as chars, so the array must be at least as
        /// long as chars. A null entry deletes the character without inserting anything.
        /// </summary>
        private static void ReplaceAll(StringBuilder text, char[] chars, string[] replacements)
        {
            for (int charIndex = 0; charIndex < chars.Length; charIndex += 1)
            {
                char current = chars[charIndex];
                int position = 0;
                while (position < text.Length)
                {
                    if (current == text[position])
                    {
                        var removed = text.Remove(position, 1);
                        if (null != replacements[charIndex])
                        {
                            var inserted = text.Insert(position, replacements[charIndex]);
                            // Skips past the inserted text so this pass never rescans its own
                            // output. For example, replacing 'a' with "aa" in "a" yields "aa" and
                            // stops rather than looping. A later pass for another character does
                            // scan the inserted text.
                            position += replacements[charIndex].Length;
                        }
                    }
                    else
                    {
                        // Only unmatched characters move the cursor by one.
                        position += 1;
                    }
                }
            }
        }
    }
}
