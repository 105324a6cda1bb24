/*
 * Interprets PDF page content operators one at a time. It keeps a stack of rendering graphics
 * states, the path being built, a pending clip and a stack of marked-content visibility flags.
 * Each operator reaches HandleOperator with its operands: state-setting operators update the top
 * state in place, and while content is visible, painting, shading, image, form and text operators
 * pass the current path or object and the top state to callback delegates held in the internal
 * fields. Text showing resolves a font through two caches, lays out the encoded bytes glyph by
 * glyph and advances a running position matrix. Failures follow the error-handling mode, which
 * records PdfRenderingError entries in the caller's list and may throw.
 */
namespace MivaFen.Render.Xamarin.Android;

using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

internal partial class StubSettings : PdfContentParser
{
    /// <summary>
    /// Integer stamped into every PdfRenderingError this parser creates; it comes from the
    /// constructor's int parameter.
    /// </summary>
    private int lastWrapper;
    /// <summary>
    /// Pool of graphics state objects released by restores. DeployMenuItem pops from it before
    /// allocating, so repeated save/restore cycles reuse objects instead of creating new ones.
    /// </summary>
    private Stack<PdfRenderingGraphicsState> managerID;
    /// <summary>
    /// Error list supplied by the caller. Every recorded PdfRenderingError is appended here, so the
    /// caller sees the errors after parsing even when no exception is thrown.
    /// </summary>
    private List<PdfRenderingError> versionID;
    /// <summary>
    /// When true, ChangeAssembly allocates a fresh GraphicPath at each reset. When false, it
    /// rewinds activeCaption in place to the cached outputCache move item, so any holder of the old
    /// path object sees it emptied.
    /// </summary>
    private bool handlerPosition;
    /// <summary>
    /// Integer passed through unchanged to GraphicSoftMask.SplitContext and
    /// GraphicShading.SelectDevice.
    /// </summary>
    private int lastQuery;
    /// <summary>
    /// Only its null-ness is read here: when it is null, PublishImage treats all optional content
    /// as visible.
    /// </summary>
    private PdfCosDictionary parentHandler;
    /// <summary>
    /// Render target for optional content. When it is All, the marked-content operators skip
    /// visibility tracking entirely and reasonList stays true.
    /// </summary>
    private PdfLayerRenderTarget containerHeader;
    /// <summary>
    /// One visibility flag per open marked-content level. The top flag is the effective visibility,
    /// and reasonList is refreshed from it when a level closes.
    /// </summary>
    private Stack<bool> managerHeader;
    /// <summary>
    /// Current visibility. Painting, text showing, shading and XObject operators draw nothing while
    /// it is false, but path building and graphics state changes still run, so the state stays
    /// correct when visibility returns.
    /// </summary>
    private bool reasonList;
    private string urlSet;
    /// <summary>
    /// Scratch buffer of 64 doubles filled by the font's ConnectAction and ClearDeployment.
    /// InsertRegistry reads entries 2, 3 and 4, so each read must come after the call that refills
    /// the buffer.
    /// </summary>
    private double[] rootLock;
    /// <summary>
    /// Path being built by the move, line, curve, rectangle and close operators; painting operators
    /// consume it and ChangeAssembly resets it.
    /// </summary>
    private GraphicPath activeCaption;
    /// <summary>
    /// Head move item that ChangeAssembly reuses when paths are rewound in place; it starts as
    /// command 1 with two zero coordinates.
    /// </summary>
    private GraphicPathItem outputCache;
    /// <summary>
    /// Pending clip path, set by EndPath or ClipPathWinding3 and applied through propStoreHandle at
    /// the next painting operator or NewPath. When set, it is the same object as activeCaption.
    /// </summary>
    private GraphicPath timerSet;
    /// <summary>
    /// Fill mode that belongs to the pending clip in timerSet.
    /// </summary>
    private PdfFillMode query;
    /// <summary>
    /// Clip depth. The second constructor seeds it from the parent state's ClipDepth, and
    /// ChangeQueue exposes it.
    /// </summary>
    private int pathEnabled;
    /// <summary>
    /// Counter that each BeginTextObject increments and copies into ShowCondition. It is seeded
    /// from the supplied state, so a parser built from an existing state continues that numbering.
    /// </summary>
    private int colorAvailable;
    /// <summary>
    /// Decoder context passed to image decoding for both XObject and inline images; ExtractNode
    /// exposes it.
    /// </summary>
    protected PdfImageDecoderContext wrapperMap;
    /// <summary>
    /// Error-handling mode checked at every failure. Both constructors set it to
    /// IgnorePageContentErrors, and PublishProject exposes it.
    /// </summary>
    private PdfRenderingErrorHandling firstName;
    /// <summary>
    /// Font substitution settings passed to most SymbolTable builders when a font is created.
    /// </summary>
    internal PdfFontSubstitution logInstance;
    /// <summary>
    /// Callback invoked by the stroke operators with the current path and the top state.
    /// </summary>
    internal LineInfo nextAddress;
    /// <summary>
    /// Callback invoked by the fill-only operators with the path, the top state and a fill mode.
    /// </summary>
    internal FunctionLoader containerList;
    /// <summary>
    /// Callback used by the close-fill-stroke operators and by FillPathWinding2 and
    /// FillPathAlternate3; it receives the path, the state and a fill mode.
    /// </summary>
    internal AssemblyInvoker sessionInstance;
    /// <summary>
    /// Callback that applies a clip. It is called with the pending path from timerSet, or with a
    /// text object's BuildTemplate at EndTextObject; the final flag is true only in the text case.
    /// </summary>
    internal PluginStack propStoreHandle;
    /// <summary>
    /// Callback invoked with the new top state right after a save pushes it.
    /// </summary>
    internal ActivatorStream childValues;
    /// <summary>
    /// Callback invoked with the state that becomes the top after a successful restore.
    /// </summary>
    internal StreamStack parentReason;
    /// <summary>
    /// Callback that receives the shading built for PaintShading.
    /// </summary>
    internal DialogStream windowList;
    /// <summary>
    /// Callback invoked after an ExtGState resource has updated the line settings, alphas and soft
    /// mask.
    /// </summary>
    internal DiskOptions handlerHeader;
    /// <summary>
    /// Callback invoked only after an ExtGState blend mode has parsed successfully.
    /// </summary>
    internal MemoryList parentLog;
    /// <summary>
    /// Callback for images whose IsImageMask is false, whether from XObjects or inline images.
    /// </summary>
    internal ContextType pathLength;
    /// <summary>
    /// Callback for images whose IsImageMask is true.
    /// </summary>
    internal ContextType idPosition;
    /// <summary>
    /// Callback for XObjects of the second recognised subtype. It is called while the stream's
    /// Parent entry points at the current container.
    /// </summary>
    internal ReferenceManager firstUri;
    /// <summary>
    /// Callback for tiling patterns (PatternType 1). Its bool argument is true for stroke patterns
    /// and false for fill patterns.
    /// </summary>
    internal ProjectSet queryAvailable;
    /// <summary>
    /// Callback invoked once per text-showing operator, after all glyphs have been laid out into
    /// QuoteMenu.
    /// </summary>
    internal AspectEventArgs variableDisposed;
    private Dictionary<string, PdfColorSpace> nextValues;
    /// <summary>
    /// Per-instance font cache keyed by a looked-up prefix plus the font resource name; its values
    /// are SolutionSettings stored as object.
    /// </summary>
    private Dictionary<string, object> currentGenerator;
    /// <summary>
    /// Font cache keyed by original object number. The caller supplies it, so separate parsers
    /// given the same dictionary share resolved fonts; its values are SolutionSettings.
    /// </summary>
    private Dictionary<long, object> firstValues;

    /// <summary>
    /// Parameter names do not match the fields they fill: the dictionary becomes the shared font
    /// cache firstValues, the first int becomes the error tag lastWrapper, the bool becomes
    /// handlerPosition and the last int becomes lastQuery. Clip depth and the text-object counter
    /// start at zero.
    /// </summary>
    internal StubSettings(Dictionary<long, object> lastWrapper, int managerID, List<PdfRenderingError> versionID, byte[] handlerPosition, PdfLayerRenderTarget lastQuery, PdfCosDictionary parentHandler, bool containerHeader, int managerHeader)
        : base((PdfContentStreamContainer)null, handlerPosition)
    {
        this.urlSet = Guid.NewGuid().ToString();
        // Replaces the base parser's top state with a PdfRenderingGraphicsState. Later code casts
        // graphicsState.Peek() to that type and would throw InvalidCastException on a plain
        // PdfGraphicsState.
        PdfGraphicsState g = this.graphicsState.Pop();
        this.graphicsState.Push(new PdfRenderingGraphicsState());

        // Builds the initial path as a single move item (command 1) with two zero coordinates, the
        // same shape ChangeAssembly restores.
        outputCache = new GraphicPathItem();
        outputCache.ItemCommand = 1;
        outputCache.Points = new double[2];
        activeCaption = new GraphicPath(outputCache);

        nextValues = new Dictionary<string, PdfColorSpace>();
        currentGenerator = new Dictionary<string, object>();
        firstValues = lastWrapper;

        rootLock = new double[64];

        pathEnabled = 0;
        colorAvailable = 0;
        firstName = PdfRenderingErrorHandling.IgnorePageContentErrors;
        this.lastWrapper = managerID;
        this.versionID = versionID;
        this.containerHeader = lastQuery;
        this.parentHandler = parentHandler;
        this.managerHeader = new Stack<bool>();
        this.reasonList = true;
        this.handlerPosition = containerHeader;
        this.managerID = new Stack<PdfRenderingGraphicsState>();
        this.lastQuery = managerHeader;
    }

