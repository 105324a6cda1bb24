/*
 * Turns a stream of parsed content operators into calls on an OptionsResolver. Each operator
 * arrives as a kind, a numeric operand array and a list of object operands. SymbolTable builds on
 * MemoryLoader and uses its resource store (currentPropStore) to resolve named object operands
 * before passing them on. When the resolver's SortRegistry flag is set at construction, a
 * NodeFactory helper receives every operator first. Cases that need the helper's results read them
 * from its LoadDrive map and then clear it, so the helper must run before the switch on each call.
 * OperandCount sizes the variable-length colour operand copies.
 */
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Operator dispatcher over MemoryLoader. It holds an optional NodeFactory helper and the
    /// OptionsResolver that receives the dispatched calls.
    /// </summary>
    internal class SymbolTable : MemoryLoader
    {
        /// <summary>
        /// Optional helper, non-null only when SortRegistry was true at construction. Each null
        /// check on it in FindPartition skips both the forwarding and the LoadDrive lookups,
        /// leaving those arguments null.
        /// </summary>
        private NodeFactory lineAvailable;
        /// <summary>
        /// Receiver of every operator that has a case in the switch; set once in the constructor
        /// and never replaced.
        /// </summary>
        private OptionsResolver idSet;

        /// <summary>
        /// The parameter named lineAvailable is the TextFileStack handed to the base, and it
        /// shadows the NodeFactory field. Inside this constructor, bare lineAvailable means the
        /// parameter and only this.lineAvailable means the field. The resolver is stored before the
        /// flag check, so it is set whether or not the helper is built.
        /// </summary>
        internal SymbolTable(TextFileStack lineAvailable, OptionsResolver managerInitialized, byte[] activeMessage) : base(lineAvailable, activeMessage)
        {
            this.idSet = managerInitialized;

            // The flag is read once, here; changing SortRegistry later does not add or remove the
            // helper for an existing instance.
            if (managerInitialized.SortRegistry)
            {
                // The helper is built over the same TextFileStack and byte array the base
                // receives, plus one extra integer setting.
                this.lineAvailable = new NodeFactory(lineAvailable, PaneManagerContextEditor.SaveLine(2640926), activeMessage);

                // Configuration for the helper. EditConfig is copied from the stack's
                // ClearResource, and the two flags come from integer settings tested against zero,
                // so any non-zero setting means true.
                Database state = new Database(null);
                state.EditConfig = lineAvailable.ClearResource;
                state.ReduceDialog = PaneManagerContextEditor.SaveLine(2640930) != 0;
                state.JoinEmulator = PaneManagerContextEditor.SaveLine(2640934) != 0;
                // The state is attached only after all three of its fields are filled in.
                this.lineAvailable.SaveMenu = state;
            }
        }

        /// <summary>
        /// Here lineAvailable is the operator kind and again shadows the field, which is reached
        /// only as this.lineAvailable; managerInitialized carries the numeric operands and
        /// activeMessage the object operands. Kinds with no case still reach the helper through the
        /// forward below, but the resolver is not called for them.
        /// </summary>
        public override void FindPartition(PdfContentStreamOperatorType lineAvailable, double[] managerInitialized, List<OptionsConverter> activeMessage)
        {
            // The forward must come first. The cases below read this.lineAvailable.LoadDrive right
            // afterwards, so whatever the helper records there for this operator is what they
            // find.
            if (this.lineAvailable != null)
            {
                this.lineAvailable.FindPartition(lineAvailable, managerInitialized, activeMessage);
            }

            // Per-call slots for values taken from the helper's LoadDrive. Each starts null, so
            // without a helper the resolver receives null for them.
            DialogLayout cfbBlockIndex = null;
            ClientInfo dataRowView = null;
            ControlDesigner controlDesigner = null;

            switch (lineAvailable)
            {
                // Operators with no operands map directly to one resolver call each, with no
                // helper lookup and no operand reads.
                case PdfContentStreamOperatorType.BeginText:
                {
                    this.idSet.ToggleDatabase();

                    break;
                }
                case PdfContentStreamOperatorType.EndText:
                {
                    this.idSet.EditConfig();

                    break;
                }
                case PdfContentStreamOperatorType.BeginCompatibilitySection:
                {
                    this.idSet.RemoveProcess();

                    break;
                }
                case PdfContentStreamOperatorType.EndCompatibilitySection:
                {
                    this.idSet.DisposeMethod();

                    break;
                }
                case PdfContentStreamOperatorType.EndMarkedContent:
                {
                    this.idSet.ExitAssistant();

                    break;
                }
                case PdfContentStreamOperatorType.CloseSubpath:
                {
                    this.idSet.EditSymbol();

                    break;
                }
                case PdfContentStreamOperatorType.SaveGraphicsState:
                {
                    this.idSet.AttachNetwork();

                    break;
                }
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                {
                    this.idSet.ReduceDialog();

                    break;
                }
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                {
                    this.idSet.JoinEmulator();

                    break;
                }
                // The same pattern runs through SetClipEvenOdd. Read one LoadDrive entry by key
                // and keep it only if it is a DialogLayout, since the as-cast gives null for any
                // other type. Then clear the whole map so nothing carries over to the next
                // operator. The resolver is called even without a helper, with a null layout.
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640286)] as DialogLayout;

                        // The clear comes after the read, so the value just taken is kept;
                        // swapping the two lines would read from a map that had already been
                        // emptied.
                        this.lineAvailable.LoadDrive.Clear();
                    }

                    // cfbBlockIndex is either the layout found above or the null it was
                    // initialised with.
                    this.idSet.CopyLine(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640290)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.ReplaceTextFile(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640294)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.HidePartition(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640298)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.DetachStore(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.FillNonZero:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640302)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.PublishReference(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.FillNonZero2:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640306)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.ProcessMenu(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.FillOddEven:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640310)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.SelectMenuItem(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.Stroke:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640314)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.AddAssembly(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.CloseStroke:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640318)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.CopyMethod(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.EndPath:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640322)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.DisableAssistant(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.SetClipNonZero:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640326)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.DisposeGroup(cfbBlockIndex);

                    break;
                }
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                {
                    if (this.lineAvailable != null)
                    {
                        cfbBlockIndex = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640330)] as DialogLayout;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.SaveAspect(cfbBlockIndex);

                    break;
                }
                // Six numeric operands are read by fixed index and passed in order. No length
                // check precedes the reads, so the operand array must hold at least that many
                // entries.
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                {
                    this.idSet.FreeView(managerInitialized[PaneManagerContextEditor.SaveLine(2640334)], managerInitialized[PaneManagerContextEditor.SaveLine(2640338)], managerInitialized[PaneManagerContextEditor.SaveLine(2640342)], managerInitialized[PaneManagerContextEditor.SaveLine(2640346)], managerInitialized[PaneManagerContextEditor.SaveLine(2640350)], managerInitialized[PaneManagerContextEditor.SaveLine(2640354)]);

                    break;
                }
                // Two numeric operands go to RemoveGroup; the bounding-box variant below passes
                // six.
                case PdfContentStreamOperatorType.SetType3GlyphWidth:
                {
                    this.idSet.RemoveGroup(managerInitialized[PaneManagerContextEditor.SaveLine(2640358)], managerInitialized[PaneManagerContextEditor.SaveLine(2640362)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox:
                {
                    this.idSet.ShowConnection(managerInitialized[PaneManagerContextEditor.SaveLine(2640366)], managerInitialized[PaneManagerContextEditor.SaveLine(2640370)], managerInitialized[PaneManagerContextEditor.SaveLine(2640374)], managerInitialized[PaneManagerContextEditor.SaveLine(2640378)], managerInitialized[PaneManagerContextEditor.SaveLine(2640382)], managerInitialized[PaneManagerContextEditor.SaveLine(2640386)]);

                    break;
                }
                // The gray, RGB and CMYK fill and stroke cases pass one, three and four numeric
                // operands respectively, in operand order, with no conversion.
                case PdfContentStreamOperatorType.SetGrayFill:
                {
                    this.idSet.SelectProcess(managerInitialized[PaneManagerContextEditor.SaveLine(2640390)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetGrayStroke:
                {
                    this.idSet.DetachVector(managerInitialized[PaneManagerContextEditor.SaveLine(2640394)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetRgbFill:
                {
                    this.idSet.BuildBitmap(managerInitialized[PaneManagerContextEditor.SaveLine(2640398)], managerInitialized[PaneManagerContextEditor.SaveLine(2640402)], managerInitialized[PaneManagerContextEditor.SaveLine(2640406)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetRgbStroke:
                {
                    this.idSet.CloneMenuItem(managerInitialized[PaneManagerContextEditor.SaveLine(2640410)], managerInitialized[PaneManagerContextEditor.SaveLine(2640414)], managerInitialized[PaneManagerContextEditor.SaveLine(2640418)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetCmykFill:
                {
                    this.idSet.DetachRegistry(managerInitialized[PaneManagerContextEditor.SaveLine(2640422)], managerInitialized[PaneManagerContextEditor.SaveLine(2640426)], managerInitialized[PaneManagerContextEditor.SaveLine(2640430)], managerInitialized[PaneManagerContextEditor.SaveLine(2640434)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetCmykStroke:
                {
                    this.idSet.ResolveNetwork(managerInitialized[PaneManagerContextEditor.SaveLine(2640438)], managerInitialized[PaneManagerContextEditor.SaveLine(2640442)], managerInitialized[PaneManagerContextEditor.SaveLine(2640446)], managerInitialized[PaneManagerContextEditor.SaveLine(2640450)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetMiterLimit:
                {
                    this.idSet.ChangeDomain(managerInitialized[PaneManagerContextEditor.SaveLine(2640454)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                {
                    this.idSet.ViewVector(managerInitialized[PaneManagerContextEditor.SaveLine(2640458)]);

                    break;
                }
                // The int cast truncates toward zero, so an operand of 1.9 arrives as 1 and -0.5
                // as 0; SetLineCap and SetTextRendering behave the same way.
                case PdfContentStreamOperatorType.SetLineJoin:
                {
                    this.idSet.LoadReference((int)managerInitialized[PaneManagerContextEditor.SaveLine(2640462)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetLineCap:
                {
                    this.idSet.QuoteComponent((int)managerInitialized[PaneManagerContextEditor.SaveLine(2640466)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetLineWidth:
                {
                    this.idSet.CleanComponent(managerInitialized[PaneManagerContextEditor.SaveLine(2640470)]);

                    break;
                }
                // This case mixes both operand lists: the array part comes from an object operand,
                // the remaining value from the numeric array.
                case PdfContentStreamOperatorType.SetLineDashPattern:
                {
                    SolutionList traceGroups = null;

                    // The object operand is read only when the list has more entries than the
                    // threshold. Otherwise, or when the entry is not a SolutionList, the resolver
                    // receives a null array.
                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640474))
                    {
                        traceGroups = activeMessage[PaneManagerContextEditor.SaveLine(2640478)] as SolutionList;
                    }

                    // SavePage converts the list into the double array passed on; it is called
                    // only on a non-null list.
                    double[] ad = traceGroups != null ? traceGroups.SavePage() : null;
                    this.idSet.ClearResource(ad, managerInitialized[PaneManagerContextEditor.SaveLine(2640482)]);
                    break;
                }
                // Path-construction cases from here to VCurveTo pass their coordinates by fixed
                // index and do not touch the helper.
                case PdfContentStreamOperatorType.MoveTo:
                {
                    this.idSet.ResolveImage(managerInitialized[PaneManagerContextEditor.SaveLine(2640486)], managerInitialized[PaneManagerContextEditor.SaveLine(2640490)]);

                    break;
                }
                case PdfContentStreamOperatorType.LineTo:
                {
                    this.idSet.SelectIcon(managerInitialized[PaneManagerContextEditor.SaveLine(2640494)], managerInitialized[PaneManagerContextEditor.SaveLine(2640498)]);

                    break;
                }
                case PdfContentStreamOperatorType.Rectangle:
                {
                    this.idSet.SaveDevice(managerInitialized[PaneManagerContextEditor.SaveLine(2640502)], managerInitialized[PaneManagerContextEditor.SaveLine(2640506)], managerInitialized[PaneManagerContextEditor.SaveLine(2640510)], managerInitialized[PaneManagerContextEditor.SaveLine(2640514)]);

                    break;
                }
                case PdfContentStreamOperatorType.CCurveTo:
                {
                    this.idSet.OrderComponent(managerInitialized[PaneManagerContextEditor.SaveLine(2640518)], managerInitialized[PaneManagerContextEditor.SaveLine(2640522)], managerInitialized[PaneManagerContextEditor.SaveLine(2640526)], managerInitialized[PaneManagerContextEditor.SaveLine(2640530)], managerInitialized[PaneManagerContextEditor.SaveLine(2640534)], managerInitialized[PaneManagerContextEditor.SaveLine(2640538)]);

                    break;
                }
                case PdfContentStreamOperatorType.YCurveTo:
                {
                    this.idSet.EditBuilder(managerInitialized[PaneManagerContextEditor.SaveLine(2640542)], managerInitialized[PaneManagerContextEditor.SaveLine(2640546)], managerInitialized[PaneManagerContextEditor.SaveLine(2640550)], managerInitialized[PaneManagerContextEditor.SaveLine(2640554)]);

                    break;
                }
                case PdfContentStreamOperatorType.VCurveTo:
                {
                    this.idSet.ExitToolbar(managerInitialized[PaneManagerContextEditor.SaveLine(2640558)], managerInitialized[PaneManagerContextEditor.SaveLine(2640562)], managerInitialized[PaneManagerContextEditor.SaveLine(2640566)], managerInitialized[PaneManagerContextEditor.SaveLine(2640570)]);

                    break;
                }
                // The colour components are a variable-length tail of the numeric array. One
                // operand gives the requested count, OperandCount clamps it to what the array
                // holds past the start offset, and Array.Copy moves exactly that many values into
                // a new array.
                case PdfContentStreamOperatorType.SetFillColor:
                {
                    // For example, with four operands, an offset of 1 and a count operand of 3,
                    // the array has length 3. A count of 5 would be clamped to 3, and a count of 0
                    // or NaN gives an empty array rather than null.
                    double[] message = new double[OperandCount(managerInitialized, managerInitialized[PaneManagerContextEditor.SaveLine(2640574)], PaneManagerContextEditor.SaveLine(2640578))];
                    // Copying message.Length values stays inside both arrays because that length
                    // was already clamped to the space after the offset.
                    Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2640578), message, PaneManagerContextEditor.SaveLine(2640582), message.Length);

                    this.idSet.DeployNode(message);
                    break;
                }
                case PdfContentStreamOperatorType.SetStrokeColor:
                {
                    double[] message = new double[OperandCount(managerInitialized, managerInitialized[PaneManagerContextEditor.SaveLine(2640586)], PaneManagerContextEditor.SaveLine(2640590))];
                    Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2640590), message, PaneManagerContextEditor.SaveLine(2640594), message.Length);

                    this.idSet.TestSelection(message);
                    break;
                }
                // Unlike SetFillColor, components are copied only when the tested operand exceeds
                // a threshold. Otherwise message stays null, and QuoteWindow must accept a null
                // component array.
                case PdfContentStreamOperatorType.SetFillColorN:
                {
                    double[] message = null;

                    if (managerInitialized[PaneManagerContextEditor.SaveLine(2640598)] > PaneManagerContextEditor.AttachDrive(2640602))
                    {
                        message = new double[OperandCount(managerInitialized, managerInitialized[PaneManagerContextEditor.SaveLine(2640610)], PaneManagerContextEditor.SaveLine(2640614))];
                        Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2640614), message, PaneManagerContextEditor.SaveLine(2640618), message.Length);
                    }

                    DriveLoader syntaxAnB = null;
                    AddinHelper navOnlyC = null;

                    // The named object operand is looked up through the base's resource store,
                    // taken as a TextFileStack. Any result of AddAspect is later handed to
                    // UnregisterTreeNode.
                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640622))
                    {
                        syntaxAnB = activeMessage[PaneManagerContextEditor.SaveLine(2640626)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        navOnlyC = managerB.AddAspect(syntaxAnB);
                    }

                    // QuoteWindow receives the components and the name even when both are null.
                    this.idSet.QuoteWindow(message, syntaxAnB);

                    // UnregisterTreeNode runs only when the store returned an object, and it runs
                    // after the colour call, so the resolver gets the colour before that object.
                    if (navOnlyC != null)
                    {
                        this.idSet.UnregisterTreeNode(navOnlyC);
                    }

                    break;
                }
                // Stroke-side counterpart of SetFillColorN with the same threshold test and store
                // lookup; it ends in AttachBitmap instead of QuoteWindow.
                case PdfContentStreamOperatorType.SetStrokeColorN:
                {
                    double[] message = null;

                    if (managerInitialized[PaneManagerContextEditor.SaveLine(2640630)] > PaneManagerContextEditor.AttachDrive(2640634))
                    {
                        message = new double[OperandCount(managerInitialized, managerInitialized[PaneManagerContextEditor.SaveLine(2640642)], PaneManagerContextEditor.SaveLine(2640646))];
                        Array.Copy(managerInitialized, PaneManagerContextEditor.SaveLine(2640646), message, PaneManagerContextEditor.SaveLine(2640650), message.Length);
                    }

                    DriveLoader syntaxAnBnD = null;
                    AddinHelper navOnlyC = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640654))
                    {
                        syntaxAnBnD = activeMessage[PaneManagerContextEditor.SaveLine(2640658)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        navOnlyC = managerB.AddAspect(syntaxAnBnD);
                    }

                    this.idSet.AttachBitmap(message, syntaxAnBnD);

                    if (navOnlyC != null)
                    {
                        this.idSet.UnregisterTreeNode(navOnlyC);
                    }

                    break;
                }
                // The store's ExitImage lookup takes precedence. When it returns null, the
                // DriveLoader operand itself is used as the block, so a name with no store entry
                // still reaches SolutionOptions.ViewVector.
                case PdfContentStreamOperatorType.SetFillColorSpace:
                {
                    DriveLoader syntaxAnBnDnE = null;
                    OptionsConverter block = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640662))
                    {
                        syntaxAnBnDnE = activeMessage[PaneManagerContextEditor.SaveLine(2640666)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        block = managerB.ExitImage(syntaxAnBnDnE);

                        if (block == null)
                        {
                            block = syntaxAnBnDnE;
                        }
                    }

                    // If the object list was too short, both arguments come from null: the name is
                    // null and ViewVector is given a null block.
                    this.idSet.PublishPane(syntaxAnBnDnE, SolutionOptions.ViewVector(block));

                    break;
                }
                // Same resolution as SetFillColorSpace; it ends in BatchBuildNetwork.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                {
                    DriveLoader syntaxAnBnDnEn = null;
                    OptionsConverter block = null;
                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640670))
                    {
                        syntaxAnBnDnEn = activeMessage[PaneManagerContextEditor.SaveLine(2640674)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        block = managerB.ExitImage(syntaxAnBnDnEn);

                        if (block == null)
                        {
                            block = syntaxAnBnDnEn;
                        }
                    }

                    this.idSet.BatchBuildNetwork(syntaxAnBnDnEn, SolutionOptions.ViewVector(block));

                    break;
                }
                // The OpenQueue result is kept only if it is an AspectStack; any other result
                // becomes null before AddStub sees it.
                case PdfContentStreamOperatorType.SetGraphicsState:
                {
                    DriveLoader syntaxAnBnDnEnF = null;
                    AddinHelper navOnlyB = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640678))
                    {
                        syntaxAnBnDnEnF = activeMessage[PaneManagerContextEditor.SaveLine(2640682)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        // The cast also means an AspectStack is usable as an AddinHelper, which
                        // lets it share the navOnlyB slot.
                        navOnlyB = managerB.OpenQueue(syntaxAnBnDnEnF) as AspectStack;
                    }

                    this.idSet.AddStub(syntaxAnBnDnEnF, navOnlyB);

                    break;
                }
                // The shading object comes from the store's DeployNode lookup and is passed
                // together with its name to DetachClient.
                case PdfContentStreamOperatorType.SetShading:
                {
                    DriveLoader syntaxAnBnDnEnFn = null;
                    AddinHelper navOnlyBn = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640686))
                    {
                        syntaxAnBnDnEnFn = activeMessage[PaneManagerContextEditor.SaveLine(2640690)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        navOnlyBn = managerB.DeployNode(syntaxAnBnDnEnFn);
                    }

                    this.idSet.DetachClient(syntaxAnBnDnEnFn, navOnlyBn);

                    break;
                }
                // Only the name operand is passed; no store lookup is made for this operator.
                case PdfContentStreamOperatorType.SetRenderingIntent:
                {
                    DriveLoader syntaxAnBnDnEnFnG = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640694))
                    {
                        syntaxAnBnDnEnFnG = activeMessage[PaneManagerContextEditor.SaveLine(2640698)] as DriveLoader;
                    }

                    this.idSet.ViewPane(syntaxAnBnDnEnFnG);

                    break;
                }
                // The text-state cases through SetTextLeading pass one numeric operand each,
                // unchanged.
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                {
                    this.idSet.ExtractStub(managerInitialized[PaneManagerContextEditor.SaveLine(2640702)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetWordSpacing:
                {
                    this.idSet.AttachCommand(managerInitialized[PaneManagerContextEditor.SaveLine(2640706)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                {
                    this.idSet.LoadCommand(managerInitialized[PaneManagerContextEditor.SaveLine(2640710)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetTextRise:
                {
                    this.idSet.IncreaseDockingPane(managerInitialized[PaneManagerContextEditor.SaveLine(2640714)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetTextLeading:
                {
                    this.idSet.FormatTeltanex(managerInitialized[PaneManagerContextEditor.SaveLine(2640718)]);

                    break;
                }
                case PdfContentStreamOperatorType.SetTextRendering:
                {
                    this.idSet.CheckAddin((int)managerInitialized[PaneManagerContextEditor.SaveLine(2640722)]);

                    break;
                }
                // The two text-position cases each pass a pair of operands read by fixed index.
                case PdfContentStreamOperatorType.MoveTextPosition:
                {
                    this.idSet.NavigateAssembly(managerInitialized[PaneManagerContextEditor.SaveLine(2640726)], managerInitialized[PaneManagerContextEditor.SaveLine(2640730)]);

                    break;
                }
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                {
                    this.idSet.FreeActivator(managerInitialized[PaneManagerContextEditor.SaveLine(2640734)], managerInitialized[PaneManagerContextEditor.SaveLine(2640738)]);

                    break;
                }
                // Six text-matrix operands are passed in operand order, read without a length
                // check like ConcatenateMatrix.
                case PdfContentStreamOperatorType.SetTextMatrix:
                {
                    this.idSet.ExtractTemplate(managerInitialized[PaneManagerContextEditor.SaveLine(2640742)], managerInitialized[PaneManagerContextEditor.SaveLine(2640746)], managerInitialized[PaneManagerContextEditor.SaveLine(2640750)], managerInitialized[PaneManagerContextEditor.SaveLine(2640754)], managerInitialized[PaneManagerContextEditor.SaveLine(2640758)], managerInitialized[PaneManagerContextEditor.SaveLine(2640762)]);

                    break;
                }
                // The font object is resolved through the store's ExtractOutline, and then the
                // size is chosen.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                {
                    DriveLoader syntaxAnD = null;
                    AddinHelper navOnlyA = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640766))
                    {
                        syntaxAnD = activeMessage[PaneManagerContextEditor.SaveLine(2640770)] as DriveLoader;

                        TextFileStack managerB = currentPropStore as TextFileStack;

                        navOnlyA = managerB.ExtractOutline(syntaxAnD);
                    }

                    // The size starts at a default and is replaced by the operand only when that
                    // operand exceeds a threshold. An operand not above it keeps the default, and
                    // so does NaN, because every comparison with NaN is false.
                    double wo = PaneManagerContextEditor.AttachDrive(2640774);

                    if (managerInitialized[PaneManagerContextEditor.SaveLine(2640782)] > PaneManagerContextEditor.AttachDrive(2640786))
                    {
                        wo = managerInitialized[PaneManagerContextEditor.SaveLine(2640794)];
                    }

                    // OpenQueue receives the name, the chosen size and the resolved font object,
                    // any of which besides the size may be null.
                    this.idSet.OpenQueue(syntaxAnD, wo, navOnlyA);

                    break;
                }
                // The text-showing cases combine an object operand from the list with a ClientInfo
                // from the helper's LoadDrive. They clear the map afterwards as the path cases do;
                // without a helper the ClientInfo stays null.
                case PdfContentStreamOperatorType.ShowText:
                {
                    BuilderResolver builderC = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640798))
                    {
                        builderC = activeMessage[PaneManagerContextEditor.SaveLine(2640802)] as BuilderResolver;
                    }

                    if (this.lineAvailable != null)
                    {
                        dataRowView = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640806)] as ClientInfo;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.TestOutline(builderC, dataRowView);

                    break;
                }
                // ShowText2 takes its operand as a SolutionList rather than a BuilderResolver, and
                // the as-cast gives null for anything else.
                case PdfContentStreamOperatorType.ShowText2:
                {
                    SolutionList managerH = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640810))
                    {
                        managerH = activeMessage[PaneManagerContextEditor.SaveLine(2640814)] as SolutionList;
                    }

                    if (this.lineAvailable != null)
                    {
                        dataRowView = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640818)] as ClientInfo;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.ExtractOutline(managerH, dataRowView);

                    break;
                }
                case PdfContentStreamOperatorType.ShowText3:
                {
                    BuilderResolver builderC = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640822))
                    {
                        builderC = activeMessage[PaneManagerContextEditor.SaveLine(2640826)] as BuilderResolver;
                    }

                    if (this.lineAvailable != null)
                    {
                        dataRowView = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640830)] as ClientInfo;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.ExitImage(builderC, dataRowView);

                    break;
                }
                // ShowText4 also passes two numeric operands, read by fixed index, between the
                // text object and the ClientInfo.
                case PdfContentStreamOperatorType.ShowText4:
                {
                    BuilderResolver builderC = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640834))
                    {
                        builderC = activeMessage[PaneManagerContextEditor.SaveLine(2640838)] as BuilderResolver;
                    }

                    if (this.lineAvailable != null)
                    {
                        dataRowView = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640842)] as ClientInfo;

                        this.lineAvailable.LoadDrive.Clear();
                    }

                    this.idSet.AddAspect(builderC, managerInitialized[PaneManagerContextEditor.SaveLine(2640846)], managerInitialized[PaneManagerContextEditor.SaveLine(2640850)], dataRowView);

                    break;
                }
                // The tag name is guarded by the count check, but the second object operand is
                // read and cast directly; a value that is not an AddinHelper arrives as null.
                case PdfContentStreamOperatorType.BeginMarkedContentPropertyList:
                {
                    DriveLoader syntaxAnBe = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640854))
                    {
                        syntaxAnBe = activeMessage[PaneManagerContextEditor.SaveLine(2640858)] as DriveLoader;
                    }

                    this.idSet.ListControl(syntaxAnBe, activeMessage[PaneManagerContextEditor.SaveLine(2640862)] as AddinHelper);

                    break;
                }
                // Marked-content cases with a single tag pass only the name, which is null when
                // the list is too short or the entry is not a DriveLoader.
                case PdfContentStreamOperatorType.BeginMarkedContent:
                {
                    DriveLoader syntaxAnBeg = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640866))
                    {
                        syntaxAnBeg = activeMessage[PaneManagerContextEditor.SaveLine(2640870)] as DriveLoader;
                    }

                    this.idSet.ExtractSelection(syntaxAnBeg);

                    break;
                }
                // Same shape as BeginMarkedContentPropertyList, ending in SavePage.
                case PdfContentStreamOperatorType.DefineMarkedContentPropertyList:
                {
                    DriveLoader syntaxAnBeg = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640874))
                    {
                        syntaxAnBeg = activeMessage[PaneManagerContextEditor.SaveLine(2640878)] as DriveLoader;
                    }

                    this.idSet.SavePage(syntaxAnBeg, activeMessage[PaneManagerContextEditor.SaveLine(2640882)] as AddinHelper);

                    break;
                }
                case PdfContentStreamOperatorType.DefineMarkedContent:
                {
                    DriveLoader syntaxAnBeg = null;

                    if (activeMessage.Count > PaneManagerContextEditor.SaveLine(2640886))
                    {
                        syntaxAnBeg = activeMessage[PaneManagerContextEditor.SaveLine(2640890)] as DriveLoader;
                    }

                    this.idSet.AddMethod(syntaxAnBeg);

                    break;
                }
                // With a helper, the image description comes from LoadDrive as a ControlDesigner,
                // and the designer's ViewVector.DisableAssistant object is passed alongside it.
                case PdfContentStreamOperatorType.BeginImage:
                {

                    if (this.lineAvailable != null)
                    {
                        controlDesigner = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640894)] as ControlDesigner;

                        this.lineAvailable.LoadDrive.Clear();

                        this.idSet.ProcessControl(controlDesigner.ViewVector.DisableAssistant, controlDesigner);
                    }
                    else
                    {
                        // Without a helper, the inline image is built here. nextMessage.EditConfig
                        // produces a keyed object from pathDisposed and two integer settings, and
                        // its entries are read by SelectionLoader keys.
                        AddinHelper navOnly = nextMessage.EditConfig(pathDisposed, PaneManagerContextEditor.SaveLine(2640898), PaneManagerContextEditor.SaveLine(2640902));
                        DriveLoader poApTextBox = navOnly[SelectionLoader.urlList] as DriveLoader;
                        // BatchBuildQueue processes that object against the resource store, with a
                        // boolean derived from a non-zero integer setting.
                        StubDictionary processStub = BatchBuildQueue(base.currentPropStore as TextFileStack, navOnly, PaneManagerContextEditor.SaveLine(2640906) != 0, null);
                        OptionsConverter refreshPath = navOnly[SelectionLoader.firstMessage];
                        byte[] saveSearchFile = new byte[processStub.DetachVector.Length];
                        System.IO.MemoryStream bufferStream = new System.IO.MemoryStream(saveSearchFile);

                        processStub.DetachVector.WriteTo(bufferStream);

                        if (processStub.AddAssembly)
                        {
                            for (int x = PaneManagerContextEditor.SaveLine(2640910); x < saveSearchFile.Length; x += PaneManagerContextEditor.SaveLine(2640914))
                            {
                                saveSearchFile[x] = (byte)~saveSearchFile[x];
                            }
                        }

                        // The queryHandle entry is set to null before the object is handed over,
                        // so ProcessControl receives it with that entry emptied.
                        navOnly[SelectionLoader.queryHandle] = null;

                        // On this path the designer argument is null, unlike the helper path
                        // above.
                        this.idSet.ProcessControl(navOnly, null);
                    }

                    break;
                }
                // Resolves the named object in the store and branches on one of its string values.
                case PdfContentStreamOperatorType.DisplayXObject:
                {
                    string versString = null;

                    // The name is read without a count check, so the object list must hold that
                    // element.
                    DriveLoader syntaxAnBeg = activeMessage[PaneManagerContextEditor.SaveLine(2640918)] as DriveLoader;

                    TextFileStack aerCrmSpace = base.currentPropStore as TextFileStack;

                    // The as-cast leaves conjunctionSc null when the lookup result is not a
                    // WindowType, which sends control to the outer else branch.
                    WindowType conjunctionSc = aerCrmSpace.TestOutline(syntaxAnBeg) as WindowType;

                    if (conjunctionSc != null)
                    {
                        // CleanPackage reads a string from the object with a null fallback; the ==
                        // test below compares string contents, not references.
                        versString = conjunctionSc.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), null);

                        if (versString == IconConverterContextEditor.NavigateXmlFile(14702))
                        {
                            if (this.lineAvailable != null)
                            {
                                // On a match, the helper's ControlDesigner is fetched and the map
                                // cleared as in BeginImage, so SaveEmulator receives name, object
                                // and designer.
                                controlDesigner = this.lineAvailable.LoadDrive[PaneManagerContextEditor.SaveLine(2640922)] as ControlDesigner;

                                this.lineAvailable.LoadDrive.Clear();
                            }

                            this.idSet.SaveEmulator(syntaxAnBeg, conjunctionSc, controlDesigner);
                        }
                        else
                        {
                            // Any other value goes to FindIcon and then CloseSolution, in that
                            // order, with no helper lookup and no designer.
                            this.idSet.FindIcon(syntaxAnBeg, conjunctionSc);
                            this.idSet.CloseSolution(conjunctionSc);
                        }
                    }
                    else
                    {
                        // SaveEmulator still runs when the lookup gave no WindowType. It gets a
                        // null object and a null designer, because controlDesigner is assigned
                        // only in the matching branch.
                        this.idSet.SaveEmulator(syntaxAnBeg, conjunctionSc, controlDesigner);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Returns how many values to copy from operands, starting at offset, for a requested
        /// count. The result lies between 0 and the number of entries after the offset: NaN or
        /// non-positive counts give 0, larger counts are clamped and fractional counts are
        /// truncated. With 6 operands and offset 1: count 3 returns 3, count 9 returns 5, count 2.7
        /// returns 2.
        /// </summary>
        private static int OperandCount(double[] operands, double count, int offset)
        {
            // Math.Max keeps available from going negative when offset is past the end; for
            // example, length 3 with offset 5 gives 0 rather than -2.
            int available = Math.Max(0, operands.Length - offset);

            // NaN must be caught here, because both later comparisons are false for NaN, so it
            // would otherwise reach the int cast.
            if (double.IsNaN(count) || count <= 0)
            {
                return 0;
            }

            // Comparing as double before casting means a very large count such as 1e12 returns
            // available instead of being cast to int.
            return count >= available ? available : (int)count;
        }
    }
}
