/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands that can be
 * replayed later. ToolboxToken owns the head and tail of the list and declares empty virtual
 * hooks; OptionsConverter overrides most of them so that each call builds one node, fills it from
 * the graphics state passed in at that moment, links it after the current tail and makes it the
 * new tail. Nodes therefore appear in exactly the order the hooks are called, and ReplaceBookmark
 * appends a ParseComplete node to close the sequence. WindowTable builds a closed rectangular path
 * from four coordinates, and OptionsInvoker holds a plain pair of doubles.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    #region Class: ToolboxToken

    /// <summary>
    /// Base recorder whose hooks all do nothing, so an instance of this class keeps only its
    /// starting node no matter what is called; subclasses override the hooks to append nodes.
    /// </summary>
    internal class ToolboxToken
    {
        #region Protected Fields

        /// <summary>
        /// Head of the node list, reachable through ResolveMethod; it starts as a None command node
        /// so the list always has at least one element.
        /// </summary>
        protected PdfRenderNode session;
        /// <summary>
        /// Tail of the node list; every append sets its Next and then moves this field to the new
        /// node, so it must always point at the last node.
        /// </summary>
        protected PdfRenderNode containerDisposed;

        #endregion //Protected Fields

        #region Constructors

        /// <summary>
        /// Head and tail start as the same None node, which lets later appends write to
        /// containerDisposed.Next without checking for an empty list.
        /// </summary>
        internal ToolboxToken()
        {
            session = new PdfRenderNode(PdfRenderCommand.None);
            session.CTM = new PdfMatrix();
            containerDisposed = session;
        }

        #endregion //Constructors

        #region Internal Members

        /// <summary>
        /// The setter replaces only the head; containerDisposed keeps pointing at the old tail, so
        /// later appends continue from there unless the caller keeps both ends consistent.
        /// </summary>
        internal PdfRenderNode ResolveMethod
        {
            get
            {
                return session;
            }
            set
            {
                session = value;
            }
        }

        /// <summary>
        /// Read-only view of the most recently appended node, or of the head while nothing has been
        /// appended.
        /// </summary>
        internal PdfRenderNode CloneOptions
        {
            get
            {
                return containerDisposed;
            }
        }

        /// <summary>
        /// In the base class every hook like this one is an empty body, so a call has no effect
        /// unless a subclass overrides it; OptionsConverter supplies the appending versions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectBookmark(PdfRenderingGraphicsState lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AddConfig(PdfRenderingGraphicsState lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CleanDatabase(PdfRenderingGraphicsState lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceWindow(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, bool activeSession)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadSelection(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {

        }

        /// <summary>
        /// OptionsConverter does not override this hook, so calls to it stay no-ops there as well.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadTeltanex(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdatePlugin(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessWindow(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable)
        {

        }

        /// <summary>
        /// Also left without an override in OptionsConverter, so it records nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishMenu()
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyConnection(GraphicShading lockHeader, PdfRenderingGraphicsState lastVariable, bool activeSession, bool session)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderComponent(GraphicImage lockHeader, PdfRenderingGraphicsState lastVariable)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildCondition(GraphicImage lockHeader, PdfRenderingGraphicsState lastVariable)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckDevice(GraphicPattern lockHeader, PdfRenderingGraphicsState lastVariable)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchPane(GraphicPattern lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderContext(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfMatrix activeSession, bool session)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void JoinConfig(Double[] lockHeader, PdfRenderingGraphicsState lastVariable)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestResource(PdfRenderingGraphicsState lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigateLine(PdfRenderingGraphicsState lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowStream(Double[] lockHeader, PdfRenderingGraphicsState lastVariable)
        {

        }

        /// <summary>
        /// Another hook with no OptionsConverter override; it never adds a node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatControl(PdfRenderingGraphicsState lockHeader)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowOutline(Double[] lockHeader, Double[] lastVariable, PdfRenderingGraphicsState activeSession, PdfTransparencyGroup session)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExtractResource(PdfRenderingGraphicsState lockHeader, PdfTransparencyGroup lastVariable)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceBookmark()
        {

        }

        #endregion //Internal Members
    }

    #endregion //ToolboxToken

    #region Class: WindowTable

    /// <summary>
    /// Closed rectangle path built directly into the ExtensibleGraphicPath point and operator
    /// arrays, without calling any path-building methods.
    /// </summary>
    internal class WindowTable : ExtensibleGraphicPath
    {
        #region Constructors

        /// <summary>
        /// Reads lockHeader[0..3] as two x values (indices 0 and 2) and two y values (indices 1 and
        /// 3), so the array needs at least four elements. For {0, 0, 100, 50} the points become
        /// (0,0), (100,0), (100,50), (0,50), which walks the four corners in order.
        /// </summary>
        internal WindowTable(Double[] lockHeader)
            : base(8)
        {
            points[0] = lockHeader[0];
            points[1] = lockHeader[1];
            points[2] = lockHeader[2];
            points[3] = lockHeader[1];
            points[4] = lockHeader[2];
            points[5] = lockHeader[3];
            points[6] = lockHeader[0];
            points[7] = lockHeader[3];
            // The point count is taken from the length of the points array instead of being
            // written as a literal.
            pointsCount = points.Length;
            pointsStart = 0;
            // The first point gets operator 0, the next three get operator 1, and a fifth operator
            // 5 consumes no point, so five operators describe the four stored points.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        #endregion //Constructors

        #region Internal Methods

        /// <summary>
        /// Overridden with an empty body, so calling it on this rectangle has no effect.
        /// </summary>
        internal override void DisconnectBookmark()
        {
        }

        #endregion //Internal Methods
    }

    #endregion //WindowTable

    #region Class: OptionsInvoker

    /// <summary>
    /// Mutable holder for two doubles exposed as ReduceTeltanex and ProcessToolbar; the
    /// parameterless constructor leaves both at 0.
    /// </summary>
    internal class OptionsInvoker
    {
        #region Private/internal Fields

        private Double lockHeader;
        private Double lastVariable;

        #endregion //Private/internal Fields

        #region Constructors

        internal OptionsInvoker()
        {
        }

        /// <summary>
        /// Stores the arguments as given, with no validation or ordering between them.
        /// </summary>
        internal OptionsInvoker(Double lockHeader, Double lastVariable)
        {
            this.lockHeader = lockHeader;
            this.lastVariable = lastVariable;
        }

        #endregion //Constructors

        #region Internal Properties

        internal double ReduceTeltanex
        {
            get
            {
                return lockHeader;
            }
            set
            {
                lockHeader = value;
            }
        }

        internal double ProcessToolbar
        {
            get
            {
                return lastVariable;
            }
            set
            {
                lastVariable = value;
            }
        }

        #endregion //Internal Properties
    }

    #endregion //OptionsInvoker

    #region Class: OptionsConverter

    /// <summary>
    /// Recorder that overrides the ToolboxToken hooks so each call appends one command node
    /// carrying the parts of the graphics state that command needs.
    /// </summary>
    internal class OptionsConverter : ToolboxToken
    {
        #region Constructors

        /// <summary>
        /// The base constructor has already made a None node; it is replaced here by the given
        /// node, or by a new None node when null is passed. Appends begin directly after this node,
        /// so they overwrite whatever its Next held.
        /// </summary>
        internal OptionsConverter(PdfRenderNode lockHeader)
        {
            session = (lockHeader != null) ? lockHeader : new PdfRenderNode(PdfRenderCommand.None);
            containerDisposed = session;
        }

        #endregion //Constructors

        #region Internal Methods

        /// <summary>
        /// Appends a SaveGraphicsState node holding the display item, a new PdfMatrix built from
        /// the state's CTM, the stroke color settings, the blend mode and the soft mask as they are
        /// at the time of the call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectBookmark(PdfRenderingGraphicsState lockHeader)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            mapService.DisplayItem = lockHeader.GenerateFile;
            mapService.CTM = new PdfMatrix(lockHeader.CTM);
            mapService.ColorSpace = lockHeader.StrokeColorSpace;
            mapService.Color = lockHeader.StrokeColor;
            mapService.Alpha = lockHeader.StrokeAlpha;
            mapService.Pattern = lockHeader.StrokePattern;
            mapService.BlendMode = lockHeader.BlendMode;
            mapService.SoftMask = lockHeader.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a RestoreGraphicsState node with the same set of fields as the save node, taken
        /// from the state as it is when restore is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddConfig(PdfRenderingGraphicsState lockHeader)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            mapService.DisplayItem = lockHeader.GenerateFile;
            mapService.CTM = new PdfMatrix(lockHeader.CTM);
            mapService.ColorSpace = lockHeader.StrokeColorSpace;
            mapService.Color = lockHeader.StrokeColor;
            mapService.Alpha = lockHeader.StrokeAlpha;
            mapService.Pattern = lockHeader.StrokePattern;
            mapService.BlendMode = lockHeader.BlendMode;
            mapService.SoftMask = lockHeader.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a node that carries only the CTM and the blend mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanDatabase(PdfRenderingGraphicsState lockHeader)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            mapService.CTM = new PdfMatrix(lockHeader.CTM);
            mapService.BlendMode = lockHeader.BlendMode;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a StrokePath node whose bounds cover the stroked outline in device space.
        /// activeSession sets Flags to 1; otherwise Flags keeps the value the new node starts with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceWindow(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, bool activeSession)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // The path writes its own bounding box straight into the node's four bound fields
            // through ref arguments.
            lockHeader.AddConfig(ref mapService.LLX, ref mapService.LLY, ref mapService.URX, ref mapService.URY);
            // The box is widened by half the line width on each side so it covers the stroke's
            // thickness. With bounds (10,20)-(30,40) and LineWidth 4 it becomes (8,18)-(32,42).
            Double halfLineWidth = (lastVariable.LineWidth / 2.0);
            mapService.LLX -= halfLineWidth;
            mapService.LLY -= halfLineWidth;
            mapService.URX += halfLineWidth;
            mapService.URY += halfLineWidth;
            Double x1;
            Double y1;
            // Only the two opposite corners are mapped through the CTM. With a CTM that scales by
            // 2, (8,18)-(32,42) becomes (16,36)-(64,84).
            lastVariable.CTM.TransformPoint(mapService.LLX, mapService.LLY, out x1, out y1);
            Double x2;
            Double y2;
            lastVariable.CTM.TransformPoint(mapService.URX, mapService.URY, out x2, out y2);
            // Min and max put the corners back in order when the CTM flips an axis; a negative y
            // scale would otherwise leave LLY above URY.
            mapService.LLX = Math.Min(x1, x2);
            mapService.LLY = Math.Min(y1, y2);
            mapService.URX = Math.Max(x1, x2);
            mapService.URY = Math.Max(y1, y2);
            mapService.DisplayItem = lockHeader.FormatControl();
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            if (activeSession)
            {
                mapService.Flags = 1;
            }
            mapService.ColorSpace = lastVariable.StrokeColorSpace;
            mapService.Color = lastVariable.StrokeColor;
            mapService.Alpha = lastVariable.StrokeAlpha;
            mapService.Pattern = lastVariable.StrokePattern;
            // A new stroke context takes its join, cap, width, miter limit and dash settings from
            // the state, while Sn, Bn, IsDot, Toggle, Offset and Phase are reset to their starting
            // values for this path.
            mapService.StrokeCtx = new StrokeContext();
            mapService.StrokeCtx.LineJoin = lastVariable.LineJoin;
            mapService.StrokeCtx.LineCap = lastVariable.LineCap;
            mapService.StrokeCtx.LineWidth = lastVariable.LineWidth;
            mapService.StrokeCtx.MiterLimit = lastVariable.MiterLimit;
            mapService.StrokeCtx.Sn = 0;
            mapService.StrokeCtx.Bn = 0;
            mapService.StrokeCtx.IsDot = false;
            mapService.StrokeCtx.DashPattern = lastVariable.DashPattern;
            mapService.StrokeCtx.DashPhase = lastVariable.DashPhase;
            mapService.StrokeCtx.Toggle = false;
            mapService.StrokeCtx.Offset = 0;
            mapService.StrokeCtx.Phase = 0;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a FillPath node using the fill color settings. Its bounds are the path box
        /// mapped by the CTM, without the half-line-width margin used for strokes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadSelection(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.FillPath);
            lockHeader.AddConfig(ref mapService.LLX, ref mapService.LLY, ref mapService.URX, ref mapService.URY);
            Double x1;
            Double y1;
            lastVariable.CTM.TransformPoint(mapService.LLX, mapService.LLY, out x1, out y1);
            Double x2;
            Double y2;
            lastVariable.CTM.TransformPoint(mapService.URX, mapService.URY, out x2, out y2);
            mapService.LLX = Math.Min(x1, x2);
            mapService.LLY = Math.Min(y1, y2);
            mapService.URX = Math.Max(x1, x2);
            mapService.URY = Math.Max(y1, y2);
            mapService.DisplayItem = lockHeader.FormatControl();
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.ColorSpace = lastVariable.FillColorSpace;
            mapService.Color = lastVariable.FillColor;
            mapService.Alpha = lastVariable.FillAlpha;
            mapService.Pattern = lastVariable.FillPattern;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            // Flags is built from zero: add 1 when session is true and add 2 for even-odd filling.
            // For example, session true with EvenOdd gives 3, and session false with any other
            // mode gives 0.
            mapService.Flags = 0;
            if (session)
            {
                mapService.Flags++;
            }
            if (activeSession == PdfFillMode.EvenOdd)
            {
                mapService.Flags += 2;
            }
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a ClipPath node. Unlike the fill and stroke nodes it does not compute bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdatePlugin(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfFillMode activeSession, bool session)
        {
            // ClipDepth on the shared state is raised before the node is built, by one for each
            // call; this method never lowers it.
            lastVariable.ClipDepth = (lastVariable.ClipDepth + 1);
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.ClipPath);
            mapService.DisplayItem = lockHeader.FormatControl();
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.ColorSpace = lastVariable.FillColorSpace;
            mapService.Color = lastVariable.FillColor;
            mapService.Alpha = lastVariable.FillAlpha;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            mapService.Flags = 0;
            if (activeSession == PdfFillMode.EvenOdd)
            {
                mapService.Flags += 2;
            }
            // When session is true, bit 0 is set and the low byte of DisablePage is moved into the
            // top byte of Flags. DisablePage 0x1234 with EvenOdd gives 0x34000000 + 2 + 1 =
            // 0x34000003.
            if (session)
            {
                mapService.Flags++;
                UInt32 clipBits = (UInt32)((lastVariable.DisablePage & 0xFF));
                mapService.Flags += (clipBits << 24);
            }
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a ClipStrokePath node, raising ClipDepth by one as UpdatePlugin does, with a
        /// freshly reset stroke context built the same way as in ReplaceWindow and no pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessWindow(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            lastVariable.ClipDepth = (lastVariable.ClipDepth + 1);
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            mapService.DisplayItem = lockHeader.FormatControl();
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.ColorSpace = lastVariable.StrokeColorSpace;
            mapService.Color = lastVariable.StrokeColor;
            mapService.Alpha = lastVariable.StrokeAlpha;
            mapService.StrokeCtx = new StrokeContext();
            mapService.StrokeCtx.LineJoin = lastVariable.LineJoin;
            mapService.StrokeCtx.LineCap = lastVariable.LineCap;
            mapService.StrokeCtx.LineWidth = lastVariable.LineWidth;
            mapService.StrokeCtx.MiterLimit = lastVariable.MiterLimit;
            mapService.StrokeCtx.Sn = 0;
            mapService.StrokeCtx.Bn = 0;
            mapService.StrokeCtx.IsDot = false;
            mapService.StrokeCtx.DashPattern = lastVariable.DashPattern;
            mapService.StrokeCtx.DashPhase = lastVariable.DashPhase;
            mapService.StrokeCtx.Toggle = false;
            mapService.StrokeCtx.Offset = 0;
            mapService.StrokeCtx.Phase = 0;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a FillShading node for the shading object. session picks the stroke alpha when
        /// true and the fill alpha when false, and activeSession adds 4 to whatever Flags the new
        /// node starts with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyConnection(GraphicShading lockHeader, PdfRenderingGraphicsState lastVariable, bool activeSession, bool session)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.FillShading);
            mapService.DisplayItem = lockHeader;
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.Alpha = (session == false) ? lastVariable.FillAlpha : lastVariable.StrokeAlpha;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            if (activeSession)
            {
                mapService.Flags += 4;
            }

            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a FillImage node with the fill alpha; bit value 16 is ORed into Flags, so any
        /// other bits the node starts with are kept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderComponent(GraphicImage lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.FillImage);
            mapService.DisplayItem = lockHeader;
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.Alpha = lastVariable.FillAlpha;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            mapService.Flags |= 16;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a FillImageMask node. Unlike FillImage it also carries the fill color space,
        /// color and pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildCondition(GraphicImage lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            mapService.DisplayItem = lockHeader;
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.ColorSpace = lastVariable.FillColorSpace;
            mapService.Color = lastVariable.FillColor;
            mapService.Alpha = lastVariable.FillAlpha;
            mapService.Pattern = lastVariable.FillPattern;
            mapService.BlendMode = lastVariable.BlendMode;
            mapService.SoftMask = lastVariable.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a BeginPatternTile node carrying the pattern, the CTM and the current soft mask;
        /// SearchPane appends the matching EndPatternTile.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckDevice(GraphicPattern lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            mapService.DisplayItem = lockHeader;
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            mapService.SoftMask = lastVariable.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// The closing tile node gets a default PdfMatrix instead of one taken from the state,
        /// because this hook receives no graphics state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchPane(GraphicPattern lockHeader)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            mapService.DisplayItem = lockHeader;
            mapService.CTM = new PdfMatrix();
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a RenderPattern node for a path painted with a pattern; session chooses stroke
        /// (true) or fill (false) for the pattern, the alpha and the flag value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderContext(ExtensibleGraphicPath lockHeader, PdfRenderingGraphicsState lastVariable, PdfMatrix activeSession, bool session)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path's display item first, then the fill or
            // stroke pattern.
            mapService.DisplayItem = new Object[] { lockHeader.FormatControl(), (session == false) ? lastVariable.FillPattern : lastVariable.StrokePattern };
            mapService.CTM = new PdfMatrix(lastVariable.CTM);
            // Flags is 8 for stroking and 0 for filling, and the stroke context carries only the
            // line width and miter limit.
            mapService.Flags = (session == false) ? 0u : 8u;
            mapService.StrokeCtx = new StrokeContext();
            mapService.StrokeCtx.LineWidth = lastVariable.LineWidth;
            mapService.StrokeCtx.MiterLimit = lastVariable.MiterLimit;
            mapService.Alpha = (session == false) ? lastVariable.FillAlpha : lastVariable.StrokeAlpha;
            mapService.SoftMask = lastVariable.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// A BeginSoftMask node is appended only while the state has a soft mask; with a null mask
        /// the call leaves the list unchanged. DisplayItem pairs the mask with the given coordinate
        /// array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinConfig(Double[] lockHeader, PdfRenderingGraphicsState lastVariable)
        {
            if (lastVariable.EnableEditor != null)
            {
                PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                mapService.DisplayItem = new Object[] { lastVariable.EnableEditor, lockHeader };
                mapService.SoftMask = lastVariable.EnableEditor;
                mapService.CTM = new PdfMatrix(lastVariable.CTM);
                containerDisposed.Next = mapService;
                containerDisposed = mapService;
            }
        }

        /// <summary>
        /// Appends EndSoftMask under the same non-null mask check as JoinConfig, so both calls add
        /// a node only when a mask is set at the time of each call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestResource(PdfRenderingGraphicsState lockHeader)
        {
            if (lockHeader.EnableEditor != null)
            {
                PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                mapService.DisplayItem = lockHeader.EnableEditor;
                mapService.SoftMask = lockHeader.EnableEditor;
                mapService.CTM = new PdfMatrix(lockHeader.CTM);
                containerDisposed.Next = mapService;
                containerDisposed = mapService;
            }
        }

        /// <summary>
        /// Appends SetSoftMask without checking for null, so the node can carry a null mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateLine(PdfRenderingGraphicsState lockHeader)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            mapService.DisplayItem = lockHeader.EnableEditor;
            mapService.SoftMask = lockHeader.EnableEditor;
            mapService.CTM = new PdfMatrix(lockHeader.CTM);
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a BeginTransparencyGroup node, then resets the shared state so the group's
        /// effects sit on this node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowOutline(Double[] lockHeader, Double[] lastVariable, PdfRenderingGraphicsState activeSession, PdfTransparencyGroup session)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem holds the group, then lastVariable, then lockHeader, which is the
            // reverse of the order the two arrays are passed in.
            mapService.DisplayItem = new Object[] { session, lastVariable, lockHeader };
            // The group node stores the current fill alpha, blend mode and soft mask; these must
            // be read before the reset below, or the node would record the reset values.
            mapService.CTM = new PdfMatrix(activeSession.CTM);
            mapService.Alpha = activeSession.FillAlpha;
            mapService.BlendMode = activeSession.BlendMode;
            mapService.SoftMask = activeSession.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
            // After the reset, nodes appended inside the group start from opaque alpha, Normal
            // blending and no soft mask.
            activeSession.FillAlpha = 1;
            activeSession.StrokeAlpha = 1;
            activeSession.BlendMode = PdfBlendMode.Normal;
            activeSession.EnableEditor = null;
        }

        /// <summary>
        /// Appends EndTransparencyGroup with a default PdfMatrix and the alpha, blend mode and soft
        /// mask of the state passed to this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractResource(PdfRenderingGraphicsState lockHeader, PdfTransparencyGroup lastVariable)
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            mapService.DisplayItem = lastVariable;
            mapService.CTM = new PdfMatrix();
            mapService.Alpha = lockHeader.FillAlpha;
            mapService.BlendMode = lockHeader.BlendMode;
            mapService.SoftMask = lockHeader.EnableEditor;
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        /// <summary>
        /// Appends a ParseComplete node carrying no state, which marks the end of the recorded
        /// sequence.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceBookmark()
        {
            PdfRenderNode mapService = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            containerDisposed.Next = mapService;
            containerDisposed = mapService;
        }

        #endregion //Internal Methods
    }

    #endregion //OptionsConverter

}
