/*
 * Rewrites a string into Unicode canonical composed form (NFC). RegisterAssembly first decomposes
 * each char: Hangul syllables are split by arithmetic, and other chars by table lookup. It then
 * sorts runs of combining marks into ascending combining-class order, and finally merges
 * starter–mark pairs back into precomposed chars. The lookups read static tables on NodeInfo,
 * AssistantType, PackageCollection and DockingPaneService; apart from those tables, all state is
 * local to each call. Work is done per UTF-16 char, so the two halves of a surrogate pair are
 * handled as separate units.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class DeploymentOptions
    {
        #region Source

        /// <summary>
        /// These are the Hangul constants from the Unicode algorithm: 19 leading consonants, 21
        /// vowels and 28 trailing slots, where slot 0 means no trailing consonant. So
        /// VowelTrailCount is 588 and SyllableCount is 11172, spanning 0xAC00 to 0xD7A3.
        /// </summary>
        private const int SyllableBase = 0xAC00;
        private const int LeadBase = 0x1100;
        private const int VowelBase = 0x1161;
        private const int TrailBase = 0x11A7;
        private const int LeadCount = 19;
        private const int VowelCount = 21;
        private const int TrailCount = 28;
        private static readonly int VowelTrailCount = VowelCount * TrailCount;
        private static readonly int SyllableCount = LeadCount * VowelTrailCount;

        internal static string RegisterAssembly(string text)
        {
            StringBuilder result = new StringBuilder();
            int lastClass, starter;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                // The range check reaches 0xD7AF, past the last syllable 0xD7A3; DecomposeHangul
                // returns chars in that gap unchanged.
                if (ch >= SyllableBase && ch <= 0xD7AF)
                {
                    result.Append(DecomposeHangul(ch));
                    continue;
                }
                // A result of -1 means the char has no decomposition and is copied as is;
                // otherwise the index selects a replacement string.
                int index = FindDecompositionIndex(ch);
                if (index == -1)
                {
                    result.Append(ch);
                }
                else
                {
                    result.Append(NodeInfo.previousOutput[index]);
                }
            }
            // Marks must be in canonical order before composition, because the composition pass
            // only looks back to the last starter.
            ReorderCombiningMarks(result);
            // starter is the position of the last class-0 char and lastClass is the class of the
            // char just before i. A char is tried against the starter when the previous class is 0
            // or differs from its own.
            lastClass = 0;
            starter = 0;
            for (int i = 0; i < result.Length; i++)
            {
                int combiningClass = GetCombiningClass(result[i]);
                if (i > 0)
                {
                    if (lastClass == 0 || lastClass != combiningClass)
                    {
                        char first = result[starter];
                        char second = result[i];
                        int composite = Compose(first, second);
                        if (composite != -1)
                        {
                            // On success the composite replaces the starter and the mark is
                            // removed. i is stepped back so the loop's increment revisits the char
                            // that shifted into position i. lastClass is then recomputed from the
                            // new predecessor, or set to 0 when that predecessor is the starter
                            // itself.
                            result[starter] = (char)composite;
                            result.Remove(i, 1);
                            i--;
                            if (i == starter)
                            {
                                lastClass = 0;
                                continue;
                            }
                            lastClass = GetCombiningClass(result[i - 1]);
                            continue;
                        }
                    }
                }
                // A char that did not combine becomes the new starter if its class is 0, so later
                // marks can no longer combine with the old starter.
                if (combiningClass == 0)
                {
                    starter = i;
                }
                lastClass = combiningClass;
            }
            return result.ToString();
        }

        /// <summary>
        /// Runs a binary search over a flat array of key/value pairs sorted by key, where pair k
        /// sits at 2k and 2k+1. It returns the value for ch, or -1 once the window narrows so that
        /// middle equals low without a match.
        /// </summary>
        private static int FindDecompositionIndex(char ch)
        {
            int low = 0;
            int high = AssistantType.previousOutput.Length / 2;
            while (true)
            {
                int middle = (low + high) / 2;
                int key = AssistantType.previousOutput[middle * 2];
                if (ch == key)
                {
                    return AssistantType.previousOutput[(middle * 2) + 1];
                }
                else if (middle == low)
                {
                    return -1;
                }
                else if (ch > key)
                {
                    low = middle;
                }
                else
                {
                    high = middle;
                }
            }
        }



        /// <summary>
        /// Uses a two-level lookup: the high byte of ch picks a page row, and -1 there means class
        /// 0 for the whole page. The low byte then picks the column; for example, U+0301 has page 3
        /// and offset 1.
        /// </summary>
        private static int GetCombiningClass(char ch)
        {
            int page = ch >> 8;
            int offset = ch & 0xff;
            int pageIndex = PackageCollection.activeLock[page];
            if (pageIndex > -1)
            {
                return PackageCollection.previousOutput[pageIndex, offset];
            }
            return 0;
        }



        /// <summary>
        /// Repeats passes until one makes no swap. When a nonzero-class char follows a char of
        /// higher class, it moves left past every char whose class exceeds its own. It stops at any
        /// char of lower or equal class, so starters are never crossed and equal classes keep their
        /// order. Example: classes 0, 230, 220 become 0, 220, 230.
        /// </summary>
        private static void ReorderCombiningMarks(StringBuilder text)
        {
            bool sorted = false;
            while (!sorted)
            {
                sorted = true;
                int previousClass = 0;
                if (text.Length > 0)
                {
                    previousClass = GetCombiningClass(text[0]);
                }
                for (int i = 0; i < text.Length - 1; i++)
                {
                    int currentClass = GetCombiningClass(text[i + 1]);
                    if (currentClass != 0)
                    {
                        if (previousClass > currentClass)
                        {
                            for (int j = i + 1; j > 0; j--)
                            {
                                if (GetCombiningClass(text[j - 1]) <= currentClass)
                                {
                                    break;
                                }
                                char swap = text[j];
                                text[j] = text[j - 1];
                                text[j - 1] = swap;
                                sorted = false;
                            }
                            // After the move, position i+1 holds the displaced higher-class char,
                            // so its class becomes previousClass for the next comparison.
                            currentClass = previousClass;
                        }
                    }
                    previousClass = currentClass;
                }
            }
        }

        /// <summary>
        /// Maps ch to a composition index through a page table, as GetCombiningClass does. It
        /// returns -1 when the high byte lies beyond the table or the page has no row.
        /// </summary>
        private static int GetCompositionIndex(char ch)
        {
            if ((ch >> 8) >= DockingPaneService.lastPath.Length)
            {
                return -1;
            }
            int pageIndex = DockingPaneService.lastPath[ch >> 8];
            if (pageIndex == -1)
            {
                return -1;
            }
            return DockingPaneService.childGenerator[pageIndex, ch & 0xff];
        }

        /// <summary>
        /// Hangul pairs are tried first by arithmetic. Otherwise the indices fall into ranges.
        /// Indices in [rootSession, nextCategory) are first chars with a single partner listed in
        /// activeLock. Indices from nextCategory up are second chars with a single partner in
        /// lastNames. A first index below firstColor, paired with a second index in [firstColor,
        /// rootSession), selects a matrix cell where 0 means no composite.
        /// </summary>
        private static int Compose(char first, char second)
        {
            int hangul = ComposeHangul(first, second);
            if (hangul != -1)
            {
                return hangul;
            }
            int firstIndex = GetCompositionIndex(first);
            if (firstIndex >= DockingPaneService.rootSession && firstIndex < DockingPaneService.nextCategory)
            {
                if (second == DockingPaneService.activeLock[firstIndex - DockingPaneService.rootSession, 0])
                {
                    return DockingPaneService.activeLock[firstIndex - DockingPaneService.rootSession, 1];
                }
                return -1;
            }
            int secondIndex = GetCompositionIndex(second);
            if (secondIndex >= DockingPaneService.nextCategory)
            {
                if (first == DockingPaneService.lastNames[secondIndex - DockingPaneService.nextCategory, 0])
                {
                    return DockingPaneService.lastNames[secondIndex - DockingPaneService.nextCategory, 1];
                }
                return -1;
            }
            if (firstIndex >= 0 && firstIndex < DockingPaneService.firstColor && secondIndex >= DockingPaneService.firstColor && secondIndex < DockingPaneService.rootSession)
            {
                char[] row = DockingPaneService.previousOutput[firstIndex];

                if ((secondIndex - DockingPaneService.firstColor) < row.Length)
                {
                    char composite = row[secondIndex - DockingPaneService.firstColor];
                    if (composite == 0)
                    {
                        return -1;
                    }
                    return (int)composite;
                }
            }
            return -1;
        }



        /// <summary>
        /// Example: 0xAC01 gives index 1, so the lead is 0x1100, the vowel is 0x1161 + 1/28 =
        /// 0x1161, and the trail is 0x11A7 + 1 = 0x11A8. A trail equal to TrailBase means no
        /// trailing consonant and is omitted.
        /// </summary>
        private static string DecomposeHangul(char ch)
        {
            int syllableIndex = ch - SyllableBase;
            if (syllableIndex < 0 || syllableIndex >= SyllableCount)
            {
                return ch.ToString();
            }
            var result = new StringBuilder();
            int lead = LeadBase + (syllableIndex / VowelTrailCount);
            int vowel = VowelBase + ((syllableIndex % VowelTrailCount) / TrailCount);
            int trail = TrailBase + (syllableIndex % TrailCount);
            result.Append((char)lead);
            result.Append((char)vowel);
            if (trail != TrailBase)
            {
                result.Append((char)trail);
            }
            return result.ToString();
        }


        /// <summary>
        /// Covers two cases. A leading consonant plus a vowel gives an LV syllable: 0x1100 with
        /// 0x1161 gives 0xAC00. An LV syllable (index divisible by 28, so no trail yet) plus a
        /// trailing consonant adds the trail index: 0xAC00 with 0x11A8 gives 0xAC01. A trailIndex
        /// of 0 is rejected because TrailBase itself is not a trailing consonant.
        /// </summary>
        private static int ComposeHangul(char first, char second)
        {
            int leadIndex = first - LeadBase;
            if (0 <= leadIndex)
            {
                if (leadIndex < LeadCount)
                {
                    int vowelIndex = second - VowelBase;
                    if (0 <= vowelIndex && vowelIndex < VowelCount)
                    {
                        return SyllableBase + (((leadIndex * VowelCount) + vowelIndex) * TrailCount);
                    }
                }
            }
            int syllableIndex = first - SyllableBase;
            if (0 <= syllableIndex && syllableIndex < SyllableCount && syllableIndex % TrailCount == 0)
            {
                int trailIndex = second - TrailBase;
                if (0 < trailIndex && trailIndex < TrailCount)
                {
                    return (first + trailIndex);
                }
            }
            return -1;
        }

        #endregion
    }
}
