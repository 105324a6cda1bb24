/*
 * Parses PDF object syntax from a token stream into Cos objects: arrays, dictionaries, single
 * values and whole indirect objects with optional stream data. A FunctionHelper tokenizer built
 * over the PdfStream fills a caller-supplied byte buffer with each token and reports its kind, and
 * every parser method pulls tokens from it in stream order. FindStub and LoadEditor recurse into
 * each other for nested arrays and dictionaries, carrying the object and generation numbers the
 * security handler needs to decrypt strings. InsertPartition reads a numbered object, and
 * CopyNetwork copies and decrypts its stream body. An unexpected token or a failed read makes
 * these methods return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class QueueProvider
    {
        /// <summary>
        /// Underlying stream. InsertPartition and CopyNetwork also read raw bytes from it directly,
        /// outside the tokenizer. Method parameters named previousName are the token buffer, not
        /// this field.
        /// </summary>
        private PdfStream previousName;
        /// <summary>
        /// Tokenizer over the same stream. Its DeployTextFile writes the next token into the buffer
        /// passed in and returns the token length, and every caller treats a negative length as
        /// failure.
        /// </summary>
        private FunctionHelper nextLog;
        /// <summary>
        /// Decrypts strings and stream bodies through BuildProject, given the object and generation
        /// numbers. It starts as an AspectAttribute and can be replaced through TestCondition.
        /// </summary>
        private PdfSecurityHandler versionList;

        /// <summary>
        /// The tokenizer is built over the same stream that ConnectStub exposes.
        /// </summary>
        internal QueueProvider(PdfStream previousName)
        {
            this.previousName = previousName;
            this.nextLog = new FunctionHelper(previousName);
            this.versionList = new AspectAttribute();
        }

        internal PdfStream ConnectStub
        {
            get { return previousName; }
        }

        internal FunctionHelper ViewIcon
        {
            get { return nextLog; }
        }

        /// <summary>
        /// Setting a new handler affects only strings and streams parsed after the change.
        /// </summary>
        internal PdfSecurityHandler TestCondition
        {
            get { return versionList; }
            set { versionList = value; }
        }

        /// <summary>
        /// Parses array elements until a managerSet token and returns them; the token that opened
        /// the array must already be consumed. nextLog and versionList are the object and
        /// generation numbers passed on for string decryption. Up to two integers are held back,
        /// because two integers followed by versionList form an indirect reference rather than
        /// numbers. Example: 1 0 versionList 5 6 7 managerSet yields [ref 1 0, 5, 6, 7], where the
        /// third integer pushes out 5 and managerSet flushes 6 and 7.
        /// </summary>
        internal PdfCosArray FindStub(byte[] previousName, long nextLog, int versionList)
        {
            // i and ureason hold the first and second pending integers, and lockInstance counts
            // how many are pending, from 0 to 2.
            int i = 0;
            int ureason = 0;
            int lockInstance = 0;
            PdfCosArray arrayValue = new PdfCosArray();

            while (true)
            {
                FormEventArgs tokenEnum;
                // Each call overwrites the buffer, so token text must be converted before the next
                // read.
                int tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                if (tokenLength < 0)
                    return null;

                // Any token other than an integer or versionList proves the pending integers were
                // plain numbers, so they are emitted in order before this token is handled.
                if (tokenEnum != FormEventArgs.previousName && tokenEnum != FormEventArgs.versionList)
                {
                    if (lockInstance > 0)
                        arrayValue.Add(new PdfCosNumber(i));
                    if (lockInstance > 1)
                        arrayValue.Add(new PdfCosNumber(ureason));

                    lockInstance = 0;
                }
                // With two integers already pending, the oldest can no longer start a reference.
                // It is emitted, the second slides into first place, and the switch below stores
                // the new integer as the second.
                if (tokenEnum == FormEventArgs.previousName && lockInstance == 2)
                {
                    arrayValue.Add(new PdfCosNumber(i));
                    i = ureason;
                    lockInstance -= 1;

                }
                switch (tokenEnum)
                {
                    case FormEventArgs.rootValues:
                    case FormEventArgs.outputLength:
                    case FormEventArgs.wrapperMap:
                    case FormEventArgs.nextPath:
                    case FormEventArgs.addressSet:
                    case FormEventArgs.parentCancel:
                        // These kinds are invalid inside an array. The null also fails every
                        // enclosing array or dictionary, since callers pass null upward.
                        return null;
                    case FormEventArgs.managerSet:
                        // managerSet ends the array; any pending integers were flushed above
                        // because it is neither integer nor versionList.
                        arrayValue.ConnectOutline = false;
                        return arrayValue;
                    case FormEventArgs.previousName:
                        if (lockInstance == 0)
                        {
                            //obj number
                            i = (int)QueueLoader.FindStub(previousName, 0, tokenLength);
                        }
                        if (lockInstance == 1)
                        {
                            //version
                            ureason = (int)QueueLoader.FindStub(previousName, 0, tokenLength);
                        }
                        lockInstance += 1;

                        break;
                    case FormEventArgs.versionList:
                        // versionList is valid only right after two pending integers; anywhere
                        // else it rejects the array.
                        if (lockInstance != 2)
                        {
                            return null;
                        }
                        arrayValue.Add(new PdfCosIndirectReference(i, ureason));
                        lockInstance = 0;

                        break;
                    case FormEventArgs.childWrapper:
                        // Nested arrays recurse with the same object and generation numbers, so
                        // strings inside are decrypted with those numbers too.
                        PdfCosArray subArray = FindStub(previousName, nextLog, versionList);
                        if (subArray == null)
                            return null;
                        arrayValue.Add(subArray);

                        break;
                    case FormEventArgs.userDataDisposed:
                        PdfCosDictionary dict = PublishConnection(previousName, nextLog, versionList);
                        if (dict == null)
                            return null;
                        arrayValue.Add(dict);
                        break;
                    case FormEventArgs.fontAvailable:
                        // A name is looked up from the string returned by CopyFunction(202)
                        // followed by the UTF-8 token text.
                        arrayValue.Add(PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + Encoding.UTF8.GetString(previousName, 0, tokenLength)));
                        break;
                    case FormEventArgs.nextLog:
                        arrayValue.Add(new PdfCosNumber(QueueLoader.FindStub(previousName, 0, tokenLength)));
                        break;
                    case FormEventArgs.firstOptions:
                        // The token is copied out of the shared buffer before BuildProject sees
                        // it. A null result becomes an empty byte array, so a failed decryption
                        // keeps the array alive.
                        byte[] buf = new byte[tokenLength];
                        Array.Copy(previousName, buf, tokenLength);
                        buf = TestCondition.BuildProject(buf, (int)nextLog, versionList);
                        if (buf == null)
                            buf = new byte[0];
                        PdfCosString str = new PdfCosString(QueueLoader.ConnectStub(buf, 0, buf.Length));
                        // BinaryValue keeps the decrypted bytes alongside the text produced by
                        // QueueLoader.ConnectStub.
                        str.BinaryValue = buf;
                        arrayValue.Add(str);
                        break;
                    case FormEventArgs.lockAvailable:
                        arrayValue.Add(new PdfCosBoolean(true));
                        break;
                    case FormEventArgs.lockInstance:
                        arrayValue.Add(new PdfCosBoolean(false));
                        break;
                    case FormEventArgs.outputDisposed:
                        arrayValue.Add(PdfCosNull.BuildEditor);
                        break;
                    default:
                        // Any other kind, including currentNode, rejects the array.
                        return null;
                }
            }
        }


        /// <summary>
        /// Wraps LoadEditor's pairs in a dictionary; a null from LoadEditor, meaning a rejected
        /// body, is returned as null.
        /// </summary>
        internal PdfCosDictionary PublishConnection(byte[] previousName, long nextLog, int versionList)
        {
            Dictionary<PdfCosName, PdfCosObject> pairs = LoadEditor(previousName, nextLog, versionList);
            if (pairs == null)
                return null;
            return new PdfCosDictionary(pairs);
        }

        /// <summary>
        /// Reads key/value pairs until nextPath, or until a currentNode token spelled ID, and
        /// returns them. A later duplicate key replaces the earlier value. dictValueParsed reruns
        /// the inner loop on a token already read, which happens when an integer value is followed
        /// by something proving it is not a reference. Example: Length 12 Filter X reads the name
        /// Filter after 12, stores Length as 12, then reprocesses Filter as the next key.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> LoadEditor(byte[] previousName, long nextLog, int versionList)
        {
            string dictKeyValue = null;
            bool dictValueParsed = true;
            Dictionary<PdfCosName, PdfCosObject> pairsDict = new Dictionary<PdfCosName, PdfCosObject>();

            while (true) //dict loop
            {
                FormEventArgs tokenEnum;
                int tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                if (tokenLength < 0)
                    return null;
                // The outer loop reads a fresh token; the inner loop may instead reuse a lookahead
                // token left by the integer case.
                dictValueParsed = true;
                while (dictValueParsed)
                {
                    dictValueParsed = false;
                    if (tokenEnum == FormEventArgs.nextPath)
                    {
                        return pairsDict;
                    }
                    if (tokenEnum == FormEventArgs.currentNode && tokenLength == 2 && previousName[0] == 'I' && previousName[1] == 'D')
                    {
                        return pairsDict;
                    }
                    // Keys must be name tokens; anything else in key position rejects the
                    // dictionary.
                    if (tokenEnum != FormEventArgs.fontAvailable)
                    {
                        return null;
                    }
                    // The key is turned into a string now because the next DeployTextFile call
                    // overwrites the buffer.
                    dictKeyValue = Encoding.UTF8.GetString(previousName, 0, tokenLength);
                    tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                    if (tokenLength < 0)
                        return null;
                    PdfCosObject valueObject;

                    switch (tokenEnum)
                    {
                        case FormEventArgs.childWrapper:
                            // A rejected nested array or dictionary rejects this whole dictionary
                            // as well.
                            valueObject = FindStub(previousName, nextLog, versionList);
                            if (valueObject == null)
                            {
                                return null;
                            }
                            if (dictKeyValue != null)
                            {
                                PdfCosName dictName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[dictName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.userDataDisposed:
                            valueObject = PublishConnection(previousName, nextLog, versionList);
                            if (valueObject == null)
                            {
                                return null;
                            }
                            if (dictKeyValue != null)
                            {
                                PdfCosName dictName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[dictName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.fontAvailable:
                            valueObject = (PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + Encoding.UTF8.GetString(previousName, 0, tokenLength)));
                            if (dictKeyValue != null)
                            {
                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[pdfName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.nextLog:
                            valueObject = (new PdfCosNumber(QueueLoader.FindStub(previousName, 0, tokenLength)));
                            if (dictKeyValue != null)
                            {
                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[pdfName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.firstOptions:
                            byte[] buf = new byte[tokenLength];
                            Array.Copy(previousName, buf, tokenLength);
                            buf = TestCondition.BuildProject(buf, (int)nextLog, versionList);
                            // Unlike FindStub, a failed decryption here stores an empty
                            // PdfCosString rather than one built from an empty buffer.
                            if (buf != null)
                            {
                                valueObject = (new PdfCosString(QueueLoader.ConnectStub(buf, 0, buf.Length)));
                                (valueObject as PdfCosString).BinaryValue = buf;
                            }
                            else
                            {
                                valueObject = new PdfCosString();
                            }
                            if (dictKeyValue != null)
                            {
                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[pdfName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.lockAvailable:
                            valueObject = (new PdfCosBoolean(true));
                            if (dictKeyValue != null)
                            {
                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[pdfName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.lockInstance:
                            valueObject = (new PdfCosBoolean(false));
                            if (dictKeyValue != null)
                            {
                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[pdfName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.outputDisposed:
                            valueObject = (PdfCosNull.BuildEditor);
                            if (dictKeyValue != null)
                            {
                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                pairsDict[pdfName] = valueObject;
                            }

                            dictKeyValue = null;
                            valueObject = null;
                            break;
                        case FormEventArgs.previousName:
                            {
                                //reference handling
                                long num = (long)QueueLoader.FindStub(previousName, 0, tokenLength);
                                tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                                if (tokenLength < 0)
                                    return null;

                                // Only nextPath, a name or the ID token may follow a plain integer
                                // value. The integer is stored as a number, and dictValueParsed
                                // sends that lookahead token back through the inner loop as the
                                // next key or terminator.
                                if (tokenEnum == FormEventArgs.nextPath || tokenEnum == FormEventArgs.fontAvailable || (tokenEnum == FormEventArgs.currentNode && tokenLength == 2 && previousName[0] == 'I' && previousName[1] == 'D'))
                                {
                                    //not a reference
                                    if (dictKeyValue != null)
                                    {
                                        PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                        pairsDict[pdfName] = new PdfCosNumber((double)num);
                                    }

                                    dictValueParsed = true;
                                }
                                else
                                {
                                    // Two integers must be followed by versionList to form a
                                    // reference. Any other sequence, such as three integers in a
                                    // row, reaches the return null below.
                                    if (tokenEnum == FormEventArgs.previousName)
                                    {
                                        long genNum = (long)QueueLoader.FindStub(previousName, 0, tokenLength);
                                        tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                                        if (tokenLength < 0)
                                            return null;
                                        if (tokenEnum == FormEventArgs.versionList)
                                        {
                                            valueObject = (new PdfCosIndirectReference((int)num, (int)genNum));
                                            if (dictKeyValue != null)
                                            {
                                                PdfCosName pdfName = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + dictKeyValue);
                                                pairsDict[pdfName] = valueObject;
                                            }

                                            dictKeyValue = null;
                                            valueObject = null;

                                            // This break leaves the switch, not the if, so parsing
                                            // continues with the next key.
                                            break;
                                        }
                                    }
                                    return null;
                                }
                            }
                            break;
                        default:
                            return null;
                    }
                }
            }
        }

        /// <summary>
        /// Parses one direct value from the next token. A dictionary becomes a
        /// PdfCosDictionaryContainer with nextLog as both IncreaseMemory and OriginalObjectNumber.
        /// Nested arrays and dictionaries are parsed with 0 as object and generation number. A
        /// top-level string skips BuildProject and keeps the raw token bytes. Integer tokens become
        /// plain numbers with no reference detection.
        /// </summary>
        internal PdfCosObject DeployTextFile(byte[] previousName, int nextLog)
        {
            PdfCosObject obj = null;
            FormEventArgs tokenEnum;
            int tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);

            if (tokenLength < 0)
                return null;

            switch (tokenEnum)
            {
                case FormEventArgs.childWrapper:
                    obj = FindStub(previousName, 0, 0);
                    if (obj == null)
                        return null;

                    break;
                case FormEventArgs.userDataDisposed:
                    Dictionary<PdfCosName, PdfCosObject> pairs = LoadEditor(previousName, 0, 0);
                    if (pairs == null)
                        return null;

                    obj = new PdfCosDictionaryContainer(pairs);
                    ((PdfCosDictionaryContainer)obj).IncreaseMemory = nextLog;
                    ((PdfCosDictionaryContainer)obj).OriginalObjectNumber = nextLog;

                    break;
                case FormEventArgs.fontAvailable:
                    obj = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + Encoding.UTF8.GetString(previousName, 0, tokenLength));
                    break;
                case FormEventArgs.previousName:
                case FormEventArgs.nextLog:
                    obj = new PdfCosNumber(QueueLoader.FindStub(previousName, 0, tokenLength));
                    break;
                case FormEventArgs.firstOptions:
                    byte[] orig = new byte[tokenLength];
                    // The raw bytes are copied out because the next token reuses the buffer.
                    Buffer.BlockCopy(previousName, 0, orig, 0, tokenLength);
                    obj = new PdfCosString(QueueLoader.ConnectStub(previousName, 0, tokenLength));
                    (obj as PdfCosString).BinaryValue = orig;
                    break;
                case FormEventArgs.lockAvailable:
                    obj = new PdfCosBoolean(true);
                    break;
                case FormEventArgs.lockInstance:
                    obj = new PdfCosBoolean(false);
                    break;
                case FormEventArgs.outputDisposed:
                    // A new PdfCosNull is created here, whereas the other methods use the shared
                    // PdfCosNull.BuildEditor.
                    obj = new PdfCosNull();
                    break;
                default:
                    return null;
            }
            return obj;
        }

        /// <summary>
        /// Parses one indirect object: integer object number, integer generation number, an
        /// outputLength token, a value, then a closing token. nextLog says whether stream data is
        /// copied now or only its start offset is recorded. If versionList equals the string from
        /// CopyFunction(504143), the value must be a number. A dictionary value becomes a container
        /// carrying both numbers, and becomes a stream container when stream data follows.
        /// </summary>
        internal PdfCosObject InsertPartition(byte[] previousName, bool nextLog = true, string versionList = "")
        {
            PdfCosObject obj = null;
            long num = 0;
            int i = 0;
            long streambeg = 0;
            PdfBlockStream strmcopy = null;
            FormEventArgs tokenEnum;
            int tokenLength;

            tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);

            if (tokenLength < 0)
                return null;
            if (tokenEnum != FormEventArgs.previousName)
                return null;

            // num is the object number and i, read next, is the generation number; both are passed
            // on for decrypting strings and stream data.
            num = (int)QueueLoader.FindStub(previousName, 0, tokenLength);


            tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
            if (tokenLength < 0)
                return null;
            if (tokenEnum != FormEventArgs.previousName)
                return null;
            i = (int)QueueLoader.FindStub(previousName, 0, tokenLength);


            tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
            if (tokenLength < 0)
                return null;

            if (tokenEnum != FormEventArgs.outputLength)
                return null;

            tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
            if (tokenLength < 0)
                return null;
            bool streamlengthprocessed = false;
            // In that mode only a number or an integer may follow the outputLength token.
            if (versionList == ActivatorDictionary.CopyFunction(504143) && tokenEnum != FormEventArgs.nextLog && tokenEnum != FormEventArgs.previousName)
                return null;

            switch (tokenEnum)
            {
                case FormEventArgs.childWrapper:
                    obj = FindStub(previousName, num, i);
                    if (obj == null)
                        return null;

                    break;
                case FormEventArgs.userDataDisposed:
                    obj = PublishConnection(previousName, num, i);
                    if (obj == null)
                        return null;

                    break;
                case FormEventArgs.fontAvailable:
                    obj = PdfNames.GetMatchingName(ActivatorDictionary.CopyFunction(202) + Encoding.UTF8.GetString(previousName, 0, tokenLength));
                    break;
                case FormEventArgs.nextLog:
                    obj = new PdfCosNumber(QueueLoader.FindStub(previousName, 0, tokenLength));
                    break;
                case FormEventArgs.firstOptions:
                    byte[] buf = new byte[tokenLength];
                    Array.Copy(previousName, buf, tokenLength);
                    buf = TestCondition.BuildProject(buf, (int)num, i);
                    if (buf != null)
                    {
                        obj = new PdfCosString(QueueLoader.ConnectStub(buf, 0, buf.Length));
                        (obj as PdfCosString).BinaryValue = buf;
                    }
                    else
                    {
                        obj = PdfCosNull.BuildEditor;
                    }
                    break;
                case FormEventArgs.lockAvailable:
                    obj = new PdfCosBoolean(true);
                    break;
                case FormEventArgs.lockInstance:
                    obj = new PdfCosBoolean(false);
                    break;
                case FormEventArgs.outputDisposed:
                    obj = PdfCosNull.BuildEditor;
                    break;
                case FormEventArgs.previousName:
                    {
                        // An integer value may be the whole value or start a reference. A
                        // following fontCollection or wrapperMap marks a plain number, and that
                        // token then also serves as the already-read closing token.
                        int genoffset = (int)QueueLoader.FindStub(previousName, 0, tokenLength);
                        tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                        if (tokenLength < 0)
                            return null;
                        if ((tokenEnum == FormEventArgs.fontCollection || tokenEnum == FormEventArgs.wrapperMap))
                        {
                            obj = new PdfCosNumber(genoffset);
                            streamlengthprocessed = true;
                        }
                        else
                        {
                            if (tokenEnum == FormEventArgs.previousName)
                            {
                                int genNum = (int)QueueLoader.FindStub(previousName, 0, tokenLength);
                                tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                                if (tokenLength < 0)
                                    return null;
                                if (tokenEnum == FormEventArgs.versionList)
                                {
                                    obj = new PdfCosIndirectReference(genoffset, genNum);
                                    break;
                                }
                            }
                            // Reached when two integers are not followed by versionList, or one
                            // integer is followed by anything other than the accepted kinds; the
                            // object is rejected.
                            return null;
                        }
                    }
                    break;
                // wrapperMap right after outputLength is an empty body, read as null, and doubles
                // as the closing token.
                case FormEventArgs.wrapperMap:
                    obj = PdfCosNull.BuildEditor;
                    streamlengthprocessed = true;
                    break;
                default:
                    return null;
            }
            // In the other cases the token after the value is read here so the check below can see
            // whether stream data follows.
            if (!streamlengthprocessed)
            {
                //read remainig token
                tokenLength = this.nextLog.DeployTextFile(previousName, out tokenEnum);
                if (tokenLength < 0)
                    return null;
            }

            if (tokenEnum == FormEventArgs.fontCollection)
            {
                // Reads the bytes after the fontCollection token directly from the stream. Spaces
                // are skipped, and a CR is consumed together with a following LF. A lone LF is
                // consumed by the read itself, so streambeg lands after the line end.
                int peekbyte = this.ConnectStub.ReadByte();
                //stream should be proceeded by end line
                while (peekbyte == 32) //skip spaces
                    peekbyte = this.ConnectStub.ReadByte();
                if (peekbyte == 13)
                {
                    peekbyte = this.ConnectStub.Peek();
                    if (peekbyte == 10)
                        peekbyte = this.ConnectStub.ReadByte();
                }

                streambeg = this.ConnectStub.Position;

                //get stream length
                PdfCosDictionary dict = obj as PdfCosDictionary;
                // -1 is passed as the default, so a negative result means no usable length under
                // the key from CopyFunction(449367).
                int slen = dict.SplitProcess(ActivatorDictionary.CopyFunction(449367), -1);
                if (slen < 0)
                {
                    string type = dict.GetKeyValueAsString(PdfNames.Type, "");

                    string filter = dict.GetKeyValueAsString(PdfNames.Filter, "");

                    // Without a usable length, an unfiltered dictionary whose Type equals the
                    // string from CopyFunction(449307) gets its length as the sum of the W widths
                    // times Size. Example: W [1 2 1] and Size 10 give (1+2+1)*10 = 40 bytes; a
                    // missing Size counts as 0.
                    if (type == ActivatorDictionary.CopyFunction(449307))
                    {
                        if (filter == "")
                        {
                            int size = dict.SplitProcess(PdfNames.Size, 0);

                            //xref index may help get stream length in this case
                            PdfCosArray widths = dict[PdfNames.W] as PdfCosArray;
                            if (widths != null)
                            {
                                int[] iwidths = widths.GenerateAspect();
                                slen = 0;
                                for (int index = 0; index < iwidths.Length; index++)
                                    slen += iwidths[index];
                                slen *= size;
                            }
                        }
                    }
                }

                // The body is copied only when a length is known and nextLog is true; otherwise
                // strmcopy stays null and only the start offset is kept.
                if (slen >= 0 && nextLog == true)
                {
                    strmcopy = CopyNetwork(slen, (int)num, i, TestCondition, previousName);
                }
            }
            else if (tokenEnum == FormEventArgs.wrapperMap)
            {
                // Without stream data the start stays 0, which the dictionary step below reads as
                // no stream.
                streambeg = 0;
            }
            else
            {
                streambeg = 0;
            }
            if (obj.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer cont = null;
                // A start offset above 0 selects a stream container from FreeStore, recording the
                // copied body (possibly null), the offset, and UnregisterDrive set when nextLog is
                // false. Otherwise TestFile gives a plain container.
                if (streambeg > 0)
                {
                    cont = (obj as PdfCosDictionary).FreeStore();
                    (cont as PdfCosStream).InternalStream = strmcopy;
                    (cont as PdfCosStream).ProcessResource = streambeg;
                    (cont as PdfCosStream).UnregisterDrive = (nextLog == false);
                }
                else
                {
                    cont = (obj as PdfCosDictionary).TestFile();
                }
                // Both the object number and the generation end up on the container that replaces
                // the parsed dictionary.
                cont.IncreaseMemory = num;
                cont.OriginalObjectNumber = num;
                cont.SequenceNumber = i;

                obj = cont;
            }

            return obj;
        }

        /// <summary>
        /// Copies previousName bytes from the stream's current position into a PdfBlockStream,
        /// using lockInstance as a scratch buffer read in chunks of its length. It then rewinds the
        /// copy and passes it through lockAvailable.BuildProject with object number nextLog and
        /// generation versionList. Example: a length of 10000 with a 4096-byte buffer reads 4096,
        /// 4096, then 1808 bytes.
        /// </summary>
        internal PdfBlockStream CopyNetwork(int previousName, int nextLog, int versionList, PdfSecurityHandler lockAvailable, byte[] lockInstance)
        {
            int toRead = 0;
            int len = 0;
            PdfBlockStream strmBlock = new PdfBlockStream();
            do
            {
                toRead = lockInstance.Length < previousName ? lockInstance.Length : previousName;
                len = this.previousName.Read(lockInstance, 0, toRead);
                strmBlock.Write(lockInstance, 0, len);
                previousName -= len;
            } while (previousName > 0 && toRead == len);

            // Rewinding lets BuildProject read the copied body from its first byte.
            strmBlock.Position = 0;
            strmBlock = lockAvailable.BuildProject(strmBlock, nextLog, versionList) as PdfBlockStream;
            return strmBlock;
        }
    }
}
