/*
 * Builds COS objects from PDF syntax by pulling tokens from a PdfLexer that shares one PdfStream
 * with this parser. ParseIndirectObject reads an object header and one value. When a stream
 * keyword follows a dictionary, it finds where the raw data starts and can read and decrypt that
 * data through ReadStreamData. ParseArray and ParseDictionaryEntries call each other for nested
 * containers. Each token is decoded from the start of a caller-supplied byte buffer, which the
 * lexer overwrites on every read. Strings and stream data pass through the current security
 * handler, keyed by the object and generation numbers carried down from the object header.
 */
namespace MivaFen.NetCore
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Security;

    internal class PdfObjectParser
    {
        #region Private fields

        /// <summary>
        /// Read directly for stream bodies right after the lexer has consumed the stream keyword,
        /// so the raw data is taken from wherever the lexer left the position.
        /// </summary>
        private PdfStream stream;
        private PdfLexer lexer;
        /// <summary>
        /// Starts as a PassThroughSecurityHandler; the handler assigned at the time a parse runs is
        /// the one used for every string and stream body that parse decrypts.
        /// </summary>
        private PdfSecurityHandler securityHandler;

        #endregion


        #region Constructors

        internal PdfObjectParser(PdfStream pdfStream)
        {
            stream = pdfStream;
            // The lexer reads from the same stream that ReadStreamData reads, so token reads and
            // raw byte reads advance one shared position.
            lexer = new PdfLexer(pdfStream);
            securityHandler = new PassThroughSecurityHandler();
        }

        #endregion


        #region Internal properties

        internal PdfStream Stream
        {
            get { return stream; }
        }

        internal PdfLexer Lexer
        {
            get { return lexer; }
        }

        internal PdfSecurityHandler SecurityHandler
        {
            get { return securityHandler; }
            // Assign before parsing; objects already parsed keep the bytes the earlier handler
            // returned as their BinaryValue.
            set { securityHandler = value; }
        }

        #endregion


        #region Internal methods

        /// <summary>
        /// Parses array elements after the opening bracket has been consumed, up to and including
        /// the closing bracket. Returns null on a lexer failure, an unexpected token, a failed
        /// nested value or too-deep nesting. The bufferLength parameter is not used as a length:
        /// ParseIndirectObject passes the object number through it, and it only reaches DecryptData
        /// and nested parses.
        /// </summary>
        internal PdfCosArray ParseArray(byte[] buffer, long bufferLength, int originalGenerationNumber)
        {
            // Nested arrays and dictionaries recurse through this method; when the stack runs low,
            // the parse fails with null instead of overflowing.
            try { RuntimeHelpers.EnsureSufficientExecutionStack(); }
            catch (InsufficientExecutionStackException) { return null; }

            PdfTokenType nextToken;
            int tokenLength = 0;
            PdfCosArray array = new PdfCosArray();
            int firstElement = 0;
            int secondElement = 0;
            // Integers are held back in firstElement and secondElement, with numberCounters (0 to
            // 2) counting how many are pending, because two integers followed by a reference token
            // form one indirect reference rather than two numbers.
            int numberCounters = 0;

            while (true)
            {
                tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                if (tokenLength < 0)
                    return null;

                // Any other token means the pending integers were plain numbers, so they are
                // emitted in order before that token is handled; this also flushes them before the
                // closing bracket.
                if (nextToken != PdfTokenType.Integer && nextToken != PdfTokenType.Reference)
                {
                    if (numberCounters > 0)
                        array.Add(new PdfCosNumber(firstElement));
                    if (numberCounters > 1)
                        array.Add(new PdfCosNumber(secondElement));

                    numberCounters = 0;
                }

                // A third integer means the oldest pending one cannot start a reference, so it is
                // emitted and the window slides. Tracing [1 2 3 0 R]: 1 and 2 pend; 3 emits 1 and
                // pends 2 3; 0 emits 2 and pends 3 0; R yields reference 3 0. The result is 1, 2
                // and that reference.
                if (nextToken == PdfTokenType.Integer && numberCounters == 2)
                {
                    array.Add(new PdfCosNumber(firstElement));
                    firstElement = secondElement;
                    numberCounters--;
                }

                switch (nextToken)
                {
                    case PdfTokenType.Null:
                        array.Add(PdfCosNull.Instance);
                        break;
                    case PdfTokenType.Integer:
                        if (numberCounters == 0)
                            firstElement = (int)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);
                        if (numberCounters == 1)
                            secondElement = (int)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);
                        numberCounters++;
                        break;
                    case PdfTokenType.Reference:
                        // A reference token without exactly two pending integers fails the whole
                        // array.
                        if (numberCounters != 2)
                            return null;
                        array.Add(new PdfCosIndirectReference(firstElement, secondElement));
                        numberCounters = 0;
                        break;
                    case PdfTokenType.ArrayStart:
                        PdfCosArray a = this.ParseArray(buffer, bufferLength, originalGenerationNumber);
                        if (a == null)
                            return null;

                        array.Add(a);
                        break;
                    case PdfTokenType.DictionaryStart:
                        PdfCosDictionary d = this.ParseDictionary(buffer, bufferLength, originalGenerationNumber);
                        if (d == null)
                            return null;

                        array.Add(d);
                        break;
                    case PdfTokenType.Name:
                        // A slash is prepended to the token text before lookup, the same form used
                        // for dictionary keys.
                        array.Add(PdfNames.GetMatchingName("/" + WinAnsiEncoding.Instance.GetString(buffer, 0, tokenLength)));
                        break;
                    case PdfTokenType.Real:
                        array.Add(new PdfCosNumber(PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength)));
                        break;
                    case PdfTokenType.String:
                        // The string gets its own copy because the shared buffer is overwritten by
                        // the next token, and these bytes are kept as BinaryValue.
                        byte[] decryptedBuffer = new byte[tokenLength];
                        System.Array.Copy(buffer, decryptedBuffer, tokenLength);

                        decryptedBuffer = this.securityHandler.DecryptData(decryptedBuffer, (int)bufferLength, originalGenerationNumber);

                        // A null result from the handler becomes an empty string here;
                        // dictionaries and indirect objects treat the same case differently.
                        if (decryptedBuffer == null)
                            decryptedBuffer = new byte[0];

                        PdfCosString stringValue = new PdfCosString(PdfStreamLiteralValue.DecodeString(decryptedBuffer, 0, decryptedBuffer.Length));
                        stringValue.BinaryValue = decryptedBuffer;
                        array.Add(stringValue);
                        break;
                    case PdfTokenType.True:
                        array.Add(new PdfCosBoolean(true));
                        break;
                    case PdfTokenType.False:
                        array.Add(new PdfCosBoolean(false));
                        break;

                    case PdfTokenType.ArrayEnd:
                        array.MayContainReferences = false;
                        return array;

                    // Any other token type, including a stray dictionary end or keyword, fails the
                    // array.
                    default:
                        return null;
                }
            }
        }


        /// <summary>
        /// Parses the entries that follow an opening dictionary delimiter and wraps them; a null
        /// from the entry parser is returned as null.
        /// </summary>
        internal PdfCosDictionary ParseDictionary(byte[] buffer, long bufferLength, int originalGenerationNumber)
        {
            Dictionary<PdfCosName, PdfCosObject> entries = this.ParseDictionaryEntries(buffer, bufferLength, originalGenerationNumber);
            if (entries == null)
                return null;

            return new PdfCosDictionary(entries);
        }


        /// <summary>
        /// Reads key/value pairs until the dictionary end or the two-byte keyword compared below,
        /// returning the map built so far at either terminator and null on any malformed pair. Keys
        /// are stored with a slash prepended, and a repeated key keeps its last value. A key with
        /// empty text drops its value, except on the lone-integer path, which stores without that
        /// check.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> ParseDictionaryEntries(byte[] buffer, long bufferLength, int originalGenerationNumber)
        {
            // Same recursion guard as in ParseArray.
            try { RuntimeHelpers.EnsureSufficientExecutionStack(); }
            catch (InsufficientExecutionStackException) { return null; }

            PdfTokenType nextToken;
            Dictionary<PdfCosName, PdfCosObject> d = new Dictionary<PdfCosName, PdfCosObject>();
            int tokenLength = 0;
            string lastName = null;
            bool first = true;

            while (true)
            {
                tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                if (tokenLength < 0)
                    return null;

                // The inner loop runs once for each freshly read token. It runs again when an
                // integer value had to read one token ahead; that token is then handled as the
                // next key without another read.
                first = true;

                while (first)
                {
                    first = false;

                    if (nextToken == PdfTokenType.DictionaryEnd)
                        return d;

                    // This keyword ends the entries just like the closing delimiter, and the
                    // stream is left positioned after it for the caller.
                    if (nextToken == PdfTokenType.Keyword && tokenLength == 2 && buffer[0] == 0x49 && buffer[1] == 0x44)
                        return d;

                    // Every entry must start with a name key.
                    if (nextToken != PdfTokenType.Name)
                        return null;


                    // Decoded now because reading the value overwrites the shared buffer.
                    lastName = WinAnsiEncoding.Instance.GetString(buffer, 0, tokenLength);
                    tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                    if (tokenLength < 0)
                        return null;


                    PdfCosObject e;

                    switch (nextToken)
                    {
                        case PdfTokenType.ArrayStart:
                            e = this.ParseArray(buffer, bufferLength, originalGenerationNumber);
                            if (e == null)
                                return null;
                            break;
                        case PdfTokenType.DictionaryStart:
                            e = this.ParseDictionary(buffer, bufferLength, originalGenerationNumber);
                            if (e == null)
                                return null;
                            break;
                        case PdfTokenType.Name:
                            e = PdfNames.GetMatchingName("/" + WinAnsiEncoding.Instance.GetString(buffer, 0, tokenLength));
                            break;
                        case PdfTokenType.Real:
                            e = new PdfCosNumber(PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength));
                            break;
                        case PdfTokenType.String:
                            // Create new buffer.
                            byte[] decryptedBuffer = new byte[tokenLength];
                            System.Array.Copy(buffer, decryptedBuffer, tokenLength);

                            decryptedBuffer = this.securityHandler.DecryptData(decryptedBuffer, (int)bufferLength, originalGenerationNumber);

                            if (decryptedBuffer != null)
                            {
                                e = new PdfCosString(PdfStreamLiteralValue.DecodeString(decryptedBuffer, 0, decryptedBuffer.Length));
                                (e as PdfCosString).BinaryValue = decryptedBuffer;
                            }
                            else
                                e = new PdfCosString();

                            break;
                        case PdfTokenType.True:
                            e = new PdfCosBoolean(true);
                            break;
                        case PdfTokenType.False:
                            e = new PdfCosBoolean(false);
                            break;
                        case PdfTokenType.Null:
                            e = PdfCosNull.Instance;
                            break;
                        case PdfTokenType.Integer:
                            // An integer may be a plain number or the start of an
                            // object/generation reference, so up to two more tokens are read to
                            // decide.
                            long on = (long)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);

                            tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                            if (tokenLength < 0)
                                return null;

                            // A terminator or a next key after the integer means it was a number:
                            // it is stored directly, and the lookahead token is run again as the
                            // next key. For /A 5 /B 1 0 R, 5 is followed by /B, so /A maps to 5;
                            // then /B reads 1, 0 and R and maps to reference 1 0.
                            if ((nextToken == PdfTokenType.DictionaryEnd
                                    || nextToken == PdfTokenType.Name
                                    || (nextToken == PdfTokenType.Keyword && tokenLength == 2 && buffer[0] == 73 && buffer[1] == 68)))
                            {
                                PdfCosName pdfNameObject = PdfNames.GetMatchingName("/" + lastName);
                                d[pdfNameObject] = new PdfCosNumber(on);

                                first = true;
                                // The continue applies to the inner while loop and skips the
                                // common store below, since this entry is already saved.
                                continue;
                            }
                            else if (nextToken == PdfTokenType.Integer)
                            {
                                long gn = (long)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);

                                tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                                if (tokenLength < 0)
                                    return null;

                                if (nextToken == PdfTokenType.Reference)
                                {
                                    e = new PdfCosIndirectReference((int)on, (int)gn);
                                    break;
                                }
                            }

                            // An integer followed by anything else, or two integers not followed
                            // by a reference token, fails the dictionary.
                            return null;
                        default:
                            return null;
                    }

                    if (lastName != null && lastName.Length > 0)
                    {
                        PdfCosName pdfNameObject = PdfNames.GetMatchingName("/" + lastName);
                        d[pdfNameObject] = e;
                    }

                    lastName = null;
                    e = null;
                }
            }
        }


        /// <summary>
        /// Parses one bare value with no object header. Nested strings are decrypted with object
        /// and generation 0, while a top-level string is decoded straight from the buffer without
        /// decryption. A dictionary becomes a PdfCosDictionaryContainer carrying the passed number,
        /// and integers are never joined into references here.
        /// </summary>
        internal PdfCosObject ParseObject(byte[] buffer, int originalGenerationNumber)
        {
            PdfCosObject pdfObject = null;
            PdfTokenType nextToken;

            int tokenLength = this.lexer.ReadToken(buffer, out nextToken);
            if (tokenLength < 0)
                return null;

            switch (nextToken)
            {
                case PdfTokenType.ArrayStart:
                    pdfObject = this.ParseArray(buffer, 0, 0);
                    if (pdfObject == null)
                        return null;
                    break;
                case PdfTokenType.DictionaryStart:
                    Dictionary<PdfCosName, PdfCosObject> dictionary = this.ParseDictionaryEntries(buffer, 0, 0);
                    if (dictionary == null)
                        return null;

                    pdfObject = new PdfCosDictionaryContainer(dictionary);
                    (pdfObject as PdfCosDictionaryContainer).CreatedFlag = originalGenerationNumber;
                    (pdfObject as PdfCosDictionaryContainer).OriginalObjectNumber = originalGenerationNumber;
                    break;
                case PdfTokenType.Name:
                    pdfObject = PdfNames.GetMatchingName("/" + WinAnsiEncoding.Instance.GetString(buffer, 0, tokenLength));
                    break;
                case PdfTokenType.Integer:
                case PdfTokenType.Real:
                    pdfObject = new PdfCosNumber(PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength));
                    break;
                case PdfTokenType.String:
                    pdfObject = new PdfCosString(PdfStreamLiteralValue.DecodeString(buffer, 0, tokenLength));
                    break;
                case PdfTokenType.True:
                    pdfObject = new PdfCosBoolean(true);
                    break;
                case PdfTokenType.False:
                    pdfObject = new PdfCosBoolean(false);
                    break;
                case PdfTokenType.Null:
                    // Unlike the other parse methods, this allocates a new PdfCosNull instead of
                    // using the shared Instance.
                    pdfObject = new PdfCosNull();
                    break;
                default:
                    return null;
            }

            return pdfObject;
        }

        #endregion


        /// <summary>
        /// Parses an object header of two integers and the obj token, then one value and, for a
        /// dictionary, an optional stream body; returns null on any deviation. When overrideLength
        /// is false, stream data is left unread and marked pending, and only its offset is kept. A
        /// lastName of "number" requires the value to be an integer or real.
        /// </summary>
        internal PdfCosObject ParseIndirectObject(byte[] buffer, bool overrideLength = true, string lastName = "")
        {
            PdfCosObject pdfObject = null;

            PdfTokenType nextToken;
            int tokenLength = this.lexer.ReadToken(buffer, out nextToken);
            if (tokenLength < 0)
                return null;

            if (nextToken != PdfTokenType.Integer)
                return null;

            // Both header numbers are cast to int when parsed, and later cast back to int for
            // decryption and for the container.
            long on = (int)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);

            tokenLength = this.lexer.ReadToken(buffer, out nextToken);
            if (tokenLength < 0)
                return null;

            if (nextToken != PdfTokenType.Integer)
                return null;

            long gen = (int)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);

            tokenLength = this.lexer.ReadToken(buffer, out nextToken);
            if (tokenLength < 0)
                return null;

            if (nextToken != PdfTokenType.Obj)
                return null;

            tokenLength = this.lexer.ReadToken(buffer, out nextToken);
            if (tokenLength < 0)
                return null;

            // Set when the token after the value has already been consumed, so the usual read of
            // the following token must be skipped.
            bool isValuesInstance = false;

            if (lastName == "number" && nextToken != PdfTokenType.Real && nextToken != PdfTokenType.Integer)
                return null;

            switch (nextToken)
            {
                case PdfTokenType.ArrayStart:
                    // The object number travels through ParseArray's bufferLength parameter, so
                    // nested strings are decrypted with this object's number.
                    pdfObject = this.ParseArray(buffer, on, (int)gen);
                    if (pdfObject == null)
                        return null;
                    break;
                case PdfTokenType.DictionaryStart:
                    pdfObject = this.ParseDictionary(buffer, on, (int)gen);
                    if (pdfObject == null)
                        return null;
                    break;
                case PdfTokenType.Name:
                    pdfObject = PdfNames.GetMatchingName("/" + WinAnsiEncoding.Instance.GetString(buffer, 0, tokenLength));
                    break;
                case PdfTokenType.Real:
                    pdfObject = new PdfCosNumber(PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength));
                    break;
                case PdfTokenType.String:
                    // Create new buffer.
                    byte [] decryptedBuffer = new byte[tokenLength];
                    System.Array.Copy(buffer, decryptedBuffer, tokenLength);

                    decryptedBuffer= this.securityHandler.DecryptData(decryptedBuffer, (int)on, (int)gen);

                    if (decryptedBuffer != null)
                    {
                        pdfObject = new PdfCosString(PdfStreamLiteralValue.DecodeString(decryptedBuffer, 0, decryptedBuffer.Length));
                        (pdfObject as PdfCosString).BinaryValue = decryptedBuffer;
                    }
                    else
                        pdfObject = PdfCosNull.Instance;

                    break;
                case PdfTokenType.True:
                    pdfObject = new PdfCosBoolean(true);
                    break;
                case PdfTokenType.False:
                    pdfObject = new PdfCosBoolean(false);
                    break;
                case PdfTokenType.Null:
                    pdfObject = PdfCosNull.Instance;
                    break;
                case PdfTokenType.Integer:
                    int first = (int)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);

                    tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                    if (tokenLength < 0)
                        return null;

                    // A lone integer counts as a number only when stream or endobj follows; that
                    // token then serves as the post-value token below.
                    if (nextToken == PdfTokenType.Stream || nextToken == PdfTokenType.EndObj)
                    {
                        pdfObject = new PdfCosNumber(first);
                        isValuesInstance = true;
                        break;
                    }
                    else if (nextToken == PdfTokenType.Integer)
                    {
                        int second = (int)PdfStreamLiteralValue.ParseNumber(buffer, 0, tokenLength);

                        tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                        if (tokenLength < 0)
                            return null;

                        if (nextToken == PdfTokenType.Reference)
                        {
                            pdfObject = new PdfCosIndirectReference(first, second);
                            break;
                        }
                    }

                    return null;

                case PdfTokenType.EndObj:
                    // An empty object body reads as null.
                    pdfObject = PdfCosNull.Instance;
                    isValuesInstance = true;
                    break;
                default:
                    return null;
            }

            if (!isValuesInstance)
            {
                // Reads the token after the value; anything other than stream leaves blockOffset
                // at 0, so no stream body is attached.
                tokenLength = this.lexer.ReadToken(buffer, out nextToken);
                if (tokenLength < 0)
                    return null;
            }

            PdfBlockStream baseEncodedStream = null;
            long blockOffset = 0;

            if (nextToken == PdfTokenType.Stream)
            {
                // The first byte after the keyword is always consumed, bytes equal to 0x20 are
                // skipped, and a 0x0D also consumes a following 0x0A only when Peek shows one. The
                // position that remains is recorded as the start of the data.
                int ch = this.stream.ReadByte();
                while (ch == 0x20)
                {
                    ch = this.stream.ReadByte();
                }
                if (ch == 0x0D)
                {
                    ch = this.stream.Peek();
                    if (ch == 0x0A)
                    {
                        ch = this.stream.ReadByte();
                    }
                }
                blockOffset = this.stream.Position;
                // A missing or negative /Length leaves the data unread; only the offset is kept.
                // A value that is not a dictionary cannot carry stream data: the object is malformed.
                PdfCosDictionary streamDictionary = pdfObject as PdfCosDictionary;
                if (streamDictionary == null)
                    return null;
                // The default of -1 marks an absent /Length.
                int blockLength = streamDictionary.GetKeyValueAsInteger("/Length", -1);

                if (blockLength >= 0 && overrideLength)
                {
                    // The caller's buffer is reused as scratch space for the chunked reads.
                    baseEncodedStream = this.ReadStreamData(blockLength, (int)on, (int)gen, this.securityHandler, buffer);
                }
            }
            else if (nextToken == PdfTokenType.EndObj)
            {
                blockOffset = 0;
            }
            else
                blockOffset = 0;


            // Only dictionaries become containers; a non-dictionary with a stream keyword has
            // already returned null.
            if (pdfObject.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer container = null;

                // A positive offset means a stream keyword was seen, so the dictionary becomes a
                // stream even when its data was not read, in which case InternalStream is null.
                if (blockOffset > 0)
                {
                    container = (pdfObject as PdfCosDictionary).ConvertToStream();
                    (container as PdfCosStream).InternalStream = baseEncodedStream;
                    (container as PdfCosStream).DataOffset = blockOffset;
                    (container as PdfCosStream).IsContentPending = !overrideLength;
                }
                else
                    container = (pdfObject as PdfCosDictionary).ConvertToDictionary();


                // Both the created flag and the original object number take the object number from
                // the header.
                container.CreatedFlag = (int)on;
                container.OriginalObjectNumber = (int)on;
                container.GenerationNumber = (int)gen;

                pdfObject = container;
            }

            return pdfObject;
        }


        /// <summary>
        /// Copies up to expectedAmount bytes from the shared stream in chunks no larger than the
        /// buffer, then rewinds the result and hands it to the given security handler. With a
        /// 4096-byte buffer and a length of 10000, it reads 4096, 4096 and then 1808 bytes. A
        /// length of 0 reads nothing. The handler's result is cast with as, so any result that is
        /// not a PdfBlockStream comes back as null.
        /// </summary>
        internal PdfBlockStream ReadStreamData(int expectedAmount, int originalObjectNumber, int originalGenerationNumber, PdfSecurityHandler security, byte[] buffer)
        {
            int readAmount = 0;
            int r = 0;
            PdfBlockStream decodedStream = new PdfBlockStream();

            byte[] localBuffer = buffer;
            int bufferLength = localBuffer.Length;

            while (true)
            {
                readAmount = (bufferLength < expectedAmount) ? bufferLength : expectedAmount;

                r = this.stream.Read(localBuffer, 0, readAmount);
                decodedStream.Write(localBuffer, 0, r);

                expectedAmount -= r;
                if (expectedAmount <= 0)
                    break;

                // A read that returns fewer bytes than requested ends the loop, and the bytes read
                // so far are kept.
                if (readAmount != r)
                    break;
            }


            // Rewound so the handler reads the data from its start.
            decodedStream.Position = 0;
            decodedStream = security.DecryptData(decodedStream, originalObjectNumber, originalGenerationNumber) as PdfBlockStream;

            return decodedStream;
        }
    }
}