    /// <summary>
    /// Starts parsing from an existing rendering state, which is also handed to the base. Clip
    /// depth and the text-object counter carry over from that state; the other parameters fill
    /// fields as in the first constructor, again under mismatched names.
    /// </summary>
    internal StubSettings(PdfRenderingGraphicsState lastWrapper, Dictionary<long, object> managerID, int versionID, List<PdfRenderingError> handlerPosition, byte[] lastQuery, PdfLayerRenderTarget parentHandler, PdfCosDictionary containerHeader, bool managerHeader, int reasonList)
        : base((PdfContentStreamContainer)null, lastWrapper, lastQuery)
    {
        // Must be created before DeployMenuItem runs a few lines below, because DeployMenuItem
        // reads managerID.Count.
        this.managerID = new Stack<PdfRenderingGraphicsState>();

        this.urlSet = Guid.NewGuid().ToString();
        // Replaces the top with a copy of the supplied state, so changes made during parsing do
        // not write into the caller's object. The pool is empty at this point, so a new object is
        // always allocated.
        this.graphicsState.Pop();
        this.graphicsState.Push(this.DeployMenuItem(lastWrapper));

        outputCache = new GraphicPathItem();
        outputCache.ItemCommand = 1;
        outputCache.Points = new double[2];
        activeCaption = new GraphicPath(outputCache);

        nextValues = new Dictionary<string, PdfColorSpace>();
        currentGenerator = new Dictionary<string, object>();
        firstValues = managerID;

        rootLock = new double[64];
        // Continues clip depth and text numbering from the supplied state. Example: a
        // ShowCondition of 5 makes the next BeginTextObject here stamp 6.
        pathEnabled = lastWrapper.ClipDepth;
        colorAvailable = lastWrapper.ShowCondition;
        firstName = PdfRenderingErrorHandling.IgnorePageContentErrors;
        this.lastWrapper = versionID;
        this.versionID = handlerPosition;
        this.containerHeader = parentHandler;
        this.parentHandler = containerHeader;
        this.managerHeader = new Stack<bool>();
        this.reasonList = true;
        this.handlerPosition = managerHeader;
        this.lastQuery = reasonList;
    }

    /// <summary>
    /// Clip-depth counter backed by pathEnabled. Nothing in this class changes pathEnabled after
    /// construction; it is read and written only through this property.
    /// </summary>
    internal int ChangeQueue
    {
        get { return pathEnabled; }
        set { pathEnabled = value; }
    }

    /// <summary>
    /// Text-object counter. BeginTextObject increments it first, so setting it to n makes the next
    /// text object stamp n + 1.
    /// </summary>
    internal int RebuildImage
    {
        get { return colorAvailable; }
        set { colorAvailable = value; }
    }

    /// <summary>
    /// Decoder context used for both XObject and inline image decoding; setting it affects every
    /// image decoded afterwards.
    /// </summary>
    internal PdfImageDecoderContext ExtractNode
    {
        get { return wrapperMap; }
        set { wrapperMap = value; }
    }

    /// <summary>
    /// Error-handling mode. Changing it during parsing affects every later failure, including those
    /// in font resolution and XObject handling.
    /// </summary>
    internal PdfRenderingErrorHandling PublishProject
    {
        get { return firstName; }
        set { firstName = value; }
    }


    // Create a copy of a graphics state 
    private PdfRenderingGraphicsState DeployMenuItem(PdfRenderingGraphicsState lastWrapper)
    {
        PdfRenderingGraphicsState newState;
        // Reuses a state released by an earlier restore when one is pooled, and allocates
        // otherwise; either way UpdateFromGraphicsState overwrites it from the source. Example:
        // after a save, a restore and another save, the second save gets back the same object the
        // restore pooled.
        if (this.managerID.Count == 0)
        {
            newState = new PdfRenderingGraphicsState();
        }
        else
        {
            newState = this.managerID.Pop();
        }

        // make a copy of the original graphics state. No need to create a stack level here.
        newState.UpdateFromGraphicsState(lastWrapper);

        return newState;
    }


    // Reset graphics path
    private void ChangeAssembly()
    {
        // Drops any pending clip. A clip that no painting operator or NewPath has applied is
        // discarded at every reset, including resets after hidden painting operators.
        this.timerSet = null;
        if (this.handlerPosition)
        {
            // Fresh path object, so a path handed out earlier keeps its items.
            GraphicPathItem start = new GraphicPathItem();
            start.ItemCommand = 1;   // initialized to a move command
            start.Points = new double[2];
            this.activeCaption = new GraphicPath(start);
        }
        else
        {
            // Rewinds in place: the cached head becomes both the first and the last item, its Next
            // link is cut so the old chain is detached, and the counts go back to one operator
            // with two coordinates.
            this.activeCaption.Start = this.outputCache;
            this.activeCaption.BatchBuildDisk = this.outputCache;
            this.outputCache.Next = null;
            this.activeCaption.PointCount = 2;
            this.activeCaption.OperatorCount = 1;
            this.activeCaption.JoinControl();
        }
    }


