/*
 * Converts a string to a composed canonical form in the manner of Unicode normalization. Each
 * character is first decomposed, either as a Hangul syllable or through a table lookup. Combining
 * marks are then stably sorted by combining class. Finally adjacent starter–mark pairs are
 * recombined. ClonePackage runs these three passes in that order over one StringBuilder, and the
 * helpers read static tables held in other classes.
 */
using System.Text;

namespace MivaFen.Xamarin.Mac
{
    class DockingPaneLoader
    {
        /// <summary>
        /// These Hangul constants follow the Unicode syllable layout: 19 leading × 21 vowel × 28
        /// trailing (counting "none") gives 11172 syllables from 0xAC00.
        /// </summary>
        const int SyllableBase = 0xAC00;
        const int LeadingBase = 0x1100;
        const int VowelBase = 0x1161;
        const int TrailingBase = 0x11A7;
        const int LeadingCount = 19;
        const int VowelCount = 21;
        const int TrailingCount = 28;
        static readonly int VowelTrailingCount = VowelCount * TrailingCount;
        static readonly int SyllableCount = LeadingCount * VowelTrailingCount;

        /// <summary>
        /// Works on single UTF-16 units, so each half of a surrogate pair is looked up on its own.
        /// </summary>
        internal static string ClonePackage(string previousFilter)
        {
            var stringBuilder = new StringBuilder();
            int srcJamo, dstJamo;
            int i = 0;
            while (i < previousFilter.Length)
            {
                char src = previousFilter[i];
                // 0xD7AF covers the whole block, but DecomposeHangul returns characters past the
                // last syllable unchanged.
                if (src >= SyllableBase && src <= 0xD7AF)
                {
                    stringBuilder.Append(DecomposeHangul(src));
                }
                else
                {
                    int dst = FindDecomposition(src);
                    if (dst == -1)
                    {
                        stringBuilder.Append(src);
                    }
                    else
                    {
                        // The entry found here is appended as it stands and is not decomposed
                        // again.
                        stringBuilder.Append(RegistryEditor.previousFilter[dst]);
                    }
                }
                ++i;
            }
            // Composition below compares only neighbouring classes, so marks must already be in
            // class order.
            ReorderCombiningMarks(stringBuilder);
            // dstJamo is the index of the last starter and srcJamo the class of the last character
            // kept. A mark may join the starter if it directly follows it, or if its class differs
            // from the last kept mark, which after sorting means it is higher.
            srcJamo = 0;
            dstJamo = 0;
            int j = 0;
            while (j < stringBuilder.Length)
            {
                int newSrc = GetCombiningClass(stringBuilder[j]);
                bool composed = false;
                if (j > 0)
                {
                    if (srcJamo == 0 || (newSrc != 0 && srcJamo != newSrc))
                    {
                        char s1 = stringBuilder[dstJamo];
                        char s2 = stringBuilder[j];
                        int r = ComposePair(s1, s2);
                        if (r != -1)
                        {
                            stringBuilder[dstJamo] = (char)r;
                            stringBuilder.Remove(j, 1);
                            // Stepping back lets the increment revisit this index, which now holds
                            // the next unprocessed character.
                            --j;
                            if (j == dstJamo)
                            {
                                // The removed character directly followed the starter, so nothing
                                // blocks the next one.
                                srcJamo = 0;
                            }
                            else
                            {
                                srcJamo = GetCombiningClass(stringBuilder[j - 1]);
                            }
                            composed = true;
                        }
                    }
                }
                if (!composed)
                {
                    if (newSrc == 0)
                    {
                        dstJamo = j;
                    }
                    srcJamo = newSrc;
                }
                ++j;
            }
            return stringBuilder.ToString();
        }

        static int FindDecomposition(char s)
        {
            int left = 0;
            // The table holds (character, index) pairs sorted by character, so half its length is
            // the exclusive upper bound on pairs.
            int right = ToolbarLoader.previousFilter.Length / 2;
            while (true)
            {
                int m = (left + right) / 2;
                int n = ToolbarLoader.previousFilter[m * 2];
                if (s == n)
                {
                    return ToolbarLoader.previousFilter[m * 2 + 1];
                }
                // The range has shrunk to one unmatched pair, so the character has no
                // decomposition.
                if (m == left)
                {
                    return -1;
                }
                if (s > n)
                {
                    left = m;
                }
                else
                {
                    right = m;
                }
            }
        }

        static int GetCombiningClass(char c)
        {
            // The high byte picks a row of classes, and a row index of -1 gives class 0 for all
            // 256 characters in that block.
            int hi = c >> 8;
            int lo = c & 0xff;
            int idx = QueueEventArgs.firstValues[hi];
            if (idx > -1)
            {
                return QueueEventArgs.previousFilter[idx, lo];
            }
            else
            {
                return 0;
            }
        }

