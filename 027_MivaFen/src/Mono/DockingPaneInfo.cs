/*
 * Rebuilds a string in composed form over UTF-16 code units. First, each unit is expanded: Hangul
 * syllables by arithmetic, other units through a decomposition table. Then marks with a nonzero
 * combining class are put into class order, and finally neighbouring characters are merged back
 * into composites. SelectTreeNode runs the three passes over one StringBuilder, and the other
 * methods are lookups into static tables of other classes plus the Unicode Hangul arithmetic built
 * on the constants below. The order matters because composition expects marks already split apart
 * and sorted.
 */
using System.Text;

namespace MivaFen.Mono
{
    internal class DockingPaneInfo
    {
        private const int SBase = 44032;
        private const int LBase = 4352;
        private const int VBase = 4449;
        private const int TBase = 4519;
        private const int LCount = 19;
        private const int VCount = 21;
        private const int TCount = 28;

        /// <summary>
        /// NCount is VCount * TCount = 21 * 28 = 588 syllables per leading consonant, so SCount is
        /// 19 * 588 = 11172 and the syllables run from 44032 to 55203.
        /// </summary>
        private static readonly int NCount = 588;
        private static readonly int SCount = LCount * NCount;

        /// <summary>
        /// Produces a string which contains combined characters
        /// </summary>
        internal static string SelectTreeNode(string source)
        {
            StringBuilder result = new StringBuilder();

            for (int i = 0; i < source.Length; i++)
            {
                char ch = source[i];

                // The bound 0xD7AF reaches past the last syllable 55203 (0xD7A3), so units 0xD7A4
                // to 0xD7AF come back unchanged from DecomposeHangul.
                if (ch >= SBase && ch <= 0xD7AF)
                {
                    // split Hangul syllables into their jamo
                    result.Append(DecomposeHangul(ch));
                }
                else
                {
                    // A result of -1 keeps the unit as is; otherwise the index picks the
                    // replacement string from DiskList.syncObjectHandle.
                    int decompositionIndex = FindDecomposition(ch);

                    if (decompositionIndex == -1)
                        result.Append(ch);
                    else
                        result.Append(DiskList.syncObjectHandle[decompositionIndex]);
                }
            }

            // move non spacing characters after their base characters
            ReorderCombiningMarks(result);

            int lastClass = 0;
            // baseIndex marks the latest class-0 character, the one that following marks try to
            // merge into; it starts at 0 even when the first character is itself a mark.
            int baseIndex = 0;

            // combine into composite character
            for (int i = 0; i < result.Length; i++)
            {
                int cc = GetCombiningClass(result[i]);

                // A merge is tried when the previous character has class 0 or a class different
                // from the current one, so a mark that directly follows a mark of the same nonzero
                // class is not merged.
                if (i > 0 && (lastClass == 0 || lastClass != cc))
                {
                    char baseChar = result[baseIndex];
                    char ch = result[i];

                    int combChar = Compose(baseChar, ch);
                    if (combChar != -1)
                    {
                        // The composite overwrites the base in place and the mark is removed;
                        // stepping i back makes the loop examine the character that slid into
                        // position i.
                        result[baseIndex] = (char)combChar;

                        result.Remove(i, 1);
                        i--;

                        // need to get the character class again!
                        if (i == baseIndex)
                        {
                            lastClass = 0;
                        }
                        else
                        {
                            lastClass = GetCombiningClass(result[i - 1]);
                        }
                        continue;
                    }
                }

                // Only a class-0 character becomes the new base, so a starter that failed to
                // combine ends the run of marks belonging to the old base.
                if (cc == 0)
                    baseIndex = i;

                lastClass = cc;
            }

            return result.ToString();
        }

        /// <summary>
        /// Finds the decomposition index for a character.
        /// </summary>
        /// <param name="ch">Character.</param>
        /// <returns>Decomposition index or -1.</returns>
        private static int FindDecomposition(char ch)
        {
            int low = 0;
            // The table stores pairs, with a sorted key at each even slot and its decomposition
            // index at the following odd slot, so high is the pair count. The search halves the
            // range, and when the midpoint falls back onto low without a match it gives -1.
            int high = BuilderCollection.syncObjectHandle.Length / 2;

            while (true)
            {
                int idx = (low + high) / 2;

                int key = BuilderCollection.syncObjectHandle[idx * 2];

                if (ch == key)
                    return BuilderCollection.syncObjectHandle[idx * 2 + 1];
                else if (idx == low)
                    return -1;
                else if (ch > key)
                    low = idx;
                else
                    high = idx;
            }
        }

        /// <summary>
        /// Gets the combining class of a character.
        /// </summary>
        /// <param name="ch">Character</param>
        /// <returns>Combining class or 0.</returns>
        private static int GetCombiningClass(char ch)    // combining character class
        {
            // This is a two-level lookup; for example, 0x0301 gives page 3 and offset 1. A page
            // whose firstNode entry is -1 gives class 0 for all 256 of its characters.
            int page = ch >> 8;
            int offset = ch & 0xff;

            int bitmap = NetworkSettings.firstNode[page];

            if (bitmap > -1)
                return NetworkSettings.syncObjectHandle[bitmap, offset];
            else
                return 0;
        }

