/*
 * Parses tag-length-value bytes into ASN.1 objects by two routes. TreeParser.Parse builds a tree
 * of Node objects, each keeping its full encoding and the offset of its content. Hydrate then
 * turns that tree into typed Asn1Object instances and falls back to Asn1EncodedData for unknown
 * primitive tags. Dehydrate reads the bytes directly, rebuilding only sequences, sets and
 * context-specific containers and keeping every other element as its raw encoding. ReadLength and
 * BxToInt serve both routes, while GetTagAndLength and GetLength each read a single header without
 * recursion.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// One parsed element: Data holds the whole encoding (tag, length and content), and Value
    /// copies the content out of it.
    /// </summary>
    class Node
    {
        private int _length;
        private int _childId;
        private int _tag;
        private byte[] _data;
        private List<Node> _children;

        public Node(int tag, int length, int childId, byte[] data)
        {
            // The tag argument is kept in _childId and the content offset (childId) in _tag; Tag
            // and Value read them in that crossed order, so Tag returns the tag given and Value
            // starts where the header ends.
            _childId = tag;
            _length = length;
            _tag = childId;
            _data = data;

            _children = new List<Node>();
        }

        public int Tag
        {
            get
            {
                return _childId;
            }
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
        }

        public byte[] Value
        {
            get
            {
                // Value allocates a fresh copy on every call; for Data 02 01 05 with offset 2 and
                // length 1 it returns the single byte 05.
                var value = new byte[_length];
                Array.Copy(_data, _tag, value, 0, _length);
                return value;
            }
        }

        public List<Node> Children
        {
            get
            {
                return _children;
            }
        }
    }

    class TreeParser
    {

        /// <summary>
        /// count limits nesting depth; with count 1 only the top-level elements are read, and count
        /// 2 adds their direct children.
        /// </summary>
        public static List<Node> Parse(byte[] bytes, int count)
        {
            var nodes = new List<Node>();
            Parse(bytes, nodes, 0, count);
            return nodes;
        }

        private static void Parse(byte[] bytes, List<Node> parent, int offset, int count)
        {
            if (offset >= count)
            {
                return;
            }

            // offset is a depth, not a position: each call walks its own bytes array from index 0,
            // and start marks where the current element begins.
            int i = 0;
            int start = 0;
            while (i < bytes.Length)
            {
                bool constructed = (bytes[i] & 0x20) != 0;

                if ((bytes[i] & 0x1f) == 0x1f)
                {
                    // High-tag-number form: after a first byte whose five low bits are all set,
                    // continuation bytes with bit 7 set are skipped, leaving i on the last tag
                    // byte.
                    while ((bytes[++i] & 0x80) != 0) { }  // skip all bytes that have high bit set. 
                }

                i++; // skip current tag byte

                // The tag is all tag bytes joined big-endian, so the one-byte tag 0x30 gives 48
                // and multi-byte tags give larger values.
                int tag = BxToInt(bytes, start, i - start);
                // A zero tag (end-of-contents octets) ends this level and drops any bytes after
                // it.
                if (tag == 0)
                {
                    return;
                }

                int length = ReadLength(bytes, ref i, bytes.Length);

                i = i + length;

                var data = new byte[i - start];
                Array.Copy(bytes, start, data, 0, i - start);
                // i - length - start is the header size; for 30 03 02 01 05 it is 5 - 3 - 0 = 2,
                // so Value yields 02 01 05, which the recursive call parses as one node with tag 2
                // and content 05.
                var node = new Node(tag, length, i - length - start, data);
                parent.Add(node);

                if (constructed)
                {
                    Parse(node.Value, node.Children, offset + 1, count);
                }

                start = i;
            }
        }

        private static int ReadLength(byte[] bytes, ref int i, int end)
        {
            // Bit 7 selects long form, where the low bits give how many following bytes hold the
            // length; in short form this byte is the length itself.
            bool isLong = (bytes[i] & 0x80) != 0;
            int lengthBytes = isLong ? bytes[i] & 0x1f : 0;
            // At most four length bytes are accepted so the value fits BxToInt's int, and all of
            // them must lie before end.
            if (lengthBytes > 4 || lengthBytes >= end - i)
            {
                throw new ArgumentOutOfRangeException("Long length is too big.");
            }

            // For 82 01 00 the length is 0x0100 = 256, and i moves three bytes to the first
            // content byte.
            int length = isLong ? BxToInt(bytes, i + 1, lengthBytes) : bytes[i];
            i = i + lengthBytes + 1;
            // A negative result comes from a four-byte length whose top bit is set and overflows
            // int; the content must also fit between i and end.
            if (length < 0 || length > end - i)
            {
                throw new ArgumentOutOfRangeException("Length is out of range.");
            }

            return length;
        }

        private static int BxToInt(byte[] bytes, int offset, int bytesLength)
        {
            int ret = 0;
            for (int i = 0; i < bytesLength; i++)
            {
                // Big-endian fold: bytes 01 00 give 256, and zero bytes give 0.
                ret = (ret << 8) | bytes[offset + i];
            }
            return ret;
        }

        public static List<Asn1Object> Dehydrate(byte[] bytes)
        {
            var asn1Objects = new List<Asn1Object>();
            Dehydrate(bytes, 0, bytes.Length, asn1Objects);
            return asn1Objects;
        }

        /// <summary>
        /// Walks the elements in [offset, offset + length) and appends one object per element to
        /// asn1Objects; each recursive call passes a container's content range and its
        /// ChildCollection.
        /// </summary>
        public static void Dehydrate(byte[] bytes, int offset, int length, List<Asn1Object> asn1Objects)
        {
            int i = offset;
            int start = offset;
            while (i < offset + length)
            {
                bool constructed = (bytes[i] & 0x20) != 0;
                if ((bytes[i] & 0x1f) == 0x1f)
                {
                    while ((bytes[++i] & 0x80) != 0) { }  // skip all bytes that have high bit set.
                }

                i++; // skip current tag byte

                var tag = (Asn1Tag)(BxToInt(bytes, start, i - start));

                if (constructed)
                {
                    // Clearing the constructed bit lets a constructed header be matched against
                    // the Asn1Tag values, while constructed keeps that fact for the checks below.
                    tag = tag & (Asn1Tag)(~0x20);
                }

                // Passing offset + length as the end keeps a child's length inside its parent's
                // content.
                int innerLength = ReadLength(bytes, ref i, offset + length);

                int start2 = i;
                i = i + innerLength;

                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        var asn1Sequence = new Asn1Sequence();
                        asn1Objects.Add(asn1Sequence);
                        // A primitive-encoded sequence or set is still added, but with no
                        // children.
                        if (constructed)
                        {
                            Dehydrate(bytes, start2, innerLength, asn1Sequence.ChildCollection);
                        }
                        break;
                    case Asn1Tag.Set:
                        var asn1Set = new Asn1Set();
                        asn1Objects.Add(asn1Set);
                        if (constructed)
                        {
                            Dehydrate(bytes, start2, innerLength, asn1Set.ChildCollection);
                        }
                        break;
                    default:

                        // Constructed elements with bit 0x80 set (context-specific or private
                        // class) become a container numbered by the low four tag bits; 0xA3
                        // becomes 0x83 after 0x20 is cleared, giving number 3.
                        if (constructed && (tag & (Asn1Tag)0x80) == (Asn1Tag)0x80)
                        {
                            var spescificSequence = new Asn1ContextSpecificSequence((int)tag & 0x0f, true);
                            asn1Objects.Add(spescificSequence);
                            Dehydrate(bytes, start2, innerLength, spescificSequence.ChildCollection);
                            break;
                        }

                        // Everything else is kept as its full encoding from start to i, tag and
                        // length included.
                        var data = new byte[i - start];
                        Array.Copy(bytes, start, data, 0, i - start);
                        var asn1EncodedData = new Asn1EncodedData(data);
                        asn1Objects.Add(asn1EncodedData);
                        break;
                }

                start = i;
            }
        }

        /// <summary>
        /// Maps each Node to an Asn1Object, appending to asn1Objects in order and recursing into
        /// constructed nodes with the new container as the target list.
        /// </summary>
        public static void Hydrate(List<Node> nodes, IList<Asn1Object> asn1Objects)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                int tag = nodes[i].Tag;
                bool constructed = (tag & 0x20) != 0;
                // Masking with 0x1f drops the class and constructed bits, so only the tag number
                // chooses the case; constructed is tested separately.
                var tagToCheck = (Asn1Tag)(tag & 0x1f);

                if (constructed)
                {
                    switch (tagToCheck)
                    {
                        case Asn1Tag.Sequence:
                            var asn1Sequence = new Asn1Sequence();
                            asn1Objects.Add(asn1Sequence);
                            Hydrate(nodes[i].Children, asn1Sequence);
                            continue;
                        case Asn1Tag.Set:
                            var asn1Set = new Asn1Set();
                            asn1Objects.Add(asn1Set);
                            Hydrate(nodes[i].Children, asn1Set);
                            continue;
                        default:
                            // Any other constructed tag becomes a context-specific container that
                            // receives the full tag, not just its number.
                            var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(tag, false);
                            asn1Objects.Add(asn1ContextSpecificSequence);
                            Hydrate(nodes[i].Children, asn1ContextSpecificSequence);
                            continue;
                    }
                }
                else
                {
                    switch (tagToCheck)
                    {
                        case Asn1Tag.Null:
                            var asn1Null = new Asn1Null();
                            asn1Objects.Add(asn1Null);
                            continue;
                        case Asn1Tag.ObjectIdentifier:
                            // Typed primitives are built from Value, the content bytes without tag
                            // and length.
                            var asn1ObjectIdentifier = new Asn1ObjectIdentifier(nodes[i].Value);
                            asn1Objects.Add(asn1ObjectIdentifier);
                            continue;
                        case Asn1Tag.Integer:
                            var integerValue = new Asn1Integer(nodes[i].Value);
                            asn1Objects.Add(integerValue);
                            continue;
                        case Asn1Tag.Utf8String:
                            var utfValue = new Asn1Utf8String(nodes[i].Value);
                            asn1Objects.Add(utfValue);
                            continue;
                        case Asn1Tag.IA5String:
                            var stringValue = new Asn1IA5String(nodes[i].Value);
                            asn1Objects.Add(stringValue);
                            continue;
                        case Asn1Tag.PrintableString:
                            var printableValue = new Asn1PrintableString(nodes[i].Value);
                            asn1Objects.Add(printableValue);
                            continue;
                        case Asn1Tag.Boolean:
                            var booleanValue = new Asn1Boolean(nodes[i].Value);
                            asn1Objects.Add(booleanValue);
                            continue;
                        case Asn1Tag.UtcTime:
                            var utcValue = new Asn1UtcTime(nodes[i].Value);
                            asn1Objects.Add(utcValue);
                            continue;
                        case Asn1Tag.OctetString:
                            var octetValue = new Asn1OctetString(nodes[i].Value);
                            asn1Objects.Add(octetValue);
                            continue;
                        case Asn1Tag.BitString:
                            var bitValue = new Asn1BitString(nodes[i].Value);
                            asn1Objects.Add(bitValue);
                            continue;
                        default:
                            break;
                    }


                    // Unrecognised primitive tags keep Data, the whole encoding including tag and
                    // length.
                    var encodedData = new Asn1EncodedData(nodes[i].Data);
                    asn1Objects.Add(encodedData);
                }
            }
        }

        /// <summary>
        /// Reads only the tag: it returns the tag and sets updatedOffset to the byte after the tag
        /// bytes, where the length starts; length bounds the scan of a multi-byte tag.
        /// </summary>
        public static Asn1Tag GetTagAndLength(byte[] bytes, int offset, int length, out int updatedOffset, out bool constructed)
        {
            var currentTag = Asn1Tag.EndOfContent;
            int start = offset;
            constructed = (bytes[offset] & 0x20) != 0;

            // For 1F 81 05 the scan stops on 05, still in range, so the result is LongFormTag and
            // updatedOffset is offset + 3; if the scan runs past the range, the tag stays
            // EndOfContent.
            if ((bytes[offset] & 0x1f) == 0x1f)
            {
                do
                {
                    offset++;
                }
                while (offset < (start + length) && (bytes[offset] & 0x80) != 0); // skip all bytes that have high bit set. 

                if (offset < (start + length))
                {
                    currentTag = Asn1Tag.LongFormTag; // we cannot set value higher then 0x1F 
                }
                // can not determine tag... may be malformed data... better put in EndOfContent.. copy it as is.
            }
            else
            {
                // A one-byte tag returns its low five bits, so 0x30 and 0x10 give the same value.
                currentTag = (Asn1Tag)(bytes[offset] & 0x1f);
            }

            updatedOffset = ++offset;

            return currentTag;
        }

        /// <summary>
        /// Reads a length field at offset and sets offsetUpdated to the first content byte; length
        /// is the number of bytes available, and the count of long-form length bytes must stay
        /// below it.
        /// </summary>
        public static uint GetLength(byte[] bytes, int offset, int length, out int offsetUpdated)
        {
            bool isLong = (bytes[offset] & 0x80) != 0;
            int bytesLength = bytes[offset] & 0x1f;
            offsetUpdated = offset;

            uint value = 0;
            if (isLong)
            {
                if (bytesLength > 4)
                {
                    throw new ArgumentOutOfRangeException("Long length is too big.");
                }

                if (bytesLength >= length)
                {
                    throw new ArgumentOutOfRangeException("Long length is too big.");
                }

                for (int i = 1; i <= bytesLength; i++)
                {
                    // For 82 01 00 this gives 256 and offsetUpdated = offset + 3; short form 05
                    // gives 5 and offset + 1.
                    value = (value << 8) | bytes[offset + i];
                }

                offsetUpdated = offsetUpdated + bytesLength;
            }
            else
            {
                value = bytes[offset];
            }

            offsetUpdated = offsetUpdated + 1;

            return value;
        }
    }
}
