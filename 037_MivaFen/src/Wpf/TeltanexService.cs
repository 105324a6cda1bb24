/*
 * Parses PDF object syntax from a shared PdfStream into COS objects. ReplaceFile reads a whole
 * indirect object: two integers, a header token, a value and an optional stream body.
 * SelectActivator, CloseConnection/CheckBuilder and SelectAssistant handle arrays, dictionary
 * entries and a single value. Every parsing method pulls tokens from one ContextFactory built over
 * the stream, so each call resumes where the last one stopped, and nested arrays and dictionaries
 * are parsed by mutual recursion over the same token sequence. The caller supplies the byte buffer
 * that each token is written into, and that buffer is also reused as scratch space when a stream
 * body is copied. String tokens and stream bodies pass through the current PdfSecurityHandler,
 * along with object and generation numbers, before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
namespace MivaFen.Wpf
{
    internal class TeltanexService
    {
        /// <summary>
        /// The tokenizer reads from this stream, and ReplaceFile and ShowDockingPane also read from
        /// it directly after a stream keyword, so all of them share one read position.
        /// </summary>
        private PdfStream handlerHeader;
        /// <summary>
        /// The tokenizer over handlerHeader. Each ReplaceFile call writes the next token's bytes
        /// into the caller's buffer, reports the token kind and returns the byte count; a negative
        /// count is treated as failure everywhere below.
        /// </summary>
        private ContextFactory timerID;
        /// <summary>
        /// Transforms string bytes and stream bodies using an object and generation number. It
        /// starts as an ImageInvoker and can be replaced through ConnectPath, which affects only
        /// strings and streams parsed after the change.
        /// </summary>
        private PdfSecurityHandler uriMap;

        /// <summary>
        /// The tokenizer is built over the same stream object, so token reads and the direct byte
        /// reads for stream bodies move one shared position.
        /// </summary>
        internal TeltanexService(PdfStream handlerHeader)
        {
            this.handlerHeader = handlerHeader;
            timerID = new ContextFactory(handlerHeader);
            uriMap = new ImageInvoker();
        }

        /// <summary>
        /// Reading from this stream moves the position the parsers continue from.
        /// </summary>
        internal PdfStream AttachEmulator
        {
            get
            {
                return handlerHeader;
            }
        }

        internal ContextFactory LoadDisk
        {
            get
            {
                return timerID;
            }
        }

        internal PdfSecurityHandler ConnectPath
        {
            get
            {
                return uriMap;
            }
            set
            {
                uriMap = value;
            }
        }

        /// <summary>
        /// Parses array elements after the opening token up to the closing token and returns the
        /// array. It returns null on a read failure, an unknown token or a failed nested parse.
        /// timerID and uriMap are the object and generation numbers handed to the security handler
        /// for strings. Integers are held back, up to two at a time, because two integers followed
        /// by the reference token form one indirect reference instead of two numbers.
        /// </summary>
        internal PdfCosArray SelectActivator(byte[] handlerHeader, long timerID, int uriMap)
        {
            // gatherTimezoneOffset and nextValue hold the pending integers in order, and
            // replaceFile counts how many are pending, from 0 to 2.
            int gatherTimezoneOffset = 0;
            int nextValue = 0;
            int replaceFile = 0;
            PdfCosArray rectSourceTarget = new PdfCosArray();

            // For [1 2 3 R 4] the loop emits 1 when 3 arrives, turns 2 3 R into a reference, keeps
            // 4 pending and flushes it at the closing token, giving [1, 2 3 R, 4].
            while (true)
            {
                XmlFileFactory token;
                int readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                if (readFile < 0)
                {
                    return null;
                }

                // Any token other than an integer or the reference token means the pending
                // integers cannot start a reference. They are written out as plain numbers first,
                // so they keep their place before the new element.
                if (token != XmlFileFactory.handlerHeader && token != XmlFileFactory.uriMap)
                {
                    if (replaceFile > 0)
                    {
                        rectSourceTarget.Add(new PdfCosNumber(gatherTimezoneOffset));
                    }

                    if (replaceFile > 1)
                    {
                        rectSourceTarget.Add(new PdfCosNumber(nextValue));
                    }

                    replaceFile = 0;
                }

                switch (token)
                {
                    case XmlFileFactory.handlerHeader:
                        {
                            // On a third integer the oldest pending one is emitted and the second
                            // moves to the first slot, so the two most recent integers always
                            // remain candidates for a reference.
                            if (replaceFile == 2)
                            {
                                rectSourceTarget.Add(new PdfCosNumber(gatherTimezoneOffset));
                                gatherTimezoneOffset = nextValue;
                                replaceFile--;
                            }

                            if (replaceFile == 0)
                            {
                                // CheckBuilder's result is cast to int, so pending integers are
                                // kept and later emitted as int values.
                                gatherTimezoneOffset = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);
                            }

                            if (replaceFile == 1)
                            {
                                nextValue = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);
                            }

                            replaceFile++;

                            continue;
                        }
                    case XmlFileFactory.uriMap:
                        {
                            // A reference token is accepted only right after two pending integers;
                            // otherwise the whole array is rejected.
                            if (replaceFile != 2)
                            {
                                return null;
                            }

                            rectSourceTarget.Add(new PdfCosIndirectReference(gatherTimezoneOffset, nextValue));
                            replaceFile = 0;

                            continue;
                        }
                    case XmlFileFactory.logCollection:
                        {
                            // This is the only case that ends the loop with a result. Pending
                            // integers were already flushed above, because this token is neither
                            // an integer nor the reference token.
                            rectSourceTarget.BatchBuildDomain = false;
                            return rectSourceTarget;
                        }
                    case XmlFileFactory.sessionDisposed:
                        {
                            // A nested array is parsed recursively with the same numbers and
                            // consumes tokens up to its own closing token before this loop
                            // continues.
                            PdfCosArray dispatchEvent = SelectActivator(handlerHeader, timerID, uriMap);
                            if (dispatchEvent == null)
                            {
                                return null;
                            }
                            rectSourceTarget.Add(dispatchEvent);

                            continue;
                        }
                    case XmlFileFactory.firstPath:
                        {
                            // A nested dictionary consumes tokens up to its own terminator; a null
                            // result rejects the enclosing array too.
                            PdfCosDictionary dictionary = CheckBuilder(handlerHeader, timerID, uriMap);
                            if (dictionary == null)
                            {
                                return null;
                            }
                            rectSourceTarget.Add(dictionary);

                            continue;
                        }
                    case XmlFileFactory.childLock:
                        {
                            // The name token's bytes are UTF-8 decoded and given a leading slash
                            // before the lookup in PdfNames.
                            rectSourceTarget.Add(PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(handlerHeader, 0, readFile)));

                            continue;
                        }
                    case XmlFileFactory.timerID:
                        {
                            rectSourceTarget.Add(new PdfCosNumber(TextFileCollection.CheckBuilder(handlerHeader, 0, readFile)));

                            continue;
                        }
                    case XmlFileFactory.windowHandle:
                        {
                            // The token bytes are copied out because the shared buffer is
                            // overwritten by the next token read. A null result from the handler
                            // becomes an empty byte array here.
                            byte[] range = new byte[readFile];
                            Array.Copy(handlerHeader, range, readFile);

                            range = this.uriMap.ToggleSelection(range, (int)timerID, uriMap);

                            if (range == null)
                            {
                                range = new byte[0];
                            }

                            // The string keeps both the text decoded by
                            // TextFileCollection.LoadDisk and the transformed bytes in
                            // BinaryValue.
                            PdfCosString str = new PdfCosString(TextFileCollection.LoadDisk(range, 0, range.Length));
                            str.BinaryValue = range;

                            rectSourceTarget.Add(str);

                            continue;
                        }
                    case XmlFileFactory.reasonHeader:
                        {
                            rectSourceTarget.Add(new PdfCosBoolean(true));

                            continue;
                        }
                    case XmlFileFactory.messageToken:
                        {
                            rectSourceTarget.Add(new PdfCosBoolean(false));

                            continue;
                        }
                    case XmlFileFactory.currentLine:
                        {
                            // The shared null instance is added rather than a new object.
                            rectSourceTarget.Add(PdfCosNull.DisableDrive);

                            continue;
                        }
                }

                // Reached only when the switch matches no case, so an unknown token ends the loop
                // and the array is rejected.
                break;
            }

            return null;
        }

        /// <summary>
        /// Wraps the entries from CloseConnection in a PdfCosDictionary; a null from the entry
        /// parser is returned unchanged.
        /// </summary>
        internal PdfCosDictionary CheckBuilder(byte[] handlerHeader, long timerID, int uriMap)
        {
            Dictionary<PdfCosName, PdfCosObject> entries = CloseConnection(handlerHeader, timerID, uriMap);
            if (entries == null)
            {
                return null;
            }
            return new PdfCosDictionary(entries);
        }

        /// <summary>
        /// Reads key/value pairs after a dictionary's opening token until the closing token, or
        /// until a two-byte "ID" keyword, which also ends the entries. Keys must be name tokens,
        /// and a repeated key overwrites the earlier value. Returns null on a read failure, a
        /// non-name key, an unknown value token or a failed nested parse. timerID and uriMap are
        /// the object and generation numbers given to the security handler for strings.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> CloseConnection(byte[] handlerHeader, long timerID, int uriMap)
        {
            string name = null;
            bool ptp = true;

            Dictionary<PdfCosName, PdfCosObject> dictionary = new Dictionary<PdfCosName, PdfCosObject>();

            while (true)
            {
                XmlFileFactory token;
                int readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                if (readFile < 0)
                {
                    return null;
                }

                // ptp drives the inner loop. It is set again only when an integer value needed one
                // token of lookahead, so the token already read is processed as the next key or
                // terminator without reading another.
                ptp = true;

                while (ptp)
                {
                    ptp = false;

                    if (token == XmlFileFactory.namesMap)
                    {
                        return dictionary;
                    }

                    // The check compares raw bytes, so it matches only a keyword token exactly two
                    // bytes long.
                    if (token == XmlFileFactory.urlHeader && readFile == 2 && handlerHeader[0] == 'I' && handlerHeader[1] == 'D')
                    {
                        return dictionary;
                    }

                    if (token != XmlFileFactory.childLock)
                    {
                        return null;
                    }

                    // The key is kept as text without the slash; the slash is added when the entry
                    // is stored.
                    name = Encoding.UTF8.GetString(handlerHeader, 0, readFile);

                    readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                    if (readFile < 0)
                    {
                        return null;
                    }

                    PdfCosObject valueObject;

                    switch (token)
                    {
                        case XmlFileFactory.sessionDisposed:
                            {
                                valueObject = SelectActivator(handlerHeader, timerID, uriMap);

                                if (valueObject == null)
                                {
                                    return null;
                                }

                                break;
                            }
                        case XmlFileFactory.firstPath:
                            {
                                valueObject = CheckBuilder(handlerHeader, timerID, uriMap);

                                if (valueObject == null)
                                {
                                    return null;
                                }

                                break;
                            }
                        case XmlFileFactory.childLock:
                            {
                                valueObject = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(handlerHeader, 0, readFile));
                                break;
                            }
                        case XmlFileFactory.timerID:
                            {
                                valueObject = new PdfCosNumber(TextFileCollection.CheckBuilder(handlerHeader, 0, readFile));
                                break;
                            }
                        case XmlFileFactory.windowHandle:
                            {
                                byte[] range = new byte[readFile];
                                Array.Copy(handlerHeader, range, readFile);
                                // Unlike the array parser, a null result from the handler here
                                // yields a new PdfCosString whose BinaryValue is not set.
                                range = this.uriMap.ToggleSelection(range, (int)timerID, uriMap);
                                if (range != null)
                                {
                                    valueObject = new PdfCosString(TextFileCollection.LoadDisk(range, 0, range.Length));
                                    (valueObject as PdfCosString).BinaryValue = range;
                                }
                                else
                                {
                                    valueObject = new PdfCosString();
                                }

                                break;
                            }
                        case XmlFileFactory.reasonHeader:
                            {
                                valueObject = new PdfCosBoolean(true);
                                break;
                            }
                        case XmlFileFactory.messageToken:
                            {
                                valueObject = new PdfCosBoolean(false);
                                break;
                            }
                        case XmlFileFactory.currentLine:
                            {
                                valueObject = PdfCosNull.DisableDrive;
                                break;
                            }
                        case XmlFileFactory.handlerHeader:
                            {
                                // An integer may be a value on its own or the start of a
                                // reference, so the next token decides. For /Count 3 /Kids, the
                                // following name makes 3 a number. For /Parent 3 0 R, the second
                                // integer and the reference token form a reference.
                                long numberValue = (long)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);
                                readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                                if (readFile < 0)
                                {
                                    return null;
                                }

                                // The lookahead token has already been consumed, so the integer is
                                // stored and the inner loop restarts with that token as the next
                                // key or terminator. The "ID" test groups as one condition because
                                // && binds tighter than ||.
                                if (token == XmlFileFactory.namesMap || token == XmlFileFactory.childLock || token == XmlFileFactory.urlHeader && readFile == 2 && handlerHeader[0] == 'I' && handlerHeader[1] == 'D')
                                {
                                    PdfCosName currentName = PdfNames.GetMatchingName("/" + name);

                                    dictionary[currentName] = new PdfCosNumber(numberValue);
                                    ptp = true;
                                    continue;
                                }
                                else if (token == XmlFileFactory.handlerHeader)
                                {
                                    // Two integers must be followed by the reference token;
                                    // anything else rejects the dictionary.
                                    long generationNumber = (long)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);

                                    readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                                    if (readFile < 0)
                                    {
                                        return null;
                                    }

                                    if (token != XmlFileFactory.uriMap)
                                    {
                                        return null;
                                    }

                                    // Both numbers are read as long but cast to int for the
                                    // reference.
                                    valueObject = new PdfCosIndirectReference((int)numberValue, (int)generationNumber);
                                }
                                else
                                {
                                    return null;
                                }
                                break;
                            }
                        default:
                            {
                                return null;
                            }
                    }

                    // The value is stored under the slash-prefixed PdfNames entry for the key read
                    // above, replacing any earlier value for the same key.
                    if (name != null)
                    {
                        PdfCosName currentName = PdfNames.GetMatchingName("/" + name);

                        dictionary[currentName] = valueObject;
                    }

                    // After a normal pair ptp is still false, so the inner loop ends and the outer
                    // loop reads the next key.
                    name = null;
                    valueObject = null;
                }
            }
        }

        /// <summary>
        /// Parses one value starting at the next token. Array and dictionary results are tagged
        /// with timerID as both QuoteSymbol and OriginalObjectNumber. Nested content is parsed with
        /// object and generation numbers 0, and a top-level string keeps its raw bytes without
        /// going through the security handler. An integer token becomes a number with no lookahead
        /// for a reference; unknown tokens and failures give null.
        /// </summary>
        internal PdfCosObject SelectAssistant(byte[] handlerHeader, int timerID)
        {
            PdfCosObject value = null;

            XmlFileFactory token;
            int readFile = this.timerID.ReplaceFile(handlerHeader, out token);
            if (readFile < 0)
            {
                return null;
            }

            switch (token)
            {
                case XmlFileFactory.handlerHeader:
                case XmlFileFactory.timerID:
                    {
                        value = new PdfCosNumber(TextFileCollection.CheckBuilder(handlerHeader, 0, readFile));
                        break;
                    }
                case XmlFileFactory.childLock:
                    {
                        value = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(handlerHeader, 0, readFile));
                        break;
                    }
                case XmlFileFactory.sessionDisposed:
                    {
                        value = SelectActivator(handlerHeader, 0, 0);

                        if (value == null)
                        {
                            return null;
                        }

                        // LoadGroup turns the parsed array into a PdfCosArrayContainer so it can
                        // carry the object number set next.
                        value = (value as PdfCosArray).LoadGroup();

                        (value as PdfCosArrayContainer).QuoteSymbol = timerID;
                        (value as PdfCosArrayContainer).OriginalObjectNumber = timerID;

                        break;
                    }
                case XmlFileFactory.firstPath:
                    {
                        Dictionary<PdfCosName, PdfCosObject> dictionary = CloseConnection(handlerHeader, 0, 0);

                        if (dictionary == null)
                        {
                            return null;
                        }

                        // The entry parser is called directly so the entries go straight into a
                        // container instead of an intermediate PdfCosDictionary.
                        value = new PdfCosDictionaryContainer(dictionary);

                        (value as PdfCosDictionaryContainer).QuoteSymbol = timerID;
                        (value as PdfCosDictionaryContainer).OriginalObjectNumber = timerID;

                        break;
                    }
                case XmlFileFactory.windowHandle:
                    {
                        byte[] range = new byte[readFile];
                        // A copy is taken because later reads overwrite the buffer. The text is
                        // decoded from the buffer itself before any further read.
                        Buffer.BlockCopy(handlerHeader, 0, range, 0, readFile);
                        value = new PdfCosString(TextFileCollection.LoadDisk(handlerHeader, 0, readFile));
                        (value as PdfCosString).BinaryValue = range;

                        break;
                    }
                case XmlFileFactory.reasonHeader:
                    {
                        value = new PdfCosBoolean(true);
                        break;
                    }
                case XmlFileFactory.messageToken:
                    {
                        value = new PdfCosBoolean(false);
                        break;
                    }
                case XmlFileFactory.currentLine:
                    {
                        // A fresh PdfCosNull is created here, whereas the other parsers use the
                        // shared PdfCosNull.DisableDrive.
                        value = new PdfCosNull();
                        break;
                    }
                default:
                    {
                        return null;
                    }
            }

            return value;
        }

        /// <summary>
        /// Parses one indirect object from the current position. The expected sequence is an object
        /// number, a generation number, the outputInstance token, a value, and one more token that
        /// is checked for the stream keyword. When timerID is true a stream body is read and
        /// transformed immediately; when false only its start offset is recorded. Dictionaries,
        /// streams and arrays come back as containers carrying the object and generation numbers;
        /// any read or syntax failure gives null.
        /// </summary>
        internal PdfCosObject ReplaceFile(byte[] handlerHeader, bool timerID = true, string uriMap = "")
        {
            PdfCosObject streamObject = null;

            long handlerIndex = 0;
            int sequenceNumber = 0;
            long streamInstance = 0;
            PdfBlockStream streamBody = null;

            XmlFileFactory token;
            int readFile = this.timerID.ReplaceFile(handlerHeader, out token);
            if (readFile < 0)
            {
                return null;
            }

            if (token != XmlFileFactory.handlerHeader)
            {
                return null;
            }

            // The object number passes through an int cast before being stored in a long.
            handlerIndex = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);

            readFile = this.timerID.ReplaceFile(handlerHeader, out token);
            if (readFile < 0)
            {
                return null;
            }

            if (token != XmlFileFactory.handlerHeader)
            {
                return null;
            }

            sequenceNumber = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);

            readFile = this.timerID.ReplaceFile(handlerHeader, out token);
            if (readFile < 0)
            {
                return null;
            }

            if (token != XmlFileFactory.outputInstance)
            {
                return null;
            }

            readFile = this.timerID.ReplaceFile(handlerHeader, out token);
            if (readFile < 0)
            {
                return null;
            }

            // whiteSpaceFlag records that the token after the value was already read as lookahead,
            // so the step after the switch must not read another.
            bool whiteSpaceFlag = false;

            // With uriMap equal to " obj" only the two numeric token kinds pass; the default empty
            // string accepts every value kind handled below.
            if (uriMap == " obj")
            {
                if (token != XmlFileFactory.timerID && token != XmlFileFactory.handlerHeader)
                {
                    return null;
                }
            }

            switch (token)
            {
                case XmlFileFactory.sessionDisposed:
                    {
                        streamObject = SelectActivator(handlerHeader, handlerIndex, sequenceNumber);

                        if (streamObject == null)
                        {
                            return null;
                        }

                        break;
                    }
                case XmlFileFactory.firstPath:
                    {
                        streamObject = CheckBuilder(handlerHeader, handlerIndex, sequenceNumber);

                        if (streamObject == null)
                        {
                            return null;
                        }

                        break;
                    }
                case XmlFileFactory.childLock:
                    {
                        streamObject = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(handlerHeader, 0, readFile));
                        break;
                    }
                case XmlFileFactory.timerID:
                    {
                        streamObject = new PdfCosNumber(TextFileCollection.CheckBuilder(handlerHeader, 0, readFile));
                        break;
                    }
                case XmlFileFactory.windowHandle:
                    {
                        byte[] range = new byte[readFile];
                        Array.Copy(handlerHeader, range, readFile);
                        // Strings are transformed with this object's numbers. A null result makes
                        // the whole value the shared null rather than an empty string.
                        range = this.uriMap.ToggleSelection(range, (int)handlerIndex, sequenceNumber);
                        if (range != null)
                        {
                            streamObject = new PdfCosString(TextFileCollection.LoadDisk(range, 0, range.Length));
                            (streamObject as PdfCosString).BinaryValue = range;
                        }
                        else
                        {
                            streamObject = PdfCosNull.DisableDrive;
                        }
                        break;
                    }
                case XmlFileFactory.reasonHeader:
                    {
                        streamObject = new PdfCosBoolean(true);
                        break;
                    }
                case XmlFileFactory.messageToken:
                    {
                        streamObject = new PdfCosBoolean(false);
                        break;
                    }
                case XmlFileFactory.currentLine:
                    {
                        streamObject = PdfCosNull.DisableDrive;
                        break;
                    }
                case XmlFileFactory.handlerHeader:
                    {
                        // As in the dictionary parser, one token of lookahead decides the kind. 5
                        // followed by the stream or variableInstance token gives the number 5, and
                        // 5 0 followed by the reference token gives a reference.
                        int unsignedNumber = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);

                        readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                        if (readFile < 0)
                        {
                            return null;
                        }

                        if (token == XmlFileFactory.rootLog || token == XmlFileFactory.variableInstance) //stream
                        {
                            streamObject = new PdfCosNumber(unsignedNumber);
                            whiteSpaceFlag = true;
                        }
                        else if (token == XmlFileFactory.handlerHeader)
                        {
                            int generationNumber = (int)TextFileCollection.CheckBuilder(handlerHeader, 0, readFile);
                            readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                            if (readFile < 0)
                            {
                                return null;
                            }

                            if (token != XmlFileFactory.uriMap)
                            {
                                return null;
                            }

                            streamObject = new PdfCosIndirectReference(unsignedNumber, generationNumber);
                        }
                        else
                        {
                            return null;
                        }
                        break;
                    }
                // An object with no value before the variableInstance token becomes the shared
                // null, and that token counts as the lookahead already read.
                case XmlFileFactory.variableInstance:
                    {
                        streamObject = PdfCosNull.DisableDrive;
                        whiteSpaceFlag = true;
                        break;
                    }
                default:
                    {
                        return null;
                    }
            }

            // Otherwise one more token is read so the stream keyword can be detected.
            if (!whiteSpaceFlag)
            {
                readFile = this.timerID.ReplaceFile(handlerHeader, out token);
                if (readFile < 0)
                {
                    return null;
                }
            }

            if (token == XmlFileFactory.rootLog) //stream
            {
                // Bytes are read straight from the stream rather than through the tokenizer.
                // Spaces are skipped and the first non-space byte is consumed; if that byte is a
                // carriage return, a following line feed is consumed too.
                int ch = this.handlerHeader.ReadByte();

                while (ch == ' ')
                {
                    ch = this.handlerHeader.ReadByte();
                }

                if (ch == '\r')
                {
                    ch = this.handlerHeader.Peek();

                    if (ch == '\n')
                    {
                        ch = this.handlerHeader.ReadByte();
                    }
                }

                // This is the start offset of the stream data; a value above zero later marks the
                // object as a stream.
                streamInstance = this.handlerHeader.Position;

                // This assumes the object value was a dictionary. Any other value followed by
                // "stream" gives a null here and the read fails.
                PdfCosDictionary dictionary = streamObject as PdfCosDictionary;
                if (dictionary == null)
                {
                    return null;
                }

                // -1 is the default when no Length entry is found, and it is what the fallback
                // below tests for.
                int length = dictionary.AddQueue(PdfNames.Length_, -1); //Length entry is required

                if (length < 0)
                {
                    string cosType = dictionary.GetKeyValueAsString(PdfNames.Type, "");
                    string filter = dictionary.GetKeyValueAsString(PdfNames.Filter, "");

                    // Only an unfiltered /XRef stream without Length gets a computed length: the
                    // sum of the W widths times Size. For example, W [1 2 1] with Size 10 gives 4
                    // × 10 = 40 bytes, and a missing Size counts as 0.
                    if (cosType == "/XRef" && filter == "")
                    {
                        int size = dictionary.AddQueue(PdfNames.Size, 0);
                        PdfCosArray arrayToTest = dictionary[PdfNames.W] as PdfCosArray;

                        if (arrayToTest != null)
                        {
                            int[] wArray = arrayToTest.DeleteDialog();

                            length = 0;

                            for (int unscheduledEvent = 0; unscheduledEvent < wArray.Length; unscheduledEvent++)
                            {
                                length += wArray[unscheduledEvent];
                            }

                            length *= size;
                        }
                    }
                }

                // If the length is still negative, or the caller chose not to load bodies,
                // streamBody stays null and only the offset is kept.
                if (length >= 0 && timerID)
                {
                    streamBody = ShowDockingPane(length, (int)handlerIndex, sequenceNumber, this.uriMap, handlerHeader);
                }
            }
            else if (token == XmlFileFactory.variableInstance)
            {
                streamInstance = 0;
            }
            else
            {
                streamInstance = 0;
            }

            // Dictionaries become containers. With a recorded data offset, BuildMethod yields a
            // stream whose PrintAspect is true when the body was not loaded; otherwise HideVector
            // yields a plain dictionary container.
            if (streamObject.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer dictionaryObject;

                if (streamInstance > 0)
                {
                    dictionaryObject = (streamObject as PdfCosDictionary).BuildMethod();
                    (dictionaryObject as PdfCosStream).InternalStream = streamBody;
                    (dictionaryObject as PdfCosStream).SearchForm = streamInstance;
                    (dictionaryObject as PdfCosStream).PrintAspect = !timerID;
                }
                else
                {
                    dictionaryObject = (streamObject as PdfCosDictionary).HideVector();
                }

                // The object number goes into both QuoteSymbol and OriginalObjectNumber, and the
                // generation into SequenceNumber.
                dictionaryObject.QuoteSymbol = handlerIndex;
                dictionaryObject.OriginalObjectNumber = handlerIndex;
                dictionaryObject.SequenceNumber = sequenceNumber;
                streamObject = dictionaryObject;
            }

            // Arrays are wrapped the same way. Numbers, names, strings, booleans, null and
            // references are returned unwrapped.
            if (streamObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer arrayObject = (streamObject as PdfCosArray).LoadGroup();

                arrayObject.QuoteSymbol = handlerIndex;
                arrayObject.OriginalObjectNumber = handlerIndex;
                arrayObject.SequenceNumber = sequenceNumber;
                streamObject = arrayObject;
            }

            return streamObject;
        }

        /// <summary>
        /// Copies handlerHeader bytes from the shared stream's current position into a new
        /// PdfBlockStream, using messageToken as the scratch buffer and overwriting its contents.
        /// The result is rewound and passed to reasonHeader's ToggleSelection with object number
        /// timerID and generation uriMap. If the handler returns anything other than a
        /// PdfBlockStream, the as cast gives null.
        /// </summary>
        internal PdfBlockStream ShowDockingPane(int handlerHeader, int timerID, int uriMap, PdfSecurityHandler reasonHeader, byte[] messageToken)
        {
            int chunkSize = 0;
            int readBytes = 0;

            PdfBlockStream resultStream = new PdfBlockStream();

            do
            {
                // Each pass reads at most one buffer's worth; with a 4096-byte buffer and a length
                // of 10000 the chunks are 4096, 4096 and 1808.
                chunkSize = messageToken.Length < handlerHeader ? messageToken.Length : handlerHeader;
                readBytes = this.handlerHeader.Read(messageToken, 0, chunkSize);
                resultStream.Write(messageToken, 0, readBytes);
                // The loop also stops after any read that returns fewer bytes than asked, so a
                // body cut short yields fewer bytes. A length of 0 writes nothing.
                handlerHeader -= readBytes;
            }
            while (handlerHeader > 0 && chunkSize == readBytes);

            // Rewound so the handler reads the body from its start.
            resultStream.Position = 0;

            resultStream = reasonHeader.ToggleSelection(resultStream, timerID, uriMap) as PdfBlockStream;

            return resultStream;
        }
    }
}
