/*
 * Runs the operators of a PDF page content stream for rendering, one HandleOperator call per
 * operator delivered by the PdfContentParser base. HandleOperator keeps several pieces of state: a
 * stack of graphics states with a pool of reusable ones, a current path and a pending clip, and a
 * stack of optional-content visibility flags. Finished paths, clips, images, shadings, forms and
 * text are handed to the Invoke members of the internal receiver fields, each together with the
 * top PdfRenderingGraphicsState. Text goes through LoadFont, which caches fonts per instance by
 * resource name and across instances by object number, and through ShowText, ShowString and
 * ShowGlyph, which decode character codes and advance the FindComponent matrix glyph by glyph.
 * Errors are either thrown or appended to the caller's errors list, depending on the AddTextFile
 * mode. The constructors assign none of the receiver fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace MivaFen.Render.Uwp
{
     internal partial class PluginStack : PdfContentParser
    {
        /// <summary>
        /// Page number stamped on every PdfRenderingError this instance records.
        /// </summary>
        private int pageNumber;
        /// <summary>
        /// Pool of states popped by Q. CreateGraphicsState takes from it before allocating, so
        /// repeated q/Q pairs reuse the same objects after the first pair.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> unusedStates;
        /// <summary>
        /// The list object comes from the constructor caller and is appended to directly, so the
        /// caller sees every error recorded here.
        /// </summary>
        private List<PdfRenderingError> errors;
        private bool parserFlag;
        private int nestingLevel;
        /// <summary>
        /// When null, ConnectPlugin reports every layer as visible.
        /// </summary>
        private PdfCosDictionary optionalContent;
        /// <summary>
        /// When this is View, BDC, BMC and EMC are not tracked and isVisible stays true. Any other
        /// target evaluates /OC properties.
        /// </summary>
        private PdfLayerRenderTarget layerRenderTarget;
        /// <summary>
        /// Holds one entry per open BDC or BMC while layerRenderTarget is not View. The top entry
        /// is the visibility in force inside the innermost open marked-content section.
        /// </summary>
        private Stack<bool> visibilityStates;
        /// <summary>
        /// Gates the painting, shading, XObject, inline image and text-showing operators.
        /// State-changing operators such as q, cm, Tf or color settings run whether or not this is
        /// true.
        /// </summary>
        private bool isVisible;
        private string uid;
        /// <summary>
        /// Scratch buffer of 64 doubles handed to OpenView and UpdateVector in ShowGlyph. ShowGlyph
        /// reads indices 2, 3 and 4 from it after those calls.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// Path built up by m, l, re, c, v, y and h. Painting operators pass it to a receiver, and
        /// ClearPath empties it afterwards.
        /// </summary>
        private ExtensibleGraphicPath path;
        /// <summary>
        /// Pending clip set by W or W*. It is applied through lineDisposed.Invoke by the next
        /// painting or n operator, after the painting, and Q drops it.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        /// <summary>
        /// Fill mode recorded by W or W* and passed along with clipPath whenever the clip is
        /// applied.
        /// </summary>
        private PdfFillMode clipFillMode;
        /// <summary>
        /// Copied from the previous state's ClipDepth by the nested constructor and exposed through
        /// DeleteNode.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Incremented at each BT and stored into ExtractAddin, so each text object gets a distinct
        /// number. The nested constructor continues counting from the parent state's ExtractAddin.
        /// </summary>
        private int textObjectCount;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage; exposed as
        /// AllocateOutline.
        /// </summary>
        protected PdfImageDecoderContext messagePosition;
        /// <summary>
        /// Read through AddTextFile in HandleOperator and directly in LoadFont. Both constructors
        /// set it to IgnorePageContentErrors.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Passed to QueueResolver.RegisterToolbox and DisableSelection when LoadFont builds a
        /// font. The Type3 path through PrintProject does not receive it.
        /// </summary>
        internal PdfFontSubstitution valuesCollection;
        /// <summary>
        /// Receivers called by HandleOperator: cancelCache gets paths for S and s, fontInitialized
        /// for F, f and f*, generatorHeader for B, B*, b and b*, and lineDisposed gets clips.
        /// generatorEnabled and colorHandle get the top state after q and Q, addressCount gets sh
        /// shadings, handlerCount and childData get images, and windowEnabled gets form XObjects.
        /// childFont and previousVersion are called from gs, activeWrapper gets tiling patterns,
        /// and rootFont gets the state after text is shown.
        /// </summary>
        internal CommandSite cancelCache;
        internal MemoryTable fontInitialized;
        internal ViewType generatorHeader;
        internal OutlineList lineDisposed;
        internal QueueSettings generatorEnabled;
        internal ActionSettings colorHandle;
        internal PageSettings addressCount;
        internal NodeStream childFont;
        internal NetworkLoader previousVersion;
        internal GroupQueue handlerCount;
        internal GroupQueue childData;
        internal ServerDictionary windowEnabled;
        internal PackageQueue activeWrapper;
        internal StubAttribute rootFont;
        private Dictionary<string, PdfColorSpace> colorSpaceCache;
        /// <summary>
        /// Per-instance font cache filled by LoadFont, keyed by "F:" plus the font resource name.
        /// </summary>
        private Dictionary<string, object> fontCache;
        /// <summary>
        /// Font cache keyed by the font dictionary's original object number. The constructor stores
        /// the caller's dictionary object itself, so every parser built with the same dictionary
        /// shares these entries.
        /// </summary>
        private Dictionary<long, object> sharedFontCache;

       //***********************************************************************
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operands are checked before dispatch; an invalid operator is never executed.
            // Depending on the mode, it either throws without recording, records and then throws,
            // or records and returns.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                var errorMessage = string.Format("Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}",
                                                 op, doubleOperands[0], objectOperands.Count);

                // ThrowException and ThrowExceptionForAnyErrors throw before anything is added to
                // errors.
                if (AddTextFile == PdfRenderingErrorHandling.ThrowException || AddTextFile == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw new PdfInvalidPageContentException(errorMessage);

                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
                errors.Add(error);

                // IgnorePageContentErrors and IgnoreAllErrors record the error and then throw. The
                // two AndContinue modes only record and return.
                if (AddTextFile == PdfRenderingErrorHandling.IgnorePageContentErrors || AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                    throw new PdfInvalidPageContentException(error.Message);

                return;
            }

            // Marked-content visibility is handled in this first chain. The main dispatch below
            // has no BDC, BMC or EMC branch, so these operators change only visibilityStates and
            // isVisible.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (layerRenderTarget != PdfLayerRenderTarget.View)
                {
                    // Any of the following leaves proceedExecution true, so the new section
                    // inherits the enclosing visibility: a tag other than /OC, a property operand
                    // that is not a name, an unknown property resource, or fewer than two
                    // operands.
                    bool proceedExecution = true;

                    if (objectOperands.Count > 1)
                    {
                        var name = objectOperands[0] as PdfCosName;
                        if (name != null)
                        {
                            if (name.Value == "/OC")
                            {
                                var propertyName = objectOperands[1] as PdfCosName;
                                if (propertyName != null)
                                {
                                    // The property name is resolved in the current container's
                                    // property resources. ConnectPlugin accepts either an OCG or
                                    // an OCMD dictionary.
                                    var layersDictionary = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                    if (layersDictionary != null)
                                    {
                                        proceedExecution = ConnectPlugin(layersDictionary, layerRenderTarget);
                                    }
                                }
                            }
                        }
                    }

                    // Combining with isVisible keeps content inside a hidden section hidden. For
                    // example, an outer BDC whose layer is off pushes false. A nested BDC whose
                    // layer is on then pushes true && false, which is false, so both sections stay
                    // hidden until their EMCs.
                    visibilityStates.Push(proceedExecution && isVisible);
                    isVisible = proceedExecution && isVisible;
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (layerRenderTarget != PdfLayerRenderTarget.View)
                {
                    // BMC has no layer, so it repeats the current top, or true when no section is
                    // open. This keeps one stack entry per section for EMC to pop, and isVisible
                    // is left as it is.
                    bool proceedExecution = visibilityStates.Count > 0 ? visibilityStates.Peek() : true;
                    visibilityStates.Push(proceedExecution);
                }
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                if (layerRenderTarget != PdfLayerRenderTarget.View)
                {
                    // An EMC with no open section pops nothing.
                    if (visibilityStates.Count > 0)
                    {
                        visibilityStates.Pop();
                    }

                    // Visibility is restored from the new top. An empty stack means no section is
                    // open, so content becomes visible again.
                    isVisible = visibilityStates.Count > 0 ? visibilityStates.Peek() : true;
                }
            }

            // q pushes a copy of the current top made by CreateGraphicsState, which reuses a
            // pooled object when one is available.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.GraphicsStateStore)
            {
                var state = graphicsState.Peek();
                graphicsState.Push(CreateGraphicsState(state as PdfRenderingGraphicsState));
                // generatorEnabled receives the new top only after it has been pushed.
                generatorEnabled.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // A pending clip from W or W* is dropped, not applied, when a state is restored.
                clipPath = null;
                // The bottom state is never popped. A Q with only one state on the stack is
                // reported as too many restores and leaves the stack unchanged.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState inactiveState = graphicsState.Peek();
                    graphicsState.Pop();
                    // The popped object goes to the pool. Any reference still held to it will see
                    // its values overwritten when a later q reuses it.
                    unusedStates.Push(inactiveState as PdfRenderingGraphicsState);
                    inactiveState = graphicsState.Peek();
                    // colorHandle is called with the state that is on top after the pop.
                    colorHandle.Invoke(inactiveState as PdfRenderingGraphicsState);
                }
                else
                {
                    // Same mode handling as the invalid-operator case: the two Throw modes throw,
                    // the two non-continue Ignore modes record and then throw, and the AndContinue
                    // modes only record.
                    if (AddTextFile == PdfRenderingErrorHandling.ThrowException || AddTextFile == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");

                    var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
                    errors.Add(error);
                    if (AddTextFile == PdfRenderingErrorHandling.IgnorePageContentErrors || AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                        throw new PdfInvalidPageContentException(error.Message);
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // gs merges an ExtGState resource into the current top state in place.
                var resourceName = objectOperands[0] as PdfCosName;
                ApplyGraphicsStateResource(resourceName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                var colorSpace = objectOperands[0] as PdfCosName;
                // CS passes its name operand to AttachVector and cs passes it to CloseDirectory.
                // RG, K and G likewise call AttachVector, and rg, k and g call CloseDirectory.
                AttachVector(colorSpace);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                var colorSpace = objectOperands[0] as PdfCosName;
                CloseDirectory(colorSpace);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                PdfGraphicsState state = graphicsState.Peek();
                // The array length comes from the current stroke color space, and values are
                // copied from index 1 of doubleOperands onward. For example, with a
                // three-component space, SC operands 0.1 0.2 0.3 become {0.1, 0.2, 0.3}.
                double[] colors = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.StrokeColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                PdfGraphicsState state = graphicsState.Peek();

                // SCN does nothing at all while no stroke color space is set.
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.StrokeColorSpaceID = objectOperands[0].ToString();
                        var patternCosDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternCosDictionary != null)
                        {
                            // PatternType defaults to 0 when absent, which matches neither branch.
                            // The pattern is then ignored except for the ID recorded above.
                            var patternType = (int)patternCosDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                // For PaintType 2, an uncolored tiling pattern, the color comes
                                // from the operands. Four values are copied whatever the
                                // underlying space is. PaintType defaults to 1 when absent, so
                                // such patterns take no operand color.
                                if ((int)patternCosDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    var colors = new double[4];
                                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                    state.StrokeColor = colors;
                                }
                                // The final argument true marks the stroking side; the scn branch
                                // passes false to the same receiver.
                                activeWrapper.Invoke(patternCosDictionary, state as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, patternCosDictionary);
                            }
                        }
                    }
                    else
                    {
                        // A non-pattern stroke space takes as many operands as it has components.
                        double[] colors = new double[state.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                        state.StrokeColor = colors;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                // Fill-side counterpart of SC: the component count comes from FillColorSpace.
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.FillColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // scn mirrors SCN on the fill side. The pattern name goes into FillColorSpaceID,
                // tiling patterns go to activeWrapper with false, and shading patterns become
                // FillPattern.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.FillColorSpace != null)
                {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.FillColorSpaceID = objectOperands[0].ToString();
                        var patternCosDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternCosDictionary != null)
                        {
                            var patternType = (int)patternCosDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                if ((int)patternCosDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    var colors = new double[4];
                                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                    state.FillColor = colors;
                                }
                                activeWrapper.Invoke(patternCosDictionary, state as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, patternCosDictionary);
                            }
                        }
                    }
                    else
                    {
                        double[] colors = new double[state.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                        state.FillColor = colors;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // Order matters here: StrokeColorSpace and its component count are read only after
                // AttachVector has been called with DeviceRGB.
                AttachVector(PdfNames.DeviceRGB);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.StrokeColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Same ordering on the fill side: CloseDirectory with DeviceRGB runs before
                // FillColorSpace is read.
                CloseDirectory(PdfNames.DeviceRGB);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.FillColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                // As RG, but AttachVector is called with DeviceCMYK before the component count is
                // read.
                AttachVector(PdfNames.DeviceCMYK);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.StrokeColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                // As rg, with DeviceCMYK passed to CloseDirectory first.
                CloseDirectory(PdfNames.DeviceCMYK);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.FillColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                // As RG, with DeviceGray passed to AttachVector first.
                AttachVector(PdfNames.DeviceGray);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.StrokeColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                // As rg, with DeviceGray passed to CloseDirectory first.
                CloseDirectory(PdfNames.DeviceGray);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colors = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                state.FillColor = colors;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // The six cm operands are read from indices 1 to 6 and combined into the top
                // state's CTM in place. Only Q, by returning to an earlier state, undoes the
                // change.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // m passes the point to OrderToolbox, and l below passes its point to HideQueue.
                path.OrderToolbox(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                path.HideQueue(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // re becomes a move, three lines and a close. For example, re 10 20 100 50 moves
                // to (10,20), draws lines to (110,20), (110,70) and (10,70), and then closes the
                // subpath.
                var x = doubleOperands[1];
                var y = doubleOperands[2];
                var width = doubleOperands[3];
                var height = doubleOperands[4];

                path.OrderToolbox(x, y);
                path.HideQueue(x + width, y);
                path.HideQueue(x + width, y + height);
                path.HideQueue(x, y + height);

                path.JoinIcon();
                // After closing, AddEditor is called with the rectangle's origin (x, y).
                path.AddEditor(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes two control points and an end point, six numbers, to ClearCommand. v
                // and y below each pass four numbers.
                path.ClearCommand(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                path.ConnectPath(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                path.DisposeCommand(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                // JoinIcon is the close step used by h, re, s, b and b*.
                path.JoinIcon();
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip, which is how a W n pair
                // installs a clip.
                if (clipPath != null)
                {
                    lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                    clipPath = null;
                }
                // ClearPath would also apply clipPath, but clipPath was just set to null, so the
                // clip is applied only once.
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // The line width is stored as given; j and J below cast their number to the enum
                // without any range check.
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // d takes the phase from the numeric operand and the dash array from the first
                // object operand, converted by ContextAttribute.RegisterToolbox.
                var state = graphicsState.Peek();
                state.DashPhase = doubleOperands[1];
                state.DashPattern = ContextAttribute.RegisterToolbox(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Painting happens only when visible. Any pending clip is applied after the paint
                // call, matching the PDF rule that W takes effect after the painting operator that
                // ends the path.
                if (isVisible)
                {
                    cancelCache.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                // ClearPath runs even when hidden, so a clip set by W before a hidden S is still
                // applied here.
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                if (isVisible)
                {
                    // s closes the subpath before passing it to cancelCache. When hidden, the path
                    // is cleared without being closed.
                    path.JoinIcon();
                    cancelCache.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.F || op == PdfContentStreamOperatorType.f)
            {
                if (isVisible)
                {
                    // F and f pass PdfFillMode.FillAndEvenOdd to fontInitialized, while f* below
                    // passes PdfFillMode.Fill.
                    fontInitialized.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillAndEvenOdd, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.f_ASTERISK) 
            {
                if (isVisible)
                {
                    fontInitialized.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Fill, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (isVisible)
                {
                    // generatorHeader receives paths for B, B*, b and b*, with the same fill-mode
                    // values as the f family: FillAndEvenOdd for B and b, Fill for the asterisk
                    // forms.
                    generatorHeader.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillAndEvenOdd, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.B_ASTERISK)
            {
                if (isVisible)
                {
                    generatorHeader.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Fill, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                if (isVisible)
                {
                    // b and b* close the subpath first, as s does.
                    path.JoinIcon();
                    generatorHeader.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillAndEvenOdd, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.b_ASTERISK)
            {
                if (isVisible)
                {
                    path.JoinIcon();
                    generatorHeader.Invoke(path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Fill, false);
                    if (clipPath != null)
                    {
                        lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }
                ClearPath();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A two-point path whose operator at OperatorsStart is 0 is not taken as a clip,
                // and any earlier clipPath is kept.
                if (path.PointsCount == 2)
                {
                    if (path.Operators[path.OperatorsStart] == 0)
                        return;
                }
                // clipPath refers to the same object as path. The clip is applied by the next
                // painting or n operator, before ClearPath empties path.
                clipPath = path;
                // W records FillAndEvenOdd and W* records Fill, the same pairing as f and f*.
                clipFillMode = PdfFillMode.FillAndEvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.W_ASTERISK)
            {
                if (path.PointsCount == 2)
                {
                    if (path.Operators[path.OperatorsStart] == 0)
                        return;
                }
                clipPath = path;
                clipFillMode = PdfFillMode.Fill;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                if (isVisible)
                {
                    // A shading resource normally has no PatternType key, so CreateShading gives
                    // it an identity Matrix and a copy of the current CTM before addressCount
                    // receives it.
                    var shadingName = objectOperands[0] as PdfCosName;
                    var shading = CreateShading(graphicsState.Peek(), shadingName);
                    addressCount.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Do resolves the name among the container's XObject resources. Everything here,
                // including error reporting, is skipped while hidden.
                if (isVisible)
                {
                    var resourceName = objectOperands[0] as PdfCosName;
                    var xObject = (context as PdfContentStreamContainer).GetXObjectResource(resourceName);
                    if (xObject != null)
                    {
                        var xObjectStream = xObject as PdfCosStream;
                        // A non-stream XObject is reported. In modes that do not throw, nothing is
                        // drawn because the stream branch is skipped.
                        if (xObjectStream == null)
                        {
                            switch (AddTextFile)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("XObject " + resourceName.Value + " is not a stream object");
                                default:
                                    var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, "XObject " + resourceName.Value + " is not a stream object");
                                    errors.Add(error);
                                    if (AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        throw new PdfInvalidDataException(error.Message);
                                    break;
                            }
                        }
                        else
                        {
                            // Absent or empty stream data is reported, but unless the mode throws,
                            // processing goes on to the Subtype check and decoding is still
                            // attempted.
                            if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
                            {
                                switch (AddTextFile)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException("Missing data for XObject " + resourceName.Value);
                                    default:

                                        var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Missing data for XObject " + resourceName.Value);
                                        errors.Add(error);
                                        if (AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(error.Message);

                                        break;
                                }
                            }

                            // Subtypes other than /Image and /Form, or an absent Subtype, are
                            // passed over without an error.
                            var subType = xObjectStream[PdfNames.Subtype] as PdfCosName;
                            if (subType != null)
                            {
                                if (subType.Value == "/Image")
                                {
                                    // Image XObjects are decoded with messagePosition. A result
                                    // with an ImageStream is drawn and returns at once, so the
                                    // decode error below is not reported.
                                    var imageCache = PdfImageDecoder.Decode(xObjectStream, true, true, false, messagePosition);
                                    if (imageCache != null)
                                    {
                                        if (imageCache.ImageStream != null)
                                        {
                                            // Image masks go to childData with the surface flag
                                            // true; other images go to handlerCount with false.
                                            if (imageCache.IsImageMask)
                                                childData.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(imageCache, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                            else
                                                handlerCount.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(imageCache, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                            return;
                                        }
                                    }

                                    // Reached only when decoding returned null or gave no
                                    // ImageStream.
                                    switch (AddTextFile)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            throw new PdfInvalidDataException("Data for XObject " + resourceName.Value + " could not be decoded");
                                        default:

                                                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Data for XObject " + resourceName.Value + " could not be decoded");
                                                errors.Add(error);
                                                if (AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                    throw new PdfInvalidDataException(error.Message);

                                            break;
                                    }
                                }
                                else if (subType.Value == "/Form")
                                {
                                    (xObjectStream as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                                    // The form stream's Parent entry points at the current
                                    // container only while windowEnabled.Invoke runs and is reset
                                    // to null afterwards. The last argument is false.
                                    windowEnabled.Invoke(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                    (xObjectStream as PdfCosDictionary)[PdfNames.Parent] = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An XObject name with no matching resource is reported as MissingObject,
                        // with the same mode handling as the other XObject errors.
                        switch (AddTextFile)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("XObject " + resourceName.Value + " could not be found");
                            default:

                                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, "XObject " + resourceName.Value + " could not be found");
                                errors.Add(error);
                                if (AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(error.Message);

                                break;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // HandleInlineImage runs before the visibility test, so it also runs for hidden
                // content. Only drawing and error reporting depend on isVisible.
                var imageCache = HandleInlineImage(context as PdfContentStreamContainer, null, true, messagePosition);
                if (isVisible)
                {
                    if (imageCache != null)
                    {
                        if (imageCache.ImageStream != null)
                        {
                            // Inline images are routed like image XObjects: masks to childData
                            // with true, others to handlerCount with false, then return.
                            if (imageCache.IsImageMask)
                                childData.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(imageCache, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            else
                                handlerCount.Invoke(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(imageCache, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            return;
                        }
                    }

                    // Reached only when the inline image gave null or no ImageStream.
                    switch (AddTextFile)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException("Data for inline image could not be decoded");
                        default:

                                var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
                                errors.Add(error);
                                if (AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(error.Message);

                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // BT numbers the text object, resets Tm and Tlm to identity, and gives
                // FindComponent its own identity matrix. FindComponent is the matrix ShowGlyph
                // reads and advances for each glyph.
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                textObjectCount++;
                state.ExtractAddin = textObjectCount;
                state.Tm = new PdfMatrix();
                state.Tlm = state.Tm;
                state.FindComponent = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                // At ET, any SplitStub on the state goes to lineDisposed with FillAndEvenOdd and
                // true, then is cleared. Path clips pass false in that position.
                if (state.SplitStub != null)
                {
                    lineDisposed.Invoke(state.SplitStub, state, PdfFillMode.FillAndEvenOdd, true);
                    state.SplitStub = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm sets both the text and line matrices from six operands. FindComponent gets
                // its own copy, so per-glyph advances do not move Tlm.
                PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                state.Tm = textMatrix;
                state.Tlm = textMatrix;
                state.FindComponent = new PdfMatrix(textMatrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                // The mode number is cast to PdfTextRenderingMode as is.
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is a percentage and is stored as a factor: Tz 50 gives 0.5, and Tz 100 gives
                // 1.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.Ts)
            {
                // Ts, Tc, Tw and TL below store their operand directly on the top state.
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
                // Td moves the line matrix by (tx, ty) and copies it into Tm and FindComponent, so
                // the next glyph starts at the beginning of the new line.
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.FindComponent = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                // TD also sets the leading to minus ty. For example, TD 0 -14 sets TextLeading to
                // 14, so a later T* moves down by 14 again.
                state.TextLeading = -doubleOperands[2];
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.FindComponent = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.T_ASTERISK)
            {
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                // T* moves the line matrix by (0, -TextLeading); with leading 14 that is (0, -14).
                // Tm and FindComponent are then refreshed from it.
                state.Tlm.Translate(0, -state.TextLeading);
                state.Tm = new PdfMatrix(state.Tlm);
                state.FindComponent = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // The font is resolved before the size is stored. LoadFont replaces a font
                // resource it cannot find with a Helvetica dictionary.
                var resourceName = objectOperands[0] as PdfCosName;
                var fontSize = doubleOperands[1];
                var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                state.PrintActivator = LoadFont(state, resourceName);
                state.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                if (isVisible)
                {
                    // Tj and TJ both go through ShowText, which tells a string from an array by
                    // the operand's type.
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.APOSTROPHE)
            {
                if (isVisible)
                {
                    // The ' operator acts as T* followed by Tj; the whole operator, line move
                    // included, runs only while visible.
                    var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.FindComponent = new PdfMatrix(state.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.QUOTE)
            {
                if (isVisible)
                {
                    var state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // The " operator takes word spacing from index 1 and character spacing from
                    // index 2, then moves to the next line and shows objectOperands[0]. All of
                    // this runs only while visible.
                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.FindComponent = new PdfMatrix(state.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                var errorMessage = "Invalid token in page content stream";

                // Here ThrowException throws as well, while IgnorePageContentErrors and
                // IgnoreAllErrors record and then throw, and the AndContinue modes only record.
                // Any mode not listed does nothing.
                switch (AddTextFile)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
                        errors.Add(error);
                        if (AddTextFile == PdfRenderingErrorHandling.IgnoreAllErrors || AddTextFile == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            throw new PdfInvalidPageContentException(errorMessage);

                        break;
                }
            }
        }
        //*****************************************************************************
        internal PluginStack(Dictionary<long, object> objectFontCache,
                                    int pageNumber,
                                    List<PdfRenderingError> errors,
                                    byte[] operatorCache,
                                    ExtensibleGraphicPath currentPath,
                                    PdfLayerRenderTarget layerRenderTarget,
                                    PdfCosDictionary optionalContent,
                                    bool parserFlag,
                                    int nestingLevel
                                    )
            :
            base(null, operatorCache)
        {
            uid = Guid.NewGuid().ToString();

            // The state pushed by the base constructor is replaced with a fresh
            // PdfRenderingGraphicsState, so the as-casts to PdfRenderingGraphicsState in
            // HandleOperator yield a non-null state.
            var graphicsState = this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A path passed in is reused after AttachDeployment is called on it; otherwise a new
            // empty path is created.
            if (currentPath == null)
                path = new ExtensibleGraphicPath();
            else
            {
                path = currentPath;
                path.AttachDeployment();
            }

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            // The caller's dictionary object is stored by reference, so fonts cached here are
            // visible to other parsers given the same dictionary.
            sharedFontCache = objectFontCache;
            glyphMetrics = new double[64];

            clipDepth = 0;
            textObjectCount = 0;

            // Error handling starts as IgnorePageContentErrors; callers can change it through
            // AddTextFile.
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageNumber = pageNumber;
            this.errors = errors;
            this.optionalContent = optionalContent;
            this.layerRenderTarget = layerRenderTarget;

            // A new parser starts with no open marked-content sections and visible content,
            // whatever the state of the parser that created it.
            this.visibilityStates = new Stack<bool>();

            this.parserFlag = parserFlag;

            this.isVisible = true;

            this.unusedStates = new Stack<PdfRenderingGraphicsState>();
            this.nestingLevel = nestingLevel;
        }

        //*****************************************************************************
        internal PluginStack(PdfRenderingGraphicsState previousGraphicsState,
                                    Dictionary<long, object> objectFontCache,
                                    int pageNumber,
                                    List<PdfRenderingError> errors,
                                    byte[] operatorCache,
                                    ExtensibleGraphicPath currentPath,
                                    PdfLayerRenderTarget layerRenderTarget,
                                    PdfCosDictionary optionalContent,
                                    bool parserFlag,
                                    int nestingLevel
                                    )
            :
            base(null, previousGraphicsState, operatorCache)
        {
            // unusedStates is created first because CreateGraphicsState, called a few lines below,
            // reads it.
            this.unusedStates = new Stack<PdfRenderingGraphicsState>();
            uid = Guid.NewGuid().ToString();

            // The base constructor's state is replaced by a state from CreateGraphicsState that is
            // updated from previousGraphicsState. It is a separate object from
            // previousGraphicsState.
            graphicsState.Pop();

            graphicsState.Push(CreateGraphicsState(previousGraphicsState));

            if (currentPath == null)
                path = new ExtensibleGraphicPath();
            else
            {
                path = currentPath;
                path.AttachDeployment();
            }

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            sharedFontCache = objectFontCache;
            glyphMetrics = new double[64];

            // Clip depth and the text-object counter continue from the previous state, so BT
            // numbers keep increasing across nested content.
            clipDepth = previousGraphicsState.ClipDepth;
            textObjectCount = previousGraphicsState.ExtractAddin;

            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageNumber = pageNumber;
            this.errors = errors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContent = optionalContent;

            this.visibilityStates = new Stack<bool>();

            this.parserFlag = parserFlag;

            this.isVisible = true;

            this.nestingLevel = nestingLevel;
        }

        /// <summary>
        /// DeleteNode reads and writes clipDepth.
        /// </summary>
        internal int DeleteNode { get { return clipDepth; } set { clipDepth = value; } }

        /// <summary>
        /// ResolveStub reads and writes textObjectCount, the counter BT increments.
        /// </summary>
        internal int ResolveStub { get { return textObjectCount; } set { textObjectCount = value; } }

       
        /// <summary>
        /// AllocateOutline reads and writes the decoder context used for images.
        /// </summary>
        internal PdfImageDecoderContext AllocateOutline { get { return messagePosition; } set { messagePosition = value; } }

        
        /// <summary>
        /// AddTextFile and the errorHandling field are the same value; every error site in this
        /// class consults it.
        /// </summary>
        internal PdfRenderingErrorHandling AddTextFile { get { return errorHandling; } set { errorHandling = value; } }

        //*****************************************************************************
        private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState previousGraphicsState)
        {
            PdfRenderingGraphicsState result;
            // A pooled state is taken when available, otherwise a new one is allocated. In both
            // cases UpdateFromGraphicsState fills it from previousGraphicsState.
            if (unusedStates.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = unusedStates.Pop();
            }

            result.UpdateFromGraphicsState(previousGraphicsState);
            return result;
        }
        private void ClearPath()
        {
            // Applies any pending clip to the current top state, then calls UnregisterMenu on
            // path. Every painting operator and n ends with this call.
            if (clipPath != null)
            {
                lineDisposed.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                clipPath = null;
            }
            path.UnregisterMenu();
        }

        //*****************************************************************************

        public override void HandleEndParsing()
        {

        }

        /// <summary>
        /// Each ExtGState key is read with the current value as its default, so keys absent from
        /// the dictionary keep their values. For example, a dictionary holding only /CA 0.5 changes
        /// StrokeAlpha alone.
        /// </summary>
        private void ApplyGraphicsStateResource(PdfCosName resourceName, PdfGraphicsState graphicsState)
        {
            var graphicsStateDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
            if (graphicsStateDictionary != null)
            {
                graphicsState.LineWidth = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                // LC and LJ go through int before the enum cast, so a fractional value is
                // truncated, and 1.7 becomes 1.
                graphicsState.LineCap = (PdfLineCap)(int)graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
                graphicsState.LineJoin = (PdfLineJoin)(int)graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
                graphicsState.MiterLimit = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                graphicsState.FillAlpha = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                graphicsState.StrokeAlpha = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // An SMask dictionary builds a soft mask at the current nestingLevel, and the name
                // /None clears it. Any other SMask value, or none at all, leaves NavigatePage as
                // it was.
                var sMask = graphicsStateDictionary[PdfNames.SMask] as PdfCosDictionary;
                if (sMask != null)
                {
                    (graphicsState as PdfRenderingGraphicsState).NavigatePage = GraphicSoftMask.PrintProject(sMask, nestingLevel);
                }
                else
                {
                    var sMaskName = graphicsStateDictionary[PdfNames.SMask] as PdfCosName;
                    if (sMaskName != null)
                    {
                        if (sMaskName.Value == "/None")
                        {
                            (graphicsState as PdfRenderingGraphicsState).NavigatePage = null;
                        }
                    }
                }
                // childFont is called after the line, alpha and mask settings are applied and
                // before the blend mode is parsed.
                childFont.Invoke(graphicsState as PdfRenderingGraphicsState);


                try
                {
                    // For example, /Multiply loses its slash and is parsed case-insensitively as
                    // Multiply. /Compatible is treated as /Normal, and an absent BM gives Normal.
                    var blendMode = graphicsStateDictionary.GetKeyValueAsString(PdfNames.BM, "/Normal");
                    if (blendMode == "/Compatible")
                        blendMode = "/Normal";

                    // If parsing throws, the empty catch swallows the exception: BlendMode keeps
                    // its value, and previousVersion.Invoke is skipped because it follows the
                    // parse in the same try block.
                    graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);



                    previousVersion.Invoke(graphicsState as PdfRenderingGraphicsState);
                }
                catch { }
            }
        }
        private GraphicShading CreateShading(PdfGraphicsState graphicsState, PdfCosName shadingName)
        {
            // Looks the name up in the container's shading resources and delegates. A name with no
            // resource gives null from the other overload.
            var shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return CreateShading(graphicsState, shadingDictionary);

        }
        private GraphicShading CreateShading(PdfGraphicsState graphicsState, PdfCosDictionary shadingDictionary) //for Shading patterns
        {
            GraphicShading result = null;
            PdfMatrix matrix = null;

            if (shadingDictionary != null)
            {
                // A PatternType key marks a shading pattern dictionary: its optional Matrix is
                // read, and the shading itself is taken from its Shading entry.
                if (shadingDictionary[PdfNames.PatternType] != null) //for Shading patterns
                {
                    var matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null)
                    {
                        var m = ContextAttribute.RegisterToolbox(matrixArray);
                        // The first six numbers of the converted array form the pattern matrix.
                        matrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    // SelectBitmap may return null; in that case no matrix is set and null is
                    // returned.
                    result = GraphicShading.SelectBitmap(shadingDictionary, nestingLevel);
                }
            }

            if (result != null)
            {
                // With a pattern Matrix, both Matrix and CTM are that same matrix and the current
                // CTM is not used. Without one, Matrix is identity and CTM is a copy of the
                // current CTM.
                if (matrix != null)
                {
                    result.Matrix = matrix;
                    result.CTM = matrix;
                }
                else
                {
                    result.Matrix = new PdfMatrix();
                    result.CTM = new PdfMatrix(graphicsState.CTM);
                }
            }
            return result;
        }
        private ContextResolver LoadFont(PdfGraphicsState graphicsState, PdfCosName resourceName)
        {
            ContextResolver result = null;
            // The per-instance key is built from the resource name; for example, a resource /F1
            // gives "F:/F1".
            string cacheKey = "F:" + resourceName.Value;

            long cosObjectNumber = 0;

            var fontDictionary = (context as PdfContentStreamContainer).GetFontResource(resourceName);
            if (fontDictionary == null)
            {
                var message = "Font " + resourceName.Value + " cannot be found";

                // Only ThrowExceptionForAnyErrors throws before recording, and IgnoreAllErrors
                // records and then throws. All other modes, ThrowException included, record the
                // error and go on with a substitute font.
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, message);
                        errors.Add(error);
                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            throw new PdfInvalidPageContentException(message);

                        break;

                }

                // The substitute is a Type1 Helvetica dictionary with WinAnsiEncoding.
                // cosObjectNumber stays 0, so it is cached only under the resource name.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
            }
            else
            {
                var fontDictionaryContainer = fontDictionary as PdfCosDictionaryContainer;
                if (fontDictionaryContainer != null)
                {
                    // An object number of 0 means the shared cache is neither read nor written for
                    // this font.
                    cosObjectNumber = fontDictionaryContainer.OriginalObjectNumber;
                }
            }

            // FontDictionary is set before the cache lookup, so it is updated even when the font
            // object comes from a cache.
            graphicsState.FontDictionary = fontDictionary;

            if (fontCache.ContainsKey(cacheKey))
            {
                // A per-instance hit skips both the shared cache and font construction.
                result = fontCache[cacheKey] as ContextResolver;
            }
            else
            {

                if (cosObjectNumber != 0)
                {
                    if (sharedFontCache.ContainsKey(cosObjectNumber))
                    {
                        // A shared-cache hit returns at once without entering fontCache, so the
                        // next Tf with the same name consults the shared cache again.
                        result = sharedFontCache[cosObjectNumber] as ContextResolver;
                        return result;
                    }
                }

                var fontType = fontDictionary[PdfNames.Subtype] as PdfCosName;
                // CharProcs and DescendantFonts matter only when Subtype is absent. CharProcs
                // takes precedence, then DescendantFonts; otherwise DisableSelection is used.
                var cidSet  = fontDictionary[PdfNames.DescendantFonts];
                var glyphSet = fontDictionary[PdfNames.CharProcs];

                if (fontType != null)
                {
                    // Type0 uses RegisterToolbox and Type3 uses PrintProject. Type1, MMType1,
                    // TrueType and any other subtype all use DisableSelection.
                    if (fontType.Value == "/Type0")
                    {
                        result = QueueResolver.RegisterToolbox(fontDictionary,valuesCollection);
                    }
                    else if (fontType.Value == "/Type1")
                    {
                        result = QueueResolver.DisableSelection(fontDictionary, valuesCollection);
                    }
                    else if (fontType.Value == "/MMType1")
                    {
                        result = QueueResolver.DisableSelection(fontDictionary, valuesCollection);
                    }
                    else if (fontType.Value == "/TrueType")
                    {
                        result = QueueResolver.DisableSelection(fontDictionary, valuesCollection);
                    }
                    else if (fontType.Value == "/Type3")
                    {
                        result = QueueResolver.PrintProject(fontDictionary);
                    }
                    else
                    {
                        result = QueueResolver.DisableSelection(fontDictionary, valuesCollection);
                    }
                }
                else if (glyphSet != null)
                {
                    result = QueueResolver.PrintProject(fontDictionary);
                }
                else if (cidSet != null)
                {
                    result = QueueResolver.RegisterToolbox(fontDictionary, valuesCollection);
                }
                else
                {
                    result = QueueResolver.DisableSelection(fontDictionary, valuesCollection);
                }

                // A null result is not cached, so the next Tf with the same name tries to build
                // the font again.
                if (result != null)
                {
                    fontCache[cacheKey] = result;

                    if (cosObjectNumber != 0)
                    {
                        sharedFontCache[cosObjectNumber] = result;
                    }
                }
            }

            return result;
        }
        private void ShowText(PdfCosObject textObject)
        {
            var graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            // With no font set by Tf, nothing is shown, no receiver is called and the text
            // position does not move.
            if (graphicsState.PrintActivator == null)
                return;

            // A new glyph list is made for each call. ShowGlyph fills it, and rootFont receives
            // the state once the list is complete.
            graphicsState.DisableClient = new List<GlyphDisplayContext>();

            if (textObject.Type == PdfCosObjectType.Array)
            {
                var textObjectArray = textObject as PdfCosArray;

                for (int i = 0; i < textObjectArray.Length; i++)
                {
                    // Array elements that are neither strings nor numbers are ignored.
                    if (textObjectArray[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(graphicsState, (PdfCosString)textObjectArray[i]);
                    }
                    else if (textObjectArray[i].Type == PdfCosObjectType.Number)
                    {
                        // Array numbers are thousandths of text space subtracted from the
                        // position. For example, 250 at font size 12 gives an offset of -3, which
                        // MoveTextPosition scales by HorizontalScaling for horizontal fonts.
                        MoveTextPosition(graphicsState, -((PdfCosNumber)textObjectArray[i]).Value * graphicsState.FontSize * 0.001);
                    }
                }
            }
            else if (textObject.Type == PdfCosObjectType.String)
            {
                PdfCosString stringTextObject = textObject as PdfCosString;
                ShowString(graphicsState, stringTextObject);
            }

            // rootFont is called even when the operand produced no glyphs, for example an empty
            // string.
            rootFont.Invoke(graphicsState);

            path.AttachDeployment();
        }
        private void ShowString(PdfRenderingGraphicsState graphicsState, PdfCosString stringBuffer)
        {
            var buffer = stringBuffer.BinaryValue;
            int bufferIndex = 0;
            int glyphCharCode = 0;
            int byteLength = 0;
            int glyphIndex = -1;

            // Each step decodes one character code at bufferIndex and reports its byte count, so
            // single-byte and multi-byte encodings both advance through the buffer correctly.
            while (bufferIndex < buffer.Length)
            {
                glyphCharCode = graphicsState.PrintActivator.DisableComponent.LoadDeployment(buffer, bufferIndex, out byteLength);
                glyphIndex = graphicsState.PrintActivator.DisableComponent.SelectConfig(glyphCharCode);

                // A code with a negative glyph index is not drawn. Because the glyph advance
                // happens inside ShowGlyph, such a code also does not move the position.
                if (glyphIndex >= 0)
                {
                    ShowGlyph(graphicsState, glyphIndex);
                }

                // Word spacing applies only to the single-byte code 32, so a two-byte code 32 gets
                // none. For example, with Tw 2 each single-byte space adds 2 after its own
                // advance.
                if (glyphCharCode == 32 && byteLength == 1) //space
                {
                    MoveTextPosition(graphicsState, graphicsState.WordSpacing);
                }

                bufferIndex = bufferIndex + byteLength;
            }
        }
        private void MoveTextPosition(PdfRenderingGraphicsState graphicsState, double offset)
        {
            // DisconnectNetwork selects the direction. When true, the offset moves along x and is
            // multiplied by HorizontalScaling; when false, it moves along y unscaled. For example,
            // -3 with scaling 0.5 moves x by -1.5.
            if (graphicsState.PrintActivator.DisconnectNetwork)
                graphicsState.FindComponent.Translate(offset * graphicsState.HorizontalScaling, 0);
            else
                graphicsState.FindComponent.Translate(0, offset);
        }
        private void ShowGlyph(PdfRenderingGraphicsState graphicsState, int glyphIndex)
        {
            // Per-glyph matrix [size*scale, 0, 0, size, 0, rise]. For example, size 12, Tz 50 and
            // rise 2 give [6, 0, 0, 12, 0, 2].
            PdfMatrix glyphTextMatrix = new PdfMatrix(graphicsState.FontSize * graphicsState.HorizontalScaling, 0, 0, graphicsState.FontSize, 0, graphicsState.TextRise);
            var glyphId = graphicsState.PrintActivator.AttachAction(glyphIndex);

            PdfMatrix autoGlyphRenderingMatrix = null;
            // When DisconnectNetwork is false, the position is saved, OpenView fills the metrics,
            // and the position shifts back by the origin at indices 3 and 4 times size/1000. For
            // example, an origin of 500, 880 at size 10 shifts by (-5, -8.8).
            if (graphicsState.PrintActivator.DisconnectNetwork == false)
            {
                autoGlyphRenderingMatrix = new PdfMatrix(graphicsState.FindComponent);
                graphicsState.PrintActivator.OpenView((int)glyphIndex, glyphMetrics);

                var originX = glyphMetrics[3] * 0.001;
                var originY = glyphMetrics[4] * 0.001;
                var horizontalOffset = originX * graphicsState.FontSize;
                var verticalOffset = originY * graphicsState.FontSize;

                graphicsState.FindComponent.Translate(-horizontalOffset, -verticalOffset);
            }

            // The rendering matrix is a copy of FindComponent multiplied by the per-glyph matrix;
            // its TX and TY become the glyph's stored position.
            PdfMatrix glyphRenderingMatrix = new PdfMatrix(graphicsState.FindComponent);
            glyphRenderingMatrix.Multiply(glyphTextMatrix);

            // The first glyph of each ShowText call sets FormatTemplate to its rendering matrix
            // with the translation zeroed, keeping only the linear part.
            if (graphicsState.DisableClient.Count == 0)
            {
                graphicsState.FormatTemplate = new PdfMatrix(glyphRenderingMatrix);
                graphicsState.FormatTemplate.TX = 0;
                graphicsState.FormatTemplate.TY = 0;
            }

            var glyphContext = new GlyphDisplayContext();
            glyphContext.GlyphIndex = glyphId;
            glyphContext.X = glyphRenderingMatrix.TX;
            glyphContext.Y = glyphRenderingMatrix.TY;

            graphicsState.DisableClient.Add(glyphContext);

            // UpdateVector and OpenView both receive the shared glyphMetrics buffer. width is
            // taken from index 2 right after UpdateVector.
            graphicsState.PrintActivator.UpdateVector((int)glyphIndex, glyphMetrics);
            var width = glyphMetrics[2];

            // A vector glyph is built only when the font's ToggleControl.ViewToolbar differs from
            // AssemblyList.queryHeader. It is also skipped for glyph index 32 with glyph id 0
            // under /WinAnsiEncoding.
            if (!(graphicsState.PrintActivator.DisposeCommand.ToggleControl.ViewToolbar == AssemblyList.queryHeader))
            {
                if (!(glyphIndex == 32 && glyphId == 0 && graphicsState.PrintActivator.DisableComponent.JoinIcon == "/WinAnsiEncoding"))
                {

                    // For /Symbol base fonts, the width passed to GenerateTextFile is 0. The
                    // advance below reads glyphMetrics[2] again and is unaffected.
                    if (graphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
                        width = 0;

                    // AttachDeployment is called on path before GenerateTextFile receives it.
                    path.AttachDeployment();
                    var glyph = graphicsState.PrintActivator.DisposeCommand.ToggleControl.GenerateTextFile(glyphId, graphicsState.PrintActivator, width, path);
                    glyphContext.VectorGlyph = glyph;
                }
            }

            if (graphicsState.PrintActivator.DisconnectNetwork)
            {
                // Horizontal advance example: width 500, size 12, Tc 0.5 and scaling 1 give (6 +
                // 0.5) * 1 = 6.5 along x.
                var offset = ((glyphMetrics[2] * 0.001 * graphicsState.FontSize) + graphicsState.CharacterSpacing) * graphicsState.HorizontalScaling;
                graphicsState.FindComponent.Translate(offset, 0);
            }
            else
            {
                // OpenView is called again with the shared buffer before index 2 is read.
                // FindComponent then returns to the position saved before the origin shift and
                // moves along y by width*size/1000 plus Tc, with no horizontal scaling.
                graphicsState.PrintActivator.OpenView((int)glyphIndex, glyphMetrics);
                var offset = (glyphMetrics[2] * 0.001 * graphicsState.FontSize) + graphicsState.CharacterSpacing;
                graphicsState.FindComponent = autoGlyphRenderingMatrix;
                graphicsState.FindComponent.Translate(0, offset);
            }
        }
        internal bool ConnectPlugin(PdfCosDictionary layerDictionary, PdfLayerRenderTarget operationToBePerformed)
        {
            // The result is true without optionalContent, for a dictionary type other than /OCG or
            // /OCMD, and for an OCMD with no usable OCGs entry.
            bool proceedExecution = true;

            if (optionalContent != null)
            {
                var type = layerDictionary.GetKeyValueAsString(PdfNames.Type, "");
                if (type == "/OCG")
                {
                    proceedExecution = IsLayerVisible(layerDictionary, operationToBePerformed);
                }
                else if (type == "/OCMD")
                {
                    // OCGs may be a single dictionary. It is wrapped in a one-element array so
                    // both forms go through the same loop.
                    var ocg = layerDictionary[PdfNames.OCGs] as PdfCosArray;
                    if (ocg == null)
                    {
                        var singleLayerDictionary = layerDictionary[PdfNames.OCGs] as PdfCosDictionary;
                        if (singleLayerDictionary != null)
                        {
                            ocg = new PdfCosArray();
                            ocg.Add(singleLayerDictionary);
                        }
                    }

                    if (ocg != null)
                    {
                        bool[] layersStates = new bool[ocg.Length];
                        for (int i = 0; i < ocg.Length; ++i)
                        {
                            layersStates[i] = IsLayerVisible(ocg[i] as PdfCosDictionary, operationToBePerformed);
                        }

                        // P defaults to /AnyOn; an unrecognised policy leaves the result true.
                        var visibilityPolicy = layerDictionary.GetKeyValueAsString(PdfNames.P, "/AnyOn");

                        // With layer states {true, false}: AllOn gives false, AnyOn true, AllOff
                        // false and AnyOff true. With an empty OCGs array: AllOn gives true, AnyOn
                        // false, AllOff true and AnyOff false.
                        if (visibilityPolicy == "/AllOn")
                        {
                            proceedExecution = true;

                            for (int i = 0; i < layersStates.Length; ++i)
                            {
                                proceedExecution = proceedExecution && layersStates[i];
                            }
                        }
                        else if (visibilityPolicy == "/AnyOn")
                        {
                            proceedExecution = false;

                            for (int i = 0; i < layersStates.Length; ++i)
                            {
                                proceedExecution = proceedExecution || layersStates[i];
                            }
                        }
                        else if (visibilityPolicy == "/AllOff")
                        {
                            proceedExecution = false;

                            for (int i = 0; i < layersStates.Length; ++i)
                            {
                                proceedExecution = proceedExecution || layersStates[i];
                            }

                            proceedExecution = !proceedExecution;
                        }
                        else if (visibilityPolicy == "/AnyOff")
                        {
                            proceedExecution = true;

                            for (int i = 0; i < layersStates.Length; ++i)
                            {
                                proceedExecution = proceedExecution && layersStates[i];
                            }

                            proceedExecution = !proceedExecution;
                        }
                    }
                }
            }

            return proceedExecution;
        }
        private bool IsLayerVisible(PdfCosDictionary layerDictionary,PdfLayerRenderTarget operationToBePerformed)
        {
            // The View target shows every layer without reading the dictionary.
            if (operationToBePerformed == PdfLayerRenderTarget.View)
                return true;

            // The starting value is true only if the custom ViewState key on the layer itself is
            // /ON; an absent key or any other value starts as hidden.
            var defaultViewState =  (layerDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON") ? true : false;
            var layerUsageDictionary = layerDictionary[PdfNames.Usage] as PdfCosDictionary;
            if (layerUsageDictionary != null)
            {
                // A /Usage /View /ViewState of /ON or /OFF overrides the starting value for both
                // Print and Export targets; any other value keeps it.
                var viewUsageDictionary = layerUsageDictionary[PdfNames.View] as PdfCosDictionary;
                if (viewUsageDictionary != null)
                {
                    var viewState = viewUsageDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == "/ON")
                    {
                        defaultViewState = true;
                    }
                    else if (viewState == "/OFF")
                    {
                        defaultViewState = false;
                    }
                }

                // Print and Export apply their own usage state last, so it wins. For example,
                // starting value /ON, View /OFF and Print /ON give true for Print; for Export with
                // no Export entry, the result is false.
                switch (operationToBePerformed)
                {
                    case PdfLayerRenderTarget.Print:
                        var printUsageDictionary = layerUsageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printUsageDictionary != null)
                        {
                            var printState = printUsageDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == "/ON")
                            {
                                defaultViewState = true;
                            }
                            else if (printState == "/OFF")
                            {
                                defaultViewState = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        var exportUsageDictionary = layerUsageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportUsageDictionary != null)
                        {
                            var exportState = exportUsageDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == "/ON")
                            {
                                defaultViewState = true;
                            }
                            else if (exportState == "/OFF")
                            {
                                defaultViewState = false;
                            }
                        }
                        break;
                }
            }
            // Without a Usage dictionary, only the custom ViewState key decides.
            return defaultViewState;
        }

    }
}
