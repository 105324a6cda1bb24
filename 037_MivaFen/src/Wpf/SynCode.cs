/*
 * Decodes ASN.1 tag-length-value bytes into trees of Asn1Object, either in one pass or through an
 * intermediate PageDesigner node tree. DirectoryType.QuoteAction splits a buffer into nodes up to
 * a depth limit, and CopyAddin then maps that node tree onto typed Asn1Object classes by tag. The
 * byte-array SortAddin builds Asn1Object lists directly and keeps most primitive items as their
 * raw encoding. The parsing paths use the same tag-skipping loop, ReadLength for bounds-checked
 * lengths and SearchEditor for big-endian integers. ProcessSelection and ShowCondition each decode
 * a single tag or length at an offset, for callers that step through bytes themselves.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using MivaFen.DigitalSignatures.Asn1;

    internal partial class LineQueue
    {
        /// <summary>
        /// Looks name up in LineQueue.logPosition and returns the entry at the same index in
        /// managerInitialized; a missing name, or an index past the end of managerInitialized,
        /// returns the initial empty string.
        /// </summary>
        internal static string SortAddin(string name)
        {
            string updatePhase = "";
            int register = Array.IndexOf(LineQueue.logPosition, name);
            if (register >= 0)
            {
                if (register < managerInitialized.Length)
                {
                    updatePhase = managerInitialized[register];
                }
            }
            return updatePhase;
        }
    }

    /// <summary>
    /// One parsed element: data holds its whole encoding (tag, length and contents), offset is the
    /// header size where the contents start, length is the content size, and tag is the tag bytes
    /// read as one big-endian integer.
    /// </summary>
    internal class PageDesigner
    {
        private int length;
        private int offset;
        private int tag;
        private byte[] data;
        private List<PageDesigner> children;

        internal PageDesigner(int tag, int length, int offset, byte[] data)
        {
            this.tag = tag;
            this.length = length;
            this.offset = offset;
            this.data = data;
            this.children = new List<PageDesigner>();
        }

        internal int ShowCondition
        {
            get
            {
                return this.tag;
            }
        }

        internal byte[] ProcessAssistant
        {
            get
            {
                return this.data;
            }
        }

        /// <summary>
        /// Copies the contents into a new array on every call; for the element 02 01 05, offset is
        /// 2 and length is 1, giving { 05 }.
        /// </summary>
        internal byte[] PublishComponent
        {
            get
            {
                byte[] resultBuffer = new byte[this.length];
                Array.Copy(this.data, this.offset, resultBuffer, 0, this.length);
                return resultBuffer;
            }
        }

        internal List<PageDesigner> BatchBuildPage
        {
            get
            {
                return this.children;
            }
        }
    }

    internal class DirectoryType
    {
        /// <summary>
        /// A maxDepth of zero or less returns an empty list, and a maxDepth of 1 parses only the
        /// top level without children.
        /// </summary>
        internal static List<PageDesigner> QuoteAction(byte[] data, int maxDepth)
        {
            List<PageDesigner> result = new List<PageDesigner>();
            QuoteAction(data, result, 0, maxDepth);
            return result;
        }

        private static void QuoteAction(byte[] data, List<PageDesigner> nodes, int depth, int maxDepth)
        {
            if (depth >= maxDepth)
            {
                return;
            }

            int i = 0;
            int j = 0;

            // j marks the first byte of the current element while i walks through its tag, length
            // and contents.
            while (i < data.Length)
            {
                bool constructed = (data[i] & 0x20) != 0;

                // Low five bits all set means the tag number continues in the following bytes,
                // each with bit 0x80 set except the last; the loop stops on that last byte and
                // throws if the data runs out first.
                if ((data[i] & 0x1F) == 0x1F)
                {
                    do
                    {
                        i++;
                        if (i >= data.Length)
                        {
                            throw new ArgumentOutOfRangeException("data");
                        }
                    }
                    while ((data[i] & 0x80) != 0);
                }

                i++;

                int resultBuffer = SearchEditor(data, j, i - j);
                // A zero tag value, as in the end-of-contents pair 00 00, ends this level;
                // elements already added stay in the list.
                if (resultBuffer == 0)
                {
                    return;
                }

                // ReadLength leaves i on the first content byte, so adding size moves i to the
                // start of the next element.
                int size = ReadLength(data, ref i, data.Length);
                i = i + size;

                byte[] br = new byte[i - j];
                Array.Copy(data, j, br, 0, i - j);

                // For 30 03 02 01 05 starting at j = 0, i ends at 5 and size is 3, so the node's
                // content offset is 5 - 3 - 0 = 2.
                PageDesigner li = new PageDesigner(resultBuffer, size, i - size - j, br);
                nodes.Add(li);

                if (constructed)
                {
                    // Recursion runs on a copy of the contents, so each child's offset counts from
                    // the start of its own encoding.
                    QuoteAction(li.PublishComponent, li.BatchBuildPage, depth + 1, maxDepth);
                }

                j = i;
            }
        }

        /// <summary>
        /// Reads a definite length at i and moves i past it. It throws when the length byte is
        /// missing, when there are more than four long-form bytes, or when the size exceeds the
        /// bytes left before end. For example, 82 01 00 gives 256 and moves i forward by 3.
        /// </summary>
        private static int ReadLength(byte[] data, ref int i, int end)
        {
            if (i >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            bool longForm = (data[i] & 0x80) != 0;
            int lengthBytes = longForm ? data[i] & 0x1F : 0;
            if (lengthBytes > 4 || lengthBytes >= end - i)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            int size = longForm ? SearchEditor(data, i + 1, lengthBytes) : data[i];
            i = i + lengthBytes + 1;
            // Four long-form bytes with the top bit set overflow int to a negative value, which
            // this check rejects.
            if (size < 0 || size > end - i)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return size;
        }

        /// <summary>
        /// Reads count bytes as a big-endian integer: 01 00 gives 256, and a count of zero gives 0.
        /// </summary>
        private static int SearchEditor(byte[] data, int offset, int count)
        {
            int res = 0;
            for (int i = 0; i < count; i++)
            {
                res = (res << 8) | data[offset + i];
            }
            return res;
        }

        internal static List<Asn1Object> SortAddin(byte[] data)
        {
            List<Asn1Object> r = new List<Asn1Object>();
            SortAddin(data, 0, data.Length, r);
            return r;
        }

        /// <summary>
        /// Appends one object for each top-level element in data[offset .. offset + count). Nested
        /// elements are parsed in place by passing the content start and size of the same array.
        /// </summary>
        internal static void SortAddin(byte[] data, int offset, int count, List<Asn1Object> objects)
        {
            if (offset < 0 || count < 0 || count > data.Length - offset)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Nesting depth here has no limit of its own, so this throws
            // InsufficientExecutionStackException before deeply nested input can overflow the
            // stack.
            RuntimeHelpers.EnsureSufficientExecutionStack();

            int end = offset + count;
            int i = offset;
            int j = offset;

            while (i < end)
            {
                bool constructed = (data[i] & 0x20) != 0;

                if ((data[i] & 0x1F) == 0x1F)
                {
                    do
                    {
                        i++;
                        if (i >= end)
                        {
                            throw new ArgumentOutOfRangeException("data");
                        }
                    }
                    while ((data[i] & 0x80) != 0);
                }

                i++;

                // Unlike QuoteAction, a zero tag does not stop parsing here.
                Asn1Tag tag = (Asn1Tag)SearchEditor(data, j, i - j);
                if (constructed)
                {
                    // Clearing the constructed flag lets both forms of a tag reach the same case,
                    // while constructed still records which form was read.
                    tag = tag & ~Asn1Tag.Constructed;
                }

                int size = ReadLength(data, ref i, end);

                // The content start is kept before i moves past the contents, because the
                // recursive calls need it.
                int resultBuffer = i;

                i = i + size;

                switch (tag)
                {
                    // A primitive Sequence or Set is added but stays empty, since only the
                    // constructed form is parsed into.
                    case Asn1Tag.Sequence:
                        Asn1Sequence lr = new Asn1Sequence();
                        objects.Add(lr);
                        if (constructed)
                        {
                            SortAddin(data, resultBuffer, size, lr.DeployOutline);
                        }
                        break;

                    case Asn1Tag.Set:
                        Asn1Set asnSet = new Asn1Set();
                        objects.Add(asnSet);
                        if (constructed)
                        {
                            SortAddin(data, resultBuffer, size, asnSet.DeployOutline);
                        }
                        break;

                    default:

                        // Only a constructed tag containing all the bits of Asn1Tag.CT becomes a
                        // context-specific container, and only the low four bits of the tag are
                        // kept as its number.
                        if ((constructed) && ((tag & Asn1Tag.CT) == Asn1Tag.CT))
                        {
                            Asn1ContextSpecificSequence mapper = new Asn1ContextSpecificSequence((int)tag & 0x0F, true);
                            objects.Add(mapper);
                            SortAddin(data, resultBuffer, size, mapper.DeployOutline);
                        }
                        else
                        {
                            // Every other element, including primitive context-specific items and
                            // universal scalars, is kept as its raw bytes j..i, header included.
                            byte[] encodedBytes = new byte[i - j];
                            Array.Copy(data, j, encodedBytes, 0, i - j);
                            Asn1EncodedData encode = new Asn1EncodedData(encodedBytes);
                            objects.Add(encode);
                        }

                        break;
                }

                j = i;
            }
        }

        /// <summary>
        /// Walks a node tree built by QuoteAction and appends one object per node to objects; each
        /// new container is passed as the target list for its own children.
        /// </summary>
        internal static void CopyAddin(List<PageDesigner> nodes, IList<Asn1Object> objects)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                int tag = nodes[i].ShowCondition;
                bool constructed = (tag & 0x20) != 0;
                // Only the low five bits pick the type; primitive items outside the universal
                // class keep their whole encoding below.
                Asn1Tag tg = (Asn1Tag)(tag & 0x1F);

                if (constructed)
                {
                    // The class bits are not checked here, so a constructed tag is matched by its
                    // low five bits alone.
                    switch (tg)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence lr = new Asn1Sequence();
                            objects.Add(lr);
                            CopyAddin(nodes[i].BatchBuildPage, lr);
                            break;

                        case Asn1Tag.Set:
                            Asn1Set asnSet = new Asn1Set();
                            objects.Add(asnSet);
                            CopyAddin(nodes[i].BatchBuildPage, asnSet);
                            break;

                        default:
                            // The whole tag value is passed with false, whereas the byte-array
                            // SortAddin passes only the low four bits with true.
                            Asn1ContextSpecificSequence mapper = new Asn1ContextSpecificSequence(tag, false);
                            objects.Add(mapper);
                            CopyAddin(nodes[i].BatchBuildPage, mapper);
                            break;
                    }
                }
                else
                {
                    // A primitive tag whose class bits are not universal maps to null and falls to
                    // the default case.
                    switch ((tag & 0xC0) == 0 ? (Asn1Tag?)tg : null)
                    {
                        case Asn1Tag.Null:
                            Asn1Null anull = new Asn1Null();
                            objects.Add(anull);
                            break;

                        case Asn1Tag.ObjectIdentifier:
                            Asn1ObjectIdentifier asnObj = new Asn1ObjectIdentifier(nodes[i].PublishComponent);
                            objects.Add(asnObj);
                            break;

                        case Asn1Tag.Integer:
                            Asn1Integer asninteger = new Asn1Integer(nodes[i].PublishComponent);
                            objects.Add(asninteger);
                            break;

                        case Asn1Tag.Utf8String:
                            Asn1Utf8String asnutf8 = new Asn1Utf8String(nodes[i].PublishComponent);
                            objects.Add(asnutf8);
                            break;

                        case Asn1Tag.IA5String:
                            VectorSettings asnia5 = new VectorSettings(nodes[i].PublishComponent);
                            objects.Add(asnia5);
                            break;

                        case Asn1Tag.PrintableString:
                            Asn1PrintableString asnprintable = new Asn1PrintableString(nodes[i].PublishComponent);
                            objects.Add(asnprintable);
                            break;

                        case Asn1Tag.Boolean:
                            MenuItemInvoker asnboolean = new MenuItemInvoker(nodes[i].PublishComponent);
                            objects.Add(asnboolean);
                            break;

                        case Asn1Tag.UtcTime:
                            Asn1UtcTime asnutc = new Asn1UtcTime(nodes[i].PublishComponent);
                            objects.Add(asnutc);
                            break;

                        case Asn1Tag.OctetString:
                            Asn1OctetString asnoct = new Asn1OctetString(nodes[i].PublishComponent);
                            objects.Add(asnoct);
                            break;

                        case Asn1Tag.BitString:
                            Asn1BitString asnbit = new Asn1BitString(nodes[i].PublishComponent);
                            objects.Add(asnbit);
                            break;

                        default:
                            // ProcessAssistant keeps the full encoding with its header, whereas
                            // the typed cases above receive only the contents.
                            Asn1EncodedData encode = new Asn1EncodedData(nodes[i].ProcessAssistant);
                            objects.Add(encode);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one tag at offset within a window of count bytes and reports whether it is
        /// constructed. For the byte 30 it sets constructed to true, returns the value 0x10 and
        /// sets nextOffset to offset + 1.
        /// </summary>
        internal static Asn1Tag ProcessSelection(byte[] data, int offset, int count, out int nextOffset, out bool constructed)
        {
            Asn1Tag localVal = Asn1Tag.EndOfContent;
            int start = offset;

            constructed = (data[offset] & 0x20) != 0;

            if ((data[offset] & 0x1F) == 0x1F)
            {
                do
                {
                    offset++;
                }
                while ((offset < (start + count)) && ((data[offset] & 0x80) != 0));

                // If the continuation bytes reach the end of the window, the result stays
                // EndOfContent to mark an incomplete tag, while nextOffset still advances.
                if (offset < start + count)
                {
                    localVal = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                localVal = (Asn1Tag)(data[offset] & 0x1F);
            }

            offset++;
            nextOffset = offset;
            return localVal;
        }

        /// <summary>
        /// Decodes one length field at offset. Here count is the number of bytes available from the
        /// length byte onward. For example, 81 C8 gives 200 with nextOffset at offset + 2, and 05
        /// gives 5 with nextOffset at offset + 1.
        /// </summary>
        internal static uint ShowCondition(byte[] data, int offset, int count, out int nextOffset)
        {
            bool longForm = (data[offset] & 0x80) != 0;
            // Seven bits are taken as the short-form length, 0 to 127, or the long-form byte count.
            int length = data[offset] & 0x7F;

            nextOffset = offset;
            uint resultBuffer = 0;

            if (longForm)
            {
                if (length > 4)
                {
                    throw new ArgumentOutOfRangeException(FunctionContext.SearchEditor(449214));
                }

                // Long-form bytes must fit after the first byte within count, so at least length +
                // 1 bytes must be available.
                if (length >= count)
                {
                    throw new ArgumentOutOfRangeException(FunctionContext.SearchEditor(449265));
                }

                for (int i = 1; i <= length; i++)
                {
                    resultBuffer = (resultBuffer << 8) | data[offset + i];
                }

                nextOffset = nextOffset + length;
            }
            else
            {
                resultBuffer = (uint)length;
            }

            // Steps past the first length byte. The returned length is not compared with the bytes
            // that remain, so the caller must check it.
            nextOffset = nextOffset + 1;
            return resultBuffer;
        }
    }
}
