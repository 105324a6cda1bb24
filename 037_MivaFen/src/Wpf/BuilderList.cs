/*
 * Rewrites a string into a composed normal form. Each char is first decomposed: Hangul syllables
 * by arithmetic, other chars through a sorted lookup table. Runs of combining marks are then put
 * into canonical order by combining class, and finally adjacent chars are recombined pairwise,
 * trying Hangul arithmetic before the table-driven pair lookup. The class keeps no state of its
 * own; all tables are static arrays held by other classes. Sorting must happen before the
 * composition pass, because that pass decides blocking from the classes of neighboring chars.
 */
using System.Text;

namespace MivaFen.Wpf
{
    internal class BuilderList
    {
        private const int SyllableBase = 0xAC00;

        private const int LeadBase = 0x1100;
        private const int VowelBase = 0x1161;
        private const int TrailBase = 0x11A7;

        private const int LeadCount = 19;

        private const int VowelCount = 21;
        private const int TrailCount = 28;

        /// <summary>
        /// 21 * 28 = 588 syllables per leading consonant, and 19 * 588 = 11172 syllables in total,
        /// so valid syllables run from 0xAC00 to 0xD7A3.
        /// </summary>
        private static readonly int VowelTrailCount = VowelCount * TrailCount;
        private static readonly int SyllableCount = LeadCount * VowelTrailCount;

        /// <summary>
        /// Gets composed string by performing jamo composition forms.
        /// </summary>
        internal static string SelectControl(string text)
        {
            var result = new StringBuilder();

            for (int i = 0; i < text.Length; i++)
            {
                char pathElement = text[i];

                // The range check reaches 0xD7AF, but DecomposeHangul returns any char past the
                // last syllable unchanged.
                if (pathElement >= SyllableBase && pathElement <= 0xD7AF)
                {
                    result.Append(DecomposeHangul(pathElement));
                }
                else
                {
                    // A non-negative result is an index into BitmapInvoker.logPosition, whose
                    // entry is appended in place of the char; -1 keeps the char as it is.
                    int value = FindDecomposition(pathElement);
                    if (value == -1)
                    {
                        result.Append(pathElement);
                    }
                    else
                    {
                        result.Append(BitmapInvoker.logPosition[value]);
                    }
                }
            }

            SortCombiningMarks(result);

            // last holds the combining class of the previous char kept, and last0 is the index of
            // the most recent starter (class 0), the char a later one may compose into. It starts
            // at 0, so a leading non-starter still serves as the anchor.
            int last = 0;
            int last0 = 0;
            for(int index = 0; index < result.Length; ++index)
            {
                int buffer = GetCombiningClass(result[index]);
                if (index > 0)
                {
                    // A char may compose with the anchor if the previous char is a starter or has
                    // a different class; a neighbor of the same class blocks it.
                    if (last == 0 || last != buffer)
                    {
                        var characterC1 = result[last0];
                        var characterC2 = result[index];
                        var compositionCode = Compose(characterC1, characterC2);
                        if (compositionCode != -1)
                        {
                            // On success the anchor is replaced in place and the current char
                            // removed; index is stepped back so the loop's increment revisits
                            // whatever slid into this slot.
                            result[last0] = (char)compositionCode;
                            result.Remove(index, 1);
                            index--;
                            // The removed char directly followed the anchor, so last is reset to 0
                            // and the next char can compose too. Example: U+1100 U+1161 U+11A8
                            // first becomes 0xAC00 U+11A8, then 0xAC01.
                            if (index == last0)
                            {
                                last = 0;
                                continue;
                            }
                            last = GetCombiningClass(result[index - 1]);
                            continue;
                        }
                    }
                }

                // Every starter becomes the new composition anchor.
                if (buffer == 0)
                {
                    last0 = index;
                }
                last = buffer;
            }

            return result.ToString();
        }

