using System;
using System.Text;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// PackageOptions
    /// </summary>
    internal class PackageOptions
    {
        #region Methods

        /// <summary>
        /// ExtractActivator
        /// </summary>
        /// <param name="value">The text to check and clean.</param>
        /// <returns></returns>
        internal static string ExtractActivator(string value)
        {
            // Null is rejected up front. Empty text passes every check here and is returned as is,
            // unless CheckBookmark changes it.
            if (value == null)
            {
                // Message texts come from QueueTree.EditDockingPane by numeric key.
                throw new ArgumentNullException(QueueTree.EditDockingPane(504409));
            }

            StringBuilder text = new StringBuilder(value);

            // This rejection runs before RemoveChars, so handlerID characters make the whole call
            // fail rather than being silently stripped.
            if (HasChar(text, TemplateInfo.handlerID))
            {
                throw new ArgumentException(QueueTree.EditDockingPane(504420));
            }

            // Removal happens before blanking and normalization, so characters in wrapperHandle
            // never reach CheckBookmark.
            RemoveChars(text, TemplateInfo.wrapperHandle);

            int index = 0;

            while (index < text.Length)
            {
                // Blanking with a space keeps the length unchanged, so index stays aligned with
                // the text as the loop walks it.
                if (Array.IndexOf(TemplateInfo.sessionDisposed, text[index]) != -1)
                {
                    text[index] = ' ';
                }

                ++index;
            }

            // The forbidden-character checks below run on the output of CheckBookmark, not on the
            // text built so far. Whatever that call returns must still pass them, including
            // sessionDisposed, which was blanked just above.
            text = new StringBuilder(OutlineLoader.CheckBookmark(text.ToString()));

            if (HasChar(text, TemplateInfo.sessionDisposed) || HasChar(text, TemplateInfo.keywordsSet) || HasChar(text, TemplateInfo.dataList) || HasChar(text, TemplateInfo.filterToken) || HasChar(text, TemplateInfo.childReason) || HasChar(text, TemplateInfo.versionSet) || HasChar(text, TemplateInfo.handlerAvailable) || HasChar(text, TemplateInfo.activeReason) || HasChar(text, TemplateInfo.messageID))
            {
                throw new ArgumentException(QueueTree.EditDockingPane(504501));
            }

            bool hasEnclosingChars = HasChar(text, TemplateInfo.dataCount);
            bool hasConflictingChars = HasChar(text, TemplateInfo.previousSession);

            // Mixing enclosing characters (dataCount) with previousSession characters fails with
            // the same message as unbalanced enclosing characters below.
            if (hasEnclosingChars && hasConflictingChars)
            {
                throw new ArgumentException(QueueTree.EditDockingPane(504582));
            }

            if (hasEnclosingChars)
            {
                // Indexing the first and last characters is safe here because hasEnclosingChars
                // can only be true for non-empty text. Only the two ends are checked. Enclosing
                // characters in the middle are accepted as long as both ends are enclosing
                // characters too.
                if (!HasChar(text[0], TemplateInfo.dataCount) || !HasChar(text[text.Length - 1], TemplateInfo.dataCount))
                {
                    throw new ArgumentException(QueueTree.EditDockingPane(504582));
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// Determines whether the text contains any of the specified characters.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="chars">The characters to look for.</param>
        /// <returns>
        /// 	<c>true</c> if the text contains one of the characters; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasChar(StringBuilder text, char[] chars)
        {
            // Returns on the first hit. The order of chars affects only speed, not the result.
            for (int charIndex = 0; charIndex < chars.Length; ++charIndex)
            {
                char current = chars[charIndex];
                int position = 0;

                while (position < text.Length)
                {
                    if (current == text[position])
                    {
                        return true;
                    }

                    ++position;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the text contains any of the specified characters or character ranges.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ranges">The single characters or inclusive character ranges to look for.</param>
        /// <returns>
        /// 	<c>true</c> if the text contains one of the characters; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasChar(StringBuilder text, char[][] ranges)
        {
            for (int rangeIndex = 0; rangeIndex < ranges.Length; ++rangeIndex)
            {
                char[] range = ranges[rangeIndex];

                // Each entry is either one character or an inclusive pair. Entries of any other
                // length are skipped and never match.
                if (1 == range.Length)
                {
                    char first = range[0];
                    int position = 0;
                    while (position < text.Length)
                    {
                        if (first == text[position])
                        {
                            return true;
                        }

                        ++position;
                    }
                }
                else if (2 == range.Length)
                {
                    char first = range[0];
                    char last = range[1];
                    int position = 0;
                    while (position < text.Length)
                    {
                        // Both bounds are inclusive. For example, the pair {'a','c'} matches 'a',
                        // 'b' and 'c'.
                        if (first <= text[position])
                        {
                            if (last >= text[position])
                            {
                                return true;
                            }
                        }

                        ++position;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the character is one of the specified characters or character ranges.
        /// </summary>
        /// <param name="value">The character.</param>
        /// <param name="ranges">The single characters or inclusive character ranges to match.</param>
        /// <returns>
        /// 	<c>true</c> if the character matches; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasChar(char value, char[][] ranges)
        {
            for (int rangeIndex = 0; rangeIndex < ranges.Length; ++rangeIndex)
            {
                char[] range = ranges[rangeIndex];

                // Uses the same entry rules as the StringBuilder overload, applied to a single
                // character.
                if (1 == range.Length)
                {
                    if (value == range[0])
                    {
                        return true;
                    }
                }
                else if (2 == range.Length)
                {
                    char first = range[0];
                    char last = range[1];

                    if (first <= value && last >= value)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the characters.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="chars">The characters to remove.</param>
        private static void RemoveChars(StringBuilder text, char[] chars)
        {
            for (int charIndex = 0; charIndex < chars.Length; ++charIndex)
            {
                char current = chars[charIndex];
                int position = 0;

                while (position < text.Length)
                {
                    // The position does not advance after a removal, because the following
                    // character shifts into it. Runs of adjacent matches are therefore all
                    // removed. For example, "xxa" with 'x' becomes "a".
                    if (current == text[position])
                    {
                        text.Remove(position, 1);
                    }
                    else
                    {
                        ++position;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the characters and character ranges.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="ranges">The single characters or inclusive character ranges to remove.</param>
        private static void RemoveChars(StringBuilder text, char[][] ranges)
        {
            for (int rangeIndex = 0; rangeIndex < ranges.Length; ++rangeIndex)
            {
                char[] range = ranges[rangeIndex];

                if (1 == range.Length)
                {
                    char first = range[0];
                    int position = 0;
                    while (position < text.Length)
                    {
                        if (first == text[position])
                        {
                            text.Remove(position, 1);
                        }
                        else
                        {
                            ++position;
                        }
                    }
                }
                else if (2 == range.Length)
                {
                    char first = range[0];
                    char last = range[1];
                    int position = 0;
                    while (position < text.Length)
                    {
                        // The pair bounds are inclusive, and the position stays put after a
                        // removal, so consecutive characters in the range are all removed.
                        if (first <= text[position] && last >= text[position])
                        {
                            text.Remove(position, 1);
                        }
                        else
                        {
                            ++position;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the characters with character sequences.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="chars">The characters to replace.</param>
        /// <param name="replacements">The replacement for each character, or null to remove it.</param>
        private static void ReplaceChars(StringBuilder text, char[] chars, string[] replacements)
        {
            // The replacements array is indexed in parallel with chars, so it must be at least as
            // long as chars.
            for (int charIndex = 0; charIndex < chars.Length; ++charIndex)
            {
                char current = chars[charIndex];
                int position = 0;

                while (position < text.Length)
                {
                    if (current == text[position])
                    {
                        text.Remove(position, 1);

                        // A null replacement means plain removal, and the next character is then
                        // examined at the same position.
                        if (replacements[charIndex] != null)
                        {
                            text.Insert(position, replacements[charIndex]);
                            // After insertion, position points at the last inserted character,
                            // which is compared again before the loop moves on. For example,
                            // inserting "ab" at 3 leaves position at 4.
                            position += replacements[charIndex].Length - 1;
                        }
                    }
                    else
                    {
                        ++position;
                    }
                }
            }
        }

        #endregion
    }
}
