/*
 * Walks DER tag-length-value bytes in two ways and turns them into ASN.1 objects. ResolveVector
 * builds a depth-limited tree of ConfigDictionary nodes, and ProcessAction then maps that tree
 * onto typed objects such as Asn1Sequence, Asn1Integer or DatabaseFactory, keeping unknown tags as
 * Asn1EncodedData. AttachNode builds containers straight from a byte range and keeps every other
 * element as raw bytes. ReadContentLength and ReadNumber are the shared header readers, and
 * SearchClient and SortQueue each read a single tag or length at an offset the caller gives.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    internal class TextFileEventArgs
    {
        /// <summary>
        /// Returns the top-level nodes with their children attached; maxDepth counts levels, so 0
        /// gives an empty list and 1 gives only top-level nodes with no children parsed.
        /// </summary>
        internal static List<ConfigDictionary> ResolveVector(byte[] data, int maxDepth)
        {
            List<ConfigDictionary> nodes = new List<ConfigDictionary>();
            ResolveVector(data, nodes, 0, maxDepth);
            return nodes;
        }

        private static void ResolveVector(byte[] data, List<ConfigDictionary> nodes, int depth, int maxDepth)
        {
            // The check comes before any parsing, so constructed elements at the deepest allowed
            // level keep an empty child list.
            if(depth >= maxDepth)
            {
                return;
            }
            int position = 0;
            int start = 0;
            while(position < data.Length)
            {
                // Bit 0x20 marks a constructed element whose content holds further elements.
                bool constructed = (data[position] & 32) != 0;
                // When the low five bits are all set, the tag spans several bytes: the loop skips
                // following bytes while their top bit is set and leaves position on the last tag
                // byte. A tag that runs off the end of data throws IndexOutOfRangeException.
                if((data[position] & 31) == 31)
                {
                    do
                    {
                        position++;
                    }
                    while((data[position] & 128) != 0);
                }
                position++;
                // The whole tag is read big-endian, including its class and constructed bits, so
                // 0x30 gives 48 and the two-byte tag 0x1F 0x21 gives 0x1F21.
                int tagValue = ReadNumber(data, start, position - start);
                // A zero tag byte ends the scan of this level, and any bytes after it are ignored.
                if(tagValue == 0)
                {
                    return;
                }
                // Trace for 30 03 02 01 05: tag 48 sits at position 0, and length byte 03 gives 3
                // and moves position to 2. The content then ends at 5, so the node gets length 3,
                // a third argument of 5 - 3 - 0 = 2 and all five bytes.
                int contentLength = ReadContentLength(data, ref position, data.Length);
                position += contentLength;
                byte[] encoded = new byte[position - start];
                System.Array.Copy(data, start, encoded, 0, position - start);
                ConfigDictionary node = new ConfigDictionary(tagValue, contentLength, position - contentLength - start, encoded);
                nodes.Add(node);
                if(constructed)
                {
                    ResolveVector(node.SortQueue, node.AddConnection, depth + 1, maxDepth);
                }
                start = position;
            }
        }

        /// <summary>
        /// Reads the length field at position, moves position just past it and returns the content
        /// length, throwing if the header or content would pass end. The long form takes its byte
        /// count from the low five bits, so 82 01 F4 gives 500 and advances three bytes; a bare
        /// 0x80 gives count 0 and length 0.
        /// </summary>
        private static int ReadContentLength(byte[] data, ref int position, int end)
        {
            if(position >= end)
            {
                throw new ArgumentOutOfRangeException("data", "Not enough data present in Der Encoded array.");
            }
            bool longForm = (data[position] & 128) != 0;
            int count = longForm ? data[position] & 31 : 0;
            if(count > 4)
            {
                throw new ArgumentOutOfRangeException("data", "Too many bytes in the length.");
            }
            // count further bytes must follow the first length byte, so count + 1 may not exceed
            // what is left before end.
            if(count >= end - position)
            {
                throw new ArgumentOutOfRangeException("data", "Not enough data present in Der Encoded array.");
            }
            int contentLength = longForm ? ReadNumber(data, position + 1, count) : data[position];
            position = position + count + 1;
            // A four-byte length with its top bit set wraps to a negative int; this check rejects
            // it, along with any content that runs past end.
            if(contentLength < 0 || contentLength > end - position)
            {
                throw new ArgumentOutOfRangeException("data", "Not enough data present in Der Encoded array.");
            }
            return contentLength;
        }

        /// <summary>
        /// Packs count bytes big-endian into an int; a count of 0 returns 0, and with more than
        /// four bytes the earliest ones are shifted out.
        /// </summary>
        private static int ReadNumber(byte[] data, int offset, int count)
        {
            int result = 0;
            for(int i = 0; i < count; i++)
            {
                result = (result << 8 | data[offset + i]);
            }
            return result;
        }

        internal static List<Asn1Object> AttachNode(byte[] data)
        {
            List<Asn1Object> objects = new List<Asn1Object>();
            AttachNode(data, 0, data.Length, objects);
            return objects;
        }

        /// <summary>
        /// Only bytes from offset up to offset + length are read, which keeps each nested call
        /// inside its parent's content. There is no depth limit and no stop on a zero tag, so
        /// recursion follows the data's own nesting.
        /// </summary>
        internal static void AttachNode(byte[] data, int offset, int length, List<Asn1Object> objects)
        {
            int position = offset;
            int start = offset;
            while(position < offset + length)
            {
                bool constructed = (data[position] & 32) != 0;
                if((data[position] & 31) == 31)
                {
                    do
                    {
                        position++;
                    }
                    while((data[position] & 128) != 0);
                }
                position++;
                Asn1Tag asn1Tag = (Asn1Tag)ReadNumber(data, start, position - start);
                if(constructed)
                {
                    // -33 is ~0x20, so this clears the constructed bit and a constructed header
                    // such as 0x30 or 0x31 is matched by its bare value 0x10 or 0x11.
                    asn1Tag &= (Asn1Tag)(-33);
                }
                int contentLength = ReadContentLength(data, ref position, offset + length);
                int contentStart = position;
                position += contentLength;
                switch(asn1Tag)
                {
                    case Asn1Tag.Sequence:
                        {
                            Asn1Sequence asn1Sequence = new Asn1Sequence();
                            objects.Add(asn1Sequence);
                            if(constructed)
                            {
                                AttachNode(data, contentStart, contentLength, asn1Sequence.UncheckPlugin);
                            }
                            break;
                        }
                    case Asn1Tag.Set:
                        {
                            Asn1Set asn1Set = new Asn1Set();
                            objects.Add(asn1Set);
                            if(constructed)
                            {
                                AttachNode(data, contentStart, contentLength, asn1Set.UncheckPlugin);
                            }
                            break;
                        }
                    default:
                        {
                            // Context-specific and private classes have bit 0x80 set; for example
                            // 0xA3 becomes 0x83 after masking and yields a context sequence
                            // numbered 3 from its low four bits.
                            if(constructed && (asn1Tag & (Asn1Tag)128) == (Asn1Tag)128)
                            {
                                Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence((int)asn1Tag & 15, true);
                                objects.Add(asn1ContextSpecificSequence);
                                AttachNode(data, contentStart, contentLength, asn1ContextSpecificSequence.UncheckPlugin);
                                break;
                            }
                            // Every other element, primitive or not, keeps its complete header and
                            // content bytes uninterpreted.
                            byte[] encoded = new byte[position - start];
                            System.Array.Copy(data, start, encoded, 0, position - start);
                            Asn1EncodedData encodedData = new Asn1EncodedData(encoded);
                            objects.Add(encodedData);
                            break;
                        }
                }
                start = position;
            }
        }

        /// <summary>
        /// Maps each parsed node onto an ASN.1 object added to objects. Each constructed container
        /// is passed in as the child list for its own children, so the output mirrors the node
        /// tree.
        /// </summary>
        internal static void ProcessAction(List<ConfigDictionary> nodes, IList<Asn1Object> objects)
        {
            for(int i = 0; i < nodes.Count; i++)
            {
                int tagValue = nodes[i].ProcessAction;
                bool constructed = (tagValue & 32) != 0;
                // Masking with 31 drops the class bits, so a primitive tag outside the universal
                // class is mapped to EndOfContent first and falls through to raw encoded data.
                Asn1Tag asn1Tag = (!constructed && (tagValue & 192) != 0) ? Asn1Tag.EndOfContent : (Asn1Tag)(tagValue & 31);
                if(constructed)
                {
                    // Only the low five bits are compared, so 0x30 and 0x31 select Sequence and
                    // Set; any other constructed tag, such as 0xA0, becomes a context sequence
                    // that keeps the full tag value.
                    switch(asn1Tag)
                    {
                        case Asn1Tag.Sequence:
                            {
                                Asn1Sequence asn1Sequence = new Asn1Sequence();
                                objects.Add(asn1Sequence);
                                ProcessAction(nodes[i].AddConnection, asn1Sequence);
                                continue;
                            }
                        case Asn1Tag.Set:
                            {
                                Asn1Set asn1Set = new Asn1Set();
                                objects.Add(asn1Set);
                                ProcessAction(nodes[i].AddConnection, asn1Set);
                                continue;
                            }
                        default:
                            {
                                Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(tagValue, false);
                                objects.Add(asn1ContextSpecificSequence);
                                ProcessAction(nodes[i].AddConnection, asn1ContextSpecificSequence);
                                continue;
                            }
                    }
                }
                // Each recognised primitive type is built from the node's SortQueue bytes, and
                // continue skips the fallback below.
                switch(asn1Tag)
                {
                    case Asn1Tag.Null:
                        {
                            Asn1Null nullValue = new Asn1Null();
                            objects.Add(nullValue);
                            continue;
                        }
                    case Asn1Tag.ObjectIdentifier:
                        {
                            Asn1ObjectIdentifier objectIdentifier = new Asn1ObjectIdentifier(nodes[i].SortQueue);
                            objects.Add(objectIdentifier);
                            continue;
                        }
                    case Asn1Tag.Integer:
                        {
                            Asn1Integer integer = new Asn1Integer(nodes[i].SortQueue);
                            objects.Add(integer);
                            continue;
                        }
                    case Asn1Tag.Utf8String:
                        {
                            Asn1Utf8String utf8String = new Asn1Utf8String(nodes[i].SortQueue);
                            objects.Add(utf8String);
                            continue;
                        }
                    case Asn1Tag.IA5String:
                        {
                            DatabaseFactory ia5String = new DatabaseFactory(nodes[i].SortQueue);
                            objects.Add(ia5String);
                            continue;
                        }
                    case Asn1Tag.PrintableString:
                        {
                            Asn1PrintableString printableString = new Asn1PrintableString(nodes[i].SortQueue);
                            objects.Add(printableString);
                            continue;
                        }
                    case Asn1Tag.Boolean:
                        {
                            TeltanexLayout booleanValue = new TeltanexLayout(nodes[i].SortQueue);
                            objects.Add(booleanValue);
                            continue;
                        }
                    case Asn1Tag.UtcTime:
                        {
                            Asn1UtcTime utcTime = new Asn1UtcTime(nodes[i].SortQueue);
                            objects.Add(utcTime);
                            continue;
                        }
                    case Asn1Tag.OctetString:
                        {
                            Asn1OctetString octetString = new Asn1OctetString(nodes[i].SortQueue);
                            objects.Add(octetString);
                            continue;
                        }
                    case Asn1Tag.BitString:
                        {
                            Asn1BitString bitString = new Asn1BitString(nodes[i].SortQueue);
                            objects.Add(bitString);
                            continue;
                        }
                }
                // Unrecognised primitives, including every tag that the earlier mapping sent to
                // EndOfContent, keep the node's SearchClient bytes as raw encoded data.
                Asn1EncodedData encodedData = new Asn1EncodedData(nodes[i].SearchClient);
                objects.Add(encodedData);
            }
        }

        /// <summary>
        /// Reads only the tag at offset and reports where the length field starts. A single-byte
        /// tag returns its number with the class bits dropped. A multi-byte tag returns
        /// LongFormTag, or EndOfContent if its continuation bytes reach start + length; for example
        /// 1F 81 05 gives LongFormTag with nextOffset three past the start.
        /// </summary>
        internal static Asn1Tag SearchClient(byte[] data, int offset, int length, out int nextOffset, out bool constructed)
        {
            Asn1Tag asn1Tag = Asn1Tag.EndOfContent;
            int start = offset;
            constructed = ((data[offset] & 32) != 0);
            if((data[offset] & 31) == 31)
            {
                do
                {
                    offset++;
                }
                while(offset < start + length && (data[offset] & 128) != 0);
                if(offset < start + length)
                {
                    asn1Tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                asn1Tag = (Asn1Tag)(data[offset] & 31);
            }
            nextOffset = (offset = offset + 1);
            return asn1Tag;
        }

        /// <summary>
        /// Reads the length field at offset as an unsigned value and sets nextOffset past it;
        /// unlike ReadContentLength, it does not check that the content fits. For 81 C8 the count
        /// is 1, the result is 200 and nextOffset is offset + 2.
        /// </summary>
        internal static uint SortQueue(byte[] data, int offset, int length, out int nextOffset)
        {
            bool longForm = (data[offset] & 128) != 0;
            int count = data[offset] & 31;
            nextOffset = offset;
            uint result = 0u;
            if(longForm)
            {
                if(count > 4)
                {
                    throw new ArgumentOutOfRangeException("Too many bytes in the tag.");
                }
                if(count >= length)
                {
                    throw new ArgumentOutOfRangeException("Not enough data present in Der Encoded array.");
                }
                for(int i = 1; i <= count; i++)
                {
                    result = (result << 8 | data[offset + i]);
                }
                nextOffset = nextOffset + count;
            }
            else
            {
                result = data[offset];
            }
            nextOffset = nextOffset + 1;
            return result;
        }
    }
}
