/*
 * Reads tag-length-value bytes in ASN.1 identifier format and builds Asn1Object trees from them.
 * ParseNodes walks a buffer into a tree of ImageLayout nodes, recursing into constructed elements
 * up to a depth limit. CreateObjects later turns such a node tree into typed Asn1 objects,
 * choosing the class by tag. ParseAsn1 does both jobs in one pass over a byte range: it creates
 * sequences, sets and context-specific containers directly and keeps every other element as its
 * raw encoded bytes. Both parsers use GetBytesValue for big-endian tag and length fields, and both
 * stop silently at the first malformed header, keeping the elements already added.
 */
using System;
using System.Collections.Generic;

using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Android;

#pragma warning disable 3021,1591

/// <summary>
/// AssistantDictionary
/// </summary>
internal class AssistantDictionary
{
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public AssistantDictionary()
    {

    }

    #endregion

    #region Methods

    /// <summary>
    /// AssistantDictionary.ParseNodes
    /// </summary>
    /// <param name="rawData">rawData</param>
    /// <param name="length">length</param>
    /// <returns></returns>
    internal static List<ImageLayout> ParseNodes(byte[] rawData, int length)
    {     
        List<ImageLayout> results = new List<ImageLayout>();

        // Starts at depth 0, and the second argument is only ever compared with the depth. It
        // therefore caps how many levels of constructed elements are expanded, not how many bytes
        // are read: with 1, only top-level nodes are produced.
        ParseNodes(rawData, results, 0, length);

        return results;
    }

    /// <summary>
    /// AssistantDictionary.ParseNodes
    /// </summary>
    /// <param name="rawData">rawData</param>
    /// <param name="nodes">nodes</param>
    /// <param name="depth">depth</param>
    /// <param name="length">length</param>
    private static void ParseNodes(byte[] rawData, List<ImageLayout> nodes, int depth, int length)
    {      
        // At the depth limit the list stays empty, although the parent node has already been added
        // with all of its bytes.
        if (depth >= length)
        {
            return;
        }

        // Each call parses its own array from offset 0. lastIndex marks where the current element
        // began, so the whole element can be copied once its end is known.
        int index = 0;
        int lastIndex = 0;

        while (index < rawData.Length)
        {
            bool isConstructed = (rawData[index] & 0x20) != 0;
            // Bit 0x20 marks a constructed element. Low five bits all set mean the tag number
            // continues in the following bytes.
            bool isTagExtended = (rawData[index] & 0x1F) == 0x1F;

            if (isTagExtended)
            {
                // Skips long-form tag bytes: each byte with the high bit set is followed by
                // another, and the first byte with it clear ends the tag. Running off the buffer
                // abandons the parse.
                do
                {
                    if (++index >= rawData.Length)
                    {
                        return;
                    }
                }
                while ((rawData[index] & 0x80) != 0);
            }

            index += 1;

            // The tag is the full identifier read big-endian, with class and constructed bits
            // kept. 0x30 gives 48, and 0x1F 0x81 0x01 gives 0x1F8101.
            int tagNumber = GetBytesValue(rawData, lastIndex, index - lastIndex);

            // A zero tag ends this level, so trailing zero bytes never become nodes.
            if (tagNumber == 0)
            {
                return;
            }

            if (index >= rawData.Length)
            {
                return;
            }

            // With the high bit set, the low bits count the following length bytes; otherwise this
            // byte is the length itself.
            bool isLengthExtended = (rawData[index] & 0x80) != 0;
            int lengthByteCount = rawData[index] & 0x1F;

            // Rejects more than four length bytes, which cannot fit an int, and counts that would
            // reach past the buffer.
            if (isLengthExtended && (lengthByteCount > 4 || lengthByteCount >= rawData.Length - index))
            {
                return;
            }

            // For example, 0x82 0x01 0x2C reads two bytes giving 300, and index then moves three
            // bytes to the content. A lone 0x05 gives 5 and moves one byte.
            int lenght = isLengthExtended ?
                         GetBytesValue(rawData, index + 1, lengthByteCount) : rawData[index];
           
            index = isLengthExtended ?
                    index + lengthByteCount + 1 : index + 1;

            // Four length bytes can come out negative through GetBytesValue, and content can run
            // past the buffer; either case stops the parse.
            if (lenght < 0 || lenght > rawData.Length - index)
            {
                return;
            }

            index += lenght;

            // value holds the complete element, with identifier and length bytes included, not
            // just the content.
            byte[] value = new byte[index - lastIndex];

            Array.Copy(rawData, lastIndex, value, 0, (index - lastIndex));

            // The third argument is the header size. For an element at offset 0 with a two-byte
            // header and 5 content bytes, index is 7, so 7 - 5 - 0 gives 2.
            ImageLayout node = new ImageLayout(tagNumber, lenght, index - lenght - lastIndex, value);
            nodes.Add(node);

            if (isConstructed)
            {
                // Children are parsed from the node's InsertResource bytes into its QuotePath
                // list, one level deeper, with offsets counted from the start of that array.
                ParseNodes(node.InsertResource, node.QuotePath, depth + 1, length);
            }

            lastIndex = index;
        }
    }