    // Handle operators we understand and report problems with operators we don't understand
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
        // Operators that fail IsValidOperator never reach the handling chain. The two throwing
        // modes raise at once without recording; other modes append an InvalidPageContentOperator
        // error, and IgnorePageContentErrors and IgnoreAllErrors then throw as well.
        if (!IsValidOperator(op, doubleOperands, objectOperands))
        {
            // The message includes the operator, doubleOperands[0] and the number of object
            // operands. Throughout this method, numeric operands are read starting at index 1.
            string m = String.Format(StoreProvider.UpdateView(2376), op, doubleOperands[0], objectOperands.Count);
            if (this.firstName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.firstName == PdfRenderingErrorHandling.ThrowException)
            {
                throw new PdfInvalidPageContentException(m);
            }

            PdfRenderingError e = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.InvalidPageContentOperator, m);
            this.versionID.Add(e);
            if (this.firstName == PdfRenderingErrorHandling.IgnorePageContentErrors || this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
            {
                throw new PdfInvalidPageContentException(e.Message);
            }
        }
        else
        {
            // Marked-content operators are handled in their own if-chain. They then also pass
            // through the chain below, where no branch matches them.
            if (op == PdfContentStreamOperatorType.MarkedContentStartWithPropertyDictionary)
            {
                // With target All, visibility is never narrowed and the visibility stack is not
                // touched.
                if (this.containerHeader != PdfLayerRenderTarget.All)
                {
                    // check for markup dictionary "OC" and "OCG" tokens
                    bool drawStream = true;

                    // determine if there is an OC tag first
                    if (objectOperands.Count > 1)
                    {
                        // Needs a tag name followed by a property name; with fewer operands, or
                        // with a tag that does not match, the block counts as visible.
                        PdfCosName m0 = objectOperands[0] as PdfCosName;
                        if (m0 != null)
                        {
                            if (m0.Value == StoreProvider.UpdateView(2586))
                            {
                                PdfCosName m1 = objectOperands[1] as PdfCosName;
                                if (m1 != null)
                                {
                                    // The property name is resolved through the container's
                                    // property resources; an unresolved name leaves the block
                                    // visible.
                                    PdfCosDictionary m2 = (this.context as PdfContentStreamContainer).GetPropertyResource(m1);
                                    if (m2 != null)
                                    {
                                        drawStream = this.PublishImage(m2, this.containerHeader);
                                    }
                                }
                            }
                        }
                    }

                    // Visibility nests: a block is drawn only if it and every enclosing block are
                    // visible. Example: a hidden outer block pushes false; an inner visible block
                    // gives true & false = false, so it stays hidden.
                    this.reasonList = drawStream & this.reasonList;
                    this.managerHeader.Push(this.reasonList);
                }
            }
            else if (op == PdfContentStreamOperatorType.MarkedContentStart)
            {
                if (this.containerHeader != PdfLayerRenderTarget.All)
                {
                    // A plain marked-content start copies the enclosing level's flag (true at the
                    // top level) and leaves reasonList unchanged. The push gives the matching end
                    // operator a level to pop.
                    bool n = this.managerHeader.Count > 0 ? this.managerHeader.Peek() : true;
                    this.managerHeader.Push(n);
                }
            }
            else if (op == PdfContentStreamOperatorType.MarkedContentEnd)
            {
                if (this.containerHeader != PdfLayerRenderTarget.All)
                {
                    // An unmatched end is ignored rather than failing on an empty stack.
                    if (this.managerHeader.Count > 0)
                    {
                        this.managerHeader.Pop();
                    }

                    // Restores the enclosing level's visibility; with no levels left, everything
                    // is visible again.
                    this.reasonList = this.managerHeader.Count > 0 ? this.managerHeader.Peek() : true;
                }
            }

            // A save pushes a copy of the current top state, so later changes affect only the
            // copy, then passes the copy to childValues.
            if (op == PdfContentStreamOperatorType.GraphicsStateSave || op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState n = this.graphicsState.Peek();
                this.graphicsState.Push(this.DeployMenuItem(n as PdfRenderingGraphicsState));
                this.childValues((this.graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            else if (op == PdfContentStreamOperatorType.GraphicsStateRestore)
            {
                // A restore discards any pending clip that was recorded but not yet applied.
                this.timerSet = null;
                // The bottom state is never popped, which keeps Peek valid for every later
                // operator. Example: with the stack [base, s1], a restore leaves [base], pools s1
                // and passes base to parentReason.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState o = this.graphicsState.Peek();
                    PdfGraphicsState p = this.graphicsState.Pop();
                    // Peek and Pop returned the same object; it goes back to the pool for the next
                    // save.
                    this.managerID.Push(o as PdfRenderingGraphicsState);
                    o = this.graphicsState.Peek();
                    this.parentReason((o as PdfRenderingGraphicsState));
                }
                else
                {
                    // Too many restores: the two throwing modes raise directly without recording;
                    // other modes record TooManyGraphicsStateRestores, and the two Ignore modes
                    // below then raise as well.
                    if (this.firstName == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.firstName == PdfRenderingErrorHandling.ThrowException)
                    {
                        throw new PdfInvalidPageContentException(StoreProvider.UpdateView(2593));
                    }

                    PdfRenderingError p0 = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.TooManyGraphicsStateRestores, StoreProvider.UpdateView(2593));
                    this.versionID.Add(p0);
                    if (this.firstName == PdfRenderingErrorHandling.IgnorePageContentErrors || this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(p0.Message);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // Applies the named ExtGState resource to the current top state in place.
                PdfCosName q = objectOperands[0] as PdfCosName;
                this.GenerateMenu(q, this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Sets the stroke color space from the named operand. ReplaceProject is the fill
                // counterpart, as the shortcut operators below show by pairing each call with the
                // stroke or the fill color.
                PdfCosName r = objectOperands[0] as PdfCosName;
                this.RegisterDrive(r);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfCosName s = objectOperands[0] as PdfCosName;
                this.ReplaceProject(s);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeScn)
            {
                // Copies exactly as many numbers as the current stroke space has components,
                // starting at index 1. Example: with a three-component space, StrokeColor becomes
                // doubleOperands[1..3] and any further numbers are ignored.
                PdfGraphicsState t = this.graphicsState.Peek();
                double[] t0 = new double[t.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, t0, 0, t0.Length);
                t.StrokeColor = t0;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeScnPattern)
            {
                // Pattern form of the stroke color operator; nothing happens when no stroke color
                // space is set.
                PdfGraphicsState u = this.graphicsState.Peek();

                if (u.StrokeColorSpace != null)
                {
                    if (u.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // Records the pattern name as the color space ID, then resolves the
                        // pattern resource; an unresolved name changes nothing beyond the ID.
                        u.StrokeColorSpaceID = (objectOperands[0]).ToString();
                        PdfCosDictionary u0 = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (u0 != null)
                        {
                            // PatternType defaults to 0 when absent, which matches neither branch.
                            // In PDF, type 1 is a tiling pattern and type 2 a shading pattern.
                            int u1 = (int)u0.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (u1 == 1)
                            {
                                // PaintType defaults to 1. For PaintType 2, an uncolored tiling
                                // pattern, the numeric operands carry the color, and four values
                                // are copied from index 1 whatever the color space.
                                int u2 = (int)u0.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (u2 == 2)
                                {
                                    double[] u3 = new double[4];
                                    Array.Copy(doubleOperands, 1, u3, 0, u3.Length);
                                    u.StrokeColor = u3;
                                }

                                // The tiling pattern goes to queryAvailable with true, marking the
                                // stroke side.
                                this.queryAvailable(u0, u as PdfRenderingGraphicsState, (true));
                            }
                            else if (u1 == 2)
                            {
                                (u as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (u as PdfRenderingGraphicsState).StrokePattern.Shading = this.FormatVector(u, u0);
                            }
                        }
                    }
                    else
                    {
                        // Spaces other than Pattern fall back to the plain component copy.
                        double[] v = new double[u.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, v, 0, v.Length);
                        u.StrokeColor = v;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillScn)
            {
                // Same component-count copy as SetStrokeScn, applied to the fill color.
                PdfGraphicsState v = this.graphicsState.Peek();
                double[] v0 = new double[v.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, v0, 0, v0.Length);
                v.FillColor = v0;
            }
            else if (op == PdfContentStreamOperatorType.SetFillScnPattern)
            {
                // Fill counterpart of the stroke pattern branch; the tiling case passes false to
                // queryAvailable and a shading pattern fills FillPattern.
                PdfGraphicsState w = this.graphicsState.Peek();

                if (w.FillColorSpace != null)
                {
                    if (w.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        w.FillColorSpaceID = (objectOperands[0]).ToString();
                        PdfCosDictionary w0 = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (w0 != null)
                        {
                            int w1 = (int)w0.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (w1 == 1)
                            {
                                int w2 = (int)w0.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (w2 == 2)
                                {
                                    double[] w3 = new double[4];
                                    Array.Copy(doubleOperands, 1, w3, 0, w3.Length);
                                    w.FillColor = w3;
                                }

                                this.queryAvailable(w0, w as PdfRenderingGraphicsState, (false));
                            }
                            else if (w1 == 2)
                            {
                                (w as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (w as PdfRenderingGraphicsState).FillPattern.Shading = this.FormatVector(w, w0);
                            }
                        }
                    }
                    else
                    {
                        double[] x = new double[w.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, x, 0, x.Length);
                        w.FillColor = x;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceRGB)
            {
                // The shortcut operators switch the color space first, so the component count read
                // next comes from the device space just set.
                this.RegisterDrive(PdfNames.DeviceRGB);
                PdfGraphicsState y = this.graphicsState.Peek();
                double[] y0 = new double[y.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, y0, 0, y0.Length);
                y.StrokeColor = y0;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace)
            {
                // Fill-side RGB shortcut: it sets the fill space to DeviceRGB and copies its
                // components into FillColor.
                this.ReplaceProject(PdfNames.DeviceRGB);
                PdfGraphicsState z = this.graphicsState.Peek();
                double[] z0 = new double[z.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, z0, 0, z0.Length);
                z.FillColor = z0;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceCMYK)
            {
                this.RegisterDrive(PdfNames.DeviceCMYK);
                PdfGraphicsState aa = this.graphicsState.Peek();
                double[] aa0 = new double[aa.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, aa0, 0, aa0.Length);
                aa.StrokeColor = aa0;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceCMYK)
            {
                this.ReplaceProject(PdfNames.DeviceCMYK);
                PdfGraphicsState ab = this.graphicsState.Peek();
                double[] ab0 = new double[ab.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ab0, 0, ab0.Length);
                ab.FillColor = ab0;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceGray)
            {
                this.RegisterDrive(PdfNames.DeviceGray);
                PdfGraphicsState ac = this.graphicsState.Peek();
                double[] ac0 = new double[ac.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ac0, 0, ac0.Length);
                ac.StrokeColor = ac0;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceGray)
            {
                this.ReplaceProject(PdfNames.DeviceGray);
                PdfGraphicsState ad = this.graphicsState.Peek();
                double[] ad0 = new double[ad.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, ad0, 0, ad0.Length);
                ad.FillColor = ad0;
            }
            else if (op == PdfContentStreamOperatorType.SetCTM)
            {
                // Builds the matrix from operands 1 to 6 in a, b, c, d, e, f order and
                // concatenates it into the top state's CTM in place, so only this state level is
                // affected.
                PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                PdfGraphicsState ae = this.graphicsState.Peek();
                ae.CTM.Multiply(m, false);
            }
            else if (op == PdfContentStreamOperatorType.Move)
            {
                // record where the current point is
                if (this.activeCaption.BatchBuildDisk.ItemCommand == 1)
                {
                    // BatchBuildDisk is the path's last item, so only consecutive moves merge.
                    // Example: "10 10 m 20 20 m" leaves a single move at (20, 20).
                    this.activeCaption.BatchBuildDisk.Points = new double[] { doubleOperands[1], doubleOperands[2] };   // collapse multiple move commands into one, so that the linked-list won't contain multiple "move" node next to each other.
                }
                else
                {
                    // After any drawing item, a move starts a new subpath item.
                    GraphicPathItem t = new GraphicPathItem();
                    t.ItemCommand = 1;
                    t.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                    this.activeCaption.LoadToolbox(t);
                }
            }
            else if (op == PdfContentStreamOperatorType.Line)
            {
                // add graphics path item
                GraphicPathItem an = new GraphicPathItem();
                // Line items use command 2 with one end point.
                an.ItemCommand = 2;
                an.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                this.activeCaption.LoadToolbox(an);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                // represent rectangle path as a sequence of four points.  

                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double rWidth = doubleOperands[3];
                double rHeight = doubleOperands[4];

                GraphicPathItem ao = null;

                // Example: operands 10 20 30 40 give a move to (10, 20), lines to (40, 20), (40,
                // 60) and (10, 60), a close, and a trailing move back to (10, 20). A trailing move
                // left by an earlier operator is overwritten here.
                if (this.activeCaption.BatchBuildDisk.ItemCommand == 1)
                {
                    this.activeCaption.BatchBuildDisk.Points = new double[] { x, y };  // current point set as the start of the rectangle
                }
                else
                {
                    ao = new GraphicPathItem();
                    ao.ItemCommand = 1;
                    ao.Points = new double[] { x, y };  // current point set as the start of the rectangle
                    this.activeCaption.LoadToolbox(ao);
                }

                // next point
                ao = new GraphicPathItem();
                ao.ItemCommand = 2;
                ao.Points = new double[] { x + rWidth, y };
                this.activeCaption.LoadToolbox(ao);

                ao = new GraphicPathItem();
                ao.ItemCommand = 2;
                ao.Points = new double[] { x + rWidth, y + rHeight };
                this.activeCaption.LoadToolbox(ao);

                ao = new GraphicPathItem();
                ao.ItemCommand = 2;
                ao.Points = new double[] { x, y + rHeight };
                this.activeCaption.LoadToolbox(ao);

                // close subpath
                ao = new GraphicPathItem();
                ao.ItemCommand = 6;
                ao.Points = new double[0];
                this.activeCaption.LoadToolbox(ao);

                // The final move sets the current point back to the rectangle's origin after the
                // close; a following Move overwrites it instead of stacking a second move.
                ao = new GraphicPathItem();
                ao.ItemCommand = 1;
                ao.Points = new double[] { x, y };
                this.activeCaption.LoadToolbox(ao);
            }
            else if (op == PdfContentStreamOperatorType.BezierControl1)
            {
                // Bezier curves have three sets of x y coordinates 
                GraphicPathItem ap = new GraphicPathItem();
                // Command 3 holds three coordinate pairs: two control points and the end point.
                ap.ItemCommand = 3;
                ap.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };
                this.activeCaption.LoadToolbox(ap);
            }
            else if (op == PdfContentStreamOperatorType.Bezier2)
            {
                // Bezier variation with 2 x,y coordinate sets
                GraphicPathItem aq = new GraphicPathItem();
                aq.ItemCommand = 4;
                aq.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                this.activeCaption.LoadToolbox(aq);
            }
            else if (op == PdfContentStreamOperatorType.Bezier3)
            {
                // Bezier variation with 2 x,y coordinate sets, the second control point being the end point
                GraphicPathItem ar = new GraphicPathItem();
                ar.ItemCommand = 5;
                ar.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                this.activeCaption.LoadToolbox(ar);
            }
            else if (op == PdfContentStreamOperatorType.ClosePath)
            {
                // closepath not the same as fill or stroke.  It just adds a line the the current subpath.
                GraphicPathItem@as = new GraphicPathItem();
                // Command 6 carries no coordinates.
                @as.ItemCommand = 6;
                @as.Points = new double[0];
                this.activeCaption.LoadToolbox(@as);
            }
            else if (op == PdfContentStreamOperatorType.NewPath)
            {
                // Applies any pending clip before resetting. Visibility is not checked here, so a
                // clip set inside hidden content still takes effect; nothing is painted.
                if (this.timerSet != null)
                {
                    this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                    this.timerSet = null;
                }
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                // Line width from operand 1.
                PdfGraphicsState at = this.graphicsState.Peek();
                at.LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoinStyle)
            {
                PdfGraphicsState au = this.graphicsState.Peek();
                // The operand is cast straight to the enum, so a number outside its members
                // becomes an unnamed enum value rather than an error.
                au.LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineCapStyle)
            {
                PdfGraphicsState av = this.graphicsState.Peek();
                av.LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
            {
                PdfGraphicsState aw = this.graphicsState.Peek();
                // The dash phase comes from operand 1; the dash array comes from the first object
                // operand, converted to doubles by AspectStream.UpdateView.
                aw.DashPhase = doubleOperands[1];
                aw.DashPattern = AspectStream.UpdateView(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
            {
                // Painting runs only while content is visible; the path is reset either way, so
                // hidden content does not leak into the next path, and a pending clip is dropped
                // with it.
                if (this.reasonList)
                {
                    // The pending clip is applied after painting and before ChangeAssembly. It is
                    // the same object as activeCaption, which the reset would empty in place when
                    // handlerPosition is false.
                    this.nextAddress(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.CloseFillStrokePath)
            {
                // Appends a close item before stroking, whereas CloseAndStrokePath above passes
                // the path without one.
                if (this.reasonList)
                {
                    // add internal signal that the path was closed.  This is required for updating toolbox correctly at the current point
                    GraphicPathItem aw = new GraphicPathItem();
                    aw.ItemCommand = 6;
                    aw.Points = new double[0];
                    this.activeCaption.LoadToolbox(aw);

                    this.nextAddress(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.FillPathAlternate || op == PdfContentStreamOperatorType.FillPathAlternate2)
            {
                if (this.reasonList)
                {
                    // The fill-only operators go to containerList rather than to the stroke or
                    // fill-and-stroke callbacks.
                    this.containerList(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), PdfFillMode.Winding, false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.FillPathWinding)
            {
                if (this.reasonList)
                {
                    this.containerList(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), PdfFillMode.Alternate, false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.CloseAndFillStrokePathNonZeroWindingNumber)
            {

                if (this.reasonList)
                {
                    // add internal signal that the path was closed.  This is required for updating toolbox correctly at the current point
                    GraphicPathItem ax = new GraphicPathItem();
                    ax.ItemCommand = 6;
                    ax.Points = new double[0];
                    this.activeCaption.LoadToolbox(ax);

                    // The close-and-fill-stroke variants append a close item, then go to
                    // sessionInstance with their fill mode.
                    this.sessionInstance(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), PdfFillMode.Winding, false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.CloseAndFillStrokePathEvenOddRule)
            {
                if (this.reasonList)
                {
                    // add internal signal that the path was closed.  This is required for updating toolbox correctly at the current point
                    GraphicPathItem ay = new GraphicPathItem();
                    ay.ItemCommand = 6;
                    ay.Points = new double[0];
                    this.activeCaption.LoadToolbox(ay);

                    this.sessionInstance(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), PdfFillMode.Alternate, false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.FillPathWinding2)
            {
                if (this.reasonList)
                {
                    // Fill-and-stroke without closing also goes to sessionInstance.
                    this.sessionInstance(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), PdfFillMode.Winding, false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.FillPathAlternate3)
            {
                if (this.reasonList)
                {
                    this.sessionInstance(this.activeCaption, ((PdfRenderingGraphicsState)this.graphicsState.Peek()), PdfFillMode.Alternate, false);
                    if (this.timerSet != null)
                    {
                        this.propStoreHandle(this.timerSet, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.query, false);
                        this.timerSet = null;
                    }

                }
                // reset path
                this.ChangeAssembly();
            }
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // an empty path is not marked as clip
                if (this.activeCaption.PointCount == 2)
                {
                    // PointCount counts coordinates, so 2 with a leading move means only the
                    // initial move exists. Returning leaves timerSet and query untouched.
                    if (this.activeCaption.Start.ItemCommand == 1)
                    {
                        return;
                    }
                }

                // The clip is only recorded; the path is not reset, so the next painting operator
                // still sees it and then applies the clip.
                this.timerSet = this.activeCaption;
                this.query = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.ClipPathWinding3)
            {
                // an empty path is not marked as clip
                if (this.activeCaption.PointCount == 2)
                {
                    if (this.activeCaption.Start.ItemCommand == 1)
                    {
                        return;
                    }
                }

                // Same as EndPath, but records the alternate fill mode for the clip.
                this.timerSet = this.activeCaption;
                this.query = PdfFillMode.Alternate;
            }
            else if (op == PdfContentStreamOperatorType.PaintShading)
            {
                // Resolves the shading by resource name and hands it to windowList with the top
                // state; the shading's CTM is a copy of the current CTM.
                if (this.reasonList)
                {
                    PdfCosName@as = objectOperands[0] as PdfCosName;
                    GraphicShading au = this.FormatVector(this.graphicsState.Peek(), @as);
                    this.windowList(au, (PdfRenderingGraphicsState)this.graphicsState.Peek());
                }
            }
            else if (op == PdfContentStreamOperatorType.InvokeXObject)
            {
                // Hidden XObjects return before any resource lookup, so no error is reported for
                // them.
                if (!this.reasonList)
                {
                    return;
                }
                PdfCosName at = objectOperands[0] as PdfCosName;
                PdfCosObject au = (this.context as PdfContentStreamContainer).GetXObjectResource(at);
                PdfCosStream av;
                PdfRenderingError aw;
                PdfRenderingErrorHandling ax;
                PdfCosName ay;
                PdfRenderingErrorHandling analysis;
                PdfRenderingError analysis0;
                PdfRenderingError analysis1;
                PdfRenderingErrorHandling analysis2;

                // A name that resolves to nothing skips this block and is reported as
                // MissingObject further down.
                if (au != null)
                {
                    // Objects that are not streams are reported as InvalidObjectType and skipped.
                    av = au as PdfCosStream;
                    if (av == null)
                    {
                        // ThrowExceptionForAnyErrors raises without recording; the other listed
                        // modes record the error, and only IgnoreAllErrors then raises.
                        ax = this.firstName;
                        switch (ax)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(StoreProvider.UpdateView(2723) + at.Value + StoreProvider.UpdateView(2740));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                aw = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.InvalidObjectType, StoreProvider.UpdateView(2723) + at.Value + StoreProvider.UpdateView(2740));
                                this.versionID.Add(aw);
                                if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(aw.Message);
                                }
                                break;
                        }

                        return;
                    }
                    // Empty or missing stream data is reported as MissingImageData, but the method
                    // does not return, so the subtype check below still runs.
                    if (av.InternalStream == null || (av.InternalStream).Length == 0)
                    {
                        analysis = this.firstName;
                        switch (analysis)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(StoreProvider.UpdateView(2787) + at.Value);
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                analysis0 = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.MissingImageData, StoreProvider.UpdateView(2787) + at.Value);
                                this.versionID.Add(analysis0);
                                if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(analysis0.Message);
                                }
                                break;
                        }
                    }

                    // A stream without a Subtype name is skipped silently.
                    ay = (av[PdfNames.Subtype] as PdfCosName);
                    if (ay == null)
                    {
                        return;
                    }
                    // The first recognised subtype is decoded as an image with the decoder context
                    // from ExtractNode.
                    if (ay.Value == StoreProvider.UpdateView(2838))
                    {
                        PdfVisualImage analysis3 = MivaFen.Imaging.PdfImageDecoder.Decode(av, true, true, false, this.wrapperMap);
                        if (analysis3 != null)
                        {
                            if (analysis3.ImageStream != null)
                            {
                                // IsImageMask chooses the callback, idPosition for masks and
                                // pathLength otherwise, and the same flag goes to
                                // ImageRenderingSurface.
                                if (analysis3.IsImageMask)
                                {
                                    this.idPosition(new GraphicImage(new ImageRenderingSurface(analysis3, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                                    return;
                                }
                                else
                                {
                                    this.pathLength(new GraphicImage(new ImageRenderingSurface(analysis3, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                                    return;
                                }
                            }
                        }

                        // Reached when decoding produced no image or no ImageStream; this is
                        // reported as MissingImageData under the usual mode rules.
                        analysis2 = this.firstName;

                        switch (analysis2)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(StoreProvider.UpdateView(2851) + at.Value + StoreProvider.UpdateView(2886));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                analysis1 = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.MissingImageData, StoreProvider.UpdateView(2851) + at.Value + StoreProvider.UpdateView(2886));
                                this.versionID.Add(analysis1);
                                if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(analysis1.Message);
                                }
                                break;
                        }
                    }
                    else if (ay.Value == StoreProvider.UpdateView(2929))
                    {
                        (av)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                        // For the second recognised subtype, Parent has just been pointed at the
                        // container's ContentStreamContainer; it is set to null right after the
                        // firstUri call.
                        this.firstUri(av, (this.graphicsState.Peek() as PdfRenderingGraphicsState), false);
                        (av)[PdfNames.Parent] = null;
                    }
                    // Any other subtype is ignored.
                    return;
                }

                // An unresolved XObject name is reported as MissingObject under the same mode
                // rules.
                PdfRenderingErrorHandling ba = this.firstName;

                switch (ba)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(StoreProvider.UpdateView(2723) + at.Value + StoreProvider.UpdateView(2940));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError bb = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.MissingObject, StoreProvider.UpdateView(2723) + at.Value + StoreProvider.UpdateView(2940));
                        this.versionID.Add(bb);
                        if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(bb.Message);
                        }
                        break;
                }
            }
            else if (op == PdfContentStreamOperatorType.InineImage)
            {
                // The inline image is read before the visibility check, so that read happens even
                // for hidden content; only the drawing is skipped.
                PdfVisualImage analysis4 = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.wrapperMap);
                if (!this.reasonList)
                {
                    return;
                }
                if (analysis4 != null)
                {
                    if (analysis4.ImageStream != null)
                    {
                        if (analysis4.IsImageMask)
                        {
                            this.idPosition(new GraphicImage(new ImageRenderingSurface(analysis4, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                            return;
                        }
                        else
                        {
                            this.pathLength(new GraphicImage(new ImageRenderingSurface(analysis4, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                            return;
                        }
                    }
                }

                // An inline image that produced no image data is reported as MissingImageData.
                PdfRenderingErrorHandling analysis5 = this.firstName;

                switch (analysis5)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(StoreProvider.UpdateView(2979));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError analysis6 = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.MissingImageData, StoreProvider.UpdateView(2979));
                        this.versionID.Add(analysis6);
                        if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(analysis6.Message);
                        }
                        break;
                }

            }

            else if (op == PdfContentStreamOperatorType.BeginTextObject)
            {
                // Each text object gets a new ShowCondition number. Example: with colorAvailable
                // at 3, this text object is stamped 4.
                PdfRenderingGraphicsState bc = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                this.colorAvailable++;
                bc.ShowCondition = this.colorAvailable;
                bc.Tm = new PdfMatrix();
                // Tlm and Tm share one identity matrix here; the line-moving operators translate
                // Tlm in place and then give Tm its own copy.
                bc.Tlm = bc.Tm;
                // SelectContext is the running glyph position; each glyph advances it, and it is
                // reset from Tlm whenever a line starts.
                bc.SelectContext = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndTextObject)
            {
                PdfRenderingGraphicsState bd = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                // Any BuildTemplate present at the end of a text object goes to the clip callback
                // with the text flag set and is then cleared, so it is applied once.
                if (bd.BuildTemplate != null)
                {
                    this.propStoreHandle(bd.BuildTemplate, bd, PdfFillMode.Winding, true);
                    bd.BuildTemplate = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                PdfMatrix be = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState bf = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                // Tm and Tlm are set to the same matrix object, while SelectContext gets an
                // independent copy that glyph advances can change.
                bf.Tm = be;
                bf.Tlm = be;
                bf.SelectContext = new PdfMatrix(be);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
            {
                PdfGraphicsState bg = this.graphicsState.Peek();
                bg.TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetHorizontalScaling)
            {
                PdfGraphicsState bh = this.graphicsState.Peek();
                // Stored as a fraction: an operand of 80 becomes 0.8, which scales the font matrix
                // and the horizontal advances.
                bh.HorizontalScaling = doubleOperands[1] / 100.0;
            }
            else if (op == PdfContentStreamOperatorType.SetRise)
            {
                PdfGraphicsState bi = this.graphicsState.Peek();
                bi.TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                PdfGraphicsState bj = this.graphicsState.Peek();
                bj.CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                PdfGraphicsState bk = this.graphicsState.Peek();
                bk.WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                PdfGraphicsState bl = this.graphicsState.Peek();
                bl.TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.MoveText)
            {
                PdfRenderingGraphicsState bm = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                // Translate changes Tlm in place; Tm and SelectContext then receive separate
                // copies of the new line start.
                bm.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                bm.Tm = new PdfMatrix(bm.Tlm);
                bm.SelectContext = new PdfMatrix(bm.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextSetLeading)
            {
                PdfRenderingGraphicsState bn = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                // Leading is stored as the negated y offset. Example: operands 0 -14 give leading
                // 14, so a later next-line step translates by (0, -14).
                bn.TextLeading = -doubleOperands[2];
                bn.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                bn.Tm = new PdfMatrix(bn.Tlm);
                bn.SelectContext = new PdfMatrix(bn.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.MoveToStartOfNextLine)
            {
                PdfRenderingGraphicsState bo = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                // Moves down by the stored leading from the current line start, not from the last
                // glyph position.
                bo.Tlm.Translate(0, -bo.TextLeading);
                bo.Tm = new PdfMatrix(bo.Tlm);
                bo.SelectContext = new PdfMatrix(bo.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.SetFont)
            {
                PdfCosName m3 = objectOperands[0] as PdfCosName;
                double bq = doubleOperands[1];

                PdfRenderingGraphicsState br = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                // SaveEmulator resolves or builds the font and also sets the state's
                // FontDictionary. If it returns null, later text showing returns early and draws
                // nothing.
                br.InsertAction = this.SaveEmulator(br, m3);
                br.FontSize = bq;
            }
            else if (op == PdfContentStreamOperatorType.ShowText1 || op == PdfContentStreamOperatorType.ShowText7)
            {
                // Both show-text forms take the string or array from the first object operand.
                if (this.reasonList) this.SearchToolbar(objectOperands[0]);
            }
            else if (op == PdfContentStreamOperatorType.MoveAndShowTextUsingCurrentLineLeadingAndFontAndFontSize)
            {
                if (this.reasonList)
                {
                    // The next-line move happens only while content is visible, so hidden text
                    // does not advance the line matrix.
                    PdfRenderingGraphicsState bs = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    bs.Tlm.Translate(0, -bs.TextLeading);
                    bs.Tm = new PdfMatrix(bs.Tlm);
                    bs.SelectContext = new PdfMatrix(bs.Tlm);

                    this.SearchToolbar(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetSpacingAndMoveAndShowText)
            {
                if (this.reasonList)
                {
                    // The spacing values set here stay in the state after the text is shown, and
                    // are set only while content is visible.
                    PdfRenderingGraphicsState bt = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    bt.WordSpacing = doubleOperands[1];       // word spacing first
                    bt.CharacterSpacing = doubleOperands[2];  // char spacing second
                    bt.Tlm.Translate(0, -bt.TextLeading);
                    bt.Tm = new PdfMatrix(bt.Tlm);
                    bt.SelectContext = new PdfMatrix(bt.Tlm);

                    this.SearchToolbar(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Only values outside the enum reach this report; defined operators without a
                // branch above fall through silently. The two throwing modes raise at once; other
                // modes record InvalidPageContentToken, and IgnoreAllErrors and
                // IgnorePageContentErrors then raise as well.
                string message = StoreProvider.UpdateView(3064);
                switch (this.firstName)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    case PdfRenderingErrorHandling.ThrowException:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.InvalidPageContentToken, message);
                        this.versionID.Add(error);
                        if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors || this.firstName == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }

                        break;
                }
            }
        }
    }


    // Called when no more content is available.
    public override void HandleEndParsing()
    {
    }


    // Initialize graphics state values from a graphics state resource
    private void GenerateMenu(PdfCosName lastWrapper, PdfGraphicsState managerID)
    {
        // An unknown resource name leaves the state unchanged and calls neither callback.
        PdfCosDictionary lastWrapper0 = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(lastWrapper);
        if (lastWrapper0 != null)
        {
            // Each key defaults to the state's current value, so only entries present in the
            // resource change anything. Example: a resource holding only CA sets StrokeAlpha and
            // leaves width, cap, join, miter and fill alpha as they were.
            managerID.LineWidth = lastWrapper0.GetKeyValueAsNumber(PdfNames.LW, managerID.LineWidth);
            managerID.LineCap = (PdfLineCap)(int)lastWrapper0.GetKeyValueAsNumber(PdfNames.LC, (int)managerID.LineCap);
            managerID.LineJoin = (PdfLineJoin)(int)lastWrapper0.GetKeyValueAsNumber(PdfNames.LJ, (int)managerID.LineJoin);
            managerID.MiterLimit = lastWrapper0.GetKeyValueAsNumber(PdfNames.ML, managerID.MiterLimit);
            managerID.FillAlpha = lastWrapper0.GetKeyValueAsNumber(PdfNames.ca, managerID.FillAlpha);
            managerID.StrokeAlpha = lastWrapper0.GetKeyValueAsNumber(PdfNames.CA, managerID.StrokeAlpha);

            // A dictionary SMask builds a new soft mask; a name SMask clears the mask only when it
            // equals the looked-up value; anything else keeps the current mask.
            PdfCosDictionary c0 = lastWrapper0[PdfNames.SMask] as PdfCosDictionary;
            if (c0 != null)
            {
                (managerID as PdfRenderingGraphicsState).RebuildToolbox = GraphicSoftMask.SplitContext(c0, this.lastQuery);
            }
            else
            {
                PdfCosName c = lastWrapper0[PdfNames.SMask] as PdfCosName;
                if (c != null)
                {
                    if (c.Value == StoreProvider.UpdateView(3137))
                    {
                        (managerID as PdfRenderingGraphicsState).RebuildToolbox = null;
                    }
                }
            }

            // handlerHeader sees the updated line settings, alphas and mask before the blend mode
            // is parsed.
            this.handlerHeader((managerID as PdfRenderingGraphicsState));
            // If the blend-mode parse throws, BlendMode keeps its previous value and parentLog is
            // skipped; exceptions thrown by parentLog are swallowed too.
            try
            {
                // BM falls back to a default string, and one other value is replaced by that
                // default. The first character is dropped before a case-insensitive parse against
                // PdfBlendMode.
                string s = lastWrapper0.GetKeyValueAsString(PdfNames.BM, StoreProvider.UpdateView(3148));
                if (s == StoreProvider.UpdateView(3163))
                {
                    s = StoreProvider.UpdateView(3148);
                }

                managerID.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), s.Substring(1), true);
                this.parentLog((managerID as PdfRenderingGraphicsState));
            }
            catch { }
        }
    }


    // format and return gradient
    private GraphicShading FormatVector(PdfGraphicsState lastWrapper, PdfCosName managerID)
    {
        // An unresolved name gives a null dictionary, for which the overload below returns null.
        PdfCosDictionary lastWrapper0 = (this.context as PdfContentStreamContainer).GetShadingResource(managerID);
        return this.FormatVector(lastWrapper, lastWrapper0);
    }

    // format and return gradient
    private GraphicShading FormatVector(PdfGraphicsState lastWrapper, PdfCosDictionary managerID)
    {
        GraphicShading lastWrapper0 = null;
        PdfMatrix managerID0 = null;
        if (managerID != null)
        {
            // A PatternType key marks a shading pattern: its optional Matrix is kept, and the
            // actual shading is read from its Shading entry.
            if (managerID[PdfNames.PatternType] != null)
            {
                PdfCosArray managerID1 = managerID[PdfNames.Matrix] as PdfCosArray;
                if (managerID1 != null)
                {
                    double[] managerID2 = AspectStream.UpdateView(managerID1);
                    managerID0 = new PdfMatrix(managerID2[0], managerID2[1], managerID2[2], managerID2[3], managerID2[4], managerID2[5]);
                }

                managerID = managerID[PdfNames.Shading] as PdfCosDictionary;
            }

            if (managerID != null)
            {
                // lastQuery is passed through to the shading's construction.
                lastWrapper0 = GraphicShading.SelectDevice(managerID, this.lastQuery);
            }
        }

        if (lastWrapper0 != null)
        {
            // A pattern matrix becomes both Matrix and CTM, as the same object. Without one,
            // Matrix is identity and CTM is a copy of the state's CTM, so later in-place CTM
            // changes do not alter the shading.
            if (managerID0 != null)
            {
                // set matrix value
                lastWrapper0.Matrix = managerID0;
                lastWrapper0.CTM = managerID0;
            }
            else
            {
                lastWrapper0.Matrix = new PdfMatrix();
                lastWrapper0.CTM = new PdfMatrix(lastWrapper.CTM);  // shading would use this ctm unless told otherwise
            }
        }

        return lastWrapper0;
    }


    // emulate a font based on the embedded font if available.
    private SolutionSettings SaveEmulator(PdfGraphicsState lastWrapper, PdfCosName managerID)
    {
        SolutionSettings analysis = null;

        // Name-cache key: a looked-up prefix followed by the resource name.
        string analysis0 = StoreProvider.UpdateView(3203) + managerID.Value;
        // The object number stays 0 for a missing or synthetic font, which keeps such fonts out of
        // the shared object-number cache.
        long analysis1 = 0;

        PdfCosDictionary analysis2 = (this.context as PdfContentStreamContainer).GetFontResource(managerID);
        // Missing font: under ThrowExceptionForAnyErrors it throws without recording; other modes
        // record MissingObject, and IgnoreAllErrors then throws. Otherwise a synthetic Type1 font
        // with WinAnsiEncoding replaces it, so the text can still be laid out.
        if (analysis2 == null)
        {
            string analysis3 = StoreProvider.UpdateView(3208) + managerID.Value + StoreProvider.UpdateView(3219);
            switch (this.firstName)
            {
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    throw new PdfInvalidPageContentException(analysis3);
                case PdfRenderingErrorHandling.ThrowException:
                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                case PdfRenderingErrorHandling.IgnoreAllErrors:
                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                    PdfRenderingError analysis4 = new PdfRenderingError(this.lastWrapper, PdfRenderingErrorType.MissingObject, analysis3);
                    this.versionID.Add(analysis4);
                    if (this.firstName == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(analysis3);
                    }

                    break;
            }

            // missing font resource -- use default font
            analysis2 = new PdfCosDictionaryContainer();
            analysis2[PdfNames.Type] = PdfNames.Font;
            analysis2[PdfNames.Subtype] = PdfNames.Type1;
            analysis2[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            analysis2[PdfNames.BaseFont] = new PdfCosName(StoreProvider.UpdateView(3252));
        }
        else
        {
            PdfCosDictionaryContainer analysis5 = analysis2 as PdfCosDictionaryContainer;
            if (analysis5 != null)
            {
                analysis1 = analysis5.OriginalObjectNumber;
            }
        }
        // FontDictionary is set before the cache lookup, so a cache hit still refreshes it on the
        // state.
        lastWrapper.FontDictionary = analysis2;

        // Lookup order: the per-instance name cache, then the shared object-number cache, then
        // building a new font.
        if (currentGenerator.ContainsKey(analysis0))
        {
            analysis = (SolutionSettings)currentGenerator[analysis0];
        }
        else if (analysis1 != 0 && firstValues.ContainsKey(analysis1))
        {
            analysis = (SolutionSettings)firstValues[analysis1];
        }
        else
        {
            // The Subtype value picks the builder by comparison with looked-up names. A font
            // without Subtype falls back to CharProcs first, then DescendantFonts, then the
            // default builder.
            PdfCosName analysis4 = (analysis2[PdfNames.Subtype] as PdfCosName);
            PdfCosObject analysis6 = analysis2[PdfNames.DescendantFonts];
            PdfCosObject analysis7 = analysis2[PdfNames.CharProcs];

            if (analysis4 != null)
            {
                if (analysis4.Value == StoreProvider.UpdateView(3273))
                {
                    analysis = SymbolTable.UpdateView(analysis2, this.logInstance);
                }
                else if (analysis4.Value == StoreProvider.UpdateView(3286))
                {
                    analysis = SymbolTable.UnregisterTextFile(analysis2, this.logInstance);
                }
                else if (analysis4.Value == StoreProvider.UpdateView(3299))
                {
                    analysis = SymbolTable.UnregisterTextFile(analysis2, this.logInstance);
                }
                else if (analysis4.Value == StoreProvider.UpdateView(3316))
                {
                    analysis = SymbolTable.UnregisterTextFile(analysis2, this.logInstance);
                }
                else if (analysis4.Value == StoreProvider.UpdateView(3335))
                {
                    analysis = SymbolTable.SplitContext(analysis2);
                }
                else
                {
                    analysis = SymbolTable.UnregisterTextFile(analysis2, this.logInstance);
                }
            }
            else if (analysis7 != null)
            {
                analysis = SymbolTable.SplitContext(analysis2);
            }
            else if (analysis6 != null)
            {
                analysis = SymbolTable.UpdateView(analysis2, this.logInstance);
            }
            else
            {
                analysis = SymbolTable.UnregisterTextFile(analysis2, this.logInstance);
            }

            // Only successful builds are cached, so a null result is tried again at the next
            // SetFont.
            if (analysis != null)
            {
                currentGenerator[analysis0] = analysis;
                if (analysis1 != 0)
                {
                    firstValues[analysis1] = analysis;
                }
            }
        }

        return analysis;
    }


    // Show a text string or a text array
    private void SearchToolbar(PdfCosObject lastWrapper)
    {
        PdfRenderingGraphicsState managerID = this.graphicsState.Peek() as PdfRenderingGraphicsState;
        // Without a resolved font, nothing is laid out and variableDisposed is not called.
        if (managerID.InsertAction == null)
        {
            return;
        }
        // The glyph list is recreated for every show operator, which is why InsertRegistry
        // captures the first glyph's matrix when the list is empty.
        managerID.QuoteMenu = new List<GlyphDisplayContext>();
        if (lastWrapper.Type == PdfCosObjectType.Array)
        {
            PdfCosArray lastWrapper0 = lastWrapper as PdfCosArray;
            for (int managerID0 = 0; managerID0 < lastWrapper0.Length; managerID0++)
            {
                if (lastWrapper0[managerID0].Type == PdfCosObjectType.String)
                {
                    this.FormatPackage(managerID, (PdfCosString)(lastWrapper0[managerID0]));
                }
                else if (lastWrapper0[managerID0].Type == PdfCosObjectType.Number)
                {
                    // Array numbers are in thousandths and move backwards: -250 at font size 12
                    // gives +3. Horizontal scaling is applied in the x case, and elements that are
                    // neither strings nor numbers are skipped.
                    this.RemoveEditor(managerID, -((PdfCosNumber)(lastWrapper0[managerID0])).Value * managerID.FontSize * 0.001);
                }
            }
        }
        else if (lastWrapper.Type == PdfCosObjectType.String)
        {
            PdfCosString lastWrapper0 = lastWrapper as PdfCosString;
            this.FormatPackage(managerID, lastWrapper0);
        }

        // Called once after all glyphs, with QuoteMenu holding their indices and positions.
        this.variableDisposed(managerID);
    }

    // Show the glyphs of a text string
    private void FormatPackage(PdfRenderingGraphicsState lastWrapper, PdfCosString managerID)
    {
        byte[] managerID0 = managerID.BinaryValue;
        int managerID1 = 0;
        int managerID2 = 0;
        int managerID3 = 0;
        int managerID4 = -1;

        // The font decodes one code at a time from the current offset and reports its byte length,
        // so one-byte and multi-byte encodings share this loop.
        while (managerID1 < managerID0.Length)
        {
            managerID2 = lastWrapper.InsertAction.ClearServer.CloseXmlFile(managerID0, managerID1, out managerID3);
            managerID4 = lastWrapper.InsertAction.ClearServer.ProcessVector(managerID2);
            // A negative result from ProcessVector skips drawing, but the offset still advances.
            if (managerID4 >= 0)
            {
                this.InsertRegistry(lastWrapper, managerID4);
            }

            // Word spacing applies only to a single-byte code 32. Example: the one-byte string "a
            // b" runs three iterations and adds WordSpacing after the middle one.
            if (managerID2 == 32 && managerID3 == 1)
            {
                this.RemoveEditor(lastWrapper, lastWrapper.WordSpacing);
            }

            managerID1 += managerID3;
        }
    }

    // Move to updated text show ouput location
    private void RemoveEditor(PdfRenderingGraphicsState lastWrapper, double managerID)
    {
        // When InsertAction.DisconnectWindow is true, the offset is applied along x and scaled by
        // HorizontalScaling; otherwise it is applied along y without scaling.
        if (lastWrapper.InsertAction.DisconnectWindow)
        {
            lastWrapper.SelectContext.Translate(managerID * lastWrapper.HorizontalScaling, 0);
        }
        else
        {
            lastWrapper.SelectContext.Translate(0, managerID);
        }
    }

    // Add a text chuck to output
    private void InsertRegistry(PdfRenderingGraphicsState lastWrapper, int managerID)
    {
        // Font scaling matrix [size*Th, 0, 0, size, 0, rise]. Example: size 12, scaling 0.8 and
        // rise 2 give [9.6, 0, 0, 12, 0, 2].
        PdfMatrix lastWrapper0 = new PdfMatrix(lastWrapper.FontSize * lastWrapper.HorizontalScaling, 0, 0, lastWrapper.FontSize, 0, lastWrapper.TextRise);
        // Maps the character code to the glyph index that is recorded and drawn.
        int managerID0 = lastWrapper.InsertAction.LoadActivity(managerID);
        PdfMatrix managerID1 = null;
        // In the y-direction case, the position before this glyph is saved, and SelectContext is
        // shifted back by entries 3 and 4 from ConnectAction, each scaled by size/1000.
        if (!lastWrapper.InsertAction.DisconnectWindow)
        {
            managerID1 = new PdfMatrix(lastWrapper.SelectContext);
            lastWrapper.InsertAction.ConnectAction(managerID, this.rootLock);
            double m10 = this.rootLock[2] * 0.001;
            double m11 = this.rootLock[3] * 0.001;
            double m12 = this.rootLock[4] * 0.001;
            double tx = m11 * lastWrapper.FontSize;
            double ty = m12 * lastWrapper.FontSize;
            lastWrapper.SelectContext.Translate(-tx, -ty);
        }

        // Glyph placement is the current position times the font matrix; its translation gives the
        // glyph origin stored below.
        PdfMatrix m0 = new PdfMatrix(lastWrapper.SelectContext);
        m0.Multiply(lastWrapper0);

        // For the first glyph of a show, its matrix with the translation zeroed is kept in
        // UncheckSelection, leaving only the scale and rotation part.
        if (lastWrapper.QuoteMenu.Count == 0)
        {
            // record the position of the first character show
            lastWrapper.UncheckSelection = new PdfMatrix(m0);
            lastWrapper.UncheckSelection.TX = 0;
            lastWrapper.UncheckSelection.TY = 0;
        }

        // add character show to list
        GlyphDisplayContext s = new GlyphDisplayContext();
        s.GlyphIndex = managerID0;
        s.X = m0.TX;
        s.Y = m0.TY;
        lastWrapper.QuoteMenu.Add(s);

        // ClearDeployment refills rootLock; entry 2 is then used as the width for the glyph
        // definition and for the x-direction advance.
        bool m1 = lastWrapper.InsertAction.ClearDeployment(managerID, this.rootLock);
        double m2 = this.rootLock[2];

        // render glyph
        if (lastWrapper.InsertAction.RemoveSymbol.JoinControl.DisconnectOptions != ViewInfo.lastQuery)
        {
            // A vector glyph is built only when the font's DisconnectOptions differs from
            // ViewInfo.lastQuery. A code 32 mapped to glyph 0 is skipped when the encoding value
            // matches the looked-up string.
            bool m20 = (managerID == 32 && managerID0 == 0 && lastWrapper.InsertAction.ClearServer.BatchBuildDisk == StoreProvider.UpdateView(3348));

            if (!m20) // ignore paint lines spaces
            {
                string m21 = lastWrapper.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                // For a BaseFont matching one looked-up name, ViewTreeNode receives width 0, but
                // the advance below still uses rootLock[2].
                if (m21 == StoreProvider.UpdateView(3381))
                {
                    m2 = 0;
                }

                GlyphDefinition m22 = lastWrapper.InsertAction.RemoveSymbol.JoinControl.ViewTreeNode(managerID0, lastWrapper.InsertAction, m2);
                s.VectorGlyph = m22;
            }

        }

        // update offset of next glyph
        if (lastWrapper.InsertAction.DisconnectWindow)
        {
            // x-direction advance is (width/1000 * size + character spacing) * Th. Example: width
            // 500, size 12, spacing 1 and Th 1 move by 7.
            double m3 = (this.rootLock[2] * 0.001 * lastWrapper.FontSize + lastWrapper.CharacterSpacing) * lastWrapper.HorizontalScaling;
            lastWrapper.SelectContext.Translate(m3, 0);
        }
        else
        {
            // In the y direction, ConnectAction rewrites rootLock, the saved position is restored
            // (undoing the temporary shift) and then moved along y by width/1000 * size +
            // character spacing.
            lastWrapper.InsertAction.ConnectAction(managerID, this.rootLock);
            double m30 = this.rootLock[2] * 0.001;
            double m31 = m30 * lastWrapper.FontSize + lastWrapper.CharacterSpacing;
            lastWrapper.SelectContext = managerID1;
            lastWrapper.SelectContext.Translate(0, m31);
        }
    }


    // Determine whether optional content is visible for the render target
    internal bool PublishImage(PdfCosDictionary lastWrapper, PdfLayerRenderTarget managerID)
    {
        // Visible by default: a null parentHandler, a Type matching neither looked-up value, or an
        // OCGs entry that is neither an array nor a dictionary all return true.
        bool managerID0 = true;

        if (this.parentHandler != null)
        {
            string analysis = lastWrapper.GetKeyValueAsString(PdfNames.Type, "");
            if (analysis == StoreProvider.UpdateView(3396))
            {
                managerID0 = this.JoinDevice(lastWrapper, managerID);
            }
            else if (analysis == StoreProvider.UpdateView(3405))
            {
                // OCGs may be an array or a single dictionary; a single dictionary is wrapped into
                // a one-element array.
                PdfCosArray analysis0 = lastWrapper[PdfNames.OCGs] as PdfCosArray;
                if (analysis0 == null)
                {
                    PdfCosDictionary analysis1 = lastWrapper[PdfNames.OCGs] as PdfCosDictionary;
                    if (analysis1 != null)
                    {
                        analysis0 = new PdfCosArray();
                        analysis0.Add(analysis1);
                    }
                }
                if (analysis0 != null)
                {
                    bool[] analysis1 = new bool[analysis0.Length];
                    for (int i = 0; i < analysis0.Length; i++)
                    {
                        analysis1[i] = this.JoinDevice(analysis0[i] as PdfCosDictionary, managerID);
                    }

                    // P defaults to the third looked-up value. The four recognised values combine
                    // the members as all, any, not-any and not-all. Example: members [true, false]
                    // give false, true, false, true; an empty array gives true for all and false
                    // for any; an unrecognised P leaves true.
                    string analysis2 = lastWrapper.GetKeyValueAsString(PdfNames.P, StoreProvider.UpdateView(3416));
                    if (analysis2 == StoreProvider.UpdateView(3429))
                    {
                        managerID0 = true;
                        for (int i = 0; i < analysis1.Length; i++)
                        {
                            managerID0 &= analysis1[i];
                        }
                    }
                    else if (analysis2 == StoreProvider.UpdateView(3416))
                    {
                        managerID0 = false;
                        for (int i = 0; i < analysis1.Length; i++)
                        {
                            managerID0 |= analysis1[i];
                        }
                    }
                    else if (analysis2 == StoreProvider.UpdateView(3442))
                    {
                        managerID0 = false;
                        for (int i = 0; i < analysis1.Length; i++)
                        {
                            managerID0 |= analysis1[i];
                        }

                        managerID0 = !managerID0;
                    }
                    else if (analysis2 == StoreProvider.UpdateView(3457))
                    {
                        managerID0 = true;
                        for (int i = 0; i < analysis1.Length; i++)
                        {
                            managerID0 &= analysis1[i];
                        }

                        managerID0 = !managerID0;
                    }
                }
            }
        }


        return managerID0;
    }

    /// <summary>
    /// Decides one optional content group's visibility for the target. A custom ViewState gives the
    /// starting value, and Usage entries may override it.
    /// </summary>
    private bool JoinDevice(PdfCosDictionary lastWrapper, PdfLayerRenderTarget managerID)
    {
        // With target All, every group counts as visible whatever its stored state.
        if (managerID == PdfLayerRenderTarget.All)
        {
            return true;
        }

        // The starting value is true only when the custom ViewState equals the first looked-up
        // state value.
        string handleToolbox = lastWrapper.GetKeyValueAsString(PdfCustomNames.ViewState, "");
        bool analysis = handleToolbox == StoreProvider.UpdateView(3472);

        PdfCosDictionary analysis0 = lastWrapper[PdfNames.Usage] as PdfCosDictionary;
        // Overrides run in order: Usage View first, then the Print or Export state, read only for
        // those targets. A value matching neither state string keeps the previous result. Example:
        // View equal to the first value and Print equal to the second, with target Print, give
        // true and then false.
        if (analysis0 != null)
        {
            PdfCosDictionary analysis1 = analysis0[PdfNames.View] as PdfCosDictionary;
            if (analysis1 != null)
            {
                string analysis2 = analysis1.GetKeyValueAsString(PdfNames.ViewState, "");
                if (analysis2 == StoreProvider.UpdateView(3472))
                {
                    analysis = true;
                }
                else if (analysis2 == StoreProvider.UpdateView(3479))
                {
                    analysis = false;
                }
            }
            switch (managerID)
            {
                case PdfLayerRenderTarget.Print:
                    PdfCosDictionary analysis3 = analysis0[PdfNames.Print] as PdfCosDictionary;
                    if (analysis3 != null)
                    {
                        string analysis4 = analysis3.GetKeyValueAsString(PdfNames.PrintState, "");
                        if (analysis4 == StoreProvider.UpdateView(3472))
                        {
                            analysis = true;
                        }
                        else if (analysis4 == StoreProvider.UpdateView(3479))
                        {
                            analysis = false;
                        }
                    }
                    break;
                case PdfLayerRenderTarget.Export:
                    PdfCosDictionary analysis5 = analysis0[PdfNames.Export] as PdfCosDictionary;
                    if (analysis5 != null)
                    {
                        string analysis6 = analysis5.GetKeyValueAsString(PdfNames.ExportState, "");
                        if (analysis6 == StoreProvider.UpdateView(3472))
                        {
                            analysis = true;
                        }
                        else if (analysis6 == StoreProvider.UpdateView(3479))
                        {
                            analysis = false;
                        }
                    }
                    break;
            }
        }

        return analysis;
    }
}
