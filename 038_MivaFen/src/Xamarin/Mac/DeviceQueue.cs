/*
 * Parses PDF objects from a PdfStream into Cos objects. A ReferenceConverter lexer built over the
 * stream fills the caller's buffer with one token per call and returns the token's byte length,
 * negative on failure, along with its PageConverter type. ProcessPackage reads an indirect object
 * header and its value. Arrays go to SelectProcess and dictionaries to SplitAspect and
 * ExtractStore, which recurse into each other for nested values, while InsertPlugin parses a bare
 * value that has no header. String bytes and stream data pass through the current security handler
 * with the enclosing object and generation numbers. Every parser returns null on the first
 * unexpected token or failed read, and callers pass that null upward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class DeviceQueue
    {
        private PdfStream stream;
        private ReferenceConverter lexer;
        /// <summary>
        /// Starts as an EmulatorLayout and can be swapped through UpdateOptions. Each later string
        /// or stream read uses whichever handler is current at that moment.
        /// </summary>
        private PdfSecurityHandler securityHandler;
        /// <summary>
        /// The lexer and the direct reads in ProcessPackage and DetachContext all use this one
        /// stream. Raw stream data is therefore read from wherever the stream position stands after
        /// the lexer's last token.
        /// </summary>
        internal DeviceQueue(PdfStream stream)
        {
            this.stream = stream;
            lexer = new ReferenceConverter(stream);
            securityHandler = new EmulatorLayout();           
        }
        internal PdfStream PrintStore
        {
            get
            {
                return stream;
            }
        }
        internal ReferenceConverter Attach
        {
            get
            {
                return lexer;
            }
        }
        internal PdfSecurityHandler UpdateOptions
        {
            get
            {
                return securityHandler;
            }
            set
            {
                securityHandler = value;
            }
        }

        /// <summary>
        /// Parses array elements after the opening token has been consumed, until a
        /// syncObjectPosition token closes the array. Integers are held back in nReference and
        /// nVersion, with nLocal counting how many are pending (0 to 2). This is needed because two
        /// integers followed by a pathMap token form an indirect reference rather than two numbers.
        /// Nested arrays and dictionaries recurse with the same object and generation numbers.
        /// </summary>
        internal PdfCosArray SelectProcess(byte[] buffer, long objectNumber, int generationNumber)
        {
            int nReference = 0;
            int nVersion = 0;
            int nLocal = 0;
            PageConverter nReferenceVersion;
            int nBytesRead;
            PdfCosArray cosVariable = new PdfCosArray();            
            while (true)
            {
                nBytesRead = this.lexer.ProcessPackage(buffer, out nReferenceVersion);
                if (nBytesRead < 0)
                {
                    return null;
                }                
                // Any token other than another integer or a pathMap first flushes the pending
                // integers as plain numbers. For example, an array holding 1 and 2 yields two
                // numbers when the closing token arrives.
                switch (nReferenceVersion)
                {
                    case PageConverter.optionsDisposed:
                    case PageConverter.pathMap:
                        break;
                    default:
                        if (nLocal > 0)
                        {
                            cosVariable.Add(new PdfCosNumber(nReference));
                        }
                        if (nLocal > 1)
                        {
                            cosVariable.Add(new PdfCosNumber(nVersion));
                        }
                        nLocal = 0;
                        break;
                }                
                // A third consecutive integer emits the oldest pending one and shifts the window,
                // so only the last two remain candidates for a reference. Trace for 1 2 3 0 R: 1
                // and 2 fill the window, 3 emits 1 and leaves 2 and 3, 0 emits 2 and leaves 3 and
                // 0, and R then adds the reference 3 0.
                if (nReferenceVersion == PageConverter.optionsDisposed && nLocal == 2)
                {
                    cosVariable.Add(new PdfCosNumber(nReference));
                    nReference = nVersion;
                    nLocal--;
                }
       
                switch (nReferenceVersion)
                {
                    case PageConverter.variableSet:
                        PdfCosArray cosNestedArray = SelectProcess(buffer, objectNumber, generationNumber);
                        if (cosNestedArray == null)
                        {
                            return null;
                        }
                     	cosVariable.Add(cosNestedArray);
                        break;
                    case PageConverter.dataCollection:
                        PdfCosDictionary cosNestedDict = SplitAspect(buffer, objectNumber, generationNumber);
                        if (cosNestedDict == null)
                        {
                            return null;
                        }
                        cosVariable.Add(cosNestedDict);
                        break;
                    case PageConverter.rootLock:
                        // Name tokens arrive without the leading slash, which is prepended before
                        // lookup through PdfNames.GetMatchingName.
                        cosVariable.Add(PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, nBytesRead)));
                        break;
                    case PageConverter.nextOptions:
                        cosVariable.Add(new PdfCosNumber(ProcessSettings.SplitAspect(buffer, 0, nBytesRead)));
                        break;
                    case PageConverter.reasonInitialized:
                        // The token bytes are copied out because the next lexer call reuses the
                        // buffer. The copy is passed through the security handler with this
                        // object's numbers, and a null result becomes an empty byte array.
                        byte[] bStringBytes = new byte[nBytesRead];
                        Array.Copy(buffer, bStringBytes, nBytesRead);                        
                        bStringBytes = this.securityHandler.CloneQueue(bStringBytes, (int)objectNumber, generationNumber);
                        if (bStringBytes == null)
                        {
                            bStringBytes = new byte[0];
                        }
                        PdfCosString cosString = new PdfCosString(ProcessSettings.Attach(bStringBytes, 0, bStringBytes.Length));
                        cosString.BinaryValue = bStringBytes;
                        cosVariable.Add(cosString);
                        break;
                    case PageConverter.sessionCollection:
                        cosVariable.Add(new PdfCosBoolean(true));
                        break;
                    case PageConverter.captionList:
                        cosVariable.Add(new PdfCosBoolean(false));
                        break;
                    case PageConverter.containerLength:
                        cosVariable.Add(PdfCosNull.ViewIcon);
                        break;
                    case PageConverter.syncObjectPosition:
                        cosVariable.SortDeployment = false;
                        return cosVariable;
                    // Tokens of these types, and any type not listed, are not accepted inside an
                    // array, so the whole array parse returns null.
                    case PageConverter.currentUrl:
                    case PageConverter.currentCaption:
                    case PageConverter.firstTimer:
                    case PageConverter.previousCaption:
                    case PageConverter.cancelAvailable:
                    case PageConverter.userDataHandle:
                    default:
                        return null;
                    case PageConverter.optionsDisposed:
                        // Only the first two integers are stored here. A third was already shifted
                        // above, which leaves nLocal at 1, so nLocal never exceeds 2 after the
                        // increment.
                        if (nLocal == 0)
                        {
                            nReference = (int)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
                        }
                        if (nLocal == 1)
                        {
                            nVersion = (int)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
                        }                        
                        nLocal++;                        
                        break;
                    case PageConverter.pathMap:
                        // A pathMap token needs exactly two pending integers. With fewer, the
                        // array parse fails.
                        if (nLocal != 2)
                        {
                            return null;
                        }
                        cosVariable.Add(new PdfCosIndirectReference(nReference, nVersion));
                        nLocal = 0;
                        break;
                }
            }
        }
        /// <summary>
        /// The caller has already consumed the opening token. The entries collected by ExtractStore
        /// are wrapped in a PdfCosDictionary.
        /// </summary>
        internal PdfCosDictionary SplitAspect(byte[] buffer, long objectNumber, int generationNumber)
        {
            return new PdfCosDictionary(ExtractStore(buffer, objectNumber, generationNumber));
        }

        /// <summary>
        /// Reads key/value pairs until a previousCaption token, or a versionCache token spelling
        /// ID, and returns the entries collected so far. Each key must be a rootLock token, and
        /// values are parsed the same way as array elements. A repeated key overwrites its earlier
        /// value. The inner loop lets a token that was already read as lookahead be reused as the
        /// next key without another lexer call.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> ExtractStore(byte[] buffer, long objectNumber, int generationNumber)
        {
            PageConverter nPdfElementType;
            string strDictKey = null;
            PdfCosObject cosObjectValue;
            int nBytesRead;
            long lPosition, lOffset;
            bool bNextIteration = true;
            Dictionary<PdfCosName, PdfCosObject> dictionaryElements = new Dictionary<PdfCosName, PdfCosObject>();
            while (true)
            {
                nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                if (nBytesRead < 0)
                {
                    return null;
                }
                //next dictionary key and value pair
                bNextIteration = true;
                while (bNextIteration)
                {
                    bNextIteration = false;
                    if (nPdfElementType == PageConverter.previousCaption)
                    {
                        return dictionaryElements;
                    }
                    if (nPdfElementType == PageConverter.versionCache && nBytesRead == 2 && buffer[0] == 73 && buffer[1] == 68) // 'I' and 'D'
                    {
                        return dictionaryElements;
                    }
                    // Next name
                    if (nPdfElementType != PageConverter.rootLock)
                    {
                        return null;
                    }
                    // The key is kept without its slash, and the slash is added only when the
                    // entry is stored.
                    strDictKey = Encoding.UTF8.GetString(buffer, 0, nBytesRead);

                    nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                    if (nBytesRead < 0)
                    {
                        return null;
                    }
                    switch (nPdfElementType)
                    {
                        case PageConverter.variableSet:
                            cosObjectValue = SelectProcess(buffer, objectNumber, generationNumber);
                            if (cosObjectValue == null)
                            {
                                return null;
                            }
                            break;
                        case PageConverter.dataCollection:
                            cosObjectValue = SplitAspect(buffer, objectNumber, generationNumber);
                            if (cosObjectValue == null)
                            {
                                return null;
                            }
                            break;
                        case PageConverter.rootLock:
                            cosObjectValue = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, nBytesRead));
                            break;
                        case PageConverter.nextOptions:
                            cosObjectValue = new PdfCosNumber(ProcessSettings.SplitAspect(buffer, 0, nBytesRead));
                            break;
                        case PageConverter.reasonInitialized:
                            byte[] bStringBytes = new byte[nBytesRead];
                            Array.Copy(buffer, bStringBytes, nBytesRead);                            
                            // Strings are transformed with the enclosing object's numbers. If the
                            // handler returns null, an empty PdfCosString with no BinaryValue is
                            // stored, unlike SelectProcess, which stores empty bytes.
                            bStringBytes = this.securityHandler.CloneQueue(bStringBytes, (int)objectNumber, generationNumber);
                            if (bStringBytes != null)
                            {
                                cosObjectValue = new PdfCosString(ProcessSettings.Attach(bStringBytes, 0, bStringBytes.Length));
                                (cosObjectValue as PdfCosString).BinaryValue = bStringBytes;
                            }
                            else
                            {
                                cosObjectValue = new PdfCosString();
                            }
                            break;
                        case PageConverter.sessionCollection:
                            cosObjectValue = new PdfCosBoolean(true);
                            break;
                        case PageConverter.captionList:
                            cosObjectValue = new PdfCosBoolean(false);
                            break;
                        case PageConverter.containerLength:
                            cosObjectValue = PdfCosNull.ViewIcon;
                            break;
                        case PageConverter.optionsDisposed:
                            // An integer needs one token of lookahead. If the next token ends the
                            // dictionary or is a name, the integer is stored as a plain number and
                            // that token becomes the next key. For example, /Length 42 /Filter
                            // stores 42, then handles /Filter without reading it again.
                            lPosition = (long)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
                            nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                            if (nBytesRead < 0)
                            {
                                return null;
                            }
                            //if not a reference then go to next element.
							if (nPdfElementType == PageConverter.previousCaption || nPdfElementType == PageConverter.rootLock
							    || (nPdfElementType == PageConverter.versionCache && nBytesRead == 2 && (buffer[0] == 73 && buffer[1] == 68))) // 'I' and 'D'
                            {
                                PdfCosName cosDictionaryKeyName = PdfNames.GetMatchingName("/" + strDictKey);
                                dictionaryElements[cosDictionaryKeyName] = new PdfCosNumber(lPosition);
                                bNextIteration = true;
                                // continue restarts the inner loop with the lookahead token. It
                                // skips the store and reset below, because this entry has already
                                // been saved.
                                continue;
                            }
							// Two integers must be followed by a pathMap token to form an indirect
							// reference such as 12 0 R. Any other token fails the whole
							// dictionary.
							if (nPdfElementType == PageConverter.optionsDisposed)
                            {
                                lOffset = (long)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
                                nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                                if (nBytesRead < 0)
                                {
                                    return null;
                                }
								if (nPdfElementType == PageConverter.pathMap)
                                {
                                    cosObjectValue = new PdfCosIndirectReference((int)lPosition, (int)lOffset);
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            else
							{
                                return null;
                            }
                            break;
                        default:
                            return null;
                    }
                    //dictionary contains entire key and value
                    if (strDictKey != null)
                    {
                        PdfCosName cosDictionaryKeyName = PdfNames.GetMatchingName("/" + strDictKey);
                        dictionaryElements[cosDictionaryKeyName] = cosObjectValue;                        
                    }
                    strDictKey = null;
                    cosObjectValue = null;
                }
            }
        }

        /// <summary>
        /// Parses a single value that has no object header. Nested arrays and dictionaries are
        /// parsed with object and generation 0, and the resulting containers get objectNumber as
        /// both ReducePackage and OriginalObjectNumber. Integers become plain numbers with no
        /// reference lookahead. Strings skip the security handler, and the raw token bytes supply
        /// both the text and BinaryValue.
        /// </summary>
        internal PdfCosObject InsertPlugin(byte[] buffer, int objectNumber)
        {
            PageConverter nPdfElementType;
            PdfCosObject objectValue = null;
            int nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
            if (nBytesRead < 0)
            {
                return null;
            }            
            switch (nPdfElementType)
            {
                //multi level objects
                case PageConverter.variableSet:
                    objectValue = SelectProcess(buffer, 0, 0);
                    if (objectValue == null)
                    {
                        return null;
                    }
                    objectValue = (objectValue as PdfCosArray).CheckReference();
                    (objectValue as PdfCosArrayContainer).ReducePackage = objectNumber;
                    (objectValue as PdfCosArrayContainer).OriginalObjectNumber = objectNumber;
                    break;
                case PageConverter.dataCollection:
                    Dictionary<PdfCosName, PdfCosObject> dictionaryElements = ExtractStore(buffer, 0, 0);
                    if (dictionaryElements == null)
                    {
                        return null;
                    }
                    objectValue = new PdfCosDictionaryContainer(dictionaryElements);
                    (objectValue as PdfCosDictionaryContainer).ReducePackage = objectNumber;
                    (objectValue as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
                    break;
                //single level objects
                case PageConverter.rootLock:
                    objectValue = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, nBytesRead));
                    break;
                case PageConverter.optionsDisposed:
                case PageConverter.nextOptions:
                    objectValue = new PdfCosNumber(ProcessSettings.SplitAspect(buffer, 0, nBytesRead));
                    break;
                case PageConverter.reasonInitialized:
                    byte[] bytes2 = new byte[nBytesRead];
                    Buffer.BlockCopy(buffer, 0, bytes2, 0, nBytesRead);
                    objectValue = new PdfCosString(ProcessSettings.Attach(buffer, 0, nBytesRead));
                    (objectValue as PdfCosString).BinaryValue = bytes2;
                    break;
                case PageConverter.sessionCollection:
                    objectValue = new PdfCosBoolean(true);
                    break;
                case PageConverter.captionList:
                    objectValue = new PdfCosBoolean(false);
                    break;
                case PageConverter.containerLength:
                    // A fresh PdfCosNull is created here, whereas the other parsers use
                    // PdfCosNull.ViewIcon.
                    objectValue = new PdfCosNull();
                    break;
                default:
                    return null;
            }
            return objectValue;
        }
        /// <summary>
        /// Parses one indirect object: an integer object number, an integer generation number, a
        /// currentCaption token, then the value. When the value is followed by a propStoreLength
        /// token, the stream data after it is located and, if loadStreamData is true, read through
        /// DetachContext. Dictionaries and arrays are returned as containers tagged with the object
        /// and generation numbers. Other values are returned exactly as parsed.
        /// </summary>
        internal PdfCosObject ProcessPackage(byte[] buffer, bool loadStreamData = true, string mode = "")
        {            
            PdfCosObject objectValue = null;
            long lOwner = 0;
            int nRevision = 0;
            long lCacheReference = 0;
            PageConverter nPdfElementType;
            int nBytesRead;

            PdfBlockStream streamHeaderContent = null;
            //Get the object number and revision number.
            nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
            if (nBytesRead < 0)
            {
                return null;
            }
            if (nPdfElementType != PageConverter.optionsDisposed)
            {
                return null;
            }
            lOwner = (int)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
            nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
            if (nBytesRead < 0)
            {
                return null;
            }
            if (nPdfElementType != PageConverter.optionsDisposed)
            {
                return null;
            }
            nRevision = (int)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
            //Check the 'obj' operand.
            nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
            if (nBytesRead < 0)
            {
                return null;
            }
            if (nPdfElementType != PageConverter.currentCaption)
            {
                return null;
            }
            //Read the first token of the object.
            nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
            if (nBytesRead < 0)
            {
                return null;
            }

            // checkStream records that the token following the value has already been read as
            // lookahead, so the follow-up read below must be skipped.
            bool checkStream = false;
            // When mode equals the string returned by ActionProvider.InsertToolbox for this code,
            // only a numeric first value is accepted. Anything else returns null before parsing
            // begins.
            if (mode == ActionProvider.InsertToolbox(504402) && nPdfElementType != PageConverter.nextOptions && nPdfElementType != PageConverter.optionsDisposed)
            {
                return null;
            }
            switch (nPdfElementType)
            {
                    //multi level objects
                case PageConverter.variableSet:
                    objectValue = SelectProcess(buffer, lOwner, nRevision);
                    if (objectValue == null)
                    {
                        return null;
                    }
                    break;
                case PageConverter.dataCollection:                        
                    objectValue = SplitAspect(buffer, lOwner, nRevision);
                    if (objectValue == null)
                    {
                        return null;
                    }                    
                    break;
                    //single level objects
                case PageConverter.rootLock:
                    objectValue = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, nBytesRead));
                    break;
                case PageConverter.nextOptions:
                    objectValue = new PdfCosNumber(ProcessSettings.SplitAspect(buffer, 0, nBytesRead));
                    break;
                case PageConverter.reasonInitialized:
                    byte[] bStringBytes = new byte[nBytesRead];
                    Array.Copy(buffer, bStringBytes, nBytesRead);                    
                    bStringBytes = this.securityHandler.CloneQueue(bStringBytes, (int)lOwner, nRevision);
                    if (bStringBytes != null)
                    {
                        objectValue = new PdfCosString(ProcessSettings.Attach(bStringBytes, 0, bStringBytes.Length));
                        (objectValue as PdfCosString).BinaryValue = bStringBytes;
                    }
                    else
                    {
                        objectValue = PdfCosNull.ViewIcon;
                    }
                    break;
                case PageConverter.sessionCollection:
                    objectValue = new PdfCosBoolean(true);
                    break;
                case PageConverter.captionList:
                    objectValue = new PdfCosBoolean(false);
                    break;
                case PageConverter.containerLength:
                    objectValue = PdfCosNull.ViewIcon;
                    break;
                //reference object
                case PageConverter.optionsDisposed:
                    // An integer value needs lookahead. If a propStoreLength or firstTimer token
                    // follows, the integer is a plain number and that token is reused as the token
                    // after the value. If another integer and then a pathMap token follow, it
                    // becomes an indirect reference such as 5 0 R. Anything else fails.
                    int nMemberCount = (int)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
                    nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                    if (nBytesRead < 0)
                    {
                        return null;
                    }
                    if (nPdfElementType == PageConverter.propStoreLength || nPdfElementType == PageConverter.firstTimer)
                    {
                        objectValue = new PdfCosNumber(nMemberCount);
                        checkStream = true;
                    }
                    else if (nPdfElementType == PageConverter.optionsDisposed)
                    {
                        int nObjectRevision = (int)ProcessSettings.SplitAspect(buffer, 0, nBytesRead);
                        nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                        if (nBytesRead < 0)
                        {
                            return null;
                        }
                        if (nPdfElementType == PageConverter.pathMap)
                        {
                            objectValue = new PdfCosIndirectReference(nMemberCount, nObjectRevision);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                    break;
                // A firstTimer token straight after the header yields null, and it also serves as
                // the token after the value.
                case PageConverter.firstTimer:
                    objectValue = PdfCosNull.ViewIcon;
                    checkStream = true;
                    break;
                default:
                    return null;
            }
            if (checkStream == false)
            {
                //Read the token following the object
                nBytesRead = this.lexer.ProcessPackage(buffer, out nPdfElementType);
                if (nBytesRead < 0)
                {
                    return null;
                }
            }
            if (nPdfElementType == PageConverter.propStoreLength)
            {
                //position of the start chunk of the stream data (after the 'stream' operand)
                int ch = this.stream.ReadByte();
                // The first byte that is not a space is always consumed. When that byte is CR, an
                // LF directly after it is consumed too, and lCacheReference then records the
                // position that follows.
                while (ch == ' ')
                {
                    ch = this.stream.ReadByte();
                }
                if (ch == '\r')
                {
                    ch = this.stream.Peek();
                    if (ch == '\n')
                    {
                        ch = this.stream.ReadByte();
                    }
                }
                lCacheReference = this.stream.Position;
                
                //check if this is object stream or cross reference stream.
                PdfCosDictionary cosHeaderContent = objectValue as PdfCosDictionary;
                // -1 is passed as the fallback. A negative result is treated as having no usable
                // length.
                var nStreamLength = cosHeaderContent.PublishConfig(ActionProvider.InsertToolbox(454094), -1);
                if (nStreamLength < 0)
                {
                    string dictType = cosHeaderContent.GetKeyValueAsString(PdfNames.Type, "");
                    string filterType = cosHeaderContent.GetKeyValueAsString(PdfNames.Filter, "");
                    //if this is a cross reference stream then get the entire stream of this stream (we need it within a hybride cross reference table.)
                    if (dictType == "/XRef" && filterType == "")
                    {
                        // For an unfiltered /XRef stream the length is derived as the sum of the W
                        // entries times Size. For example, W [1 2 1] with Size 10 gives 4 × 10 =
                        // 40 bytes. If W is not an array, the length stays negative.
                        int Size = cosHeaderContent.PublishConfig(PdfNames.Size, 0);
                        PdfCosArray W = cosHeaderContent[PdfNames.W] as PdfCosArray;
                        if (W != null)
                        {
                            int[] widthArray = W.DetachBuilder();
                            nStreamLength = 0;
                            for (int i = 0; i < widthArray.Length; i++)
                            {
                                nStreamLength += widthArray[i];
                            }
                            nStreamLength *= Size;
                        }
                    }
                }
                // When the length is negative or loadStreamData is false, no data is read. The
                // dictionary still becomes a stream container below, with a null InternalStream.
                if (nStreamLength >= 0)
                {
                    if (loadStreamData)
                    {
                        streamHeaderContent = DetachContext(nStreamLength, (int)lOwner, nRevision, this.securityHandler, buffer);
                    }
                }
            }
            else if (nPdfElementType == PageConverter.firstTimer)
            {
                // Only a propStoreLength token sets a position. Both the firstTimer branch and the
                // fallback leave lCacheReference at 0, which selects the plain dictionary
                // container below.
                lCacheReference = 0;
            }
            else
            {
                lCacheReference = 0;
            }

            //assign the owner and revision so that object can be tracked back by the cross reference table;
            if (objectValue.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer objectContainer = null;
                // A positive lCacheReference marks a stream. RemoveDockingPane's result is used as
                // a PdfCosStream holding the data, its start position, and ReplaceAspect, which is
                // true when loading was skipped.
                if (lCacheReference > 0)
                {
                    objectContainer = (objectValue as PdfCosDictionary).RemoveDockingPane(); ;
                    (objectContainer as PdfCosStream).InternalStream = streamHeaderContent;
                    (objectContainer as PdfCosStream).ViewMenu = lCacheReference;
                    (objectContainer as PdfCosStream).ReplaceAspect = !loadStreamData;
                }
                else
                {
                    objectContainer = (objectValue as PdfCosDictionary).ListImage();
                }
                objectContainer.ReducePackage = lOwner;
                objectContainer.OriginalObjectNumber = lOwner;
                objectContainer.SequenceNumber = nRevision;
                objectValue = objectContainer;
            }
            //if array then wrap inside a PdfCosArrayContainer
            if (objectValue.Type == PdfCosObjectType.Array)
            {
                // Arrays are wrapped through CheckReference and tagged with the same object and
                // generation numbers as dictionaries. Every other value type is returned
                // unwrapped.
                PdfCosArrayContainer containerObject = (objectValue as PdfCosArray).CheckReference();
                containerObject.ReducePackage = lOwner;
                containerObject.OriginalObjectNumber = lOwner;
                containerObject.SequenceNumber = nRevision;
                objectValue = containerObject;
            }
            return objectValue;
        }
        /// <summary>
        /// Copies length bytes from the stream in chunks no larger than buffer, and stops early
        /// when a read returns fewer bytes than requested. For example, length 10000 with a
        /// 4096-byte buffer reads 4096, 4096, then 1808. A length of 0 makes a single zero-byte
        /// read. The collected data is rewound and passed to securityHandler with the object
        /// numbers. The result is cast with as, so a handler that returns another stream type
        /// yields null.
        /// </summary>
        internal PdfBlockStream DetachContext(int length, int objectNumber, int generationNumber, PdfSecurityHandler securityHandler, byte[] buffer)
        {
            int nCopyLen = 0;
            int nReadLen = 0;
            PdfBlockStream bufferedStream = new PdfBlockStream();
            do
            {
                nCopyLen = (buffer.Length < length) ? buffer.Length : length;
                nReadLen = this.stream.Read(buffer, 0, nCopyLen);
                bufferedStream.Write(buffer, 0, nReadLen);
                length -= nReadLen;
            } while (length > 0 && nCopyLen == nReadLen);            

            bufferedStream.Position = 0;
            bufferedStream = (securityHandler.CloneQueue(bufferedStream, objectNumber, generationNumber) as PdfBlockStream);
            return bufferedStream;
        }
	}
}
