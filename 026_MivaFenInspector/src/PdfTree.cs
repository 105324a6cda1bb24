/*
 * Parses a buffer of tag-length-value elements into nested structures in two ways. OrderPartition
 * builds a tree of ServerTree nodes down to a caller-given depth. Each node holds a copy of its
 * element's bytes and, for elements flagged as nested, children parsed from a fresh copy of the
 * value bytes. RebuildAddin then walks that tree and turns each node into a typed
 * BuilderDictionary object chosen by its tag. SaveLine instead parses straight into
 * BuilderDictionary objects in one pass, using absolute offsets in the original buffer, and keeps
 * leaf elements as raw Assistant objects. Both parsers use NavigateXmlFile for multi-byte numbers
 * and stop quietly at the first element that would run past the data, keeping what was already
 * parsed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents tree node of PDF document.
    /// </summary>
    internal class ServerTree
    {
        /// <summary>
        /// Length of the value. OrderPartition passes the value length in the constructor's second
        /// argument.
        /// </summary>
        private int lineAvailable;
        /// <summary>
        /// Offset of the value within lastPropStore, as passed by OrderPartition in the third
        /// argument.
        /// </summary>
        private int managerInitialized;
        /// <summary>
        /// Tag number decoded from the element's leading bytes, returned by AttachDrive.
        /// </summary>
        private int activeMessage;
        /// <summary>
        /// Whole element: tag bytes, length bytes and value. ToggleDatabase returns it unchanged.
        /// </summary>
        private byte[] lastPropStore;
        private System.Collections.Generic.List<ServerTree> childVariable;

        #region Constructors

        internal ServerTree(int firstByteIndex, int valueStartIndex, int lengthValue, byte[] nodeBytes)
        {
            activeMessage = firstByteIndex;
            lineAvailable = valueStartIndex;
            managerInitialized = lengthValue;
            lastPropStore = nodeBytes;
            childVariable = new System.Collections.Generic.List<ServerTree>();
        }

        #endregion

        #region Internal fields

        internal int AttachDrive
        {
            get
            {
                return activeMessage;
            }
        }

        internal byte[] ToggleDatabase
        {
            get
            {
                return lastPropStore;
            }
        }

        /// <summary>
        /// Returns a new copy of just the value bytes, so callers and the recursive parse never
        /// share storage with the node.
        /// </summary>
        internal byte[] EditConfig
        {
            get
            {
                byte[] returnValue = new byte[lineAvailable];
                Array.Copy(lastPropStore, managerInitialized, returnValue, PaneManagerContextEditor.SaveLine(1664604), lineAvailable);
                return returnValue;
            }
        }

        internal System.Collections.Generic.List<ServerTree> RemoveProcess
        {
            get
            {
                return childVariable;
            }
        }

        #endregion Internal fields
    }

    /// <summary>
    /// Represents PDF document.
    /// </summary>
    internal class MemoryDictionary
    {
        #region Constructors

        /// <summary>
        /// The parsing members are static, and instances hold no state.
        /// </summary>
        public MemoryDictionary()
        {
        }

        #endregion

        /// <summary>
        /// The second argument is the depth limit, not a byte count. Nesting beyond it is not
        /// parsed, which leaves those nodes' child lists empty.
        /// </summary>
        internal static System.Collections.Generic.List<ServerTree> OrderPartition(byte[] bytes, int length)
        {
            System.Collections.Generic.List<ServerTree> returnValue = new System.Collections.Generic.List<ServerTree>();
            OrderPartition(bytes, returnValue, PaneManagerContextEditor.SaveLine(1664608), length);
            return returnValue;
        }

        private static void OrderPartition(byte[] bytes, System.Collections.Generic.List<ServerTree> nodes, int currentLevel, int maxLevel)
        {
            if ((currentLevel < maxLevel ? 1 : 0) == PaneManagerContextEditor.SaveLine(1664612))
            {
                // nesting depth limit
                return;
            }

            // index scans forward, while lastFirstByteIndex marks where the current element began.
            // Both start from constants.
            int index = PaneManagerContextEditor.SaveLine(1664616);
            int lastFirstByteIndex = PaneManagerContextEditor.SaveLine(1664620);

            while (index < bytes.Length)
            {
                // Both flags come from masking the first tag byte: one mask marks a value that
                // holds nested elements, and another masked comparison marks a tag that continues
                // into following bytes.
                bool valueIsNested = ((uint) (bytes[index] & PaneManagerContextEditor.SaveLine(1664624)) > PaneManagerContextEditor.SaveLine(1664628));
                bool isArray = ((bytes[index] & PaneManagerContextEditor.SaveLine(1664632)) == PaneManagerContextEditor.SaveLine(1664636));

                if (isArray)
                {
                    // The empty loop moves through continuation bytes while their masked bits are
                    // set. It stops at the last tag byte, or earlier if the data ends, in which
                    // case the later bounds checks end the parse.
                    while (index + PaneManagerContextEditor.SaveLine(1664640) < bytes.Length && (bytes[index += PaneManagerContextEditor.SaveLine(1664640)] & PaneManagerContextEditor.SaveLine(1664644)) > PaneManagerContextEditor.SaveLine(1664648))
                    {
                    }
                }
                index += PaneManagerContextEditor.SaveLine(1664652);

                // The tag number combines every byte from the element start up to index.
                int firstByteIndex = NavigateXmlFile(bytes, lastFirstByteIndex, index - lastFirstByteIndex);

                if (firstByteIndex == PaneManagerContextEditor.SaveLine(1664656))
                {
                    // goes beyond the end of file, no reason to continue
                    return;
                }

                int valueStartIndex;
                int valueLength;

                if (index >= bytes.Length)
                {
                    // goes beyond the end of file, no reason to continue
                    return;
                }

                // If the length byte is flagged, its masked bits give how many following bytes
                // hold the real length. Otherwise the byte itself is the length.
                bool lengthIsNested = ((uint) (bytes[index] & PaneManagerContextEditor.SaveLine(1664660)) > PaneManagerContextEditor.SaveLine(1664664));

                if (lengthIsNested)
                {
                    // The count of length bytes is checked against the buffer before any of them
                    // are read.
                    if (index + PaneManagerContextEditor.SaveLine(1664668) + (bytes[index] & PaneManagerContextEditor.SaveLine(1664672)) > bytes.Length)
                    {
                        // goes beyond the end of file, no reason to continue
                        return;
                    }

                    valueLength = NavigateXmlFile(bytes, index + PaneManagerContextEditor.SaveLine(1664668), bytes[index] & PaneManagerContextEditor.SaveLine(1664672));
                    // The value starts after the flag byte and the length bytes, with the offsets
                    // taken from constants.
                    valueStartIndex = index + (bytes[index] & PaneManagerContextEditor.SaveLine(1664680)) + PaneManagerContextEditor.SaveLine(1664684);
                }
                else
                {
                    valueLength = bytes[index];
                    valueStartIndex = index + PaneManagerContextEditor.SaveLine(1664676);
                }

                // valueLength < 0 catches multi-byte lengths that came out negative in
                // NavigateXmlFile. The last test is written as a subtraction, so index plus length
                // cannot overflow.
                if (valueStartIndex > bytes.Length || valueLength < 0 || valueLength > bytes.Length - valueStartIndex)
                {
                    // goes beyond the end of file, no reason to continue
                    return;
                }

                index = valueStartIndex + valueLength;

                // nodeBytes covers the tag, the length bytes and the value. For example, an
                // element starting at 10 whose 5-byte value ends at 17 gives 7 node bytes and a
                // value offset of 17 - 5 - 10 = 2.
                byte[] nodeBytes = new byte[index - lastFirstByteIndex];
                Array.Copy(bytes, lastFirstByteIndex, nodeBytes, PaneManagerContextEditor.SaveLine(1664688), index - lastFirstByteIndex);

                // The arguments go in as tag, value length, value offset and bytes, which is the
                // order ServerTree.EditConfig uses to slice out the value.
                ServerTree node = new ServerTree(firstByteIndex, valueLength, index - valueLength - lastFirstByteIndex, nodeBytes);
                nodes.Add(node);

                if (valueIsNested)
                {
                    // object may have child objects
                    OrderPartition(node.EditConfig, node.RemoveProcess, currentLevel + PaneManagerContextEditor.SaveLine(1664692), maxLevel);
                }

                lastFirstByteIndex = index;
            }
        }

        /// <summary>
        /// Combines length bytes from startIndex into one int. Starting from a constant, each step
        /// shifts the accumulator left by a constant and ORs in the next byte, so earlier bytes end
        /// up in higher bits. Bits pushed past the int's 32 bits are lost, and a length of 0
        /// returns the starting constant.
        /// </summary>
        internal static int NavigateXmlFile(byte[] bytes, int startIndex, int length)
        {
            int returnValue = PaneManagerContextEditor.SaveLine(1664696);

            for (int i = PaneManagerContextEditor.SaveLine(1664700); i < length; i += PaneManagerContextEditor.SaveLine(1664708))
            {
                returnValue = (returnValue << PaneManagerContextEditor.SaveLine(1664704)) | (int) bytes[startIndex + i];
            }

            return returnValue;
        }

        /// <summary>
        /// Parses the whole buffer into a list of top-level objects. Nested containers receive
        /// their children through recursion.
        /// </summary>
        internal static System.Collections.Generic.List<BuilderDictionary> SaveLine(byte[] bytes)
        {
            System.Collections.Generic.List<BuilderDictionary> returnValue = new System.Collections.Generic.List<BuilderDictionary>();
            SaveLine(bytes, PaneManagerContextEditor.SaveLine(1664712), bytes.Length, returnValue);
            return returnValue;
        }

        /// <summary>
        /// Unlike OrderPartition it has no depth limit and works on absolute positions in one
        /// shared buffer, bounded by start + length rather than by bytes.Length.
        /// </summary>
        internal static void SaveLine(byte[] bytes, int start, int length, System.Collections.Generic.List<BuilderDictionary> list)
        {
            int index = start;
            // referencesStartIndex marks the first byte of the current element.
            int referencesStartIndex = start;
            int end = start + length;

            while (index < start + length)
            {
                bool valueIsNested = ((uint) (bytes[index] & PaneManagerContextEditor.SaveLine(1664716)) > PaneManagerContextEditor.SaveLine(1664720));

                bool isDictionary = ((bytes[index] & PaneManagerContextEditor.SaveLine(1664724)) == PaneManagerContextEditor.SaveLine(1664728));

                if (isDictionary)
                {
                    while (index + PaneManagerContextEditor.SaveLine(1664732) < end && (bytes[index += PaneManagerContextEditor.SaveLine(1664732)] & PaneManagerContextEditor.SaveLine(1664736)) > PaneManagerContextEditor.SaveLine(1664740))
                    {
                    }
                }
                index += PaneManagerContextEditor.SaveLine(1664744);

                // For nested elements the tag is masked with a constant before being compared to
                // the container types.
                SelectionSerializer type = (SelectionSerializer) NavigateXmlFile(bytes, referencesStartIndex, index - referencesStartIndex);
                if (valueIsNested)
                {
                    type = (SelectionSerializer) ((int) type & PaneManagerContextEditor.SaveLine(1664748));
                }
                int valueLength;
                if (index >= end)
                {
                    // goes beyond the end of data, no reason to continue
                    return;
                }

                bool lengthIsNested = ((uint) (bytes[index] & PaneManagerContextEditor.SaveLine(1664752)) > PaneManagerContextEditor.SaveLine(1664756));

                if (lengthIsNested)
                {
                    // The length-byte count is checked against the segment end, so a child cannot
                    // read into the bytes that follow it in its parent.
                    if (index + PaneManagerContextEditor.SaveLine(1664760) + (bytes[index] & PaneManagerContextEditor.SaveLine(1664764)) > end)
                    {
                        // goes beyond the end of data, no reason to continue
                        return;
                    }

                    valueLength = NavigateXmlFile(bytes, index + PaneManagerContextEditor.SaveLine(1664760), bytes[index] & PaneManagerContextEditor.SaveLine(1664764));
                    index = index + (bytes[index] & PaneManagerContextEditor.SaveLine(1664772)) + PaneManagerContextEditor.SaveLine(1664776);
                }
                else
                {
                    valueLength = bytes[index];
                    index = index + PaneManagerContextEditor.SaveLine(1664768);
                }

                int valueStartIndex = index;

                if (valueStartIndex > end || valueLength < 0 || valueLength > end - valueStartIndex)
                {
                    // goes beyond the end of data, no reason to continue
                    return;
                }

                index += valueLength;

                // Containers whose value is not flagged as nested are added empty, and their value
                // bytes are skipped.
                if ((int) type == PaneManagerContextEditor.SaveLine(1664780))
                {
                    OutlineFactory array = new OutlineFactory();
                    list.Add(array);

                    if (valueIsNested)
                    {
                        SaveLine(bytes, valueStartIndex, valueLength, array.PublishReference);
                    }
                }
                else if ((int) type == PaneManagerContextEditor.SaveLine(1664784))
                {
                    GroupScope dictionary = new GroupScope();
                    list.Add(dictionary);

                    if (valueIsNested)
                    {
                        SaveLine(bytes, valueStartIndex, valueLength, dictionary.PublishReference);
                    }
                }
                else
                {
                    // Other nested tags that pass the mask test become AddinManager containers
                    // carrying the masked type. Everything else is kept as a raw Assistant.
                    if (valueIsNested && ((int) type & PaneManagerContextEditor.SaveLine(1664788)) == PaneManagerContextEditor.SaveLine(1664792))
                    {
                        int mixedType = (int) type & PaneManagerContextEditor.SaveLine(1664800);
                        AddinManager mixType = new AddinManager(mixedType, PaneManagerContextEditor.SaveLine(1664804) != 0);
                        list.Add(mixType);

                        SaveLine(bytes, valueStartIndex, valueLength, mixType.PublishReference);
                    }
                    else
                    {
                        // The Assistant receives the whole element, from its first tag byte to the
                        // end of its value.
                        byte[] lastBytes = new byte[index - referencesStartIndex];
                        Array.Copy(bytes, referencesStartIndex, lastBytes, PaneManagerContextEditor.SaveLine(1664808), index - referencesStartIndex);

                        Assistant last = new Assistant(lastBytes);
                        list.Add(last);
                    }
                }

                referencesStartIndex = index;
            }
        }

        /// <summary>
        /// Turns OrderPartition's tree into objects, appended to list in tree order. Containers
        /// recurse into the node's children, which are empty wherever the depth limit stopped
        /// parsing.
        /// </summary>
        internal static void RebuildAddin(System.Collections.Generic.List<ServerTree> tree, System.Collections.Generic.IList<BuilderDictionary> list)
        {
            for (int i = PaneManagerContextEditor.SaveLine(1664812); i < tree.Count; i += PaneManagerContextEditor.SaveLine(1664848))
            {
                int allTypeValue = tree[i].AttachDrive;
                // The mixed flag and the type both come from masking the node's tag number with
                // constants.
                bool isMixedType = ((uint) (allTypeValue & PaneManagerContextEditor.SaveLine(1664816)) > PaneManagerContextEditor.SaveLine(1664820));
                SelectionSerializer type = (SelectionSerializer) (allTypeValue & PaneManagerContextEditor.SaveLine(1664824));

                if (isMixedType)
                {
                    if ((int) type == PaneManagerContextEditor.SaveLine(1664828))
                    {
                        OutlineFactory array = new OutlineFactory();
                        list.Add(array);

                        RebuildAddin(tree[i].RemoveProcess, array);
                    }
                    else if ((int) type == PaneManagerContextEditor.SaveLine(1664832))
                    {
                        GroupScope dictionary = new GroupScope();
                        list.Add(dictionary);

                        RebuildAddin(tree[i].RemoveProcess, dictionary);
                    }
                    else
                    {
                        // Here AddinManager receives the unmasked tag number.
                        AddinManager mixType = new AddinManager(allTypeValue, PaneManagerContextEditor.SaveLine(1664836) != 0);
                        list.Add(mixType);

                        RebuildAddin(tree[i].RemoveProcess, mixType);
                    }
                }
                else
                {
                    // Types are chosen by their offset from a base constant. Offsets 0-5 and 11
                    // build typed objects, and 6-10 keep the whole element raw. Anything else,
                    // including negative offsets, goes on to a second table.
                    switch ((int) type - PaneManagerContextEditor.SaveLine(1664840))
                    {
                        case 0:
                        {
                            TemplateEditor integer = new TemplateEditor(tree[i].EditConfig);
                            list.Add(integer);
                            break;
                        }

                        case 1:
                        {
                            OutlineTree name = new OutlineTree(tree[i].EditConfig);
                            list.Add(name);
                            break;
                        }

                        case 2:
                        {
                            PluginSite date = new PluginSite(tree[i].EditConfig);
                            list.Add(date);
                            break;
                        }

                        case 3:
                        {
                            MenuItemLoader bytes = new MenuItemLoader(tree[i].EditConfig);
                            list.Add(bytes);
                            break;
                        }

                        case 4:
                        {
                            // This object is built without reading the node's value bytes.
                            FunctionProvider boolean = new FunctionProvider();
                            list.Add(boolean);
                            break;
                        }

                        case 5:
                        {
                            ProjectProvider comment = new ProjectProvider(tree[i].EditConfig);
                            list.Add(comment);
                            break;
                        }

                        case 11:
                        {
                            ImageEventArgs number = new ImageEventArgs(tree[i].EditConfig);
                            list.Add(number);
                            break;
                        }

                        // These offsets wrap the whole element, header included, rather than just
                        // the value.
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        {
                            // unknown object type
                            Assistant reference = new Assistant(tree[i].ToggleDatabase);
                            list.Add(reference);
                            break;
                        }

                        default:
                        {
                            // Second table, based on another constant. Offsets 0, 3 and 4 build
                            // ProcessManager, Plugin and PageHelper from the value bytes, and
                            // other offsets keep the element raw.
                            switch ((int) type - PaneManagerContextEditor.SaveLine(1664844))
                            {
                                case 0:
                                {
                                    // ProcessManager decodes as ASCII, so non-ASCII bytes in the
                                    // value show as '?'.
                                    ProcessManager arrayIndex = new ProcessManager(tree[i].EditConfig);
                                    list.Add(arrayIndex);
                                    break;
                                }

                                case 3:
                                {
                                    Plugin real = new Plugin(tree[i].EditConfig);
                                    list.Add(real);
                                    break;
                                }

                                case 4:
                                {
                                    // PageHelper keeps these bytes even if they do not parse as a
                                    // date.
                                    PageHelper dictionaryKey = new PageHelper(tree[i].EditConfig);
                                    list.Add(dictionaryKey);
                                    break;
                                }

                                default:
                                {
                                    // unknown object type
                                    Assistant reference = new Assistant(tree[i].ToggleDatabase);
                                    list.Add(reference);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}
