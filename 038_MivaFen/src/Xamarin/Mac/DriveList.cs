/*
 * Parses BER/DER-style tag-length-value bytes in two ways. ReplaceSelection splits a buffer into a
 * tree of RegistryDictionary elements that each keep their full encoded bytes, while PrintTextFile
 * builds an Asn1Object tree directly. OpenDrive turns the first kind of tree into Asn1Object types
 * chosen by the low five tag bits, falling back to Asn1EncodedData. Both parsers share ReadLength
 * and ReadBigEndian, while PrintBookmark and RebuildRegistry read a single tag or length header
 * for callers that walk the bytes themselves. Truncated or oversized headers mostly surface as
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Mac
{
    internal class DriveList
    {
        public DriveList()
        {
        }

        /// <summary>
        /// Returns only top-level elements; children of constructed elements go into their own
        /// DeleteProcess lists. A maxDepth of zero or less gives an empty list, and a maxDepth of 1
        /// parses only the top level.
        /// </summary>
        internal static List<RegistryDictionary> ReplaceSelection(byte[] data, int maxDepth)
        {
            List<RegistryDictionary> elements = new List<RegistryDictionary>();
            ParseElements(data, elements, 0, maxDepth);
            return elements;
        }

        /// <summary>
        /// start marks the first byte of the current element and offset scans forward through its
        /// tag, length and content; after each element both meet at the next element's first byte.
        /// </summary>
        private static void ParseElements(byte[] data, List<RegistryDictionary> elements, int depth, int maxDepth)
        {
            if (depth >= maxDepth)
            {
                return;
            }
            int offset = 0;
            int start = 0;
            while (offset < data.Length)
            {
                bool constructed = (data[offset] & 32) != 0;
                // Low five bits all set means a multi-byte tag: the loop skips continuation bytes
                // (high bit set) and leaves offset on the last tag byte, throwing if the buffer
                // ends first.
                if ((data[offset] & 31) == 31)
                {
                    do
                    {
                        offset++;
                    } while (offset < data.Length && (data[offset] & 128) != 0);
                    if (offset >= data.Length)
                    {
                        throw new ArgumentOutOfRangeException("data");
                    }
                }
                offset++;
                // The tag is the whole run of tag bytes read as one integer, so class and
                // constructed bits are kept; a first byte 0x30 gives tag 0x30.
                int tag = ReadBigEndian(data, start, offset - start);
                // A zero tag byte ends parsing of this level, and any bytes after it are dropped.
                if (tag == 0)
                {
                    return;
                }
                int length = ReadLength(data, ref offset, data.Length);
                offset += length;
                byte[] encoded = new byte[offset - start];
                Array.Copy(data, start, encoded, 0, offset - start);
                // The third argument is the header size: for a 0x30 0x03 header with three content
                // bytes, offset - length - start = 5 - 3 - 0 = 2.
                RegistryDictionary element = new RegistryDictionary(tag, length, offset - length - start, encoded);
                elements.Add(element);
                if (constructed)
                {
                    // Recursion goes only through constructed elements and stops once depth
                    // reaches maxDepth, leaving deeper lists empty.
                    ParseElements(element.OrderBuilder, element.DeleteProcess, depth + 1, maxDepth);
                }
                start = offset;
            }
        }

        /// <summary>
        /// Reads the length header at offset and leaves offset on the first content byte; end
        /// bounds both the header and the content it announces.
        /// </summary>
        private static int ReadLength(byte[] data, ref int offset, int end)
        {
            if (offset >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            bool longForm = (data[offset] & 128) != 0;
            // In long form the byte count comes from the low five bits; 0x82 0x01 0x00 gives two
            // bytes, length 256 and offset advanced by three.
            int lengthBytes = longForm ? data[offset] & 31 : 0;
            if (lengthBytes > 4 || lengthBytes >= end - offset)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            int length = longForm ? ReadBigEndian(data, offset + 1, lengthBytes) : data[offset];
            offset += lengthBytes + 1;
            // A four-byte value with its top bit set turns negative and is rejected here, as is
            // any length reaching past end.
            if (length < 0 || length > end - offset)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return length;
        }

        /// <summary>
        /// Accumulates count bytes most significant first, so {0x01, 0x2C} gives 300; a count of
        /// zero gives 0.
        /// </summary>
        private static int ReadBigEndian(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int index = 0; index < count; index++)
            {
                value = value << 8 | data[offset + index];
            }
            return value;
        }

        internal static List<Asn1Object> PrintTextFile(byte[] data)
        {
            List<Asn1Object> objects = new List<Asn1Object>();
            PrintTextFile(data, 0, data.Length, objects);
            return objects;
        }

        /// <summary>
        /// Parses count bytes from offset, appending one object per element to objects and filling
        /// nested containers through recursion, with no depth limit.
        /// </summary>
        internal static void PrintTextFile(byte[] data, int offset, int count, List<Asn1Object> objects)
        {
            int position = offset;
            int start = offset;
            int end = offset + count;
            if (offset < 0 || count < 0 || end > data.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            while (position < end)
            {
                bool constructed = (data[position] & 32) != 0;
                if ((data[position] & 31) == 31)
                {
                    do
                    {
                        position++;
                    } while (position < end && (data[position] & 128) != 0);
                    if (position >= end)
                    {
                        throw new ArgumentOutOfRangeException("data");
                    }
                }
                position++;
                Asn1Tag tag = (Asn1Tag)ReadBigEndian(data, start, position - start);
                if (constructed)
                {
                    // Clearing the constructed flag lets constructed SEQUENCE and SET bytes match
                    // their cases; constructed is still tracked separately.
                    tag &= (Asn1Tag)~32;
                }
                int length = ReadLength(data, ref position, end);
                int contentOffset = position;
                position += length;
                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        Asn1Sequence sequence = new Asn1Sequence();
                        objects.Add(sequence);
                        // A primitive element with the sequence tag still adds an empty
                        // Asn1Sequence, and its content is skipped.
                        if (constructed)
                        {
                            PrintTextFile(data, contentOffset, length, sequence.EditDomain);
                        }
                        break;
                    case Asn1Tag.Set:
                        Asn1Set set = new Asn1Set();
                        objects.Add(set);
                        if (constructed)
                        {
                            PrintTextFile(data, contentOffset, length, set.EditDomain);
                        }
                        break;
                    default:
                        // Bit 0x80 marks the context-specific class; the context number kept is
                        // the low four bits, so 0xA3 gives 0x83 after clearing and then 3.
                        if (constructed && (tag & (Asn1Tag)128) == (Asn1Tag)128)
                        {
                            Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence((int)tag & 15, true);
                            objects.Add(contextSequence);
                            PrintTextFile(data, contentOffset, length, contextSequence.EditDomain);
                        }
                        else
                        {
                            // Anything else keeps its whole encoding, header included, from start
                            // to the end of its content.
                            byte[] encoded = new byte[position - start];
                            Array.Copy(data, start, encoded, 0, position - start);
                            Asn1EncodedData encodedData = new Asn1EncodedData(encoded);
                            objects.Add(encodedData);
                        }
                        break;
                }
                start = position;
            }
        }

        /// <summary>
        /// Walks a tree from ReplaceSelection and appends matching Asn1Object values; each new
        /// container is passed as the target list of the recursive call, so its children land
        /// inside it.
        /// </summary>
        internal static void OpenDrive(List<RegistryDictionary> elements, IList<Asn1Object> objects)
        {
            for (int index = 0; index < elements.Count; index++)
            {
                int tagByte = elements[index].RemoveEditor;
                bool constructed = (tagByte & 32) != 0;
                // Only the tag number in the low five bits selects the type, so class bits are
                // ignored and every multi-byte tag masks to 31.
                Asn1Tag tag = (Asn1Tag)(tagByte & 31);
                if (constructed)
                {
                    switch (tag)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence sequence = new Asn1Sequence();
                            objects.Add(sequence);
                            OpenDrive(elements[index].DeleteProcess, sequence);
                            continue;
                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();
                            objects.Add(set);
                            OpenDrive(elements[index].DeleteProcess, set);
                            continue;
                        default:
                            // Every other constructed tag, universal ones included, becomes a
                            // context-specific sequence built from the full tag value.
                            Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence(tagByte, false);
                            objects.Add(contextSequence);
                            OpenDrive(elements[index].DeleteProcess, contextSequence);
                            continue;
                    }
                }
                switch (tag)
                {
                    case Asn1Tag.Null:
                        objects.Add(new Asn1Null());
                        continue;
                    case Asn1Tag.ObjectIdentifier:
                        objects.Add(new Asn1ObjectIdentifier(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.Integer:
                        objects.Add(new Asn1Integer(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.Utf8String:
                        objects.Add(new Asn1Utf8String(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.IA5String:
                        objects.Add(new TemplateStack(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.PrintableString:
                        objects.Add(new Asn1PrintableString(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.Boolean:
                        objects.Add(new ProjectResolver(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.UtcTime:
                        objects.Add(new Asn1UtcTime(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.OctetString:
                        objects.Add(new Asn1OctetString(elements[index].OrderBuilder));
                        continue;
                    case Asn1Tag.BitString:
                        objects.Add(new Asn1BitString(elements[index].OrderBuilder));
                        continue;
                }
                // Primitive tags not listed above keep their ReplaceDockingPane bytes as
                // Asn1EncodedData.
                Asn1EncodedData encodedData = new Asn1EncodedData(elements[index].ReplaceDockingPane);
                objects.Add(encodedData);
            }
        }

        /// <summary>
        /// Reads one tag header without throwing: a single-byte tag returns its low five bits, a
        /// multi-byte tag returns LongFormTag, and one cut off by count returns EndOfContent.
        /// nextOffset is set just past the bytes scanned.
        /// </summary>
        internal static Asn1Tag PrintBookmark(byte[] data, int offset, int count, out int nextOffset, out bool constructed)
        {
            Asn1Tag tag = Asn1Tag.EndOfContent;
            int start = offset;
            constructed = (data[offset] & 32) != 0;
            if ((data[offset] & 31) == 31)
            {
                do
                {
                    offset++;
                } while (offset < start + count && (data[offset] & 128) != 0);
                if (offset < start + count)
                {
                    tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                tag = (Asn1Tag)(data[offset] & 31);
            }
            nextOffset = offset = offset + 1;
            return tag;
        }

        /// <summary>
        /// Reads one length header at offset and sets nextOffset to the first content byte; unlike
        /// ReadLength it does not check the length against the data. 0x81 0xC8 gives 200 with
        /// nextOffset = offset + 2, while 0x05 gives 5 with offset + 1.
        /// </summary>
        internal static uint RebuildRegistry(byte[] data, int offset, int count, out int nextOffset)
        {
            bool longForm = (data[offset] & 128) != 0;
            int lengthBytes = data[offset] & 31;
            nextOffset = offset;
            uint length = 0;
            if (longForm)
            {
                // More than four bytes would overflow the uint accumulator, and count must leave
                // room for the header byte plus its length bytes.
                if (lengthBytes > 4)
                {
                    throw new ArgumentOutOfRangeException(BookmarkSet.RegisterOutline(142048));
                }
                if (lengthBytes >= count)
                {
                    throw new ArgumentOutOfRangeException(BookmarkSet.RegisterOutline(142099));
                }
                for (int index = 1; index <= lengthBytes; index++)
                {
                    length = length << 8 | data[offset + index];
                }
                nextOffset = nextOffset + lengthBytes;
            }
            else
            {
                length = data[offset];
            }
            nextOffset = nextOffset + 1;
            return length;
        }
    }
}
