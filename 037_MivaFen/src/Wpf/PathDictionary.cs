/*
 * Converts a string to a canonically composed form, as in Unicode normalization form C.
 * SelectAssistant first decomposes each char. Hangul syllables are split arithmetically and other
 * chars are replaced through a sorted lookup table. Runs of combining marks are then sorted by
 * combining class, and chars are recomposed left to right against the last starter. Compose,
 * GetCompositionIndex and GetCombiningClass read only static lookup tables held by other classes,
 * so no state is shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Wpf
{
    class PathDictionary
    {
        #region Private and internal members

        private const int SBase = 44032;
        private const int LBase = 4352;
        private const int VBase = 4449;
        private const int TBase = 4519;
        private const int LCount = 19;
        private const int VCount = 21;
        private const int TCount = 28;

        /// <summary>
        /// NCount = 21 * 28 = 588 syllables per leading consonant, and SCount = 19 * 588 = 11172,
        /// so precomposed syllables run from U+AC00 to U+D7A3.
        /// </summary>
        static readonly int NCount = VCount * TCount;

        static readonly int SCount = LCount * NCount;

        internal static string SelectAssistant(string text)
        {
            var sb = new StringBuilder();

            int i = 0;
            int length = text.Length;

            while (i < length)
            {
                char ch = text[i];

                // The range reaches U+D7AF, past the last syllable; DecomposeHangul returns any
                // such char unchanged.
                if (ch >= SBase && ch <= 0xd7af)
                {
                    sb.Append(DecomposeHangul(ch));
                }
                else
                {
                    int n = FindDecomposition(ch);
                    if (n == -1)
                    {
                        sb.Append(ch);
                    }
                    else
                    {
                        // The decomposition string is appended as it stands and is not decomposed
                        // again here.
                        sb.Append(NetworkProvider.handlerHeader[n]);
                    }
                }

                i++;
            }

            // Marks must be in class order before composition, because the loop below decides
            // blocking from neighbouring classes.
            ReorderCombiningMarks(sb);

            // cho holds the combining class of the char before k, and jong holds the index of the
            // last starter (class 0). jong starts at 0 even when the first char is a mark.
            int cho = 0;
            int jong = 0;

            for (int k = 0; k < sb.Length; k++)
            {
                int choJung = GetCombiningClass(sb[k]);

                // Composition with the starter is tried when the previous char is a starter or has
                // a class different from this one. A mark with the same class as the mark before
                // it is blocked.
                if (k > 0 && (cho == 0 || cho != choJung))
                {
                    char jong1 = sb[jong];
                    char jong2 = sb[k];

                    int r = Compose(jong1, jong2);
                    if (r != -1)
                    {
                        sb[jong] = (char)r;
                        // The mark is removed and k is decremented, so after continue's increment
                        // the char that moved into slot k is checked next against the same
                        // starter.
                        sb.Remove(k, 1);
                        k--;

                        if (k == jong) // no choJung available yet
                        {
                            cho = 0;
                        }
                        else
                        {
                            cho = GetCombiningClass(sb[k-1]);
                        }

                        continue;
                    }
                }

                // Only a starter that did not compose becomes the new composition target.
                if (choJung == 0)
                {
                    jong = k;
                }
                cho = choJung;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Binary search over a flat array of pairs. Even slots hold sorted code points and odd
        /// slots hold an index into NetworkProvider.handlerHeader; end is an exclusive pair count.
        /// It returns -1 once the interval narrows to a single pair that does not match.
        /// </summary>
        private static int FindDecomposition(char ch)
        {
            int begin = 0;
            int end = MemorySerializer.handlerHeader.Length / 2;

            while (true)
            {
                int pos = (begin + end) / 2;
                int val = MemorySerializer.handlerHeader[pos * 2];
                if (ch == val)
                    return MemorySerializer.handlerHeader[pos * 2 + 1];
                if (pos == begin)
                    return -1;
                if (ch > val)
                    begin = pos;
                else
                    end = pos;
            }
        }

        /// <summary>
        /// Two-level lookup: the high byte picks a row through EmulatorSettings.timerID and the low
        /// byte picks the column. A page of -1 gives class 0 for every char in it; for example,
        /// U+0301 reads page 3, column 1.
        /// </summary>
        private static int GetCombiningClass(char c)
        {
            int p = (int)c >> 8;
            int i = (int)c & 0xFF;
            int n = EmulatorSettings.timerID[p];
            if (n > -1)
                return EmulatorSettings.handlerHeader[n, i];
            else
                return 0;
        }

        /// <summary>
        /// Passes repeat until none swaps. Each mark whose class is below its predecessor's is
        /// moved left past chars of greater class and stops at an equal or lower class. Starters
        /// are therefore never crossed, and equal classes keep their order.
        /// </summary>
        private static void ReorderCombiningMarks(StringBuilder sb)
        {
            bool isSorted = false;
            while (!isSorted)
            {
                isSorted = true;
                int prev = 0;
                if (sb.Length > 0)
                    prev = GetCombiningClass(sb[0]);
                for (int i = 0; i < sb.Length - 1; i++)
                {
                    int curr = GetCombiningClass(sb[i + 1]);
                    if (curr != 0)
                    {
                        if (prev > curr)
                        {
                            int j;
                            for (j = i + 1; j > 0; j--)
                            {
                                if (GetCombiningClass(sb[j - 1]) <= curr)
                                    break;
                                char ch = sb[j];
                                sb[j] = sb[j - 1];
                                sb[j - 1] = ch;
                                isSorted = false;
                            }
                            // The char now at i+1 is the one that was moved past, so its class
                            // becomes prev for the next step.
                            curr = prev;
                        }
                    }

                    prev = curr;
                }
            }
        }

        /// <summary>
        /// Unlike GetCombiningClass, the page is checked against the table length here. A result of
        /// -1 means the char takes part in no composition.
        /// </summary>
        private static int GetCompositionIndex(char ch)
        {
            int page = (int)ch >> 8;
            if (page >= ProcessStream.outputInstance.Length)
            {
                return -1;
            }

            int n = ProcessStream.outputInstance[page];
            if (n == -1)
            {
                return -1;
            }

            return ProcessStream.variableInstance[n, (int)ch & 0xFF];
        }

        /// <summary>
        /// The index range selects the table. Below reasonHeader is a first char. From reasonHeader
        /// to messageToken is a second char. From messageToken to firstVersion is a first char with
        /// a single partner in timerID. From firstVersion up is a second char with a single partner
        /// in uriMap.
        /// </summary>
        private static int Compose(char jong, char jung)
        {
            int c = ComposeHangul(jong, jung);
            if (c != -1)
            {
                return c;
            }

            int a = GetCompositionIndex(jong);
            int b;
            if (a >= ProcessStream.messageToken)
            {
                if (a < ProcessStream.firstVersion)
                {
                    b = jung == ProcessStream.timerID[a - ProcessStream.messageToken, 0] ? ProcessStream.timerID[a - ProcessStream.messageToken, 1] : -1;
                    return b;
                }
            }

            int d = GetCompositionIndex(jung);
            if (d >= ProcessStream.firstVersion)
            {
                int comp = ProcessStream.uriMap[d - ProcessStream.firstVersion, 0];
                return comp == jong ? ProcessStream.uriMap[d - ProcessStream.firstVersion, 1] : -1;
            }

            if (a >= 0 && a < ProcessStream.reasonHeader && d >= ProcessStream.reasonHeader && d < ProcessStream.messageToken)
            {
                // Row a, column d - reasonHeader holds the composite. '\0' or a row that is too
                // short means there is none.
                char[] arr = ProcessStream.handlerHeader[a];
                if (d - ProcessStream.reasonHeader < arr.Length)
                {
                    char e = arr[d - ProcessStream.reasonHeader];
                    if (e == '\0')
                    {
                        return -1;
                    }
                    else
                    {
                        return e;
                    }
                }
            }
            return -1;
        }

        private static string DecomposeHangul(char c)
        {
            // For example, U+AC01 gives SIndex 1, so L is U+1100, V is U+1161 and T is 4519 + 1 =
            // U+11A8. A T equal to TBase means no trailing consonant, so only two jamo are
            // emitted.
            int SIndex = (int)c - PathDictionary.SBase;
            if (SIndex < 0 || SIndex >= PathDictionary.SCount)
            {
                return c. ToString();
            }

            var sb = new StringBuilder();

            int jamoL = PathDictionary.LBase + SIndex / PathDictionary.NCount;
            int jamoV = PathDictionary.VBase + (SIndex % PathDictionary.NCount) / PathDictionary.TCount;
            int jamoT = PathDictionary.TBase + SIndex % PathDictionary.TCount;

            sb.Append((char)jamoL);
            sb.Append((char)jamoV);
            if (jamoT != PathDictionary.TBase)
            {
                sb.Append((char)jamoT);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A leading consonant plus a vowel gives an LV syllable, e.g. U+1100 + U+1161 → 44032 + (0
        /// * 21 + 0) * 28 = U+AC00. An LV syllable (SIndex divisible by 28) plus a trailing jamo
        /// adds TIndex, e.g. U+AC00 + U+11A8 → U+AC01.
        /// </summary>
        private static int ComposeHangul(char jong, char jung)
        {
            int LIndex = (int)jong - PathDictionary.LBase;
            if (0 <= LIndex && LIndex < PathDictionary.LCount)
            {
                int VIndex = jung - PathDictionary.VBase;
                if (0 <= VIndex && VIndex < PathDictionary.VCount)
                {
                    return PathDictionary.SBase + (LIndex * PathDictionary.VCount + VIndex) * PathDictionary.TCount;
                }
            }

            int SIndex = (int)jong - PathDictionary.SBase;
            if (0 <= SIndex && SIndex < PathDictionary.SCount && SIndex % PathDictionary.TCount == 0)
            {
                int TIndex = jung - PathDictionary.TBase;
                if (0 <= TIndex && TIndex <= PathDictionary.TCount)
                {
                    return (int)jong + TIndex;
                }
            }
            return -1;
        }

        #endregion
    }
}
