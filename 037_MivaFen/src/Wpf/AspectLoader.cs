/*
 * Parses BER/DER-encoded ASN.1 bytes in two ways. ConnectTemplate builds a tree of PluginStream
 * nodes (tag, content and children) down to a depth limit, and AttachEmulator then turns such a
 * tree into Asn1Object instances by tag. GenerateIcon goes straight from bytes to Asn1Object lists
 * and keeps unrecognised primitive elements as raw encoded data. Both walkers use the same
 * tag-reading loop, ReadContentLength for bounds-checked lengths and BatchBuildMethod for
 * big-endian folding. LoadDisk and ConnectPath are separate helpers that read one tag or one
 * length field at an offset and report where the next part begins.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Wpf
{
    internal class AspectLoader
    {	   
        /// <summary>
        /// The length argument is a nesting limit, not a byte count: with 1, only top-level
        /// elements are built and none get children; with 0, the list stays empty.
        /// </summary>
        internal static List<PluginStream> ConnectTemplate(byte[] encoded, int length)
        {
            List<PluginStream> elements = new List<PluginStream>();
            ConnectTemplate(encoded, elements, 0, length);
            return elements;
        }

        /// <summary>
        /// Walks every element of encoded from offset 0 to its end. It recurses into constructed
        /// elements with depth + 1, adding their parts to that element's child list.
        /// </summary>
        private static void ConnectTemplate(byte[] encoded, List<PluginStream> elements, int depth, int length)
        {
            if (depth >= length)
            {
                return;
            }

            int index = 0;
            int tagStart = 0;
            int end = encoded.Length;

            while (index < end)
            {                
                // Bit 0x20 of the first tag octet marks a constructed encoding.
                bool constructed = (encoded[index] & 0x20) != 0;
                // When the low five bits are all set, the tag number continues in further octets,
                // each with 0x80 set except the last; the loop stops on the last tag octet and
                // throws if the data ends first.
                if ((encoded[index] & 0x1f) == 0x1f)
                {
                    // long form tag
                    do
                    {
                        if (++index >= end)
                        {
                            throw new ArgumentOutOfRangeException("encoded");
                        }
                    }
                    while ((encoded[index] & 0x80) != 0);
                }
                // Moves index past the last tag octet, so index - tagStart is the number of tag
                // bytes.
                index++;
                
                // Tag bytes fold big-endian into one int: a single 0x30 stays 0x30, while 0x9F
                // 0x21 gives 0x9F21.
                int tag = BatchBuildMethod(encoded, tagStart, index - tagStart);

                // A zero tag, such as end-of-contents octets or zero padding, ends the scan at
                // this level and ignores the remaining bytes.
                if (tag == 0)
                {
                    return;
                }
                
                int contentLength = ReadContentLength(encoded, ref index, end);
                // ReadContentLength has already moved index past the length octets; adding the
                // content length puts index on the next element.
                index += contentLength;                        
                                
                // Copies the whole element. For 30 03 02 01 05 the tag is 0x30, the length is 3,
                // index ends at 5, enc holds all five bytes and the content offset is 5 - 3 - 0 =
                // 2.
                byte[] enc = new byte[index - tagStart];
                Array.Copy(encoded, tagStart, enc, 0, index - tagStart);                

                // Arguments are passed as tag first, then content length, which is the order
                // PluginStream's constructor stores them in.
                PluginStream element = new PluginStream(tag, contentLength, index - contentLength - tagStart, enc);
                
                elements.Add(element);
                
                if (constructed)
                {                    
                    // Recursion runs on the copied content bytes, so nested offsets restart at 0;
                    // in the example, 02 01 05 yields one primitive child with tag 0x02.
                    ConnectTemplate(element.CheckBuilder, element.CloseConnection, depth + 1, length);    
                }

                tagStart = index;              
            }
        }

        /// <summary>
        /// Reads the length field at index and moves index past it. It returns the content length
        /// only if that many bytes remain before end.
        /// </summary>
        private static int ReadContentLength(byte[] encoded, ref int index, int end)
        {
            if (index >= end)
            {
                throw new ArgumentOutOfRangeException("encoded");
            }

            int lengthByte = encoded[index];
            int contentLength;

            if ((lengthByte & 0x80) != 0)
            {
                // In the long form the low five bits count the length octets, and more than four,
                // or more than remain, throws; 0x82 0x01 0x00 gives a count of 2, a length of 256,
                // and moves index by 3.
                int count = lengthByte & 0x1f;
                if (count > 4 || count > end - index - 1)
                {
                    throw new ArgumentOutOfRangeException("encoded");
                }

                contentLength = BatchBuildMethod(encoded, index + 1, count);
                index += count + 1;
            }
            else
            {
                // In the short form the byte itself is the length, from 0 to 127.
                contentLength = lengthByte;
                index++;
            }

            // Four length octets with the top bit set fold to a negative int; that, or a length
            // running past end, throws instead of reading beyond the buffer.
            if (contentLength < 0 || contentLength > end - index)
            {
                throw new ArgumentOutOfRangeException("encoded");
            }

            return contentLength;
        }

        /// <summary>
        /// Folds bytes big-endian into an int without an overflow check; with more than four bytes
        /// the earliest ones shift out.
        /// </summary>
        private static int BatchBuildMethod(byte[] tag, int start, int length)
        {
            int tempTag = 0;

            for (int i = 0; i < length; i++)
            {
                tempTag = tempTag << 8 | tag[start + i];
            }

            return tempTag;
        }

        /// <summary>
        /// Parses the whole array with no depth limit.
        /// </summary>
        internal static List<Asn1Object> GenerateIcon(byte[] encoded)
        {
            List<Asn1Object> elements = new List<Asn1Object>();
            GenerateIcon(encoded, 0, encoded.Length, elements);
            return elements;
        }

		internal static void GenerateIcon(byte[] encoded, int start, int length, List<Asn1Object> elements)
        {            
            // Rejects a window that starts before 0 or runs past the array.
            if (start < 0 || length < 0 || length > encoded.Length - start)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            int index = start;            
            int tagStart = start;            
            int end = start + length;
            
            while (index < end)
            {
                bool constructed = (encoded[index] & 0x20) != 0;
                if ((encoded[index] & 0x1f) == 0x1f)
                {
                    // long form tag
                    do
                    {
                        if (++index >= end)
                        {
                            throw new ArgumentOutOfRangeException("encoded");
                        }
                    }
                    while ((encoded[index] & 0x80) != 0);
                }
                index++;
                
                // Reads the tag the same way as ConnectTemplate, but folds it into an Asn1Tag.
                Asn1Tag tag = (Asn1Tag)BatchBuildMethod(encoded, tagStart, index - tagStart);

                if (constructed)
                {
                    // Clearing the constructed bit means 0x30 becomes 0x10 and 0x31 becomes 0x11,
                    // so a constructed sequence or set is matched by its tag number alone.
                    tag &= (Asn1Tag)(~0x20);
                }

                int contentLength = ReadContentLength(encoded, ref index, end);
                // The content start is saved before the skip, so children are parsed inside that
                // window of the same buffer at absolute offsets.
                int contentStart = index;
                index += contentLength;
                
                switch (tag)
                {  
                    case Asn1Tag.Sequence:
                        Asn1Sequence sequence = new Asn1Sequence();
                        elements.Add(sequence);                        
                        // A sequence or set encoded as primitive is added but stays empty.
                        if (constructed)
                        {                            
                            GenerateIcon(encoded, contentStart, contentLength, sequence.ShowDockingPane);
                        }
                        break;                    
                                                                
                    case Asn1Tag.Set:
                        Asn1Set set = new Asn1Set();
                        elements.Add(set);                        
                        if (constructed)
                        {                            
                            GenerateIcon(encoded, contentStart, contentLength, set.ShowDockingPane);
                        }
                        break;

                    default:
                        // A constructed tag with bit 0x80 is context-specific, and its number
                        // comes from the low four bits: 0xA0 gives [0] and 0xA3 gives [3].
                        if (constructed && (tag & (Asn1Tag)0x80) == (Asn1Tag)0x80)
                        {
                            // context specific
                            Asn1ContextSpecificSequence ctxSpecific = new Asn1ContextSpecificSequence((int)(tag & (Asn1Tag)0xf), true);
                            elements.Add(ctxSpecific);                            
                            GenerateIcon(encoded, contentStart, contentLength, ctxSpecific.ShowDockingPane);
                        }
                        else
                        {
                            // Everything else, including primitive context-specific elements, is
                            // kept as the full tag, length and content bytes.
                            byte[] enc = new byte[index - tagStart];
							Array.Copy(encoded, tagStart, enc, 0, index - tagStart);
                            Asn1EncodedData raw = new Asn1EncodedData(enc);
                            elements.Add(raw);                            
                        }
                        break;
                }
                
                tagStart = index;
            }
        }
        
        /// <summary>
        /// Converts a PluginStream tree into Asn1Object instances, appending to collection and
        /// recursing into constructed nodes. Only the low five tag bits choose the case, so the
        /// class bits are ignored here.
        /// </summary>
        internal static void AttachEmulator(List<PluginStream> elements, IList<Asn1Object> collection)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                int tag = elements[i].ConnectPath;

                bool constructed = (tag & 0x20) != 0;					

                Asn1Tag ctag = (Asn1Tag)(tag & 0x1f);

                if (constructed)
                {
                    switch (ctag)
                    {                        
                        case Asn1Tag.Sequence:
                            Asn1Sequence seq = new Asn1Sequence();
                            collection.Add(seq);
                            AttachEmulator(elements[i].CloseConnection, seq);
                            break;

                        case Asn1Tag.Set:
                            Asn1Set set = new Asn1Set();
                            collection.Add(set);
                            AttachEmulator(elements[i].CloseConnection, set);
                            break;

                        default:
                            // context specific
                            Asn1ContextSpecificSequence cs = new Asn1ContextSpecificSequence(tag, false);
                            collection.Add(cs);
                            AttachEmulator(elements[i].CloseConnection, cs);
                            break;
                    }
                    
                    continue;
                }

                switch (ctag)
                {                      
                    case Asn1Tag.Null:
                        Asn1Null n = new Asn1Null();  
                        collection.Add(n);
                        break;

                    case Asn1Tag.ObjectIdentifier:
                        // Primitive types get only the content octets, which CheckBuilder copies
                        // out of the stored element.
                        Asn1ObjectIdentifier oid = new Asn1ObjectIdentifier(elements[i].CheckBuilder);
                        collection.Add(oid);
                        break;

                    case Asn1Tag.Integer:
                        Asn1Integer num = new Asn1Integer(elements[i].CheckBuilder);                                                  
                        collection.Add(num);
                        break;                    

                    case Asn1Tag.Utf8String:
                        Asn1Utf8String utf8 = new Asn1Utf8String(elements[i].CheckBuilder);
                        collection.Add(utf8);
                        break;

                    case Asn1Tag.IA5String:
                        DeploymentInfo ia5 = new DeploymentInfo(elements[i].CheckBuilder);
                        collection.Add(ia5);
                        break;

                    case Asn1Tag.PrintableString:
                        Asn1PrintableString ps = new Asn1PrintableString(elements[i].CheckBuilder);
                        collection.Add(ps);
                        break;

                    case Asn1Tag.Boolean:
                        SymbolCollection boolean = new SymbolCollection(elements[i].CheckBuilder);
                        collection.Add(boolean);
                        break;
                                                                                                 
                    case Asn1Tag.UtcTime:
                        Asn1UtcTime time = new Asn1UtcTime(elements[i].CheckBuilder);
                        collection.Add(time);
                        break;
                         
                    case Asn1Tag.OctetString:
                        Asn1OctetString octetString = new Asn1OctetString(elements[i].CheckBuilder);
                        collection.Add(octetString);
                        break;

                    case Asn1Tag.BitString:
                        Asn1BitString bitString = new Asn1BitString(elements[i].CheckBuilder);
                        collection.Add(bitString);
                        break;

                    default:
                        // Unknown primitive tags keep the complete encoded element.
                        Asn1EncodedData e = new Asn1EncodedData(elements[i].SelectActivator);
                        collection.Add(e);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads only the tag at start. It returns the tag number for a short tag, LongFormTag if a
        /// long tag ends inside the window, and EndOfContent otherwise; valueStart is the offset
        /// after the tag, so 0x02 at offset 10 gives valueStart 11.
        /// </summary>
        internal static Asn1Tag LoadDisk(byte[] encoded, int start, int length, out int valueStart, out bool constructed)
        {            
            Asn1Tag tag = Asn1Tag.EndOfContent;
            int startIndex = start;
            constructed = (encoded[start] & 0x20) != 0;                                   

            if ((encoded[start] & 0x1f) == 0x1f)
            {                
                // long form tag
                while (++start < startIndex + length && (encoded[start] & 0x80) != 0);

                if (start < startIndex + length)
                {
                    tag = Asn1Tag.LongFormTag;                    
                }                
            }
            else
            {
                tag = (Asn1Tag)(encoded[start] & 0x1f);
            }
            
            valueStart = ++start;
            
            return tag;
        }
                
        /// <summary>
        /// Decodes one length field at start and sets valueStart just past it, without checking
        /// that the content fits. 0x82 0x01 0x00 gives 256 and start + 3, while 0x05 gives 5 and
        /// start + 1; a long form with more than four octets, or with at least length octets,
        /// throws.
        /// </summary>
        internal static uint ConnectPath(byte[] encoded, int start, int length, out int valueStart)
        {            
            bool lenghtForm = (encoded[start] & 0x80) != 0;
            int len = encoded[start] & 0x1f;
            valueStart = start;
            uint result = 0;
            
            if (lenghtForm)
            {
                if (len > 4)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(449214));
                }

                if (len >= length)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(449265));
                }

                for (int i = 1; i <= len; i++)
                {
                    result = result << 8 | encoded[start + i];
                }

                valueStart = valueStart + len;
            }
            else
            {                
                result = (uint)(encoded[start] & 0x7f);
            }
            
            valueStart = valueStart + 1; // length form octet
            
            return result;
        }
    }
}
