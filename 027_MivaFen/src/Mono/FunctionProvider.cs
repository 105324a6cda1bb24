/*
 * Brings a string into a canonically composed Unicode form in three stages over one shared
 * StringBuilder. First it expands each character: Hangul syllables by the standard Unicode Hangul
 * arithmetic, and others through a sorted lookup into a replacement table. Then it sorts combining
 * marks by combining class. Finally it merges neighbouring characters back into composites.
 * UpdateTreeNode drives the stages, and the helpers only read static tables held by SymbolInvoker,
 * WindowTable, TextFileToken and ConditionSerializer. Reordering runs before composition so the
 * composing pass sees marks in class order.
 */
namespace MivaFen.Mono
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    internal class FunctionProvider
    {
        /// <summary>
        /// Constants of the Unicode Hangul syllable algorithm: the first precomposed syllable and
        /// the first leading consonant, vowel and trailing-consonant jamo, with the trail base one
        /// below the first real trail.
        /// </summary>
        private const int SyllableBase = 0xAC00;
        private const int LeadBase = 0x1100;
        private const int VowelBase = 0x1161;
        private const int TrailBase = 0x11A7;

        private const int LeadCount = 19;
        private const int VowelCount = 21;
        private const int TrailCount = 28;

        /// <summary>
        /// 21 * 28 = 588 syllables share each lead, and 19 * 588 = 11172 syllables span 0xAC00 to
        /// 0xD7A3.
        /// </summary>
        private static readonly int SyllablesPerLead = VowelCount * TrailCount;
        private static readonly int SyllableCount = LeadCount * SyllablesPerLead;

        internal static String UpdateTreeNode(String text)
        {
            StringBuilder result = new StringBuilder();

            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];

                // This range reaches 0xD7AF, wider than the syllable block; DecomposeHangul hands
                // code points above 0xD7A3 back unchanged.
                if (ch >= FunctionProvider.SyllableBase && ch <= 0xD7AF)
                {
                    result.Append(DecomposeHangul(ch));
                    continue;
                }

                int decompositionIndex = FindDecompositionIndex(ch);
                if (decompositionIndex == -1)
                {
                    result.Append(ch);
                    continue;
                }

                // The table entry is appended as it stands, with no further decomposition of its
                // characters here.
                result.Append(WindowTable.activeUserData[decompositionIndex]);
            }

            // After this call, marks between two starters are in ascending combining-class order.
            ReorderCombiningMarks(result);

            // starterPosition is the last class-0 character, the only one that can absorb a
            // following character; lastClass is the class of the character just before position.
            int lastClass = 0, starterPosition = 0;
            for (int position = 0; position < result.Length; position++)
            {
                int combiningClass = GetCombiningClass(result[position]);

                if (position > 0)
                {
                    // A character is offered to the starter when the previous character is itself
                    // class 0 or has a different class; equal non-zero classes block it.
                    if (lastClass == 0 || lastClass != combiningClass)
                    {
                        char starter = result[starterPosition];
                        char current = result[position];

                        int composite = Compose(starter, current);

                        if (composite != -1)
                        {
                            // The starter is replaced in place, and the absorbed character is
                            // removed so the next loop step examines the character that slid into
                            // its slot.
                            result[starterPosition] = (char)composite;

                            result.Remove(position, 1);
                            position--;

                            // When the absorbed character directly followed the starter, the
                            // starter is again the previous character, so lastClass returns to 0.
                            if (position == starterPosition)
                            {
                                lastClass = 0;
                                continue;
                            }

                            lastClass = GetCombiningClass(result[position - 1]);
                            continue;
                        }
                    }
                }

                // A class-0 character that did not compose becomes the new starter, so even two
                // adjacent starters, such as a Hangul LV syllable and a trailing jamo, get a
                // chance to combine.
                if (combiningClass == 0)
                {
                    starterPosition = position;
                }

                lastClass = combiningClass;
            }

            return result.ToString();
        }

        /// <summary>
        /// Binary search over SymbolInvoker.activeUserData, read as (character, index) pairs sorted
        /// by character; high counts pairs and is never examined itself. Returns -1 once the range
        /// narrows to one pair without a match.
        /// </summary>
        private static int FindDecompositionIndex(char ch)
        {
            int low = 0;
            int high = SymbolInvoker.activeUserData.Length / 2;

            while (true)
            {
                int middle = (low + high) / 2;
                int key = SymbolInvoker.activeUserData[middle * 2];

                if (ch == key)
                {
                    return SymbolInvoker.activeUserData[middle * 2 + 1];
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
        /// Two-level lookup: the high byte selects a page row, or -1 for a page whose characters
        /// all have class 0, and the low byte selects the class within it. The page array is
        /// indexed with no length check.
        /// </summary>
        private static int GetCombiningClass(char ch)
        {
            int page = ch >> 8;
            int offset = ch & 255;

            int pageIndex = TextFileToken.generatorHandle[page];
            if (pageIndex > -1)
            {
                return TextFileToken.activeUserData[pageIndex, offset];
            }

            return 0;
        }

        /// <summary>
        /// Repeats full passes until one makes no swap. Each out-of-order mark is sunk backwards
        /// past every predecessor of higher class; it stops at a class-0 character, so marks never
        /// cross a starter. Example: classes 0, 230, 220 become 0, 220, 230.
        /// </summary>
        private static void ReorderCombiningMarks(StringBuilder text)
        {
            bool isOrdered = false;

            while (!isOrdered)
            {
                isOrdered = true;

                int previousClass = 0;
                if (text.Length > 0)
                {
                    previousClass = FunctionProvider.GetCombiningClass(text[0]);
                }

                for (int i = 0; i < text.Length - 1; i++)
                {
                    int nextClass = FunctionProvider.GetCombiningClass(text[i + 1]);

                    if (nextClass != 0 && previousClass > nextClass)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (FunctionProvider.GetCombiningClass(text[j - 1]) <= nextClass)
                            {
                                break;
                            }

                            char swap = text[j];
                            text[j] = text[j - 1];
                            text[j - 1] = swap;
                            isOrdered = false;
                        }

                        // After the sink, position i+1 holds the displaced character of the
                        // previous class, so that class carries on to the next comparison.
                        nextClass = previousClass;
                    }

                    previousClass = nextClass;
                }
            }
        }

        /// <summary>
        /// Same page scheme as GetCombiningClass, but pages past the end of the page array also
        /// yield -1.
        /// </summary>
        private static int GetCompositionIndex(char ch)
        {
            if (ch >> 8 >= ConditionSerializer.syncObjectCount.Length)
            {
                return -1;
            }

            int pageIndex = ConditionSerializer.syncObjectCount[ch >> 8];
            if (pageIndex == -1)
            {
                return -1;
            }

            return ConditionSerializer.lineCollection[pageIndex, ch & 255];
        }

        /// <summary>
        /// Hangul pairs are tried first. Composition indexes are split into four ranges: below
        /// optionsToken, first characters with a row of partners; optionsToken to uriMap, second
        /// characters addressing a column of that row; uriMap to rootVersion, first characters with
        /// one fixed partner; and rootVersion upward, second characters with one fixed partner.
        /// </summary>
        private static int Compose(char first, char second)
        {
            int hangul = ComposeHangul(first, second);
            if (hangul != -1)
            {
                return hangul;
            }

            int firstIndex = GetCompositionIndex(first);
            if (firstIndex >= ConditionSerializer.uriMap && firstIndex < ConditionSerializer.rootVersion)
            {
                if (second == ConditionSerializer.generatorHandle[firstIndex - ConditionSerializer.uriMap, 0])
                {
                    return ConditionSerializer.generatorHandle[firstIndex - ConditionSerializer.uriMap, 1];
                }

                return -1;
            }

            int secondIndex = GetCompositionIndex(second);
            if (secondIndex >= ConditionSerializer.rootVersion)
            {
                if (first == ConditionSerializer.filterList[secondIndex - ConditionSerializer.rootVersion, 0])
                {
                    return ConditionSerializer.filterList[secondIndex - ConditionSerializer.rootVersion, 1];
                }

                return -1;
            }

            if (firstIndex >= 0 && firstIndex < ConditionSerializer.optionsToken && secondIndex >= ConditionSerializer.optionsToken && secondIndex < ConditionSerializer.uriMap)
            {
                char[] row = ConditionSerializer.activeUserData[firstIndex];
                // Rows can be shorter than the column range; a missing column or a zero entry
                // means the pair has no composite.
                if (secondIndex - ConditionSerializer.optionsToken < row.Length)
                {
                    char composite = row[secondIndex - ConditionSerializer.optionsToken];
                    if (composite == 0)
                    {
                        return -1;
                    }

                    return composite;
                }
            }

            return -1;
        }

        /// <summary>
        /// Example: 0xAC01 gives index 1, so lead 0x1100 + 1 / 588 = 0x1100, vowel 0x1161 + 1 % 588
        /// / 28 = 0x1161, and trail 0x11A7 + 1 = 0x11A8, which is appended because it differs from
        /// the trail base.
        /// </summary>
        private static String DecomposeHangul(char syllable)
        {
            int syllableIndex = syllable - FunctionProvider.SyllableBase;

            if (syllableIndex < 0 || syllableIndex >= FunctionProvider.SyllableCount)
            {
                return syllable.ToString();
            }

            StringBuilder result = new StringBuilder();

            int lead = LeadBase + syllableIndex / SyllablesPerLead;
            int vowel = VowelBase + syllableIndex % SyllablesPerLead / TrailCount;

            int trail = TrailBase + syllableIndex % TrailCount;

            result.Append((char)lead);
            result.Append((char)vowel);

            if (trail != TrailBase)
            {
                result.Append((char)trail);
            }

            return result.ToString();
        }

        /// <summary>
        /// Lead plus vowel gives a syllable without trail, for example 0x1100 + 0x1161 gives
        /// 0xAC00. A trail-less syllable plus a trail index from 1 to 27 adds that index, for
        /// example 0xAC00 + 0x11A8 gives 0xAC01.
        /// </summary>
        private static int ComposeHangul(char first, char second)
        {
            int leadIndex = first - FunctionProvider.LeadBase;
            if (0 <= leadIndex && leadIndex < LeadCount)
            {
                int vowelIndex = second - VowelBase;
                if (0 <= vowelIndex && vowelIndex < VowelCount)
                {
                    return FunctionProvider.SyllableBase + (leadIndex * VowelCount + vowelIndex) * TrailCount;
                }
            }

            int syllableIndex = first - FunctionProvider.SyllableBase;
            if (0 <= syllableIndex && syllableIndex < SyllableCount && syllableIndex % TrailCount == 0)
            {
                int trailIndex = second - FunctionProvider.TrailBase;
                if (0 < trailIndex && trailIndex < FunctionProvider.TrailCount)
                {
                    return first + trailIndex;
                }
            }

            return -1;
        }
    }
}
