/*
 * Parses PDF-style Cos objects from a byte stream, pulling one token at a time from a
 * BuilderManager built on the same PdfStream. SaveNode reads an object header of two integer
 * tokens and a marker token, then hands the value token to OrderStub for arrays or to
 * HideBuilder/ListProject for dictionaries. Those two recurse into each other for nested values.
 * When the stream marker follows the value, SaveNode locates the stream data and can load it
 * through DeployAction. FormatBookmark parses a bare value that has no header. Every method writes
 * tokens into one caller-supplied byte array, so a token's bytes are only valid until the next
 * tokenizer call. Any parse failure, including a negative length from the tokenizer, comes back as
 * null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
    internal class ContextQueue
    {
        /// <summary>
        /// Underlying input; it feeds the tokenizer and is also read directly for the bytes after
        /// the stream marker and for the stream data in DeployAction.
        /// </summary>
        private PdfStream versionAvailable;
        /// <summary>
        /// Tokenizer over versionAvailable; each SaveNode call copies one token's bytes into the
        /// caller's buffer, returns their count (negative on failure) and reports the token kind.
        /// </summary>
        private BuilderManager generator;
        /// <summary>
        /// Its FormatConfig transforms string bytes and loaded streams using the owning object and
        /// generation numbers; it starts as an ImageList and can be replaced through
        /// GenerateTreeNode.
        /// </summary>
        private PdfSecurityHandler parentCaption;
        internal ContextQueue(PdfStream versionAvailable)
        {
            this.versionAvailable = versionAvailable;
            this.generator = new BuilderManager(versionAvailable);
            this.parentCaption = new ImageList();
        }
        internal PdfStream IncreaseXmlFile
        {
            get { return this.versionAvailable; }
        }
        internal BuilderManager NavigateSelection
        {
            get { return this.generator; }
        }
        internal PdfSecurityHandler GenerateTreeNode
        {
            get { return this.parentCaption; }
            // A replacement affects only objects parsed after it; strings and streams already
            // built keep the bytes they were given.
            set { this.parentCaption = value; }
        }
        /// <summary>
        /// Parses array elements up to the closing token; the caller has already consumed the
        /// opening token. The generator and parentCaption arguments are the owning object and
        /// generation numbers handed to the security handler. Integers are held back because two
        /// integers followed by a reference marker form one indirect reference, not two numbers.
        /// Returns null on tokenizer failure, an unhandled token kind, a reference marker without
        /// exactly two pending integers, or a nested value that fails.
        /// </summary>
        internal PdfCosArray OrderStub(byte[] versionAvailable, long generator, int parentCaption)
        {
            // First and second pending integers, with colorDisposed (0 to 2) counting how many are
            // held.
            int handlerEnabled = 0;
            int urlInitialized = 0;
            int colorDisposed = 0;

            PdfCosArray dataInitialized = new PdfCosArray();

            while (true)
            {
                QueueSettings firstAddress;
                // The shared buffer now holds this element token's bytes.
                int currentVariable = this.generator.SaveNode(versionAvailable, out firstAddress);
                if (currentVariable < 0)
                {
                    return null;
                }

                // Any token other than an integer or a reference marker first flushes the pending
                // integers as plain numbers, in order. So "[1 2 /A]" yields 1, 2, /A.
                switch (firstAddress)
                {
                    case QueueSettings.versionAvailable:
                        break;
                    case QueueSettings.parentCaption:
                        break;
                    default:
                        if (colorDisposed > 0)
                        {
                            dataInitialized.Add(new PdfCosNumber(handlerEnabled));
                        }
                        if (colorDisposed > 1)
                        {
                            dataInitialized.Add(new PdfCosNumber(urlInitialized));
                        }

                        colorDisposed = 0;
                        break;
                }

                // A third integer pushes the oldest one out: the first is emitted, the second
                // slides into the first slot, and the count drops to 1 so the new integer fills
                // the second slot. Trace for "1 2 3 R": 1 is emitted, 2 and 3 are held, and R
                // turns them into reference (2,3).
                if ((firstAddress == QueueSettings.versionAvailable) && colorDisposed == 2)
                {

                    dataInitialized.Add(new PdfCosNumber(handlerEnabled));
                    handlerEnabled = urlInitialized;
                    colorDisposed--;
                }
                switch (firstAddress)
                {
                    // Pending integers were already flushed by the default branch above, so none
                    // are lost at the end of the array.
                    case QueueSettings.pathLength:
                        dataInitialized.ToggleDeployment = false;
                        return dataInitialized;
                    case QueueSettings.versionAvailable:
                        if (colorDisposed == 0)
                        {
                            // Integers are truncated to int because they may become object and
                            // generation numbers.
                            handlerEnabled = (int)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);
                        }
                        else if (colorDisposed == 1)
                        {
                            urlInitialized = (int)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);
                        }
                        colorDisposed++;
                        continue;
                    // The reference marker consumes both pending integers as object and generation
                    // numbers; any other count makes the array malformed.
                    case QueueSettings.parentCaption:
                        if (colorDisposed != 2)
                        {
                            return null;
                        }
                        dataInitialized.Add(new PdfCosIndirectReference(handlerEnabled, urlInitialized));
                        colorDisposed = 0;
                        continue;
                    case QueueSettings.generatorHeader:
                        // The recursion reuses the same buffer, which is fine because the current
                        // token's bytes are no longer needed.
                        PdfCosArray windowEnabled = this.OrderStub(versionAvailable, generator, parentCaption);
                        if (windowEnabled == null)
                        {
                            return null;
                        }
                        dataInitialized.Add(windowEnabled);
                        continue;
                    case QueueSettings.fontHandle:
                        PdfCosDictionary urlCollection = this.HideBuilder(versionAvailable, generator, parentCaption);
                        if (urlCollection == null)
                        {
                            return null;
                        }
                        dataInitialized.Add(urlCollection);
                        continue;
                    case QueueSettings.rootTimer:
                        // Name text gets the prefix from PluginQueue.DeployAspect(525) and is then
                        // looked up through PdfNames.GetMatchingName.
                        dataInitialized.Add(PdfNames.GetMatchingName(PluginQueue.DeployAspect(525) + System.Text.Encoding.UTF8.GetString(versionAvailable, 0, currentVariable)));
                        continue;
                    case QueueSettings.generator:
                        dataInitialized.Add(new PdfCosNumber(ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable)));
                        continue;
                    case QueueSettings.firstWindow:
                        // The string is copied out of the shared buffer because the next token
                        // overwrites it. A null result from the handler becomes an empty byte
                        // array, so it yields an empty string rather than a failure.
                        byte[] textCollection = new byte[currentVariable];
                        Array.Copy(versionAvailable, textCollection, currentVariable);
                        textCollection = this.parentCaption.FormatConfig(textCollection, (int)generator, parentCaption);
                        if (textCollection == null)
                        {
                            textCollection = new byte[0];
                        }
                        // The PdfCosString keeps the converted text and, in BinaryValue, the
                        // handler's raw output.
                        PdfCosString generatorStub = new PdfCosString(ConfigInvoker.NavigateSelection(textCollection, 0, textCollection.Length));
                        generatorStub.BinaryValue = textCollection;
                        dataInitialized.Add(generatorStub);
                        continue;
                    case QueueSettings.handlerEnabled:
                        dataInitialized.Add(new PdfCosBoolean(true));
                        continue;
                    case QueueSettings.urlInitialized:
                        dataInitialized.Add(new PdfCosBoolean(false));
                        continue;
                    case QueueSettings.urlPosition:
                        dataInitialized.Add(PdfCosNull.ExtractProcess);
                        continue;

                }

                // Any token kind not handled above invalidates the whole array.
                return null;
            }
        }

        /// <summary>
        /// Wraps the entry map from ListProject in a PdfCosDictionary; the caller has already read
        /// the opening token.
        /// </summary>
        internal PdfCosDictionary HideBuilder(byte[] versionAvailable, long generator, int parentCaption)
        {
            return new PdfCosDictionary(this.ListProject(versionAvailable, generator, parentCaption));
        }

        /// <summary>
        /// Reads key/value pairs until the dictionary end token, or until a two-byte ID keyword,
        /// which also ends the map. Keys must be name tokens, and a repeated key overwrites the
        /// earlier value. An integer value needs one token of lookahead to tell a plain number from
        /// an indirect reference, which is why the inner loop can run again on a token it has
        /// already read.
        /// </summary>
        internal Dictionary<PdfCosName, PdfCosObject> ListProject(byte[] versionAvailable, long generator, int parentCaption)
        {
            string originCurrent = null;
            bool windowEnabled = true;
            QueueSettings firstAddress;

            Dictionary<PdfCosName, PdfCosObject> urlCollection = new Dictionary<PdfCosName, PdfCosObject>();

            while (true)
            {
                int currentVariable = this.generator.SaveNode(versionAvailable, out firstAddress);
                if (currentVariable < 0)
                {
                    return null;
                }

                // windowEnabled is set again only in the integer case, when the lookahead token
                // has to be handled as the next key without a fresh read.
                windowEnabled = true;
                while (windowEnabled)
                {
                    windowEnabled = false;
                    if (firstAddress == QueueSettings.currentVariable)
                    {
                        return urlCollection;
                    }
                    if (firstAddress == QueueSettings.lastHandler && currentVariable == 2 && versionAvailable[0] == 'I' && versionAvailable[1] == 'D')
                    {
                        return urlCollection;
                    }

                    if (firstAddress != QueueSettings.rootTimer)
                    {
                        return null;
                    }

                    // The key text is captured now because the value read below overwrites the
                    // buffer.
                    originCurrent = System.Text.Encoding.UTF8.GetString(versionAvailable, 0, currentVariable);

                    currentVariable = this.generator.SaveNode(versionAvailable, out firstAddress);
                    if (currentVariable < 0)
                    {
                        return null;
                    }

                    PdfCosObject urlPosition;

                    switch (firstAddress)
                    {
                        case QueueSettings.generatorHeader:
                            urlPosition = this.OrderStub(versionAvailable, generator, parentCaption);
                            if (urlPosition == null)
                            {
                                return null;
                            }
                            break;
                        case QueueSettings.fontHandle:
                            urlPosition = this.HideBuilder(versionAvailable, generator, parentCaption);
                            if (urlPosition == null)
                            {
                                return null;
                            }
                            break;
                        case QueueSettings.rootTimer:
                            urlPosition = PdfNames.GetMatchingName(PluginQueue.DeployAspect(525) + System.Text.Encoding.UTF8.GetString(versionAvailable, 0, currentVariable));
                            break;
                        case QueueSettings.generator:
                            urlPosition = new PdfCosNumber(ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable));
                            break;
                        case QueueSettings.firstWindow:
                            byte[] stringBytes = new byte[currentVariable];
                            Array.Copy(versionAvailable, stringBytes, currentVariable);
                            // Strings are transformed with the owning object's numbers; a null
                            // result stores an empty PdfCosString instead of failing the
                            // dictionary.
                            stringBytes = this.parentCaption.FormatConfig(stringBytes, (int)generator, parentCaption);
                            if (stringBytes != null)
                            {
                                urlPosition = new PdfCosString(ConfigInvoker.NavigateSelection(stringBytes, 0, stringBytes.Length));
                                (urlPosition as PdfCosString).BinaryValue = stringBytes;
                            }
                            else
                            {
                                urlPosition = new PdfCosString();
                            }
                            break;
                        case QueueSettings.handlerEnabled:
                            urlPosition = new PdfCosBoolean(true);
                            break;
                        case QueueSettings.urlInitialized:
                            urlPosition = new PdfCosBoolean(false);
                            break;
                        case QueueSettings.urlPosition:
                            urlPosition = PdfCosNull.ExtractProcess;
                            break;
                        case QueueSettings.versionAvailable:
                            // For an integer value, one token is read ahead. If that token is the
                            // end token, a name or ID, the integer stands alone and the lookahead
                            // becomes the next key. If it is a second integer followed by the
                            // reference marker, the pair becomes a reference. Example: "/Length 12
                            // 0 R" gives reference (12,0), while "/Count 3 /Kids" stores 3 and
                            // then treats /Kids as the next key.
                            long dataInitialized = (long)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);

                            currentVariable = this.generator.SaveNode(versionAvailable, out firstAddress);
                            if (currentVariable < 0)
                            {
                                return null;
                            }
                            if (!(firstAddress == QueueSettings.currentVariable || firstAddress == QueueSettings.rootTimer || ((firstAddress == QueueSettings.lastHandler) && currentVariable == 2 && (versionAvailable[0] == 'I') && (versionAvailable[1] == 'D'))))
                            {
                                if (firstAddress == QueueSettings.versionAvailable)
                                {
                                    long colorDisposed = (long)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);

                                    currentVariable = this.generator.SaveNode(versionAvailable, out firstAddress);
                                    if (currentVariable < 0)
                                    {
                                        return null;
                                    }
                                    if (firstAddress == QueueSettings.parentCaption)
                                    {
                                        urlPosition = new PdfCosIndirectReference((int)dataInitialized, (int)colorDisposed);
                                        // This break leaves the switch, so the reference is stored
                                        // below like any other value.
                                        break;
                                    }
                                }

                                // Two integers without a following reference marker, or an integer
                                // followed by any other token, make the dictionary malformed.
                                return null;
                            }

                            PdfCosName sizeBuffer = PdfNames.GetMatchingName(PluginQueue.DeployAspect(525) + originCurrent);
                            // The plain integer is stored here because the continue below skips
                            // the shared store after the switch.
                            urlCollection[sizeBuffer] = new PdfCosNumber(dataInitialized);

                            // Re-enters the inner loop to handle the lookahead token as the next
                            // key.
                            windowEnabled = true;
                            continue;
                        default:
                            return null;
                    }

                    if (originCurrent != null)
                    {
                        PdfCosName boxSection = PdfNames.GetMatchingName(PluginQueue.DeployAspect(525) + originCurrent);
                        urlCollection[boxSection] = urlPosition;
                    }

                    originCurrent = null;
                    urlPosition = null;
                }
            }
        }
        /// <summary>
        /// Parses one bare value whose object number the caller supplies instead of reading it from
        /// a header. A top-level string is not passed through the security handler. Strings inside
        /// nested arrays and dictionaries still go through it, with 0 for both numbers. Arrays and
        /// dictionaries become containers stamped with the given number, other kinds are returned
        /// as plain values, and an unhandled token yields null.
        /// </summary>
        internal PdfCosObject FormatBookmark(byte[] versionAvailable, int generator)
        {
            PdfCosObject urlCollection = null;

            QueueSettings dataInitialized;
            int currentVariable = this.generator.SaveNode(versionAvailable, out dataInitialized);
            if (currentVariable < 0)
            {
                return null;
            }

            switch (dataInitialized)
            {
                case QueueSettings.generatorHeader:
                    urlCollection = this.OrderStub(versionAvailable, 0, 0);
                    if (urlCollection == null)
                    {
                        return null;
                    }
                    urlCollection = (urlCollection as PdfCosArray).SelectNode();
                    (urlCollection as PdfCosArrayContainer).DisableStub = generator;
                    (urlCollection as PdfCosArrayContainer).OriginalObjectNumber = generator;
                    break;
                case QueueSettings.fontHandle:
                    Dictionary<PdfCosName, PdfCosObject> versionControl = this.ListProject(versionAvailable, 0, 0);
                    if (versionControl == null)
                    {
                        return null;
                    }
                    urlCollection = new PdfCosDictionaryContainer(versionControl);
                    (urlCollection as PdfCosDictionaryContainer).DisableStub = generator;
                    (urlCollection as PdfCosDictionaryContainer).OriginalObjectNumber = generator;
                    break;
                case QueueSettings.rootTimer:
                    urlCollection = PdfNames.GetMatchingName(PluginQueue.DeployAspect(525) + System.Text.Encoding.UTF8.GetString(versionAvailable, 0, currentVariable));
                    break;
                // Integer and real tokens both become PdfCosNumber because this method does no
                // reference lookahead.
                case QueueSettings.versionAvailable:
                case QueueSettings.generator:
                    urlCollection = new PdfCosNumber(ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable));
                    break;
                case QueueSettings.firstWindow:
                    // The copy becomes BinaryValue; the text is converted straight from the shared
                    // buffer before it is overwritten.
                    byte[] stringBytes = new byte[currentVariable];
                    Buffer.BlockCopy(versionAvailable, 0, stringBytes, 0, currentVariable);
                    urlCollection = new PdfCosString(ConfigInvoker.NavigateSelection(versionAvailable, 0, currentVariable));
                    (urlCollection as PdfCosString).BinaryValue = stringBytes;
                    break;
                case QueueSettings.handlerEnabled:
                    urlCollection = new PdfCosBoolean(true);
                    break;
                case QueueSettings.urlInitialized:
                    urlCollection = new PdfCosBoolean(false);
                    break;
                case QueueSettings.urlPosition:
                    urlCollection = new PdfCosNull();
                    break;
                default:
                    return null;
            }

            return urlCollection;
        }
        /// <summary>
        /// Parses one complete object starting at its header: two integer tokens for the object and
        /// generation numbers, then the marker token, then the value. It then reads the token after
        /// the value unless a lookahead already did. If that token is the stream marker, the value
        /// must be a dictionary, and the data offset and length are worked out. The data is loaded
        /// only when generator is true. When parentCaption equals PluginQueue.DeployAspect(537854),
        /// only a numeric value is accepted.
        /// </summary>
        internal PdfCosObject SaveNode(byte[] versionAvailable, bool generator = true, string parentCaption = "")
        {

            PdfCosObject urlCollection = null;
            // Object number from the header; it is passed to the handler and stamped on
            // containers.
            long handlerEnabled = 0;
            // Generation number from the header.
            int urlInitialized = 0;
            // Offset of the stream data in the PdfStream; it stays 0 when no stream follows, which
            // selects the plain dictionary container below.
            long colorDisposed = 0;

            // Loaded stream data; it stays null when generator is false or no length is known.
            PdfBlockStream dataInitialized = null;

            QueueSettings windowEnabled;

            int currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
            if (currentVariable < 0)
            {
                return null;
            }

            if (windowEnabled != QueueSettings.versionAvailable)
            {
                return null;
            }

            handlerEnabled = (int)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);

            currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
            if (currentVariable < 0)
            {
                return null;
            }
            if (windowEnabled != QueueSettings.versionAvailable)
            {
                return null;
            }

            urlInitialized = (int)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);

            currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
            if (currentVariable < 0)
            {
                return null;
            }
            if (windowEnabled != QueueSettings.dataInitialized)
            {
                return null;
            }

            currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
            if (currentVariable < 0)
            {
                return null;
            }

            // Set when the integer lookahead or an empty body has already consumed the token after
            // the value, so that token is not read again.
            bool nextTokenRead = false;
            if (parentCaption == PluginQueue.DeployAspect(537854) && windowEnabled != QueueSettings.generator && windowEnabled != QueueSettings.versionAvailable)
            {
                return null;

            }

            switch (windowEnabled)
            {
                case QueueSettings.generatorHeader:
                    urlCollection = this.OrderStub(versionAvailable, handlerEnabled, urlInitialized);
                    if (urlCollection == null)
                    {
                        return null;
                    }
                    break;
                case QueueSettings.fontHandle:
                    urlCollection = this.HideBuilder(versionAvailable, handlerEnabled, urlInitialized);
                    if (urlCollection == null)
                    {
                        return null;
                    }
                    break;
                case QueueSettings.rootTimer:
                    urlCollection = PdfNames.GetMatchingName(PluginQueue.DeployAspect(525) + System.Text.Encoding.UTF8.GetString(versionAvailable, 0, currentVariable));
                    break;
                case QueueSettings.generator:
                    urlCollection = new PdfCosNumber(ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable));
                    break;
                case QueueSettings.firstWindow:
                    byte[] lastMessage = new byte[currentVariable];
                    Array.Copy(versionAvailable, lastMessage, currentVariable);
                    // The string is transformed with this object's own numbers; a null result
                    // makes the value PdfCosNull.
                    lastMessage = this.parentCaption.FormatConfig(lastMessage, (int)handlerEnabled, urlInitialized);
                    if (lastMessage != null)
                    {
                        urlCollection = new PdfCosString(ConfigInvoker.NavigateSelection(lastMessage, 0, lastMessage.Length));
                        (urlCollection as PdfCosString).BinaryValue = lastMessage;
                    }
                    else
                    {
                        urlCollection = PdfCosNull.ExtractProcess;
                    }
                    break;
                case QueueSettings.handlerEnabled:
                    urlCollection = new PdfCosBoolean(true);
                    break;
                case QueueSettings.urlInitialized:
                    urlCollection = new PdfCosBoolean(false);
                    break;
                case QueueSettings.urlPosition:
                    urlCollection = PdfCosNull.ExtractProcess;
                    break;
                case QueueSettings.versionAvailable:
                    // The next token decides the outcome: the stream marker or the firstAddress
                    // kind leave a plain number, and a second integer plus the reference marker
                    // make a reference.
                    int timerEnabled = (int)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);

                    currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
                    if (currentVariable < 0)
                    {
                        return null;
                    }
                    if (windowEnabled == QueueSettings.nameCollection || windowEnabled == QueueSettings.firstAddress)
                    {
                        urlCollection = new PdfCosNumber(timerEnabled);
                        nextTokenRead = true;
                    }
                    else if (windowEnabled == QueueSettings.versionAvailable)
                    {

                        int windowUrl = (int)ConfigInvoker.HideBuilder(versionAvailable, 0, currentVariable);

                        currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
                        if (currentVariable < 0)
                        {
                            return null;
                        }
                        if (windowEnabled == QueueSettings.parentCaption)
                        {
                            urlCollection = new PdfCosIndirectReference(timerEnabled, windowUrl);
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                    break;
                case QueueSettings.firstAddress:
                    // firstAddress in value position means an empty body, which is read as null;
                    // that token is also the one that follows, so it is marked as already read.
                    urlCollection = PdfCosNull.ExtractProcess;
                    nextTokenRead = true;
                    break;
                default:
                    return null;
            }

            if (!nextTokenRead)
            {
                currentVariable = this.generator.SaveNode(versionAvailable, out windowEnabled);
                if (currentVariable < 0)
                {
                    return null;
                }
            }

            if (windowEnabled == QueueSettings.nameCollection)
            {
                // Spaces are skipped and the first other byte is consumed; if that byte is CR, a
                // following LF is consumed too. CR LF, CR or LF before the data therefore all
                // leave Position at the first data byte.
                int newFont = this.versionAvailable.ReadByte();

                while (newFont == ' ')
                {
                    newFont = this.versionAvailable.ReadByte();
                }
                if (newFont == '\r')
                {
                    newFont = this.versionAvailable.Peek();
                    if (newFont == '\n')
                    {
                        newFont = this.versionAvailable.ReadByte();
                    }
                }

                colorDisposed = this.versionAvailable.Position;

                // Only a dictionary can carry a stream; any other value before the stream marker
                // fails the object.
                PdfCosDictionary streamDictionary = urlCollection as PdfCosDictionary;
                if (streamDictionary == null)
                {
                    return null;
                }
                // The length comes from the key given by PluginQueue.DeployAspect(483423), with -1
                // passed as the default when it cannot be read.
                int validateBlank = streamDictionary.CloneMemory(PluginQueue.DeployAspect(483423), -1);
                if (validateBlank < 0)
                {
                    string highFallback = streamDictionary.GetKeyValueAsString(PdfNames.Type, "");
                    string filterName = streamDictionary.GetKeyValueAsString(PdfNames.Filter, "");

                    // If no length is available, a dictionary whose Type equals
                    // PluginQueue.DeployAspect(483363) and that has no Filter is sized as Size
                    // times the sum of the W entries. Example: W [1 2 1] and Size 10 give 4 × 10 =
                    // 40 bytes.
                    if (highFallback == PluginQueue.DeployAspect(483363))
                    {
                        if (filterName == "")
                        {
                            int urlData = streamDictionary.CloneMemory(PdfNames.Size, 0);

                            PdfCosArray form = streamDictionary[PdfNames.W] as PdfCosArray;

                            if (form != null)
                            {
                                int[] layoutEnabled = form.AllocateSelection();
                                validateBlank = 0;
                                for (int i = 0; i < layoutEnabled.Length; i++)
                                {
                                    validateBlank += layoutEnabled[i];
                                }
                                validateBlank *= urlData;
                            }
                        }
                    }
                }

                // Data is loaded only when a length is known and generator is true; otherwise the
                // stream keeps just its offset.
                if (validateBlank >= 0 & generator)
                {
                    dataInitialized = this.DeployAction(validateBlank, (int)handlerEnabled, urlInitialized, this.parentCaption, versionAvailable);
                }
            }
            else if (windowEnabled == QueueSettings.firstAddress)
            {
                // No stream follows, so offset 0 marks a plain value.
                colorDisposed = 0;
            }
            else
            {
                colorDisposed = 0;
            }

            if (urlCollection.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer dictionaryContainer;
                // With a data offset, the dictionary becomes a stream container that holds the
                // loaded data (or null) and the offset. BuildPlugin is set to the opposite of
                // generator.
                if (colorDisposed > 0)
                {
                    dictionaryContainer = (urlCollection as PdfCosDictionary).GenerateStub();
                    (dictionaryContainer as PdfCosStream).InternalStream = dataInitialized;
                    (dictionaryContainer as PdfCosStream).RegisterReference = colorDisposed;
                    (dictionaryContainer as PdfCosStream).BuildPlugin = !generator;
                }
                else
                {
                    dictionaryContainer = (urlCollection as PdfCosDictionary).DisconnectBuilder();
                }
                // Both DisableStub and OriginalObjectNumber receive the object number, and
                // SequenceNumber receives the generation.
                dictionaryContainer.DisableStub = handlerEnabled;
                dictionaryContainer.OriginalObjectNumber = handlerEnabled;
                dictionaryContainer.SequenceNumber = urlInitialized;
                urlCollection = dictionaryContainer;
            }
            // An array value gets the same numbering; other kinds are returned as parsed.
            if (urlCollection.Type == PdfCosObjectType.Array)
            {
                PdfCosArrayContainer arrayContainer = (urlCollection as PdfCosArray).SelectNode();
                arrayContainer.DisableStub = handlerEnabled;
                arrayContainer.OriginalObjectNumber = handlerEnabled;
                arrayContainer.SequenceNumber = urlInitialized;
                urlCollection = arrayContainer;
            }
            return urlCollection;
        }
        /// <summary>
        /// Reads versionAvailable bytes from the current PdfStream position into a new
        /// PdfBlockStream, using urlInitialized (the caller's token buffer) as the chunk buffer. It
        /// then rewinds the result and runs it through the handler with the object and generation
        /// numbers. Returns the handler's result cast to PdfBlockStream.
        /// </summary>
        internal PdfBlockStream DeployAction(int versionAvailable, int generator, int parentCaption, PdfSecurityHandler handlerEnabled, byte[] urlInitialized)
        {
            int colorDisposed = 0;
            int dataInitialized = 0;

            PdfBlockStream windowEnabled = new PdfBlockStream();
            do
            {

                // Each chunk is the smaller of the buffer size and the remaining count; a short
                // read ends the loop. Example: 10000 bytes with a 4096-byte buffer are read as
                // 4096, 4096 and 1808.
                colorDisposed = urlInitialized.Length < versionAvailable ? urlInitialized.Length : versionAvailable;
                dataInitialized = this.versionAvailable.Read(urlInitialized, 0, colorDisposed);
                windowEnabled.Write(urlInitialized, 0, dataInitialized);
                versionAvailable -= dataInitialized;
            } while (versionAvailable > 0 && colorDisposed == dataInitialized);

            // Rewound so the handler reads the data from the start.
            windowEnabled.Position = 0;

            windowEnabled = handlerEnabled.FormatConfig(windowEnabled, generator, parentCaption) as PdfBlockStream;

            return windowEnabled;
        }

    }
}