    /// <summary>
    /// AssistantDictionary.GetBytesValue
    /// </summary>
    /// <param name="rawData"></param>
    /// <param name="index"></param>
    /// <param name="byteCount"></param>
    internal static int GetBytesValue(byte[] rawData, int index, int byteCount)
    {     
        // Accumulates bytes big-endian, so {0x01, 0x2C} gives 300. A count of zero gives 0. With
        // four bytes, a first byte of 0x80 or more makes the result negative, and any bytes beyond
        // four shift the earlier ones out.
        int value = 0;

        for (int i = 0; i < byteCount; i++)
        {
            value <<= 8;
            value |= rawData[index + i];
        }

        return value;
    }

    /// <summary>
    /// AssistantDictionary.ParseAsn1
    /// </summary>
    /// <param name="rawData">rawData</param>
    /// <returns></returns>
    internal static List<Asn1Object> ParseAsn1(byte[] rawData)
    {
        List<Asn1Object> results = new List<Asn1Object>();

        // Parses the whole buffer as one range. Malformed input yields only the objects read
        // before the error.
        ParseAsn1(rawData, 0, rawData.Length, results);

        return results;
    }

    /// <summary>
    /// AssistantDictionary.ParseAsn1
    /// </summary>
    /// <param name="rawData"></param>
    /// <param name="begin"></param>
    /// <param name="length"></param>
    /// <param name="parentObjects"></param>
    internal static void ParseAsn1(byte[] rawData, int begin, int length, List<Asn1Object> parentObjects)
    {
        int index = begin;
        int lastIndex = begin;

        // An invalid range produces nothing. The comparison is written as a subtraction, so begin
        // + length is never computed before it has been checked.
        if (begin < 0 || length < 0 || length > rawData.Length - begin)
        {
            return;
        }

        // All checks below use end rather than the array length, so a nested call never reads past
        // its parent's content.
        int end = begin + length;

        while (index < end)
        {           
            bool isConstructed = (rawData[index] & 0x20) != 0;
            bool isTagExtended = (rawData[index] & 0x1F) == 0x1F;

            if (isTagExtended)
            {
                do
                {
                    if (++index >= end)
                    {
                        return;
                    }
                }
                while ((rawData[index] & 0x80) != 0);
            }

            index++;

            // A length byte must remain inside the range. There is no zero-tag stop here, unlike
            // ParseNodes.
            if (index >= end)
            {
                return;
            }

            Asn1Tag tag = (Asn1Tag)GetBytesValue(rawData, lastIndex, index - lastIndex);

            // Clearing the constructed bit lets one case match both forms: 0x30 becomes 0x10, and
            // 0x31 becomes 0x11.
            if (isConstructed)
            {
                tag = (Asn1Tag)((int)tag & ~0x20);
            }

            bool isLengthExtended = (rawData[index] & 0x80) != 0;
            int lengthByteCount = rawData[index] & 0x1F;

            if (isLengthExtended && (lengthByteCount > 4 || lengthByteCount >= end - index))
            {
                return;
            }

            int dataLength = isLengthExtended ?
                             GetBytesValue(rawData, index + 1, lengthByteCount) : rawData[index];

            index = isLengthExtended ?
                    index + lengthByteCount + 1 : index + 1;

            if (dataLength < 0 || dataLength > end - index)
            {
                return;
            }

            // dataIndex and dataLength cover only the content; index moves on to the next element.
            int dataIndex = index;

            index += dataLength;          

            switch (tag)
            {
                // A sequence or set is added even in primitive form, but it stays empty because
                // its content is parsed only when the constructed bit was set.
                case Asn1Tag.Sequence:
                    Asn1Sequence sequence = new Asn1Sequence();
                    parentObjects.Add(sequence);

                    if (isConstructed)
                    {
                        ParseAsn1(rawData, dataIndex, dataLength, sequence.CopyResource);
                    }

                    break;
                case Asn1Tag.Set:
                    Asn1Set set = new Asn1Set();
                    parentObjects.Add(set);

                    if (isConstructed)
                    {
                        ParseAsn1(rawData, dataIndex, dataLength, set.CopyResource);
                    }

                    break;
                default:

                    // Bit 0x80 is set for context-specific and private class tags. 0xA0 arrives
                    // here as 0x80 and gives type 0; 0xA3 gives type 3 from the low four bits.
                    if (isConstructed && ((int)tag & 0x80) == 0x80)
                    {
                        int contextSpecificType = (int)tag & 0x0F;
                        Asn1ContextSpecificSequence contextSpecificSequence = new Asn1ContextSpecificSequence(contextSpecificType, true);
                        parentObjects.Add(contextSpecificSequence);

                        ParseAsn1(rawData, dataIndex, dataLength, contextSpecificSequence.CopyResource);
                    }
                    else
                    {
                        // Every other element keeps its full encoding from lastIndex to index,
                        // header included.
                        byte[] encodedData = new byte[index - lastIndex];
                        Array.Copy(rawData, lastIndex, encodedData, 0, (index - lastIndex));

                        Asn1EncodedData asn1Data = new Asn1EncodedData(encodedData);
                        parentObjects.Add(asn1Data);
                    }

                    break;
            }

            lastIndex = index;
        }
    }

