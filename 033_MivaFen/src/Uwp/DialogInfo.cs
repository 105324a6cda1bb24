/*
 * Decodes DER-encoded ASN.1 bytes into object trees. ConnectPlugin walks a buffer into
 * OutlineProvider nodes, recursing into constructed elements up to a depth limit. CheckLine then
 * maps such a node list onto typed Asn1Object values: containers, strings, numbers, times, bit and
 * octet strings, or raw encoded data. ResolveSymbol goes straight from bytes to Asn1Object values,
 * keeping only sequences, sets and constructed context-specific elements as containers and
 * everything else as raw bytes. GenerateServer and ExitAssembly each read a single identifier or
 * length field at a given offset.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Uwp
{
    internal class DialogInfo
    {
        /// <summary>
        /// Parses the whole buffer as a run of sibling DER elements and returns the top-level
        /// nodes. maxDepth bounds nesting: with maxDepth 1 only the top level is read, and 0 or
        /// less returns an empty list.
        /// </summary>
        internal static List<OutlineProvider> ConnectPlugin(byte[] data, int maxDepth)
        {
            var nodes = new List<OutlineProvider>();
            ConnectPlugin(data, nodes, 0, maxDepth);
            return nodes;
        }
        /// <summary>
        /// Recursive worker that appends each element found in data to nodes. For a constructed
        /// element it recurses into the new node's ShowCommand bytes, filling that node's
        /// PrintActivity list at depth + 1. All offsets are relative to the start of data.
        /// </summary>
        private static void ConnectPlugin(byte[] data, List<OutlineProvider> nodes, int depth, int maxDepth)
        {
            if (depth >= maxDepth) return;

            int position, start;
            // start marks the first identifier byte of the current element, while position moves
            // through its identifier, length and content.
            position = start = 0;
            while (position < data.Length)
            {
                // Bit 6 of the first identifier byte marks a constructed encoding, whose content
                // is itself a list of elements.
                var constructed = (data[position] & 0x20/*ASN.1 constructor flag*/) != 0;

                // When the low five bits are all set, the tag number continues in following bytes;
                // each has the high bit set except the last, and the loop leaves position on that
                // last byte.
                if ((data[position] & 0x1F/*ASN.1 tag value mask*/) == 0x1F/*ASN.1 long form tag value*/)
                {
                    do
                    {
                        position++;
                    } while (position < data.Length && (data[position] & 0x80/*ASN.1 high bit*/) != 0);
                }
                // Steps past the final identifier byte; if the continuation bytes ran off the end,
                // position now exceeds the buffer.
                position++;
                if (position > data.Length)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }

                // The tag is every identifier byte read as one big-endian integer, with class and
                // constructed bits included, so a SEQUENCE identifier 0x30 yields 0x30.
                var tag = ReadInt(data, start, position - start);
                // A zero identifier byte ends this level quietly, and any bytes after it are
                // dropped.
                if (tag == 0)
                {
                    return;
                }
                // At least one length byte must follow the identifier.
                if (position >= data.Length)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }

                int length;
                var longForm = (data[position] & 0x80/*ASN.1 high bit*/) != 0;
                if (longForm)
                {
                    // In long form the first length byte gives how many big-endian length bytes
                    // follow; only counts up to 4 fit an int.
                    var byteCount = data[position] & 0x1F;
                    if (byteCount > 4)
                    {
                        throw new ArgumentOutOfRangeException("DER data too large (>4GB)");
                    }
                    // The byteCount length bytes after the current one must lie wholly inside the
                    // buffer.
                    if (byteCount >= data.Length - position)
                    {
                        throw new ArgumentOutOfRangeException("Insufficient DER data");
                    }
                    // Example: 82 01 00 gives byteCount 2 and length 256, and position then moves
                    // three bytes on.
                    length = ReadInt(data, position + 1, byteCount);
                    position += byteCount + 1;
                }
                else
                {
                    // In short form a first byte below 0x80 is the length itself, from 0 to 127.
                    length = data[position];
                    position++;
                }
                // A four-byte length with its top bit set comes back from ReadInt negative. The
                // negative test rejects it, together with content longer than the remaining
                // buffer.
                if (length < 0 || length > data.Length - position)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }

                position += length;
                // encoded holds the whole element, identifier through content. Trace for 30 03 02
                // 01 05: tag 0x30, length 3, two header bytes, position ends at 5, and the node
                // gets all five bytes.
                var encoded = new byte[position - start];

                Array.Copy(data, start, encoded, 0, position - start);

                // The third argument is the header size (identifier plus length bytes), computed
                // as position - length - start.
                var node = new OutlineProvider(tag, length, position - length - start, encoded);

                nodes.Add(node);
                if (constructed)
                {
                    // The child parse reads node.ShowCommand as a fresh buffer, so offsets inside
                    // children start from zero again.
                    ConnectPlugin(node.ShowCommand, node.PrintActivity, depth + 1, maxDepth);
                }
                // The next sibling starts right after this element's content.
                start = position;
            }
        }

        /// <summary>
        /// Accumulates count bytes big-endian. A count of 0 gives 0, and four bytes can wrap into a
        /// negative int, which callers check.
        /// </summary>
        private static int ReadInt(byte[] data, int offset, int count)
        {
            int value = 0;

            for (var i = 0; i < count; ++i)
            {
                value = (value << 8) | data[offset + i];
            }
            return value;
        }

        /// <summary>
        /// Parses a whole buffer into a list of top-level Asn1Object values, with nested contents
        /// placed in each container's ProcessCondition list.
        /// </summary>
        internal static List<Asn1Object> ResolveSymbol(byte[] data)
        {
            var asn1Objects = new List<Asn1Object>();
            ResolveSymbol(data, 0, data.Length, asn1Objects);
            return asn1Objects;
        }

        /// <summary>
        /// Works on the slice from offset to offset + count of data, so recursion reuses the same
        /// array and every bound is checked against end rather than data.Length.
        /// </summary>
        internal static void ResolveSymbol(byte[] data, int offset, int count, List<Asn1Object> objects)
        {
            // Comparing count against data.Length - offset keeps this test from overflowing when
            // offset and count are large.
            if (offset < 0 || count < 0 || count > data.Length - offset)
            {
                throw new ArgumentOutOfRangeException("Insufficient DER data");
            }
            var end = offset + count;
            var position = offset;
            var start = offset;
            while (position < end)
            {
                var constructed = (data[position] & 0x20/*ASN.1 constructor flag*/) != 0;

                if ((data[position] & 0x1F/*ASN.1 tag value mask*/) == 0x1F/*ASN.1 long form tag value*/)
                {
                    do
                    {
                        position++;
                    } while (position < end && (data[position] & 0x80/*ASN.1 high bit*/) != 0);
                }
                position++;
                // Unlike ConnectPlugin, this fails unless a length byte remains inside the slice,
                // and a zero identifier is not treated as a stop here.
                if (position >= end)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }

                // Clearing the constructed bit lets one enum value match both constructed and
                // primitive encodings. The class bits stay in the compared value.
                var tag = (Asn1Tag)ReadInt(data, start, position - start);
                if (constructed)
                {
                    tag = tag & (Asn1Tag)(~0x20)/*ASN.1 constructor flag*/;
                }

                int length;
                var longForm = (data[position] & 0x80/*ASN.1 high bit*/) != 0;
                if (longForm)
                {
                    var byteCount = data[position] & 0x1F;
                    if (byteCount > 4)
                    {
                        throw new ArgumentOutOfRangeException("DER data too large (>4GB)");
                    }
                    if (byteCount >= end - position)
                    {
                        throw new ArgumentOutOfRangeException("Insufficient DER data");
                    }
                    length = ReadInt(data, position + 1, byteCount);
                    position += byteCount + 1;
                }
                else
                {
                    length = data[position];
                    position++;
                }
                if (length < 0 || length > end - position)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }
                // contentStart keeps the content offset before position moves past it, for the
                // recursive calls.
                int contentStart = position;

                position += length;
                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        var asn1Sequence = new Asn1Sequence();
                        objects.Add(asn1Sequence);
                        // A primitive encoding with this tag adds an empty container with no
                        // children.
                        if (constructed)
                        {
                            ResolveSymbol(data, contentStart, length, asn1Sequence.ProcessCondition);
                        }
                        break;
                    case Asn1Tag.Set:
                        var asn1Set = new Asn1Set();
                        objects.Add(asn1Set);
                        if (constructed)
                        {
                            ResolveSymbol(data, contentStart, length, asn1Set.ProcessCondition);
                        }
                        break;
                    default:
                        // Only constructed elements with the 0x80 class bit become
                        // context-specific containers, keeping the tag number from the low four
                        // bits, e.g. A0 gives 0 and A3 gives 3. Primitive context-specific
                        // elements fall through to raw data.
                        if (constructed && (tag & (Asn1Tag)0x80/*ASN.1 context-specific class*/) == (Asn1Tag)0x80)
                        {
                            var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence((int)tag & 0xF, true);
                            objects.Add(asn1ContextSpecificSequence);
                            ResolveSymbol(data, contentStart, length, asn1ContextSpecificSequence.ProcessCondition);
                        }
                        else
                        {
                            // Raw data keeps the complete element, from its identifier byte
                            // through its content.
                            var encoded = new byte[position - start];
                            Array.Copy(data, start, encoded, 0, position - start);
                            var asn1EncodedData = new Asn1EncodedData(encoded);
                            objects.Add(asn1EncodedData);
                        }
                        break;
                }
                start = position;
            }
        }

        /// <summary>
        /// Second stage after ConnectPlugin: walks a node list and appends a matching Asn1Object
        /// for each node. It recurses through each constructed node's PrintActivity into the new
        /// container, builds primitives from ShowCommand and keeps unrecognised tags as PublishFile
        /// bytes.
        /// </summary>
        internal static void CheckLine(List<OutlineProvider> nodes, IList<Asn1Object> objects)
        {
            for (var i = 0; i < nodes.Count; ++i)
            {
                var tagByte = nodes[i].ExitAssembly;
                var constructed = (tagByte & 0x20/*ASN.1 constructor flag*/) != 0;
                // Only the constructed bit is cleared, so class bits stay part of the tag and a
                // context-specific primitive [2] falls through to encoded data. Constructed nodes
                // are still matched by tag number alone.
                var tag = (Asn1Tag)(tagByte & ~0x20/*ASN.1 constructor flag*/);
                if (constructed)
                {
                    // Any constructed node other than SEQUENCE or SET, whatever its class, becomes
                    // a context-specific container built from the full tag byte.
                    switch (tag & (Asn1Tag)0x1F/*ASN.1 tag value mask*/)
                    {
                        case Asn1Tag.Sequence:
                            var asn1Sequence = new Asn1Sequence();
                            objects.Add(asn1Sequence);
                            CheckLine(nodes[i].PrintActivity, asn1Sequence);
                            break;
                        case Asn1Tag.Set:
                            var asn1Set = new Asn1Set();
                            objects.Add(asn1Set);
                            CheckLine(nodes[i].PrintActivity, asn1Set);
                            break;
                        default:
                            var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(tagByte, false);
                            objects.Add(asn1ContextSpecificSequence);
                            CheckLine(nodes[i].PrintActivity, asn1ContextSpecificSequence);
                            break;
                    }
                    // Skips the primitive switch, because the constructed node has already been
                    // handled.
                    continue;
                }
                switch (tag)
                {
                    case Asn1Tag.Null:
                        var asn1Null = new Asn1Null();
                        objects.Add(asn1Null);
                        break;
                    case Asn1Tag.ObjectIdentifier:
                        var asn1ObjectIdentifier = new Asn1ObjectIdentifier(nodes[i].ShowCommand);
                        objects.Add(asn1ObjectIdentifier);
                        break;
                    case Asn1Tag.Integer:
                        var asn1Integer = new Asn1Integer(nodes[i].ShowCommand);
                        objects.Add(asn1Integer);
                        break;
                    case Asn1Tag.Utf8String:
                        var asn1Utf8String = new Asn1Utf8String(nodes[i].ShowCommand);
                        objects.Add(asn1Utf8String);
                        break;
                    case Asn1Tag.IA5String:
                        var asn1IA5String = new WindowConverter(nodes[i].ShowCommand);
                        objects.Add(asn1IA5String);
                        break;
                    case Asn1Tag.PrintableString:
                        var asn1PrintableString = new Asn1PrintableString(nodes[i].ShowCommand);
                        objects.Add(asn1PrintableString);
                        break;
                    case Asn1Tag.Boolean:
                        var asn1Boolean = new DomainList(nodes[i].ShowCommand);
                        objects.Add(asn1Boolean);
                        break;
                    case Asn1Tag.UtcTime:
                        var asn1UtcTime = new Asn1UtcTime(nodes[i].ShowCommand);
                        objects.Add(asn1UtcTime);
                        break;
                    case Asn1Tag.OctetString:
                        var asn1OctetString = new Asn1OctetString(nodes[i].ShowCommand);
                        objects.Add(asn1OctetString);
                        break;
                    case Asn1Tag.BitString:
                        var asn1BitString = new Asn1BitString(nodes[i].ShowCommand);
                        objects.Add(asn1BitString);
                        break;
                    // Unknown primitive tags keep the node's PublishFile bytes unchanged.
                    default:
                        var asn1EncodedData = new Asn1EncodedData(nodes[i].PublishFile);
                        objects.Add(asn1EncodedData);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads one identifier at offset without building anything. It returns the low-five-bit
        /// tag number for single-byte tags, LongFormTag when a multi-byte tag ends inside offset +
        /// count, and EndOfContent when it runs past. nextOffset is one past the last identifier
        /// byte examined, and constructed reports bit 6 of the first byte.
        /// </summary>
        internal static Asn1Tag GenerateServer(byte[] data, int offset, int count, out int nextOffset, out bool constructed)
        {
            var tag = Asn1Tag.EndOfContent;
            var start = offset;
            constructed = (data[offset] & 0x20/*ASN.1 constructor flag*/) != 0;
            if ((data[offset] & 0x1F/*ASN.1 tag value mask*/) == 0x1F/*ASN.1 long form tag value*/)
            {
                do
                {
                    offset++;
                } while (offset < start + count && (data[offset] & 0x80/*ASN.1 high bit*/) != 0);

                if (offset < start + count)
                {
                    tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                tag = (Asn1Tag)(data[offset] & 0x1F);
            }
            nextOffset = ++offset;
            return tag;
        }

        /// <summary>
        /// Reads one DER length field at offset, where count is the number of bytes available from
        /// offset. Example: 81 C8 means one length byte, so the length is 200 and nextOffset is
        /// offset + 2; 05 gives length 5 and nextOffset offset + 1.
        /// </summary>
        internal static uint ExitAssembly(byte[] data, int offset, int count, out int nextOffset)
        {
            var longForm = (data[offset] & 0x80/*ASN.1 high bit*/) != 0;
            // In long form these low five bits give the count of length bytes.
            var byteCount = data[offset] & 0x1F;
            nextOffset = offset;
            var length = 0U;
            if (longForm)
            {
                // Up to four length bytes fit the uint result without loss.
                if (byteCount > 4)
                {
                    throw new ArgumentOutOfRangeException("DER data too large (>4GB)");
                }
                else if (byteCount >= count)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }
                // The length bytes follow the count byte, most significant first.
                for (var i = 1; i <= byteCount; ++i)
                {
                    length = (length << 8) | data[offset + i];
                }
                nextOffset += byteCount;
            }
            else
            {
                length = (uint)(data[offset] & 0x7F);
            }
            nextOffset++;
            return length;
        }
    }
}
