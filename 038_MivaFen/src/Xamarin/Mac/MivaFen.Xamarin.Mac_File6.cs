/*
 * Normalizes a string in three stages, in the manner of Unicode NFC: full decomposition, canonical
 * reordering of combining marks, and recomposition. ToggleNode runs all three stages in order.
 * Hangul syllables are split and rebuilt by arithmetic. Other characters go through lookup tables
 * in other classes: a sorted pair table for decompositions, paged tables for combining classes and
 * composition indices, and pair tables for composites.
 */
using MivaFen.Standards;

namespace MivaFen.Xamarin.Mac
{
    class ProcessStream
    {
        const int syllableBase = 0xAC00;
        const int leadBase = 0x1100;
        const int vowelBase = 0x1161;
        const int trailBase = 0x11A7;
        const int leadCount = 19;
        const int vowelCount = 21;
        const int trailCount = 28;

        /// <summary>
        /// Each lead consonant is shared by 588 syllables, and 11172 syllables exist in total,
        /// following the Unicode Hangul arithmetic.
        /// </summary>
        static readonly int syllablesPerLead = 21 * 28;
        static readonly int syllableCount = 19 * syllablesPerLead;

        internal static string ToggleNode(string process)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            int state;

            for (int i = 0; i < process.Length; i++)
            {
                char letter = process[i];

                // The range check runs to 0xD7AF, past the last syllable; DecomposeSyllable
                // returns such characters unchanged.
                if ((letter >= syllableBase) && (letter <= 0xD7AF))
                {
                    result.Append(DecomposeSyllable(letter));

                    continue;
                }

                // Characters without an entry are copied as they are; otherwise the index picks a
                // replacement string from the DeploymentSettings table.
                int content = GetDecompositionIndex(letter);

                if (content == -1)
                {
                    result.Append(letter);
                }
                else
                {
                    result.Append(DeploymentSettings.firstGenerator[content]);
                }
            }

            ReorderCombiningMarks(result);

            // state holds the combining class of the last character kept. next is the index of the
            // most recent starter (class 0), which later marks may merge into.
            state = 0;

            int next = 0;

            for (int i = 0; i < result.Length; i++)
            {
                int c = GetCombiningClass(result[i]);

                // A character is tried against the starter only when the previous character was a
                // starter or had a different combining class.
                if ((i > 0) && ((state == 0) || (state != c)))
                {
                    char first = result[next];
                    char second = result[i];

                    int comp = Compose(first, second);

                    // On a match, the starter is replaced by the composite and the mark is
                    // removed. i steps back so that the loop resumes at the character that
                    // followed the removed one.
                    if (comp != -1)
                    {
                        result[next] = (char)comp;
                        result.Remove(i, 1);

                        // If the merged mark sat right after the starter, nothing lies between
                        // them, so state returns to 0.
                        if (--i == next)
                        {
                            state = 0;
                            continue;
                        }

                        state = GetCombiningClass(result[i - 1]);
                        continue;
                    }
                }

                // A new starter becomes the merge target for the marks that follow it.
                if (c == 0)
                {
                    next = i;
                }

                state = c;
            }

            return result.ToString();
        }

        static int GetDecompositionIndex(char word)
        {
            // Runs a binary search over a flat array of (code, index) pairs sorted by code, where
            // begin and end count pairs. When the range shrinks to one pair with no match, it
            // returns -1.
            int begin = 0;
            int end = QueueStream.firstGenerator.Length / 2;

            while (true)
            {
                int mid = (begin + end) / 2;

                int element = QueueStream.firstGenerator[mid * 2];

                if (word == element)
                {
                    return QueueStream.firstGenerator[(mid * 2) + 1];
                }

                if (mid == begin)
                {
                    return -1;
                }

                if (word > element)
                {
                    begin = mid;
                    continue;
                }

                end = mid;
            }
        }

        static int GetCombiningClass(char word)
        {
            // Uses a two-level lookup: the high byte picks a row through DiskSet.childData, where
            // -1 means there is no row, and the low byte picks the class. Characters on pages
            // without a row get class 0.
            int page = word >> 8;

            int value = word & 0xFF;

            int offset = DiskSet.childData[page];

            if (offset > -1) return DiskSet.firstGenerator[offset, value];

            return 0;
        }

