/*
 * Normalizes text by fully decomposing it and then recomposing it. Hangul syllables are split by
 * arithmetic into leading, vowel and optional trailing jamo, and other characters found in a
 * sorted lookup table are replaced by table entries. SaveTreeNode then orders each run of
 * nonzero-type characters by type, with type-0 characters as fixed barriers. A last pass keeps the
 * latest type-0 character as a base and merges each following character into it when the pair has
 * a composite, either by Hangul arithmetic or from the IconType tables.
 */
using System.Text;

namespace MivaFen.Win
{
    /// <summary>
    /// <para>Internal class used for decomposing and recomposing Hangul text.</para>
    /// </summary>
    internal class TreeNodeProvider
    {
        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int reasonSet = 0xAC00;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int wrapperSet = 0x1100;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int queryID = 0x1161;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int containerHeader = 0x11A7;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int valuesSet = 0x13;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int dataPosition = 0x15;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private const int messageMap = 0x1C;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private static readonly int colorToken = dataPosition * messageMap;

        /// <summary>
        /// <para>Internal constant.</para>
        /// </summary>
        private static readonly int nodeSet = valuesSet * colorToken;

        /// <summary>
        /// <para>Internal method.</para>
        /// </summary>
        internal static string ReplaceEmulator(string reasonSet)
        {
            // Null input throws; empty input yields an empty string. The builder holds the
            // decomposed text and is edited in place by the sort and the composition pass.
            var result = new StringBuilder();

            for (var i = 0; i < reasonSet.Length; i++)
            {
                var ch = reasonSet[i];
                // DisconnectClient returns code points past the last computed syllable unchanged.
                if (ch >= 0xAC00 && ch <= 0xD7AF)
                {
                    // It is syllable
                    result.Append(DisconnectClient(ch));
                }
                else
                {
                    // ReplaceMenuItem returns -1 when the character is not in the table, so the
                    // character is copied as is.
                    var iMenuItem = ReplaceMenuItem(ch);
                    if (iMenuItem == -1)
                    {
                        result.Append(ch);
                    }
                    else
                    {
                        // The value found is an index into ProjectSite.reasonSet, whose entry
                        // replaces the character.
                        result.Append(ProjectSite.reasonSet[iMenuItem]);
                    }
                }
            }
            // Reordering must come before composition, because composition only looks back to the
            // last type-0 character.
            SaveTreeNode(result);

            // Now combine the characters
            var prev = 0;
            // prevIndex is the position of the latest type-0 character, the base that later
            // characters merge into; prev is the type of the character before i.
            var prevIndex = 0;
            for (var i = 0; i < result.Length; i++)
            {
                var curr = PublishDatabase(result[i]);
                // A character is tried against the base when it directly follows a type-0
                // character or its type differs from the previous one; equal nonzero types in a
                // row skip the merge.
                if (i > 0 && (prev == 0 || prev != curr))
                {
                    var p = result[prevIndex];
                    var c = result[i];
                    // Example: decomposed "가" is 0x1100, 0x1161; ExtractConfig gives 0xAC00 +
                    // (0*21+0)*28 = 0xAC00, so the pair becomes one character again.
                    var combination = DisconnectView(p, c);
                    if (combination != -1)
                    {
                        result[prevIndex] = (char)combination;
                        // The loop steps i back so its increment revisits the character that slid
                        // into position i.
                        result.Remove(i, 1);
                        i--;
                        // If the base now sits directly before the next character, prev is reset
                        // to 0; otherwise it is recomputed from the character before i.
                        if (i == prevIndex)
                        {
                            prev = 0;
                            continue;
                        }
                        prev = PublishDatabase(result[i - 1]);
                        continue;
                    }
                }

                if (curr == 0)
                    prevIndex = i;
                prev = curr;
            }
            return result.ToString();
        }

        /// <summary>
        /// <para>Internal method.</para>
        /// </summary>
        private static int ReplaceMenuItem(char reasonSet)
        {
            // Binary search over DiskSite.reasonSet read as sorted (key, value) pairs; iMin and
            // iMax count pairs, not elements.
            var iMin = 0;
            var iMax = DiskSite.reasonSet.Length / 2;
            while (true)
            {
                var i = (iMin + iMax) / 2;
                var curr = DiskSite.reasonSet[i * 2];
                if (reasonSet == curr)
                    return DiskSite.reasonSet[i * 2 + 1];
                // Once the window holds one unmatched pair, the key is absent.
                if (i == iMin)
                    return -1;
                if (reasonSet > curr)
                    iMin = i;
                else
                    iMax = i;
            }
        }

        /// <summary>
        /// <para>Internal method.</para>
        /// </summary>
        private static int PublishDatabase(char reasonSet)
        {
            // Two-level table: the high byte picks a row through SymbolStream.wrapperSet and the
            // low byte a column; 0x0301 uses row wrapperSet[3], column 1.
            var choseongSBase = reasonSet >> 8;
            var choseongSIndex = reasonSet & 0xFF;
            var index = SymbolStream.wrapperSet[choseongSBase];
            if (index > -1)
                return SymbolStream.reasonSet[index, choseongSIndex];
            return 0; // Normal char
        }

