/*
 * Turns a string into a canonically composed form in three steps, run in this order: decompose,
 * reorder marks, recompose. Unregister first splits each precomposed Hangul syllable
 * arithmetically and swaps other chars for a table-driven decomposition. ReorderMarks then sorts
 * each run of combining marks by combining class. Finally a single pass glues each mark or jamo
 * onto the nearest preceding starter when ComposePair knows a composite. All data comes from
 * static tables held by other classes, indexed through two-level page/offset lookups; the class
 * itself keeps no state between calls.
 */
namespace MivaFen.Win
{
    #region Using

    using System.Collections.Generic;
    using System.Text;

    #endregion

    #region ToolboxStackAddinService

    /// <summary>
    /// Special class to transform and normalize diacritical chars.
    /// </summary>
    internal class ToolboxStackAddinService
    {
        #region Consts

        // constants for compression of unicode diacritical marks

        private const int SyllableBase = 0xac00;

        // 0xac00

        private const int LeadBase = 0x1100;

        // 0x1100

        private const int VowelBase = 0x1161;

        // 0x1161

        private const int TrailingBase = 0x11a7;

        // 0x11a7

        private const int LeadCount = 19;

        // (0xd7a4 - 0xac00) / (21 * 28)

        private const int VowelCount = 21;

        // 1 + 0x1175 - 0x1161

        private const int TrailingCount = 28;

        // 1 + 0x11c2 - 0x11a7

        private static readonly int SyllablesPerLead = VowelCount * TrailingCount;

        // VowelCount * TrailingCount

        private static readonly int SyllableCount = LeadCount * SyllablesPerLead;

        // (0xd7a4 - 0xac00)

        #endregion

        #region Methods

        internal static string Unregister(string text)
        {
            // One builder holds the decomposed text and is then reordered and composed in place,
            // so its indexes shift as composition removes chars. A null text throws at
            // text.Length; an empty text returns an empty string.
            StringBuilder result = new StringBuilder();

            // decompose input string

            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];

                // The range checked here runs past the last syllable (0xd7a3); DecomposeHangul
                // returns chars from 0xd7a4 to 0xd7af unchanged.
                if (ch >= ToolboxStackAddinService.SyllableBase && ch <= 0xd7af)
                {
                    // modern Korean characters

                    result.Append(DecomposeHangul(ch));
                }
                else
                {
                    // fallback to char map

                    int index = FindDecompositionIndex(ch);

                    // -1 means the char has no table entry and is copied as is.
                    if (index == -1)
                    {
                        result.Append(ch);
                    }
                    else
                    {
                        // The decomposition string is appended whole and is not decomposed again
                        // here, so the table entry must already be fully decomposed.
                        result.Append(CommandInfoAddinService.uriHeader[index]);
                    }
                }
            }

            // place marks in preferred order

            ReorderMarks(result);

            // canonical compositions

            int lastClass = 0;

            // Index of the last char with combining class 0, the only char a later char may be
            // merged into.
            int starterPosition = 0;

            for (int position = 0; position < result.Length; position++)
            {
                int charClass = GetCombiningClass(result[position]);

                // After reordering, the marks after a starter have nondecreasing classes, so a
                // class differing from the previous one means a higher class and the mark is not
                // blocked; lastClass 0 means nothing sits between it and the starter.
                if (position > 0 && (lastClass == 0 || lastClass != charClass))
                {
                    int starter = result[starterPosition];

                    int current = result[position];

                    int composite = ComposePair((char)starter, (char)current);

                    // "starter" must not be a non-starter itself (exception: Hangul)

                    if (composite != -1)
                    {
                        // On a match the starter is overwritten and the consumed char removed;
                        // position is stepped back so the loop's increment examines the char that
                        // slid into the removed slot.
                        result[starterPosition] = (char)composite;

                        result.Remove(position, 1);

                        position--;

                        // If the removed char sat right after the starter, the next char is again
                        // adjacent to it, so it is treated as unblocked.
                        if (position == starterPosition)
                        {
                            lastClass = 0;

                            continue;
                        }

                        lastClass = GetCombiningClass(result[position - 1]);

                        continue;
                    }
                }

                // A class-0 char that composed with nothing becomes the new starter, so two Hangul
                // jamo (both class 0) can still merge with each other first.
                if (charClass == 0)
                {
                    starterPosition = position;
                }

                lastClass = charClass;
            }

