/*
 * Interprets a page content stream for rendering. The base parser passes each operator to
 * HandleOperator, which keeps a stack of PdfRenderingGraphicsState objects, builds the current
 * path, tracks marked-content visibility and hands paths, clips, images, shadings and text runs to
 * the delegate fields. Graphics states are recycled through a pool on push and pop. Fonts are
 * cached per instance by resource name and, through the caller's dictionary, by original object
 * number. Problems either throw or are added to the shared error list, depending on the
 * error-handling mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal partial class ImageList : PdfContentParser
    {
        /// <summary>
        /// Stamped on every PdfRenderingError this parser creates, so entries in the shared Errors
        /// list can be traced back to the renderer that produced them.
        /// </summary>
        private int RendererId;
        /// <summary>
        /// Graphics states discarded by PopGraphicsState wait here until RentGraphicsState refills
        /// and hands them out again. A reference kept to a popped state will later see another
        /// state's values.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> statePool;
        /// <summary>
        /// The caller's list is stored by reference and appended to, so errors from every parser
        /// given the same list accumulate in one place.
        /// </summary>
        private List<PdfRenderingError> Errors;
        private bool isFirstPage;
        /// <summary>
        /// Passed on to GraphicSoftMask.InsertXmlFile and GraphicShading.LoadXmlFile whenever soft
        /// masks and shadings are built.
        /// </summary>
        private int renderingFlags;
        /// <summary>
        /// When null, InsertDockingPane reports every marked-content section as visible without
        /// looking at its dictionary.
        /// </summary>
        private PdfCosDictionary ocProperties;
        /// <summary>
        /// A value of 0 turns marked-content visibility tracking off entirely: the three
        /// marked-content branches of HandleOperator then leave visibilityStack and
        /// isContentVisible untouched.
        /// </summary>
        private PdfLayerRenderTarget layerRenderTarget;
        /// <summary>
        /// One entry per open marked-content section, pushed only while layerRenderTarget is
        /// non-zero. Each entry is the effective visibility inside that section, already combined
        /// with every enclosing section.
        /// </summary>
        private Stack<bool> visibilityStack;

        /// <summary>
        /// Gates every painting, image, shading and text-showing operator. Path construction and
        /// state changes still run while it is false, so the state is right when the hidden section
        /// ends.
        /// </summary>
        private bool isContentVisible;
        private string instanceId;

        /// <summary>
        /// Scratch buffer filled by the font's RebuildBookmark and ResolveFile. ShowGlyph reads
        /// index 2 as the advance width and, for vertical writing, indices 3 and 4 as origin
        /// offsets, all in thousandths of the font size.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// Built by the path construction operators and consumed by the painting operators. It is
        /// also reused as scratch space when ShowGlyph builds glyph outlines.
        /// </summary>
        private ExtensibleGraphicPath currentPath;

        /// <summary>
        /// Set by W or W* to the very same object as currentPath, not a copy. It must therefore be
        /// handed to valuesCache before ResetPath clears the path.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        /// <summary>
        /// Fill rule of the pending clip: NonzeroWinding after W and EvenOdd after W*.
        /// </summary>
        private PdfFillMode clipFillMode;

        /// <summary>
        /// Exposed through CopyAssembly. The second constructor seeds it from the incoming state's
        /// ClipDepth, and HandleOperator never changes it.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Incremented by each BeginText and stamped into the state's FreeControl. The second
        /// constructor starts from the incoming state's FreeControl, so numbering continues instead
        /// of restarting.
        /// </summary>
        private int textObjectId;
        /// <summary>
        /// Handed to PdfImageDecoder.Decode and HandleInlineImage for every image. Neither
        /// constructor assigns it.
        /// </summary>
        protected PdfImageDecoderContext managerCollection;
        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// These callbacks are invoked without null checks and neither constructor sets them, so
        /// callers must assign them before parsing. previousUri receives stroked paths, uriID
        /// filled paths, optionsID filled-and-stroked paths, and valuesCache clips.
        /// containerPosition and rootData receive images and masks, categoryCache shadings,
        /// handlerCollection streams of the second XObject subtype, previousFont tiling patterns
        /// and firstPath finished text runs. currentVariable and childMessage follow pushes and
        /// pops, and colorDisposed and currentLog follow ExtGState changes.
        /// </summary>
        internal PdfFontSubstitution rootHandler;
        internal OutlineLayout previousUri;
        internal TextFileQueue uriID;
        internal PluginLoader optionsID;
        internal PaneDictionary valuesCache;
        internal GroupDesigner currentVariable;
        internal ActivityEditor childMessage;
        internal IconEditor categoryCache;
        internal DriveSet colorDisposed;
        internal ServerStream currentLog;
        internal TemplateType containerPosition;
        internal TemplateType rootData;
        internal SolutionTable handlerCollection;
        internal DockingPaneSerializer previousFont;
        internal SymbolSerializer firstPath;

        private Dictionary<string, PdfColorSpace> colorSpaces;
        /// <summary>
        /// Per-parser cache keyed by a fixed prefix plus the font resource name, so within one
        /// parser a name keeps the first font built for it.
        /// </summary>
        private Dictionary<string, object> fontCache;
        /// <summary>
        /// Caller-owned dictionary keyed by a font dictionary's original object number. It is read
        /// and written here, so a font built by one parser is reused by every parser given the same
        /// dictionary.
        /// </summary>
        private Dictionary<long, object> sharedFonts;

        /// <summary>
        /// Starts a parser with a fresh default rendering state, with IgnorePageContentErrors as
        /// the error-handling mode.
        /// </summary>
        internal ImageList(Dictionary<long, object> sharedFonts, int rendererId, List<PdfRenderingError> errors, byte[] pageContent, PdfLayerRenderTarget renderTarget, PdfCosDictionary ocProperties,
            bool firstPage, int renderingFlags)
            : base(null, pageContent)
        {
            instanceId = Guid.NewGuid().ToString();
            // The top state of the base stack is swapped for a PdfRenderingGraphicsState, because
            // the operator handlers cast the top to that type with as-casts and would otherwise
            // get null.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            currentPath = new ExtensibleGraphicPath();
            colorSpaces = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            this.sharedFonts = sharedFonts;

            glyphMetrics = new double[64];
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            Errors = errors;
            this.RendererId = rendererId;

            layerRenderTarget = renderTarget;
            this.ocProperties = ocProperties;

            visibilityStack = new Stack<bool>();
            isContentVisible = true;

            isFirstPage = firstPage;

            statePool = new Stack<PdfRenderingGraphicsState>();

            this.renderingFlags = renderingFlags;
        }

        /// <summary>
        /// Starts a parser that continues from an existing rendering state. Clip depth and text
        /// object numbering carry over from that state, and the stack top becomes a pooled object
        /// filled from it rather than the caller's object itself.
        /// </summary>
        internal ImageList(PdfRenderingGraphicsState graphicsState, Dictionary<long, object> sharedFonts, int rendererId, List<PdfRenderingError> errors, byte[] pageContent, PdfLayerRenderTarget renderTarget, PdfCosDictionary ocProperties,
            bool firstPage, int renderingFlags)
            : base(null, graphicsState, pageContent)
        {
            // The pool must exist before the RentGraphicsState call that follows, since that call
            // reads statePool.Count.
            statePool = new Stack<PdfRenderingGraphicsState>();

            instanceId = Guid.NewGuid().ToString();
            this.graphicsState.Pop();
            this.graphicsState.Push(RentGraphicsState(graphicsState));

            currentPath = new ExtensibleGraphicPath();
            colorSpaces = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            this.sharedFonts = sharedFonts;

            glyphMetrics = new double[64];
            clipDepth = graphicsState.ClipDepth;
            textObjectId = graphicsState.FreeControl;

            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            RendererId = rendererId;
            Errors = errors;

            layerRenderTarget = renderTarget;
            this.ocProperties = ocProperties;

            visibilityStack = new Stack<bool>();
            isContentVisible = true;

            this.isFirstPage = firstPage;

            this.renderingFlags = renderingFlags;
        }

        /// <summary>
        /// Reads and writes clipDepth.
        /// </summary>
        internal int CopyAssembly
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
        /// Exposes the text object counter, so a caller can read where numbering ended or set the
        /// value from which the next BeginText increments.
        /// </summary>
        internal int HideCondition
        {
            get
            {
                return textObjectId;
            }
            set
            {
                textObjectId = value;
            }
        }
        /// <summary>
        /// Lets a caller supply the decoder context used for XObject and inline images.
        /// </summary>
        internal PdfImageDecoderContext ExitRegistry
        {
            get
            {
                return managerCollection;
            }
            set
            {
                managerCollection = value;
            }
        }
        /// <summary>
        /// Selects the error mode. ThrowExceptionForAnyErrors always throws at once. For missing or
        /// wrong data (XObjects, images, inline images, fonts) the other modes record an error, and
        /// only IgnoreAllErrors then also throws. For invalid operators, undefined operators and
        /// unbalanced pops, ThrowException throws without recording, and both IgnoreAllErrors and
        /// IgnorePageContentErrors record and then throw.
        /// </summary>
        internal PdfRenderingErrorHandling AllocateOutline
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

        /// <summary>
        /// Returns a state holding graphicsState's values, reusing a pooled object when one exists.
        /// For example, two pushes followed by two pops leave two objects in the pool, so the next
        /// push takes one back instead of allocating.
        /// </summary>
        private PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            PdfRenderingGraphicsState renderingState;
            if (this.statePool.Count == 0)
            {
                renderingState = new PdfRenderingGraphicsState();
            }
            else
            {
                renderingState = this.statePool.Pop();
            }
            renderingState.UpdateFromGraphicsState(graphicsState);
            return renderingState;
        }
        /// <summary>
        /// Called after every painting operator and after EndPath, whether or not anything was
        /// drawn, so each new path starts empty.
        /// </summary>
        private void ResetPath()
        {
            this.currentPath.GenerateActivator();
            // A clip still pending refers to this path, so it is dropped with it.
            this.clipPath = null;
        }

        /// <summary>
        /// Handles each parsed operator. Numeric operands are read from index 1 of doubleOperands,
        /// and names, arrays and strings come from objectOperands. The marked-content operators are
        /// handled first in their own chain. The second chain then dispatches by operator, and
        /// marked-content operators pass through it without matching.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operand count and types are checked before any state is touched, so an invalid
            // operator never reaches the dispatch below.
            bool success = IsValidOperator(op, doubleOperands, objectOperands);
            if (!success)
            {
                // The message carries the operator, doubleOperands[0] and the object operand
                // count. Real operands start at index 1, so index 0 is never read as an operand.
                string cloneName = string.Format(CommandResolver.OrderProcess(2199), op, doubleOperands[0], objectOperands.Count);
                if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.errorHandling == PdfRenderingErrorHandling.ThrowException)
                {
                    throw new PdfInvalidPageContentException(cloneName);
                }
                else
                {
                    PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.InvalidPageContentOperator, cloneName);
                    this.Errors.Add(renderingError);
                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }
                // Reached only in modes that neither throw above, which means the invalid operator
                // is skipped.
                return;
            }

            // Visibility is worked out only when the first operand is a name equal to
            // CommandResolver.OrderProcess(2409) and the second names an entry in the property
            // resources. Any other form counts as visible, though still limited by the enclosing
            // sections.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProps)
            {
                if (this.layerRenderTarget != 0)
                {
                    bool isVisible = true;
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;
                        if (tag != null)
                        {
                            if (tag.Value == CommandResolver.OrderProcess(2409))
                            {
                                PdfCosName pListEntryName = objectOperands[1] as PdfCosName;
                                if (pListEntryName != null)
                                {
                                    PdfCosDictionary pListDictionary = (this.context as PdfContentStreamContainer).GetPropertyResource(pListEntryName);
                                    if (pListDictionary != null)
                                    {
                                        isVisible = this.InsertDockingPane(pListDictionary, this.layerRenderTarget);
                                    }
                                }
                            }
                        }
                    }
                    // Combining with the enclosing visibility keeps a section hidden when it sits
                    // inside a hidden one. The combined value is pushed so EndMarkedContent can
                    // fall back to it.
                    this.isContentVisible = isVisible && this.isContentVisible;
                    this.visibilityStack.Push(this.isContentVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (this.layerRenderTarget != 0)
                {
                    // A section without properties inherits the innermost open section's
                    // visibility, or visible at top level, and leaves isContentVisible unchanged.
                    // The push keeps the stack balanced for the matching EndMarkedContent.
                    bool isVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;
                    this.visibilityStack.Push(isVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.layerRenderTarget != 0)
                {
                    // The closing section's entry is discarded, and visibility falls back to the
                    // enclosing section. With no open section left, or with the stack already
                    // empty, visibility becomes true.
                    bool isVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Pop() : true;
                    this.isContentVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;
                }
            }

            // parse operands and construct graphic paths based on content stream operators
            if (op == PdfContentStreamOperatorType.PushGraphicsState || op == PdfContentStreamOperatorType.PushGraphicsStateEx)
            {
                // The new top is a copy of the current top, so anything changed after the push is
                // undone when the pop discards it. currentVariable is then told about the new top.
                PdfGraphicsState renderingState = this.graphicsState.Peek();
                this.graphicsState.Push(this.RentGraphicsState(renderingState as PdfRenderingGraphicsState));

                this.currentVariable.Invoke((this.graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            else if (op == PdfContentStreamOperatorType.PopGraphicsState)
            {
                // A clip recorded by W or W* but not yet applied by a painting or EndPath operator
                // is dropped here without reaching valuesCache.
                this.clipPath = null;

                // The bottom state is never popped. An unbalanced pop is reported as an error
                // instead.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState renderingState = this.graphicsState.Peek();
                    // Peek and Pop return the same object, which returns to the pool for a later
                    // push. childMessage then receives the state that is now on top.
                    PdfGraphicsState graphicsState = this.graphicsState.Pop();
                    this.statePool.Push(renderingState as PdfRenderingGraphicsState);

                    renderingState = this.graphicsState.Peek();
                    this.childMessage.Invoke((renderingState as PdfRenderingGraphicsState));
                }
                else
                {
                    if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.errorHandling == PdfRenderingErrorHandling.ThrowException)
                    {
                        throw new PdfInvalidPageContentException(CommandResolver.OrderProcess(2416));
                    }
                    else
                    {
                        PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.TooManyGraphicsStateRestores, CommandResolver.OrderProcess(2416));
                        this.Errors.Add(renderingError);
                        if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(renderingError.Message);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsStateProperties)
            {
                PdfCosName dpName = objectOperands[0] as PdfCosName;
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // When the name is not found in the resources, ApplyExtGState changes nothing and
                // reports no error.
                this.ApplyExtGState(dpName, graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorSpace)
            {
                //colorspace
                PdfCosName colorSpaceEntryName = objectOperands[0] as PdfCosName;
                // ToggleDirectory sets the stroking color space and EditToolbar the non-stroking
                // one, as their use before reading StrokeColorSpace and FillColorSpace in the
                // device-color branches shows.
                this.ToggleDirectory(colorSpaceEntryName);
            } 
            else if (op == PdfContentStreamOperatorType.SetNonstrokingColorSpace)
            {
                //colorspace
                PdfCosName colorSpaceEntryName = objectOperands[0] as PdfCosName;
                this.EditToolbar(colorSpaceEntryName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColor)
            {
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // Exactly ColorComponentCount values are copied, starting after index 0. For a
                // three-component space, doubleOperands[1] to [3] become the color, and any extra
                // operands are ignored.
                double[] doubleOps = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.StrokeColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorN)
            {
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // SetStrokingColorN does nothing while no stroking color space is set.
                if (graphicsState.StrokeColorSpace != null)
                {
                    if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // For a Pattern space, the first object operand names the pattern. Its
                        // string form is kept as the ID, and the pattern dictionary is looked up
                        // in the resources.
                        graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary strokeResource = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (strokeResource != null)
                        {
                            // PatternType defaults to 0 when absent, which matches neither branch,
                            // so such a pattern only records its ID.
                            long type = (long)strokeResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (type == 1)
                            {
                                // PaintType defaults to 1. With PaintType 2, the four numbers
                                // after index 0 become the color whatever the underlying space.
                                // The pattern then goes to previousFont, with true marking the
                                // stroking side; the fill branch passes false.
                                long paintType = (long)strokeResource.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (paintType == 2)
                                {
                                    double[] doubleOps = new double[4];
                                    Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                                    graphicsState.StrokeColor = doubleOps;
                                }
                                previousFont.Invoke(strokeResource, (graphicsState as PdfRenderingGraphicsState), true);
                            }
                            else if (type == 2)
                            {
                                (graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = this.LoadShading(graphicsState, strokeResource);
                            }
                        }
                    }
                    else
                    {
                        double[] doubleOps = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                        graphicsState.StrokeColor = doubleOps;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColor)
            {
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // Same copy rule as the stroking color, sized by the fill space's component count.
                double[] doubleOps = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.FillColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColorN)
            {
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // Mirrors the stroking branch above, writing FillColorSpaceID, FillColor and
                // FillPattern and passing false to previousFont.
                if (graphicsState.FillColorSpace != null)
                {
                    if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        graphicsState.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary fillResource = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (fillResource != null)
                        {
                            long type = (long)fillResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (type == 1)
                            {
                                long paintType = (long)fillResource.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (paintType == 2)
                                {
                                    double[] doubleOps = new double[4];
                                    Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                                    graphicsState.FillColor = doubleOps;
                                }
                                previousFont.Invoke(fillResource, (graphicsState as PdfRenderingGraphicsState), false);
                            }
                            else if (type == 2)
                            {
                                (graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (graphicsState as PdfRenderingGraphicsState).FillPattern.Shading = this.LoadShading(graphicsState, fillResource);
                            }
                        }
                    }
                    else
                    {
                        double[] doubleOps = new double[graphicsState.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                        graphicsState.FillColor = doubleOps;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRGBColorStroking)
            {
                //colorspace
                this.ToggleDirectory(PdfNames.DeviceRGB);
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // The space is switched first, so ColorComponentCount is DeviceRGB's and three
                // operands are copied. Reading the count before the switch would size the array
                // from the previous space.
                double[] doubleOps = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.StrokeColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetRGBColorNonStroking)
            {
                //colorspace
                this.EditToolbar(PdfNames.DeviceRGB);
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                double[] doubleOps = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.FillColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetCMYKColorStroking)
            {
                //colorspace
                this.ToggleDirectory(PdfNames.DeviceCMYK);
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // After switching to DeviceCMYK, four operands are copied as the stroke color.
                double[] doubleOps = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.StrokeColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetCMYKColorNonStroking)
            {
                //colorspace
                this.EditToolbar(PdfNames.DeviceCMYK);
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                double[] doubleOps = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.FillColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayColorStroking)
            {
                //colorspace
                this.ToggleDirectory(PdfNames.DeviceGray);
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                // After switching to DeviceGray, a single operand becomes the stroke color.
                double[] doubleOps = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.StrokeColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayColorNonStroking)
            {
                //colorspace
                this.EditToolbar(PdfNames.DeviceGray);
                //color
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                double[] doubleOps = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, doubleOps, 0, doubleOps.Length);
                graphicsState.FillColor = doubleOps;
            }
            else if (op == PdfContentStreamOperatorType.ConcatCTM)
            {
                //cm
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfGraphicsState gs = this.graphicsState.Peek();
                gs.CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.Moveto)
            {
                //m
                this.currentPath.InsertConfig(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.Lineto)
            {
                //l
                this.currentPath.ListPane(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.AppendRectangle)
            {
                //re
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                // Traced with operands 10 20 30 40: the corners are (10,20), (40,20), (40,60) and
                // (10,60), the subpath is closed, and DeleteFile is then called with (10,20).
                this.currentPath.InsertConfig(x, y);
                this.currentPath.ListPane(x + width, y);
                this.currentPath.ListPane(x + width, y + height);
                this.currentPath.ListPane(x, y + height);
                this.currentPath.GenerateTeltanex();
                this.currentPath.DeleteFile(x, y);
            }
            else if (op == PdfContentStreamOperatorType.CurveToC)
            {
                //c
                this.currentPath.QuoteBookmark(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.CurveToV)
            {
                //v
                this.currentPath.FindTextFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.CurveToY)
            {
                //y
                this.currentPath.EnableMenuItem(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.ClosePath)
            {
                //h
                this.currentPath.GenerateTeltanex();
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                //n
                if (this.clipPath != null)
                {
                    // EndPath draws nothing, and it applies a pending clip even while content is
                    // hidden, unlike the painting operators.
                    this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                    this.clipPath = null;
                }
                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                //w
                this.graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                //j
                this.graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                //J
                this.graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                //d
                PdfGraphicsState gs = this.graphicsState.Peek();
                gs.DashPhase = doubleOperands[1];
                gs.DashPattern = MenuLayout.OrderProcess(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.StrokePath)
            {
                //S
                if (this.isContentVisible)
                {
                    // The path is painted before the pending clip is applied, so a clip set on
                    // this same path limits only later drawing. While content is hidden, neither
                    // call runs, and ResetPath then drops the pending clip.
                    this.previousUri.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
            {
                //s
                if (this.isContentVisible)
                {
                    // The subpath is closed before stroking only when visible. The path is cleared
                    // either way.
                    this.currentPath.GenerateTeltanex();
                    this.previousUri.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.FillPath || op == PdfContentStreamOperatorType.FillPathOld)
            {
                //f or F
                if (this.isContentVisible)
                {
                    // Both f and the older F fill with the nonzero winding rule.
                    this.uriID.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonzeroWinding, false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.FillPathEvenOdd)
            {
                //f*
                if (this.isContentVisible)
                {
                    // Same as f but with the even-odd rule.
                    this.uriID.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.CloseFillStrokePath)
            {
                //b
                if (this.isContentVisible)
                {
                    // Closes the subpath, then optionsID fills and strokes it with the nonzero
                    // rule.
                    this.currentPath.GenerateTeltanex();
                    this.optionsID.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonzeroWinding, false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.CloseFillStrokePathEvenOdd)
            {
                //b*
                if (this.isContentVisible)
                {
                    this.currentPath.GenerateTeltanex();
                    this.optionsID.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.FillStrokePath)
            {
                //B
                if (this.isContentVisible)
                {
                    // Fill and stroke without closing the subpath first.
                    this.optionsID.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.NonzeroWinding, false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.FillStrokePathEvenOdd)
            {
                //B*
                if (this.isContentVisible)
                {
                    // Even-odd variant of fill and stroke without closing.
                    this.optionsID.Invoke(this.currentPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                    if (this.clipPath != null)
                    {
                        this.valuesCache.Invoke(this.clipPath, (graphicsState.Peek() as PdfRenderingGraphicsState), this.clipFillMode, false);
                        this.clipPath = null;
                    }
                }
                this.ResetPath();

            }
            else if (op == PdfContentStreamOperatorType.SetClipPath)
            {
                //W
                if (this.currentPath.PointsCount == 2 && this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
                {
                    return;
                }
                this.clipPath = this.currentPath;
                this.clipFillMode = PdfFillMode.NonzeroWinding;
            }
            else if (op == PdfContentStreamOperatorType.SetClipPathEvenOdd)
            {
                //W*
                if (this.currentPath.PointsCount == 2 && this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
                {
                    return;
                }
                this.clipPath = this.currentPath;
                this.clipFillMode = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.PaintShading)
            {
                //sh
                if (this.isContentVisible)
                {
                    // The shading is looked up by name in the shading resources and passed to
                    // categoryCache with the current top state.
                    PdfCosName shadingEntryName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = this.LoadShading(graphicsState.Peek(), shadingEntryName);
                    this.categoryCache.Invoke(shading, (graphicsState.Peek() as PdfRenderingGraphicsState));
                }
            }
            else if (op == PdfContentStreamOperatorType.PaintImageDo)
            {
                //Do
                if (this.isContentVisible)
                {
                    // Three failures are told apart: a missing resource (MissingObject), an object
                    // that is not a stream (InvalidObjectType) and a stream without data
                    // (MissingImageData). Only the last one, once recorded, still goes on to
                    // subtype handling.
                    PdfCosName xObjectEntryName = objectOperands[0] as PdfCosName;
                    PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjectEntryName);
                    if (xObject != null)
                    {
                        PdfCosStream streamObject = xObject as PdfCosStream;
                        if (streamObject != null)
                        {
                            if (streamObject.InternalStream == null || streamObject.InternalStream.Length == 0)
                            {
                                switch (this.errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(CommandResolver.OrderProcess(2610) + xObjectEntryName.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.MissingImageData,
                                            CommandResolver.OrderProcess(2610) + xObjectEntryName.Value);
                                        this.Errors.Add(renderingError);
                                        if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        }
                                        break;
                                }
                            }
                            // Subtypes other than the two compared below are skipped without an
                            // error.
                            PdfCosName subTypename = (streamObject as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
                            if (subTypename != null)
                            {
                                if (subTypename.Value == CommandResolver.OrderProcess(2661))
                                {
                                    // A result without an ImageStream is reported the same way as
                                    // a failed decode. IsImageMask decides whether rootData or
                                    // containerPosition receives the image.
                                    PdfVisualImage image = PdfImageDecoder.Decode(streamObject, true, true, false, this.managerCollection);
                                    if (image != null && image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            this.rootData.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                                        }
                                        else
                                        {
                                            this.containerPosition.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                                        }
                                    }
                                    else
                                    {
                                        switch (this.errorHandling)
                                        {
                                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                                throw new PdfInvalidDataException(CommandResolver.OrderProcess(2674) + xObjectEntryName.Value + CommandResolver.OrderProcess(2709));
                                            case PdfRenderingErrorHandling.ThrowException:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                                PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.MissingImageData,
                                                    CommandResolver.OrderProcess(2674) + xObjectEntryName.Value + CommandResolver.OrderProcess(2709));
                                                this.Errors.Add(renderingError);
                                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(renderingError.Message);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else if (subTypename.Value == CommandResolver.OrderProcess(2752))
                                {
                                    (streamObject as PdfCosDictionary)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                    // The stream's Parent entry points at the current container
                                    // only while handlerCollection runs, and is cleared again
                                    // afterwards.
                                    this.handlerCollection.Invoke(streamObject, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                                    (streamObject as PdfCosDictionary)[PdfNames.Parent] = null;
                                }
                            }
                        }
                        else
                        {
                            switch (this.errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(CommandResolver.OrderProcess(2546) + xObjectEntryName.Value + CommandResolver.OrderProcess(2563));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.InvalidObjectType,
                                        CommandResolver.OrderProcess(2546) + xObjectEntryName.Value + CommandResolver.OrderProcess(2563));
                                    this.Errors.Add(renderingError);
                                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(CommandResolver.OrderProcess(2546) + xObjectEntryName.Value + CommandResolver.OrderProcess(2763));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.MissingObject,
                                    CommandResolver.OrderProcess(2546) + xObjectEntryName.Value + CommandResolver.OrderProcess(2763));
                                this.Errors.Add(renderingError);
                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginInlineImage)
            {
                //BI
                // The inline image is read from the content stream itself, at the current
                // position.
                PdfVisualImage inlineImage = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.managerCollection);
                // The image is read before the visibility test, so its data is consumed from the
                // stream even when hidden. A failed read is reported only when visible.
                if (this.isContentVisible)
                {
                    if (inlineImage != null && inlineImage.ImageStream != null)
                    {
                        if (inlineImage.IsImageMask)
                        {
                            this.rootData.Invoke(new GraphicImage(new ImageRenderingSurface(inlineImage, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                        }
                        else
                        {
                            this.containerPosition.Invoke(new GraphicImage(new ImageRenderingSurface(inlineImage, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
                        }
                    }
                    else
                    {
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(CommandResolver.OrderProcess(2802));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.MissingImageData,
                                    CommandResolver.OrderProcess(2802));
                                this.Errors.Add(renderingError);
                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                //BT
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                //change only text matrix and text line matrix
                this.textObjectId++;
                // Each text object gets a new number. Tm and Tlm become one shared identity matrix
                // object, and ViewImage becomes a separate identity matrix that glyph placement
                // advances.
                gs.FreeControl = this.textObjectId;
                gs.Tm = new PdfMatrix();
                gs.Tlm = gs.Tm;
                gs.ViewImage = new PdfMatrix();

            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                //ET
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                // A path gathered in CleanPlugin during the text object goes to valuesCache with
                // true as the last argument. It is then cleared so the next text object starts
                // without it.
                if (gs.CleanPlugin != null)
                {
                    this.valuesCache.Invoke(gs.CleanPlugin, gs, PdfFillMode.NonzeroWinding, true);
                    gs.CleanPlugin = null;
                }

            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                //Tm
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                //change only text matrix and text line matrix
                gs.Tm = matrix;
                gs.Tlm = matrix;
                gs.ViewImage = new PdfMatrix(matrix);

            }
            else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
            {
                //Tr
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(long)doubleOperands[1];

            }
            else if (op == PdfContentStreamOperatorType.SetTextHScaling)
            {
                //Tz
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100d;

            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                //Ts
                graphicsState.Peek().TextRise = doubleOperands[1];

            }
            else if (op == PdfContentStreamOperatorType.SetCharSpacing)
            {
                //Tc
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];

            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                //Tw
                graphicsState.Peek().WordSpacing = doubleOperands[1];

            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                //TL
                graphicsState.Peek().TextLeading = doubleOperands[1];

            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                //Td
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                //change only text line matrix
                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.ViewImage = new PdfMatrix(gs.Tlm);

            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionWithLead)
            {
                //TD
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                // Leading is set to the negated vertical offset: TD 0 -14 gives TextLeading 14, so
                // a later T* also moves down by 14.
                gs.TextLeading = -doubleOperands[2];
                //change only text line matrix
                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.ViewImage = new PdfMatrix(gs.Tlm);

            }
            else if (op == PdfContentStreamOperatorType.MoveToNextLine)
            {
                //T*
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                //change only text line matrix
                gs.Tlm.Translate(0, -gs.TextLeading);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.ViewImage = new PdfMatrix(gs.Tlm);

            }
            else if (op == PdfContentStreamOperatorType.SetFontAndSize)
            {
                //Tf
                PdfCosName fontEntryName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                // The font is resolved and cached by LoadFont. A missing resource still yields a
                // substitute font unless the error mode throws.
                gs.FreeDialog = this.LoadFont(gs, fontEntryName);
                gs.FontSize = fontSize;

            }
            else if (op == PdfContentStreamOperatorType.ShowTextString || op == PdfContentStreamOperatorType.ShowTextArray)
            {
                //Tj or TJ
                if (this.isContentVisible)
                {
                    // Hidden text is skipped entirely, so it also does not move ViewImage.
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                //'
                if (this.isContentVisible)
                {
                    // Acts as T* followed by Tj, but only while visible, so hidden text also
                    // leaves the line start where it was.
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.ViewImage = new PdfMatrix(gs.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowTextAndSpace)
            {
                //"
                if (this.isContentVisible)
                {
                    // Operand 1 sets word spacing and operand 2 character spacing. Both are stored
                    // before the line move and the text display, and only while visible.
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    gs.WordSpacing = doubleOperands[1];
                    gs.CharacterSpacing = doubleOperands[2];
                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.ViewImage = new PdfMatrix(gs.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Only values outside PdfContentStreamOperatorType reach this error. A defined
                // operator with no branch above falls through silently.
                string cloneName = CommandResolver.OrderProcess(2887);
                switch (this.errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    case PdfRenderingErrorHandling.ThrowException:
                        throw new PdfInvalidPageContentException(cloneName);
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.InvalidPageContentToken, cloneName);
                        this.Errors.Add(renderingError);
                        if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(cloneName);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Nothing is flushed when parsing ends: a path still being built or a clip still pending
        /// is left as it is.
        /// </summary>
        public override void HandleEndParsing()
        {
        }
        /// <summary>
        /// Copies the named ExtGState resource into graphicsState. Each numeric entry falls back to
        /// the state's current value, so only keys present in the dictionary change anything.
        /// </summary>
        private void ApplyExtGState(PdfCosName dpName, PdfGraphicsState graphicsState)
        {
            PdfCosDictionary dp = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(dpName);
            if (dp != null)
            {
                graphicsState.LineWidth = dp.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                graphicsState.LineCap = (PdfLineCap)(long)dp.GetKeyValueAsNumber(PdfNames.LC, (long)graphicsState.LineCap);
                graphicsState.LineJoin = (PdfLineJoin)(long)dp.GetKeyValueAsNumber(PdfNames.LJ, (long)graphicsState.LineJoin);
                graphicsState.MiterLimit = dp.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                graphicsState.FillAlpha = dp.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                graphicsState.StrokeAlpha = dp.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // SMask may be a dictionary, which builds a new soft mask, or a name. Only the
                // name equal to CommandResolver.OrderProcess(2960) clears the mask; any other name
                // leaves it as it was.
                PdfCosDictionary sMaskDictionary = dp[PdfNames.SMask] as PdfCosDictionary;
                if (sMaskDictionary != null)
                {
                    (graphicsState as PdfRenderingGraphicsState).DeleteActivity = GraphicSoftMask.InsertXmlFile(sMaskDictionary, this.renderingFlags);
                }
                else
                {
                    PdfCosName sMaskName = dp[PdfNames.SMask] as PdfCosName;
                    if (sMaskName != null)
                    {
                        if (sMaskName.Value == CommandResolver.OrderProcess(2960))
                        {
                            (graphicsState as PdfRenderingGraphicsState).DeleteActivity = null;
                        }
                    }
                }
                // colorDisposed runs after the widths, alphas and soft mask are updated, and it
                // runs even when the blend mode below fails.
                this.colorDisposed.Invoke(graphicsState as PdfRenderingGraphicsState);
                try
                {
                    // BM defaults to the string 2971, and the string 2986 is mapped to the same
                    // value. The first character is dropped and the rest is parsed
                    // case-insensitively. Any failure, such as an unknown name or an empty string
                    // failing Substring(1), is swallowed, leaving BlendMode unchanged and
                    // currentLog uncalled.
                    string blendModesName = dp.GetKeyValueAsString(PdfNames.BM, CommandResolver.OrderProcess(2971));
                    if (blendModesName == CommandResolver.OrderProcess(2986))
                    {
                        blendModesName = CommandResolver.OrderProcess(2971);
                    }
                    graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModesName.Substring(1), true);
                    this.currentLog.Invoke(graphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// A name missing from the shading resources passes null on, and the dictionary overload
        /// then returns null.
        /// </summary>
        private GraphicShading LoadShading(PdfGraphicsState gs, PdfCosName shadingEntryName)
        {
            PdfCosDictionary shadingResources = (this.context as PdfContentStreamContainer).GetShadingResource(shadingEntryName);
            return this.LoadShading(gs, shadingResources);
        }
        /// <summary>
        /// Accepts a pattern dictionary, recognised by its PatternType entry, or a shading
        /// dictionary. For a pattern, its Matrix is read and its Shading entry is loaded instead.
        /// With a Matrix, the shading's Matrix and CTM are both set to that one matrix object.
        /// Otherwise Matrix is identity and CTM is a copy of the current CTM, so later in-place cm
        /// changes do not reach it.
        /// </summary>
        private GraphicShading LoadShading(PdfGraphicsState gs, PdfCosDictionary patternResources)
        {
            GraphicShading areaEntry = null;
            PdfMatrix PdfMatrix = null;
            if (patternResources != null)
            {
                if (patternResources[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = patternResources[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        // The Matrix array must hold at least six numbers, and only the first six
                        // are used.
                        double[] doublePdfCosArray = MenuLayout.OrderProcess(matrixArray);
                        PdfMatrix = new PdfMatrix(doublePdfCosArray[0], doublePdfCosArray[1], doublePdfCosArray[2], doublePdfCosArray[3], doublePdfCosArray[4], doublePdfCosArray[5]);
                    }
                    patternResources = patternResources[PdfNames.Shading] as PdfCosDictionary;
                }
                if (patternResources != null)
                {
                    areaEntry = GraphicShading.LoadXmlFile(patternResources, this.renderingFlags);
                }
            }
            if (areaEntry != null)
            {
                if (PdfMatrix != null)
                {
                    areaEntry.Matrix = PdfMatrix;
                    areaEntry.CTM = PdfMatrix;
                }
                else
                {
                    areaEntry.Matrix = new PdfMatrix();
                    areaEntry.CTM = new PdfMatrix(gs.CTM);
                }
            }
            return areaEntry;
        }
        /// <summary>
        /// Resolves a font resource by trying the per-parser name cache, then the shared cache by
        /// original object number, then building a new font. gs.FontDictionary is set before any
        /// lookup, so ShowGlyph's BaseFont check sees the current dictionary even on cache hits.
        /// </summary>
        private ProjectHelper LoadFont(PdfGraphicsState gs, PdfCosName fontEntryName)
        {
            ProjectHelper bitmapFont = null;

            string fontKey = CommandResolver.OrderProcess(3093) + fontEntryName.Value;
            // Stays 0 for the substitute font and for dictionaries that are not
            // PdfCosDictionaryContainer. A value of 0 keeps the font out of the shared cache.
            long orgObjNo = 0;

            PdfCosDictionary fontResource = (this.context as PdfContentStreamContainer).GetFontResource(fontEntryName);
            if (fontResource == null)
            {
                string errorMessage = CommandResolver.OrderProcess(3098) + fontEntryName.Value + CommandResolver.OrderProcess(3109);
                switch (this.errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var renderingError = new PdfRenderingError(this.RendererId, PdfRenderingErrorType.MissingObject, errorMessage);
                        this.Errors.Add(renderingError);
                        if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }
                        break;
                }
                // After the error is recorded, a substitute Type1 dictionary with WinAnsiEncoding
                // is built so text can still be shown. The missing-resource check runs before the
                // cache lookup, so the error is recorded again on every Tf using that name.
                fontResource = new PdfCosDictionaryContainer();
                fontResource[PdfNames.Type] = PdfNames.Font;
                fontResource[PdfNames.Subtype] = PdfNames.Type1;
                fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontResource[PdfNames.BaseFont] = new PdfCosName(CommandResolver.OrderProcess(3142));
            }
            else
            {
                PdfCosDictionaryContainer fr = fontResource as PdfCosDictionaryContainer;
                if (fr != null)
                {
                    orgObjNo = fr.OriginalObjectNumber;
                }
            }
            gs.FontDictionary = fontResource;
            if (this.fontCache.ContainsKey(fontKey))
            {
                bitmapFont = (ProjectHelper)this.fontCache[fontKey];
            }
            else if (orgObjNo != 0 && this.sharedFonts.ContainsKey(orgObjNo))
            {
                bitmapFont = (ProjectHelper)this.sharedFonts[orgObjNo];
            }
            else
            {
                // With no cached font, the loader is picked by Subtype: the string 3163 uses
                // MemoryCollection.OrderProcess, the string 3225 uses InsertXmlFile, and every
                // other value uses FreeVector. Without Subtype, CharProcs is tested before
                // DescendantFonts, and those cases use InsertXmlFile and OrderProcess
                // respectively.
                PdfCosName subType = fontResource[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontResource[PdfNames.CharProcs];
                if (subType != null)
                {
                    if (subType.Value == CommandResolver.OrderProcess(3163))
                    {
                        bitmapFont = MemoryCollection.OrderProcess(fontResource, this.rootHandler);
                    }
                    else if (subType.Value == CommandResolver.OrderProcess(3176))
                    {
                        bitmapFont = MemoryCollection.FreeVector(fontResource, this.rootHandler);
                    }
                    else if (subType.Value == CommandResolver.OrderProcess(3189))
                    {
                        bitmapFont = MemoryCollection.FreeVector(fontResource, this.rootHandler);
                    }
                    else if (subType.Value == CommandResolver.OrderProcess(3206))
                    {
                        bitmapFont = MemoryCollection.FreeVector(fontResource, this.rootHandler);
                    }
                    else if (subType.Value == CommandResolver.OrderProcess(3225))
                    {
                        bitmapFont = MemoryCollection.InsertXmlFile(fontResource);
                    }
                    else
                    {
                        bitmapFont = MemoryCollection.FreeVector(fontResource, this.rootHandler);
                    }
                }
                else if (charProcs != null)
                {
                    bitmapFont = MemoryCollection.InsertXmlFile(fontResource);
                }
                else if (descendantFonts != null)
                {
                    bitmapFont = MemoryCollection.OrderProcess(fontResource, this.rootHandler);
                }
                else
                {
                    bitmapFont = MemoryCollection.FreeVector(fontResource, this.rootHandler);
                }
                // A null result is not cached, so the next Tf with that name tries again. A built
                // font also goes into the shared cache when it has a non-zero object number.
                if (bitmapFont != null)
                {
                    this.fontCache[fontKey] = bitmapFont;
                    if (orgObjNo != 0)
                    {
                        this.sharedFonts[orgObjNo] = bitmapFont;
                    }
                }
            }
            return bitmapFont;
        }
        /// <summary>
        /// Lays out one Tj, TJ, quote or double-quote operand as a single run. Each call starts a
        /// fresh glyph list in SplitBuilder, and the finished run goes to firstPath.
        /// </summary>
        private void ShowText(PdfCosObject operand)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
            // Without a font from Tf, nothing is laid out and no run reaches firstPath.
            if (gs.FreeDialog == null)
            {
                return;
            }
            gs.SplitBuilder = new List<GlyphDisplayContext>();
            if (operand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray showTextArray = operand as PdfCosArray;
                for (int i = 0; i < showTextArray.Length; i++)
                {
                    if (showTextArray[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(gs, (PdfCosString)showTextArray[i]);
                    }
                    else if (showTextArray[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of the font size and are subtracted: -250 at
                        // size 10 gives +2.5, which AdvanceText then scales by HorizontalScaling
                        // in horizontal writing.
                        this.AdvanceText(gs, -(showTextArray[i] as PdfCosNumber).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (operand.Type == PdfCosObjectType.String)
            {
                PdfCosString showTextString = operand as PdfCosString;
                this.ShowString(gs, showTextString);
            }

            this.firstPath.Invoke(gs);

            // DisconnectBookmark is called on currentPath after the run, just as ShowGlyph calls
            // it before building each glyph outline there.
            this.currentPath.DisconnectBookmark();
        }
        /// <summary>
        /// Walks the bytes through the font's code decoder. IncreaseProcess reads one code at pos
        /// and reports its byte length in size, which can vary from code to code. A code mapping to
        /// a negative glyph index draws nothing, but word spacing and the position still advance.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState gs, PdfCosString text)
        {
            byte[] chars = text.BinaryValue;
            int pos = 0;
            int characterCode;
            int size;
            int glyphIndex = -1;

            //get glyphs
            while (pos < chars.Length)
            {
                // pos advances by size, so the decoder must report a size of at least 1 for the
                // loop to progress.
                characterCode = gs.FreeDialog.NavigateDisk.IncreaseProcess(chars, pos, out size);
                glyphIndex = gs.FreeDialog.NavigateDisk.SelectConnection(characterCode);
                if (glyphIndex >= 0)
                {
                    this.ShowGlyph(gs, glyphIndex);
                }
                // Word spacing is added after the glyph's own advance: with Tw 3 and
                // HorizontalScaling 0.5, a space moves 1.5 further. A code 32 read from two bytes
                // gets no word spacing.
                if (characterCode == 32 && size == 1)
                {
                    // word spacing applies to the single-byte code 32
                    this.AdvanceText(gs, gs.WordSpacing);
                }
                pos += size;

            }
        }
        /// <summary>
        /// Moves the glyph position without drawing. DeleteToolbar true means horizontal writing,
        /// where the shift is scaled by HorizontalScaling; otherwise the shift is applied unscaled
        /// along y.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState gs, double value)
        {
            if (gs.FreeDialog.DeleteToolbar)
            {
                gs.ViewImage.Translate(value * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.ViewImage.Translate(0, value);
            }
        }
        /// <summary>
        /// Places one glyph and advances the position. Tfs scales by font size, with horizontal
        /// scaling in x, and lifts by TextRise. ViewImage multiplied by Tfs gives the glyph origin
        /// in TX and TY.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState gs, int glyphIndex)
        {
            PdfMatrix Tfs = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);

            int displayIndex = gs.FreeDialog.CopyRegistry(glyphIndex);

            PdfMatrix body = null;

            if (!gs.FreeDialog.DeleteToolbar)
            {
                // Vertical
                body = new PdfMatrix(gs.ViewImage);
                gs.FreeDialog.RebuildBookmark(glyphIndex, glyphMetrics);
                // With offsets 500 and 880 at size 10, the glyph is drawn 5 units left of and 8.8
                // below the pen position.
                double originX = this.glyphMetrics[3] * 0.001 * gs.FontSize;
                double originY = this.glyphMetrics[4] * 0.001 * gs.FontSize;
                gs.ViewImage.Translate(-originX, -originY);
            }

            PdfMatrix result = new PdfMatrix(gs.ViewImage);
            result.Multiply(Tfs);

            // The first glyph of each run sets ExtractDrive to its matrix with the translation
            // zeroed, keeping only scale, rotation and skew.
            if (gs.SplitBuilder.Count == 0)
            {
                gs.ExtractDrive = new PdfMatrix(result);
                gs.ExtractDrive.TX = 0;
                gs.ExtractDrive.TY = 0;
            }

            GlyphDisplayContext dc = new GlyphDisplayContext();
            dc.GlyphIndex = displayIndex;
            dc.X = result.TX;
            dc.Y = result.TY;
            gs.SplitBuilder.Add(dc);

            // In horizontal writing, the advance below uses index 2 as filled by ResolveFile. In
            // vertical writing, RebuildBookmark refills the buffer first and its index 2 is used
            // instead.
            bool hasWidth = gs.FreeDialog.ResolveFile(glyphIndex, glyphMetrics);
            double originalCIDWidth = glyphMetrics[2];

            // An outline is built into dc.VectorGlyph unless the font's ReduceBuilder.EditClient
            // equals ActionOptions.addressLength, or the glyph is index 32 with display index 0
            // under a decoder whose GenerateTeltanex equals the string 3238. Glyphs skipped here
            // get no VectorGlyph but still advance.
            if (gs.FreeDialog.ToggleAction.ReduceBuilder.EditClient != ActionOptions.addressLength)
            {
                if (!(glyphIndex == 32 && displayIndex == 0 && gs.FreeDialog.NavigateDisk.GenerateTeltanex == CommandResolver.OrderProcess(3238)))
                {
                    // For the BaseFont equal to the string 3271, ConnectCommand receives width 0,
                    // while the advance still uses glyphMetrics[2].
                    if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == CommandResolver.OrderProcess(3271))
                    {
                        originalCIDWidth = 0;
                    }
                    this.currentPath.DisconnectBookmark();
                    GlyphDefinition renderingGlyph =
                        gs.FreeDialog.ToggleAction.ReduceBuilder.ConnectCommand(displayIndex, gs.FreeDialog, originalCIDWidth, this.currentPath);
                    dc.VectorGlyph = renderingGlyph;
                }
            }

            double delta;
            if (gs.FreeDialog.DeleteToolbar)
            {
                // horizontal
                delta = ((glyphMetrics[2] * 0.001 * gs.FontSize) + gs.CharacterSpacing) * gs.HorizontalScaling;
                gs.ViewImage.Translate(delta, 0);
            }
            else
            {
                // Vertical
                gs.FreeDialog.RebuildBookmark(glyphIndex, glyphMetrics);
                // The vertical advance is not scaled horizontally and is applied along y, starting
                // from the position saved in body.
                delta = ((glyphMetrics[2] * 0.001 * gs.FontSize) + gs.CharacterSpacing);
                gs.ViewImage = body;
                gs.ViewImage.Translate(0, delta);
            }
        }
        /// <summary>
        /// Decides whether content tagged with an optional content dictionary is visible for
        /// ocRenderTarget. Content counts as visible when ocProperties is null or the Type string
        /// matches neither compared value. The first type is tested directly. The second tests
        /// every OCGs entry, wrapping a single dictionary in an array, and combines the results
        /// according to P.
        /// </summary>
        internal bool InsertDockingPane(PdfCosDictionary oc, PdfLayerRenderTarget ocRenderTarget)
        {
            bool isVisible = true;
            if (this.ocProperties != null)
            {
                string ocgTypeName = oc.GetKeyValueAsString(PdfNames.Type, "");
                if (ocgTypeName == CommandResolver.OrderProcess(3286))
                {
                    isVisible = this.IsGroupVisible(oc, ocRenderTarget);
                }
                else if (ocgTypeName == CommandResolver.OrderProcess(3295))
                {
                    PdfCosArray ocgsArray = oc[PdfNames.OCGs] as PdfCosArray;
                    if (ocgsArray == null)
                    {
                        PdfCosDictionary ocgsEntry = oc[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgsEntry != null)
                        {
                            ocgsArray = new PdfCosArray();
                            ocgsArray.Add(ocgsEntry);
                        }
                    }
                    if (ocgsArray != null)
                    {
                        //OCGs IS array of OCG/OCMD dictionaries
                        bool[] visible = new bool[ocgsArray.Length];
                        for (int i = 0; i < ocgsArray.Length; i++)
                        {
                            visible[i] = this.IsGroupVisible(ocgsArray[i] as PdfCosDictionary, ocRenderTarget);
                        }
                        // P defaults to the string 3306, so a dictionary without P uses the any-on
                        // rule, and an unrecognised P leaves the result true. With visible =
                        // [true, false], the four branches give false, true, true and false in
                        // order; with an empty OCGs array they give true, false, false and true.
                        string visibilityPolicy = oc.GetKeyValueAsString(PdfNames.P, CommandResolver.OrderProcess(3306));
                        if (visibilityPolicy == CommandResolver.OrderProcess(3319))
                        {
                            // visible when all groups are on
                            isVisible = true;
                            for (int i = 0; i < visible.Length; i++)
                            {
                                isVisible = isVisible && visible[i];
                            }
                        }
                        else if (visibilityPolicy == CommandResolver.OrderProcess(3306))
                        {
                            // visible when any group is on
                            isVisible = false;
                            for (int i = 0; i < visible.Length; i++)
                            {
                                isVisible = isVisible || visible[i];
                            }
                        }
                        else if (visibilityPolicy == CommandResolver.OrderProcess(3332))
                        {
                            // visible when any group is off
                            isVisible = true;
                            for (int i = 0; i < visible.Length; i++)
                            {
                                isVisible = isVisible && visible[i];
                            }
                            isVisible = !isVisible;
                        }
                        else if (visibilityPolicy == CommandResolver.OrderProcess(3347))
                        {
                            // visible when all groups are off
                            isVisible = false;
                            for (int i = 0; i < visible.Length; i++)
                            {
                                isVisible = isVisible || visible[i];
                            }
                            isVisible = !isVisible;
                        }
                    }
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Returns true for the default target without reading the dictionary. Otherwise the custom
        /// ViewState key seeds the result, counting only when it equals the string 3362, so a group
        /// without it starts hidden. Usage/View ViewState, and for Print or Export the matching
        /// state, then override the result in turn when equal to 3362 or 3369.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary oc, PdfLayerRenderTarget target)
        {
            if (target == default)
            {
                return true;
            }

            //default value - ON, OFF string checked below
            bool result = oc.GetKeyValueAsString(PdfCustomNames.ViewState, "") == CommandResolver.OrderProcess(3362);

            PdfCosDictionary usage = oc[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == CommandResolver.OrderProcess(3362))
                    {
                        result = true;
                    }
                    else if (viewState == CommandResolver.OrderProcess(3369))
                    {
                        result = false;
                    }
                }
                // Print and Export targets let their own usage entry override the view result. Any
                // other target keeps the view result.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            //used only when printing
                            PdfCosDictionary printUsage = usage[PdfNames.Print] as PdfCosDictionary;
                            if (printUsage != null)
                            {
                                string printState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == CommandResolver.OrderProcess(3362))
                                {
                                    result = true;
                                }
                                else if (printState == CommandResolver.OrderProcess(3369))
                                {
                                    result = false;
                                }
                            }
                            break;
                        }
                    case PdfLayerRenderTarget.Export:
                        {
                            //used only when exporting to alternate format
                            PdfCosDictionary exportUsage = usage[PdfNames.Export] as PdfCosDictionary;
                            if (exportUsage != null)
                            {
                                string exportState = exportUsage.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (exportState == CommandResolver.OrderProcess(3362))
                                {
                                    result = true;
                                }
                                else if (exportState == CommandResolver.OrderProcess(3369))
                                {
                                    result = false;
                                }
                            }
                            break;
                        }
                }
            }
            return result;
        }
    }
}
