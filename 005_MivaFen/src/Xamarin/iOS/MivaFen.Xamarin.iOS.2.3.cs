/*
 * Produces a canonically composed (NFC-style) Unicode string and checks passwords against a
 * profile of character rules. PrintCondition runs in three stages: it decomposes each character
 * (Hangul by arithmetic, others by table lookup), sorts combining marks by combining class, then
 * recomposes starter and mark pairs. ResolveVector rejects, deletes or maps characters to spaces,
 * normalizes the result through PrintCondition, then applies prohibited-character and
 * bidirectional checks. Both classes depend on static lookup tables held in other types.
 */
namespace MivaFen.Xamarin.iOS {
    /// <summary>
    /// Normalizes strings; every helper is static and keeps no state between calls, so calls can
    /// come in any order.
    /// </summary>
    internal class MenuItemSite {
        /// <summary>
        /// These base code points and counts follow the Unicode Hangul syllable arithmetic:
        /// syllables start at SBase, and the leading, vowel and trailing jamo start at LBase, VBase
        /// and TBase.
        /// </summary>
        private const int SBase = 44032;
        private const int LBase = 4352;
        private const int VBase = 4449;
        private const int TBase = 4519;
        private const int LCount = 19;
        private const int VCount = 21;
        private const int TCount = 28;
        public MenuItemSite() {
        }
        /// <summary>
        /// NCount is VCount * TCount (21 * 28 = 588), the number of syllables per leading
        /// consonant, and SCount = 19 * 588 = 11172 is the full syllable count.
        /// </summary>
        private static readonly int NCount = 588;
        private static readonly int SCount = 19 * NCount;
        internal static string PrintCondition(string text) {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            int lastClass, starterIndex;
            int index = 0;
            while (index < text.Length) {
                char ch = text[index];
                // Characters from SBase through 55215 are sent to DecomposeHangul, which gives
                // back unchanged any character past the last syllable (44032 + 11172 - 1 = 55203).
                if (ch >= SBase && ch <= 55215) {
                    result.Append(DecomposeHangul(ch));
                } else {
                    int decomposition = FindDecomposition(ch);
                    if (decomposition == -1) {
                        result.Append(ch);
                    } else {
                        result.Append(ComponentDesigner.previousMessage[decomposition]);
                    }
                }
                index++;
            }
            // Marks must be in combining-class order before composing, because the blocking test
            // below compares each mark only with the class of the character just before it.
            ReorderMarks(result);
            lastClass = 0;
            starterIndex = 0;
            // starterIndex tracks the latest class-0 character, the only place a composite is
            // written, and lastClass is the class of the previous surviving character.
            for (int i = 0; i < result.Length; i++) {
                int combiningClass = GetCombiningClass(result[i]);
                if (i > 0) {
                    // A mark may join the starter only if no earlier mark since the starter has
                    // the same class.
                    if (lastClass == 0 || lastClass != combiningClass) {
                        char starter = result[starterIndex];
                        char current = result[i];
                        int composite = ComposePair(starter, current);
                        if (composite != -1) {
                            // The composite replaces the starter in place and the consumed
                            // character is removed, so i steps back to revisit the character that
                            // now occupies this slot.
                            result[starterIndex] = (char)composite;
                            result.Remove(i, 1);
                            i--;
                            // If the removed character sat right after the starter, lastClass
                            // resets to 0 so the next character can compose as well, e.g. leading
                            // 4352 plus vowel 4449 becomes 44032, then a following trailing 4520
                            // turns it into 44033.
                            if (i == starterIndex) {
                                lastClass = 0;
                                continue;
                            }
                            lastClass = GetCombiningClass(result[i - 1]);
                            continue;
                        }
                    }
                }
                if (combiningClass == 0) {
                    starterIndex = i;
                }
                lastClass = combiningClass;
            }
            return result.ToString();
        }
        /// <summary>
        /// Binary-searches a flat array of (character, decomposition index) pairs, which must be
        /// sorted by character; it returns -1 once the window shrinks to one pair without a match.
        /// </summary>
        private static int FindDecomposition(char ch) {
            int low = 0;
            int high = IconCollection.previousMessage.Length / 2;
            while (true) {
                int middle = (low + high) / 2;
                int key = IconCollection.previousMessage[middle * 2];
                if (ch == key) {
                    return IconCollection.previousMessage[middle * 2 + 1];
                }
                if (middle == low) {
                    return -1;
                }
                if (ch > key) {
                    low = middle;
                } else {
                    high = middle;
                }
            }
        }
        /// <summary>
        /// Reads a two-level table: the high byte picks a row through StubSettings.firstColor, the
        /// low byte indexes into it; e.g. 0x0301 looks at page 3, offset 1. Pages with no row give
        /// class 0.
        /// </summary>
        private static int GetCombiningClass(char ch) {
            int page = ch >> 8;
            int offset = ch & 255;
            int pageIndex = StubSettings.firstColor[page];
            if (pageIndex > -1) {
                return StubSettings.previousMessage[pageIndex, offset];
            }
            return 0;
        }
        /// <summary>
        /// Moves each out-of-order mark left past marks of higher class, stopping at any character
        /// of equal or lower class. Starters have class 0, so marks never cross them, and equal
        /// classes keep their order. Full passes repeat until one makes no swap.
        /// </summary>
        private static void ReorderMarks(System.Text.StringBuilder text) {
            bool sorted = false;
            while (!sorted) {
                sorted = true;
                int previousClass = 0;
                if (text.Length > 0) {
                    previousClass = GetCombiningClass(text[0]);
                }
                int index = 0;
                while (index < text.Length - 1) {
                    int nextClass = GetCombiningClass(text[index + 1]);
                    if (nextClass != 0 && previousClass > nextClass) {
                        for (int j = index + 1; j > 0; j--) {
                            if (GetCombiningClass(text[j - 1]) <= nextClass) {
                                break;
                            }
                            char swap = text[j];
                            text[j] = text[j - 1];
                            text[j - 1] = swap;
                            sorted = false;
                        }
                        // After the shift, index + 1 holds the mark that was moved past, so its
                        // class becomes the previous class for the next step.
                        nextClass = previousClass;
                    }
                    previousClass = nextClass;
                    index++;
                }
            }
        }
        /// <summary>
        /// Maps a character through a two-level table to a composition index, or -1 if its page
        /// lies beyond the table or has no row.
        /// </summary>
        private static int GetCompositionIndex(char ch) {
            if (ch >> 8 >= TeltanexSerializer.cancelHandle.Length) {
                return -1;
            }
            int page = TeltanexSerializer.cancelHandle[ch >> 8];
            if (page == -1) {
                return -1;
            }
            return TeltanexSerializer.addressID[page, ch & 255];
        }
        /// <summary>
        /// The index range decides the lookup: [nextCategory, managerCollection) marks a first
        /// character with a single partner in firstColor; managerCollection and above marks a
        /// second character with a single partner in generatorList. Otherwise a first index below
        /// queryInstance and a second index in [queryInstance, nextCategory) select a cell of a
        /// jagged matrix, where 0 means no composite.
        /// </summary>
        private static int ComposePair(char first, char second) {
            int hangul = ComposeHangul(first, second);
            if (hangul != -1) {
                return hangul;
            }
            int firstIndex = GetCompositionIndex(first);
            if (firstIndex >= TeltanexSerializer.nextCategory) {
                if (firstIndex < TeltanexSerializer.managerCollection) {
                    if (second == TeltanexSerializer.firstColor[firstIndex - TeltanexSerializer.nextCategory, 0]) {
                        return TeltanexSerializer.firstColor[firstIndex - TeltanexSerializer.nextCategory, 1];
                    }
                    return -1;
                }
            }
            int secondIndex = GetCompositionIndex(second);
            if (secondIndex >= TeltanexSerializer.managerCollection) {
                if (first == TeltanexSerializer.generatorList[secondIndex - TeltanexSerializer.managerCollection, 0]) {
                    return TeltanexSerializer.generatorList[secondIndex - TeltanexSerializer.managerCollection, 1];
                }
                return -1;
            }
            if (firstIndex >= 0 && firstIndex < TeltanexSerializer.queryInstance && secondIndex >= TeltanexSerializer.queryInstance && secondIndex < TeltanexSerializer.nextCategory) {
                char[] row = TeltanexSerializer.previousMessage[firstIndex];
                if (secondIndex - TeltanexSerializer.queryInstance < row.Length) {
                    char composite = row[secondIndex - TeltanexSerializer.queryInstance];
                    if (composite == 0) {
                        return -1;
                    }
                    return composite;
                }
            }
            return -1;
        }
        /// <summary>
        /// Splits a syllable index into its parts, e.g. 44033 gives index 1, so leading 4352 +
        /// 1/588 = 4352, vowel 4449 + (1 % 588)/28 = 4449, trailing 4519 + 1 = 4520. A trailing
        /// index of 0 means no final consonant, so nothing is appended.
        /// </summary>
        private static string DecomposeHangul(char syllable) {
            int syllableIndex = syllable - SBase;
            if (syllableIndex < 0 || syllableIndex >= SCount) {
                return syllable.ToString();
            }
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            int leading = LBase + syllableIndex / NCount;
            int vowel = VBase + syllableIndex % NCount / TCount;
            int trailing = TBase + syllableIndex % TCount;
            result.Append((char)leading);
            result.Append((char)vowel);
            if (trailing != TBase) {
                result.Append((char)trailing);
            }
            return result.ToString();
        }
        /// <summary>
        /// Handles the two Hangul compositions: leading + vowel gives SBase + (L * 21 + V) * 28,
        /// and a syllable without a final (index % 28 == 0) plus a trailing jamo gives first +
        /// trailingIndex. TBase itself is excluded because index 0 stands for no final.
        /// </summary>
        private static int ComposeHangul(char first, char second) {
            int leadingIndex = first - LBase;
            int syllableIndex;
            if (0 <= leadingIndex) {
                if (leadingIndex < LCount) {
                    int vowelIndex = second - VBase;
                    if (0 <= vowelIndex && vowelIndex < VCount) {
                        return SBase + (leadingIndex * VCount + vowelIndex) * TCount;
                    }
                }
            }
            syllableIndex = first - SBase;
            if (0 <= syllableIndex && syllableIndex < SCount && syllableIndex % TCount == 0) {
                int trailingIndex = second - TBase;
                if (0 < trailingIndex && trailingIndex < TCount) {
                    return first + trailingIndex;
                }
            }
            return -1;
        }
    }
    /// <summary>
    /// Validates and prepares a password string, throwing ArgumentException for any rule it breaks.
    /// </summary>
    internal class MemorySet {
        public MemorySet() {
        }
        internal static string ResolveVector(string password) {
            if (password == null) {
                throw new System.ArgumentNullException(DiskService.ShowVector(504409));
            }
            System.Text.StringBuilder text = new System.Text.StringBuilder(password);
            // This set is checked on the raw input, before any mapping or normalization.
            if (ContainsAny(text, ToolboxQueue.previousMessage)) {
                throw new System.ArgumentException(DiskService.ShowVector(504420));
            }
            RemoveAll(text, ToolboxQueue.firstColor);
            bool hasLeftToRight;
            for (int i = 0; i < text.Length; i++) {
                // Characters in this set become plain spaces. The same set is checked again after
                // normalization, in case normalization produces one of them.
                if (System.Array.IndexOf<char>(ToolboxQueue.addressID, text[i]) != -1) {
                    text[i] = ' ';
                }
            }
            // Normalization runs only after the deletions and space mapping, so what it composes
            // is the mapped text.
            text = new System.Text.StringBuilder(MenuItemSite.PrintCondition(text.ToString()));
            if (ContainsAny(text, ToolboxQueue.addressID) || ContainsAny(text, ToolboxQueue.reasonList) || (ContainsAny(text, ToolboxQueue.urlAvailable) || ContainsAny(text, ToolboxQueue.syncObjectDisposed) || (ContainsAny(text, ToolboxQueue.colorHandle) || (ContainsAny(text, ToolboxQueue.nextSyncObject) || (ContainsAny(text, ToolboxQueue.outputLength) || (ContainsAny(text, ToolboxQueue.logPosition) || ContainsAny(text, ToolboxQueue.firstPropStore))))))) {
                throw new System.ArgumentException(DiskService.ShowVector(504501));
            }
            bool hasRightToLeft = ContainsAny(text, ToolboxQueue.keywordsID);
            hasLeftToRight = ContainsAny(text, ToolboxQueue.syncObject);
            // The input is rejected if it contains characters from both direction groups.
            if (hasRightToLeft & hasLeftToRight) {
                throw new System.ArgumentException(DiskService.ShowVector(504582));
            }
            if (hasRightToLeft) {
                // hasRightToLeft being true proves the text holds at least one character, so
                // indexing its first and last positions is in range.
                if (!IsInRanges(text[0], ToolboxQueue.keywordsID) || !IsInRanges(text[text.Length - 1], ToolboxQueue.keywordsID)) {
                    throw new System.ArgumentException(DiskService.ShowVector(504582));
                }
            }
            return text.ToString();
        }
        /// <summary>
        /// Returns true as soon as any listed character appears anywhere; with an empty text or an
        /// empty list it returns false.
        /// </summary>
        private static bool ContainsAny(System.Text.StringBuilder text, char[] chars) {
            for (int i = 0; i < chars.Length; i++) {
                char ch = chars[i];
                int index = 0;
                while (index < text.Length) {
                    if (ch == text[index]) {
                        return true;
                    }
                    index++;
                }
            }
            return false;
        }
        /// <summary>
        /// Each entry is one character or an inclusive start-to-end pair; entries of any other
        /// length are skipped.
        /// </summary>
        private static bool ContainsAny(System.Text.StringBuilder text, char[][] ranges) {
            for (int i = 0; i < ranges.Length; i++) {
                char[] range = ranges[i];
                if (1 == range.Length) {
                    char ch = range[0];
                    int index = 0;
                    while (index < text.Length) {
                        if (ch == text[index]) {
                            return true;
                        }
                        index++;
                    }
                } else if (2 == range.Length) {
                    char start = range[0];
                    char end = range[1];
                    int index = 0;
                    while (index < text.Length) {
                        if (start <= text[index]) {
                            if (end >= text[index]) {
                                return true;
                            }
                        }
                        index++;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses the same entry format as the range overload of ContainsAny, but tests a single
        /// character.
        /// </summary>
        private static bool IsInRanges(char ch, char[][] ranges) {
            for (int i = 0; i < ranges.Length; i++) {
                char[] range = ranges[i];
                if (1 == range.Length) {
                    if (ch == range[0]) {
                        return true;
                    }
                } else if (2 == range.Length) {
                    char start = range[0];
                    char end = range[1];
                    if (start <= ch && end >= ch) {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The index advances only when nothing is removed, so a run of adjacent matches is removed
        /// in full.
        /// </summary>
        private static void RemoveAll(System.Text.StringBuilder text, char[] chars) {
            for (int i = 0; i < chars.Length; i++) {
                char ch = chars[i];
                int index = 0;
                while (index < text.Length) {
                    if (ch == text[index]) {
                        text.Remove(index, 1);
                    } else {
                        index++;
                    }
                }
            }
        }
        /// <summary>
        /// Removes single characters and inclusive ranges. After a removal it continues without
        /// advancing, because the next character has shifted into the same index.
        /// </summary>
        private static void RemoveAll(System.Text.StringBuilder text, char[][] ranges) {
            for (int i = 0; i < ranges.Length; i++) {
                char[] range = ranges[i];
                if (1 == range.Length) {
                    char ch = range[0];
                    int index = 0;
                    while (index < text.Length) {
                        if (ch == text[index]) {
                            text.Remove(index, 1);
                        } else {
                            index++;
                        }
                    }
                } else if (2 == range.Length) {
                    char start = range[0];
                    char end = range[1];
                    int index = 0;
                    while (index < text.Length) {
                        if (start <= text[index]) {
                            if (end >= text[index]) {
                                text.Remove(index, 1);
                                continue;
                            }
                        }
                        index++;
                    }
                }
            }
        }
    }
}
