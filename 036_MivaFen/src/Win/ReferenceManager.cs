/*
 * Converts a string to a composed normal form in three passes, in the style of Unicode canonical
 * normalization. First each character is decomposed: Hangul syllables are split arithmetically
 * into jamo, and other characters are replaced through table lookups. Then runs of combining marks
 * are reordered by combining class. Finally each mark is merged into the preceding starter
 * wherever a pair composes. The work is done on one StringBuilder that is edited in place, and all
 * data comes from static tables held in other classes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Win
{
    class ReferenceManager
    {
        /// <summary>
        /// Returns input unchanged in content when nothing decomposes or composes. An empty string
        /// yields an empty string, because every loop is bounded by the length.
        /// </summary>
        internal static string FindComponent(string input)
        {
            StringBuilder composition = new StringBuilder();

            for (int index = 0; index < input.Length; index++)
            {
                char code = input[index];

                // The upper bound 0xD7AF is past the last syllable (0xAC00 + 11172 = 0xD7A4).
                // DecomposeHangul returns characters in that gap as themselves.
                if (code >= SyllableBase && code <= 0xD7AF)
                {
                    composition.Append(DecomposeHangul(code));
                }
                else
                {
                    // The returned value is not the decomposition itself but a row number into
                    // PartitionHelper.lastFont. -1 means the character has no entry and is copied
                    // as is.
                    int findHandleInList = FindDecompositionIndex(code);
                    if (findHandleInList == -1)
                        composition.Append(code);
                    else
                        composition.Append(PartitionHelper.lastFont[findHandleInList]);

                }
            }

            // Ordering must come before composition, because the blocking test below compares each
            // mark only with its left neighbour's class.
            SortCombiningMarks(composition);

            // runStart is the position of the last starter (class 0), the only character that
            // marks are composed into. prevCombiningClass is the class of the character just left
            // of index.
            int prevCombiningClass = 0;
            int runStart = 0;
            for (int index = 0; index < composition.Length; index++)
            {
                int ccc = GetCombiningClass(composition[index]);
                // A character may join the starter if nothing lies between them, or if the
                // character before it has a lower class. A mark of equal or lower class in between
                // blocks it.
                if (index > 0 && (prevCombiningClass == 0 || prevCombiningClass < ccc))
                {
                    char cprev = composition[runStart];
                    char c = composition[index];
                    int composed = ComposePair(cprev, c);
                    if (composed != -1)
                    {
                        composition[runStart] = (char)composed;
                        composition.Remove(index, 1);
                        // The character was removed, so index is stepped back and the loop's
                        // increment revisits the same position, which now holds the next
                        // character.
                        index--;
                        if (index == runStart)
                        {
                            prevCombiningClass = 0;
                        }
                        else
                        {
                            prevCombiningClass = GetCombiningClass(composition[index - 1]);
                        }
                        continue;
                    }
                }
                if (ccc == 0)
                    runStart = index;

                prevCombiningClass = ccc;
            }
            return composition.ToString();
        }

        /// <summary>
        /// Binary search over a flat array of (key, value) pairs sorted by key, with keys at even
        /// positions. The search narrows [lo, hi) until i equals lo. If that last probe misses, it
        /// returns -1.
        /// </summary>
        private static int FindDecompositionIndex(char key)
        {
            int lo = 0;
            int hi = Toolbox.lastFont.Length / 2;

            while (true)
            {
                int i = (lo + hi) / 2;
                int c = Toolbox.lastFont[i * 2];
                if (key == c)
                    return Toolbox.lastFont[i * 2 + 1];
                if (i == lo)
                    return -1;
                if (key > c)
                    lo = i;
                else
                    hi = i;
            }
        }

        /// <summary>
        /// Two-level table: the high byte picks a page row through lastPath, and the low byte
        /// indexes within it. A page entry of -1 means every character on that page has class 0.
        /// </summary>
        private static int GetCombiningClass(char key)
        {
            int page = key >> 8;
            int offset = key & 0xFF;
            int start = MenuManager.lastPath[page];

            if (start > -1)
                return MenuManager.lastFont[start, offset];
            else
                return 0;
        }

        /// <summary>
        /// Repeats passes until one makes no swap. In each pass, a nonzero-class mark that follows
        /// a higher class is moved left until it meets a class at or below its own, so starters
        /// (class 0) act as barriers.
        /// </summary>
        private static void SortCombiningMarks(StringBuilder composition)
        {
            bool allPredicatesAreSorted = false;
            while (!allPredicatesAreSorted)
            {
                allPredicatesAreSorted = true;
                int prevCombiningClass = 0;

                if (composition.Length > 0)
                    prevCombiningClass = GetCombiningClass(composition[0]);

                for (int index = 0; index < composition.Length - 1; index++)
                {
                    int ccc = GetCombiningClass(composition[index + 1]);
                    if (ccc != 0 && prevCombiningClass > ccc)
                    {
                        for (int i = index + 1; i > 0; i--)
                        {
                            if (GetCombiningClass(composition[i - 1]) <= ccc)
                                break;
                            char temp = composition[i];
                            composition[i] = composition[i - 1];
                            composition[i - 1] = temp;
                            allPredicatesAreSorted = false;
                        }
                        // The mark has moved away, so the character now at index + 1 is treated as
                        // still having the higher class for the next comparison.
                        ccc = prevCombiningClass;
                    }
                    prevCombiningClass = ccc;
                }
            }
        }

        /// <summary>
        /// Same two-level layout as GetCombiningClass. Characters whose page lies beyond rootUrl,
        /// or whose page entry is -1, get -1.
        /// </summary>
        private static int GetCompositionIndex(char key)
        {
            if (key >> 8 >= PluginProvider.rootUrl.Length)
                return -1;
            int index = PluginProvider.rootUrl[key >> 8];
            if (index == -1)
                return -1;
            return PluginProvider.urlHandle[index, key & 0xFF];
        }

        /// <summary>
        /// The composition index range sets the lookup. [handlerHandle, wrapperMap) is a first
        /// character with a single (partner, result) row in lastPath. An index of at least
        /// wrapperMap is a second character with a single (first, result) row in wrapperCount.
        /// Otherwise a first below propStoreHeader and a second in [propStoreHeader, handlerHandle)
        /// index a 2-D submap, where 0 means no composition.
        /// </summary>
        private static int ComposePair(char first, char second)
        {
            int c = ComposeHangul(first, second);
            if (c != -1)
                return c;

            int nonCombining = GetCompositionIndex(first);
            if (nonCombining >= PluginProvider.handlerHandle && nonCombining < PluginProvider.wrapperMap)
            {
                if (second == PluginProvider.lastPath[nonCombining - PluginProvider.handlerHandle, 0])
                    return PluginProvider.lastPath[nonCombining - PluginProvider.handlerHandle, 1];
                return -1;
            }

            int combining = GetCompositionIndex(second);
            if (combining >= PluginProvider.wrapperMap)
            {
                if (first == PluginProvider.wrapperCount[combining - PluginProvider.wrapperMap, 0])
                    return PluginProvider.wrapperCount[combining - PluginProvider.wrapperMap, 1];
                return -1;
            }

            if (nonCombining >= 0 && nonCombining < PluginProvider.propStoreHeader &&
                combining >= PluginProvider.propStoreHeader && combining < PluginProvider.handlerHandle)
            {
                char[] submap = PluginProvider.lastFont[nonCombining];
                if (combining - PluginProvider.propStoreHeader < submap.Length)
                {
                    char value = submap[combining - PluginProvider.propStoreHeader];
                    return value == 0 ? -1 : (int)value;
                }
            }

            return -1;
        }


        /// <summary>
        /// Example: 0xAC01 gives index 1, so leading 0x1100, vowel 0x1161 + 0, trailing 0x11A7 + 1
        /// = 0x11A8. A trailing value equal to TrailingBase means no final consonant, so only two
        /// jamo are emitted.
        /// </summary>
        private static string DecomposeHangul(char code)
        {
            int index = code - SyllableBase;

            if (index < 0 || index >= SyllableCount)
                return code.ToString();
            StringBuilder decomposed = new StringBuilder();
            int s3 = LeadingBase + (index / VowelTrailingCount);
            int v2 = VowelBase + ((index % VowelTrailingCount) / TrailingCount);

            int v1 = TrailingBase + (index % TrailingCount);


            decomposed.Append((char)s3);
            decomposed.Append((char)v2);



            if (v1 != TrailingBase)
            {
                decomposed.Append((char)v1);
            }


            return decomposed.ToString();
        }

        const int SyllableBase = 0xAC00;
        const int LeadingBase = 0x1100;
        const int VowelBase = 0x1161;
        const int TrailingBase = 0x11A7;
        const int LeadingCount = 19;
        const int VowelCount = 21;
        const int TrailingCount = 28;


        /// <summary>
        /// 588 is VowelCount × TrailingCount (21 × 28), so SyllableCount is 19 × 588 = 11172.
        /// </summary>
        static readonly int VowelTrailingCount = 588;
        static readonly int SyllableCount = LeadingCount * VowelTrailingCount;

        /// <summary>
        /// Two cases, each reversing DecomposeHangul. Leading 0x1100 plus vowel 0x1161 gives
        /// 0xAC00. A syllable with no trailing part (v % 28 == 0), such as 0xAC00, plus 0x11A8
        /// gives 0xAC00 + 1 = 0xAC01.
        /// </summary>
        private static int ComposeHangul(char first, char second)
        {
            int v1 = first - LeadingBase;
            if (0 <= v1 && v1 < LeadingCount)
            {
                int v2 = second - VowelBase;
                if (0 <= v2 && v2 < VowelCount)
                {
                    return (SyllableBase + (((v1 * VowelCount) + v2) * TrailingCount));
                }
            }

            int v = first - SyllableBase;
            if ((0 <= v && v < SyllableCount) && v % TrailingCount == 0)
            {
                int v3 = second - TrailingBase;
                if (0 <= v3 && v3 <= TrailingCount)
                {
                    return (first + v3);
                }
            }

            return -1;
        }


    }


}
