/*
 * Turns a string into a compatibility-decomposed and then recomposed form in three passes over one
 * StringBuilder. First, each character is decomposed: Hangul syllables by arithmetic, other
 * characters through a sorted lookup table. Next, runs of nonzero-combining-class marks are put in
 * ascending class order. Finally, each later character is tried against the most recent class-0
 * starter, and a successful pair is replaced in place by the composed character. The Hangul
 * constants drive both the arithmetic split and its inverse in ComposeHangul.
 */
namespace MivaFen.NetCore
{
    internal class NfkcNormalizer
    {
        /// <summary>
        /// Equals VowelCount times TrailCount (21 × 28), the number of syllables that share one
        /// lead.
        /// </summary>
        private static readonly int VowelTrailCount = 588;
        /// <summary>
        /// 19 leads × 588 gives 11172 syllables, so the last one is HangulBase + 11171 = 55203.
        /// </summary>
        private static readonly int SyllableCount = 19 * VowelTrailCount;

        private const int HangulBase = 44032;
        private const int LeadBase = 4352;
        private const int VowelBase = 4449;
        private const int TrailBase = 4519;
        private const int LeadCount = 19;
        private const int VowelCount = 21;
        private const int TrailCount = 28;

        /// <summary>
        /// text must be non-null, since text.Length is read directly.
        /// </summary>
        internal static string Normalize(string text)
        {
            var sb = new System.Text.StringBuilder();
            for (var i = 0; i < text.Length; i++)
            {
                var ch = text[i];
                // The bound 55215 reaches past the last syllable, 55203; DecomposeSyllable returns
                // codes 55204 to 55215 unchanged through its own range check.
                if ((ch >= HangulBase) && (ch <= 55215))
                {
                    sb.Append(DecomposeSyllable(ch));
                    continue;
                }
                // A character missing from the lookup table is copied as is; otherwise the
                // returned value indexes its replacement string.
                var index = FindDecompositionIndex(ch);
                if (index == -1) sb.Append(ch);
                else sb.Append(CompatibilityDecompositionTable.Decompositions[index]); // add its decomposition
            }
            // Marks must be in class order before composing, because the blocking test below
            // compares each mark only with the class of the mark kept just before it.
            SortByCombiningClass(sb);
            // level holds the combining class of the last character kept after the current
            // starter. A character may join the starter only if no kept character stands between
            // them whose class is its own, or any class when the character itself has class 0.
            var level = 0;
            // This is the position of the current starter; it stays 0 until a class-0 character is
            // met, even if sb[0] has another class.
            var syllableIdx = 0;
            for (var i = 0; i < sb.Length; i++)
            {
                var curcate = GetCombiningClass(sb[i]);
                if (i > 0)
                {
                    // Main processing conditions for Hangul Jamos combination
                    if ((level == 0) || (curcate != 0 && level != curcate))
                    {
                        var c1 = sb[syllableIdx];
                        var c2 = sb[i];
                        var combined = Compose(c1, c2); // combine
                        if (combined != -1)
                        {
                            sb[syllableIdx] = (char)combined; // replace
                            sb.Remove(i, 1); // and erase
                            // After i-- and the loop's i++, the character that slid into position
                            // i is tested next against the same starter.
                            i--; // erased
                            // If the erased character sat right after the starter, nothing blocks
                            // the next one. For a lead, vowel and trail sequence, this lets the
                            // new LV syllable combine with the class-0 trail at once.
                            if (i == syllableIdx)
                                level = 0;
                            else level = GetCombiningClass(sb[i - 1]);
                            continue; // after combined, go back to the previous char
                        }
                    }
                }
                // A class-0 character that did not combine becomes the new starter.
                if (curcate == 0)
                    syllableIdx = i;
                level = curcate;
            } // for
            return sb.ToString();
        }

        /// <summary>
        /// Binary search over Entries, read as sorted (key, value) pairs. start is inclusive and
        /// end is exclusive, and the search gives up once the window narrows to one pair whose key
        /// differs.
        /// </summary>
        static int FindDecompositionIndex(char ch)
        {
            int start = 0;
            int end = CompatibilityCharacterTable.Entries.Length / 2;
            for (; ; )
            {
                var mid = (start + end) / 2;
                var key = CompatibilityCharacterTable.Entries[mid * 2];
                if (ch == key) return CompatibilityCharacterTable.Entries[(mid * 2) + 1];
                if (mid == start) return -1;
                if (ch > key) start = mid;
                else end = mid;
            }
        }

        /// <summary>
        /// Two-level lookup: the high byte picks a row of Classes, and -1 marks a block whose
        /// characters are all class 0. BlockRows is indexed without a length check, so it must
        /// cover every high byte up to 255.
        /// </summary>
        static int GetCombiningClass(char ch)
        {
            var cate1 = ch >> 8;
            var cate2 = ch & 0xff;

            var category = CombiningClassTable.BlockRows[cate1];
            if (category > -1) return CombiningClassTable.Classes[category, cate2];
            return 0;
        }

