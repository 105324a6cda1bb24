/*
 * Normalizes Unicode text in three passes. First it decomposes each character: Hangul syllables by
 * arithmetic, all others through a binary-searched pair table. Next, ReorderMarks sorts each run
 * of combining marks by combining class. Finally, a composition pass merges each class-0 starter
 * with the following characters that ComposePair can combine with it.
 */
namespace MivaFen.Wpf
{
    using System.Text;

    internal class ImageSite
    {
        private const int SBase = 44032;
        private const int LBase = 4352;
        private const int VBase = 4449;
        private const int TBase = 4519;
        private const int LCount = 19;
        private const int VCount = 21;
        private const int TCount = 28;
        /// <summary>
        /// Hangul arithmetic: NCount = VCount * TCount = 21 * 28 = 588, and SCount = 19 * 588 =
        /// 11172 syllables counted from SBase.
        /// </summary>
        private static readonly int NCount = 588;
        private static readonly int SCount = 19 * NCount;

        internal static string Build(string text)
        {
            var builder = new StringBuilder();
            int decomposition;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                // 0xd7af lies past the last syllable, SBase + SCount - 1 = 0xd7a3; DecomposeHangul
                // returns 0xd7a4-0xd7af unchanged, and they skip the table lookup.
                if ((ch >= SBase) && (ch <= 0xd7af))
                {
                    builder.Append(DecomposeHangul(ch));
                    continue;
                }
                if ((decomposition = FindDecomposition(ch)) == -1)
                {
                    builder.Append(ch);
                    continue;
                }
                builder.Append(PageService.valuesEnabled[decomposition]);
            }
            ReorderMarks(builder);
            // starter holds the index of the last class-0 character, the one that later characters
            // merge into; it starts at 0 even when the first character is a mark.
            int lastClass = 0;
            int starter = 0;
            for (int j = 0; j < builder.Length; j++)
            {
                int combiningClass = GetCombiningClass(builder[j]);
                // A character is tried against the starter when it directly follows a class-0
                // character or when its class differs from the previous character's.
                if ((j > 0) && ((lastClass == 0) || (lastClass != combiningClass)))
                {
                    int composite = ComposePair(builder[starter], builder[j]);
                    if (composite != -1)
                    {
                        builder[starter] = (char)composite;
                        // After a merge, position j is removed and j is decremented, so the loop
                        // revisits that slot, which now holds the next character. lastClass is
                        // then taken from the new left neighbour, or reset to 0 when that
                        // neighbour is the starter.
                        builder.Remove(j, 1);
                        j--;
                        if (j == starter)
                        {
                            lastClass = 0;
                            continue;
                        }
                        lastClass = GetCombiningClass(builder[j - 1]);
                        continue;
                    }
                }
                if (combiningClass == 0)
                {
                    starter = j;
                }
                lastClass = combiningClass;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Binary search over DiskStack.valuesEnabled, read as (key, index) pairs that must be
        /// sorted by key; the index found selects a string in PageService.valuesEnabled. The search
        /// returns -1 once the window shrinks to a single pair whose key doesn't match.
        /// </summary>
        private static int FindDecomposition(char ch)
        {
            int low = 0;
            int high = DiskStack.valuesEnabled.Length / 2;
            while (true)
            {
                int middle = (low + high) / 2;
                int key = DiskStack.valuesEnabled[middle * 2];
                if (ch == key)
                {
                    return DiskStack.valuesEnabled[(middle * 2) + 1];
                }
                if (middle == low)
                {
                    return -1;
                }
                if (ch > key)
                {
                    low = middle;
                    continue;
                }
                high = middle;
            }
        }

        /// <summary>
        /// Two-level lookup: the high byte picks a row through BuilderOptions.optionsCollection,
        /// where -1 means class 0 for the whole block, and the low byte picks the column.
        /// optionsCollection needs an entry for every high byte from 0 to 255.
        /// </summary>
        private static int GetCombiningClass(char ch)
        {
            int index = ch >> 8;
            int offset = ch & 0xff;
            int row = BuilderOptions.optionsCollection[index];
            if (row > -1)
            {
                return BuilderOptions.valuesEnabled[row, offset];
            }
            return 0;
        }

        /// <summary>
        /// Stably sorts each run of nonzero-class characters by class, moving a character left past
        /// every neighbour with a higher class; class-0 characters never move and mark the run
        /// boundaries. Passes repeat until one makes no swap, so [0, 230, 220] becomes [0, 220,
        /// 230].
        /// </summary>
        private static void ReorderMarks(StringBuilder builder)
        {
            bool sorted = false;
            while (!sorted)
            {
                sorted = true;
                int previousClass = 0;
                if (builder.Length > 0)
                {
                    previousClass = GetCombiningClass(builder[0]);
                }
                for (int i = 0; i < builder.Length - 1; i++)
                {
                    int currentClass = GetCombiningClass(builder[i + 1]);
                    if ((currentClass != 0) && (previousClass > currentClass))
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (GetCombiningClass(builder[j - 1]) <= currentClass)
                            {
                                break;
                            }
                            char ch = builder[j];
                            builder[j] = builder[j - 1];
                            builder[j - 1] = ch;
                            sorted = false;
                        }
                        // The character now at i + 1 is the one shifted right, whose class is
                        // previousClass, so it becomes the reference for the next comparison.
                        currentClass = previousClass;
                    }
                    previousClass = currentClass;
                }
            }
        }

