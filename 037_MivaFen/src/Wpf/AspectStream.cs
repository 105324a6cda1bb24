/*
 * Decodes ASN.1 BER/DER tag-length-value bytes into trees in two ways. OrderMemory builds a tree
 * of StoreConverter nodes down to a depth limit, and each node holds the full encoding of one
 * element. ExtractIcon then turns such a tree into typed Asn1Object values. SearchTextFile goes
 * straight from bytes to Asn1Object containers with no depth limit, and keeps non-container
 * elements as raw encodings. Both parsers share ReadLength and ReadInteger, so a bad length
 * surfaces as ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Wpf
{
    internal class AspectStream
    {
        /// <summary>
        /// Returns the top-level elements of data, with nested elements hung off each node's
        /// BatchBuildForm. With maxDepth 1 only the top level is parsed, and with 0 or less the
        /// list is empty.
        /// </summary>
        internal static List<StoreConverter> OrderMemory(byte[] data, int maxDepth)
        {
            var output = new List<StoreConverter>();
            OrderMemory(data, output, 0, maxDepth);
            return output;
        }

        private static void OrderMemory(byte[] data, List<StoreConverter> nodes, int depth, int maxDepth)
        {
            // Children at this depth and below are never parsed, so nodes at the last parsed level
            // keep empty child lists.
            if (depth >= maxDepth)
            {
                return;
            }

            int position = 0;
            int start = default(int);

            while (position<data.Length)
            {
                bool constructed;
                int tag, length;

                constructed = (data[position] & 0x20) != 0;
                // Low five bits all set mean a multi-byte tag. The loop skips the following bytes
                // while their high continuation bit is set, and the position++ below then steps
                // past the last tag byte.
                if ((data[position] & 0x1F) == 0x1F)
                {
                    while ((data[++position] & 0x80) != 0) ;
                }
                position++;
                // The tag is every identifier byte read big-endian, with class and constructed
                // bits kept, so 0x30 stays 0x30. A zero tag ends parsing at this level.
                if ((tag = ReadInteger(data, start, position - start)) == default(int))
                {
                    return;
                }
                length = ReadLength(data, ref position, data.Length);
                // Example for 30 03 02 01 05: the tag ends at position 1, and ReadLength returns 3
                // and moves position to 2, so position becomes 5. The node copies bytes 0 to 4,
                // and its offset is 5 - 3 - 0 = 2, the header size.
                position = position + length;
                byte[] output = new byte[position - start];
                System.Array.Copy(data, start, output, 0, position - start);
                StoreConverter node = new StoreConverter(tag, length, position - length - start, output);
                nodes.Add(node);
                if (constructed)
                {
                    // Recurses on a copy of the content bytes, so child offsets restart at zero
                    // and their lengths are bounded by that copy.
                    OrderMemory(node.HideActivity, node.BatchBuildForm, depth + 1, maxDepth);
                }
                start = position;
            }
        }

        /// <summary>
        /// Decodes the length field at position, moves position past it, and uses end as the
        /// exclusive limit the content must fit in. In long form the low five bits count the
        /// following length bytes, at most four: 82 01 00 yields 256 and advances three bytes. A
        /// byte of 0x80 gives no following bytes and length 0.
        /// </summary>
        private static int ReadLength(byte[] data, ref int position, int end)
        {
            if (position >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            int length;
            if ((data[position] & 0x80) != 0)
            {
                int byteCount = data[position] & 0x1F;
                if (byteCount > 4 || byteCount >= end - position)
                {
                    throw new ArgumentOutOfRangeException("data");
                }
                length = ReadInteger(data, position + 1, byteCount);
                position = position + byteCount + 1;
            }
            else
            {
                length = data[position];
                position = position + 1;
            }
            // Rejects a negative result, which four bytes with the top bit set produce, and any
            // length running past end.
            if (length < 0 || length > end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return length;
        }

        /// <summary>
        /// Accumulates count bytes big-endian, and a count of 0 yields 0. More than four bytes
        /// would shift the earlier bytes out of the int.
        /// </summary>
        private static int ReadInteger(byte[] data, int offset, int count)
        {
            int output = 0;
            for (int index = 0; index < count; index++)
            {
                output = (output << 8) | data[offset + index];
            }
            return output;
        }

        internal static List<Asn1Object> SearchTextFile(byte[] data)
        {
            var output = new List<Asn1Object>();
            AspectStream.SearchTextFile(data, default(int), data.Length, output);
            return output;
        }

        /// <summary>
        /// Parses the elements in data[offset, offset+count) and appends them to objects. The
        /// recursive calls pass a container's own child list as objects.
        /// </summary>
        internal static void SearchTextFile(byte[] data, int offset, int count, List<Asn1Object> objects)
        {
            int position = offset;
            int start = offset;

            while (position < offset + count)
            {
                bool constructed;
                int length, contentStart;

                constructed = (data[position] & 0x20) != 0;
                if ((data[position] & 0x1F) == 0x1F)
                {
                    while ((data[++position] & 0x80) != 0) ;
                }
                position++;
                Asn1Tag tag = (Asn1Tag)ReadInteger(data, start, position - start);

                // Clearing the Constructed flag lets the switch compare the bare tag, while the
                // constructed local still records the form.
                if (constructed)
                {
                    tag = tag & ~Asn1Tag.Constructed;
                }
                // The limit is the end of the enclosing range, clamped to the array, so a child's
                // length cannot reach past its parent.
                length = ReadLength(data, ref position, Math.Min(offset + count, data.Length));
                contentStart = position;
                position = position + length;
                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        var sequence = new Asn1Sequence();
                        objects.Add(sequence);
                        if (constructed)
                        {
                            SearchTextFile(data, contentStart, length, sequence.SelectGroup);
                        }
                        break;
                    case Asn1Tag.Set:
                        var set = new Asn1Set();
                        objects.Add(set);
                        if (constructed)
                        {
                            SearchTextFile(data, contentStart, length, set.SelectGroup);
                        }
                        break;
                    default:
                        // A constructed context-specific element becomes a container numbered by
                        // the low four bits of the tag, and its content is parsed recursively.
                        if (constructed && (tag & Asn1Tag.ContextSpecific) == Asn1Tag.ContextSpecific)
                        {
                            Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence((int)tag & 0x0F, true);
                            objects.Add(contextSequence);
                            SearchTextFile(data, contentStart, length, contextSequence.SelectGroup);
                        }
                        else
                        {
                            // Any other element keeps its complete encoding, tag and length
                            // included.
                            byte[] encoded = new byte[position - start];
                            System.Array.Copy(data, start, encoded, 0, position - start);
                            var encodedData = new Asn1EncodedData(encoded);
                            objects.Add(encodedData);
                        }
                        break;
                }
                start = position;
            }
        }

        /// <summary>
        /// Converts a StoreConverter tree from OrderMemory into Asn1Object values appended to
        /// objects. Each container is passed as the target list for its own children, so the result
        /// mirrors the node tree. A constructed node past the parse depth yields an empty
        /// container.
        /// </summary>
        internal static void ExtractIcon(List<StoreConverter> nodes, IList<Asn1Object> objects)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                int tagValue = nodes[i].ChangeGroup;
                bool constructed = (tagValue & 0x20) != 0;
                // Only the low five bits choose the case and the class bits are ignored. Any
                // constructed tag that is neither Sequence nor Set becomes an
                // Asn1ContextSpecificSequence built from the full tag value.
                Asn1Tag tag = (Asn1Tag)(tagValue & 0x1F);
                if (constructed)
                {
                    switch (tag)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence sequence = new Asn1Sequence();
                            objects.Add(sequence);
                            ExtractIcon(nodes[i].BatchBuildForm, sequence);
                            break;
                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();
                            objects.Add(set);
                            ExtractIcon(nodes[i].BatchBuildForm, set);
                            break;
                        default:
                            Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence(tagValue, false);
                            objects.Add(contextSequence);
                            ExtractIcon(nodes[i].BatchBuildForm, contextSequence);
                            break;
                    }
                    continue;
                }

                // Typed values receive only the content bytes, copied fresh by HideActivity, while
                // the default case keeps the whole encoding.
                switch (tag)
                {
                    case Asn1Tag.Null:
                        Asn1Null nullValue = new Asn1Null();
                        objects.Add(nullValue);
                        break;
                    case Asn1Tag.ObjectIdentifier:
                        Asn1ObjectIdentifier objectIdentifier = new Asn1ObjectIdentifier(nodes[i].HideActivity);
                        objects.Add(objectIdentifier);
                        break;
                    case Asn1Tag.Integer:
                        Asn1Integer integer = new Asn1Integer(nodes[i].HideActivity);
                        objects.Add(integer);
                        break;
                    case Asn1Tag.Utf8String:
                        Asn1Utf8String utf8String = new Asn1Utf8String(nodes[i].HideActivity);
                        objects.Add(utf8String);
                        break;
                    case Asn1Tag.IA5String:
                        BuilderTable ia5String = new BuilderTable(nodes[i].HideActivity);
                        objects.Add(ia5String);
                        break;
                    case Asn1Tag.PrintableString:
                        Asn1PrintableString printableString = new Asn1PrintableString(nodes[i].HideActivity);
                        objects.Add(printableString);
                        break;
                    case Asn1Tag.Boolean:
                        SymbolCollection boolean = new SymbolCollection(nodes[i].HideActivity);
                        objects.Add(boolean);
                        break;
                    case Asn1Tag.UtcTime:
                        Asn1UtcTime utcTime = new Asn1UtcTime(nodes[i].HideActivity);
                        objects.Add(utcTime);
                        break;
                    case Asn1Tag.OctetString:
                        Asn1OctetString octetString = new Asn1OctetString(nodes[i].HideActivity);
                        objects.Add(octetString);
                        break;
                    case Asn1Tag.BitString:
                        Asn1BitString bitString = new Asn1BitString(nodes[i].HideActivity);
                        objects.Add(bitString);
                        break;
                    default:
                        Asn1EncodedData encodedData = new Asn1EncodedData(nodes[i].CloneXmlFile);
                        objects.Add(encodedData);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads only the identifier bytes at offset, reports the constructed bit, and sets next to
        /// the index after the last identifier byte. A one-byte tag yields its low five bits: 0x30
        /// gives constructed true, tag 0x10 and next offset+1. A multi-byte tag yields LongFormTag,
        /// or EndOfContent if its continuation bytes run past offset+count.
        /// </summary>
        internal static Asn1Tag AddDatabase(byte[] data, int offset, int count, out int next, out bool constructed)
        {
            Asn1Tag output = Asn1Tag.EndOfContent;
            int start = offset;
            constructed = (data[offset] & 0x20) != 0;
            if ((data[offset] & 0x1F) == 0x1F)
            {
                do
                {
                    offset++;
                } while ((offset < start + count) && ((data[offset] & 0x80) != 0));
                if (offset < start + count)
                {
                    output = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                output = (Asn1Tag)(data[offset] & 0x1F);
            }
            next = ++offset;
            return output;
        }

        /// <summary>
        /// Reads a length field at offset into a uint and sets next past it. In long form the low
        /// five bits give the number of following bytes, which must be at most four and fewer than
        /// count, combined big-endian: 82 01 F4 yields 500 and sets next to offset + 3. In short
        /// form next moves one byte.
        /// </summary>
        internal static uint ChangeGroup(byte[] data, int offset, int count, out int next)
        {
            bool longForm = (data[offset] & 0x80) != 0;
            int byteCount = data[offset] & 0x1F;
            next = offset;
            uint output = 0;
            if (longForm)
            {
                if (byteCount > 4)
                {
                    throw new ArgumentOutOfRangeException(AssemblyDesigner.ViewDomain(449214));
                }
                if (byteCount >= count)
                {
                    throw new ArgumentOutOfRangeException(AssemblyDesigner.ViewDomain(449265));
                }
                for (var index = 1; index <= byteCount; index++)
                {
                    output = (output << 8) | data[offset + index];
                }
                next += byteCount;
            }
            else
            {
                output = (uint)byteCount;
            }
            next++;
            return output;
        }
    }
}
