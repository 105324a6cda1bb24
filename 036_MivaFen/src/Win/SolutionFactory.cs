/*
 * Parses BER-style tag-length-value bytes in two ways. InsertMethod builds a list of
 * MethoselneNoer nodes, recursing into constructed entries up to a depth the caller chooses, and
 * OrderDockingPane then turns such a node list into typed Asn1Object instances. RegisterClient
 * goes straight from bytes to Asn1Sequence, Asn1Set, context-specific sequences and raw
 * Asn1EncodedData. Both parsers share ReadLength and ReadBigEndian, and throw
 * ArgumentOutOfRangeException when a decoded tag or length would pass the end of the range being
 * parsed. SelectSolution and DisconnectMemory are single-step readers for one identifier or one
 * length at a given offset, reporting where the next field starts.
 */
using MivaFen.DigitalSignatures.Asn1;
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class SolutionFactory
    {
        public SolutionFactory()
        {
        }

        /// <summary>
        /// Starts at depth zero, so a maxDepth of 0 returns an empty list and a maxDepth of 1
        /// returns only top-level nodes.
        /// </summary>
        internal static List<MethoselneNoer> InsertMethod(byte[] data, int maxDepth)
        {
            List<MethoselneNoer> nodes = new List<MethoselneNoer>();

            InsertMethod(data, nodes, 0, maxDepth);

            return nodes;
        }

        /// <summary>
        /// Walks data one element at a time; start marks where the current element's identifier
        /// begins, while position runs ahead through its tag, length and content.
        /// </summary>
        private static void InsertMethod(byte[] data, List<MethoselneNoer> nodes, int depth, int maxDepth)
        {
            if (depth >= maxDepth)
                return;

            int position = 0;
            int start = 0;

            while (position < data.Length)
            {
                // Bit 0x20 of the first identifier byte marks a constructed element, whose content
                // is parsed recursively further down.
                bool constructed = (data[position] & 0x20) != 0;

                // Low five bits all set means the tag number continues in the following bytes; the
                // loop stops on the first byte whose high bit is clear, which is the last tag
                // byte, or at the end of data.
                if ((data[position] & 0x1F) == 0x1F)
                {
                    do
                    {
                        position++;
                    }
                    while (position < data.Length && (data[position] & 0x80) != 0);
                }

                // Steps past the last identifier byte; if the continuation bytes ran to the end of
                // data, position lands one beyond it and the check below throws.
                position++;

                if (position > data.Length)
                {
                    throw new ArgumentOutOfRangeException("data");
                }

                // The tag keeps every identifier byte, big-endian, including the class and
                // constructed bits; for example 0x30 stays 0x30 and 0x9F 0x22 becomes 0x9F22.
                int tag = ReadBigEndian(data, start, position - start);

                // A zero tag, as in end-of-contents octets, ends parsing at this level without
                // reading any further elements.
                if (tag == 0)
                {
                    return;
                }

                int length = ReadLength(data, ref position, data.Length);

                // ReadLength has already checked that the content fits in data, so the copy below
                // of the whole element, from start to the end of its content, stays in bounds.
                position = position + length;

                byte[] buf = new byte[position - start];

                Array.Copy(data, start, buf, 0, position - start);

                // The third argument is the header size, identifier plus length bytes; for 0x04
                // 0x02 0xAA 0xBB, position is 4 and length is 2, so it is 2.
                MethoselneNoer node = new MethoselneNoer(tag, length, position - length - start, buf);

                nodes.Add(node);

                if (constructed)
                {
                    // Children are parsed from node.FindTemplate into node.SelectDisk one depth
                    // further down, so maxDepth limits nesting.
                    InsertMethod(node.FindTemplate, node.SelectDisk, depth + 1, maxDepth);
                }

                start = position;
            }
        }

        /// <summary>
        /// Decodes the length field at position and leaves position on the first content byte. High
        /// bit clear: the byte itself is the length (0–127). High bit set: its low five bits give
        /// how many big-endian length bytes follow.
        /// </summary>
        private static int ReadLength(byte[] data, ref int position, int end)
        {
            if (position >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            bool longLength = (data[position] & 0x80) != 0;
            int count = longLength ? data[position] & 0x1F : 0;

            // Rejects a length field with more than four length bytes, or one whose length bytes
            // would run past end.
            if (count > 4 || count > end - position - 1)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            // Example: 0x82 0x01 0x00 gives count 2 and length 256, and position moves three
            // bytes; a lone 0x80 gives count 0 and length 0.
            int length = longLength ? ReadBigEndian(data, position + 1, count) : data[position];

            position = position + count + 1;

            // A four-byte length with its top bit set reads as a negative int and is rejected
            // here, as is any content that would pass end.
            if (length < 0 || length > end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }

            return length;
        }

        /// <summary>
        /// Folds count bytes into an int, most significant byte first; 0x01 0x00 gives 256.
        /// </summary>
        private static int ReadBigEndian(byte[] data, int offset, int count)
        {
            int value = 0;

            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | data[offset + i];
            }

            return value;
        }

        /// <summary>
        /// Parses the whole array as a series of top-level elements.
        /// </summary>
        internal static List<Asn1Object> RegisterClient(byte[] data)
        {
            List<Asn1Object> objects = new List<Asn1Object>();

            RegisterClient(data, 0, data.Length, objects);

            return objects;
        }

        /// <summary>
        /// Parses only the bytes in offset to offset+count, so a nested call on a constructed
        /// element's content cannot read into its siblings.
        /// </summary>
        internal static void RegisterClient(byte[] data, int offset, int count, List<Asn1Object> objects)
        {
            int position = offset;
            int start = offset;
            int end = offset + count;

            while (position < end)
            {
                bool constructed = (data[position] & 0x20) != 0;

                if ((data[position] & 0x1F) == 0x1F)
                {
                    do
                    {
                        position++;
                    }
                    while (position < end && (data[position] & 0x80) != 0);
                }

                position++;

                if (position > end)
                {
                    throw new ArgumentOutOfRangeException("data");
                }

                Asn1Tag tag = (Asn1Tag)ReadBigEndian(data, start, position - start);

                // Clears bit 0x20 so a constructed tag compares like the same tag without that
                // bit; 0x30 becomes 0x10 and 0x31 becomes 0x11.
                if (constructed)
                {
                    tag = tag & (Asn1Tag)(~0x20);
                }

                int length = ReadLength(data, ref position, end);

                int contentStart = position;

                position = position + length;

                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        Asn1Sequence sequence = new Asn1Sequence();

                        objects.Add(sequence);

                        // A primitive-encoded Sequence or Set is added empty, and its content
                        // bytes are skipped.
                        if (constructed)
                        {
                            RegisterClient(data, contentStart, length, sequence.BatchBuildDatabase);
                        }
                        break;

                    case Asn1Tag.Set:
                        Asn1Set set = new Asn1Set();

                        objects.Add(set);

                        if (constructed)
                        {
                            RegisterClient(data, contentStart, length, set.BatchBuildDatabase);
                        }
                        break;
                    default:
                        // Constructed elements with bit 0x80 set become context-specific sequences
                        // numbered by the low four bits, so 0xA3 gives 3. Every other element is
                        // kept as its full encoded bytes, header included.
                        if (constructed && ((tag & (Asn1Tag)0x80) == (Asn1Tag)0x80))
                        {
                            Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence((int)tag & 0x0F, true);

                            objects.Add(contextSequence);

                            RegisterClient(data, contentStart, length, contextSequence.BatchBuildDatabase);
                        }
                        else
                        {
                            byte[] buf = new byte[position - start];

                            Array.Copy(data, start, buf, 0, position - start);

                            Asn1EncodedData encodedData = new Asn1EncodedData(buf);

                            objects.Add(encodedData);
                        }
                        break;
                }

                start = position;
            }
        }

        /// <summary>
        /// Appends one Asn1 object per node to objects, keeping node order, and fills each
        /// constructed object from that node's SelectDisk list.
        /// </summary>
        internal static void OrderDockingPane(List<MethoselneNoer> nodes, IList<Asn1Object> objects)
        {
            int index = 0;

            while (index < nodes.Count)
            {
                int tagValue = nodes[index].DisconnectMemory;

                bool constructed = (tagValue & 0x20) != 0;

                // Only the low five bits are used as the type number, so class bits are dropped: a
                // primitive 0x82 is matched the same way as a universal tag with number 2.
                Asn1Tag tag = (Asn1Tag)(tagValue & 0x1F);

                if (constructed)
                {
                    switch (tag)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence sequence = new Asn1Sequence();

                            objects.Add(sequence);

                            OrderDockingPane(nodes[index].SelectDisk, sequence);
                            break;
                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();

                            objects.Add(set);

                            OrderDockingPane(nodes[index].SelectDisk, set);
                            break;
                        default:
                            // Any other constructed tag, whatever its class, becomes a
                            // context-specific sequence that receives the full tag value, not only
                            // its number.
                            Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence(tagValue, false);

                            objects.Add(contextSequence);

                            OrderDockingPane(nodes[index].SelectDisk, contextSequence);
                            break;
                    }

                    index++;

                    continue;
                }

                switch (tag)
                {
                    case Asn1Tag.Null:
                        Asn1Null nullObject = new Asn1Null();

                        objects.Add(nullObject);
                        break;

                    case Asn1Tag.ObjectIdentifier:
                        Asn1ObjectIdentifier objectIdentifier = new Asn1ObjectIdentifier(nodes[index].FindTemplate);

                        objects.Add(objectIdentifier);
                        break;

                    case Asn1Tag.Integer:
                        Asn1Integer integer = new Asn1Integer(nodes[index].FindTemplate);

                        objects.Add(integer);
                        break;

                    case Asn1Tag.Utf8String:
                        Asn1Utf8String utf8String = new Asn1Utf8String(nodes[index].FindTemplate);

                        objects.Add(utf8String);
                        break;

                    case Asn1Tag.IA5String:
                        VectorLayout ia5String = new VectorLayout(nodes[index].FindTemplate);

                        objects.Add(ia5String);
                        break;

                    case Asn1Tag.PrintableString:
                        Asn1PrintableString printableString = new Asn1PrintableString(nodes[index].FindTemplate);

                        objects.Add(printableString);
                        break;

                    case Asn1Tag.Boolean:
                        NodeList booleanObject = new NodeList(nodes[index].FindTemplate);

                        objects.Add(booleanObject);
                        break;

                    case Asn1Tag.UtcTime:
                        Asn1UtcTime utcTime = new Asn1UtcTime(nodes[index].FindTemplate);

                        objects.Add(utcTime);
                        break;

                    case Asn1Tag.OctetString:
                        Asn1OctetString octetString = new Asn1OctetString(nodes[index].FindTemplate);

                        objects.Add(octetString);
                        break;

                    case Asn1Tag.BitString:
                        Asn1BitString bitString = new Asn1BitString(nodes[index].FindTemplate);

                        objects.Add(bitString);
                        break;

                    // Primitive tags not listed above are wrapped as encoded data built from the
                    // node's GenerateToolbar value.
                    default:
                        Asn1EncodedData encodedData = new Asn1EncodedData(nodes[index].GenerateToolbar);

                        objects.Add(encodedData);
                        break;
                }

                index++;
            }
        }

        /// <summary>
        /// Reads only the identifier at offset. Returns the five-bit tag number for a short tag,
        /// LongFormTag for a multi-byte tag that ends before offset+count, or EndOfContent if its
        /// continuation bytes run up to that limit. nextOffset is the byte after the last tag byte
        /// read.
        /// </summary>
        internal static Asn1Tag SelectSolution(byte[] data, int offset, int count, out int nextOffset, out bool constructed)
        {
            Asn1Tag tag = Asn1Tag.EndOfContent;

            int start = offset;

            constructed = (data[offset] & 0x20) != 0; //constructed tag

            if ((data[offset] & 0x1F) == 0x1F)
            {
                do
                {
                    offset++;
                }
                while ((offset < (start + count)) && ((data[offset] & 0x80) != 0));

                if (offset < (start + count))
                {
                    tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                tag = (Asn1Tag)(data[offset] & 0x1F);
            }

            nextOffset = offset = offset + 1;

            return tag;
        }

        /// <summary>
        /// Reads one length field at offset. Example: 0x81 0xC8 returns 200 with nextOffset at
        /// offset+2, and 0x05 returns 5 with nextOffset at offset+1.
        /// </summary>
        internal static uint DisconnectMemory(byte[] data, int offset, int count, out int nextOffset)
        {
            bool longForm = (data[offset] & 0x80) != 0;
            // Only the low five bits are kept as the long-form octet count; short form uses the
            // whole byte.
            int lengthValue = data[offset] & 0x1F;

            nextOffset = offset;
            uint length = 0;

            if (longForm)
            {
                if (lengthValue > 4)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(482593));
                }

                // count includes the initial byte, so the lengthValue bytes that follow it must
                // fit inside count.
                if (lengthValue >= count)
                {
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(482644));
                }

                for (int i = 1; i <= lengthValue; i++)
                {
                    length = (length) << 8 | data[offset + i];
                }

                nextOffset = nextOffset + lengthValue;
            }
            else
            {
                length = (uint)data[offset];
            }

            nextOffset = nextOffset + 1;

            return length;
        }
    }
}
