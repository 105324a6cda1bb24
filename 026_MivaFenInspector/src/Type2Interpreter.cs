/*
 * Runs a glyph's byte program from a CffFontProgram as a stack machine and feeds the resulting
 * numbers to a BuilderSerializer. BuildGlyph picks and fetches the program, then calls Execute.
 * Execute walks the bytes, pushes decoded numbers onto a StoreCollection and dispatches every
 * other byte to an operator method. Those methods take their operands from the collection and pass
 * them on to the serializer, or push results back. Subprograms re-enter Execute with the same
 * collection, the same counter and flag (passed by ref) and the same serializer, so their values
 * and side effects carry straight back into the caller.
 */
using System;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Each instance is tied to one font and keeps one scratch array across calls. Values written
    /// by one glyph's program therefore stay readable by the next glyph built with the same
    /// instance.
    /// </summary>
    class Type2Interpreter
    {
        byte[] buffer;

        /// <summary>
        /// Supplies glyph programs (SaveMenu), subprograms (ProcessImage, AllocateBookmark), index
        /// translation (GenerateBuilder.Lookup, HidePath) and the header fields that BuildGlyph
        /// reads.
        /// </summary>
        CffFontProgram font;

        /// <summary>
        /// Indexed scratch storage written by BuildBitmap and read by CloneMenuItem. It is separate
        /// from the operand StoreCollection, which BuildGlyph creates fresh for each glyph.
        /// </summary>
        double[] stack;

        // Constructor. Initializes instance variables.
        internal Type2Interpreter(
            CffFontProgram lineAvailable)
        {
            // Every later lookup of programs, subprograms and header fields goes through this
            // font, so the interpreter is only valid for the font it was built with.
            this.font = lineAvailable;
            // Both buffers have fixed sizes. BuildBitmap and CloneMenuItem check bounds against
            // stack, and these arrays persist across calls.
            this.buffer = new byte[PaneManagerContextEditor.SaveLine(82333)];
            this.stack = new double[PaneManagerContextEditor.SaveLine(82337)];
        }

        /// <summary>
        /// Gets its result in three stages. It checks or translates the glyph index, fetches the
        /// program, then runs it and adds the serializer's result to the QueueSite. Each early exit
        /// returns the QueueSite with nothing added, and so does any exception thrown while
        /// running.
        /// </summary>
        internal QueueSite BuildGlyph(
            int lineAvailable,
            BuilderSerializer managerInitialized)
        {
            QueueSite expr;
            expr = new QueueSite();

            // Chooses how the index is validated. When ClearWindow.currentCategory equals the
            // constant, a constant flag decides. Otherwise the presence of GenerateBuilder.values
            // decides whether the index goes through the lookup branch or the JoinAction range
            // check below.
            if ((int)this.font.ClearWindow.currentCategory == PaneManagerContextEditor.SaveLine(81085)
                ? PaneManagerContextEditor.SaveLine(81089) != 0
                : this.font.GenerateBuilder.values != null)
            {
                // The unsigned casts make a negative index compare as a huge number. For example,
                // -1 becomes 4294967295, so it is always above the threshold and is sent to Lookup
                // rather than slipping through as small.
                if ((uint)lineAvailable > (uint)PaneManagerContextEditor.SaveLine(81093))
                {
                    // The cast to ushort keeps only the low 16 bits, so an index beyond that range
                    // wraps before the lookup.
                    lineAvailable = this.font.GenerateBuilder.Lookup(
                                        (ushort)lineAvailable);
                    // A Lookup result equal to the sentinel constant means the index has no
                    // program, and the empty QueueSite is returned.
                    if (lineAvailable == PaneManagerContextEditor.SaveLine(81097))
                    {
                        return expr;
                    }
                }
            }
            else if ((lineAvailable < this.font.JoinAction ? 1 : 0) == PaneManagerContextEditor.SaveLine(81101))
            {
                return expr;
            }

            // SaveMenu can return null for the index. In that case the whole run is skipped and
            // the empty QueueSite is returned.
            byte[] code = this.font.SaveMenu(lineAvailable);

            if (code != null)
            {
                // This per-glyph value is handed to Execute and on to every ExitToolbar call,
                // which passes it to font.ProcessImage when resolving subprograms.
                int activeProcess = this.font.RemoveImage(lineAvailable);
                // The counter starts from a constant and is shared by ref through all nested
                // Execute calls. AttachDrive and ToggleDatabase add to it for each pair of values
                // they consume, and EditConfig and RemoveProcess read it to decide how many bytes
                // to skip.
                int keyStore = PaneManagerContextEditor.SaveLine(81105);
                // A new collection per glyph means no operands carry over from an earlier glyph.
                // Only the scratch array field persists.
                StoreCollection stack = new StoreCollection();
                // The serializer is told about the glyph before Execute makes any path calls on
                // it.
                managerInitialized.AddAssembly();
                // Anything thrown inside, including a byte read past the end of a truncated
                // program, lands in the empty catch. Because the Add at the end is never reached,
                // a failed glyph contributes nothing rather than a partial result.
                try
                {
                    Execute(code, activeProcess, stack, ref keyStore, managerInitialized);
                    // Starts from the header's childAddress. The block below may replace it with,
                    // or combine it with, the one from an UncheckAction entry.
                    ActionEventArgs parameters = this.font.ClearWindow.childAddress;
                    // UncheckAction is used only when it is non-null and holds more entries than
                    // the threshold. If it is null, a constant decides instead.
                    if (this.font.UncheckAction == null
                        ? PaneManagerContextEditor.SaveLine(81113) != 0
                        : this.font.UncheckAction.Count > PaneManagerContextEditor.SaveLine(81109))
                    {
                        AddinInfo function;
                        // A fixed constant index selects the entry. A null entry again leaves the
                        // decision to a constant.
                        function = this.font.UncheckAction[PaneManagerContextEditor.SaveLine(81117)];
                        if (function == null
                            ? PaneManagerContextEditor.SaveLine(81121) != 0
                            : function.childAddress != null)
                        {
                            // With logHeader set, a new ActionEventArgs is built from the header's
                            // value and the entry's childAddress is applied to it through
                            // DetachStore. Without logHeader, the entry's value replaces the
                            // header's outright.
                            if (this.font.ClearWindow.logHeader)
                            {
                                parameters = new ActionEventArgs(parameters);
                                parameters.DetachStore(function.childAddress);
                            }
                            else
                            {
                                parameters = function.childAddress;
                            }
                        }
                    }

                    ActionEventArgs parametersEng;
                    // SelectIcon receives a further ActionEventArgs constructed from the chosen
                    // one, rather than the instance held by the font or the entry.
                    parametersEng = new ActionEventArgs(parameters);
                    managerInitialized.SelectIcon(parametersEng);
                    // This runs only after Execute returns normally, so at most one entry is added
                    // per call.
                    expr.NavigateXmlFile.Add(managerInitialized.ResolveNetwork());
                }
                catch
                {
                    // Leave expression empty.
                }
            }
            return expr;
        }

        /// <summary>
        /// Decodes lineAvailable byte by byte. Three byte ranges become numbers on their own or
        /// with one following byte. One exact byte value reads four following bytes as a whole part
        /// plus a fraction. Every other byte selects an operator by its offset from a base
        /// constant. Operators that consume trailing bytes add to j themselves, and j then also
        /// gets the loop step. Subprogram operators call back into this method recursively with the
        /// same collection.
        /// </summary>
        private void Execute(
            byte[] lineAvailable,
            int managerInitialized,
            StoreCollection activeMessage,
            ref int lastPropStore,
            BuilderSerializer childVariable)
        {
            // The flag is shared by ref with AttachDrive, ToggleDatabase, EditConfig,
            // RemoveProcess, DisposeMethod, ExitAssistant and EditSymbol. When it is false, their
            // leading-value test is fixed by a constant. When it is true, the test depends on the
            // remainder of ReplaceComponent. Each one that takes the extra value reassigns the
            // flag from a constant.
            bool worker = PaneManagerContextEditor.SaveLine(81125) != 0;
            int symbol = PaneManagerContextEditor.SaveLine(81129);
            double buff = PaneManagerContextEditor.AttachDrive(81133);
            // j is advanced by a constant step every iteration. Branches that read trailing bytes
            // add their own increments on top, so the next iteration starts after those bytes.
            for (int j = PaneManagerContextEditor.SaveLine(81141); j < lineAvailable.Length;
                j += PaneManagerContextEditor.SaveLine(81305))
            {
                // Reading lineAvailable[j + k] for an operand can run past the end of a truncated
                // buffer. The resulting exception is caught by BuildGlyph.
                symbol = lineAvailable[j];
                // Each range test has the same shape. Below the lower bound a constant decides the
                // outcome. At or above it, the result of symbol > upper is turned into 1 or 0 and
                // compared with a constant.
                if (symbol < PaneManagerContextEditor.SaveLine(81145)
                    ? PaneManagerContextEditor.SaveLine(81157) != 0
                    : (symbol > PaneManagerContextEditor.SaveLine(81149) ? 1 : 0) == PaneManagerContextEditor.SaveLine(81153))
                {
                    // The number is the byte minus a constant, so each byte in this range stands
                    // for exactly one value. For example, a byte ten above the constant pushes 10.
                    buff = symbol - PaneManagerContextEditor.SaveLine(81161);
                    activeMessage.AttachDrive(buff);
                }
                else if (symbol < PaneManagerContextEditor.SaveLine(81165)
                        ? PaneManagerContextEditor.SaveLine(81177) != 0
                        : (symbol > PaneManagerContextEditor.SaveLine(81169) ? 1 : 0) == PaneManagerContextEditor.SaveLine(81173))
                {
                    // Positive two-byte form. The distance of symbol from a base is scaled by a
                    // constant, then the next byte and an offset are added. A symbol one above the
                    // base with next byte 5 gives scale + 5 + offset.
                    int temp = lineAvailable[j + PaneManagerContextEditor.SaveLine(81181)];
                    buff = (symbol - PaneManagerContextEditor.SaveLine(81185)) * PaneManagerContextEditor.SaveLine(81189) +
                            temp + PaneManagerContextEditor.SaveLine(81193);
                    activeMessage.AttachDrive(buff);
                    // Skips the extra byte just consumed so it is not treated as an operator.
                    j += PaneManagerContextEditor.SaveLine(81197);
                }
                else if (symbol < PaneManagerContextEditor.SaveLine(81201)
                        ? PaneManagerContextEditor.SaveLine(81213) != 0
                        : (symbol > PaneManagerContextEditor.SaveLine(81205) ? 1 : 0) == PaneManagerContextEditor.SaveLine(81209))
                {
                    int temp = lineAvailable[j + PaneManagerContextEditor.SaveLine(81217)];
                    // Negative mirror of the previous branch. The same arithmetic is negated, and
                    // the next byte and the offset are subtracted, so larger bytes give more
                    // negative numbers.
                    buff = -(symbol - PaneManagerContextEditor.SaveLine(81221)) * PaneManagerContextEditor.SaveLine(81225) -
                            temp - PaneManagerContextEditor.SaveLine(81229);
                    activeMessage.AttachDrive(buff);
                    j += PaneManagerContextEditor.SaveLine(81233);
                }
                else
                {
                    // Operators are chosen by the byte's offset from a base constant. The case
                    // labels below are those offsets, not raw byte values.
                    switch (symbol - PaneManagerContextEditor.SaveLine(81237))
                    {
                        default:
                            // Any offset without a case falls here. Only the one exact byte value
                            // is decoded; other unmatched bytes are ignored apart from the loop
                            // step.
                            if (symbol == PaneManagerContextEditor.SaveLine(81241))
                            {
                                // The whole part is two bytes combined by shift and add. The cast
                                // to short makes it negative when the high bit of the combined
                                // value is set.
                                int l = (short)((lineAvailable[j +
                                        PaneManagerContextEditor.SaveLine(81245)] << PaneManagerContextEditor.SaveLine(81249)) +
                                        lineAvailable[j + PaneManagerContextEditor.SaveLine(81253)]);
                                // The fractional part has no short cast, so it stays non-negative
                                // and can only move the result upward from l.
                                int m = (lineAvailable[j +
                                        PaneManagerContextEditor.SaveLine(81257)] << PaneManagerContextEditor.SaveLine(81261)) +
                                        lineAvailable[j + PaneManagerContextEditor.SaveLine(81265)];
                                // m is divided by a constant obtained through ReplaceComponent, a
                                // different accessor from SaveLine, so this adds a fraction rather
                                // than a whole number.
                                buff = l + m / PaneManagerContextEditor.ReplaceComponent(81269);
                                activeMessage.AttachDrive(buff);
                                // Skips the four bytes just consumed.
                                j += PaneManagerContextEditor.SaveLine(81273);
                            }
                            break;
                        case 27:
                            // Reads the next two bytes as a signed 16-bit number. The short cast
                            // sign-extends values whose high bit is set.
                            buff = (short)((lineAvailable[j +
                                    PaneManagerContextEditor.SaveLine(81277)] << PaneManagerContextEditor.SaveLine(81281)) +
                                    lineAvailable[j + PaneManagerContextEditor.SaveLine(81285)]);
                            activeMessage.AttachDrive(buff);
                            j += PaneManagerContextEditor.SaveLine(81289);
                            break;
                        // Offsets 0 and 17 both go to AttachDrive, and offsets 2 and 22 both go to
                        // ToggleDatabase. The paired offsets behave identically here.
                        case 0:
                            AttachDrive(activeMessage, ref lastPropStore, ref worker);
                            break;
                        case 2:
                            ToggleDatabase(activeMessage, ref lastPropStore, ref worker);
                            break;
                        case 3:
                            EditSymbol(activeMessage, childVariable, ref worker);
                            break;
                        case 4:
                            AttachNetwork(activeMessage, childVariable);
                            break;
                        case 5:
                            ReduceDialog(activeMessage, childVariable);
                            break;
                        case 6:
                            JoinEmulator(activeMessage, childVariable);
                            break;
                        case 7:
                            CopyLine(activeMessage, childVariable);
                            break;
                        case 9:
                            // Calls a subprogram found through the per-glyph value. It shares the
                            // collection, counter and serializer, so its effects continue this
                            // program.
                            ExitToolbar(managerInitialized, activeMessage, ref lastPropStore, childVariable);
                            break;
                        // Offsets 1, 8, 10, 12, 14, 15 and 16 are accepted without any effect.
                        // Only the loop step moves past them.
                        case 10:
                            break;
                        case 1:
                        case 8:
                        case 12:
                        case 14:
                        case 15:
                        case 16:
                            break;
                        case 11:
                            // The byte after this one selects the operator within a second table,
                            // again by its offset from a base constant.
                            byte b = lineAvailable[j + PaneManagerContextEditor.SaveLine(81293)];
                            switch (b - PaneManagerContextEditor.SaveLine(81297))
                            {
                                case 0:
                                    FreeView(activeMessage);
                                    break;
                                case 1:
                                    RemoveGroup(activeMessage);
                                    break;
                                case 2:
                                    ShowConnection(activeMessage);
                                    break;
                                case 6:
                                    DetachRegistry(activeMessage);
                                    break;
                                case 7:
                                    ResolveNetwork(activeMessage);
                                    break;
                                case 8:
                                    ViewVector(activeMessage);
                                    break;
                                case 9:
                                    LoadReference(activeMessage);
                                    break;
                                case 11:
                                    QuoteComponent(activeMessage);
                                    break;
                                case 12:
                                    SelectProcess(activeMessage);
                                    break;
                                case 15:
                                    ResolveImage(activeMessage);
                                    break;
                                case 17:
                                    BuildBitmap(activeMessage);
                                    break;
                                case 18:
                                    CloneMenuItem(activeMessage);
                                    break;
                                case 19:
                                    DetachVector(activeMessage);
                                    break;
                                case 20:
                                    ChangeDomain(activeMessage);
                                    break;
                                case 21:
                                    CleanComponent(activeMessage);
                                    break;
                                case 23:
                                    ClearResource(activeMessage);
                                    break;
                                case 24:
                                    AttachCommand(activeMessage);
                                    break;
                                case 25:
                                    SelectIcon(activeMessage);
                                    break;
                                case 26:
                                    SaveDevice(activeMessage);
                                    break;
                                case 27:
                                    ExtractStub(activeMessage);
                                    break;
                                case 31:
                                    AddAssembly(activeMessage, childVariable);
                                    break;
                                case 32:
                                    DisableAssistant(activeMessage, childVariable);
                                    break;
                                case 33:
                                    DisposeGroup(activeMessage, childVariable);
                                    break;
                                case 34:
                                    CopyMethod(activeMessage, childVariable);
                                    break;
                            }
                            // The second byte is always skipped here, whether or not its offset
                            // matched a case, so an unknown sub-operator does not derail decoding.
                            j += PaneManagerContextEditor.SaveLine(81301);
                            break;
                        case 13:
                            // Runs two subprograms chosen from stack values; see SaveAspect.
                            SaveAspect(managerInitialized, activeMessage, ref lastPropStore, childVariable);
                            break;
                        case 17:
                            AttachDrive(activeMessage, ref lastPropStore, ref worker);
                            break;
                        case 18:
                            // EditConfig returns how many further bytes belong to this operator.
                            // Adding the result to j skips them, and their count depends on the
                            // counter accumulated so far.
                            j += EditConfig(activeMessage, ref lastPropStore, ref worker);
                            break;
                        case 19:
                            // Same as offset 18; RemoveProcess computes the number of bytes to
                            // skip in the same way.
                            j += RemoveProcess(activeMessage, ref lastPropStore, ref worker);
                            break;
                        case 20:
                            // DisposeMethod, ExitAssistant and EditSymbol each make a single
                            // two-argument FreeView call, possibly after taking one leading value
                            // under the shared flag.
                            DisposeMethod(activeMessage, childVariable, ref worker);
                            break;
                        case 21:
                            ExitAssistant(activeMessage, childVariable, ref worker);
                            break;
                        case 22:
                            ToggleDatabase(activeMessage, ref lastPropStore, ref worker);
                            break;
                        case 23:
                            ReplaceTextFile(activeMessage, childVariable);
                            break;
                        case 24:
                            HidePartition(activeMessage, childVariable);
                            break;
                        case 25:
                            DetachStore(activeMessage, childVariable);
                            break;
                        case 26:
                            PublishReference(activeMessage, childVariable);
                            break;
                        case 28:
                            // Like offset 9, but the subprogram is found through
                            // font.AllocateBookmark, which is not given the per-glyph value.
                            EditBuilder(managerInitialized, activeMessage, ref lastPropStore, childVariable);
                            break;
                        case 29:
                            ProcessMenu(activeMessage, childVariable);
                            break;
                        case 30:
                            SelectMenuItem(activeMessage, childVariable);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Optionally takes one leading value, depending on the flag. It then takes values two at a
        /// time while ReplaceComponent exceeds a constant, adding a constant to the counter for
        /// each pair. The taken values are discarded; only the count is kept. For example, three
        /// passes add three times the constant.
        /// </summary>
        private void AttachDrive(StoreCollection lineAvailable,
            ref int managerInitialized, ref bool activeMessage)
        {
            if (!activeMessage
                ? PaneManagerContextEditor.SaveLine(81317) != 0
                : lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81309) ==
                PaneManagerContextEditor.SaveLine(81313))
            {
                lineAvailable.RemoveProcess();
                activeMessage = PaneManagerContextEditor.SaveLine(81321) != 0;
            }
            while (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81329))
            {
                managerInitialized = managerInitialized + PaneManagerContextEditor.SaveLine(81325);
                double temp = lineAvailable.EditConfig();
                double temp1 = lineAvailable.EditConfig();
            }
        }

        /// <summary>
        /// Same procedure as AttachDrive and shared by two opcode offsets. EditConfig and
        /// RemoveProcess also call it to account for values still pending before they compute a
        /// byte count.
        /// </summary>
        private void ToggleDatabase(StoreCollection lineAvailable,
             ref int managerInitialized, ref bool activeMessage)
        {
            if (!activeMessage
                ? PaneManagerContextEditor.SaveLine(81341) != 0
                : lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81333) ==
                PaneManagerContextEditor.SaveLine(81337))
            {
                double userFriendlyName = lineAvailable.RemoveProcess();
                activeMessage = PaneManagerContextEditor.SaveLine(81345) != 0;
            }
            while (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81353))
            {
                managerInitialized = managerInitialized + PaneManagerContextEditor.SaveLine(81349);
                double temp = lineAvailable.EditConfig();
                double userFriendlyName = lineAvailable.EditConfig();
            }
        }

        /// <summary>
        /// Accounts for any pending values first, then derives the byte count from the counter.
        /// When the counter is above a bound, the count is (counter − a) / b + c using integer
        /// division, which rounds toward zero. A counter of a + 2b therefore gives 2 + c. Otherwise
        /// the starting constant is returned.
        /// </summary>
        private int EditConfig(StoreCollection lineAvailable,
            ref int managerInitialized, ref bool activeMessage)
        {
            int step = PaneManagerContextEditor.SaveLine(81357);
            if (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81361))
            {
                ToggleDatabase(lineAvailable, ref managerInitialized, ref activeMessage);
            }
            if (managerInitialized > PaneManagerContextEditor.SaveLine(81365))
            {
                step = (managerInitialized - PaneManagerContextEditor.SaveLine(81369)) / PaneManagerContextEditor.SaveLine(81373) +
                        PaneManagerContextEditor.SaveLine(81377);
            }
            // DisposeMethod runs at the end of this and most path operators. It is called after
            // the counter has been read, so the step reflects all values counted.
            lineAvailable.DisposeMethod();
            return step;
        }

        /// <summary>
        /// Identical in procedure to EditConfig. The two opcode offsets that reach them share one
        /// byte-count rule.
        /// </summary>
        private int RemoveProcess(StoreCollection lineAvailable,
             ref int managerInitialized, ref bool activeMessage)
        {
            int step = PaneManagerContextEditor.SaveLine(81381);
            if (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81385))
            {
                ToggleDatabase(lineAvailable, ref managerInitialized, ref activeMessage);
            }
            if (managerInitialized > PaneManagerContextEditor.SaveLine(81389))
            {
                step = (managerInitialized - PaneManagerContextEditor.SaveLine(81393)) / PaneManagerContextEditor.SaveLine(81397) +
                        PaneManagerContextEditor.SaveLine(81401);
            }
            lineAvailable.DisposeMethod();
            return step;
        }

        /// <summary>
        /// May take one leading value under the flag. It then takes two values and passes them to
        /// FreeView in the order taken.
        /// </summary>
        private void DisposeMethod(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized, ref bool activeMessage)
        {
            if (!activeMessage
                ? PaneManagerContextEditor.SaveLine(81413) != 0
                : lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81405) ==
                PaneManagerContextEditor.SaveLine(81409))
            {
                double temp = lineAvailable.RemoveProcess();
                activeMessage = PaneManagerContextEditor.SaveLine(81417) != 0;
            }
            double temp1 = lineAvailable.RemoveProcess();
            double val = lineAvailable.RemoveProcess();
            managerInitialized.FreeView(temp1, val);
            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Takes one value (plus an optional leading value) and passes it as FreeView's first
        /// argument, with a constant as the second.
        /// </summary>
        private void ExitAssistant(StoreCollection lineAvailable,
             BuilderSerializer managerInitialized, ref bool activeMessage)
        {
            if (!activeMessage
                ? PaneManagerContextEditor.SaveLine(81429) != 0
                : lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81421) ==
                PaneManagerContextEditor.SaveLine(81425))
            {
                lineAvailable.RemoveProcess();
                activeMessage = PaneManagerContextEditor.SaveLine(81433) != 0;
            }
            double temp1 = lineAvailable.RemoveProcess();
            managerInitialized.FreeView(temp1, PaneManagerContextEditor.AttachDrive(81437));
            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Mirror of ExitAssistant: the constant fills FreeView's first argument and the taken
        /// value its second.
        /// </summary>
        private void EditSymbol(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized, ref bool activeMessage)
        {
            if (!activeMessage
                ? PaneManagerContextEditor.SaveLine(81453) != 0
                : lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81445) ==
                PaneManagerContextEditor.SaveLine(81449))
            {
                double temp = lineAvailable.RemoveProcess();
                activeMessage = PaneManagerContextEditor.SaveLine(81457) != 0;
            }
            double val = lineAvailable.RemoveProcess();
            managerInitialized.FreeView(PaneManagerContextEditor.AttachDrive(81461), val);
            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Passes values in pairs to ShowConnection for as long as the count test holds. Each pair
        /// keeps its taken order.
        /// </summary>
        private void AttachNetwork(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81469) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(81473))
            {
                double expr = lineAvailable.RemoveProcess();
                double left = lineAvailable.RemoveProcess();
                managerInitialized.ShowConnection(expr, left);
            }
            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// The parity of ReplaceComponent decides the pattern. In the matching case, one value goes
        /// first in its own call with a constant second. After that, each pair alternates: the
        /// first value goes second with a constant first, and the next value goes first with a
        /// constant second. The other case starts with the value-first call inside the loop.
        /// </summary>
        private void ReduceDialog(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            if (lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81477) ==
                PaneManagerContextEditor.SaveLine(81481))
            {
                double left = lineAvailable.RemoveProcess();
                managerInitialized.ShowConnection(left, PaneManagerContextEditor.AttachDrive(81485));

                while (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81509))
                {
                    double expr = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(PaneManagerContextEditor.AttachDrive(81493), expr);

                    left = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(left, PaneManagerContextEditor.AttachDrive(81501));
                }
            }
            else
            {
                while (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81529))
                {
                    double expr = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(expr, PaneManagerContextEditor.AttachDrive(81513));

                    double left = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(PaneManagerContextEditor.AttachDrive(81521), left);
                }
            }
        }

        /// <summary>
        /// Mirror image of ReduceDialog: in each call the constant and the taken value swap
        /// positions.
        /// </summary>
        private void JoinEmulator(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            if (lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81533) ==
                PaneManagerContextEditor.SaveLine(81537))
            {
                double left = lineAvailable.RemoveProcess();
                managerInitialized.ShowConnection(PaneManagerContextEditor.AttachDrive(81541), left);

                while (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81565))
                {
                    double expr = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(expr, PaneManagerContextEditor.AttachDrive(81549));

                    left = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(PaneManagerContextEditor.AttachDrive(81557), left);
                }
            }
            else
            {
                while (lineAvailable.ReplaceComponent > PaneManagerContextEditor.SaveLine(81585))
                {
                    double expr = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(PaneManagerContextEditor.AttachDrive(81569), expr);

                    double left = lineAvailable.RemoveProcess();
                    managerInitialized.ShowConnection(left, PaneManagerContextEditor.AttachDrive(81577));
                }
            }
        }

        /// <summary>
        /// Consumes values six at a time, each group making one CloneMenuItem call in taken order,
        /// until the count test fails.
        /// </summary>
        private void CopyLine(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81589) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(81593))
            {
                double vec = lineAvailable.RemoveProcess();
                double expr = lineAvailable.RemoveProcess();
                double lastOffset = lineAvailable.RemoveProcess();
                double indexAspects = lineAvailable.RemoveProcess();
                double z = lineAvailable.RemoveProcess();
                double val = lineAvailable.RemoveProcess();
                managerInitialized.CloneMenuItem(vec, expr, lastOffset, indexAspects, z, val);
            }

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Makes six-value CloneMenuItem calls while the count test holds. The two values left
        /// afterwards go to ShowConnection, so this operator expects 6n + 2 values.
        /// </summary>
        private void ReplaceTextFile(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double vec, expr, lastOffset, indexAspects,
                z, val;

            while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81597) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(81601))
            {
                vec = lineAvailable.RemoveProcess();
                expr = lineAvailable.RemoveProcess();
                lastOffset = lineAvailable.RemoveProcess();
                indexAspects = lineAvailable.RemoveProcess();
                z = lineAvailable.RemoveProcess();
                val = lineAvailable.RemoveProcess();
                managerInitialized.CloneMenuItem(vec, expr, lastOffset, indexAspects, z, val);
            }

            double max = lineAvailable.RemoveProcess();
            double min = lineAvailable.RemoveProcess();
            managerInitialized.ShowConnection(max, min);
            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Reverse layout of ReplaceTextFile: two-value ShowConnection calls come first, then one
        /// final six-value CloneMenuItem call, so it expects 2n + 6 values.
        /// </summary>
        private void HidePartition(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double expr, left;
            while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81605) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(81609))
            {
                expr = lineAvailable.RemoveProcess();
                left = lineAvailable.RemoveProcess();
                managerInitialized.ShowConnection(expr, left);
            }

            double vec = lineAvailable.RemoveProcess();
            double expr1 = lineAvailable.RemoveProcess();
            double first = lineAvailable.RemoveProcess();
            double last = lineAvailable.RemoveProcess();
            double indexAspects = lineAvailable.RemoveProcess();
            double val = lineAvailable.RemoveProcess();
            managerInitialized.CloneMenuItem(vec, expr1, first, last, indexAspects, val);
            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// An optional leading value, present when the parity test holds, fills the first argument
        /// of only the first call. Each call then takes four values, with constants in the first
        /// and fifth slots. For example, with nine values the first goes to the first call and two
        /// four-value groups follow.
        /// </summary>
        private void DetachStore(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double first = PaneManagerContextEditor.AttachDrive(81613);
            if (lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81621) ==
                PaneManagerContextEditor.SaveLine(81625))
            {
                first = lineAvailable.RemoveProcess();
            }

            double expr, left, last, val;
            while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81645) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(81649))
            {
                expr = lineAvailable.RemoveProcess();
                left = lineAvailable.RemoveProcess();
                last = lineAvailable.RemoveProcess();
                val = lineAvailable.RemoveProcess();
                managerInitialized.CloneMenuItem(first, expr, left, last,
                            PaneManagerContextEditor.AttachDrive(81629), val);
                first = PaneManagerContextEditor.AttachDrive(81637);
            }

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Same structure as DetachStore. The optional leading value goes into the second argument
        /// instead, and constants fill the second and sixth slots after the first call.
        /// </summary>
        private void PublishReference(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double first = PaneManagerContextEditor.AttachDrive(81653);
            if (lineAvailable.ReplaceComponent % PaneManagerContextEditor.SaveLine(81661) ==
                PaneManagerContextEditor.SaveLine(81665))
            {
                first = lineAvailable.RemoveProcess();
            }

            double expr, left, last, val;
            while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81685) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(81689))
            {
                expr = lineAvailable.RemoveProcess();
                left = lineAvailable.RemoveProcess();
                last = lineAvailable.RemoveProcess();
                val = lineAvailable.RemoveProcess();
                managerInitialized.CloneMenuItem(expr, first, left, last,
                            val, PaneManagerContextEditor.AttachDrive(81669));
                first = PaneManagerContextEditor.AttachDrive(81677);
            }

            lineAvailable.DisposeMethod();
        }

        private void ProcessMenu(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            // The count at entry decides which of two call shapes comes first. After that the
            // shapes alternate, two calls per loop pass.
            int type = lineAvailable.ReplaceComponent;
            // The first test uses an offset from the count and the second uses the count directly.
            // Where the modulo is zero, a constant decides the outcome. The offsets and moduli
            // come from constants.
            if ((type - PaneManagerContextEditor.SaveLine(81693)) % PaneManagerContextEditor.SaveLine(81697) == 0
                ? PaneManagerContextEditor.SaveLine(81713) != 0
                : (type - PaneManagerContextEditor.SaveLine(81701)) % PaneManagerContextEditor.SaveLine(81705) ==
                PaneManagerContextEditor.SaveLine(81709))
            {
                double lastOffset = PaneManagerContextEditor.AttachDrive(81717);
                if (type == PaneManagerContextEditor.SaveLine(81725))
                {
                    // When the count equals this constant exactly, one extra value is present. It
                    // is taken with EditConfig and becomes the last argument of the first call.
                    lastOffset = lineAvailable.EditConfig();
                }
                managerInitialized.CloneMenuItem(PaneManagerContextEditor.AttachDrive(81729),
                            lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                            lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(), lastOffset);

                while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81773) ? 1 : 0) ==
                    PaneManagerContextEditor.SaveLine(81777))
                {
                    managerInitialized.CloneMenuItem(lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81737),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81745), lineAvailable.RemoveProcess());
                    // When exactly the constant number of values remains, the leftover one is
                    // taken to fill the last slot of the second call. Otherwise a constant fills
                    // it.
                    lastOffset = lineAvailable.ReplaceComponent == PaneManagerContextEditor.SaveLine(81753) ? lineAvailable.EditConfig() : PaneManagerContextEditor.AttachDrive(81757);
                    managerInitialized.CloneMenuItem(PaneManagerContextEditor.AttachDrive(81765),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(), lastOffset);
                }
            }
            else if (type % PaneManagerContextEditor.SaveLine(81781) == 0
                    ? PaneManagerContextEditor.SaveLine(81793) != 0
                    : type % PaneManagerContextEditor.SaveLine(81785) == PaneManagerContextEditor.SaveLine(81789))
            {
                // Here the loop starts with the shape whose first argument is a constant, the
                // opposite of the branch above.
                while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81833) ? 1 : 0) ==
                    PaneManagerContextEditor.SaveLine(81837))
                {
                    managerInitialized.CloneMenuItem(PaneManagerContextEditor.AttachDrive(81797),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(), PaneManagerContextEditor.AttachDrive(81805));
                    double lastOffset = lineAvailable.ReplaceComponent == PaneManagerContextEditor.SaveLine(81813) ? lineAvailable.EditConfig() : PaneManagerContextEditor.AttachDrive(81817);
                    managerInitialized.CloneMenuItem(lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81825),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                lastOffset, lineAvailable.RemoveProcess());
                }
            }

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Mirror of ProcessMenu: the position of constants within each call shape is swapped, and
        /// the optional extra values land in the fifth rather than the sixth argument.
        /// </summary>
        private void SelectMenuItem(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            int type = lineAvailable.ReplaceComponent;
            if ((type - PaneManagerContextEditor.SaveLine(81841)) % PaneManagerContextEditor.SaveLine(81845) == 0
                    ? PaneManagerContextEditor.SaveLine(81861) != 0
                    : (type - PaneManagerContextEditor.SaveLine(81849)) % PaneManagerContextEditor.SaveLine(81853) ==
                    PaneManagerContextEditor.SaveLine(81857))
            {
                double lastOffset = PaneManagerContextEditor.AttachDrive(81865);
                if (type == PaneManagerContextEditor.SaveLine(81873))
                {
                    lastOffset = lineAvailable.EditConfig();
                }

                managerInitialized.CloneMenuItem(lineAvailable.RemoveProcess(), PaneManagerContextEditor.AttachDrive(81877),
                            lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                            lastOffset, lineAvailable.RemoveProcess());

                while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81921) ? 1 : 0) ==
                    PaneManagerContextEditor.SaveLine(81925))
                {
                    managerInitialized.CloneMenuItem(PaneManagerContextEditor.AttachDrive(81885),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81893));
                    lastOffset = lineAvailable.ReplaceComponent == PaneManagerContextEditor.SaveLine(81901) ? lineAvailable.EditConfig() : PaneManagerContextEditor.AttachDrive(81905);
                    managerInitialized.CloneMenuItem(lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81913), 
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                lastOffset, lineAvailable.RemoveProcess());
                }
            }
            else if (type % PaneManagerContextEditor.SaveLine(81929) == 0
                     ? PaneManagerContextEditor.SaveLine(81941) != 0
                     : type % PaneManagerContextEditor.SaveLine(81933) == PaneManagerContextEditor.SaveLine(81937))
            {
                while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(81981) ? 1 : 0) ==
                    PaneManagerContextEditor.SaveLine(81985))
                {
                    managerInitialized.CloneMenuItem(lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81945), 
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                PaneManagerContextEditor.AttachDrive(81953), lineAvailable.RemoveProcess());
                    double lastOffset = lineAvailable.ReplaceComponent == PaneManagerContextEditor.SaveLine(81961) ? lineAvailable.EditConfig() : PaneManagerContextEditor.AttachDrive(81965);
                    managerInitialized.CloneMenuItem(PaneManagerContextEditor.AttachDrive(81973),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(),
                                lineAvailable.RemoveProcess(), lineAvailable.RemoveProcess(), lastOffset);
                }
            }

            lineAvailable.DisposeMethod();
        }

        private void DisableAssistant(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            // Takes twelve values and makes two six-value calls in taken order. Unlike CopyLine,
            // the count is not checked before taking.
            double expr, left, first, last, indexAspects, val;
            // First
            expr = lineAvailable.RemoveProcess();
            left = lineAvailable.RemoveProcess();
            first = lineAvailable.RemoveProcess();
            last = lineAvailable.RemoveProcess();
            indexAspects = lineAvailable.RemoveProcess();
            val = lineAvailable.RemoveProcess();
            managerInitialized.CloneMenuItem(expr, left, first, last, indexAspects, val);

            // Second
            expr = lineAvailable.RemoveProcess();
            left = lineAvailable.RemoveProcess();
            first = lineAvailable.RemoveProcess();
            last = lineAvailable.RemoveProcess();
            indexAspects = lineAvailable.RemoveProcess();
            val = lineAvailable.RemoveProcess();
            managerInitialized.CloneMenuItem(expr, left, first, last, indexAspects, val);

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Takes seven values and spreads them over two calls, filling the other positions with
        /// constants; the second curve's y offset is the negated third value, so the flex ends at
        /// its starting height.
        /// </summary>
        private void AddAssembly(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double expr, first,
                val, z, first1, last, indexAspects;

            expr = lineAvailable.RemoveProcess();
            first = lineAvailable.RemoveProcess();
            val = lineAvailable.RemoveProcess();
            z = lineAvailable.RemoveProcess();
            first1 = lineAvailable.RemoveProcess();
            last = lineAvailable.RemoveProcess();
            indexAspects = lineAvailable.RemoveProcess();

            managerInitialized.CloneMenuItem(expr, PaneManagerContextEditor.AttachDrive(81989), first, val, z,
                        PaneManagerContextEditor.AttachDrive(81997));
            // All seven values are taken before either call. Changing the order of the
            // RemoveProcess calls would change which value lands in which slot.
            managerInitialized.CloneMenuItem(first1, PaneManagerContextEditor.AttachDrive(82005),
                        last, -val, indexAspects, PaneManagerContextEditor.AttachDrive(82021));

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Takes ten values for two six-argument calls. An eleventh value, e, fills one of the last
        /// two slots of the second call, and the other slot keeps a constant.
        /// </summary>
        private void CopyMethod(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double expr, left, first, last, indexAspects,
                val, z, first1, b, c;

            expr = lineAvailable.RemoveProcess();
            left = lineAvailable.RemoveProcess();
            first = lineAvailable.RemoveProcess();
            last = lineAvailable.RemoveProcess();
            indexAspects = lineAvailable.RemoveProcess();
            val = lineAvailable.RemoveProcess();

            z = lineAvailable.RemoveProcess();
            first1 = lineAvailable.RemoveProcess();
            b = lineAvailable.RemoveProcess();
            c = lineAvailable.RemoveProcess();

            // The two sums add alternate values, one sum from each pair. Whichever sum has the
            // larger absolute value decides which slot gets e. For example, sums 40 and −10 give
            // |40| > |−10|, so e becomes newFirst. Equal magnitudes send e to newLeast.
            double scoreFirst = expr + first + indexAspects + z + b;
            double scoreLeast = left + last + val + first1 + c;

            double e = lineAvailable.RemoveProcess();
            double newFirst = PaneManagerContextEditor.AttachDrive(82029), newLeast = PaneManagerContextEditor.AttachDrive(82037);
            if (System.Math.Abs(scoreFirst) > System.Math.Abs(scoreLeast))
                newFirst = e;
            else
                newLeast = e;

            managerInitialized.CloneMenuItem(expr, left, first, last, indexAspects, val);

            managerInitialized.CloneMenuItem(z, first1, b, c, newFirst, newLeast);

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// Takes nine values and fills the rest of the two calls with constants, except the last y
        /// offset, which cancels the other y offsets so the flex ends at its starting height.
        /// </summary>
        private void DisposeGroup(StoreCollection lineAvailable,
            BuilderSerializer managerInitialized)
        {
            double expr, left, first, last, indexAspects,
                val, c, first1, last1;

            expr = lineAvailable.RemoveProcess();
            left = lineAvailable.RemoveProcess();
            first = lineAvailable.RemoveProcess();
            last = lineAvailable.RemoveProcess();
            indexAspects = lineAvailable.RemoveProcess();
            val = lineAvailable.RemoveProcess();
            c = lineAvailable.RemoveProcess();
            first1 = lineAvailable.RemoveProcess();
            last1 = lineAvailable.RemoveProcess();

            managerInitialized.CloneMenuItem(expr, left, first, last, indexAspects, PaneManagerContextEditor.AttachDrive(82045));
            // With left 10, last 5 and first1 −3, the final argument is −12, so those three plus
            // it sum to zero.
            managerInitialized.CloneMenuItem(val, PaneManagerContextEditor.AttachDrive(82053),
                        c, first1, last1, -(left + last + first1));

            lineAvailable.DisposeMethod();
        }

        /// <summary>
        /// OrderComponent fetches two programs and two numbers from the collection. If the first
        /// program is non-null, both run only when the second is also non-null; if it is null, a
        /// constant decides. The second program (subexpr1) runs first, then ExitToolbar receives
        /// the two numbers, then the counter is reset, then the first program runs.
        /// </summary>
        private void SaveAspect(int lineAvailable,
            StoreCollection managerInitialized, ref int activeMessage,
            BuilderSerializer lastPropStore)
        {
            byte[] subexpr, subexpr1;
            double step, step1;

            OrderComponent(managerInitialized, out subexpr, out subexpr1, out step, out step1);

            if (subexpr == null
                ? PaneManagerContextEditor.SaveLine(82069) != 0
                : subexpr1 != null)
            {
                Execute(subexpr1, lineAvailable, managerInitialized,
                                    ref activeMessage, lastPropStore);
                lastPropStore.ExitToolbar(step, step1);
                // Resetting the counter between the two runs keeps pairs counted by the first run
                // out of the second run's byte-count calculation.
                activeMessage = PaneManagerContextEditor.SaveLine(82073);

                Execute(subexpr, lineAvailable, managerInitialized,
                                    ref activeMessage, lastPropStore);
            }
        }

        /// <summary>
        /// Produces nulls and constants unless the count test holds. In that case it discards
        /// values until the count test fails, then takes four. The first two become the numeric
        /// outputs. The next two, cast to int, are each translated by HidePath and fetched with
        /// SaveMenu; the value taken fourth becomes the first program output.
        /// </summary>
        private void OrderComponent(StoreCollection lineAvailable,
            out byte[] managerInitialized, out byte[] activeMessage, out double lastPropStore, out double childVariable)
        {
            int index = PaneManagerContextEditor.SaveLine(82077);
            int code1 = PaneManagerContextEditor.SaveLine(82081);
            // Initialising the outputs up front lets SaveAspect rely on a null check when the
            // count test fails.
            managerInitialized = activeMessage = null;
            lastPropStore = childVariable = PaneManagerContextEditor.AttachDrive(82085);

            if ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(82093) ? 1 : 0) ==
                PaneManagerContextEditor.SaveLine(82097))
            {
                while ((lineAvailable.ReplaceComponent < PaneManagerContextEditor.SaveLine(82101) ? 1 : 0) ==
                    PaneManagerContextEditor.SaveLine(82105))
                {
                    double code2 = lineAvailable.RemoveProcess();
                }

                lastPropStore = lineAvailable.RemoveProcess();
                childVariable = lineAvailable.RemoveProcess();
                // The casts truncate toward zero, so 3.7 selects index 3 before HidePath is
                // applied.
                code1 = (int)lineAvailable.RemoveProcess();
                index = (int)lineAvailable.RemoveProcess();

                index = this.font.HidePath(index);
                managerInitialized = this.font.SaveMenu(index);

                code1 = this.font.HidePath(code1);
                activeMessage = this.font.SaveMenu(code1);
            }
        }

        /// <summary>
        /// Takes the subprogram index with EditConfig and resolves it through ProcessImage together
        /// with the per-glyph value. A null result runs nothing, and the index value has still been
        /// consumed.
        /// </summary>
        private void ExitToolbar(int lineAvailable,
             StoreCollection managerInitialized, ref int activeMessage,
             BuilderSerializer lastPropStore)
        {
            int offs = (int)managerInitialized.EditConfig();
            byte[] subexpr = this.font.ProcessImage(lineAvailable, offs,
                             PaneManagerContextEditor.SaveLine(82109) != 0);
            if (subexpr != null)
            {
                Execute(subexpr, lineAvailable, managerInitialized,
                                ref activeMessage, lastPropStore);
            }
        }

        private void EditBuilder(int lineAvailable,
            StoreCollection managerInitialized, ref int activeMessage,
            BuilderSerializer lastPropStore)
        {
            // Same flow as ExitToolbar, but the lookup goes through AllocateBookmark and does not
            // use the per-glyph value.
            int offs = (int)managerInitialized.EditConfig();
            byte[] subexpr = this.font.AllocateBookmark(offs,
                                    PaneManagerContextEditor.SaveLine(82113) != 0);
            if (subexpr != null)
            {
                Execute(subexpr, lineAvailable, managerInitialized,
                                ref activeMessage, lastPropStore);
            }
        }

        /// <summary>
        /// Takes two values and pushes one of two constants. When expr equals its constant, a
        /// constant decides. Otherwise the outcome is whether val equals its constant, compared
        /// with a constant.
        /// </summary>
        private void FreeView(StoreCollection lineAvailable)
        {
            double val = lineAvailable.EditConfig();
            double expr = lineAvailable.EditConfig();
            if (expr == PaneManagerContextEditor.AttachDrive(82117)
                ? PaneManagerContextEditor.SaveLine(82137) != 0
                : (val == PaneManagerContextEditor.AttachDrive(82125) ? 1 : 0) == PaneManagerContextEditor.SaveLine(82133))
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82141));
            }
            else
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82149));
            }
        }

        /// <summary>
        /// Same shape as FreeView, but the first test is expr != constant, so the branch roles flip
        /// for the expr comparison.
        /// </summary>
        private void RemoveGroup(StoreCollection lineAvailable)
        {
            double val = lineAvailable.EditConfig();
            double expr = lineAvailable.EditConfig();
            if (expr != PaneManagerContextEditor.AttachDrive(82157)
                ? PaneManagerContextEditor.SaveLine(82177) != 0
                : (val == PaneManagerContextEditor.AttachDrive(82165) ? 1 : 0) == PaneManagerContextEditor.SaveLine(82173))
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82181));
            }
            else
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82189));
            }
        }

        /// <summary>
        /// Takes one value and pushes one of two constants according to whether it equals a
        /// constant.
        /// </summary>
        private void ShowConnection(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
            if ((expr == PaneManagerContextEditor.AttachDrive(82197) ? 1 : 0) == PaneManagerContextEditor.SaveLine(82205))
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82209));
            }
            else
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82217));
            }
        }

        /// <summary>
        /// Pushes one constant when the two values are equal and the other otherwise. A NaN never
        /// equals anything, so it always takes the else branch.
        /// </summary>
        private void SelectProcess(StoreCollection lineAvailable)
        {
            double first = lineAvailable.EditConfig();
            double last = lineAvailable.EditConfig();
            if (last == first)
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82225));
            }
            else
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82233));
            }
        }

        /// <summary>
        /// Takes four values, compares the first two, and pushes one of the last two. If either
        /// compared value is NaN, val &lt;= expr is false and the flag becomes 1.
        /// </summary>
        private void DetachVector(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
            double val = lineAvailable.EditConfig();
            double temp = lineAvailable.EditConfig();
            double temp1 = lineAvailable.EditConfig();
            if ((!(val <= expr) ? 1 : 0) == PaneManagerContextEditor.SaveLine(82241))
            {
                lineAvailable.AttachDrive(temp1);
            }
            else
            {
                lineAvailable.AttachDrive(temp);
            }
        }

        /// <summary>
        /// Operation SET
        /// </summary>
        private void BuildBitmap(StoreCollection lineAvailable)
        {
            // The int cast truncates toward zero, so 2.9 indexes slot 2. An index at or past the
            // array length is dropped without error. Below the lower constant, a constant decides
            // whether the write happens.
            int val = (int)lineAvailable.EditConfig();
            double expr = lineAvailable.EditConfig();
            if (val < PaneManagerContextEditor.SaveLine(82245)
                ? PaneManagerContextEditor.SaveLine(82249) != 0
                : val < stack.Length)
            {
                stack[val] = expr;
            }
        }

        /// <summary>
        /// Operation GET
        /// </summary>
        private void CloneMenuItem(StoreCollection lineAvailable)
        {
            // When the index is rejected, nothing is pushed. The collection then holds one value
            // fewer than a successful read would leave.
            int val = (int)lineAvailable.EditConfig();
            if (val < PaneManagerContextEditor.SaveLine(82253)
                ? PaneManagerContextEditor.SaveLine(82257) != 0
                : val < stack.Length)
            {
                lineAvailable.AttachDrive(stack[val]);
            }
        }

        /// <summary>
        /// Absolute value function
        /// </summary>
        private void DetachRegistry(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
            lineAvailable.AttachDrive(System.Math.Abs(expr));
        }

        /// <summary>
        /// Addition function
        /// </summary>
        private void ResolveNetwork(StoreCollection lineAvailable)
        {
            // The first value taken is the right-hand operand: taking 3 then 5 pushes 5 + 3.
            double expr = lineAvailable.EditConfig();
            double left = lineAvailable.EditConfig();
            lineAvailable.AttachDrive(left + expr);
        }

        /// <summary>
        /// Subtraction function
        /// </summary>
        private void ViewVector(StoreCollection lineAvailable)
        {
            // The operand order matters here: taking 3 then 5 pushes 5 − 3 = 2.
            double expr = lineAvailable.EditConfig();
            double left = lineAvailable.EditConfig();
            lineAvailable.AttachDrive(left - expr);
        }

        /// <summary>
        /// Division function
        /// </summary>
        private void LoadReference(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
            double left = lineAvailable.EditConfig();
            // A divisor equal to the constant pushes a fixed constant instead of dividing, so no
            // infinity or NaN comes from this test. Otherwise, taking 3 then 6 pushes 2.
            if (expr == PaneManagerContextEditor.AttachDrive(82261))
            {
                lineAvailable.AttachDrive(PaneManagerContextEditor.AttachDrive(82269));
            }
            else
            {
                lineAvailable.AttachDrive(left / expr);
            }
        }

        /// <summary>
        /// Negation function
        /// </summary>
        private void QuoteComponent(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
            lineAvailable.AttachDrive(-expr);
        }

        /// <summary>
        /// Operation RND
        /// </summary>
        private void ChangeDomain(StoreCollection lineAvailable)
        {
            // The cast to float rounds NextDouble's result to single precision, which can round a
            // value just below 1 up to 1.0. A value equal to the constant is then replaced by
            // another constant.
            Random keyStore = new Random();
            double number = (float)keyStore.NextDouble();
            if (number == PaneManagerContextEditor.AttachDrive(82277))
            {
                number = PaneManagerContextEditor.AttachDrive(82285);
            }
            lineAvailable.AttachDrive(number);
        }

        /// <summary>
        /// Multiplication function
        /// </summary>
        private void CleanComponent(StoreCollection lineAvailable)
        {
            // Same operand order as the other arithmetic methods. The product is pushed without
            // rounding to float.
            double expr = lineAvailable.EditConfig();
            double left = lineAvailable.EditConfig();
            lineAvailable.AttachDrive(left * expr);
        }

        /// <summary>
        /// Square root function
        /// </summary>
        private void ClearResource(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
            // Inputs below the constant are replaced by a constant before the root, so Math.Sqrt
            // is never given a value under that bound. The result is rounded to float.
            if (expr < PaneManagerContextEditor.AttachDrive(82293))
            {
                expr = PaneManagerContextEditor.AttachDrive(82301);
            }
            lineAvailable.AttachDrive((float)System.Math.Sqrt(expr));
        }

        /// <summary>
        /// Expects a value and returns nothing.
        /// </summary>
        private void ResolveImage(StoreCollection lineAvailable)
        {
            double expr = lineAvailable.EditConfig();
        }

        private void SelectIcon(StoreCollection lineAvailable)
        {
            // Takes two values and pushes expr first, then val. ResolveNetwork and ViewVector, by
            // contrast, use the first-taken value as the right operand; here it goes back first.
            double expr = lineAvailable.EditConfig();
            double val = lineAvailable.EditConfig();
            lineAvailable.AttachDrive(expr);
            lineAvailable.AttachDrive(val);
        }

        private void SaveDevice(StoreCollection lineAvailable)
        {
            // An argc outside the allowed range is replaced by a constant. The pushed element is
            // read at index ReplaceComponent − argc − k, so argc 0 reads the entry at
            // ReplaceComponent minus the constant k.
            int argc = (int)lineAvailable.EditConfig();
            if (argc < PaneManagerContextEditor.SaveLine(82309)
                ? PaneManagerContextEditor.SaveLine(82317) != 0
                : (argc < lineAvailable.ReplaceComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(82313))
            {
                argc = PaneManagerContextEditor.SaveLine(82321);
            }
            lineAvailable.AttachDrive(lineAvailable[lineAvailable.ReplaceComponent - argc - PaneManagerContextEditor.SaveLine(82325)]);
        }

        private void ExtractStub(StoreCollection lineAvailable)
        {
            // The value taken first is argc and the second is num. Both are truncated to int, and
            // EditSymbol is called only when num is above the constant.
            int argc = (int)lineAvailable.EditConfig();
            int num = (int)lineAvailable.EditConfig();
            if (num > PaneManagerContextEditor.SaveLine(82329))
            {
                lineAvailable.EditSymbol(num, argc);
            }
        }

        private void AttachCommand(StoreCollection lineAvailable)
        {
            // Pushes whatever ToggleDatabase on the collection returns, with nothing taken first.
            lineAvailable.AttachDrive(lineAvailable.ToggleDatabase());
        }
    }
}
