/*
 * Turns a token stream into COS objects: arrays, dictionaries, names, numbers, strings, booleans,
 * nulls and two-integer references. A PathConverter created over the same PdfStream supplies the
 * tokens. FreeDisk reads a whole object header with its value and, after the token that starts
 * stream data, reads raw bytes directly from that stream. Arrays and dictionaries call each other
 * recursively for nested values. Every string token and every block of stream data goes through
 * the current security handler along with the object and generation numbers. Any tokenizer error
 * or unexpected token makes the whole parse return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
    internal class ControlProvider
    {
        // stream to be parsed
        private PdfStream stream;
        // tokenizer to parse the stream
        private PathConverter scanner;
        // security handler used for this stream
        private PdfSecurityHandler securityHandler;

        /// <summary>
        /// The scanner is bound to the same stream object held here, so scanner reads and the
        /// direct ReadByte/Peek/Read calls below all move through one stream. The security handler
        /// starts as a ToolbarInfo until ProcessDockingPane replaces it.
        /// </summary>
        internal ControlProvider(PdfStream stream)
        {
            this.stream = stream;
            scanner = new PathConverter(stream);
            securityHandler = new ToolbarInfo();
        }

        internal PdfStream NavigateTemplate
        {
            get { return stream; }
        }

        internal PathConverter SplitStore
        {
            get { return scanner; }
        }

        internal PdfSecurityHandler ProcessDockingPane
        {
            get
            {
                return securityHandler;
            }
            // A handler set here is used for strings parsed afterwards and is passed to
            // BatchBuildMethod by FreeDisk.
            set
            {
                securityHandler = value;
            }
        }
        
        /// <summary>
        /// Parses array items until the end token, after the caller has already consumed the
        /// opening token. objNum and genNum are used only to decrypt strings. A null from any
        /// nested array or dictionary ends the whole parse with null.
        /// </summary>
        internal PdfCosArray ShowQueue(byte[] buffer, long objNum, int genNum)
        {
            // integers read so far that may start a reference like 35 0 R
            int firstNumber = 0;
            int secondNumber = 0;
            // Counts buffered integers (0 to 2), which are held back until it is known whether
            // they form a reference.
            int pendingCount = 0;
            ImageSet typeTok;
            int length;
            PdfCosArray array = new PdfCosArray();
            while (true)
            {
                length = this.scanner.FreeDisk(buffer, out typeTok);
                // A negative length signals a tokenizer failure, and the array built so far is
                // discarded.
                if (length < 0)
                {
                    // error
                    return null;
                }
                // any token other than an integer or the reference marker ends the pending integers
                if (typeTok != ImageSet.previousOutput && typeTok != ImageSet.lastNames)
                {
                    // The pending integers are flushed in their original order before the current
                    // token is handled, so "5 ]" still adds 5 before the array ends.
                    if (pendingCount > 0)
                    {
                        array.Add(new PdfCosNumber((double)firstNumber));
                    }
                    if (pendingCount > 1)
                    {
                        array.Add(new PdfCosNumber((double)secondNumber));
                    }
                    pendingCount = 0;
                }

                // a third integer in a row: the first one cannot be part of a reference
                if (typeTok == ImageSet.previousOutput && pendingCount == 2)
                {
                    // For tokens 1 2 3, the third integer flushes 1, shifts 2 into firstNumber and
                    // leaves 3 to be stored as the new second, keeping at most two pending.
                    array.Add(new PdfCosNumber((double)firstNumber));
                    firstNumber = secondNumber;
                    pendingCount--;
                }
                switch (typeTok)
                {
                    // These token types are not valid inside an array, so the parse fails.
                    case ImageSet.nextCategory:
                    case ImageSet.lastPath:
                    case ImageSet.childGenerator:
                    case ImageSet.nextLock:
                    case ImageSet.colorInitialized:
                    case ImageSet.nextFont:
                        return null;
                    // This is the only successful exit; the array is returned with
                    // AllocateComponent cleared.
                    case ImageSet.sessionInitialized:
                        array.AllocateComponent = false;
                        return array;
                    case ImageSet.previousOutput:
                        // The integer goes into the first free slot; pendingCount is never 2 here
                        // because the block above has already shifted it down to 1.
                        if (pendingCount == 0)
                        {
                            firstNumber = (int)ActionLayout.RebuildAddin(buffer, 0, length);
                        }
                        if (pendingCount == 1)
                        {
                            secondNumber = (int)ActionLayout.RebuildAddin(buffer, 0, length);
                        }
                        pendingCount++;
                        continue;
                    case ImageSet.lastNames:
                        // reference object found, it needs the object and generation numbers
                        if (pendingCount != 2)
                        {
                            return null;
                        }
                        // For "35 0" followed by this token, the result is an indirect reference
                        // to object 35, generation 0, and both integers are consumed.
                        array.Add(new PdfCosIndirectReference(firstNumber, secondNumber));
                        pendingCount = 0;
                        continue;
                    case ImageSet.firstUserData:
                        {
                            // Nested arrays recurse with the same buffer, so the buffer contents
                            // are overwritten by the inner parse.
                            PdfCosArray result = this.ShowQueue(buffer, objNum, genNum);
                            if (result == null)
                            {
                                return null;
                            }
                            array.Add(result);
                        }
                        continue;
                    case ImageSet.nameAvailable:
                        {
                            PdfCosDictionary dictionary = this.RebuildAddin(buffer, objNum, genNum);
                            if (dictionary == null)
                            {
                                return null;
                            }
                            array.Add(dictionary);
                        }
                        continue;
                    case ImageSet.variableHeader:
                        // Name objects are looked up with the string from
                        // MethodContext.EditConnection(131) prefixed to the token text, the same
                        // way as in the other parse methods.
                        array.Add(PdfNames.GetMatchingName(MethodContext.EditConnection(131) + Encoding.UTF8.GetString(buffer, 0, length)));
                        continue;
                    case ImageSet.activeLock:
                        array.Add(new PdfCosNumber(ActionLayout.RebuildAddin(buffer, 0, length)));
                        continue;
                    case ImageSet.previousAddress:
                        {
                            // The token bytes are copied out because the shared buffer is reused
                            // by the next scanner call.
                            byte[] binaryData = new byte[length];
                            Array.Copy(buffer, binaryData, length);
                            binaryData = this.securityHandler.EditIcon(binaryData, (int)objNum, genNum);
                            // When the handler returns null, the string is kept as empty rather
                            // than failing the array.
                            if (binaryData == null)
                            {
                                binaryData = new byte[0];
                            }
                            // The decoded text comes from ActionLayout.SplitStore, and BinaryValue
                            // keeps the decrypted bytes.
                            PdfCosString cosString = new PdfCosString(ActionLayout.SplitStore(binaryData, 0, binaryData.Length));
                            cosString.BinaryValue = binaryData;
                            array.Add(cosString);
                        }
                        continue;
                    case ImageSet.firstColor:
                        array.Add(new PdfCosBoolean(true));
                        continue;
                    case ImageSet.rootSession:
                        array.Add(new PdfCosBoolean(false));
                        continue;
                    case ImageSet.uriID:
                        // The shared PdfCosNull.UncheckDirectory instance is added rather than a
                        // new null.
                        array.Add(PdfCosNull.UncheckDirectory);
                        continue;
                    default:
                        return null;
                }
            }
        }


        /// <summary>
        /// Wraps the entries from RebuildTextFile; when those are null, null is returned.
        /// </summary>
        internal PdfCosDictionary RebuildAddin(byte[] tokenBuffer, long objectNumber, int generationNumber)
        {
            // Any failure in the entries parse is passed on as null instead of producing an empty
            // dictionary.
            Dictionary<PdfCosName, PdfCosObject> entries = RebuildTextFile(
                    tokenBuffer,
                    objectNumber,
                    generationNumber
                );
            if (entries == null)
            {
                return null;
            }
            return new PdfCosDictionary(
                entries
            );
        }
        
        /// <summary>
        /// Reads key/value pairs after the opening token until the end token or the two-byte
        /// keyword check succeeds. An integer value needs one token of lookahead, and the isStarted
        /// flag lets that lookahead token be handled as the next key without rereading it.
        /// </summary>
        internal Dictionary<PdfCosName,PdfCosObject> RebuildTextFile(
            // buffer to use for reading the tokens
            byte[] tokenBuffer,
            // object number - used to get the proper decryption instructions
            long objectNumber,
            // generation number - used to get the proper decryption instructions
            int generationNumber
            )
        {
            ImageSet tokenType;
            string name = null;
            PdfCosObject cosValue;
            int length;
            long num1, num2;
            // isStarted flag is set when the current token has to be processed again as a key
            bool isStarted = true;
            // Entries are stored through the indexer, so a key that appears twice keeps its last
            // value.
            Dictionary<PdfCosName, PdfCosObject> entries = new Dictionary<PdfCosName,PdfCosObject>();

            while (true)
            {
                //get the token
                length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                // if error tokenizing - input might be empty
                if (length < 0)
                {
                    return null;
                }
                isStarted = true;
                // This loop runs once per token read above, and runs again only when an integer
                // value left an unconsumed lookahead token in tokenType/length.
                while (isStarted)
                {
                    isStarted = false;
                    
                    // if the dictionary is ended then return what we have
                    if (tokenType == ImageSet.nextLock)
                    {
                        return entries;
                    }
                
                    // an inline image dictionary is ended by the ID keyword
                    if (tokenType == ImageSet.logHeader && length == 2 && tokenBuffer[0] == 0x49 && tokenBuffer[1] == 0x44)
                    {
                        return entries;
                    }

                    // only a name is expected for a key value	
                    if (tokenType != ImageSet.variableHeader)
                    {
                        // A non-name key, such as a number in key position, makes the whole
                        // dictionary fail.
                        return null;
                    }
					
                    //set the new key
                    name = Encoding.UTF8.GetString(tokenBuffer, 0, length);
                    //get the next token
                    length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                    // if error tokenizing - input might be empty
                    if (length < 0)
                    {
                        return null;
                    }
                    switch (tokenType)
                    {
                        // Nested arrays and dictionaries use the same object/generation numbers,
                        // so strings inside them are decrypted with the owning object's numbers.
                        case ImageSet.firstUserData:
                            cosValue = this.ShowQueue(tokenBuffer, objectNumber, generationNumber);
                            if (cosValue == null)
                            {
                                return null;
                            }
                            break;
                        case ImageSet.nameAvailable:
                            cosValue = this.RebuildAddin(tokenBuffer, objectNumber, generationNumber);
                            if (cosValue == null)
                            {
                                return null;
                            }
                            break;
                        case ImageSet.variableHeader:
                            cosValue = PdfNames.GetMatchingName(MethodContext.EditConnection(131) + Encoding.UTF8.GetString(tokenBuffer, 0, length));
                            break;
                        case ImageSet.activeLock:
                            cosValue = new PdfCosNumber(ActionLayout.RebuildAddin(tokenBuffer, 0, length));
                            break;
                        case ImageSet.previousAddress:
                            byte[] binaryData = new byte[length];
                            Array.Copy(tokenBuffer, binaryData, length);
                            // A null from the handler yields an empty PdfCosString, unlike
                            // ShowQueue, which uses an empty byte array.
                            binaryData = securityHandler.EditIcon(binaryData, (int)objectNumber, generationNumber);
                            if (binaryData != null)
                            {
                                cosValue = new PdfCosString(ActionLayout.SplitStore(binaryData, 0, binaryData.Length));
                                (cosValue as PdfCosString).BinaryValue = binaryData;
                            }
                            else
                            {
                                cosValue = new PdfCosString();
                            }
                            break;
                        case ImageSet.firstColor:
                            cosValue = new PdfCosBoolean(true);
                            break;
                        case ImageSet.rootSession:
                            cosValue = new PdfCosBoolean(false);
                            break;
                        case ImageSet.uriID:
                            cosValue = PdfCosNull.UncheckDirectory;
                            break;
                        // For "/Size 5 /Root 1 0 …", 5 is followed by a name, so Size=5 is stored
                        // and /Root is reprocessed as a key. 1 is followed by another integer, so
                        // a reference is expected next.
                        case ImageSet.previousOutput:
                            {
                                num1 = (long)ActionLayout.RebuildAddin(tokenBuffer, 0, length);
                                length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                                if (length < 0)
                                {
                                    return null;
                                }
                                // the integer is the value when the dictionary ends or a new key follows
                                if (tokenType == ImageSet.nextLock || tokenType == ImageSet.variableHeader ||
                                    (tokenType == ImageSet.logHeader && length == 2 && tokenBuffer[0] == 0x49 && tokenBuffer[1] == 0x44))
                                {
                                    // The stored key gets the same prefix as name values, so keys
                                    // and name values are looked up alike.
                                    entries[PdfNames.GetMatchingName(MethodContext.EditConnection(131) + name)] = new PdfCosNumber((double)num1);
                                    // process the current token again
                                    isStarted = true;
                                    // This continue goes back to the top of the inner loop, where
                                    // isStarted is true, so the lookahead token is checked as an
                                    // end marker or key.
                                    continue;
                                }
                                // otherwise it must be a reference like 35 0 R
                                if (tokenType == ImageSet.previousOutput)
                                {
                                    num2 = (long)ActionLayout.RebuildAddin(tokenBuffer, 0, length);
                                    length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                                    if (length < 0)
                                    {
                                        return null;
                                    }
                                    if (tokenType == ImageSet.lastNames)
                                    {
                                        cosValue = new PdfCosIndirectReference((int)num1, (int)num2);
                                        break;
                                    }
                                }
                                // Two integers not followed by the reference token, or an integer
                                // followed by anything other than an end, a name or an integer,
                                // fail the dictionary.
                                return null;
                            }
                        default:
                            return null;
                    }
                        
                    // add entry
                    if (name != null)
                    {
                        // The key name is cleared after each store, so a later pass never reuses a
                        // stale key.
                        entries[PdfNames.GetMatchingName(MethodContext.EditConnection(131) + name)] = cosValue;
                    }
                    name = null;
                    cosValue = null;
                }
            }
        }

        // parse a direct object
        internal PdfCosObject RegisterAssembly(byte[] tokenBuffer, int actualTokenLength)
        {		
            // Unlike FreeDisk, no object header is read and no security handler is applied. Two
            // integers in a row are returned as separate numbers, not a reference.
            ImageSet tokenType;
            // return variable
            PdfCosObject directObject = null;
            
            // read the token
            int length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
            // if error - input might be empty
            if (length < 0)
            {
                return null;
            }
            switch (tokenType)
            {
                case ImageSet.firstUserData:
                    {
                        // Zero object and generation numbers are passed because only strings use
                        // them, and the nested parsers still run them through the security
                        // handler.
                        directObject = this.ShowQueue(tokenBuffer, 0, 0);
                        if (directObject == null)
                        {
                            return null;
                        }
                        // Arrays and dictionaries are returned as container types, with
                        // actualTokenLength written to both DetachPane and OriginalObjectNumber.
                        directObject = (directObject as PdfCosArray).UncheckDevice();
                        (directObject as PdfCosArrayContainer).DetachPane = actualTokenLength;
						(directObject as PdfCosArrayContainer).OriginalObjectNumber = actualTokenLength;
					}
                    break;
                case ImageSet.nameAvailable:
                    {
                        Dictionary<PdfCosName, PdfCosObject> cosDictionary = RebuildTextFile(tokenBuffer, 0, 0);
                        if (cosDictionary == null)
                        {
                            return null;
                        }
                        directObject = new PdfCosDictionaryContainer(cosDictionary);
                        
                        (directObject as PdfCosDictionaryContainer).DetachPane = actualTokenLength;
						(directObject as PdfCosDictionaryContainer).OriginalObjectNumber = actualTokenLength;
					}
                    break;
                case ImageSet.variableHeader:
                    directObject = PdfNames.GetMatchingName(MethodContext.EditConnection(131) + Encoding.UTF8.GetString(tokenBuffer, 0, length));
                    break;
                // Both numeric token kinds are converted by ActionLayout.RebuildAddin with no
                // reference lookahead.
                case ImageSet.previousOutput:
                case ImageSet.activeLock:
                    directObject = new PdfCosNumber(ActionLayout.RebuildAddin(tokenBuffer, 0, length));
                    break;
                case ImageSet.previousAddress:
                    byte[] binaryData = new byte[length];
                    Buffer.BlockCopy(tokenBuffer, 0, binaryData, 0, length);
                    // The text is built straight from the token bytes, and the raw copy is kept in
                    // BinaryValue.
                    directObject = new PdfCosString(ActionLayout.SplitStore(tokenBuffer, 0, length));
                    (directObject as PdfCosString).BinaryValue = binaryData;
					
                    break;
                case ImageSet.firstColor:
                    directObject = new PdfCosBoolean(true);
                    break;
                case ImageSet.rootSession:
                    directObject = new PdfCosBoolean(false);
                    break;
                case ImageSet.uriID:
                    // A new PdfCosNull is created here, while the other parsers add the shared
                    // UncheckDirectory instance.
                    directObject = new PdfCosNull();
                    break;
                default:
                    return null;
            }
            // return direct object
            return directObject;
        }
        
        /// <summary>
        /// Parses "number number lastPath-token value", then reads one more token. If that token
        /// starts stream data, it computes the data length and, when readToken is true, reads and
        /// decrypts the data. Dictionaries and arrays come back as containers stamped with the
        /// object and generation numbers; other values are returned unchanged.
        /// </summary>
        internal PdfCosObject FreeDisk(byte[] tokenBuffer, bool readToken = true, string nameSuffix = "")
        {
            PdfCosObject directObject = null;
            long sequenceNumber = 0;
            int generationNumber = 0;
            // the stream start offset in the parsed stream
            long streamOffset = 0;
            ImageSet tokenType;
            int num1, num2;
            PdfBlockStream outObjectStream = null;

            // parse object and generation numbers, object delimeter and skip white spaces
            int length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
            if (length < 0)
            {
                // error
                return null;
            }
            if (tokenType != ImageSet.previousOutput)
            {
                return null;
            }
            // The first integer becomes the object number, which is also used as the decryption
            // key for strings and data.
            sequenceNumber = (int)ActionLayout.RebuildAddin(tokenBuffer, 0, length);
            length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
            if (length < 0)
            {
                // error
                return null;
            }

            if (tokenType != ImageSet.previousOutput)
            {
                return null;
            }
            generationNumber = (int)ActionLayout.RebuildAddin(tokenBuffer, 0, length);
            length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
            if (length < 0)
            {
                // error
                return null;
            }
            // Without this token right after the two numbers, there is no object header and
            // nothing is parsed.
            if (tokenType != ImageSet.lastPath)
            {
                return null;
            }
            length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
            if (length < 0)
            {
                // error
                return null;
            }
            // set when the token after the object value has already been read
            bool nextTokenRead = false;
            // When nameSuffix equals the string from MethodContext.EditConnection(504402), only a
            // numeric value is accepted. The default empty suffix puts no limit on the value type.
            if (nameSuffix == MethodContext.EditConnection(504402) && tokenType != ImageSet.activeLock && tokenType != ImageSet.previousOutput)
            {
                // error
                return null;
            }
            switch (tokenType)
            {
                case ImageSet.firstUserData:
                    directObject = this.ShowQueue(tokenBuffer, sequenceNumber, generationNumber);
                    if (directObject == null)
                    {
                        return null;
                    }
                    break;
                case ImageSet.nameAvailable:
                    directObject = this.RebuildAddin(tokenBuffer, sequenceNumber, generationNumber);
                    if (directObject == null)
                    {
                        return null;
                    }
                    break;
                case ImageSet.variableHeader:
                    directObject = PdfNames.GetMatchingName(MethodContext.EditConnection(131) + Encoding.UTF8.GetString(tokenBuffer, 0, length));
                    break;
                case ImageSet.activeLock:
                    directObject = new PdfCosNumber(ActionLayout.RebuildAddin(tokenBuffer, 0, length));
                    break;
                case ImageSet.previousAddress:
                    byte[] binaryData = new byte[length];
                    Array.Copy(tokenBuffer, binaryData, length);
                    binaryData = this.securityHandler.EditIcon(binaryData, (int)sequenceNumber, generationNumber);
                    if (binaryData != null)
                    {
                        directObject = new PdfCosString(ActionLayout.SplitStore(binaryData, 0, binaryData.Length));
                        (directObject as PdfCosString).BinaryValue = binaryData;
                    }
                    else
                    {
                        directObject = PdfCosNull.UncheckDirectory;
                    }
                    break;
                case ImageSet.firstColor:
                    directObject = new PdfCosBoolean(true);
                    break;
                case ImageSet.rootSession:
                    directObject = new PdfCosBoolean(false);
                    break;
                case ImageSet.uriID:
                    directObject = PdfCosNull.UncheckDirectory;
                    break;
                case ImageSet.previousOutput:
                    {
                        num1 = (int)ActionLayout.RebuildAddin(tokenBuffer, 0, length);
                        length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                        if (length < 0)
                        {
                            // error
                            return null;
                        }
                        // A number directly followed by the data-start or childGenerator token is
                        // a plain number. That token is already in hand, so it is not read again
                        // below.
                        if (tokenType == ImageSet.pathCache || tokenType == ImageSet.childGenerator)
                        {
                            directObject = new PdfCosNumber((double)num1);
                            nextTokenRead = true;
                        }
                        else
                        {
                            // Otherwise only "n g" plus the reference token forms a value; for
                            // example, "12 0" plus that token gives a reference to object 12,
                            // generation 0.
                            if (tokenType == ImageSet.previousOutput)
                            {
                                num2 = (int)ActionLayout.RebuildAddin(tokenBuffer, 0, length);
                                length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                                if (length < 0)
                                {
                                    // error
                                    return null;
                                }
                                if (tokenType == ImageSet.lastNames)
                                {
                                    directObject = new PdfCosIndirectReference(num1, num2);
                                    break;
                                }
                            }
                            return null;
                        }
                        break;
                    }
                // A header immediately followed by this token yields a null value, and the token
                // counts as the next token already read.
                case ImageSet.childGenerator:
                    // empty object
                    directObject = PdfCosNull.UncheckDirectory;
                    nextTokenRead = true;
                    break;
                default:
                    return null;
            }
            // Reads the token after the value, which decides below whether stream data follows.
            if (!nextTokenRead)
            {
                length = this.scanner.FreeDisk(tokenBuffer, out tokenType);
                if (length < 0)
                {
                    // error
                    return null;
                }
            }
            // After the data-start token, the raw stream is read byte by byte. Spaces are skipped,
            // then one CR and an optional LF after it. Any other single byte read here, such as a
            // lone LF, is consumed before the offset is taken.
            if (tokenType == ImageSet.pathCache)
            {
                // skip whitespaces after stream start marker
                int readByte = this.stream.ReadByte();
                while (readByte == 32) 
                {
                    readByte = this.stream.ReadByte();
                }
                
                // carriage return found
                if (readByte == 13) {
                        // peek for the next marker
                        readByte = this.stream.Peek();
                        // if we found 0x0a for CR/LF combo we need to skip it too
                        if (readByte == 10) {
                        // skip to next char
                        readByte = this.stream.ReadByte();
                    }
                }

                // get current stream position - it will be required to parse stream 
                streamOffset = this.stream.Position;
                    
                // Only a dictionary can own stream data, so any other value before the data-start
                // token fails the parse.
                PdfCosDictionary cosDictionary = directObject as PdfCosDictionary;
                if (cosDictionary == null)
                {
                    return null;
                }
                // The length key is looked up with -1 as the default, so a negative value means
                // there is no usable length.
                int length2 = cosDictionary.RemovePackage(MethodContext.EditConnection(454094), -1);
                //if key Length does not exist or key Length is not a number
                if (length2 < 0)
                {
                    string cosType = cosDictionary.GetKeyValueAsString(PdfNames.Type, "");
                    string filterString = cosDictionary.GetKeyValueAsString(PdfNames.Filter, "");
                    if (cosType == MethodContext.EditConnection(457823)) {
						if (filterString == "") {
							//use /W and /Size to calculate Length.
							//W array defines how much bytes the elements in xref section take
							int leLength = cosDictionary.RemovePackage(PdfNames.Size, 0);
							PdfCosArray W = cosDictionary[PdfNames.W] as PdfCosArray;
							if (W != null) {
								int[] wArray = W.AddTeltanex();
								length2 = 0;
								for (int i = 0; i < wArray.Length; i++) {
									length2 += wArray[i];
								}
								length2 = length2 * leLength;
							}
						}
					}
                }

                // With readToken false, or with no length found, no data is read, but the offset
                // is still recorded below.
                if (length2 >= 0 & readToken)
                {
                    // is length is valid - fill the stream
					outObjectStream = this.BatchBuildMethod(length2, (int) sequenceNumber, generationNumber, this.securityHandler, tokenBuffer);
                }
            }
            else if (tokenType == ImageSet.childGenerator)
            {
                // Without stream data the offset stays 0, so the dictionary below is converted as
                // a plain container.
                streamOffset = 0;
            }
            else
            {
                streamOffset = 0;
            }

            // directObject cannot be null here, because every failing branch above has already
            // returned.
            if (directObject.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer cosMetadataDictionary = null;
                // A positive offset marks the dictionary as a stream. Its data is the block read
                // above, or null when no data was read. BuildRegistry records that the data was
                // not read now.
                if (streamOffset > 0)
                {
                    cosMetadataDictionary = (directObject as PdfCosDictionary).DeleteNode();
                    (cosMetadataDictionary as PdfCosStream).InternalStream = outObjectStream;
                    (cosMetadataDictionary as PdfCosStream).DisconnectPath = streamOffset;
                    (cosMetadataDictionary as PdfCosStream).BuildRegistry = !readToken;
                }
                else
                {
                    // Dictionaries without stream data are converted by ProcessTeltanex instead of
                    // DeleteNode.
                    cosMetadataDictionary = (directObject as PdfCosDictionary).ProcessTeltanex();
                }

                // The object number goes into both DetachPane and OriginalObjectNumber, and the
                // generation number goes into SequenceNumber.
                cosMetadataDictionary.DetachPane = sequenceNumber;
	cosMetadataDictionary.OriginalObjectNumber = sequenceNumber;
	cosMetadataDictionary.SequenceNumber = generationNumber;
	directObject = cosMetadataDictionary;
            }

            if (directObject.Type == PdfCosObjectType.Array)
            {
                // Arrays get the same numbering as dictionaries; other value types are returned as
                // they are.
                PdfCosArrayContainer cosMetadataArray = (directObject as PdfCosArray).UncheckDevice();
                cosMetadataArray.DetachPane = sequenceNumber;
	cosMetadataArray.OriginalObjectNumber = sequenceNumber;
	cosMetadataArray.SequenceNumber = generationNumber;
	directObject = cosMetadataArray;
            }
            // return direct object
            return directObject;
        }

        /// <summary>
        /// Reads streamLength bytes from the current stream position, using tokenBuffer as a
        /// scratch buffer. The read stops early when a read returns fewer bytes than requested, so
        /// a truncated stream gives a shorter block instead of an error.
        /// </summary>
        internal PdfBlockStream BatchBuildMethod(int streamLength, int objectNumber, int generationNumber, PdfSecurityHandler securityHandler, byte[] tokenBuffer)
        {
            int leftToRead = 0;
            int readCount = 0;
            PdfBlockStream outObjectStream = new PdfBlockStream();
            do
            {
                // With a 4096-byte buffer and a length of 10000, the reads are 4096, 4096 and
                // 1808. A length of 0 makes a single zero-byte read and ends the loop.
                leftToRead = (tokenBuffer.Length < streamLength ? tokenBuffer.Length : streamLength);
                readCount = this.stream.Read(tokenBuffer, 0, leftToRead);
                outObjectStream.Write(tokenBuffer, 0, readCount);
                streamLength = streamLength - readCount;
            }
            while (streamLength > 0 && leftToRead == readCount);
            // The block is rewound so the handler reads it from the start. Because the result is
            // cast with as, the method returns null if the handler gives back some other stream
            // type.
            outObjectStream.Position = 0;
            // return a decrypted stream if necessary
            outObjectStream = securityHandler.EditIcon(outObjectStream, objectNumber, generationNumber) as PdfBlockStream;
            return outObjectStream;
        }
    }
}