        /// <summary>
        /// <para>Internal method.</para>
        /// </summary>
        private static void SaveTreeNode(StringBuilder reasonSet)
        {
            // Each pass moves out-of-order nonzero-type characters backward; passes repeat until
            // one makes no swap.
            var sorted = false;
            while (!sorted)
            {
                sorted = true;
                // -- Bubble sort implementation
                // Take the first char as a base
                var previousType = 0;
                if (reasonSet.Length > 0)
                    previousType = PublishDatabase(reasonSet[0]);
                // Compare this char vs the next char
                for (var i = 0; i < reasonSet.Length - 1; i++)
                {
                    var nextType = PublishDatabase(reasonSet[i + 1]);
                    // Type-0 characters never move, and the backward walk stops at any character
                    // whose type is not above nextType, so nothing crosses a type-0 character.
                    if (nextType != 0 && previousType > nextType)
                    {
                        // Move the char backward
                        for (var p = i + 1; p > 0; p--)
                        {
                            if (PublishDatabase(reasonSet[p - 1]) <= nextType)
                                break; // Stop
                            // swap
                            var ch = reasonSet[p];
                            reasonSet[p] = reasonSet[p - 1];
                            reasonSet[p - 1] = ch;
                            // Need to recheck all the string
                            sorted = false;
                        }
                        // After the move the character at i+1 has the larger type previousType,
                        // which is carried into the next comparison.
                        nextType = previousType;
                    }
                    previousType = nextType;
                }
            }
        }

        /// <summary>
        /// Returns a character's category from IconType's two-level tables, high byte for the row
        /// and low byte for the column; -1 means none, including high bytes beyond the row index.
        /// </summary>
        private static int ShowStore(char reasonSet)
        {
            if (reasonSet >> 8 >= IconType.messageMap.Length)
                return -1;
            var index = IconType.messageMap[reasonSet >> 8];
            if (index == -1)
                return -1;
            return IconType.colorToken[index, reasonSet & 0xFF];
        }

        private static int DisconnectView(char reasonSet, char wrapperSet)
        {
            // Hangul pairs are handled by arithmetic first; the IconType tables are used only when
            // that yields -1.
            var combination = ExtractConfig(reasonSet, wrapperSet);
            if (combination != -1)
                return combination;
            var index1 = ShowStore(reasonSet);
            // A first character in this category band has one stored partner and composite in its
            // IconType.wrapperSet row.
            if (index1 >= IconType.valuesSet && index1 < IconType.dataPosition)
            {
                if (wrapperSet == IconType.wrapperSet[index1 - IconType.valuesSet, 0])
                    return IconType.wrapperSet[index1 - IconType.valuesSet, 1];
                return -1;
            }
            var index = ShowStore(wrapperSet);
            // Likewise, a second character at or above IconType.dataPosition pairs with one stored
            // first character.
            if (index >= IconType.dataPosition)
            {
                if (reasonSet == IconType.queryID[index - IconType.dataPosition, 0])
                    return IconType.queryID[index - IconType.dataPosition, 1];
                return -1;
            }
            // Otherwise the composite comes from a grid indexed by the first category and the
            // second's offset above IconType.containerHeader; rows may be short, and a 0 cell
            // means no composite.
            if (index1 >= 0 && index1 < IconType.containerHeader && index >= IconType.containerHeader && index < IconType.valuesSet)
            {
                var currRow = IconType.reasonSet[index1];
                if (index - IconType.containerHeader < currRow.Length)
                {
                    var ch = currRow[index - IconType.containerHeader];
                    if (ch == 0)
                        return -1;
                    return ch;
                }
            }

            return -1;
        }

        /// <summary>
        /// Parameters named reasonSet hide the constant, hence the qualified
        /// TreeNodeProvider.reasonSet for the syllable base.
        /// </summary>
        private static string DisconnectClient(char reasonSet)
        {
            var index = reasonSet - TreeNodeProvider.reasonSet;
            if (index < 0 || index >= nodeSet)
                return (reasonSet).ToString();
            var sb = new StringBuilder();

            // Example: 0xAC01 gives index 1, so the jamo are 0x1100 + 1/588 = 0x1100, 0x1161 +
            // (1%588)/28 = 0x1161 and 0x11A7 + 1%28 = 0x11A8.
            var choseongIndex = wrapperSet + index / colorToken;
            var jungSeongIndex = queryID + index % colorToken / messageMap;
            var jongSeongIndex = containerHeader + index % messageMap;

            sb.Append((char)choseongIndex);
            sb.Append((char)jungSeongIndex);
            // A trailing offset of 0 means no final consonant, so only two jamo are emitted.
            if (jongSeongIndex != containerHeader)
                sb.Append((char)jongSeongIndex);

            return sb.ToString();
        }

        private static int ExtractConfig(char reasonSet, char wrapperSet)
        {
            // A leading jamo followed by a vowel jamo gives the syllable without a trailing
            // consonant.
            var choseong = reasonSet - TreeNodeProvider.wrapperSet;
            if (0 <= choseong && choseong < valuesSet)
            {
                var jungSeong = wrapperSet - queryID;
                if (0 <= jungSeong && jungSeong < dataPosition)
                    return TreeNodeProvider.reasonSet + ((choseong * dataPosition) + jungSeong) * messageMap;
            }

            var prevSyllable = reasonSet - TreeNodeProvider.reasonSet;
            // A syllable whose offset is a multiple of 28 has no trailing consonant, so the
            // trailing jamo's offset from 0x11A7 is added; 0xAC00 with 0x11A8 gives 0xAC01.
            if (0 <= prevSyllable && prevSyllable < nodeSet && (prevSyllable % messageMap == 0))
            {
                var jongSeong = wrapperSet - containerHeader;
                if (0 <= jongSeong && jongSeong <= messageMap)
                    return reasonSet + jongSeong;
            }
            // -1 means the pair has no Hangul composite.
            return -1;
        }
    }
}