        /// <summary>
        /// Same two-level lookup as GetCombiningClass, except that a high byte beyond
        /// ActivitySet.colorHandle, or a -1 row, gives -1.
        /// </summary>
        private static int GetCompositionIndex(char ch)
        {
            if ((ch >> 8) >= ActivitySet.colorHandle.Length)
            {
                return -1;
            }
            int row = ActivitySet.colorHandle[ch >> 8];
            if (row == -1)
            {
                return -1;
            }
            return ActivitySet.fontInitialized[row, ch & 0xff];
        }

        /// <summary>
        /// Tries Hangul first, then three bands of GetCompositionIndex. A first character in
        /// [firstId, parentFilter) combines only with its one stored second. A second at or above
        /// parentFilter combines only with its one stored first. Otherwise, a first in [0,
        /// currentLog) and a second in [currentLog, firstId) index the jagged table, where 0 means
        /// no composite.
        /// </summary>
        private static int ComposePair(char first, char second)
        {
            int hangul = ComposeHangul(first, second);
            if (hangul != -1)
            {
                return hangul;
            }
            int firstIndex = GetCompositionIndex(first);
            if ((firstIndex >= ActivitySet.firstId) && (firstIndex < ActivitySet.parentFilter))
            {
                if (second == ActivitySet.optionsCollection[firstIndex - ActivitySet.firstId, 0])
                {
                    return ActivitySet.optionsCollection[firstIndex - ActivitySet.firstId, 1];
                }
                return -1;
            }
            int secondIndex = GetCompositionIndex(second);
            if (secondIndex >= ActivitySet.parentFilter)
            {
                if (first == ActivitySet.currentMessage[secondIndex - ActivitySet.parentFilter, 0])
                {
                    return ActivitySet.currentMessage[secondIndex - ActivitySet.parentFilter, 1];
                }
                return -1;
            }
            if (((firstIndex >= 0) && (firstIndex < ActivitySet.currentLog)) && ((secondIndex >= ActivitySet.currentLog) && (secondIndex < ActivitySet.firstId)))
            {
                char[] chArray = ActivitySet.valuesEnabled[firstIndex];
                if ((secondIndex - ActivitySet.currentLog) < chArray.Length)
                {
                    char ch = chArray[secondIndex - ActivitySet.currentLog];
                    if (ch == 0)
                    {
                        return -1;
                    }
                    return ch;
                }
            }
            return -1;
        }

        /// <summary>
        /// Splits a syllable into leading, vowel and optional trailing jamo: 44033 has index 1 and
        /// gives 4352, 4449 and 4520. A trailing value equal to TBase means there is none, so it
        /// isn't appended.
        /// </summary>
        private static string DecomposeHangul(char ch)
        {
            int index = ch - SBase;
            if ((index < 0) || (index >= SCount))
            {
                return ch.ToString();
            }
            var builder = new StringBuilder();
            int leading = LBase + (index / NCount);
            int vowel = VBase + ((index % NCount) / TCount);
            int trailing = TBase + (index % TCount);
            builder.Append((char)leading);
            builder.Append((char)vowel);
            if (trailing != TBase)
            {
                builder.Append((char)trailing);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Joins a leading jamo and a vowel into a syllable (4352 and 4449 give 44032). It also
        /// adds a trailing jamo to a syllable that has none, meaning its index is a multiple of 28
        /// (44032 and 4520 give 44033).
        /// </summary>
        private static int ComposeHangul(char first, char second)
        {
            int leadingIndex = first - LBase;
            if (0 <= leadingIndex)
            {
                if (leadingIndex < LCount)
                {
                    int vowelIndex = second - VBase;
                    if ((0 <= vowelIndex) && (vowelIndex < VCount))
                    {
                        return SBase + (((leadingIndex * VCount) + vowelIndex) * TCount);
                    }
                }
            }
            int syllableIndex = first - SBase;
            if (((0 <= syllableIndex) && (syllableIndex < SCount)) && ((syllableIndex % TCount) == 0))
            {
                int trailingIndex = second - TBase;
                if ((0 <= trailingIndex) && (trailingIndex <= TCount))
                {
                    return first + trailingIndex;
                }
            }
            return -1;
        }
    }
}
