/*
 * Parses object syntax read by a ConfigToken tokenizer into a tree of OptionsConverter values:
 * numbers, booleans, null, names, byte strings, references, lists and dictionaries. ExitAssistant
 * reads one numbered object and hands list and dictionary bodies to ToggleDatabase and
 * RemoveProcess, which call each other and themselves for nested values; DisposeMethod parses a
 * single value without an object header. Each parser pulls tokens into the caller's byte array,
 * which holds only the latest token's bytes and, in EditSymbol, also serves as the transfer buffer
 * for stream data. In the object parsers, byte strings and stream data pass through the
 * QueueDictionary in activeMessage together with the object and generation numbers. When a token
 * does not fit, a parser returns null, and each caller passes that null upward.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds one stream, the tokenizer over it and the transform for string and stream bytes. Every
    /// parse call on an instance moves the same read position, so each call continues where the
    /// previous one stopped.
    /// </summary>
    internal class ToolbarDesigner
    {
        /// <summary>
        /// Source stream. The tokenizer reads from it, and ExitAssistant and EditSymbol also read
        /// raw bytes from it directly once a "stream" token has been seen.
        /// </summary>
        TeltanexManager lineAvailable;
        /// <summary>
        /// Tokenizer. Each ExitAssistant call on it fills the given byte array with the next
        /// token's bytes, returns their count and reports the token kind.
        /// </summary>
        ConfigToken managerInitialized;
        /// <summary>
        /// Transforms byte strings and stream data through ShowConnection, given the object and
        /// generation numbers. It starts as an OutlineProvider and can be replaced through
        /// AttachDrive.
        /// </summary>
        QueueDictionary activeMessage;

        internal ToolbarDesigner(TeltanexManager lineAvailable)
        {
            this.lineAvailable = lineAvailable;
            // The tokenizer and the stream reader share one TeltanexManager, so tokens and raw
            // stream bytes come from the same read position.
            managerInitialized = new ConfigToken(lineAvailable);
            activeMessage = new OutlineProvider();
        }

        /// <summary>
        /// Returns the shared stream, the same one the tokenizer reads from.
        /// </summary>
        internal TeltanexManager RebuildAddin
        {
            get
            {
                return lineAvailable;
            }
        }

        internal ConfigToken ReplaceComponent
        {
            get
            {
                return managerInitialized;
            }
        }

        /// <summary>
        /// Assigning a new value changes how every later parse transforms byte strings and stream
        /// data.
        /// </summary>
        internal QueueDictionary AttachDrive
        {
            get
            {
                return activeMessage;
            }

            set
            {
                activeMessage = value;
            }
        }

        /// <summary>
        /// Parses list items up to the closing token and returns them as a SolutionList, or null on
        /// any token it can't accept. managerInitialized and activeMessage are the enclosing
        /// object's number and generation; they are passed on to nested parses and to
        /// ShowConnection. Integers are held back in two slots because a following reference token
        /// combines the last two into one NodeTable instead of two numbers.
        /// </summary>
        internal SolutionList ToggleDatabase(byte[] lineAvailable, long managerInitialized, int activeMessage)
        {
            // The two slots and pendingNumbers start from SaveLine values. pendingNumbers selects
            // which slot the next integer fills, rises with each integer and falls with each
            // shift.
            int firstNumber = PaneManagerContextEditor.SaveLine(1803496);
            int secondNumber = PaneManagerContextEditor.SaveLine(1803500);
            int pendingNumbers = PaneManagerContextEditor.SaveLine(1803504);
            SolutionList items = new SolutionList();

            while (true)
            {
                ConfigInvoker token;
                // The token's bytes are placed at the front of lineAvailable, and length is their
                // count. Every value built below reads from that range, before the next token
                // overwrites it.
                int length = this.managerInitialized.ExitAssistant(lineAvailable, out token);

                // A length below this bound is treated as failure, and the whole list is
                // discarded.
                if (length < PaneManagerContextEditor.SaveLine(1803508))
                {
                    return null;
                }

                // Decides, from the token kind, whether held integers are added now as plain
                // Components before this token is handled. This keeps numbers that no reference
                // follows in their input position.
                bool flushNumbers = token == 0
                    ? PaneManagerContextEditor.SaveLine(1803520) != 0
                    : ((int)token == PaneManagerContextEditor.SaveLine(1803512) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803516);

                if (flushNumbers)
                {
                    // A slot is added only when pendingNumbers shows that it is filled. The first
                    // slot goes before the second, so list order matches input order.
                    if (pendingNumbers > PaneManagerContextEditor.SaveLine(1803524))
                    {
                        items.ExtractOutline(new Component((double)firstNumber));
                    }

                    if (pendingNumbers > PaneManagerContextEditor.SaveLine(1803528))
                    {
                        items.ExtractOutline(new Component((double)secondNumber));
                    }

                    // Resets the count so both slots count as empty after the flush.
                    pendingNumbers = PaneManagerContextEditor.SaveLine(1803532);
                }

                // shiftNumbers adds the oldest held integer and moves the second into the first
                // slot, so no more than two integers are held at once. For example, "5 1 0 R" adds
                // 5 and then pairs 1 and 0 into a reference.
                bool shiftNumbers = token != 0
                    ? PaneManagerContextEditor.SaveLine(1803540) != 0
                    : pendingNumbers == PaneManagerContextEditor.SaveLine(1803536);

                if (shiftNumbers)
                {
                    items.ExtractOutline(new Component((double)firstNumber));
                    firstNumber = secondNumber;
                    pendingNumbers -= PaneManagerContextEditor.SaveLine(1803544);
                }

                switch (token)
                {
                    case ConfigInvoker.lineAvailable:
                        if (pendingNumbers == PaneManagerContextEditor.SaveLine(1803556))
                        {
                            // The integer is written into the slot that pendingNumbers points at.
                            // It is not added to the list yet.
                            firstNumber = (int)AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803560), length);
                        }

                        if (pendingNumbers == PaneManagerContextEditor.SaveLine(1803564))
                        {
                            secondNumber = (int)AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803568), length);
                        }

                        // Counts the newly held integer.
                        pendingNumbers += PaneManagerContextEditor.SaveLine(1803572);
                        break;
                    case ConfigInvoker.activeMessage:
                        // A reference token is accepted only when pendingNumbers has the value
                        // this check requires; otherwise the whole list fails.
                        if ((pendingNumbers == PaneManagerContextEditor.SaveLine(1803576) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803580))
                        {
                            return null;
                        }

                        // The held integers, in input order, become one NodeTable, and the slots
                        // are then emptied.
                        items.ExtractOutline(new NodeTable(firstNumber, secondNumber));
                        pendingNumbers = PaneManagerContextEditor.SaveLine(1803584);
                        break;
                    case ConfigInvoker.managerInitialized:
                        // A real-number token is added at once, because only integers can start a
                        // reference.
                        items.ExtractOutline(new Component(AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803592), length)));
                        break;
                    case ConfigInvoker.lastPropStore:
                        items.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1803604) != 0));
                        break;
                    case ConfigInvoker.childVariable:
                        items.ExtractOutline(new StubResolver(PaneManagerContextEditor.SaveLine(1803608) != 0));
                        break;
                    case ConfigInvoker.lockMap:
                        // Null values share the single WindowTree.PublishNode instance.
                        items.ExtractOutline(WindowTree.PublishNode);
                        break;
                    case ConfigInvoker.messageCollection:
                    case ConfigInvoker.activeManager:
                    case ConfigInvoker.addressAvailable:
                        // These token kinds cannot appear inside a list, so the list fails.
                        return null;
                    default:
                        // All remaining kinds are selected by their offset from a SaveLine base.
                        // Offsets 0, 2, 3, 6 and 7 are handled, and any other offset fails the
                        // list.
                        switch ((int)token - PaneManagerContextEditor.SaveLine(1803548))
                        {
                            case 0:
                                // A nested dictionary gets the same object and generation numbers,
                                // so its strings are transformed with the enclosing object's key.
                                AddinHelper dictionary = EditConfig(lineAvailable, managerInitialized, activeMessage);

                                if (dictionary == null)
                                {
                                    return null;
                                }

                                items.ExtractOutline(dictionary);
                                break;
                            case 2:
                                // A nested list consumes its own closing token, which ends only
                                // the inner call.
                                SolutionList nestedItems = ToggleDatabase(lineAvailable, managerInitialized, activeMessage);

                                if (nestedItems == null)
                                {
                                    return null;
                                }

                                items.ExtractOutline(nestedItems);
                                break;
                            case 3:
                                // This is the only path that returns a non-null list.
                                // FreeActivator is set on the result before it is returned.
                                items.FreeActivator = PaneManagerContextEditor.SaveLine(1803552) != 0;
                                return items;
                            case 6:
                                // Names are UTF-8 decoded from the token bytes, prefixed with the
                                // text from NavigateXmlFile(1671) and turned into a DriveLoader by
                                // CheckClient. Dictionary keys are built the same way.
                                items.ExtractOutline(SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + Encoding.UTF8.GetString(lineAvailable, PaneManagerContextEditor.SaveLine(1803588), length)));
                                break;
                            case 7:
                                // The string bytes are copied out of lineAvailable, because the
                                // next token overwrites that array.
                                byte[] data = new byte[length];
                                Array.Copy(lineAvailable, data, length);

                                data = this.activeMessage.ShowConnection(data, (int)managerInitialized, activeMessage);

                                if (data == null)
                                {
                                    // When ShowConnection returns null, a new array of
                                    // SaveLine-given size is used instead, so the list still gets
                                    // an entry.
                                    data = new byte[PaneManagerContextEditor.SaveLine(1803596)];
                                }

                                // FindProcess keeps the transformed bytes next to the value that
                                // AssistantEditor.ReplaceComponent builds from them.
                                items.ExtractOutline(new BuilderResolver(AssistantEditor.ReplaceComponent(data, PaneManagerContextEditor.SaveLine(1803600), data.Length)) { FindProcess = data });
                                break;
                            default:
                                return null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps the entries of one dictionary. A failed parse yields null.
        /// </summary>
        internal AddinHelper EditConfig(byte[] lineAvailable, long managerInitialized, int activeMessage)
        {
            Dictionary<DriveLoader, OptionsConverter> primaryElement = RemoveProcess(lineAvailable, managerInitialized, activeMessage);
            if (primaryElement == null)
            {
                return null;
            }
            return new AddinHelper(primaryElement);
        }

        /// <summary>
        /// Parses key/value pairs up to the dictionary's closing token and returns them, or null on
        /// any token that doesn't fit. The outer loop reads a fresh token for each pair. The inner
        /// loop lets a token already read as lookahead after an integer value be handled as the
        /// next key without reading again.
        /// </summary>
        internal Dictionary<DriveLoader, OptionsConverter> RemoveProcess(byte[] lineAvailable, long managerInitialized, int activeMessage)
        {
            // Holds the decoded text of the current key between reading the key token and storing
            // its value.
            string keyName = null;
            Dictionary<DriveLoader, OptionsConverter> entries = new Dictionary<DriveLoader, OptionsConverter>();
            ConfigInvoker token;
            int length;

            while (true)
            {
                length = this.managerInitialized.ExitAssistant(lineAvailable, out token);

                // A tokenizer length below this bound fails the whole dictionary.
                if (length < PaneManagerContextEditor.SaveLine(1803620))
                {
                    return null;
                }

                // tokenPending controls the inner loop. The continue after an integer that is
                // followed by the next key re-enters the loop with that key token already in hand.
                bool tokenPending = PaneManagerContextEditor.SaveLine(1803624) != 0;

                while (tokenPending)
                {
                    tokenPending = PaneManagerContextEditor.SaveLine(1803628) != 0;

                    // This token kind ends the dictionary and returns the pairs gathered so far.
                    if ((int)token == PaneManagerContextEditor.SaveLine(1803632))
                    {
                        return entries;
                    }

                    // A token with a set kind, length and byte also ends the dictionary normally,
                    // returning the entries gathered so far.
                    bool notAKey = !((int)token == PaneManagerContextEditor.SaveLine(1803636)
                                     && length == PaneManagerContextEditor.SaveLine(1803640)
                                     && lineAvailable[PaneManagerContextEditor.SaveLine(1803644)] == PaneManagerContextEditor.SaveLine(1803648))
                        ? PaneManagerContextEditor.SaveLine(1803660) != 0
                        : lineAvailable[PaneManagerContextEditor.SaveLine(1803652)] == PaneManagerContextEditor.SaveLine(1803656);

                    if (notAKey)
                    {
                        return entries;
                    }

                    // A key token of any other kind fails the dictionary.
                    if (((int)token == PaneManagerContextEditor.SaveLine(1803664) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803668))
                    {
                        return null;
                    }

                    // The key text is taken now, because reading the value token overwrites
                    // lineAvailable.
                    keyName = Encoding.UTF8.GetString(lineAvailable, PaneManagerContextEditor.SaveLine(1803672), length);

                    length = this.managerInitialized.ExitAssistant(lineAvailable, out token);

                    if (length < PaneManagerContextEditor.SaveLine(1803676))
                    {
                        return null;
                    }

                    OptionsConverter value;
                    int tokenKind = (int)token;

                    // Token kinds up to a SaveLine bound go through the switch. Larger kinds are a
                    // nested list, a name or a byte string, each tested by its own SaveLine value.
                    if (tokenKind <= PaneManagerContextEditor.SaveLine(1803680))
                    {
                        switch (token)
                        {
                            case ConfigInvoker.lineAvailable:
                                // An integer may be the start of a reference, so one more token is
                                // read to decide.
                                long firstNumber = (long)AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803720), length);
                                length = this.managerInitialized.ExitAssistant(lineAvailable, out token);

                                if (length < PaneManagerContextEditor.SaveLine(1803724))
                                {
                                    return null;
                                }

                                // nextIsKey is true when the token after the integer cannot
                                // continue a reference. In that case the integer was the whole
                                // value and that token is the next key.
                                bool nextIsKey = !((int)token != PaneManagerContextEditor.SaveLine(1803728) && (int)token != PaneManagerContextEditor.SaveLine(1803732))
                                    ? PaneManagerContextEditor.SaveLine(1803764) != 0
                                    : !((int)token == PaneManagerContextEditor.SaveLine(1803736)
                                        && length == PaneManagerContextEditor.SaveLine(1803740)
                                        && lineAvailable[PaneManagerContextEditor.SaveLine(1803744)] == PaneManagerContextEditor.SaveLine(1803748))
                                        ? PaneManagerContextEditor.SaveLine(1803760) != 0
                                        : lineAvailable[PaneManagerContextEditor.SaveLine(1803752)] == PaneManagerContextEditor.SaveLine(1803756);

                                if (nextIsKey)
                                {
                                    // The integer is stored under the current key. The inner loop
                                    // then restarts with the already-read token as the next key,
                                    // so no token is lost.
                                    DriveLoader numberKey = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + keyName);
                                    entries[numberKey] = new Component((double)firstNumber);
                                    tokenPending = PaneManagerContextEditor.SaveLine(1803768) != 0;
                                    continue;
                                }

                                // Otherwise a second integer and then a reference token must
                                // follow, and any other sequence fails. For example, the key
                                // Parent followed by 3 0 R gives NodeTable(3, 0).
                                if ((int)token == PaneManagerContextEditor.SaveLine(1803772))
                                {
                                    long secondNumber = (long)AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803776), length);
                                    length = this.managerInitialized.ExitAssistant(lineAvailable, out token);

                                    if (length < PaneManagerContextEditor.SaveLine(1803780))
                                    {
                                        return null;
                                    }

                                    if ((int)token == PaneManagerContextEditor.SaveLine(1803784))
                                    {
                                        value = new NodeTable((int)firstNumber, (int)secondNumber);
                                        break;
                                    }
                                }

                                return null;
                            case ConfigInvoker.managerInitialized:
                                // Real numbers need no lookahead and are stored directly.
                                value = new Component(AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803704), length));
                                break;
                            case ConfigInvoker.lastPropStore:
                                value = new StubResolver(PaneManagerContextEditor.SaveLine(1803712) != 0);
                                break;
                            case ConfigInvoker.childVariable:
                                value = new StubResolver(PaneManagerContextEditor.SaveLine(1803716) != 0);
                                break;
                            case ConfigInvoker.lockMap:
                                value = WindowTree.PublishNode;
                                break;
                            case ConfigInvoker.activeMessage:
                            case ConfigInvoker.messageCollection:
                            case ConfigInvoker.activeManager:
                            case ConfigInvoker.addressAvailable:
                                // These token kinds cannot stand as a dictionary value, so the
                                // dictionary fails.
                                return null;
                            default:
                                // Within the switch's range, only one more kind is accepted: a
                                // nested dictionary, parsed with the same object and generation
                                // numbers.
                                if (tokenKind != PaneManagerContextEditor.SaveLine(1803684))
                                {
                                    return null;
                                }

                                value = EditConfig(lineAvailable, managerInitialized, activeMessage);

                                if (value == null)
                                {
                                    return null;
                                }
                                break;
                        }
                    }
                    else if (tokenKind == PaneManagerContextEditor.SaveLine(1803688))
                    {
                        // A nested list consumes its own closing token, so the next outer token
                        // read is a key.
                        value = ToggleDatabase(lineAvailable, managerInitialized, activeMessage);

                        if (value == null)
                        {
                            return null;
                        }
                    }
                    else if (tokenKind == PaneManagerContextEditor.SaveLine(1803692))
                    {
                        value = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + Encoding.UTF8.GetString(lineAvailable, PaneManagerContextEditor.SaveLine(1803700), length));
                    }
                    else if (tokenKind == PaneManagerContextEditor.SaveLine(1803696))
                    {
                        // The string bytes are copied before the transform, because lineAvailable
                        // is reused by the next token.
                        byte[] data = new byte[length];
                        Array.Copy(lineAvailable, data, length);
                        data = this.activeMessage.ShowConnection(data, (int)managerInitialized, activeMessage);

                        if (data != null)
                        {
                            value = new BuilderResolver(AssistantEditor.ReplaceComponent(data, PaneManagerContextEditor.SaveLine(1803708), data.Length)) { FindProcess = data };
                        }
                        else
                        {
                            // A null from ShowConnection gives an empty BuilderResolver instead of
                            // failing the dictionary.
                            value = new BuilderResolver();
                        }
                    }
                    else
                    {
                        return null;
                    }

                    DriveLoader nameString;
                    // Each value is stored under its prefixed key. A repeated key replaces the
                    // earlier value because the indexer is used.
                    if (keyName != null)
                    {
                        nameString = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + keyName);
                        entries[nameString] = value;
                    }

                    // Cleared so that the next pair starts without a key.
                    keyName = null;
                }
            }
        }

        /// <summary>
        /// Parses one numbered object, "number generation obj value endobj", and the stream data
        /// after a dictionary. The object and generation numbers key the decryption of its strings
        /// and data. A dictionary becomes a container carrying the numbers; it is a WindowType when
        /// "stream" follows, whose data is read now only when the /Length entry holds a number and
        /// managerInitialized is true (otherwise only the data offset is kept). activeMessage is the
        /// callers' key argument; every caller passes "". Any malformed token gives null.
        /// </summary>
        internal OptionsConverter ExitAssistant(byte[] lineAvailable, bool managerInitialized, string activeMessage)
        {
            ConfigInvoker token;
            // The object number, the generation and the "obj" keyword must come first, in that
            // order; any other token fails the parse.
            int length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
            if (length < 0 || token != ConfigInvoker.lineAvailable)
            {
                return null;
            }
            long objectNumber = (long)AssistantEditor.EditConfig(lineAvailable, 0, length);

            length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
            if (length < 0 || token != ConfigInvoker.lineAvailable)
            {
                return null;
            }
            int generation = (int)AssistantEditor.EditConfig(lineAvailable, 0, length);

            length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
            if (length < 0 || token != ConfigInvoker.activeManager)
            {
                return null;
            }

            length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
            if (length < 0)
            {
                return null;
            }

            OptionsConverter result;
            // entries stays null unless the value is a dictionary. Only a dictionary can be
            // followed by stream data or be wrapped in a container below.
            Dictionary<DriveLoader, OptionsConverter> entries = null;
            bool tokenRead = false;
            switch (token)
            {
                case ConfigInvoker.managerEnabled:
                    // The object and generation numbers just read become the key used for every
                    // string nested inside.
                    result = ToggleDatabase(lineAvailable, objectNumber, generation);
                    break;
                case ConfigInvoker.categorySet:
                    entries = RemoveProcess(lineAvailable, objectNumber, generation);
                    result = entries == null ? null : new AddinHelper(entries);
                    break;
                case ConfigInvoker.firstPath:
                    result = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + Encoding.UTF8.GetString(lineAvailable, 0, length));
                    break;
                case ConfigInvoker.managerInitialized:
                    result = new Component(AssistantEditor.EditConfig(lineAvailable, 0, length));
                    break;
                case ConfigInvoker.lineHeader:
                    byte[] data = new byte[length];
                    Array.Copy(lineAvailable, data, length);
                    data = this.activeMessage.ShowConnection(data, (int)objectNumber, generation);
                    // When ShowConnection returns null, the object's value becomes the shared null
                    // value instead of failing.
                    result = data == null ? (OptionsConverter)WindowTree.PublishNode : new BuilderResolver(AssistantEditor.ReplaceComponent(data, 0, data.Length)) { FindProcess = data };
                    break;
                case ConfigInvoker.lastPropStore:
                    result = new StubResolver(true);
                    break;
                case ConfigInvoker.childVariable:
                    result = new StubResolver(false);
                    break;
                case ConfigInvoker.lockMap:
                    result = WindowTree.PublishNode;
                    break;
                case ConfigInvoker.lineAvailable:
                    // An integer directly followed by "stream" or "endobj" is the value itself;
                    // two integers followed by R are a reference.
                    int first = (int)AssistantEditor.EditConfig(lineAvailable, 0, length);
                    length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
                    if (length < 0)
                    {
                        return null;
                    }
                    if (token == ConfigInvoker.rootUri || token == ConfigInvoker.addressAvailable)
                    {
                        result = new Component(first);
                        // tokenRead records that the token after the value was already consumed,
                        // so it is not read a second time below.
                        tokenRead = true;
                        break;
                    }
                    if (token != ConfigInvoker.lineAvailable)
                    {
                        return null;
                    }
                    int second = (int)AssistantEditor.EditConfig(lineAvailable, 0, length);
                    length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
                    if (length < 0 || token != ConfigInvoker.activeMessage)
                    {
                        return null;
                    }
                    result = new NodeTable(first, second);
                    break;
                case ConfigInvoker.addressAvailable:
                    // "obj" followed by "endobj" is an empty object, read as null.
                    result = WindowTree.PublishNode;
                    tokenRead = true;
                    break;
                default:
                    return null;
            }
            if (result == null)
            {
                return null;
            }

            // The token after the value decides whether stream data follows.
            if (!tokenRead)
            {
                length = this.managerInitialized.ExitAssistant(lineAvailable, out token);
                if (length < 0)
                {
                    return null;
                }
            }

            // Values other than dictionaries are returned bare, without the object and generation
            // numbers attached.
            if (entries == null)
            {
                return result;
            }

            AspectStack container;
            if (token == ConfigInvoker.rootUri)
            {
                // Spaces after "stream" are skipped and CR LF counts as one line end, so the data
                // starts right after it.
                int ch = this.lineAvailable.ReadByte();
                while (ch == 0x20)
                {
                    ch = this.lineAvailable.ReadByte();
                }
                if (ch == 0x0D && this.lineAvailable.Peek() == 0x0A)
                {
                    this.lineAvailable.ReadByte();
                }

                // The stream's data offset is the stream position right after the line end skipped
                // above.
                WindowType stream = new WindowType(entries);
                stream.InternalImageModificationOffset = this.lineAvailable.Position;
                stream.OnlyRaster = !managerInitialized;
                // AttachConnection, called with SelectionLoader.activeAddress and -1, gives the
                // data length. A negative result leaves RemoveImage unset, and only the offset is
                // kept.
                int dataLength = stream.AttachConnection(SelectionLoader.activeAddress, -1);
                if (dataLength >= 0 && managerInitialized)
                {
                    // EditSymbol uses lineAvailable as its transfer buffer, so the token bytes in
                    // that array are overwritten.
                    stream.RemoveImage = EditSymbol(dataLength, (int)objectNumber, generation, this.activeMessage, lineAvailable);
                }
                container = stream;
            }
            else
            {
                container = new AspectStack(entries);
            }
            // SelectMenu and DetachForm both receive the object number, and CleanAssistant
            // receives the generation.
            container.SelectMenu = objectNumber;
            container.DetachForm = objectNumber;
            container.CleanAssistant = generation;
            return container;
        }

        /// <summary>
        /// Parses one value without an "obj" header; a dictionary result gets managerInitialized as
        /// both SelectMenu and DetachForm. Nested lists and dictionaries get SaveLine-given numbers
        /// in place of an object and generation. Byte strings here do not pass through
        /// ShowConnection.
        /// </summary>
        internal OptionsConverter DisposeMethod(byte[] lineAvailable, int managerInitialized)
        {
            OptionsConverter result = null;

            ConfigInvoker token;
            int length = this.managerInitialized.ExitAssistant(lineAvailable, out token);

            // A tokenizer length below this bound yields null with nothing parsed.
            if (length < PaneManagerContextEditor.SaveLine(1803792))
            {
                return null;
            }

            int tokenKind = (int)token;

            if (tokenKind <= PaneManagerContextEditor.SaveLine(1803796))
            {
                switch (token)
                {
                    case ConfigInvoker.lineAvailable:
                    // Integer and real tokens alike become a Component, because no reference
                    // lookahead is done here.
                    case ConfigInvoker.managerInitialized:
                        result = new Component(AssistantEditor.EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(1803836), length));
                        break;
                    case ConfigInvoker.lastPropStore:
                        result = new StubResolver(PaneManagerContextEditor.SaveLine(1803852) != 0);
                        break;
                    case ConfigInvoker.childVariable:
                        result = new StubResolver(PaneManagerContextEditor.SaveLine(1803856) != 0);
                        break;
                    case ConfigInvoker.lockMap:
                        // A new WindowTree is made here, whereas the other parsers reuse
                        // WindowTree.PublishNode.
                        result = new WindowTree();
                        break;
                    case ConfigInvoker.activeMessage:
                    case ConfigInvoker.messageCollection:
                    case ConfigInvoker.activeManager:
                    case ConfigInvoker.addressAvailable:
                        return null;
                    default:
                        if (tokenKind != PaneManagerContextEditor.SaveLine(1803800))
                        {
                            return null;
                        }

                        // The dictionary's entries are parsed with SaveLine-given numbers instead
                        // of a caller's object and generation.
                        Dictionary<DriveLoader, OptionsConverter> entries = RemoveProcess(lineAvailable, PaneManagerContextEditor.SaveLine(1803824), PaneManagerContextEditor.SaveLine(1803828));

                        if (entries == null)
                        {
                            return null;
                        }

                        result = new AspectStack(entries) { SelectMenu = managerInitialized, DetachForm = managerInitialized };
                        break;
                }
            }
            else if (tokenKind == PaneManagerContextEditor.SaveLine(1803804))
            {
                result = ToggleDatabase(lineAvailable, PaneManagerContextEditor.SaveLine(1803816), PaneManagerContextEditor.SaveLine(1803820));

                if (result == null)
                {
                    return null;
                }
            }
            else if (tokenKind == PaneManagerContextEditor.SaveLine(1803808))
            {
                result = SelectionLoader.CheckClient(IconConverterContextEditor.NavigateXmlFile(1671) + Encoding.UTF8.GetString(lineAvailable, PaneManagerContextEditor.SaveLine(1803832), length));
            }
            else if (tokenKind == PaneManagerContextEditor.SaveLine(1803812))
            {
                byte[] data = new byte[length];
                // data receives a copy of the token bytes, while ReplaceComponent reads the same
                // range from lineAvailable directly.
                Buffer.BlockCopy(lineAvailable, PaneManagerContextEditor.SaveLine(1803840), data, PaneManagerContextEditor.SaveLine(1803844), length);
                result = new BuilderResolver(AssistantEditor.ReplaceComponent(lineAvailable, PaneManagerContextEditor.SaveLine(1803848), length)) { FindProcess = data };
            }
            else
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Reads lineAvailable bytes from the stream into a DirectoryContext, in chunks no larger
        /// than the childVariable buffer. It then passes the whole block through
        /// lastPropStore.ShowConnection with managerInitialized and activeMessage as object and
        /// generation. The as cast yields null when ShowConnection does not return a
        /// DirectoryContext.
        /// </summary>
        internal DirectoryContext EditSymbol(int lineAvailable, int managerInitialized, int activeMessage, QueueDictionary lastPropStore, byte[] childVariable)
        {
            int chunkSize;
            int bytesRead;
            DirectoryContext content = new DirectoryContext();
            bool readMore;

            do
            {
                // Each read asks for the smaller of the buffer size and the bytes still wanted.
                // With 10000 bytes wanted and a 4096-byte buffer, the requests are 4096, 4096 and
                // then 1808.
                chunkSize = (childVariable.Length < lineAvailable) ? childVariable.Length : lineAvailable;
                bytesRead = this.lineAvailable.Read(childVariable, PaneManagerContextEditor.SaveLine(1804104), chunkSize);

                content.Write(childVariable, PaneManagerContextEditor.SaveLine(1804108), bytesRead);

                lineAvailable -= bytesRead;

                // While more than the SaveLine bound remains, the loop continues only after a full
                // read. A short read ends it early, and the block holds whatever arrived.
                readMore = lineAvailable <= PaneManagerContextEditor.SaveLine(1804112)
                    ? PaneManagerContextEditor.SaveLine(1804116) != 0
                    : chunkSize == bytesRead;
            }
            while (readMore);

            // Rewound so that ShowConnection reads the block from its start.
            content.Position = PaneManagerContextEditor.SaveLine(1804120);

            content = lastPropStore.ShowConnection(content, managerInitialized, activeMessage) as DirectoryContext;

            return content;
        }
    }
}
