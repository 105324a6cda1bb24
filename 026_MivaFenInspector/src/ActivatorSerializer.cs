/*
 * Turns the tokens that a ClientContext reads from a MemoryTree into value objects: lists
 * (QueueOptions), keyed dictionaries, numbers, flags, names and byte payloads. SplitBookmark,
 * ToggleResource and Join call one another recursively, so nested lists and dictionaries are
 * parsed depth-first through the one lexer and the caller's buffer. String payloads inside lists
 * and dictionaries go through the DiskList decryptor with the object number and generation passed
 * down from the outermost call. A short read or an unexpected token makes the parse return null
 * instead of a partial result. FormatPackage separately copies a run of bytes from the source and
 * hands the copy to a decryptor.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
    internal class ActivatorSerializer
    {
        #region private fields.

        /// <summary>
        /// Given to the lexer at construction and also read directly by FormatPackage.
        /// </summary>
        private MemoryTree source;

        private ClientContext lexer;

        /// <summary>
        /// Transforms string payloads in SplitBookmark and ToggleResource. It starts as a
        /// PathScope, and a replacement set through ReduceAspect is used by every later parse.
        /// </summary>
        private DiskList decryptor;

        #endregion

        /// <summary>
        /// The lexer is created once, over the given source. Only the decryptor can be changed
        /// afterwards.
        /// </summary>
        internal ActivatorSerializer(MemoryTree source)
        {
            this.source = source;

            lexer = new ClientContext(source);
            decryptor = new PathScope();
        }

        internal MemoryTree OrderPackage
        {
            get
            {
                return source;
            }
        }

        internal ClientContext Publish
        {
            get
            {
                return lexer;
            }
        }

        internal DiskList ReduceAspect
        {
            get
            {
                return decryptor;
            }
            set
            {
                decryptor = value;
            }
        }

        /// <summary>
        /// Reads tokens until the list's closing token and returns the collected items, or null on
        /// a short read, a token not allowed in a list, or a failed nested parse. Integer tokens
        /// are not emitted at once. Up to two are held in firstNumber and secondNumber, with
        /// pendingNumbers counting them, because a later reference token turns the held pair into
        /// one OutlineInfo instead of two numbers.
        /// </summary>
        internal QueueOptions SplitBookmark(byte[] buffer, long objectNumber, int generation)
        {
            int firstNumber = PaneScopeAspectDesigner.HideSolution(1803027);
            int secondNumber = PaneScopeAspectDesigner.HideSolution(1803031);
            int pendingNumbers = PaneScopeAspectDesigner.HideSolution(1803035);

            QueueOptions items = new QueueOptions();

            while (true)
            {
                VectorFactory token;
                // The call fills buffer with the token's bytes and returns their length. Every
                // value taken from buffer below is extracted before the next read reuses it.
                int length = lexer.DetachControl(buffer, out token);

                if (length < PaneScopeAspectDesigner.HideSolution(1803039))
                {
                    return null;
                }

                // Decides whether held numbers must be written out before this token is handled.
                // The test depends on whether the token is zero and, if it is not, on whether it
                // equals one particular token value.
                bool flushNumbers = token == 0
                    ? PaneScopeAspectDesigner.HideSolution(1803051) != 0
                    : ((int)token == PaneScopeAspectDesigner.HideSolution(1803043) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1803047);

                if (flushNumbers)
                {
                    // Held numbers are emitted in the order they were read, first then second, so
                    // the list keeps source order. The count is then reset.
                    if (pendingNumbers > PaneScopeAspectDesigner.HideSolution(1803055))
                    {
                        items.DisposeOutline(new ConnectionLayout((double)firstNumber));
                    }

                    if (pendingNumbers > PaneScopeAspectDesigner.HideSolution(1803059))
                    {
                        items.DisposeOutline(new ConnectionLayout((double)secondNumber));
                    }

                    pendingNumbers = PaneScopeAspectDesigner.HideSolution(1803063);
                }

                // When this applies, the oldest held number is emitted and the second moves into
                // its slot, leaving room for the next integer. For example, with 5 and 7 held, 5
                // is added, firstNumber becomes 7 and the count drops by the step.
                bool shiftNumbers = token != 0
                    ? PaneScopeAspectDesigner.HideSolution(1803071) != 0
                    : pendingNumbers == PaneScopeAspectDesigner.HideSolution(1803067);

                if (shiftNumbers)
                {
                    items.DisposeOutline(new ConnectionLayout((double)firstNumber));
                    firstNumber = secondNumber;
                    pendingNumbers -= PaneScopeAspectDesigner.HideSolution(1803075);
                }

                switch (token)
                {
                    // An integer is decoded from the buffer by TemplateTable.Join and stored in
                    // firstNumber or secondNumber, depending on how many are already held. The
                    // count then grows.
                    case VectorFactory.firstContainer:

                        if (pendingNumbers == PaneScopeAspectDesigner.HideSolution(1803087))
                        {
                            firstNumber = (int)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803091), length);
                        }

                        if (pendingNumbers == PaneScopeAspectDesigner.HideSolution(1803095))
                        {
                            secondNumber = (int)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803099), length);
                        }

                        pendingNumbers += PaneScopeAspectDesigner.HideSolution(1803103);
                        break;

                    // A reference token needs held numbers. When the check on pendingNumbers
                    // fails, the list is abandoned. Otherwise the pair becomes one OutlineInfo,
                    // and the count is reset so the same numbers are not emitted again.
                    case VectorFactory.userDataDisposed:

                        if ((pendingNumbers == PaneScopeAspectDesigner.HideSolution(1803107) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1803111))
                        {
                            return null;
                        }

                        items.DisposeOutline(new OutlineInfo(firstNumber, secondNumber));
                        pendingNumbers = PaneScopeAspectDesigner.HideSolution(1803115);
                        break;

                    case VectorFactory.activeAddress:

                        items.DisposeOutline(new ConnectionLayout(TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803123), length)));
                        break;

                    // Both of these token kinds become an OptionsInvoker with a fixed flag.
                    case VectorFactory.currentNode:

                        items.DisposeOutline(new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(1803135) != 0));
                        break;

                    case VectorFactory.addressSet:

                        items.DisposeOutline(new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(1803139) != 0));
                        break;

                    // Adds the shared CommandStack.ViewDeployment instance, whereas
                    // ReplaceConnection creates a new CommandStack.
                    case VectorFactory.managerInstance:
                        items.DisposeOutline(CommandStack.ViewDeployment);
                        break;

                    // These token kinds are not accepted inside a list and abort the whole parse.
                    case VectorFactory.queryHeader:
                    case VectorFactory.addressMap:
                    case VectorFactory.timer:

                        return null;

                    default:

                        // The remaining tokens are told apart by their offset from a base value.
                        // Offset 0 opens a nested dictionary and 2 a nested list, 3 closes this
                        // list, 6 builds an ImageList from prefixed text, and 7 is a byte payload.
                        // Any other offset fails.
                        switch ((int)token - PaneScopeAspectDesigner.HideSolution(1803079))
                        {
                            case 0:

                                // The nested dictionary gets the same object number and
                                // generation, so its payloads go through the decryptor with the
                                // same parameters.
                                QueueType dictionary = Join(buffer, objectNumber, generation);

                                if (dictionary == null)
                                {
                                    return null;
                                }

                                items.DisposeOutline(dictionary);
                                break;

                            case 2:

                                // Recursion depth follows the nesting depth of the input. A null
                                // from any inner level discards this list too.
                                QueueOptions nested = SplitBookmark(buffer, objectNumber, generation);

                                if (nested == null)
                                {
                                    return null;
                                }

                                items.DisposeOutline(nested);
                                break;

                            case 3:

                                // The closing token is the only way out of this loop that returns
                                // the list; ShowBookmark is set on it first.
                                items.ShowBookmark = PaneScopeAspectDesigner.HideSolution(1803083) != 0;
                                return items;

                            case 6:

                                // The text bytes are decoded as UTF-8 and prefixed with the
                                // BuildDomain(1671) string. Dictionary keys in ToggleResource get
                                // the same prefix, so names and keys match.
                                items.DisposeOutline(SolutionEventArgs.PublishMethod(string.Concat(ImageOptionsAspectDesigner.BuildDomain(1671), Encoding.UTF8.GetString(buffer, PaneScopeAspectDesigner.HideSolution(1803119), length))));
                                break;

                            case 7:

                                // The token bytes are copied out because buffer is reused by the
                                // next read, and FindBuilder receives and returns its own array.
                                byte[] data = new byte[length];
                                Array.Copy(buffer, data, length);

                                data = this.decryptor.FindBuilder(data, (int)objectNumber, generation);

                                // When the decryptor yields null, an array of a fixed size is used
                                // instead, so the item is still added and the list keeps its
                                // length.
                                if (data == null)
                                {
                                    data = new byte[PaneScopeAspectDesigner.HideSolution(1803127)];
                                }

                                ControlConverter stringItem = new ControlConverter(TemplateTable.Publish(data, PaneScopeAspectDesigner.HideSolution(1803131), data.Length));

                                // The converter keeps the transformed bytes as well as the value
                                // TemplateTable.Publish derives from them.
                                stringItem.UpdateControl = data;

                                items.DisposeOutline(stringItem);
                                break;

                            default:

                                return null;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Wraps the entries in a dictionary object. A null from the entry parser gives a null
        /// result.
        /// </summary>
        internal QueueType Join(byte[] buffer, long objectNumber, int generation)
        {
            Dictionary<ImageList, WindowLoader> entries = ToggleResource(buffer, objectNumber, generation);

            if (entries == null)
            {
                return null;
            }

            return new QueueType(entries);
        }


        /// <summary>
        /// Reads key and value pairs into a dictionary until a closing token, returning null on any
        /// malformed pair. A token read ahead to see whether an integer starts a reference can be
        /// kept through tokenPending and handled on the next pass instead of being read again.
        /// </summary>
        internal Dictionary<ImageList, WindowLoader> ToggleResource(byte[] buffer, long objectNumber, int generation)
        {
            string key = null;

            bool tokenPending = false;

            Dictionary<ImageList, WindowLoader> entries = new Dictionary<ImageList, WindowLoader>();

            VectorFactory token = 0;
            int length = 0;

            while (true)
            {
                if (!tokenPending)
                {
                    length = lexer.DetachControl(buffer, out token);

                    if (length < PaneScopeAspectDesigner.HideSolution(1803151))
                    {
                        return null;
                    }

                    // Whether a freshly read token is processed, or skipped so the loop reads
                    // another, depends on a fixed value.
                    tokenPending = PaneScopeAspectDesigner.HideSolution(1803155) != 0;

                    if (!tokenPending)
                    {
                        continue;
                    }
                }

                // Cleared so the next pass reads a new token unless a branch below sets it again.
                tokenPending = PaneScopeAspectDesigner.HideSolution(1803159) != 0;

                if ((int)token == PaneScopeAspectDesigner.HideSolution(1803163))
                {
                    return entries;
                }

                // A second closing form is a token of one kind with one particular length, whose
                // byte at a fixed index matches a given value. For any other token, closing takes
                // a fixed value.
                bool closing = !((int)token == PaneScopeAspectDesigner.HideSolution(1803167) && length == PaneScopeAspectDesigner.HideSolution(1803171) && buffer[PaneScopeAspectDesigner.HideSolution(1803175)] == PaneScopeAspectDesigner.HideSolution(1803179))
                    ? PaneScopeAspectDesigner.HideSolution(1803191) != 0
                    : buffer[PaneScopeAspectDesigner.HideSolution(1803183)] == PaneScopeAspectDesigner.HideSolution(1803187);

                if (closing)
                {
                    return entries;
                }

                // Only a key token may start an entry; anything else at this point fails the
                // parse.
                if (((int)token == PaneScopeAspectDesigner.HideSolution(1803195) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1803199))
                {
                    return null;
                }

                // The key text is decoded now because the following read overwrites buffer.
                key = Encoding.UTF8.GetString(buffer, PaneScopeAspectDesigner.HideSolution(1803203), length);
                length = lexer.DetachControl(buffer, out token);

                if (length < PaneScopeAspectDesigner.HideSolution(1803207))
                {
                    return null;
                }

                WindowLoader value;

                // Token values up to a limit go through the switch; larger ones are matched one by
                // one in the branches below.
                if ((int)token <= PaneScopeAspectDesigner.HideSolution(1803211))
                {
                    switch (token)
                    {
                        case VectorFactory.firstContainer:

                            // An integer value may be the first of a number, generation and
                            // reference sequence, so the next token is read before deciding what
                            // the number means.
                            long number = (long)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803251), length);

                            length = lexer.DetachControl(buffer, out token);

                            if (length < PaneScopeAspectDesigner.HideSolution(1803255))
                            {
                                return null;
                            }

                            bool standalone;

                            // The test first checks for two token kinds, then for a single-byte
                            // token of a given kind with a particular byte, and otherwise uses a
                            // fixed value.
                            if (!((int)token != PaneScopeAspectDesigner.HideSolution(1803259) && (int)token != PaneScopeAspectDesigner.HideSolution(1803263)))
                            {
                                standalone = PaneScopeAspectDesigner.HideSolution(1803295) != 0;
                            }
                            else if (!((int)token == PaneScopeAspectDesigner.HideSolution(1803267) && length == PaneScopeAspectDesigner.HideSolution(1803271) && buffer[PaneScopeAspectDesigner.HideSolution(1803275)] == PaneScopeAspectDesigner.HideSolution(1803279)))
                            {
                                standalone = PaneScopeAspectDesigner.HideSolution(1803291) != 0;
                            }
                            else
                            {
                                standalone = buffer[PaneScopeAspectDesigner.HideSolution(1803283)] == PaneScopeAspectDesigner.HideSolution(1803287);
                            }

                            if (standalone)
                            {
                                // A standalone number is stored under its prefixed key at once.
                                // tokenPending is set from a fixed value: when true, the next pass
                                // handles the lookahead token instead of reading a new one.
                                ImageList numberName = SolutionEventArgs.PublishMethod(string.Concat(ImageOptionsAspectDesigner.BuildDomain(1671), key));

                                entries[numberName] = new ConnectionLayout((double)number);

                                tokenPending = PaneScopeAspectDesigner.HideSolution(1803299) != 0;
                                continue;
                            }

                            // Otherwise the lookahead must be a second integer, the generation,
                            // followed by a reference token; e.g. 12, 0 and a reference give
                            // OutlineInfo(12, 0), with both values narrowed from long to int. Any
                            // other sequence returns null.
                            if ((int)token == PaneScopeAspectDesigner.HideSolution(1803303))
                            {
                                long generationNumber = (long)TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803307), length);

                                length = lexer.DetachControl(buffer, out token);

                                if (length < PaneScopeAspectDesigner.HideSolution(1803311))
                                {
                                    return null;
                                }

                                if ((int)token == PaneScopeAspectDesigner.HideSolution(1803315))
                                {
                                    value = new OutlineInfo((int)number, (int)generationNumber);
                                    break;
                                }
                            }

                            return null;

                        case VectorFactory.activeAddress:

                            value = new ConnectionLayout(TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803235), length));
                            break;

                        case VectorFactory.currentNode:

                            value = new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(1803243) != 0);
                            break;

                        case VectorFactory.addressSet:

                            value = new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(1803247) != 0);
                            break;

                        case VectorFactory.managerInstance:

                            // The same shared instance that SplitBookmark uses.
                            value = CommandStack.ViewDeployment;
                            break;

                        case VectorFactory.userDataDisposed:
                        // A reference with no preceding number, and the list-only and closing
                        // kinds, are not accepted as values.
                        case VectorFactory.queryHeader:
                        case VectorFactory.addressMap:
                        case VectorFactory.timer:

                            return null;

                        default:

                            // Only one token value here opens a nested dictionary, parsed with the
                            // same object number and generation.
                            if ((int)token == PaneScopeAspectDesigner.HideSolution(1803215))
                            {
                                value = Join(buffer, objectNumber, generation);

                                if (value == null)
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                return null;
                            }

                            break;
                    }
                }
                else if ((int)token == PaneScopeAspectDesigner.HideSolution(1803219))
                {
                    value = SplitBookmark(buffer, objectNumber, generation);

                    if (value == null)
                    {
                        return null;
                    }
                }
                else if ((int)token == PaneScopeAspectDesigner.HideSolution(1803223))
                {
                    value = SolutionEventArgs.PublishMethod(string.Concat(ImageOptionsAspectDesigner.BuildDomain(1671), Encoding.UTF8.GetString(buffer, PaneScopeAspectDesigner.HideSolution(1803231), length)));
                }
                else if ((int)token == PaneScopeAspectDesigner.HideSolution(1803227))
                {
                    // Unlike SplitBookmark, a null from the decryptor gives a ControlConverter
                    // made with the parameterless constructor and no UpdateControl set.
                    byte[] data = new byte[length];
                    Array.Copy(buffer, data, length);

                    data = this.decryptor.FindBuilder(data, (int)objectNumber, generation);

                    if (data != null)
                    {
                        ControlConverter stringValue = new ControlConverter(TemplateTable.Publish(data, PaneScopeAspectDesigner.HideSolution(1803239), data.Length));

                        stringValue.UpdateControl = data;
                        value = stringValue;
                    }
                    else
                    {
                        value = new ControlConverter();
                    }
                }
                else
                {
                    return null;
                }

                // A repeated key replaces the earlier value, because the indexer is used rather
                // than Add.
                if (key != null)
                {
                    ImageList name = SolutionEventArgs.PublishMethod(string.Concat(ImageOptionsAspectDesigner.BuildDomain(1671), key));

                    entries[name] = value;
                }

                // Reset so the next entry starts without a key.
                key = null;
            }
        }

        /// <summary>
        /// Parses exactly one value. A dictionary becomes an ActivityAttribute tagged with number.
        /// Nested dictionaries and lists are parsed with object number and generation taken from
        /// fixed values rather than from the caller.
        /// </summary>
        internal WindowLoader ReplaceConnection(byte[] buffer, int number)
        {
            WindowLoader result = null;

            VectorFactory token;
            int length = this.lexer.DetachControl(buffer, out token);

            if (length < PaneScopeAspectDesigner.HideSolution(1803323))
            {
                return null;
            }

            if ((int)token <= PaneScopeAspectDesigner.HideSolution(1803327))
            {
                switch (token)
                {
                    // Integers and the other numeric kind both become ConnectionLayout here,
                    // because no lookahead for a reference is done.
                    case VectorFactory.firstContainer:
                    case VectorFactory.activeAddress:

                        result = new ConnectionLayout(TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1803367), length));
                        break;

                    case VectorFactory.currentNode:

                        result = new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(1803383) != 0);
                        break;

                    case VectorFactory.addressSet:

                        result = new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(1803387) != 0);
                        break;

                    case VectorFactory.managerInstance:

                        // A new CommandStack, unlike the shared ViewDeployment instance used by
                        // the other parsers.
                        result = new CommandStack();
                        break;

                    case VectorFactory.userDataDisposed:
                    case VectorFactory.queryHeader:
                    case VectorFactory.addressMap:
                    case VectorFactory.timer:

                        return null;

                    default:

                        if ((int)token != PaneScopeAspectDesigner.HideSolution(1803331))
                        {
                            return null;
                        }

                        Dictionary<ImageList, WindowLoader> entries = ToggleResource(buffer, PaneScopeAspectDesigner.HideSolution(1803355), PaneScopeAspectDesigner.HideSolution(1803359));

                        if (entries == null)
                        {
                            return null;
                        }

                        // number is recorded in both QuoteLine and FormatMenu.
                        ActivityAttribute attribute = new ActivityAttribute(entries);
                        attribute.QuoteLine = number;
                        attribute.FormatMenu = number;

                        result = attribute;
                        break;
                }
            }
            else if ((int)token == PaneScopeAspectDesigner.HideSolution(1803335))
            {
                result = SplitBookmark(buffer, PaneScopeAspectDesigner.HideSolution(1803347), PaneScopeAspectDesigner.HideSolution(1803351));

                if (result == null)
                {
                    return null;
                }
            }
            else if ((int)token == PaneScopeAspectDesigner.HideSolution(1803339))
            {
                result = SolutionEventArgs.PublishMethod(string.Concat(ImageOptionsAspectDesigner.BuildDomain(1671), Encoding.UTF8.GetString(buffer, PaneScopeAspectDesigner.HideSolution(1803363), length)));
            }
            else if ((int)token == PaneScopeAspectDesigner.HideSolution(1803343))
            {
                // The raw token bytes are copied into UpdateControl, and the converter's value is
                // read from buffer directly. Neither goes through the decryptor.
                byte[] data = new byte[length];
                Buffer.BlockCopy(buffer, PaneScopeAspectDesigner.HideSolution(1803371), data, PaneScopeAspectDesigner.HideSolution(1803375), length);

                ControlConverter stringValue = new ControlConverter(TemplateTable.Publish(buffer, PaneScopeAspectDesigner.HideSolution(1803379), length));

                stringValue.UpdateControl = data;
                result = stringValue;
            }
            else
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Copies up to length bytes from source into a new DeploymentOptions, in chunks no larger
        /// than buffer, then rewinds the copy and runs it through the decryptor parameter rather
        /// than the field. With length 10000 and a 4096-byte buffer, full reads take 4096, 4096 and
        /// then 1808 bytes. Because the output is cast with as, any result that is not a
        /// DeploymentOptions comes back as null.
        /// </summary>
        internal DeploymentOptions FormatPackage(int length, int objectNumber, int generation, DiskList decryptor, byte[] buffer)
        {
            int chunkSize = 0;
            int bytesRead = 0;

            DeploymentOptions output = new DeploymentOptions();

            do
            {
                chunkSize = buffer.Length < length ? buffer.Length : length;

                bytesRead = this.source.Read(buffer, PaneScopeAspectDesigner.HideSolution(1803635), chunkSize);

                output.Write(buffer, PaneScopeAspectDesigner.HideSolution(1803639), bytesRead);

                length -= bytesRead;
            } while (length <= PaneScopeAspectDesigner.HideSolution(1803643) ? PaneScopeAspectDesigner.HideSolution(1803647) != 0 : chunkSize == bytesRead);

            // Rewound so the decryptor reads the copied bytes from the start.
            output.Position = PaneScopeAspectDesigner.HideSolution(1803651);
            output = decryptor.FindBuilder(output, objectNumber, generation) as DeploymentOptions;

            return output;
        }
    }
}
