/*
 * Decodes ASN.1 BER/DER tag-length-value bytes into trees. CleanFunction splits the bytes into
 * OutlineType nodes, passing each one the tag, the content length, the header size and a copy of
 * the whole encoded element, and it recurses into constructed elements until it reaches a depth
 * limit. CloseView then turns such a tree into typed Asn1Object instances. HideConnection parses
 * bytes straight into sequence, set, context-specific and raw encoded-data objects. CheckPath and
 * GeneratePane each decode a single tag or length at a given offset and report where the next
 * field begins.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
    internal class ToolbarQueue
    {
        public ToolbarQueue()
        {
        }

        #region Methods

        /// <summary>
        /// nextReason is the maximum nesting depth: 0 returns an empty list, and 1 parses only the
        /// top level and leaves every child list empty.
        /// </summary>
        internal static List<OutlineType> CleanFunction(byte[] findIndex, int nextReason)
        {
            List<OutlineType> caption = new List<OutlineType>();
            CleanFunction(findIndex, caption, 0, nextReason);

            return caption;
        }

        /// <summary>
        /// Appends one node per element found at this level to item; assistant is the current depth
        /// and error is the limit.
        /// </summary>
        private static void CleanFunction(byte[] findIndex, List<OutlineType> item, int assistant, int error)
        {
            if (assistant >= error)
            {
                return;
            }

            // index walks the bytes, and currIndex marks the first byte of the element being
            // parsed, so each node's copy includes its header.
            int index = 0;
            int currIndex = 0;

            while (index < findIndex.Length)
            {
                // tag
                bool longForm = (findIndex[index] & 0x20) != 0;

                // All five low bits set means the tag number continues in extra bytes, each with
                // bit 0x80 set except the last; the loop leaves index on that last byte.
                if ((findIndex[index] & 0x1F) == 0x1F)
                {
                    while ((findIndex[++index] & 0x80) != 0) ;
                }

                index++;

                // The tag value is all the tag bytes read big-endian, so 1F 81 05 becomes
                // 0x1F8105. A zero tag byte ends this level, which means zero padding after the
                // last element is ignored.
                int textTag = ReadInt(findIndex, currIndex, index - currIndex);
                if (textTag == 0)
                {
                    return;
                }

                // length
                if (index >= findIndex.Length)
                {
                    throw new ArgumentOutOfRangeException("findIndex");
                }

                // Bit 0x80 selects the long form, whose low bits count the length bytes that
                // follow. Example: 82 01 2C gives lengthCount 2 and length 300, and index moves 3
                // bytes. A lone 0x80 reads no bytes and yields length 0.
                bool longLength = (findIndex[index] & 0x80) != 0;
                int lengthCount = longLength ? (findIndex[index] & 0x1F) : 0;

                // More than four length bytes would not fit an int, and the counted bytes must lie
                // inside the array.
                if (lengthCount > 4 || lengthCount >= findIndex.Length - index)
                {
                    throw new ArgumentOutOfRangeException("findIndex");
                }

                int startType = longLength ? ReadInt(findIndex, index + 1, lengthCount) : findIndex[index];
                index = longLength ? index + lengthCount + 1 : index + 1;

                // Four length bytes with the high bit set read as a negative int. A negative
                // length and a length that runs past the array are both rejected.
                if (startType < 0 || startType > findIndex.Length - index)
                {
                    throw new ArgumentOutOfRangeException("findIndex");
                }

                index += startType;

                // The copy covers both header and content, from currIndex to the element's end.
                byte[] temporaryText = new byte[index - currIndex];

                Array.Copy(findIndex, currIndex, temporaryText, 0, index - currIndex);

                OutlineType spy = new OutlineType(textTag, startType, index - startType - currIndex, temporaryText);

                item.Add(spy);

                // Only constructed elements (bit 0x20) are parsed further. Their children come
                // from the new node's ExtractOutline and go into its ConnectToolbox, one level
                // deeper.
                if (longForm)
                {
                    CleanFunction(spy.ExtractOutline, spy.ConnectToolbox, assistant + 1, error);
                }

                currIndex = index; // move to the next header
            }
        }

        /// <summary>
        /// Combines count bytes big-endian. A count of 0 returns 0, and with more than four bytes
        /// the earliest ones are shifted out.
        /// </summary>
        private static int ReadInt(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int index = 0; index < count; index++)
            {
                value = (value << 8) | data[offset + index];
            }

            return value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses the whole array as a run of sibling elements.
        /// </summary>
        internal static List<Asn1Object> HideConnection(byte[] findIndex)
        {
            List<Asn1Object> caption = new List<Asn1Object>();
            HideConnection(findIndex, 0, findIndex.Length, caption);

            return caption;
        }

        internal static void HideConnection(byte[] findIndex, int nextReason, int caption, List<Asn1Object> insertString)
        {
            // Throws InsufficientExecutionStackException rather than overflowing the stack when
            // nesting drives the recursion too deep.
            RuntimeHelpers.EnsureSufficientExecutionStack();

            // Length checks use end, which is the requested window clipped to the array length.
            int end = Math.Min(nextReason + caption, findIndex.Length);
            int index = nextReason;
            int currIndex = nextReason;

            while (index < nextReason + caption)
            {
                // tag
                bool longForm = (findIndex[index] & 0x20) != 0;

                if ((findIndex[index] & 0x1F) == 0x1F)
                {
                    while ((findIndex[++index] & 0x80) != 0) ;
                }

                index++;

                Asn1Tag textTag = (Asn1Tag)ReadInt(findIndex, currIndex, index - currIndex);

                if (longForm)
                {
                    // Clearing the constructed bit lets constructed elements match the Asn1Tag
                    // values in the switch; longForm still records whether the bit was set.
                    textTag &= ~(Asn1Tag)0x20;
                }

                // length
                if (index >= end)
                {
                    throw new ArgumentOutOfRangeException("findIndex");
                }

                bool longLength = (findIndex[index] & 0x80) != 0;
                int lengthCount = longLength ? (findIndex[index] & 0x1F) : 0;

                if (lengthCount > 4 || lengthCount >= end - index)
                {
                    throw new ArgumentOutOfRangeException("findIndex");
                }

                int startType = longLength ? ReadInt(findIndex, index + 1, lengthCount ) : findIndex[index];
                index = longLength ? index + lengthCount + 1 : index + 1;

                if (startType < 0 || startType > end - index)
                {
                    throw new ArgumentOutOfRangeException("findIndex");
                }

                // value
                int startIndex = index;
                index += startType;

                // Sequence and Set become containers whose children are parsed from the content
                // window only when the element is constructed; a primitive Sequence or Set is
                // added empty.
                switch (textTag)
                {
                    case Asn1Tag.Sequence:
                        Asn1Sequence shrink = new Asn1Sequence();
                        insertString.Add(shrink);

                        if (longForm)
                        {
                            HideConnection(findIndex, startIndex, startType, shrink.ExitStub);
                        }

                        break;

                    case Asn1Tag.Set:
                        Asn1Set line = new Asn1Set();
                        insertString.Add(line);

                        if (longForm)
                        {
                            HideConnection(findIndex, startIndex, startType, line.ExitStub);
                        }

                        break;

                    default:
                        // A constructed tag with bit 0x80 set is treated as context-specific, with
                        // its number taken from the low four bits. For example, tag byte A3
                        // becomes 0x83 after clearing and then 3.
                        if (longForm && ((textTag & (Asn1Tag)0x80) == (Asn1Tag)0x80))
                        {
                            Asn1ContextSpecificSequence title = new Asn1ContextSpecificSequence((int)textTag & 0xF, true);
                            insertString.Add(title);

                            HideConnection(findIndex, startIndex, startType, title.ExitStub);
                        }
                        else
                        {
                            // Any other element keeps its full encoded bytes, header included.
                            byte[] text = new byte[index - currIndex];

                            Array.Copy(findIndex, currIndex, text, 0, index - currIndex);

                            Asn1EncodedData box = new Asn1EncodedData(text);
                            insertString.Add(box);
                        }

                        break;
                }

                currIndex = index; // move to the next header
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts an OutlineType tree, such as the one CleanFunction builds, into Asn1Object
        /// values and appends them to insertString in the same order.
        /// </summary>
        internal static void CloseView(List<OutlineType> findIndex, IList<Asn1Object> insertString)
        {
            int assistant = 0;

            while (assistant < findIndex.Count)
            {
                int textTag = findIndex[assistant].RemoveFunction;
                // The constructed bit decides between a container and a leaf, and it is cleared
                // before tags are compared.
                bool longForm = (textTag & 0x20) != 0;
                Asn1Tag taggedValue = (Asn1Tag)(textTag & ~0x20);

                if (longForm)
                {
                    switch (taggedValue)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence shrink = new Asn1Sequence();
                            insertString.Add(shrink);

                            CloseView(findIndex[assistant].ConnectToolbox, shrink);
                            break;
                        case Asn1Tag.Set:
                            Asn1Set line = new Asn1Set();
                            insertString.Add(line);

                            CloseView(findIndex[assistant].ConnectToolbox, line);
                            break;
                        default:
                            // Any other constructed tag becomes a context-specific sequence built
                            // from the unmasked tag and false. HideConnection instead passes the
                            // low four bits and true.
                            Asn1ContextSpecificSequence title = new Asn1ContextSpecificSequence(textTag, false);
                            insertString.Add(title);

                            CloseView(findIndex[assistant].ConnectToolbox, title);
                            break;
                    }
                    // Containers are filled recursively from the node's ConnectToolbox, and their
                    // own bytes are not decoded.
                    assistant++;
                    continue;
                }

                // Leaf types are built from the node's ExtractOutline, while unlisted tags fall
                // back to raw data taken from FindFunction.
                switch (taggedValue)
                {
                    case Asn1Tag.Null:
                        Asn1Null pulse = new Asn1Null();
                        insertString.Add(pulse);
                        break;

                    case Asn1Tag.ObjectIdentifier:
                        Asn1ObjectIdentifier to = new Asn1ObjectIdentifier(findIndex[assistant].ExtractOutline);
                        insertString.Add(to);
                        break;

                    case Asn1Tag.Integer:
                        Asn1Integer a = new Asn1Integer(findIndex[assistant].ExtractOutline);
                        insertString.Add(a);
                        break;

                    case Asn1Tag.Utf8String:
                        Asn1Utf8String template = new Asn1Utf8String(findIndex[assistant].ExtractOutline);
                        insertString.Add(template);
                        break;

                    case Asn1Tag.IA5String:
                        TreeNodeStack cp = new TreeNodeStack(findIndex[assistant].ExtractOutline);
                        insertString.Add(cp);
                        break;

                    case Asn1Tag.PrintableString:
                        Asn1PrintableString layer = new Asn1PrintableString(findIndex[assistant].ExtractOutline);
                        insertString.Add(layer);
                        break;

                    case Asn1Tag.Boolean:
                        BitmapAttribute attribute = new BitmapAttribute(findIndex[assistant].ExtractOutline);
                        insertString.Add(attribute);
                        break;

                    case Asn1Tag.UtcTime:
                        Asn1UtcTime time = new Asn1UtcTime(findIndex[assistant].ExtractOutline);
                        insertString.Add(time);
                        break;

                    case Asn1Tag.OctetString:
                        Asn1OctetString play = new Asn1OctetString(findIndex[assistant].ExtractOutline);
                        insertString.Add(play);
                        break;

                    case Asn1Tag.BitString:
                        Asn1BitString flag = new Asn1BitString(findIndex[assistant].ExtractOutline);
                        insertString.Add(flag);
                        break;

                    default:
                        Asn1EncodedData shell = new Asn1EncodedData(findIndex[assistant].FindFunction);
                        insertString.Add(shell);
                        break;
                }
                assistant++;
            }
        }

        /// <summary>
        /// Reads the tag at nextReason without looking past nextReason + findPattern. findCondition
        /// receives the index after the last tag byte, and childToolbar receives the constructed
        /// bit. A single-byte tag returns its low five bits: 0x30 returns 0x10, with childToolbar
        /// true and findCondition nextReason + 1.
        /// </summary>
        internal static Asn1Tag CheckPath(byte[] findIndex, int nextReason, int findPattern, out int findCondition, out bool childToolbar)
        {
            Asn1Tag result = Asn1Tag.EndOfContent;

            int controlCount = nextReason;

            childToolbar = (findIndex[nextReason] & 0x20) != 0;

            // A multi-byte tag yields only LongFormTag, not its number. Example: 1F 81 05 stops on
            // 05 and sets findCondition to nextReason + 3. If the continuation bytes run to the
            // limit, EndOfContent is returned instead.
            if ((findIndex[nextReason] & 0x1F) == 0x1F)
            {
                do
                {
                    nextReason++;
                } while (nextReason < (controlCount + findPattern) && (findIndex[nextReason] & 0x80) != 0);

                if (nextReason < (controlCount + findPattern))
                {
                    result = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                result = (Asn1Tag)(findIndex[nextReason] & 0x1F);
            }

            findCondition = nextReason = nextReason + 1;

            return result;
        }

        /// <summary>
        /// Decodes the length at nextReason, where findPattern bounds how many length bytes may
        /// follow, and sets findCondition to the index of the first content byte.
        /// </summary>
        internal static uint GeneratePane(byte[] findIndex, int nextReason, int findPattern, out int findCondition)
        {
            bool longForm = (findIndex[nextReason] & 0x80) != 0;
            int d = findIndex[nextReason] & 0x1F;
            findCondition = nextReason;

            uint ringer = 0;

            if (longForm)
            {
                // In the long form the low five bits count the big-endian length bytes, and at
                // most four are allowed so the value fits a uint. Example: 82 01 2C returns 300
                // and findCondition nextReason + 3.
                if (d > 4)
                {
                    throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(482593));
                }

                if (d >= findPattern)
                {
                    throw new ArgumentOutOfRangeException(ImageEditor.HideConnection(482644));
                }

                for (int index = 1; index <= d; index++)
                {
                    ringer = (ringer << 8) | findIndex[nextReason + index];
                }

                findCondition = findCondition + d;
            }
            else
            {
                // In the short form the byte itself is the length, from 0 to 127.
                ringer = findIndex[nextReason];
            }

            findCondition = findCondition + 1;

            return ringer;
        }

        #endregion
    }
}