        /// <summary>
        /// Reorders characters.
        /// </summary>
        private static void ReorderCombiningMarks(StringBuilder text)
        {
            bool done = false;

            // Passes repeat until one pass makes no swap.
            while (!done)
            {
                done = true;

                int lastCc = 0;

                if (text.Length > 0)
                    lastCc = GetCombiningClass(text[0]);

                for (int i = 0; i < text.Length - 1; i++)
                {
                    int cc = GetCombiningClass(text[i + 1]);

                    // A mark whose class is lower than the class before it is shifted left until
                    // the preceding class is equal or lower. Class 0 is the lowest, so starters
                    // never move and marks never cross them, and marks of equal class keep their
                    // order.
                    if (cc != 0 && lastCc > cc)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            int ccj = GetCombiningClass(text[j - 1]);

                            if (ccj <= cc)
                                break;

                            char tmp = text[j];
                            text[j] = text[j - 1];
                            text[j - 1] = tmp;

                            done = false;
                        }

                        // After the shift, position i+1 holds the higher-class character, so that
                        // class becomes the value for the next comparison.
                        cc = lastCc;
                    }

                    lastCc = cc;
                }
            }
        }


        /// <summary>
        /// Finds combining group of character.
        /// </summary>
        /// <param name="ch">Character.</param>
        /// <returns>Combining group or -1.</returns>
        private static int GetComposeGroup(char ch) // combining group
        {
            // A page beyond the end of optionsLength has no group.
            if ((ch >> 8) >= TeltanexOptions.optionsLength.Length)
                return -1;

            int j = TeltanexOptions.optionsLength[ch >> 8];

            if (j == -1)
                return -1;
            else
                return TeltanexOptions.outputList[j, ch & 0xff];
        }

        /// <summary>
        /// Combines two characters.
        /// </summary>
        /// <param name="baseChar">Base character.</param>
        /// <param name="accent">Accent.</param>
        private static int Compose(char baseChar, char accent)
        {
            // Hangul pairs are handled arithmetically before any table lookup.
            int hangul = ComposeHangul(baseChar, accent);

            if (hangul != -1)
                return hangul;

            int baseGroup = GetComposeGroup(baseChar);

            // Groups fall into ranges. A base group in [nodeID, lastCaption) has one accent/result
            // pair in firstNode, and an accent group at or above lastCaption has one base/result
            // pair in nodeInstance. Otherwise, a base group below handlerID and an accent group in
            // [handlerID, nodeID) select a cell of the syncObjectHandle rows, where 0 means no
            // composite.
            if (baseGroup >= TeltanexOptions.nodeID && baseGroup < TeltanexOptions.lastCaption)
            {
                if (accent == TeltanexOptions.firstNode[baseGroup - TeltanexOptions.nodeID, 0])
                    return TeltanexOptions.firstNode[baseGroup - TeltanexOptions.nodeID, 1];

                return -1;
            }

            int accentGroup = GetComposeGroup(accent);

            if (accentGroup >= TeltanexOptions.lastCaption)
            {
                if (baseChar == TeltanexOptions.nodeInstance[accentGroup - TeltanexOptions.lastCaption, 0])
                    return TeltanexOptions.nodeInstance[accentGroup - TeltanexOptions.lastCaption, 1];

                return -1;
            }

            if (baseGroup >= 0 &&
               baseGroup < TeltanexOptions.handlerID &&
               accentGroup >= TeltanexOptions.handlerID &&
               accentGroup < TeltanexOptions.nodeID)
            {

                char[] pairs = TeltanexOptions.syncObjectHandle[baseGroup];

                if (accentGroup - TeltanexOptions.handlerID < pairs.Length)
                {
                    char composite = pairs[accentGroup - TeltanexOptions.handlerID];

                    if (composite == 0)
                        return -1;

                    return composite;
                }
            }

            return -1;
        }

        /// <summary>
        /// Converts a Hangul syllable to the jamo sequence which describes it.
        /// </summary>
        /// <param name="ch">Character.</param>
        /// <returns>Jamo sequence, or the character itself.</returns>
        private static string DecomposeHangul(char ch)  // unpack Hangul syllables
        {
            int i = ch - SBase;

            if (i < 0 || i >= SCount)
                return ch.ToString();

            StringBuilder jamo = new StringBuilder();

            // For example, 0xAC01 (44033) gives i = 1, leading 4352, vowel 4449 + 0 and trailing
            // 4520. For 44032 the trailing value equals TBase, so only two jamo are produced.
            int leading = LBase + i / NCount;
            int vowel = VBase + (i % NCount) / TCount;
            int trailing = TBase + i % TCount;

            jamo.Append((char)leading);
            jamo.Append((char)vowel);

            if (trailing != TBase)
                jamo.Append((char)trailing);

            return jamo.ToString();
        }

        /// <summary>
        /// Combines Hangul jamo into a syllable.
        /// </summary>
        /// <param name="baseChar">Base character.</param>
        /// <param name="jamo">Jamo to combine with.</param>
        /// <returns>Combined character if it exists, or -1 otherwise.</returns>
        private static int ComposeHangul(char baseChar, char jamo) // Hangul syllables
        {
            int i = baseChar - LBase;
            // A leading consonant plus a vowel yields the syllable with no trailing consonant; for
            // example, 4352 and 4449 give 44032.
            if (0 <= i && i < LCount)
            {
                int j = jamo - VBase;
                if (0 <= j && j < VCount)
                    return SBase + ((i * VCount) + j) * TCount;
            }

            i = baseChar - SBase;
            // Only syllables with i % TCount == 0, which lack a trailing consonant, take one; for
            // example, 44032 with 4520 gives j = 1 and the result 44033.
            if (0 <= i && i < SCount && i % TCount == 0)
            {
                int j = jamo - TBase;
                if (0 <= j && j <= TCount)
                    return baseChar + j;
            }

            return -1;
        }
    }
}
