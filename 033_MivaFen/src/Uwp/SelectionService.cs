/*
 * Normalizes a string by splitting characters apart, reordering them and merging them again.
 * ViewSelection first expands each character. Characters in the block starting at 0xAC00 are split
 * arithmetically by RegisterOutline, and others are looked up through CopyAction's pair table and
 * the strings in DirectoryToken. FormatBitmap then sorts runs of nonzero-class characters, using
 * the class from ProcessCondition. A final pass merges pairs through DeleteGroup, which tries
 * IncreaseXmlFile's arithmetic rule before the PluginOptions tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Uwp
{
    internal class SelectionService
    {
        /// <summary>
        /// These offsets and counts drive the arithmetic split and merge, where a block character's
        /// offset encodes three indices as (first * 21 + second) * 28 + third.
        /// </summary>
        private const int keywordsToken = 0xAC00;
        private const int idInitialized = 0x1100;
        private const int pathAvailable = 0x1161;
        private const int handler = 0x11A7;
        private const int nodeMap = 19;
        private const int wrapperAvailable = 21;
        private const int childGenerator = 28;

        /// <summary>
        /// 21 * 28 = 588 characters share each first index, and 19 * 588 = 11172 characters make up
        /// the whole arithmetic block.
        /// </summary>
        static readonly int filterCollection = wrapperAvailable * childGenerator;
        static readonly int optionsList = nodeMap * filterCollection;

        internal static string ViewSelection(string keywordsToken)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int last, current;
            for (int i = 0; i < keywordsToken.Length; i++)
            {
                char c = keywordsToken[i];
                // The test reaches 0xD7AF, but RegisterOutline returns characters at offset 11172
                // (0xD7A4) or beyond unchanged.
                if (c >= SelectionService.keywordsToken && c <= 0xD7AF)
                {
                    stringBuilder.Append(RegisterOutline(c));
                }
                else
                {
                    // A result of -1 means the character has no expansion and is copied as is;
                    // otherwise the result indexes DirectoryToken.keywordsToken.
                    int c2 = CopyAction(c);
                    if (c2 == -1)
                    {
                        stringBuilder.Append(c);
                    }
                    else
                    {
                        stringBuilder.Append(DirectoryToken.keywordsToken[c2]);
                    }
                }
            }
            // Reordering must happen before merging so that the blocking test below sees
            // characters in class order.
            FormatBitmap(stringBuilder);
            // last holds the class of the previous remaining character, and current the index of
            // the latest class-0 character, the only kind that can absorb later ones.
            last = 0;
            current = 0;
            for (int i = 0; i < stringBuilder.Length; i++)
            {
                int currentCondition = ProcessCondition(stringBuilder[i]);
                // A character may join the last starter only if no character in between has the
                // same or a higher combining class, or none has a nonzero class. last == 0 also
                // lets two adjacent starters pair up.
                if (i > 0 && (last == 0 || last < currentCondition))
                {
                    char c = stringBuilder[current], c2 = stringBuilder[i];
                    int combinedConditionGroup = DeleteGroup(c, c2);
                    if (combinedConditionGroup != -1)
                    {
                        // The merged character replaces the starter in place and the absorbed one
                        // is removed, so i steps back to revisit whatever slides into its slot.
                        stringBuilder[current] = (char)combinedConditionGroup;
                        stringBuilder.Remove(i, 1);
                        i--;
                        // If the absorbed character sat right after the starter, last resets to 0
                        // so the new character can merge again with the next one.
                        if (i == current)
                        {
                            last = 0;
                            continue;
                        }
                        else
                        {
                            last = ProcessCondition(stringBuilder[i - 1]);
                            continue;
                        }
                    }
                }
                if (currentCondition == 0)
                    current = i;
                last = currentCondition;
            }
            return stringBuilder.ToString();
        }

        static int CopyAction(char keywordsToken)
        {
            // Binary search over a flat array of key/value pairs sorted by key. top is exclusive,
            // and once the window narrows to one unmatched pair the result is -1.
            int bottom = 0;
            int top = ImageDesigner.keywordsToken.Length / 2;
            while (true)
            {
                int mid = (bottom + top) / 2;
                int mapping = ImageDesigner.keywordsToken[mid * 2];
                if (keywordsToken == mapping) return ImageDesigner.keywordsToken[mid * 2 + 1];
                if (mid == bottom) return -1;
                if (keywordsToken > mapping) bottom = mid;
                else top = mid;
            }
        }

        static int ProcessCondition(char keywordsToken)
        {
            // The high byte selects a row through the page table, where -1 gives class 0 for the
            // whole page. The low byte indexes within that row.
            int channel = keywordsToken >> 8;
            int code = keywordsToken & 0xFF;
            int index = ResourceLoader.idInitialized[channel];
            return index > -1 ? ResourceLoader.keywordsToken[index, code] : 0;
        }

        static void FormatBitmap(StringBuilder keywordsToken)
        {
            // changed is true when a pass made no swap, so passes repeat until the string is fully
            // ordered.
            bool changed = false;
            while (!changed)
            {
                changed = true;
                int lastCondition = 0;
                if (keywordsToken.Length > 0) lastCondition = ProcessCondition(keywordsToken[0]);
                for (int i = 0; i < keywordsToken.Length - 1; i++)
                {
                    int currentCondition = ProcessCondition(keywordsToken[i + 1]);
                    // A nonzero-class character that follows a higher class is bubbled back past
                    // every preceding character of greater class. Class-0 characters stop it, so
                    // starters never move and equal classes keep their order.
                    if (currentCondition != 0 && lastCondition > currentCondition)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (ProcessCondition(keywordsToken[j - 1]) <= currentCondition)
                                break;
                            char temp = keywordsToken[j];
                            keywordsToken[j] = keywordsToken[j - 1];
                            keywordsToken[j - 1] = temp;
                            changed = false;
                        }
                        // Position i+1 now holds the previous character, whose class was
                        // lastCondition, so that class is compared against the next character.
                        currentCondition = lastCondition;
                    }
                    lastCondition = currentCondition;
                }
            }
        }

        static int EditOptions(char keywordsToken)
        {
            // This is the same page and offset lookup as ProcessCondition, but on the
            // PluginOptions tables. Pages past the table, or unmapped pages, give -1.
            if (keywordsToken >> 8 >= PluginOptions.childGenerator.Length) return -1;
            int offset = PluginOptions.childGenerator[keywordsToken >> 8];
            if (offset == -1) return -1;
            return PluginOptions.filterCollection[offset, keywordsToken & 0xFF];
        }

        static int DeleteGroup(char keywordsToken, char idInitialized)
        {
            // The arithmetic rule is tried first, and the index tables below handle all other
            // pairs.
            int combLV = IncreaseXmlFile(keywordsToken, idInitialized);
            if (combLV != -1) return combLV;
            int lead = EditOptions(keywordsToken);
            // A first-character index in this range selects a row. Column 0 holds the only second
            // character it merges with, and column 1 the result.
            if (lead >= PluginOptions.nodeMap && lead < PluginOptions.wrapperAvailable)
            {
                if (idInitialized == PluginOptions.idInitialized[lead - PluginOptions.nodeMap, 0])
                {
                    return PluginOptions.idInitialized[lead - PluginOptions.nodeMap, 1];
                }
                return -1;
            }
            int vowel = EditOptions(idInitialized);
            // In the same way, a second-character index at or above this bound names the only
            // first character it accepts.
            if (vowel >= PluginOptions.wrapperAvailable)
            {
                if (keywordsToken == PluginOptions.pathAvailable[vowel - PluginOptions.wrapperAvailable, 0])
                {
                    return PluginOptions.pathAvailable[vowel - PluginOptions.wrapperAvailable, 1];
                }
                return -1;
            }
            // Remaining pairs index a jagged table by the first character's row and the second
            // character's offset. A 0 entry, or an offset past the row's end, means no merge.
            if (lead >= 0 && lead < PluginOptions.handler && vowel >= PluginOptions.handler && vowel < PluginOptions.nodeMap)
            {
                char[] tail = PluginOptions.keywordsToken[lead];
                if (vowel - PluginOptions.handler < tail.Length)
                {
                    char v = tail[vowel - PluginOptions.handler];
                    if (v == 0) return -1;
                    return v;
                }
            }
            return -1;
        }

        static string RegisterOutline(char keywordsToken)
        {
            // Example: offset 600 gives 600 / 588 = 1, (600 % 588) / 28 = 0 and 600 % 28 = 12,
            // producing 0x1101, 0x1161 and 0x11A7 + 12.
            int semiKeywordsToken = keywordsToken - SelectionService.keywordsToken;
            if (semiKeywordsToken < 0 || semiKeywordsToken >= optionsList) return keywordsToken.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            int index = idInitialized + semiKeywordsToken / filterCollection;
            int middle = pathAvailable + semiKeywordsToken % filterCollection / childGenerator;
            int tail = handler + semiKeywordsToken % childGenerator;
            stringBuilder.Append((char)index);
            stringBuilder.Append((char)middle);
            // A third index of 0 means there is no third part, so only two characters are emitted.
            if (tail != handler) stringBuilder.Append((char)tail);
            return stringBuilder.ToString();
        }

        static int IncreaseXmlFile(char keywordsToken, char idInitialized)
        {
            // First case: a first part in 0x1100..0x1112 with a second part in 0x1161..0x1175
            // gives the block character with third index 0. For example, 0x1101 with 0x1161 gives
            // 0xAC00 + 588.
            int startIndex = keywordsToken - SelectionService.idInitialized;
            if (0 <= startIndex)
            {
                if (startIndex < nodeMap)
                {
                    int azMiddle = idInitialized - pathAvailable;
                    if (0 <= azMiddle && azMiddle < wrapperAvailable)
                    {
                        return SelectionService.keywordsToken + (startIndex * wrapperAvailable + azMiddle) * childGenerator;
                    }
                }
            }
            // Second case: a block character whose offset is a multiple of 28, followed by
            // 0x11A8..0x11C2, adds that index. For example, offset 588 with 0x11A7 + 12 gives
            // offset 600, reversing RegisterOutline's example.
            int length = keywordsToken - SelectionService.keywordsToken;
            if (0 <= length && length < optionsList && length % childGenerator == 0)
            {
                int azLast = idInitialized - handler;
                if (0 < azLast && azLast < childGenerator)
                {
                    return keywordsToken + azLast;
                }
            }
            return -1;
        }
    }
}
