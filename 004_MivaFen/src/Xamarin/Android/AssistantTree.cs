/*
 * Converts a string to Unicode composed form (NFC) in three passes. It decomposes each character
 * through Hangul arithmetic or a lookup table, sorts runs of combining marks by combining class,
 * and then recomposes marks onto the nearest preceding starter. Combining classes, decompositions
 * and composition pairs come from static tables that are indexed through page/offset lookups on
 * the character's high and low byte. One StringBuilder is edited in place by the reorder and
 * compose passes.
 */
using System.Collections.Generic;
using System.Text;
namespace MivaFen.Xamarin.Android
{
    internal class AssistantTree
    {
        /// <summary>
        /// These are the standard Unicode Hangul bases, U+AC00 for syllables and U+1100, U+1161 and
        /// U+11A7 for lead, vowel and trail jamo; a trail offset of 0 means no trailing consonant.
        /// </summary>
        private const int SyllableBase = '가';
        private const int LeadBase = 4352;
        private const int VowelBase = 4449;
        private const int TrailBase = 4519;
        private const int LeadCount = 19;
        private const int VowelCount = 21;
        private const int TrailCount = 28;
        /// <summary>
        /// 21 × 28 = 588 syllables share each lead consonant, and 19 × 588 = 11172 is the whole
        /// syllable block.
        /// </summary>
        private static readonly int BlockCount = VowelCount * TrailCount;
        private static readonly int SyllableCount = LeadCount * BlockCount;
        internal static string RemoveStream(string text)
        {
            System.Text.StringBuilder result = new StringBuilder();
            int lastClass, starterIndex;
            for (int index = 0; index < text.Length; index++)
            {
                char ch = text[index];
                // Characters from U+AC00 to U+D7AF go to Hangul arithmetic. The few above the last
                // syllable come back unchanged from DecomposeSyllable.
                if (ch >= '가')
                {
                    if (ch <= '\uD7AF')
                    {
                        result.Append(DecomposeSyllable(ch));
                        continue;
                    }
                }
                // A result of -1 means the character has no decomposition and is kept as is;
                // otherwise the result indexes the decomposition table.
                int decomposition = FindDecomposition(ch);
                if (decomposition == (-1))
                    result.Append(ch);
                else
                    result.Append(ServerToken.versionCache[decomposition]);
            }

            // Marks must be in canonical order before composing, or a pair separated by a mark of
            // a different class would be judged wrongly.
            ReorderMarks(result);
            lastClass = 0;
            starterIndex = 0;
            for (int position = 0; position < result.Length; position++)
            {
                int currentClass = GetCombiningClass(result[position]);
                if (position > 0)
                {
                    // A character may join the starter when nothing lies between them (lastClass
                    // 0) or when the mark just before it has a different class.
                    if (lastClass == 0 || lastClass != currentClass)
                    {
                        char starter = result[starterIndex];
                        char current = result[position];
                        int composed = ComposePair(starter, current);
                        if (composed != (-1))
                        {
                            result[starterIndex] = (char)composed;
                            // Deleting the absorbed character and stepping back makes the loop's
                            // increment revisit the same index, which now holds the next
                            // character.
                            result.Remove(position, 1);
                            position--;
                            // With nothing left between starter and position, the next character
                            // is adjacent to the starter again, so no mark blocks it.
                            if (position == starterIndex)
                            {
                                lastClass = 0;
                                continue;
                            }

                            lastClass = GetCombiningClass(result[position]);
                            continue;
                        }
                    }
                }

                if (currentClass == 0)
                    starterIndex = position;
                lastClass = currentClass;
            }

            return result.ToString();
        }

        /// <summary>
        /// Binary search over a flat table of (key, value) pairs sorted by key. The search stops
        /// with -1 once the range narrows to one pair without a match.
        /// </summary>
        private static int FindDecomposition(char ch)
        {
            int low = 0;
            int high = DeploymentDictionary.versionCache.Length / 2;
            while (true)
            {
                int middle = (low + high) / 2;
                int key = DeploymentDictionary.versionCache[middle * 2];
                if (ch == key)
                    return DeploymentDictionary.versionCache[middle * 2 + 1];
                if (middle == low)
                    return -1;
                if (ch > key)
                    low = middle;
                else
                    high = middle;
            }
        }

        /// <summary>
        /// Two-level lookup: the high byte selects a row and the low byte a column. For example,
        /// U+0301 reads page 3, offset 1. A row of -1 means every character on that page has class
        /// 0.
        /// </summary>
        private static int GetCombiningClass(char ch)
        {
            int page = ch >> 8;
            int offset = ch & 255;
            int row = ComponentTree.rootContainer[page];
            if (row > (-1))
                return ComponentTree.versionCache[row, offset];
            return 0;
        }

