/*
 * Normalizes a string in three fixed phases: decompose each character, reorder runs of characters
 * with a nonzero class, then recompose pairs. AllocateProject runs the phases in that order.
 * Characters in the precomposed range are split arithmetically by DeleteActivator; other
 * characters are split through a sorted pair table searched by ReplacePane. ShowBuilder sorts
 * characters by the class that ConnectDrive looks up. The composition pass then merges each
 * unblocked character into the latest class-0 character through ViewOutline, which tries the
 * arithmetic rule in ReduceReference before the table lookups done through EnableDirectory. All
 * working state lives in the one StringBuilder that the phases share.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Mono
{

    internal class MemorySettings
    {
        /// <summary>
        /// These constants drive the arithmetic mapping: the start of the precomposed range, the
        /// start of each of the three component ranges, and the counts of first, second and third
        /// components.
        /// </summary>
        private const int rootPath = 0xAC00;
        private const int captionCollection = 0x1100;
        private const int addressHeader = 0x1161;
        private const int lockHandle = 0x11A7;
        private const int nextWrapper = 19;
        private const int queryHandle = 21;
        private const int messageMap = 28;

        public MemorySettings()
        {
        }

        /// <summary>
        /// 21 * 28 = 588 codes share one first component, and 19 * 588 = 11172 codes make up the
        /// whole arithmetic range.
        /// </summary>
        private static readonly int lineInitialized = queryHandle * messageMap;
        private static readonly int currentName = nextWrapper * lineInitialized;

        /// <summary>
        /// Returns the recomposed form of the input. An empty input gives an empty string, and a
        /// null input throws on Length.
        /// </summary>
        internal static String AllocateProject(String rootPath)
        {
            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < rootPath.Length; index++)
            {
                char c = rootPath[index];
                // The upper bound 0xD7AF is wider than the 11172-code range, so characters past
                // 0xD7A3 come back unchanged from DeleteActivator.
                if (c >= 0xAC00 && c <= 0xD7AF)
                {
                    builder.Append(DeleteActivator(c));
                    continue;
                }

                // ReplacePane gives an index into XmlFileEditor.rootPath, or -1 to keep the
                // character as it is. The appended value is not decomposed again.
                int composed = ReplacePane(c);
                if (composed == -1)
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append(XmlFileEditor.rootPath[composed]);
                }
            }

            // Reordering must come before composition so that the class comparisons below see each
            // run in ascending order.
            ShowBuilder(builder);

            // state holds the class of the last character kept. basePosition is the latest class-0
            // character that later characters may merge into; it starts at 0 even when the string
            // opens with a nonzero class.
            int state = 0;
            int basePosition = 0;

            for (int index = 0; index < builder.Length; index++)
            {
                int clazz = ConnectDrive(builder[index]);

                if (index > 0)
                {
                    // After sorting, a different class can only be a higher one, so an equal class
                    // blocks the merge while a higher class or a class-0 predecessor allows it.
                    if (state == 0 || state != clazz)
                    {
                        char first = builder[basePosition];
                        char second = builder[index];

                        int result = ViewOutline(first, second);
                        if (result != -1)
                        {
                            // The starter is replaced in place and the merged character is
                            // removed, and index-- makes the loop revisit the same slot.
                            builder[basePosition] = (char)result;
                            builder.Remove(index, 1);

                            index--;

                            if (index == basePosition)
                            {
                                state = 0;
                                continue;
                            }

                            // The blocking class is taken from the character just before the
                            // next position to be examined after removal.
                            state = ConnectDrive(builder[index]);
                            continue;
                        }
                    }
                }

                // A class-0 character that did not merge becomes the new base.
                if (clazz == 0)
                {
                    basePosition = index;
                }

                state = clazz;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Binary search over flat (key, value) pairs in AssemblyAttribute.rootPath, so the keys at
        /// even positions must be ascending. last is exclusive, and when mid reaches first without
        /// a match the result is -1.
        /// </summary>
        private static int ReplacePane(char rootPath)
        {
            int first = 0;
            int last = AssemblyAttribute.rootPath.Length / 2;
            while (true)
            {
                int mid = (first + last) / 2;
                int code = AssemblyAttribute.rootPath[mid * 2];
                if (rootPath == code)
                {
                    return AssemblyAttribute.rootPath[mid * 2 + 1];
                }

                if (mid == first)
                {
                    return -1;
                }

                if (rootPath > code)
                {
                    first = mid;
                }
                else
                {
                    last = mid;
                }
            }
        }

        /// <summary>
        /// Two-level lookup: the high byte picks a row through PartitionManager.captionCollection,
        /// where -1 gives class 0 for the whole block, and the low byte picks the column. For
        /// example, U+0301 reads row entry 3, column 1.
        /// </summary>
        private static int ConnectDrive(char rootPath)
        {
            int index1 = rootPath >> 8;
            int index2 = rootPath & 0xFF;

            int table = PartitionManager.captionCollection[index1];
            if (table > -1)
            {
                return PartitionManager.rootPath[table, index2];
            }

            return 0;
        }

        /// <summary>
        /// Stably sorts each run of nonzero-class characters by class and repeats until a pass
        /// makes no swap. Backward moves stop at class-0 characters, because 0 is never greater
        /// than cc1.
        /// </summary>
        private static void ShowBuilder(StringBuilder rootPath)
        {
            bool done = false;

            while (!done)
            {
                done = true;

                int prev = 0;
                if (rootPath.Length > 0)
                {
                    prev = ConnectDrive(rootPath[0]);
                }

                for (int index = 0; index < rootPath.Length - 1; index++)
                {
                    int cc1 = ConnectDrive((char)rootPath[index + 1]);
                    if (cc1 != 0 && prev > cc1)
                    {
                        for (int rearrangeIndex = index + 1; rearrangeIndex > 0; rearrangeIndex--)
                        {
                            if (ConnectDrive(rootPath[rearrangeIndex - 1]) <= cc1)
                            {
                                break;
                            }

                            char temp = rootPath[rearrangeIndex];
                            rootPath[rearrangeIndex] = rootPath[rearrangeIndex - 1];
                            rootPath[rearrangeIndex - 1] = temp;

                            done = false;
                        }

                        // After the character moves back, prev keeps the larger class so the next
                        // comparison is made against it.
                        cc1 = prev;
                    }

                    prev = cc1;
                }
            }
        }

        /// <summary>
        /// Uses the same two-level layout as ConnectDrive but adds a bounds check, and -1 means the
        /// character has no table entry.
        /// </summary>
        private static int EnableDirectory(char rootPath)
        {
            if ((rootPath >> 8) >= FileDesigner.messageMap.Length)
            {
                return -1;
            }

            int idx = FileDesigner.messageMap[rootPath >> 8];
            if (idx == -1)
            {
                return -1;
            }

            return FileDesigner.lineInitialized[idx, rootPath & 0xFF];
        }

        /// <summary>
        /// Returns the composed code or -1. When the first character's value is in [nextWrapper,
        /// queryHandle), that character has one fixed partner; when the second's value is at least
        /// queryHandle, the second has one. Otherwise the first's row is indexed by the second's
        /// offset from lockHandle, where 0 means no composite.
        /// </summary>
        private static int ViewOutline(char rootPath, char captionCollection)
        {
            int result = ReduceReference(rootPath, captionCollection);
            if (result != -1)
            {
                return result;
            }

            int lhInfo = EnableDirectory(rootPath);
            if (lhInfo >= FileDesigner.nextWrapper && lhInfo < FileDesigner.queryHandle)
            {
                return captionCollection == FileDesigner.captionCollection[lhInfo - FileDesigner.nextWrapper, 0] ? FileDesigner.captionCollection[lhInfo - FileDesigner.nextWrapper, 1] : -1;
            }

            int vhInfo = EnableDirectory(captionCollection);
            if (vhInfo >= FileDesigner.queryHandle)
            {
                return rootPath == FileDesigner.addressHeader[vhInfo - FileDesigner.queryHandle, 0] ? FileDesigner.addressHeader[vhInfo - FileDesigner.queryHandle, 1] : -1;
            }

            if (lhInfo >= 0 && lhInfo < FileDesigner.lockHandle && vhInfo >= FileDesigner.lockHandle && vhInfo < FileDesigner.nextWrapper)
            {
                char[] mods = FileDesigner.rootPath[lhInfo];
                int vfill = vhInfo - FileDesigner.lockHandle;
                if (vfill < mods.Length)
                {
                    char r = mods[vfill];
                    return r == 0 ? -1 : r;
                }
            }

            return -1;
        }

        /// <summary>
        /// Example: U+AC01 gives index 1, so caption is 0x1100, layout is 0x1161 + (1 % 588) / 28 =
        /// 0x1161, and content is 0x11A7 + 1 = 0x11A8. A content offset of 0 appends no third code
        /// point.
        /// </summary>
        private static string DeleteActivator(char rootPath)
        {
            int index = rootPath - MemorySettings.rootPath;

            if (index < 0 || index >= currentName)
            {
                return rootPath.ToString();
            }

            StringBuilder builder = new StringBuilder();

            int caption = MemorySettings.captionCollection + (index / lineInitialized);
            int layout = MemorySettings.addressHeader + (index % lineInitialized) / messageMap;
            int content = MemorySettings.lockHandle + (index % messageMap);

            builder.Append((char)caption);
            builder.Append((char)layout);
            if (content != MemorySettings.lockHandle)
            {
                builder.Append((char)content);
            }

            return builder.ToString();
        }

        private static int ReduceReference(char rootPath, char captionCollection)
        {
            int index = rootPath - MemorySettings.captionCollection;

            if (0 <= index && index < MemorySettings.nextWrapper)
            {
                int index2 = captionCollection - MemorySettings.addressHeader;
                if (0 <= index2 && index2 < MemorySettings.queryHandle)
                {
                    // Example: 0x1100 with 0x1161 gives index 0 and index2 0, which yields 0xAC00.
                    return MemorySettings.rootPath + (index * queryHandle + index2) * messageMap;
                }
            }

            index = rootPath - MemorySettings.rootPath;

            // Only a code with no third component, whose offset is divisible by 28, can take one,
            // and index2 must be above 0. Example: 0xAC00 with 0x11A8 gives 0xAC01.
            if (0 <= index && index < currentName && (index % MemorySettings.messageMap) == 0)
            {
                int index2 = captionCollection - MemorySettings.lockHandle;
                if (0 < index2 && index2 < MemorySettings.messageMap)
                {
                    return rootPath + index2;
                }
            }

            return -1;
        }
    }
}
