/*
 * Parses BER-style tag-length-value bytes into trees in two ways. SortPane builds a BitmapEditor
 * tree down to a depth limit, keeping each element's tag, lengths and encoded bytes, and
 * OpenPackage later turns that tree into typed Asn1Object instances. ClearPlugin parses straight
 * into Asn1Object containers and keeps unknown primitives as raw encodings. Both parsers use
 * EditComponent to fold tag and length bytes into integers, and ReadContentLength to keep each
 * element within the input.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Mono
{
    internal class ConnectionScope
    {
        /// <summary>
        /// Returns the top-level elements of data, each holding its nested elements; a maxDepth of
        /// 0 or less yields an empty list, and 1 parses the top level only.
        /// </summary>
        internal static List<BitmapEditor> SortPane(byte[] data, int maxDepth)
        {
            var list = new List<BitmapEditor>();
            ConnectionScope.SortPane(data, list, 0, maxDepth);
            return list;
        }

        /// <summary>
        /// start marks where the current element's tag begins; each recursion adds one to depth, so
        /// nesting beyond maxDepth stays unparsed inside its parent's bytes.
        /// </summary>
        private static void SortPane(byte[] data, List<BitmapEditor> items, int depth, int maxDepth)
        {
            if (depth >= maxDepth)
            {
                return;
            }
            int position = 0;
            int start = 0;
            while (position < data.Length)
            {
                // Bit 0x20 of the first tag byte marks a constructed element whose content is
                // itself a run of elements.
                bool constructed = (data[position] & 32) != 0;
                // Low five bits all set means the tag continues in following bytes, each with bit
                // 0x80 set except the last; running out of input throws.
                if ((data[position] & 31) == 31)
                {
                    do
                    {
                        if (position + 1 >= data.Length)
                        {
                            throw new ArgumentOutOfRangeException("data");
                        }
                    }
                    while ((data[++position] & 128) != 0);
                }
                position++;
                // The tag is the big-endian value of all its bytes, e.g. 0x30 gives 48 and 0x1F
                // 0x81 0x02 gives 0x1F8102.
                int tag = EditComponent(data, start, position - start);
                // A zero tag ends parsing of this level, and any bytes after it are ignored.
                if (tag == 0)
                {
                    break;
                }
                int contentLength = ReadContentLength(data, ref position, data.Length);
                position += contentLength;
                byte[] encoded = new byte[position - start];
                Array.Copy(data, start, encoded, 0, position - start);
                // The third argument is the tag-plus-length header size: for 30 03 02 01 05 it is
                // 5 - 3 - 0 = 2.
                var item = new BitmapEditor(tag, contentLength, position - contentLength - start, encoded);
                items.Add(item);
                if (constructed)
                {
                    ConnectionScope.SortPane(item.FindContext, item.EnablePath, depth + 1, maxDepth);
                }
                start = position;
            }
        }

        /// <summary>
        /// Reads the length bytes at position, moves position past them and returns a content
        /// length that must fit before end.
        /// </summary>
        private static int ReadContentLength(byte[] data, ref int position, int end)
        {
            if (position >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // With bit 0x80 set, the length sits in the following bytes, counted by the low five
            // bits; a lone 0x80 gives a count of 0 and so a length of 0.
            bool longLength = (data[position] & 128) != 0;
            int byteCount = longLength ? data[position] & 31 : 0;
            // More than four length bytes could not fit an int, and the count must leave room for
            // its bytes before end.
            if (byteCount > 4 || byteCount >= end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // In short form the byte itself is the length (0 to 127); in long form, e.g. 82 01 00
            // gives 256 and moves position by 3.
            int contentLength = longLength ? EditComponent(data, position + 1, byteCount) : data[position];
            position += byteCount + 1;
            // A four-byte length with its top bit set folds to a negative int and is rejected, as
            // is any length longer than what remains.
            if (contentLength < 0 || contentLength > end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return contentLength;
        }

        /// <summary>
        /// Folds count bytes from offset into an int, most significant first; a count of 0 returns
        /// 0, and past four bytes the earliest bytes are shifted out.
        /// </summary>
        private static int EditComponent(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 8 | data[offset + i]);
            }
            return value;
        }

        internal static List<Asn1Object> ClearPlugin(byte[] data)
        {
            var list = new List<Asn1Object>();
            ConnectionScope.ClearPlugin(data, 0, data.Length, list);
            return list;
        }

        /// <summary>
        /// Recurses into sequences, sets and constructed context-specific elements with no depth
        /// limit; unlike SortPane, a zero tag does not stop the scan.
        /// </summary>
        internal static void ClearPlugin(byte[] data, int offset, int length, List<Asn1Object> items)
        {
            if (offset < 0 || length < 0 || length > data.Length - offset)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            int end = offset + length;
            int position = offset;
            int start = offset;
            while (position < end)
            {
                bool constructed = (data[position] & 32) != 0;
                // Same long-tag scan as SortPane, but bounded by end so it stays inside this
                // element.
                if ((data[position] & 31) == 31)
                {
                    do
                    {
                        if (position + 1 >= end)
                        {
                            throw new ArgumentOutOfRangeException("data");
                        }
                    }
                    while ((data[++position] & 128) != 0);
                }
                position++;
                Asn1Tag asn1Tag = (Asn1Tag)EditComponent(data, start, position - start);
                if (constructed)
                {
                    // Clearing the constructed flag lets a constructed sequence or set match its
                    // plain tag below; the constructed variable still holds the original bit.
                    asn1Tag &= ~Asn1Tag.ConstructedData;
                }
                int contentLength = ReadContentLength(data, ref position, end);
                int contentStart = position;
                position += contentLength;
                switch (asn1Tag)
                {
                    case Asn1Tag.Sequence:
                        {
                            var asn1Sequence = new Asn1Sequence();
                            items.Add(asn1Sequence);
                            if (constructed)
                            {
                                ConnectionScope.ClearPlugin(data, contentStart, contentLength, asn1Sequence.ListOutline);
                            }
                            break;
                        }
                    case Asn1Tag.Set:
                        {
                            var asn1Set = new Asn1Set();
                            items.Add(asn1Set);
                            if (constructed)
                            {
                                ConnectionScope.ClearPlugin(data, contentStart, contentLength, asn1Set.ListOutline);
                            }
                            break;
                        }
                    default:
                        {
                            // Constructed elements with all ContextSpecificFlag bits set become
                            // context-specific containers numbered by the tag's low four bits (a
                            // tag byte of 0xA3 gives 3).
                            if (constructed && (asn1Tag & Asn1Tag.ContextSpecificFlag) == Asn1Tag.ContextSpecificFlag)
                            {
                                var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence((int)asn1Tag & 15, true);
                                items.Add(asn1ContextSpecificSequence);
                                ConnectionScope.ClearPlugin(data, contentStart, contentLength, asn1ContextSpecificSequence.ListOutline);
                                break;
                            }
                            // Anything else keeps its full encoding, from the tag byte to the end
                            // of its content.
                            var encoded = new byte[position - start];
                            Array.Copy(data, start, encoded, 0, position - start);
                            var asn1EncodedData = new Asn1EncodedData(encoded);
                            items.Add(asn1EncodedData);
                            break;
                        }
                }
                start = position;
            }
        }

        /// <summary>
        /// Converts a SortPane tree into Asn1Object items in order; each new container is itself
        /// passed as the list for its children.
        /// </summary>
        internal static void OpenPackage(List<BitmapEditor> nodes, IList<Asn1Object> items)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                var tag = nodes[i].SearchTemplate;
                // Both are taken from the whole folded tag, so for a multi-byte tag they come from
                // its last byte.
                bool constructed = (tag & 32) != 0;
                var asn1Tag = (Asn1Tag)(tag & 31);
                if (constructed)
                {
                    switch (asn1Tag)
                    {
                        case Asn1Tag.Sequence:
                            {
                                var asn1Sequence = new Asn1Sequence();
                                items.Add(asn1Sequence);
                                ConnectionScope.OpenPackage(nodes[i].EnablePath, asn1Sequence);
                                break;
                            }
                        case Asn1Tag.Set:
                            {
                                var asn1Set = new Asn1Set();
                                items.Add(asn1Set);
                                ConnectionScope.OpenPackage(nodes[i].EnablePath, asn1Set);
                                break;
                            }
                        default:
                            {
                                // Any other constructed tag becomes a context-specific container
                                // built from the full tag value and false, unlike ClearPlugin's
                                // tag number and true.
                                var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(tag, false);
                                items.Add(asn1ContextSpecificSequence);
                                ConnectionScope.OpenPackage(nodes[i].EnablePath, asn1ContextSpecificSequence);
                                break;
                            }
                    }
                }
                else
                {
                    // A primitive with class bits set keeps its raw encoding.
                    switch ((tag & 192) == 0 ? asn1Tag : Asn1Tag.EndOfContent)
                    {
                        // Universal-class primitives are rebuilt as typed objects from the node's
                        // FindContext bytes; tags without a case fall to default.
                        case Asn1Tag.Null:
                            {
                                var asn1Null = new Asn1Null();
                                items.Add(asn1Null);
                                break;
                            }
                        case Asn1Tag.ObjectIdentifier:
                            {
                                var asn1ObjectIdentifier = new Asn1ObjectIdentifier(nodes[i].FindContext);
                                items.Add(asn1ObjectIdentifier);
                                break;
                            }
                        case Asn1Tag.Integer:
                            {
                                var asn1Integer = new Asn1Integer(nodes[i].FindContext);
                                items.Add(asn1Integer);
                                break;
                            }
                        case Asn1Tag.Utf8String:
                            {
                                var asn1Utf8String = new Asn1Utf8String(nodes[i].FindContext);
                                items.Add(asn1Utf8String);
                                break;
                            }
                        case Asn1Tag.IA5String:
                            {
                                var asn1IA5String = new CommandInfo(nodes[i].FindContext);
                                items.Add(asn1IA5String);
                                break;
                            }
                        case Asn1Tag.PrintableString:
                            {
                                var asn1PrintableString = new Asn1PrintableString(nodes[i].FindContext);
                                items.Add(asn1PrintableString);
                                break;
                            }
                        case Asn1Tag.Boolean:
                            {
                                var asn1Boolean = new ToolboxProvider(nodes[i].FindContext);
                                items.Add(asn1Boolean);
                                break;
                            }
                        case Asn1Tag.UtcTime:
                            {
                                var asn1UtcTime = new Asn1UtcTime(nodes[i].FindContext);
                                items.Add(asn1UtcTime);
                                break;
                            }
                        case Asn1Tag.OctetString:
                            {
                                var asn1OctetString = new Asn1OctetString(nodes[i].FindContext);
                                items.Add(asn1OctetString);
                                break;
                            }
                        case Asn1Tag.BitString:
                            {
                                var asn1BitString = new Asn1BitString(nodes[i].FindContext);
                                items.Add(asn1BitString);
                                break;
                            }
                        default:
                            {
                                var asn1EncodedData = new Asn1EncodedData(nodes[i].ClearBitmap);
                                items.Add(asn1EncodedData);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Reads one tag at offset: returns its low five bits, or LongFormTag for a multi-byte tag,
        /// sets constructed from bit 0x20 and nextOffset past the tag.
        /// </summary>
        internal static Asn1Tag FormatActivity(byte[] data, int offset, int length, out int nextOffset, out bool constructed)
        {
            Asn1Tag asn1Tag = Asn1Tag.EndOfContent;
            int start = offset;
            constructed = ((data[offset] & 32) != 0);
            if ((data[offset] & 31) == 31)
            {
                // Skips continuation bytes within offset..offset+length; if they reach the bound,
                // no final byte was found and EndOfContent is returned.
                while (++offset < start + length && (data[offset] & 128) != 0)
                {
                }
                if (offset < start + length)
                {
                    asn1Tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                asn1Tag = (Asn1Tag)(data[offset] & 31);
            }
            nextOffset = ++offset;
            return asn1Tag;
        }

        /// <summary>
        /// Reads a length at offset and sets nextOffset past it: short form returns the low seven
        /// bits, long form one to four big-endian bytes, e.g. 81 C8 gives 200 and nextOffset =
        /// offset + 2.
        /// </summary>
        internal static uint SearchTemplate(byte[] data, int offset, int length, out int nextOffset)
        {
            bool longForm = (data[offset] & 128) != 0;
            int byteCount = data[offset] & 127;
            nextOffset = offset;
            uint value = 0u;
            if (longForm)
            {
                if (byteCount > 4)
                {
                    throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(448671));
                }
                if (byteCount >= length)
                {
                    throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(448722));
                }
                for (int i = 1; i <= byteCount; i++)
                {
                    value = (value << 8 | data[offset + i]);
                }
                nextOffset += byteCount;
            }
            else
            {
                value = (uint)byteCount;
            }
            nextOffset++;
            return value;
        }
    }
}
