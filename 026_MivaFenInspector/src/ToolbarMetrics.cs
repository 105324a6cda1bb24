/*
 * Normalizes a string in three passes over one StringBuilder. First each character is expanded
 * where a mapping exists: DeployProject handles syllables arithmetically, and DetachControl finds
 * table entries for the rest. Next, CleanEditor reorders runs of characters by the class value
 * that FormatPackage returns. Finally, the second loop of ReplaceConnection merges each starter
 * with later characters through IncreaseDatabase, which tries the arithmetic rule in
 * InsertBookmark before the DiskTree tables. Bookmark holds the key/value table that DetachControl
 * searches. Every bound, slot and sentinel comes from PaneScopeAspectDesigner.HideSolution, so
 * each branch depends on those values.
 */
using System.Text;

namespace MivaFen.Inspector
{
    internal class Bookmark
    {
        /// <summary>
        /// Read by DetachControl as consecutive key/value records, so the keys must stay in
        /// ascending order for its binary search to find them.
        /// </summary>
        internal static readonly int[] firstContainer;

        /// <summary>
        /// Runs once before Bookmark is first used: PaneScopeAspectDesigner supplies the table
        /// length and then fills the array, and the field is assigned only after filling.
        /// </summary>
        static Bookmark()
        {
            int[] table = new int[PaneScopeAspectDesigner.HideSolution(1734199)];
            PaneScopeAspectDesigner.SplitBookmark(table, 1734203);
            firstContainer = table;
        }
    }

    internal class ToolbarOptions
    {
        private const int SyllableBase = 44032;
        private const int LeadBase = 4352;
        private const int VowelBase = 4449;
        private const int TrailBase = 4519;
        private const int LeadCount = 19;
        private const int VowelCount = 21;
        private const int TrailCount = 28;

        /// <summary>
        /// Number of vowel/trail combinations per lead. DeployProject divides a syllable offset by
        /// it to get the lead, and syllableCount scales it into the upper bound that DeployProject
        /// and InsertBookmark check offsets against.
        /// </summary>
        private static readonly int vowelTrailCount = PaneScopeAspectDesigner.HideSolution(1774735);
        private static readonly int syllableCount = PaneScopeAspectDesigner.HideSolution(1774739) * vowelTrailCount;

