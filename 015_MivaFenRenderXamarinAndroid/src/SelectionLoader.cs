/*
 * Interprets a PDF page content stream one operator at a time and passes the drawing work to
 * callback fields that the owner assigns before parsing. HandleOperator is called by the
 * PdfContentParser base for each operator. It keeps a stack of rendering graphics states, with
 * popped states recycled through a pool, and builds paths in the shared graphicsPath. It updates
 * colors, matrices, text state and marked-content visibility on the top state, and on painting
 * operators invokes the stroke, fill, clip, image, form, pattern, shading and text callbacks. Text
 * operators resolve fonts through GetFont's two caches, then Join and ShowAssembly place the
 * glyphs. Each failure is either thrown or appended to the caller's errors list, depending on
 * ErrorHandling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class SelectionLoader : PdfContentParser
    {
        /// <summary>
        /// Supplied by the caller and mutated in place. Each recorded PdfRenderingError is appended
        /// here, and this class never clears the list, so errors from several parsers can collect
        /// in one list.
        /// </summary>
        List<PdfRenderingError> errors;
        Dictionary<string, PdfColorSpace> colorSpaces;
        /// <summary>
        /// Font cache for this parser, keyed by the font resource name with id appended. GetFont
        /// checks it before cachedFontsByObjects.
        /// </summary>
        Dictionary<string, object> cachedFonts;
        /// <summary>
        /// Font cache supplied by the caller, keyed by the font dictionary's original object
        /// number. Parsers that are handed the same dictionary can reuse a font another parser
        /// already built. Object number 0 is never stored here or looked up.
        /// </summary>
        Dictionary<long, object> cachedFontsByObjects;
        /// <summary>
        /// A new GUID string for each instance. GetFont appends it to resource names to form the
        /// cachedFonts keys.
        /// </summary>
        string id;
        /// <summary>
        /// Path builder that the path operators append to and that the stroke, fill and clip
        /// callbacks receive. It may be a builder handed in by the caller, and ShowAssembly also
        /// passes it to glyph outline building.
        /// </summary>
        ExtensibleGraphicPath graphicsPath;
        /// <summary>
        /// Pending clip set by W or W*. It refers to the same object as graphicsPath. The next
        /// painting operator or n applies it and then clears it, and Q and ProcessPath also drop
        /// it.
        /// </summary>
        ExtensibleGraphicPath masterPath;
        /// <summary>
        /// Fill rule for the pending clip: Alternate after W*, Winding after W.
        /// </summary>
        PdfFillMode fillMode;
        /// <summary>
        /// Scratch buffer of 64 numbers that the font's ChangeGroup and ExitOptions fill for each
        /// glyph. ShowAssembly reads the values right after each call, because the next call
        /// overwrites them.
        /// </summary>
        double[] numberOperands;
        /// <summary>
        /// States released by Q. CopyState takes from here before allocating, so repeated q/Q pairs
        /// reuse the same objects.
        /// </summary>
        Stack<PdfRenderingGraphicsState> graphicsStatePool;
        /// <summary>
        /// Page index stamped on every PdfRenderingError this parser records.
        /// </summary>
        int pageIndex;
        /// <summary>
        /// Passed, together with the source dictionary, to GraphicSoftMask.CheckBookmark and
        /// GraphicShading.RegisterComponent.
        /// </summary>
        int cacheId;
        bool pageRenderContent;
        /// <summary>
        /// Optional content configuration. When it is null, ShowOptionalContentGroup reports every
        /// group as visible.
        /// </summary>
        PdfCosDictionary optionalContentProperties;
        /// <summary>
        /// Selects which usage decides layer visibility. With All, the BDC, BMC and EMC tracking is
        /// skipped entirely and renderContent stays true.
        /// </summary>
        PdfLayerRenderTarget renderOptions;
        /// <summary>
        /// One entry per open BDC or BMC section while layers are tracked. Each entry is the
        /// visibility in force inside that section, and EMC pops it.
        /// </summary>
        Stack<bool> optionalContentVisibility;
        /// <summary>
        /// Current marked-content visibility. While it is false, painting, text, shading and
        /// XObject operators draw nothing, but state, color and path operators still update the
        /// state and the path.
        /// </summary>
        bool renderContent;
        int clipLevel;
        /// <summary>
        /// Counter incremented at each BT and copied into the top state's DisableAssembly. The
        /// second constructor seeds it from the given state instead of zero.
        /// </summary>
        int renderAlphaDepth;
        protected PdfImageDecoderContext imageDecoderData;
        /// <summary>
        /// Failure policy. Each error site in HandleOperator and GetFont decides separately,
        /// according to this value, whether to throw, record, or record and then throw.
        /// </summary>
        PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Passed to the ConnectionManager font builders in GetFont.
        /// </summary>
        internal PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// This field and the ones after it up to paintText are callbacks called through Invoke
        /// without null checks. Every callback that the parsed content can reach must therefore be
        /// assigned before parsing starts. Each receives the graphics state that is on top at the
        /// moment of the call.
        /// </summary>
        internal ActivityToken strokePath;
        internal PaneType fillPath;
        internal StoreSite fillStrokePath;
        /// <summary>
        /// Receives the pending clip path, the state, the fill rule, and a flag that is true only
        /// for the clip applied at ET.
        /// </summary>
        internal VectorSerializer applyClip;
        /// <summary>
        /// Called after q with the newly pushed copy of the state.
        /// </summary>
        internal ControlInfo graphicsStateSaved;
        /// <summary>
        /// Called after Q with the state that is now on top, not with the one that was popped.
        /// </summary>
        internal SolutionDictionary graphicsStateRestored;
        internal SelectionSettings paintShading;
        /// <summary>
        /// Called by gs after the line, alpha and soft mask values are set but before the blend
        /// mode is parsed.
        /// </summary>
        internal Menu graphicsStateChanging;
        internal DialogFactory graphicsStateChanged;
        internal BookmarkDesigner drawImage;
        internal BookmarkDesigner drawImageMask;
        internal ServerProvider drawFormXObject;
        /// <summary>
        /// Called by SCN and scn for tiling patterns. The third argument is true for stroke and
        /// false for fill.
        /// </summary>
        internal NodeEditor drawTiledPattern;
        internal PluginSettings paintText;

        /// <summary>
        /// Starts a parser with a fresh default graphics state, and with clip depth and BT depth at
        /// zero. A null graphicsPath gets a new builder. The errors list and cachedFontsByObjects
        /// are the caller's own objects and are changed in place.
        /// </summary>
        internal SelectionLoader(Dictionary<long, object> cachedFontsByObjects, int pageIndex, List<PdfRenderingError> errors, byte[] pageContent, ExtensibleGraphicPath graphicsPath, PdfLayerRenderTarget renderOptions, PdfCosDictionary optionalContentProperties, bool renderContent, int cacheId)
            : base(null, pageContent)
        {
            id = Guid.NewGuid().ToString();

            // Replaces the initial entry of the inherited state stack with a
            // PdfRenderingGraphicsState. The handlers cast the top state to that type with "as",
            // and a different type would give them null.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            if (graphicsPath == null)
            {
                this.graphicsPath = new ExtensibleGraphicPath();
            }
            else
            {
                this.graphicsPath = graphicsPath;
                // A builder handed in gets SelectCondition, the same call ShowText makes after
                // each text run and ShowAssembly makes before building a glyph outline.
                this.graphicsPath.SelectCondition();
            }

            this.colorSpaces = new Dictionary<string, PdfColorSpace>();
            this.cachedFonts = new Dictionary<string, object>();
            this.cachedFontsByObjects = cachedFontsByObjects;

            // The font calls fill this buffer, and the code reads indices 2 to 4 from it, so 64
            // slots leave ample room.
            this.numberOperands = new double[64];

            this.clipLevel = 0;
            this.renderAlphaDepth = 0;
            // Default policy. Callers can change it through ErrorHandling before parsing starts.
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.errors = errors;
            this.renderOptions = renderOptions;
            this.optionalContentProperties = optionalContentProperties;
            this.optionalContentVisibility = new Stack<bool>();
            // Visibility starts on. The caller's renderContent argument is kept separately in
            // pageRenderContent and does not set this field.
            this.renderContent = true;
            this.pageRenderContent = renderContent;
            this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();

            this.cacheId = cacheId;
        }

       /// <summary>
       /// Initializes a new instance of the SelectionLoader class.
       /// </summary>
       /// <param name="state">The PdfGraphicsState.</param>
        internal SelectionLoader(PdfRenderingGraphicsState state, Dictionary<long, object> cachedFontsByObjects, int pageIndex, List<PdfRenderingError> errors, byte[] pageContent, ExtensibleGraphicPath graphicsPath, PdfLayerRenderTarget renderOptions, PdfCosDictionary optionalContentProperties, bool renderContent, int cacheId)
            : base(null, state, pageContent)
        {
            // The pool must exist before CopyState runs a few lines below, because CopyState reads
            // its Count. The first constructor can create the pool last because it never calls
            // CopyState.
            this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();

            id = Guid.NewGuid().ToString();

            graphicsState.Pop();
            // The top state is a new object filled from the given state through
            // UpdateFromGraphicsState, not the caller's object itself. The pool is empty at this
            // point, so CopyState allocates.
            graphicsState.Push(CopyState(state));

            if (graphicsPath == null)
            {
                this.graphicsPath = new ExtensibleGraphicPath();
            }
            else
            {
                this.graphicsPath = graphicsPath;
                this.graphicsPath.SelectCondition();
            }

            this.colorSpaces = new Dictionary<string, PdfColorSpace>();
            this.cachedFonts = new Dictionary<string, object>();
            this.cachedFontsByObjects = cachedFontsByObjects;

            this.numberOperands = new double[64];

            // Clip depth and BT depth continue from the values recorded in the given state rather
            // than restarting at zero.
            this.clipLevel = state.ClipDepth;
            this.renderAlphaDepth = state.DisableAssembly;
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.errors = errors;
            this.renderOptions = renderOptions;
            this.optionalContentProperties = optionalContentProperties;
            this.optionalContentVisibility = new Stack<bool>();
            this.renderContent = true;
            this.pageRenderContent = renderContent;

            this.cacheId = cacheId;
        }

       /// <summary>
       /// Gets or sets the ClipDepth of the parser.
       /// </summary>
        internal int ClipDepth
        {
            // Starts at 0, or at the state's ClipDepth in the second constructor. HandleOperator
            // never changes it.
            get { return clipLevel; }
            set { clipLevel = value; }
        }

       /// <summary>
       /// Gets or sets the RenderAlphaDepth of the parser.
       /// </summary>
        internal int RenderAlphaDepth
        {
            // HandleOperator increments it at each BT and writes it into the top state's
            // DisableAssembly at the same time.
            get { return renderAlphaDepth; }
            set { renderAlphaDepth = value; }
        }

       /// <summary>
       /// Gets or sets the ImageDecoderData of the parser.
       /// </summary>
        internal PdfImageDecoderContext ImageDecoderData
        {
            // Passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage for BI. It
            // must be set before parsing to affect those images.
            get { return imageDecoderData; }
            set { imageDecoderData = value; }
        }

       /// <summary>
       /// Gets or sets the ErrorHandling of the parser.
       /// </summary>
        internal PdfRenderingErrorHandling ErrorHandling
        {
            get { return errorHandling; }
            set { errorHandling = value; }
        }

        /// <summary>
        /// Takes a recycled state from the pool when one is available, otherwise allocates a new
        /// one. It then overwrites the object from the given state with UpdateFromGraphicsState, so
        /// nothing of its earlier contents is meant to survive.
        /// </summary>
        private PdfRenderingGraphicsState CopyState(PdfRenderingGraphicsState state)
        {
            PdfRenderingGraphicsState s;
            if (graphicsStatePool.Count == 0)
            {
                s = new PdfRenderingGraphicsState();
            }
            else
            {
                s = graphicsStatePool.Pop();
            }

            s.UpdateFromGraphicsState(state);
            return s;
        }

        /// <summary>
        /// Finishes the current path. It runs after every painting operator and after n, even when
        /// content is hidden, clearing any pending clip and calling SortCommand on graphicsPath.
        /// </summary>
        private void ProcessPath()
        {
            masterPath = null;
            this.graphicsPath.SortCommand();
        }

        /// <summary>
        /// Dispatches one parsed operator. Numeric operands are read from doubleOperands starting
        /// at index 1, and index 0 is what the error message reports as the operand count. Names,
        /// strings and arrays come from objectOperands starting at index 0. Marked-content
        /// operators are handled in a first chain, then a second chain runs at most one handler for
        /// the operator.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Policy for a rejected operator. ThrowException and ThrowExceptionForAnyErrors throw
            // without recording. The other policies record InvalidPageContentOperator, and
            // IgnorePageContentErrors and IgnoreAllErrors then throw as well, so only the two
            // Continue policies return normally here.
            if (IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                string message = string.Format("Invalid operator type {0}, operands count {1}, objects count {2}.", op, doubleOperands[0], objectOperands.Count);

                if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, message);
                    errors.Add(error);

                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else
            {
                // A BDC whose tag is OC and whose second operand names a Properties resource gets
                // its visibility from ShowOptionalContentGroup. Any other BDC, or a name that is
                // not found, counts as visible.
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    if (this.renderOptions != PdfLayerRenderTarget.All)
                    {
                        bool visible = true;

                        if (objectOperands.Count > 1)
                        {
                            PdfCosName propertyName = objectOperands[0] as PdfCosName;

                            if (propertyName != null)
                            {
                                if (propertyName.Value == "OC")
                                {
                                    PdfCosName propertyDictionaryName = objectOperands[1] as PdfCosName;

                                    if (propertyDictionaryName != null)
                                    {
                                        PdfCosDictionary propertyDictionary = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyDictionaryName);
                                        if (propertyDictionary != null)
                                        {
                                            visible = ShowOptionalContentGroup(propertyDictionary, renderOptions);
                                        }
                                    }
                                }
                            }
                        }

                        // The new visibility is ANDed with the enclosing one. Example: an outer
                        // group that is off pushes false and sets renderContent to false. An inner
                        // group that is on then pushes true && false = false, so nothing is drawn
                        // until the matching EMCs.
                        this.optionalContentVisibility.Push(visible && this.renderContent);
                        this.renderContent = visible && this.renderContent;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    if (this.renderOptions != PdfLayerRenderTarget.All)
                    {
                        // BMC carries no group, so it repeats the enclosing visibility. It pushes
                        // an entry only so that the matching EMC has something to pop, and
                        // renderContent is left unchanged.
                        bool visible = this.optionalContentVisibility.Count > 0 ? this.optionalContentVisibility.Peek() : true;
                        this.optionalContentVisibility.Push(visible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    if (this.renderOptions != PdfLayerRenderTarget.All)
                    {
                        // An unmatched EMC finds the stack empty and only recomputes visibility.
                        // Otherwise, after the pop, visibility returns to the enclosing section's
                        // value, or to visible at the outermost level.
                        if (this.optionalContentVisibility.Count > 0)
                        {
                            this.optionalContentVisibility.Pop();
                        }
                        this.renderContent = this.optionalContentVisibility.Count > 0 ? this.optionalContentVisibility.Peek() : true;
                    }
                }

                // The second test also accepts one more raw operator value as q. The top state is
                // copied through the pool and the copy becomes the new top, so later changes
                // affect only the copy until the matching Q.
                if (op == PdfContentStreamOperatorType.q || (int)op == 29041)
                {
                    PdfGraphicsState tmp = graphicsState.Peek();
                    graphicsState.Push(CopyState(tmp as PdfRenderingGraphicsState));

                    graphicsStateSaved.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.Q)
                {
                    // Q first drops any pending W or W* clip. The bottom state is never popped: a
                    // Q with only one state left is treated as an error.
                    masterPath = null;
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState tmp = graphicsState.Peek();
                        graphicsState.Pop();

                        // The popped state returns to the pool, and a later q overwrites it
                        // through CopyState. Callbacks must not hold on to a state after its Q.
                        graphicsStatePool.Push(tmp as PdfRenderingGraphicsState);

                        tmp = graphicsState.Peek();
                        graphicsStateRestored.Invoke(tmp as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // Same policy as for a rejected operator. The two Throw policies throw,
                        // IgnorePageContentErrors and IgnoreAllErrors record and then throw, and
                        // the Continue policies only record.
                        if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException("The content stream contains more q than Q operators.");
                        }
                        else
                        {
                            PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, "The content stream contains more q than Q operators.");
                            errors.Add(error);

                            if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(error.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.gs)
                {
                    // The name is looked up among the ExtGState resources.
                    // ApplyGraphicsStateDictionary changes nothing when the lookup returns null.
                    PdfCosName dictName = objectOperands[0] as PdfCosName;
                    this.ApplyGraphicsStateDictionary(dictName, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.CS)
                {
                    // CS goes through IncreaseProject and cs through CloneStub. RG, K and G reuse
                    // IncreaseProject with a device space name, and rg, k and g reuse CloneStub.
                    PdfCosName colorspaceName = objectOperands[0] as PdfCosName;
                    this.IncreaseProject(colorspaceName);
                }
                else if (op == PdfContentStreamOperatorType.cs)
                {
                    PdfCosName colorspaceName = objectOperands[0] as PdfCosName;
                    this.CloneStub(colorspaceName);
                }
                else if (op == PdfContentStreamOperatorType.SC)
                {
                    PdfGraphicsState state = graphicsState.Peek();

                    // The current stroke color space decides how many operands are copied.
                    // Example: with a three-component space, SC 0.2 0.4 0.6 copies
                    // doubleOperands[1..3] into a new array that becomes StrokeColor.
                    double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.SCN)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // SCN with no stroke color space set is ignored. For a Pattern space, the
                    // pattern name is stored as StrokeColorSpaceID and the pattern dictionary
                    // decides the rest. A missing pattern, or a PatternType other than 1 or 2,
                    // changes nothing further.
                    if (state.StrokeColorSpace != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            state.StrokeColorSpaceID = objectOperands[0].ToString();

                            // we have pattern color use. Get the pattern to figure out 
                            // if shading or tiled.
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (pattern != null)
                            {
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    // PaintType defaults to 1 when the key is missing. Only
                                    // PaintType 2 copies color operands, always four of them
                                    // starting at index 1, and it does so before the tiling
                                    // pattern callback receives the state.
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                    //set extra color components if any
                                    if (paintType == 2)
                                    {
                                        double[] colorComponents = new double[4];

                                        Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                                        state.StrokeColor = colorComponents;
                                    }

                                    // we have a tiling pattern, add the pattern
                                    drawTiledPattern.Invoke(pattern, state as PdfRenderingGraphicsState, true, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).StrokePattern.Shading = ResolveShading(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            // A non-pattern SCN behaves like SC and copies as many operands as the
                            // stroke space has components.
                            double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];

                            Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                            state.StrokeColor = colorComponents;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.sc)
                {
                    PdfGraphicsState state = graphicsState.Peek();

                    // Fill counterpart of SC: the fill color space sets the component count, and
                    // the operands from index 1 become FillColor.
                    double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.scn)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // Mirrors SCN for the fill side. It stores FillColorSpaceID and sets FillColor
                    // or FillPattern, and it passes false to drawTiledPattern.
                    if (state.FillColorSpace != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            state.FillColorSpaceID = objectOperands[0].ToString();

                            // we have pattern color use. Get the pattern to figure out 
                            // if shading or tiled.
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (pattern != null)
                            {
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    // As with SCN, PaintType 2 copies exactly four operands into
                                    // FillColor before the tiling callback runs.
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                    //set extra color components if any
                                    if (paintType == 2)
                                    {
                                        double[] colorComponents = new double[4];

                                        Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                                        state.FillColor = colorComponents;
                                    }

                                    // we have a tiling pattern, add the pattern
                                    drawTiledPattern.Invoke(pattern, state as PdfRenderingGraphicsState, false, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).FillPattern.Shading = ResolveShading(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];

                            Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                            state.FillColor = colorComponents;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.RG)
                {
                    // DeviceRGB is selected through the same call CS uses, and only then is the
                    // copy sized by the stroke space's component count, so this order matters. RG
                    // 1 0 0 copies three values.
                    IncreaseProject(PdfNames.DeviceRGB);

                    PdfGraphicsState state = graphicsState.Peek();

                    double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.rg)
                {
                    // Fill-side twin of RG. DeviceRGB is selected through CloneStub before
                    // FillColorSpace sizes the copy.
                    CloneStub(PdfNames.DeviceRGB);

                    PdfGraphicsState state = graphicsState.Peek();

                    double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.K)
                {
                    // Same pattern as RG with DeviceCMYK. The number of values copied is whatever
                    // the newly selected stroke space reports.
                    IncreaseProject(PdfNames.DeviceCMYK);

                    PdfGraphicsState state = graphicsState.Peek();

                    double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.k)
                {
                    CloneStub(PdfNames.DeviceCMYK);

                    PdfGraphicsState state = graphicsState.Peek();

                    double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.G)
                {
                    // Same pattern with DeviceGray, so G 0.5 copies a single value when that space
                    // reports one component.
                    IncreaseProject(PdfNames.DeviceGray);

                    PdfGraphicsState state = graphicsState.Peek();

                    double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.g)
                {
                    CloneStub(PdfNames.DeviceGray);

                    PdfGraphicsState state = graphicsState.Peek();

                    double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];

                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

                    state.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.cm)
                {
                    // The six operands from index 1 form the matrix that is multiplied into the
                    // top state's CTM. Only Q brings back an earlier CTM.
                    PdfMatrix concat = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfGraphicsState state = graphicsState.Peek();
                    state.CTM.Multiply(concat, false);
                }
                else if (op == PdfContentStreamOperatorType.m)
                {
                    // m starts a subpath through InsertStub. l below extends it through
                    // RemoveFunction.
                    graphicsPath.InsertStub(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.l)
                {
                    graphicsPath.RemoveFunction(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.re)
                {
                    // re is expanded into one move, three lines and a close. Example: re 10 20 30
                    // 40 visits (10,20), (40,20), (40,60) and (10,60), closes through ViewServer
                    // (the call h uses), and then calls GenerateDevice with (10,20).
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    graphicsPath.InsertStub(x, y);
                    graphicsPath.RemoveFunction(x + width, y);
                    graphicsPath.RemoveFunction(x + width, y + height);
                    graphicsPath.RemoveFunction(x, y + height);

                    graphicsPath.ViewServer();
                    graphicsPath.GenerateDevice(x, y);
                }
                else if (op == PdfContentStreamOperatorType.c)
                {
                    // c passes both control points and the end point, all six operands, in the
                    // order read.
                    graphicsPath.SplitActivator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.v)
                {
                    // v and y each pass four operands, to HideTextFile and ClearSolution
                    // respectively.
                    graphicsPath.HideTextFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.y)
                {
                    graphicsPath.ClearSolution(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.W_ASTERISK)
                {
                    // A path of exactly two points whose first recorded operator is 0 does not
                    // become a clip. Any other path is kept as masterPath and is applied only by
                    // the next painting operator or n, after that operator's own painting.
                    if (graphicsPath.PointsCount == 2 && graphicsPath.Operators[graphicsPath.OperatorsStart] == 0)
                    {
                        return;
                    }

                    this.masterPath = graphicsPath;

                    fillMode = PdfFillMode.Alternate;
                }
                else if (op == PdfContentStreamOperatorType.W)
                {
                    // Same as W* but with the Winding rule.
                    if (graphicsPath.PointsCount == 2 && graphicsPath.Operators[graphicsPath.OperatorsStart] == 0)
                    {
                        return;
                    }

                    this.masterPath = graphicsPath;

                    fillMode = PdfFillMode.Winding;
                }
                else if (op == PdfContentStreamOperatorType.w)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.j)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The operand is truncated to int and cast straight to the enum, so j 1 stores
                    // (PdfLineJoin)1. J below does the same for line caps.
                    state.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.J)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.d)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The phase comes from doubleOperands[1]. The dash array is objectOperands[0],
                    // converted by StoreManager.EditDockingPane, the same converter ResolveShading
                    // uses for pattern matrices.
                    state.DashPhase = doubleOperands[1];
                    state.DashPattern = StoreManager.EditDockingPane(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.S)
                {
                    // Stroking happens only while content is visible. ProcessPath runs in every
                    // case, so a hidden path is still discarded, and any pending clip is cleared
                    // there without reaching applyClip.
                    if (renderContent)
                    {
                        strokePath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.s)
                {
                    if (renderContent)
                    {
                        // s closes the current subpath through ViewServer, the call h uses, before
                        // stroking.
                        graphicsPath.ViewServer();
                        strokePath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.F || op == PdfContentStreamOperatorType.f)
                {
                    if (renderContent)
                    {
                        // F and f fill with the Winding rule. Any pending clip keeps its own rule
                        // from W or W*.
                        fillPath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.f_ASTERISK)
                {
                    if (renderContent)
                    {
                        // f* fills with the Alternate rule. It is otherwise identical to f.
                        fillPath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.B)
                {
                    if (renderContent)
                    {
                        // B fills and strokes in one callback with the Winding rule. B* below uses
                        // Alternate.
                        fillStrokePath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.B_ASTERISK)
                {
                    if (renderContent)
                    {
                        fillStrokePath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.b)
                {
                    if (renderContent)
                    {
                        // b and b* close the subpath first, then fill and stroke like B and B*.
                        graphicsPath.ViewServer();
                        fillStrokePath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.b_ASTERISK)
                {
                    if (renderContent)
                    {
                        graphicsPath.ViewServer();
                        fillStrokePath.Invoke(graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                        if (masterPath != null)
                        {
                            applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                            masterPath = null;
                        }
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.n)
                {
                    // n paints nothing and does not check renderContent, so a pending clip is
                    // applied even inside hidden content.
                    if (masterPath != null)
                    {
                        applyClip.Invoke(masterPath, (PdfRenderingGraphicsState)graphicsState.Peek(), fillMode, false);
                        masterPath = null;
                    }

                    ProcessPath();
                }
                else if (op == PdfContentStreamOperatorType.h)
                {
                    // h only closes the current subpath. Nothing is painted, and the path stays
                    // open for further operators.
                    graphicsPath.ViewServer();
                }
                else if (op == PdfContentStreamOperatorType.sh)
                {
                    if (renderContent)
                    {
                        // The shading is looked up by name in the Shading resources. An unknown
                        // name makes ResolveShading return null, and that null is still passed to
                        // paintShading.
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        GraphicShading shading = ResolveShading(graphicsState.Peek(), name);

                        paintShading.Invoke(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
                    }
                }
                else if (op == PdfContentStreamOperatorType.Do)
                {
                    // Hidden content skips the whole lookup, so errors for missing or broken
                    // XObjects are not reported inside hidden sections.
                    if (!renderContent)
                    {
                        return;
                    }

                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosObject xobject = (this.context as PdfContentStreamContainer).GetXObjectResource(name);

                    if (xobject != null)
                    {
                        PdfCosStream cosStream = xobject as PdfCosStream;
                        if (cosStream == null)
                        {
                            // For a resource that is not a stream, ThrowExceptionForAnyErrors
                            // throws and every other policy records InvalidObjectType, with
                            // IgnoreAllErrors throwing after recording. Unlike operator errors,
                            // ThrowException and IgnorePageContentErrors only record here.
                            switch (this.errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("Missing image data for resource " + name.Value + ".");
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidObjectType, "Missing image data for resource " + name.Value + ".");
                                    errors.Add(error);
                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // A missing or empty stream body is handled with the same policy, but
                            // processing does not stop: the Subtype is still read, and the decoder
                            // or form callback still runs.
                            if (cosStream.InternalStream == null || cosStream.InternalStream.Length == 0)
                            {
                                switch (this.errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException("Missing image data for resource " + name.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, "Missing image data for resource " + name.Value);
                                        errors.Add(error);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }

                            // A stream without Subtype ends the Do with no error. Subtypes other
                            // than Image and Form fall through and do nothing.
                            PdfCosName subType = cosStream[PdfNames.Subtype] as PdfCosName;

                            if (subType == null)
                            {
                                return;
                            }

                            if (subType.Value == "Image")
                            {
                                // The decoded image goes to drawImageMask when it is a stencil
                                // mask, otherwise to drawImage. Each is wrapped in an
                                // ImageRenderingSurface whose flag matches IsImageMask.
                                PdfVisualImage image = PdfImageDecoder.Decode(cosStream, true, true, false, imageDecoderData);

                                if (image != null)
                                {
                                    if (image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            drawImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                            return;
                                        }
                                        else
                                        {
                                            drawImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                            return;
                                        }
                                    }
                                }

                                // Reached only when decoding returned null or an image without an
                                // ImageStream. The policy then follows the same pattern as above.
                                switch (this.errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException("Could not decode image resource " + name.Value + ".");
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, "Could not decode image resource " + name.Value + ".");
                                        errors.Add(error);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }
                            else if (subType.Value == "Form")
                            {
                                // While drawFormXObject runs, the form stream carries the current
                                // content container under Parent. Afterwards the entry is set to
                                // null whether or not the stream had a Parent before.
                                cosStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                drawFormXObject.Invoke(cosStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                                cosStream[PdfNames.Parent] = null;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // The XObject name is not among the resources. The policy is the same as
                        // above, with MissingObject as the error type.
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Missing resource " + name.Value + ".");
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, "Missing resource " + name.Value + ".");
                                errors.Add(error);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BI)
                {
                    // Inline Image Operator
                    // The inline image is parsed even though it may not be drawn, which keeps the
                    // reader past the image data.
                    PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, imageDecoderData);
                    // Hidden inline images return here only after HandleInlineImage has consumed
                    // their data, and no error is recorded for them.
                    if (!renderContent)
                    {
                        return;
                    }

                    if (image != null)
                    {
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                drawImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                return;
                            }
                            else
                            {
                                drawImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                return;
                            }
                        }
                    }

                    // Reached when the inline image did not decode to an image with a stream.
                    // ThrowExceptionForAnyErrors throws, the other policies record
                    // MissingImageData, and IgnoreAllErrors then throws.
                    switch (this.errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException("Could not decode inline image data.");
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, "Could not decode inline image data.");
                            errors.Add(error);
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            break;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BT)
                {
                    // BT increments the depth counter and stamps it on the state. Tm and Tlm are
                    // reset to one new matrix object shared by both, and IncreaseServer gets a
                    // separate new matrix. Glyph placement advances IncreaseServer, not Tm.
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    this.renderAlphaDepth++;
                    state.DisableAssembly = this.renderAlphaDepth;
                    state.Tm = new PdfMatrix();
                    state.Tlm = state.Tm;
                    state.IncreaseServer = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.ET)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // A path collected in the state's BatchBuildDeployment during the text object
                    // is applied as a clip with the Winding rule and the flag set to true. It is
                    // then cleared so that a later ET does not apply it again.
                    if (state.BatchBuildDeployment != null)
                    {
                        applyClip.Invoke(state.BatchBuildDeployment, state, PdfFillMode.Winding, true);
                        state.BatchBuildDeployment = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.Tm)
                {
                    // Tm and Tlm share the new matrix, while IncreaseServer is a separate
                    // PdfMatrix built from it. Glyph advances move only IncreaseServer and leave
                    // the line matrix where it is.
                    PdfMatrix tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                    state.Tm = tm;
                    state.Tlm = tm;
                    state.IncreaseServer = new PdfMatrix(tm);
                }
                else if (op == PdfContentStreamOperatorType.Tr)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tz)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The operand is a percentage: Tz 150 stores 1.5. ShowAssembly and
                    // BuildDeployment multiply by this value.
                    state.HorizontalScaling = doubleOperands[1] / 100.0;
                }
                else if (op == PdfContentStreamOperatorType.Ts)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tc)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tw)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TL)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Td)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Tlm is translated, then Tm and IncreaseServer are replaced by new matrices
                    // built from it. After this, Tm is no longer the same object as Tlm, as it was
                    // after BT or Tm.
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.IncreaseServer = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TD)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // TD also sets the leading to the negated y operand: TD 0 -14 stores
                    // TextLeading 14 and then moves the line exactly as Td does.
                    state.TextLeading = -doubleOperands[2];
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.IncreaseServer = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.T_ASTERISK)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Moves to the next line by the current leading. With TextLeading 14, Tlm is
                    // translated by (0, -14) and the text matrices are rebuilt from it.
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.IncreaseServer = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.Tf)
                {
                    // GetFont may return null when the font builder returns null. ShowText then
                    // draws nothing for this font, and the font size is still stored.
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];

                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    state.CopyMenu = GetFont(state, fontName);
                    state.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
                {
                    // Hidden text is not shown. Because ShowText is what advances IncreaseServer,
                    // the text position also stays where it was for hidden strings.
                    if (this.renderContent)
                    {
                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.T_SINGLE_QUOTE)
                {
                    if (this.renderContent)
                    {
                        // The line move and the showing both sit inside the visibility check, so a
                        // hidden ' leaves Tlm unchanged.
                        PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.IncreaseServer = new PdfMatrix(state.Tlm);

                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.T_DOUBLE_QUOTE)
                {
                    if (this.renderContent)
                    {
                        PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                        // Operand 1 is word spacing and operand 2 is character spacing, both
                        // stored before the line move. Example: " 2 0.5 (Hi) sets Tw 2 and Tc 0.5,
                        // then moves down by the leading and shows the string.
                        state.WordSpacing = doubleOperands[1];
                        state.CharacterSpacing = doubleOperands[2];

                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.IncreaseServer = new PdfMatrix(state.Tlm);

                        ShowText(objectOperands[0]);
                    }
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // Reached for an operator value outside PdfContentStreamOperatorType. The two
                    // Throw policies throw at once. The others record InvalidPageContentToken, and
                    // IgnoreAllErrors and IgnorePageContentErrors then throw, so only the Continue
                    // policies keep parsing.
                    string message = "Unrecognized token found in content stream.";

                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidPageContentException(message);
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);
                            errors.Add(error);

                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                            break;
                    }
                }
            }
        }

        public override void HandleEndParsing()
        {

        }

        /// <summary>
        /// Each numeric entry falls back to the state's current value, so keys missing from the
        /// ExtGState leave those settings unchanged. ca sets the fill alpha and CA the stroke
        /// alpha.
        /// </summary>
        void ApplyGraphicsStateDictionary(PdfCosName name, PdfGraphicsState state)
        {
            PdfCosDictionary gState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name);

            if (gState != null)
            {
                state.LineWidth = gState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)(int)gState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)gState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                state.MiterLimit = gState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

                state.FillAlpha = gState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = gState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A soft mask dictionary builds a mask with cacheId into ViewDeployment. The name
                // None clears it, and any other name, or no SMask key, keeps the current mask.
                PdfCosDictionary softMask = gState[PdfNames.SMask] as PdfCosDictionary;

                if (softMask != null)
                {
                    (state as PdfRenderingGraphicsState).ViewDeployment = GraphicSoftMask.CheckBookmark(softMask, this.cacheId);
                }
                else
                {
                    PdfCosName smaskName = gState[PdfNames.SMask] as PdfCosName;

                    if (smaskName != null)
                    {
                        if (smaskName.Value == "None")
                        {
                            (state as PdfRenderingGraphicsState).ViewDeployment = null;
                        }
                    }
                }

                // graphicsStateChanging sees the new line, alpha and mask values but still the
                // previous BlendMode.
                graphicsStateChanging.Invoke(state as PdfRenderingGraphicsState);

                try
                {
                    // Compatible is mapped to Normal, then the first character is dropped before a
                    // case-insensitive Enum.Parse. Any failure is swallowed, which leaves
                    // BlendMode unchanged and also skips graphicsStateChanged.
                    string blendMode = gState.GetKeyValueAsString(PdfNames.BM, "PdfBlendMode.Normal");
                    if (blendMode == "PdfBlendMode.Compatible")
                    {
                        blendMode = "PdfBlendMode.Normal";
                    }

                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    graphicsStateChanged.Invoke(state as PdfRenderingGraphicsState);
                }
                catch { /* possible illegal blend mode. Ignore it */}
            }
        }

        /// <summary>
        /// Looks up the name among the Shading resources. A missing resource gives null, and the
        /// overload below then returns null.
        /// </summary>
        private GraphicShading ResolveShading(PdfGraphicsState state, PdfCosName name)
        {
            PdfCosDictionary shading = (this.context as PdfContentStreamContainer).GetShadingResource(name);

            return ResolveShading(state, shading);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern, recognised by its PatternType
        /// key. For a pattern, the Matrix array, if present, and the inner Shading dictionary are
        /// taken from it. A null input, or a pattern without a Shading dictionary, gives null.
        /// </summary>
        private GraphicShading ResolveShading(PdfGraphicsState state, PdfCosDictionary shading)
        {
            GraphicShading graphicShading = null;
            PdfMatrix matrix = null;
            if (shading != null)
            {
                if (shading[PdfNames.PatternType] != null)
                {
                    PdfCosArray array = shading[PdfNames.Matrix] as PdfCosArray;

                    if (array != null)
                    {
                        double[] matrixValues = StoreManager.EditDockingPane(array);
                        matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                    }

                    shading = shading[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shading != null)
                {
                    graphicShading = GraphicShading.RegisterComponent(shading, this.cacheId);
                }
            }

            if (graphicShading != null)
            {
                // With a pattern matrix, Matrix and CTM are set to that same matrix object.
                // Otherwise Matrix is a new PdfMatrix and CTM is a new matrix built from the
                // current CTM at the time of the call.
                if (matrix != null)
                {
                    graphicShading.Matrix = matrix;
                    graphicShading.CTM = matrix;
                }
                else
                {
                    graphicShading.Matrix = new PdfMatrix();
                    graphicShading.CTM = new PdfMatrix(state.CTM);
                }
            }

            return graphicShading;
        }

        /// <summary>
        /// Finds the Font resource, builds the font once and caches it by name for this parser and
        /// by object number in the shared cache. It also records the font dictionary in
        /// state.FontDictionary, which ShowAssembly reads for the base font name.
        /// </summary>
        private DiskInfo GetFont(PdfRenderingGraphicsState state, PdfCosName fontName)
        {
            DiskInfo font = null;
            string fontId = fontName.Value + this.id;

            long objectNumber = 0;

            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font is reported by policy. If nothing throws, a Helvetica Type1
            // dictionary with WinAnsiEncoding is built so that text still gets a font.
            // objectNumber is read only in the else branch, so this fallback is cached by name
            // only.
            if (fontDictionary == null)
            {
                string message = "Could not get the stream resource for " + fontName.Value + ".";

                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, message);
                        errors.Add(error);
                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("Helvetica");

            }
            else
            {
                // Only a PdfCosDictionaryContainer supplies OriginalObjectNumber. Other
                // dictionaries keep 0 and stay out of the shared cache.
                PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
                if (container != null)
                {
                    objectNumber = container.OriginalObjectNumber;
                }
            }

            state.FontDictionary = fontDictionary;

            // The name cache is checked first, then the shared object-number cache. A hit in the
            // shared cache is not copied into the name cache.
            if (cachedFonts.ContainsKey(fontId))
            {
                font = (DiskInfo)cachedFonts[fontId];
            }
            else if (objectNumber != 0 && cachedFontsByObjects.ContainsKey(objectNumber))
            {
                font = (DiskInfo)cachedFontsByObjects[objectNumber];
            }
            else
            {
                // Type0 goes to EditDockingPane, Type3 to CheckBookmark, and every other subtype,
                // including Type1 and Type1C, to ExtractActivator. Without a Subtype, a CharProcs
                // entry selects CheckBookmark, otherwise a DescendantFonts entry selects
                // EditDockingPane, otherwise ExtractActivator.
                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject df = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject cp = fontDictionary[PdfNames.CharProcs];

                if (subtype != null)
                {
                    if (subtype.Value == "Type0")
                    {
                        font = ConnectionManager.EditDockingPane(fontDictionary, this.fontSubstitution);
                    }
                    else if (subtype.Value == "Type1")
                    {
                        font = ConnectionManager.ExtractActivator(fontDictionary, this.fontSubstitution);
                    }
                    else if (subtype.Value == "Type1C")
                    {
                        font = ConnectionManager.ExtractActivator(fontDictionary, this.fontSubstitution);
                    }
                    else if (subtype.Value == "Type3")
                    {
                        font = ConnectionManager.CheckBookmark(fontDictionary);
                    }
                    else
                    {
                        font = ConnectionManager.ExtractActivator(fontDictionary, this.fontSubstitution);
                    }
                }
                else if (cp != null)
                {
                    font = ConnectionManager.CheckBookmark(fontDictionary);
                }
                else if (df != null)
                {
                    font = ConnectionManager.EditDockingPane(fontDictionary, this.fontSubstitution);
                }
                else
                {
                    font = ConnectionManager.ExtractActivator(fontDictionary, this.fontSubstitution);
                }

                // Null results are not cached, so a font that fails to build is built again at
                // each Tf that names it.
                if (font != null)
                {
                    cachedFonts[fontId] = font;
                    if (objectNumber != 0)
                    {
                        cachedFontsByObjects[objectNumber] = font;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Shows one string, or the elements of a TJ array, with the font on the top state.
        /// NavigateEditor is replaced with a new list on each call, so paintText receives only this
        /// operator's glyphs.
        /// </summary>
        private void ShowText(PdfCosObject arg)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
            
            //do not draw the text if the font is null
            if (state.CopyMenu == null)
            {
                return;
            }
            
            // reset known glyphs use.
            state.NavigateEditor = new List<GlyphDisplayContext>();

            if (arg.Type == PdfCosObjectType.Array)
            {
                PdfCosArray textArray = arg as PdfCosArray;
                for (int i = 0; i < textArray.Length; i++)
                {
                    if (textArray[i].Type == PdfCosObjectType.String)
                    {
                        Join(state, (PdfCosString)textArray[i]);
                    }
                    else if (textArray[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are in thousandths of text space and move against their sign.
                        // Example: -250 with font size 12 gives -(-250) * 12 * 0.001 = 3, which
                        // BuildDeployment then scales by HorizontalScaling on the x axis.
                        BuildDeployment(state, -((PdfCosNumber)textArray[i]).Value * state.FontSize * 0.001);
                    }
                }
            }
            else if (arg.Type == PdfCosObjectType.String)
            {
                PdfCosString str = arg as PdfCosString;
                Join(state, str);
            }

            // paintText runs once after every glyph of the operator is positioned. SelectCondition
            // is then called on graphicsPath, which ShowAssembly also uses for outlines.
            paintText.Invoke(state);

            graphicsPath.SelectCondition();
        }

        /// <summary>
        /// Walks the string's bytes one character code at a time. BatchBuildPane reads the code at
        /// i and reports its byte length, so both single-byte and multi-byte codes advance
        /// correctly. RemoveDrive maps the code to the value passed to ShowAssembly, and a negative
        /// result skips the glyph while spacing still applies.
        /// </summary>
        private void Join(PdfRenderingGraphicsState state, PdfCosString s)
        {
            byte[] data = s.BinaryValue;
            int i = 0;
            int count = 0;
            int length = 0;
            int glyphIndex = -1;

            while (i < data.Length)
            {
                count = state.CopyMenu.FindSolution.BatchBuildPane(data, i, out length);

                glyphIndex = state.CopyMenu.FindSolution.RemoveDrive(count);
				
                if (glyphIndex >= 0)
                {
                    ShowAssembly(state, glyphIndex);
                }

                // Word spacing applies only to a one-byte code 32, and only after that glyph.
                // Example: "a b" with Tw 2 shifts every following glyph by 2 (times
                // HorizontalScaling on the x axis). A two-byte code equal to 32 gets no word
                // spacing.
                if (count == 32 && length == 1)
                {
                    BuildDeployment(state, state.WordSpacing);
                }

                i += length;
            }
        }

        /// <summary>
        /// When CopyOutline is set, the offset moves IncreaseServer along x, multiplied by
        /// HorizontalScaling. Otherwise it moves IncreaseServer along y, unscaled.
        /// </summary>
        private void BuildDeployment(PdfRenderingGraphicsState state, double value)
        {
            if (state.CopyMenu.CopyOutline)
            {
                state.IncreaseServer.Translate(value * state.HorizontalScaling, 0);
            }
            else
            {
                state.IncreaseServer.Translate(0, value);
            }
        }

        /// <summary>
        /// Places one glyph. It combines IncreaseServer with a font size matrix, records the glyph
        /// index and position in NavigateEditor, and may build the glyph's outline into
        /// graphicsPath. It then advances IncreaseServer by the glyph's width plus character
        /// spacing.
        /// </summary>
        private void ShowAssembly(PdfRenderingGraphicsState state, int unicode)
        {
            // Example: font size 10, HorizontalScaling 1.5 and TextRise 2 give the matrix (15, 0,
            // 0, 10, 0, 2).
            PdfMatrix size = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

            int glyphIndex = state.CopyMenu.UncheckComponent(unicode);

            PdfMatrix CTM = null;
            
            // Without CopyOutline, the current IncreaseServer is saved in CTM and then shifted by
            // the negated numberOperands[3] and [4], scaled by 0.001 and by font size. Example:
            // values 500 and 880 at size 10 shift it by (-5, -8.8).
            if (state.CopyMenu.CopyOutline == false)
            {
                CTM = new PdfMatrix(state.IncreaseServer);
                state.CopyMenu.ChangeGroup(unicode, numberOperands);
                double vx = numberOperands[3] * 0.001;
                double vy = numberOperands[4] * 0.001;
                double wvx = vx * state.FontSize;
                double wvy = vy * state.FontSize;
                state.IncreaseServer.Translate(-wvx, -wvy);
            }

            PdfMatrix GLYPH_MATRIX = new PdfMatrix(state.IncreaseServer);
            GLYPH_MATRIX.Multiply(size);

			// The first glyph of a ShowText call sets ShowFunction to its glyph matrix with the
			// translation zeroed, keeping only scale and rotation.
			if (state.NavigateEditor.Count == 0)
			{
				state.ShowFunction = new PdfMatrix(GLYPH_MATRIX);
				state.ShowFunction.TX = 0;
				state.ShowFunction.TY = 0;
			}

            GlyphDisplayContext displayContext = new GlyphDisplayContext();
            displayContext.GlyphIndex = glyphIndex;
            displayContext.X = GLYPH_MATRIX.TX;
            displayContext.Y = GLYPH_MATRIX.TY;
            state.NavigateEditor.Add(displayContext);

            // ExitOptions overwrites numberOperands. Index 2 is the width passed to CloneServer
            // and, when CopyOutline is set, used for the advance below.
            state.CopyMenu.ExitOptions(unicode, numberOperands);

            double x = numberOperands[2];

            // No outline is built when DisconnectStore equals WindowTree.pathCount, or when code
            // 32 maps to glyph 0 in a font whose FindSolution reports "TrueType". Such glyphs are
            // still recorded and still advance.
            if (state.CopyMenu.BatchBuildProject.OpenImage.DisconnectStore != WindowTree.pathCount &&
                !(unicode == 32 && glyphIndex == 0 && state.CopyMenu.FindSolution.ViewServer == "TrueType"))
            {
                if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "ZapfDingbats")
                {
                    //Hack to fix width for symbol check marks.
                    x = 0;
                }

                // SelectCondition runs on graphicsPath before CloneServer receives that same
                // builder to produce the glyph outline.
                graphicsPath.SelectCondition();

                GlyphDefinition glyph = state.CopyMenu.BatchBuildProject.OpenImage.CloneServer(glyphIndex, state.CopyMenu, x, graphicsPath);

                displayContext.VectorGlyph = glyph;
            }

            if (state.CopyMenu.CopyOutline)
            {
                // Example: width 500, size 12, Tc 0.5 and scaling 1 give (500 * 0.001 * 12 + 0.5)
                // * 1 = 6.5. Word spacing is not added here, because Join adds it separately after
                // space codes.
                double tx = (numberOperands[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.IncreaseServer.Translate(tx, 0);
            }
            else
            {
                // ChangeGroup runs again because ExitOptions overwrote the buffer. The advance
                // starts from the matrix saved before the earlier shift, so that shift is undone.
                // Example: numberOperands[2] 1000 at size 10 with Tc 0 translates by (0, 10).
                state.CopyMenu.ChangeGroup(unicode, numberOperands);
                double vx = numberOperands[2] * 0.001;
                double ty = vx * state.FontSize + state.CharacterSpacing;

                state.IncreaseServer = CTM;
                state.IncreaseServer.Translate(0, ty);
            }
        }

        /// <summary>
        /// Returns true unless optional content configuration exists and the dictionary is an OCG
        /// or OCMD that evaluates to off. Any other Type yields true.
        /// </summary>
        internal bool ShowOptionalContentGroup(PdfCosDictionary ocg, PdfLayerRenderTarget intent)
        {
            bool visible = true;

            if (optionalContentProperties != null)
            {
                string type = ocg.GetKeyValueAsString(PdfNames.Type, "");
                if (type == "OCG")
                {
                    visible = IsGroupVisible(ocg, intent);
                }
                else if (type == "OCMD")
                {
                    // OCGs may be an array or a single dictionary. A single dictionary is wrapped
                    // in a one-element array so that both forms take the same path.
                    PdfCosArray ocgs = ocg[PdfNames.OCGs] as PdfCosArray;
                    if (ocgs == null)
                    {
                        PdfCosDictionary d = ocg[PdfNames.OCGs] as PdfCosDictionary;
                        if (d != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(d);
                        }
                    }

                    if (ocgs != null)
                    {
                        bool[] vis = new bool[ocgs.Length];
                        for (int j = 0; j < ocgs.Length; j++)
                        {
                            vis[j] = IsGroupVisible(ocgs[j] as PdfCosDictionary, intent);
                        }

                        // P defaults to AnyOn. Example: with group visibilities [true, false],
                        // AllOn gives false, AnyOn gives true, AnyOff gives !(true) = false, and
                        // AllOff gives !(false) = true. An empty list gives true, false, true,
                        // false in that order. An unrecognised P leaves visible true.
                        string p = ocg.GetKeyValueAsString(PdfNames.P, "AnyOn");

                        switch (p)
                        {
                            case "AllOn":
                                visible = true;
                                for (int j = 0; j < vis.Length; j++)
                                {
                                    visible = visible && vis[j];
                                }
                                break;
                            case "AnyOn":
                                visible = false;
                                for (int j = 0; j < vis.Length; j++)
                                {
                                    visible = visible || vis[j];
                                }
                                break;
                            case "AnyOff":
                                visible = false;
                                for (int j = 0; j < vis.Length; j++)
                                {
                                    visible = visible || vis[j];
                                }
                                visible = !visible;
                                break;
                            case "AllOff":
                                visible = true;
                                for (int j = 0; j < vis.Length; j++)
                                {
                                    visible = visible && vis[j];
                                }
                                visible = !visible;
                                break;
                        }
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// With intent All, every group is shown. Otherwise the Usage entries override the starting
        /// value in order, View first and then Print or Export for that intent, so the last
        /// matching ON or OFF wins.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary ocg, PdfLayerRenderTarget intent)
        {
            if (intent == PdfLayerRenderTarget.All)
            {
                return true;
            }

            // Only a ViewState of "ON" counts as shown, so a group without this key starts hidden
            // unless Usage turns it on.
            string viewState = ocg.GetKeyValueAsString(PdfCustomNames.ViewState, "");
            bool shown = viewState == "ON";

            PdfCosDictionary usage = ocg[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary viewDict = usage[PdfNames.View] as PdfCosDictionary;
                string viewUsage;
                if (viewDict != null)
                {
                    viewUsage = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewUsage == "ON")
                    {
                        shown = true;
                    }
                    else if (viewUsage == "OFF")
                    {
                        shown = false;
                    }
                }

                // Example: ViewState ON and Print PrintState OFF hide the group for intent Print.
                // With any intent other than Print or Export, the same group stays shown, because
                // only the View entry is consulted.
                switch (intent)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary printDict = usage[PdfNames.Print] as PdfCosDictionary;
                        if (printDict != null)
                        {
                            string printUsage = printDict.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printUsage == "ON")
                            {
                                shown = true;
                            }
                            else if (printUsage == "OFF")
                            {
                                shown = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary exportDict = usage[PdfNames.Export] as PdfCosDictionary;
                        if (exportDict != null)
                        {
                            string exportUsage = exportDict.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportUsage == "ON")
                            {
                                shown = true;
                            }
                            else if (exportUsage == "OFF")
                            {
                                shown = false;
                            }
                        }
                        break;
                }
            }

            return shown;
        }
    }
}
