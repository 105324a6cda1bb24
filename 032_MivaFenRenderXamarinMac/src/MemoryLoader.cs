/*
 * Interprets a PDF page content stream one operator at a time and turns it into calls on callback
 * fields that the rest of the renderer assigns, such as the stroke, fill, clip, image, shading,
 * form and glyph callbacks. HandleOperator is the single entry point: it validates operands, keeps
 * a boolean stack for optional-content visibility, then dispatches on the operator type. Path
 * operators build up containerList, and painting operators consume it, apply any clip that W or W*
 * left pending, and reset the path through EditAddin. Text operators update the text matrices on
 * the top PdfRenderingGraphicsState, and strings flow through ClearStore, PublishDialog and
 * LoadConnection, which place each glyph. Graphics states are pushed by q, popped by Q and
 * recycled through a pool. Errors are thrown or appended to a caller-owned list according to
 * categoryHandle, and fonts are cached per loader by resource name and across loaders by object
 * number.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Filters;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    ///     Parses page content and forwards the drawing operations to the renderer.
    /// </summary>
    internal partial class MemoryLoader : PdfContentParser
    {
        /// <summary>
        /// Page index stamped on every PdfRenderingError this loader records.
        /// </summary>
        private int variableID;
        /// <summary>
        /// Pool of graphics states released by Q; IncreaseDatabase takes from it before allocating
        /// a new state.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> categoryHeader;
        /// <summary>
        /// Caller-owned error list shared with the caller; errors are appended and never removed
        /// here.
        /// </summary>
        private List<PdfRenderingError> urlID;
        private bool parentKeywords;
        /// <summary>
        /// Rendering flags passed through to soft-mask and shading construction.
        /// </summary>
        private int activeUrl;
        /// <summary>
        /// Optional content properties; when null, EditAspect reports every marked section as
        /// visible.
        /// </summary>
        private PdfCosDictionary childColor;
        /// <summary>
        /// Layer target; None turns off all BDC/BMC/EMC visibility tracking, so nextLog stays true.
        /// </summary>
        private PdfLayerRenderTarget firstAddress;
        /// <summary>
        /// One entry per open BDC or BMC, each holding the effective visibility inside that
        /// section, so EMC can restore the enclosing value by peeking after a pop.
        /// </summary>
        private Stack<bool> previousUri;
        /// <summary>
        /// Current effective visibility; every painting, shading, image and text-show handler
        /// checks it before drawing.
        /// </summary>
        private bool nextLog;
        private string currentVersion;
        /// <summary>
        /// Scratch buffer for per-glyph font metrics; ToggleComponent and RebuildImage write into
        /// it and LoadConnection reads entries 2, 3 and 4, so its contents are only valid right
        /// after one of those calls.
        /// </summary>
        private double[] keywordsAvailable;
        /// <summary>
        /// The path under construction; path operators append to it and EditAddin empties it after
        /// painting, and glyph outlines are also built into it.
        /// </summary>
        private ExtensibleGraphicPath containerList;
        /// <summary>
        /// Clip path left pending by W or W*; the next painting operator or n hands it to
        /// activePropStore and it is cleared afterwards.
        /// </summary>
        private ExtensibleGraphicPath currentQuery;
        /// <summary>
        /// Fill rule recorded with the pending clip: nonzero for W, even-odd for W*.
        /// </summary>
        private PdfFillMode previousOptions;
        /// <summary>
        /// Clip depth; zero for a top-level loader and copied from the parent state for a nested
        /// one.
        /// </summary>
        private int windowLength;
        /// <summary>
        /// Count of BT operators seen, written to each text state as DeployNode so every text
        /// object gets a distinct number.
        /// </summary>
        private int userDataEnabled;
        protected PdfImageDecoderContext nextHandler;
        /// <summary>
        /// Controls whether errors throw, are recorded then thrown, or are recorded and skipped.
        /// </summary>
        private PdfRenderingErrorHandling categoryHandle;
        /// <summary>
        /// Font substitution handed to ConditionLoader when a font is built.
        /// </summary>
        internal PdfFontSubstitution activeVariable;
        /// <summary>
        /// The delegate fields from here on are invoked as callbacks by HandleOperator and its
        /// helpers; each must be assigned before content that uses it is parsed, because invoking
        /// an unassigned delegate throws NullReferenceException.
        /// </summary>
        internal ComponentLayout logInstance;
        internal AssemblyToken activeSession;
        internal CommandStack activeQuery;
        internal ViewContext activePropStore;
        internal ControlSite captionSet;
        internal DialogList childAddress;
        internal ViewLoader addressSet;
        internal FormStream lastUrl;
        internal LineSet timerAvailable;
        internal SelectionTree userDataMap;
        internal SelectionTree managerInstance;
        internal ProjectList urlInstance;
        internal ContextScope keywordsCollection;
        internal IconService logEnabled;
        private Dictionary<string, PdfColorSpace> filterMap;
        /// <summary>
        /// Per-loader font cache keyed by "F" plus the font resource name, consulted first by
        /// HidePackage.
        /// </summary>
        private Dictionary<string, object> nextLock;
        /// <summary>
        /// Font cache keyed by PDF object number; it is the fontCache passed in, so fonts built
        /// here are visible to other loaders sharing that dictionary.
        /// </summary>
        private Dictionary<long, object> sessionPosition;

        /// <summary>
        ///     Class constructor.
        /// </summary>
        /// <param name="fontCache">Fonts cached by object number.</param>
        /// <param name="pageIndex">Index of the page being rendered.</param>
        /// <param name="renderingErrors">Collection that receives the rendering errors.</param>
        /// <param name="content">Content stream data.</param>
        /// <param name="path">Path to reuse, or null.</param>
        /// <param name="layerTarget">Target used for optional content visibility.</param>
        /// <param name="optionalContentProperties">Optional content properties.</param>
        /// <param name="renderOption">Rendering option.</param>
        /// <param name="renderFlags">Rendering flags.</param>
        internal MemoryLoader(Dictionary<long, object> fontCache, int pageIndex,
            List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path,
            PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool renderOption,
            int renderFlags) :
            base((PdfContentStreamContainer)null, content)
        {
            currentVersion = Guid.NewGuid().ToString();
            // Replace the top of the inherited state stack with a PdfRenderingGraphicsState,
            // because the handlers cast Peek() with 'as' and would dereference null for any other
            // state type.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A caller-supplied path is reused after FreeComponent is called on it, instead of
            // allocating a new one.
            if (path == null)
            {
                containerList = new ExtensibleGraphicPath();
            }
            else
            {
                containerList = path;
                containerList.FreeComponent();
            }


            this.filterMap = new Dictionary<string, PdfColorSpace>();
            nextLock = new Dictionary<string, object>();

            this.sessionPosition = fontCache;

            // 64 slots for the metrics that the font calls write; LoadConnection reads only a few
            // of them.
            keywordsAvailable = new double[64];

            // A top-level loader starts its clip depth and text-object count at zero; the nested
            // constructor copies both from its parent state.
            windowLength = 0;
            userDataEnabled = 0;
            // The default mode records an error and then throws for page-content faults; callers
            // change it through DeleteLine before parsing starts.
            categoryHandle = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.variableID = pageIndex;
            this.urlID = renderingErrors;
            this.firstAddress = layerTarget;
            this.childColor = optionalContentProperties;
            this.previousUri = new Stack<bool>();
            // Content is visible until a BDC for a hidden optional content group says otherwise.
            nextLog = true;
            this.parentKeywords = renderOption;
            this.categoryHeader = new Stack<PdfRenderingGraphicsState>();
            this.activeUrl = renderFlags;
        }


        /// <summary>
        /// Builds a loader whose starting graphics state is filled from parentState, so nested
        /// content begins with the caller's CTM, colours and text settings.
        /// </summary>
        internal MemoryLoader(PdfRenderingGraphicsState parentState, Dictionary<long, object> fontCache,
            int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content,
            ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties,
            bool renderOption, int renderFlags) :
            base((PdfContentStreamContainer)null, parentState, content)
        {
            // categoryHeader must exist before IncreaseDatabase runs below, because that method
            // reads its Count; the first constructor can create it last since it never calls
            // IncreaseDatabase.
            this.categoryHeader = new Stack<PdfRenderingGraphicsState>();
            currentVersion = Guid.NewGuid().ToString();

            graphicsState.Pop();
            // The top state is a distinct object filled from parentState through
            // UpdateFromGraphicsState, so changes made by the nested content are made on that
            // object rather than on parentState.
            graphicsState.Push(IncreaseDatabase(parentState));

            if (path == null)
            {
                containerList = new ExtensibleGraphicPath();
            }
            else
            {
                containerList = path;
                containerList.FreeComponent();
            }


            filterMap = new Dictionary<string, PdfColorSpace>();
            nextLock = new Dictionary<string, object>();

            sessionPosition = fontCache;

            keywordsAvailable = new double[64];

            // Continue the parent's clip depth and text-object numbering so numbers assigned
            // inside nested content follow on from the outer ones.
            windowLength = parentState.ClipDepth;
            userDataEnabled = parentState.DeployNode;
            categoryHandle = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.variableID = pageIndex;
            this.urlID = renderingErrors;
            this.firstAddress = layerTarget;
            this.childColor = optionalContentProperties;
            this.previousUri = new Stack<bool>();
            nextLog = true;
            this.parentKeywords = renderOption;
            this.activeUrl = renderFlags;
        }


        /// <summary>
        ///     Gets or sets the clipping depth.
        /// </summary>
        internal int ShowPath
        {
            get => windowLength;
            set => windowLength = value;
        }

        /// <summary>
        ///     Gets or sets the number of text objects begun so far.
        /// </summary>
        internal int SplitOptions
        {
            // Exposes the BT counter so a caller can read where numbering ended or seed it.
            get => userDataEnabled;
            set => userDataEnabled = value;
        }

        /// <summary>
        ///     Gets or sets the image decoder context.
        /// </summary>
        internal PdfImageDecoderContext DeployMenuItem
        {
            get => nextHandler;
            set => nextHandler = value;
        }

        /// <summary>
        ///     Gets or sets the error handling.
        /// </summary>
        internal PdfRenderingErrorHandling DeleteLine
        {
            get => categoryHandle;
            set => categoryHandle = value;
        }

        /// <summary>
        /// Returns the state for a new stack level, reusing one that Q placed in categoryHeader
        /// when the pool is not empty and allocating otherwise; either way UpdateFromGraphicsState
        /// fills it from source, so values left from its earlier use are overwritten. For example,
        /// after "q Q q", the second q gets back the same object the first q used.
        /// </summary>
        private PdfRenderingGraphicsState IncreaseDatabase(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState result;

            if (categoryHeader.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = categoryHeader.Pop();
            }

            result.UpdateFromGraphicsState(source);

            return result;
        }


        /// <summary>
        /// Called after every painting operator and after n: it drops the pending clip and calls
        /// LoadGroup on the path, so the next path starts empty and a clip applies only to the path
        /// it was declared on.
        /// </summary>
        private void EditAddin()
        {
            currentQuery = null;
            containerList.LoadGroup();
        }


        /// <summary>
        ///     Treats operator invoked by the parser when there are no errors such as invalid operators, operands, or operands
        ///     count.
        /// </summary>
        /// <param name="op">Invoked operator.</param>
        /// <param name="doubleOperands">Collection of double operands.</param>
        /// <param name="objectOperands">Collection of object operands.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
            // The handlers below read their numeric operands from index 1 upward; index 0 is used
            // only in this error message.
            if (IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                var messageString = string.Format(
                    "Invalid operator ({0}), operand ({1}) or operand count ({2}) found in content stream.", op,
                    doubleOperands[0], objectOperands.Count);

                // The two throw modes throw at once without recording; every other mode records
                // the error, IgnorePageContentErrors and IgnoreAllErrors then throw with the
                // recorded message, and the AndContinue modes return so only this operator is
                // skipped.
                if (categoryHandle == PdfRenderingErrorHandling.ThrowException ||
                    categoryHandle == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(messageString);
                }

                var renderingError = new PdfRenderingError(variableID, PdfRenderingErrorType.InvalidPageContentOperator,
                    messageString);
                urlID.Add(renderingError);

                if (categoryHandle == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                    categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(renderingError.Message);
                }

                return;
            }


            // BDC with an OC tag pushes that group's visibility ANDed with the enclosing one. Content
            // is drawn only while this section and every enclosing one are visible, so an inner
            // visible section cannot reveal an outer hidden one.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                // With no layer target, marked content is ignored entirely and nextLog keeps its
                // value.
                if (firstAddress != PdfLayerRenderTarget.None)
                {
                    var visible = true;

                    // A BDC without a property operand, or with a tag other than OC, counts as
                    // visible, so the matching EMC still has an entry to pop.
                    if (objectOperands.Count > 1)
                    {
                        if (objectOperands[0] is PdfCosName propertyType)
                        {
                            if (propertyType.Value.Equals("OC", StringComparison.Ordinal))
                            {
                                if (objectOperands[1] is PdfCosName propertyTag)
                                {
                                    var propertyDictionary = (context as PdfContentStreamContainer).GetPropertyResource(propertyTag);
                                    if (propertyDictionary != null)
                                    {
                                        visible = EditAspect(propertyDictionary, firstAddress);
                                    }
                                }
                            }
                        }
                    }

                    // The pushed value already includes the enclosing visibility, so EMC can
                    // restore state by peeking without recomputing anything.
                    previousUri.Push(visible && nextLog);
                    nextLog = visible && nextLog;
                }
                return;
            }


            // BMC carries no optional content group, so it repeats the current top visibility
            // (true when nothing is open) purely so that its EMC has an entry to pop.
            if (op == PdfContentStreamOperatorType.BMC)
            {
                if (firstAddress != PdfLayerRenderTarget.None)
                {
                    // For example, inside a hidden BDC the stack top is false, so a nested BMC
                    // pushes false and content inside it stays hidden.
                    var visible = previousUri.Count > 0 ? previousUri.Peek() : true;
                    previousUri.Push(visible);
                }
                return;
            }


            // EMC pops one entry and restores visibility from the new top; with nothing left,
            // content is visible again.
            if (op == PdfContentStreamOperatorType.EMC)
            {
                if (firstAddress != PdfLayerRenderTarget.None)
                {
                    // An EMC with no open section is ignored rather than throwing on an empty
                    // stack.
                    if (previousUri.Count > 0)
                    {
                        previousUri.Pop();
                    }
                    nextLog = previousUri.Count > 0 ? previousUri.Peek() : true;
                }
                return;
            }


            // q pushes a new level filled from the current top, so later changes affect only that
            // level until the matching Q.
            if ((op == PdfContentStreamOperatorType.q) || (op == PdfContentStreamOperatorType.qq))
            {
                var state0 = graphicsState.Peek();
                graphicsState.Push(IncreaseDatabase(state0 as PdfRenderingGraphicsState));

                // captionSet is told about the new top state after it is pushed.
                captionSet(graphicsState.Peek() as PdfRenderingGraphicsState);
            }


            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Any pending clip is dropped on Q, so a W without a following painting operator
                // does not survive a restore.
                currentQuery = null;

                // The bottom state is never popped, which keeps Peek() valid for every later
                // operator.
                if (graphicsState.Count > 1)
                {
                    var state1 = graphicsState.Peek();
                    graphicsState.Pop();
                    // The popped state goes into the pool for the next q to reuse.
                    categoryHeader.Push(state1 as PdfRenderingGraphicsState);

                    state1 = graphicsState.Peek();
                    // childAddress receives the state that is now current after the restore.
                    childAddress(state1 as PdfRenderingGraphicsState);
                }
                else
                {
                    // A Q with only the bottom state left is treated as unbalanced page content
                    // and handled by the same policy as invalid operators.
                    var messageString = "Too many Graphics State Restore (Q) operators in page content.";

                    if (categoryHandle == PdfRenderingErrorHandling.ThrowException ||
                        categoryHandle == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(messageString);
                    }

                    var renderingError = new PdfRenderingError(variableID,
                        PdfRenderingErrorType.TooManyGraphicsStateRestores, messageString);
                    urlID.Add(renderingError);

                    if (categoryHandle == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                        categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }
            }


            else if (op == PdfContentStreamOperatorType.gs)
            {
                var nameOperand = objectOperands[0] as PdfCosName;
                // Applies the named ExtGState resource to the current top state.
                ShowPane(nameOperand, graphicsState.Peek());
            }

            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS selects the stroking colour space by name through DeletePartition; cs does
                // the same for filling through DetachFile.
                var nameOperand = objectOperands[0] as PdfCosName;
                DeletePartition(nameOperand);
            }

            else if (op == PdfContentStreamOperatorType.cs)
            {
                var nameOperand = objectOperands[0] as PdfCosName;
                DetachFile(nameOperand);
            }


            else if (op == PdfContentStreamOperatorType.SC)
            {
                // Copies exactly as many operands as the current stroking space has components,
                // starting at index 1: in a three-component space "0.2 0.4 0.6 SC" yields {0.2,
                // 0.4, 0.6}. Extra operands are ignored, and too few make Array.Copy throw
                // ArgumentException.
                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.StrokeColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.SCN)
            {
                var graphicsState = this.graphicsState.Peek();

                // With no stroking colour space set, SCN is ignored.
                if (graphicsState.StrokeColorSpace != null)
                {
                    if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // The pattern's resource name is kept as the colour-space ID before the
                        // pattern dictionary is resolved.
                        graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

                        // Pattern color space.
                        var patternDictionary =
                            (context as PdfContentStreamContainer).GetPatternResource(
                                objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            // A missing PatternType reads as 0, which matches neither branch, so
                            // such a pattern changes nothing past the ID.
                            var patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1) // Tiling pattern
                            {
                                // PaintType 2 takes its colour from the operands, so four values
                                // starting at index 1 are copied; a missing PaintType reads as 1
                                // and skips this copy.
                                if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    var tmpOperands = new double[4];

                                    Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                                    graphicsState.StrokeColor = tmpOperands;
                                }


                                // keywordsCollection receives the tiling pattern for the current
                                // state, with true marking the stroking side; scn passes false.
                                keywordsCollection(patternDictionary,
                                    graphicsState as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2) // Shading pattern
                            {
                                (graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading =
                                    UnregisterQueue(graphicsState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // Non-pattern spaces behave like SC, copying ColorComponentCount operands
                        // from index 1.
                        var tmpOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];

                        Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                        graphicsState.StrokeColor = tmpOperands;
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.sc)
            {
                // Same copy as SC, sized by the fill colour space instead.
                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.FillColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.scn)
            {
                // Mirror of SCN for the fill side: pattern names, tiling and shading patterns go
                // to the fill fields and keywordsCollection gets false.
                var graphicsState = this.graphicsState.Peek();

                if (graphicsState.FillColorSpace != null)
                {
                    if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        graphicsState.FillColorSpaceID = objectOperands[0].ToString();

                        // Pattern color space.
                        var patternDictionary =
                            (context as PdfContentStreamContainer).GetPatternResource(
                                objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            var patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1) // Tiling pattern
                            {
                                if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    // Four operands are copied regardless of the pattern's
                                    // underlying colour space.
                                    var tmpOperands = new double[4];
                                    Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);
                                    graphicsState.FillColor = tmpOperands;
                                }


                                keywordsCollection(patternDictionary,
                                    graphicsState as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2) // Shading pattern
                            {
                                (graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (graphicsState as PdfRenderingGraphicsState).FillPattern.Shading =
                                    UnregisterQueue(graphicsState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // Non-pattern fill spaces copy ColorComponentCount operands from index 1,
                        // as sc does.
                        var tmpOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];

                        Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                        graphicsState.FillColor = tmpOperands;
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.RG)
            {
                // The device colour space is selected before its component count is read, so the
                // copy size follows the space set by this call rather than the previous one.
                DeletePartition(PdfNames.DeviceRGB);

                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.StrokeColor = tmpOperands;
            }


            else if (op == PdfContentStreamOperatorType.rg)
            {
                DetachFile(PdfNames.DeviceRGB);

                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.FillColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.K)
            {
                // K and k follow the same order as RG and rg, with DeviceCMYK selected first.
                DeletePartition(PdfNames.DeviceCMYK);

                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.StrokeColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.k)
            {
                DetachFile(PdfNames.DeviceCMYK);

                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.FillColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.G)
            {
                // G and g follow the same order with DeviceGray.
                DeletePartition(PdfNames.DeviceGray);

                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.StrokeColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.g)
            {
                DetachFile(PdfNames.DeviceGray);

                var graphicsState = this.graphicsState.Peek();
                var tmpOperands = new double[graphicsState.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, tmpOperands, 0, tmpOperands.Length);

                graphicsState.FillColor = tmpOperands;
            }

            else if (op == PdfContentStreamOperatorType.cm)
            {
                // cm takes its six matrix values from operands 1 to 6.
                var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                    doubleOperands[5], doubleOperands[6]);
                // The matrix is multiplied into the top state's CTM in place, so only the current
                // q level's state object changes.
                this.graphicsState.Peek().CTM.Multiply(matrix, false);
            }


            else if (op == PdfContentStreamOperatorType.m)
            {
                // m starts a new subpath at the given point.
                containerList.TestView(doubleOperands[1], doubleOperands[2]);
            }


            else if (op == PdfContentStreamOperatorType.l)
            {
                // l appends a straight segment to the current subpath.
                containerList.SortStream(doubleOperands[1], doubleOperands[2]);
            }


            else if (op == PdfContentStreamOperatorType.re)
            {
                // re is expanded into a closed four-corner subpath: "10 20 30 40 re" gives corners
                // (10,20), (40,20), (40,60) and (10,60).
                var left = doubleOperands[1];
                var bottom = doubleOperands[2];
                var width = doubleOperands[3];
                var height = doubleOperands[4];

                containerList.TestView(left, bottom);
                containerList.SortStream(left + width, bottom);
                containerList.SortStream(left + width, bottom + height);
                containerList.SortStream(left, bottom + height);
                containerList.ToggleDockingPane();

                // After the subpath is closed, ShowTreeNode is called with the starting corner.
                containerList.ShowTreeNode(left, bottom);
            }


            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes two control points and the end point, six operands in all.
                containerList.BuildControl(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                    doubleOperands[5], doubleOperands[6]);
            }


            else if (op == PdfContentStreamOperatorType.v)
            {
                // v and y each pass four operands and go to different path methods, because PDF
                // omits a different control point for each: v reuses the current point as the
                // first control point and y reuses the end point as the second.
                containerList.InsertLine(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }


            else if (op == PdfContentStreamOperatorType.y)
            {
                containerList.ExitStream(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }


            else if (op == PdfContentStreamOperatorType.h)
            {
                // h closes the current subpath without painting.
                containerList.ToggleDockingPane();
            }


            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip, which is how "W n" sets a
                // clip without drawing the path.
                if (currentQuery != null)
                {
                    activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                        previousOptions, false);
                    currentQuery = null;
                }
                EditAddin();
            }


            else if (op == PdfContentStreamOperatorType.w)
            {
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.j)
            {
                graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.d)
            {
                var graphicsState = this.graphicsState.Peek();
                graphicsState.DashPhase = doubleOperands[1];
                graphicsState.DashPattern = QueueCollection.ExtractTreeNode(objectOperands[0] as PdfCosArray);
            }


            else if (op == PdfContentStreamOperatorType.S)
            {
                // Stroking happens only while visible; when hidden, EditAddin still runs, so both
                // the path and any pending clip are discarded.
                if (nextLog)
                {
                    // The stroke is issued before the clip is applied, so the clip recorded with
                    // this path takes effect only for later drawing.
                    logInstance(containerList, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.s)
            {
                if (nextLog)
                {
                    // s closes the subpath first and then strokes, as S does.
                    containerList.ToggleDockingPane();
                    logInstance(containerList, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if ((op == PdfContentStreamOperatorType.f) ||
                     (op == PdfContentStreamOperatorType.F))
            {
                // f and F both fill with the nonzero winding rule through activeSession.
                if (nextLog)
                {
                    activeSession(containerList, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.NonZeroWinding, false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.fStar)
            {
                // f* fills with the even-odd rule.
                if (nextLog)
                {
                    activeSession(containerList, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.EvenOdd, false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.b)
            {
                // b closes the subpath, then activeQuery fills and strokes with nonzero winding.
                if (nextLog)
                {
                    containerList.ToggleDockingPane();
                    activeQuery(containerList, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.NonZeroWinding, false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.bStar)
            {
                // b* closes the subpath, then fills and strokes with even-odd.
                if (nextLog)
                {
                    containerList.ToggleDockingPane();
                    activeQuery(containerList, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd,
                        false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.B)
            {
                // B fills and strokes without closing, using nonzero winding.
                if (nextLog)
                {
                    activeQuery(containerList, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.NonZeroWinding, false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.BStar)
            {
                // B* fills and strokes without closing, using even-odd.
                if (nextLog)
                {
                    activeQuery(containerList, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd,
                        false);
                    if (currentQuery != null)
                    {
                        activePropStore(currentQuery, graphicsState.Peek() as PdfRenderingGraphicsState,
                            previousOptions, false);
                        currentQuery = null;
                    }
                }
                EditAddin();
            }

            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path of exactly two points whose first recorded operator value is 0 is not
                // taken as a clip; returning here leaves any earlier pending clip unchanged.
                if (containerList.PointsCount == 2)
                {
                    if (containerList.Operators[containerList.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                // The pending clip refers to containerList itself rather than a copy; the next
                // painting operator uses it before EditAddin resets the path.
                currentQuery = containerList;
                previousOptions = PdfFillMode.NonZeroWinding;
            }

            else if (op == PdfContentStreamOperatorType.WStar)
            {
                if (containerList.PointsCount == 2)
                {
                    if (containerList.Operators[containerList.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                currentQuery = containerList;
                // W* records the same path with the even-odd rule.
                previousOptions = PdfFillMode.EvenOdd;
            }

            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh paints a named shading directly, without a path, and only while visible.
                if (nextLog)
                {
                    var nameOperand = objectOperands[0] as PdfCosName;
                    var shading = UnregisterQueue(graphicsState.Peek(), nameOperand);
                    addressSet(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }


            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Hidden Do operators return before the resource lookup, so missing or broken
                // XObjects inside hidden sections raise no errors.
                if (nextLog == false)
                {
                    return;
                }

                var nameOperand = objectOperands[0] as PdfCosName;
                var xObject = (context as PdfContentStreamContainer).GetXObjectResource(nameOperand);


                if (xObject != null)
                {
                    var objectStream = xObject as PdfCosStream;

                    // A resource that is not a stream: ThrowExceptionForAnyErrors throws, every
                    // other listed mode records the error, IgnoreAllErrors then also throws, and
                    // the operator is skipped.
                    if (objectStream == null)
                    {
                        switch (categoryHandle)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("External object (XObject) '" + nameOperand.Value +
                                                                  "' is not a stream.");

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                var renderingError =
                                    new PdfRenderingError(variableID,
                                        PdfRenderingErrorType.InvalidObjectType, "External object (XObject) '" +
                                                                                 nameOperand.Value +
                                                                                 "' is not a stream.");
                                urlID.Add(renderingError);

                                if (categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }

                                break;
                        }

                        return;
                    }

                    // A stream with no data is recorded the same way, but there is no return here,
                    // so processing continues to the Subtype check.
                    if (objectStream.InternalStream == null || objectStream.InternalStream.Length == 0)
                    {
                        switch (categoryHandle)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(
                                    "External object (XObject) does not have data. Can not be displayed: " +
                                    nameOperand.Value);

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                var renderingError =
                                    new PdfRenderingError(variableID,
                                        PdfRenderingErrorType.MissingImageData,
                                        "External object (XObject) does not have data. Can not be displayed: " +
                                        nameOperand.Value);
                                urlID.Add(renderingError);

                                if (categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }

                                break;
                        }
                    }

                    var subtypeName = (objectStream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;

                    // An XObject without a Subtype name is skipped silently.
                    if (subtypeName == null)
                    {
                        return;
                    }

                    if (subtypeName.Value == "Image") // Image XObject
                    {
                        // The decoder receives the shared image decoder context held in
                        // nextHandler.
                        var image = PdfImageDecoder.Decode(objectStream, true, true, false, nextHandler);

                        if (image != null && image.ImageStream != null)
                        {
                            // Image masks go to managerInstance and ordinary images to
                            // userDataMap, each wrapped in an ImageRenderingSurface whose flag
                            // matches the mask test.
                            if (image.IsImageMask)
                            {
                                managerInstance(new GraphicImage(new ImageRenderingSurface(image, true)),
                                    graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                userDataMap(new GraphicImage(new ImageRenderingSurface(image, false)),
                                    graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                        }
                        else
                        {
                            // A null image or a null ImageStream counts as undecodable and follows
                            // the same error policy as the other XObject faults.
                            switch (categoryHandle)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("Image XObject '" + nameOperand.Value +
                                                                      "' can not be decoded.");

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    var renderingError =
                                        new PdfRenderingError(variableID,
                                            PdfRenderingErrorType.MissingImageData, "Image XObject '" +
                                                                                    nameOperand.Value +
                                                                                    "' can not be decoded.");
                                    urlID.Add(renderingError);

                                    if (categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                            }
                        }
                    }

                    else if (subtypeName.Value == "Form") // Form XObject
                    {
                        (objectStream as PdfCosDictionary)[PdfNames.Parent] =
                            (context as PdfContentStreamContainer).ContentStreamContainer;


                        // The Parent entry is set on the form stream only for the duration of this
                        // urlInstance call and is cleared right after it.
                        urlInstance(objectStream,
                            graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        (objectStream as PdfCosDictionary)[PdfNames.Parent] = null;
                    }
                }
                else
                {
                    // A name that resolves to no XObject follows the same policy with the
                    // MissingObject error type.
                    switch (categoryHandle)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException("External object (XObject) '" + nameOperand.Value +
                                                              "' does not exist.");

                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            var renderingError = new PdfRenderingError(variableID, PdfRenderingErrorType.MissingObject,
                                "External object (XObject) '" + nameOperand.Value + "' does not exist.");
                            urlID.Add(renderingError);

                            if (categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(renderingError.Message);
                            }
                            break;
                    }
                }
            }


            else if (op == PdfContentStreamOperatorType.BI)
            {
                // The inline image is read before the visibility test, so a hidden inline image is
                // still decoded even though nothing is drawn.
                var image = base.HandleInlineImage(context as PdfContentStreamContainer, null, true, nextHandler);
                if (nextLog == false)
                {
                    return;
                }

                if (image != null)
                {
                    if (image.ImageStream != null)
                    {
                        if (image.IsImageMask)
                        {
                            managerInstance(new GraphicImage(new ImageRenderingSurface(image, true)),
                                graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                        else
                        {
                            userDataMap(new GraphicImage(new ImageRenderingSurface(image, false)),
                                graphicsState.Peek() as PdfRenderingGraphicsState);
                        }

                        // Success returns here; a null image or a null ImageStream falls through
                        // to the error policy below.
                        return;
                    }
                }

                switch (categoryHandle)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException("Inline Image can not be decoded.");

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var renderingError =
                            new PdfRenderingError(variableID, PdfRenderingErrorType.MissingImageData,
                                "Inline Image can not be decoded.");
                        urlID.Add(renderingError);

                        if (categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(renderingError.Message);
                        }
                        break;
                }
            }


            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Each BT increments the counter and stamps the new value on the current state.
                var state0 = graphicsState.Peek() as PdfRenderingGraphicsState;
                userDataEnabled++;
                state0.DeployNode = userDataEnabled;

                // Tm and Tlm start as one shared identity object, so a Td that translates Tlm in
                // place moves Tm too until Td assigns Tm a fresh copy; JoinToolbar gets its own
                // identity matrix because glyph placement translates it.
                state0.Tm = new PdfMatrix();
                state0.Tlm = state0.Tm;
                state0.JoinToolbar = new PdfMatrix();
            }


            else if (op == PdfContentStreamOperatorType.ET)
            {
                var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // ET passes any UpdateDomain on the state to activePropStore, the same callback
                // that applies W clips, using nonzero winding and true, then clears it so it is
                // applied only once.
                if (graphicsState.UpdateDomain != null)
                {
                    activePropStore(graphicsState.UpdateDomain, graphicsState, PdfFillMode.NonZeroWinding, true);
                    graphicsState.UpdateDomain = null;
                }
            }

            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm takes its six matrix values from operands 1 to 6.
                var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                    doubleOperands[5], doubleOperands[6]);

                var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // Tm and Tlm become the same object, while JoinToolbar is a copy, so per-glyph
                // advances do not move the line matrix.
                graphicsState.Tm = matrix;
                graphicsState.Tlm = matrix;
                graphicsState.JoinToolbar = new PdfMatrix(matrix);
            }


            else if (op == PdfContentStreamOperatorType.Tr)
            {
                (this.graphicsState.Peek() as PdfRenderingGraphicsState).TextRenderingMode =
                    (PdfTextRenderingMode)(int)doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.Tz)
            {
                (this.graphicsState.Peek() as PdfRenderingGraphicsState).HorizontalScaling =
                    doubleOperands[1] / 100.0;
            }


            else if (op == PdfContentStreamOperatorType.Ts)
            {
                (this.graphicsState.Peek() as PdfRenderingGraphicsState).TextRise = doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.Tc)
            {
                (this.graphicsState.Peek() as PdfRenderingGraphicsState).CharacterSpacing = doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.Tw)
            {
                (this.graphicsState.Peek() as PdfRenderingGraphicsState).WordSpacing = doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.TL)
            {
                (this.graphicsState.Peek() as PdfRenderingGraphicsState).TextLeading = doubleOperands[1];
            }


            else if (op == PdfContentStreamOperatorType.Td)
            {
                var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // Td moves the line matrix in place; with an identity Tlm, "72 700 Td" puts the
                // line origin at (72,700), and Tm and JoinToolbar are then reset to copies of it
                // so the per-glyph advances restart at the new line.
                graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                graphicsState.JoinToolbar = new PdfMatrix(graphicsState.Tlm);
            }


            else if (op == PdfContentStreamOperatorType.TD)
            {
                var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // TD also sets the leading to the negated vertical offset: "0 -14 TD" stores 14,
                // so each later T* moves down by 14.
                graphicsState.TextLeading = -doubleOperands[2];

                graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                graphicsState.JoinToolbar = new PdfMatrix(graphicsState.Tlm);
            }


            else if (op == PdfContentStreamOperatorType.TStar)
            {
                var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // T* moves to the next line by subtracting the leading from the line matrix's
                // vertical offset.
                graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);

                graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                graphicsState.JoinToolbar = new PdfMatrix(graphicsState.Tlm);
            }


            else if (op == PdfContentStreamOperatorType.Tf)
            {
                var nameOperand = objectOperands[0] as PdfCosName;
                var fontSize = doubleOperands[1];
                var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // The font is resolved before the size is stored; when no font can be built,
                // QuoteBitmap is null and later text shows are skipped by ClearStore.
                graphicsState.QuoteBitmap = HidePackage(graphicsState, nameOperand);
                graphicsState.FontSize = fontSize;
            }


            else if ((op == PdfContentStreamOperatorType.Tj) || (op == PdfContentStreamOperatorType.TJ))
            {
                // Hidden text is not shown and the text position is not advanced either.
                if (nextLog)
                {
                    ClearStore(objectOperands[0]);
                }
            }


            else if (op == PdfContentStreamOperatorType.SingleQuote)
            {
                // The single quote moves to the next line like T* and then shows the string, both
                // only while visible.
                if (nextLog)
                {
                    var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);

                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.JoinToolbar = new PdfMatrix(graphicsState.Tlm);

                    ClearStore(objectOperands[0]);
                }
            }

            else if (op == PdfContentStreamOperatorType.DoubleQuote)
            {
                // The double quote sets word spacing from operand 1 and character spacing from
                // operand 2, moves to the next line, then shows the string; when hidden none of
                // these changes happen.
                if (nextLog)
                {
                    var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    graphicsState.WordSpacing = doubleOperands[1];
                    graphicsState.CharacterSpacing = doubleOperands[2];

                    graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);

                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.JoinToolbar = new PdfMatrix(graphicsState.Tlm);

                    ClearStore(objectOperands[0]);
                }
            }

            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                var messageString = "Token error occoured.";


                switch (categoryHandle)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(messageString);


                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var renderingError = new PdfRenderingError(variableID,
                            PdfRenderingErrorType.InvalidPageContentToken, messageString);
                        urlID.Add(renderingError);

                        if (categoryHandle == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                            categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(messageString);
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// No end-of-stream work is done; open q levels and marked sections are left as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }


        /// <summary>
        /// Applies an ExtGState resource to the given state; each key falls back to the state's
        /// current value, so keys missing from the dictionary leave the state unchanged, and a
        /// missing resource changes nothing.
        /// </summary>
        private void ShowPane(PdfCosName resourceName, PdfGraphicsState state)
        {
            var gsDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);

            if (gsDictionary != null)
            {
                state.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LC,
                    (double)(int)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ,
                    (double)(int)state.LineJoin);
                state.MiterLimit =
                    gsDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha =
                    gsDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha =
                    gsDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);


                // A soft-mask dictionary builds a new mask using the rendering flags; the name
                // None removes the current mask, and any other name leaves it in place.
                var softMask = gsDictionary[PdfNames.SMask] as PdfCosDictionary;

                if (softMask != null)
                {
                    (state as PdfRenderingGraphicsState).IncreaseVector =
                        GraphicSoftMask.DisposeResource(softMask, activeUrl);
                }
                else
                {
                    var softMaskName = gsDictionary[PdfNames.SMask] as PdfCosName;

                    if (softMaskName != null)
                    {
                        if (softMaskName.Value == "None") //None
                        {
                            (state as PdfRenderingGraphicsState).IncreaseVector = null;
                        }
                    }
                }


                // lastUrl is told about the state after the line, alpha and soft-mask updates and
                // before the blend mode is parsed.
                lastUrl(state as PdfRenderingGraphicsState);


                try
                {
                    // The blend mode defaults to "Compatible"; the value "Color_Burn" is replaced
                    // by that default, and the first character is dropped before a
                    // case-insensitive enum parse.
                    var blendMode = gsDictionary.GetKeyValueAsString(PdfNames.BM, "Compatible");

                    if (blendMode == "Color_Burn")
                    {
                        blendMode = "Compatible";
                    }

                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    // timerAvailable runs only after a successful parse; the empty catch leaves
                    // BlendMode unchanged and skips this call when the parse fails.
                    timerAvailable(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Resolves a shading by resource name and delegates; an unknown name yields a null
        /// dictionary and therefore a null result.
        /// </summary>
        private GraphicShading UnregisterQueue(PdfGraphicsState state, PdfCosName shadingName)
        {
            var sDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return UnregisterQueue(state, sDictionary);
        }

        /// <summary>
        /// Accepts either a shading pattern dictionary, recognised by its PatternType key, whose
        /// Matrix and Shading entries are used, or a shading dictionary itself. A pattern Matrix
        /// becomes both Matrix and CTM of the result; without one, Matrix is identity and CTM is a
        /// copy of the state's CTM. So "sh" uses the current CTM, while a shading pattern set by
        /// scn with a Matrix ignores it.
        /// </summary>
        private GraphicShading UnregisterQueue(PdfGraphicsState state,
            PdfCosDictionary shadingDictionary)
        {
            GraphicShading result = null;
            PdfMatrix matrix = null;

            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    var mArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (mArray != null)
                    {
                        var mValues = QueueCollection.ExtractTreeNode(mArray);
                        // The Matrix array must provide at least six numbers.
                        matrix = new PdfMatrix(mValues[0], mValues[1], mValues[2], mValues[3], mValues[4], mValues[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }
                if (shadingDictionary != null)
                {
                    // The rendering flags are handed to the shading builder; a null result leaves
                    // no matrix to set.
                    result = GraphicShading.FreeComponent(shadingDictionary, activeUrl);
                }
            }

            if (result != null)
            {
                if (matrix != null)
                {
                    result.Matrix = matrix;
                    result.CTM = matrix;
                }
                else
                {
                    result.Matrix = new PdfMatrix();
                    result.CTM = new PdfMatrix(state.CTM);
                }
            }
            return result;
        }


        /// <summary>
        /// Returns the font for a resource name and stores the resolved dictionary on the state.
        /// Lookup goes first to the per-loader cache by "F" plus the name, then to the shared cache
        /// by object number, and only then builds a new font.
        /// </summary>
        private PageContext HidePackage(PdfGraphicsState state,
            PdfCosName fontName)
        {
            PageContext font = null;

            var key = "F" + fontName.Value;
            long fontObjectNumber = 0;

            var fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font resource follows the error policy and, when execution continues,
            // falls back to a dictionary built here for a Type1 Times-Roman font with
            // WinAnsiEncoding, so the text can still be drawn.
            if (fontDictionary == null)
            {
                var message = "Font resource '" + fontName.Value + "' does not exist.";

                switch (categoryHandle)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var renderingError = new PdfRenderingError(this.variableID, PdfRenderingErrorType.MissingObject,
                            message);
                        urlID.Add(renderingError);

                        if (categoryHandle == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("Times-Roman");
            }
            else
            {
                // Only fonts loaded from a PdfCosDictionaryContainer carry an object number; 0, as
                // for the substitute dictionary, keeps the font out of the shared cache.
                if (fontDictionary is PdfCosDictionaryContainer container)
                {
                    fontObjectNumber = container.OriginalObjectNumber;
                }
            }

            // FontDictionary is set even when no font object is produced, because LoadConnection
            // reads BaseFont from it.
            state.FontDictionary = fontDictionary;

            if (nextLock.ContainsKey(key))
            {
                font = (PageContext)nextLock[key];
            }

            else if (fontObjectNumber != 0 && sessionPosition.ContainsKey(fontObjectNumber))
            {
                font = (PageContext)sessionPosition[fontObjectNumber];
            }

            else
            {
                var subtypeName = fontDictionary[PdfNames.Subtype] as PdfCosName;
                var descendantFontsObject = fontDictionary[PdfNames.DescendantFonts];
                var charProcs = fontDictionary[PdfNames.CharProcs];

                // Type0 fonts go to ExtractTreeNode and MMType1 to DisposeResource; Type1, Type3,
                // CIDFontType0 and any other subtype go to UpdateView.
                if (subtypeName != null)
                {
                    if (subtypeName.Value == "Type0")
                    {
                        font = ConditionLoader.ExtractTreeNode(fontDictionary, activeVariable);
                    }
                    else if (subtypeName.Value == "Type1")
                    {
                        font = ConditionLoader.UpdateView(fontDictionary, activeVariable);
                    }
                    else if (subtypeName.Value == "Type3")
                    {
                        font = ConditionLoader.UpdateView(fontDictionary, activeVariable);
                    }
                    else if (subtypeName.Value == "CIDFontType0")
                    {
                        font = ConditionLoader.UpdateView(fontDictionary, activeVariable);
                    }
                    else if (subtypeName.Value == "MMType1")
                    {
                        font = ConditionLoader.DisposeResource(fontDictionary);
                    }
                    else
                    {
                        font = ConditionLoader.UpdateView(fontDictionary, activeVariable);
                    }
                }
                else if (charProcs != null)
                {
                    font = ConditionLoader.DisposeResource(fontDictionary);
                }
                else if (descendantFontsObject != null)
                {
                    font = ConditionLoader.ExtractTreeNode(fontDictionary, activeVariable);
                }
                else
                {
                    font = ConditionLoader.UpdateView(fontDictionary, activeVariable);
                }

                // A failed build is not cached, so every later Tf for the same name tries again.
                if (font != null)
                {
                    nextLock[key] = font;
                    if (fontObjectNumber != 0)
                    {
                        sessionPosition[fontObjectNumber] = font;
                    }
                }
            }

            return font;
        }


        /// <summary>
        /// Shows one Tj or TJ operand with the current font; when no font is set it returns before
        /// drawing anything or moving the text position.
        /// </summary>
        private void ClearStore(PdfCosObject textOperand)
        {
            var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (graphicsState.QuoteBitmap == null)
            {
                return;
            }

            // Each show operator starts a fresh glyph list, so logEnabled receives only the glyphs
            // from this operand.
            graphicsState.RegisterAspect = new List<GlyphDisplayContext>();

            if (textOperand.Type == PdfCosObjectType.Array)
            {
                var array = (textOperand as PdfCosArray);

                for (var i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        PublishDialog(graphicsState, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // A TJ number is a position adjustment in thousandths of text space: at
                        // font size 12, the value 250 gives -3, which FindActivator applies as a
                        // move back along the writing direction.
                        FindActivator(graphicsState, -((PdfCosNumber)array[i]).Value * graphicsState.FontSize * 0.001);
                    }
                }
            }
            else if (textOperand.Type == PdfCosObjectType.String)
            {
                // A plain string from Tj, ' or " is shown directly; an operand that is neither
                // array nor string shows nothing but still reaches logEnabled with an empty list.
                var @string = (textOperand as PdfCosString);
                PublishDialog(graphicsState, @string);
            }

            // After logEnabled, containerList is freed, because LoadConnection built glyph
            // outlines in it.
            logEnabled(graphicsState);
            containerList.FreeComponent();
        }


        /// <summary>
        /// Walks the string's bytes code by code: SaveNetwork decodes one character code and
        /// reports how many bytes it used, RegisterControl maps the code to a glyph index, and each
        /// found glyph is placed and advanced by LoadConnection.
        /// </summary>
        private void PublishDialog(PdfRenderingGraphicsState state,
            PdfCosString text)
        {
            var data = text.BinaryValue;

            var currentCharOffset = 0;
            var currentCharCode = 0;
            var currentCharBytes = 0;

            var glyphIndex = -1;

            while (currentCharOffset < data.Length)
            {
                currentCharCode = state.QuoteBitmap.PrintView.SaveNetwork(data, currentCharOffset,
                    out currentCharBytes);

                glyphIndex = state.QuoteBitmap.PrintView.RegisterControl(currentCharCode);

                // A negative glyph index means no glyph, so nothing is placed and the position
                // does not move for that code.
                if (glyphIndex >= 0)
                {
                    LoadConnection(state, glyphIndex);
                }

                // Word spacing applies only to a single-byte code 32, so a two-byte code with the
                // same value does not get it; in "a b" the space gets its glyph advance plus
                // WordSpacing.
                if (currentCharCode == 32 && currentCharBytes == 1)
                {
                    //Offset word spacing.
                    FindActivator(state, state.WordSpacing);
                }
                currentCharOffset += currentCharBytes;
            }
        }


        private void FindActivator(PdfRenderingGraphicsState state, double offset)
        {
            // When ClearMenuItem is set the offset moves along x and is scaled by
            // HorizontalScaling; otherwise it moves along y unscaled.
            if (state.QuoteBitmap.ClearMenuItem)
            {
                state.JoinToolbar.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.JoinToolbar.Translate(0, offset);
            }
        }


        /// <summary>
        /// Places one glyph: it combines the glyph position JoinToolbar with the font matrix,
        /// records the origin in a GlyphDisplayContext, builds the outline into containerList when
        /// allowed, then advances JoinToolbar by the glyph's width plus character spacing.
        /// </summary>
        private void LoadConnection(PdfRenderingGraphicsState state,
            int charCode)
        {
            // Font matrix [size·Th 0 0 size 0 rise]; at size 12 with Tz 50 it is [6 0 0 12 0
            // rise].
            var mFontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0,
                state.FontSize, 0, state.TextRise);
            var outlineNumber = state.QuoteBitmap.SelectOutline(charCode);

            PdfMatrix mSaveToolbar = null;

            // When ClearMenuItem is false, the position is saved, the metrics buffer is filled by
            // ToggleComponent, and the glyph is shifted back by entries 3 and 4 scaled by 0.001
            // and the font size; for example, 500 at size 10 shifts by 5.
            if (!state.QuoteBitmap.ClearMenuItem)
            {
                mSaveToolbar = new PdfMatrix(state.JoinToolbar);

                state.QuoteBitmap.ToggleComponent(charCode, keywordsAvailable);

                var positionX = keywordsAvailable[3] * 0.001;
                var positionY = keywordsAvailable[4] * 0.001;

                var matrixX = positionX * state.FontSize;
                var matrixY = positionY * state.FontSize;

                state.JoinToolbar.Translate(-matrixX, -matrixY);
            }

            // A copy is used so the multiplication does not change JoinToolbar; the translation
            // part of the product is the glyph's origin.
            var matrix0 = new PdfMatrix(state.JoinToolbar);
            matrix0.Multiply(mFontMatrix);


            // The first glyph of a show operator stores the shared transform in BuildServer with
            // its translation zeroed; later glyphs keep only their own X and Y.
            if (state.RegisterAspect.Count == 0)
            {
                state.BuildServer = new PdfMatrix(matrix0);
                state.BuildServer.TX = 0;
                state.BuildServer.TY = 0;
            }

            var dFont = new GlyphDisplayContext();
            dFont.GlyphIndex = outlineNumber;
            dFont.X = matrix0.TX;
            dFont.Y = matrix0.TY;
            state.RegisterAspect.Add(dFont);


            // RebuildImage refills the metrics buffer, and its entry 2 is used as the width.
            state.QuoteBitmap.RebuildImage(charCode, keywordsAvailable);

            var charWidth = keywordsAvailable[2];

            // Outlines are built only when the template's UncheckTemplate differs from
            // SolutionConverter.activeUrl, and are skipped for a value of 32 with outline 0 in a
            // font whose PrintView reports "Type0".
            if (state.QuoteBitmap.ExitStream.ProcessTemplate.UncheckTemplate != SolutionConverter.activeUrl)
            {
                if (!(charCode == 32 && outlineNumber == 0 &&
                      state.QuoteBitmap.PrintView.ToggleDockingPane == "Type0"))
                {
                    // For this BaseFont the width given to CopyView is 0; the advance below still
                    // uses the buffer value.
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "Zapf_Dingbats")
                    {
                        charWidth = 0;
                    }


                    // containerList is reset and passed to CopyView as the target, and the result
                    // is kept on the glyph entry as VectorGlyph.
                    containerList.FreeComponent();
                    var graphic = state.QuoteBitmap.ExitStream.ProcessTemplate.CopyView(outlineNumber,
                        state.QuoteBitmap, charWidth, containerList);
                    dFont.VectorGlyph = graphic;
                }
            }


            if (state.QuoteBitmap.ClearMenuItem)
            {
                // Horizontal advance is (width·0.001·size + Tc)·Th; width 600 at size 10 with Tc 0
                // and Th 1 moves 6 units. Word spacing is not included here because PublishDialog
                // adds it.
                var advanceOffset = (keywordsAvailable[2] * 0.001 * state.FontSize + state.CharacterSpacing) *
                                     state.HorizontalScaling;
                state.JoinToolbar.Translate(advanceOffset, 0);
            }
            else
            {
                // ToggleComponent is called again so the buffer holds its values rather than those
                // left by RebuildImage.
                state.QuoteBitmap.ToggleComponent(charCode, keywordsAvailable);

                var advanceOffset = keywordsAvailable[2] * 0.001 * state.FontSize + state.CharacterSpacing;

                // The position saved before the shift is restored and then moved along y by
                // width·0.001·size + Tc, without horizontal scaling.
                state.JoinToolbar = mSaveToolbar;
                state.JoinToolbar.Translate(0, advanceOffset);
            }
        }


        /// <summary>
        /// Decides whether a BDC property dictionary is visible. With no optional content
        /// properties every section is visible; an OCG is tested directly, and an OCMD combines its
        /// groups by the P policy. Any other Type, an OCMD without OCGs, or an unknown policy gives
        /// true.
        /// </summary>
        internal bool EditAspect(PdfCosDictionary propertyDictionary, PdfLayerRenderTarget target)
        {
            var result = true;

            if (childColor != null)
            {
                var type = propertyDictionary.GetKeyValueAsString(PdfNames.Type, "");

                if (type == "OCG")
                {
                    result = CloseDomain(propertyDictionary, target);
                }
                else if (type == "OCMD")
                {
                    // OCGs may be an array or a single group dictionary; the single dictionary is
                    // wrapped in a one-element array so both forms share the loop below.
                    var ocGs = propertyDictionary[PdfNames.OCGs] as PdfCosArray;
                    if (ocGs == null)
                    {
                        var ocg = propertyDictionary[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocg != null)
                        {
                            ocGs = new PdfCosArray();
                            ocGs.Add(ocg);
                        }
                    }
                    if (ocGs != null)
                    {
                        var viewOptions = new bool[ocGs.Length];

                        for (var i = 0; i < ocGs.Length; i++)
                        {
                            viewOptions[i] = CloseDomain(ocGs[i] as PdfCosDictionary, target);
                        }

                        // P defaults to AnyOn. For groups [on, off], AllOn gives false, AnyOn
                        // true, AnyOff true and AllOff false; for an empty array, AllOn gives
                        // true, AnyOn false, AnyOff true and AllOff false.
                        var visibilityPollicy = propertyDictionary.GetKeyValueAsString(PdfNames.P, "AnyOn");


                        if (visibilityPollicy == "AllOn")
                        {
                            result = true;

                            for (var i = 0; i < viewOptions.Length; i++)
                            {
                                result = result && viewOptions[i];
                            }
                        }
                        else if (visibilityPollicy == "AnyOn")
                        {
                            result = false;

                            for (var i = 0; i < viewOptions.Length; i++)
                            {
                                result = result || viewOptions[i];
                            }
                        }
                        else if (visibilityPollicy == "AnyOff")
                        {
                            result = false;

                            for (var i = 0; i < viewOptions.Length; i++)
                            {
                                result = result || viewOptions[i];
                            }

                            // AnyOff is the negation of AnyOn, so it is true when at least one
                            // group is off.
                            result = !result;
                        }
                        else if (visibilityPollicy == "AllOff")
                        {
                            result = true;

                            for (var i = 0; i < viewOptions.Length; i++)
                            {
                                result = result && viewOptions[i];
                            }

                            // AllOff is the negation of AllOn, so it is true when at least one
                            // group is off; it is false only when every group is on.
                            result = !result;
                        }
                    }
                }
            }


            return result;
        }


        /// <summary>
        /// Reports one group's visibility for the target, starting from its custom ViewState key
        /// (only "ON" counts as on) and letting later, more specific usage settings override it.
        /// </summary>
        private bool CloseDomain(PdfCosDictionary ocgDictionary, PdfLayerRenderTarget target)
        {
            if (target == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // A group without the custom ViewState key starts as hidden.
            var visible = ocgDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "ON";
            var usageDictionary = ocgDictionary[PdfNames.Usage] as PdfCosDictionary;


            // The Usage View state overrides the base value for every target, and only the exact
            // values ON and OFF change it.
            if (usageDictionary != null)
            {
                var viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;

                if (viewDictionary != null)
                {
                    var stateString = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (stateString == "ON")
                    {
                        visible = true;
                    }
                    else if (stateString == "OFF")
                    {
                        visible = false;
                    }
                }

                // For Print or Export targets, the matching Usage entry's state is checked last
                // and wins: with View OFF but Print ON, a Print target sees the group as visible.
                // Other targets use only the view result.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        var printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printDictionary != null)
                        {
                            var stateString = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (stateString == "ON")
                            {
                                visible = true;
                            }
                            else if (stateString == "OFF")
                            {
                                visible = false;
                            }
                        }
                        break;

                    case PdfLayerRenderTarget.Export:
                        var exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportDictionary != null)
                        {
                            var stateString = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (stateString == "ON")
                            {
                                visible = true;
                            }
                            else if (stateString == "OFF")
                            {
                                visible = false;
                            }
                        }
                        break;
                }
            }
            return visible;
        }
    }
}
