/*
 * Parses the body of one indirect object from a token stream into COS values: arrays,
 * dictionaries, names, numbers, strings, booleans, null and indirect references. LoadPath reads
 * the "number generation obj" header and then the body, and for stream objects it also collects
 * and decrypts the raw stream bytes. ClearBitmap and EnablePath call each other through
 * FindContext, so arrays and dictionaries can nest to any depth. Every method shares the caller's
 * byte buffer and the one lexer, so a token's bytes must be used or copied before the lexer is
 * called again. String and stream bytes go through the current security handler, keyed by the
 * enclosing object and generation numbers.
 */
namespace MivaFen.Mono
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Security;
    /// <summary>
    /// Each instance owns one lexer bound to one PdfStream, so parsing calls on the same instance
    /// move forward through that stream in order.
    /// </summary>
    internal class ProjectEventArgs
    {
        private PdfStream stream;
        /// <summary>
        /// Each LoadPath call writes the next token's bytes into the caller's buffer starting at
        /// index 0 and returns their length, or a negative value when no token can be read.
        /// </summary>
        private FormDesigner lexer;
        /// <summary>
        /// Starts as an ActivatorScope and can be replaced through SearchTemplate; every string and
        /// stream this class builds after that uses the current handler.
        /// </summary>
        private PdfSecurityHandler securityHandler;
        internal ProjectEventArgs(PdfStream stream)
        {
            this.stream = stream;
            lexer = new FormDesigner(stream);
            securityHandler = new ActivatorScope();
        }
        internal PdfStream OpenPackage { get { return stream; } }
        internal FormDesigner FormatActivity { get { return lexer; } }
        internal PdfSecurityHandler SearchTemplate { get { return securityHandler; } set { securityHandler = value; } }
        /// <summary>
        /// Runs after the array-start token has been read and consumes tokens up to and including
        /// the matching array end. It returns null on a lexer failure, an unexpected token, or a
        /// failed nested parse, so one bad element discards the whole array.
        /// </summary>
        internal PdfCosArray ClearBitmap(byte[] buffer, long objectNumber, int generationNumber)
        {
            int firstNumber = 0;
            int secondNumber = 0;
            // Counts how many integers are waiting in firstNumber and secondNumber. They are held
            // back because the next token decides whether they are plain numbers or the two parts
            // of an indirect reference.
            int pendingNumbers = 0;
            TeltanexStream token;
            int tokenLength;

            PdfCosArray array = new PdfCosArray();
            while (true)
            {
                tokenLength = this.lexer.LoadPath(buffer, out token);
                if (tokenLength < 0)
                    return null;

                // Any token other than an integer or a reference marker means the held integers
                // were plain numbers, so they are added in their original order before this token
                // is handled.
                switch (token)
                {
                    case TeltanexStream.Integer:
                    case TeltanexStream.ObjectReferenceToken:
                        break;
                    default:
                        {
                            if (pendingNumbers > 0)
                                array.Add(new PdfCosNumber(firstNumber));
                            if (pendingNumbers > 1)
                                array.Add(new PdfCosNumber(secondNumber));
                            pendingNumbers = 0;
                        }
                        break;
                }

                // A third integer in a row shows that the oldest one is a plain number. It is
                // added, and the window moves along by one. Trace for "[1 2 3 0 R]": 1 and 2 are
                // held; 3 adds 1 and holds 2,3; 0 adds 2 and holds 3,0; R then adds the reference
                // 3 0. The result is [1 2 (3 0 R)].
                if ((token == TeltanexStream.Integer) && pendingNumbers == 2)
                {
                    array.Add(new PdfCosNumber(firstNumber));
                    firstNumber = secondNumber;
                    pendingNumbers--;
                }

                switch (token)
                {
                    case TeltanexStream.ArrayEnd:
                        // This is the only normal exit. Integers still held at this point were
                        // already added by the default branch of the first switch.
                        array.FindDisk = false;
                        return array;
                    case TeltanexStream.Integer:
                        if (pendingNumbers == 0)
                            firstNumber = (int)FunctionSite.FindContext(buffer, 0, tokenLength);
                        if (pendingNumbers == 1)
                            secondNumber = (int)FunctionSite.FindContext(buffer, 0, tokenLength);
                        pendingNumbers += 1;
                        continue;
                    case TeltanexStream.ObjectReferenceToken:
                        // A reference marker is valid only right after two held integers. With
                        // fewer than two, the array is rejected.
                        if (pendingNumbers != 2)
                            return null;
                        array.Add(new PdfCosIndirectReference(firstNumber, secondNumber));
                        pendingNumbers = 0;
                        continue;
                    case TeltanexStream.ArrayStart:
                        PdfCosArray pdfCosArray = ClearBitmap(buffer, objectNumber, generationNumber);
                        if (pdfCosArray == null)
                            return null;
                        array.Add(pdfCosArray);
                        continue;
                    case TeltanexStream.DictionaryStart:
                        PdfCosDictionary pdfCosDictionary = FindContext(buffer, objectNumber, generationNumber);
                        if (pdfCosDictionary == null)
                            return null;
                        array.Add(pdfCosDictionary);
                        continue;
                    case TeltanexStream.Name:
                        // The name token's bytes are decoded as UTF-8 and put after a fixed prefix
                        // before the lookup, so equal names come back as the same PdfCosName from
                        // PdfNames.
                        array.Add(PdfNames.GetMatchingName(EmulatorEventArgs.EditComponent(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength)));
                        continue;
                    case TeltanexStream.Number:
                        array.Add(new PdfCosNumber(FunctionSite.FindContext(buffer, 0, tokenLength)));
                        continue;
                    case TeltanexStream.String:
                        // The string bytes are copied out first because the shared buffer is
                        // overwritten by the next token.
                        byte[] data = new byte[tokenLength];
                        Array.Copy(buffer, data, tokenLength);
                        data = this.securityHandler.ConnectAddin(data, (int)objectNumber, generationNumber);
                        // If the security handler returns null, the element becomes an empty
                        // string and is not dropped, so the array keeps its element count.
                        if (data == null)
                            data = new byte[0];
                        PdfCosString pdfCosString = new PdfCosString(FunctionSite.FormatActivity(data, 0, data.Length));
                        pdfCosString.BinaryValue = data;
                        array.Add(pdfCosString);
                        continue;
                    case TeltanexStream.TrueLiteral:
                        array.Add(new PdfCosBoolean(true));
                        continue;
                    case TeltanexStream.FalseLiteral:
                        array.Add(new PdfCosBoolean(false));
                        continue;
                    case TeltanexStream.NullLiteral:
                        array.Add(PdfCosNull.ShowControl);
                        continue;
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Wraps the entry map from EnablePath. A null map from a failed parse is passed straight
        /// to the PdfCosDictionary constructor.
        /// </summary>
        internal PdfCosDictionary FindContext(byte[] buffer, long objectNumber, int generationNumber)
        {
            return new PdfCosDictionary(EnablePath(buffer, objectNumber, generationNumber));
        }
        /// <summary>
        /// Runs after the dictionary-start token and reads key and value pairs until a dictionary
        /// end. It returns null when a key is not a name token, when a value token is not
        /// supported, or when a nested parse fails. A repeated key keeps the last value, because
        /// entries are stored through the indexer.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> EnablePath(byte[] buffer, long objectNumber, int generationNumber)
        {
            TeltanexStream token;
            string key = null;
            PdfCosObject value;
            int tokenLength;
            long referenceNumber, referenceGeneration;
            bool repeat = true;
            Dictionary<PdfCosName, PdfCosObject> entries = new Dictionary<PdfCosName, PdfCosObject>();
            while (true)
            {
                tokenLength = this.lexer.LoadPath(buffer, out token);
                if (tokenLength < 0)
                    return null;

                repeat = true;
                // The repeat loop lets a token that was read ahead be handled as the next key or
                // terminator without calling the lexer again. This happens when an integer value
                // turns out not to start a reference.
                while (repeat)
                {
                    repeat = false;
                    if (token == TeltanexStream.DictionaryEnd)
                        return entries;
                    // A two-byte keyword token with these exact byte values also ends the
                    // dictionary, and the entries read so far are returned as complete.
                    if ((token == TeltanexStream.Keyword) && (tokenLength == 2) && (buffer[0] == 73) && (buffer[1] == 68))
                        return entries;
                    if (token != TeltanexStream.Name)
                        return null;

                    // The key text must be taken now, because the next LoadPath call overwrites
                    // the buffer.
                    key = System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength);
                    tokenLength = this.lexer.LoadPath(buffer, out token);
                    if (tokenLength < 0)
                        return null;
                    switch (token)
                    {
                        case TeltanexStream.ArrayStart:
                            value = ClearBitmap(buffer, objectNumber, generationNumber);
                            if (value == null)
                                return null;
                            break;
                        case TeltanexStream.DictionaryStart:
                            value = FindContext(buffer, objectNumber, generationNumber);
                            if (value == null)
                                return null;
                            break;
                        case TeltanexStream.Name:
                            value = PdfNames.GetMatchingName(EmulatorEventArgs.EditComponent(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength));
                            break;
                        case TeltanexStream.Number:
                            value = new PdfCosNumber(FunctionSite.FindContext(buffer, 0, tokenLength));
                            break;
                        case TeltanexStream.String:
                            byte[] data = new byte[tokenLength];
                            Array.Copy(buffer, data, tokenLength);
                            data = this.securityHandler.ConnectAddin(data, (int)objectNumber, generationNumber);
                            if (data != null)
                            {
                                value = new PdfCosString(FunctionSite.FormatActivity(data, 0, data.Length));
                                ((PdfCosString)value).BinaryValue = data;
                            }
                            else
                                value = new PdfCosString();
                            break;
                        case TeltanexStream.TrueLiteral:
                            value = new PdfCosBoolean(true);
                            break;
                        case TeltanexStream.FalseLiteral:
                            value = new PdfCosBoolean(false);
                            break;
                        case TeltanexStream.NullLiteral:
                            value = PdfCosNull.ShowControl;
                            break;
                        // An integer value may be a plain number or the first half of "num gen R",
                        // so one or two more tokens are read ahead to find out.
                        case TeltanexStream.Integer:
                            referenceNumber = (long)FunctionSite.FindContext(buffer, 0, tokenLength);
                            tokenLength = this.lexer.LoadPath(buffer, out token);
                            if (tokenLength < 0)
                                return null;
                            // If the integer is followed by the end, by a new key, or by the
                            // ending keyword, it was a plain number. It is stored now, and repeat
                            // makes the loop re-examine the token already read instead of fetching
                            // a new one.
                            if ((token == TeltanexStream.DictionaryEnd) || (token == TeltanexStream.Name)
                                || ((token == TeltanexStream.Keyword) && (tokenLength == 2) && (buffer[0] == 73) && (buffer[1] == 68)))
                            {
                                PdfCosName numberKey = PdfNames.GetMatchingName(EmulatorEventArgs.EditComponent(131) + key);
                                entries[numberKey] = new PdfCosNumber(referenceNumber);
                                repeat = true;
                                continue;
                            }
                            // Only the sequence integer, integer, reference marker makes a
                            // reference. Two integers followed by anything else fall through to
                            // the null return and fail the whole dictionary.
                            if (token == TeltanexStream.Integer)
                            {
                                referenceGeneration = (long)FunctionSite.FindContext(buffer, 0, tokenLength);
                                tokenLength = this.lexer.LoadPath(buffer, out token);
                                if (tokenLength < 0)
                                    return null;
                                if (token == TeltanexStream.ObjectReferenceToken)
                                {
                                    value = new PdfCosIndirectReference((int)referenceNumber, (int)referenceGeneration);
                                    break;
                                }
                            }
                            return null;
                        default:
                            return null;
                    }
                    // The stored key is always the prefixed PdfNames entry for the raw key text,
                    // which matches how name values are built.
                    if (key != null)
                    {
                        PdfCosName keyName = PdfNames.GetMatchingName(EmulatorEventArgs.EditComponent(131) + key);
                        entries[keyName] = value;
                    }
                    key = null;
                    value = null;
                }
            }
        }
        /// <summary>
        /// Parses one object value with no "obj" header and no stream. Nested strings get object
        /// and generation numbers of 0, and a top-level string is never passed to the security
        /// handler. Top-level arrays and dictionaries are turned into containers tagged with the
        /// given objectNumber.
        /// </summary>
        internal PdfCosObject UpdateTreeNode(byte[] buffer, int objectNumber)
        {
            TeltanexStream token;
            PdfCosObject name = null;
            var tokenLength = this.lexer.LoadPath(buffer, out token);

            if (tokenLength < 0)
                return null;

            switch (token)
            {
                case TeltanexStream.ArrayStart:
                    name = ClearBitmap(buffer, 0, 0);
                    if (name == null)
                        return null;
                    // ExitQueue turns the parsed array into a PdfCosArrayContainer, and both
                    // number properties on it are set to the objectNumber passed in.
                    name = ((PdfCosArray)name).ExitQueue();
                    ((PdfCosArrayContainer)name).CloneOptions = objectNumber;
                    ((PdfCosArrayContainer)name).OriginalObjectNumber = objectNumber;
                    break;
                case TeltanexStream.DictionaryStart:
                    Dictionary<PdfCosName, PdfCosObject> dictionaryObject = EnablePath(buffer, 0, 0);
                    if (dictionaryObject == null)
                        return null;
                    name = new PdfCosDictionaryContainer(dictionaryObject);
                    ((PdfCosDictionaryContainer)name).CloneOptions = objectNumber;
                    ((PdfCosDictionaryContainer)name).OriginalObjectNumber = objectNumber;
                    break;
                case TeltanexStream.Name:
                    name = PdfNames.GetMatchingName(EmulatorEventArgs.EditComponent(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength));
                    break;
                case TeltanexStream.Integer:
                case TeltanexStream.Number:
                    name = new PdfCosNumber(FunctionSite.FindContext(buffer, 0, tokenLength));
                    break;
                // The copy in data becomes BinaryValue. The text value is built straight from the
                // buffer, so both hold the same bytes.
                case TeltanexStream.String:
                    var data = new byte[tokenLength];
                    Buffer.BlockCopy(buffer, 0, data, 0, tokenLength);
                    name = new PdfCosString(FunctionSite.FormatActivity(buffer, 0, tokenLength));
                    ((PdfCosString)name).BinaryValue = data;
                    break;
                case TeltanexStream.TrueLiteral:
                    name = new PdfCosBoolean(true);
                    break;
                case TeltanexStream.FalseLiteral:
                    name = new PdfCosBoolean(false);
                    break;
                case TeltanexStream.NullLiteral:
                    name = new PdfCosNull();
                    break;
                default:
                    return null;
            }
            return name;

        }
        /// <summary>
        /// Reads a complete indirect object: "N G obj", then a value, then an optional stream. Any
        /// step that fails returns null. When readStream is false, the stream start position is
        /// still recorded but the bytes are not read.
        /// </summary>
        internal PdfCosObject LoadPath(byte[] buffer, bool readStream = true, string mode = "")
        {
            PdfCosObject result = null;
            long objectNumber = 0;
            int generationNumber = 0;
            TeltanexStream token;
            int objNumContext, generationNumArg, tokenLength;
            PdfBlockStream streamData = null;

            // The header must be exactly integer, integer, object-definition keyword. For example,
            // "12 0 obj" gives objectNumber 12 and generationNumber 0, and these numbers are later
            // used for decryption and for tagging the containers.
            tokenLength = this.lexer.LoadPath(buffer, out token);
            if (tokenLength < 0)
                return null;
            if (token != TeltanexStream.Integer)
                return null;
            objectNumber = (int)FunctionSite.FindContext(buffer, 0, tokenLength);
            tokenLength = this.lexer.LoadPath(buffer, out token);
            if (tokenLength < 0)
                return null;
            if (token != TeltanexStream.Integer)
                return null;
            generationNumber = (int)FunctionSite.FindContext(buffer, 0, tokenLength);
            tokenLength = this.lexer.LoadPath(buffer, out token);
            if (tokenLength < 0)
                return null;
            if (token != TeltanexStream.ObjectDefinition)
                return null;

            tokenLength = this.lexer.LoadPath(buffer, out token);
            if (tokenLength < 0)
                return null;

            // This is set when the body's parsing has already read the token that follows it, so
            // the next token is not read a second time.
            bool readStreamAfter = false;

            // When mode equals this fixed value, only a numeric body is accepted, and every other
            // kind of object is rejected.
            if ((mode == (EmulatorEventArgs.EditComponent(504411))) && ((token != TeltanexStream.Number) && (token != TeltanexStream.Integer)))
            {
                return null;
            }

            switch (token)
            {
                case TeltanexStream.ArrayStart:
                    result = ClearBitmap(buffer, objectNumber, generationNumber);
                    if (result == null)
                        return null;
                    break;
                case TeltanexStream.DictionaryStart:
                    result = FindContext(buffer, objectNumber, generationNumber);
                    if (result == null)
                        return null;
                    break;
                case TeltanexStream.Name:
                    result = PdfNames.GetMatchingName(EmulatorEventArgs.EditComponent(131) + System.Text.Encoding.UTF8.GetString(buffer, 0, tokenLength));
                    break;
                case TeltanexStream.Number:
                    result = new PdfCosNumber(FunctionSite.FindContext(buffer, 0, tokenLength));
                    break;
                case TeltanexStream.String:
                    byte[] data = new byte[tokenLength];
                    Array.Copy(buffer, data, tokenLength);
                    data = this.securityHandler.ConnectAddin(data, (int)objectNumber, generationNumber);
                    if (data != null)
                    {
                        result = new PdfCosString(FunctionSite.FormatActivity(data, 0, data.Length));
                        ((PdfCosString)result).BinaryValue = data;
                    }
                    else
                        result = PdfCosNull.ShowControl;
                    break;
                case TeltanexStream.TrueLiteral:
                    result = new PdfCosBoolean(true);
                    break;
                case TeltanexStream.FalseLiteral:
                    result = new PdfCosBoolean(false);
                    break;
                case TeltanexStream.NullLiteral:
                    result = PdfCosNull.ShowControl;
                    break;
                // An integer body may be a lone number ("5 endobj") or a reference ("5 0 R"). A
                // following stream or endobj token ends it as a number, and that token is kept for
                // the stream check.
                case TeltanexStream.Integer:
                    objNumContext = (int)FunctionSite.FindContext(buffer, 0, tokenLength);
                    tokenLength = this.lexer.LoadPath(buffer, out token);
                    if (tokenLength < 0)
                        return null;
                    if (token == TeltanexStream.Stream || token == TeltanexStream.ObjectEnd)
                    {
                        result = new PdfCosNumber(objNumContext);
                        readStreamAfter = true;
                    }
                    else
                    {
                        if (token == TeltanexStream.Integer)
                        {
                            generationNumArg = (int)FunctionSite.FindContext(buffer, 0, tokenLength);
                            tokenLength = this.lexer.LoadPath(buffer, out token);
                            if (tokenLength < 0)
                                return null;
                            if (token == TeltanexStream.ObjectReferenceToken)
                            {
                                result = new PdfCosIndirectReference(objNumContext, generationNumArg);
                                break;
                            }
                        }
                        return null;
                    }
                    break;
                // An empty body, "obj" followed directly by "endobj", becomes the null object.
                case TeltanexStream.ObjectEnd:
                    result = PdfCosNull.ShowControl;
                    readStreamAfter = true;
                    break;
                default:
                    return null;
            }

            if (!readStreamAfter)
            {
                tokenLength = this.lexer.LoadPath(buffer, out token);
                if (tokenLength < 0)
                    return null;
            }
            long streamPosition = 0;
            // This comment will span the stream keyword and its end-of-line. Spaces after the
            // keyword are skipped, and a CR is consumed together with a following LF, so the
            // recorded position is the first data byte. A single LF is consumed by the first
            // ReadByte.
            if (token == TeltanexStream.Stream)
            {
                // read off an EOL marker
                int c = this.stream.ReadByte();
                while (c == (int)' ')
                    c = this.stream.ReadByte();
                if (c == (int)'\r')
                {
                    c = this.stream.Peek();
                    if (c == (int)'\n')
                        c = this.stream.ReadByte();
                }
                streamPosition = this.stream.Position;
                PdfCosDictionary dictionary = result as PdfCosDictionary;
                // The length comes from the entry named by this fixed key, with -1 when the entry
                // is missing.
                int length = dictionary.FreeDisk(EmulatorEventArgs.EditComponent(454103), -1);
                if (length < 0)
                {
                    string type = dictionary.GetKeyValueAsString(PdfNames.Type, "");
                    string filter = dictionary.GetKeyValueAsString(PdfNames.Filter, "");
                    // If there is no length, a dictionary whose Type equals this fixed value and
                    // that has no Filter has its length computed as the sum of the W widths times
                    // Size. For example, W [1 2 1] and Size 10 give (1+2+1)*10 = 40 bytes.
                    if (type == EmulatorEventArgs.EditComponent(457832))
                        if (filter == "")
                        {
                            int size = dictionary.FreeDisk(PdfNames.Size, 0);
                            PdfCosArray W = dictionary[PdfNames.W] as PdfCosArray;
                            if (W != null)
                            {
                                int[] arrayElements = W.OpenAspect();
                                length = 0;
                                for (int k = 0; k < arrayElements.Length; k++)
                                    length += arrayElements[k];
                                length *= size;
                            }
                        }
                }
                // If neither way gives a length, the stream bytes are not read, but the position
                // is still recorded below.
                if (length >= 0 && readStream)
                {
                    streamData = ListOutline(
                                                length, // length of the stream
                                                (int)objectNumber, // number of the object in which the stream occurs
                                                generationNumber, // generation number
                                                this.securityHandler, // security handler
                                                buffer // buffer used for reading the stream
                                             );
                }
            }

            if (result.Type == PdfCosObjectType.Dictionary)
            {

                PdfCosDictionaryContainer DCT = null;
                // A stream object is recognised only by a nonzero recorded position. Its data,
                // start offset, and a flag saying whether the bytes were skipped are set on the
                // PdfCosStream built by TestConnection.
                if (streamPosition > 0)
                {
                    DCT = ((PdfCosDictionary)result).TestConnection();
                    PdfCosStream streamObject = DCT as PdfCosStream;
                    streamObject.InternalStream = streamData;
                    streamObject.SearchEditor = streamPosition;
                    streamObject.UnregisterOptions = !readStream;
                }
                else
                {
                    // A plain dictionary becomes a container through InsertPage instead of
                    // becoming a stream.
                    DCT = ((PdfCosDictionary)result).InsertPage();
                }
                // Dictionary and array containers both have CloneOptions and OriginalObjectNumber
                // set to the header's object number, and SequenceNumber set to its generation.
                DCT.CloneOptions = objectNumber;
                DCT.OriginalObjectNumber = objectNumber;
                DCT.SequenceNumber = generationNumber;

                result = DCT;
            }

            if (result.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer dct = ((PdfCosArray)result).ExitQueue();
                dct.CloneOptions = objectNumber;
                dct.OriginalObjectNumber = objectNumber;

                dct.SequenceNumber = generationNumber;

                result = dct;
            }
            return result;
        }
        /// <summary>
        /// Copies exactly length bytes from the underlying stream into a new PdfBlockStream, using
        /// the caller's buffer as scratch space, so any token bytes still in it are overwritten.
        /// </summary>
        internal PdfBlockStream ListOutline(int length, int objectNumber, int generationNumber, PdfSecurityHandler handler, byte[] buffer)
        {
            int chunkSize = 0;
            int bytesRead = 0;
            PdfBlockStream blockStream = new PdfBlockStream();
            do
            {
                // Each read asks for at most one buffer's worth of bytes. With a 4096-byte buffer
                // and a length of 10000, the requests are 4096, 4096 and 1808.
                chunkSize = (buffer.Length < length ? buffer.Length : length);
                bytesRead = this.stream.Read(buffer, 0, chunkSize);
                blockStream.Write(buffer, 0, bytesRead);
                length -= bytesRead;
                // The loop also stops on a short read, which means the stream has ended. In that
                // case fewer than length bytes are kept. A length of 0 performs one zero-byte read
                // and stops.
                if (length <= 0)
                    break;
            }
            while (chunkSize == bytesRead);
            // The block stream is rewound so the security handler reads it from the start.
            // Whatever the handler returns is cast with "as", so a result of a different type
            // becomes null.
            blockStream.Position = 0;
            blockStream = handler.ConnectAddin((Stream)blockStream, objectNumber, generationNumber) as PdfBlockStream;
            return blockStream;
        }
    }

}