        /// <summary>
        /// Decomposes, reorders and recomposes text in that order, and the passes must not be
        /// swapped. Composition assumes the classes are already sorted, and decomposition must run
        /// first so that reordering sees every separate character.
        /// </summary>
        internal static string ReplaceConnection(string text)
        {
            StringBuilder builder = new StringBuilder();

            for (int index = PaneScopeAspectDesigner.HideSolution(1774303); index < text.Length; index += PaneScopeAspectDesigner.HideSolution(1774327))
            {
                char ch = text[index];

                // Range test of ch against two bounds; only characters inside it go to the
                // arithmetic split in DeployProject.
                bool isSyllable = (ch < PaneScopeAspectDesigner.HideSolution(1774307)
                    ? PaneScopeAspectDesigner.HideSolution(1774319)
                    : (ch > PaneScopeAspectDesigner.HideSolution(1774311) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774315) ? 1 : 0) != 0;

                if (isSyllable)
                {
                    builder.Append(DeployProject(ch));
                    continue;
                }

                // Characters that are neither syllables nor found in Bookmark's table are appended
                // unchanged.
                int mapping = DetachControl(ch);

                if (mapping == PaneScopeAspectDesigner.HideSolution(1774323))
                {
                    builder.Append(ch);
                    continue;
                }

                // The value found in Bookmark's table is an index into
                // ClientFactory.firstContainer, whose entry replaces ch.
                builder.Append(ClientFactory.firstContainer[mapping]);
            }

            CleanEditor(builder);

            // State for composition: the position of the last starter that later characters may
            // merge into, and the class of the character just before the current one.
            int lastClass = PaneScopeAspectDesigner.HideSolution(1774331);
            int starterIndex = PaneScopeAspectDesigner.HideSolution(1774335);

            for (int position = PaneScopeAspectDesigner.HideSolution(1774339); position < builder.Length; position += PaneScopeAspectDesigner.HideSolution(1774387))
            {
                int currentClass = FormatPackage(builder[position]);

                // Whether the current character may merge with the starter depends on its
                // position, on whether the previous class is zero, and on whether it equals the
                // current class. A character blocked by one of the same class therefore stays
                // separate.
                bool canCombine = (position <= PaneScopeAspectDesigner.HideSolution(1774343)
                    ? PaneScopeAspectDesigner.HideSolution(1774355)
                    : lastClass == 0
                        ? PaneScopeAspectDesigner.HideSolution(1774351)
                        : (lastClass == currentClass ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774347) ? 1 : 0) != 0;

                if (canCombine)
                {
                    char starter = builder[starterIndex];
                    char next = builder[position];
                    int composed = IncreaseDatabase(starter, next);

                    // A composed value that differs from the sentinel means the pair merges: the
                    // starter is overwritten in place and the second character is deleted.
                    if ((composed == PaneScopeAspectDesigner.HideSolution(1774359) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774363))
                    {
                        builder[starterIndex] = (char)composed;
                        builder.Remove(position, PaneScopeAspectDesigner.HideSolution(1774367));
                        // Steps back so that the loop increment revisits this slot, which now
                        // holds the character that followed the removed one.
                        position -= PaneScopeAspectDesigner.HideSolution(1774371);

                        // If the removed character sat right after the starter, nothing lies
                        // between them any more, so lastClass is reset. Otherwise it takes the
                        // class of the new left neighbour.
                        if (position == starterIndex)
                        {
                            lastClass = PaneScopeAspectDesigner.HideSolution(1774375);
                        }
                        else
                        {
                            lastClass = FormatPackage(builder[position - PaneScopeAspectDesigner.HideSolution(1774379)]);
                        }

                        continue;
                    }
                }

                // A character with this class becomes the new starter for the characters after it.
                if (currentClass == PaneScopeAspectDesigner.HideSolution(1774383))
                {
                    starterIndex = position;
                }

                lastClass = currentClass;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Binary search over Bookmark's key/value records. high is the record count, and each
        /// probe reads the key at middle times the record width. It returns the paired value on a
        /// match, or a sentinel when the range can no longer shrink.
        /// </summary>
        private static int DetachControl(char ch)
        {
            int low = PaneScopeAspectDesigner.HideSolution(1774391);
            int high = Bookmark.firstContainer.Length / PaneScopeAspectDesigner.HideSolution(1774395);

            while (true)
            {
                int middle = (low + high) / PaneScopeAspectDesigner.HideSolution(1774399);
                int key = Bookmark.firstContainer[middle * PaneScopeAspectDesigner.HideSolution(1774403)];

                if (ch == key)
                {
                    return Bookmark.firstContainer[middle * PaneScopeAspectDesigner.HideSolution(1774407) + PaneScopeAspectDesigner.HideSolution(1774411)];
                }

                // Once middle equals low, the interval can no longer narrow, so the key is absent.
                if (middle == low)
                {
                    return PaneScopeAspectDesigner.HideSolution(1774415);
                }

                if (ch > key)
                {
                    low = middle;
                    continue;
                }

                high = middle;
            }
        }

        /// <summary>
        /// Two-level lookup: the high bits of ch select a block number from
        /// ViewResolver.activeAddress, and the low bits index into that block's row. Pages whose
        /// block is not above the threshold share one default class.
        /// </summary>
        private static int FormatPackage(char ch)
        {
            int page = ch >> PaneScopeAspectDesigner.HideSolution(1774423);
            int offset = ch & PaneScopeAspectDesigner.HideSolution(1774427);

            int block = ViewResolver.activeAddress[page];

            if (block > PaneScopeAspectDesigner.HideSolution(1774431))
            {
                return ViewResolver.firstContainer[block, offset];
            }

            return PaneScopeAspectDesigner.HideSolution(1774435);
        }

        /// <summary>
        /// Repeated passes that move characters left past neighbours of higher class, like
        /// insertion sort. Passes continue until one makes no swap, so the order only settles after
        /// a clean pass.
        /// </summary>
        private static void CleanEditor(StringBuilder builder)
        {
            bool swapped = PaneScopeAspectDesigner.HideSolution(1774439) != 0;

            while ((swapped ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774511))
            {
                swapped = PaneScopeAspectDesigner.HideSolution(1774443) != 0;
                int previousClass = PaneScopeAspectDesigner.HideSolution(1774447);

                if (builder.Length > PaneScopeAspectDesigner.HideSolution(1774451))
                    previousClass = FormatPackage(builder[PaneScopeAspectDesigner.HideSolution(1774455)]);

                for (int index = PaneScopeAspectDesigner.HideSolution(1774459); index < builder.Length - PaneScopeAspectDesigner.HideSolution(1774507); index += PaneScopeAspectDesigner.HideSolution(1774503))
                {
                    int nextClass = FormatPackage(builder[index + PaneScopeAspectDesigner.HideSolution(1774463)]);

                    // A class of zero is handled apart from the plain greater-than comparison, so
                    // zero-class characters act as barriers in the order.
                    bool outOfOrder = (nextClass == 0 ? PaneScopeAspectDesigner.HideSolution(1774467) : previousClass > nextClass ? 1 : 0) != 0;

                    if (outOfOrder)
                    {
                        // Walks the character leftwards, swapping it with each neighbour until the
                        // neighbour's class test stops it, and records that a swap happened.
                        for (int swapIndex = index + PaneScopeAspectDesigner.HideSolution(1774471); swapIndex > PaneScopeAspectDesigner.HideSolution(1774499); swapIndex -= PaneScopeAspectDesigner.HideSolution(1774495))
                        {
                            if ((FormatPackage(builder[swapIndex - PaneScopeAspectDesigner.HideSolution(1774475)]) > nextClass ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774479))
                            {
                                break;
                            }

                            char temp = builder[swapIndex];
                            builder[swapIndex] = builder[swapIndex - PaneScopeAspectDesigner.HideSolution(1774483)];
                            builder[swapIndex - PaneScopeAspectDesigner.HideSolution(1774487)] = temp;
                            swapped = PaneScopeAspectDesigner.HideSolution(1774491) != 0;
                        }

                        // After the out-of-order character moves left, the larger class remains
                        // the left neighbour of the next comparison.
                        nextClass = previousClass;
                    }

                    previousClass = nextClass;
                }
            }
        }

        /// <summary>
        /// Same page/offset lookup as FormatPackage, but over DiskTree tables. It returns a
        /// sentinel when the page lies beyond addressMap or maps to the empty block.
        /// </summary>
        private static int UncheckEmulator(char ch)
        {
            // Keeps high characters from indexing past the end of addressMap.
            if ((ch >> PaneScopeAspectDesigner.HideSolution(1774515) < DiskTree.addressMap.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774519))
            {
                return PaneScopeAspectDesigner.HideSolution(1774523);
            }

            int block = DiskTree.addressMap[ch >> PaneScopeAspectDesigner.HideSolution(1774527)];

            if (block == PaneScopeAspectDesigner.HideSolution(1774531))
            {
                return PaneScopeAspectDesigner.HideSolution(1774535);
            }

            return DiskTree.timer[block, ch & PaneScopeAspectDesigner.HideSolution(1774539)];
        }

        /// <summary>
        /// Looks up the character that first and second combine into, or returns a sentinel. It
        /// tries the arithmetic rule in InsertBookmark first, and the DiskTree index of each
        /// character then picks one of three tables.
        /// </summary>
        private static int IncreaseDatabase(char first, char second)
        {
            int composed = InsertBookmark(first, second);

            if ((composed == PaneScopeAspectDesigner.HideSolution(1774543) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774547))
            {
                return composed;
            }

            int firstIndex = UncheckEmulator(first);

            // First indices in the range bounded by addressSet and queryHeader have a single
            // partner. The row, offset by addressSet, holds that partner and the result.
            if ((firstIndex < DiskTree.addressSet ? PaneScopeAspectDesigner.HideSolution(1774551) : firstIndex < DiskTree.queryHeader ? 1 : 0) != 0)
            {
                if (second == DiskTree.activeAddress[firstIndex - DiskTree.addressSet, PaneScopeAspectDesigner.HideSolution(1774555)])
                {
                    return DiskTree.activeAddress[firstIndex - DiskTree.addressSet, PaneScopeAspectDesigner.HideSolution(1774559)];
                }

                return PaneScopeAspectDesigner.HideSolution(1774563);
            }

            int secondIndex = UncheckEmulator(second);

            // Second indices at or past queryHeader have a single partner on the left. The row,
            // offset by queryHeader, is checked against first in the same way.
            if ((secondIndex < DiskTree.queryHeader ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774567))
            {
                if (first == DiskTree.userDataDisposed[secondIndex - DiskTree.queryHeader, PaneScopeAspectDesigner.HideSolution(1774571)])
                {
                    return DiskTree.userDataDisposed[secondIndex - DiskTree.queryHeader, PaneScopeAspectDesigner.HideSolution(1774575)];
                }

                return PaneScopeAspectDesigner.HideSolution(1774579);
            }

            // Otherwise a rectangular pair table is used. It is indexed by firstIndex and by
            // secondIndex minus currentNode, so only first indices below currentNode and second
            // indices from currentNode upward qualify.
            bool inPairTable = (!(firstIndex >= PaneScopeAspectDesigner.HideSolution(1774583) && firstIndex < DiskTree.currentNode && secondIndex >= DiskTree.currentNode)
                ? PaneScopeAspectDesigner.HideSolution(1774587)
                : secondIndex < DiskTree.addressSet ? 1 : 0) != 0;

            if (inPairTable)
            {
                char[] row = DiskTree.firstContainer[firstIndex];

                // Rows can be shorter than the full width, and columns beyond a row's end mean no
                // composition.
                if (secondIndex - DiskTree.currentNode < row.Length)
                {
                    char result = row[secondIndex - DiskTree.currentNode];

                    // Within a row, a stored value equal to this one marks an empty cell, which is
                    // turned into the sentinel result.
                    if (result == PaneScopeAspectDesigner.HideSolution(1774591))
                    {
                        return PaneScopeAspectDesigner.HideSolution(1774595);
                    }

                    return result;
                }
            }

            return PaneScopeAspectDesigner.HideSolution(1774599);
        }

        /// <summary>
        /// Splits a syllable by arithmetic on its offset from a base. Division by vowelTrailCount
        /// gives the lead, the remainder divided again gives the vowel, and a further remainder
        /// gives the trail. Offsets outside the range come back unchanged.
        /// </summary>
        private static string DeployProject(char ch)
        {
            int syllableIndex = ch - PaneScopeAspectDesigner.HideSolution(1774603);

            bool outOfRange = (syllableIndex < PaneScopeAspectDesigner.HideSolution(1774607)
                ? PaneScopeAspectDesigner.HideSolution(1774615)
                : (syllableIndex < syllableCount ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774611) ? 1 : 0) != 0;

            if (outOfRange)
            {
                return ch.ToString();
            }

            StringBuilder jamo = new StringBuilder();
            int lead = PaneScopeAspectDesigner.HideSolution(1774619) + syllableIndex / vowelTrailCount;
            int vowel = PaneScopeAspectDesigner.HideSolution(1774623) + syllableIndex % vowelTrailCount / PaneScopeAspectDesigner.HideSolution(1774627);
            int trail = PaneScopeAspectDesigner.HideSolution(1774631) + syllableIndex % PaneScopeAspectDesigner.HideSolution(1774635);

            jamo.Append((char)lead);
            jamo.Append((char)vowel);

            // The trail is appended only when it differs from the value for "no trail", so
            // syllables without one expand to two characters.
            if ((trail == PaneScopeAspectDesigner.HideSolution(1774639) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774643))
            {
                jamo.Append((char)trail);
            }

            return jamo.ToString();
        }

        /// <summary>
        /// Arithmetic composition. A lead plus a vowel builds a syllable from the base plus a
        /// product of their indices. A syllable with no trail, whose offset remainder matches the
        /// tested value, plus a trail gives that syllable plus the trail index.
        /// </summary>
        private static int InsertBookmark(char first, char second)
        {
            int leadIndex = first - PaneScopeAspectDesigner.HideSolution(1774647);

            if ((PaneScopeAspectDesigner.HideSolution(1774651) > leadIndex ? PaneScopeAspectDesigner.HideSolution(1774659) : leadIndex < PaneScopeAspectDesigner.HideSolution(1774655) ? 1 : 0) != 0)
            {
                int vowelIndex = second - PaneScopeAspectDesigner.HideSolution(1774663);

                if ((PaneScopeAspectDesigner.HideSolution(1774667) > vowelIndex ? PaneScopeAspectDesigner.HideSolution(1774675) : vowelIndex < PaneScopeAspectDesigner.HideSolution(1774671) ? 1 : 0) != 0)
                {
                    return PaneScopeAspectDesigner.HideSolution(1774679) + (leadIndex * PaneScopeAspectDesigner.HideSolution(1774683) + vowelIndex) * PaneScopeAspectDesigner.HideSolution(1774687);
                }
            }

            int syllableIndex = first - PaneScopeAspectDesigner.HideSolution(1774691);

            bool isSyllableWithoutTrail = (!(PaneScopeAspectDesigner.HideSolution(1774695) <= syllableIndex && syllableIndex < syllableCount)
                ? PaneScopeAspectDesigner.HideSolution(1774707)
                : syllableIndex % PaneScopeAspectDesigner.HideSolution(1774699) == PaneScopeAspectDesigner.HideSolution(1774703) ? 1 : 0) != 0;

            if (isSyllableWithoutTrail)
            {
                int trailIndex = second - PaneScopeAspectDesigner.HideSolution(1774711);

                if ((PaneScopeAspectDesigner.HideSolution(1774715) > trailIndex ? PaneScopeAspectDesigner.HideSolution(1774727) : (trailIndex > PaneScopeAspectDesigner.HideSolution(1774719) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1774723) ? 1 : 0) != 0)
                {
                    // Adding the trail index works because a syllable with no trail occupies the
                    // first slot of its group of trail variants.
                    return first + trailIndex;
                }
            }

            return PaneScopeAspectDesigner.HideSolution(1774731);
        }
    }
}
