/*
 * Parses COS objects (arrays, dictionaries, names, numbers, strings, booleans, nulls, indirect
 * references and stream bodies) from tokens produced by a DirectoryStream wrapped around the
 * document's PdfStream. Every read method pulls tokens into a caller-supplied byte buffer through
 * parser.FreePane, which returns the token length (negative on failure) and its AssemblyScope
 * kind, so the buffer only holds the latest token. ReadIndirectObject reads an object header and
 * body, handing containers to ReadArray and ReadDictionary, which recurse into each other for
 * nesting, and then reads any following stream bytes straight from the PdfStream through
 * ReadStreamData. String bytes and stream data go through whatever security handler is set at the
 * time of the call. Most malformed token sequences make these methods return null instead of
 * throwing.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Security;

    /// <summary>
    /// Reads COS objects.
    /// </summary>
    internal class PdfCosReader
    {
        // file stream.
        private PdfStream stream;

        // stream parser.
        private DirectoryStream parser;

        // security handler.
        private PdfSecurityHandler securityHandler;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal PdfCosReader(PdfStream stream)
        {
            // The same PdfStream is given to the parser and kept here for the raw byte reads done
            // in ReadIndirectObject and ReadStreamData.
            this.stream = stream;
            parser = new DirectoryStream(stream);
            // A FunctionEditor is the starting handler; each read uses the handler current at call
            // time, so a replacement must be assigned before the objects that need it are read.
            securityHandler = new FunctionEditor();
        }

        /// <summary>
        /// Gets document stream.
        /// </summary>
        internal PdfStream DocumentStream
        {
            get
            {
                return stream;
            }
        }

        /// <summary>
        /// Gets stream parser.
        /// </summary>
        internal DirectoryStream Parser
        {
            get
            {
                return parser;
            }
        }

        /// <summary>
        /// Gets security handler.
        /// </summary>
        internal PdfSecurityHandler SecurityHandler
        {
            get
            {
                return securityHandler;
            }

            // Objects already parsed keep the bytes they were given; only later reads use the new
            // handler.
            set
            {
                securityHandler = value;
            }
        }

        /// <summary>
        /// Reads array.
        /// </summary>
        /// <returns>Reads the array.</returns>
        internal PdfCosArray ReadArray(byte[] buffer, long objectNumber, int generationNumber)
        {
            // firstNumber and secondNumber hold back up to two integer tokens that may turn out to
            // be the object and generation numbers of an indirect reference; pendingNumbers counts
            // how many are held, from 0 to 2.
            int firstNumber = 0;
            int secondNumber = 0;
            int pendingNumbers = 0;
            AssemblyScope tokenType;
            int length;
            PdfCosArray array = new PdfCosArray();
            while (true)
            {
                // A negative length means the parser failed, and the whole array is abandoned with
                // null.
                length = this.parser.FreePane(buffer, out tokenType);
                if (length < 0)
                {
                    return null;
                }

                // Any token other than another uriCollection or a filterInitialized proves the
                // held numbers were plain values, so they are flushed into the array in their
                // original order before the token itself is handled.
                switch (tokenType)
                {
                    case AssemblyScope.uriCollection:
                    case AssemblyScope.filterInitialized:
                        break;

                    default:
                        if (pendingNumbers > 0)
                        {
                            array.Add(new PdfCosNumber(firstNumber));
                        }

                        if (pendingNumbers > 1)
                        {
                            array.Add(new PdfCosNumber(secondNumber));
                        }

                        pendingNumbers = 0;
                        break;
                }

                // A third uriCollection in a row means the oldest held number cannot be part of a
                // reference: for tokens 1 2 3, the 1 is added, 2 moves to firstNumber and one
                // number stays held, so the 3 becomes secondNumber below.
                if (tokenType == AssemblyScope.uriCollection && pendingNumbers == 2)
                {
                    array.Add(new PdfCosNumber(firstNumber));
                    firstNumber = secondNumber;
                    pendingNumbers--;
                }

                // These token kinds are not allowed inside an array, so the array is rejected.
                switch (tokenType)
                {
                    case AssemblyScope.filterID:
                    case AssemblyScope.childSession:
                    case AssemblyScope.variableLength:
                    case AssemblyScope.timerLength:
                    case AssemblyScope.activePath:
                    case AssemblyScope.lineToken:
                        return null;

                    // rootVersion closes the array; any held numbers were already flushed by the
                    // first switch because rootVersion falls into its default branch.
                    case AssemblyScope.rootVersion:
                        array.CloneQueue = false;
                        return array;
                    // The check above leaves pendingNumbers at 0 or 1 here, so at most two numbers
                    // are ever held; values are cast to int.
                    case AssemblyScope.uriCollection:
                        if (pendingNumbers == 0)
                        {
                            firstNumber = (int)NetworkQueue.CloneActivator(buffer, 0, length);
                        }

                        if (pendingNumbers == 1)
                        {
                            secondNumber = (int)NetworkQueue.CloneActivator(buffer, 0, length);
                        }

                        pendingNumbers++;
                        break;

                    // Two held numbers followed by filterInitialized become a reference, e.g. 12,
                    // 0 then filterInitialized gives PdfCosIndirectReference(12, 0); with fewer
                    // than two held numbers the array is invalid.
                    case AssemblyScope.filterInitialized:
                        if (pendingNumbers != 2)
                        {
                            return null;
                        }

                        array.Add(new PdfCosIndirectReference(firstNumber, secondNumber));
                        pendingNumbers = 0;
                        break;

                    case AssemblyScope.dataToken:
                        // Nested arrays reuse the buffer and the enclosing object's numbers, so
                        // strings inside them are handled with the outer object's identity; a
                        // failed child fails the whole array.
                        PdfCosArray childArray = ReadArray(buffer, objectNumber, generationNumber);
                        if (childArray == null)
                        {
                            return null;
                        }

                        array.Add(childArray);
                        break;

                    case AssemblyScope.versionCache:
                        // Nested dictionaries follow the same rule as nested arrays: same buffer
                        // and object numbers, and a null child rejects this array.
                        PdfCosDictionary childDictionary = ReadDictionary(buffer, objectNumber, generationNumber);
                        if (childDictionary == null)
                        {
                            return null;
                        }

                        array.Add(childDictionary);
                        break;

                    case AssemblyScope.lastManager:
                        // Name tokens get the prefix from ComponentService.CheckConnection(131)
                        // before being looked up with PdfNames.GetMatchingName, the same way in
                        // every reader here.
                        array.Add(PdfNames.GetMatchingName(ComponentService.CheckConnection(131) + Encoding.UTF8.GetString(buffer, 0, length)));
                        break;

                    case AssemblyScope.containerCache:
                        // containerCache values are stored without the int cast used for held
                        // uriCollection numbers.
                        array.Add(new PdfCosNumber(NetworkQueue.CloneActivator(buffer, 0, length)));
                        break;
                    case AssemblyScope.categoryInstance:
                        // The bytes are copied out of the shared buffer because the next token
                        // overwrites it; the copy goes through the security handler with this
                        // object's numbers, and a null result becomes an empty array. The string
                        // keeps both the text from NetworkQueue.ClearClient and the handled bytes.
                        byte[] data = new byte[length];
                        Array.Copy(buffer, data, length);
                        data = this.securityHandler.JoinTemplate(data, (int)objectNumber, generationNumber);
                        if (data == null)
                        {
                            data = new byte[0];
                        }

                        PdfCosString text = new PdfCosString(NetworkQueue.ClearClient(data, 0, data.Length));
                        text.BinaryValue = data;
                        array.Add(text);
                        break;
                    case AssemblyScope.nextVersion:
                        array.Add(new PdfCosBoolean(true));
                        break;

                    case AssemblyScope.addressMap:
                        array.Add(new PdfCosBoolean(false));
                        break;

                    case AssemblyScope.idCache:
                        // Null tokens add the shared PdfCosNull.DetachImage instance rather than a
                        // new object.
                        array.Add(PdfCosNull.DetachImage);
                        break;

                    // Any other token kind, queryInstance included, rejects the array.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Reads dictionary.
        /// </summary>
        /// <returns>Reads the dictionary.</returns>
        internal PdfCosDictionary ReadDictionary(byte[] buffer, long objectNumber, int generationNumber)
        {
            // The entries from ReadDictionaryEntries are passed as they are, including null when
            // parsing failed.
            return new PdfCosDictionary(ReadDictionaryEntries(buffer, objectNumber, generationNumber));
        }

        /// <summary>
        /// Reads dictionary entries.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> ReadDictionaryEntries(byte[] buffer, long objectNumber, int generationNumber)
        {
            AssemblyScope tokenType;
            string key = null;
            PdfCosObject value;
            int length;
            long firstNumber, secondNumber;
            bool repeat = true;
            Dictionary<PdfCosName, PdfCosObject> entries = new Dictionary<PdfCosName, PdfCosObject>();

            while (true)
            {
                // Each pass of the outer loop reads one key token; a negative length aborts with
                // null.
                length = this.parser.FreePane(buffer, out tokenType);
                if (length < 0)
                {
                    return null;
                }

                // repeat lets the inner loop handle a token that was already read ahead: when a
                // number value proves not to be part of a reference, the token after it is the
                // next key or the end, and looping again processes it without another read.
                repeat = true;
                while (repeat)
                {
                    repeat = false;

                    // timerLength ends the dictionary and returns the entries gathered so far.
                    if (tokenType == AssemblyScope.timerLength)
                    {
                        return entries;
                    }

                    // A two-byte queryInstance token spelling ID also ends the entries.
                    if (tokenType == AssemblyScope.queryInstance && length == 2 && buffer[0] == 'I' && buffer[1] == 'D')
                    {
                        return entries;
                    }

                    // Each entry must start with a name token; anything else rejects the
                    // dictionary.
                    if (tokenType != AssemblyScope.lastManager)
                    {
                        return null;
                    }

                    // The key is decoded now because reading the value overwrites buffer.
                    key = Encoding.UTF8.GetString(buffer, 0, length);

                    length = this.parser.FreePane(buffer, out tokenType);
                    if (length < 0)
                    {
                        return null;
                    }

                    switch (tokenType)
                    {
                        case AssemblyScope.dataToken:
                            value = ReadArray(buffer, objectNumber, generationNumber);
                            if (value == null)
                            {
                                return null;
                            }

                            break;

                        case AssemblyScope.versionCache:
                            value = ReadDictionary(buffer, objectNumber, generationNumber);
                            if (value == null)
                            {
                                return null;
                            }

                            break;

                        case AssemblyScope.lastManager:
                            value = PdfNames.GetMatchingName(ComponentService.CheckConnection(131) + Encoding.UTF8.GetString(buffer, 0, length));
                            break;

                        case AssemblyScope.containerCache:
                            value = new PdfCosNumber(NetworkQueue.CloneActivator(buffer, 0, length));
                            break;

                        // Strings are handled as in ReadArray, except that a null result from the
                        // handler gives a PdfCosString from its parameterless constructor rather
                        // than one built from empty bytes.
                        case AssemblyScope.categoryInstance:
                            byte[] data = new byte[length];
                            Array.Copy(buffer, data, length);
                            data = this.securityHandler.JoinTemplate(data, (int)objectNumber, generationNumber);
                            if (data != null)
                            {
                                value = new PdfCosString(NetworkQueue.ClearClient(data, 0, data.Length));
                                (value as PdfCosString).BinaryValue = data;
                            }
                            else
                            {
                                value = new PdfCosString();
                            }

                            break;

                        case AssemblyScope.nextVersion:
                            value = new PdfCosBoolean(true);
                            break;

                        case AssemblyScope.addressMap:
                            value = new PdfCosBoolean(false);
                            break;

                        case AssemblyScope.idCache:
                            value = PdfCosNull.DetachImage;
                            break;

                        // A number may be a plain value or the first half of an indirect
                        // reference, so one more token is read ahead to decide.
                        case AssemblyScope.uriCollection:
                            firstNumber = (long)NetworkQueue.CloneActivator(buffer, 0, length);

                            length = this.parser.FreePane(buffer, out tokenType);
                            if (length < 0)
                            {
                                return null;
                            }

                            // If the lookahead is the end marker, another key or ID, the number
                            // was a plain value: for keys A 42 B it stores A as 42, and repeat
                            // makes the inner loop handle B as the next key.
                            if (tokenType == AssemblyScope.timerLength ||
                                tokenType == AssemblyScope.lastManager ||
                                (tokenType == AssemblyScope.queryInstance && length == 2 && buffer[0] == 'I' && buffer[1] == 'D'))
                            {
                                PdfCosName numberKey = PdfNames.GetMatchingName(ComponentService.CheckConnection(131) + key);
                                entries[numberKey] = new PdfCosNumber(firstNumber);
                                repeat = true;
                                // continue goes back to the inner while test and skips the store
                                // below, so the number is not stored a second time.
                                continue;
                            }

                            // Otherwise the two numbers must be followed by filterInitialized to
                            // form a reference; any other sequence rejects the dictionary.
                            if (tokenType != AssemblyScope.uriCollection)
                            {
                                return null;
                            }

                            secondNumber = (long)NetworkQueue.CloneActivator(buffer, 0, length);

                            length = this.parser.FreePane(buffer, out tokenType);
                            if (length < 0)
                            {
                                return null;
                            }

                            if (tokenType != AssemblyScope.filterInitialized)
                            {
                                return null;
                            }

                            // The numbers are read as long but narrowed to int for the reference.
                            value = new PdfCosIndirectReference((int)firstNumber, (int)secondNumber);
                            break;

                        default:
                            return null;
                    }

                    // Assigning through the indexer means a repeated key keeps only the last value
                    // read for it.
                    if (key != null)
                    {
                        PdfCosName name = PdfNames.GetMatchingName(ComponentService.CheckConnection(131) + key);
                        entries[name] = value;
                    }

                    // Both are cleared so the next entry starts with no key or value carried over.
                    key = null;
                    value = null;
                }
            }
        }

        /// <summary>
        /// Reads a direct object.
        /// </summary>
        /// <returns>Object.</returns>
        internal PdfCosObject ReadObject(byte[] buffer, int objectNumber)
        {
            AssemblyScope tokenType;
            PdfCosObject obj = null;
            // There is no object header here; nested containers are read with object number 0 and
            // generation 0 passed to the string handling.
            int length = this.parser.FreePane(buffer, out tokenType);
            if (length < 0)
            {
                return null;
            }

            switch (tokenType)
            {
                case AssemblyScope.dataToken:
                    obj = ReadArray(buffer, 0L, 0);
                    if (obj == null)
                    {
                        return null;
                    }

                    break;

                case AssemblyScope.versionCache:
                    // Dictionaries become a PdfCosDictionaryContainer whose HideDatabase and
                    // OriginalObjectNumber both receive objectNumber.
                    Dictionary<PdfCosName, PdfCosObject> entries = ReadDictionaryEntries(buffer, 0L, 0);
                    if (entries == null)
                    {
                        return null;
                    }

                    obj = new PdfCosDictionaryContainer(entries);
                    (obj as PdfCosDictionaryContainer).HideDatabase = objectNumber;
                    (obj as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
                    break;

                case AssemblyScope.lastManager:
                    obj = PdfNames.GetMatchingName(ComponentService.CheckConnection(131) + Encoding.UTF8.GetString(buffer, 0, length));
                    break;

                // Both number token kinds give a PdfCosNumber, with no lookahead for a reference.
                case AssemblyScope.uriCollection:
                case AssemblyScope.containerCache:
                    obj = new PdfCosNumber(NetworkQueue.CloneActivator(buffer, 0, length));
                    break;
                case AssemblyScope.categoryInstance:
                    // The bytes are copied because buffer is reused, and both the text and the raw
                    // value come from the token as read.
                    byte[] data = new byte[length];
                    Buffer.BlockCopy(buffer, 0, data, 0, length);
                    obj = new PdfCosString(NetworkQueue.ClearClient(buffer, 0, length));
                    (obj as PdfCosString).BinaryValue = data;
                    break;

                case AssemblyScope.nextVersion:
                    obj = new PdfCosBoolean(true);
                    break;

                case AssemblyScope.addressMap:
                    obj = new PdfCosBoolean(false);
                    break;

                case AssemblyScope.idCache:
                    // A new PdfCosNull is made here instead of using the shared DetachImage
                    // instance.
                    obj = new PdfCosNull();
                    break;

                default:
                    return null;
            }

            return obj;
        }

        /// <summary>
        /// Reads indirect object.
        /// </summary>
        /// <returns>Cos object.</returns>
        internal PdfCosObject ReadIndirectObject(byte[] buffer, bool readStream = true, string objectKind = "")
        {
            PdfCosObject obj = null;
            long objectNumber = 0;
            int generationNumber = 0;
            long streamPosition = 0;
            AssemblyScope tokenType;
            int referencedNumber, referencedGeneration;
            PdfBlockStream streamData = null;
            // The header must be two uriCollection tokens then childSession; e.g. 7, 0,
            // childSession gives object number 7 and generation 0, and any other sequence returns
            // null.
            int length = this.parser.FreePane(buffer, out tokenType);
            if (length < 0)
            {
                return null;
            }

            if (tokenType != AssemblyScope.uriCollection)
            {
                return null;
            }

            objectNumber = (int)NetworkQueue.CloneActivator(buffer, 0, length);

            length = this.parser.FreePane(buffer, out tokenType);
            if (length < 0)
            {
                return null;
            }

            if (tokenType != AssemblyScope.uriCollection)
            {
                return null;
            }

            generationNumber = (int)NetworkQueue.CloneActivator(buffer, 0, length);

            length = this.parser.FreePane(buffer, out tokenType);
            if (length < 0)
            {
                return null;
            }

            if (tokenType != AssemblyScope.childSession)
            {
                return null;
            }

            // This is the first token of the object body.
            length = this.parser.FreePane(buffer, out tokenType);
            if (length < 0)
            {
                return null;
            }

            // tokenRead marks that the token after the body was already consumed during lookahead,
            // so it must not be read again below.
            bool tokenRead = false;
            // When objectKind equals the string from ComponentService.CheckConnection(504402),
            // only a numeric body is accepted.
            if (objectKind == ComponentService.CheckConnection(504402) && tokenType != AssemblyScope.containerCache && tokenType != AssemblyScope.uriCollection)
            {
                return null;
            }

            switch (tokenType)
            {
                case AssemblyScope.dataToken:
                    obj = ReadArray(buffer, objectNumber, generationNumber);
                    if (obj == null)
                    {
                        return null;
                    }

                    break;

                case AssemblyScope.versionCache:
                    obj = ReadDictionary(buffer, objectNumber, generationNumber);
                    if (obj == null)
                    {
                        return null;
                    }

                    break;

                case AssemblyScope.lastManager:
                    obj = PdfNames.GetMatchingName(ComponentService.CheckConnection(131) + Encoding.UTF8.GetString(buffer, 0, length));
                    break;

                case AssemblyScope.containerCache:
                    obj = new PdfCosNumber(NetworkQueue.CloneActivator(buffer, 0, length));
                    break;

                case AssemblyScope.categoryInstance:
                    byte[] data = new byte[length];
                    Array.Copy(buffer, data, length);
                    data = this.securityHandler.JoinTemplate(data, (int)objectNumber, generationNumber);
                    if (data != null)
                    {
                        obj = new PdfCosString(NetworkQueue.ClearClient(data, 0, data.Length));
                        (obj as PdfCosString).BinaryValue = data;
                    }
                    else
                    {
                        obj = PdfCosNull.DetachImage;
                    }

                    break;

                case AssemblyScope.nextVersion:
                    obj = new PdfCosBoolean(true);
                    break;

                case AssemblyScope.addressMap:
                    obj = new PdfCosBoolean(false);
                    break;

                case AssemblyScope.idCache:
                    obj = PdfCosNull.DetachImage;
                    break;

                case AssemblyScope.uriCollection:
                    // A numeric body may stand alone or begin a reference; if the next token is
                    // syncObjectHandle or variableLength the number stands alone and that token is
                    // the one after the body.
                    referencedNumber = (int)NetworkQueue.CloneActivator(buffer, 0, length);

                    length = this.parser.FreePane(buffer, out tokenType);
                    if (length < 0)
                    {
                        return null;
                    }

                    if (tokenType == AssemblyScope.syncObjectHandle || tokenType == AssemblyScope.variableLength)
                    {
                        obj = new PdfCosNumber(referencedNumber);
                        tokenRead = true;
                    }
                    else
                    {
                        if (tokenType != AssemblyScope.uriCollection)
                        {
                            return null;
                        }

                        referencedGeneration = (int)NetworkQueue.CloneActivator(buffer, 0, length);

                        length = this.parser.FreePane(buffer, out tokenType);
                        if (length < 0)
                        {
                            return null;
                        }

                        if (tokenType != AssemblyScope.filterInitialized)
                        {
                            return null;
                        }

                        obj = new PdfCosIndirectReference(referencedNumber, referencedGeneration);
                    }

                    break;

                case AssemblyScope.variableLength:
                    // variableLength straight after the header means an empty body, kept as the
                    // shared null; that token is itself the one after the body, so it is marked as
                    // read.
                    obj = PdfCosNull.DetachImage;
                    tokenRead = true;
                    break;

                default:
                    return null;
            }

            // Otherwise the token after the body is read now; it decides whether stream data
            // follows.
            if (!tokenRead)
            {
                length = this.parser.FreePane(buffer, out tokenType);
                if (length < 0)
                {
                    return null;
                }
            }

            // syncObjectHandle after the body starts stream data: bytes are read past any spaces,
            // and if the byte read is CR a following LF is consumed too, so both CR LF and LF line
            // ends leave the stream at the data.
            if (tokenType == AssemblyScope.syncObjectHandle)
            {
                int ch = this.stream.ReadByte();
                while (ch == ' ')
                {
                    int next = this.stream.ReadByte();
                    ch = next;
                }

                if (ch == '\r')
                {
                    ch = (int)this.stream.Peek();
                    if (ch == '\n')
                    {
                        ch = (int)this.stream.ReadByte();
                    }
                }

                // streamPosition records where the data starts and also serves below as the sign
                // that a stream was present; the length comes from the body dictionary.
                streamPosition = this.stream.Position;
                PdfCosDictionary dictionary = obj as PdfCosDictionary;
                // The length is looked up under the key from
                // ComponentService.CheckConnection(454094), with -1 as the default meaning no
                // usable length.
                int streamLength = dictionary.LoadDirectory(ComponentService.CheckConnection(454094), -1);
                if (streamLength < 0)
                {
                    // Fallback: when Type equals the string from
                    // ComponentService.CheckConnection(457823) and there is no Filter, the length
                    // is the sum of the W entries times Size, e.g. W of 1, 2, 1 with Size 10 gives
                    // 4 × 10 = 40 bytes.
                    string type = dictionary.GetKeyValueAsString(PdfNames.Type, string.Empty);
                    string filter = dictionary.GetKeyValueAsString(PdfNames.Filter, string.Empty);
                    if (type == ComponentService.CheckConnection(457823))
                    {
                        if (filter == string.Empty)
                        {
                            int size = dictionary.LoadDirectory(PdfNames.Size, 0);
                            PdfCosArray widths = dictionary[PdfNames.W] as PdfCosArray;
                            if (widths != null)
                            {
                                int[] widthValues = widths.ListImage();
                                streamLength = 0;
                                for (int index = 0; index < widthValues.Length; index++)
                                {
                                    streamLength += widthValues[index];
                                }

                                streamLength *= size;
                            }
                        }
                    }
                }

                // Data is read only for a known length and when readStream is true; otherwise
                // streamData stays null while the position is still recorded.
                if (streamLength >= 0 & readStream)
                {
                    streamData = ReadStreamData(streamLength, (int)objectNumber, generationNumber, this.securityHandler, buffer);
                }
            }
            else if (tokenType == AssemblyScope.variableLength)
            {
                // Without stream data the position stays 0, which selects the plain container
                // below.
                streamPosition = 0L;
            }
            else
            {
                streamPosition = 0L;
            }

            // Dictionaries are turned into containers: with a stream, the ClearSolution result
            // gets the data, its start offset and FormatTextFile set when the data was not read;
            // without one, CleanTemplate is used.
            if (obj.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer container = null;
                if (streamPosition > 0)
                {
                    container = (obj as PdfCosDictionary).ClearSolution();
                    (container as PdfCosStream).InternalStream = streamData;
                    (container as PdfCosStream).CloneServer = streamPosition;
                    (container as PdfCosStream).FormatTextFile = !readStream;
                }
                else
                {
                    container = (obj as PdfCosDictionary).CleanTemplate();
                }

                // Both HideDatabase and OriginalObjectNumber receive the object number, and
                // SequenceNumber the generation.
                container.HideDatabase = objectNumber;
                container.OriginalObjectNumber = objectNumber;
                container.SequenceNumber = generationNumber;
                obj = container;
            }

            return obj;
        }

        /// <summary>
        /// Reads encrypted, filtered and decoded stream.
        /// </summary>
        /// <returns>Stream.</returns>
        internal PdfBlockStream ReadStreamData(int length, int objectNumber, int generationNumber, PdfSecurityHandler securityHandler, byte[] buffer)
        {
            // Reads length bytes in chunks no larger than buffer and appends each chunk to a
            // PdfBlockStream.
            int chunkSize = 0;
            int bytesRead = 0;
            PdfBlockStream data = new PdfBlockStream();
            do
            {
                chunkSize = buffer.Length < length ? buffer.Length : length;
                bytesRead = this.stream.Read(buffer, 0, chunkSize);
                data.Write(buffer, 0, bytesRead);
                length -= bytesRead;
            }
            while (length > 0 && chunkSize == bytesRead);
            // The data is rewound so the security handler sees it from the start; its result is
            // cast with as, so a result that is not a PdfBlockStream comes back as null.
            data.Position = 0L;
            data = securityHandler.JoinTemplate(data, objectNumber, generationNumber) as PdfBlockStream;
            return data;
        }
    }
}
