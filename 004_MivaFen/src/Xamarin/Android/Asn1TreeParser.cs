using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Provides asn1 parsing services.
    /// </summary>
    internal class Asn1TreeParser
    {
        /// <summary>
        /// Parses encoded asn1 data into a tree of nodes.
        /// </summary>
        /// <param name="data">Encoded asn1 data.</param>
        /// <param name="maxDepth">Maximum nesting depth to parse.</param>
        /// <returns>Parsed root nodes.</returns>
        internal static System.Collections.Generic.List<Asn1RootNode> ParseNodes(byte[] data, int maxDepth)
        {
            System.Collections.Generic.List<Asn1RootNode> rootNodes = new System.Collections.Generic.List<Asn1RootNode>();
            Asn1TreeParser.ParseNodes(data, rootNodes, 0, maxDepth);
            return rootNodes;
        }

        /// <summary>
        /// Parses encoded asn1 data into a tree of nodes.
        /// </summary>
        /// <param name="data">Encoded asn1 data.</param>
        /// <param name="parentNodes">Parent node list.</param>
        /// <param name="depth">Current nesting depth.</param>
        /// <param name="limit">Maximum nesting depth.</param>
        private static void ParseNodes(byte[] data, System.Collections.Generic.List<Asn1RootNode> parentNodes, int depth, int limit)
        {
            // Nesting at or below the limit is not parsed, so a constructed node at the last
            // allowed level keeps an empty ListNodes list.
            if (depth >= limit) { return; }
            int dataIndex = 0;
            int tagStart = 0;
            while (dataIndex < data.Length)
            {
                // Bit 0x20 marks a constructed element. Low five bits all set mean the tag number
                // continues in the following bytes.
                bool isCons = (data[dataIndex] & 0x20) != 0;
                bool isLongForm = (data[dataIndex] & 0x1f) == 0x1f;
                if (isLongForm)
                {
                    // Skips the follow-on tag bytes. Each byte with the high bit set is followed
                    // by another, and the last tag byte has that bit clear.
                    do { dataIndex++; } while ((data[dataIndex] & 0x80) != 0);
                }
                dataIndex++;
                // All tag bytes, including the first, are folded into one integer. For example,
                // 0x30 gives 0x30, and 0x9F 0x21 gives 0x9F21.
                int asn1Tag = Asn1TreeParser.ReadBigEndian(data, tagStart, dataIndex - tagStart);
                // A zero tag byte ends this level, and any bytes after it are not parsed.
                if (asn1Tag == 0) { return; }
                // Throws unless the whole value fits before the end of this data block.
                int valLen = Asn1TreeParser.ReadValueLength(data, ref dataIndex, data.Length);
                dataIndex = dataIndex + valLen;
                // dataPart holds the header and the value together. For 30 03 02 01 05, valLen is
                // 3, the header size passed on is 2, and dataPart has 5 bytes.
                byte[] dataPart = new byte[dataIndex - tagStart];
                System.Array.Copy(data, tagStart, dataPart, 0, dataIndex - tagStart);
                Asn1RootNode rootNode = new Asn1RootNode(asn1Tag, valLen, dataIndex - valLen - tagStart, dataPart);
                parentNodes.Add(rootNode);
                if (isCons)
                {
                    // Children are parsed from the node's Data one level deeper and added to this
                    // node's own list.
                    Asn1TreeParser.ParseNodes(rootNode.Data, rootNode.ListNodes, depth + 1, limit);
                }
                // The next sibling starts right after this value.
                tagStart = dataIndex;
            }
        }

        /// <summary>
        /// Calculates big endian representation of data.
        /// </summary>
        /// <param name="data">Encoded data.</param>
        /// <param name="index">Index where convertation starts.</param>
        /// <param name="length">Count of bytes.</param>
        /// <returns>Integer.</returns>
        private static int ReadBigEndian(byte[] data, int index, int length)
        {
            int ret = 0;
            for (int i = 0; i < length; i++)
            {
                // Bytes are read most significant first. For example, 0x01 0x00 gives 256.
                ret = (ret << 8) | data[index + i];
            }
            return ret;
        }

        /// <summary>
        /// Reads a length field and checks that the value fits into the data.
        /// </summary>
        /// <param name="data">Encoded data.</param>
        /// <param name="index">Index of the length field; moved right after it.</param>
        /// <param name="end">Index where the enclosing data ends.</param>
        /// <returns>Length of the value in bytes.</returns>
        private static int ReadValueLength(byte[] data, ref int index, int end)
        {
            // end is clamped to the array, so a caller bound past the data cannot cause an
            // out-of-range read.
            int limit = Math.Min(end, data.Length);
            if (index < 0 || index >= limit)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(141783));
            }
            bool isLong = (data[index] & 0x80) != 0;
            int valLen;
            if (isLong)
            {
                // In the long form the low bits give how many length bytes follow. For example,
                // 0x82 0x01 0x00 means 2 bytes, a length of 256, and index moves on by 3.
                int count = data[index] & 0x1f;
                // More than four length bytes cannot fit in an int.
                if (count > 4)
                {
                    throw new ArgumentOutOfRangeException(ResourceStrings.GetString(141732));
                }
                else if (count >= limit - index)
                {
                    throw new ArgumentOutOfRangeException(ResourceStrings.GetString(141783));
                }
                valLen = Asn1TreeParser.ReadBigEndian(data, index + 1, count);
                index = index + count + 1;
            }
            else
            {
                // In the short form the byte itself is the length, from 0 to 127.
                valLen = data[index];
                index = index + 1;
            }
            // A four-byte length with its top bit set reads as negative and is rejected here, as
            // is any value running past limit.
            if (valLen < 0 || valLen > limit - index)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(141783));
            }
            return valLen;
        }

        /// <summary>
        /// Parses asn1 objects.
        /// </summary>
        /// <param name="data">The asn1 data.</param>
        /// <returns>The parsed asn1 objects.</returns>
        internal static System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> ParseObjects(byte[] data)
        {
            System.Collections.Generic.List<Asn1Object> objList = new System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object>();
            Asn1TreeParser.ParseObjects(data, 0, data.Length, objList);
            return objList;
        }

        /// <summary>
        /// Parses asn1 objects.
        /// </summary>
        /// <param name="data">The asn1 data.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="length">The length.</param>
        /// <param name="objects">The asn1 objects.</param>
        internal static void ParseObjects(byte[] data, int startIndex, int length, System.Collections.Generic.List<MivaFen.DigitalSignatures.Asn1.Asn1Object> objects)
        {
            int start = startIndex;
            int tagStart = startIndex;
            // Walks the elements lying in startIndex up to startIndex + length.
            while (start < (startIndex + length))
            {
                bool constructed = (data[start] & 0x20) != 0x0;
                bool isLongForm = (data[start] & 0x1f) == 0x1f;

                // read tag type

                if (isLongForm)
                {
                    do { start++; } while ((data[start] & 0x80) != 0x0);
                }

                start++;
                Asn1Tag tag = (Asn1Tag)Asn1TreeParser.ReadBigEndian(data, tagStart, start - tagStart);

                // The constructed bit is cleared so that constructed sequences and sets compare
                // equal to their Asn1Tag values. The flag itself is kept in constructed.
                if (constructed) { tag &= (Asn1Tag)(~0x20); }

                // read length

                int valLen = Asn1TreeParser.ReadValueLength(data, ref start, startIndex + length);
                int valStart = start;
                start = start + valLen;

                switch (tag)
                {
                    case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Sequence:
                        {
                            Asn1Sequence seq = new Asn1Sequence();
                            objects.Add(seq);
                            // A sequence that is not marked constructed is added with no children.
                            if (constructed) { Asn1TreeParser.ParseObjects(data, valStart, valLen, seq.Children); }
                            break;
                        }
                    case MivaFen.DigitalSignatures.Asn1.Asn1Tag.Set:
                        {
                            Asn1Set set = new Asn1Set();
                            objects.Add(set);
                            if (constructed) { Asn1TreeParser.ParseObjects(data, valStart, valLen, set.Children); }
                            break;
                        }
                    default:
                        {
                            // Handle constructed type first.

                            if (constructed && (tag & (Asn1Tag)0x80) == (Asn1Tag)0x80)
                            {
                                int ctxTag = ((int)tag & 0x0f);
                                Asn1ContextSpecificSequence ctxSeq = new Asn1ContextSpecificSequence(ctxTag, true);
                                objects.Add(ctxSeq);
                                Asn1TreeParser.ParseObjects(data, valStart, valLen, ctxSeq.Children);
                            }
                            else
                            {
                                // Any other element keeps its full encoding, covering tag, length
                                // and value.
                                byte[] octets = new byte[start - tagStart];
                                System.Array.Copy(data, tagStart, octets, 0, start - tagStart);
                                Asn1EncodedData asn1Data = new Asn1EncodedData(octets);
                                objects.Add(asn1Data);
                            }

                            break;
                        }
                }

                // The next element starts right after this value.
                tagStart = start;
            }
        }

        /// <summary>
        /// Creates asn1 objects from parsed nodes.
        /// </summary>
        /// <param name="rootNodes">Nodes.</param>
        /// <param name="objects">The created asn1 objects.</param>
        internal static void CreateObjects(System.Collections.Generic.List<Asn1RootNode> rootNodes, System.Collections.Generic.IList<Asn1Object> objects)
        {
            for (int i = 0; i < rootNodes.Count; i++)
            {
                int tag = rootNodes[i].Tag;
                // For a constructed element only the low five bits choose the type, so class bits
                // are ignored there. A primitive element is matched by its whole tag, so only
                // universal ones match the listed types.
                bool constructed = (tag & 0x20) != 0;
                Asn1Tag t = (Asn1Tag)(tag & (int)0x1f);

                if (constructed)
                {
                    switch (t)
                    {
                        case Asn1Tag.Sequence:
                            {
                                Asn1Sequence seq = new Asn1Sequence();
                                objects.Add(seq);
                                Asn1TreeParser.CreateObjects(rootNodes[i].ListNodes, seq.Children);
                                break;
                            }
                        case Asn1Tag.Set:
                            {
                                Asn1Set set = new Asn1Set();
                                objects.Add(set);
                                Asn1TreeParser.CreateObjects(rootNodes[i].ListNodes, set.Children);
                                break;
                            }
                        default:
                            {
                                // The full tag and false are passed here, while ParseObjects
                                // passes only the low four bits and true.
                                Asn1ContextSpecificSequence ctxSeq = new Asn1ContextSpecificSequence(tag, false);
                                objects.Add(ctxSeq);
                                Asn1TreeParser.CreateObjects(rootNodes[i].ListNodes, ctxSeq.Children);

                                break;
                            }
                    }
                }
                else
                {
                    switch ((Asn1Tag)tag)
                    {
                        case Asn1Tag.Null:
                            {
                                Asn1Null asn1Null = new Asn1Null();
                                objects.Add(asn1Null);
                                break;
                            }
                        case Asn1Tag.ObjectIdentifier:
                            {
                                Asn1ObjectIdentifier oid = new Asn1ObjectIdentifier(rootNodes[i].Data);
                                objects.Add(oid);
                                break;
                            }
                        case Asn1Tag.Integer:
                            {
                                Asn1Integer intValue = new Asn1Integer(rootNodes[i].Data);
                                objects.Add(intValue);
                                break;
                            }
                        case Asn1Tag.Utf8String:
                            {
                                Asn1Utf8String utf8String = new Asn1Utf8String(rootNodes[i].Data);
                                objects.Add(utf8String);

                                break;
                            }
                        case Asn1Tag.IA5String:
                            {
                                Asn1IA5String ia5String = new Asn1IA5String(rootNodes[i].Data);
                                objects.Add(ia5String);
                                break;
                            }
                        case Asn1Tag.PrintableString:
                            {
                                Asn1PrintableString printableString = new Asn1PrintableString(rootNodes[i].Data);
                                objects.Add(printableString);
                                break;
                            }
                        case Asn1Tag.Boolean:
                            {
                                Asn1Boolean asnBool = new Asn1Boolean(rootNodes[i].Data);
                                objects.Add(asnBool);
                                break;
                            }
                        case Asn1Tag.UtcTime:
                            {
                                Asn1UtcTime utcTime = new Asn1UtcTime(rootNodes[i].Data);
                                objects.Add(utcTime);
                                break;
                            }
                        case Asn1Tag.OctetString:
                            {
                                Asn1OctetString octetString = new Asn1OctetString(rootNodes[i].Data);
                                objects.Add(octetString);
                                break;
                            }
                        case Asn1Tag.BitString:
                            {
                                Asn1BitString bitString = new Asn1BitString(rootNodes[i].Data);
                                objects.Add(bitString);
                                break;
                            }
                        default:
                            {
                                // Primitive types not listed above keep their complete encoding,
                                // including the header.
                                Asn1EncodedData data = new Asn1EncodedData(rootNodes[i].EncodedData);
                                objects.Add(data);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Parses asn1 node tag.
        /// </summary>
        /// <param name="data">The asn1 node data.</param>
        /// <param name="index">The index in data of tag start.</param>
        /// <param name="length">The length of data in bytes.</param>
        /// <param name="tagSize">The index in data right after the tag.</param>
        /// <param name="constructed">Indicates if the asn1 node is constructed.</param>
        /// <returns>The asn1 node tag.</returns>
        internal static Asn1Tag ParseTag(byte[] data, int index, int length, out int tagSize, out bool constructed)
        {
            Asn1Tag asn1NodeTag = Asn1Tag.EndOfContent;
            int startIndex = index;
            constructed = (data[index] & 0x20) != 0;
            bool longForm = (data[index] & 0x1f) == 0x1f;
            if (longForm)
            {
                // Stops at the end of the given range. If the tag bytes run out, the result stays
                // EndOfContent.
                do { index++; } while ((index < (startIndex + length)) && ((data[index] & 0x80) != 0));
                // A long-form tag is reported only as LongFormTag, and its number is not returned.
                if (index < (startIndex + length)) { asn1NodeTag = Asn1Tag.LongFormTag; }
            }
            else
            {
                asn1NodeTag = (Asn1Tag)(data[index] & 0x1f);
            }
            // tagSize receives the index just past the tag, which equals the tag size only when
            // index starts at 0.
            tagSize = index = index + 1;
            return asn1NodeTag;
        }


        /// <summary>
        /// Parses asn1 node length.
        /// </summary>
        /// <param name="data">The data provides node length.</param>
        /// <param name="index">The index in data indicates node length start.</param>
        /// <param name="length">The length of data.</param>
        /// <param name="valSize">The index in data right after the length field.</param>
        /// <returns>The value is total length in bytes.</returns>
        internal static uint ParseLength(byte[] data, int index, int length, out int valSize)
        {
            bool isLong = (data[index] & 0x80) != 0;
            // The low seven bits are the byte count in the long form and the length itself in the
            // short form.
            int valLen = (data[index] & 0x7f);
            valSize = index;
            uint totalLength = 0;
            if (isLong)
            {
                if (valLen > 4)
                {
                    throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(141732));
                }
                else if (valLen >= length)
                {
                    throw new ArgumentOutOfRangeException(ResourceStrings.GetString(141783));
                }

                // Built as uint, so a four-byte length with the top bit set stays positive. For
                // example, 0x82 0x01 0x00 gives 256.
                for (int i = 1; i <= valLen; i++) { totalLength = (totalLength << 8) | data[index + i]; }

                valSize = valSize + valLen;
            }
            else
            {
                totalLength = (uint)valLen;
            }

            // valSize ends as the index just past the length field. Starting at index 1 with 0x82,
            // it becomes 4.
            valSize = valSize + 1;
            return totalLength;
        }
    }
}