        static void ReorderCombiningMarks(StringBuilder stringBuilder)
        {
            // Passes repeat until one makes no swap. An out-of-order mark moves left past
            // higher-class neighbours and stops at equal or lower class, so marks never cross a
            // starter and equal classes keep their order.
            bool flag = false;
            while (!flag)
            {
                flag = true;
                int tc1, tc2, i;
                if (stringBuilder.Length > 0)
                {
                    tc1 = GetCombiningClass(stringBuilder[0]);
                }
                else
                {
                    tc1 = 0;
                }
                i = 0;
                while (i < stringBuilder.Length - 1)
                {
                    tc2 = GetCombiningClass(stringBuilder[i + 1]);
                    if (tc2 != 0 && tc1 > tc2)
                    {
                        int j;
                        for (j = i + 1; j > 0; j--)
                        {
                            if (GetCombiningClass(stringBuilder[j - 1]) <= tc2)
                            {
                                break;
                            }
                            char tmp = stringBuilder[j];
                            stringBuilder[j] = stringBuilder[j - 1];
                            stringBuilder[j - 1] = tmp;
                            flag = false;
                        }
                        // A swap always happened, so position i+1 now holds the character of class
                        // tc1.
                        tc2 = tc1;
                    }
                    tc1 = tc2;
                    i++;
                }
            }
        }

        static int GetCompositionIndex(char c)
        {
            if (c >> 8 >= MenuItemProvider.urlPosition.Length)
            {
                return -1;
            }
            int lhpos = MenuItemProvider.urlPosition[c >> 8];
            if (lhpos == -1)
            {
                return -1;
            }
            return MenuItemProvider.parentPropStore[lhpos, c & 0xff];
        }

        /// <summary>
        /// Hangul arithmetic is tried first, then index ranges. From childManager up to
        /// variableDisposed, a first character pairs with one listed second character. From
        /// variableDisposed up, a second character pairs with one listed first character.
        /// Otherwise, an index below nextPath and one in [nextPath, childManager) select a
        /// jagged-table cell where 0 means none.
        /// </summary>
        static int ComposePair(char c1, char c2)
        {
            int tmp = ComposeHangul(c1, c2);
            if (tmp != -1)
            {
                return tmp;
            }
            int j1 = GetCompositionIndex(c1);
            if (j1 >= MenuItemProvider.childManager && j1 < MenuItemProvider.variableDisposed)
            {
                if (c2 == MenuItemProvider.firstValues[j1 - MenuItemProvider.childManager, 0])
                {
                    return MenuItemProvider.firstValues[j1 - MenuItemProvider.childManager, 1];
                }
                return -1;
            }
            int j2 = GetCompositionIndex(c2);
            if (j2 >= MenuItemProvider.variableDisposed)
            {
                if (c1 == MenuItemProvider.lockHandle[j2 - MenuItemProvider.variableDisposed, 0])
                {
                    return MenuItemProvider.lockHandle[j2 - MenuItemProvider.variableDisposed, 1];
                }
                return -1;
            }
            if (j1 >= 0 && j1 < MenuItemProvider.nextPath && j2 >= MenuItemProvider.nextPath && j2 < MenuItemProvider.childManager)
            {
                char[] jseq = MenuItemProvider.previousFilter[j1];
                if (j2 - MenuItemProvider.nextPath < jseq.Length)
                {
                    char r = jseq[j2 - MenuItemProvider.nextPath];
                    if (r == 0)
                    {
                        return -1;
                    }
                    return r;
                }
            }
            return -1;
        }

        static string DecomposeHangul(char c)
        {
            // Example: 0xAC01 gives index 1, so L = 0x1100, V = 0x1161 + (1 % 588) / 28 = 0x1161
            // and T = 0x11A8. A T of 0x11A7 means no trailing jamo.
            int index = c - SyllableBase;
            if (index < 0 || index >= SyllableCount)
            {
                return c.ToString();
            }
            var result = new StringBuilder();
            int L = LeadingBase + index / VowelTrailingCount;
            int V = VowelBase + (index % VowelTrailingCount) / TrailingCount;
            int T = TrailingBase + index % TrailingCount;
            result.Append((char)L);
            result.Append((char)V);
            if (T != TrailingBase)
            {
                result.Append((char)T);
            }
            return result.ToString();
        }

        static int ComposeHangul(char c1, char c2)
        {
            // Leading plus vowel makes an LV syllable: 0x1100 with 0x1161 gives 0xAC00 + (0 × 21 +
            // 0) × 28 = 0xAC00.
            int jaso1 = c1 - LeadingBase;
            int jaso2;
            if (0 <= jaso1)
            {
                if (jaso1 < LeadingCount)
                {
                    jaso2 = c2 - VowelBase;
                    if (0 <= jaso2 && jaso2 < VowelCount)
                    {
                        return SyllableBase + (jaso1 * VowelCount + jaso2) * TrailingCount;
                    }
                }
            }
            // Only an LV syllable, whose index is a multiple of 28, takes a trailing offset:
            // 0xAC00 with 0x11A8 gives 0xAC01.
            jaso1 = c1 - SyllableBase;
            if (0 <= jaso1 && jaso1 < SyllableCount && jaso1 % TrailingCount == 0)
            {
                jaso2 = c2 - TrailingBase;
                if (0 <= jaso2 && jaso2 <= TrailingCount)
                {
                    return c1 + jaso2;
                }
            }
            return -1;
        }
    }
}