        /// <summary>
        /// Repeated insertion passes, stable for equal classes. Class-0 characters are never moved,
        /// so they bound each run of marks.
        /// </summary>
        private static void ReorderMarks(System.Text.StringBuilder text)
        {
            bool sorted = false;
            while (sorted == false)
            {
                sorted = true;
                int previousClass = 0;
                if (text.Length > 0) previousClass = GetCombiningClass(text[0]);
                for (int i = 0; i < text.Length - 1; i++)
                {
                    int nextClass = GetCombiningClass(text[i + 1]);
                    if (nextClass != 0 && previousClass > nextClass)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (GetCombiningClass(text[j - 1]) <= nextClass)
                                break;
                            char swap = text[j];
                            text[j] = text[j - 1];
                            text[j - 1] = swap;
                            sorted = false;
                        }

                        // After the shift, position i+1 holds the character that was at i, so its
                        // class carries over as the previous class.
                        nextClass = previousClass;
                    }

                    previousClass = nextClass;
                }
            }
        }

        private static int GetCompositionIndex(char ch)
        {
            // Pages beyond the table have no composition entry.
            if (ch >> 8 >= IconQueue.optionsMap.Length) return -1;
            int row = IconQueue.optionsMap[ch >> 8];
            if (row == -1) return -1;
            return IconQueue.reasonHeader[row, ch & 255];
        }

        private static int ComposePair(char first, char second)
        {
            int hangul = ComposeHangul(first, second);
            if (hangul != -1)
                return hangul;
            int firstIndex = GetCompositionIndex(first);
            // Indices in this range belong to first characters with exactly one partner, stored as
            // a (second, result) row.
            if (firstIndex >= IconQueue.outputList && firstIndex < IconQueue.activeCancel)
            {
                if (second == IconQueue.rootContainer[firstIndex - IconQueue.outputList, 0])
                    return IconQueue.rootContainer[firstIndex - IconQueue.outputList, 1];
                else
                    return -1;
            }

            int secondIndex = GetCompositionIndex(second);
            // Indices from activeCancel up belong to second characters with exactly one possible
            // first character.
            if (secondIndex >= IconQueue.activeCancel)
            {
                if (first == IconQueue.containerCache[secondIndex - IconQueue.activeCancel, 0])
                    return IconQueue.containerCache[secondIndex - IconQueue.activeCancel, 1];
                else
                    return -1;
            }

            // Otherwise a first index below cancelEnabled and a second index in [cancelEnabled,
            // outputList) address a jagged matrix. A 0 cell or a short row means the pair does not
            // compose.
            if (firstIndex >= 0 && firstIndex < IconQueue.cancelEnabled)
            {
                if (secondIndex >= IconQueue.cancelEnabled && secondIndex < IconQueue.outputList)
                {
                    char[] row = IconQueue.versionCache[firstIndex];
                    if (secondIndex - IconQueue.cancelEnabled < row.Length)
                    {
                        char composed = row[secondIndex - IconQueue.cancelEnabled];
                        if (composed == 0)
                            return -1;
                        return composed;
                    }
                }
            }

            return -1;
        }

        private static string DecomposeSyllable(char ch)
        {
            // Example: '각' (U+AC01) gives index 1, lead 4352 + 0, vowel 4449 + (1 % 588) / 28 =
            // 4449, and trail 4519 + 1 = 4520. The trail is appended because it differs from
            // TrailBase.
            int index = ch - SyllableBase;
            if (index < 0 || index >= SyllableCount)
                return ch.ToString();
            System.Text.StringBuilder result = new StringBuilder();
            int lead = LeadBase + index / BlockCount;
            int vowel = VowelBase + index % BlockCount / TrailCount;
            int trail = TrailBase + index % TrailCount;
            result.Append((char)lead);
            result.Append((char)vowel);
            if (trail != TrailBase)
                result.Append((char)trail);
            return result.ToString();
        }

        private static int ComposeHangul(char first, char second)
        {
            // Lead plus vowel gives an LV syllable: 4352 and 4449 give U+AC00 + (0 × 21 + 0) × 28
            // = '가'.
            int leadIndex = first - LeadBase;
            if (0 <= leadIndex)
            {
                if (leadIndex < LeadCount)
                {
                    int vowelIndex = second - VowelBase;
                    if (0 <= vowelIndex && vowelIndex < VowelCount)
                        return SyllableBase + (leadIndex * VowelCount + vowelIndex) * TrailCount;
                }
            }

            int syllableIndex = first - SyllableBase;
            // Only an LV syllable, with no trail so its index is a multiple of 28, can take a
            // trailing consonant. Adding the trail offset gives the LVT syllable, so '가' + 4520
            // becomes '각'.
            if (0 <= syllableIndex && syllableIndex < SyllableCount && syllableIndex % TrailCount == 0)
            {
                int trailIndex = second - TrailBase;
                if (0 <= trailIndex && trailIndex <= TrailCount)
                    return first + trailIndex;
            }

            return -1;
        }
    }
}
