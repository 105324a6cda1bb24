/*
 * Interprets the operators of one PDF content stream for rendering. HandleOperator receives each
 * operator with its numeric operands (values start at index 1) and its object operands. It updates
 * a stack of PdfRenderingGraphicsState objects and one reusable path, and hands painting,
 * clipping, images, shadings, patterns and text to delegate fields that the owner must assign
 * before parsing. Marked-content operators keep a visibility stack built from optional-content
 * dictionaries; hidden content skips painting but still updates state. Fonts are built once per
 * resource name and shared between parsers by object number. Errors go to a caller-owned list or
 * become exceptions, depending on the error-handling mode.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging;

namespace SeldaZo
{
    internal partial class AddinFactory : PdfContentParser
    {
        #region Private fields

        //color spaces cache
        private Dictionary<string, PdfColorSpace> colorSpaceCache = new Dictionary<string, PdfColorSpace>();

        //fonts cache for the current parser, keyed by resource name
        private Dictionary<string, object> fontCache = new Dictionary<string, object>();

        //fonts cache shared between parsers, keyed by object number
        private Dictionary<Int64, object> sharedFontCache;

        private int pageIndex = 0; //the page index reported in rendering errors

        //glyph metrics buffer
        private double[] glyphMetrics = new double[64];

        //recycled graphics states
        private Stack<PdfRenderingGraphicsState> stateCache = new Stack<PdfRenderingGraphicsState>();

        //the rendering errors accumulator
        private List<PdfRenderingError> renderingErrors;

        //the clipping depth and text objects counter
        private int clipDepth = 0;
        /// <summary>
        /// Each BT increments this counter and stamps it onto the current graphics state's
        /// PublishControl. The second constructor seeds it from the parent state, so numbering
        /// continues across nested parsers.
        /// </summary>
        private int textObjectCount = 0;

        //is parsing a child parser ref
        private bool isChildParser = false;

        //the layer render target
        private PdfLayerRenderTarget layerRenderTarget;

        //the current OCG Export, Print and View states
        private PdfCosDictionary ocgStates;

        //current visibility states stack
        private Stack<bool> visibilityStack = new Stack<bool>();

        //current combined visibility for all levels
        private bool isVisible = true;

        //the current content streams parsing level
        private int parsingLevel = 0;

        //the unique parsing session identifier
        private string sessionId = Guid.NewGuid().ToString();

        //the image decoding context
        protected PdfImageDecoderContext currentVersion;

        //content stream parsing options
        private PdfRenderingErrorHandling errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

        //the current path
        private ExtensibleGraphicPath currentPath = null;

        //the clipping path
        private ExtensibleGraphicPath clippingPath = null;

        //the clipping path fill mode
        private PdfFillMode clippingFillMode;
        #endregion

        #region Rendering callbacks

        /// <summary>
        /// Passed to the MemoryEventArgs font factories for every font subtype except the branch
        /// built with NavigateSelection, which takes only the font dictionary.
        /// </summary>
        internal PdfFontSubstitution parentPropStore;
        /// <summary>
        /// Invoked by S, and by s after the path is closed, to stroke the current path with the top
        /// graphics state. The trailing false is the same value every paint delegate receives here.
        /// </summary>
        internal DeploymentFactory handlerID;
        /// <summary>
        /// Invoked by f, F and f* to fill the current path, with Winding for f and F and EvenOdd
        /// for f*.
        /// </summary>
        internal DockingPaneInfo activeFilter;
        /// <summary>
        /// Invoked by B, B*, b and b* to fill and stroke the current path in one call; b and b*
        /// close the path first.
        /// </summary>
        internal DriveEventArgs windowCache;
        /// <summary>
        /// Applies a clip path. It is called with the pending W/W* path after a paint or n using
        /// clippingFillMode and false, and at ET with the state's AttachEmulator path using Winding
        /// and true.
        /// </summary>
        internal EmulatorContext previousName;
        /// <summary>
        /// Called after q or GS has pushed a new graphics state, with that new top state.
        /// </summary>
        internal TextFileInfo handlerHeader;
        /// <summary>
        /// Called after Q has popped a state, with the state that is now on top.
        /// </summary>
        internal FunctionSet reasonSet;
        /// <summary>
        /// Receives the shading built for the sh operator together with the top graphics state.
        /// </summary>
        internal ProcessLoader parentGenerator;
        /// <summary>
        /// Called by ApplyExtGState after line, alpha and soft-mask options are copied, before the
        /// blend mode is parsed.
        /// </summary>
        internal ActivatorProvider syncObjectSet;
        /// <summary>
        /// Called by ApplyExtGState only when the blend-mode name parses into PdfBlendMode without
        /// an exception.
        /// </summary>
        internal ReferenceType cancelHeader;
        /// <summary>
        /// Receives images from Do and BI whose decoded source is not an image mask.
        /// </summary>
        internal DatabaseStack currentContainer;
        /// <summary>
        /// Receives images from Do and BI whose decoded source reports IsImageMask.
        /// </summary>
        internal DatabaseStack filterSet;
        /// <summary>
        /// Receives the XObject stream of the second Do subtype branch while its Parent entry
        /// temporarily points at this content's container.
        /// </summary>
        internal StubCollection parentAddress;
        /// <summary>
        /// Called by SCN and scn for patterns with PatternType 1, with true for stroke and false
        /// for fill, after any PaintType 2 color has been copied.
        /// </summary>
        internal PartitionInvoker parentNames;
        /// <summary>
        /// Called once at the end of every ShowText that had a font, after all glyphs of the string
        /// or array were collected.
        /// </summary>
        internal ConnectionSerializer nextData;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds a top-level parser with a fresh graphics state. Every collaborator is passed in
        /// and kept by reference, so the font cache and the error list are shared with the caller
        /// and with any other parser given the same objects.
        /// </summary>
        internal AddinFactory(Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] contentBytes, ExtensibleGraphicPath clippingPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocgStates, bool isChildParser, int parsingLevel)
            : base(null, contentBytes)
        {
            // The base constructor leaves a graphics state on the stack; replacing it makes the
            // bottom entry a PdfRenderingGraphicsState, which the many "as
            // PdfRenderingGraphicsState" casts in HandleOperator rely on.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A supplied clipping path becomes the working path object itself, not a copy, so path
            // operators here append to the caller's path. CheckBookmark is called on it before any
            // operator runs.
            if (clippingPath == null)
            {
                this.currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                this.currentPath = clippingPath;
                this.currentPath.CheckBookmark();
            }

            // Keyed by font object number; CreateFont reads and writes it, so parsers that share
            // this dictionary reuse each other's font engines.
            this.sharedFontCache = sharedFontCache;

            this.pageIndex = pageIndex;
            // Errors are appended to this caller-owned list in every non-throwing error mode; it
            // is never cleared here.
            this.renderingErrors = renderingErrors;

            this.layerRenderTarget = layerRenderTarget;
            this.ocgStates = ocgStates;

            // Each parser starts visible with an empty marked-content stack, so visibility does
            // not carry over from a parent parser.
            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.isChildParser = isChildParser;

            // Starts empty; it fills only as Q pops states, which CreateGraphicsState then reuses.
            this.stateCache = new Stack<PdfRenderingGraphicsState>();

            // Passed on to GraphicSoftMask.NavigateSelection and GraphicShading.ShowIcon, so
            // nested soft masks and shadings are built with the nesting depth of this stream.
            this.parsingLevel = parsingLevel;
        }

        /// <summary>
        /// Builds a child parser that starts from a copy of parentState. The clip depth and
        /// text-object counter are also taken from parentState, so counts continue from the
        /// enclosing content.
        /// </summary>
        internal AddinFactory(PdfRenderingGraphicsState parentState, Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] contentBytes, ExtensibleGraphicPath clippingPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocgStates, bool isChildParser, int parsingLevel)
            : base(null, parentState, contentBytes)
        {
            PdfGraphicsState renderingGraphicsState = graphicsState.Pop();
            // The base state is discarded and replaced with a copy of parentState. Because
            // stateCache is still empty at this point, CreateGraphicsState allocates a new object
            // rather than reusing one.
            graphicsState.Push(this.CreateGraphicsState(parentState));

            if (clippingPath == null)
            {
                this.currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                this.currentPath = clippingPath;
                this.currentPath.CheckBookmark();
            }

            this.sharedFontCache = sharedFontCache;

            // Inherited from the parent so ReplaceView reports a depth that continues from the
            // enclosing stream.
            this.clipDepth = parentState.ClipDepth;
            // Inherited from the parent's PublishControl, so the next BT numbers the text object
            // one past the parent's last.
            this.textObjectCount = parentState.PublishControl;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;

            this.layerRenderTarget = layerRenderTarget;
            this.ocgStates = ocgStates;

            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.isChildParser = isChildParser;

            this.parsingLevel = parsingLevel;
        }

        /// <summary>
        /// Exposes clipDepth, which the child constructor seeds from the parent state.
        /// </summary>
        internal int ReplaceView
        {
            get
            {
                return clipDepth;
            }
            set
            {
                clipDepth = value;
            }
        }

        /// <summary>
        /// Exposes the BT counter, letting the owner read or seed the text-object numbering.
        /// </summary>
        internal int DeleteGroup
        {
            get
            {
                return textObjectCount;
            }
            set
            {
                textObjectCount = value;
            }
        }

        /// <summary>
        /// Exposes the decoder context passed to PdfImageDecoder.Decode for Do images and to
        /// HandleInlineImage for BI.
        /// </summary>
        internal PdfImageDecoderContext ReduceNetwork
        {
            get
            {
                return currentVersion;
            }
            set
            {
                currentVersion = value;
            }
        }

        /// <summary>
        /// Selects how HandleOperator, CreateFont and the XObject paths react to errors; the
        /// default is IgnorePageContentErrors.
        /// </summary>
        internal PdfRenderingErrorHandling UnregisterMenu
        {
            get
            {
                return errorHandling;
            }
            set
            {
                errorHandling = value;
            }
        }

        #endregion Constructors

        #region Private methods

        /// <summary>
        /// Returns a state initialised from sourceState, reusing an object that Q pushed onto
        /// stateCache when one is available, so deep q/Q nesting does not allocate a new state for
        /// every q after the first restore.
        /// </summary>
        private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState sourceState)
        {
            PdfRenderingGraphicsState renderingGraphicsState;
            // The cache is empty until the first Q, so the first q of each depth allocates a new
            // state.
            if (stateCache.Count == 0)
            {
                renderingGraphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                renderingGraphicsState = stateCache.Pop();
            }

            // All values are taken from sourceState, so whatever the recycled object held before
            // is overwritten.
            renderingGraphicsState.UpdateFromGraphicsState(sourceState);

            return renderingGraphicsState;
        }

        /// <summary>
        /// Ends the current path after a paint or n. The same ExtensibleGraphicPath object is
        /// reused for the next path instead of a new one being allocated.
        /// </summary>
        private void ResetPath()
        {
            clippingPath = null;
            // clippingPath is cleared first because W/W* store a reference to this very object;
            // once the path is cleared, a stale clip would hold the emptied path.
            this.currentPath.RemoveTreeNode();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Dispatches one operator. Operand values are read from doubleOperands starting at index
        /// 1, and object operands from index 0. Marked-content operators update visibility first;
        /// one more operator-specific branch then runs, and several painting branches do nothing
        /// while isVisible is false.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            //verify operands
            if (!base.IsValidOperator(op, doubleOperands, objectOperands))
            {
                // Index 0 of doubleOperands appears only in this message; every handler below
                // reads operand values from index 1.
                string errMessage = string.Format(DeviceHelper.DisconnectOutline(2199), op, doubleOperands[0], objectOperands.Count);

                // Both throwing modes stop at once. In the other modes the error is recorded, and
                // IgnorePageContentErrors and IgnoreAllErrors then throw as well, so only the
                // AndContinue modes return and keep parsing.
                if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowException)
                {
                    throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(errMessage);
                }
                else
                {
                    // Recorded with the page index supplied at construction, so errors from nested
                    // parsers on the same page carry the same index.
                    PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errMessage);
                    renderingErrors.Add(renderingError);
                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(renderingError.Message);
                    }
                }
                //ignore errors continue
                return;
            }

            //Begin Marked-Content Sequence with Property List. BDC
            if (op == PdfContentStreamOperatorType.BeginMarkedContent_PropertList)
            {
                // With no layer target, marked content is not tracked at all: the stack stays
                // empty and isVisible stays true.
                if (this.layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    bool viewState = true;
                    //verify that this Begin Marked-Content Sequence with Property List starts a layer
                    if (objectOperands.Count > 1 && objectOperands[0] is PdfCosName)
                    {
                        PdfCosName tag = (PdfCosName)objectOperands[0];
                        // A BDC counts as a layer only when the tag equals the looked-up name and
                        // the second operand is a name that resolves to a property dictionary;
                        // otherwise viewState remains true.
                        if (tag.Value == DeviceHelper.DisconnectOutline(2409))
                        {
                            if (objectOperands[1] is PdfCosName)
                            {
                                PdfCosName resourceName = (PdfCosName)objectOperands[1];
                                // A name with no property resource leaves the entry visible rather
                                // than hiding it.
                                PdfCosDictionary propLo = (this.context as PdfContentStreamContainer).GetPropertyResource(resourceName);
                                if (propLo != null)
                                {
                                    //Check if this layer is visible to make sure it won't be painted.
                                    viewState = DisableCommand(propLo, this.layerRenderTarget);
                                }
                            }
                        }
                    }
                    // Every BDC pushes exactly one entry, even when it is not a layer, so each EMC
                    // pops the matching level.
                    visibilityStack.Push(viewState);
                    // Visibility is an AND over all levels. For example, a hidden outer layer
                    // keeps inner content hidden even when an inner layer is visible.
                    isVisible = viewState && isVisible;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (this.layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    // A BMC has no layer of its own, so it repeats the nearest enclosing state;
                    // with an empty stack it pushes true.
                    bool viewState = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                    visibilityStack.Push(viewState);
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    // An unmatched EMC on an empty stack pops nothing, and visibility is then
                    // recomputed as true.
                    if (visibilityStack.Count > 0)
                    {
                        var viewState = visibilityStack.Pop();
                    }

                    // After the pop, isVisible becomes the combination of all remaining
                    // entries. With an empty stack it becomes true.
                    isVisible = !visibilityStack.Contains(false);
                }
            }

            // GS and q both push a copy of the current top state, so later changes affect only the
            // copy until Q discards it.
            if (op == PdfContentStreamOperatorType.GS || op == PdfContentStreamOperatorType.q)
            {
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                graphicsState.Push(this.CreateGraphicsState(renderingGraphicsState as PdfRenderingGraphicsState));
                this.handlerHeader((graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                //clear the clipping path
                clippingPath = null;

                //restore graphics state
                if (graphicsState.Count > 1)
                {
                    // The peek and the pop return the same top object; that state is pushed onto
                    // stateCache for reuse by a later q, and the state below becomes current.
                    PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                    PdfGraphicsState renderingGraphicsState2 = graphicsState.Pop();
                    stateCache.Push(renderingGraphicsState as PdfRenderingGraphicsState);
                    renderingGraphicsState = graphicsState.Peek();
                    // After this, the restored state is reported to the owner so it can update
                    // whatever it derived from the popped state.
                    reasonSet((renderingGraphicsState as PdfRenderingGraphicsState));
                }
                else
                {
                    // Only the bottom state remains, so this Q has no matching q. The bottom state
                    // is kept, and the error follows the same mode rules as invalid operators.
                    if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowException)
                    {
                        throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(DeviceHelper.DisconnectOutline(2416));
                    }
                    else
                    {
                        PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, DeviceHelper.DisconnectOutline(2416));
                        renderingErrors.Add(renderingError);
                        if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new MivaFen.Core.Exceptions.PdfInvalidPageContentException(renderingError.Message);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Resolves the ExtGState resource by name and applies it to the current top state
                // in place.
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                ApplyExtGState(resourceName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS and cs only pass the color-space resource name on; the color arrays below are
                // later sized from the color space in the state.
                PdfCosName colorSpeceName = objectOperands[0] as PdfCosName;
                FreeDirectory(colorSpeceName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName colorSpeceName = objectOperands[0] as PdfCosName;
                JoinBitmap(colorSpeceName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // The new color array has exactly as many entries as the stroke color space has
                // components, and operands are copied starting at index 1. For example, three
                // components copy operands 1 to 3.
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.StrokeColor = colorOperands;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                if (renderingGraphicsState.StrokeColorSpace != null)
                {
                    if (renderingGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
                    {
                        // For a pattern color space the operand is the pattern name, which is
                        // stored as the color space ID before the pattern is resolved.
                        renderingGraphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            // A missing PatternType reads as 0, so neither pattern branch runs,
                            // though the ID above is already stored.
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                // PaintType defaults to 1, so only an explicit 2 copies four
                                // numeric operands as the color, whatever the component count.
                                if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] colorOperands = new double[4];
                                    Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                                    renderingGraphicsState.StrokeColor = colorOperands;
                                }
                                // Called even when PaintType is not 2, with true marking the
                                // stroke side.
                                this.parentNames(patternDictionary, renderingGraphicsState as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (renderingGraphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (renderingGraphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(renderingGraphicsState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // Outside pattern spaces SCN behaves like SC; with no stroke color space
                        // set it does nothing.
                        double[] colorOperands = new double[renderingGraphicsState.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                        renderingGraphicsState.StrokeColor = colorOperands;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                // Same sizing rule as SC, applied to the fill color space and fill color.
                double[] colorOperands = new double[renderingGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.FillColor = colorOperands;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                if (renderingGraphicsState.FillColorSpace != null)
                {
                    if (renderingGraphicsState.FillColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
                    {
                        // Mirrors SCN for the fill side: the pattern name is stored as
                        // FillColorSpaceID, and parentNames receives false.
                        renderingGraphicsState.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] colorOperands = new double[4];
                                    Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                                    renderingGraphicsState.FillColor = colorOperands;
                                }
                                // The false marks the fill side for the same PatternType 1
                                // handling that SCN does with true.
                                this.parentNames(patternDictionary, renderingGraphicsState as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (renderingGraphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (renderingGraphicsState as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(renderingGraphicsState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        double[] colorOperands = new double[renderingGraphicsState.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                        renderingGraphicsState.FillColor = colorOperands;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // The stroke color space is set through FreeDirectory with DeviceRGB before the
                // state is read, so the component count below comes from the space that call
                // leaves in the state.
                FreeDirectory(PdfNames.DeviceRGB);
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.StrokeColor = colorOperands;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Fill counterpart of RG: JoinBitmap receives DeviceRGB, then the fill color is
                // filled from operands starting at index 1.
                JoinBitmap(PdfNames.DeviceRGB);
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.FillColor = colorOperands;
            }

            else if (op == PdfContentStreamOperatorType.K)
            {
                // Same sequence as RG with DeviceCMYK for the stroke side.
                FreeDirectory(PdfNames.DeviceCMYK);
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.StrokeColor = colorOperands;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                JoinBitmap(PdfNames.DeviceCMYK);
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.FillColor = colorOperands;
            }

            else if (op == PdfContentStreamOperatorType.G)
            {
                // Same sequence as RG with DeviceGray for the stroke side, so a single operand
                // becomes the stroke color.
                FreeDirectory(PdfNames.DeviceGray);
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.StrokeColor = colorOperands;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                JoinBitmap(PdfNames.DeviceGray);
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                double[] colorOperands = new double[renderingGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorOperands, 0, colorOperands.Length);
                renderingGraphicsState.FillColor = colorOperands;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // The six operands form the matrix a b c d e f, which is multiplied into the top
                // state's CTM in place. A copy of the state made by q keeps its own CTM only if
                // that copy is independent of the parent's matrix object.
                PdfMatrix newCTM = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                graphicsState.Peek().CTM.Multiply(newCTM, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // Starts a new subpath at the operand point in the shared working path.
                currentPath.SplitResource(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                currentPath.CopyReference(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // re is expanded into a closed four-corner subpath. For example, x 10, y 20, width
                // 30 and height 40 give the corners (10,20), (40,20), (40,60) and (10,60).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                currentPath.SplitResource(x, y);
                currentPath.CopyReference(x + width, y);
                currentPath.CopyReference(x + width, y + height);
                currentPath.CopyReference(x, y + height);
                // After closing, IncreaseNode is called with the rectangle origin (x, y).
                currentPath.NavigateDialog();
                currentPath.IncreaseNode(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes both control points and the end point; v and y below pass four values
                // to their own path methods.
                currentPath.HideXmlFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                currentPath.ChangeStream(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                currentPath.ViewActivity(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                currentPath.NavigateDialog();
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing, but a pending W/W* clip is still applied, which makes "W n"
                // the way to set a clip alone.
                if (clippingPath != null)
                {
                    previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                    clippingPath = null;
                }
                // The path is cleared whether or not a clip was pending.
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // w, j and J write into the top state only, so Q discards them with the rest of
                // that state.
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                // The operand is truncated to int before the cast. For example, 1.9 becomes line
                // join 1; values outside the enum are cast without checking.
                graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                PdfGraphicsState renderingGraphicsState = graphicsState.Peek();
                renderingGraphicsState.DashPhase = doubleOperands[1];
                // The dash array operand is converted to doubles by
                // PluginEditor.DisconnectOutline, the same helper that reads a pattern matrix in
                // CreateShading.
                renderingGraphicsState.DashPattern = PluginEditor.DisconnectOutline(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // When content is hidden, neither the paint nor the pending clip is applied. The
                // path is still reset, and clippingPath is cleared with it.
                if (isVisible)
                {
                    // Stroke happens before the clip is applied, so the clip set by W in this same
                    // path sequence does not limit this paint.
                    handlerID(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                if (isVisible)
                {
                    // s closes the current subpath before stroking; otherwise it matches S.
                    currentPath.NavigateDialog();
                    handlerID(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
            {
                if (isVisible)
                {
                    // f and F share this branch with the Winding rule; f* below differs only in
                    // using EvenOdd.
                    activeFilter(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f_star)
            {
                if (isVisible)
                {
                    // Even-odd fill of the current path, followed by the same pending-clip and
                    // reset steps as f.
                    activeFilter(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (isVisible)
                {
                    // Fill and stroke in one delegate call, with the pending clip applied after
                    // the paint.
                    windowCache(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B_star)
            {
                if (isVisible)
                {
                    windowCache(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                if (isVisible)
                {
                    // b and b* close the subpath first, then behave like B and B*.
                    currentPath.NavigateDialog();
                    windowCache(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b_star)
            {
                if (isVisible)
                {
                    currentPath.NavigateDialog();
                    windowCache(currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                    if (clippingPath != null)
                    {
                        previousName(clippingPath, (graphicsState.Peek() as PdfRenderingGraphicsState), clippingFillMode, false);
                        clippingPath = null;
                    }
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path with exactly two points whose operator at OperatorsStart is 0 does not
                // become a clip. Any earlier pending clip stays in effect.
                if (currentPath.PointsCount == 2 && currentPath.Operators[currentPath.OperatorsStart] == 0)
                {
                    return;
                }

                // The stored clip is the same object as the working path; later path operators
                // still append to it until a painting operator or n applies and clears it.
                clippingPath = currentPath;
                clippingFillMode = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.W_star)
            {
                if (currentPath.PointsCount == 2 && currentPath.Operators[currentPath.OperatorsStart] == 0)
                {
                    return;
                }

                clippingPath = currentPath;
                clippingFillMode = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // A hidden sh does nothing, so no shading resource is looked up.
                if (isVisible)
                {
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = CreateShading(graphicsState.Peek(), resourceName);

                    parentGenerator(shading, (graphicsState.Peek() as PdfRenderingGraphicsState));
                }
            }

            else if (op == PdfContentStreamOperatorType.Do)
            {
                // All XObject handling, including error reporting for missing resources, is
                // skipped while content is hidden.
                if (isVisible)
                {
                    var xObjResourceName = objectOperands[0] as PdfCosName;
                    // A name that does not resolve goes to the final else branch, which reports
                    // MissingObject.
                    PdfCosObject xobjObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjResourceName);
                    if (xobjObject != null)
                    {
                        var xobjStream = xobjObject as PdfCosStream;
                        // A resource that is not a stream is reported as InvalidObjectType and
                        // then skipped. Unlike the invalid-operator policy, only
                        // ThrowExceptionForAnyErrors throws at once, and of the recording modes
                        // only IgnoreAllErrors throws afterwards.
                        if (xobjStream == null)
                        {
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(DeviceHelper.DisconnectOutline(2546) + xObjResourceName.Value + DeviceHelper.DisconnectOutline(2563));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        var errMessage = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidObjectType, DeviceHelper.DisconnectOutline(2546) + xObjResourceName.Value + DeviceHelper.DisconnectOutline(2563));
                                        renderingErrors.Add(errMessage);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(errMessage.Message);
                                        }
                                        break;
                                    }
                            }
                            return;
                        }

                        // A stream with no data is reported as MissingImageData, but parsing of
                        // this XObject continues to the subtype checks below instead of returning.
                        if (xobjStream.InternalStream == null || xobjStream.InternalStream.Length == 0)
                        {
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(DeviceHelper.DisconnectOutline(2610) + xObjResourceName.Value);
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        var errMessage = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, DeviceHelper.DisconnectOutline(2610) + xObjResourceName.Value);
                                        renderingErrors.Add(errMessage);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(errMessage.Message);
                                        }
                                        break;
                                    }
                            }
                        }

                        // Without a Subtype name the XObject is skipped silently, with no error
                        // recorded.
                        var subType = xobjStream[PdfNames.Subtype] as PdfCosName;

                        if (subType == null)
                        {
                            return;
                        }

                        // The first subtype name is decoded as an image with the current decoder
                        // context.
                        if (subType.Value == DeviceHelper.DisconnectOutline(2661))
                        {
                            // Any failure to produce a source or its ImageStream falls through to
                            // the MissingImageData report below.
                            var pdfVisualImageSource = PdfImageDecoder.Decode(xobjStream, true, true, false, this.currentVersion);

                            if (pdfVisualImageSource != null)
                            {
                                if (pdfVisualImageSource.ImageStream != null)
                                {
                                    // Masks and ordinary images go to different delegates; each
                                    // receives a GraphicImage over an ImageRenderingSurface whose
                                    // flag matches IsImageMask.
                                    if (pdfVisualImageSource.IsImageMask)
                                    {
                                        filterSet.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImageSource, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                                    }
                                    else
                                    {
                                        currentContainer.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImageSource, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                                    }
                                    return;
                                }
                            }

                            // Reached only when decoding gave no usable image, because a
                            // successful draw returns above.
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(DeviceHelper.DisconnectOutline(2674) + xObjResourceName.Value + DeviceHelper.DisconnectOutline(2709));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        var errMessage = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, DeviceHelper.DisconnectOutline(2674) + xObjResourceName.Value + DeviceHelper.DisconnectOutline(2709));
                                        renderingErrors.Add(errMessage);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(errMessage.Message);
                                        }
                                        break;
                                    }
                            }
                            return;
                        }

                        if (subType.Value == DeviceHelper.DisconnectOutline(2752))
                        {
                            // Parent is set for the duration of the parentAddress call and cleared
                            // afterwards, so the stream object carries it only while the owner
                            // handles it.
                            xobjStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer as PdfCosObject;
                            parentAddress(xobjStream, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                            // Cleared even though it was set just before, so the shared stream
                            // object does not keep a link to this container after the call.
                            xobjStream[PdfNames.Parent] = null;
                            return;
                        }
                    }
                    else
                    {
                        // The resource name did not resolve; the error mode rules are the same as
                        // for the non-stream case.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(DeviceHelper.DisconnectOutline(2546) + xObjResourceName.Value + DeviceHelper.DisconnectOutline(2763));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    var errMessage = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, DeviceHelper.DisconnectOutline(2546) + xObjResourceName.Value + DeviceHelper.DisconnectOutline(2763));
                                    renderingErrors.Add(errMessage);
                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(errMessage.Message);
                                    }
                                    break;
                                }
                        }
                        return;
                    }
                }
            }

            //inline images are skipped when the content is not visible
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // A hidden inline image returns after HandleInlineImage has read its data.
                var pdfVisualImageSource = base.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.currentVersion);
                if (!isVisible)
                {
                    return;
                }
                // An inline image goes through the same delegate split as an image XObject: masks
                // to filterSet, others to currentContainer.
                if (pdfVisualImageSource != null)
                {
                    if (pdfVisualImageSource.ImageStream != null)
                    {
                        if (pdfVisualImageSource.IsImageMask)
                        {
                            filterSet.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImageSource, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                        }
                        else
                        {
                            currentContainer.Invoke(new GraphicImage(new ImageRenderingSurface(pdfVisualImageSource, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                        }
                        return;
                    }
                }

                // No image source means the inline image data could not be decoded; this is
                // reported as MissingImageData using the XObject error rules.
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(DeviceHelper.DisconnectOutline(2802));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            var errMessage = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, DeviceHelper.DisconnectOutline(2802));
                            renderingErrors.Add(errMessage);
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(errMessage.Message);
                            }
                            break;
                        }
                }
            }

            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Text objects are numbered from 1 per parser chain. For example, a child seeded
                // with 3 labels its first BT as 4.
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                textObjectCount++;
                renderingGraphicsState.PublishControl = textObjectCount;

                // Tm and Tlm are the same object after this, so an in-place Translate of Tlm also
                // moves Tm until Td, TD or T* give Tm a fresh copy.
                renderingGraphicsState.Tm = new PdfMatrix();
                // AttachStub is a separate matrix that ShowGlyph advances glyph by glyph, so text
                // advances never move the line matrix.
                renderingGraphicsState.Tlm = renderingGraphicsState.Tm;
                renderingGraphicsState.AttachStub = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                // At ET, a path stored in AttachEmulator is applied through previousName with the
                // flag true and then dropped, so it is applied once per text object.
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                if (renderingGraphicsState.AttachEmulator != null)
                {
                    previousName(renderingGraphicsState.AttachEmulator, renderingGraphicsState, PdfFillMode.Winding, true);
                    renderingGraphicsState.AttachEmulator = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm and Tlm again share one object, and AttachStub gets its own copy for glyph
                // advances.
                PdfMatrix Tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                renderingGraphicsState.Tm = Tm;
                renderingGraphicsState.Tlm = Tm;
                // The copy keeps glyph advances from changing the matrix Tm just set.
                renderingGraphicsState.AttachStub = new PdfMatrix(Tm);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is given in percent. For example, Tz 150 stores 1.5, which ShowGlyph and
                // AdjustTextPosition multiply into horizontal widths and offsets.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100D;
            }
            else if (op == PdfContentStreamOperatorType.Ts)
            {
                graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc)
            {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw)
            {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL)
            {
                graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td)
            {
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                // Td moves the line matrix in place, then resets both Tm and the glyph-advance
                // matrix to independent copies of it.
                renderingGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                renderingGraphicsState.AttachStub = new PdfMatrix(renderingGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                // TD also sets leading to minus ty. For example, TD 0 -14 stores leading 14, so a
                // later T* moves down by 14.
                renderingGraphicsState.TextLeading = -doubleOperands[2];

                renderingGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                renderingGraphicsState.AttachStub = new PdfMatrix(renderingGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TStar)
            {
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

                // T* moves down by the current leading; with leading 0 it leaves the line position
                // unchanged.
                renderingGraphicsState.Tlm.Translate(0, -renderingGraphicsState.TextLeading);

                renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                renderingGraphicsState.AttachStub = new PdfMatrix(renderingGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                PdfCosName fontResourceKey = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];
                PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

                // The font engine may come from a cache; a missing font resource yields a
                // substitute Type1 dictionary, so text can still be shown.
                renderingGraphicsState.GenerateNetwork = CreateFont(renderingGraphicsState, fontResourceKey);
                renderingGraphicsState.FontSize = fontSize;
            }

            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                // Tj and TJ share ShowText, which accepts a string or an array and skips hidden
                // content entirely.
                if (isVisible)
                {
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.Quote)
            {
                // The whole branch is gated on isVisible, so a hidden ' neither shows text nor
                // moves to the next line.
                if (isVisible)
                {
                    PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    renderingGraphicsState.Tlm.Translate(0, -renderingGraphicsState.TextLeading);

                    renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                    renderingGraphicsState.AttachStub = new PdfMatrix(renderingGraphicsState.Tlm);

                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.DoubleQuote)
            {
                if (isVisible)
                {
                    PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

                    // " sets word spacing from operand 1 and character spacing from operand 2 into
                    // the state before moving the line; when hidden, neither is set.
                    renderingGraphicsState.WordSpacing = doubleOperands[1];
                    renderingGraphicsState.CharacterSpacing = doubleOperands[2];

                    renderingGraphicsState.Tlm.Translate(0, -renderingGraphicsState.TextLeading);

                    renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                    renderingGraphicsState.AttachStub = new PdfMatrix(renderingGraphicsState.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Reached only for an operator value not defined in PdfContentStreamOperatorType.
                // Defined operators without a branch here fall through silently.
                string errMessage = DeviceHelper.DisconnectOutline(2887);

                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    case PdfRenderingErrorHandling.ThrowException:
                        throw new PdfInvalidPageContentException(errMessage);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentToken, errMessage);
                            this.renderingErrors.Add(renderingError);
                            // Both throwing modes throw at once; IgnoreAllErrors and
                            // IgnorePageContentErrors record the error and then throw, while the
                            // AndContinue modes only record it.
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(errMessage);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Nothing is finalised at the end of parsing; the delegates receive all output as
        /// operators arrive.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies ExtGState entries into the given state. Each value is read with the state's
        /// current value as default, so keys missing from the dictionary leave those settings
        /// unchanged.
        /// </summary>
        private void ApplyExtGState(PdfCosName inputName, PdfGraphicsState renderingGraphicsState)
        {
            // An unknown resource name leaves the state untouched, and no delegate is called.
            var gsDictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(inputName);
            if (gsDictionary != null)
            {
                //update graphics state options
                renderingGraphicsState.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, renderingGraphicsState.LineWidth);
                // Cap and join defaults go through int both ways, so an absent key round-trips the
                // current enum value.
                renderingGraphicsState.LineCap = (PdfLineCap)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)renderingGraphicsState.LineCap);
                renderingGraphicsState.LineJoin = (PdfLineJoin)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)renderingGraphicsState.LineJoin);
                renderingGraphicsState.MiterLimit = gsDictionary.GetKeyValueAsNumber(PdfNames.ML, renderingGraphicsState.MiterLimit);
                renderingGraphicsState.FillAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.ca, renderingGraphicsState.FillAlpha);
                renderingGraphicsState.StrokeAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.CA, renderingGraphicsState.StrokeAlpha);

                // A dictionary SMask builds a soft mask at this parser's nesting level; a name
                // SMask clears the mask only when it equals the looked-up name, and any other
                // value keeps the current mask.
                var smaskDictionary = gsDictionary[PdfNames.SMask] as PdfCosDictionary;

                if (smaskDictionary != null)
                {
                    (renderingGraphicsState as PdfRenderingGraphicsState).ResolveDirectory = GraphicSoftMask.NavigateSelection(smaskDictionary, this.parsingLevel);
                }
                else
                {
                    // Reached only when SMask is absent or is not a dictionary.
                    var smaskName = gsDictionary[PdfNames.SMask] as PdfCosName;

                    if (smaskName != null)
                    {
                        //clear existing soft mask
                        if (smaskName.Value == DeviceHelper.DisconnectOutline(2960))
                        {
                            (renderingGraphicsState as PdfRenderingGraphicsState).ResolveDirectory = null;
                        }
                    }
                }

                //update all graphics aspects in need to be updated in child graphics states
                syncObjectSet(renderingGraphicsState as PdfRenderingGraphicsState);

                // Any exception while reading or parsing the blend mode is swallowed. The blend
                // mode then stays as it was and cancelHeader is not called.
                try
                {
                    // An absent BM key yields the default name passed here, which is also the
                    // value a mapped name is replaced with on the next line.
                    string blendModeString = gsDictionary.GetKeyValueAsString(PdfNames.BM, DeviceHelper.DisconnectOutline(2971));
                    if (blendModeString == DeviceHelper.DisconnectOutline(2986)) blendModeString = DeviceHelper.DisconnectOutline(2971); //map Compatible to Normal 
                    // The first character of the name string is dropped and the rest is parsed
                    // case-insensitively into PdfBlendMode; a name with no matching member throws
                    // into the empty catch.
                    renderingGraphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeString.Substring(1), true);

                    // Runs only after a successful parse, so the owner is told about blend modes
                    // that were actually applied.
                    cancelHeader(renderingGraphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        //helper method used by sh operator and pattern colorspece
        private GraphicShading CreateShading(PdfGraphicsState renderingGraphicsState, PdfCosName resourceName)
        {
            // sh passes a shading resource name; a name that does not resolve gives a null
            // dictionary, and CreateShading then returns null.
            var shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(resourceName);
            return CreateShading(renderingGraphicsState, shadingDictionary);
        }

        //helper method used by sh operator and pattern colorspece
        private GraphicShading CreateShading(PdfGraphicsState renderingGraphicsState, PdfCosDictionary shadingDictionary)
        {
            //Create shading
            GraphicShading shading = null;
            // Stays null unless a pattern dictionary carries a Matrix, which selects how Matrix
            // and CTM are set below.
            PdfMatrix shadingMatrix = null;
            if (shadingDictionary != null)
            {
                // A PatternType key marks a shading pattern dictionary, so the shading itself is
                // read from its Shading entry; a plain shading dictionary from sh skips this.
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    //if shading is part of Type 2 pattern::Shading Pattern
                    //there might be a Matrix as well 
                    var matrix = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrix != null)
                    {
                        // The first six numbers of the Matrix array become the pattern matrix a b
                        // c d e f.
                        double[] numbers = PluginEditor.DisconnectOutline(matrix);
                        shadingMatrix = new PdfMatrix(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], numbers[5]);
                    }

                    // A pattern without a dictionary Shading entry leaves this null, and no
                    // shading is created.
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    // Built with the parser's nesting level, the same level passed to soft masks.
                    shading = GraphicShading.ShowIcon(shadingDictionary, this.parsingLevel);
                }

            }
            if (shading != null)
            {
                // With a pattern matrix, both Matrix and CTM are set to that one matrix object.
                if (shadingMatrix != null)
                {
                    shading.Matrix = shadingMatrix; //set the matrix from the pattern dictionary
                    shading.CTM = shadingMatrix; //set current transformation matrix
                }
                else
                {
                    //ISO 32000-1 The geometry of a shading pattern is independent of the shading itself. Because a pattern is not associated with a particular page,
                    //its shading geometry is resolved with respect to the initial coordinate system of the page on which the pattern is used
                    shading.Matrix = new PdfMatrix(); //set to identity matrix
                    // Without a pattern matrix, the shading gets an identity Matrix and a copy of
                    // the current CTM, so later cm operators do not move an already created
                    // shading.
                    shading.CTM = new PdfMatrix(renderingGraphicsState.CTM); //set the current transform matrix to the page initial coordinates
                }
            }
            return shading;
        }

        //helper method to extract and create font

        private AssemblyConverter CreateFont(PdfGraphicsState renderingGraphicsState, PdfCosName resourceName)
        {
            // Resolves the font for Tf. The lookup order is this parser's cache by resource name,
            // then the shared cache by object number, then a new engine picked by font subtype.
            AssemblyConverter fontEngine = null;
            // The resource key is a fixed prefix plus the resource name, so the same name in this
            // parser always hits the same entry even when the two fonts differ in other streams.
            string resourceKey = DeviceHelper.DisconnectOutline(3093) + resourceName.Value;

            // Stays 0 for a substituted font or a dictionary that is not a
            // PdfCosDictionaryContainer; 0 disables both shared-cache lookup and shared-cache
            // storage.
            long objectNumber = 0;

            // A missing font resource is reported as MissingObject. ThrowExceptionForAnyErrors
            // throws, IgnoreAllErrors records and throws, and the other modes record the error and
            // continue with a substitute font.
            var fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(resourceName);
            if (fontDictionary == null)
            {
                string errMessage = DeviceHelper.DisconnectOutline(3098) + resourceName.Value + DeviceHelper.DisconnectOutline(3109);
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errMessage);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, errMessage);
                            this.renderingErrors.Add(renderingError);
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(errMessage);
                            }
                            break;
                        }
                }

                //create a default font dictionary to replace the missing font dictionary resource
                fontDictionary = new PdfCosDictionaryContainer();
                // The substitute is a Type1 font with WinAnsiEncoding, so it goes to the subtype
                // dispatch like any other Type1 dictionary.
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(DeviceHelper.DisconnectOutline(3142));
            }
            else
            {
                PdfCosDictionaryContainer newFontDictionary = fontDictionary as PdfCosDictionaryContainer;

                if (newFontDictionary != null)
                {
                    // The object number identifies the same font across pages and parsers that
                    // share sharedFontCache.
                    objectNumber = newFontDictionary.OriginalObjectNumber;
                }
            }

            // Set before the cache lookup, so the state always holds the dictionary for the
            // current Tf even when the engine comes from a cache.
            renderingGraphicsState.FontDictionary = fontDictionary;

            //check if font glyphs are already extracted
            if (fontCache.ContainsKey(resourceKey))
            {
                // A hit here skips the shared cache; the engine built for this resource name
                // earlier in this parser is reused.
                fontEngine = (AssemblyConverter)fontCache[resourceKey];
            }
            else if (objectNumber != 0 && this.sharedFontCache.ContainsKey(objectNumber))
            {
                // A shared hit is not copied into the local cache, so each later Tf with this name
                // checks the shared cache again.
                fontEngine = (AssemblyConverter)this.sharedFontCache[objectNumber];
            }
            else //create a glyph access layer for the font from the font dictionary
            {
                // The engine factory is chosen by Subtype when it is present; otherwise CharProcs
                // and then DescendantFonts decide, with ReduceResource as the fallback.
                PdfCosName subType = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFontsObject = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcsObject = fontDictionary[PdfNames.CharProcs];

                if (subType != null)
                {
                    // Each compared name comes from DeviceHelper.DisconnectOutline. The first uses
                    // DisconnectOutline, the fifth uses NavigateSelection, and every other
                    // subtype, known or not, uses ReduceResource.
                    if (subType.Value == DeviceHelper.DisconnectOutline(3163))
                    {
                        fontEngine = MemoryEventArgs.DisconnectOutline(fontDictionary, this.parentPropStore);
                    }
                    else if (subType.Value == DeviceHelper.DisconnectOutline(3176))
                    {
                        fontEngine = MemoryEventArgs.ReduceResource(fontDictionary, this.parentPropStore);
                    }
                    else if (subType.Value == DeviceHelper.DisconnectOutline(3189))
                    {
                        fontEngine = MemoryEventArgs.ReduceResource(fontDictionary, this.parentPropStore);
                    }
                    else if (subType.Value == DeviceHelper.DisconnectOutline(3206))
                    {
                        fontEngine = MemoryEventArgs.ReduceResource(fontDictionary, this.parentPropStore);
                    }
                    else if (subType.Value == DeviceHelper.DisconnectOutline(3225))
                    {
                        fontEngine = MemoryEventArgs.NavigateSelection(fontDictionary);
                    }
                    else
                    {
                        fontEngine = MemoryEventArgs.ReduceResource(fontDictionary, this.parentPropStore);
                    }
                }
                else if (charProcsObject != null)
                {
                    // Without a Subtype, a CharProcs entry selects the same factory as the fifth
                    // subtype name.
                    fontEngine = MemoryEventArgs.NavigateSelection(fontDictionary);
                }
                else if (descendantFontsObject != null)
                {
                    // Without Subtype or CharProcs, a DescendantFonts entry selects the same
                    // factory as the first subtype name.
                    fontEngine = MemoryEventArgs.DisconnectOutline(fontDictionary, this.parentPropStore);
                }
                else
                {
                    fontEngine = MemoryEventArgs.ReduceResource(fontDictionary, this.parentPropStore);
                }
                // A null engine is not cached, so a later Tf with the same name tries to build it
                // again.
                if (fontEngine != null)
                {
                    fontCache[resourceKey] = fontEngine;
                    // Only fonts with a known object number go into the shared cache, so
                    // substitutes stay local to this parser.
                    if (objectNumber != 0)
                    {
                        this.sharedFontCache[objectNumber] = fontEngine;
                    }
                }
            }
            return fontEngine;
        }

        /// <summary>
        /// Shows a Tj string or a TJ array using the current state's font engine. Glyphs are
        /// collected into a fresh list on the state and handed to nextData when done.
        /// </summary>
        private void ShowText(PdfCosObject obj)
        {
            PdfRenderingGraphicsState renderingGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
            // Without a font engine (no Tf yet, or the factory gave null), nothing is shown and
            // nextData is not called.
            if (renderingGraphicsState.GenerateNetwork == null)
            {
                return;
            }

            // Each show starts a new glyph list, and ShowGlyph uses an empty list to detect the
            // first glyph.
            renderingGraphicsState.UnregisterBookmark = new List<GlyphDisplayContext>();

            if (obj.Type == PdfCosObjectType.PdfCosArray)
            {
                PdfCosArray textArray = obj as PdfCosArray;

                for (int i = 0; i < textArray.Length; i++)
                {
                    // Array elements that are neither strings nor numbers are skipped. A number
                    // moves the pen: for example, -250 at font size 12 gives −(−250)×12×0.001 = 3
                    // units forward.
                    if (textArray[i].Type == PdfCosObjectType.PdfCosString)
                    {
                        ShowString(renderingGraphicsState, (PdfCosString)textArray[i]);
                    }
                    else if (textArray[i].Type == PdfCosObjectType.PdfCosNumber)
                    {
                        //negate the number because it provides a negative offset or position, we want to move to position
                        //units are in glyph space units 1000/em
                        AdjustTextPosition(renderingGraphicsState, -((PdfCosNumber)textArray[i]).Value * renderingGraphicsState.FontSize * 0.001);
                    }
                }
            }
            else if (obj.Type == PdfCosObjectType.PdfCosString)
            {
                PdfCosString text = obj as PdfCosString;
                ShowString(renderingGraphicsState, text);
            }

            // CheckBookmark is called on the working path after the delegate, the same call the
            // constructor and ShowGlyph make on it.
            nextData(renderingGraphicsState);
            this.currentPath.CheckBookmark();
        }

        /// <summary>
        /// Splits the string bytes into character codes with the font's code decoder, which returns
        /// each code's byte length, and shows the glyph for each code that maps to a font index.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState renderingGraphicsState, PdfCosString textObj)
        {
            byte[] stringBytes = textObj.BinaryValue;
            int position = 0;
            int charCode = 0;
            int charCodeByteCount = 0;
            int fontIndex = -1;

            while (position < stringBytes.Length)
            {
                // Codes may be one or more bytes. The returned byte count moves the position, so
                // multi-byte codes are consumed whole.
                charCode = renderingGraphicsState.GenerateNetwork.TestRegistry.RemoveTemplate(stringBytes, position, out charCodeByteCount);
                // A negative index means no glyph is shown for the code, but spacing and position
                // still advance.
                fontIndex = renderingGraphicsState.GenerateNetwork.TestRegistry.EditPath(charCode);

                // Glyph width and character spacing are applied inside ShowGlyph, so unmapped
                // codes get no advance besides word spacing.
                if (fontIndex >= 0)
                {
                    ShowGlyph(renderingGraphicsState, fontIndex);
                }

                //space character sets the word spacing (only single byte codes)
                if (charCode == 32 && charCodeByteCount == 1)
                {
                    AdjustTextPosition(renderingGraphicsState, renderingGraphicsState.WordSpacing);
                }

                // The position always moves by the decoder's byte count, whether or not a glyph
                // was shown.
                position += charCodeByteCount;
            }
        }

        //offset as a value ex: charSpacing, wordSpacing or negative value used to shift or adjust placement of glyphs
        private void AdjustTextPosition(PdfRenderingGraphicsState renderingGraphicsState, double offset)
        {
            //Horizontal spacing between glyphs is defined by Word Spacing property and Character Spacing property (Tw and Tc operators)
            if (renderingGraphicsState.GenerateNetwork.SearchDisk)
            {
                //Only applies to horizontal writing mode (on x axis)
                renderingGraphicsState.AttachStub.Translate(offset * renderingGraphicsState.HorizontalScaling, 0);
            }
            else
            {
                //Only applies to vertical writing mode (on y axis)
                renderingGraphicsState.AttachStub.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph. The text rendering matrix is AttachStub times a font matrix of
        /// size×Tz, size and rise; the glyph is then recorded and the pen advances, horizontally by
        /// width or vertically with the pen matrix restored.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState renderingGraphicsState, int fontIndex)
        {
            // For example, size 12, Tz 0.5 and rise 2 give the matrix 6 0 0 12 0 2.
            PdfMatrix zDisp = new PdfMatrix(renderingGraphicsState.FontSize * renderingGraphicsState.HorizontalScaling, 0,
                    0, renderingGraphicsState.FontSize, 0, renderingGraphicsState.TextRise);

            //map character code to glyph
            int glyphIndex = renderingGraphicsState.GenerateNetwork.FormatConfig(fontIndex);

            PdfMatrix savedTextMatrix = null;
            // In vertical mode the pen matrix is saved, then shifted by the glyph's metrics at
            // indexes 3 and 4, scaled by 0.001 and font size, before the glyph is placed.
            if (!renderingGraphicsState.GenerateNetwork.SearchDisk)
            {
                //store text matrix for vertical writing
                savedTextMatrix = new PdfMatrix(renderingGraphicsState.AttachStub);

                // glyphMetrics is a shared buffer that CheckStore and DeployCondition overwrite,
                // so values must be read before the next call into the engine.
                renderingGraphicsState.GenerateNetwork.CheckStore(fontIndex, glyphMetrics);
                double vx = glyphMetrics[3] * 0.001;
                double vy = glyphMetrics[4] * 0.001;
                double horizontalDisp = vx * renderingGraphicsState.FontSize;
                double verticalDisp = vy * renderingGraphicsState.FontSize;
                renderingGraphicsState.AttachStub.Translate(-horizontalDisp, -verticalDisp);
            }

            // trm is a copy, so multiplying in the font matrix leaves AttachStub unchanged.
            PdfMatrix trm = new PdfMatrix(renderingGraphicsState.AttachStub);
            trm.Multiply(zDisp);

            // The first glyph of a show stores its rendering matrix with translation zeroed,
            // keeping only the scale and rotation shared by the string.
            if (renderingGraphicsState.UnregisterBookmark.Count == 0)
            {
                renderingGraphicsState.BatchBuildIcon = new PdfMatrix(trm);
                renderingGraphicsState.BatchBuildIcon.TX = 0;
                renderingGraphicsState.BatchBuildIcon.TY = 0;
            }

            // Each glyph records its index and the translation of its rendering matrix as
            // position.
            GlyphDisplayContext glyphDisp = new GlyphDisplayContext();
            glyphDisp.GlyphIndex = glyphIndex;
            glyphDisp.X = trm.TX;
            glyphDisp.Y = trm.TY;

            renderingGraphicsState.UnregisterBookmark.Add(glyphDisp);

            // DeployCondition fills glyphMetrics; index 2 is then used as the width for the vector
            // glyph and for the advance.
            bool checkPackage = renderingGraphicsState.GenerateNetwork.DeployCondition(fontIndex, glyphMetrics);

            double width = glyphMetrics[2];

            // A vector outline is built only when the engine's SortMenu differs from
            // TemplateService.rootFilter.
            if (renderingGraphicsState.GenerateNetwork.UncheckFile.TestGroup.SortMenu != TemplateService.rootFilter)
            {
                // No outline is built when the font index is 32, the glyph index is 0, and the
                // decoder's NavigateDialog value equals the looked-up name.
                if (!(fontIndex == 32 && glyphIndex == 0 && renderingGraphicsState.GenerateNetwork.TestRegistry.NavigateDialog == DeviceHelper.DisconnectOutline(3238)))
                {
                    // For the one base font name matched here, the outline is built with width 0;
                    // the advance below still uses glyphMetrics.
                    if (renderingGraphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == DeviceHelper.DisconnectOutline(3271))
                    {
                        width = 0;
                    }
                    // The outline is written into the shared working path, so CheckBookmark is
                    // called on it before building.
                    currentPath.CheckBookmark();
                    GlyphDefinition vectorGlyph = renderingGraphicsState.GenerateNetwork.UncheckFile.TestGroup.BatchBuildPackage(glyphIndex, renderingGraphicsState.GenerateNetwork, width, this.currentPath);
                    glyphDisp.VectorGlyph = vectorGlyph;
                }
            }

            // Advance = (width×0.001×size + Tc)×Tz. For example, width 500, size 12, Tc 1 and Tz 1
            // give 7.
            if (renderingGraphicsState.GenerateNetwork.SearchDisk)
            {
                //(Glyph Width + Character Spacing(Tc)) * HorizontalScaling(Tz)
                double cx = (glyphMetrics[2] * 0.001 * renderingGraphicsState.FontSize + renderingGraphicsState.CharacterSpacing) * renderingGraphicsState.HorizontalScaling;
                renderingGraphicsState.AttachStub.Translate(cx, 0);
                return;
            }

            //Vertical Writing Mode
            renderingGraphicsState.GenerateNetwork.CheckStore(fontIndex, glyphMetrics);
            // Vertical advance: CheckStore refreshes the metrics, then ky = metric 2 × 0.001 ×
            // size + Tc, with no horizontal scaling.
            double ky = glyphMetrics[2] * 0.001 * renderingGraphicsState.FontSize + renderingGraphicsState.CharacterSpacing;
            // The matrix saved before the vertical shift is restored first, so the shift applies
            // only to this glyph's placement and not to the next glyph.
            renderingGraphicsState.AttachStub = savedTextMatrix;
            renderingGraphicsState.AttachStub.Translate(0, ky);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Decides whether marked content tagged with this property dictionary is visible. With no
        /// ocgStates it always answers true; a single group is checked directly, and a membership
        /// dictionary combines its groups by policy.
        /// </summary>
        internal bool DisableCommand(PdfCosDictionary propLo, PdfLayerRenderTarget activeLayer)
        {
            bool viewState = true;
            // A null ocgStates makes every layer visible, whatever the dictionary says.
            if (this.ocgStates != null)
            {
                // A dictionary whose Type matches neither looked-up name stays visible.
                var marksetype = propLo.GetKeyValueAsString(PdfNames.Type, "");
                if (marksetype == DeviceHelper.DisconnectOutline(3286))
                {
                    viewState = GetOcgVisibility(propLo, activeLayer);
                }
                else if (marksetype == DeviceHelper.DisconnectOutline(3295))
                {
                    // OCGs may be an array or a single dictionary, which is wrapped into a
                    // one-element array; if it is neither, the result stays true.
                    PdfCosArray OCGs = propLo[PdfNames.OCGs] as PdfCosArray;
                    if (OCGs == null)
                    {
                        PdfCosDictionary ocgsDict = propLo[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgsDict != null)
                        {
                            OCGs = new PdfCosArray();
                            OCGs.Add(ocgsDict);
                        }
                    }
                    if (OCGs != null)
                    {
                        // Each group's visibility is computed first, then combined by the policy
                        // named under P; an absent P selects the second policy.
                        bool[] oCGsState = new bool[OCGs.Length];
                        for (int i = 0; i < OCGs.Length; i++)
                        {
                            //parse and get the state of individual OCGs (visibility) States (ON, OFF)
                            oCGsState[i] = GetOcgVisibility(OCGs[i] as PdfCosDictionary, activeLayer);
                        }
                        //figure out if all or any OCGs need to be turned on before rendering will continue					
                        string visiblilityPolicy = propLo.GetKeyValueAsString(PdfNames.P, DeviceHelper.DisconnectOutline(3306));

                        // All groups must be visible; an empty list gives true. For example,
                        // states true and false give false.
                        if (visiblilityPolicy == DeviceHelper.DisconnectOutline(3319))
                        {
                            viewState = true;
                            for (int i = 0; i < oCGsState.Length; i++)
                            {
                                viewState = viewState && oCGsState[i];
                            }
                        }
                        else if (visiblilityPolicy == DeviceHelper.DisconnectOutline(3306))
                        {
                            // Visible when any group is; this is the default policy. An empty list
                            // gives false, and true and false give true.
                            viewState = false;
                            for (int i = 0; i < oCGsState.Length; i++)
                            {
                                viewState = viewState || oCGsState[i];
                            }
                        }
                        else if (visiblilityPolicy == DeviceHelper.DisconnectOutline(3332))
                        {
                            // Visible only when no group is visible. True and false give false; an
                            // empty list gives true.
                            viewState = false;
                            for (int i = 0; i < oCGsState.Length; i++)
                            {
                                viewState = viewState || oCGsState[i];
                            }
                            viewState = !viewState;
                        }
                        else if (visiblilityPolicy == DeviceHelper.DisconnectOutline(3347))
                        {
                            // Visible unless every group is visible. True and false give true; an
                            // empty list gives false.
                            viewState = true;
                            for (int i = 0; i < oCGsState.Length; i++)
                            {
                                viewState = viewState && oCGsState[i];
                            }
                            viewState = !viewState;
                        }
                    }
                }
            }

            // An unrecognised policy name leaves the initial true in place.
            return viewState;
        }

        /// <summary>
        /// Computes one group's visibility for the given target. A base state from the ViewState
        /// entry comes first, the Usage View setting overrides it, and the Print or Export setting
        /// overrides both for those targets.
        /// </summary>
        private bool GetOcgVisibility(PdfCosDictionary propLo, PdfLayerRenderTarget activeLayer)
        {
            // With no target every group is visible; DisableCommand is only called when a target
            // is set, so this guard covers other callers.
            if (activeLayer == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // The base state is true only when the ViewState entry equals the looked-up name; an
            // absent entry yields false.
            bool viewState = propLo.GetKeyValueAsString(PdfCustomNames.ViewState, "") == DeviceHelper.DisconnectOutline(3362);

            PdfCosDictionary usageDictionary = (propLo[PdfNames.Usage] as PdfCosDictionary);
            if (usageDictionary != null)
            {
                // The View entry is applied for every target. Only the two recognised values
                // change the state; any other value leaves it.
                PdfCosDictionary vo = usageDictionary[PdfNames.View] as PdfCosDictionary;
                if (vo != null)
                {

                    var vs = vo.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (vs == DeviceHelper.DisconnectOutline(3362))
                    {
                        viewState = true;
                    }
                    else if (vs == DeviceHelper.DisconnectOutline(3369))
                    {
                        viewState = false;
                    }
                }

                PdfCosDictionary exportDictionary;
                // Print and Export targets add one more override from their own usage entry; any
                // other target keeps the View result.
                switch (activeLayer)
                {
                    // Print state values use the same two names as the View state, the first
                    // meaning visible and the second hidden.
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printDictionary != null)
                        {
                            string printState = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == DeviceHelper.DisconnectOutline(3362))
                            {
                                viewState = true;
                            }
                            else if (printState == DeviceHelper.DisconnectOutline(3369))
                            {
                                viewState = false;
                            }
                        }
                        break;
                    // The Export override mirrors Print, reading ExportState from the Export
                    // dictionary.
                    case PdfLayerRenderTarget.Export:
                        exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportDictionary != null)
                        {
                            string exportState = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == DeviceHelper.DisconnectOutline(3362))
                            {
                                viewState = true;
                            }
                            else if (exportState == DeviceHelper.DisconnectOutline(3369))
                            {
                                viewState = false;
                            }
                        }
                        break;
                }
            }
            // Without a Usage dictionary, only the base ViewState comparison decides.
            return viewState;
        }
        #endregion
    }
}