    /// <summary>
    /// AssistantDictionary.CreateObjects
    /// </summary>
    /// <param name="nodes"></param>
    /// <param name="parentObjects"></param>
    internal static void CreateObjects(List<ImageLayout> nodes, IList<Asn1Object> parentObjects)
    {
        // Adds one object per node, in order. Each container is passed back in as the parent list
        // for its children, so the output mirrors the node tree.
        for (int i = 0; i < nodes.Count; i++)
        {
            int tag = (int)nodes[i].OpenBitmap;

            bool isConstructed = (tag & 0x20) != 0;
            // A constructed node is typed by the low five bits of its tag. A primitive node is
            // matched by its whole tag, so only single-byte universal tags match the listed
            // types and the others fall through to the default case.
            Asn1Tag nominalTag = (Asn1Tag)(tag & 0x1F);

            if (isConstructed)
            {
                switch (nominalTag)
                {
                    case Asn1Tag.Sequence:
                        Asn1Sequence sequence = new Asn1Sequence();
                        parentObjects.Add(sequence);

                        AssistantDictionary.CreateObjects(nodes[i].QuotePath, sequence);
                        break;
                    case Asn1Tag.Set:
                        Asn1Set set = new Asn1Set();
                        parentObjects.Add(set);

                        AssistantDictionary.CreateObjects(nodes[i].QuotePath, set);
                        break;
                    default:
                        // Here the whole tag and false are passed, whereas ParseAsn1 passes only
                        // the low four tag bits and true.
                        Asn1ContextSpecificSequence contextSpecific = new Asn1ContextSpecificSequence(tag, false);
                        parentObjects.Add(contextSpecific);

                        AssistantDictionary.CreateObjects(nodes[i].QuotePath, contextSpecific);
                        break;
                }

                // Constructed nodes never reach the primitive switch below.
                continue;
            }

            switch ((Asn1Tag)tag)
            {
                case Asn1Tag.Null:
                    Asn1Null asn1Null = new Asn1Null();
                    parentObjects.Add(asn1Null);
                    break;
                case Asn1Tag.ObjectIdentifier:
                    Asn1ObjectIdentifier objectIdentifier = new Asn1ObjectIdentifier(nodes[i].InsertResource);
                    parentObjects.Add(objectIdentifier);
                    break;
                case Asn1Tag.Integer:
                    Asn1Integer asn1Integer = new Asn1Integer(nodes[i].InsertResource);
                    parentObjects.Add(asn1Integer);
                    break;
                case Asn1Tag.Utf8String:
                    Asn1Utf8String utf8Stirng = new Asn1Utf8String(nodes[i].InsertResource);
                    parentObjects.Add(utf8Stirng);
                    break;
                case Asn1Tag.IA5String:
                    FormDesigner ia5String = new FormDesigner(nodes[i].InsertResource);
                    parentObjects.Add(ia5String);
                    break;
                case Asn1Tag.PrintableString:
                    Asn1PrintableString printableString = new Asn1PrintableString(nodes[i].InsertResource);
                    parentObjects.Add(printableString);
                    break;
                case Asn1Tag.Boolean:
                    ActionContext asn1Boolean = new ActionContext(nodes[i].InsertResource);
                    parentObjects.Add(asn1Boolean);
                    break;
                case Asn1Tag.UtcTime:
                    Asn1UtcTime asn1UtcTime = new Asn1UtcTime(nodes[i].InsertResource);
                    parentObjects.Add(asn1UtcTime);
                    break;
                case Asn1Tag.OctetString:
                    Asn1OctetString octetString = new Asn1OctetString(nodes[i].InsertResource);
                    parentObjects.Add(octetString);
                    break;
                case Asn1Tag.BitString:
                    Asn1BitString asn1BitString = new Asn1BitString(nodes[i].InsertResource);
                    parentObjects.Add(asn1BitString);
                    break;
                default:
                    // Primitive tags not listed above keep the node's DeleteAction bytes as
                    // encoded data.
                    Asn1EncodedData asn1Data = new Asn1EncodedData(nodes[i].DeleteAction);
                    parentObjects.Add(asn1Data);
                    break;
            }
        }
    }

    #endregion
}
