/*
 * Turns each drawing callback into a render command by filling in one shared PdfRenderNode and
 * passing it, with the stored settings, to the tile renderer's BatchBuildTemplate.
 * CreateAndAddRenderNode does not allocate: it sets the command on the current node and returns
 * it, so each callback overwrites the same object, and any field a callback leaves alone keeps the
 * value an earlier call wrote. The single StrokeContext attached in the constructor is shared the
 * same way, which is why the stroking callbacks clear it first. Of the callbacks here, only
 * ParseComplete replaces the node with a new one.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Linq;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ViewStack : AspectLoader
    {
        /// <summary>
        /// Passed unchanged with every BatchBuildTemplate call.
        /// </summary>
        PdfRendererSettings _rendererSettings;
        /// <summary>
        /// Receives every node this class builds, always through BatchBuildTemplate.
        /// </summary>
        PdfTileRenderer _renderer;

        /// <summary>
        /// The base constructor has already created the shared node and its matrix; this adds the
        /// one StrokeContext that StrokePath and ClipStrokePath reset and refill on every call.
        /// </summary>
        internal ViewStack(PdfTileRenderer renderer, PdfRendererSettings rendererSettings)
        {
            _renderer = renderer;
            _rendererSettings = rendererSettings;
            _currentRenderNode.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer Renderer
        {
            get { return _renderer; }
        }

        #region Internal Methods

        /// <summary>
        /// Returns the same node each time with only Command changed, so every callback must zero
        /// Flags and write each field the renderer needs for that command. An override may return a
        /// different node, and each callback then stores it in _currentRenderNode.
        /// </summary>
        internal virtual PdfRenderNode CreateAndAddRenderNode(PdfRenderCommand command)
        {
            _currentRenderNode.Command = command;
            return _currentRenderNode;
        }

        #endregion

        #region Inherited Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState graphicsState) //q
        {
            // Takes a snapshot of the state at the save point: the stroke-side color space, color,
            // alpha and pattern, plus blend mode, soft mask and FreeNetwork as the display item.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.SaveGraphicsState);
            _currentRenderNode.Flags = 0;
            _currentRenderNode.DisplayItem = graphicsState.FreeNetwork;
            // The matrix values go into the node's own matrix object through UpdateFrom, not by
            // assigning graphicsState.CTM to the node.
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
            _currentRenderNode.Color = graphicsState.StrokeColor;
            _currentRenderNode.Alpha = graphicsState.StrokeAlpha;
            _currentRenderNode.Pattern = graphicsState.StrokePattern;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState graphicsState) //Q
        {
            // Writes the same fields as SaveGraphicsState, taken from the state passed in at the
            // restore.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.RestoreGraphicsState);
            _currentRenderNode.Flags = 0;
            _currentRenderNode.DisplayItem = graphicsState.FreeNetwork;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
            _currentRenderNode.Color = graphicsState.StrokeColor;
            _currentRenderNode.Alpha = graphicsState.StrokeAlpha;
            _currentRenderNode.Pattern = graphicsState.StrokePattern;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState graphicsState)
        {
            // Only Command, Flags, CTM and BlendMode are written; color, alpha and the other
            // fields still hold what an earlier callback left in the shared node.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.SetBlendMode);
            _currentRenderNode.Flags = 0;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.BlendMode = graphicsState.BlendMode;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool strokePattern)
        {
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.StrokePath);
            _currentRenderNode.Flags = 0;

            // The path's user-space bounds are written straight into the node's LLX, LLY, URX and
            // URY fields, which the following steps widen and then replace with device-space
            // values.
            path.GetBoundingBoxValues(ref _currentRenderNode.LLX, ref _currentRenderNode.LLY, ref _currentRenderNode.URX, ref _currentRenderNode.URY);

            // A stroke reaches half its width past the path on each side; for example, bounds
            // (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11).
            double lineWidthToAdd = (graphicsState.LineWidth / 2d);

            _currentRenderNode.LLX -= lineWidthToAdd;
            _currentRenderNode.LLY -= lineWidthToAdd;
            _currentRenderNode.URX += lineWidthToAdd;
            _currentRenderNode.URY += lineWidthToAdd;

            double transformedLLX, transformedLLY, transformedURX, transformedURY;
            double transformedULX, transformedULY, transformedLRX, transformedLRY;

            // All four corners are mapped through the CTM, in device space.
            graphicsState.CTM.TransformPoint(_currentRenderNode.LLX, _currentRenderNode.LLY, out transformedLLX, out transformedLLY);
            graphicsState.CTM.TransformPoint(_currentRenderNode.URX, _currentRenderNode.URY, out transformedURX, out transformedURY);
            graphicsState.CTM.TransformPoint(_currentRenderNode.LLX, _currentRenderNode.URY, out transformedULX, out transformedULY);
            graphicsState.CTM.TransformPoint(_currentRenderNode.URX, _currentRenderNode.LLY, out transformedLRX, out transformedLRY);

            // Taking the minimum and maximum over all four mapped corners gives the axis-aligned
            // box of the rectangle even when the CTM rotates or skews it, where the mapped
            // lower-left and upper-right corners alone need not be the extremes. With a CTM that
            // only scales by 2, (-1,-1)-(11,11) becomes (-2,-2)-(22,22).
            _currentRenderNode.LLX = Math.Min(Math.Min(transformedLLX, transformedURX), Math.Min(transformedULX, transformedLRX));
            _currentRenderNode.LLY = Math.Min(Math.Min(transformedLLY, transformedURY), Math.Min(transformedULY, transformedLRY));
            _currentRenderNode.URX = Math.Max(Math.Max(transformedLLX, transformedURX), Math.Max(transformedULX, transformedLRX));
            _currentRenderNode.URY = Math.Max(Math.Max(transformedLLY, transformedURY), Math.Max(transformedULY, transformedLRY));

            _currentRenderNode.DisplayItem = path;

            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

            // Value 1 marks a pattern stroke; no other bit is set for strokes.
            if (strokePattern)
                _currentRenderNode.Flags = 1;

            _currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
            _currentRenderNode.Color = graphicsState.StrokeColor;
            _currentRenderNode.Alpha = graphicsState.StrokeAlpha;
            _currentRenderNode.Pattern = graphicsState.StrokePattern;

            // The stroke context is one object shared by all stroke callbacks, so its arrays are
            // zeroed in place, keeping their length, and the scalar fields below are reset,
            // leaving nothing from the previous stroke.
            Array.Clear(_currentRenderNode.StrokeCtx.Beg, 0, _currentRenderNode.StrokeCtx.Beg.Length);
            Array.Clear(_currentRenderNode.StrokeCtx.Seg, 0, _currentRenderNode.StrokeCtx.Seg.Length);

            _currentRenderNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
            _currentRenderNode.StrokeCtx.LineCap = graphicsState.LineCap;
            _currentRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
            _currentRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            // Sn, Bn, Toggle, Offset and Phase start again from zero or false for each stroke,
            // while the style fields are copied from the graphics state.
            _currentRenderNode.StrokeCtx.Sn = 0;
            _currentRenderNode.StrokeCtx.Bn = 0;
            _currentRenderNode.StrokeCtx.IsDot = false;
            _currentRenderNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
            _currentRenderNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
            _currentRenderNode.StrokeCtx.Toggle = false;
            _currentRenderNode.StrokeCtx.Offset = 0;
            _currentRenderNode.StrokeCtx.Phase = 0;

            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool fillPattern)
        {
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.FillPath);
            _currentRenderNode.Flags = 0;

            // Unlike StrokePath, the bounds are not widened by the line width before the corners
            // are transformed.
            path.GetBoundingBoxValues(ref _currentRenderNode.LLX, ref _currentRenderNode.LLY, ref _currentRenderNode.URX, ref _currentRenderNode.URY);

            double transformedLLX, transformedLLY, transformedURX, transformedURY;
            double transformedULX, transformedULY, transformedLRX, transformedLRY;

            graphicsState.CTM.TransformPoint(_currentRenderNode.LLX, _currentRenderNode.LLY, out transformedLLX, out transformedLLY);
            graphicsState.CTM.TransformPoint(_currentRenderNode.URX, _currentRenderNode.URY, out transformedURX, out transformedURY);
            graphicsState.CTM.TransformPoint(_currentRenderNode.LLX, _currentRenderNode.URY, out transformedULX, out transformedULY);
            graphicsState.CTM.TransformPoint(_currentRenderNode.URX, _currentRenderNode.LLY, out transformedLRX, out transformedLRY);

            _currentRenderNode.LLX = Math.Min(Math.Min(transformedLLX, transformedURX), Math.Min(transformedULX, transformedLRX));
            _currentRenderNode.LLY = Math.Min(Math.Min(transformedLLY, transformedURY), Math.Min(transformedULY, transformedLRY));
            _currentRenderNode.URX = Math.Max(Math.Max(transformedLLX, transformedURX), Math.Max(transformedULX, transformedLRX));
            _currentRenderNode.URY = Math.Max(Math.Max(transformedLLY, transformedURY), Math.Max(transformedULY, transformedLRY));

            _currentRenderNode.DisplayItem = path;

            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

            // The fill-side color space, color, alpha and pattern are used here, where the stroke
            // callbacks use the stroke side.
            _currentRenderNode.ColorSpace = graphicsState.FillColorSpace;
            _currentRenderNode.Color = graphicsState.FillColor;
            _currentRenderNode.Alpha = graphicsState.FillAlpha;
            _currentRenderNode.Pattern = graphicsState.FillPattern;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            // Flags combine bits: 1 for a pattern fill and 2 for the nonzero winding rule. For
            // example, a pattern fill with NonZero gives 3, and a solid fill with any other mode
            // gives 0.
            _currentRenderNode.Flags = 0;
            if (fillPattern)
                _currentRenderNode.Flags += 1;
            if (fillMode == PdfFillMode.NonZero)
                _currentRenderNode.Flags += 2;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isPattern)
        {
            // The clip count is raised on the caller's graphics state object itself, so the change
            // remains after this call returns.
            graphicsState.ClipDepth++;

            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.ClipPath);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = path;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            // Clip nodes get no bounds and no pattern, so Pattern keeps whatever an earlier
            // callback stored.
            _currentRenderNode.ColorSpace = graphicsState.FillColorSpace;
            _currentRenderNode.Color = graphicsState.FillColor;
            _currentRenderNode.Alpha = graphicsState.FillAlpha;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            // Value 2 marks nonzero winding. For a pattern clip, 1 is added and the low byte of
            // CopyFunction moves into the top byte of Flags; for example, CopyFunction 0x1A5 is
            // masked to 0xA5, and with NonZero the result is 0xA5000003.
            _currentRenderNode.Flags = 0;
            if (fillMode == PdfFillMode.NonZero)
                _currentRenderNode.Flags += 2;

            if (isPattern)
            {
                _currentRenderNode.Flags += 1;
                uint copyFunc = (uint)(graphicsState.CopyFunction & 0xFF);
                _currentRenderNode.Flags += copyFunc << 24;
            }

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
        {
            // Also raises ClipDepth on the caller's state. Unlike ClipPath, it takes no fill mode
            // and leaves Flags at 0, and it copies the stroke-side color and alpha.
            graphicsState.ClipDepth++;

            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.ClipStrokePath);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = path;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.ColorSpace = graphicsState.StrokeColorSpace;
            _currentRenderNode.Color = graphicsState.StrokeColor;
            _currentRenderNode.Alpha = graphicsState.StrokeAlpha;

            // The shared stroke context is reset and filled in exactly as in StrokePath.
            Array.Clear(_currentRenderNode.StrokeCtx.Beg, 0, _currentRenderNode.StrokeCtx.Beg.Length);
            Array.Clear(_currentRenderNode.StrokeCtx.Seg, 0, _currentRenderNode.StrokeCtx.Seg.Length);

            _currentRenderNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
            _currentRenderNode.StrokeCtx.LineCap = graphicsState.LineCap;
            _currentRenderNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
            _currentRenderNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
            _currentRenderNode.StrokeCtx.Sn = 0;
            _currentRenderNode.StrokeCtx.Bn = 0;
            _currentRenderNode.StrokeCtx.IsDot = false;
            _currentRenderNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
            _currentRenderNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
            _currentRenderNode.StrokeCtx.Toggle = false;
            _currentRenderNode.StrokeCtx.Offset = 0;
            _currentRenderNode.StrokeCtx.Phase = 0;

            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool clip, bool stroke)
        {
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.FillShading);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = shading;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            // Alpha comes from the stroke side when stroke is true and from the fill side
            // otherwise; color, color space and pattern are not written.
            _currentRenderNode.Alpha = !stroke ? graphicsState.FillAlpha : graphicsState.StrokeAlpha;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            // Value 4 marks a shading used as a clip; it is the only bit FillShading sets.
            if (clip)
                _currentRenderNode.Flags += 4;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            // Only alpha, blend mode and soft mask are copied, so Color, ColorSpace and Pattern
            // stay as an earlier callback left them.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.FillImage);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = image;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.Alpha = graphicsState.FillAlpha;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            // Because Flags was just zeroed, every FillImage node carries 0x10 and no other bit.
            _currentRenderNode.Flags |= 0x10;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            // Unlike FillImage, this copies the fill color, color space and pattern, and it sets
            // no flag bit.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.FillImageMask);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = image;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.ColorSpace = graphicsState.FillColorSpace;
            _currentRenderNode.Color = graphicsState.FillColor;
            _currentRenderNode.Alpha = graphicsState.FillAlpha;
            _currentRenderNode.Pattern = graphicsState.FillPattern;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            // Only the pattern, the matrix and the soft mask are set; alpha and blend mode keep
            // earlier values.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.BeginPatternTile);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = pattern; //tile set pattern
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EndPatternTile(GraphicPattern pattern)
        {
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.EndPatternTile);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = pattern; //tile set pattern
            // No graphics state is passed in, so a new matrix object replaces the node's CTM.
            // Later UpdateFrom calls then write into this new object, and any reference to the old
            // one is no longer changed.
            _currentRenderNode.CTM = new PdfMatrix();
            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix patternMatrix, bool stroke)
        {
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path, then the fill pattern or, when stroke
            // is true, the stroke pattern.
            _currentRenderNode.DisplayItem = new object[] { path, !stroke ? graphicsState.FillPattern : graphicsState.StrokePattern };
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            // Flags is assigned outright, 8 for stroke or 0 for fill, so no earlier bits survive.
            _currentRenderNode.Flags = (uint)(stroke ? 8 : 0);
            _currentRenderNode.Alpha = (stroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha);
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] matteComponents, PdfRenderingGraphicsState graphicsState)
        {
            // When there is no soft mask, nothing is sent. EndSoftMask uses the same test, so a
            // matching begin and end rely on CloneClient not changing between the two calls.
            if (graphicsState.CloneClient != null)
            {
                _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.BeginSoftMask);
                _currentRenderNode.Flags = 0;
                // The display item pairs the mask object with the matte components, in that order.
                _currentRenderNode.DisplayItem = new object[] { graphicsState.CloneClient, matteComponents };

                _currentRenderNode.SoftMask = graphicsState.CloneClient;
                _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

                _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.CloneClient != null)
            {
                _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.EndSoftMask);
                _currentRenderNode.Flags = 0;

                // Unlike the begin node, the display item here is the mask object alone.
                _currentRenderNode.DisplayItem = graphicsState.CloneClient;

                _currentRenderNode.SoftMask = graphicsState.CloneClient;
                _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

                _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState graphicsState)
        {
            // Unlike the begin and end callbacks, this sends a node even when CloneClient is null;
            // DisplayItem and SoftMask are then both null.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.SetSoftMask);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = graphicsState.CloneClient;

            _currentRenderNode.SoftMask = graphicsState.CloneClient;
            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);

            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] background, double[] transformfunction, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            _currentRenderNode.Flags = 0;
            // DisplayItem is the array of the group, the transformfunction values and the
            // background, in that order.
            _currentRenderNode.DisplayItem = new object[] { transparencyGroup, transformfunction, background };

            _currentRenderNode.CTM.UpdateFrom(graphicsState.CTM);
            // The current alpha, blend mode and soft mask are stored in the node before the state
            // is reset below; doing the reset first would record only the reset values.
            _currentRenderNode.Alpha = graphicsState.FillAlpha;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;

            // Content inside the group then draws with alpha 1, normal blending and no soft mask,
            // because the group node alone holds those values.
            graphicsState.FillAlpha = 1.0;
            graphicsState.StrokeAlpha = 1.0;
            graphicsState.BlendMode = PdfBlendMode.Normal;
            graphicsState.CloneClient = null;
            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            // Alpha, blend mode and soft mask are read from the state as it is at the end call,
            // which can differ from the values stored at BeginTransparencyGroup. The matrix is
            // replaced by a new PdfMatrix, as in EndPatternTile.
            _currentRenderNode = CreateAndAddRenderNode(PdfRenderCommand.EndTransparencyGroup);
            _currentRenderNode.Flags = 0;

            _currentRenderNode.DisplayItem = transparencyGroup;
            _currentRenderNode.CTM = new PdfMatrix();
            _currentRenderNode.Alpha = graphicsState.FillAlpha;
            _currentRenderNode.BlendMode = graphicsState.BlendMode;
            _currentRenderNode.SoftMask = graphicsState.CloneClient;
            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ParseComplete()
        {
            // A new node is created instead of reusing the shared one, so only its command is set
            // here. From then on, LastRenderNode returns this node, while FirstRenderNode still
            // returns the constructor's node.
            _currentRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            _renderer.BatchBuildTemplate(_currentRenderNode, _rendererSettings);
        }

        #endregion
    }
}
