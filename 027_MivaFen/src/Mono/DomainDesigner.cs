/*
 * Parses DER bytes into ASN.1 objects by two routes. BatchBuildTeltanex builds an AspectTree node
 * list up to a depth limit, which DeployDatabase then turns into typed objects such as integers,
 * strings and times. Register walks the bytes directly, keeping only sequences, sets and
 * context-specific containers as objects, and stores every other element as raw encoded bytes.
 * Both walkers share ReadContentLength and ReadInteger. AddOutline and ListPage each read a single
 * tag or length header for callers that step through the bytes themselves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Mono
{
    internal class DomainDesigner
    {
        public DomainDesigner()
        {
        }

        /// <summary>
        /// maxDepth counts nesting levels: 1 reads only the top-level elements, and 0 or less
        /// returns an empty list.
        /// </summary>
        internal static List<AspectTree> BatchBuildTeltanex(byte[] data, int maxDepth)
        {
            List<AspectTree> nodes = new List<AspectTree>();
            DomainDesigner.BuildNodes(data, nodes, 0, maxDepth);
            return nodes;
        }
        /// <summary>
        /// Walks one level of concatenated elements; start marks the first byte of the current
        /// element, and position moves through its tag, length and contents.
        /// </summary>
        private static void BuildNodes(byte[] data, List<AspectTree> nodes, int depth, int maxDepth)
        {
            if (depth >= maxDepth)
            {
                return;
            }
            int position = 0;
            int start = 0;
            while (position < data.Length)
            {
                // Bit 32 of the first tag byte marks a constructed element whose contents are
                // themselves elements.
                bool constructed = (data[position] & 32) != 0;
                // Low five bits all set mean the tag continues in the following bytes. Each
                // continuation byte has bit 128 set except the last, and the loop stops on that
                // last byte.
                if ((data[position] & 31) == 31)
                {
                    do
                    {
                        position++;
                    }
                    while (position < data.Length && (data[position] & 128) != 0);
                }
                position++;
                // A tag that runs past the end of the data is rejected.
                if (position > data.Length)
                {
                    throw new ArgumentOutOfRangeException("data");
                }
                // tagValue packs every tag byte big-endian: a one-byte tag 0x30 gives 48, and a
                // two-byte tag gives a value above 255.
                int tagValue = ReadInteger(data, start, position - start);
                // A zero tag ends this level and any remaining bytes are ignored.
                if (tagValue == 0)
                {
                    return;
                }
                int contentLength = DomainDesigner.ReadContentLength(data, ref position, data.Length);
                // position now points past the contents, so position - start is the full element
                // size and position - contentLength - start is the header size.
                position += contentLength;
                byte[] encoded = new byte[position - start];
                Array.Copy(data, start, encoded, 0, position - start);
                // Example: bytes 30 03 02 01 05 give tag 48, content length 3, header size 2, and
                // all five bytes as the encoding.
                AspectTree node = new AspectTree(tagValue, contentLength, position - contentLength - start, encoded);
                nodes.Add(node);
                if (constructed)
                {
                    // Constructed elements are parsed again, one level deeper, from the node's
                    // DisposeMethod bytes into its SelectTreeNode list.
                    DomainDesigner.BuildNodes(node.DisposeMethod, node.SelectTreeNode, depth + 1, maxDepth);
                }
                start = position;
            }
        }

        /// <summary>
        /// Reads a definite-length header at position and moves position past it; end bounds both
        /// the header and the content that follows.
        /// </summary>
        private static int ReadContentLength(byte[] data, ref int position, int end)
        {
            if (position >= end)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // Bit 128 selects long form, where the low five bits give how many length bytes
            // follow; otherwise the byte itself is the length, 0 to 127.
            bool longLength = (data[position] & 128) != 0;
            int lengthByteCount = data[position] & 31;
            int contentLength;
            if (longLength)
            {
                // More than four length bytes cannot fit an int, and the length bytes must lie
                // before end.
                if (lengthByteCount > 4 || lengthByteCount >= end - position)
                {
                    throw new ArgumentOutOfRangeException("data");
                }
                // Example: 82 01 00 gives a count of 2 and a length of 256, and position advances
                // by 3.
                contentLength = DomainDesigner.ReadInteger(data, position + 1, lengthByteCount);
                position += lengthByteCount + 1;
            }
            else
            {
                contentLength = data[position];
                position++;
            }
            // Rejects a negative result, which a four-byte length with its top bit set produces,
            // and contents longer than the bytes left.
            if (contentLength < 0 || contentLength > end - position)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return contentLength;
        }

        /// <summary>
        /// Big-endian unsigned read of count bytes: [0x01, 0x00] gives 256, and a count of 0 gives
        /// 0.
        /// </summary>
        private static int ReadInteger(byte[] data, int offset, int count)
        {
            int result = 0;
            for (int i = 0; i < count; i++)
            {
                result = ((result << 8) | data[offset + i]);
            }
            return result;
        }

        /// <summary>
        /// Parses the whole array as a list of top-level elements; nested containers are filled in
        /// place by recursion.
        /// </summary>
        internal static List<Asn1Object> Register(byte[] data)
        {
            List<Asn1Object> objects = new List<Asn1Object>();
            DomainDesigner.Register(data, 0, data.Length, objects);
            return objects;
        }
        internal static void Register(byte[] data, int offset, int count, List<Asn1Object> objects)
        {
            int start = offset;
            int position = offset;
            int end = offset + count;
            // The range must lie inside data; recursive calls pass ranges taken from a content
            // length that has already been checked.
            if (offset < 0 || count < 0 || end > data.Length)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            try
            {
                // Each nesting level recurses, so deeply nested input could exhaust the stack;
                // this check turns that case into the same ArgumentOutOfRangeException as other
                // malformed data.
                RuntimeHelpers.EnsureSufficientExecutionStack();
            }
            catch (InsufficientExecutionStackException)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            while (position < end)
            {
                bool constructed = (data[position] & 32) != 0;
                if ((data[position] & 31) == 31)
                {
                    do
                    {
                        position++;
                    }
                    while (position < end && (data[position] & 128) != 0);
                }
                position++;
                if (position > end)
                {
                    throw new ArgumentOutOfRangeException("data");
                }
                int tagValue = DomainDesigner.ReadInteger(data, start, position - start);
                if (constructed)
                {
                    // Clearing bit 32 lets a constructed and a primitive encoding of the same tag
                    // reach the same case below.
                    tagValue &= ~32;
                }
                Asn1Tag asn1Tag = (Asn1Tag)tagValue;
                int contentLength = DomainDesigner.ReadContentLength(data, ref position, end);
                int contentStart = position;
                position += contentLength;
                switch (asn1Tag)
                {
                    case Asn1Tag.Sequence:
                        {
                            Asn1Sequence asn1Sequence = new Asn1Sequence();
                            objects.Add(asn1Sequence);
                            // A primitive-encoded sequence or set is added empty, and its contents
                            // are skipped.
                            if (constructed)
                            {
                                DomainDesigner.Register(data, contentStart, contentLength, asn1Sequence.CloneTextFile);
                            }
                            break;
                        }
                    case Asn1Tag.Set:
                        {
                            Asn1Set asn1Set = new Asn1Set();
                            objects.Add(asn1Set);
                            if (constructed)
                            {
                                DomainDesigner.Register(data, contentStart, contentLength, asn1Set.CloneTextFile);
                            }
                            break;
                        }
                    default:
                        {
                            // Constructed with bit 128 set covers the context-specific and private
                            // classes, and the low four bits become the container's number.
                            // Example: tag byte A0 becomes 0x80 after bit 32 is cleared, giving
                            // number 0.
                            if (constructed && (tagValue & 128) == 128)
                            {
                                Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence(tagValue & 15, true);
                                objects.Add(contextSequence);
                                DomainDesigner.Register(data, contentStart, contentLength, contextSequence.CloneTextFile);
                            }
                            else
                            {
                                // Every other element is kept as its complete encoding, header
                                // included.
                                byte[] encoded = new byte[position - start];
                                Array.Copy(data, start, encoded, 0, position - start);
                                Asn1EncodedData item = new Asn1EncodedData(encoded);
                                objects.Add(item);
                            }
                            break;
                        }
                }
                start = position;
            }
        }

        /// <summary>
        /// Converts AspectTree nodes into Asn1Object instances and appends them to objects in node
        /// order. Constructed nodes recurse through their SelectTreeNode lists into the new
        /// container.
        /// </summary>
        internal static void DeployDatabase(List<AspectTree> nodes, IList<Asn1Object> objects)
        {
            int index = 0;
            while (index < nodes.Count)
            {
                int tagValue = nodes[index].ListPage;
                bool constructed = (tagValue & 32) != 0;
                // Only the low five bits choose the case, so class bits are ignored: tag byte 0x82
                // lands on the same case as universal tag 2.
                Asn1Tag asn1Tag = (Asn1Tag)(tagValue & 31);
                if (constructed)
                {
                    switch (asn1Tag)
                    {
                        case Asn1Tag.Sequence:
                            {
                                Asn1Sequence asn1Sequence = new Asn1Sequence();
                                objects.Add(asn1Sequence);
                                DomainDesigner.DeployDatabase(nodes[index].SelectTreeNode, asn1Sequence);
                                break;
                            }
                        case Asn1Tag.Set:
                            {
                                Asn1Set asn1Set = new Asn1Set();
                                objects.Add(asn1Set);
                                DomainDesigner.DeployDatabase(nodes[index].SelectTreeNode, asn1Set);
                                break;
                            }
                        default:
                            {
                                // Any other constructed tag becomes a context-specific sequence
                                // built from the full tag value and false, unlike Register, which
                                // passes the low four bits and true.
                                Asn1ContextSpecificSequence contextSequence = new Asn1ContextSpecificSequence(tagValue, false);
                                objects.Add(contextSequence);
                                DomainDesigner.DeployDatabase(nodes[index].SelectTreeNode, contextSequence);
                                break;
                            }
                    }
                }
                else
                {
                    switch (asn1Tag)
                    {
                        case Asn1Tag.Null:
                            {
                                Asn1Null nullItem = new Asn1Null();
                                objects.Add(nullItem);
                                break;
                            }
                        case Asn1Tag.ObjectIdentifier:
                            {
                                Asn1ObjectIdentifier objectIdentifier = new Asn1ObjectIdentifier(nodes[index].DisposeMethod);
                                objects.Add(objectIdentifier);
                                break;
                            }
                        case Asn1Tag.Integer:
                            {
                                Asn1Integer integerItem = new Asn1Integer(nodes[index].DisposeMethod);
                                objects.Add(integerItem);
                                break;
                            }
                        case Asn1Tag.Utf8String:
                            {
                                Asn1Utf8String utf8String = new Asn1Utf8String(nodes[index].DisposeMethod);
                                objects.Add(utf8String);
                                break;
                            }
                        case Asn1Tag.IA5String:
                            {
                                TreeNodeOptions ia5String = new TreeNodeOptions(nodes[index].DisposeMethod);
                                objects.Add(ia5String);
                                break;
                            }
                        case Asn1Tag.PrintableString:
                            {
                                Asn1PrintableString printableString = new Asn1PrintableString(nodes[index].DisposeMethod);
                                objects.Add(printableString);
                                break;
                            }
                        case Asn1Tag.Boolean:
                            {
                                FileTree booleanItem = new FileTree(nodes[index].DisposeMethod);
                                objects.Add(booleanItem);
                                break;
                            }
                        case Asn1Tag.UtcTime:
                            {
                                Asn1UtcTime utcTime = new Asn1UtcTime(nodes[index].DisposeMethod);
                                objects.Add(utcTime);
                                break;
                            }
                        case Asn1Tag.OctetString:
                            {
                                Asn1OctetString octetString = new Asn1OctetString(nodes[index].DisposeMethod);
                                objects.Add(octetString);
                                break;
                            }
                        case Asn1Tag.BitString:
                            {
                                Asn1BitString bitString = new Asn1BitString(nodes[index].DisposeMethod);
                                objects.Add(bitString);
                                break;
                            }
                        default:
                            {
                                // Unrecognised primitive tags keep the node's DisconnectFile bytes
                                // inside an Asn1EncodedData.
                                Asn1EncodedData encodedData = new Asn1EncodedData(nodes[index].DisconnectFile);
                                objects.Add(encodedData);
                                break;
                            }
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Reads one tag at offset without checking the first byte's bounds. For a single-byte tag
        /// it returns the low five bits, and nextOffset is offset + 1.
        /// </summary>
        internal static Asn1Tag AddOutline(byte[] data, int offset, int count, out int nextOffset, out bool constructed)
        {
            Asn1Tag asn1Tag = Asn1Tag.EndOfContent;
            int start = offset;
            constructed = ((data[offset] & 32) != 0);
            // A multi-byte tag is reported only as LongFormTag. If its continuation bytes run to
            // start + count, EndOfContent is returned instead and nextOffset is start + count + 1.
            if ((data[offset] & 31) == 31)
            {
                do
                {
                    offset++;
                }
                while (offset < start + count && (data[offset] & 128) != 0);
                if (offset < start + count)
                {
                    asn1Tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                asn1Tag = (Asn1Tag)(data[offset] & 31);
            }
            nextOffset = offset + 1;
            return asn1Tag;
        }

        /// <summary>
        /// Reads one length header at offset and returns it unsigned, with nextOffset at the first
        /// content byte. Example: 81 C8 gives 200 with nextOffset = offset + 2, and 05 gives 5 with
        /// nextOffset = offset + 1.
        /// </summary>
        internal static uint ListPage(byte[] data, int offset, int count, out int nextOffset)
        {
            bool longForm = (data[offset] & 128) != 0;
            int lengthByteCount = data[offset] & 31;
            nextOffset = offset;
            uint length = 0u;
            if (longForm)
            {
                // As in ReadContentLength, more than four length bytes are rejected, and the
                // header's lengthByteCount + 1 bytes must fit within count.
                if (lengthByteCount > 4)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(448671));
                }
                if (lengthByteCount >= count)
                {
                    throw new ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(448722));
                }
                for (int i = 1; i <= lengthByteCount; i++)
                {
                    length = ((length << 8) | data[offset + i]);
                }
                nextOffset += lengthByteCount;
            }
            else
            {
                length = data[offset];
            }
            nextOffset++;
            return length;
        }
    }
}
