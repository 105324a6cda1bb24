/*
 * Normalizes a string by compatibility decomposition followed by canonical composition. First each
 * character is expanded: Hangul syllables by arithmetic and all others through a decomposition
 * table. Next, combining marks are reordered by combining class. Finally, adjacent pairs are
 * recomposed using Hangul arithmetic and the AssistantSite composition tables. GetCombiningClass
 * drives both the reordering and the blocking test during composition, so the stages must run in
 * this order.
 */
using System.Text;

#pragma warning disable 1591

namespace MivaFen.Wpf
{
    internal class StubFactory
    {
        // First precomposed Hangul syllable.
        private const int HangulSyllableBase = 0xac00;
        // First leading jamo.
        private const int LeadingJamoBase = 0x1100;
        // First vowel jamo.
        private const int VowelJamoBase = 0x1161;
        // One below the first trailing jamo.
        private const int TrailingJamoBase = 0x11a7;
        // Number of composed syllables per leading jamo (588).
        private static readonly int SyllablesPerLeadingJamo = 21 * 28;
        // Number of leading jamo.
        private const int LeadingJamoCount = 19;
        // Number of vowel jamo.
        private const int VowelJamoCount = 21;
        // Number of trailing jamo (27) + 1 (to include none).
        private const int TrailingJamoCount = 28;
        // Number of precomposed Hangul syllables.
        private static readonly int HangulSyllableCount = LeadingJamoCount * SyllablesPerLeadingJamo;

        /// <summary>
        /// Normalizes text using compatibility decomposition followed by canonical composition.
        /// </summary>
        /// <param name="text">The text to normalize.</param>
        internal static string FormatResource(string text)
        {
            // Decomposition pass: each input char is replaced by its expansion, or copied when it
            // has none.
            var outPbuf = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char k = text[i];
                // The range ends at 0xD7AF, past the last syllable 0xAC00 + 11172 - 1 = 0xD7A3.
                // DecomposeHangul returns 0xD7A4 through 0xD7AF unchanged.
                if (k >= HangulSyllableBase && k <= 0xd7af)
                {
                    outPbuf.Append(DecomposeHangul(k));
                }
                else
                {
                    // idx indexes the expansion strings in ToolboxInfo.activeCancel; -1 means the
                    // char has no entry.
                    int idx = FindDecompositionIndex(k);
                    if (idx == -1)
                    {
                        outPbuf.Append(k);
                    }
                    else
                    {
                        outPbuf.Append(ToolboxInfo.activeCancel[idx]);
                    }
                }
            }
            // Marks must be in canonical order before composing, because the blocking test below
            // compares neighbouring combining classes.
            ApplyCanonicalOrdering(outPbuf);
            // Composition pass: starter is the index of the last class-0 char and lasth is the
            // class of the char just before i2. A char is tried against the starter when that
            // preceding char has class 0 or a class different from its own. Example: U+1100,
            // U+1161 compose to 0xAC00, and a following U+11A8 then joins that new syllable to
            // give 0xAC01.
            int lasth = 0;
            int starter = 0;
            int i2 = 0;
            while (i2 < outPbuf.Length)
            {
                int cc = GetCombiningClass(outPbuf[i2]);
                if (i2 > 0 && (lasth == 0 || lasth != cc))
                {
                    char c1 = outPbuf[starter];
                    char c2 = outPbuf[i2];
                    int r = Compose(c1, c2);
                    // On success the starter is replaced in place and the combined char is
                    // removed. i2 ends at the same index, which now holds the next char, and lasth
                    // is recomputed from its new left neighbour so that a later mark can still
                    // combine with the updated starter.
                    if (r != -1)
                    {
                        outPbuf[starter] = (char)r;
                        outPbuf.Remove(i2, 1);
                        i2--;
                        if (i2 == starter)
                        {
                            lasth = 0;
                        }
                        else
                        {
                            lasth = GetCombiningClass(outPbuf[i2 - 1]);
                        }
                        i2++;
                        continue;
                    }
                }
                if (cc == 0)
                {
                    starter = i2;
                }
                lasth = cc;
                i2++;
            }
            return outPbuf.ToString();
        }

        /// <summary>
        /// Binary search over StreamLoader.activeCancel, which is laid out as pairs of (char code,
        /// expansion index) and must be sorted by code. a and b bound the pair indexes, and the
        /// search returns -1 once the range narrows to one pair that does not match.
        /// </summary>
        private static int FindDecompositionIndex(char value)
        {
            int a = 0;
            int b = StreamLoader.activeCancel.Length / 2;
            while (true)
            {
                int m = (a + b) / 2;
                int n = StreamLoader.activeCancel[m * 2];
                if (value == n)
                {
                    return StreamLoader.activeCancel[m * 2 + 1];
                }
                if (m == a)
                {
                    return -1;
                }
                if (value > n)
                {
                    a = m;
                }
                else
                {
                    b = m;
                }
            }
        }

        /// <summary>
        /// Two-level lookup: the high byte selects a row through QueueType.optionsHandle, where -1
        /// gives class 0 for the whole block, and the low byte selects the class within that row.
        /// For U+0301, high is 3 and low is 1.
        /// </summary>
        private static int GetCombiningClass(char value)
        {
            int high = value >> 8;
            int low = value & 0xff;
            int a = QueueType.optionsHandle[high];
            if (a > -1)
            {
                return QueueType.activeCancel[a, low];
            }
            return 0;
        }

