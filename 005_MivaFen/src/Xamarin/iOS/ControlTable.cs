/*
 * Parses ASN.1 tag-length-value bytes into trees in two ways. DisposeResource splits a buffer into
 * MenuItemAttribute nodes, each holding its tag, content length, header size and a copy of its
 * full encoding, and it descends into constructed nodes up to a depth limit. InsertBookmark then
 * turns such a node tree into Asn1Object values chosen by tag. ReduceDialog instead walks a byte
 * range straight into Asn1Object containers and keeps other elements as raw encodings. FreeControl
 * is the shared big-endian integer reader, while CloneClient and SortVector each decode one tag or
 * length header at an offset and report where the next field starts.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    internal class ControlTable
    {
        public ControlTable()
        {
        }

        /// <summary>
        /// Returns the top-level elements of the buffer. lastUserData is the nesting limit, so 0
        /// yields an empty list and 1 parses the top level without descending into constructed
        /// elements.
        /// </summary>
        internal static List<MenuItemAttribute> DisposeResource(byte[] keywordsAvailable, int lastUserData)
        {
            List<MenuItemAttribute> namespaceDeclarations = new List<MenuItemAttribute>();
            DisposeResource(keywordsAvailable, namespaceDeclarations, 0, lastUserData);
            return namespaceDeclarations;
        }

        /// <summary>
        /// Walks elements from offset 0 to the end of keywordsAvailable and appends one node per
        /// element to lastUserData. namesCount is the current depth and handlerCollection the
        /// limit, which is checked before anything is parsed.
        /// </summary>
        private static void DisposeResource(byte[] keywordsAvailable, List<MenuItemAttribute> lastUserData, int namesCount, int handlerCollection)
        {
            if (namesCount >= handlerCollection)
            {
                return;
            }

            // handlerStatusCarrier is the read cursor. startOfEntryProp marks where the current
            // element's tag began, so once the content is skipped the span between them is the
            // element's full encoding.
            int handlerStatusCarrier = 0;
            int startOfEntryProp = 0;

            while (handlerStatusCarrier < keywordsAvailable.Length)
            {
                // Bit 0x20 of the first tag byte marks a constructed element. When the low five
                // bits are all set, the tag number continues in the following bytes, each with bit
                // 0x80 set except the last.
                bool constructed = (keywordsAvailable[handlerStatusCarrier] & 0x20) != 0;
                if ((keywordsAvailable[handlerStatusCarrier] & 0x1F) == 0x1F)
                {
                    while (++handlerStatusCarrier < keywordsAvailable.Length && (keywordsAvailable[handlerStatusCarrier] & 0x80) != 0) ;
                }
                // Steps past the last tag byte, because in the multi-byte form the inner loop
                // stopped on that byte rather than after it.
                handlerStatusCarrier++;
                if (handlerStatusCarrier > keywordsAvailable.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }
                // The tag is the big-endian value of all the tag bytes: 0x30 stays 0x30, and 0x1F
                // 0x81 0x02 becomes 0x1F8102. A zero tag ends the walk without an error, even when
                // it is the last byte of the buffer with no length after it.
                int tag = FreeControl(keywordsAvailable, startOfEntryProp, handlerStatusCarrier - startOfEntryProp);
                if (tag == 0)
                {
                    return;
                }
                if (handlerStatusCarrier >= keywordsAvailable.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }

                // Bit 0x80 of the length byte selects the long form, in which the low five bits
                // count the big-endian length bytes that follow. More than four of them, or more
                // than the bytes left after this one, is rejected.
                bool longFormLength = (keywordsAvailable[handlerStatusCarrier] & 0x80) != 0;
                int lengthByteCount = longFormLength ? keywordsAvailable[handlerStatusCarrier] & 0x1F : 0;
                if (lengthByteCount > 4 || lengthByteCount >= keywordsAvailable.Length - handlerStatusCarrier)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }
                // In short form the byte itself is the length (0x05 gives 5), and in long form
                // 0x82 0x01 0x00 gives 256. A four-byte length with its top bit set comes out
                // negative and is rejected below, as is a length that runs past the buffer.
                int length = longFormLength ? FreeControl(keywordsAvailable, handlerStatusCarrier + 1, lengthByteCount) : keywordsAvailable[handlerStatusCarrier];
                handlerStatusCarrier = handlerStatusCarrier + lengthByteCount + 1;
                if (length < 0 || length > keywordsAvailable.Length - handlerStatusCarrier)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }
                handlerStatusCarrier += length;

                // After the content is skipped the cursor sits at the element's end, so the copy
                // holds tag, length and content. The third constructor argument is the header
                // size: 30 03 02 01 05 yields tag 0x30, length 3, header 2 and a five-byte copy.
                byte[] data = new byte[handlerStatusCarrier - startOfEntryProp];
                Array.Copy(keywordsAvailable, startOfEntryProp, data, 0, handlerStatusCarrier - startOfEntryProp);
                MenuItemAttribute tagNode = new MenuItemAttribute(tag, length, handlerStatusCarrier - length - startOfEntryProp, data);
                lastUserData.Add(tagNode);

                // Children are parsed from the node's InsertMenu bytes, starting at their own
                // offset 0, and collected in its ToggleToolbox list one level deeper. An exception
                // inside a child propagates out of the whole call.
                if (constructed)
                {
                    DisposeResource(tagNode.InsertMenu, tagNode.ToggleToolbox, namesCount + 1, handlerCollection);
                }

                // The next element begins exactly where this one ended, so elements must follow
                // each other with no gap between them.
                startOfEntryProp = handlerStatusCarrier;
            }
        }

        /// <summary>
        /// Reads namesCount bytes starting at offset lastUserData as a big-endian integer, so 0x01
        /// 0x02 gives 258. A count of 0 gives 0, and each byte beyond the fourth shifts earlier
        /// bytes out of the int.
        /// </summary>
        private static int FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount)
        {
            int value = 0;
            for (int i = 0; i < namesCount; i++)
            {
                value = value << 8 | keywordsAvailable[lastUserData + i];
            }
            return value;
        }

        /// <summary>
        /// Parses the whole buffer into a list of top-level Asn1Object values, with nested content
        /// placed inside container objects.
        /// </summary>
        internal static List<Asn1Object> ReduceDialog(byte[] keywordsAvailable)
        {
            List<Asn1Object> asn1Data = new List<Asn1Object>();

            ReduceDialog(keywordsAvailable, 0, keywordsAvailable.Length, asn1Data);

            return asn1Data;
        }

        /// <summary>
        /// Parses the elements in the range that starts at lastUserData and spans namesCount bytes,
        /// appending them to handlerCollection. Constructed SEQUENCE, SET and context-specific
        /// elements recurse over their own content range in the same buffer, so containers copy no
        /// bytes and there is no depth limit.
        /// </summary>
        internal static void ReduceDialog(byte[] keywordsAvailable, int lastUserData, int namesCount, List<Asn1Object> handlerCollection)
        {
            int handlerStatusCarrier = lastUserData;
            int startOfEntryProp = lastUserData;

            while (handlerStatusCarrier < lastUserData + namesCount)
            {
                bool constructed = (keywordsAvailable[handlerStatusCarrier] & 0x20) != 0;
                if ((keywordsAvailable[handlerStatusCarrier] & 0x1F) == 0x1F)
                {
                    while (++handlerStatusCarrier < keywordsAvailable.Length && (keywordsAvailable[handlerStatusCarrier] & 0x80) != 0) ;
                }
                handlerStatusCarrier++;
                // Unlike DisposeResource, reaching the end of the buffer right after the tag
                // throws here, because a length byte must follow.
                if (handlerStatusCarrier >= keywordsAvailable.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }
                // The tag is built as in DisposeResource. The Asn1Tag.Constructed flag is then
                // removed, so the switch compares Sequence and Set without it, while constructed
                // still records the original bit.
                Asn1Tag tag = (Asn1Tag)FreeControl(keywordsAvailable, startOfEntryProp, handlerStatusCarrier - startOfEntryProp);
                if (constructed)
                {
                    tag &= ~Asn1Tag.Constructed;
                }

                bool longFormLength = (keywordsAvailable[handlerStatusCarrier] & 0x80) != 0;
                int lengthByteCount = longFormLength ? keywordsAvailable[handlerStatusCarrier] & 0x1F : 0;
                if (lengthByteCount > 4 || lengthByteCount >= keywordsAvailable.Length - handlerStatusCarrier)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }
                int length = longFormLength ? FreeControl(keywordsAvailable, handlerStatusCarrier + 1, lengthByteCount) : keywordsAvailable[handlerStatusCarrier];
                handlerStatusCarrier = handlerStatusCarrier + lengthByteCount + 1;
                if (length < 0 || length > keywordsAvailable.Length - handlerStatusCarrier)
                {
                    throw new ArgumentOutOfRangeException(nameof(keywordsAvailable));
                }
                int serverProvidedProp = handlerStatusCarrier;
                handlerStatusCarrier += length;

                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        Asn1Sequence sequence = new Asn1Sequence();
                        handlerCollection.Add(sequence);
                        // A Sequence or Set is added even when its encoding is not constructed,
                        // but in that case it stays empty.
                        if (constructed)
                            ReduceDialog(keywordsAvailable, serverProvidedProp, length, sequence.CleanTemplate);
                        break;
                    case Asn1Tag.Set:
                        Asn1Set set = new Asn1Set();
                        handlerCollection.Add(set);
                        if (constructed)
                            ReduceDialog(keywordsAvailable, serverProvidedProp, length, set.CleanTemplate);
                        break;
                    default:
                        // Other constructed context-specific elements become containers numbered
                        // by the low four bits of the tag value, so 0xA1 gives 1.
                        if (constructed && (tag & Asn1Tag.ContextSpecific) == Asn1Tag.ContextSpecific)
                        {
                            Asn1ContextSpecificSequence csWithChildren = new Asn1ContextSpecificSequence((int)tag & 0x0F, true);
                            handlerCollection.Add(csWithChildren);
                            ReduceDialog(keywordsAvailable, serverProvidedProp, length, csWithChildren.CleanTemplate);
                        }
                        else
                        {
                            // All remaining elements are stored as a copy of their complete
                            // encoding, header included, from startOfEntryProp to the element's
                            // end.
                            byte[] data = new byte[handlerStatusCarrier - startOfEntryProp];
                            Array.Copy(keywordsAvailable, startOfEntryProp, data, 0, handlerStatusCarrier - startOfEntryProp);
                            Asn1EncodedData asn1EncodedData = new Asn1EncodedData(data);
                            handlerCollection.Add(asn1EncodedData);
                        }
                        break;
                }

                startOfEntryProp = handlerStatusCarrier;
            }
        }

        /// <summary>
        /// Converts a node list from DisposeResource into Asn1Object values appended to
        /// lastUserData, following the same nesting. Each constructed node becomes a container that
        /// is itself passed as the target list for its ToggleToolbox children, and each primitive
        /// node is built from its InsertMenu bytes.
        /// </summary>
        internal static void InsertBookmark(List<MenuItemAttribute> keywordsAvailable, IList<Asn1Object> lastUserData)
        {
            for (int i = 0; i < keywordsAvailable.Count; i++)
            {
                // Only the low five bits of SortVector choose the case, and bit 0x20 decides
                // between the container switch and the value switch.
                int tag = keywordsAvailable[i].SortVector;
                bool constructed = (tag & 0x20) != 0;
                var subState = (Asn1Tag)(tag & 0x1F);
                if (constructed)
                {
                    switch (subState)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence sequence = new Asn1Sequence();
                            lastUserData.Add(sequence);
                            InsertBookmark(keywordsAvailable[i].ToggleToolbox, sequence);
                            break;
                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();
                            lastUserData.Add(set);
                            InsertBookmark(keywordsAvailable[i].ToggleToolbox, set);
                            break;
                        default:
                            // Any other constructed tag becomes a context-specific container
                            // holding the full, unmasked tag value, whereas ReduceDialog passes
                            // only the low four bits.
                            Asn1ContextSpecificSequence csWithChildren = new Asn1ContextSpecificSequence(tag, false);
                            lastUserData.Add(csWithChildren);
                            InsertBookmark(keywordsAvailable[i].ToggleToolbox, csWithChildren);
                            break;
                    }
                }
                else
                {
                    switch (subState)
                    {
                        case Asn1Tag.Null:
                            Asn1Null asn1Null = new Asn1Null();
                            lastUserData.Add(asn1Null);
                            break;
                        case Asn1Tag.ObjectIdentifier:
                            Asn1ObjectIdentifier asn1ObjectIdentifier = new Asn1ObjectIdentifier(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1ObjectIdentifier);
                            break;
                        case Asn1Tag.Integer:
                            Asn1Integer asn1Integer = new Asn1Integer(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1Integer);
                            break;
                        case Asn1Tag.Utf8String:
                            Asn1Utf8String asn1Utf8String = new Asn1Utf8String(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1Utf8String);
                            break;
                        case Asn1Tag.IA5String:
                            ViewSet asn1IA5String = new ViewSet(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1IA5String);
                            break;
                        case Asn1Tag.PrintableString:
                            Asn1PrintableString asn1PrintableString = new Asn1PrintableString(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1PrintableString);
                            break;
                        case Asn1Tag.Boolean:
                            ActivityQueue asn1Boolean = new ActivityQueue(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1Boolean);
                            break;
                        case Asn1Tag.UtcTime:
                            Asn1UtcTime asn1UtcTime = new Asn1UtcTime(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1UtcTime);
                            break;
                        case Asn1Tag.OctetString:
                            Asn1OctetString asn1OctetString = new Asn1OctetString(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1OctetString);
                            break;
                        case Asn1Tag.BitString:
                            Asn1BitString asn1BitString = new Asn1BitString(keywordsAvailable[i].InsertMenu);
                            lastUserData.Add(asn1BitString);
                            break;
                        default:
                            // Unrecognised primitive tags keep the node's AddIcon bytes as raw
                            // encoded data.
                            var asn1EncodedData = new Asn1EncodedData(keywordsAvailable[i].AddIcon);
                            lastUserData.Add(asn1EncodedData);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one tag header at offset lastUserData within namesCount bytes, reports the
        /// constructed bit through propStoreHeader, and sets handlerCollection to the offset just
        /// past the tag. A single-byte tag returns its low five bits, so 0x30 returns (Asn1Tag)0x10
        /// with propStoreHeader true. A multi-byte tag returns LongFormTag, or EndOfContent if its
        /// continuation bytes run to the end of the range.
        /// </summary>
        internal static Asn1Tag CloneClient(byte[] keywordsAvailable, int lastUserData, int namesCount, out int handlerCollection, out bool propStoreHeader)
        {
            Asn1Tag asn1Tag = Asn1Tag.EndOfContent;

            int startOfEntryProp = lastUserData;
            propStoreHeader = (keywordsAvailable[lastUserData] & 0x20) != 0;
            if ((keywordsAvailable[lastUserData] & 0x1F) == 0x1F)
            {
                do
                {
                    lastUserData++;
                }
                while (lastUserData < startOfEntryProp + namesCount && (keywordsAvailable[lastUserData] & 0x80) != 0);
                if (lastUserData < startOfEntryProp + namesCount)
                {
                    asn1Tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                asn1Tag = (Asn1Tag)(keywordsAvailable[lastUserData] & 0x1F);
            }
            handlerCollection = ++lastUserData;

            return asn1Tag;
        }

        /// <summary>
        /// Reads one length header at offset lastUserData, where namesCount is the number of bytes
        /// available from there, and sets handlerCollection to the first content byte. In long form
        /// the following bytes form a big-endian uint, so 0x82 0x01 0x00 gives 256 and an offset
        /// three past the start. More than four length bytes, or too little room for them, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static uint SortVector(byte[] keywordsAvailable, int lastUserData, int namesCount, out int handlerCollection)
        {
            bool minBead = (keywordsAvailable[lastUserData] & 0x80) != 0;
            int count = keywordsAvailable[lastUserData] & 0x1F;
            handlerCollection = lastUserData;
            uint length = 0;
            if (minBead)
            {
                if (count > 4)
                {
                    throw new ArgumentOutOfRangeException(DirectoryOptions.FreeControl(141424));
                }

                if (count >= namesCount)
                {
                    throw new ArgumentOutOfRangeException(DirectoryOptions.FreeControl(141475));
                }

                for (int i = 1; i <= count; i++)
                {
                    length = length << 8 | keywordsAvailable[lastUserData + i];
                }

                handlerCollection += count;
            }
            else
            {
                length = (uint)count;
            }
            handlerCollection++;

            return length;
        }
    }
}