        /// <summary>
        /// Binary search over XmlFileHelper.logPosition read as (key, value) pairs sorted by key,
        /// with keys at even positions; high is the number of pairs and is exclusive.
        /// </summary>
        private static int FindDecomposition(char c)
        {
            int low = 0;
            int high = XmlFileHelper.logPosition.Length / 2;
            while (true)
            {
                int mid = (low + high) / 2;
                int midElement = XmlFileHelper.logPosition[mid * 2];
                if (c == midElement)
                {
                    return XmlFileHelper.logPosition[mid * 2 + 1];
                }

                // The range has narrowed to a single pair that did not match, so the char has no
                // entry.
                if (mid == low)
                {
                    return -1;
                }

                if (c > midElement)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
        }

        /// <summary>
        /// Gets the combining class of a char.
        /// </summary>
        /// <returns>Combining class of the char. 0 if it is a starter.</returns>
        private static int GetCombiningClass(char c)
        {
            // Two-level lookup: the high byte picks a page through managerInitialized and the low
            // byte indexes within it. A page of -1 means every char in that 256-char block is a
            // starter.
            int controlType = c >> 8;
            int eventDispatcher = c & 0xff;

            int validSelection = PluginQueue.managerInitialized[controlType];
            if (validSelection > -1)
            {
                return PluginQueue.logPosition[validSelection, eventDispatcher];
            }

            else return 0;
        }

        /// <summary>
        /// Sorts the combining marks into canonical order.
        /// </summary>
        private static void SortCombiningMarks(StringBuilder text)
        {
            // Passes repeat until one completes without a swap.
            bool screenIndex = false;
            while (!screenIndex)
            {
                screenIndex = true;
                int previous = 0;
                if (text.Length > 0)
                {
                    previous = GetCombiningClass(text[0]);
                }

                for (int index = 0; index < text.Length - 1; ++index)
                {
                    int next = GetCombiningClass(text[index + 1]);
                    // A mark whose class is below its predecessor's slides left past every char of
                    // higher class. It stops at a starter because class 0 is never greater than
                    // next. Example: classes 0, 230, 220 become 0, 220, 230.
                    if ((next != 0) && (previous > next))
                    {
                        for (int position = index + 1; position > 0; --position)
                        {
                            if (GetCombiningClass(text[position - 1]) <= next)
                            {
                                break;
                            }

                            char temp = text[position];
                            text[position] = text[position - 1];
                            text[position - 1] = temp;

                            screenIndex = false;
                        }
                        // After the slide, the char with class previous sits at index + 1, so the
                        // next comparison must use its class.
                        next = previous;
                    }
                    previous = next;
                }
            }
        }

        /// <summary>
        /// Same page-then-offset lookup as GetCombiningClass. Pages past the end of nextPath, or
        /// marked -1, give no composition index.
        /// </summary>
        private static int GetCompositionIndex(char c)
        {
            if (c >> 8 >= BookmarkResolver.nextPath.Length)
            {
                return -1;
            }
            int validSelection = BookmarkResolver.nextPath[c >> 8];
            if (validSelection == -1)
            {
                return -1;
            }
            return BookmarkResolver.addressInstance[validSelection, c & 0xff];
        }

        /// <summary>
        /// Gets the char that first and second can be composed to.
        /// </summary>
        /// <returns>composed char. -1 if cant be composed.</returns>
        private static int Compose(char first, char second)
        {
            //try jamo composition
            int jamoM = ComposeHangul(first, second);
            if (jamoM != -1)
            {
                return jamoM;
            }

            // Indexes in [lockMap, generatorDisposed) belong to first chars with exactly one
            // partner; their row in managerInitialized holds (second, result).
            int s1 = GetCompositionIndex(first);
            if ((s1 >= BookmarkResolver.lockMap) && (s1 < BookmarkResolver.generatorDisposed))
            {
                if (second == BookmarkResolver.managerInitialized[s1 - BookmarkResolver.lockMap, 0])
                {
                    return BookmarkResolver.managerInitialized[s1 - BookmarkResolver.lockMap, 1];
                }
                return -1;
            }

            int t1 = GetCompositionIndex(second);
            // Indexes from generatorDisposed upward belong to second chars with exactly one
            // partner; their row in pathHeader holds (first, result).
            if (t1 >= BookmarkResolver.generatorDisposed)
            {
                if (first == BookmarkResolver.pathHeader[t1 - BookmarkResolver.generatorDisposed, 0])
                {
                    return BookmarkResolver.pathHeader[t1 - BookmarkResolver.generatorDisposed, 1];
                }
                return -1;
            }

            // In the general case the first char has an index below firstWindow and the second an
            // index in [firstWindow, lockMap). The result is read from the first char's row,
            // offset by firstWindow.
            if (s1 >= 0 && s1 < BookmarkResolver.firstWindow && t1 >= BookmarkResolver.firstWindow && t1 < BookmarkResolver.lockMap)
            {
                char[] compositions = BookmarkResolver.logPosition[s1];
                // Rows may be shorter than the second range; a missing cell or a stored 0 both
                // mean the pair does not compose.
                if (t1 - BookmarkResolver.firstWindow < compositions.Length)
                {
                    char composed = compositions[t1 - BookmarkResolver.firstWindow];
                    if (composed == 0) return -1;
                    else return composed;
                }
            }
            return -1;
        }

        private static string DecomposeHangul(char c)
        {
            // Example: 0xAC01 gives query 1, so the lead is 0x1100 + 1 / 588 = 0x1100, the vowel
            // is 0x1161 + (1 % 588) / 28 = 0x1161, and the trail is 0x11A7 + 1 = 0x11A8.
            int query = c - SyllableBase;

            if (query < 0 || query >= SyllableCount)
            {
                return c.ToString();
            }

            StringBuilder builder = new StringBuilder();

            int controlType  = LeadBase + query / VowelTrailCount;
            int eventDispatcher = VowelBase + query % VowelTrailCount / TrailCount;
            int r2 = TrailBase + query % TrailCount;

            builder.Append((char)controlType);
            builder.Append((char)eventDispatcher);

            // A trail offset of 0 means the syllable has no final consonant, so only two jamo are
            // emitted.
            if (r2 != TrailBase)
            {
                builder.Append((char)r2);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets composed char by performing jamo composition.
        /// </summary>
        /// <returns>composed char. -1 if can't be composed.</returns>
        private static int ComposeHangul(char first, char second)
        {
            // 초성
            int n = first - LeadBase;
            // Lead plus vowel gives an LV syllable 0xAC00 + (n * 21 + d) * 28; n = 0 and d = 0
            // yield 0xAC00.
            if ((0 <= n) && (n < LeadCount))
            {
                // 중성
                int d = second - VowelBase;
                if ((0 <= d) && (d < VowelCount))
                {
                    return SyllableBase + ((n * VowelCount) + d) * TrailCount;
                }
            }

            int s = first - SyllableBase;
            // Only an LV syllable (s % 28 == 0) accepts a trailing consonant. Its offset t runs
            // from 1 to 27 and is added directly to the syllable; t = 0 is excluded because
            // TrailBase itself is not a trailing consonant.
            if ((0 <= s) && (s < SyllableCount) && (s % TrailCount == 0))
            {
                int t = second - TrailBase;
                if ((0 < t) && (t < TrailCount))
                {
                    return first + t;
                }
            }

            return -1;
        }
    }
}