        /// <summary>
        /// Sorts marks by combining class, repeating passes until a full pass makes no swap. A mark
        /// whose class is lower than its predecessor's moves left past higher-class chars, and
        /// class-0 chars stop it, so marks never cross a starter. After the move, num2 takes num
        /// because the larger-class char now sits at i+1.
        /// </summary>
        private static void ApplyCanonicalOrdering(StringBuilder text)
        {
            bool flag = false;
            while (!flag)
            {
                flag = true;
                int num = 0;
                if (text.Length > 0)
                {
                    num = GetCombiningClass(text[0]);
                }
                for (int i = 0; i < text.Length - 1; i++)
                {
                    int num2 = GetCombiningClass(text[i + 1]);
                    if (num2 != 0 && num > num2)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (GetCombiningClass(text[j - 1]) <= num2)
                            {
                                break;
                            }
                            char c = text[j];
                            text[j] = text[j - 1];
                            text[j - 1] = c;
                            flag = false;
                        }
                        num2 = num;
                    }
                    num = num2;
                }
            }
        }

        /// <summary>
        /// Returns the composition role index for a char from the two-level AssistantSite table, or
        /// -1 when the high byte is outside the table or its row is -1.
        /// </summary>
        private static int GetCompositionIndex(char value)
        {
            if ((value >> 8) >= AssistantSite.rootKeywords.Length)
            {
                return -1;
            }
            int num = AssistantSite.rootKeywords[value >> 8];
            if (num == -1)
            {
                return -1;
            }
            return AssistantSite.uriInstance[num, value & 0xff];
        }

        /// <summary>
        /// Returns the composed char for the pair, or -1; Hangul is tried first. Otherwise the role
        /// indexes select a table. From managerDisposed up to currentGenerator, first has exactly
        /// one partner, listed in optionsHandle. From currentGenerator upward, second has exactly
        /// one partner, listed in handlerToken. Otherwise, a first below dataCount and a second
        /// from dataCount up to managerDisposed index the grid activeCancel, where a zero char
        /// means no composite.
        /// </summary>
        private static int Compose(char first, char second)
        {
            int num = ComposeHangul(first, second);
            if (num != -1)
            {
                return num;
            }
            int num2 = GetCompositionIndex(first);
            if (num2 >= AssistantSite.managerDisposed && num2 < AssistantSite.currentGenerator)
            {
                if (second == AssistantSite.optionsHandle[num2 - AssistantSite.managerDisposed, 0])
                {
                    return AssistantSite.optionsHandle[num2 - AssistantSite.managerDisposed, 1];
                }
                return -1;
            }
            else
            {
                int num3 = GetCompositionIndex(second);
                if (num3 >= AssistantSite.currentGenerator)
                {
                    if (first == AssistantSite.handlerToken[num3 - AssistantSite.currentGenerator, 0])
                    {
                        return AssistantSite.handlerToken[num3 - AssistantSite.currentGenerator, 1];
                    }
                    return -1;
                }
                else
                {
                    if (num2 >= 0 && num2 < AssistantSite.dataCount)
                    {
                        if (num3 >= AssistantSite.dataCount && num3 < AssistantSite.managerDisposed)
                        {
                            char[] array = AssistantSite.activeCancel[num2];
                            if (num3 - AssistantSite.dataCount < array.Length)
                            {
                                char c = array[num3 - AssistantSite.dataCount];
                                if (c == '\0')
                                {
                                    return -1;
                                }
                                return c;
                            }
                        }
                    }
                    return -1;
                }
            }
        }

        /// <summary>
        /// Splits a syllable into two or three jamo by arithmetic. For 0xAC01: num = 1, leading is
        /// 0x1100 + 1/588 = 0x1100, vowel is 0x1161 + (1 % 588)/28 = 0x1161, and trailing is 0x11A7
        /// + 1 % 28 = 0x11A8. A trailing value equal to TrailingJamoBase means no trailing jamo and
        /// is omitted.
        /// </summary>
        private static string DecomposeHangul(char value)
        {
            int num = value - HangulSyllableBase;
            if (num < 0 || num >= HangulSyllableCount)
            {
                return value.ToString();
            }
            var stringBuilder = new StringBuilder();
            int value1 = LeadingJamoBase + num / SyllablesPerLeadingJamo;
            int value2 = VowelJamoBase + num % SyllablesPerLeadingJamo / TrailingJamoCount;
            int num2 = TrailingJamoBase + num % TrailingJamoCount;
            stringBuilder.Append((char)value1);
            stringBuilder.Append((char)value2);
            if (num2 != TrailingJamoBase)
            {
                stringBuilder.Append((char)num2);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Combines one pair by arithmetic. A leading jamo plus a vowel jamo gives 0xAC00 + (L*21 +
        /// V)*28, so 0x1100 + 0x1161 gives 0xAC00. A syllable whose offset is divisible by 28 plus
        /// a trailing jamo adds that jamo's offset from 0x11A7, so 0xAC00 + 0x11A8 gives 0xAC01.
        /// </summary>
        private static int ComposeHangul(char first, char second)
        {
            int num = first - LeadingJamoBase;
            if (0 <= num && num < LeadingJamoCount)
            {
                int num2 = second - VowelJamoBase;
                if (0 <= num2 && num2 < VowelJamoCount)
                {
                    return HangulSyllableBase + (num * VowelJamoCount + num2) * TrailingJamoCount;
                }
            }
            int num3 = first - HangulSyllableBase;
            if (0 <= num3 && num3 < HangulSyllableCount && num3 % TrailingJamoCount == 0)
            {
                int num4 = second - TrailingJamoBase;
                if (0 <= num4 && num4 <= TrailingJamoCount)
                {
                    return first + num4;
                }
            }
            return -1;
        }
    }
}
