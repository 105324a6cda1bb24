/*
 * Builds COS objects from the tokens that a TemplateProvider reads off a PdfStream: arrays,
 * dictionaries, names, numbers, hex strings, booleans, null, indirect references, and whole "num
 * gen obj" objects with optional stream data. CheckObject reads an object header and its value,
 * GetObject reads a bare value, and GetPdfArray and GetObjectTable call each other to handle
 * nesting. All of them advance the one shared tokenizer, which puts each token's bytes at the
 * start of the caller's buffer, so calls must follow the token order of the input. Hex strings
 * inside numbered objects, and stream bytes, are passed through the current security handler's
 * ChangeView together with the object and generation numbers. Any unexpected token makes the
 * method return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Provides code for parsing PDF contents.
    /// </summary>
    internal class ActionSerializer
    {
        /// <summary>
        /// Source of raw bytes; stream payloads are read from it directly once the tokenizer has
        /// reached the stream keyword.
        /// </summary>
        private PdfStream _stream;

        /// <summary>
        /// Tokenizer over the same stream; GetToken writes a token into buffer starting at index 0
        /// and returns its length, or a negative value on failure.
        /// </summary>
        private TemplateProvider _provider;

        /// <summary>
        /// Transforms hex string bytes and stream payloads per object; it starts as a
        /// PluginSerializer instance and can be swapped through SecurityHandler.
        /// </summary>
        private PdfSecurityHandler _securityHandler;

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        internal ActionSerializer(PdfStream stream)
        {
            // The tokenizer is built over the same PdfStream, so tokenizing and raw stream reads
            // share one read position.
            _stream = stream;
            _provider = new TemplateProvider(stream);
            _securityHandler = new PluginSerializer();
        }

        internal PdfStream Stream
        {
            get { return _stream; }
        }

        internal TemplateProvider Provider
        {
            get { return _provider; }
        }

        /// <summary>
        /// Replacing the handler affects only strings and streams parsed after the change.
        /// </summary>
        internal PdfSecurityHandler SecurityHandler
        {
            get
            {
                return _securityHandler;
            }
            set
            {
                _securityHandler = value;
            }
        }

        /// <summary>
        /// EnsureSufficientExecutionStack throws InsufficientExecutionStackException when the
        /// thread is low on stack. Turning that into false lets deeply nested arrays or
        /// dictionaries fail with a null result instead of overflowing the stack.
        /// </summary>
        private static bool HasStackRoom()
        {
            try
            {
                RuntimeHelpers.EnsureSufficientExecutionStack();
                return true;
            }
            catch (InsufficientExecutionStackException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads array elements until the closing bracket, recursing for nested arrays and
        /// dictionaries. Returns null on a tokenizer failure, an unknown token, an R without two
        /// numbers before it, a failed nested parse, or low stack.
        /// </summary>
        internal PdfCosArray GetPdfArray(byte[] buffer, long recNumber, int sequenceNumber)
        {
            PdfTokenType tt;
            int pos;

            if (!HasStackRoom())
                return null;

            PdfCosArray pdfArray = new PdfCosArray();

            // Up to two numbers are held back in num and gen because together with a following R
            // they form an indirect reference; counter is how many are pending.
            int num = 0;
            int gen = 0;
            int counter = 0;

            for (; ; )
            {
                pos = _provider.GetToken(buffer, out tt);
                if (pos < 0)
                    return null;

                // Any token other than a number or R means the pending numbers were plain values,
                // so they are written out in their original order before this token is handled.
                switch (tt)
                {
                    case PdfTokenType.Number:
                    case PdfTokenType.Reference:
                        break;

                    default:

                        if (counter > 0)
                            pdfArray.Add(new PdfCosNumber(num));
                        if (counter > 1)
                            pdfArray.Add(new PdfCosNumber(gen));

                        counter = 0;
                        break;
                }

                // A third number in a row means the oldest pending one cannot belong to a
                // reference. It is emitted, gen moves into num, and the new number becomes gen.
                // For "[1 2 3 0 R]", 1 and 2 are emitted this way and 3 0 R becomes a reference,
                // so the result is [1 2 ref(3,0)].
                if (tt == PdfTokenType.Number && counter == 2)
                {
                    pdfArray.Add(new PdfCosNumber(num));
                    num = gen;
                    counter--;
                }

                switch (tt)
                {
                    // The first switch has already flushed any pending numbers, so trailing
                    // numbers before the closing bracket are kept.
                    case PdfTokenType.EArray:
                        pdfArray.IsFixed = false;
                        return pdfArray;

                    case PdfTokenType.Number:
                        if (counter == 0)
                            num = (int)PdfContents.GetDouble(buffer, 0, pos);

                        if (counter == 1)
                            gen = (int)PdfContents.GetDouble(buffer, 0, pos);

                        counter++;

                        break;

                    // R counts only when exactly two numbers are pending, as in "5 0 R"; otherwise
                    // the whole array fails.
                    case PdfTokenType.Reference:

                        if (counter != 2)
                            return null;

                        pdfArray.Add(new PdfCosIndirectReference(num, gen));
                        counter = 0;

                        break;

                    case PdfTokenType.BArray:

                        PdfCosArray value = GetPdfArray(buffer, recNumber, sequenceNumber);

                        if (value == null)
                            return null;

                        pdfArray.Add(value);

                        break;

                    case PdfTokenType.BDictionary:

                        PdfCosDictionary value2 = GetDictionary(buffer, recNumber, sequenceNumber);

                        if (value2 == null)
                            return null;

                        pdfArray.Add(value2);

                        break;

                    case PdfTokenType.Name:
                        PdfCosName tmp = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, pos));
                        pdfArray.Add(tmp);
                        break;

                    case PdfTokenType.Text:
                        double value3 = PdfContents.GetDouble(buffer, 0, pos);
                        pdfArray.Add(new PdfCosNumber(value3));
                        break;

                    case PdfTokenType.AsciiHex:
                        byte[] contents = new byte[pos];
                        Array.Copy(buffer, contents, pos);

                        // The hex bytes are transformed with this array's object and generation
                        // numbers. A null result is stored as an empty string and does not fail
                        // the array.
                        contents = _securityHandler.ChangeView(contents, (int)recNumber, sequenceNumber);

                        if (contents == null)
                            contents = new byte[0];

                        PdfCosString str = new PdfCosString(PdfContents.GetString(contents, 0, contents.Length));
                        str.BinaryValue = contents;
                        pdfArray.Add(str);

                        break;

                    case PdfTokenType.Boolean:
                        pdfArray.Add(new PdfCosBoolean(true));
                        break;

                    case PdfTokenType.BooleanF:
                        pdfArray.Add(new PdfCosBoolean(false));
                        break;

                    case PdfTokenType.Null:
                        pdfArray.Add(PdfCosNull.Value);
                        break;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Wraps the key/value table from GetObjectTable, passing through a null result on failure.
        /// </summary>
        internal PdfCosDictionary GetDictionary(byte[] buffer, long recNumber, int sequenceNumber)
        {
            Dictionary<PdfCosName, PdfCosObject> table = GetObjectTable(buffer, recNumber, sequenceNumber);
            if (table == null)
                return null;

            return new PdfCosDictionary(table);
        }

        /// <summary>
        /// Reads key/value pairs until the closing dictionary token, or until an ID marker such as
        /// the one that follows an inline image dictionary. Each key must be a name token. A
        /// duplicate key overwrites the earlier value, so the last one wins.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> GetObjectTable(byte[] buffer, long recNumber, int sequenceNumber)
        {
            PdfTokenType tt;
            string key = null;
            PdfCosObject value;
            int pos;

            // Set when the number case has already read the token after a value; the inner loop
            // then treats that token as the next key or the terminator without reading a new one.
            bool checkValueToken = true;

            if (!HasStackRoom())
                return null;

            Dictionary<PdfCosName, PdfCosObject> dictionary = new Dictionary<PdfCosName, PdfCosObject>();

            long num;
            long gen;

            for (; ; )
            {
                pos = _provider.GetToken(buffer, out tt);
                if (pos < 0)
                    return null;

                checkValueToken = true;
                while (checkValueToken)
                {
                    checkValueToken = false;

                    if (tt == PdfTokenType.EDictionary)
                        return dictionary;

                    // A two-byte binary marker spelling ID ends the table and returns the pairs
                    // read so far.
                    if (tt == PdfTokenType.BinaryDataMarker && pos == 2)
                    {
                        if (buffer[0] == 'I' && buffer[1] == 'D')
                            return dictionary;
                    }

                    if (tt != PdfTokenType.Name)
                        return null;

                    // The token text has no leading slash; one is added when the key is turned
                    // into a PdfCosName.
                    key = Encoding.UTF8.GetString(buffer, 0, pos);

                    pos = _provider.GetToken(buffer, out tt);
                    if (pos < 0)
                        return null;

                    switch (tt)
                    {
                        case PdfTokenType.BArray:

                            value = GetPdfArray(buffer, recNumber, sequenceNumber);

                            if (value == null)
                                return null;

                            break;

                        case PdfTokenType.BDictionary:

                            value = GetDictionary(buffer, recNumber, sequenceNumber);

                            if (value == null)
                                return null;

                            break;

                        case PdfTokenType.Name:
                            value = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, pos));
                            break;

                        case PdfTokenType.Text:
                            value = new PdfCosNumber(PdfContents.GetDouble(buffer, 0, pos));
                            break;

                        case PdfTokenType.AsciiHex:
                            byte[] contents = new byte[pos];
                            Array.Copy(buffer, contents, pos);

                            contents = _securityHandler.ChangeView(contents, (int)recNumber, sequenceNumber);

                            // A null result from ChangeView becomes an empty PdfCosString, so the
                            // key is still present.
                            if (contents != null)
                            {
                                PdfCosString str = new PdfCosString(PdfContents.GetString(contents, 0, contents.Length));
                                str.BinaryValue = contents;
                                value = str;
                            }
                            else
                                value = new PdfCosString();

                            break;

                        case PdfTokenType.Boolean:
                            value = new PdfCosBoolean(true);
                            break;

                        case PdfTokenType.BooleanF:
                            value = new PdfCosBoolean(false);
                            break;

                        case PdfTokenType.Null:
                            value = PdfCosNull.Value;
                            break;


                        case PdfTokenType.Number:

                            // A number may be a plain value or the object number of "num gen R",
                            // so one more token is read to decide.
                            num = (long)PdfContents.GetDouble(buffer, 0, pos);

                            pos = _provider.GetToken(buffer, out tt);
                            if (pos < 0)
                                return null;

                            // If the next token is an end, a name or an ID marker, the number was
                            // a plain value. It is stored at once and continue re-runs the loop on
                            // that lookahead token. For "/Length 42 /Filter ...", 42 is stored and
                            // /Filter becomes the next key.
                            if (tt == PdfTokenType.EDictionary || tt == PdfTokenType.Name ||
                                (tt == PdfTokenType.BinaryDataMarker && pos == 2 && buffer[0] == 'I' && buffer[1] == 'D'))
                            {
                                dictionary[PdfNames.GetMatchingName("/" + key)] = new PdfCosNumber(num);
                                checkValueToken = true;
                                continue;
                            }

                            // Only "num gen R" is accepted here; any other sequence, such as three
                            // numbers in a row, makes the dictionary fail.
                            if (tt == PdfTokenType.Number)
                            {
                                gen = (long)PdfContents.GetDouble(buffer, 0, pos);

                                pos = _provider.GetToken(buffer, out tt);
                                if (pos < 0)
                                    return null;

                                if (tt == PdfTokenType.Reference)
                                {
                                    value = new PdfCosIndirectReference((int)num, (int)gen);
                                    break;
                                }
                            }
                            
                            return null;
                        default:
                            return null;
                    }

                    if (key != null)
                    {
                        // Every accepted value reaches here with key set, so the assignment stores
                        // it under the slash-prefixed name.
                        PdfCosName name = PdfNames.GetMatchingName("/" + key);

                        dictionary[name] = value;
                    }
                    key = null;
                    value = null;
                }
            }
        }


        /// <summary>
        /// Reads one value that has no "num gen obj" header. Nested parsing uses 0 for both object
        /// and generation numbers, and arrays and dictionaries are wrapped in containers tagged
        /// with objectNumber.
        /// </summary>
        internal PdfCosObject GetObject(byte[] buffer, int objectNumber)
        {
            PdfTokenType tt;

            PdfCosObject obj = null;

            int pos = _provider.GetToken(buffer, out tt);
            if (pos < 0)
                return null;

            switch (tt)
            {
                case PdfTokenType.BArray:

                    obj = GetPdfArray(buffer, 0, 0);

                    if (obj == null)
                        return null;

                    obj = (obj as PdfCosArray).EnableCondition();

                    (obj as PdfCosArrayContainer).DeleteToolbox = objectNumber;
                    (obj as PdfCosArrayContainer).OriginalObjectNumber = objectNumber;
                    break;

                case PdfTokenType.BDictionary:

                    Dictionary<PdfCosName, PdfCosObject> table = GetObjectTable(buffer, 0, 0);

                    if (table == null)
                        return null;

                    obj = new PdfCosDictionaryContainer(table);
                    (obj as PdfCosDictionaryContainer).DeleteToolbox = objectNumber;
                    (obj as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
                    break;

                case PdfTokenType.Name:
                    PdfCosName tmpStr = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, pos));
                    obj = tmpStr;
                    break;

                case PdfTokenType.Text:
                case PdfTokenType.Number:
                    double value = PdfContents.GetDouble(buffer, 0, pos);
                    obj = new PdfCosNumber(value);
                    break;

                case PdfTokenType.AsciiHex:
                    // The hex bytes are stored as read: BinaryValue holds a copy of the token, and
                    // the text is decoded from the same bytes.
                    byte[] contents = new byte[pos - 0];
                    Buffer.BlockCopy(buffer, 0, contents, 0, pos - 0);
                    obj = new PdfCosString(PdfContents.GetString(buffer, 0, pos));
                    (obj as PdfCosString).BinaryValue = contents;

                    break;

                case PdfTokenType.Boolean:
                    obj = new PdfCosBoolean(true);
                    break;

                case PdfTokenType.BooleanF:
                    obj = new PdfCosBoolean(false);
                    break;

                case PdfTokenType.Null:
                    obj = new PdfCosNull();
                    break;

                default:
                    return null;
            }

            return obj;
        }

        /// <summary>
        /// Extracts PDF object from the buffer.
        /// </summary>
        internal PdfCosObject CheckObject(byte[] buffer, bool checkStream = true, string type = "")
        {
            PdfCosObject obj = null;

            // Despite its name, offset holds the first header number, the object number, which is
            // later used to tag containers and to key ChangeView.
            long offset = 0L;
            int genNum = 0;
            long fileOffset = 0L;

            PdfTokenType tt;
            PdfBlockStream strm = null;
            bool skipReadToken = false;

            int pos = _provider.GetToken(buffer, out tt);
            if (pos < 0)
                return null;

            if (tt != PdfTokenType.Number)
                return null;

            // The header must be exactly Number, Number, ObjectStart; any other token sequence
            // returns null before a value is read.
            offset = (int)PdfContents.GetDouble(buffer, 0, pos);

            pos = _provider.GetToken(buffer, out tt);
            if (pos < 0)
                return null;

            if (tt != PdfTokenType.Number)
                return null;

            genNum = (int)PdfContents.GetDouble(buffer, 0, pos);

            pos = _provider.GetToken(buffer, out tt);
            if (pos < 0)
                return null;

            if (tt != PdfTokenType.ObjectStart)
                return null;

            pos = _provider.GetToken(buffer, out tt);
            if (pos < 0)
                return null;

            // When type is "number", only numeric values are accepted after the header.
            if (type == "number" && tt != PdfTokenType.Text && tt != PdfTokenType.Number)
                return null;

            switch (tt)
            {
                case PdfTokenType.BArray:

                    obj = GetPdfArray(buffer, offset, genNum);

                    if (obj == null)
                        return null;

                    break;

                case PdfTokenType.BDictionary:

                    obj = GetDictionary(buffer, offset, genNum);

                    if (obj == null)
                        return null;

                    break;

                case PdfTokenType.Name:
                    PdfCosName tmpStr = PdfNames.GetMatchingName("/" + Encoding.UTF8.GetString(buffer, 0, pos));
                    obj = tmpStr;
                    break;

                case PdfTokenType.Text:
                    double value = PdfContents.GetDouble(buffer, 0, pos);
                    obj = new PdfCosNumber(value);
                    break;

                case PdfTokenType.AsciiHex:
                    byte[] contents = new byte[pos - 0];
                    Buffer.BlockCopy(buffer, 0, contents, 0, pos - 0);

                    contents = _securityHandler.ChangeView(contents, (int)offset, genNum);

                    if (contents != null)
                    {
                        obj = new PdfCosString(PdfContents.GetString(contents, 0, contents.Length));
                        (obj as PdfCosString).BinaryValue = contents;
                    }
                    else
                        obj = PdfCosNull.Value;
                    break;

                case PdfTokenType.Boolean:
                    obj = new PdfCosBoolean(true);
                    break;

                case PdfTokenType.BooleanF:
                    obj = new PdfCosBoolean(false);
                    break;

                case PdfTokenType.Null:
                    obj = PdfCosNull.Value;
                    break;

                // A number followed straight by stream or EOF is a plain value. That lookahead
                // token is already in hand, so skipReadToken stops a second read. Otherwise "n g
                // R" is required.
                case PdfTokenType.Number:
                    int refNum = (int)PdfContents.GetDouble(buffer, 0, pos);

                    pos = _provider.GetToken(buffer, out tt);
                    if (pos < 0)
                        return null;

                    if (tt == PdfTokenType.StreamStart || tt == PdfTokenType.EOF)
                    {
                        obj = new PdfCosNumber(refNum);
                        skipReadToken = true;
                    }
                    else
                    {
                        if (tt == PdfTokenType.Number)
                        {
                            int refGen = (int)PdfContents.GetDouble(buffer, 0, pos);

                            pos = _provider.GetToken(buffer, out tt);
                            if (pos < 0)
                                return null;

                            if (tt == PdfTokenType.Reference)
                            {
                                obj = new PdfCosIndirectReference(refNum, refGen);
                                break;
                            }
                        }

                        return null;
                    }
                    break;

                // An EOF token in place of a value gives null and is itself the terminating token.
                case PdfTokenType.EOF:
                    obj = PdfCosNull.Value;
                    skipReadToken = true;
                    break;

                default:
                    return null;
            }

            // Reads the token after the value, which decides whether stream data follows.
            if (!skipReadToken)
            {
                pos = _provider.GetToken(buffer, out tt);
                if (pos < 0)
                    return null;
            }

            // After the stream keyword, spaces are skipped and a CR is consumed together with a
            // following LF, so fileOffset points at the first payload byte.
            if (tt == PdfTokenType.StreamStart)
            {
                int ch = _stream.ReadByte();

                while (ch == ' ')
                    ch = _stream.ReadByte();

                if (ch == '\r')
                {
                    ch = _stream.Peek();

                    if (ch == '\n')
                        ch = _stream.ReadByte();
                }

                fileOffset = _stream.Position;

                PdfCosDictionary dict = obj as PdfCosDictionary;
                // The stream length comes from the dictionary's /Length, with -1 meaning it could
                // not be found.
                int length = dict.VerifyPartRef("/Length", -1);


                if (length < 0)
                {
                    string typename = dict.GetKeyValueAsString(PdfNames.Type, "");
                    string filter = dict.GetKeyValueAsString(PdfNames.Filter, "");

                    // With no usable /Length, an unfiltered /XRef stream's length is derived as
                    // the sum of the W widths times Size. For example, W [1 2 1] and Size 10 give
                    // 4 × 10 = 40 bytes.
                    if (typename == "/XRef" && filter == "")
                    {
                        int sz = dict.VerifyPartRef(PdfNames.Size, 0);

                        PdfCosArray array = dict[PdfNames.W] as PdfCosArray;

                        if (array != null)
                        {
                            int[] items = array.UpdatePackage();

                            length = 0;
                            for (int k = 0; k < items.Length; k++)
                                length += items[k];

                            length *= sz;
                        }
                    }
                }

                // With checkStream false the payload is not read; only its offset is recorded, and
                // DisablePlugin is set below.
                if (length >= 0 && checkStream)
                {
                    strm = ExtractSelection(length, (int)offset, genNum, _securityHandler, buffer);
                }
            }
            else if (tt == PdfTokenType.EOF)
            {
                fileOffset = 0L;
            }
            else
            {
                fileOffset = 0L;
            }

            // A dictionary with stream data becomes a PdfCosStream container that carries the
            // payload and its file offset; a dictionary without it becomes a plain container. Both
            // are tagged with the object and generation numbers.
            if (obj.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer dictContainer = null;
                if (fileOffset > 0L)
                {
                    dictContainer = (obj as PdfCosDictionary).ShowEmulator();
                    (dictContainer as PdfCosStream).InternalStream = strm;
                    (dictContainer as PdfCosStream).SearchTextFile = fileOffset;
                    (dictContainer as PdfCosStream).DisablePlugin = !checkStream;
                }
                else
                    dictContainer = (obj as PdfCosDictionary).EnableRegistry();

                dictContainer.DeleteToolbox = offset;
                dictContainer.OriginalObjectNumber = offset;
                dictContainer.SequenceNumber = genNum;

                obj = dictContainer;
            }

            // Top-level arrays are likewise wrapped in a container tagged with the object and
            // generation numbers.
            if (obj.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer arrayContainer = (obj as PdfCosArray).EnableCondition();
                arrayContainer.DeleteToolbox = offset;
                arrayContainer.OriginalObjectNumber = offset;
                arrayContainer.SequenceNumber = genNum;

                obj = arrayContainer;
            }

            return obj;
        }

        /// <summary>
        /// Copies count bytes from the current stream position into a new PdfBlockStream, using
        /// buffer as scratch space, which overwrites the token held in it. The result is rewound
        /// and passed through the handler's ChangeView. The as cast yields null if the handler
        /// returns any other stream type.
        /// </summary>
        internal PdfBlockStream ExtractSelection(int count, int recNum, int genNum, PdfSecurityHandler handler, byte[] buffer)
        {
            int rd = 0;
            int sz = 0;

            PdfBlockStream strm = new PdfBlockStream();

            // Reads in chunks no larger than buffer and stops once count is used up or a read
            // returns fewer bytes than asked for. For example, count 10000 with a 4096-byte buffer
            // reads 4096, 4096 and then 1808 bytes.
            do
            {
                rd = buffer.Length < count ? buffer.Length : count;
                sz = _stream.Read(buffer, 0, rd);
                strm.Write(buffer, 0, sz);
                count -= sz;
            }
            while (count > 0 && rd == sz);

            // Rewinding puts the position at the start of the payload before the handler receives
            // the stream.
            strm.Position = 0;
            strm = handler.ChangeView(strm, recNum, genNum) as PdfBlockStream;

            return strm;
        }

    }
}