        /// <summary>
        /// Repeats passes until one makes no swap. In each pass, a nonzero-class mark that follows
        /// a higher class is shifted left past every higher-class neighbour. For example, classes
        /// 0, 230, 220 become 0, 220, 230.
        /// </summary>
        static void SortByCombiningClass(System.Text.StringBuilder buffer)
        {
            // sort by category
            var finish = false;
            while (!finish)
            {
                finish = true;
                var prevcate = 0;
                if (buffer.Length > 0)
                    prevcate = GetCombiningClass(buffer[0]);
                for (var k = 0; k < buffer.Length - 1; k++)
                {
                    var curcate = GetCombiningClass(buffer[k + 1]);
                    if ((curcate != 0) && (prevcate > curcate))
                    {
                        for (var m = k + 1; m > 0; m--)
                        {
                            // A neighbour with an equal or lower class stops the shift, so class-0
                            // starters are never crossed and equal classes keep their order.
                            if (GetCombiningClass(buffer[m - 1]) <= curcate) 
                                break;
                            // swap
                            var tt = buffer[m];
                            buffer[m] = buffer[m - 1];
                            buffer[m - 1] = tt;
                            finish = false;
                        }
                        // After shifting, position k+1 holds the former buffer[k], so its class
                        // stays the one compared next.
                        curcate = prevcate;
                    }
                    prevcate = curcate;
                }
            }
        }

        /// <summary>
        /// Returns -1 when the high byte lies beyond BlockRows or its row is -1. Compose's range
        /// tests all reject -1 except the single-seconds test on the second character.
        /// </summary>
        static int GetJamoType(char ch)
        {
            if ((ch >> 8) >= CompositionTable.BlockRows.Length) return -1;
            var t1 = CompositionTable.BlockRows[ch >> 8];
            if (t1 == -1) return -1;
            return CompositionTable.Types[t1, ch & 0xff];
        }

        static int Compose(char first, char second)
        {
            var t2 = ComposeHangul(first, second);
            if (t2 != -1) return t2;
            var h1 = GetJamoType(first);
            // Types in [SingleFirstsStart, SingleSecondsStart) compose with only one specific following
            // character.
            if ((h1 >= CompositionTable.SingleFirstsStart) && (h1 < CompositionTable.SingleSecondsStart))
            {
                if (second == CompositionTable.SingleFirsts[h1 - CompositionTable.SingleFirstsStart, 0])
                    return CompositionTable.SingleFirsts[h1 - CompositionTable.SingleFirstsStart, 1];
                return -1;
            }
            var h2 = GetJamoType(second);
            // Types from SingleSecondsStart upward compose with only one specific preceding character.
            if (h2 >= CompositionTable.SingleSecondsStart)
            {
                if (first == CompositionTable.SingleSeconds[h2 - CompositionTable.SingleSecondsStart, 0])
                    return CompositionTable.SingleSeconds[h2 - CompositionTable.SingleSecondsStart, 1];
                return -1;
            }
            // General pairs: a first-type character selects a row of Pairs, and the second's
            // offset selects a column. Short rows and 0 entries mean there is no composition.
            if (((h1 >= 0) && (h1 < CompositionTable.SecondsStart)) &&
                ((h2 >= CompositionTable.SecondsStart) && (h2 < CompositionTable.SingleFirstsStart)))
            {
                var tmp = CompositionTable.Pairs[h1];
                if ((h2 - CompositionTable.SecondsStart) < tmp.Length)
                {
                    var v = tmp[h2 - CompositionTable.SecondsStart];
                    if (v == 0) return -1;
                    return v;
                }
            }
            return -1;
        }

        static string DecomposeSyllable(char ch)
        {
            var schIndex = ch - NfkcNormalizer.HangulBase;
            if ((schIndex < 0) || (schIndex >= SyllableCount))
                return ch.ToString();

            var schBuff = new System.Text.StringBuilder();
            // For schIndex 600: lead 4352 + 1 = 4353, vowel 4449 + 12/28 = 4449, trail 4519 + 12 =
            // 4531. For schIndex 588, the trail offset is 0 and only two characters are produced.
            var chosungIndex = LeadBase + (schIndex / VowelTrailCount);
            var jungsungIndex = VowelBase + ((schIndex % VowelTrailCount) / TrailCount);
            var jongsungIndex = TrailBase + (schIndex % TrailCount);
            schBuff.Append((char)(chosungIndex));
            schBuff.Append((char)(jungsungIndex));
            if (jongsungIndex != TrailBase)
                schBuff.Append((char)jongsungIndex);

            return schBuff.ToString();
        }

        static int ComposeHangul(char first, char second)
        {
            var h1 = first - NfkcNormalizer.LeadBase;
            if ((0 <= h1) && (h1 < LeadCount))
            {
                var h2 = second - VowelBase;
                if ((0 <= h2) && (h2 < VowelCount))
                {
                    // 4353 with 4449 gives h1 1 and h2 0, so the result is 44032 + 21 × 28 =
                    // 44620.
                    return NfkcNormalizer.HangulBase + (((h1 * VowelCount) + h2) * TrailCount);
                }
            }
            var h3 = first - NfkcNormalizer.HangulBase;
            // Only a syllable with no trail takes one; 44620 with 4531 gives 44620 + 12 = 44632,
            // the inverse of the 600 example.
            if ((0 <= h3) && (h3 < SyllableCount) && ((h3 % TrailCount) == 0))
            {
                var h4 = second - TrailBase;
                if ((0 < h4) && (h4 < TrailCount))
                {
                    return (first + h4);
                }
            }
            return -1;
        }
    }
}
