/*
 * Interprets the operators of one PDF content stream and turns them into drawing calls. Operators
 * arrive through the HandleOperator override. Operator handling keeps a stack of rendering
 * graphics states whose top entry every operator edits, builds paths in one reusable path object,
 * tracks optional-content visibility for marked sections, and hands finished paths, clips, images,
 * shadings, forms and glyph runs to delegate-typed fields the creator assigns. Popped states go to
 * a pool for reuse, and fonts are cached per layout by resource name and across layouts by object
 * number. The delegate fields must be assigned before parsing starts, and the pending clip is
 * applied only by the path operators that follow it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

using MivaFen.Imaging;

using MivaFen.Content;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents content stream operators layout.
    /// </summary>
    internal partial class AddinLayout : PdfContentParser
    {
        /// <summary>
        /// Page number written into every PdfRenderingError this layout records.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Recycled graphics states; the Q branch pushes popped states here and RentGraphicsState
        /// takes from it before allocating.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> statePool;
        /// <summary>
        /// Caller-owned list that collects every recorded error; it is appended to and never
        /// cleared here.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;

        private bool contentFlag;

        /// <summary>
        /// Passed on to soft-mask and shading construction unchanged.
        /// </summary>
        private int renderingOptions;
        /// <summary>
        /// When null, BatchBuildComponent skips evaluation and reports every section as visible.
        /// </summary>
        private PdfCosDictionary ocProperties;
        /// <summary>
        /// When None, the marked-content operators leave visibility untouched, so isVisible stays
        /// true for the whole stream.
        /// </summary>
        private PdfLayerRenderTarget layerTarget;

        /// <summary>
        /// One entry per open marked section while layerTarget is not None; each entry is the
        /// combined visibility of that section and all sections around it.
        /// </summary>
        private Stack<bool> visibilityStack;
        /// <summary>
        /// Gates painting operators, shadings, XObjects, inline images and the final glyph
        /// hand-off; text positions still advance while it is false.
        /// </summary>
        private bool isVisible;


        private Dictionary<string, PdfColorSpace> colorSpaceCache;
        /// <summary>
        /// Local font cache keyed by a prefix plus the resource name, so the same name in this
        /// stream resolves once.
        /// </summary>
        private Dictionary<string, object> fontCache;

        /// <summary>
        /// Cache shared with the caller and keyed by the font dictionary's original object number,
        /// so layouts that share the dictionary reuse one font instance.
        /// </summary>
        private Dictionary<long, object> sharedFontCache;

        private string instanceId;

        /// <summary>
        /// Scratch buffer that ProcessRegistry and CheckView fill for one glyph at a time;
        /// ShowGlyph reads entries 2, 3 and 4 right after each fill.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// The single path object that path operators append to; ResetPath empties it after
        /// painting, and ShowGlyph also reuses it when resolving vector glyphs.
        /// </summary>
        private ExtensibleGraphicPath currentPath;

        /// <summary>
        /// Pending clip set by W or W_ast. It refers to currentPath itself rather than a copy, so
        /// it must be handed on before ResetPath empties that object.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        /// <summary>
        /// Fill rule that goes with clipPath: Nonzero after W and Alternate after W_ast.
        /// </summary>
        private PdfFillMode clipFillMode;

        /// <summary>
        /// Copied from the state passed to the second constructor and exposed through
        /// DeleteDatabase.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Running count of text objects. BT increments it and stamps it on the state, and the
        /// second constructor seeds it from the incoming state so numbering continues.
        /// </summary>
        private int textObjectIndex;

        /// <summary>
        /// Passed to every image decode, for both XObject images and inline images.
        /// </summary>
        protected PdfImageDecoderContext timerDisposed;
        /// <summary>
        /// Chooses whether each problem is thrown, recorded, or recorded and then thrown; each
        /// branch below checks it separately.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Passed to DomainDictionary when a font instance is built.
        /// </summary>
        internal PdfFontSubstitution fontDisposed;
        /// <summary>
        /// Output delegates start unassigned in both constructors and are invoked without null
        /// checks, so the creator must assign each one before parsing; pathHeader receives
        /// stroke-only paths.
        /// </summary>
        internal CommandResolver pathHeader;
        /// <summary>
        /// Receives paths for the fill-only branches, together with their fill rule.
        /// </summary>
        internal AssemblyTree currentId;
        /// <summary>
        /// Receives paths for the branches that both fill and stroke, together with their fill
        /// rule.
        /// </summary>
        internal ContextDictionary cancelAvailable;
        /// <summary>
        /// Receives clip paths with their fill rule; path clips pass false as the last argument and
        /// the ET text clip passes true.
        /// </summary>
        internal ActivatorTable namesToken;
        /// <summary>
        /// Called with the new top state after each save pushes one.
        /// </summary>
        internal XmlFileDictionary idHeader;
        /// <summary>
        /// Called with the uncovered top state after each restore pops one.
        /// </summary>
        internal DialogResolver namesHeader;
        internal IconQueue firstValues;
        internal FunctionHelper lastOutput;
        internal FunctionSerializer previousContainer;
        internal AddinService optionsInstance;
        internal AddinService previousSession;
        internal AddinQueue colorHandle;
        internal XmlFileSite currentReason;
        internal TemplateOptions filterInstance;


        /// <summary>
        /// Builds a layout with a fresh default graphics state; the path argument, when given, is
        /// reused instead of allocating a new one.
        /// </summary>
        internal AddinLayout(Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool contentFlag, int renderingOptions)
            : base(null, content)
        {
            instanceId = Guid.NewGuid().ToString();

            // Replaces the inherited top entry with a rendering state, so the later casts of
            // graphicsState.Peek() to PdfRenderingGraphicsState hold.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A supplied path is cleared with ClearStub before use, so nothing left from a
            // previous stream is painted.
            if (path == null)
            {
                currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                currentPath = path;
                currentPath.ClearStub();
            }

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();

            // Kept by reference, so fonts added here become visible to every other layout holding
            // the same dictionary.
            this.sharedFontCache = sharedFontCache;

            // Sized well above the highest index ShowGlyph reads, which is 4.
            glyphMetrics = new double[64];
            clipDepth = 0;
            textObjectIndex = 0;

            // Default mode until the creator sets ConnectContext.
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerTarget = layerTarget;
            this.ocProperties = ocProperties;

            // Visibility starts true with no open sections.
            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;

            this.contentFlag = contentFlag;

            this.statePool = new Stack<PdfRenderingGraphicsState>();

            this.renderingOptions = renderingOptions;
        }

        /// <summary>
        /// Builds a layout that continues from an existing state, for content drawn inside other
        /// content. The incoming state is copied into a rented state, not pushed itself.
        /// </summary>
        internal AddinLayout(PdfRenderingGraphicsState state, Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool contentFlag, int renderingOptions)
            : base(null, state, content)
        {
            // Must come before RentGraphicsState below, which reads statePool.
            this.statePool = new Stack<PdfRenderingGraphicsState>();

            this.instanceId = Guid.NewGuid().ToString();

            graphicsState.Pop();
            graphicsState.Push(RentGraphicsState(state));

            if (path == null)
            {
                currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                currentPath = path;
                currentPath.ClearStub();
            }

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();

            this.sharedFontCache = sharedFontCache;

            glyphMetrics = new double[64];
            // Clip depth and text object numbering carry on from the incoming state. For example,
            // a state whose BuildProject is 3 makes the first BT here stamp 4.
            clipDepth = state.ClipDepth;
            textObjectIndex = state.BuildProject;

            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerTarget = layerTarget;
            this.ocProperties = ocProperties;

            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;

            this.contentFlag = contentFlag;

            this.renderingOptions = renderingOptions;
        }


        /// <summary>
        /// Read and write access to clipDepth.
        /// </summary>
        internal int DeleteDatabase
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
        /// Read and write access to textObjectIndex, the counter BT increments.
        /// </summary>
        internal int BatchBuildIcon
        {
            get
            {
                return textObjectIndex;
            }
            set
            {
                textObjectIndex = value;
            }
        }

        /// <summary>
        /// Read and write access to the image decoder context passed to every decode.
        /// </summary>
        internal PdfImageDecoderContext FormatBookmark
        {
            get
            {
                return timerDisposed;
            }
            set
            {
                timerDisposed = value;
            }
        }

        /// <summary>
        /// Read and write access to the error mode checked throughout HandleOperator, LoadFont and
        /// the XObject branches.
        /// </summary>
        internal PdfRenderingErrorHandling ConnectContext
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
        /// Returns a state holding a copy of source's values. It reuses a pooled instance when one
        /// exists, so a save and restore pair allocates nothing once the pool has entries.
        /// </summary>
        private PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState result;

            if (statePool.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = statePool.Pop();
            }

            // Runs on pooled and new instances alike, so a reused state carries no values from its
            // previous use.
            result.UpdateFromGraphicsState(source);

            return result;
        }

        /// <summary>
        /// Called after every painting operator and after n, whether or not anything was drawn, so
        /// the next path always starts empty.
        /// </summary>
        private void ResetPath()
        {
            // A pending clip refers to the path being reset, so it is dropped with it.
            clipPath = null;
            currentPath.BatchBuildWindow();
        }


        /// <summary>
        /// Applies one parsed operator to the top graphics state, currentPath or visibility.
        /// Operand values are read from index 1 onward in doubleOperands, and names and arrays come
        /// from objectOperands.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Bad operands stop here before any state changes.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = string.Format(BuilderDesigner.RebuildEmulator(27691), op, doubleOperands[0], objectOperands.Count);

                // These two modes throw without recording the error.
                if (errorHandling == PdfRenderingErrorHandling.Default || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                // Every other mode records the error first.
                PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, message);

                renderingErrors.Add(renderingError);

                // After recording, these two modes also throw; the remaining modes just skip the
                // operator.
                if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(renderingError.Message);
                }

                return;
            }

            // This visibility chain runs separately from the chain below. BDC, BMC and EMC match
            // nothing there and pass through it without effect.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (layerTarget != PdfLayerRenderTarget.None)
                {
                    bool visible = true;

                    // A tag name plus a property name are both needed; with fewer operands the
                    // section is treated as visible.
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName ocTag = objectOperands[0] as PdfCosName;

                        if (ocTag != null)
                        {
                            // Only one tag value leads to a property lookup; sections with any
                            // other tag count as visible.
                            if (ocTag.Value == BuilderDesigner.RebuildEmulator(27901))
                            {
                                PdfCosName propName = objectOperands[1] as PdfCosName;

                                if (propName != null)
                                {
                                    PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propName);

                                    if (properties != null)
                                    {
                                        visible = BatchBuildComponent(properties, layerTarget);
                                    }
                                }
                            }
                        }
                    }

                    // A section is visible only if it and every enclosing section are. For
                    // example, visible content inside a hidden section stays hidden, because false
                    // & true is false.
                    isVisible = visible & isVisible;
                    visibilityStack.Push(isVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (layerTarget != PdfLayerRenderTarget.None)
                {
                    // BMC carries no properties, so it repeats the enclosing section's value; at
                    // top level it pushes true.
                    bool lastVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                    visibilityStack.Push(lastVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                if (layerTarget != PdfLayerRenderTarget.None)
                {
                    // An extra EMC with an empty stack is ignored instead of failing.
                    if (visibilityStack.Count > 0)
                    {
                        visibilityStack.Pop();
                    }

                    // Restoring from the top entry alone relies on the pushed values from BDC.
                    // Those values are already combined with the enclosing sections.
                    isVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                }
            }

            // Saves by pushing a rented copy of the current top, so later changes affect only the
            // copy until Q pops it.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.CurrentMatrix)
            {
                PdfGraphicsState newState = graphicsState.Peek();

                graphicsState.Push(RentGraphicsState(newState as PdfRenderingGraphicsState));

                // The delegate sees the newly pushed state, not the one it was copied from.
                idHeader.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Any clip set but not yet consumed by a path operator is dropped on restore.
                clipPath = null;

                // The bottom state is never popped, so graphicsState always has at least one entry
                // and Peek() stays valid.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState removedState = graphicsState.Peek();

                    graphicsState.Pop();
                    // The popped state goes back to the pool for RentGraphicsState to reuse.
                    statePool.Push(removedState as PdfRenderingGraphicsState);

                    removedState = graphicsState.Peek();
                    namesHeader.Invoke(removedState as PdfRenderingGraphicsState);
                }
                else
                {
                    // An unmatched Q follows the same throw, record and rethrow rules as an
                    // invalid operator.
                    if (errorHandling == PdfRenderingErrorHandling.Default || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(BuilderDesigner.RebuildEmulator(27908));
                    }

                    PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, BuilderDesigner.RebuildEmulator(27908));

                    renderingErrors.Add(renderingError);

                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Copies the named ExtGState resource into the current top state.
                PdfCosName gsTag = objectOperands[0] as PdfCosName;
                ApplyGraphicsStateResource(gsTag, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS and cs select the stroke and fill color space by name through SelectTemplate
                // and UpdatePartition.
                PdfCosName csTag = objectOperands[0] as PdfCosName;
                SelectTemplate(csTag);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName scTag = objectOperands[0] as PdfCosName;
                UpdatePartition(scTag);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                PdfGraphicsState newState = graphicsState.Peek();

                // Copies exactly as many operands as the current stroke space has components,
                // starting at operand 1. For example, a three-component space copies operands 1 to
                // 3.
                double[] value = new double[newState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.StrokeColor = value;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                PdfGraphicsState newState = graphicsState.Peek();

                // With no stroke color space set, SCN changes nothing.
                if (newState.StrokeColorSpace != null)
                {
                    if (newState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // The pattern name is kept as the stroke space ID, and the same name is
                        // used to find the pattern resource.
                        newState.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (patternDictionary != null)
                        {

                            // A missing PatternType reads as 0, which matches neither branch, so
                            // the pattern is ignored.
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                // A missing PaintType reads as 1, so only an explicit 2 takes the
                                // uncolored branch.
                                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                if (paintType == 2) //Uncolored Tiling Pattern
                                {
                                    // Four values are copied whatever the pattern's own color
                                    // space needs.
                                    double[] value = new double[4];
                                    Array.Copy(doubleOperands, 1, value, 0, value.Length);

                                    newState.StrokeColor = value;
                                }

                                // The true argument marks the stroke side; the scn branch passes
                                // false for the fill side.
                                currentReason.Invoke(patternDictionary, newState as PdfRenderingGraphicsState, true, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (newState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (newState as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(newState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // A non-pattern space takes plain color components, the same way SC does.
                        double[] value = new double[newState.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, value, 0, value.Length);

                        newState.StrokeColor = value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                PdfGraphicsState newState = graphicsState.Peek();

                // Fill counterpart of SC: copies as many operands as the fill space has
                // components.
                double[] value = new double[newState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.FillColor = value;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                PdfGraphicsState newState = graphicsState.Peek();

                if (newState.FillColorSpace != null)
                {
                    if (newState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // Fill counterpart of SCN: the name becomes the fill space ID and selects
                        // the pattern resource.
                        newState.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (patternDictionary != null)
                        {

                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                if (paintType == 2) //Uncolored Tiling Pattern
                                {
                                    double[] value = new double[4];
                                    Array.Copy(doubleOperands, 1, value, 0, value.Length);

                                    newState.FillColor = value;
                                }

                                // False marks the fill side of the pattern call.
                                currentReason.Invoke(patternDictionary, newState as PdfRenderingGraphicsState, false, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (newState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (newState as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(newState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // A non-pattern fill space takes plain components, the same way sc does.
                        double[] value = new double[newState.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, value, 0, value.Length);

                        newState.FillColor = value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // The component count below is read after SelectTemplate runs, so whatever stroke
                // space it installs decides how many operands are copied; K and G follow the same
                // order.
                SelectTemplate(PdfNames.DeviceRGB);

                PdfGraphicsState newState = graphicsState.Peek();

                double[] value = new double[newState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.StrokeColor = value;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Fill counterpart of RG; k and g follow the same order with their own spaces.
                UpdatePartition(PdfNames.DeviceRGB);

                PdfGraphicsState newState = graphicsState.Peek();

                double[] value = new double[newState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.FillColor = value;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                SelectTemplate(PdfNames.DeviceCMYK);

                PdfGraphicsState newState = graphicsState.Peek();

                double[] value = new double[newState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.StrokeColor = value;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                UpdatePartition(PdfNames.DeviceCMYK);

                PdfGraphicsState newState = graphicsState.Peek();

                double[] value = new double[newState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.FillColor = value;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                SelectTemplate(PdfNames.DeviceGray);

                PdfGraphicsState newState = graphicsState.Peek();

                double[] value = new double[newState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.StrokeColor = value;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                UpdatePartition(PdfNames.DeviceGray);

                PdfGraphicsState newState = graphicsState.Peek();

                double[] value = new double[newState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, value, 0, value.Length);

                newState.FillColor = value;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // The six operands from index 1 become the matrix that is combined into the
                // current CTM.
                PdfMatrix m = new PdfMatrix(
                    doubleOperands[1], doubleOperands[2],
                    doubleOperands[3], doubleOperands[4],
                    doubleOperands[5], doubleOperands[6]);

                // The multiply changes the top state's CTM in place, so it lasts until that state
                // is popped.
                graphicsState.Peek().CTM.Multiply(m, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // Passes the two coordinates from operands 1 and 2 to SaveToolbox; the l branch
                // passes its pair to ToggleRegistry.
                currentPath.SaveToolbox(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                currentPath.ToggleRegistry(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // Expands to four corners. For example, x=10, y=20, w=30, h=40 gives (10,20),
                // (40,20), (40,60) and (10,60).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                currentPath.SaveToolbox(x, y);
                currentPath.ToggleRegistry(x + w, y);
                currentPath.ToggleRegistry(x + w, y + h);
                currentPath.ToggleRegistry(x, y + h);

                // Same call the h branch makes, and the s, b and b_ast branches make before
                // painting.
                currentPath.RebuildXmlFile();
                // Called again at the starting corner after the RebuildXmlFile call.
                currentPath.IncreaseSymbol(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes six operands to CloseMemory, while v and y each pass four, to
                // ClearToolbox and ExitContext.
                currentPath.CloseMemory(
                        doubleOperands[1], doubleOperands[2],
                        doubleOperands[3], doubleOperands[4],
                        doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                currentPath.ClearToolbox(
                        doubleOperands[1], doubleOperands[2],
                        doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                currentPath.ExitContext(
                        doubleOperands[1], doubleOperands[2],
                        doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                currentPath.RebuildXmlFile();
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // Consumes a pending clip without painting anything, then empties the path.
                if (clipPath != null)
                {
                    namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                    clipPath = null;
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // Line width, join and cap come from operand 1; the join and cap casts drop any
                // fraction, so 1.7 becomes 1.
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
                PdfGraphicsState newState = graphicsState.Peek();

                newState.DashPhase = doubleOperands[1];
                // The phase comes from the number operand and the pattern from the array operand,
                // converted by PluginStack.RebuildEmulator.
                newState.DashPattern = PluginStack.RebuildEmulator(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Hidden content is neither painted nor clipped, but the path is still reset
                // below.
                if (isVisible)
                {
                    // Painting comes before the clip hand-off, so the clip reaches namesToken only
                    // after this path is drawn.
                    pathHeader.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                if (isVisible)
                {
                    // s differs from S only by the RebuildXmlFile call before stroking.
                    currentPath.RebuildXmlFile();

                    pathHeader.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
            {
                if (isVisible)
                {
                    // f and F both fill with the Nonzero rule through currentId.
                    currentId.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f_ast)
            {
                if (isVisible)
                {
                    // Same as f but with the Alternate fill rule.
                    currentId.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                if (isVisible)
                {
                    // b and b_ast call RebuildXmlFile first, then fill and stroke through
                    // cancelAvailable; B and B_ast skip that call.
                    currentPath.RebuildXmlFile();

                    cancelAvailable.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b_ast)
            {
                if (isVisible)
                {
                    currentPath.RebuildXmlFile();

                    cancelAvailable.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (isVisible)
                {
                    // Nonzero fill plus stroke; B_ast below uses Alternate.
                    cancelAvailable.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B_ast)
            {
                if (isVisible)
                {
                    cancelAvailable.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (clipPath != null)
                    {
                        namesToken.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path of just two coordinates, that is one point, whose first operator code is
                // 0 gets a line back to that same point before it becomes the clip.
                if (currentPath.PointsCount == 2)
                {
                    if (currentPath.Operators[currentPath.OperatorsStart] == 0)
                    {
                        currentPath.ToggleRegistry(currentPath.Points[currentPath.PointsStart], currentPath.Points[currentPath.PointsStart + 1]);

                        currentPath.RebuildXmlFile();
                    }
                }

                // Only a reference is stored. The clip is applied by the next painting operator or
                // n, which all run before ResetPath.
                clipPath = currentPath;
                clipFillMode = PdfFillMode.Nonzero;

            }
            else if (op == PdfContentStreamOperatorType.W_ast)
            {
                // For the same single-point path, W_ast returns without setting any clip.
                if (currentPath.PointsCount == 2)
                {
                    if (currentPath.Operators[currentPath.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                clipPath = currentPath;
                clipFillMode = PdfFillMode.Alternate;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // Only visible shadings are built and handed to firstValues.
                if (isVisible)
                {
                    PdfCosName shTag = objectOperands[0] as PdfCosName;
                    // An unknown shading name yields null, and that null is passed on unchanged.
                    GraphicShading shading = CreateShading(graphicsState.Peek(), shTag);

                    firstValues.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Hidden XObjects are skipped entirely; no resource is looked up and no error is
                // recorded.
                if (isVisible)
                {
                    PdfCosName xoTag = objectOperands[0] as PdfCosName;
                    PdfCosObject xoObject = (context as PdfContentStreamContainer).GetXObjectResource(xoTag);

                    if (xoObject != null)
                    {
                        PdfCosStream xoStream = xoObject as PdfCosStream;

                        // A resource that is not a stream cannot be drawn and ends the operator
                        // after the error handling.
                        if (xoStream == null)
                        {
                            // ThrowExceptionForAnyErrors throws at once. The listed modes record
                            // the error, and IgnoreAllErrors then throws too. Default matches no
                            // case, so it neither records nor throws.
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(BuilderDesigner.RebuildEmulator(28038) + xoTag.Value + BuilderDesigner.RebuildEmulator(28055));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                    PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, BuilderDesigner.RebuildEmulator(28038) + xoTag.Value + BuilderDesigner.RebuildEmulator(28055));

                                    renderingErrors.Add(renderingError);

                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }

                                    break;
                            }

                            return;
                        }

                        // Unlike the other checks, empty stream data does not return, so
                        // processing continues to the subtype test after the error is handled.
                        if (xoStream.InternalStream == null || xoStream.InternalStream.Length == 0)
                        {
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(BuilderDesigner.RebuildEmulator(28102) + xoTag.Value);

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                    PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, BuilderDesigner.RebuildEmulator(28102) + xoTag.Value);

                                    renderingErrors.Add(renderingError);

                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }

                                    break;
                            }
                        }

                        PdfCosName type = xoStream[PdfNames.Subtype] as PdfCosName;

                        // A stream without a Subtype is skipped silently.
                        if (type == null)
                        {
                            return;
                        }

                        // This subtype goes to the image decoder; the second one below goes to
                        // colorHandle.
                        if (type.Value == BuilderDesigner.RebuildEmulator(28153))
                        {
                            PdfVisualImage visualImage = PdfImageDecoder.Decode(xoStream, true, true, false, timerDisposed);

                            if (visualImage != null)
                            {
                                if (visualImage.ImageStream != null)
                                {
                                    // Mask images go to previousSession and others go to
                                    // optionsInstance, each wrapped with a matching mask flag.
                                    if (visualImage.IsImageMask)
                                    {
                                        previousSession.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                    }
                                    else
                                    {
                                        optionsInstance.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                    }

                                    // A successful draw returns here; falling through means the
                                    // decoder returned nothing or no image stream.
                                    return;
                                }
                            }

                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(BuilderDesigner.RebuildEmulator(28166) + xoTag.Value + BuilderDesigner.RebuildEmulator(28201));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                    PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, BuilderDesigner.RebuildEmulator(28166) + xoTag.Value + BuilderDesigner.RebuildEmulator(28201));

                                    renderingErrors.Add(renderingError);

                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }

                                    break;
                            }

                            return;
                        }
                        else if (type.Value == BuilderDesigner.RebuildEmulator(28244))
                        {
                            // The parent entry is set only for the duration of the call and
                            // cleared right after, so the stream dictionary does not keep pointing
                            // at this container.
                            xoStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

                            colorHandle.Invoke(xoStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                            xoStream[PdfNames.Parent] = null;
                        }
                    }
                    else
                    {
                        // A name with no XObject resource follows the same error rules, with
                        // MissingObject as the error type.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(BuilderDesigner.RebuildEmulator(28038) + xoTag.Value + BuilderDesigner.RebuildEmulator(28255));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, BuilderDesigner.RebuildEmulator(28038) + xoTag.Value + BuilderDesigner.RebuildEmulator(28255));

                                renderingErrors.Add(renderingError);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }

                                break;
                        }

                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // The inline image is decoded before the visibility test, so decoding also runs
                // for hidden content.
                PdfVisualImage visualImage = HandleInlineImage(context as PdfContentStreamContainer, null, true, timerDisposed);
                if (isVisible)
                {
                    if (visualImage != null)
                    {
                        if (visualImage.ImageStream != null)
                        {
                            if (visualImage.IsImageMask)
                            {
                                previousSession.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                optionsInstance.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }

                            return;
                        }
                    }

                    // Reached only for visible content whose decode produced nothing usable.
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(BuilderDesigner.RebuildEmulator(28294));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                            PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, BuilderDesigner.RebuildEmulator(28294));

                            renderingErrors.Add(renderingError);

                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(renderingError.Message);
                            }

                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Each text object gets the next number from the layout-wide counter.
                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                textObjectIndex++;
                textState.BuildProject = textObjectIndex;

                textState.Tm = new PdfMatrix();
                // Tm and Tlm are the same object after this assignment, so an in-place translate
                // of Tlm by Td also moves this Tm before Tm is replaced by a copy.
                textState.Tlm = textState.Tm;

                // AllocateTreeNode is the matrix that glyph advances move, kept apart from Tlm so
                // advances never shift the line start.
                textState.AllocateTreeNode = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
                // A queue collected during the text object is handed on as a clip with the Nonzero
                // rule and the text flag set, then cleared so it is used once.
                if (textState.BatchBuildQueue != null)
                {
                    namesToken.Invoke(textState.BatchBuildQueue, textState, PdfFillMode.Nonzero, true);
                    textState.BatchBuildQueue = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm and Tlm get the same new matrix from operands 1 to 6, while AllocateTreeNode
                // gets its own copy for glyph advances.
                PdfMatrix m = new PdfMatrix(
                    doubleOperands[1], doubleOperands[2],
                    doubleOperands[3], doubleOperands[4],
                    doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                textState.Tm = m;
                textState.Tlm = m;

                textState.AllocateTreeNode = new PdfMatrix(m);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // The operand is a percentage, so Tz 150 stores 1.5.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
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
                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                // Moves the line start, then restarts both text matrices from copies of it.
                textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                textState.Tm = new PdfMatrix(textState.Tlm);

                textState.AllocateTreeNode = new PdfMatrix(textState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                // Sets the leading to the negated vertical offset. For example, TD 0 -14 stores a
                // leading of 14 before moving.
                textState.TextLeading = -doubleOperands[2];

                textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                textState.Tm = new PdfMatrix(textState.Tlm);

                textState.AllocateTreeNode = new PdfMatrix(textState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.T_ast)
            {
                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                // Moves down by the current leading; with a leading of 14 this is a translate by
                // (0, -14).
                textState.Tlm.Translate(0, -textState.TextLeading);

                textState.Tm = new PdfMatrix(textState.Tlm);

                textState.AllocateTreeNode = new PdfMatrix(textState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
                // The font is loaded before the size is stored; LoadFont also sets FontDictionary
                // on this state.
                textState.TestPartition = LoadFont(textState, fontName);
                textState.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                // ShowText advances the text position always and draws only visible text.
                {
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.SingleQuote)
            {
                {
                    // Moves to the next line the same way T_ast does, then shows the string.
                    PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                    textState.Tlm.Translate(0, -textState.TextLeading);

                    textState.Tm = new PdfMatrix(textState.Tlm);

                    textState.AllocateTreeNode = new PdfMatrix(textState.Tlm);

                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.DoubleQuote)
            {
                {
                    PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();

                    // Operand 1 sets word spacing and operand 2 sets character spacing before the
                    // line move and show.
                    textState.WordSpacing = doubleOperands[1];
                    textState.CharacterSpacing = doubleOperands[2];

                    textState.Tlm.Translate(0, -textState.TextLeading);

                    textState.Tm = new PdfMatrix(textState.Tlm);

                    textState.AllocateTreeNode = new PdfMatrix(textState.Tlm);

                    ShowText(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Operator values outside the enum are reported as invalid tokens.
                string message = BuilderDesigner.RebuildEmulator(28379);

                // In this switch IgnoreAllErrorsAndContinue is not listed, so it neither records
                // nor throws.
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.Default:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:

                        PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);

                        renderingErrors.Add(renderingError);

                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Nothing is done at the end of the stream; a clip or text queue still pending is not
        /// applied here.
        /// </summary>
        public override void HandleEndParsing()
        {
        }


        /// <summary>
        /// Copies entries from the named ExtGState dictionary into the given state. An unknown name
        /// changes nothing.
        /// </summary>
        private void ApplyGraphicsStateResource(PdfCosName resourceName, PdfGraphicsState state)
        {
            PdfCosDictionary gsState = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);

            if (gsState != null)
            {
                // Each entry uses the state's current value as its default, so keys missing from
                // the dictionary leave the state as it was.
                state.LineWidth = gsState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)gsState.GetKeyValueAsNumber(PdfNames.LC, (double)state.LineCap);
                state.LineJoin = (PdfLineJoin)gsState.GetKeyValueAsNumber(PdfNames.LJ, (double)state.LineJoin);
                state.MiterLimit = gsState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = gsState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = gsState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);


                // A dictionary value builds a new soft mask. A name value clears it only when it
                // equals one particular name; any other name leaves the current mask in place.
                PdfCosDictionary smask = gsState[PdfNames.SMask] as PdfCosDictionary;

                if (smask != null)
                {
                    (state as PdfRenderingGraphicsState).InsertEditor = GraphicSoftMask.QuoteRegistry(smask, renderingOptions);
                }
                else
                {
                    PdfCosName SMask = gsState[PdfNames.SMask] as PdfCosName;

                    if (SMask != null)
                    {
                        if (SMask.Value == BuilderDesigner.RebuildEmulator(28452))
                        {
                            (state as PdfRenderingGraphicsState).InsertEditor = null;
                        }
                    }
                }

                // Runs after the line, alpha and mask updates and before the blend mode is parsed.
                lastOutput.Invoke(state as PdfRenderingGraphicsState);

                // Any failure while reading or parsing the blend mode is swallowed. The old
                // BlendMode then stays, and previousContainer is not called.
                try
                {
                    // One name is mapped to the same value as the default before parsing.
                    string blendMode = gsState.GetKeyValueAsString(PdfNames.BM, BuilderDesigner.RebuildEmulator(28463));

                    if (blendMode == BuilderDesigner.RebuildEmulator(28478))
                    {
                        blendMode = BuilderDesigner.RebuildEmulator(28463);
                    }

                    // The first character is dropped and the rest is matched to PdfBlendMode
                    // ignoring case; an empty string makes Substring throw, which the catch
                    // absorbs.
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    previousContainer.Invoke(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks up the named shading resource; a missing name gives null here and therefore null
        /// from the overload.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary dictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);

            return CreateShading(state, dictionary);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary that wraps one. Returns null
        /// when neither yields a shading.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;

            PdfMatrix matrix = null;

            if (shadingDictionary != null)
            {
                // A PatternType key marks a pattern wrapper: its Matrix is read, and the shading
                // is taken from its Shading entry.
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixObject = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrixObject != null)
                    {
                        double[] matrixValues = PluginStack.RebuildEmulator(matrixObject);
                        matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                    }

                    // A wrapper without a Shading dictionary leaves nothing to build, so null is
                    // returned.
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    shading = GraphicShading.ListMethod(shadingDictionary, renderingOptions);
                }
            }

            if (shading != null)
            {
                // A pattern matrix is used as both Matrix and CTM, and both refer to one matrix
                // object.
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else
                {
                    // Without a pattern matrix the shading gets an identity Matrix and a copy of
                    // the current CTM, so later cm changes do not move it.
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(state.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Resolves a font resource to a cached or new font instance. A missing resource is
        /// recorded and replaced with a built-in substitute dictionary.
        /// </summary>
        private TemplateEventArgs LoadFont(PdfGraphicsState state, PdfCosName fontName)
        {
            TemplateEventArgs fontInstance = null;

            // The local cache key depends only on the resource name.
            string fontCacheID = BuilderDesigner.RebuildEmulator(28518) + fontName.Value;

            long originalObjectNumber = 0;

            // The resource is looked up before any cache check, so a missing font is reported
            // again on every Tf that names it, even when the cache then returns the substitute.
            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);

            if (fontDictionary == null)
            {
                string errorMessage = BuilderDesigner.RebuildEmulator(28523) + fontName.Value + BuilderDesigner.RebuildEmulator(28534);

                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                        PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, errorMessage);

                        renderingErrors.Add(renderingError);

                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }

                        break;
                }

                // The substitute dictionary has no original object number, so its instance goes
                // only into the local cache.
                fontDictionary = new PdfCosDictionaryContainer();

                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(BuilderDesigner.RebuildEmulator(28567));
            }
            else
            {
                PdfCosDictionaryContainer dictionaryContainer = fontDictionary as PdfCosDictionaryContainer;

                if (dictionaryContainer != null)
                {
                    // Only dictionaries that are PdfCosDictionaryContainer carry an object number;
                    // others keep 0 and skip the shared cache.
                    originalObjectNumber = dictionaryContainer.OriginalObjectNumber;
                }
            }

            // Set before the cache lookup, so cache hits also update the state's FontDictionary.
            state.FontDictionary = fontDictionary;

            // Lookup order is local name first, then shared object number, then building a new
            // instance.
            if (fontCache.ContainsKey(fontCacheID))
            {
                fontInstance = fontCache[fontCacheID] as TemplateEventArgs;
            }
            else if (originalObjectNumber != 0 && sharedFontCache.ContainsKey(originalObjectNumber))
            {
                fontInstance = sharedFontCache[originalObjectNumber] as TemplateEventArgs;
            }
            else
            {
                PdfCosName type = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                // With a Subtype, specific names choose between the three DomainDictionary
                // builders, and unknown subtypes use AllocateTextFile.
                if (type != null)
                {
                    if (type.Value == BuilderDesigner.RebuildEmulator(28588))
                    {
                        fontInstance = DomainDictionary.RebuildEmulator(fontDictionary, fontDisposed);
                    }
                    else if (type.Value == BuilderDesigner.RebuildEmulator(28601))
                    {
                        fontInstance = DomainDictionary.AllocateTextFile(fontDictionary, fontDisposed);
                    }
                    else if (type.Value == BuilderDesigner.RebuildEmulator(28614))
                    {
                        fontInstance = DomainDictionary.AllocateTextFile(fontDictionary, fontDisposed);
                    }
                    else if (type.Value == BuilderDesigner.RebuildEmulator(28631))
                    {
                        fontInstance = DomainDictionary.AllocateTextFile(fontDictionary, fontDisposed);
                    }
                    else if (type.Value == BuilderDesigner.RebuildEmulator(28650))
                    {
                        fontInstance = DomainDictionary.QuoteRegistry(fontDictionary);
                    }
                    else
                    {
                        fontInstance = DomainDictionary.AllocateTextFile(fontDictionary, fontDisposed);
                    }
                }
                else if (charProcs != null)
                {
                    // Without a Subtype, CharProcs selects the QuoteRegistry builder, the same one
                    // one of the named subtypes uses.
                    fontInstance = DomainDictionary.QuoteRegistry(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    fontInstance = DomainDictionary.RebuildEmulator(fontDictionary, fontDisposed); //Type0 composite font
                }
                else
                {
                    fontInstance = DomainDictionary.AllocateTextFile(fontDictionary, fontDisposed);
                }

                // A null instance is not cached, so the next Tf with this name tries to build it
                // again.
                if (fontInstance != null)
                {
                    fontCache[fontCacheID] = fontInstance;

                    if (originalObjectNumber != 0)
                    {
                        sharedFontCache[originalObjectNumber] = fontInstance;
                    }
                }
            }

            return fontInstance;
        }

        /// <summary>
        /// Lays out the glyphs of a Tj or TJ operand in a new glyph list on the top state and hands
        /// the list on when content is visible.
        /// </summary>
        private void ShowText(PdfCosObject textObject)
        {
            PdfRenderingGraphicsState textState = graphicsState.Peek() as PdfRenderingGraphicsState;

            // Without a loaded font nothing is laid out and the text position does not move.
            if (textState.TestPartition == null)
            {
                return;
            }

            // A new list per show; ShowGlyph uses an empty list to spot the first glyph.
            textState.SearchCommand = new List<GlyphDisplayContext>();

            if (textObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = textObject as PdfCosArray;

                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(textState, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // Array numbers are offsets in thousandths of the font size, subtracted
                        // from the position. For example, -250 at size 12 moves forward by 3.
                        MoveTextPosition(textState, -((PdfCosNumber)array[i]).Value * textState.FontSize * 0.001);
                    }
                }
            }
            else if (textObject.Type == PdfCosObjectType.String)
            {
                PdfCosString textString = textObject as PdfCosString;

                ShowString(textState, textString);
            }

            // Hidden text still advances the position above but is not handed to filterInstance.
            if (isVisible)
            {
                filterInstance.Invoke(textState);
            }

            // Clears the shared path object, which ShowGlyph uses as scratch when resolving vector
            // glyphs.
            currentPath.ClearStub();
        }

        /// <summary>
        /// Splits the string into character codes with the font's decoder and shows each glyph that
        /// resolves.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState textState, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;

            int offset = 0;
            int code = 0;
            int codeBytesNum = 0;
            int glyphIndex = 0;

            while (offset < bytes.Length)
            {
                // ViewVector returns the code and reports through codeBytesNum how many bytes it
                // used, and that count sets the next offset.
                code = textState.TestPartition.BatchBuildDialog.ViewVector(bytes, offset, out codeBytesNum);

                glyphIndex = textState.TestPartition.BatchBuildDialog.GenerateDeployment(code);

                // Codes with a negative glyph index are skipped, but the loop still moves past
                // their bytes.
                if (glyphIndex >= 0)
                {
                    ShowGlyph(textState, glyphIndex);
                }

                // Word spacing applies only to a one-byte code 32. For example, the bytes 65, 32,
                // 66 add word spacing once, after the second glyph.
                if (code == 32 && codeBytesNum == 1)
                {
                    MoveTextPosition(textState, textState.WordSpacing);
                }

                offset += codeBytesNum;
            }
        }

        /// <summary>
        /// Moves the glyph matrix by an offset: horizontally scaled by HorizontalScaling when
        /// AllocatePartition is set, otherwise vertically and unscaled.
        /// </summary>
        private void MoveTextPosition(PdfRenderingGraphicsState textState, double offset)
        {
            if (textState.TestPartition.AllocatePartition)
            {
                textState.AllocateTreeNode.Translate(offset * textState.HorizontalScaling, 0);
            }
            else
            {
                textState.AllocateTreeNode.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph: adds its position to the glyph list, resolves a vector outline when
        /// needed, then advances AllocateTreeNode.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState textState, int glyphIndex)
        {
            // Scales by size times horizontal scaling across and by size up, and raises by
            // TextRise. For example, size 12 with Tz 150 gives 18 and 12.
            PdfMatrix glyphMatrix = new PdfMatrix(textState.FontSize * textState.HorizontalScaling, 0, 0, textState.FontSize, 0, textState.TextRise);

            int glyphID = textState.TestPartition.RegisterComponent(glyphIndex);

            PdfMatrix originalTextMatrix = null;

            // Without AllocatePartition the glyph is shifted by metrics 3 and 4 for drawing, and
            // the unshifted matrix is saved so the advance starts from it.
            if (!textState.TestPartition.AllocatePartition)
            {
                originalTextMatrix = new PdfMatrix(textState.AllocateTreeNode);

                textState.TestPartition.ProcessRegistry(glyphIndex, glyphMetrics);
                double translationX = glyphMetrics[3] * 0.001;
                double translationY = glyphMetrics[4] * 0.001;

                double kerningX = translationX * textState.FontSize;
                double kerningY = translationY * textState.FontSize;

                // Metrics are in thousandths of the size, so a value of 500 at size 10 shifts by
                // 5.
                textState.AllocateTreeNode.Translate(-kerningX, -kerningY);
            }

            // A copy, so combining it with glyphMatrix leaves the text position untouched.
            PdfMatrix m = new PdfMatrix(textState.AllocateTreeNode);

            m.Multiply(glyphMatrix);

            // The first glyph of each show stores its transform with the translation zeroed in
            // CheckPackage.
            if (textState.SearchCommand.Count == 0)
            {
                textState.CheckPackage = new PdfMatrix(m);

                textState.CheckPackage.TX = 0;
                textState.CheckPackage.TY = 0;
            }

            GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();

            glyphDisplayContext.GlyphIndex = glyphID;

            glyphDisplayContext.X = m.TX;
            glyphDisplayContext.Y = m.TY;

            textState.SearchCommand.Add(glyphDisplayContext);

            // CheckView overwrites glyphMetrics, so index 2 now holds the width that this call
            // supplies.
            textState.TestPartition.CheckView(glyphIndex, glyphMetrics);
            double glyphWidth = glyphMetrics[2];

            // Vector outlines are resolved only for this condition, and never for glyph index 32
            // with glyph ID 0 under one particular decoder value.
            if (textState.TestPartition.TestPage.BuildSelection.UnregisterFunction != TreeNodeConverter.windowCollection) 
            {
                if (!(glyphIndex == 32 && glyphID == 0 && textState.TestPartition.BatchBuildDialog.RebuildXmlFile == BuilderDesigner.RebuildEmulator(28663)))
                {
                    // For one base font the width passed to ResolveView is 0; the advance below
                    // still uses glyphMetrics[2].
                    if (textState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == BuilderDesigner.RebuildEmulator(28696))
                    {
                        glyphWidth = 0;
                    }

                    // The shared path is cleared so ResolveView starts from an empty path.
                    currentPath.ClearStub();

                    GlyphDefinition glyphDefinition = textState.TestPartition.TestPage.BuildSelection.ResolveView(glyphID, textState.TestPartition, glyphWidth, currentPath);
                    glyphDisplayContext.VectorGlyph = glyphDefinition;
                }
            }

            // Horizontal advance is (width/1000 x size + Tc) x scaling. For example, width 500,
            // size 12, Tc 1 and scaling 1 give 7.
            if (textState.TestPartition.AllocatePartition)
            {
                double translation = ((glyphMetrics[2] * 0.001 * textState.FontSize) + textState.CharacterSpacing) * textState.HorizontalScaling;

                textState.AllocateTreeNode.Translate(translation, 0);
            }
            else
            {
                // ProcessRegistry refills glyphMetrics, so the vertical advance reads index 2 from
                // this call and not from CheckView.
                textState.TestPartition.ProcessRegistry(glyphIndex, glyphMetrics);

                double translationY = ((glyphMetrics[2] * 0.001 * textState.FontSize) + textState.CharacterSpacing);

                // The advance starts from the matrix saved before the shift, so the shift applies
                // only to where this glyph is drawn.
                textState.AllocateTreeNode = originalTextMatrix;

                textState.AllocateTreeNode.Translate(0, translationY);
            }
        }


        /// <summary>
        /// Decides whether a marked section's property dictionary is visible for the target. It
        /// handles one group directly and combines a membership's groups by its policy.
        /// </summary>
        internal bool BatchBuildComponent(PdfCosDictionary properties, PdfLayerRenderTarget target)
        {
            bool visible = true;

            // Without optional-content properties every section counts as visible.
            if (ocProperties != null)
            {
                string type = properties.GetKeyValueAsString(PdfNames.Type, "");

                // Two Type values are handled; any other type leaves the result true.
                if (type == BuilderDesigner.RebuildEmulator(28711))
                {
                    visible = IsGroupVisible(properties, target);
                }
                else if (type == BuilderDesigner.RebuildEmulator(28720))
                {
                    PdfCosArray ocgs = properties[PdfNames.OCGs] as PdfCosArray;

                    // A single group dictionary is wrapped in a one-element array so both forms
                    // share one path.
                    if (ocgs == null)
                    {
                        PdfCosDictionary ocgDictionary = properties[PdfNames.OCGs] as PdfCosDictionary;

                        if (ocgDictionary != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocgDictionary);
                        }
                    }

                    if (ocgs != null)
                    {
                        // Each group is judged separately before the policy combines them.
                        bool[] visibilities = new bool[ocgs.Length];

                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            visibilities[i] = IsGroupVisible(ocgs[i] as PdfCosDictionary, target);
                        }

                        // A missing policy defaults to the name checked by the second branch, so
                        // the any-visible rule applies.
                        string visibilityPolicy = properties.GetKeyValueAsString(PdfNames.P, BuilderDesigner.RebuildEmulator(28731));

                        // All groups must be visible. For visibilities [true, false] the result is
                        // false, and an empty list gives true.
                        if (visibilityPolicy == BuilderDesigner.RebuildEmulator(28744))
                        {
                            visible = true;
                            for (int i = 0; i < visibilities.Length; i++)
                            {
                                visible &= visibilities[i];
                            }
                        }
                        else if (visibilityPolicy == BuilderDesigner.RebuildEmulator(28731))
                        {
                            // At least one group must be visible. [true, false] gives true, and an
                            // empty list gives false.
                            visible = false;
                            for (int i = 0; i < visibilities.Length; i++)
                            {
                                visible |= visibilities[i];
                            }
                        }
                        else if (visibilityPolicy == BuilderDesigner.RebuildEmulator(28757))
                        {
                            // Visible only when no group is visible, so [true, false] gives false.
                            visible = false;
                            for (int i = 0; i < visibilities.Length; i++)
                            {
                                visible |= visibilities[i];
                            }

                            visible = !visible;
                        }
                        else if (visibilityPolicy == BuilderDesigner.RebuildEmulator(28772))
                        {
                            // Visible unless every group is visible, so [true, false] gives true.
                            visible = true;
                            for (int i = 0; i < visibilities.Length; i++)
                            {
                                visible &= visibilities[i];
                            }

                            visible = !visible;
                        }
                    }
                }
            }

            // An unrecognized policy leaves the result true.
            return visible;
        }

        /// <summary>
        /// Works out one group's visibility in steps, with later sources overriding earlier ones:
        /// first a custom ViewState key, then Usage's View entry, then the Print or Export entry
        /// for that target.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
        {
            // HandleOperator calls this only when the target is not None, so this branch serves
            // other callers.
            if (target == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // The baseline comes from the custom key; a missing key compares as an empty string
            // and gives false.
            bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == BuilderDesigner.RebuildEmulator(28787);

            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

                if (view != null)
                {
                    // Only two state values change the result; any other value keeps the earlier
                    // one.
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewState == BuilderDesigner.RebuildEmulator(28787))
                    {
                        visible = true;
                    }
                    else if (viewState == BuilderDesigner.RebuildEmulator(28794))
                    {
                        visible = false;
                    }
                }

                // For any target other than Print or Export, only the custom key and the View
                // entry count.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:

                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;

                        if (print != null)
                        {
                            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (printState == BuilderDesigner.RebuildEmulator(28787))
                            {
                                visible = true;
                            }
                            else if (printState == BuilderDesigner.RebuildEmulator(28794))
                            {
                                visible = false;
                            }
                        }


                        break;
                    case PdfLayerRenderTarget.Export:

                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                        if (export != null)
                        {
                            string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (exportState == BuilderDesigner.RebuildEmulator(28787))
                            {
                                visible = true;
                            }
                            else if (exportState == BuilderDesigner.RebuildEmulator(28794))
                            {
                                visible = false;
                            }
                        }
                        break;
                }
            }

            // Groups without a Usage dictionary keep the baseline from the custom key.
            return visible;
        }
    }
}
