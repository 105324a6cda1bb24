/*
 * Reads an input stream one token at a time, gathers numeric operands into a double array and
 * object operands into a list, and hands each operator with its operands to an overridable hook.
 * UpdateControl drives this loop through an ActivatorSerializer that lives only for that call,
 * writing every token into the shared colorToken buffer before it is decoded. The stop flag set by
 * DeployDockingPane is checked once per token. Protected helpers let a subclass check an
 * operator's operand count and types (BuildPlugin) and copy operand values onto a PaneDesigner
 * state. UnregisterNode uses the same reader to parse an inline dictionary and move past the data
 * that follows it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    /// <exclude/>
    public class MenuHelper
    {
        /// <summary>
        /// Stack of PaneDesigner states. Both constructors push one entry so it starts non-empty,
        /// and FormatDisk replaces the whole stack with a single given state.
        /// </summary>
        protected Stack<PaneDesigner> fontMap = new Stack<PaneDesigner>();
        /// <summary>
        /// Token reader over the current input. UpdateControl creates it and sets it back to null
        /// on a normal return, so UnregisterNode, which reads through it, only works while
        /// UpdateControl is running, for example from a CloneMethod override.
        /// </summary>
        internal ActivatorSerializer messageList;
        /// <summary>
        /// Stop request. It is volatile so that a DeployDockingPane call from another thread is
        /// seen the next time the loop in UpdateControl checks it. It is also read after the loop
        /// to decide whether ToggleAspect runs.
        /// </summary>
        private volatile bool propStorePosition;
        /// <summary>
        /// Stream position just after the most recent operator token. When an operator arrives,
        /// nodeToken receives the old value first, so the two fields always hold the last two
        /// operator positions.
        /// </summary>
        protected long firstCaption;
        /// <summary>
        /// Numeric operand buffer. On each numeric token one slot is advanced, and the parsed value
        /// is stored at the index read from a slot. After an operator is dispatched, a slot is
        /// reset so operand collection starts again.
        /// </summary>
        private double[] syncObject;
        /// <summary>
        /// Shared byte buffer that DetachControl fills with the current token. The returned length
        /// (glAspect) tells how many leading bytes are valid. Every decoding step reads from it, so
        /// its contents are only good until the next DetachControl call.
        /// </summary>
        protected byte[] colorToken;
        /// <summary>
        /// LineProvider supplied to the constructor and stored as given.
        /// </summary>
        protected LineProvider nextPropStore;
        /// <summary>
        /// Backing store for the EditSelection property. The class reads it nowhere else.
        /// </summary>
        protected object previousReason;
        /// <summary>
        /// Position of the operator before the latest one, taken from firstCaption whenever a new
        /// operator is seen. Reset at the start of each UpdateControl call.
        /// </summary>
        protected long nodeToken;
        /// <summary>
        /// Object operands (names, strings, raw byte tokens, composite values) gathered since the
        /// last operator. It is passed to CloneMethod and then cleared, and also cleared when
        /// UpdateControl is asked to reset.
        /// </summary>
        List<WindowLoader> activeReason = new List<WindowLoader>();

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public MenuHelper(LineProvider firstContainer, byte[] activeAddress)
            : base()
        {
            // Starts with a fresh default state so the stack is never empty before parsing.
            this.fontMap.Push(new PaneDesigner());

            // Allocates the operand buffer with a size from HideSolution, then seeds one slot. The
            // loop in UpdateControl later increments a slot and uses a slot's value as a write
            // index.
            this.syncObject = new double[PaneScopeAspectDesigner.HideSolution(2633748)];
            this.syncObject[PaneScopeAspectDesigner.HideSolution(2633752)] = PaneScopeAspectDesigner.ReduceAspect(2633756);
            // Sets the initial stop flag. The second constructor leaves it at the bool default of
            // false.
            this.propStorePosition = (PaneScopeAspectDesigner.HideSolution(2633764) != 0);

            // With no buffer supplied, a new one of fixed size is allocated. A supplied array is
            // used as is, so the caller's array is overwritten by every token read.
            if (activeAddress == null)
            {
                activeAddress = new byte[PaneScopeAspectDesigner.HideSolution(2633768)];
            }

            // From here on every token's bytes land in this array.
            this.colorToken = activeAddress;

            // Stored as given; null is not checked.
            this.nextPropStore = firstContainer;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public MenuHelper(LineProvider firstContainer, PaneDesigner activeAddress, byte[] userDataDisposed)
            : base()
        {
            // The initial state is a new PaneDesigner set up from the given one through
            // DisablePane, not the given instance itself. The stack therefore does not hold the
            // caller's object.
            PaneDesigner initialState = new PaneDesigner();
            initialState.DisablePane(activeAddress);
            this.fontMap.Push(initialState);

            // Same operand-buffer setup as the other constructor, with its own sizes and seed
            // value.
            this.syncObject = new double[PaneScopeAspectDesigner.HideSolution(2633772)];
            this.syncObject[PaneScopeAspectDesigner.HideSolution(2633776)] = PaneScopeAspectDesigner.ReduceAspect(2633780);

            // Same null handling as the other constructor: a missing buffer is replaced by a new
            // array of fixed size.
            if (userDataDisposed == null)
            {
                userDataDisposed = new byte[PaneScopeAspectDesigner.HideSolution(2633788)];
            }

            // This buffer is shared by all token reads for the instance's lifetime.
            this.colorToken = userDataDisposed;

            // Kept as given, matching the other constructor.
            this.nextPropStore = firstContainer;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object EditSelection
        {
            // Plain pass-through of the stored object; no copy and no validation.
            get
            {
                return this.previousReason;
            }

            set
            {
                // Accepts any value, including null.
                this.previousReason = value;
            }
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void UpdateControl(MemoryTree firstContainer, bool activeAddress, bool userDataDisposed)
        {
            // glAspect holds the length DetachControl returns for each token. loop is the flag the
            // while condition compares against, and only a specific operator-kind case changes it.
            int glAspect = PaneScopeAspectDesigner.HideSolution(2632112);
            bool loop = (PaneScopeAspectDesigner.HideSolution(2632116) != 0);
            // Both position trackers start at the same fixed value, so the first operator sees no
            // real previous position.
            this.nodeToken = PaneScopeAspectDesigner.HideSolution(2632120);
            this.firstCaption = PaneScopeAspectDesigner.HideSolution(2632120);

            // When activeAddress is true, operands left over from an earlier call are dropped
            // before parsing starts.
            if (activeAddress == true)
            {
                this.activeReason.Clear();
                this.syncObject[PaneScopeAspectDesigner.HideSolution(2632124)] = PaneScopeAspectDesigner.ReduceAspect(2632128);
            }

            WindowLoader gsVector = null;

            // A new reader is built over the input for each call. It reaches the stream both
            // through Publish for tokens and through OrderPackage for raw bytes.
            this.messageList = new ActivatorSerializer(firstContainer);

            VectorFactory vectorNode;
            long firstAnchor;
            byte[] lineProvider;
            int exceptionPeculiarity;
            string encodeData;

            // The loop ends when the value of loop stops matching the value from HideSolution, on
            // a stop request, or when the error branch throws.
            while ((loop ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2632244))
            {
                // Checked before each token, so a stop request leaves the current token unread and
                // returns to the caller normally.
                if (this.propStorePosition == true)
                {
                    break;
                }

                // Fills colorToken with the next token's bytes and returns the byte count. The
                // token's kind comes back through vectorNode.
                glAspect = this.messageList.Publish.DetachControl(this.colorToken, out vectorNode);

                // A return value below this threshold is treated as a read failure. The code does
                // not go on to decode an unusable token.
                if (glAspect < PaneScopeAspectDesigner.HideSolution(2632136))
                {
                    // Steps back from the current position to show context before the failure. The
                    // start is clamped to a floor, so near the beginning of the stream the window
                    // starts at the floor instead of before it.
                    firstAnchor = firstContainer.Position - PaneScopeAspectDesigner.HideSolution(2632140);

                    if (firstAnchor < PaneScopeAspectDesigner.HideSolution(2632144))
                    {
                        firstAnchor = PaneScopeAspectDesigner.HideSolution(2632148);
                    }

                    // Reads one fixed-size window from the adjusted start. Read may return fewer
                    // bytes near the end of the stream, and only that many are decoded.
                    lineProvider = new byte[PaneScopeAspectDesigner.HideSolution(2632152)];
                    firstContainer.Position = firstAnchor;
                    exceptionPeculiarity = firstContainer.Read(lineProvider, PaneScopeAspectDesigner.HideSolution(2632156), lineProvider.Length);

                    // The context bytes are decoded as UTF-8 and added to a fixed prefix in the
                    // exception message. Nothing after the throw runs, including the line that
                    // clears messageList.
                    encodeData = Encoding.UTF8.GetString(lineProvider, PaneScopeAspectDesigner.HideSolution(2632160), exceptionPeculiarity);
                    throw new DeploymentStream(ImageOptionsAspectDesigner.BuildDomain(651280) + encodeData);
                }

                // The enum kind is handled as an int so it can be range-checked and offset below.
                int tokenKind = (int)vectorNode;

                if (tokenKind <= PaneScopeAspectDesigner.HideSolution(2632164))
                {
                    // The unsigned cast turns negative kinds into very large values, so this
                    // branch takes only kinds from zero up to the bound. Other kinds at or below
                    // the outer bound go to the offset cases.
                    if ((uint)tokenKind <= (uint)PaneScopeAspectDesigner.HideSolution(2632168))
                    {
                        // Advances the operand counter, then stores the number parsed by
                        // TemplateTable.Join from the token bytes at the index that a slot now
                        // holds. Each numeric token therefore lands one position further along.
                        this.syncObject[PaneScopeAspectDesigner.HideSolution(2632208)] = (this.syncObject[PaneScopeAspectDesigner.HideSolution(2632212)] + PaneScopeAspectDesigner.ReduceAspect(2632216));
                        this.syncObject[(int)this.syncObject[PaneScopeAspectDesigner.HideSolution(2632224)]] = TemplateTable.Join(this.colorToken, PaneScopeAspectDesigner.HideSolution(2632228), glAspect);
                    }
                    else
                    {
                        // Offset from a base kind. The offsets 0, 3, 4, 6 and 8 have actions; any
                        // other offset in this range is skipped.
                        int kindOffset = tokenKind - PaneScopeAspectDesigner.HideSolution(2632172);

                        if ((kindOffset == 0) || (kindOffset == 4))
                        {
                            // Offsets 0 and 4 only change the loop flag. The while condition
                            // compares it before the next token, so these kinds decide whether
                            // parsing goes on.
                            loop = (PaneScopeAspectDesigner.HideSolution(2632184) != 0);
                        }
                        else if (kindOffset == 3)
                        {
                            // Shifts the position history: nodeToken takes the previous operator's
                            // position and firstCaption the position just after this operator
                            // token.
                            this.nodeToken = this.firstCaption;
                            this.firstCaption = firstContainer.Position;

                            // Turns the operator token's bytes into an operator value for the
                            // hook.
                            PdfContentStreamOperatorType operatorType = MenuResolver.OpenControl(this.colorToken, glAspect);

                            // The hook receives the live buffer and list, not copies. An override
                            // that keeps references sees them cleared and reset on the next two
                            // lines.
                            this.CloneMethod(operatorType, this.syncObject, this.activeReason);

                            // Clearing only after the hook returns lets the hook read all
                            // operands. The next operator then starts from an empty list and a
                            // reset counter.
                            this.activeReason.Clear();
                            this.syncObject[PaneScopeAspectDesigner.HideSolution(2632232)] = PaneScopeAspectDesigner.ReduceAspect(2632236);
                        }
                        else if (kindOffset == 6)
                        {
                            // Reads a composite value from the stream through the reader's Join,
                            // with fixed parameters, and adds it as one object operand.
                            gsVector = this.messageList.Join(this.colorToken, PaneScopeAspectDesigner.HideSolution(2632196), PaneScopeAspectDesigner.HideSolution(2632200));
                            this.activeReason.Add(gsVector);
                        }
                        else if (kindOffset == 8)
                        {
                            // Same as the Join case but reads through SplitBookmark. The result is
                            // likewise appended as a single operand.
                            gsVector = this.messageList.SplitBookmark(this.colorToken, PaneScopeAspectDesigner.HideSolution(2632188), PaneScopeAspectDesigner.HideSolution(2632192));
                            this.activeReason.Add(gsVector);
                        }
                    }
                }
                else if (tokenKind == PaneScopeAspectDesigner.HideSolution(2632176))
                {
                    // Adds a fixed prefix to the text PrintNetwork produces from the token bytes,
                    // wraps it with PublishMethod, and collects it as an object operand.
                    gsVector = SolutionEventArgs.PublishMethod(ImageOptionsAspectDesigner.BuildDomain(1671) + VectorResolver.Allocate.PrintNetwork(this.colorToken, PaneScopeAspectDesigner.HideSolution(2632204), glAspect));
                    this.activeReason.Add(gsVector);
                }
                else if (tokenKind == PaneScopeAspectDesigner.HideSolution(2632180))
                {
                    // Copies exactly glAspect bytes into a new array because colorToken is
                    // overwritten by the next token. For example, a return of 5 copies bytes 0 to
                    // 4 only.
                    byte[] bytesGet = new byte[glAspect];

                    Array.Copy(this.colorToken, bytesGet, glAspect);

                    gsVector = new ControlConverter
                    {
                        UpdateControl = bytesGet
                    };
                    this.activeReason.Add(gsVector);
                }
            }

            // With userDataDisposed true, the end-of-parse hook depends on the stop flag being
            // compared against a fixed value. With it false, a fixed value decides.
            bool notifyStopped = userDataDisposed
                ? ((this.propStorePosition ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2632248))
                : (PaneScopeAspectDesigner.HideSolution(2632252) != 0);

            if (notifyStopped)
            {
                // ToggleAspect is a virtual hook that does nothing here. A subclass can override
                // it to act at the end of parsing.
                this.ToggleAspect();
            }

            // Releases the reader so that helpers depending on it cannot be used once parsing has
            // returned normally.
            this.messageList = null;
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void CloneMethod(PdfContentStreamOperatorType firstContainer, double[] activeAddress, List<WindowLoader> userDataDisposed)
        {
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void ToggleAspect()
        {
        }

        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void DeployDockingPane()
        {
            // Only sets the flag. The loop sees it at the start of its next iteration, so the
            // token in progress is finished first.
            this.propStorePosition = (PaneScopeAspectDesigner.HideSolution(2632256) != 0);
        }

        /// <summary>
        /// Discards every saved state and leaves the given one as the only entry, whatever the
        /// stack held before.
        /// </summary>
        internal void FormatDisk(PaneDesigner firstContainer)
        {
            this.fontMap.Clear();
            this.fontMap.Push(firstContainer);
        }

        /// <summary>
        /// Checks whether the collected operands fit the given operator. Nested range comparisons
        /// on the operator's int value pick one rule per operator: MatchOperands checks the numeric
        /// operand count and the object count, and MatchOperandsOfType also checks the type of one
        /// object. An operator that matches no branch keeps the default result from HideSolution.
        /// Each rule's six or seven arguments are keys that the helpers pass to
        /// PaneScopeAspectDesigner.
        /// </summary>
        protected bool BuildPlugin(PdfContentStreamOperatorType firstContainer, double[] activeAddress, List<WindowLoader> userDataDisposed)
        {
            // Default result for operators with no rule below.
            bool backFill = (PaneScopeAspectDesigner.HideSolution(2632260) != 0);
            // The enum is compared as an int so the branches can test ranges and offsets from base
            // values.
            int operatorType = (int)firstContainer;

            if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632264))
            {
                if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632268))
                {
                    if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632272))
                    {
                        // Offset from a base value within this lowest range. The exact-value tests
                        // below come before the offset tests, so those two operators never reach
                        // the offset cases.
                        int operatorOffset = operatorType - PaneScopeAspectDesigner.HideSolution(2632284);

                        if (operatorType == PaneScopeAspectDesigner.HideSolution(2632276))
                        {
                            // This operator needs a matching numeric count, a matching object
                            // count, and a ControlConverter at a given list position.
                            backFill = MatchOperandsOfType<ControlConverter>(activeAddress, userDataDisposed, 2633104, 2633108, 2633116, 2633120, 2633124);
                        }
                        else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632280))
                        {
                            backFill = MatchOperandsOfType<ControlConverter>(activeAddress, userDataDisposed, 2633080, 2633084, 2633092, 2633096, 2633100);
                        }
                        else if (operatorOffset == 0)
                        {
                            // Offsets 0, 3, 4 and 6 each use count-only rules with different keys.
                            // Other offsets in this range keep the default.
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632700, 2632704, 2632712, 2632716);
                        }
                        else if (operatorOffset == 3)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632720, 2632724, 2632732, 2632736);
                        }
                        else if (operatorOffset == 4)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632592, 2632596, 2632604, 2632608);
                        }
                        else if (operatorOffset == 6)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632780, 2632784, 2632792, 2632796);
                        }
                    }
                    else
                    {
                        // Second sub-range: offsets from another base pick count-only rules. An
                        // offset outside 0 to 10 goes on to a third base.
                        int operatorOffset = operatorType - PaneScopeAspectDesigner.HideSolution(2632288);

                        if (operatorOffset == 0)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632388, 2632392, 2632400, 2632404);
                        }
                        else if (operatorOffset == 4)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632680, 2632684, 2632692, 2632696);
                        }
                        else if (operatorOffset == 6)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632636, 2632640, 2632648, 2632652);
                        }
                        else if (operatorOffset == 7)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632740, 2632744, 2632752, 2632756);
                        }
                        else if (operatorOffset == 8)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632572, 2632576, 2632584, 2632588);
                        }
                        else if (operatorOffset == 9)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632452, 2632456, 2632464, 2632468);
                        }
                        else if (operatorOffset == 10)
                        {
                            backFill = MatchOperands(activeAddress, userDataDisposed, 2632512, 2632516, 2632524, 2632528);
                        }
                        else if ((operatorOffset < 0) || (operatorOffset > 10))
                        {
                            // Offset from a third base for operator values that the second base's
                            // offsets do not cover.
                            int nextOffset = operatorType - PaneScopeAspectDesigner.HideSolution(2632292);

                            if (nextOffset == 0)
                            {
                                backFill = MatchOperands(activeAddress, userDataDisposed, 2633128, 2633132, 2633140, 2633144);
                            }
                            else if (nextOffset == 1)
                            {
                                backFill = MatchOperands(activeAddress, userDataDisposed, 2632760, 2632764, 2632772, 2632776);
                            }
                            else if (nextOffset == 3)
                            {
                                backFill = MatchOperands(activeAddress, userDataDisposed, 2633148, 2633152, 2633160, 2633164);
                            }
                            else if ((nextOffset != 2) && (operatorType == PaneScopeAspectDesigner.HideSolution(2632296)))
                            {
                                backFill = MatchOperandsOfType<ImageList>(activeAddress, userDataDisposed, 2632864, 2632868, 2632876, 2632880, 2632884);
                            }
                        }
                    }
                }
                else if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632300))
                {
                    // Middle range: three exact values, one needing an ImageList operand and two
                    // with count-only rules.
                    if (operatorType == PaneScopeAspectDesigner.HideSolution(2632304))
                    {
                        backFill = MatchOperandsOfType<ImageList>(activeAddress, userDataDisposed, 2632428, 2632432, 2632440, 2632444, 2632448);
                    }
                    else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632308))
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632820, 2632824, 2632832, 2632836);
                    }
                    else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632312))
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632492, 2632496, 2632504, 2632508);
                    }
                }
                else
                {
                    // Upper part of the first range. Two exact values are tested before the
                    // offsets from this base.
                    int operatorOffset = operatorType - PaneScopeAspectDesigner.HideSolution(2632324);

                    if (operatorType == PaneScopeAspectDesigner.HideSolution(2632316))
                    {
                        // This operator needs its chosen object operand to be a QueueOptions.
                        backFill = MatchOperandsOfType<QueueOptions>(activeAddress, userDataDisposed, 2633056, 2633060, 2633068, 2633072, 2633076);
                    }
                    else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632320))
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632932, 2632936, 2632944, 2632948);
                    }
                    else if (operatorOffset == 0)
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632552, 2632556, 2632564, 2632568);
                    }
                    else if (operatorOffset == 1)
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632472, 2632476, 2632484, 2632488);
                    }
                    else if (operatorOffset == 3)
                    {
                        // Offset 3 here needs an ImageList at the given list position.
                        backFill = MatchOperandsOfType<ImageList>(activeAddress, userDataDisposed, 2632888, 2632892, 2632900, 2632904, 2632908);
                    }
                }
            }
            else if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632328))
            {
                // Second top-level range, split once more. Each branch matches one exact operator
                // value.
                if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632332))
                {
                    if (operatorType == PaneScopeAspectDesigner.HideSolution(2632336))
                    {
                        // Needs a ControlConverter operand, like the raw byte tokens collected in
                        // UpdateControl.
                        backFill = MatchOperandsOfType<ControlConverter>(activeAddress, userDataDisposed, 2633032, 2633036, 2633044, 2633048, 2633052);
                    }
                    else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632340))
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632952, 2632956, 2632964, 2632968);
                    }
                    else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632344))
                    {
                        backFill = MatchOperands(activeAddress, userDataDisposed, 2632972, 2632976, 2632984, 2632988);
                    }
                }
                else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632348))
                {
                    backFill = MatchOperands(activeAddress, userDataDisposed, 2632992, 2632996, 2633004, 2633008);
                }
                else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632352))
                {
                    backFill = MatchOperands(activeAddress, userDataDisposed, 2633012, 2633016, 2633024, 2633028);
                }
                else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632356))
                {
                    backFill = MatchOperands(activeAddress, userDataDisposed, 2632912, 2632916, 2632924, 2632928);
                }
            }
            else if (operatorType <= PaneScopeAspectDesigner.HideSolution(2632360))
            {
                // Third top-level range: one count-only rule and two rules needing an ImageList.
                if (operatorType == PaneScopeAspectDesigner.HideSolution(2632364))
                {
                    backFill = MatchOperands(activeAddress, userDataDisposed, 2632408, 2632412, 2632420, 2632424);
                }
                else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632368))
                {
                    backFill = MatchOperandsOfType<ImageList>(activeAddress, userDataDisposed, 2632612, 2632616, 2632624, 2632628, 2632632);
                }
                else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632372))
                {
                    backFill = MatchOperandsOfType<ImageList>(activeAddress, userDataDisposed, 2632656, 2632660, 2632668, 2632672, 2632676);
                }
            }
            else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632376))
            {
                // The last three operators are matched one by one. Any larger value falls through
                // to the default.
                backFill = MatchOperands(activeAddress, userDataDisposed, 2632532, 2632536, 2632544, 2632548);
            }
            else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632380))
            {
                backFill = MatchOperands(activeAddress, userDataDisposed, 2632800, 2632804, 2632812, 2632816);
            }
            else if (operatorType == PaneScopeAspectDesigner.HideSolution(2632384))
            {
                backFill = MatchOperandsOfType<ImageList>(activeAddress, userDataDisposed, 2632840, 2632844, 2632852, 2632856, 2632860);
            }

            // Either the default or the result of the one rule that matched.
            return backFill;
        }

        /// <summary>
        /// Count-only rule. If the numeric slot does not equal the expected count, the fixed
        /// mismatch value is returned and the object count is never looked at. Otherwise the result
        /// is whether the list holds exactly the expected number of objects.
        /// </summary>
        private static bool MatchOperands(double[] operands, List<WindowLoader> arguments, int countIndexToken, int expectedCountToken, int argumentCountToken, int mismatchToken)
        {
            if (operands[PaneScopeAspectDesigner.HideSolution(countIndexToken)] != PaneScopeAspectDesigner.ReduceAspect(expectedCountToken))
            {
                return (PaneScopeAspectDesigner.HideSolution(mismatchToken) != 0);
            }

            return (arguments.Count == PaneScopeAspectDesigner.HideSolution(argumentCountToken));
        }

        /// <summary>
        /// Typed rule. Both counts must match before one list element is type-checked with is, so a
        /// null element gives false. Any count mismatch returns the fixed mismatch value.
        /// </summary>
        private static bool MatchOperandsOfType<T>(double[] operands, List<WindowLoader> arguments, int countIndexToken, int expectedCountToken, int argumentCountToken, int argumentIndexToken, int mismatchToken)
        {
            if ((operands[PaneScopeAspectDesigner.HideSolution(countIndexToken)] == PaneScopeAspectDesigner.ReduceAspect(expectedCountToken)) && (arguments.Count == PaneScopeAspectDesigner.HideSolution(argumentCountToken)))
            {
                return (arguments[PaneScopeAspectDesigner.HideSolution(argumentIndexToken)] is T);
            }

            return (PaneScopeAspectDesigner.HideSolution(mismatchToken) != 0);
        }

        /// <summary>
        /// Builds a ProjectLayout from six numeric operands, each taken from a slot named by a
        /// HideSolution key, and passes it to GenerateForm on the state's DeleteDisk.
        /// </summary>
        protected void DisableDrive(PaneDesigner firstContainer, double[] activeAddress)
        {
            ProjectLayout layoutBounds = new ProjectLayout(activeAddress[PaneScopeAspectDesigner.HideSolution(2633168)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633172)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633176)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633180)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633184)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633188)]);
            firstContainer.DeleteDisk.GenerateForm(layoutBounds);
        }

        /// <summary>
        /// Sets the state's ChangeVector, IncreaseDevice, CopyAddin and DisableAspect from a named
        /// operand. ReduceDockingPane is the same logic for the state's other set of fields. It
        /// first resolves the name through AttachAspect. If that gives an object, a kind offset
        /// picks a default name and component array. If not, the name is compared with a few fixed
        /// names, and a matching built-in object is created with its default components.
        /// </summary>
        protected void JoinRegistry(PaneDesigner firstContainer, QueueType activeAddress, ImageList userDataDisposed)
        {
            // The raw name is stored first, so it stays in place when no later branch replaces it.
            firstContainer.ChangeVector = userDataDisposed.DisconnectToolbar;

            // Looks up the name under the previousManager key. A null result sends the code to the
            // fixed-name fallbacks below.
            WindowLoader pdfObject = LineProvider.AttachAspect(activeAddress, SolutionEventArgs.previousManager, userDataDisposed);

            if (pdfObject != null)
            {
                // A NavigateIcon result of null leaves only the raw name set from the first line.
                firstContainer.IncreaseDevice = ImageAttribute.NavigateIcon(pdfObject);

                if (firstContainer.IncreaseDevice != null)
                {
                    // The resolved object keeps the original operand name in FreeCommand even when
                    // ChangeVector is replaced by a fixed name below.
                    firstContainer.IncreaseDevice.FreeCommand = userDataDisposed.DisconnectToolbar;

                    // Kind offset from a base. Offsets 0, 1, 2, 6, 7 and 10 have actions; others
                    // keep only the raw name and the resolved object.
                    int instanceType = (int)firstContainer.IncreaseDevice.SortDisk - PaneScopeAspectDesigner.HideSolution(2633192);

                    if (instanceType == 0)
                    {
                        // Offset 0 uses the same fixed name and component count as the fallback
                        // that creates a DockingPaneList, so both routes leave the state alike.
                        firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21495);
                        firstContainer.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(2633196)];
                    }
                    else if (instanceType == 1)
                    {
                        firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21516);
                        // Offset 1 allocates its components and sets one element to a fixed value.
                        // It uses the same name as the DeploymentSettings fallback.
                        double[] components = new double[PaneScopeAspectDesigner.HideSolution(2633200)];
                        components[PaneScopeAspectDesigner.HideSolution(2633204)] = PaneScopeAspectDesigner.ReduceAspect(2633208);
                        firstContainer.CopyAddin = components;
                    }
                    else if (instanceType == 2)
                    {
                        // Offset 2 matches the IconEventArgs fallback in name and component count.
                        firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21472);
                        firstContainer.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(2633216)];
                    }
                    else if (instanceType == 7)
                    {
                        (firstContainer.IncreaseDevice as CommandAttribute).AllocatePane();
                    }
                    else if (instanceType == 6)
                    {
                        // Offset 6 chooses the component array from the SortDisk of the object's
                        // UpdateIcon. A SortDisk with no match leaves CopyAddin unchanged.
                        XmlFileSerializer nameObject = firstContainer.IncreaseDevice as XmlFileSerializer;

                        if ((int)nameObject.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(2633220))
                        {
                            firstContainer.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(2633224)];
                        }
                        else if ((int)nameObject.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(2633228))
                        {
                            // This case's array has one element preset to a fixed value. The other
                            // two cases are left zero-filled.
                            double[] components = new double[PaneScopeAspectDesigner.HideSolution(2633232)];
                            components[PaneScopeAspectDesigner.HideSolution(2633236)] = PaneScopeAspectDesigner.ReduceAspect(2633240);
                            firstContainer.CopyAddin = components;
                        }
                        else if ((int)nameObject.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(2633248))
                        {
                            firstContainer.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(2633252)];
                        }
                    }
                    else if (instanceType == 10)
                    {
                        // Offset 10 only sets DisableAspect, the same name that the first fallback
                        // below tests for.
                        firstContainer.DisableAspect = ImageOptionsAspectDesigner.BuildDomain(21539);
                    }
                }
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21539))
            {
                // When the name cannot be resolved but matches this fixed name, a fresh
                // OptionsInfo is created with a null argument and given the operand name.
                firstContainer.DisableAspect = ImageOptionsAspectDesigner.BuildDomain(21539);
                firstContainer.IncreaseDevice = new OptionsInfo((AddinSerializer)null);
                firstContainer.IncreaseDevice.FreeCommand = userDataDisposed.DisconnectToolbar;
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21495))
            {
                // The unresolved name matches the DockingPaneList default: the name, object and
                // zero-filled components are set together.
                firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21495);
                firstContainer.IncreaseDevice = new DockingPaneList();
                firstContainer.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(2633256)];
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21516))
            {
                // The DeploymentSettings default likewise sets one component to a fixed value.
                firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21516);
                firstContainer.IncreaseDevice = new DeploymentSettings();
                double[] components = new double[PaneScopeAspectDesigner.HideSolution(2633260)];
                components[PaneScopeAspectDesigner.HideSolution(2633264)] = PaneScopeAspectDesigner.ReduceAspect(2633268);
                firstContainer.CopyAddin = components;
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21472))
            {
                // The IconEventArgs default uses a zero-filled component array of fixed size. An
                // unresolved name matching no fixed name keeps only the raw name.
                firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21472);
                firstContainer.IncreaseDevice = new IconEventArgs();
                firstContainer.CopyAddin = new double[PaneScopeAspectDesigner.HideSolution(2633276)];
            }
        }

        /// <summary>
        /// Same resolution as JoinRegistry, but writes HidePartition, DisconnectDirectory,
        /// OpenDeployment and ReplaceServer. Changes to one should be mirrored in the other.
        /// </summary>
        protected void ReduceDockingPane(PaneDesigner firstContainer, QueueType activeAddress, ImageList userDataDisposed)
        {
            // The raw name is stored first and replaced only when a case below assigns a fixed
            // name.
            firstContainer.HidePartition = userDataDisposed.DisconnectToolbar;

            // Same lookup key as JoinRegistry. A null result falls through to the fixed-name
            // checks.
            WindowLoader pdfObject = LineProvider.AttachAspect(activeAddress, SolutionEventArgs.previousManager, userDataDisposed);

            if (pdfObject != null)
            {
                // Null from NavigateIcon leaves only the raw name in HidePartition.
                firstContainer.DisconnectDirectory = ImageAttribute.NavigateIcon(pdfObject);
                if (firstContainer.DisconnectDirectory != null)
                {
                    firstContainer.DisconnectDirectory.FreeCommand = userDataDisposed.DisconnectToolbar;

                    // Offset from its own base. The cases mirror JoinRegistry's 0, 1, 2, 6, 7 and
                    // 10.
                    int instanceType = (int)firstContainer.DisconnectDirectory.SortDisk - PaneScopeAspectDesigner.HideSolution(2633280);

                    if (instanceType == 0)
                    {
                        // The name and component count match the DockingPaneList fallback below.
                        firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21495);
                        firstContainer.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(2633284)];
                    }
                    else if (instanceType == 1)
                    {
                        firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21516);
                        // One component is preset to a fixed value, as in the DeploymentSettings
                        // fallback.
                        double[] components = new double[PaneScopeAspectDesigner.HideSolution(2633288)];
                        components[PaneScopeAspectDesigner.HideSolution(2633292)] = PaneScopeAspectDesigner.ReduceAspect(2633296);
                        firstContainer.OpenDeployment = components;
                    }
                    else if (instanceType == 2)
                    {
                        // Matches the IconEventArgs fallback.
                        firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21472);
                        firstContainer.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(2633304)];
                    }
                    else if (instanceType == 7)
                    {
                        (firstContainer.DisconnectDirectory as CommandAttribute).AllocatePane();
                    }
                    else if (instanceType == 6)
                    {
                        // Chooses the components from the SortDisk of UpdateIcon. An unmatched
                        // value leaves OpenDeployment as it was.
                        XmlFileSerializer nameObject = firstContainer.DisconnectDirectory as XmlFileSerializer;

                        if ((int)nameObject.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(2633308))
                        {
                            firstContainer.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(2633312)];
                        }
                        else if ((int)nameObject.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(2633316))
                        {
                            double[] components = new double[PaneScopeAspectDesigner.HideSolution(2633320)];
                            components[PaneScopeAspectDesigner.HideSolution(2633324)] = PaneScopeAspectDesigner.ReduceAspect(2633328);
                            firstContainer.OpenDeployment = components;
                        }
                        else if ((int)nameObject.UpdateIcon.SortDisk == PaneScopeAspectDesigner.HideSolution(2633336))
                        {
                            firstContainer.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(2633340)];
                        }
                    }
                    else if (instanceType == 10)
                    {
                        // Sets only ReplaceServer, matching the first fallback's name.
                        firstContainer.ReplaceServer = ImageOptionsAspectDesigner.BuildDomain(21539);
                    }
                }
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21539))
            {
                // With an unresolved name equal to this fixed name, a new OptionsInfo is created
                // and tagged with the operand name.
                firstContainer.ReplaceServer = ImageOptionsAspectDesigner.BuildDomain(21539);
                firstContainer.DisconnectDirectory = new OptionsInfo((AddinSerializer)null);
                firstContainer.DisconnectDirectory.FreeCommand = userDataDisposed.DisconnectToolbar;
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21495))
            {
                // Default objects for the fixed names follow, each with its matching component
                // array.
                firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21495);
                firstContainer.DisconnectDirectory = new DockingPaneList();
                firstContainer.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(2633344)];
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21516))
            {
                // Sets one preset component, as JoinRegistry does in its matching branch.
                firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21516);
                firstContainer.DisconnectDirectory = new DeploymentSettings();
                double[] components = new double[PaneScopeAspectDesigner.HideSolution(2633348)];
                components[PaneScopeAspectDesigner.HideSolution(2633352)] = PaneScopeAspectDesigner.ReduceAspect(2633356);
                firstContainer.OpenDeployment = components;
            }
            else if (userDataDisposed.DisconnectToolbar == ImageOptionsAspectDesigner.BuildDomain(21472))
            {
                // The last fixed-name fallback. Any other name leaves only HidePartition changed.
                firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21472);
                firstContainer.DisconnectDirectory = new IconEventArgs();
                firstContainer.OpenDeployment = new double[PaneScopeAspectDesigner.HideSolution(2633364)];
            }
        }

        /// <summary>
        /// Clears DisableAspect, then reads the component count from one operand slot and copies
        /// that many values from a fixed start. For example, if the count slot holds 3.0, a
        /// three-element array is created and three operands are copied into it.
        /// </summary>
        protected void FreeDirectory(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.DisableAspect = string.Empty;
            // The count is truncated by the int cast, so 2.9 gives 2 components. Array.Copy throws
            // if the buffer holds fewer values than the count.
            firstContainer.CopyAddin = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633368)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633372), firstContainer.CopyAddin, PaneScopeAspectDesigner.HideSolution(2633376), firstContainer.CopyAddin.Length);
        }

        /// <summary>
        /// Same as FreeDirectory but for ReplaceServer and OpenDeployment.
        /// </summary>
        protected void RegisterStore(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.ReplaceServer = string.Empty;
            firstContainer.OpenDeployment = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633380)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633384), firstContainer.OpenDeployment, PaneScopeAspectDesigner.HideSolution(2633388), firstContainer.OpenDeployment.Length);
        }

        /// <summary>
        /// Sets the same name and DockingPaneList object as JoinRegistry's offset 0 branch, but
        /// takes the component count and values from the operands instead of a fixed size.
        /// </summary>
        protected void DisableResource(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21495);
            firstContainer.IncreaseDevice = new DockingPaneList();
            firstContainer.CopyAddin = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633392)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633396), firstContainer.CopyAddin, PaneScopeAspectDesigner.HideSolution(2633400), firstContainer.CopyAddin.Length);
        }

        /// <summary>
        /// Counterpart of DisableResource for the HidePartition, DisconnectDirectory and
        /// OpenDeployment fields.
        /// </summary>
        protected void UncheckContext(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21495);
            firstContainer.DisconnectDirectory = new DockingPaneList();
            firstContainer.OpenDeployment = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633404)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633408), firstContainer.OpenDeployment, PaneScopeAspectDesigner.HideSolution(2633412), firstContainer.OpenDeployment.Length);
        }

        /// <summary>
        /// Uses the DeploymentSettings name and object with components copied from the operands,
        /// using the same count-then-copy steps as FreeDirectory.
        /// </summary>
        protected void DisposePartition(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21516);
            firstContainer.IncreaseDevice = new DeploymentSettings();
            firstContainer.CopyAddin = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633416)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633420), firstContainer.CopyAddin, PaneScopeAspectDesigner.HideSolution(2633424), firstContainer.CopyAddin.Length);
        }

        /// <summary>
        /// Counterpart of DisposePartition for the second set of fields.
        /// </summary>
        protected void ShowPane(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21516);
            firstContainer.DisconnectDirectory = new DeploymentSettings();
            firstContainer.OpenDeployment = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633428)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633432), firstContainer.OpenDeployment, PaneScopeAspectDesigner.HideSolution(2633436), firstContainer.OpenDeployment.Length);
        }

        /// <summary>
        /// Uses the IconEventArgs name and object, with the component count and values taken from
        /// the operands.
        /// </summary>
        protected void TestStream(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.ChangeVector = ImageOptionsAspectDesigner.BuildDomain(21472);
            firstContainer.IncreaseDevice = new IconEventArgs();
            firstContainer.CopyAddin = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633440)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633444), firstContainer.CopyAddin, PaneScopeAspectDesigner.HideSolution(2633448), firstContainer.CopyAddin.Length);
        }

        /// <summary>
        /// Counterpart of TestStream, writing the second set of fields.
        /// </summary>
        protected void UncheckSelection(PaneDesigner firstContainer, double[] activeAddress)
        {
            firstContainer.HidePartition = ImageOptionsAspectDesigner.BuildDomain(21472);
            firstContainer.DisconnectDirectory = new IconEventArgs();
            firstContainer.OpenDeployment = new double[(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633452)]];
            Array.Copy(activeAddress, PaneScopeAspectDesigner.HideSolution(2633456), firstContainer.OpenDeployment, PaneScopeAspectDesigner.HideSolution(2633460), firstContainer.OpenDeployment.Length);
        }

        protected void DisconnectMenuItem(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Stores one operand as is, with no range check.
            firstContainer.UpdatePage = activeAddress[PaneScopeAspectDesigner.HideSolution(2633464)];
        }

        protected void DeployReference(PaneDesigner firstContainer, double[] activeAddress)
        {
            // The double is cut to an int before the enum cast, so 2.7 becomes 2. Values with no
            // named member are still stored.
            firstContainer.ReplaceActivity = (StoreService)(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633468)];
        }

        protected void HideStub(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Same truncate-then-cast as DeployReference, for CopyDomain.
            firstContainer.CopyDomain = (WindowSettings)(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633472)];
        }

        protected void UnregisterPath(PaneDesigner firstContainer, double[] activeAddress, List<WindowLoader> userDataDisposed)
        {
            // SelectProcess changes only when the chosen operand is above a fixed threshold.
            // Otherwise the old value stays.
            if (activeAddress[PaneScopeAspectDesigner.HideSolution(2633476)] > PaneScopeAspectDesigner.ReduceAspect(2633480))
            {
                firstContainer.SelectProcess = activeAddress[PaneScopeAspectDesigner.HideSolution(2633488)];
            }

            // Runs only when the list has more objects than a fixed count. The chosen element is
            // cast with as, so a non-QueueOptions element gives null.
            if (userDataDisposed.Count > PaneScopeAspectDesigner.HideSolution(2633492))
            {
                QueueOptions pdfArray = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2633496)] as QueueOptions;

                // The array length is the element's AttachAspect value, and each entry comes from
                // IncreaseDevice at that index, stepping by a fixed amount.
                double[] listItem = new double[pdfArray.AttachAspect];

                for (int onItem = PaneScopeAspectDesigner.HideSolution(2633500); onItem < listItem.Length; onItem += PaneScopeAspectDesigner.HideSolution(2633504))
                {
                    listItem[onItem] = pdfArray.IncreaseDevice(onItem);
                }

                // The new array replaces DisableProject outright. Nothing is merged with the old
                // value.
                firstContainer.DisableProject = listItem;
            }
        }

        protected void ChangeAssembly(PaneDesigner firstContainer)
        {
            // Both layouts are reset to new default instances.
            firstContainer.ToggleAspect = new ProjectLayout();
            firstContainer.ProcessMemory = new ProjectLayout();
        }

        protected void ExtractToolbar(PaneDesigner firstContainer, double[] activeAddress)
        {
            // ToggleAspect is built from six operands, and ProcessMemory is rebuilt from it.
            // UpdatePath and CheckForm keep the same pairing after changing ToggleAspect.
            firstContainer.ToggleAspect = new ProjectLayout(activeAddress[PaneScopeAspectDesigner.HideSolution(2633508)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633512)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633516)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633520)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633524)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633528)]);
            firstContainer.ProcessMemory = new ProjectLayout(firstContainer.ToggleAspect);
        }

        protected void UpdatePath(PaneDesigner firstContainer, double[] activeAddress)
        {
            // QuoteReference applies two operands to the current ToggleAspect, then ProcessMemory
            // is rebuilt from the result.
            firstContainer.ToggleAspect.QuoteReference(activeAddress[PaneScopeAspectDesigner.HideSolution(2633532)], activeAddress[PaneScopeAspectDesigner.HideSolution(2633536)]);
            firstContainer.ProcessMemory = new ProjectLayout(firstContainer.ToggleAspect);
        }

        protected void FreeEditor(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Applies the same two-operand change as UpdatePath, then stores the negated operand.
            // For example, an operand of 12 leaves PrintResource at -12.
            this.UpdatePath(firstContainer, activeAddress);
            // The sign is reversed here and again in CheckForm. After FreeEditor with 12,
            // CheckForm passes 12; after ViewOptions with 12, it passes -12.
            firstContainer.PrintResource = -activeAddress[PaneScopeAspectDesigner.HideSolution(2633540)];
        }

        protected void CheckForm(PaneDesigner firstContainer)
        {
            // Uses a fixed first value and the negated stored PrintResource, so its result depends
            // on which of FreeEditor or ViewOptions last set it.
            firstContainer.ToggleAspect.QuoteReference(PaneScopeAspectDesigner.ReduceAspect(2633544), -firstContainer.PrintResource);
            firstContainer.ProcessMemory = new ProjectLayout(firstContainer.ToggleAspect);
        }

        protected void SaveDialog(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Direct copy of one operand.
            firstContainer.DetachDisk = activeAddress[PaneScopeAspectDesigner.HideSolution(2633552)];
        }

        protected void ExitConnection(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Direct copy of one operand.
            firstContainer.DeleteXmlFile = activeAddress[PaneScopeAspectDesigner.HideSolution(2633556)];
        }

        protected void UpdateCondition(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Divides the operand by a fixed value before storing. A fixed divisor of zero would
            // give infinity or NaN rather than an exception, since the math is in double.
            firstContainer.InsertContext = activeAddress[PaneScopeAspectDesigner.HideSolution(2633560)] / PaneScopeAspectDesigner.ReduceAspect(2633564);
        }

        protected void ViewOptions(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Stored without negation, unlike FreeEditor.
            firstContainer.PrintResource = activeAddress[PaneScopeAspectDesigner.HideSolution(2633572)];
        }

        protected void SearchDialog(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Truncate-then-cast to ConfigEventArgs, as in DeployReference.
            firstContainer.ProcessImage = (ConfigEventArgs)(int)activeAddress[PaneScopeAspectDesigner.HideSolution(2633576)];
        }

        protected void DeployFile(PaneDesigner firstContainer, double[] activeAddress)
        {
            // Direct copy of one operand.
            firstContainer.DisposeAspect = activeAddress[PaneScopeAspectDesigner.HideSolution(2633580)];
        }

        /// <exclude/>
        protected CommandTree UnregisterNode(LineProvider firstContainer, QueueType activeAddress, bool userDataDisposed, DialogSerializer currentNode)
        {
            // With no dictionary supplied, one is read from the stream through the reader. This
            // needs messageList, so it only works while UpdateControl is running.
            if (activeAddress == null)
            {
                activeAddress = this.messageList.Join(this.colorToken, PaneScopeAspectDesigner.HideSolution(2633584), PaneScopeAspectDesigner.HideSolution(2633588));
            }

            // Peeks without consuming to decide whether a separator comes before the data.
            int rowToken = this.messageList.OrderPackage.Peek();

            // A separator is recognized by one of three fixed byte values.
            bool separatorAhead = ((rowToken == PaneScopeAspectDesigner.HideSolution(2633592)) || (rowToken == PaneScopeAspectDesigner.HideSolution(2633596)))
                ? (PaneScopeAspectDesigner.HideSolution(2633604) != 0)
                : (rowToken == PaneScopeAspectDesigner.HideSolution(2633600));

            if (separatorAhead)
            {
                // Consumes the first separator byte, then peeks at the next to see whether one
                // more must be consumed.
                int handles = this.messageList.OrderPackage.ReadByte();
                int diskToken = this.messageList.OrderPackage.Peek();

                // Only one particular first byte can start a two-byte separator that checks for a
                // specific follow-up byte.
                bool pairedSeparator = (rowToken == PaneScopeAspectDesigner.HideSolution(2633612))
                    ? (diskToken == PaneScopeAspectDesigner.HideSolution(2633616))
                    : (PaneScopeAspectDesigner.HideSolution(2633620) != 0);

                // A matching second byte is consumed directly. Otherwise a paired separator may
                // take up to two more bytes.
                if (diskToken == PaneScopeAspectDesigner.HideSolution(2633608))
                {
                    rowToken = this.messageList.OrderPackage.ReadByte();
                }
                else if (pairedSeparator)
                {
                    // Consumes the paired byte, then consumes one more if it matches the last
                    // expected value.
                    int cr = this.messageList.OrderPackage.ReadByte();
                    diskToken = this.messageList.OrderPackage.Peek();

                    if (diskToken == PaneScopeAspectDesigner.HideSolution(2633624))
                    {
                        rowToken = this.messageList.OrderPackage.ReadByte();
                    }
                }
            }

            // Key and value collection read from the dictionary object. The renames below work on
            // it in place.
            ImageCollection dictionaryType = activeAddress.SearchMethod();

            // Each of these blocks moves a value from an alternate key to its main key and nulls
            // the alternate. Later code reads only the main keys. If both are present, the
            // alternate's value wins.
            if (dictionaryType[SolutionEventArgs.logLength] != null)
            {
                dictionaryType[SolutionEventArgs.previousManager] = dictionaryType[SolutionEventArgs.logLength];
                dictionaryType[SolutionEventArgs.logLength] = null;
            }

            // An ImageList under the main key is passed to DeleteProject. A non-null result
            // replaces the entry, and null keeps the list.
            ImageList filterType = dictionaryType[SolutionEventArgs.previousManager] as ImageList;

            if (filterType != null)
            {
                WindowLoader resourcesObject = firstContainer.DeleteProject(filterType);

                if (resourcesObject != null)
                {
                    dictionaryType[SolutionEventArgs.previousManager] = resourcesObject;
                }
            }

            // Same alternate-to-main key move, for another entry.
            if (dictionaryType[SolutionEventArgs.queryToken] != null)
            {
                dictionaryType[SolutionEventArgs.generatorList] = dictionaryType[SolutionEventArgs.queryToken];
                dictionaryType[SolutionEventArgs.queryToken] = null;
            }

            // Same move for another entry.
            if (dictionaryType[SolutionEventArgs.containerPosition] != null)
            {
                dictionaryType[SolutionEventArgs.managerList] = dictionaryType[SolutionEventArgs.containerPosition];
                dictionaryType[SolutionEventArgs.containerPosition] = null;
            }

            // Same move, with the alternate key built by BuildDomain.
            if (dictionaryType[ImageOptionsAspectDesigner.BuildDomain(651125)] != null)
            {
                dictionaryType[SolutionEventArgs.addressAvailable] = dictionaryType[ImageOptionsAspectDesigner.BuildDomain(651125)];
                dictionaryType[ImageOptionsAspectDesigner.BuildDomain(651125)] = null;
            }

            // Same move for another entry.
            if (dictionaryType[SolutionEventArgs.pathHandle] != null)
            {
                dictionaryType[SolutionEventArgs.currentUserData] = dictionaryType[SolutionEventArgs.pathHandle];
                dictionaryType[SolutionEventArgs.pathHandle] = null;
            }

            // Same move, alternate key from BuildDomain.
            if (dictionaryType[ImageOptionsAspectDesigner.BuildDomain(651359)] != null)
            {
                dictionaryType[SolutionEventArgs.currentId] = dictionaryType[ImageOptionsAspectDesigner.BuildDomain(651359)];
                dictionaryType[ImageOptionsAspectDesigner.BuildDomain(651359)] = null;
            }

            // Same move for another entry.
            if (dictionaryType[SolutionEventArgs.lineMap] != null)
            {
                dictionaryType[SolutionEventArgs.variableCollection] = dictionaryType[SolutionEventArgs.lineMap];
                dictionaryType[SolutionEventArgs.lineMap] = null;
            }

            // Same move. The main key here is tested in the else branch below to decide whether
            // the data length is computed.
            if (dictionaryType[SolutionEventArgs.uri] != null)
            {
                dictionaryType[SolutionEventArgs.uriAvailable] = dictionaryType[SolutionEventArgs.uri];
                dictionaryType[SolutionEventArgs.uri] = null;
            }

            // Byte before the current one, as tracked by the end-scan loop. A fixed starting value
            // is used until a byte has been read.
            int cmdPdfInstanceType = PaneScopeAspectDesigner.HideSolution(2633628);

            CommandTree cmdTree = null;

            // With userDataDisposed true, the tree is built from the stream. With it false, the
            // data is only skipped, and null is returned.
            if (userDataDisposed == true)
            {
                // The dictionary is given the raw stream and a fixed flag so that AddProcess can
                // read the data from it.
                dictionaryType.ChangePartition = this.messageList.OrderPackage;
                dictionaryType.HideDatabase = (PaneScopeAspectDesigner.HideSolution(2633632) != 0);

                // Positions before and after AddProcess show whether it consumed the data itself.
                long bsPosition = this.messageList.OrderPackage.Position;

                cmdTree = ResourceScope.AddProcess(dictionaryType, (PaneScopeAspectDesigner.HideSolution(2633636) != 0), (PaneScopeAspectDesigner.HideSolution(2633640) != 0), (PaneScopeAspectDesigner.HideSolution(2633644) != 0), currentNode);

                long aePosition = this.messageList.OrderPackage.Position;

                // If AddProcess did not move the stream, the data is skipped by its
                // GenerateResource length, so the end scan starts after the data either way.
                if (bsPosition == aePosition)
                {
                    this.messageList.OrderPackage.Position += cmdTree.GenerateResource.Length;
                }

                // Looks at the next byte to set the previous-byte state for the end scan.
                rowToken = this.messageList.OrderPackage.Peek();

                if (rowToken == PaneScopeAspectDesigner.HideSolution(2633648))
                {
                    // This byte is not consumed. rowToken and the previous-byte value are set to
                    // fixed values instead.
                    rowToken = PaneScopeAspectDesigner.HideSolution(2633652);
                    cmdPdfInstanceType = PaneScopeAspectDesigner.HideSolution(2633656);
                }
                else if (rowToken == PaneScopeAspectDesigner.HideSolution(2633660))
                {
                    // This byte is consumed, and a fixed previous-byte value is recorded.
                    cmdPdfInstanceType = PaneScopeAspectDesigner.HideSolution(2633664);
                    this.messageList.OrderPackage.ReadByte();
                }
            }
            else
            {
                // The length is computed only when the key checked here is empty. Otherwise
                // rowToken keeps its peeked value and the scan starts from there.
                if (dictionaryType[SolutionEventArgs.uriAvailable] == null)
                {
                    // Reads three integer settings with fixed defaults. The default
                    // bytes-per-pixel is replaced when a value exists under the previousManager
                    // key.
                    int bmBits = dictionaryType.DeleteXmlFile(SolutionEventArgs.generatorList, PaneScopeAspectDesigner.HideSolution(2633668));
                    int amBits = dictionaryType.DeleteXmlFile(SolutionEventArgs.managerList, PaneScopeAspectDesigner.HideSolution(2633672));
                    int aeBits = dictionaryType.DeleteXmlFile(SolutionEventArgs.addressAvailable, PaneScopeAspectDesigner.HideSolution(2633676));

                    int bytesPerPixel = PaneScopeAspectDesigner.HideSolution(2633680);

                    if (dictionaryType[SolutionEventArgs.previousManager] != null)
                    {
                        ImageAttribute colorSpace = ImageAttribute.NavigateIcon(dictionaryType[SolutionEventArgs.previousManager]);
                        // Whatever NavigateIcon returns is used without a null check.
                        bytesPerPixel = colorSpace.RemoveEmulator;
                    }

                    // Fixed default stride, used when aeBits matches neither case.
                    int stride = PaneScopeAspectDesigner.HideSolution(2633684);

                    if (aeBits == PaneScopeAspectDesigner.HideSolution(2633688))
                    {
                        // Rounds up through the fixed addend and divisor, giving a whole-unit
                        // stride.
                        stride = ((bmBits + PaneScopeAspectDesigner.HideSolution(2633696)) / PaneScopeAspectDesigner.HideSolution(2633700));
                    }
                    else if (aeBits == PaneScopeAspectDesigner.HideSolution(2633692))
                    {
                        // Multiplies width by bytes per pixel. For example, bmBits 100 and
                        // bytesPerPixel 3 give a stride of 300.
                        stride = bmBits * bytesPerPixel;
                    }

                    // Skips amBits rows. In the example, 50 rows of 300 bytes move the stream
                    // forward 15000 bytes. rowToken is then set to a fixed value before the scan.
                    this.messageList.OrderPackage.Position += amBits * stride;
                    rowToken = PaneScopeAspectDesigner.HideSolution(2633704);
                }
            }

            // Reads bytes one at a time, keeping the previous byte in cmdPdfInstanceType, until
            // the while condition fails or a marker with suitable neighbours causes the break.
            while (((rowToken == PaneScopeAspectDesigner.HideSolution(2633740)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2633744))
            {
                if (rowToken == PaneScopeAspectDesigner.HideSolution(2633708))
                {
                    // After a specific byte, the following byte is consumed and checked for the
                    // second byte of the marker.
                    rowToken = this.messageList.OrderPackage.ReadByte();

                    if (rowToken == PaneScopeAspectDesigner.HideSolution(2633712))
                    {
                        int diskType = this.messageList.OrderPackage.Peek();

                        // The marker counts only if the next byte, peeked and not consumed, passes
                        // ClientStack.OrderPackage and an unsigned bound.
                        bool nextIsDelimiter = ClientStack.OrderPackage(diskType)
                            ? ((uint)diskType > (uint)PaneScopeAspectDesigner.HideSolution(2633716))
                            : (PaneScopeAspectDesigner.HideSolution(2633720) != 0);

                        // The byte before the marker must also qualify through
                        // ClientStack.OrderPackage and fixed-value checks, so a marker-like
                        // sequence inside the data is not taken as the end.
                        bool previousQualifies = (((!ClientStack.OrderPackage(cmdPdfInstanceType)) || (cmdPdfInstanceType == PaneScopeAspectDesigner.HideSolution(2633724))) && (cmdPdfInstanceType != PaneScopeAspectDesigner.HideSolution(2633728)))
                            ? (cmdPdfInstanceType == PaneScopeAspectDesigner.HideSolution(2633732))
                            : (PaneScopeAspectDesigner.HideSolution(2633736) != 0);

                        if (nextIsDelimiter && previousQualifies)
                        {
                            break;
                        }
                    }
                }

                // The current byte becomes the previous one before the next read.
                cmdPdfInstanceType = rowToken;
                rowToken = this.messageList.OrderPackage.ReadByte();
            }

            // Null when userDataDisposed was false; otherwise the tree built by AddProcess.
            return cmdTree;
        }
    }
}
