/*
 * Builds COS objects from the tokens that ConfigTable reads from a PdfStream. After each
 * TestProcess call the shared buffer holds the current token's bytes, and the return value is
 * their length, or a negative number on failure. ReadIndirectObject reads the object and
 * generation numbers and the Obj token, then the value, then an optional stream body through
 * ReadStreamData. ReadArray and ReadDictionaryEntries call each other for nested containers.
 * Strings and stream bodies pass through the security handler with the object and generation
 * numbers, and any unexpected token makes a method return null, which callers pass upward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
    /// <summary>
    /// StubFactory.
    /// This class is intended for internal use.
    /// </summary>
    internal class StubFactory
    {
        /// <summary>
        /// Read directly for stream bodies, after the tokenizer built over the same stream has
        /// consumed the stream token.
        /// </summary>
        private PdfStream stream;
        private ConfigTable tokenizer;
        private PdfSecurityHandler securityHandler;

        /// <summary>
        /// StubFactory constructor.
        /// </summary>
        /// <param name="message">Stream.</param>
        internal StubFactory(PdfStream message)
        {
            stream = message;
            tokenizer = new ConfigTable(message);
            // Default handler used for every string and stream body unless the PdfSecurityHandler
            // property replaces it before parsing.
            securityHandler = new ContextTree();
        }

        /// <summary>
        /// Stream.
        /// </summary>
        internal PdfStream PdfStream
        {
            get
            {
                return stream;
            }
        }

        /// <summary>
        /// PDF tokenizer.
        /// </summary>
        internal ConfigTable PdfCosWalker
        {
            get
            {
                return tokenizer;
            }
        }

        /// <summary>
        /// PDF security handler.
        /// </summary>
        internal PdfSecurityHandler PdfSecurityHandler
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
        /// Reads array.
        /// </summary>
        internal PdfCosArray ReadArray(byte[] message, long objectNumber, int generationNumber)
        {
            // Up to two integers are held back because a pair followed by a Reference token forms
            // one indirect reference. They become plain numbers only when some other token
            // follows.
            int firstNumber = 0;
            int secondNumber = 0;
            int count = 0;
            PdfCosArray array = new PdfCosArray();
            while (true)
            {
                PdfCosToken token;
                // The buffer is overwritten on every call, so each token's bytes must be used
                // before the next read.
                int tokenLength = tokenizer.TestProcess(message, out token);
                if (tokenLength < 0)
                {
                    return null;
                }
                switch (token)
                {
                    case PdfCosToken.Number:
                    case PdfCosToken.Reference:
                        break;
                    // Any token other than Number or Reference flushes the pending integers in
                    // their original order, before the new element is added.
                    default:
                        if (count > 0)
                        {
                            array.Add(new PdfCosNumber(firstNumber));
                        }
                        if (count > 1)
                        {
                            array.Add(new PdfCosNumber(secondNumber));
                        }
                        count = 0;
                        break;
                }
                // A third integer in a row pushes out the oldest one. Example: tokens 1 2 3 R add
                // number 1 when 3 arrives, shift 2 into firstNumber, store 3 as secondNumber, and
                // R then adds reference 2 3.
                if ((token == PdfCosToken.Number) && (count == 2))
                {
                    array.Add(new PdfCosNumber(firstNumber));
                    firstNumber = secondNumber;
                    count--;
                }
                switch (token)
                {
                    case PdfCosToken.EndArray:
                        // Pending integers were already flushed by the first switch, because
                        // EndArray is neither Number nor Reference.
                        array.RegisterWindow = false;
                        return array;

                    case PdfCosToken.Number:
                        if (count == 0)
                        {
                            // Integers are truncated to int when held back, so a flushed value
                            // loses any part beyond the int range.
                            firstNumber = (int)SelectionConverter.ExtractOutline(message, 0, tokenLength);
                        }
                        if (count == 1)
                        {
                            secondNumber = (int)SelectionConverter.ExtractOutline(message, 0, tokenLength);
                        }
                        count++;
                        continue;

                    case PdfCosToken.Reference:
                        {
                            // A Reference token needs exactly two preceding integers; with fewer,
                            // the whole array is rejected.
                            if (count != 2)
                            {
                                return null;
                            }
                            array.Add(new PdfCosIndirectReference(firstNumber, secondNumber));
                            count = 0;
                            continue;
                        }
                    case PdfCosToken.StartArray:
                        {
                            // Nested arrays and dictionaries receive the same object and
                            // generation numbers, so their strings are decrypted with the same
                            // parameters.
                            PdfCosArray innerArray = this.ReadArray(message, objectNumber, generationNumber);
                            if (innerArray == null)
                            {
                                return null;
                            }
                            array.Add(innerArray);
                            continue;
                        }
                    case PdfCosToken.StartDictionary:
                        {
                            PdfCosDictionary dictionary = this.ReadDictionary(message, objectNumber, generationNumber);
                            if (dictionary == null)
                            {
                                return null;
                            }
                            array.Add(dictionary);
                            continue;
                        }
                    case PdfCosToken.Name:
                        // The HideConnection(525) value is prefixed to the token bytes before the
                        // name lookup. Every name built in this class uses the same prefix.
                        array.Add(PdfNames.GetMatchingName(ImageEditor.HideConnection(525) + Encoding.UTF8.GetString(message, 0, tokenLength)));
                        continue;

                    case PdfCosToken.Real:
                        array.Add(new PdfCosNumber(SelectionConverter.ExtractOutline(message, 0, tokenLength)));
                        continue;

                    case PdfCosToken.String:
                        {
                            byte[] destinationArray = new byte[tokenLength];
                            Array.Copy(message, destinationArray, tokenLength);
                            // The bytes are copied out of the shared buffer before decryption. A
                            // null result is replaced by an empty array, so the string element is
                            // still added.
                            destinationArray = securityHandler.ChangeAddin(destinationArray, (int)objectNumber, generationNumber);
                            if (destinationArray == null)
                            {
                                destinationArray = new byte[0];
                            }
                            // BinaryValue keeps the decrypted bytes beside the converted text.
                            PdfCosString item = new PdfCosString(SelectionConverter.GeneratePane(destinationArray, 0, destinationArray.Length))
                            {
                                BinaryValue = destinationArray
                            };
                            array.Add(item);
                            continue;
                        }
                    case PdfCosToken.True:
                        array.Add(new PdfCosBoolean(true));
                        continue;

                    case PdfCosToken.False:
                        array.Add(new PdfCosBoolean(false));
                        continue;

                    case PdfCosToken.Null:
                        array.Add(PdfCosNull.DeleteDialog);
                        continue;

                    // Any other token, such as EndDictionary or a keyword, rejects the whole
                    // array, including any nested content already read.
                    default:
                        return null;
                }
            }
        }

        internal PdfCosDictionary ReadDictionary(byte[] message, long objectNumber, int generationNumber)
        {
            return new PdfCosDictionary(ReadDictionaryEntries(message, objectNumber, generationNumber));
        }

        /// <summary>
        /// Reads key and value pairs until EndDictionary. It also stops at a two-byte keyword whose
        /// bytes are 0x49 and 0x44, and then returns the entries read so far. Later duplicate keys
        /// overwrite earlier ones through the indexer.
        /// </summary>
        internal System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject> ReadDictionaryEntries(byte[] buffer, long originalObjectNumber, int sequenceNumber)
        {
            string keyName = null;
            // Set when a token read ahead after a number value must be handled again as the start
            // of the next entry, without reading a new token.
            bool repeat = true;
            System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject> dictionary = new System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject>();
            while (true)
            {
                PdfCosToken token;
                int tokenLength = tokenizer.TestProcess(buffer, out token);
                if (tokenLength < 0)
                {
                    return null;
                }
                repeat = true;
                while (repeat)
                {
                    repeat = false;
                    if (token == PdfCosToken.EndDictionary)
                    {
                        return dictionary;
                    }
                    if ((token == PdfCosToken.Keyword) && (tokenLength == 2) && ((buffer[0] == 0x49) && (buffer[1] == 0x44)))
                    {
                        return dictionary;
                    }
                    // Keys must be Name tokens. Anything else, including a value token where a key
                    // is expected, fails the whole dictionary.
                    if (token != PdfCosToken.Name)
                    {
                        return null;
                    }
                    // The key is kept as text, and the name object is built only when its value is
                    // stored.
                    keyName = Encoding.UTF8.GetString(buffer, 0, tokenLength);
                    tokenLength = tokenizer.TestProcess(buffer, out token);
                    if (tokenLength < 0)
                    {
                        return null;
                    }
                    PdfCosObject value;
                    switch (token)
                    {
                        case PdfCosToken.StartArray:
                            value = ReadArray(buffer, originalObjectNumber, sequenceNumber);
                            if (value == null)
                            {
                                return null;
                            }
                            break;

                        case PdfCosToken.StartDictionary:
                            value = this.ReadDictionary(buffer, originalObjectNumber, sequenceNumber);
                            if (value == null)
                            {
                                return null;
                            }
                            break;

                        case PdfCosToken.Name:
                            value = PdfNames.GetMatchingName(ImageEditor.HideConnection(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
                            break;

                        case PdfCosToken.Real:
                            value = new PdfCosNumber(SelectionConverter.ExtractOutline(buffer, 0, tokenLength));
                            break;

                        case PdfCosToken.String:
                            {
                                byte[] decryptedBuffer = new byte[tokenLength];
                                Array.Copy(buffer, decryptedBuffer, tokenLength);
                                // When decryption yields null, the entry gets an empty
                                // PdfCosString instead of being dropped.
                                decryptedBuffer = securityHandler.ChangeAddin(decryptedBuffer, (int)originalObjectNumber, sequenceNumber);
                                if (decryptedBuffer != null)
                                {
                                    value = new PdfCosString(SelectionConverter.GeneratePane(decryptedBuffer, 0, decryptedBuffer.Length))
                                    {
                                        BinaryValue = decryptedBuffer
                                    };
                                    break;
                                }
                                value = new PdfCosString();
                                break;
                            }
                        case PdfCosToken.True:
                            value = new PdfCosBoolean(true);
                            break;

                        case PdfCosToken.False:
                            value = new PdfCosBoolean(false);
                            break;

                        case PdfCosToken.Null:
                            value = PdfCosNull.DeleteDialog;
                            break;

                        // A number needs one token of lookahead. Example: in "/Length 12 /Filter",
                        // 12 is stored as a number and /Filter is handled again as the next key.
                        // In "/Parent 4 0 R" a reference 4 0 is stored. "/X 4 0 /Y" fails because
                        // two numbers are not followed by Reference.
                        case PdfCosToken.Number:
                            {
                                // The value is truncated to a whole long here, so fractional
                                // digits in this position are dropped.
                                long number = (long)SelectionConverter.ExtractOutline(buffer, 0, tokenLength);
                                tokenLength = tokenizer.TestProcess(buffer, out token);
                                if (tokenLength < 0)
                                {
                                    return null;
                                }
                                bool isIdKeyword = (token == PdfCosToken.Keyword) && (tokenLength == 2) && (buffer[0] == 0x49) && (buffer[1] == 0x44);
                                if ((token == PdfCosToken.EndDictionary) || (token == PdfCosToken.Name) || isIdKeyword)
                                {
                                    PdfCosName numberKey = PdfNames.GetMatchingName(ImageEditor.HideConnection(525) + keyName);
                                    // The value is stored here because continue skips the shared
                                    // store below. With repeat still true, the inner loop reruns
                                    // on the token just read.
                                    dictionary[numberKey] = new PdfCosNumber((double)number);
                                    repeat = true;
                                    continue;
                                }
                                if (token == PdfCosToken.Number)
                                {
                                    long generation = (long)SelectionConverter.ExtractOutline(buffer, 0, tokenLength);
                                    tokenLength = tokenizer.TestProcess(buffer, out token);
                                    if (tokenLength < 0)
                                    {
                                        return null;
                                    }
                                    if (token == PdfCosToken.Reference)
                                    {
                                        value = new PdfCosIndirectReference((int)number, (int)generation);
                                        break;
                                    }
                                }
                                // Reached when the second number is not followed by Reference, or
                                // when the token after the first number is of any other kind.
                                return null;
                            }
                        default:
                            return null;
                    }
                    // keyName is never null at this point because of the Name check above. It is
                    // cleared so that no stale key carries into the next pair.
                    if (keyName != null)
                    {
                        PdfCosName key = PdfNames.GetMatchingName(ImageEditor.HideConnection(525) + keyName);
                        dictionary[key] = value;
                    }
                    keyName = null;
                    value = null;
                }
            }
        }

        /// <summary>
        /// Parses one bare value with no object header. Nested contents are read with object and
        /// generation 0, and the objectNumber argument is only stamped on the resulting array or
        /// dictionary container.
        /// </summary>
        internal PdfCosObject ReadDirectObject(byte[] buffer, int objectNumber)
        {
            PdfCosObject value = null;
            PdfCosToken token;
            int tokenLength = tokenizer.TestProcess(buffer, out token);
            if (tokenLength < 0)
            {
                return null;
            }
            switch (token)
            {
                case PdfCosToken.Number:
                // Integers are read the same way as reals here, so a following Reference token is
                // not looked for.
                case PdfCosToken.Real:
                    value = new PdfCosNumber(SelectionConverter.ExtractOutline(buffer, 0, tokenLength));
                    break;

                case PdfCosToken.True:
                    value = new PdfCosBoolean(true);
                    break;

                case PdfCosToken.False:
                    value = new PdfCosBoolean(false);
                    break;

                case PdfCosToken.Null:
                    value = new PdfCosNull();
                    break;

                case PdfCosToken.StartDictionary:
                    {
                        // Entries are wrapped in a container directly rather than going through
                        // ReadDictionary, so a null result is caught here.
                        System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject> entries = ReadDictionaryEntries(buffer, 0L, 0);
                        if (entries == null)
                        {
                            return null;
                        }
                        PdfCosDictionaryContainer dictionaryContainer = new PdfCosDictionaryContainer(entries);
                        dictionaryContainer.HideStream = objectNumber;
                        dictionaryContainer.OriginalObjectNumber = objectNumber;
                        value = dictionaryContainer;
                        break;
                    }
                case PdfCosToken.StartArray:
                    {
                        PdfCosArray array = ReadArray(buffer, 0L, 0);
                        if (array == null)
                        {
                            return null;
                        }
                        PdfCosArrayContainer arrayContainer = array.FormatDeployment();
                        arrayContainer.HideStream = objectNumber;
                        arrayContainer.OriginalObjectNumber = objectNumber;
                        value = arrayContainer;
                        break;
                    }
                case PdfCosToken.Name:
                    value = PdfNames.GetMatchingName(ImageEditor.HideConnection(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
                    break;

                case PdfCosToken.String:
                    {
                        byte[] data = new byte[tokenLength];
                        Buffer.BlockCopy(buffer, 0, data, 0, tokenLength);
                        PdfCosString text = new PdfCosString(SelectionConverter.GeneratePane(buffer, 0, tokenLength));
                        text.BinaryValue = data;
                        value = text;
                        break;
                    }
                default:
                    return null;
            }
            return value;
        }

        /// <summary>
        /// Expects the object number, the generation number, the Obj token and a value, then either
        /// Stream or EndObj. When readStreamData is false, a stream's position is recorded but its
        /// bytes are not loaded.
        /// </summary>
        internal PdfCosObject ReadIndirectObject(byte[] buffer, bool readStreamData = true, string objectType = "")
        {
            PdfCosObject value = null;
            long objectNumber = 0L;
            int generationNumber = 0;
            long streamPosition = 0L;
            PdfBlockStream streamData = null;
            PdfCosToken token;
            int tokenLength = tokenizer.TestProcess(buffer, out token);
            if (tokenLength < 0)
            {
                return null;
            }
            if (token != PdfCosToken.Number)
            {
                return null;
            }
            // The object number is truncated to int before being widened to long.
            objectNumber = (int)SelectionConverter.ExtractOutline(buffer, 0, tokenLength);
            tokenLength = tokenizer.TestProcess(buffer, out token);
            if (tokenLength < 0)
            {
                return null;
            }
            if (token != PdfCosToken.Number)
            {
                return null;
            }
            generationNumber = (int)SelectionConverter.ExtractOutline(buffer, 0, tokenLength);
            tokenLength = tokenizer.TestProcess(buffer, out token);
            if (tokenLength < 0)
            {
                return null;
            }
            if (token != PdfCosToken.Obj)
            {
                return null;
            }
            tokenLength = tokenizer.TestProcess(buffer, out token);
            if (tokenLength < 0)
            {
                return null;
            }
            bool tokenRead = false;
            // When the caller asks for the HideConnection(537854) type, any body that is not a
            // Real or Number token is rejected at once.
            if ((objectType == ImageEditor.HideConnection(537854)) && (token != PdfCosToken.Real) && (token != PdfCosToken.Number))
            {
                return null;
            }
            switch (token)
            {
                case PdfCosToken.StartArray:
                    value = ReadArray(buffer, objectNumber, generationNumber);
                    if (value == null)
                    {
                        return null;
                    }
                    break;

                case PdfCosToken.StartDictionary:
                    value = ReadDictionary(buffer, objectNumber, generationNumber);
                    if (value == null)
                    {
                        return null;
                    }
                    break;

                case PdfCosToken.Name:
                    value = PdfNames.GetMatchingName(ImageEditor.HideConnection(525) + Encoding.UTF8.GetString(buffer, 0, tokenLength));
                    break;

                case PdfCosToken.Real:
                    value = new PdfCosNumber(SelectionConverter.ExtractOutline(buffer, 0, tokenLength));
                    break;

                case PdfCosToken.String:
                    {
                        byte[] decryptedBuffer = new byte[tokenLength];
                        Array.Copy(buffer, decryptedBuffer, tokenLength);
                        decryptedBuffer = securityHandler.ChangeAddin(decryptedBuffer, (int)objectNumber, generationNumber);
                        if (decryptedBuffer != null)
                        {
                            value = new PdfCosString(SelectionConverter.GeneratePane(decryptedBuffer, 0, decryptedBuffer.Length))
                            {
                                BinaryValue = decryptedBuffer
                            };
                        }
                        else
                        {
                            // Here a failed decryption yields the null object, whereas arrays and
                            // dictionaries keep an empty string.
                            value = PdfCosNull.DeleteDialog;
                        }
                        break;
                    }
                case PdfCosToken.True:
                    value = new PdfCosBoolean(true);
                    break;

                case PdfCosToken.False:
                    value = new PdfCosBoolean(false);
                    break;

                case PdfCosToken.Null:
                    value = PdfCosNull.DeleteDialog;
                    break;

                case PdfCosToken.Number:
                    {
                        // Example: "5 0 obj 42 endobj" stores number 42 and sets tokenRead,
                        // because EndObj has already been consumed. "5 0 obj 7 0 R endobj" stores
                        // reference 7 0, and the closing token is read below.
                        int number = (int)SelectionConverter.ExtractOutline(buffer, 0, tokenLength);
                        tokenLength = tokenizer.TestProcess(buffer, out token);
                        if (tokenLength < 0)
                        {
                            return null;
                        }
                        if ((token == PdfCosToken.Stream) || (token == PdfCosToken.EndObj))
                        {
                            value = new PdfCosNumber((double)number);
                            tokenRead = true;
                            break;
                        }
                        if (token == PdfCosToken.Number)
                        {
                            int generation = (int)SelectionConverter.ExtractOutline(buffer, 0, tokenLength);
                            tokenLength = tokenizer.TestProcess(buffer, out token);
                            if (tokenLength < 0)
                            {
                                return null;
                            }
                            if (token == PdfCosToken.Reference)
                            {
                                value = new PdfCosIndirectReference(number, generation);
                                break;
                            }
                        }
                        return null;
                    }
                case PdfCosToken.EndObj:
                    // An object with no body before EndObj becomes the null object.
                    value = PdfCosNull.DeleteDialog;
                    tokenRead = true;
                    break;

                default:
                    return null;
            }
            // Reads the token that follows the value. Only Stream starts a body; any other token
            // is left as is.
            if (!tokenRead)
            {
                tokenLength = tokenizer.TestProcess(buffer, out token);
                if (tokenLength < 0)
                {
                    return null;
                }
            }
            if (token == PdfCosToken.Stream)
            {
                // Skips bytes of value 32. If the first other byte is 13, a following 10 is also
                // consumed. Either way, that one byte has been taken, so the position lands on the
                // first data byte.
                int nextByte = stream.ReadByte();
                while (nextByte == 32)
                {
                    nextByte = stream.ReadByte();
                }
                if (nextByte == 13)
                {
                    nextByte = stream.Peek();
                    if (nextByte == 10)
                    {
                        nextByte = stream.ReadByte();
                    }
                }
                // A nonzero streamPosition marks the object as a stream further down.
                streamPosition = stream.Position;
                PdfCosDictionary streamDictionary = value as PdfCosDictionary;
                // The length comes from the HideConnection(483436) key, and -1 means it is absent.
                int streamLength = streamDictionary.CleanActivator(ImageEditor.HideConnection(483436), -1);
                // Fallback for a missing length. When Type equals the HideConnection(483376) value
                // and there is no Filter, the length is Size times the sum of the widths under
                // PdfNames.W. Example: widths 1 2 1 and Size 10 give rows of 4 bytes and a length
                // of 40.
                if (streamLength < 0)
                {
                    string type = streamDictionary.GetKeyValueAsString(PdfNames.Type, "");
                    string filter = streamDictionary.GetKeyValueAsString(PdfNames.Filter, "");
                    if (type == ImageEditor.HideConnection(483376))
                    {
                        if (filter == "")
                        {
                            int size = streamDictionary.CleanActivator(PdfNames.Size, 0);
                            PdfCosArray widths = streamDictionary[PdfNames.W] as PdfCosArray;
                            if (widths != null)
                            {
                                int[] fieldWidths = widths.JoinSelection();
                                long rowLength = 0L;
                                for (int i = 0; i < fieldWidths.Length; i++)
                                {
                                    // A negative width or a row sum above int.MaxValue marks the
                                    // row length as unusable, and the length stays -1.
                                    if ((fieldWidths[i] < 0) || (rowLength + fieldWidths[i] > int.MaxValue))
                                    {
                                        rowLength = -1L;
                                        break;
                                    }
                                    rowLength += fieldWidths[i];
                                }
                                if ((rowLength >= 0L) && (size >= 0))
                                {
                                    long totalLength = rowLength * size;
                                    // A product above int.MaxValue also leaves the length at -1,
                                    // so no data is read.
                                    if (totalLength <= int.MaxValue)
                                    {
                                        streamLength = (int)totalLength;
                                    }
                                }
                            }
                        }
                    }
                }
                // When the length is unknown or loading is off, streamData stays null but the
                // position is still kept.
                if ((streamLength >= 0) && readStreamData)
                {
                    streamData = ReadStreamData(streamLength, (int)objectNumber, generationNumber, securityHandler, buffer);
                }
            }
            else
            {
                streamPosition = 0L;
            }
            if (value.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionary objectDictionary = value as PdfCosDictionary;
                PdfCosDictionaryContainer container = null;
                if (streamPosition > 0L)
                {
                    // ToggleCondition records that the body was not loaded, so later code can
                    // still find it through ExitDatabase.
                    container = objectDictionary.ProcessMenuItem();
                    PdfCosStream cosStream = container as PdfCosStream;
                    cosStream.InternalStream = streamData;
                    cosStream.ExitDatabase = streamPosition;
                    cosStream.ToggleCondition = !readStreamData;
                }
                else
                {
                    container = objectDictionary.SplitConnection();
                }
                // Containers carry the object number in both HideStream and OriginalObjectNumber,
                // together with the generation as SequenceNumber.
                container.HideStream = objectNumber;
                container.OriginalObjectNumber = objectNumber;
                container.SequenceNumber = generationNumber;
                value = container;
            }
            if (value.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer arrayContainer = (value as PdfCosArray).FormatDeployment();
                arrayContainer.HideStream = objectNumber;
                arrayContainer.OriginalObjectNumber = objectNumber;
                arrayContainer.SequenceNumber = generationNumber;
                value = arrayContainer;
            }
            return value;
        }

        /// <summary>
        /// Reads length bytes in chunks no larger than the buffer, reusing the tokenizer's buffer
        /// as scratch space. It stops early when a read returns fewer bytes than requested.
        /// Example: with a 4096-byte buffer and a length of 10000, it reads 4096, 4096 and then
        /// 1808 bytes.
        /// </summary>
        internal PdfBlockStream ReadStreamData(int length, int objectNumber, int generationNumber, PdfSecurityHandler handler, byte[] buffer)
        {
            int toRead = 0;
            int read = 0;
            PdfBlockStream data = new PdfBlockStream();
            do
            {
                toRead = buffer.Length < length ? buffer.Length : length;
                read = stream.Read(buffer, 0, toRead);
                data.Write(buffer, 0, read);
                length -= read;
            }
            while ((length > 0) && (toRead == read));
            // The stream is rewound so the handler processes it from the start. The result is cast
            // with as, so a handler that returns another stream type gives null.
            data.Position = 0L;
            data = handler.ChangeAddin((Stream)data, objectNumber, generationNumber) as PdfBlockStream;
            return data;
        }
    }
}
