/*
 * Parses PDF objects read from a PdfStream into Cos object trees. A DialogScope built over the
 * same stream serves as the tokenizer: each ReplacePane call fills the caller's byte buffer with
 * one token, reports its kind through the Queue out value, and returns the byte count, which is
 * negative on failure. ReplacePane parses a whole numbered object with any stream data, and
 * AllocateProject parses a single bare value. CloneView and SearchBitmap recurse into each other
 * for nested arrays and dictionaries. String and stream bytes pass through the PdfSecurityHandler
 * together with the owning object and generation numbers, and any unexpected token makes the whole
 * parse return null.
 */
using System;

namespace MivaFen.Mono
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Security;
    using System.Collections.Generic;
    using System.Text;

    class XmlFile
    {
        /// <summary>
        /// The underlying stream. The tokenizer reads from it and ConnectDrive reads raw stream
        /// data from it directly, so both share one read position.
        /// </summary>
        private PdfStream rootPath;
        private DialogScope captionCollection;
        /// <summary>
        /// Transforms string and stream bytes. It starts as a DomainStream and can be replaced
        /// through CheckTemplate before parsing.
        /// </summary>
        private PdfSecurityHandler addressHeader;

        internal XmlFile(PdfStream rootPath)
        {
            this.rootPath = rootPath;
            this.captionCollection = new DialogScope(rootPath);
            this.addressHeader = new DomainStream();
        }

        internal PdfStream ProcessDrive
        {
            get { return this.rootPath; }
        }

        internal DialogScope DisposeDomain
        {
            get { return this.captionCollection; }
        }

        internal PdfSecurityHandler CheckTemplate
        {
            get { return this.addressHeader; }
            set { this.addressHeader = value; }
        }

        /// <summary>
        /// Parses array elements after the opening token until the rootHandler token closes the
        /// array. rootPath is the token buffer, and the two numbers are the object and generation
        /// passed to the security handler. Integers are held back, at most two at a time in byte1
        /// and byte2, because two integers followed by an addressHeader token form one indirect
        /// reference rather than two numbers.
        /// </summary>
        internal PdfCosArray CloneView(byte[] rootPath, long captionCollection, int addressHeader)
        {
            int byte1 = 0;
            int byte2 = 0;
            int numCounter = 0;

            PdfCosArray array = new PdfCosArray();

            int byteCount = 0;

            while (true)
            {
                Queue x;
                byteCount = this.captionCollection.ReplacePane(rootPath, out x);

                if (byteCount < 0)
                    return null;

                // Any token other than an integer or the reference marker first flushes the held
                // integers as plain numbers, which keeps element order intact.
                switch (x)
                {
                    case Queue.rootPath:
                    case Queue.addressHeader:
                        break;
                    default:
                        if (numCounter > 0)
                            array.Add(new PdfCosNumber((double)byte1));

                        if (numCounter > 1)
                            array.Add(new PdfCosNumber((double)byte2));

                        numCounter = 0;
                        break;
                }

                // When a third integer arrives with two already held, the oldest is emitted and
                // the pair shifts. Tracing 1 2 3 0 R ] gives the number 1, the number 2 and the
                // reference 3 0.
                if (x == Queue.rootPath && numCounter == 2)
                {
                    array.Add(new PdfCosNumber((double)byte1));
                    byte1 = byte2;

                    numCounter -= 1;
                }
                
                switch (x)
                {
                    case Queue.rootPath:
                        if (numCounter == 0)
                        {
                            byte1 = (int)AssistantStack.NavigateImage(rootPath, 0, byteCount);
                        }
                        if (numCounter == 1)
                        {
                            byte2 = (int)AssistantStack.NavigateImage(rootPath, 0, byteCount);
                        }
                        numCounter += 1;
                        break;
                    case Queue.addressHeader: 
                        // A reference marker without exactly two held integers fails the whole
                        // parse.
                        if (numCounter != 2)
                            return null;
                        array.Add(new PdfCosIndirectReference((int)byte1, (int)byte2));
                        numCounter = 0;
                        break;
                    case Queue.urlInitialized: 
                        // Nested arrays and dictionaries recurse with the same object numbers, so
                        // their strings are transformed with the enclosing object's values.
                        PdfCosArray arr = this.CloneView(rootPath, captionCollection, addressHeader);
                        if (arr == null)
                            return null;
                        array.Add(arr);
                        break;
                    case Queue.keywordsToken: 
                        PdfCosDictionary dict = this.NavigateImage(rootPath, captionCollection, addressHeader);
                        if (dict == null)
                            return null;
                        array.Add(dict);
                        break;
                    case Queue.timerHandle: 
                        // Name tokens are prefixed with a resource string before lookup through
                        // PdfNames.GetMatchingName, in the same way in every parse method.
                        array.Add(PdfNames.GetMatchingName(ResourceList.FindBuilder(131) + Encoding.UTF8.GetString(rootPath, 0, byteCount)));
                        break;
                    case Queue.captionCollection: 
                        array.Add(new PdfCosNumber(AssistantStack.NavigateImage(rootPath, 0, byteCount)));
                        break;
                    case Queue.outputHandle: 
                        // The token is copied out of the shared buffer before the handler runs,
                        // since the next token read overwrites that buffer. A null result becomes
                        // an empty byte array, which gives an empty string.
                        byte[] bStr = new byte[byteCount];
                        Array.Copy(rootPath, bStr, byteCount);
                        bStr = this.addressHeader.ProcessSymbol(bStr, (int)captionCollection, addressHeader);
                        if (bStr == null)
                            bStr = new byte[0];

                        PdfCosString str = new PdfCosString(AssistantStack.DisposeDomain(bStr, 0, bStr.Length));
                        str.BinaryValue = bStr;
                        array.Add(str);
                        break;
                    case Queue.lockHandle: 
                        array.Add(new PdfCosBoolean(true));
                        break;
                    case Queue.nextWrapper: 
                        array.Add(new PdfCosBoolean(false));
                        break;
                    case Queue.currentName: 
                        array.Add(PdfCosNull.BuildSelection);
                        break;
                    case Queue.rootHandler: 
                        // This is the only successful exit. Running out of tokens gives a negative
                        // count and therefore null.
                        array.DeployVector = false;
                        return array;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Wraps the entries collected by SearchBitmap; the actual key/value parsing happens there.
        /// </summary>
        internal PdfCosDictionary NavigateImage(byte[] rootPath, long captionCollection, int addressHeader)
        {
            return new PdfCosDictionary(this.SearchBitmap(rootPath, captionCollection, addressHeader));
        }

        /// <summary>
        /// Reads key/value pairs after an opening dictionary token. It returns the collected
        /// entries on the queryList token or on a two-byte "ID" keyword token, and fails when a key
        /// is not a name token. A repeated key overwrites the earlier value.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> SearchBitmap(byte[] rootPath, long captionCollection, int addressHeader)
        {
            Queue x;
            string s = null;
            PdfCosObject obj;
            int byteCount;
            long byte1, byte2;
            bool replaceDictionary = true;

            Dictionary<PdfCosName, PdfCosObject> dict = new Dictionary<PdfCosName, PdfCosObject>();

            while (true)
            {
                byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                if (byteCount < 0)
                    return null;

                replaceDictionary = true;
                // The inner loop repeats only when an integer's lookahead has already read the
                // following token. replaceDictionary lets that token be treated as the next key or
                // terminator without reading another one.
                while (replaceDictionary)
                {
                    replaceDictionary = false;
                    if (x == Queue.queryList)
                        return dict;
                    else if (x == Queue.timerCount && byteCount == 2 && rootPath[0] == 'I' && rootPath[1] == 'D')
                        return dict;
                    else if (x != Queue.timerHandle)
                        return null;

                    s = Encoding.UTF8.GetString(rootPath, 0, byteCount);

                    byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                    if (byteCount < 0)
                        return null;

                    switch (x)
                    {
                        case Queue.urlInitialized: 
                            obj = this.CloneView(rootPath, captionCollection, addressHeader);
                            if (obj == null)
                                return null;
                            break;
                        case Queue.keywordsToken: 
                            obj = this.NavigateImage(rootPath, captionCollection, addressHeader);
                            if (obj == null)
                                return null;
                            break;
                        case Queue.timerHandle: 
                            obj = PdfNames.GetMatchingName(ResourceList.FindBuilder(131) + Encoding.UTF8.GetString(rootPath, 0, byteCount));
                            break;
                        case Queue.captionCollection: 
                            obj = new PdfCosNumber(AssistantStack.NavigateImage(rootPath, 0, byteCount));
                            break;
                        case Queue.outputHandle: 
                            byte[] bStr = new byte[byteCount];
                            Array.Copy(rootPath, bStr, byteCount);
                            bStr = this.addressHeader.ProcessSymbol(bStr, (int)captionCollection, addressHeader);
                            if (bStr != null)
                            {
                                obj = new PdfCosString(AssistantStack.DisposeDomain(bStr, 0, bStr.Length));
                                (obj as PdfCosString).BinaryValue = bStr;
                            }
                            else
                            {
                                // A null handler result gives an empty PdfCosString here.
                                obj = new PdfCosString();
                            }
                            break;
                        case Queue.lockHandle: 
                            obj = new PdfCosBoolean(true);
                            break;
                        case Queue.nextWrapper: 
                            obj = new PdfCosBoolean(false);
                            break;
                        case Queue.currentName: 
                            obj = PdfCosNull.BuildSelection;
                            break;
                        // An integer value needs one token of lookahead. If a name, the terminator
                        // or ID follows, the integer is stored as a number and the lookahead token
                        // is reprocessed. If another integer and then addressHeader follow, the
                        // three tokens form a reference. Example: /A 12 /B stores 12 and reuses /B
                        // as the next key, while /A 5 0 R stores the reference 5 0.
                        case Queue.rootPath: 
                            byte1 = AssistantStack.NavigateImage(rootPath, 0, byteCount);
                            byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                            if (byteCount < 0)
                                return null;
                            if( x == Queue.queryList ||
                                x == Queue.timerHandle ||
                                (x == Queue.timerCount && byteCount ==2 && rootPath[0] == 'I' && rootPath[1] == 'D'))
                            {
                                PdfCosName key = PdfNames.GetMatchingName(ResourceList.FindBuilder(131) + s);
                                dict[key] = new PdfCosNumber((double)byte1);

                                replaceDictionary = true;
                                // continue goes back to the inner while test and skips the store
                                // below, because the number has already been stored.
                                continue;
                            }
                            if (x == Queue.rootPath)
                            {
                                byte2 = AssistantStack.NavigateImage(rootPath, 0, byteCount);
                                byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                                if (byteCount < 0)
                                    return null;
                                if (x == Queue.addressHeader)
                                {
                                    obj = new PdfCosIndirectReference((int)byte1, (int)byte2);
                                    break;
                                }
                            }
                            // Two integers not followed by a reference marker, or one integer
                            // followed by any other token, fail.
                            return null;
                        default:
                            return null;
                    }

                    // s is cleared afterwards so that a key never carries over into the next pair.
                    if (s != null)
                    {
                        PdfCosName key = PdfNames.GetMatchingName(ResourceList.FindBuilder(131) + s);
                        dict[key] = obj;
                    }

                    s = null;
                    obj = null;
                }
            }
        }

        /// <summary>
        /// Parses a single value with no obj header and tags arrays and dictionaries with
        /// captionCollection as both ToggleQueue and OriginalObjectNumber. Nested content is parsed
        /// with object and generation 0. A top-level string keeps its bytes as read, without the
        /// security handler. Integers and reals both become PdfCosNumber, with no reference
        /// lookahead.
        /// </summary>
        internal PdfCosObject AllocateProject(byte[] rootPath, int captionCollection)
        {
            Queue x;
            PdfCosObject obj = null;

            int byteCount = this.captionCollection.ReplacePane(rootPath, out x);

            if (byteCount < 0)
                return null;

            switch (x)
            {
                case Queue.urlInitialized: 
                    obj = this.CloneView(rootPath, 0, 0);
                    if (obj == null)
                        return null;
                    obj = (obj as PdfCosArray).UpdateStub();
                    (obj as PdfCosArrayContainer).ToggleQueue = captionCollection;
                    (obj as PdfCosArrayContainer).OriginalObjectNumber = captionCollection;
                    break;
                case Queue.keywordsToken: 
                    Dictionary<PdfCosName, PdfCosObject> dict = this.SearchBitmap(rootPath, 0, 0);
                    if (dict == null)
                        return null;
                    obj = new PdfCosDictionaryContainer(dict);

                    (obj as PdfCosDictionaryContainer).ToggleQueue = captionCollection;
                    (obj as PdfCosDictionaryContainer).OriginalObjectNumber = captionCollection;
                    break;
                case Queue.timerHandle: 
                    obj = PdfNames.GetMatchingName(ResourceList.FindBuilder(131) + Encoding.UTF8.GetString(rootPath, 0, byteCount));
                    break;
                case Queue.rootPath: 
                case Queue.captionCollection: 
                    obj = new PdfCosNumber(AssistantStack.NavigateImage(rootPath, 0, byteCount));
                    break;
                case Queue.outputHandle: 
                    byte[] bStr = new byte[byteCount];
                    Buffer.BlockCopy(rootPath, 0, bStr, 0, byteCount);
                    obj = new PdfCosString(AssistantStack.DisposeDomain(rootPath, 0, byteCount));
                    (obj as PdfCosString).BinaryValue = bStr;
                    break;
                case Queue.lockHandle: 
                    obj = new PdfCosBoolean(true);
                    break;
                case Queue.nextWrapper: 
                    obj = new PdfCosBoolean(false);
                    break;
                case Queue.currentName: 
                    obj = new PdfCosNull();
                    break;
                default:
                    return null;
            }

            return obj;
        }

        /// <summary>
        /// Parses an indirect object: two integers, the messageMap token, one value, then either a
        /// stream token with its data or lineInitialized. captionCollection controls whether stream
        /// data is read now. byte1 and byte2 hold the object and generation numbers, which are used
        /// for the handler and stamped on containers.
        /// </summary>
        internal PdfCosObject ReplacePane(byte[] rootPath, bool captionCollection = true, string addressHeader = "")
        {
            PdfCosObject obj = null;
            long byte1 = 0;
            int byte2 = 0;
            long l;
            int byteCount;
            Queue x;
            PdfBlockStream stream = null;

            byteCount = this.captionCollection.ReplacePane(rootPath, out x);
            if (byteCount < 0)
                return null;
            if (x != Queue.rootPath)
                return null;

            byte1 = (int)AssistantStack.NavigateImage(rootPath, 0, byteCount);

            byteCount = this.captionCollection.ReplacePane(rootPath, out x);
            if (byteCount < 0)
                return null;

            if (x != Queue.rootPath)
                return null;

            byte2 = (int)AssistantStack.NavigateImage(rootPath, 0, byteCount);

            byteCount = this.captionCollection.ReplacePane(rootPath, out x);
            if (byteCount < 0)
                return null;

            if (x != Queue.messageMap)
                return null;

            byteCount = this.captionCollection.ReplacePane(rootPath, out x);
            if (byteCount < 0)
                return null;

            // Set when lookahead has already consumed the token after the value, so that no
            // further token is read after the switch.
            bool l_numberobj = false;

            // When addressHeader equals resource string 504411, only an integer or real value is
            // accepted.
            if(addressHeader == ResourceList.FindBuilder(504411) && x != Queue.captionCollection && x != Queue.rootPath)
                return null;

            switch(x)
            {
                case Queue.urlInitialized:  
                    obj = this.CloneView(rootPath, byte1, byte2);
                    if (obj == null)
                        return null;
                    break;
                case Queue.keywordsToken: 
                    obj = this.NavigateImage(rootPath, byte1, byte2);
                    if (obj == null)
                        return null;
                    break;
                case Queue.timerHandle: 
                    obj = PdfNames.GetMatchingName(ResourceList.FindBuilder(131) + Encoding.UTF8.GetString(rootPath, 0, byteCount));
                    break;
                case Queue.captionCollection: 
                    obj = new PdfCosNumber(AssistantStack.NavigateImage(rootPath, 0, byteCount));
                    break;
                case Queue.outputHandle: 
                    byte[] bStr = new byte[byteCount];
                    Array.Copy(rootPath, bStr, byteCount);
                    bStr = this.addressHeader.ProcessSymbol(bStr, (int)byte1, byte2);
                    if (bStr != null)
                    {
                        obj = new PdfCosString(AssistantStack.DisposeDomain(bStr, 0, bStr.Length));
                        (obj as PdfCosString).BinaryValue = bStr;
                    }
                    else
                    {
                        obj = PdfCosNull.BuildSelection;
                    }

                    break;
                case Queue.lockHandle: 
                    obj = new PdfCosBoolean(true);
                    break;
                case Queue.nextWrapper: 
                    obj = new PdfCosBoolean(false);
                    break;
                case Queue.currentName: 
                    obj = PdfCosNull.BuildSelection;
                    break;
                // An integer value needs lookahead. A following stream or lineInitialized token
                // means a plain number, another integer followed by addressHeader means a
                // reference, and anything else fails. l holds the integer here and is reused below
                // for the stream data offset.
                case Queue.rootPath:
                    l = (int)AssistantStack.NavigateImage(rootPath, 0, byteCount);
                    byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                    if (byteCount < 0)
                        return null;
                    if (x == Queue.addressInstance || 
                        x == Queue.lineInitialized)
                    {
                        obj = new PdfCosNumber((double)l);
                        l_numberobj = true;
                    }
                    else if (x == Queue.rootPath)
                    {
                        int l1 = (int)AssistantStack.NavigateImage(rootPath, 0, byteCount);
                        byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                        if (byteCount < 0)
                            return null;

                        if (x == Queue.addressHeader)
                        {
                            obj = new PdfCosIndirectReference((int)l, l1);
                            break;
                        }
                        else
                            return null;
                    }
                    else
                        return null;
                    break;
                // An object with no value before lineInitialized becomes the shared null object,
                // and that token counts as already consumed.
                case Queue.lineInitialized:
                    obj = PdfCosNull.BuildSelection;
                    l_numberobj = true;
                    break;
                default:
                    return null;
            }

            if (!l_numberobj)
            {
                byteCount = this.captionCollection.ReplacePane(rootPath, out x);
                if (byteCount < 0)
                    return null;
            }

            // Stream data begins after the keyword. Spaces (byte 32) are skipped, then a CR is
            // followed by consuming one LF only if the next byte is LF, so both CR LF and a lone
            // LF are passed over.
            if (x == Queue.addressInstance)
            {
                // streamStart
                int read = this.rootPath.ReadByte();
                int prevByte;
                while (read == 32)
                {
                    prevByte = this.rootPath.ReadByte();
                    read = prevByte;
                }

                if (read == 13)
                {
                    read = this.rootPath.Peek();
                    if (read == 10)
                    {
                        read = this.rootPath.ReadByte();
                    }
                }

                // Records the offset where the data starts; it is stored on the stream object as
                // CheckIcon.
                l = this.rootPath.Position;

                // Only a dictionary may own a stream; any other value followed by a stream token
                // fails.
                PdfCosDictionary dict = obj as PdfCosDictionary;
                if (dict == null)
                    return null;
                int streamLength = dict.ExtractSymbol(ResourceList.FindBuilder(454103), -1);

                // Without a usable length entry, a dictionary whose Type matches resource 457832
                // and has no filter gets its length as the sum of W times Size. For example, W [1
                // 2 1] with Size 10 gives 4 × 10 = 40 bytes. Negative inputs, or a product that
                // would exceed int.MaxValue, leave the length at -1.
                if (streamLength < 0)
                {
                    string t = dict.GetKeyValueAsString(PdfNames.Type, "");
                    string f = dict.GetKeyValueAsString(PdfNames.Filter, "");

                    if (t == ResourceList.FindBuilder(457832) && f == "")
                    {
                        int size = dict.ExtractSymbol(PdfNames.Size, 0);
                        PdfCosArray wArr = dict[PdfNames.W] as PdfCosArray;
                        if (wArr != null)
                        {
                            int[] w = wArr.UpdateAddin();
                            long rowLength = 0;
                            for (int i = 0; i < w.Length; i++)
                                rowLength += w[i];

                            if (rowLength < 0 || size < 0 || rowLength > int.MaxValue ||
                                (size > 0 && rowLength > int.MaxValue / size))
                                streamLength = -1;
                            else
                                streamLength = (int)(rowLength * size);
                        }
                    }
                }
               
                // Data is read immediately only when captionCollection is true and the length is
                // known. Otherwise stream stays null and only the offset is kept.
                if (streamLength >= 0 & captionCollection)
                {
                    stream = this.ConnectDrive(streamLength, (int)byte1, (int)byte2, this.addressHeader, rootPath);
                }
            }
            else if(x == Queue.lineInitialized)
            {
                // Non-stream endings clear l, which may still hold the integer parsed above, so
                // that only a real stream keyword leaves a positive data offset.
                l = 0;
            }
            else
            {
                l = 0;
            }

            // A dictionary with a positive offset becomes a stream object carrying the read data
            // and the offset, with CopyMethod set when reading was deferred. Other dictionaries
            // become plain containers. Both kinds receive the object and generation numbers.
            if (obj.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer dict;

                if (l > 0)
                {
                    dict = (obj as PdfCosDictionary).ExtractOptions();
                    (dict as PdfCosStream).InternalStream = stream;
                    (dict as PdfCosStream).CheckIcon = l;
                    (dict as PdfCosStream).CopyMethod = captionCollection == false;

                }
                else
                {
                    dict = (obj as PdfCosDictionary).RemoveQueue();
                }
                dict.ToggleQueue = (int)byte1;
                dict.OriginalObjectNumber = (int)byte1;
                dict.SequenceNumber = byte2;

                obj = dict;
            }

            // Arrays are converted to numbered containers in the same way. Numbers, names, strings
            // and other leaf values are returned as parsed.
            if (obj.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer arr = (obj as PdfCosArray).UpdateStub();
                arr.ToggleQueue = (int)byte1;
                arr.OriginalObjectNumber = (int)byte1;
                arr.SequenceNumber = byte2;

                obj = arr;
            }

            return obj;
        }

        /// <summary>
        /// Copies rootPath bytes from the underlying stream into a new PdfBlockStream, in chunks
        /// the size of nextWrapper. It then rewinds the stream and passes it through lockHandle
        /// with the object and generation numbers. Example: a 4096-byte buffer and a length of
        /// 10000 read 4096, 4096 and then 1808 bytes.
        /// </summary>
        internal PdfBlockStream ConnectDrive(int rootPath, int captionCollection, int addressHeader, PdfSecurityHandler lockHandle, byte[] nextWrapper)
        {
            int byteToRead = 0;
            int byteRead = 0;

            PdfBlockStream stream = new PdfBlockStream();

            // The loop ends once the count is used up or a read returns fewer bytes than
            // requested, so a truncated file yields a shorter stream.
            do
            {
                // nextWrapper is the tokenizer's shared buffer, and its contents are overwritten
                // here.
                byteToRead = nextWrapper.Length < rootPath ? nextWrapper.Length : rootPath;
                byteRead = this.rootPath.Read(nextWrapper, 0, byteToRead);
                stream.Write(nextWrapper, 0, byteRead);
                rootPath -= byteRead;
            } while (rootPath > 0 && byteToRead == byteRead);

            stream.Position = 0;
            // The handler's result is cast with as, so any other stream type comes back as null.
            stream = lockHandle.ProcessSymbol(stream, captionCollection, addressHeader) as PdfBlockStream;

            return stream;
        }
    }
}
