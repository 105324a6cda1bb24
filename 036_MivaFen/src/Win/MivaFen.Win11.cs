/*
 * Decodes BER-style tag-length-value bytes into object trees in two ways. AllocateTextFile builds
 * a depth-limited tree of IconFactory items, and CopyEmulator later turns that tree into typed
 * Asn1Object values. ReplaceReference builds Asn1Object lists directly: it keeps sequences, sets
 * and constructed context-class values as containers and stores everything else as raw encoded
 * bytes. All parsers share RebuildEmulator to fold tag or length bytes big-endian, and ReadLength
 * with CheckBounds to keep reads inside the buffer. FormatReference and UnregisterPartition each
 * decode one identifier or length header within a window and report the index just past it.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
    internal class ReferenceProvider
    {
        public ReferenceProvider()
        {
        }

        /// <summary>
        /// Starts the recursion at depth 0, so a wrapperInitialized of 0 or less returns an empty
        /// list without reading any byte.
        /// </summary>
        internal static List<IconFactory> AllocateTextFile(byte[] previousMessage, int wrapperInitialized)
        {
            var elements = new List<IconFactory>();
            AllocateTextFile(previousMessage, elements, 0, wrapperInitialized);

            return elements;
        }

        /// <summary>
        /// fontCollection is the current depth and handlerDisposed the limit. Nodes found at depth
        /// limit minus one are still added, but their children are never parsed. Parsing always
        /// starts at offset 0 of the given array and runs to its end.
        /// </summary>
        private static void AllocateTextFile(byte[] previousMessage, List<IconFactory> wrapperInitialized, int fontCollection, int handlerDisposed)
        {
            if (fontCollection >= handlerDisposed)
            {
                return;
            }

            int index = 0;
            int tag_index = 0;

            int end = previousMessage.Length;

            while (index < previousMessage.Length)
            {
                // Bit 0x20 of the identifier byte marks a constructed encoding whose content is
                // itself a run of TLVs.
                bool constructed = (previousMessage[index] & 0x20) != 0;

                // Low five bits all set means the tag number continues in following bytes, each
                // with bit 0x80 set except the last. The loop leaves index on that last byte and
                // throws if the array ends first.
                bool tag_D = (previousMessage[index] & 0x1F) == 0x1F;
                if (tag_D)
                {
                    do
                    {
                        ++index;
                        CheckBounds(index, 1, end);
                    } while ((previousMessage[index] & 0x80) != 0);
                }

                // index now sits on the first length byte, so index - tag_index is the identifier
                // size.
                ++index;

                // The whole identifier is folded big-endian into one int: 0x30 gives 0x30, and
                // 0x9F 0x22 gives 0x9F22.
                int tag = RebuildEmulator(previousMessage, tag_index, index - tag_index);

                // A zero identifier (an end-of-contents byte) ends parsing at this level, and any
                // bytes after it are not read.
                if (tag == 0)
                {
                    return;
                }

                // ReadLength moves index past the length bytes and throws if the content would run
                // past the array end.
                int length = ReadLength(previousMessage, ref index, end);

                index += length;

                // The copy holds the complete TLV, header plus content. For example, a 2-byte
                // header with length 5 gives a 7-byte buffer, and the third constructor argument,
                // the header size, is 2.
                byte[] buffer = new byte[index - tag_index];
                System.Array.Copy(previousMessage, tag_index, buffer, 0, index - tag_index);

                IconFactory item = new IconFactory(tag, length, index - length - tag_index, buffer);

                wrapperInitialized.Add(item);

                if (constructed)
                {
                    // Children are parsed from the item's RemoveContext bytes into its own
                    // BuildSelection list, one level deeper.
                    AllocateTextFile(item.RemoveContext, item.BuildSelection, fontCollection + 1, handlerDisposed);
                }

                // The next element starts where this one's content ended.
                tag_index = index;
            }
        }

        private static int RebuildEmulator(byte[] previousMessage, int wrapperInitialized, int fontCollection)
        {
            // Folds fontCollection bytes starting at wrapperInitialized as a big-endian number:
            // 0x01 0x00 gives 256, and a count of zero gives 0.
            int tag = 0;
            for (int i = 0; i < fontCollection; ++i)
            {
                tag = (tag << 8) | previousMessage[wrapperInitialized + i];
            }
            return tag;
        }

        private static void CheckBounds(int index, int count, int end)
        {
            // Comparing count with end - index instead of computing index + count avoids integer
            // overflow. The check passes when the range ends exactly at end.
            if (index < 0 || count < 0 || index > end || count > end - index)
            {
                throw new ArgumentOutOfRangeException("previousMessage");
            }
        }

        private static int ReadLength(byte[] data, ref int index, int end)
        {
            CheckBounds(index, 1, end);

            // In short form, a byte below 0x80 is itself the length. In long form, the low five
            // bits give how many following bytes hold the length.
            bool long_form = (data[index] & 0x80) != 0;
            int length;

            if (long_form)
            {
                // Example: 0x82 0x01 0x00 gives count 2 and length 256, and moves index three
                // bytes. A lone 0x80 gives count 0 and length 0.
                int count = data[index] & 0x1F;
                // More than four length bytes cannot fit an int, so they are rejected.
                if (count > 4)
                {
                    throw new ArgumentOutOfRangeException("previousMessage");
                }
                CheckBounds(index + 1, count, end);
                length = RebuildEmulator(data, index + 1, count);
                index += count + 1;
            }
            else
            {
                length = data[index];
                index += 1;
            }

            // Ensures the content bytes the caller will skip over lie before end.
            CheckBounds(index, length, end);

            return length;
        }

        /// <summary>
        /// Parses TLV blocks.
        /// </summary>
        internal static List<Asn1Object> ReplaceReference(byte[] previousMessage)
        {
            // Parses the whole array as one window starting at offset 0.
            var rootNodes = new List<Asn1Object>();

            ReplaceReference(previousMessage, 0, previousMessage.Length, rootNodes);

            return rootNodes;
        }

        /// <summary>
        /// Parses the window of fontCollection bytes starting at wrapperInitialized and appends
        /// results to handlerDisposed. Containers recurse over their content range inside the same
        /// array, so no bytes are copied for structure nodes.
        /// </summary>
        internal static void ReplaceReference(byte[] previousMessage, int wrapperInitialized, int fontCollection, List<Asn1Object> handlerDisposed)
        {
            int index = wrapperInitialized;
            int tag_index = wrapperInitialized;
            // end is clipped to the array, while the loop runs to the unclipped window end. A
            // window longer than the array therefore makes CheckBounds throw rather than read past
            // it.
            int end = Math.Min(wrapperInitialized + fontCollection, previousMessage.Length);

            while (index < (wrapperInitialized + fontCollection))
            {
                CheckBounds(index, 1, end);

                bool constructed = (previousMessage[index] & 0x20) != 0;

                bool tag_D = (previousMessage[index] & 0x1F) == 0x1F;
                if (tag_D)
                {
                    do
                    {
                        ++index;
                        CheckBounds(index, 1, end);
                    } while ((previousMessage[index] & 0x80) != 0);
                }

                ++index;

                Asn1Tag tag = (Asn1Tag)RebuildEmulator(previousMessage, tag_index, index - tag_index);

                if (constructed)
                {
                    // Clearing bit 0x20 lets the switch compare the tag without the constructed
                    // flag, which is kept separately in constructed.
                    tag &= (Asn1Tag)(~0x20);
                }

                int length = ReadLength(previousMessage, ref index, end);

                int value_index = index;

                index += length;

                // A sequence or set tag without the constructed bit still yields a container, but
                // it stays empty because its content is not parsed.
                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        Asn1Sequence sequence = new Asn1Sequence();
                        handlerDisposed.Add(sequence);
                        if (constructed)
                        {
                            ReplaceReference(previousMessage, value_index, length, sequence.TestEditor);
                        }
                        break;
                    case Asn1Tag.Set:
                        Asn1Set set = new Asn1Set();
                        handlerDisposed.Add(set);
                        if (constructed)
                        {
                            ReplaceReference(previousMessage, value_index, length, set.TestEditor);
                        }
                        break;
                    default:
                        // Bit 0x80 selects the context-specific class, or the private class
                        // together with 0x40. Only the low four bits become the number: 0xA3 is
                        // cleared to 0x83 and gives 3.
                        if (constructed && (tag & (Asn1Tag)0x80) == (Asn1Tag)0x80)
                        {
                            Asn1ContextSpecificSequence contextSpecificSequence = new Asn1ContextSpecificSequence((int)tag & 0xF, true);
                            handlerDisposed.Add(contextSpecificSequence);
                            ReplaceReference(previousMessage, value_index, length, contextSpecificSequence.TestEditor);
                        }
                        else
                        {
                            // Every other element, primitive or constructed, is kept as its
                            // complete TLV bytes from tag_index to the end of its content.
                            byte[] buffer = new byte[index - tag_index];
                            System.Array.Copy(previousMessage, tag_index, buffer, 0, index - tag_index);

                            Asn1EncodedData encodedData = new Asn1EncodedData(buffer);
                            handlerDisposed.Add(encodedData);
                        }
                        break;
                }

                tag_index = index;
            }
        }

        /// <summary>
        /// Converts an IconFactory tree from AllocateTextFile into typed objects appended to
        /// wrapperInitialized. Each container is passed back in as the target list for its own
        /// children.
        /// </summary>
        internal static void CopyEmulator(List<IconFactory> previousMessage, IList<Asn1Object> wrapperInitialized)
        {
            for (int i = 0; i < previousMessage.Count; ++i)
            {
                // The item's UnregisterPartition value is taken as the identifier. Only the flag
                // bits and low five bits of its lowest byte are inspected below.
                int tag = previousMessage[i].UnregisterPartition;

                bool constructed = (tag & 0x20) != 0;
                Asn1Tag tag_D = (Asn1Tag)(tag & 0x1F);

                // Constructed values become containers: sequence and set numbers map to their own
                // types, and every other number becomes a context sequence built from the full
                // identifier with false as its second argument.
                if (constructed)
                {
                    switch (tag_D)
                    {
                        case Asn1Tag.Sequence:
                            Asn1Sequence sequence = new Asn1Sequence();
                            wrapperInitialized.Add(sequence);
                            CopyEmulator(previousMessage[i].BuildSelection, sequence);

                            break;
                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();
                            wrapperInitialized.Add(set);
                            CopyEmulator(previousMessage[i].BuildSelection, set);

                            break;
                        default:
                            Asn1ContextSpecificSequence contextSpecificSequence = new Asn1ContextSpecificSequence(tag, false);
                            wrapperInitialized.Add(contextSpecificSequence);
                            CopyEmulator(previousMessage[i].BuildSelection, contextSpecificSequence);

                            break;
                    }
                }
                else if ((tag & 0xC0) != 0)
                {
                    // A primitive with any class bits (0xC0) set is not universal, so its full TLV
                    // bytes from RebuildXmlFile are kept unparsed.
                    Asn1EncodedData encodedData = new Asn1EncodedData(previousMessage[i].RebuildXmlFile);
                    wrapperInitialized.Add(encodedData);
                }
                else
                {
                    // Universal primitives are built from the item's RemoveContext bytes according
                    // to the tag number. Numbers not listed fall back to the raw TLV bytes.
                    switch (tag_D)
                    {
                        case Asn1Tag.Null:
                            Asn1Null _null = new Asn1Null();
                            wrapperInitialized.Add(_null);
                            break;
                        case Asn1Tag.ObjectIdentifier:
                            Asn1ObjectIdentifier objectIdentifier = new Asn1ObjectIdentifier(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(objectIdentifier);
                            break;
                        case Asn1Tag.Integer:
                            Asn1Integer integer = new Asn1Integer(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(integer);
                            break;
                        case Asn1Tag.Utf8String:
                            Asn1Utf8String utf8String = new Asn1Utf8String(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(utf8String);
                            break;
                        case Asn1Tag.IA5String:
                            PaneContext ia5String = new PaneContext(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(ia5String);
                            break;
                        case Asn1Tag.PrintableString:
                            Asn1PrintableString printableString = new Asn1PrintableString(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(printableString);
                            break;
                        case Asn1Tag.Boolean:
                            FileHelper boolean = new FileHelper(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(boolean);
                            break;
                        case Asn1Tag.UtcTime:
                            Asn1UtcTime utcTime = new Asn1UtcTime(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(utcTime);
                            break;
                        case Asn1Tag.OctetString:
                            Asn1OctetString octetString = new Asn1OctetString(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(octetString);
                            break;
                        case Asn1Tag.BitString:
                            Asn1BitString bitString = new Asn1BitString(previousMessage[i].RemoveContext);
                            wrapperInitialized.Add(bitString);
                            break;
                        default:
                            Asn1EncodedData encodedData = new Asn1EncodedData(previousMessage[i].RebuildXmlFile);
                            wrapperInitialized.Add(encodedData);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the identifier at wrapperInitialized within a window of fontCollection bytes.
        /// It sets windowCollection from bit 0x20 and handlerDisposed to the index after the
        /// identifier. Class bits are dropped, so 0xA0 yields tag number 0.
        /// </summary>
        internal static Asn1Tag FormatReference(byte[] previousMessage, int wrapperInitialized, int fontCollection, out int handlerDisposed, out bool windowCollection)
        {
            Asn1Tag tag = Asn1Tag.EndOfContent;

            int startIndex = wrapperInitialized;

            windowCollection = (previousMessage[wrapperInitialized] & 0x20) != 0;
            // A multi-byte identifier is not decoded. It yields LongFormTag when its last byte
            // lies inside the window; otherwise it yields EndOfContent, and handlerDisposed
            // becomes wrapperInitialized + fontCollection + 1.
            if ((previousMessage[wrapperInitialized] & 0x1F) == 0x1F)
            {
                do
                {
                    ++wrapperInitialized;
                } while ((wrapperInitialized < (startIndex + fontCollection)) && ((previousMessage[wrapperInitialized] & 0x80) != 0));

                if (wrapperInitialized < (startIndex + fontCollection))
                {
                    tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                // Example: 0x02 gives tag number 2 and handlerDisposed = wrapperInitialized + 1.
                tag = (Asn1Tag)(previousMessage[wrapperInitialized] & 0x1F);
            }

            handlerDisposed = wrapperInitialized = (wrapperInitialized + 1);

            return tag;
        }

        /// <summary>
        /// Decodes the length header at wrapperInitialized as an unsigned value and reports in
        /// handlerDisposed the index of the first content byte.
        /// </summary>
        internal static uint UnregisterPartition(byte[] previousMessage, int wrapperInitialized, int fontCollection, out int handlerDisposed)
        {
            bool long_form = (previousMessage[wrapperInitialized] & 0x80) != 0;
            // Unlike ReadLength, the long-form byte count here comes from the low seven bits.
            int length = previousMessage[wrapperInitialized] & 0x7F;

            handlerDisposed = wrapperInitialized;

            uint value = 0;

            if (long_form)
            {
                if (length > 4)
                {
                    throw new ArgumentOutOfRangeException(TreeNodeStream.RebuildEmulator(482593));
                }
                // The length bytes plus the leading byte must fit inside the window of
                // fontCollection bytes, so the count must be below it.
                if (length >= fontCollection)
                {
                    throw new ArgumentOutOfRangeException(TreeNodeStream.RebuildEmulator(482644));

                }
                // Example: 0x81 0xC8 gives 200 and handlerDisposed = wrapperInitialized + 2. A
                // lone 0x80 gives 0 and wrapperInitialized + 1.
                for (int i = 1; i <= length; ++i)
                {
                    value = (value << 8) | previousMessage[wrapperInitialized + i];
                }
                handlerDisposed += length;
            }
            else
            {
                value = (uint)length;
            }

            ++handlerDisposed;

            return value;
        }
    }
}
