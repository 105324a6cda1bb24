/*
 * Parses BER/DER-style tag-length-value bytes into trees. JoinTemplate walks a buffer into nested
 * PackageStream records, stopping at a depth limit or a zero tag, and DisconnectProject then turns
 * such a record tree into typed Asn1Object nodes. IncreaseFunction parses a byte range straight
 * into Asn1Object nodes, recursing into sequences, sets and constructed context-specific elements
 * and keeping other elements as raw encoded bytes. ReadLength and LoadDrive serve both parsers for
 * length octets and big-endian tag values, while SaveIcon and DeleteNetwork each read one tag or
 * length at a given offset.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds only static parsing helpers; the public constructor has no state to set up.
    /// </summary>
    internal class DomainHelper
    {
        public DomainHelper()
        {
            
        }

        /// <summary>
        /// Entry point: parses the whole array into a fresh list, with nextLine as the greatest
        /// nesting depth to descend; a value of 0 or less yields an empty list.
        /// </summary>
        internal static List<PackageStream> JoinTemplate(byte[] activeCategory, int nextLine)
        {
            List<PackageStream> asn1Items = new List<PackageStream>();
            JoinTemplate(activeCategory, asn1Items, 0, nextLine);
            return asn1Items;
        }

        /// <summary>
        /// manager is the current depth and idToken the limit; every sibling at this level is
        /// appended to nextLine in encoding order.
        /// </summary>
        private static void JoinTemplate(byte[] activeCategory, List<PackageStream> nextLine, int manager, int idToken)
        {
            if (manager >= idToken)
            {
                return;
            }

            // startIndex scans forward while contextPosition marks where the current element's
            // header began, so startIndex - contextPosition is always the span consumed so far for
            // that element.
            int startIndex = 0;
            int contextPosition = 0;

            while (startIndex < activeCategory.Length)
            {
                // Bit 0x20 of the first identifier byte marks a constructed element, whose
                // contents are parsed again as children below.
                bool appHasChanged = ((activeCategory[startIndex] & 0x20) != 0);

                // Low five bits all set means the tag number continues in following bytes; the
                // loop stops on the first byte without bit 0x80, and the increment after it steps
                // past that last tag byte.
                if ((activeCategory[startIndex] & 0x1F) == 0x1F)
                {
                    // tag number
                    while (++startIndex < activeCategory.Length && (activeCategory[startIndex] & 0x80) != 0);
                }
                startIndex++;

                // The tag value is every identifier byte read big-endian, so a one-byte 0x30 gives
                // 0x30 and a two-byte 0x9F 0x21 gives 0x9F21.
                int o = LoadDrive(activeCategory, contextPosition, startIndex - contextPosition);
                
                // A zero tag ends the scan of this level, so bytes after an end-of-content marker
                // are not parsed.
                if (o == 0x00)
                {
                    return;
                }

                // Always bounded by the full array length here, not by an enclosing element,
                // because each nested call gets its own copied byte array.
                int messageLength = ReadLength(activeCategory, ref startIndex, activeCategory.Length);

                startIndex += messageLength;
                
                // Copies the complete element, header and contents, from contextPosition to the
                // end of its contents.
                byte[] navigationPoint = new byte[startIndex - contextPosition];

                System.Array.Copy(activeCategory, contextPosition, navigationPoint, 0, startIndex - contextPosition);

                // The third argument is the header size: for 0x04 0x03 a b c, messageLength is 3,
                // startIndex ends at 5, and 5 - 3 - 0 gives a header of 2.
                PackageStream moDeclaration = new PackageStream(o, messageLength, startIndex - messageLength - contextPosition, navigationPoint);

                nextLine.Add(moDeclaration);

                if (appHasChanged)
                {
                    // Recurses one level deeper using the new record's own FreeQueue bytes,
                    // filling its JoinToolbox list with the children.
                    JoinTemplate(moDeclaration.FreeQueue, moDeclaration.JoinToolbox, manager + 1, idToken);
                }

                contextPosition = startIndex;
            }
        }
        
        /// <summary>
        /// Folds manager bytes starting at nextLine into one big-endian int; a count of 0 returns
        /// 0.
        /// </summary>
        private static int LoadDrive(byte[] activeCategory, int nextLine, int manager)
        {
            int value = 0;

            for (int i = 0; i < manager; i++)
            {
                value = (value << 0x08) | activeCategory[nextLine + i];
            }

            return value;
        }

        /// <summary>
        /// Reads the length octets at index, advances index past them and returns the content
        /// length, checking that the contents fit before end.
        /// </summary>
        private static int ReadLength(byte[] data, ref int index, int end)
        {
            if (index >= end)
            {
                throw new System.ArgumentOutOfRangeException("Insufficient DER data");
            }

            // In long form only the low five bits of the first byte are used as the count of
            // following length bytes.
            bool longForm = ((data[index] & 0x80) != 0);
            int count = longForm ? data[index] & 0x1F : 0;

            if (count > 4)
            {
                throw new System.ArgumentOutOfRangeException("DER data too large (>4GB)");
            }

            // The count bytes must lie after the first length byte and before end, so count must
            // be smaller than end - index.
            if (count >= end - index)
            {
                throw new System.ArgumentOutOfRangeException("Insufficient DER data");
            }

            // For 0x82 0x01 0x00, count is 2 and the length is 0x0100 = 256; a short-form 0x05
            // gives 5; 0x80 has count 0 and yields length 0.
            int length = longForm ? LoadDrive(data, index + 1, count) : data[index];

            // Skips the first length byte plus count further bytes, leaving index on the first
            // content byte.
            index += count + 1;

            // A four-byte length with its top bit set turns negative as an int and is rejected
            // here, as is any length running past end.
            if (length < 0 || length > end - index)
            {
                throw new System.ArgumentOutOfRangeException("Insufficient DER data");
            }

            return length;
        }
        
        /// <summary>
        /// Parses the whole array as one flat run of top-level elements.
        /// </summary>
        internal static List<Asn1Object> IncreaseFunction(byte[] activeCategory)
        {
            List<Asn1Object> structureItems = new List<Asn1Object>();

            IncreaseFunction(activeCategory, 0, activeCategory.Length, structureItems);

            return structureItems;
        }
        
        /// <summary>
        /// Parses manager bytes starting at nextLine and appends each element found to idToken;
        /// nested contents are parsed in place by offset rather than copied, and there is no depth
        /// limit.
        /// </summary>
        internal static void IncreaseFunction(byte[] activeCategory, int nextLine, int manager, List<Asn1Object> idToken)
        {
            int startIndex = nextLine;
            int contextPosition = nextLine;

            while (startIndex < nextLine + manager)
            {
                bool appHasChanged = ((activeCategory[startIndex] & 0x20) != 0);

                if ((activeCategory[startIndex] & 0x1F) == 0x1F)
                {
                    // tag number
                    while (++startIndex < nextLine + manager && (activeCategory[startIndex] & 0x80) != 0);
                }
                startIndex++;

                // Multi-byte tags fold into a large value that will not match the Sequence or Set
                // cases and so fall to the default branch.
                Asn1Tag asn1Tag = (Asn1Tag) LoadDrive(activeCategory, contextPosition, startIndex - contextPosition);

                if (appHasChanged)
                {
                    // Clears the Constructed flag so a constructed sequence or set matches its
                    // base tag in the switch; appHasChanged still keeps whether it was
                    // constructed.
                    asn1Tag &= ~(Asn1Tag.Constructed);
                }

                // Bounded by the end of the current range, so a child's length can never reach
                // past its parent's contents.
                int messageLength = ReadLength(activeCategory, ref startIndex, nextLine + manager);

                // k remembers where this element's contents start, for the recursive calls below.
                int k = startIndex;

                startIndex += messageLength;

                switch (asn1Tag)
                {
                        case Asn1Tag.Sequence:
                            Asn1Sequence sequence = new Asn1Sequence();

                            idToken.Add(sequence);
                            
                            if (appHasChanged)
                            {
                                IncreaseFunction(activeCategory, k, messageLength, sequence.ExtractSelection);
                            }

                            break;

                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();

                            idToken.Add(set);
                            
                            if (appHasChanged)
                            {
                                IncreaseFunction(activeCategory, k, messageLength, set.ExtractSelection);
                            }

                            break;

                        default:
                            // Constructed context-specific elements become containers keyed by the
                            // low four bits of the tag, so [1] gives 1.
                            if (appHasChanged && (asn1Tag & Asn1Tag.ContextSpecific) == Asn1Tag.ContextSpecific)
                            {
                                Asn1ContextSpecificSequence contextSpecificSequence = new Asn1ContextSpecificSequence((int) asn1Tag & 0x0F, true);
                                idToken.Add(contextSpecificSequence);
                                IncreaseFunction(activeCategory, k, messageLength, contextSpecificSequence.ExtractSelection);
                            }
                            else
                            {
                                // Every other element is kept as its full encoding, header
                                // included, from contextPosition to the end of its contents.
                                byte[] asn1Data = new byte[startIndex - contextPosition];
                                System.Array.Copy(activeCategory, contextPosition, asn1Data, 0, startIndex - contextPosition);
                                Asn1EncodedData asn1EncodedData = new Asn1EncodedData(asn1Data);
                                idToken.Add(asn1EncodedData);
                            }
                            break;
                }

                contextPosition = startIndex;
            }
        }
        
        /// <summary>
        /// Walks a record tree built by JoinTemplate and appends matching Asn1Object nodes to
        /// nextLine, recursing through each record's JoinToolbox children.
        /// </summary>
        internal static void DisconnectProject(List<PackageStream> activeCategory, IList<Asn1Object> nextLine)
        {
            for (int i = 0; i < activeCategory.Count; i++)
            {
                int num = activeCategory[i].DeleteNetwork;

                // Bit 0x20 of DeleteNetwork is read as the constructed flag and its low five bits
                // as the tag number, so higher tag bits do not affect which case is picked.
                bool flag = ((num & 0x20) != 0);

                Asn1Tag asn1Tag = (Asn1Tag) (num & 0x1F);

                if (flag)
                {
                    switch (asn1Tag)
                    {
                            case Asn1Tag.Sequence:
                                Asn1Sequence sequence = new Asn1Sequence();
                                nextLine.Add(sequence);
                                DisconnectProject(activeCategory[i].JoinToolbox, sequence);
                                break;

                            case Asn1Tag.Set:
                                Asn1Set set = new Asn1Set();
                                nextLine.Add(set);
                                DisconnectProject(activeCategory[i].JoinToolbox, set);
                                break;

                            default:
                                // Any constructed tag other than sequence or set becomes a
                                // context-specific container given the full DeleteNetwork value,
                                // not the masked tag number.
                                Asn1ContextSpecificSequence contextSpecificSequence = new Asn1ContextSpecificSequence(num, false);
                                nextLine.Add(contextSpecificSequence);
                                DisconnectProject(activeCategory[i].JoinToolbox, contextSpecificSequence);
                                break;
                    }
                }
                else
                {
                    switch (asn1Tag)
                    {
                            case Asn1Tag.Null:
                                Asn1Null asn1Null = new Asn1Null();
                                nextLine.Add(asn1Null);
                                break;

                            case Asn1Tag.ObjectIdentifier:
                                Asn1ObjectIdentifier asn1ObjectIdentifier = new Asn1ObjectIdentifier(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1ObjectIdentifier);
                                break;

                            case Asn1Tag.Integer:
                                Asn1Integer asn1Integer = new Asn1Integer(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1Integer);
                                break;

                            case Asn1Tag.Utf8String:
                                Asn1Utf8String asn1Utf8String = new Asn1Utf8String(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1Utf8String);
                                break;

                            case Asn1Tag.IA5String:
                                ProcessOptions asn1IA5String = new ProcessOptions(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1IA5String);
                                break;

                            case Asn1Tag.PrintableString:
                                Asn1PrintableString asn1PrintableString = new Asn1PrintableString(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1PrintableString);
                                break;

                            case Asn1Tag.Boolean:
                                OutlineEventArgs asn1Boolean = new OutlineEventArgs(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1Boolean);
                                break;

                            case Asn1Tag.UtcTime:
                                Asn1UtcTime asn1UtcTime = new Asn1UtcTime(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1UtcTime);
                                break;

                            case Asn1Tag.OctetString:
                                Asn1OctetString asn1OctetString = new Asn1OctetString(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1OctetString);
                                break;

                            case Asn1Tag.BitString:
                                Asn1BitString asn1BitString = new Asn1BitString(activeCategory[i].FreeQueue);
                                nextLine.Add(asn1BitString);
                                break;

                            default:
                                // Unrecognised primitive tags keep the record's NavigateEditor
                                // bytes rather than FreeQueue.
                                Asn1EncodedData asn1EncodedData = new Asn1EncodedData(activeCategory[i].NavigateEditor);
                                nextLine.Add(asn1EncodedData);
                                break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads one identifier at nextLine within a window of manager bytes, returning the tag,
        /// setting userDataToken to the constructed flag and idToken to the offset just past the
        /// identifier.
        /// </summary>
        internal static Asn1Tag SaveIcon(byte[] activeCategory, int nextLine, int manager, out int idToken, out bool userDataToken)
        {
            Asn1Tag code = Asn1Tag.EndOfContent;
            int startIndex = nextLine;

            // For a first byte of 0x30 this gives constructed true, tag 0x10, and idToken of
            // nextLine + 1.
            userDataToken = ((activeCategory[nextLine] & 0x20) != 0);

            if ((activeCategory[nextLine] & 0x1F) == 0x1F)
            {
                // tag number
                while (++nextLine < startIndex + manager && (activeCategory[nextLine] & 0x80) != 0);

                // The tag number itself is not returned; a finished multi-byte tag is reported
                // only as LongFormTag, and if the continuation bytes run to the window's end the
                // result stays EndOfContent.
                if (nextLine < startIndex + manager)
                {
                    code = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                code = (Asn1Tag) (activeCategory[nextLine] & 0x1F);
            }

            idToken = nextLine = nextLine + 1;
            
            return code;
        }
        
        /// <summary>
        /// Reads the length at nextLine, where manager is the number of bytes available from there,
        /// and sets idToken to the first byte after the length octets.
        /// </summary>
        internal static uint DeleteNetwork(byte[] activeCategory, int nextLine, int manager, out int idToken)
        {
            bool source = ((activeCategory[nextLine] & 0x80) != 0);

            // As in ReadLength, only the low five bits give the count of long-form length bytes.
            int num = activeCategory[nextLine] & 0x1F;

            idToken = nextLine;

            uint num2 = 0u;

            if (source)
            {
                if (num > 4)
                {
                    throw new System.ArgumentOutOfRangeException("DER data too large (>4GB)");
                }
                
                if (num >= manager)
                {
                    throw new System.ArgumentOutOfRangeException("Insufficient DER data");
                }

                // Reads bytes nextLine + 1 to nextLine + num big-endian; 0x81 0xC8 gives 200 with
                // idToken at nextLine + 2.
                for (int i = 1; i <= num; i++)
                {
                    num2 = (num2 << 0x08) | activeCategory[nextLine + i];
                }

                idToken += num;
            }
            else
            {
                // Short form: the single byte is the length, so idToken moves on by one.
                num2 = (uint) activeCategory[nextLine];
            }

            idToken += 1;

            return num2;
        }
    }
}