        static void ReorderCombiningMarks(System.Text.StringBuilder process)
        {
            // Repeats passes until one makes no swap. A mark whose class is lower than its
            // predecessor's is moved back past every predecessor of higher class. Starters stop
            // it, since class 0 is never above it. For example, classes 0, 230, 220 become 0, 220,
            // 230.
            bool done = false;

            while (!done)
            {
                done = true;

                int previous = 0;

                if (process.Length > 0) previous = GetCombiningClass(process[0]);

                for (int i = 0; i < process.Length - 1; i++)
                {
                    int current = GetCombiningClass(process[i + 1]);

                    if ((current != 0) && (previous > current))
                    {
                        for (int l = i + 1; l > 0; l--)
                        {
                            if (GetCombiningClass(process[l - 1]) <= current) break;

                            char tmp = process[l];
                            process[l] = process[l - 1];
                            process[l - 1] = tmp;

                            done = false;
                        }

                        // After the mark sinks, the higher class now at i + 1 is carried forward
                        // as previous.
                        current = previous;
                    }

                    previous = current;
                }
            }
        }

        static int GetCompositionIndex(char word)
        {
            // Pages beyond the table give -1, as do pages whose entry is -1.
            if ((word >> 8) >= WindowDictionary.childManager.Length) return -1;
            int i = WindowDictionary.childManager[word >> 8];

            if (i == -1) return -1;
            return WindowDictionary.rootMessage[i, word & 0xFF];
        }

        static int Compose(char first, char second)
        {
            int r = ComposeSyllable(first, second);

            if (r != -1) return r;

            // Index ranges choose the case. Below sessionList is a first character with a row in
            // firstGenerator; sessionList up to nextOptions is a second character. nextOptions up
            // to currentNames is a first character with a single partner in childData, and
            // currentNames and above is a second character with a single partner in
            // addressDisposed.
            int firstIdx = GetCompositionIndex(first);
            if ((firstIdx >= WindowDictionary.nextOptions) && (firstIdx < WindowDictionary.currentNames))
            {
                if (second == WindowDictionary.childData[firstIdx - WindowDictionary.nextOptions, 0])
                    return WindowDictionary.childData[firstIdx - WindowDictionary.nextOptions, 1];

                return -1;
            }

            int secondIdx = GetCompositionIndex(second);
            if (secondIdx >= WindowDictionary.currentNames)
            {
                if (first == WindowDictionary.addressDisposed[secondIdx - WindowDictionary.currentNames, 0])
                    return WindowDictionary.addressDisposed[secondIdx - WindowDictionary.currentNames, 1];

                return -1;
            }

            if ((firstIdx >= 0) && (firstIdx < WindowDictionary.sessionList) && (secondIdx >= WindowDictionary.sessionList) &&
                (secondIdx < WindowDictionary.nextOptions))
            {
                char[] table = WindowDictionary.firstGenerator[firstIdx];
                int second_off = secondIdx - WindowDictionary.sessionList;
                if (second_off < table.Length)
                {
                    char v = table[second_off];
                    // A zero entry means the pair has no composite.
                    if (v == 0) return -1;

                    return v;
                }
            }

            return -1;
        }

        static string DecomposeSyllable(char word)
        {
            int init = word - syllableBase;

            // A character outside the syllable block is returned as it is.
            if ((init < 0) || (init >= syllableCount)) return word.ToString();

            System.Text.StringBuilder buffer = new System.Text.StringBuilder();

            // For example, 0xAC01 gives index 1, lead 0x1100, vowel 0x1161 and trail 0x11A8. A
            // trail equal to trailBase means there is no trail, so it is left out.
            int c = leadBase + init / syllablesPerLead;
            int v = vowelBase + (init % syllablesPerLead) / trailCount;
            int t = trailBase + init % trailCount;
            buffer.Append((char)c);
            buffer.Append((char)v);
            if (t != trailBase) buffer.Append((char)t);

            return buffer.ToString();
        }

        static int ComposeSyllable(char first, char second)
        {
            // A lead plus a vowel gives an LV syllable, so 0x1100 and 0x1161 give 0xAC00.
            int leadOffset = first - leadBase;
            if (0 <= leadOffset && leadOffset < leadCount)
            {
                int vowelOffset = second - vowelBase;
                if (0 <= vowelOffset && vowelOffset < vowelCount)
                    return syllableBase + (leadOffset * vowelCount + vowelOffset) * trailCount;
            }

            int syllableOffset = first - syllableBase;
            // An LV syllable, whose offset is a multiple of 28, takes a trailing consonant by
            // addition, so 0xAC00 and 0x11A8 give 0xAC01.
            if (0 <= syllableOffset && syllableOffset < syllableCount && syllableOffset % trailCount == 0)
            {
                int trailOffset = second - trailBase;
                if (0 <= trailOffset && trailOffset <= trailCount)
                    return first + trailOffset;
            }

            return -1;
        }
    }
}
