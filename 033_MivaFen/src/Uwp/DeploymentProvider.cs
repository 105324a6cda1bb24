/*
 * Parses DER-encoded bytes into element trees by walking each tag, length and content header.
 * SaveAddin splits a buffer into OutlineCollection entries, each holding the element's tag value,
 * its length, its header size and a copy of its full encoding, and it descends into constructed
 * elements up to a depth limit. CloseConfig can then turn such a list into typed Asn1Object
 * instances chosen by tag. OrderPane builds Asn1Object trees directly from an offset and count
 * window, recursing into sequences, sets and constructed context-specific or private elements.
 * DisconnectBitmap and CleanAspect decode just one identifier or length field and report where the
 * next field starts.
 */
using System;
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Uwp
{
    /// <summary>
    /// Decodes ASN.1 DER encoded data.
    /// </summary>
    internal class DeploymentProvider
    {

        /// <summary>
        /// Conversion for DER format
        /// </summary>
        #region ASN.1 conversion


        internal static List<OutlineCollection> SaveAddin(byte[] keywordsSet, int secondsText)
        {
            var hundredths = new List<OutlineCollection>();

            // Starts the walk at depth 0 with secondsText as the depth limit, so 0 yields an empty
            // list and 1 keeps top-level elements without filling their child lists.
            SaveAddin(keywordsSet, hundredths, 0, secondsText);

            return hundredths;
        }
        /// <summary>
        /// Walks keywordsSet from index 0 to its end and appends one OutlineCollection per element
        /// to castBinary; eventSortColumn is the current depth and finishThread the limit.
        /// </summary>
        private static void SaveAddin(byte[] keywordsSet, List<OutlineCollection> castBinary, int eventSortColumn, int finishThread)
        {
            if (eventSortColumn >= finishThread)
                return;

            //packet index for this parsing
            int secondsOptions = 0;
            // packetFree marks the first identifier octet of the current element, so the range
            // packetFree up to secondsOptions covers its header and, once content is skipped, its
            // whole encoding.
            int packetFree = 0;

            while (secondsOptions < keywordsSet.Length)
            {
                //gets Class and tag number field (8.1.2)
                //Class bits (bit 8 7)
                //...................0...............Universal
                //...................1...............Application
                //...................2...............Context-specific
                //...................3...............Private

                //Encoding type (bit 6)
                //...................0...............P = Primitive encoding
                //...................1...............C = Constructed Encoding

                //TAG value is located on bits from 1 to 5 if its lower value can be specified by this field
                //if bits from 1 to 5 have value 31 (long-form) then more octets are needed to specify TAG value

                bool hostSelected = (keywordsSet[secondsOptions] & 0x20) != 0;

                //check if tag is specified by more octets
                if ((keywordsSet[secondsOptions] & 0x1F) == 0x1F)
                {
                    // For a long-form tag, steps over continuation octets whose high bit is set
                    // and stops on the last tag octet; the bound check keeps the pre-increment
                    // inside the array.
                    while (secondsOptions + 1 < keywordsSet.Length && (keywordsSet[++secondsOptions] & 0x80) != 0)
                    {
                        //skip tag octets
                    }
                }

                //skip to length octet
                ++secondsOptions;

                // A length octet must follow the identifier; a buffer that ends right after the
                // tag throws here.
                EnsureDerRange(secondsOptions, 1, keywordsSet.Length);

                //identified TAG type
                int subStarts = JoinDeployment(keywordsSet, packetFree, secondsOptions - packetFree);

                // The tag value packs all identifier octets big-endian with the class and
                // constructed bits included, so a single 0x30 gives 0x30. A zero value, such as a
                // zero byte where a new element would start, ends this level's walk without an
                // error.
                if (subStarts == 0)
                {
                    //exit
                    return;
                }

                //determines length (8.1.3) and length of octets
                bool deleteWin = (keywordsSet[secondsOptions] & 0x80) != 0;

                // In long form, the number of length octets is taken from the low five bits of
                // this byte; EnsureLengthOctets rejects more than 4 and checks that those octets
                // exist.
                if (deleteWin)
                {
                    EnsureLengthOctets(keywordsSet, secondsOptions, keywordsSet.Length);
                }

                // Example: 82 01 00 reads two octets and gives length 256, while a short-form byte
                // such as 0x03 is the length itself.
                int renderParam = deleteWin ? JoinDeployment(keywordsSet, secondsOptions + 1, keywordsSet[secondsOptions] & 0x1F)
                    : keywordsSet[secondsOptions];
                // Moves to the first content byte, which is past the count byte and its length
                // octets in long form, or just past the single length byte in short form.
                secondsOptions = deleteWin ? (secondsOptions + (keywordsSet[secondsOptions] & 0x1F) + 1) : (++secondsOptions);
                // The content must fit inside the array; a four-octet length with the top bit set
                // comes out negative from JoinDeployment and is rejected here as well.
                EnsureDerRange(secondsOptions, renderParam, keywordsSet.Length);
                secondsOptions += renderParam;

                // The copy spans identifier through content, so each entry gets its own array
                // rather than sharing keywordsSet.
                byte[] fixedHandle = new byte[secondsOptions - packetFree];

                Array.Copy(keywordsSet, packetFree, fixedHandle, 0, secondsOptions - packetFree);

                // The third argument is the header size: for 30 03 02 01 05 at index 0,
                // secondsOptions ends at 5 and renderParam is 3, which gives 2.
                OutlineCollection addedParam = new OutlineCollection(subStarts, renderParam, secondsOptions - renderParam - packetFree, fixedHandle);

                castBinary.Add(addedParam);

                if (hostSelected)
                {
                    // A constructed element is walked again from index 0 of the entry's
                    // FormatDomain bytes, one level deeper, with its children collected into the
                    // entry's CopyDeployment list.
                    SaveAddin(addedParam.FormatDomain, addedParam.CopyDeployment, eventSortColumn + 1, finishThread);
                }

                // The next element begins right after this element's content.
                packetFree = secondsOptions;
            }

        }

        /// <summary>
        /// Folds eventSortColumn bytes starting at index collection into an int, most significant
        /// byte first: 01 2C gives 300, and a count of zero gives 0.
        /// </summary>
        private static int JoinDeployment(byte[] keywordsSet, int collection, int eventSortColumn)
        {
            int changesDown = 0;

            for (int propertyArray = 0; propertyArray < eventSortColumn; propertyArray++)
            {
                changesDown = (changesDown << 8) | (keywordsSet[collection + propertyArray]);
            }

            return changesDown;
        }

        private static void EnsureDerRange(int offset, int count, int end)
        {
            // The test is written as offset > end - count, so no sum of offset and count is ever
            // formed; for example, offset 5, count 3 and end 7 throws because 5 > 4.
            if (offset < 0 || count < 0 || offset > end - count)
            {
                throw new ArgumentOutOfRangeException("Insufficient DER data");
            }
        }

        private static void EnsureLengthOctets(byte[] keywordsSet, int offset, int end)
        {
            // Only counts up to 4 pass, which is as many octets as the int that JoinDeployment
            // accumulates can hold.
            int octets = keywordsSet[offset] & 0x1F;

            if (octets > 4)
            {
                throw new ArgumentOutOfRangeException("DER data too large (>4GB)");
            }

            EnsureDerRange(offset + 1, octets, end);
        }

        internal static List<Asn1Object> OrderPane(byte[] keywordsSet)
        {
            List<Asn1Object> warningBounds = new List<Asn1Object>();

            // Treats the whole array as one window starting at index 0.
            OrderPane(keywordsSet, 0, keywordsSet.Length, warningBounds);

            return warningBounds;
        }
        internal static void OrderPane(byte[] keywordsSet, int collection, int eventSortColumn, List<Asn1Object> finishThread)
        {
            // The window is checked against the array before any byte is read; every later bound
            // uses the window end, so nested calls stay inside their parent's content.
            EnsureDerRange(collection, eventSortColumn, keywordsSet.Length);

            int secondsOptions = collection;
            // packetFree keeps the start of the current element so that its full encoding can be
            // copied when the tag is not recognized.
            int packetFree = collection;

            while (secondsOptions < collection+eventSortColumn)
            {
                //gets Class and tag number field (8.1.2)
                //Class bits (bit 8 7)
                //...................0...............Universal
                //...................1...............Application
                //...................2...............Context-specific
                //...................3...............Private

                //Encoding type (bit 6)
                //...................0...............P = Primitive encoding
                //...................1...............C = Constructed Encoding

                //TAG value is located on bits from 1 to 5 if its lower value can be specified by this field
                //if bits from 1 to 5 have value 31 (long-form) then more octets are needed to specify TAG value

                bool hostSelected = (keywordsSet[secondsOptions] & 0x20) != 0;

                //check if tag is specified by more octets
                if ((keywordsSet[secondsOptions] & 0x1F) == 0x1F)
                {
                    // This is the same long-form tag skip as in SaveAddin, but it is bounded by
                    // the window end instead of the array end.
                    while (secondsOptions + 1 < collection + eventSortColumn && (keywordsSet[++secondsOptions] & 0x80) != 0)
                    {
                        //skip tag octets
                    }
                }

                //skip to length octet
                ++secondsOptions;

                EnsureDerRange(secondsOptions, 1, collection + eventSortColumn);

                //identified TAG type
                Asn1Tag subStarts = (Asn1Tag)JoinDeployment(keywordsSet, packetFree, secondsOptions - packetFree);

                // Clearing the constructed bit leaves only the class and tag number for the
                // switch, so 0xA0 becomes 0x80.
                if (hostSelected)
                {
                    //clear the constructed bit
                    subStarts = (Asn1Tag)((int)subStarts & ~0x20);
                }

                //determines length (8.1.3) and length of octets
                bool deleteWin = (keywordsSet[secondsOptions] & 0x80) != 0;

                if (deleteWin)
                {
                    EnsureLengthOctets(keywordsSet, secondsOptions, collection + eventSortColumn);
                }

                int renderParam = deleteWin ? JoinDeployment(keywordsSet, secondsOptions + 1, keywordsSet[secondsOptions] & 0x1F)
                    : keywordsSet[secondsOptions];
                secondsOptions = deleteWin ? (secondsOptions + (keywordsSet[secondsOptions] & 0x1F) + 1) : (++secondsOptions);

                EnsureDerRange(secondsOptions, renderParam, collection + eventSortColumn);

                // squarePaint is the first content byte, which becomes the start of the child
                // window.
                int squarePaint = secondsOptions;

                secondsOptions += renderParam;

                switch (subStarts)
                {
                    case Asn1Tag.Sequence:
                        {
                            Asn1Sequence twainDir = new Asn1Sequence();

                            finishThread.Add(twainDir);

                            // A primitive element with this tag still adds an Asn1Sequence, but it
                            // stays empty because only constructed elements are descended into.
                            if (hostSelected)
                            {
                                OrderPane(keywordsSet, squarePaint, renderParam, twainDir.ExitDockingPane);
                            }
                        }
                        break;
                    case Asn1Tag.Set:
                        {
                            Asn1Set version = new Asn1Set();

                            finishThread.Add(version);

                            if (hostSelected)
                            {
                                OrderPane(keywordsSet, squarePaint, renderParam, version.ExitDockingPane);
                            }

                        }
                        break;
                    default:
                        {

                            //try to encode as ASN.1 sequence
                            if (hostSelected && ((int)subStarts & 0x80) == 0x80)
                            {
                                // This branch is reached by constructed elements whose tag keeps
                                // bit 0x80 after 0x20 is cleared, meaning context-specific or
                                // private class for a one-octet tag. The low four bits become the
                                // number, so 0xA3 gives 3.
                                Asn1ContextSpecificSequence syncPassKind = new Asn1ContextSpecificSequence((int)subStarts & 0xF, true);

                                finishThread.Add(syncPassKind);

                                OrderPane(keywordsSet, squarePaint, renderParam, syncPassKind.ExitDockingPane);
                            }
                            else
                            {
                                // Everything else, including primitives and constructed universal
                                // elements other than Sequence and Set, is kept as raw bytes from
                                // identifier through content.
                                byte[] sheetSeconds = new byte[secondsOptions - packetFree];

                                Array.Copy(keywordsSet, packetFree, sheetSeconds, 0, secondsOptions - packetFree);

                                Asn1EncodedData removeAppearanceEvents = new Asn1EncodedData(sheetSeconds);

                                finishThread.Add(removeAppearanceEvents);
                            }
                        }
                        break;
                }

                // The next element begins right after this element's content, inside the same
                // window.
                packetFree = secondsOptions;
            }
                        
        }

        /// <summary>
        /// Turns OutlineCollection entries into Asn1Object instances appended to finishThread,
        /// recursing through each constructed entry's CopyDeployment list with the new object
        /// serving as the child list.
        /// </summary>
        internal static void CloseConfig(List<OutlineCollection> keywordsSet, IList<Asn1Object> finishThread)
        {
            //enumerates parsed TAGs
            for (int stationDetail = 0; stationDetail < keywordsSet.Count; stationDetail++)
            {
                // The stored value is read as follows: bit 0x20 is the constructed flag, bits 0xC0
                // are the class and the low five bits are the tag number.
                int returnState = keywordsSet[stationDetail].CleanAspect;

                bool hostSelected = ((returnState & 0x20) == 0x20);

                // Only the low five bits are kept; class bits are checked separately for
                // primitives below.
                Asn1Tag subStarts = (Asn1Tag)(returnState & 0x1F);

                // For constructed entries the class bits are not consulted, so the tag number
                // alone picks the Sequence or Set case.
                if (hostSelected)
                {
                    switch (subStarts)
                    {
                        case Asn1Tag.Sequence:
                            {
                                Asn1Sequence twainDir = new Asn1Sequence();

                                finishThread.Add(twainDir);

                                CloseConfig(keywordsSet[stationDetail].CopyDeployment, twainDir);
                            }
                            break;
                        case Asn1Tag.Set:
                            {
                                Asn1Set version = new Asn1Set();

                                finishThread.Add(version);

                                CloseConfig(keywordsSet[stationDetail].CopyDeployment, version);
                            }
                            break;
                        default:
                            {
                                // Other constructed tags pass the full stored value with class
                                // bits included, together with false, whereas OrderPane passes
                                // only the low four bits and true.
                                Asn1ContextSpecificSequence syncPassKind = new Asn1ContextSpecificSequence(returnState, false);

                                finishThread.Add(syncPassKind);

                                CloseConfig(keywordsSet[stationDetail].CopyDeployment, syncPassKind);
                            }
                            break;
                    }

                }
                else
                {

                    //NAME: encoding rules/formats
                    //DER = Distinguished Encoding Rules
                    //CER = Canonical Encoding Rules
                    //BER = Basic Encoding Rules
                    //PER = Packed Encoding Rules
                    //XER = XML encoding Rules

                    if ((returnState & 0xC0) == 0)
                    switch (subStarts)
                    {
                        // Only primitives of universal class, with both class bits zero, reach
                        // this switch; other classes skip it and go straight to the raw copy
                        // below.
                        case Asn1Tag.Boolean:
                            {
                                // Each typed case is built from the entry's FormatDomain bytes,
                                // and Boolean maps to ControlList.
                                ControlList resultIsActive = new ControlList(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(resultIsActive);
                            }
                            // continue moves on to the next entry and skips the raw fallback,
                            // which the default case reaches through its break.
                            continue;
                        case Asn1Tag.Integer:
                            {
                                Asn1Integer warningMessagesPresent = new Asn1Integer(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(warningMessagesPresent);
                            }
                            continue;
                        case Asn1Tag.BitString:
                            {
                                Asn1BitString procEventLog = new Asn1BitString(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(procEventLog);
                            }
                            continue;
                        case Asn1Tag.OctetString:
                            {
                                Asn1OctetString version = new Asn1OctetString(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(version);
                            }
                            continue;
                        case Asn1Tag.Null:
                            {
                                // Null is built without reading any of the entry's bytes.
                                Asn1Null beginningBlankHeight = new Asn1Null();

                                finishThread.Add(beginningBlankHeight);
                            }
                            continue;
                        case Asn1Tag.ObjectIdentifier:
                            {
                                Asn1ObjectIdentifier foundSerialPortList = new Asn1ObjectIdentifier(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(foundSerialPortList);
                            }
                            continue;
                        case Asn1Tag.PrintableString:
                            {
                                Asn1PrintableString markerType = new Asn1PrintableString(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(markerType);
                            }
                            continue;
                        case Asn1Tag.IA5String:
                            {
                                // IA5String maps to ReferenceInfo.
                                ReferenceInfo addWindowsRadio = new ReferenceInfo(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(addWindowsRadio);
                            }
                            continue;
                        case Asn1Tag.UtcTime:
                            {
                                Asn1UtcTime arrangementsTotal = new Asn1UtcTime(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(arrangementsTotal);
                            }
                            continue;
                        case Asn1Tag.Utf8String:
                            {
                                Asn1Utf8String displayInfoFlags = new Asn1Utf8String(keywordsSet[stationDetail].FormatDomain);

                                finishThread.Add(displayInfoFlags);
                            }
                            continue;
                        default:
                            break;
                    }

                    //retain RAW data of unsupported TAG types
                    Asn1EncodedData userIsThisInstallationError = new Asn1EncodedData(keywordsSet[stationDetail].UnregisterNetwork);

                    // Unsupported universal tags and every non-universal primitive are kept using
                    // the entry's UnregisterNetwork bytes.
                    finishThread.Add(userIsThisInstallationError);

                }
            }
        }

        /// <summary>
        /// Reads only the identifier at collection within a window of eventSortColumn bytes,
        /// reports the constructed bit through packetIndex and sets obtainResult to the index just
        /// past the identifier.
        /// </summary>
        internal static Asn1Tag DisconnectBitmap(byte[] keywordsSet, int collection, int eventSortColumn, out int obtainResult, out bool packetIndex)
        {
            Asn1Tag subStarts = Asn1Tag.EndOfContent;

            int handlerHeight = collection;

            packetIndex = (keywordsSet[collection] & 0x20) != 0;

            if ((keywordsSet[collection] & 0x1F) == 0x1F)
            {
                // Skips continuation octets and stops on the final tag octet, whose high bit is
                // clear, or at the window end.
                while (++collection < handlerHeight + eventSortColumn && (keywordsSet[collection] & 0x80) != 0)
                    ;

                // Long-form tags are reported only as LongFormTag, without their number, and the
                // result stays EndOfContent if the window ends first. Example: 1F 81 05 at index 0
                // in a 10-byte window stops at index 2, returns LongFormTag and sets obtainResult
                // to 3.
                if (collection < handlerHeight + eventSortColumn) subStarts = Asn1Tag.LongFormTag;

            }
            else
            {
                // Short form returns just the tag number with the class and constructed bits
                // dropped, so 0x30 and 0x10 both give 0x10.
                subStarts = (Asn1Tag)(keywordsSet[collection] & 0x1F);
            }

            // When the window ends inside a long-form tag, obtainResult lands one past the window
            // end.
            obtainResult = collection = collection + 1;

            return subStarts;

        }
        /// <summary>
        /// Decodes the length field at collection, where eventSortColumn is the number of bytes
        /// available from collection onward, and sets obtainResult to the index of the first
        /// content byte.
        /// </summary>
        internal static uint CleanAspect(byte[] keywordsSet, int collection, int eventSortColumn, out int obtainResult)
        {
            bool deleteWin = (keywordsSet[collection] & 0x80) != 0;
            //if the high bit is set then next byte(s) represent length
            //the value is the (number of octets of a length) also in long-form with len > 127
            int subLayout = keywordsSet[collection] & 0x7f;

            obtainResult = collection;
            uint renderParam = 0;


            // The byte 0x80 counts as long form with zero octets, which yields length 0 and
            // obtainResult collection + 1.
            if (deleteWin)
            {
                if (subLayout > 4)
                {
                    throw new ArgumentOutOfRangeException("DER data too large (>4GB)");
                }
                else if (subLayout >= eventSortColumn)
                {
                    // The count byte plus subLayout length octets must fit within the
                    // eventSortColumn available bytes.
                    throw new ArgumentOutOfRangeException("Insufficient DER data");
                }
                else
                {
                    // The value is accumulated as a uint, so four octets use the full 32-bit
                    // range. Example: 82 01 2C at index 10 gives 300 and obtainResult 13.
                    for (int propertyArray = 1; propertyArray <= subLayout; propertyArray++)
                    {
                        renderParam = (renderParam << 8) | keywordsSet[collection + propertyArray];
                    }
                    obtainResult += subLayout;
                }
            }
            else
            {
                // In short form the low seven bits are the length, so 0x05 gives 5 and
                // obtainResult collection + 1.
                renderParam = (uint)subLayout;
            }

            obtainResult += 1;

            return renderParam;

        }

        #endregion ASN.1 conversion
    }
}