            return result.ToString();
        }

        /// <summary>
        /// Finds the decomposition index for the char.
        /// </summary>
        private static int FindDecompositionIndex(char ch)
        {
            // simple binary search

            int low = 0;

            // The table is a flat list of pairs: even slots hold char codes in ascending order,
            // odd slots hold an index into CommandInfoAddinService.uriHeader; high counts pairs
            // and is exclusive.
            int high = ResourceInvokerAddinService.uriHeader.Length / 2;

            while (true)
            {
                // new search position

                int middle = (low + high) / 2;

                // middle counts pairs, so the pair's code sits at middle * 2 and its result at
                // middle * 2 + 1.
                int code = ResourceInvokerAddinService.uriHeader[middle * 2];

                if (ch == code)
                {
                    return ResourceInvokerAddinService.uriHeader[middle * 2 + 1];
                }

                // When the window shrinks to one pair (middle equals low) and it did not match,
                // the char is absent.
                if (middle == low)
                {
                    return -1; // exit from search loop
                }

                if (ch > code)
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
        /// Extracts the combining class of the char code.
        /// </summary>
        private static int GetCombiningClass(char ch)
        {
            // Two-level lookup: the high byte picks a page and the low byte the slot in it; e.g.
            // 0x0301 gives page 3, offset 1.
            int page = ch / 256;

            int offset = ch % 256;

            // A page index of -1 marks a page without any combining marks, which yields class 0.
            int pageIndex = ViewEditorAddinService.keywordsCollection[page];

            if (pageIndex > -1)
            {
                return ViewEditorAddinService.uriHeader[pageIndex, offset];
            }

            return 0;
        }

        /// <summary>
        /// Reorders combining marks (with simple bubble-sort algorithm).
        /// </summary>
        private static void ReorderMarks(StringBuilder text)
        {
            bool sorted = false;

            // Repeats full passes until one pass makes no swap.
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
                    int nextClass = GetCombiningClass(text[i + 1]);

                    // Class-0 chars never move, and a mark stops moving when the char before it
                    // has a class no higher than its own, so starters act as barriers and marks of
                    // equal class keep their order.
                    if (nextClass != 0 && previousClass > nextClass)
                    {
                        // Move item leftward until it doesn't move anymore

                        // (i.e., until a preceding mark does not have a higher classValue)

                        for (int j = i + 1; j > 0; j--)
                        {
                            if (GetCombiningClass(text[j - 1]) <= nextClass)
                            {
                                break;
                            }

                            char temp = text[j];

                            text[j] = text[j - 1];

                            text[j - 1] = temp;

                            sorted = false;
                        }

                        // keep the higher classValue for next iteration

                        nextClass = previousClass;
                    }

                    // After a move the old previous char now sits at i + 1, so its higher class is
                    // carried forward as previousClass.
                    previousClass = nextClass;
                }
            }
        }

        /// <summary>
        /// Finds a diacritical combining mark index for the input character.
        /// </summary>
        private static int GetCompositionIndex(char ch)
        {
            // Chars whose page lies beyond the page table have no composition entry.
            if (ch / 256 >= PathSiteAddinService.currentName.Length)
            {
                return -1;
            }

            int pageIndex = PathSiteAddinService.currentName[ch / 256];

            if (pageIndex == -1)
            {
                return -1;
            }

            // The result is -1 or an index whose range says what role the char plays in
            // ComposePair.
            return PathSiteAddinService.parentOutput[pageIndex, ch % 256];
        }

        /// <summary>
        /// Composes two char code units into a canonical combination. Uses unicode algorithm for Hangul cells.
        /// </summary>
        private static int ComposePair(char first, char second)
        {
            // Hangul is tried first because jamo and syllables are composed arithmetically, not
            // from the tables.
            int hangul = ComposeHangul(first, second);

            if (hangul != -1)
            {
                return hangul;
            }

            int firstIndex = GetCompositionIndex(first);

            // A first index in [currentCaption, namesInstance) means the char composes with
            // exactly one second char, stored in column 0 of its keywordsCollection row, with the
            // composite in column 1.
            if (firstIndex >= PathSiteAddinService.currentCaption && firstIndex < PathSiteAddinService.namesInstance)
            {
                if (second == PathSiteAddinService.keywordsCollection[firstIndex - PathSiteAddinService.currentCaption, 0])
                {
                    return PathSiteAddinService.keywordsCollection[firstIndex - PathSiteAddinService.currentCaption, 1];
                }

                return -1;
            }

            int secondIndex = GetCompositionIndex(second);

            // A second index at or above namesInstance means the char composes with exactly one
            // first char, stored the same way in versionToken.
            if (secondIndex >= PathSiteAddinService.namesInstance)
            {
                if (first == PathSiteAddinService.versionToken[secondIndex - PathSiteAddinService.namesInstance, 0])
                {
                    return PathSiteAddinService.versionToken[secondIndex - PathSiteAddinService.namesInstance, 1];
                }

                return -1;
            }

            // Otherwise both chars must have general indexes: the first in [0, dataHeader) picks a
            // row and the second in [dataHeader, currentCaption) picks a column of that row.
            if (firstIndex >= 0 && firstIndex < PathSiteAddinService.dataHeader && secondIndex >= PathSiteAddinService.dataHeader && secondIndex < PathSiteAddinService.currentCaption)
            {
                char[] row = PathSiteAddinService.uriHeader[firstIndex];

                if (secondIndex - PathSiteAddinService.dataHeader < row.Length)
                {
                    char composite = row[secondIndex - PathSiteAddinService.dataHeader];

                    // A zero cell or a column past the end of a short row means the pair has no
                    // composite.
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
        /// Returns a string containing the decomposition of the Hangul syllable.
        /// </summary>
        private static string DecomposeHangul(char ch)
        {
            // e.g. 0xac01 gives index 1: lead 0x1100 + 1 / 588 = 0x1100, vowel 0x1161 + (1 % 588)
            // / 28 = 0x1161, trailing 0x11a7 + 1 = 0x11a8.
            int syllableIndex = ch - ToolboxStackAddinService.SyllableBase;

            // Chars outside the syllable range come back as a one-char string.
            if (syllableIndex < 0 || syllableIndex >= SyllableCount)
            {
                // has already decomposed

                return ch.ToString();
            }

            StringBuilder builder = new StringBuilder();

            int lead = LeadBase + syllableIndex / SyllablesPerLead;

            int vowel = VowelBase + syllableIndex % SyllablesPerLead / TrailingCount;

            int trailing = TrailingBase + syllableIndex % TrailingCount;

            builder.Append((char)lead);

            builder.Append((char)vowel);

            // A trailing offset of 0 means the syllable has no final consonant, so only two jamo
            // are produced.
            if (trailing != TrailingBase)
            {
                builder.Append((char)trailing);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Produces a canonical composition for two Hangul character code components.
        /// </summary>
        private static int ComposeHangul(char first, char second)
        {
            // modern combinations

            int leadIndex = first - ToolboxStackAddinService.LeadBase;

            // A lead jamo followed by a vowel jamo gives an LV syllable, e.g. 0x1100 and 0x1161
            // give 0xac00 + (0 * 21 + 0) * 28 = 0xac00.
            if (0 <= leadIndex)
            {
                if (leadIndex < LeadCount)
                {
                    int vowelIndex = second - VowelBase;

                    if (0 <= vowelIndex && vowelIndex < VowelCount)
                    {
                        return ToolboxStackAddinService.SyllableBase + (leadIndex * VowelCount + vowelIndex) * TrailingCount;
                    }
                }
            }

            // LV syllable and trailing consonant

            int syllableIndex = first - ToolboxStackAddinService.SyllableBase;

            // Only an LV syllable (index divisible by 28, i.e. no trailing part yet) can take a
            // trailing consonant.
            if (0 <= syllableIndex && syllableIndex < SyllableCount && syllableIndex % TrailingCount == 0)
            {
                int trailingIndex = second - TrailingBase;

                if (0 <= trailingIndex && trailingIndex <= TrailingCount)
                {
                    // Adding the trailing offset to the syllable works because trailing forms
                    // follow each LV syllable consecutively; e.g. 0xac00 and 0x11a8 give 0xac01.
                    return first + trailingIndex;
                }
            }

            return -1;
        }
        #endregion
    }

    #endregion
}
