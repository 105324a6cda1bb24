/*
 * Parses Cos objects from a PdfStream by pulling typed tokens from an XmlFileTable built over the
 * same stream and turning them into PdfCos values. DeleteNode reads a whole numbered object
 * (number, generation, header token, value, trailing token). When raw data follows a dictionary,
 * DeleteNode reads it through CloneTextFile; UncheckNode reads one bare value. DisconnectFile and
 * SelectTreeNode call each other for nested arrays and dictionaries and share one caller-supplied
 * token buffer that every token read overwrites. String bytes and raw data are passed through the
 * current security handler, which callers can replace through ListPage before parsing.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Mono
{
    /// <summary>
    /// Represents Cos objects parser.
    /// </summary>
    internal class SelectionContext
    {
        #region Variables

        /// <summary>
        /// DeleteNode and CloneTextFile also read raw bytes from this stream directly, at whatever
        /// position the token reads left it.
        /// </summary>
        private PdfStream inputStream;

        /// <summary>
        /// Each DeleteNode call on the table writes the next token into the given buffer, reports
        /// its kind through the out argument and returns its length. A negative length is treated
        /// as failure everywhere in this class.
        /// </summary>
        private XmlFileTable tokenTable;

        /// <summary>
        /// ClearServer on this handler receives string bytes and raw data along with the owning
        /// object number and generation. It starts as a ConfigEventArgs instance.
        /// </summary>
        private PdfSecurityHandler securityHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of SelectionContext class.
        /// </summary>
        /// <param name="stream">PdfStream to parse Cos objects from.</param>
        internal SelectionContext(PdfStream stream)
        {
            // The token table and the direct byte reads in DeleteNode both work on this one
            // stream.
            this.inputStream = stream;
            // create token table
            tokenTable = new XmlFileTable(stream);
            // create security handler
            securityHandler = new ConfigEventArgs();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets parsing stream.
        /// </summary>
        internal PdfStream DeployDatabase
        {
            get { return inputStream; }
        }

        /// <summary>
        /// Gets token table.
        /// </summary>
        internal XmlFileTable AddOutline
        {
            get { return tokenTable; }
        }

        /// <summary>
        /// Gets or sets security handler.
        /// </summary>
        internal PdfSecurityHandler ListPage
        {
            get
            {
                return securityHandler;
            }
            // Replacing the handler only affects values parsed afterwards; objects already read
            // keep the bytes produced by the previous handler.
            set
            {
                securityHandler = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads embedded array from current position.
        /// </summary>
        /// <param name="token">Token buffer.</param>
        /// <param name="objectNumber">Number of the object that holds the array.</param>
        /// <param name="generation">Generation of the object that holds the array.</param>
        /// <returns></returns>
        internal PdfCosArray DisconnectFile(byte[] token, long objectNumber, int generation)
        {
            // startNumber and endNumber hold up to two pending integer tokens, and hrefCounter
            // counts how many are pending. They are held back because they may turn out to be the
            // object number and generation of a reference.
            int startNumber = 0;
            int endNumber = 0;
            int hrefCounter = 0;
            NodeInfo info;
            int length;

            PdfCosArray refArray = new PdfCosArray();

            while (true)
            {
                // get next token
                length = this.tokenTable.DeleteNode(token, out info);
                if (length < 0)
                    return null;
                // check for token consistency
                switch (info)
                {
                    // Integer and reference-marker tokens keep pending integers waiting. Any other
                    // token means they were plain numbers, so they are flushed in order before
                    // that token is handled; for example, pending 7 and 8 followed by the closing
                    // token give [7 8].
                    case NodeInfo.syncObjectHandle:
                    case NodeInfo.nodeInstance:
                        break;
                    default:
                        if (hrefCounter > 0)
                            refArray.Add(new PdfCosNumber(startNumber));
                        if (hrefCounter > 1)
                            refArray.Add(new PdfCosNumber(endNumber));
                        hrefCounter = 0;
                        break;
                }
                // A third integer proves the oldest one was a plain number. Tracing integers 1, 2,
                // 3 and then the marker: 1 becomes pending, then 2 becomes pending, then 3 flushes
                // 1 and shifts 2 down, and the marker yields [1, reference 2 3].
                if (info == NodeInfo.syncObjectHandle && hrefCounter == 2)
                {
                    // save obj
                    refArray.Add(new PdfCosNumber(startNumber));
                    startNumber = endNumber;
                    hrefCounter--;
                }
                switch (info)
                {
                    // Any pending integers were already flushed by the first switch, so the array
                    // is complete; IncreasePackage is cleared before returning it.
                    case NodeInfo.activeNode:
                        // expected end of array
                        refArray.IncreasePackage = false;
                        return refArray;
                    case NodeInfo.syncObjectHandle:
                        {
                            // hrefCounter is at most 1 here because the block above shifted a
                            // third integer down.
                            if (hrefCounter == 0)
                                startNumber = (int)ControlContext.DisposeMethod(token, 0, length);
                            if (hrefCounter == 1)
                                endNumber = (int)ControlContext.DisposeMethod(token, 0, length);
                            hrefCounter++;
                        }
                        break;
                    case NodeInfo.nodeInstance:
                        // A reference marker is valid only right after exactly two integers;
                        // otherwise the whole array fails.
                        if (hrefCounter != 2)
                            return null;
                        refArray.Add(new PdfCosIndirectReference(startNumber, endNumber));
                        hrefCounter = 0;
                        break;
                    case NodeInfo.propStoreCollection:
                        {
                            // The nested array is parsed recursively with the same buffer and the
                            // owning object number and generation. A failure anywhere inside makes
                            // this array fail too.
                            PdfCosArray array = DisconnectFile(token, objectNumber, generation);
                            if (array == null)
                                return null;
                            refArray.Add(array);
                        }
                        break;
                    case NodeInfo.activeColor:
                        {
                            // Nested dictionaries follow the same rule: a null result aborts the
                            // enclosing array.
                            PdfCosDictionary dictionary = DisposeMethod(token, objectNumber, generation);
                            if (dictionary == null)
                                return null;
                            refArray.Add(dictionary);
                        }
                        break;
                    case NodeInfo.containerLength:
                        // Name tokens become a PdfCosName from PdfNames.GetMatchingName, fed with
                        // the string from ClientSettings.CloneDirectory(131) followed by the
                        // token's UTF-8 text.
                        refArray.Add(PdfNames.GetMatchingName(ClientSettings.CloneDirectory(131) + System.Text.Encoding.UTF8.GetString(token, 0, length)));
                        break;
                    case NodeInfo.firstNode:
                        // This numeric token kind never starts a reference and is added
                        // immediately, without the int cast used for integer tokens.
                        refArray.Add(new PdfCosNumber(ControlContext.DisposeMethod(token, 0, length)));
                        break;
                    case NodeInfo.nextGenerator:
                        {
                            // The bytes are copied out because the buffer is reused. The copy goes
                            // through the security handler with the owning object number, cast to
                            // int, and the generation; a null result becomes an empty byte array.
                            byte[] data = new byte[length];
                            Array.Copy(token, data, length);
                            data = securityHandler.ClearServer(data, (int)objectNumber, generation);
                            if (data == null)
                                data = new byte[0];
                            // BinaryValue keeps the processed bytes alongside the text form built
                            // by ControlContext.AddOutline.
                            PdfCosString cosString = new PdfCosString(ControlContext.AddOutline(data, 0, data.Length));
                            cosString.BinaryValue = data;
                            refArray.Add(cosString);
                        }
                        break;
                    case NodeInfo.handlerID:
                        refArray.Add(new PdfCosBoolean(true));
                        break;
                    case NodeInfo.nodeID:
                        refArray.Add(new PdfCosBoolean(false));
                        break;
                    case NodeInfo.nodePosition:
                        // Null entries share the PdfCosNull.CleanAssembly instance.
                        refArray.Add(PdfCosNull.CleanAssembly);
                        break;
                    // Any other token kind fails the whole array.
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Reads embedded dictionary object from current position.
        /// </summary>
        /// <param name="token">Token buffer.</param>
        /// <param name="objectNumber">Number of the object that holds the dictionary.</param>
        /// <param name="generation">Generation of the object that holds the dictionary.</param>
        /// <returns></returns>
        internal PdfCosDictionary DisposeMethod(byte[] token, long objectNumber, int generation)
        {
            // The key/value map from SelectTreeNode is wrapped in a PdfCosDictionary, and a null
            // result is passed on unchanged.
            Dictionary<PdfCosName, PdfCosObject> dictionary = SelectTreeNode(token, objectNumber, generation);
            if (dictionary == null)
                return null;
            return new PdfCosDictionary(dictionary);
        }

        /// <summary>
        /// Reads dictionary from current position.
        /// </summary>
        /// <param name="token">Token buffer.</param>
        /// <param name="objectNumber">Number of the object that holds the dictionary.</param>
        /// <param name="generation">Generation of the object that holds the dictionary.</param>
        /// <returns></returns>
        internal Dictionary<PdfCosName, PdfCosObject> SelectTreeNode(byte[] token, long objectNumber, int generation)
        {
            NodeInfo info;
            // keyValue holds the current key text between reading the key token and storing its
            // value.
            string keyValue = null;
            PdfCosObject obj;
            int length;

            long startNum;
            long endNum;
            // getNext makes the inner loop reprocess a token already read as lookahead, instead of
            // fetching a new one.
            bool getNext = true;
            Dictionary<PdfCosName, PdfCosObject> dic = new Dictionary<PdfCosName, PdfCosObject>();

            while (true)
            {
                // get token
                length = this.tokenTable.DeleteNode(token, out info);
                if (length < 0)
                    return null;
                getNext = true;
                while (getNext)
                {
                    getNext = false;
                    // Reaching the closing token ends the dictionary; an empty dictionary returns
                    // an empty map, not null.
                    if (info == NodeInfo.firstLine)
                        return dic;
                    // A two-byte variableCollection token with bytes 73 and 68 also ends the
                    // dictionary. That token has already been consumed when parsing stops.
                    if (info == NodeInfo.variableCollection && length == 2 && token[0] == 73 && token[1] == 68)
                        return dic;
                    // Every entry must start with a name token; anything else fails the whole
                    // dictionary.
                    if (info != NodeInfo.containerLength)
                        return null;
                    // The key text is taken before the value read overwrites token.
                    keyValue = System.Text.Encoding.UTF8.GetString(token, 0, length);
                    length = this.tokenTable.DeleteNode(token, out info);
                    if (length < 0)
                        return null;
                    // parse value
                    switch (info)
                    {
                        case NodeInfo.propStoreCollection:
                            // embedded array
                            obj = DisconnectFile(token, objectNumber, generation);
                            if (obj == null)
                                return null;
                            break;
                        case NodeInfo.activeColor:
                            // embedded dictionary
                            obj = DisposeMethod(token, objectNumber, generation);
                            if (obj == null)
                                return null;
                            break;
                        case NodeInfo.containerLength:
                            obj = PdfNames.GetMatchingName(ClientSettings.CloneDirectory(131) + System.Text.Encoding.UTF8.GetString(token, 0, length));
                            break;
                        case NodeInfo.firstNode:
                            obj = new PdfCosNumber(ControlContext.DisposeMethod(token, 0, length));
                            break;
                        case NodeInfo.nextGenerator:
                            {
                                byte[] data = new byte[length];
                                Array.Copy(token, data, length);
                                // A null result from the handler yields an empty PdfCosString for
                                // this key rather than failing the dictionary.
                                data = this.securityHandler.ClearServer(data, (int)objectNumber, generation);
                                if (data != null)
                                {
                                    obj = new PdfCosString(ControlContext.AddOutline(data, 0, data.Length));
                                    (obj as PdfCosString).BinaryValue = data;
                                }
                                else
                                    obj = new PdfCosString();
                            }
                            break;
                        case NodeInfo.handlerID:
                            obj = new PdfCosBoolean(true);
                            break;
                        case NodeInfo.nodeID:
                            obj = new PdfCosBoolean(false);
                            break;
                        case NodeInfo.nodePosition:
                            obj = PdfCosNull.CleanAssembly;
                            break;
                        case NodeInfo.syncObjectHandle:
                            // An integer value needs one token of lookahead. If a key and 5 are
                            // followed by another name token, 5 is stored as a number and the name
                            // is reprocessed as the next key. If a key is followed by 5, 0 and the
                            // marker, it becomes a reference to object 5 with generation 0.
                            startNum = (long)ControlContext.DisposeMethod(token, 0, length);
                            length = this.tokenTable.DeleteNode(token, out info);
                            if (length < 0)
                                return null;
                            // These are exactly the tokens the top of the inner loop handles, so
                            // the integer is stored under the current key and getNext replays the
                            // lookahead token.
                            if ((info == NodeInfo.firstLine) || (info == NodeInfo.containerLength) ||
                                ((info == NodeInfo.variableCollection) && (length == 2) && (token[0] == 73) && (token[1] == 68)))
                            {
                                // plain number, the next token is already read
                                PdfCosName dName = PdfNames.GetMatchingName(ClientSettings.CloneDirectory(131) + keyValue);
                                dic[dName] = new PdfCosNumber(startNum);
                                getNext = true;
                                // continue returns to the top of the inner loop with info and
                                // length already holding the lookahead token, and skips the common
                                // store below.
                                continue;
                            }
                            // Any lookahead other than a second integer fails the dictionary.
                            if (info != NodeInfo.syncObjectHandle)
                                return null;
                            // indirect obj
                            endNum = (long)ControlContext.DisposeMethod(token, 0, length);
                            length = this.tokenTable.DeleteNode(token, out info);
                            if (length < 0)
                                return null;
                            if (info != NodeInfo.nodeInstance)
                                return null;
                            // Both numbers are narrowed to int for the reference.
                            obj = new PdfCosIndirectReference((int)startNum, (int)endNum);
                            break;
                        default:
                            return null;
                    }
                    if (keyValue != null)
                    {
                        // save obj
                        PdfCosName name = PdfNames.GetMatchingName(ClientSettings.CloneDirectory(131) + keyValue);
                        // The indexer overwrites, so a repeated key keeps its last value.
                        dic[name] = obj;
                    }
                    keyValue = null;
                    obj = null;
                }
            }
        }

        /// <summary>
        /// Reads value from current position.
        /// </summary>
        /// <param name="token">Token buffer.</param>
        /// <param name="objectNumber">Object number assigned to array and dictionary values.</param>
        /// <returns></returns>
        internal PdfCosObject UncheckNode(byte[] token, int objectNumber)
        {
            // read value token
            NodeInfo type;
            // Reads exactly one value token. Nested arrays and dictionaries get object number 0
            // and generation 0, and string bytes are stored as read, without the security handler.
            int length = this.tokenTable.DeleteNode(token, out type);
            if (length < 0)
                return null;
            PdfCosObject value = null;
            switch (type)
            {
                case NodeInfo.propStoreCollection:
                    value = DisconnectFile(token, 0, 0);
                    if (value == null)
                        return null;
                    // The parsed array is converted to a container whose PublishMenuItem and
                    // OriginalObjectNumber are both set to objectNumber.
                    value = (value as PdfCosArray).ResolveToolbox();
                    (value as PdfCosArrayContainer).PublishMenuItem = objectNumber;
                    (value as PdfCosArrayContainer).OriginalObjectNumber = objectNumber;
                    break;
                case NodeInfo.activeColor:
                    Dictionary<PdfCosName, PdfCosObject> dictionary = SelectTreeNode(token, 0, 0);
                    if (dictionary == null)
                        return null;
                    value = new PdfCosDictionaryContainer(dictionary);
                    (value as PdfCosDictionaryContainer).PublishMenuItem = objectNumber;
                    (value as PdfCosDictionaryContainer).OriginalObjectNumber = objectNumber;
                    break;
                case NodeInfo.containerLength:
                    value = PdfNames.GetMatchingName(ClientSettings.CloneDirectory(131) + System.Text.Encoding.UTF8.GetString(token, 0, length));
                    break;
                // Integers are not checked for a following reference marker here, so an integer
                // value always becomes a plain number.
                case NodeInfo.syncObjectHandle:
                case NodeInfo.firstNode:
                    value = new PdfCosNumber(ControlContext.DisposeMethod(token, 0, length));
                    break;
                case NodeInfo.nextGenerator:
                    byte[] data = new byte[length];
                    Buffer.BlockCopy(token, 0, data, 0, length);
                    // The text form is built straight from token, and BinaryValue holds an
                    // untouched copy of the same bytes.
                    value = new PdfCosString(ControlContext.AddOutline(token, 0, length));
                    (value as PdfCosString).BinaryValue = data;
                    break;
                case NodeInfo.handlerID:
                    value = new PdfCosBoolean(true);
                    break;
                case NodeInfo.nodeID:
                    value = new PdfCosBoolean(false);
                    break;
                case NodeInfo.nodePosition:
                    // A fresh PdfCosNull is created here rather than the shared CleanAssembly.
                    value = new PdfCosNull();
                    break;
                default:
                    return null;
            }
            return value;
        }

        /// <summary>
        /// Reads one numbered object and returns null if any piece has the wrong kind or a token
        /// read fails. action decides whether raw data following a dictionary is read and decoded
        /// now. When nodeProps equals the string from ClientSettings.CloneDirectory(504411), only
        /// numeric value tokens are accepted.
        /// </summary>
        internal PdfCosObject DeleteNode(byte[] token, bool action = true, string nodeProps = "")
        {
            PdfCosObject obj = null;
            long startObject = 0;
            int generator = 0;
            long dataStart = 0;
            NodeInfo info;
            int num, genNum;
            // Stays null unless raw data follows, its length is known and action is true.
            PdfBlockStream decodedStream = null;

            // object number token
            int res = tokenTable.DeleteNode(token, out info);
            if (res < 0)
                return null;
            if (info != NodeInfo.syncObjectHandle)
                return null;
            // The object number and generation are narrowed to int. They are then used both for
            // decoding strings and data and for stamping the resulting container.
            startObject = (int)ControlContext.DisposeMethod(token, 0, res);

            // object generator token
            res = tokenTable.DeleteNode(token, out info);
            if (res < 0)
                return null;
            if (info != NodeInfo.syncObjectHandle)
                return null;
            generator = (int)ControlContext.DisposeMethod(token, 0, res);

            // obj token
            res = tokenTable.DeleteNode(token, out info);
            if (res < 0)
                return null;
            // The third header token must be optionsLength, or nothing is returned.
            if (info != NodeInfo.optionsLength)
                return null;
            // here where interesting things happens
            res = tokenTable.DeleteNode(token, out info);
            if (res < 0)
                return null;
            // processed is set when the value branch already consumed the token that follows the
            // value, so the trailing read below is skipped.
            bool processed = false;
            if ((nodeProps == ClientSettings.CloneDirectory(504411)) && (info != NodeInfo.firstNode) && (info != NodeInfo.syncObjectHandle))
                return null;
            switch (info)
            {
                case NodeInfo.propStoreCollection:
                    obj = DisconnectFile(token, startObject, generator);
                    if (obj == null)
                        return null;
                    break;
                case NodeInfo.activeColor:
                    obj = DisposeMethod(token, startObject, generator);
                    if (obj == null)
                        return null;
                    break;
                case NodeInfo.containerLength:
                    obj = PdfNames.GetMatchingName(ClientSettings.CloneDirectory(131) + System.Text.Encoding.UTF8.GetString(token, 0, res));
                    break;
                case NodeInfo.firstNode:
                    obj = new PdfCosNumber(ControlContext.DisposeMethod(token, 0, res));
                    break;
                case NodeInfo.nextGenerator:
                    byte[] data = new byte[res];
                    Array.Copy(token, data, res);
                    // A null handler result makes the whole object the shared null here, unlike
                    // arrays and dictionaries, where it yields an empty string.
                    data = securityHandler.ClearServer(data, (int)startObject, generator);
                    if (data != null)
                    {
                        obj = new PdfCosString(ControlContext.AddOutline(data, 0, data.Length));
                        (obj as PdfCosString).BinaryValue = data;
                    }
                    else
                        obj = PdfCosNull.CleanAssembly;
                    break;
                case NodeInfo.handlerID:
                    obj = new PdfCosBoolean(true);
                    break;
                case NodeInfo.nodeID:
                    obj = new PdfCosBoolean(false);
                    break;
                case NodeInfo.nodePosition:
                    obj = PdfCosNull.CleanAssembly;
                    break;
                case NodeInfo.syncObjectHandle:
                    // The next token decides what an integer value is. nodeAvailable or outputList
                    // means a plain number already followed by the object's trailing token; a
                    // second integer plus the reference marker means a reference; anything else
                    // fails.
                    num = (int)ControlContext.DisposeMethod(token, 0, res);
                    res = tokenTable.DeleteNode(token, out info);
                    if (res < 0)
                        return null;
                    if ((info == NodeInfo.nodeAvailable) || (info == NodeInfo.outputList))
                    {
                        obj = new PdfCosNumber(num);
                        processed = true;
                    }
                    else
                    {
                        if (info == NodeInfo.syncObjectHandle)
                        {
                            genNum = (int)ControlContext.DisposeMethod(token, 0, res);
                            res = tokenTable.DeleteNode(token, out info);
                            if (res < 0)
                                return null;
                            if (info == NodeInfo.nodeInstance)
                            {
                                obj = new PdfCosIndirectReference(num, genNum);
                                // break leaves the switch with processed false, so the trailing
                                // token is still read below.
                                break;
                            }
                        }
                        return null;
                    }
                    break;
                // The value position itself holds the trailing token, so the object is stored as
                // null and that token already serves as its trailer.
                case NodeInfo.outputList:
                    obj = PdfCosNull.CleanAssembly;
                    processed = true;
                    break;
                default:
                    return null;
            }
            if (!processed)
            {
                // endobj token
                res = tokenTable.DeleteNode(token, out info);
                if (res < 0)
                    return null;
            }
            // nodeAvailable after the value means raw data follows; the value must then be a
            // dictionary, or the object fails.
            if (info == NodeInfo.nodeAvailable)
            {
                // Skips any run of bytes equal to 32; after a 13 it also consumes an immediately
                // following 10. Peek leaves any other byte unread so it stays part of the data.
                int nextChar = inputStream.ReadByte();
                while (nextChar == 32)
                    nextChar = inputStream.ReadByte();
                if (nextChar == 13)
                {
                    nextChar = inputStream.Peek();
                    if (nextChar == 10)
                        nextChar = inputStream.ReadByte();
                }
                // dataStart is the position of the first data byte, and a positive value later
                // selects the stream container.
                dataStart = this.inputStream.Position;
                PdfCosDictionary dic = obj as PdfCosDictionary;
                if (dic == null)
                    return null;
                // The length is read through ChangeConnection with -1 as the fallback, and a
                // negative result is treated as no usable length.
                int streamLength = dic.ChangeConnection(ClientSettings.CloneDirectory(454103), -1);
                if (streamLength < 0)
                {
                    string type = dic.GetKeyValueAsString(PdfNames.Type, "");
                    string filter = dic.GetKeyValueAsString(PdfNames.Filter, "");
                    // For one Type value with no Filter, the length is the sum of the W entries
                    // times Size. For example, W [1 2 1] and Size 10 give (1+2+1)*10 = 40 bytes.
                    if (type == ClientSettings.CloneDirectory(457832) && (filter == ""))
                    {
                        int size = dic.ChangeConnection(PdfNames.Size, 0);
                        PdfCosArray wArray = dic[PdfNames.W] as PdfCosArray;
                        if (wArray != null)
                        {
                            int[] values = wArray.InsertEmulator();
                            streamLength = 0;
                            for (int i = 0; i < values.Length; i++)
                                streamLength += values[i];
                            streamLength *= size;
                        }
                    }
                }
                // With action false or no length, no bytes are read here and decodedStream stays
                // null. The container still records dataStart, with FreeProject set to !action.
                if ((streamLength >= 0) && action)
                    decodedStream = CloneTextFile(streamLength, (int)startObject, generator, securityHandler, token);
            }
            else if (info == NodeInfo.outputList)
            {
                // These trailers carry no data, so dataStart 0 selects the plain dictionary
                // container below.
                dataStart = 0;
            }
            else
            {
                dataStart = 0;
            }

            // A positive dataStart makes PublishActivator build the stream form; otherwise
            // DeleteDevice builds the plain form. Both are stamped with the object number,
            // original number and generation.
            if (obj.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer dicObj = null;
                if (dataStart > 0)
                {
                    dicObj = (obj as PdfCosDictionary).PublishActivator();
                    (dicObj as PdfCosStream).InternalStream = decodedStream;
                    (dicObj as PdfCosStream).GeneratePartition = dataStart;
                    (dicObj as PdfCosStream).FreeProject = !action;
                }
                else
                {
                    dicObj = (obj as PdfCosDictionary).DeleteDevice();
                }
                dicObj.PublishMenuItem = startObject;
                dicObj.OriginalObjectNumber = startObject;
                dicObj.SequenceNumber = generator;
                obj = dicObj;
            }

            // Arrays are converted the same way; other values are returned unchanged and carry no
            // object number.
            if (obj.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer cos = (obj as PdfCosArray).ResolveToolbox();
                cos.PublishMenuItem = startObject;
                cos.OriginalObjectNumber = startObject;
                cos.SequenceNumber = generator;
                obj = cos;
            }
            return obj;
        }

        /// <summary>
        /// Reads length raw bytes into a new PdfBlockStream in chunks no larger than buffer, then
        /// hands the whole block to handler with the object number and generation. buffer is reused
        /// as scratch, so any token it held is overwritten.
        /// </summary>
        internal PdfBlockStream CloneTextFile(int length, int startNumber, int generator, PdfSecurityHandler handler, byte[] buffer)
        {
            int bytesToRead = 0;
            int bytesRead = 0;
            PdfBlockStream stream = new PdfBlockStream();

            do
            {
                // With a 1024-byte buffer and length 2500, the reads are 1024, 1024 and 452 bytes.
                // The loop also stops as soon as a read returns fewer bytes than asked, so a short
                // stream yields fewer than length bytes.
                bytesToRead = (buffer.Length < length) ? buffer.Length : length;
                bytesRead = this.inputStream.Read(buffer, 0, bytesToRead);
                stream.Write(buffer, 0, bytesRead);

                length -= bytesRead;
            } while ((length > 0) && (bytesToRead == bytesRead));

            // Rewound so the handler sees the data from its start.
            stream.Position = 0;

            // The as cast yields null if the handler returns anything other than a PdfBlockStream.
            PdfBlockStream decodedStream = handler.ClearServer(stream, startNumber, generator) as PdfBlockStream;
            return decodedStream;
        }

        #endregion
    }
}
