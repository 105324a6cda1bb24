/*
 * Decodes DER tag-length-value bytes into trees of ASN.1 elements by two routes. ConnectDatabase
 * builds a depth-limited tree of ActivityQueue entries, each holding a whole element's bytes, and
 * ToggleView can then turn such a tree into typed Asn1Object nodes. EnableClient goes straight
 * from bytes to Asn1Object nodes: it makes containers for sets, sequences and constructed tags
 * with the 0x80 bit, and keeps every other element as raw bytes. All of these share
 * UnregisterClient for big-endian folding and ReadDataLength for bounds-checked lengths.
 * CloseConnection and HideRegistry each read a single tag or length at a given offset and report
 * where the next field starts. Everything is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Uwp
{
    // Summary: Parses DER encoded/TLV data
    internal class CommandList
    {
        /// <summary>
        /// lastData is the nesting limit and parsing starts at depth 0. A limit of 0 returns an
        /// empty list, and a limit of 1 keeps the top-level elements but leaves their child lists
        /// empty.
        /// </summary>
        internal static List<ActivityQueue> ConnectDatabase(byte[] versionID, int lastData)
        {
            List<ActivityQueue> thiTags = new List<ActivityQueue>();
            ConnectDatabase(versionID, thiTags, 0, lastData);
            return thiTags;
        }

        /// <summary>
        /// Walks every element from index 0 to the end of versionID, so callers pass exactly the
        /// bytes to parse rather than an offset. colorInitialized is the current depth and
        /// reasonHeader is the depth limit.
        /// </summary>
        private static void ConnectDatabase(byte[] versionID, List<ActivityQueue> lastData, int colorInitialized, int reasonHeader)
        {
            if (colorInitialized >= reasonHeader)
            {
                return;
            }

            int ii = 0;
            int oldii = 0;
            while (ii < versionID.Length)
            {
                // Bit 0x20 of the first tag byte marks a constructed element, whose content is
                // itself a run of elements.
                bool isConstructed = (versionID[ii] & 0x20) != 0;
                // All five low bits set means a multi-byte tag. Each following byte has 0x80 set
                // while more tag bytes follow, so the loop stops on the first byte with that bit
                // clear, and it throws if the array ends first.
                if ((versionID[ii] & 0x1f) == 0x1f)
                {
                    do
                    {
                        ii++;
                        if (ii >= versionID.Length)
                        {
                            throw new ArgumentOutOfRangeException("Insufficient DER data");
                        }
                    } while ((versionID[ii] & 0x80) != 0);
                }
                ii++;
                // Folds all tag bytes into one number, so 0x30 stays 0x30 and the two bytes 0x9F
                // 0x1F give 0x9F1F.
                int tagValue = UnregisterClient(versionID, oldii, ii - oldii);
                // A zero tag ends this level's walk, so zero bytes stop parsing instead of
                // producing entries.
                if (tagValue == 0)
                {
                    return;
                }
                // Moves ii past the length field and guarantees that the content fits inside the
                // array.
                int dataLength = ReadDataLength(versionID, ref ii, versionID.Length);
                ii += dataLength;
                // Copies tag, length and content together. For 30 03 02 01 05 the length is 3 and
                // ii ends at 5, so data holds all five bytes and the header length passed on is
                // 5-3-0=2.
                byte[] data = new byte[ii - oldii];
                Array.Copy(versionID, oldii, data, 0, ii - oldii);
                var thiTag = new ActivityQueue(tagValue, dataLength, ii - dataLength - oldii, data);
                lastData.Add(thiTag);
                if (isConstructed)
                {
                    // Children are parsed from the bytes ActivityQueue exposes as ExtractResource
                    // into thiTag.Allocate, one level deeper, so the depth limit applies to them.
                    ConnectDatabase(thiTag.ExtractResource, thiTag.Allocate, colorInitialized + 1, reasonHeader);
                }
                oldii = ii;
            }
        }

        /// <summary>
        /// end bounds the current element and is clamped to the array, so a caller's larger bound
        /// cannot read past the data.
        /// </summary>
        private static int ReadDataLength(byte[] versionID, ref int ii, int end)
        {
            end = Math.Min(end, versionID.Length);
            if (ii < 0 || ii >= end)
            {
                throw new ArgumentOutOfRangeException("Insufficient DER data");
            }
            bool longLength = (versionID[ii] & 0x80) != 0;
            // In long form the low five bits count the length bytes that follow. More than four
            // would not fit an int, and all of them must lie before end.
            int numOctets = longLength ? versionID[ii] & 0x1f : 0;
            if (numOctets > 4 || numOctets >= end - ii)
            {
                throw new ArgumentOutOfRangeException("Insufficient DER data");
            }
            // For 82 01 00 there are two length bytes, giving 256, while a short-form byte such as
            // 05 is the length itself. A lone 0x80 has zero length bytes, so its length is 0.
            int dataLength = longLength ? UnregisterClient(versionID, ii + 1, numOctets) : versionID[ii];
            ii = ii + numOctets + 1;
            // A four-byte length with its top bit set folds to a negative int and is rejected
            // here, as is content reaching past end.
            if (dataLength < 0 || dataLength > end - ii)
            {
                throw new ArgumentOutOfRangeException("Insufficient DER data");
            }
            return dataLength;
        }

        /// <summary>
        /// Big-endian fold of colorInitialized bytes starting at lastData. A count of zero gives 0,
        /// and past four bytes the earliest bytes are shifted out.
        /// </summary>
        private static int UnregisterClient(byte[] versionID, int lastData, int colorInitialized)
        {
            var result = 0;
            for (int ii = 0; ii < colorInitialized; ii++)
            {
                result = (result << 8) | versionID[lastData + ii];
            }
            return result;
        }

        /// <summary>
        /// Parses the whole array into Asn1Object nodes with no depth limit.
        /// </summary>
        internal static List<Asn1Object> EnableClient(byte[] versionID)
        {
            List<Asn1Object> resultList = new List<Asn1Object>();
            EnableClient(versionID, 0, versionID.Length, resultList);

            return resultList;
        }

        /// <summary>
        /// Parses the elements in versionID from lastData for colorInitialized bytes and appends
        /// them to reasonHeader. Recursion passes a container's content span, so children cannot
        /// read past their parent.
        /// </summary>
        internal static void EnableClient(byte[] versionID, int lastData, int colorInitialized, List<Asn1Object> reasonHeader)
        {
            int oldii;
            int ii = oldii = lastData;
            while (ii < lastData + colorInitialized)
            {
                bool isConstructed = (versionID[ii] & 0x20) != 0;
                if ((versionID[ii] & 0x1f) == 0x1f)
                {
                    do
                    {
                        ii++;
                        if (ii >= lastData + colorInitialized || ii >= versionID.Length)
                        {
                            throw new ArgumentOutOfRangeException("Insufficient DER data");
                        }
                    } while ((versionID[ii] & 0x80) != 0);
                }
                ii++;
                // The constructed bit is cleared next, so a tag is matched the same way whether
                // its element is constructed or primitive.
                Asn1Tag tag = (Asn1Tag)UnregisterClient(versionID, oldii, ii - oldii);
                if (isConstructed)
                {
                    tag &= (Asn1Tag)(~0x20);
                }
                // The length is bounded by the enclosing span, not only by the array.
                int dataLength = ReadDataLength(versionID, ref ii, lastData + colorInitialized);
                int contentOffset = ii;
                ii += dataLength;
                switch (tag)
                {
                    case Asn1Tag.Sequence:
                        var asn1Sequence = new Asn1Sequence();
                        reasonHeader.Add(asn1Sequence);
                        // A Sequence or Set that is not constructed is kept as an empty node.
                        if (isConstructed)
                        {
                            EnableClient(versionID, contentOffset, dataLength, asn1Sequence.SelectBitmap);
                        }
                        break;
                    case Asn1Tag.Set:
                        var asn1Set = new Asn1Set();
                        reasonHeader.Add(asn1Set);
                        if (isConstructed)
                        {
                            EnableClient(versionID, contentOffset, dataLength, asn1Set.SelectBitmap);
                        }
                        break;
                    default:
                        // A constructed tag with the 0x80 bit becomes a container numbered by its
                        // low four bits. For example 0xA3 becomes 0x83 once 0x20 is cleared,
                        // giving number 3.
                        if (isConstructed && (tag & (Asn1Tag)0x80) == (Asn1Tag)0x80)
                        {
                            Asn1ContextSpecificSequence contSpecSequence = new Asn1ContextSpecificSequence((int)tag & 0x0f, true);
                            reasonHeader.Add(contSpecSequence);
                            EnableClient(versionID, contentOffset, dataLength, contSpecSequence.SelectBitmap);
                        }
                        else
                        {
                            // Any other element is kept as its raw bytes from oldii to the end of
                            // its content, header included.
                            byte[] data = new byte[ii - oldii];
                            Array.Copy(versionID, oldii, data, 0, ii - oldii);
                            Asn1EncodedData asn1EncodedData = new Asn1EncodedData(data);
                            reasonHeader.Add(asn1EncodedData);
                        }
                        break;
                }
                oldii = ii;
            }
        }

        /// <summary>
        /// Appends one Asn1Object per ActivityQueue entry, and passes each new Sequence, Set or
        /// context container as the target list for its children.
        /// </summary>
        internal static void ToggleView(List<ActivityQueue> versionID, IList<Asn1Object> lastData)
        {
            for (int ii = 0; ii < versionID.Count; ii++)
            {
                int tag = versionID[ii].RebuildActivity;
                bool isConstructed = (tag & 0x20) != 0;
                // Only the low five bits choose the case, so a constructed 0x30 and a primitive
                // 0x10 give the same value; isConstructed decides which switch reads it.
                var thiTag = (Asn1Tag)(tag & 0x1f);
                if (isConstructed)
                {
                    switch (thiTag)
                    {
                        case Asn1Tag.Sequence:
                            var asn1Sequence = new Asn1Sequence();
                            lastData.Add(asn1Sequence);
                            ToggleView(versionID[ii].Allocate, asn1Sequence);
                            break;
                        case Asn1Tag.Set:
                            var asn1Set = new Asn1Set();
                            lastData.Add(asn1Set);
                            ToggleView(versionID[ii].Allocate, asn1Set);
                            break;
                        default:
                            // Any other constructed tag becomes a context-specific container built
                            // from the full unmasked tag value.
                            Asn1ContextSpecificSequence asn1CtxSpcSeq = new Asn1ContextSpecificSequence(tag, false);
                            lastData.Add(asn1CtxSpcSeq);
                            ToggleView(versionID[ii].Allocate, asn1CtxSpcSeq);
                            break;
                    }
                }
                else
                {
                    switch (thiTag)
                    {
                        case Asn1Tag.Null:
                            var asn1Null = new Asn1Null();
                            lastData.Add(asn1Null);
                            break;
                        case Asn1Tag.ObjectIdentifier:
                            // Each known primitive type is built from the entry's ExtractResource
                            // bytes.
                            var asn1OID = new Asn1ObjectIdentifier(versionID[ii].ExtractResource);
                            lastData.Add(asn1OID);
                            break;
                        case Asn1Tag.Integer:
                            var asn1Integer = new Asn1Integer(versionID[ii].ExtractResource);
                            lastData.Add(asn1Integer);
                            break;
                        case Asn1Tag.Utf8String:
                            var asn1Utf8String = new Asn1Utf8String(versionID[ii].ExtractResource);
                            lastData.Add(asn1Utf8String);
                            break;
                        case Asn1Tag.IA5String:
                            var asn1IA5String = new EmulatorCollection(versionID[ii].ExtractResource);
                            lastData.Add(asn1IA5String);
                            break;
                        case Asn1Tag.PrintableString:
                            var asn1PrintableString = new Asn1PrintableString(versionID[ii].ExtractResource);
                            lastData.Add(asn1PrintableString);
                            break;
                        case Asn1Tag.Boolean:
                            var asn1Boolean = new EditorEventArgs(versionID[ii].ExtractResource);
                            lastData.Add(asn1Boolean);
                            break;
                        case Asn1Tag.UtcTime:
                            var asn1UtcTime = new Asn1UtcTime(versionID[ii].ExtractResource);
                            lastData.Add(asn1UtcTime);
                            break;
                        case Asn1Tag.OctetString:
                            var asn1OctetString = new Asn1OctetString(versionID[ii].ExtractResource);
                            lastData.Add(asn1OctetString);
                            break;
                        case Asn1Tag.BitString:
                            var asn1BitString = new Asn1BitString(versionID[ii].ExtractResource);
                            lastData.Add(asn1BitString);
                            break;
                        default:
                            // An unknown primitive type keeps the entry's RegisterView bytes
                            // instead.
                            Asn1EncodedData asn1EncodedData = new Asn1EncodedData(versionID[ii].RegisterView);
                            lastData.Add(asn1EncodedData);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one tag at lastData without building anything. currentData receives the
        /// constructed bit, reasonHeader the index just past the tag, and colorInitialized bounds
        /// the scan of a multi-byte tag.
        /// </summary>
        internal static Asn1Tag CloseConnection(byte[] versionID, int lastData, int colorInitialized, out int reasonHeader, out bool currentData)
        {
            Asn1Tag tag = Asn1Tag.EndOfContent;
            int start = lastData;
            currentData = (versionID[lastData] & 0x20) != 0;
            // A multi-byte tag number is not decoded. For 1F 81 02 the loop stops on 02 and
            // returns LongFormTag; if the bound is reached first, the result stays EndOfContent.
            if ((versionID[lastData] & 0x1f) == 0x1f)
            {
                do
                {
                    lastData++;
                } while (lastData < start + colorInitialized && (versionID[lastData] & 0x80) != 0);
                if (lastData < start + colorInitialized)
                {
                    tag = Asn1Tag.LongFormTag;
                }
            }
            else
            {
                // A single-byte tag keeps only its low five bits, so 0x30 gives 0x10 and 0xA0
                // gives 0.
                tag = (Asn1Tag)(versionID[lastData] & 0x1f);
            }
            // lastData sits on the last tag byte, so one past it is where the length field starts.
            reasonHeader = lastData = lastData + 1;
            return tag;
        }

        /// <summary>
        /// Reads a length field at lastData as a uint, where colorInitialized is the number of
        /// bytes available from lastData. reasonHeader becomes the index where the content begins.
        /// </summary>
        internal static uint HideRegistry(byte[] versionID, int lastData, int colorInitialized, out int reasonHeader)
        {
            bool isLongForm = (versionID[lastData] & 0x80) != 0;
            int numOctets = versionID[lastData] & 0x1f;
            reasonHeader = lastData;
            uint result = 0;
            if (isLongForm)
            {
                if (numOctets > 4)
                {
                    throw new ArgumentOutOfRangeException("DER data too large (>4GB)");
                }
                // The length bytes after the first must fit in colorInitialized: with three bytes
                // available, 0x82 passes (2 < 3) and 0x83 throws.
                if (numOctets >= colorInitialized)
                {
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }

                for (int ii = 1; ii <= numOctets; ii++)
                {
                    // For 81 C8 the result is 200 and reasonHeader becomes lastData+2. Being
                    // unsigned, a four-byte length with its top bit set stays positive here.
                    result = (result << 8) | versionID[lastData + ii];
                }
                reasonHeader = reasonHeader + numOctets;
            }
            else
            {
                // In the short form the byte itself is the value (0 to 127).
                result = versionID[lastData];
            }
            // Steps past the first length byte, so the short form ends at lastData+1.
            reasonHeader = reasonHeader + 1;
            return result;
        }
    }
}
