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
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Subclass of PdfContentParser. Its HandleOperator override receives each operator with the
    /// numeric operands from index 1 of doubleOperands, and with names, strings and arrays in
    /// objectOperands. Every state this class pushes is a PdfRenderingGraphicsState, and most
    /// branches cast graphicsState.Peek() to that type, so a state of another type on the stack
    /// would make those casts fail.
    /// </summary>
    internal class TemplateEditor : PdfContentParser
    {
        /// <summary>
        /// Integer passed as the first argument of every PdfRenderingError this parser records.
        /// </summary>
        private int optionsToken;
        /// <summary>
        /// Pool of graphics states released by RestoreGraphicsState. FreeSolution pops from it
        /// before allocating, so a stream with many save/restore pairs reuses the same objects
        /// instead of creating new ones each time.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> variableHandle;
        /// <summary>
        /// Error list supplied by the creator. Recorded errors are appended here and remain
        /// available to the caller after parsing, whether or not an exception was also thrown.
        /// </summary>
        private List<PdfRenderingError> nodeSet;
        private bool reasonPosition;
        private int idHeader;
        /// <summary>
        /// Optional-content configuration from the constructor. When it is null, OrderToolbox
        /// treats every marked-content group as visible.
        /// </summary>
        private PdfCosDictionary managerCollection;
        /// <summary>
        /// Layer render target. When it is All, the marked-content operators are not tracked at all
        /// and sessionEnabled stays true for the whole stream.
        /// </summary>
        private PdfLayerRenderTarget nodeCount;
        /// <summary>
        /// Visibility stack for marked content. Each BDC or BMC pushes one entry, each EMC pops
        /// one, and after EMC sessionEnabled is reset to the new top.
        /// </summary>
        private Stack<bool> nodeAvailable;
        /// <summary>
        /// True while the current marked-content nesting is visible. While it is false, path
        /// painting, clipping, shadings, XObjects, inline images and text showing are skipped, but
        /// state changes are still applied.
        /// </summary>
        private bool sessionEnabled;
        private string versionCount;
        /// <summary>
        /// Scratch buffer of 64 doubles that the font's TestMemory and JoinSymbol fill in
        /// BuildQueue. Only indices 2, 3 and 4 are read, each right after a fill, so no value
        /// carries over from one glyph to the next.
        /// </summary>
        private double[] queryCollection;
        /// <summary>
        /// Path under construction, shared by all path operators and by glyph outline building.
        /// DetachActivity resets it after every painting operator.
        /// </summary>
        private ExtensibleGraphicPath userDataInitialized;
        /// <summary>
        /// Pending clip. The clip-modifier operators set it to the same object as the current path,
        /// and the next painting operator applies it through handlerDisposed and then clears it.
        /// </summary>
        private ExtensibleGraphicPath nameToken;
        /// <summary>
        /// Fill rule stored with the pending clip in nameToken.
        /// </summary>
        private PdfFillMode urlAvailable;
        /// <summary>
        /// Copied from the parent state's ClipDepth in the nested constructor and exposed as
        /// TestNetwork; nothing else in this class changes it outside that property's setter.
        /// </summary>
        private int firstFilter;
        /// <summary>
        /// Running count of text objects. BeginText increments it and stamps the new value into the
        /// state's AllocateConnection. The nested constructor starts it from the parent state's
        /// value, so numbering keeps increasing across nested streams.
        /// </summary>
        private int activeWindow;
        /// <summary>
        /// Image decoder context, passed to PdfImageDecoder.Decode for image XObjects and to
        /// HandleInlineImage for inline images.
        /// </summary>
        protected PdfImageDecoderContext lineCount;
        /// <summary>
        /// Error-handling mode. It is IgnorePageContentErrors unless changed through
        /// NavigateToolbox, and every error path branches on it.
        /// </summary>
        private PdfRenderingErrorHandling address;
        /// <summary>
        /// Font substitution object passed to the PluginQueue builders in SplitActivity.
        /// </summary>
        internal PdfFontSubstitution reasonInstance;
        /// <summary>
        /// logSet paints the path for both close-fill-stroke operators. It receives the shared
        /// path, the current state and false.
        /// </summary>
        internal MethodStack logSet;
        /// <summary>
        /// childKeywords paints the plain fill operators and receives the fill rule as its third
        /// argument.
        /// </summary>
        internal XmlFileConverter childKeywords;
        /// <summary>
        /// wrapperInstance is called by the fill-and-stroke operators and by both clip operators,
        /// with the fill rule as its third argument.
        /// </summary>
        internal SelectionDesigner wrapperInstance;
        /// <summary>
        /// handlerDisposed applies a clip path. It is used for the pending path clip with a false
        /// flag, and for the text clip at EndText with a true flag.
        /// </summary>
        internal DiskEditor handlerDisposed;
        /// <summary>
        /// queryHeader receives the new top state after each save.
        /// </summary>
        internal EditorInfo queryHeader;
        /// <summary>
        /// captionSet receives the state that becomes the top after each successful restore.
        /// </summary>
        internal DeviceDictionary captionSet;
        /// <summary>
        /// session draws the shading built for the sh operator.
        /// </summary>
        internal QueueLoader session;
        /// <summary>
        /// valuesInstance is notified after a graphics-state dictionary has set widths, alpha and
        /// soft mask.
        /// </summary>
        internal PathLoader valuesInstance;
        /// <summary>
        /// childData is notified only after a blend mode has been parsed and set.
        /// </summary>
        internal FormSettings childData;
        /// <summary>
        /// syncObjectLength draws ordinary images, whether from XObjects or inline.
        /// </summary>
        internal MemorySet syncObjectLength;
        /// <summary>
        /// previousVersion draws images whose IsImageMask is set.
        /// </summary>
        internal MemorySet previousVersion;
        /// <summary>
        /// lastName draws a form XObject stream with the current state.
        /// </summary>
        internal NodeResolver lastName;
        /// <summary>
        /// pathID receives a tiling pattern dictionary, the state and true for stroking or false
        /// for filling.
        /// </summary>
        internal XmlFileEditor pathID;
        /// <summary>
        /// reasonInitialized receives the state once a text-showing operator has filled its glyph
        /// list.
        /// </summary>
        internal MenuConverter reasonInitialized;
        private Dictionary<string, PdfColorSpace> lastSession;
        /// <summary>
        /// Font cache owned by this parser, keyed by a fixed prefix plus the font resource name.
        /// </summary>
        private Dictionary<string, object> optionsMap;
        /// <summary>
        /// Font cache keyed by the font dictionary's original object number. It is the dictionary
        /// passed to the constructor, so its entries are shared with anything else holding that
        /// dictionary.
        /// </summary>
        private Dictionary<long, object> userDataLength;
        /// <summary>
        /// Constructor for a top-level stream: the base parser gets no container and the content
        /// bytes in reasonPosition. Parameters go to differently named fields: variableHandle to
        /// optionsToken, idHeader to nodeCount, nodeCount to reasonPosition, and nodeAvailable to
        /// idHeader.
        /// </summary>
        internal TemplateEditor(Dictionary<long, object> optionsToken, int variableHandle, List<PdfRenderingError> nodeSet, byte[] reasonPosition, PdfLayerRenderTarget idHeader, PdfCosDictionary managerCollection, bool nodeCount, int nodeAvailable) : base(null, reasonPosition)
        {
            versionCount = Guid.NewGuid().ToString();
            // The initial state pushed by the base is replaced with a PdfRenderingGraphicsState,
            // because later code casts every stacked state to that type.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            userDataInitialized = new ExtensibleGraphicPath();
            lastSession = new Dictionary<string, PdfColorSpace>();
            optionsMap = new Dictionary<string, object>();
            userDataLength = optionsToken;
            queryCollection = new double[64];
            // Both counters start at zero for a top-level stream.
            firstFilter = 0;
            activeWindow = 0;
            // The default error mode records errors and throws for the listed error cases; callers
            // can change it through NavigateToolbox.
            address = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.optionsToken = variableHandle;
            this.nodeSet = nodeSet;
            this.nodeCount = idHeader;
            this.managerCollection = managerCollection;
            this.nodeAvailable = new Stack<bool>();
            // Content starts visible; only a BDC whose group OrderToolbox rejects can push a false
            // entry.
            sessionEnabled = true;
            this.reasonPosition = nodeCount;
            this.variableHandle = new Stack<PdfRenderingGraphicsState>();
            this.idHeader = nodeAvailable;
        }

        /// <summary>
        /// Constructor for a nested stream that starts from an existing rendering state. The base
        /// receives that state and the content bytes in idHeader, and the parameters map onto
        /// fields of other names as in the first constructor.
        /// </summary>
        internal TemplateEditor(PdfRenderingGraphicsState optionsToken, Dictionary<long, object> variableHandle, int nodeSet, List<PdfRenderingError> reasonPosition, byte[] idHeader, PdfLayerRenderTarget managerCollection, PdfCosDictionary nodeCount, bool nodeAvailable, int sessionEnabled) : base(null, optionsToken, idHeader)
        {
            // The pool has to exist before the FreeSolution call below uses it.
            this.variableHandle = new Stack<PdfRenderingGraphicsState>();
            versionCount = Guid.NewGuid().ToString();
            PdfGraphicsState d = graphicsState.Pop();
            // Replaces the state pushed by the base with one from FreeSolution. Because the pool
            // is still empty here, that state is newly allocated and then loaded from
            // optionsToken.
            graphicsState.Push(FreeSolution(optionsToken));
            userDataInitialized = new ExtensibleGraphicPath();
            lastSession = new Dictionary<string, PdfColorSpace>();
            optionsMap = new Dictionary<string, object>();
            userDataLength = variableHandle;
            queryCollection = new double[64];
            // Both counters continue from the parent state rather than starting at zero.
            firstFilter = optionsToken.ClipDepth;
            activeWindow = optionsToken.AllocateConnection;
            address = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.optionsToken = nodeSet;
            this.nodeSet = reasonPosition;
            this.nodeCount = managerCollection;
            this.managerCollection = nodeCount;
            this.nodeAvailable = new Stack<bool>();
            this.sessionEnabled = true;
            this.reasonPosition = nodeAvailable;
            this.idHeader = sessionEnabled;
        }

        /// <summary>
        /// Reads or replaces firstFilter.
        /// </summary>
        internal int TestNetwork
        {
            get
            {
                return firstFilter;
            }

            set
            {
                firstFilter = value;
            }
        }

        /// <summary>
        /// Reads or replaces the running text-object counter that BeginText advances.
        /// </summary>
        internal int ConnectGroup
        {
            get
            {
                return activeWindow;
            }

            set
            {
                activeWindow = value;
            }
        }

        /// <summary>
        /// Image decoder context used when decoding image XObjects and inline images.
        /// </summary>
        internal PdfImageDecoderContext PublishPage
        {
            get
            {
                return lineCount;
            }

            set
            {
                lineCount = value;
            }
        }

        /// <summary>
        /// Error-handling mode consulted by every error path in this class.
        /// </summary>
        internal PdfRenderingErrorHandling NavigateToolbox
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Returns a state for a new stack level. It pops one from the pool when the pool is not
        /// empty, otherwise allocates one, and then loads it from optionsToken through
        /// UpdateFromGraphicsState. For example, after q Q q, the second q gets back the object
        /// that the first Q released.
        /// </summary>
        private PdfRenderingGraphicsState FreeSolution(PdfRenderingGraphicsState optionsToken)
        {
            PdfRenderingGraphicsState a;
            if (variableHandle.Count == 0)
            {
                a = new PdfRenderingGraphicsState();
            }
            else
            {
                a = variableHandle.Pop();
            }

            a.UpdateFromGraphicsState(optionsToken);
            return a;
        }

        /// <summary>
        /// Runs after every painting operator, whether or not anything was painted, so a pending
        /// clip never outlives the path it came from.
        /// </summary>
        private void DetachActivity()
        {
            nameToken = null;
            userDataInitialized.BatchBuildSymbol();
        }

        /// <summary>
        /// Handles one operator in two passes. Marked-content bookkeeping runs first. Then the
        /// second if/else chain handles at most one operator type, so BDC, BMC and EMC fall through
        /// it and end in the unknown-operator check, which they pass because they are defined enum
        /// values.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Invalid operands are handled by mode. ThrowException and ThrowExceptionForAnyErrors
            // throw without recording. The other modes record the error; IgnorePageContentErrors
            // and IgnoreAllErrors then throw, and the continue modes return so the operator is
            // skipped.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string a = string.Format(StoreList.ChangeDomain(2199), op, doubleOperands[0], objectOperands.Count);
                if (address == PdfRenderingErrorHandling.ThrowException || address == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(a);
                }

                PdfRenderingError b = new PdfRenderingError(optionsToken, PdfRenderingErrorType.InvalidPageContentOperator, a);
                nodeSet.Add(b);
                if (address == PdfRenderingErrorHandling.IgnorePageContentErrors || address == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(b.Message);
                }

                return;
            }

            // BDC is visible only if the enclosing content is visible and OrderToolbox accepts its
            // group. The group is checked only when the tag matches the fixed name and its
            // property resource is found. Example: a hidden outer group followed by a visible
            // inner group pushes false, so the inner content stays hidden.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentSequence)
            {
                if (nodeCount != PdfLayerRenderTarget.All)
                {
                    bool c = true;
                    // Both the tag and the properties operand are needed. With fewer operands, c
                    // stays true and the group simply inherits the outer visibility.
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName d = objectOperands[0] as PdfCosName;
                        if (d != null)
                        {
                            if (d.Value == StoreList.ChangeDomain(2409))
                            {
                                PdfCosName e = objectOperands[1] as PdfCosName;
                                if (e != null)
                                {
                                    PdfCosDictionary f = (context as PdfContentStreamContainer).GetPropertyResource(e);
                                    if (f != null)
                                    {
                                        c = OrderToolbox(f, nodeCount);
                                    }
                                }
                            }
                        }
                    }

                    // The combined value is pushed as well as assigned, so EMC can restore the
                    // outer visibility from the entry below it.
                    nodeAvailable.Push(c & sessionEnabled);
                    sessionEnabled = c & sessionEnabled;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (nodeCount != PdfLayerRenderTarget.All)
                {
                    bool g = nodeAvailable.Count > 0 ? nodeAvailable.Peek() : true;
                    nodeAvailable.Push(g);
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (nodeCount != PdfLayerRenderTarget.All)
                {
                    // An extra EMC on an empty stack is tolerated, and visibility then falls back
                    // to true.
                    if (nodeAvailable.Count > 0)
                    {
                        nodeAvailable.Pop();
                    }

                    sessionEnabled = nodeAvailable.Count > 0 ? nodeAvailable.Peek() : true;
                }
            }

            // Save clones the top state into a pooled object, pushes it, and passes the new top to
            // queryHeader.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.DoubleSaveGraphicsState)
            {
                PdfGraphicsState h = graphicsState.Peek();
                graphicsState.Push(FreeSolution(h as PdfRenderingGraphicsState));
                queryHeader((graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Restore drops any pending clip before the stack changes.
                nameToken = null;
                // RestoreGraphicsState never pops the bottom state. A restore at depth one becomes
                // a TooManyGraphicsStateRestores error under the same mode rules as invalid
                // operands.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState i = graphicsState.Peek();
                    graphicsState.Pop();
                    // The popped state goes back into the pool for the next save.
                    variableHandle.Push(i as PdfRenderingGraphicsState);
                    i = graphicsState.Peek();

                    captionSet(i as PdfRenderingGraphicsState);
                }
                else
                {
                    if (address == PdfRenderingErrorHandling.ThrowException || address == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(StoreList.ChangeDomain(2416));
                    }

                    PdfRenderingError j = new PdfRenderingError(optionsToken, PdfRenderingErrorType.TooManyGraphicsStateRestores, StoreList.ChangeDomain(2416));
                    nodeSet.Add(j);
                    if (address == PdfRenderingErrorHandling.IgnorePageContentErrors || address == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(j.Message);
                    }

                    return;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsStateParametersFromDictionary)
            {
                // gs applies the named graphics-state dictionary to the current top state.
                PdfCosName k = objectOperands[0] as PdfCosName;
                AllocateCommand(k, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.SetColorSpaceForStroking)
            {
                // CS passes the colour-space name to RebuildNetwork, which the device-colour
                // operators below also use for stroking.
                PdfCosName l = objectOperands[0] as PdfCosName;
                RebuildNetwork(l);
            }
            else if (op == PdfContentStreamOperatorType.SetColorSpaceForFilling)
            {
                // cs passes the name to OrderDialog, the fill-side counterpart.
                PdfCosName m = objectOperands[0] as PdfCosName;
                OrderDialog(m);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // SC copies as many operands as the stroke colour space has components, starting
                // at index 1. For a three-component space, operands 1 to 3 become the colour and
                // any further operands are ignored.
                PdfGraphicsState cm = graphicsState.Peek();

                double[] n = new double[cm.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, n, 0, n.Length);
                cm.StrokeColor = n;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN does nothing until a stroke colour space is set. For Pattern spaces, the
                // first object operand names the pattern resource and is also stored as the
                // colour-space ID.
                PdfGraphicsState o = graphicsState.Peek();

                if (o.StrokeColorSpace != null)
                {
                    if (o.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        o.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary p = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (p != null)
                        {
                            // PatternType defaults to 0, which matches neither branch, so a
                            // pattern without that key only records its name.
                            int q = (int)p.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (q == 1)
                            {
                                // For a tiling pattern with PaintType 2, the colour comes from the
                                // operands, and exactly four values from index 1 are copied
                                // whatever the underlying space is. PaintType defaults to 1, which
                                // skips the copy.
                                if ((int)p.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] r = new double[4];
                                    Array.Copy(doubleOperands, 1, r, 0, r.Length);
                                    o.StrokeColor = r;
                                }

                                // Tiling patterns are handed to pathID with true for stroking; the
                                // shading case instead builds a GraphicPattern whose shading uses
                                // the pattern's own matrix.
                                pathID(p, o as PdfRenderingGraphicsState, true);
                            }
                            else if (q == 2)
                            {
                                (o as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (o as PdfRenderingGraphicsState).StrokePattern.Shading = RegisterConnection(o, p);
                            }
                        }
                    }
                    else
                    {
                        // Non-pattern spaces behave like SC.
                        double[] s = new double[o.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, s, 0, s.Length);
                        o.StrokeColor = s;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                // sc is the fill-side counterpart of SC and reads its component count from the
                // fill colour space.
                PdfGraphicsState cy = graphicsState.Peek();

                double[] t = new double[cy.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, t, 0, t.Length);
                cy.FillColor = t;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // scn mirrors SCN for filling, with the same defaults and the same four-value copy
                // for PaintType 2; it passes false to pathID.
                PdfGraphicsState u = graphicsState.Peek();

                if (u.FillColorSpace != null)
                {
                    if (u.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        u.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary v = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (v != null)
                        {
                            int w = (int)v.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (w == 1)
                            {
                                if ((int)v.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] x = new double[4];
                                    Array.Copy(doubleOperands, 1, x, 0, x.Length);
                                    u.FillColor = x;
                                }

                                pathID(v, u as PdfRenderingGraphicsState, false);
                            }
                            else if (w == 2)
                            {
                                (u as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (u as PdfRenderingGraphicsState).FillPattern.Shading = RegisterConnection(u, v);
                            }
                        }
                    }
                    else
                    {
                        double[] y = new double[u.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, y, 0, y.Length);
                        u.FillColor = y;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceToDeviceRGBAndColor)
            {
                // RG first selects DeviceRGB through the same helper as CS, then copies that
                // space's component count; the k and g variants below do the same with CMYK and
                // Gray.
                RebuildNetwork(PdfNames.DeviceRGB);
                PdfGraphicsState dl = graphicsState.Peek();

                double[] z = new double[dl.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, z, 0, z.Length);
                dl.StrokeColor = z;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpaceToDeviceRGBAndColor)
            {
                // rg selects DeviceRGB for filling before reading the colour.
                OrderDialog(PdfNames.DeviceRGB);
                PdfGraphicsState @do = graphicsState.Peek();

                double[] aa = new double[@do.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, aa, 0, aa.Length);
                @do.FillColor = aa;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceToDeviceCMYKAndColor)
            {
                RebuildNetwork(PdfNames.DeviceCMYK);
                PdfGraphicsState dp = graphicsState.Peek();

                double[] ab = new double[dp.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ab, 0, ab.Length);
                dp.StrokeColor = ab;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpaceToDeviceCMYKAndColor)
            {
                OrderDialog(PdfNames.DeviceCMYK);
                PdfGraphicsState dr = graphicsState.Peek();

                double[] ac = new double[dr.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ac, 0, ac.Length);
                dr.FillColor = ac;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpaceToDeviceGrayAndColor)
            {
                RebuildNetwork(PdfNames.DeviceGray);
                PdfGraphicsState dt = graphicsState.Peek();

                double[] ad = new double[dt.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ad, 0, ad.Length);
                dt.StrokeColor = ad;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpaceToDeviceGrayAndColor)
            {
                OrderDialog(PdfNames.DeviceGray);
                PdfGraphicsState dw = graphicsState.Peek();

                double[] ae = new double[dw.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ae, 0, ae.Length);
                dw.FillColor = ae;
            }
            else if (op == PdfContentStreamOperatorType.SetCurrentTransformationMatrix)
            {
                // cm builds a matrix from operands 1 to 6 and multiplies it into the current CTM
                // in place.
                PdfMatrix af = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState.Peek().CTM.Multiply(af, false);
            }
            else if (op == PdfContentStreamOperatorType.PathMoveTo)
            {
                // m and l extend the shared path with the point given by operands 1 and 2.
                userDataInitialized.Reduce(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.PathLineTo)
            {
                userDataInitialized.ReplaceTreeNode(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                // re x y w h traces four corners and closes. For re 10 20 30 40 it moves to
                // (10,20), draws lines to (40,20), (40,60) and (10,60), closes with DeleteDisk
                // (the same call as h), and then calls UnregisterDatabase at (10,20).
                double ag = doubleOperands[1];
                double ah = doubleOperands[2];
                double ai = doubleOperands[3];
                double aj = doubleOperands[4];
                userDataInitialized.Reduce(ag, ah);
                userDataInitialized.ReplaceTreeNode(ag + ai, ah);
                userDataInitialized.ReplaceTreeNode(ag + ai, ah + aj);
                userDataInitialized.ReplaceTreeNode(ag, ah + aj);
                userDataInitialized.DeleteDisk();
                userDataInitialized.UnregisterDatabase(ag, ah);
            }
            else if (op == PdfContentStreamOperatorType.CurveTo)
            {
                // c passes all six operands; the v and y variants below each pass four.
                userDataInitialized.CloseSolution(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.CurveToReplace_v)
            {
                userDataInitialized.QuoteStream(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.CurveToReplace_y)
            {
                userDataInitialized.AllocateAddin(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.PathClosePath)
            {
                // h closes the current subpath of the shared path.
                userDataInitialized.DeleteDisk();
            }
            else if (op == PdfContentStreamOperatorType.PathStroke)
            {
                // S applies only a pending clip here, without checking visibility, and then resets
                // the path.
                if (nameToken != null)
                {
                    handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                    nameToken = null;
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.StrokeColorRendering)
            {
                (graphicsState.Peek()).LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Join)
            {
                (graphicsState.Peek()).LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Cap)
            {
                (graphicsState.Peek()).LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorRenderingType)
            {
                // d takes its phase from numeric operand 1 and its dash lengths from the array
                // operand, converted by ViewEventArgs.ChangeDomain.
                PdfGraphicsState ec = graphicsState.Peek();

                ec.DashPhase = doubleOperands[1];
                ec.DashPattern = ViewEventArgs.ChangeDomain(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.CloseFillStrokePath)
            {
                // In a hidden layer nothing is painted and any pending clip is not applied, but the
                // path is still reset, which drops the pending clip.
                if (sessionEnabled)
                {
                    // The path is painted first and the pending clip is applied afterwards, using
                    // the fill rule stored with it rather than the painting operator's rule.
                    logSet(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.CloseEOFillStrokePath)
            {
                if (sessionEnabled)
                {
                    // The even-odd close variant first closes the subpath with DeleteDisk before
                    // handing the path to logSet.
                    userDataInitialized.DeleteDisk();
                    logSet(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.FillPath || op == PdfContentStreamOperatorType.FillPath_ObsoleteNoEvenOddSupport)
            {
                if (sessionEnabled)
                {
                    // f and its obsolete alias both fill with the winding rule through
                    // childKeywords.
                    childKeywords(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.FillEOPath)
            {
                if (sessionEnabled)
                {
                    // f* fills with the even-odd rule.
                    childKeywords(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.FillStrokePath)
            {
                if (sessionEnabled)
                {
                    // B closes the subpath first, then calls wrapperInstance with the winding
                    // rule; B* below does the same with even-odd.
                    userDataInitialized.DeleteDisk();
                    wrapperInstance(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.FillEOStrokePath)
            {
                if (sessionEnabled)
                {
                    userDataInitialized.DeleteDisk();
                    wrapperInstance(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.Clip)
            {
                if (sessionEnabled)
                {
                    // The clip operator calls wrapperInstance like B but without closing the path
                    // first, and under the same visibility check.
                    wrapperInstance(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.EOClip)
            {
                if (sessionEnabled)
                {
                    // The even-odd clip operator mirrors the one above.
                    wrapperInstance(userDataInitialized, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
                    if (nameToken != null)
                    {
                        handlerDisposed(nameToken, (PdfRenderingGraphicsState)graphicsState.Peek(), urlAvailable, false);
                        nameToken = null;
                    }
                }

                DetachActivity();
            }
            else if (op == PdfContentStreamOperatorType.ModifyClippingWriting)
            {
                // A path with exactly two points whose first recorded operator is 0 is ignored
                // here and no clip is queued. Otherwise the current path object itself, not a
                // copy, becomes the pending clip with the winding rule.
                if (userDataInitialized.PointsCount == 2)
                {
                    if (userDataInitialized.Operators[userDataInitialized.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                nameToken = userDataInitialized;
                urlAvailable = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.ModifyEOClippingPath)
            {
                // Same test as above; the path is queued with the even-odd rule.
                if (userDataInitialized.PointsCount == 2)
                {
                    if (userDataInitialized.Operators[userDataInitialized.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                nameToken = userDataInitialized;
                urlAvailable = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.DefineShadingPattern)
            {
                // sh builds the named shading with a copy of the current CTM and passes it to
                // session, only while visible.
                if (sessionEnabled)
                {
                    PdfCosName ak = objectOperands[0] as PdfCosName;
                    GraphicShading al = RegisterConnection((graphicsState.Peek()), ak);
                    session(al, (PdfRenderingGraphicsState)graphicsState.Peek());
                }
            }
            else if (op == PdfContentStreamOperatorType.InvokeXObject)
            {
                // In hidden content, the XObject is neither looked up nor reported.
                if (!sessionEnabled)
                {
                    return;
                }

                PdfCosName am = objectOperands[0] as PdfCosName;
                PdfCosObject an = (context as PdfContentStreamContainer).GetXObjectResource(am);
                if (an != null)
                {
                    PdfCosStream ao = an as PdfCosStream;
                    if (ao == null)
                    {
                        // A resource that is not a stream is reported as InvalidObjectType.
                        // ThrowExceptionForAnyErrors throws without recording, the other listed
                        // modes record, IgnoreAllErrors then throws, and any unlisted mode does
                        // nothing; the two error switches below follow the same scheme.
                        switch (address)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(StoreList.ChangeDomain(2546) + am.Value + StoreList.ChangeDomain(2563));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError ap = new PdfRenderingError(optionsToken, PdfRenderingErrorType.InvalidObjectType, StoreList.ChangeDomain(2546) + am.Value + StoreList.ChangeDomain(2563));
                                nodeSet.Add(ap);
                                if (address == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(ap.Message);
                                }

                                break;
                        }
                    }
                    else
                    {
                        // Empty stream data is reported, but processing continues to the Subtype
                        // check, so the decoder still runs for it.
                        if (ao.InternalStream == null || ao.InternalStream.Length == 0)
                        {
                            switch (address)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(StoreList.ChangeDomain(2610) + am.Value);
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError @as = new PdfRenderingError(optionsToken, PdfRenderingErrorType.MissingImageData, StoreList.ChangeDomain(2610) + am.Value);
                                    nodeSet.Add(@as);
                                    if (address == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(@as.Message);
                                    }

                                    break;
                            }
                        }

                        // A stream without a Subtype name is skipped silently.
                        PdfCosName ar = (ao[PdfNames.Subtype] as PdfCosName);
                        if (ar == null)
                        {
                        }
                        else if (ar.Value == StoreList.ChangeDomain(2661))
                        {
                            // Image branch: the stream is decoded with lineCount, image masks go
                            // to previousVersion and other images to syncObjectLength, and the
                            // method returns. The error below is reached only when decoding yields
                            // nothing or no ImageStream.
                            PdfVisualImage at = PdfImageDecoder.Decode(ao, true, true, false, lineCount);
                            if (at != null)
                            {
                                if (at.ImageStream != null)
                                {
                                    if (at.IsImageMask)
                                    {
                                        previousVersion(new GraphicImage(new ImageRenderingSurface(at, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                                    }
                                    else
                                    {
                                        syncObjectLength(new GraphicImage(new ImageRenderingSurface(at, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                                    }

                                    return;
                                }
                            }

                            switch (address)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(StoreList.ChangeDomain(2674) + am.Value + StoreList.ChangeDomain(2709));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError au = new PdfRenderingError(optionsToken, PdfRenderingErrorType.MissingImageData, StoreList.ChangeDomain(2674) + am.Value + StoreList.ChangeDomain(2709));
                                    nodeSet.Add(au);
                                    if (address == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(au.Message);
                                    }

                                    break;
                            }
                        }
                        else if (ar.Value == StoreList.ChangeDomain(2752))
                        {
                            // Form branch: Parent points at the current container only while
                            // lastName runs and is then set to null, so afterwards the stream
                            // dictionary has no Parent entry.
                            ao[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                            lastName(ao, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                            ao[PdfNames.Parent] = null;
                        }
                    }
                }
                else
                {
                    // A name that resolves to nothing is reported as MissingObject.
                    switch (address)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(StoreList.ChangeDomain(2546) + am.Value + StoreList.ChangeDomain(2763));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError av = new PdfRenderingError(optionsToken, PdfRenderingErrorType.MissingObject, StoreList.ChangeDomain(2546) + am.Value + StoreList.ChangeDomain(2763));
                            nodeSet.Add(av);
                            if (address == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(av.Message);
                            }

                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.InlineImageBeginData)
            {
                // HandleInlineImage runs before the visibility check, so the inline image data is
                // read even inside hidden content; only drawing is skipped.
                PdfVisualImage aw = (this.HandleInlineImage(context as PdfContentStreamContainer, null, true, lineCount));
                if (!sessionEnabled)
                {
                    return;
                }
                if (aw != null)
                {
                    if (aw.ImageStream != null)
                    {
                        if (aw.IsImageMask)
                        {
                            previousVersion(new GraphicImage(new ImageRenderingSurface(aw, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                        }
                        else
                        {
                            syncObjectLength(new GraphicImage(new ImageRenderingSurface(aw, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                        }

                        return;
                    }
                }

                // Reached only when the inline image could not be decoded or has no ImageStream.
                switch (address)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(StoreList.ChangeDomain(2802));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError ax = new PdfRenderingError(optionsToken, PdfRenderingErrorType.MissingImageData, StoreList.ChangeDomain(2802));
                        nodeSet.Add(ax);
                        if (address == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(ax.Message);
                        }

                        break;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // BT advances the text-object counter, sets Tm and Tlm to one shared identity
                // matrix, and gives HideCondition a separate identity. HideCondition is the glyph
                // position that BuildQueue advances.
                PdfRenderingGraphicsState iy = (PdfRenderingGraphicsState)graphicsState.Peek();
                activeWindow++;
                iy.AllocateConnection = activeWindow;
                iy.Tm = new PdfMatrix();
                iy.Tlm = iy.Tm;
                iy.HideCondition = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                PdfRenderingGraphicsState ay = (PdfRenderingGraphicsState)graphicsState.Peek();
                // ET applies a text clip collected in FindAspect, with the winding rule and a true
                // flag, and then clears it.
                if (ay.FindAspect != null)
                {
                    handlerDisposed(ay.FindAspect, ay, PdfFillMode.Winding, true);
                    ay.FindAspect = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                // Tm and Tlm share the new matrix, while HideCondition gets its own copy, so glyph
                // advances do not move the line matrix.
                PdfMatrix az = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState je = (PdfRenderingGraphicsState)graphicsState.Peek();
                je.Tm = az;
                je.Tlm = az;
                je.HideCondition = new PdfMatrix(az);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRenderingModeType)
            {
                // Tr converts the numeric mode to the enum through an int cast.
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
            }
            else if (op == PdfContentStreamOperatorType.SetHorizontalScaling)
            {
                // Tz is a percentage: Tz 50 stores 0.5, which BuildQueue and ReplaceForm then use
                // as a multiplier.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                // Ts stores the text rise, which becomes the vertical offset of the font matrix in
                // BuildQueue.
                graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                // Td translates the line matrix in place, then gives Tm and HideCondition separate
                // copies of the result.
                PdfRenderingGraphicsState jl = (PdfRenderingGraphicsState)graphicsState.Peek();
                jl.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                jl.Tm = new PdfMatrix(jl.Tlm);
                jl.HideCondition = new PdfMatrix(jl.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionAndLeading)
            {
                PdfRenderingGraphicsState jo = (PdfRenderingGraphicsState)graphicsState.Peek();
                // TD sets the leading to minus ty. For TD 0 -14, the leading becomes 14 and the
                // line moves down 14.
                jo.TextLeading = -doubleOperands[2];
                jo.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                jo.Tm = new PdfMatrix(jo.Tlm);
                jo.HideCondition = new PdfMatrix(jo.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLine)
            {
                PdfRenderingGraphicsState ba = (PdfRenderingGraphicsState)graphicsState.Peek();
                // T* moves down by the current leading, using the same translate-then-copy order
                // as Td.
                ba.Tlm.Translate(0, -ba.TextLeading);
                ba.Tm = new PdfMatrix(ba.Tlm);
                ba.HideCondition = new PdfMatrix(ba.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.SetFontAndFontSize)
            {
                // Tf resolves the font through SplitActivity, which may return null, and stores
                // the size.
                PdfCosName bb = objectOperands[0] as PdfCosName;
                double bc = doubleOperands[1];
                PdfRenderingGraphicsState bd = (PdfRenderingGraphicsState)graphicsState.Peek();
                bd.LoadProcess = SplitActivity(bd, bb);
                bd.FontSize = bc;
            }
            else if (op == PdfContentStreamOperatorType.DrawText || op == PdfContentStreamOperatorType.DrawTextR)
            {
                // Tj and its companion operator lay out glyphs only while visible.
                if (sessionEnabled)
                {
                    CloseServer(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.MoveToNextLineShowText)
            {
                // The quote operator moves to the next line and shows text, and the whole
                // operator, including the line move, is skipped while hidden.
                if (sessionEnabled)
                {
                    PdfRenderingGraphicsState be = (PdfRenderingGraphicsState)graphicsState.Peek();
                    be.Tlm.Translate(0, -be.TextLeading);
                    be.Tm = new PdfMatrix(be.Tlm);
                    be.HideCondition = new PdfMatrix(be.Tlm);

                    CloseServer(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.MoveToNextLineShowTextWithSpacing)
            {
                if (sessionEnabled)
                {
                    // The double-quote operator sets word spacing from operand 1 and character
                    // spacing from operand 2 before the line move, so both already apply to this
                    // string.
                    PdfRenderingGraphicsState bf = (PdfRenderingGraphicsState)graphicsState.Peek();
                    bf.WordSpacing = doubleOperands[1];
                    bf.CharacterSpacing = doubleOperands[2];
                    bf.Tlm.Translate(0, -bf.TextLeading);
                    bf.Tm = new PdfMatrix(bf.Tlm);
                    bf.HideCondition = new PdfMatrix(bf.Tlm);

                    CloseServer(objectOperands[0]);
                }
            }
            else
            {
                // Only operator values outside the enum are reported here; defined operators with
                // no branch are ignored. ThrowException throws directly here, and
                // IgnorePageContentErrors and IgnoreAllErrors record the error and then throw.
                if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    string bg = StoreList.ChangeDomain(2887);
                    switch (address)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidPageContentException(bg);
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                            PdfRenderingError bh = new PdfRenderingError(optionsToken, PdfRenderingErrorType.InvalidPageContentToken, bg);
                            nodeSet.Add(bh);
                            if (address == PdfRenderingErrorHandling.IgnoreAllErrors || address == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(bg);
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// No work is left to finish when parsing ends.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Applies a named graphics-state dictionary to variableHandle; a missing dictionary leaves
        /// the state unchanged. Each value defaults to the current one, so absent keys keep their
        /// setting. For example, a dictionary holding only LW 2 changes the line width alone.
        /// </summary>
        private void AllocateCommand(PdfCosName optionsToken, PdfGraphicsState variableHandle)
        {
            PdfCosDictionary a = (context as PdfContentStreamContainer).GetGraphicsStateResource(optionsToken);
            if (a != null)
            {
                variableHandle.LineWidth = a.GetKeyValueAsNumber(PdfNames.LW, variableHandle.LineWidth);
                variableHandle.LineCap = (PdfLineCap)(int)a.GetKeyValueAsNumber(PdfNames.LC, (double)variableHandle.LineCap);
                variableHandle.LineJoin = (PdfLineJoin)(int)a.GetKeyValueAsNumber(PdfNames.LJ, (double)variableHandle.LineJoin);
                variableHandle.MiterLimit = a.GetKeyValueAsNumber(PdfNames.ML, variableHandle.MiterLimit);
                variableHandle.FillAlpha = a.GetKeyValueAsNumber(PdfNames.ca, variableHandle.FillAlpha);
                variableHandle.StrokeAlpha = a.GetKeyValueAsNumber(PdfNames.CA, variableHandle.StrokeAlpha);

                // A soft-mask dictionary is built into a mask using idHeader. A name equal to the
                // fixed constant clears the mask, and any other name leaves it as it was.
                PdfCosDictionary b = a[PdfNames.SMask] as PdfCosDictionary;
                if (b != null)
                {
                    (variableHandle as PdfRenderingGraphicsState).DetachFunction = GraphicSoftMask.CheckMenuItem(b, idHeader);
                }
                else
                {
                    PdfCosName c = a[PdfNames.SMask] as PdfCosName;
                    if (c != null)
                    {
                        if (c.Value == StoreList.ChangeDomain(2960))
                        {
                            (variableHandle as PdfRenderingGraphicsState).DetachFunction = null;
                        }
                    }
                }

                // valuesInstance is notified even when no SMask key was present.
                valuesInstance(variableHandle as PdfRenderingGraphicsState);

                try
                {
                    // A missing BM uses a default constant, and one other constant is mapped to
                    // that default too. The first character is dropped and the rest is parsed
                    // case-insensitively. Any failure is swallowed, which leaves BlendMode
                    // unchanged and skips the childData call.
                    string d = a.GetKeyValueAsString(PdfNames.BM, StoreList.ChangeDomain(2971));
                    if (d == StoreList.ChangeDomain(2986))
                    {
                        d = StoreList.ChangeDomain(2971);
                    }

                    variableHandle.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), d.Substring(1), true);
                    childData(variableHandle as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks up a named shading resource and builds it; a name with no resource yields null.
        /// </summary>
        private GraphicShading RegisterConnection(PdfGraphicsState optionsToken, PdfCosName variableHandle)
        {
            PdfCosDictionary a = (context as PdfContentStreamContainer).GetShadingResource(variableHandle);
            return RegisterConnection(optionsToken, a);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern, recognised by having a
        /// PatternType key. For a pattern, the Matrix entry is read if present, and the inner
        /// Shading dictionary is built with idHeader. Returns null when nothing can be built.
        /// </summary>
        private GraphicShading RegisterConnection(PdfGraphicsState optionsToken, PdfCosDictionary variableHandle)
        {
            GraphicShading a = null;
            PdfMatrix b = null;
            if (variableHandle != null)
            {
                if (variableHandle[PdfNames.PatternType] != null)
                {
                    PdfCosArray c = variableHandle[PdfNames.Matrix] as PdfCosArray;
                    if (c != null)
                    {
                        // Reads the first six numbers of the pattern's Matrix array.
                        double[] d = ViewEventArgs.ChangeDomain(c);
                        b = new PdfMatrix(d[0], d[1], d[2], d[3], d[4], d[5]);
                    }

                    variableHandle = variableHandle[PdfNames.Shading] as PdfCosDictionary;
                }

                if (variableHandle != null)
                {
                    a = GraphicShading.PublishDockingPane(variableHandle, idHeader);
                }
            }

            if (a != null)
            {
                // With a pattern matrix, both Matrix and CTM refer to that same object. Otherwise
                // Matrix is identity and CTM is a copy of the current CTM, which is the path taken
                // by sh and by patterns without a Matrix.
                if (b != null)
                {
                    a.Matrix = b;
                    a.CTM = b;
                }
                else
                {
                    a.Matrix = new PdfMatrix();
                    a.CTM = new PdfMatrix(optionsToken.CTM);
                }
            }

            return a;
        }

        /// <summary>
        /// Resolves a font resource into MenuItemOptions and records its dictionary on the state.
        /// It checks the name cache first, then the object-number cache, and builds a new font only
        /// when both miss.
        /// </summary>
        private MenuItemOptions SplitActivity(PdfGraphicsState optionsToken, PdfCosName variableHandle)
        {
            MenuItemOptions a = null;
            string b = StoreList.ChangeDomain(3093) + variableHandle.Value;
            long c = 0;
            PdfCosDictionary d = (context as PdfContentStreamContainer).GetFontResource(variableHandle);
            // A missing font is reported by mode, then replaced with a Type1 WinAnsiEncoding
            // dictionary using a fixed BaseFont, so later text can still be laid out.
            if (d == null)
            {
                string e = StoreList.ChangeDomain(3098) + variableHandle.Value + StoreList.ChangeDomain(3109);
                switch (address)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(e);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError f = new PdfRenderingError(this.optionsToken, PdfRenderingErrorType.MissingObject, e);
                        nodeSet.Add(f);
                        if (address == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(e);
                        }
                        break;
                }

                d = new PdfCosDictionaryContainer();
                d[PdfNames.Type] = PdfNames.Font;
                d[PdfNames.Subtype] = PdfNames.Type1;
                d[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                d[PdfNames.BaseFont] = new PdfCosName(StoreList.ChangeDomain(3142));
            }
            else
            {
                // Only container dictionaries provide an object number. Otherwise c stays 0, which
                // keeps the font out of the shared cache.
                PdfCosDictionaryContainer h = d as PdfCosDictionaryContainer;
                if (h != null)
                {
                    c = h.OriginalObjectNumber;
                }
            }

            // FontDictionary is set even when the font itself comes from a cache.
            optionsToken.FontDictionary = d;
            // The name cache wins: if the same resource name was cached earlier in this parser, it
            // is used even when the object-number cache would hold a different entry.
            if (optionsMap.ContainsKey(b) == true)
            {
                a = (MenuItemOptions)optionsMap[b];
            }
            else if (c != 0 && userDataLength.ContainsKey(c) == true)
            {
                a = (MenuItemOptions)userDataLength[c];
            }
            else
            {
                // Subtype decides the builder whenever it is present. The first constant uses
                // ChangeDomain, the fifth uses CheckMenuItem, and every other subtype uses
                // RemoveGroup. Without a Subtype, CharProcs selects CheckMenuItem, then
                // DescendantFonts selects ChangeDomain, and otherwise RemoveGroup is used.
                PdfCosName i = d[PdfNames.Subtype] as PdfCosName;
                PdfCosObject j = d[PdfNames.DescendantFonts];
                PdfCosObject k = d[PdfNames.CharProcs];
                if (i != null)
                {
                    if (i.Value == StoreList.ChangeDomain(3163))
                    {
                        a = PluginQueue.ChangeDomain(d, reasonInstance);
                    }
                    else if (i.Value == StoreList.ChangeDomain(3176))
                    {
                        a = PluginQueue.RemoveGroup(d, reasonInstance);
                    }
                    else if (i.Value == StoreList.ChangeDomain(3189))
                    {
                        a = PluginQueue.RemoveGroup(d, reasonInstance);
                    }
                    else if (i.Value == StoreList.ChangeDomain(3206))
                    {
                        a = PluginQueue.RemoveGroup(d, reasonInstance);
                    }
                    else if (i.Value == StoreList.ChangeDomain(3225))
                    {
                        a = PluginQueue.CheckMenuItem(d);
                    }
                    else
                    {
                        a = PluginQueue.RemoveGroup(d, reasonInstance);
                    }
                }
                else if (k != null)
                {
                    a = PluginQueue.CheckMenuItem(d);
                }
                else if (j != null)
                {
                    a = PluginQueue.ChangeDomain(d, reasonInstance);
                }
                else
                {
                    a = PluginQueue.RemoveGroup(d, reasonInstance);
                }

                // Only non-null results are cached, so a font that fails to build is tried again
                // on every Tf that names it.
                if (a != null)
                {
                    optionsMap[b] = a;
                    if (c != 0)
                    {
                        userDataLength[c] = a;
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Shows a string or array with the state's font. Without a font it returns before anything
        /// else, including the ExitDatabase call at the end. Each call starts a new glyph list.
        /// </summary>
        private void CloseServer(PdfCosObject optionsToken)
        {
            PdfRenderingGraphicsState a = (graphicsState.Peek() as PdfRenderingGraphicsState);
            if (a.LoadProcess == null)
            {
                return;
            }

            a.AttachEmulator = new List<GlyphDisplayContext>();
            if (optionsToken.Type == PdfCosObjectType.Array)
            {
                PdfCosArray b = optionsToken as PdfCosArray;
                for (int c = 0; c < b.Length; c++)
                {
                    if (b[c].Type == PdfCosObjectType.String)
                    {
                        CheckAction(a, (PdfCosString)b[c]);
                    }
                    else if (b[c].Type == PdfCosObjectType.Number)
                    {
                        // An array number moves the position back by n/1000 of the font size. With
                        // -250 at size 12, the value passed is +3.0, which ReplaceForm then
                        // multiplies by horizontal scaling for horizontal fonts.
                        ReplaceForm(a, -((PdfCosNumber)(b[c])).Value * a.FontSize * 0.001);
                    }
                }
            }
            else if (optionsToken.Type == PdfCosObjectType.String)
            {
                PdfCosString d = optionsToken as PdfCosString;
                CheckAction(a, d);
            }

            // reasonInitialized receives the state with the finished glyph list; the shared path
            // is then passed to ExitDatabase.
            reasonInitialized(a);
            userDataInitialized.ExitDatabase();
        }

        /// <summary>
        /// Walks the string bytes. AllocatePath decodes one code at offset b and reports its length
        /// in d, and ChangeVector maps the code to a glyph; a negative result skips placement. The
        /// offset advances by d each time, so each decode has to report a positive length.
        /// </summary>
        private void CheckAction(PdfRenderingGraphicsState optionsToken, PdfCosString variableHandle)
        {
            byte[] a = variableHandle.BinaryValue;
            int b = 0;
            int c = 0;
            int d = 0;
            int e = -1;
            while (b < a.Length)
            {
                c = optionsToken.LoadProcess.SaveTreeNode.AllocatePath(a, b, out d);
                e = optionsToken.LoadProcess.SaveTreeNode.ChangeVector(c);
                if (e >= 0)
                {
                    BuildQueue(optionsToken, e);
                }

                // Word spacing is added only for a one-byte code 32, after the glyph's own
                // advance. A multi-byte code equal to 32 gets none.
                if (c == 32 && d == 1)
                {
                    ReplaceForm(optionsToken, optionsToken.WordSpacing);
                }

                b += d;
            }
        }

        /// <summary>
        /// Moves the glyph position by variableHandle. Horizontal fonts scale the move by
        /// HorizontalScaling; vertical fonts move along y without scaling.
        /// </summary>
        private void ReplaceForm(PdfRenderingGraphicsState optionsToken, double variableHandle)
        {
            // Horizontal (LeftToRight)
            if (optionsToken.LoadProcess.AllocateAssembly == true)
            {
                optionsToken.HideCondition.Translate(variableHandle * optionsToken.HorizontalScaling, 0.0);
                return;
            }

            // Vertical (TopToBottom)
            optionsToken.HideCondition.Translate(0.0, variableHandle);
        }

        /// <summary>
        /// Places one glyph. The font matrix a is [size*Th 0 0 size 0 rise]; for size 12, Th 1 and
        /// rise 0 it scales by 12, and the glyph origin is the translation of HideCondition
        /// multiplied by a.
        /// </summary>
        private void BuildQueue(PdfRenderingGraphicsState optionsToken, int variableHandle)
        {
            PdfMatrix a = new PdfMatrix(optionsToken.FontSize * optionsToken.HorizontalScaling, 0.0, 0.0, optionsToken.FontSize, 0.0, optionsToken.TextRise);
            int b = optionsToken.LoadProcess.ClearReference(variableHandle);
            PdfMatrix c = null;

            // For vertical fonts the position is saved in c and shifted by metrics 3 and 4, which
            // are thousandths scaled by the font size; the saved position is restored at the end.
            if (optionsToken.LoadProcess.AllocateAssembly == false)
            {
                c = new PdfMatrix(optionsToken.HideCondition);
                optionsToken.LoadProcess.TestMemory(variableHandle, queryCollection);

                double qOffsetY1 = queryCollection[3] * 0.001;
                double qOffsetY2 = queryCollection[4] * 0.001;

                double da = qOffsetY1 * optionsToken.FontSize;
                double dd = qOffsetY2 * optionsToken.FontSize;

                optionsToken.HideCondition.Translate(-da, -dd);
            }

            PdfMatrix d = new PdfMatrix(optionsToken.HideCondition);
            d.Multiply(a);
            // The first glyph of a run stores its transform with translation zeroed in
            // CopyBookmark.
            if (optionsToken.AttachEmulator.Count == 0)
            {
                optionsToken.CopyBookmark = new PdfMatrix(d);
                optionsToken.CopyBookmark.TX = 0;
                optionsToken.CopyBookmark.TY = 0;
            }

            GlyphDisplayContext e = new GlyphDisplayContext();
            e.GlyphIndex = b;
            e.X = d.TX;
            e.Y = d.TY;
            optionsToken.AttachEmulator.Add(e);

            // JoinSymbol fills the buffer, and index 2 holds the advance width in thousandths.
            bool am = optionsToken.LoadProcess.JoinSymbol(variableHandle, queryCollection);
            double f = queryCollection[2];
            // A vector outline is built unless the outline source equals IconOptions.idHeader, or
            // the glyph is code 32 mapped to glyph 0 in a font whose SaveTreeNode.DeleteDisk
            // equals a fixed constant. A BaseFont equal to another constant forces f to 0.
            if (optionsToken.LoadProcess.RegisterNode.PrintWindow.RebuildControl != IconOptions.idHeader && !(variableHandle == 32 && b == 0 && optionsToken.LoadProcess.SaveTreeNode.DeleteDisk == StoreList.ChangeDomain(3238)))
            {
                if (optionsToken.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == StoreList.ChangeDomain(3271))
                {
                    f = 0;
                }

                // ExitDatabase runs on the shared path right before ClearDialog receives that path
                // to build the glyph outline.
                userDataInitialized.ExitDatabase();
                GlyphDefinition j = optionsToken.LoadProcess.RegisterNode.PrintWindow.ClearDialog(b, optionsToken.LoadProcess, f, userDataInitialized);
                e.VectorGlyph = j;
            }

            if (optionsToken.LoadProcess.AllocateAssembly == true)
            {
                // Horizontal advance is (width*0.001*size + Tc)*Th. For width 500, size 12, Tc 0.5
                // and Th 1, that is (6 + 0.5)*1 = 6.5.
                double k = ((queryCollection[2] * 0.001 * optionsToken.FontSize) + optionsToken.CharacterSpacing) * optionsToken.HorizontalScaling;
                optionsToken.HideCondition.Translate(k, 0.0);
            }
            else
            {
                // For vertical fonts the metrics are queried again, the saved position is
                // restored, and y moves by width*0.001*size + Tc, with no horizontal scaling.
                optionsToken.LoadProcess.TestMemory(variableHandle, queryCollection);
                double l = ((queryCollection[2] * 0.001 * optionsToken.FontSize) + optionsToken.CharacterSpacing);
                optionsToken.HideCondition = c;
                optionsToken.HideCondition.Translate(0.0, l);
            }
        }

        /// <summary>
        /// Decides whether the properties of a marked-content group are visible. It returns true
        /// when managerCollection is null or the Type matches neither constant. One constant marks
        /// a single group, checked by DisconnectStub; the other marks a membership dictionary that
        /// combines several groups.
        /// </summary>
        internal bool OrderToolbox(PdfCosDictionary optionsToken, PdfLayerRenderTarget variableHandle)
        {
            bool a = true;
            if (managerCollection != null)
            {
                string b = optionsToken.GetKeyValueAsString(PdfNames.Type, "");
                if (b == StoreList.ChangeDomain(3286))
                {
                    a = DisconnectStub(optionsToken, variableHandle);
                }
                else if (b == StoreList.ChangeDomain(3295))
                {
                    // OCGs may be an array or a single dictionary, which is wrapped in a
                    // one-element array.
                    PdfCosArray c = (optionsToken[PdfNames.OCGs] as PdfCosArray);
                    if (c == null)
                    {
                        PdfCosDictionary d = (optionsToken[PdfNames.OCGs] as PdfCosDictionary);
                        if (d != null)
                        {
                            c = new PdfCosArray();
                            c.Add(d);
                        }
                    }

                    if (c != null)
                    {
                        bool[] e = new bool[c.Length];
                        for (int f = 0; f < c.Length; f++)
                        {
                            e[f] = DisconnectStub(c[f] as PdfCosDictionary, variableHandle);
                        }

                        // The P policy defaults to one constant, the any-visible rule. For states
                        // [true,false]: all-visible gives false, any-visible true, none-visible
                        // false, not-all-visible true. An unrecognised policy keeps true, and an
                        // empty list gives true for the all rule and false for the any rule.
                        string g = optionsToken.GetKeyValueAsString(PdfNames.P, StoreList.ChangeDomain(3306));
                        if (g == StoreList.ChangeDomain(3319))
                        {
                            a = true;
                            for (int h = 0; h < e.Length; h++)
                            {
                                a = a & e[h];
                            }
                        }
                        else if (g == StoreList.ChangeDomain(3306))
                        {
                            a = false;
                            for (int i = 0; i < e.Length; i++)
                            {
                                a = a | e[i];
                            }
                        }
                        else if (g == StoreList.ChangeDomain(3332))
                        {
                            a = false;
                            for (int j = 0; j < e.Length; j++)
                            {
                                a = a | e[j];
                            }

                            a = !a;
                        }
                        else if (g == StoreList.ChangeDomain(3347))
                        {
                            a = true;
                            for (int k = 0; k < e.Length; k++)
                            {
                                a = a & e[k];
                            }

                            a = !a;
                        }
                    }
                }
            }

            return a;
        }

        /// <summary>
        /// Visibility of a single group. The target All is always visible. Otherwise it starts from
        /// the custom ViewState key, the Usage View state overrides that, and for the Print or
        /// Export target the matching Usage state overrides last; any other target stops after
        /// View.
        /// </summary>
        private bool DisconnectStub(PdfCosDictionary optionsToken, PdfLayerRenderTarget variableHandle)
        {
            if (variableHandle == PdfLayerRenderTarget.All)
            {
                return true;
            }

            // Any value other than the matching constant starts the group as hidden.
            bool a = optionsToken.GetKeyValueAsString(PdfCustomNames.ViewState, "") == StoreList.ChangeDomain(3362);
            PdfCosDictionary b = (optionsToken[PdfNames.Usage] as PdfCosDictionary);
            if (b != null)
            {
                PdfCosDictionary c = (b[PdfNames.View] as PdfCosDictionary);
                if (c != null)
                {
                    string d = c.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (d == StoreList.ChangeDomain(3362))
                    {
                        a = true;
                    }
                    else if (d == StoreList.ChangeDomain(3369))
                    {
                        a = false;
                    }
                }

                // Print and Export states are checked only when a Usage dictionary exists.
                switch (variableHandle)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary e = (b[PdfNames.Print] as PdfCosDictionary);
                        if (e != null)
                        {
                            string g = e.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (g == StoreList.ChangeDomain(3362))
                            {
                                a = true;
                            }
                            else if (g == StoreList.ChangeDomain(3369))
                            {
                                a = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary f = (b[PdfNames.Export] as PdfCosDictionary);
                        if (f != null)
                        {
                            string h = f.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (h == StoreList.ChangeDomain(3362))
                            {
                                a = true;
                            }
                            else if (h == StoreList.ChangeDomain(3369))
                            {
                                a = false;
                            }
                        }
                        break;
                }
            }

            return a;
        }
    }
}
