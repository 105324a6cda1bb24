/*
 * Draws a PDF page by turning each parsed content-stream operator into changes to a graphics-state
 * stack and calls on handler objects that do the drawing. The base parser calls HandleOperator
 * once per operator. It keeps the current path, a pending clip path, a stack of optional-content
 * visibility flags, and the text matrices on the top graphics state. Painting and text operators
 * read that shared state and pass it to the handler fields, which must be assigned before parsing
 * starts. Fonts are cached per instance by resource name and also across instances by object
 * number through the shared fonts dictionary. Failures are handled according to the errorHandling
 * mode: it throws, records into the shared errors list, or records and then throws.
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
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class DeviceSite : PdfContentParser
    {
        #region Fields

        private int pageNumber;
        /// <summary>
        /// Pool of graphics states taken off the stack by Q. CloneGraphicsState pops from it before
        /// allocating a new one, so q/Q pairs reuse the same objects.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> graphicsStates;
        private List<PdfRenderingError> errors;
        private bool previousEnableOcContent;
        /// <summary>
        /// Passed on to GraphicSoftMask.EnableToolbox and GraphicShading.EnableNode whenever a soft
        /// mask or shading is built.
        /// </summary>
        private int lastEnableOcContentStackCount;
        /// <summary>
        /// When null, IsContentVisible returns true for every tag, so no optional content is
        /// hidden.
        /// </summary>
        private PdfCosDictionary ocg;
        /// <summary>
        /// Target that optional-content visibility is judged for. With PdfLayerRenderTarget.None,
        /// BDC, BMC and EMC do no visibility tracking and enableOcOject stays true.
        /// </summary>
        private PdfLayerRenderTarget printType;
        /// <summary>
        /// One entry per open marked-content sequence while printType is not None; the top entry is
        /// the visibility in force inside that sequence.
        /// </summary>
        private Stack<bool> ocgStack;
        /// <summary>
        /// True while drawing is allowed. Painting, shading, XObject, inline image and text-showing
        /// operators test it, while state-setting operators always run.
        /// </summary>
        private bool enableOcOject;
        private string syncObject;
        /// <summary>
        /// Scratch buffer of 64 values filled by the font's RebuildImage and SortTextFile calls in
        /// DisplayCharacter. Each call overwrites it, so a value must be read before the next call.
        /// </summary>
        private double[] timingPoints;
        /// <summary>
        /// Single path object reused for the whole stream. Path operators add to it, and ResetPath
        /// empties it after each painting or n operator.
        /// </summary>
        private ExtensibleGraphicPath path;
        /// <summary>
        /// Pending clip set by W or W*. It refers to the same object as path, so it has to be
        /// handed to clipPathHandler before ResetPath clears path.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        private PdfFillMode clipFillMode;
        private int clipDepth;
        /// <summary>
        /// Running count of BT operators. Each BT stamps the new value on the top graphics state.
        /// </summary>
        private int deployStream;
        protected PdfImageDecoderContext imageDecoderContext;
        /// <summary>
        /// Mode checked by every error branch. Both constructors set it to IgnorePageContentErrors,
        /// and callers can change it through the ErrorHandling property.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;
        internal PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// Drawing callbacks called straight from HandleOperator and the text methods without a
        /// null check, so each must be set before the first operator arrives.
        /// </summary>
        internal DiskService strokePathHandler;
        internal EmulatorDesigner fillPathHandler;
        internal XmlFileScope fillStrokePathHandler;
        internal DriveConverter clipPathHandler;
        internal ContextStack saveGraphicsStateHandler;
        internal ToolbarProvider restoreGraphicsStateHandler;
        internal ActivatorSettings shadingHandler;
        internal PackageTable graphicsStateHandler;
        internal ViewSettings blendModeHandler;
        internal DomainQueue imageHandler;
        internal DomainQueue imageMaskHandler;
        internal EmulatorSite formHandler;
        internal AddinScope patternHandler;
        internal TextFileList textHandler;
        private Dictionary<string, PdfColorSpace> colorSpaces;
        /// <summary>
        /// Fonts loaded by this instance, keyed by "FONTKEY" plus the resource name.
        /// </summary>
        private Dictionary<string, object> fontCache;
        /// <summary>
        /// Fonts shared with the caller, keyed by the font dictionary's original object number.
        /// LoadFont both reads and writes it, so other instances given the same dictionary reuse
        /// its entries.
        /// </summary>
        private Dictionary<long, object> fonts;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts a page with fresh state: clip depth and BT count at zero, an empty visibility
        /// stack, and drawing enabled.
        /// </summary>
        internal DeviceSite(Dictionary<long, object> fonts, int pageNumber, List<PdfRenderingError> errors, byte[] pageContent, PdfLayerRenderTarget printType, PdfCosDictionary ocg, bool previousEnableOcContent, int lastEnableOcContentStackCount)
            : base((PdfContentStreamContainer)null, pageContent)
        {
            // Set once per instance to a new GUID string. Nothing else in this file reads it.
            syncObject = Guid.NewGuid().ToString();

            //Discard default PdfGraphicsState
            var discard = graphicsState.Pop();
            // Swaps the base parser's default state for a PdfRenderingGraphicsState, because later
            // code casts the top of graphicsState to that type with "as" and uses its members.
            graphicsState.Push(new PdfRenderingGraphicsState());

            path = new ExtensibleGraphicPath();

            colorSpaces = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();

            this.fonts = fonts;
            // Sized to 64 entries; DisplayCharacter reads indexes 2 to 4 of it.
            timingPoints = new double[64];
            clipDepth = 0;
            deployStream = 0;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageNumber = pageNumber;
            this.errors = errors;

            this.printType = printType;
            this.ocg = ocg;
            ocgStack = new Stack<bool>();
            enableOcOject = true;
            this.previousEnableOcContent = previousEnableOcContent;
            graphicsStates = new Stack<PdfRenderingGraphicsState>();
            this.lastEnableOcContentStackCount = lastEnableOcContentStackCount;
        }

        /// <summary>
        /// Starts parsing from a given graphics state and carries on its clip depth and BT count,
        /// so text numbering continues. For example, a starting DeployStream of 3 makes the first
        /// BT here stamp 4.
        /// </summary>
        internal DeviceSite(PdfRenderingGraphicsState startingGraphicsState, Dictionary<long, object> fonts, int pageNumber, List<PdfRenderingError> errors, byte[] pageContent, PdfLayerRenderTarget printType, PdfCosDictionary ocg, bool previousEnableOcContent, int lastEnableOcContentStackCount)
            : base((PdfContentStreamContainer)null, startingGraphicsState, pageContent)
        {
            // Assigned before CloneGraphicsState runs a few lines below, because that method reads
            // graphicsStates.Count and would fail on a null pool.
            graphicsStates = new Stack<PdfRenderingGraphicsState>();
            syncObject = Guid.NewGuid().ToString();
            //Discard base PdfGraphicsState
            var discard = graphicsState.Pop();
            // Pushes a clone built by UpdateFromGraphicsState instead of the caller's object, so
            // changes made while parsing do not reach startingGraphicsState.
            graphicsState.Push(CloneGraphicsState(startingGraphicsState));

            path = new ExtensibleGraphicPath();

            colorSpaces = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();

            this.fonts = fonts;
            timingPoints = new double[64];
            // Taken from the starting state, not reset to zero as in the other constructor.
            clipDepth = startingGraphicsState.ClipDepth;
            deployStream = startingGraphicsState.DeployStream;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageNumber = pageNumber;
            this.errors = errors;

            this.printType = printType;
            this.ocg = ocg;
            ocgStack = new Stack<bool>();
            enableOcOject = true;
            this.previousEnableOcContent = previousEnableOcContent;
            this.lastEnableOcContentStackCount = lastEnableOcContentStackCount;
        }

        #endregion

        #region Public Properties

        internal int ClipDepth
        {
            get { return clipDepth; }

            set { clipDepth = value; }
        }

        internal int DeployStream
        {
            get { return deployStream; }

            set { deployStream = value; }
        }

        internal PdfImageDecoderContext ImageDecoderContext
        {
            get { return imageDecoderContext; }

            set { imageDecoderContext = value; }
        }

        internal PdfRenderingErrorHandling ErrorHandling
        {
            get { return errorHandling; }

            set { errorHandling = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets a state object from the pool, or a new one when the pool is empty, and overwrites
        /// its contents from source through UpdateFromGraphicsState. No reused object keeps values
        /// from before.
        /// </summary>
        PdfRenderingGraphicsState CloneGraphicsState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState graphicsState;

            if (graphicsStates.Count == 0)
            {
                graphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                graphicsState = this.graphicsStates.Pop();
            }

            // Runs for both new and pooled objects, so a recycled state never holds leftovers from
            // the state it last stood for.
            graphicsState.UpdateFromGraphicsState(source);

            return graphicsState;
        }

        /// <summary>
        /// Ends the current path after painting or n. Clearing clipPath first drops any clip that
        /// was not applied, such as one skipped while content is hidden.
        /// </summary>
        void ResetPath()
        {
            clipPath = null;
            path.AttachMenuItem();
        }

        /// <summary>
        /// Receives one operator at a time from the base parser, with numeric operands from index 1
        /// of doubleOperands onward and name, array and string operands in objectOperands.
        /// Marked-content operators are handled in a first chain; every operator then goes through
        /// a second chain for graphics, path, image and text work.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // IsValidOperator comes from the base parser. On failure, ThrowException and
            // ThrowExceptionForAnyErrors throw without recording. Every other mode records an
            // error, IgnorePageContentErrors and IgnoreAllErrors then throw, and the two
            // AndContinue modes return so only this operator is skipped.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                var message = string.Format("Invalid operator '{0}' with operand '{1}' and count '{2}'", op, doubleOperands[0], objectOperands.Count);

                if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw new PdfInvalidPageContentException(message);
                else
                {
                    PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
                    errors.Add(error);

                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        throw new PdfInvalidPageContentException(error.Message);
                }
            }
            else
            {
                // BDC, BMC and EMC also reach the second chain below, where they match no branch
                // and end in the final else. They are defined operator values, so nothing more
                // happens there.
                if (op == PdfContentStreamOperatorType.BeginMarkedContentSequenceWithPropertyList) //BDC
                {
                    if (printType != PdfLayerRenderTarget.None)
                    {
                        // Stays true unless the operands are the name /OC followed by a property
                        // name whose resource is found. Any other tag, or a missing resource,
                        // counts as visible.
                        bool display = true;
                        if (objectOperands.Count > 1)
                        {
                            if (objectOperands[0] is PdfCosName)
                            {
                                if (((PdfCosName)objectOperands[0]).Value == "/OC")
                                {
                                    if (objectOperands[1] is PdfCosName)
                                    {
                                        // Looks up the property list in the container's resources;
                                        // context is cast to PdfContentStreamContainer here and in
                                        // every other resource lookup.
                                        PdfCosDictionary optag = (context as PdfContentStreamContainer).GetPropertyResource((PdfCosName)objectOperands[1]);
                                        if (optag != null)
                                        {
                                            display = IsContentVisible(optag, printType);
                                        }
                                    }
                                }
                            }
                        }
                        // ANDs with the current flag so a visible group nested inside a hidden one
                        // stays hidden. Example: an outer BDC that is hidden pushes false, and an
                        // inner visible BDC computes true && false and pushes false again.
                        display = display && enableOcOject;
                        ocgStack.Push(display);
                        enableOcOject = display;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginMarkedContentSequence) //BMC
                {
                    if (printType != PdfLayerRenderTarget.None)
                    {
                        // BMC carries no optional-content tag, so it repeats the current top value
                        // (true on an empty stack). This keeps the pairing with EMC without
                        // changing enableOcOject.
                        bool display = ocgStack.Count > 0 ? ocgStack.Peek() : true;
                        ocgStack.Push(display);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EndMarkedContentSequence) //EMC
                {
                    if (printType != PdfLayerRenderTarget.None)
                    {
                        // A stray EMC on an empty stack pops nothing and leaves drawing enabled.
                        if (ocgStack.Count > 0)
                        {
                            ocgStack.Pop();
                        }
                        // Restores the visibility of the enclosing sequence. Example: after hidden
                        // BDC, then BMC, the stack is [false,false]. The first EMC leaves [false],
                        // which stays hidden, and the second EMC empties the stack and turns
                        // drawing back on.
                        enableOcOject = ocgStack.Count > 0 ? ocgStack.Peek() : true;
                    }
                }

                if (op == PdfContentStreamOperatorType.GraphicsStateSave || op == PdfContentStreamOperatorType.GraphicsStateSaveDouble) //q
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // q pushes a clone of the current top, so later changes act on the copy and Q
                    // can bring the earlier values back.
                    graphicsState.Push(CloneGraphicsState(gs as PdfRenderingGraphicsState));

                    // Called after the push, so the handler receives the new top state.
                    saveGraphicsStateHandler.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);

                }
                else if (op == PdfContentStreamOperatorType.GraphicsStateRestore) //Q
                {
                    // A clip set by W but not yet applied by a painting operator is dropped when
                    // the state is restored.
                    clipPath = null;

                    // The bottom state is never popped. A Q with only one state on the stack goes
                    // to the error branch below.
                    if (graphicsState.Count > 1)
                    {
                        var gs = graphicsState.Peek();
                        graphicsState.Pop();
                        // The popped state goes into the pool for CloneGraphicsState to reuse on
                        // the next q.
                        graphicsStates.Push(gs as PdfRenderingGraphicsState);

                        gs = graphicsState.Peek();

                        // Receives the state that is now current after the pop.
                        restoreGraphicsStateHandler.Invoke(gs as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // Same policy as invalid operators: the throw modes throw without
                        // recording, IgnorePageContentErrors and IgnoreAllErrors record and then
                        // throw, and the AndContinue modes record and go on.
                        if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            throw new PdfInvalidPageContentException("Too many graphics state restores.");
                        else
                        {
                            PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Too many graphics state restores.");
                            errors.Add(error);

                            if(errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetGraphicsStateFromDictionary) //gs
                {
                    var dictionary = objectOperands[0] as PdfCosName;

                    // Applies the named ExtGState resource to the current top state; an unknown
                    // name changes nothing.
                    GetExtendedGraphicsState(dictionary, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpace) //CS
                {
                    var cs = objectOperands[0] as PdfCosName;

                    // FormatStream and RebuildProcess set the stroking and non-stroking color
                    // space from a name. They also serve the RG, K, G, rg, k and g operators
                    // below.
                    FormatStream(cs);
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace) //cs
                {
                    var cs = objectOperands[0] as PdfCosName;

                    RebuildProcess(cs);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColor) //SC
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    // Copies as many operands as the current stroke color space has components,
                    // starting at operand index 1. Example: in DeviceRGB with operands 0.2 0.4
                    // 0.6, StrokeColor becomes {0.2,0.4,0.6}.
                    double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorN) //SCN
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // With no stroke color space set, SCN is ignored.
                    if (gs.StrokeColorSpace != null)
                    {
                        if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // Records the pattern's resource name as the color space ID before the
                            // lookup, so it is set even when the pattern resource is missing.
                            gs.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary dict = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (dict != null)
                            {
                                // A missing PatternType reads as 0, which matches neither branch,
                                // so the pattern is ignored.
                                int patternType = (int)dict.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1) //Tiling pattern
                                {
                                    // PaintType defaults to 1. Only type 2 patterns, which take
                                    // their color from the operator, copy color operands here, and
                                    // they always copy four values from operand index 1.
                                    int paintType = (int)dict.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] operands = new double[4];
                                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                                        gs.StrokeColor = operands;
                                    }
                                    // The last argument is true for stroking; the scn branch
                                    // passes false for fill.
                                    patternHandler.Invoke(dict, gs as PdfRenderingGraphicsState, true);
                                }
                                else if (patternType == 2) //Shading pattern
                                {
                                    (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (gs as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(gs, dict);
                                }
                            }
                        }
                        else
                        {
                            // Ordinary color spaces copy one operand per component, exactly as SC
                            // does.
                            double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                            gs.StrokeColor = operands;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColor) //sc
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorN) //scn
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // Fill-side twin of the SCN branch above: it writes FillColorSpaceID,
                    // FillColor and FillPattern, and passes false to patternHandler.
                    if (gs.FillColorSpace != null)
                    {
                        if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            gs.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary dict = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (dict != null)
                            {
                                int patternType = (int)dict.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1) //Tiling pattern
                                {
                                    int paintType = (int)dict.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] operands = new double[4];
                                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                                        gs.FillColor = operands;
                                    }
                                    patternHandler.Invoke(dict, gs as PdfRenderingGraphicsState, false);
                                }
                                else if (patternType == 2) //Shading pattern
                                {
                                    (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (gs as PdfRenderingGraphicsState).FillPattern.Shading = GetShading(gs, dict);
                                }
                            }
                        }
                        else
                        {
                            double[] operands = new double[gs.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                            gs.FillColor = operands;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorDeviceRGB) //RG
                {
                    // The component count is read after FormatStream runs, so the number of
                    // operands copied follows whatever stroke color space that call leaves in
                    // place. The K, G, rg, k and g branches follow the same order.
                    FormatStream(PdfNames.DeviceRGB);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetfillColorDeviceRGB) //rg
                {
                    RebuildProcess(PdfNames.DeviceRGB);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorDeviceCMYK) //K
                {
                    FormatStream(PdfNames.DeviceCMYK);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetfillColorDeviceCMYK) //k
                {
                    RebuildProcess(PdfNames.DeviceCMYK);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorDeviceGray) //G
                {
                    FormatStream(PdfNames.DeviceGray);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SetfillColorDeviceGray) //g
                {
                    RebuildProcess(PdfNames.DeviceGray);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] operands = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    gs.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.ConcatinateToCurrentTransformationMatrix) //cm
                {
                    // Builds a matrix from the six operands a to f and folds it into the current
                    // CTM through Multiply.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    graphicsState.Peek().CTM.Multiply(matrix, false);
                }
                else if (op == PdfContentStreamOperatorType.MoveTo) //m
                {
                    path.PublishMenuItem(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.LineTo) //l
                {
                    path.NavigateTeltanex(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.Rectangle) //re
                {
                    // Builds a closed rectangle path. Example: re 10 20 30 40 moves to (10,20),
                    // draws lines to (40,20), (40,60) and (10,60), closes, and then calls
                    // PublishBitmap at (10,20) again.
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    path.PublishMenuItem(x, y);
                    path.NavigateTeltanex(x + width, y);
                    path.NavigateTeltanex(x + width, y + height);
                    path.NavigateTeltanex(x, y + height);

                    // PrintXmlFile is the same call the h operator uses to close a subpath.
                    path.PrintXmlFile();

                    path.PublishBitmap(x, y);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo) //c
                {
                    path.CloneCondition(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.CurveToV) //v
                {
                    path.CloseTextFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.CurveToY) //y
                {
                    path.ConnectAction(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.ClosePath) //h
                {
                    path.PrintXmlFile();
                }
                else if (op == PdfContentStreamOperatorType.EndPath) //n
                {
                    // n paints nothing but still applies a clip set by a preceding W or W*. The
                    // clip is applied even when content is hidden, unlike the painting operators.
                    if (clipPath != null)
                    {
                        clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                    // Runs on every n, with or without a pending clip.
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth) //w
                {
                    // Line width, join and cap are written straight into the top state without
                    // range checks; join and cap are cast from the operand's integer part.
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoin) //j
                {
                    graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineCap) //J
                {
                    graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetDashPattern) //d
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    gs.DashPhase = doubleOperands[1];
                    // The dash array operand is turned into doubles by IconSettings.ClearClient,
                    // and the phase comes from the numeric operand.
                    gs.DashPattern = IconSettings.ClearClient(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.StrokePath) //S
                {
                    // The path is painted before the pending clip is applied, following the PDF
                    // rule that a clip set by W takes effect only after the painting operator that
                    // ends the path.
                    if (enableOcOject)
                    {
                        strokePathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        // While content is hidden, a pending clip is not applied. ResetPath below
                        // drops it with the path.
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseSubpathAndStrokePath) //s
                {
                    if (enableOcOject)
                    {
                        // s, b and b* close the current subpath with the same call as h before
                        // painting.
                        path.PrintXmlFile();
                        strokePathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathNonzero || op == PdfContentStreamOperatorType.FillPathNonzeroObsolete) //f, F
                {
                    if (enableOcOject)
                    {
                        // f and F both fill with the nonzero rule (Winding); f* and the starred
                        // b/B variants below use even-odd (Alternate).
                        fillPathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathEvenOdd) //f*
                {
                    if (enableOcOject)
                    {
                        fillPathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokePathNonzeroThenClose) //b
                {
                    if (enableOcOject)
                    {
                        path.PrintXmlFile();
                        fillStrokePathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokePathEvenOddThenClose) //b*
                {
                    if (enableOcOject)
                    {
                        path.PrintXmlFile();
                        fillStrokePathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokePathNonzero) //B
                {
                    if (enableOcOject)
                    {
                        fillStrokePathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokePathEvenOdd) //B*
                {
                    if (enableOcOject)
                    {
                        fillStrokePathHandler.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
                        if (clipPath != null)
                        {
                            clipPathHandler.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.ClipPathNonzero) //W
                {
                    // A path with PointsCount 2 whose first operator entry is 0 is not taken as a
                    // clip; the method returns and clipPath keeps its earlier value.
                    if (path.PointsCount == 2 && path.Operators[path.OperatorsStart] == 0)
                    {
                        return;
                    }
                    // Stores only a reference. The clip is applied by the next painting operator
                    // or n, and Q drops it if it is still pending.
                    clipPath = path;
                    clipFillMode = PdfFillMode.Winding;
                }
                else if (op == PdfContentStreamOperatorType.ClipPathEvenOdd) //W*
                {
                    if (path.PointsCount == 2 && path.Operators[path.OperatorsStart] == 0)
                    {
                        return;
                    }
                    clipPath = path;
                    clipFillMode = PdfFillMode.Alternate;
                }
                else if (op == PdfContentStreamOperatorType.Shading) //sh
                {
                    // Paints the named shading resource, with the shading's CTM taken from the
                    // current state by GetShading.
                    if (enableOcOject)
                    {
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;
                        GraphicShading shading = GetShading(graphicsState.Peek(), shadingName);

                        shadingHandler.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else if ((op == PdfContentStreamOperatorType.InvokeXObject) && enableOcOject) //Do
                {
                    // The visibility test is part of the branch condition, so a hidden Do matches
                    // no branch, reaches the final else, and is ignored there as a defined
                    // operator.
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    // The lookup can return any object type; anything that is not a stream is
                    // reported below as an invalid data type.
                    PdfCosObject o = (context as PdfContentStreamContainer).GetXObjectResource(name);
                    if (o != null)
                    {
                        PdfCosStream xobject = o as PdfCosStream;
                        if (xobject == null)
                        {
                            // Shared policy for XObject and inline image errors:
                            // ThrowExceptionForAnyErrors throws at once, all other modes record,
                            // and only IgnoreAllErrors then also throws.
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("Invalid data type for External Object " + name.Value + ".");
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, "Invalid data type for External Object " + name.Value + ".");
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
                            PdfCosName crsubtype;
                            // After an empty or missing stream is recorded, processing does not
                            // return; the Subtype check and the decode attempt below still run.
                            if ((xobject.InternalStream == null) || (xobject.InternalStream.Length == 0))
                            {
                                switch (errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException("Missing data for External Object " + name.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Missing data for External Object " + name.Value);
                                        errors.Add(error);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }

                            // A stream with no Subtype name, or a Subtype other than /Image or
                            // /Form, is skipped without any error.
                            crsubtype = xobject[PdfNames.Subtype] as PdfCosName;
                            if (crsubtype != null)
                            {
                                if (crsubtype.Value == "/Image")
                                {
                                    // The three flags passed here are fixed for every image
                                    // XObject; inline images go through HandleInlineImage instead.
                                    PdfVisualImage img = PdfImageDecoder.Decode(xobject, true, true, false, imageDecoderContext);
                                    if ((img != null) && (img.ImageStream != null))
                                    {
                                        // Image masks and ordinary images go to different
                                        // handlers, and the flag given to ImageRenderingSurface
                                        // matches which kind it is.
                                        if (img.IsImageMask)
                                        {
                                            imageMaskHandler.Invoke(new GraphicImage(new ImageRenderingSurface(img, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        else
                                        {
                                            imageHandler.Invoke(new GraphicImage(new ImageRenderingSurface(img, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                    }
                                    else
                                    {
                                        // Covers both a null result and an image with no
                                        // ImageStream, using the same error policy as above.
                                        switch (errorHandling)
                                        {
                                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                                throw new PdfInvalidDataException("Failed to decode External Object " + name.Value + ".");
                                            case PdfRenderingErrorHandling.ThrowException:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                                PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Failed to decode External Object " + name.Value + ".");
                                                errors.Add(error);
                                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(error.Message);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else if (crsubtype.Value == "/Form")
                                {
                                    (xobject as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                                    // Parent points at the calling container only while
                                    // formHandler runs and is set back to null after it returns.
                                    formHandler.Invoke(xobject, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                    (xobject as PdfCosDictionary)[PdfNames.Parent] = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Runs when the name has no XObject resource.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Failed to locate External Object " + name.Value + ".");
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, "Failed to locate External Object " + name.Value + ".");
                                errors.Add(error);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.StartInlineImage) //InlineImageBegin
                {
                    // The inline image is read straight from the content stream, so the parser
                    // position moves past the image data. It is drawn only while content is
                    // visible.
                    PdfVisualImage img = HandleInlineImage(context as PdfContentStreamContainer, null, true, imageDecoderContext);
                    // The image is read before this check even when hidden, so the parser always
                    // moves past its data; only drawing is skipped.
                    if (!enableOcOject)
                    {
                        return;
                    }
                    if ((img != null) && (img.ImageStream != null))
                    {
                        if (img.IsImageMask)
                        {
                            imageMaskHandler.Invoke(new GraphicImage(new ImageRenderingSurface(img, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                        else
                        {
                            imageHandler.Invoke(new GraphicImage(new ImageRenderingSurface(img, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                    }
                    else
                    {
                        // Same recording policy as the XObject branch, with its own message.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Failed to decode inline image.");
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Failed to decode inline image.");
                                errors.Add(error);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                }

                else if (op == PdfContentStreamOperatorType.BeginText) //BT
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Counts every BT on this instance, including those in hidden content, and
                    // stamps the new total on the current state.
                    deployStream++;
                    gs.DeployStream = deployStream;
                    // Tm and Tlm point at the same new identity matrix until a later operator
                    // replaces Tm.
                    gs.Tm = new PdfMatrix();
                    gs.Tlm = gs.Tm;
                    // SelectTreeNode gets a separate matrix. DisplayCharacter and
                    // AdvanceTextPosition move it glyph by glyph, while Tlm keeps the start of the
                    // line.
                    gs.SelectTreeNode = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.EndText) //ET
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // InsertDomain is not set anywhere in this file. When present at ET, it is
                    // applied as a clip with the last argument true and then cleared.
                    if (gs.InsertDomain != null)
                    {
                        clipPathHandler.Invoke(gs.InsertDomain, gs, PdfFillMode.Winding, true);
                        gs.InsertDomain = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix) //Tm
                {
                    // Tm sets Tm and Tlm to the same new matrix, and SelectTreeNode to a separate
                    // matrix built from it.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    gs.Tm = matrix;
                    gs.Tlm = matrix;
                    gs.SelectTreeNode = new PdfMatrix(matrix);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRenderingMode) //Tr
                {
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScalling) //Tz
                {
                    // Tz is given as a percentage and stored as a factor. Example: Tz 50 stores
                    // 0.5, which halves glyph widths and horizontal advances.
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise) //Ts
                {
                    graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing) //Tc
                {
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing) //Tw
                {
                    graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading) //TL
                {
                    graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition) //Td
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                    // Td moves the line start Tlm itself, then rebuilds Tm and SelectTreeNode from
                    // it, so text drawn next starts at the new line position.
                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    gs.Tm = new PdfMatrix(gs.Tlm);

                    gs.SelectTreeNode = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionAndSetTextLeading) //TD
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                    // TD also sets the leading to the negated ty. Example: TD 0 -14 sets
                    // TextLeading to 14 and moves the line start down 14 units.
                    gs.TextLeading = -doubleOperands[2];

                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    gs.Tm = new PdfMatrix(gs.Tlm);

                    gs.SelectTreeNode = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveToNextLine) //T*
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                    // T* moves down by the current leading. Example: with TextLeading 14, Tlm is
                    // translated by (0,-14).
                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);

                    gs.SelectTreeNode = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.SetFontAndSize) //Tf
                {
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];

                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // LoadFont can return null. In that case InsertPackage draws nothing until
                    // another Tf loads a usable font.
                    gs.CloseComponent = LoadFont(gs, fontName);
                    gs.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextWithGlyphPositioning) //Tj, TJ
                {
                    // Hidden text is not laid out at all, so the glyph position does not advance
                    // past it.
                    if (enableOcOject)
                    {
                        InsertPackage(objectOperands[0]);
                    }

                }
                else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShowText) //'
                {
                    // The next-line move also happens only when visible, so a hidden ' leaves the
                    // line position unchanged.
                    if (enableOcOject)
                    {
                        PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                        gs.Tlm.Translate(0, -gs.TextLeading);
                        gs.Tm = new PdfMatrix(gs.Tlm);

                        gs.SelectTreeNode = new PdfMatrix(gs.Tlm);

                        InsertPackage(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShowTextWithWordCharacterSpacing) //"
                {
                    if (enableOcOject)
                    {
                        PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                        // The " operator takes word spacing from operand 1 and character spacing
                        // from operand 2, both kept after the text is shown.
                        gs.WordSpacing = doubleOperands[1];
                        gs.CharacterSpacing = doubleOperands[2];

                        gs.Tlm.Translate(0, -gs.TextLeading);
                        gs.Tm = new PdfMatrix(gs.Tlm);

                        gs.SelectTreeNode = new PdfMatrix(gs.Tlm);

                        InsertPackage(objectOperands[0]);
                    }
                }
                //Unsupported or invalid operators
                else
                {
                    // Defined operators with no branch here, including BDC, BMC, EMC and a hidden
                    // Do, pass through silently. Only values outside the enum are errors.
                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                    {
                        string message = "Invalid content token.";

                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidPageContentException(message);
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
                                errors.Add(error);
                                // Unlike the XObject paths, this one throws after recording for
                                // both IgnoreAllErrors and IgnorePageContentErrors, while the
                                // throw modes throw without recording.
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                {
                                    throw new PdfInvalidPageContentException(message);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parsing ends with no flush or cleanup; a clip or marked-content sequence still open at
        /// that point is left as it is.
        /// </summary>
        public override void HandleEndParsing()
        {
            //DO NOTHING
        }

        /// <summary>
        /// Copies the entries of a named ExtGState dictionary into gs. Each number lookup uses the
        /// current value as its default, so a key that is absent leaves that setting unchanged.
        /// </summary>
        void GetExtendedGraphicsState(PdfCosName name, PdfGraphicsState gs)
        {
            // An unknown resource name makes gfxDict null, and the whole method does nothing.
            PdfCosDictionary gfxDict = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);

            if (gfxDict != null)
            {
                // LW, LC, LJ, ML, ca and CA map to line width, cap, join, miter limit, fill alpha
                // and stroke alpha.
                gs.LineWidth = gfxDict.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
                gs.LineCap = (PdfLineCap)(int)gfxDict.GetKeyValueAsNumber(PdfNames.LC, (double)(int)gs.LineCap);
                gs.LineJoin = (PdfLineJoin)(int)gfxDict.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)gs.LineJoin);
                gs.MiterLimit = gfxDict.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
                gs.FillAlpha = gfxDict.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                gs.StrokeAlpha = gfxDict.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

                // A dictionary SMask builds a new soft mask, the name /None clears it, and any
                // other value keeps the soft mask already on the state.
                PdfCosDictionary smDict = gfxDict[PdfNames.SMask] as PdfCosDictionary;
                if (smDict != null)
                {
                    (gs as PdfRenderingGraphicsState).ToggleDomain = GraphicSoftMask.EnableToolbox(smDict, lastEnableOcContentStackCount);
                }
                else
                {
                    PdfCosName smName = gfxDict[PdfNames.SMask] as PdfCosName;
                    if (smName != null)
                    {
                        if (smName.Value == "/None")
                        {
                            (gs as PdfRenderingGraphicsState).ToggleDomain = null;
                        }
                    }
                }

                // Called once the line, alpha and soft-mask values are written, and before the
                // blend mode is parsed, so this handler sees the previous blend mode.
                graphicsStateHandler.Invoke(gs as PdfRenderingGraphicsState);

                try
                {
                    // An absent BM reads as /Normal, and /Compatible is mapped to /Normal before
                    // parsing.
                    string blendModeString = gfxDict.GetKeyValueAsString(PdfNames.BM, "/Normal");
                    if (blendModeString == "/Compatible")
                        blendModeString = "/Normal";

                    // Drops the leading slash and parses the name case-insensitively. Example:
                    // "/Multiply" becomes PdfBlendMode.Multiply. A name that does not parse throws
                    // into the empty catch, which leaves BlendMode unchanged and skips
                    // blendModeHandler.
                    gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeString.Substring(1), true);
                    blendModeHandler.Invoke(gs as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading by resource name for the sh operator and then builds it with the
        /// dictionary overload.
        /// </summary>
        GraphicShading GetShading(PdfGraphicsState gs, PdfCosName name)
        {
            //shading pattern or object
            PdfCosDictionary dict = (context as PdfContentStreamContainer).GetShadingResource(name);

            return GetShading(gs, dict);
        }

        /// <summary>
        /// Builds a GraphicShading from either a shading dictionary or a shading pattern
        /// dictionary. It returns null when dict is null, when a pattern has no Shading entry, or
        /// when EnableNode gives nothing.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState gs, PdfCosDictionary dict)
        {
            GraphicShading shading = null;
            PdfMatrix matrix = null;

            if (dict != null)
            {
                // A PatternType entry marks a pattern: its Matrix is read, and then the method
                // moves on to the nested Shading dictionary.
                if (dict[PdfNames.PatternType] != null) //Shading Pattern
                {
                    // Only the first six numbers are used, as a to f of the pattern matrix.
                    PdfCosArray mx = dict[PdfNames.Matrix] as PdfCosArray;
                    if (mx != null)
                    {
                        double[] operands = IconSettings.ClearClient(mx);

                        matrix = new PdfMatrix(operands[0], operands[1], operands[2], operands[3], operands[4], operands[5]);
                    }

                    dict = dict[PdfNames.Shading] as PdfCosDictionary;
                }

                if (dict != null)
                {
                    shading = GraphicShading.EnableNode(dict, lastEnableOcContentStackCount);
                }
            }

            if (shading != null)
            {
                // A pattern matrix becomes both Matrix and CTM, so the current CTM plays no part
                // in it.
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else
                {
                    // Without a pattern matrix, as with sh, Matrix is the identity and CTM is
                    // built from the current state's CTM.
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(gs.CTM);
                }
            }


            return shading;
        }

        /// <summary>
        /// Returns the font object for a font resource name. It also always sets gs.FontDictionary,
        /// using a built-in Helvetica dictionary when the resource is missing.
        /// </summary>
        MethodLoader LoadFont(PdfGraphicsState gs, PdfCosName name)
        {
            MethodLoader font = null;

            // Example: the resource name /F1 gives the key "FONTKEY/F1".
            string textName = "FONTKEY" + name.Value;
            long originalFontDictionaryObjectNumber = 0;

            // The resource lookup runs before the cache check on every Tf, so a missing font is
            // reported each time it is selected.
            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(name);
            if (fontDictionary == null)
            {
                string message = "Font " + name.Value + " not defined.";

                // Same policy as the XObject errors: only ThrowExceptionForAnyErrors throws
                // without recording, and IgnoreAllErrors records and then throws.
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, message);
                        errors.Add(error);
                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                // The substitute dictionary is not a PdfCosDictionaryContainer, so its object
                // number stays 0 and it is cached only under this instance's name key.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
            }
            else
            {
                // Only dictionaries of this type supply an object number; any other type leaves it
                // at 0, which keeps the font out of the shared cache.
                PdfCosDictionaryContainer fontDict = fontDictionary as PdfCosDictionaryContainer;
                if (fontDict != null)
                {
                    originalFontDictionaryObjectNumber = fontDict.OriginalObjectNumber;
                }
            }

            // Set before any cache lookup, so the state always holds the dictionary for the
            // selected name.
            gs.FontDictionary = fontDictionary;

            // The name cache is checked first, then the shared cache by object number, and only
            // then is a new font built.
            if (fontCache.ContainsKey(textName))
            {
                font = (MethodLoader)fontCache[textName];
            }
            else if ((originalFontDictionaryObjectNumber != 0) && fonts.ContainsKey(originalFontDictionaryObjectNumber))
            {
                font = (MethodLoader)fonts[originalFontDictionaryObjectNumber];
            }
            else
            {
                // Subtype picks the builder: /Type0 uses ClearClient, /Type3 uses
                // BatchBuildServer, and /Type1, /MMType1, /TrueType and any other subtype use
                // ExitOptions.
                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendants = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                if (subtype != null)
                {
                    if (subtype.Value == "/Type0")
                    {
                        font = DialogFactory.ClearClient(fontDictionary, fontSubstitution);
                    }
                    else if (subtype.Value == "/Type1")
                    {
                        font = DialogFactory.ExitOptions(fontDictionary, fontSubstitution);
                    }
                    else if (subtype.Value == "/MMType1")
                    {
                        font = DialogFactory.ExitOptions(fontDictionary, fontSubstitution);
                    }
                    else if (subtype.Value == "/TrueType")
                    {
                        font = DialogFactory.ExitOptions(fontDictionary, fontSubstitution);
                    }
                    else if (subtype.Value == "/Type3")
                    {
                        font = DialogFactory.BatchBuildServer(fontDictionary);
                    }
                    else
                    {
                        font = DialogFactory.ExitOptions(fontDictionary, fontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    // With no Subtype, a CharProcs entry is treated like /Type3 and a
                    // DescendantFonts entry like /Type0; otherwise ExitOptions is used.
                    font = DialogFactory.BatchBuildServer(fontDictionary);
                }
                else if (descendants != null)
                {
                    font = DialogFactory.ClearClient(fontDictionary, fontSubstitution);
                }
                else
                {
                    font = DialogFactory.ExitOptions(fontDictionary, fontSubstitution);
                }

                // A null result is not cached, so the next Tf with this name tries to build the
                // font again.
                if (font != null)
                {
                    // Stored under the name key and, when the object number is known, in the
                    // shared dictionary for other instances too.
                    fontCache[textName] = font;
                    if (originalFontDictionaryObjectNumber != 0)
                    {
                        fonts[originalFontDictionaryObjectNumber] = font;
                    }
                }
            }
            return font;
        }

        /// <summary>
        /// Lays out one Tj, TJ, ' or " operand into a fresh glyph list on the current state, then
        /// hands the state to textHandler.
        /// </summary>
        private void InsertPackage(PdfCosObject o)
        {
            var gs = graphicsState.Peek() as PdfRenderingGraphicsState;
            // Without a loaded font, nothing is laid out, textHandler is not called, and
            // SelectControl keeps its previous list.
            if (gs.CloseComponent == null)
                return;
            // A new list for each show operator; DisplayCharacter uses an empty list to spot the
            // first glyph.
            gs.SelectControl = new List<GlyphDisplayContext>();
            // Array elements that are neither strings nor numbers are skipped.
            if (o.Type == PdfCosObjectType.Array)
            {
                var arr = o as PdfCosArray;
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i].Type == PdfCosObjectType.String)
                    {
                        ShowText(gs, (arr[i] as PdfCosString));
                    }
                    else if (arr[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are in thousandths of text space and move the pen backward.
                        // Example: -250 at font size 12 gives a delta of +3.0, while 120 gives
                        // -1.44.
                        AdvanceTextPosition(gs, -(arr[i] as PdfCosNumber).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (o.Type == PdfCosObjectType.String)
            {
                var str = o as PdfCosString;

                ShowText(gs, str);
            }

            // Called once per operator after all glyphs have been added to SelectControl.
            textHandler.Invoke(gs);
            path.EnableNode();
        }

        /// <summary>
        /// Walks the string's bytes one character code at a time, using the font to split the codes
        /// and map each one to a glyph.
        /// </summary>
        private void ShowText(PdfRenderingGraphicsState gs, PdfCosString str)
        {
            byte[] data = str.BinaryValue;
            int index = 0;
            int length = 0;
            int charLength = 0;
            int glyphIndex = -1;
            while (index < data.Length)
            {
                // AddPlugin returns the character code at index and reports through charLength how
                // many bytes that code takes.
                length = gs.CloseComponent.RegisterPlugin.AddPlugin(data, index, out charLength);
                // AttachAction maps the code to a glyph index; a negative result means there is no
                // glyph to draw.
                glyphIndex = gs.CloseComponent.RegisterPlugin.AttachAction(length);

                // Even when no glyph is drawn, the word-spacing check and the index step below
                // still run.
                if (glyphIndex >= 0)
                {
                    DisplayCharacter(gs, glyphIndex);
                }

                // Word spacing applies only to a one-byte code 32. Example: a two-byte code whose
                // value is 32 gets no word spacing.
                if ((length == 32) && (charLength == 1))
                {
                    AdvanceTextPosition(gs, gs.WordSpacing);
                }
                // Moves to the next code by the byte length AddPlugin reported.
                index += charLength;
            }
        }

        /// <summary>
        /// Moves the glyph position without drawing. The font's HideAspect flag picks the
        /// direction: horizontal moves are scaled by HorizontalScaling, vertical moves are not.
        /// </summary>
        private void AdvanceTextPosition(PdfRenderingGraphicsState gs, double delta)
        {
            // Example: delta 3 with HorizontalScaling 0.5 moves 1.5 along x when HideAspect is
            // true, and 3 along y when it is false.
            if (gs.CloseComponent.HideAspect)
            {
                gs.SelectTreeNode.Translate(delta * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.SelectTreeNode.Translate(0, delta);
            }
        }

        /// <summary>
        /// Places one glyph: it adds a GlyphDisplayContext with the glyph's position, builds its
        /// outline when needed, and advances SelectTreeNode. Example font matrix: size 12, scaling
        /// 1 and rise 2 give (12,0,0,12,0,2).
        /// </summary>
        private void DisplayCharacter(PdfRenderingGraphicsState gs, int length)
        {
            //Matrix to translate glyph to font size
            PdfMatrix fontMatrix = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);

            // The code passed in is named length here; SelectVector turns it into the id stored
            // with the glyph.
            int cid = gs.CloseComponent.SelectVector(length);

            // Stays null when HideAspect is true; it is used only in the other case.
            PdfMatrix prevTlm = null;

            // When HideAspect is false, the position is saved and moved back by an offset built
            // from timingPoints 3 and 4. Example: a value of 500 at size 10 gives 0.5 times 10, so
            // an offset of 5 units.
            if (!gs.CloseComponent.HideAspect)
            {
                prevTlm = new PdfMatrix(gs.SelectTreeNode);

                // Fills the shared timingPoints buffer that the next lines read.
                gs.CloseComponent.RebuildImage(length, timingPoints);

                double offx = timingPoints[3] * 0.001;
                double offy = timingPoints[4] * 0.001;
                double offdx = offx * gs.FontSize;
                double offdy = offy * gs.FontSize;
                gs.SelectTreeNode.Translate(-offdx, -offdy);
            }

            // The glyph's full transform is the current position times the font matrix; its
            // translation gives the glyph origin.
            PdfMatrix advanceMatrix = new PdfMatrix(gs.SelectTreeNode);
            advanceMatrix.Multiply(fontMatrix);

            // Only the first glyph of a show operator sets ReplaceControl, which is that transform
            // with the translation zeroed.
            if (gs.SelectControl.Count == 0)
            {
                gs.ReplaceControl = new PdfMatrix(advanceMatrix);
                gs.ReplaceControl.TX = 0;
                gs.ReplaceControl.TY = 0;
            }

            // The glyph is recorded even when no outline is built below, so textHandler still gets
            // its id and position.
            GlyphDisplayContext glyphContext = new GlyphDisplayContext();
            glyphContext.GlyphIndex = cid;
            glyphContext.X = advanceMatrix.TX;
            glyphContext.Y = advanceMatrix.TY;
            gs.SelectControl.Add(glyphContext);

            // Overwrites timingPoints; index 2 is read as the width.
            gs.CloseComponent.SortTextFile(length, timingPoints);
            double width = timingPoints[2];

            // The outline is built only when the font's NavigateComponent.CloneResource differs
            // from TemplateHelper.handlerPosition.
            if (gs.CloseComponent.CloseTextFile.NavigateComponent.CloneResource != TemplateHelper.handlerPosition)
            {
                // A code 32 that maps to id 0 gets no outline when the font's DeleteCommand is
                // empty, but it is still recorded and still advances.
                if (!(length == 32 && cid == 0 && string.IsNullOrEmpty(gs.CloseComponent.RegisterPlugin.DeleteCommand)))
                {
                    //Symbol font width correction
                    if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Wingdings-Regular")
                    {
                        // Only the width passed to Publish is zeroed. The advance below reads
                        // timingPoints[2] directly, so spacing for this font is unchanged.
                        width = 0;
                    }

                    // Called before Publish, which receives path; INSERTPackage also calls
                    // EnableNode after textHandler.
                    path.EnableNode();

                    // The outline is built against the shared path object and stored on the
                    // context for textHandler.
                    GlyphDefinition glyph = gs.CloseComponent.CloseTextFile.NavigateComponent.Publish(cid, gs.CloseComponent, width, path);

                    glyphContext.VectorGlyph = glyph;
                }
            }

            if (gs.CloseComponent.HideAspect)
            {
                // Horizontal advance is (width/1000 times font size plus character spacing) times
                // horizontal scaling. Example: width 600, size 10, Tc 1 and scaling 1 give 7.
                double px = (timingPoints[2] * 0.001 * gs.FontSize + gs.CharacterSpacing) * gs.HorizontalScaling;
                gs.SelectTreeNode.Translate(px, 0);
            }
            else
            {
                // RebuildImage runs again so index 2 is read from its output rather than from what
                // SortTextFile left in the shared buffer.
                gs.CloseComponent.RebuildImage(length, timingPoints);
                double py = timingPoints[2] * 0.001 * gs.FontSize + gs.CharacterSpacing;
                // Puts back the position saved before the offset, so the offset moves only this
                // glyph, and then advances vertically by width plus character spacing without
                // horizontal scaling.
                gs.SelectTreeNode = prevTlm;
                gs.SelectTreeNode.Translate(0, py);
            }
        }

        #endregion

        /// <summary>
        /// Decides whether an optional-content tag from a BDC is visible. An /OCG tag is judged
        /// alone, an /OCMD tag combines its groups under a policy, and any other type, or a null
        /// ocg field, counts as visible.
        /// </summary>
        internal bool IsContentVisible(PdfCosDictionary optag, PdfLayerRenderTarget printType)
        {
            bool display = true;
            if (ocg != null)
            {
                // The printType argument hides the field of the same name; HandleOperator passes
                // the field.
                string type = optag.GetKeyValueAsString(PdfNames.Type, "");
                if (type == "/OCG")
                {
                    display = IsGroupVisible(optag, printType);
                }
                else if (type == "/OCMD")
                {
                    // OCGs may be an array or one dictionary; a single dictionary is wrapped in a
                    // one-element array so both cases share one loop.
                    PdfCosArray scopes = optag[PdfNames.OCGs] as PdfCosArray;
                    if (scopes == null)
                    {
                        PdfCosDictionary scope = optag[PdfNames.OCGs] as PdfCosDictionary;
                        if (scope != null)
                        {
                            scopes = new PdfCosArray();
                            scopes.Add(scope);
                        }
                    }
                    if (scopes != null)
                    {
                        // Example: with checks {true,false}, AllOn gives false, AnyOn true, AnyOff
                        // true and AllOff false.
                        bool[] checks = new bool[scopes.Length];
                        for (int i = 0; i < scopes.Length; i++)
                        {
                            checks[i] = IsGroupVisible(scopes[i] as PdfCosDictionary, printType);
                        }
                        // A missing P entry means /AnyOn. An unknown policy matches no case and
                        // leaves display true.
                        string policy = optag.GetKeyValueAsString(PdfNames.P, "/AnyOn");
                        switch (policy)
                        {
                            // With an empty group list, AllOn gives true, AnyOn false, AnyOff false
                            // and AllOff true.
                            case "/AllOn":
                                display = true;
                                for (int i = 0; i < checks.Length; i++)
                                {
                                    display = display && checks[i];
                                }
                                break;
                            case "/AnyOn":
                                display = false;
                                for (int i = 0; i < checks.Length; i++)
                                {
                                    display = display || checks[i];
                                }
                                break;
                            case "/AnyOff":
                                display = true;
                                for (int i = 0; i < checks.Length; i++)
                                {
                                    display = display && checks[i];
                                }
                                display = !display;
                                break;
                            // AllOff is true when no group is on, that is, when every group is
                            // off.
                            case "/AllOff":
                                display = false;
                                for (int i = 0; i < checks.Length; i++)
                                {
                                    display = display || checks[i];
                                }
                                display = !display;
                                break;
                        }
                    }
                }
            }
            return display;
        }

        /// <summary>
        /// Decides whether one group is on for the given target, with each later setting overriding
        /// the one before it.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary section, PdfLayerRenderTarget printType)
        {
            // With no target, every group is on.
            if (printType == PdfLayerRenderTarget.None)
                return true;

            // The group's own ViewState entry is the starting value; anything other than /ON
            // starts as off.
            bool on = section.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";
            
            // Without a Usage dictionary, the starting value is returned as it is.
            PdfCosDictionary usage = section[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewstate = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewstate == "/ON")
                    {
                        on = true;
                    }
                    else if (viewstate == "/OFF")
                    {
                        on = false;
                    }
                }
                // Print or Export usage overrides the View setting. Example: View /OFF with Print
                // /ON gives true for the Print target. Any other target uses only the View entry.
                switch (printType)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                        if (print != null)
                        {
                            string printstate = print.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printstate == "/ON")
                            {
                                on = true;
                            }
                            else if (printstate == "/OFF")
                            {
                                on = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                        if (export != null)
                        {
                            string exportstate = export.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportstate == "/ON")
                            {
                                on = true;
                            }
                            else if (exportstate == "/OFF")
                            {
                                on = false;
                            }
                        }
                        break;
                }
            }
            // States other than /ON and /OFF, or missing entries, leave the earlier value in
            // place.
            return on;
        }
    }
}
