/*
 * Implements the ReferenceResolver overrides by turning each drawing operation into a
 * PdfRenderNode and handing it, with the renderer settings, to PdfTileRenderer.CheckGroup. Most
 * overrides follow one sequence: CreateRenderNode stamps a command onto the shared node in
 * pathInitialized, the method copies the values it needs from the graphics state onto it, sets a
 * flag word, and sends it on. Because the same node object is reused, a method overwrites only the
 * fields it assigns, and the rest keep what the previous call left. Path paints also compute a
 * device-space bounding box, clips raise context.ClipDepth, and a transparency group resets the
 * caller's state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
    internal class EditorInfo : ReferenceResolver
    {
        /// <summary>
        /// Stores the renderer and settings that every node is handed to. Also gives the shared
        /// node a StrokeContext whose Beg and Seg arrays the stroke methods later clear and reuse;
        /// pathInitialized must already hold a node when this body runs.
        /// </summary>
        internal EditorInfo(PdfTileRenderer tileRenderer, PdfRendererSettings rendererSettings)
        {
            this.tileRenderer = tileRenderer;
            this.rendererSettings = rendererSettings;

            pathInitialized.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Returns the renderer passed to the constructor, the same one each node reaches through
        /// CheckGroup.
        /// </summary>
        internal PdfTileRenderer TileRenderer
        {
            get
            { return tileRenderer; }
        }

        /// <summary>
        /// Allocates nothing: it sets Command on the existing pathInitialized and returns that same
        /// object, so callers assigning the result back leave the reference unchanged. A subclass
        /// can override it to supply another node, and each caller then fills whatever it returns.
        /// </summary>
        internal virtual PdfRenderNode CreateRenderNode(PdfRenderCommand command)
        {
            pathInitialized.Command = command;
            return pathInitialized;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterNetwork(PdfRenderingGraphicsState context)
        {
            // A save node carries the stroke-side colour space, colour, alpha and pattern, plus
            // blend mode and soft mask. Flags is zeroed so bits set by an earlier command do not
            // carry into this node.
            pathInitialized = CreateRenderNode(PdfRenderCommand.SaveGraphicsState);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = context.AddDrive;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            pathInitialized.ColorSpace = context.StrokeColorSpace;
            pathInitialized.Color = context.StrokeColor;
            pathInitialized.Alpha = context.StrokeAlpha;
            pathInitialized.Pattern = context.StrokePattern;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FormatDomain(PdfRenderingGraphicsState context)
        {
            // Same fields as the save node with the restore command, so the renderer sees the
            // context as it stands at the restore.
            pathInitialized = CreateRenderNode(PdfRenderCommand.RestoreGraphicsState);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = context.AddDrive;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            pathInitialized.ColorSpace = context.StrokeColorSpace;
            pathInitialized.Color = context.StrokeColor;
            pathInitialized.Alpha = context.StrokeAlpha;
            pathInitialized.Pattern = context.StrokePattern;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CopyDeployment(PdfRenderingGraphicsState context)
        {
            // Only the CTM and blend mode are written; colour, alpha and soft mask keep whatever
            // the previous command left on the shared node.
            pathInitialized = CreateRenderNode(PdfRenderCommand.SetBlendMode);
            pathInitialized.Flags = 0;
            pathInitialized.CTM.UpdateFrom(context.CTM);
            pathInitialized.BlendMode = context.BlendMode;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState context, bool adjust)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.StrokePath);
            pathInitialized.Flags = 0;
            // FormatDomain writes the path's untransformed bounds straight into the node's corner
            // fields, which the next steps widen and then replace with device-space values.
            path.FormatDomain(ref pathInitialized.LLX, ref pathInitialized.LLY, ref pathInitialized.URX, ref pathInitialized.URY);

            //calculate bounds
            double extraWidth = context.LineWidth / 2;

            // A stroke reaches half the line width past the path on each side, so the box grows by
            // that much before the CTM is applied and scales with it. Example: bounds
            // (10,10)-(20,30) with LineWidth 4 become (8,8)-(22,32).
            pathInitialized.LLX -= extraWidth;
            pathInitialized.LLY -= extraWidth;
            pathInitialized.URX += extraWidth;
            pathInitialized.URY += extraWidth;

            // All four corners are transformed, and Min/Max reorders them. A CTM that flips an
            // axis (for example y to -y) would otherwise leave LL above UR.
            double ax, ay, bx, by, cx, cy, dx, dy;
            context.CTM.TransformPoint(pathInitialized.LLX, pathInitialized.LLY, out ax, out ay);
            context.CTM.TransformPoint(pathInitialized.URX, pathInitialized.URY, out bx, out by);
            context.CTM.TransformPoint(pathInitialized.LLX, pathInitialized.URY, out cx, out cy);
            context.CTM.TransformPoint(pathInitialized.URX, pathInitialized.LLY, out dx, out dy);

            pathInitialized.LLX = Math.Min(Math.Min(ax, bx), Math.Min(cx, dx));
            pathInitialized.LLY = Math.Min(Math.Min(ay, by), Math.Min(cy, dy));
            pathInitialized.URX = Math.Max(Math.Max(ax, bx), Math.Max(cx, dx));
            pathInitialized.URY = Math.Max(Math.Max(ay, by), Math.Max(cy, dy));

            pathInitialized.DisplayItem = path;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            // Bit 0 (value 1) carries adjust; a stroke node sets no other flag bit.
            if (adjust)
            { pathInitialized.Flags = 1; }
            pathInitialized.ColorSpace = context.StrokeColorSpace;
            pathInitialized.Color = context.StrokeColor;
            pathInitialized.Alpha = context.StrokeAlpha;
            pathInitialized.Pattern = context.StrokePattern;

            // The StrokeContext is reused across strokes, so Beg and Seg are zeroed and the
            // running values Sn, Bn, Offset, Phase, IsDot and Toggle are reset. Without this, a
            // stroke would start from the previous one's leftover state. Line style and dash
            // settings come from the context.
            Array.Clear(pathInitialized.StrokeCtx.Beg, 0, pathInitialized.StrokeCtx.Beg.Length);
            Array.Clear(pathInitialized.StrokeCtx.Seg, 0, pathInitialized.StrokeCtx.Seg.Length);
            pathInitialized.StrokeCtx.LineJoin = context.LineJoin;
            pathInitialized.StrokeCtx.LineCap = context.LineCap;
            pathInitialized.StrokeCtx.LineWidth = context.LineWidth;

            pathInitialized.StrokeCtx.MiterLimit = context.MiterLimit;
            pathInitialized.StrokeCtx.Sn = 0;
            pathInitialized.StrokeCtx.Bn = 0;
            pathInitialized.StrokeCtx.IsDot = false;
            pathInitialized.StrokeCtx.DashPattern = context.DashPattern;
            pathInitialized.StrokeCtx.DashPhase = context.DashPhase;
            pathInitialized.StrokeCtx.Toggle = false;
            pathInitialized.StrokeCtx.Offset = 0;
            pathInitialized.StrokeCtx.Phase = 0d;

            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState context, PdfFillMode fillMode, bool adjust)
        {
            // Fill counterpart of the stroke method: same device-space box, but with no line-width
            // padding because a fill does not reach past the outline.
            pathInitialized = CreateRenderNode(PdfRenderCommand.FillPath);
            pathInitialized.Flags = 0;
            path.FormatDomain(ref pathInitialized.LLX, ref pathInitialized.LLY, ref pathInitialized.URX, ref pathInitialized.URY);

            //calculate bounds
            double ax, ay, bx, by, cx, cy, dx, dy;
            context.CTM.TransformPoint(pathInitialized.LLX, pathInitialized.LLY, out ax, out ay);
            context.CTM.TransformPoint(pathInitialized.URX, pathInitialized.URY, out bx, out by);
            context.CTM.TransformPoint(pathInitialized.LLX, pathInitialized.URY, out cx, out cy);
            context.CTM.TransformPoint(pathInitialized.URX, pathInitialized.LLY, out dx, out dy);

            pathInitialized.LLX = Math.Min(Math.Min(ax, bx), Math.Min(cx, dx));
            pathInitialized.LLY = Math.Min(Math.Min(ay, by), Math.Min(cy, dy));
            pathInitialized.URX = Math.Max(Math.Max(ax, bx), Math.Max(cx, dx));
            pathInitialized.URY = Math.Max(Math.Max(ay, by), Math.Max(cy, dy));

            pathInitialized.DisplayItem = path;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            // Fill-side colour space, colour, alpha and pattern take the place of the stroke-side
            // values.
            pathInitialized.ColorSpace = context.FillColorSpace;
            pathInitialized.Color = context.FillColor;
            pathInitialized.Alpha = context.FillAlpha;
            pathInitialized.Pattern = context.FillPattern;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            // Flags is rebuilt from zero: adjust adds 1 and EvenOdd adds 2, so adjust with EvenOdd
            // gives 3, and any other fill mode without adjust gives 0.
            pathInitialized.Flags = 0;
            if (adjust)
            { pathInitialized.Flags = pathInitialized.Flags + 1; }
            if (fillMode == PdfFillMode.EvenOdd)
            { pathInitialized.Flags = pathInitialized.Flags + 2; }

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ExitDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState context, PdfFillMode fillMode, bool flag)
        {
            // The clip depth on the caller's state is raised before the node is built; no bounds
            // are computed for clips.
            context.ClipDepth = context.ClipDepth + 1;

            pathInitialized = CreateRenderNode(PdfRenderCommand.ClipPath);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = path;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            // Fill colour values are copied but no pattern, so Pattern keeps the value the
            // previous node left.
            pathInitialized.ColorSpace = context.FillColorSpace;
            pathInitialized.Color = context.FillColor;
            pathInitialized.Alpha = context.FillAlpha;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            pathInitialized.Flags = 0;
            // Bit 1 (value 2) marks even-odd, as it does for fills.
            if (fillMode == PdfFillMode.EvenOdd)
            { pathInitialized.Flags = pathInitialized.Flags + 2; }

            if (flag)
            {
                pathInitialized.Flags = pathInitialized.Flags + 1;

                // Only the low byte of GenerateDisk is kept and shifted into bits 24 to 31, above
                // the low flag bits. Example: GenerateDisk 0x1203 with EvenOdd and flag set gives
                // 2 + 1 + 0x03000000 = 0x03000003.
                uint clipDepth = (uint)(context.GenerateDisk & 0xff);
                pathInitialized.Flags = pathInitialized.Flags + (clipDepth << 24);
            }

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CheckGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState context)
        {
            // Stroke-based clip: raises ClipDepth like the fill clip, then takes stroke colour and
            // a freshly reset stroke context as the stroke method does, without bounds, pattern or
            // flag bits.
            context.ClipDepth = context.ClipDepth + 1;

            pathInitialized = CreateRenderNode(PdfRenderCommand.ClipStrokePath);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = path;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            pathInitialized.ColorSpace = context.StrokeColorSpace;
            pathInitialized.Color = context.StrokeColor;
            pathInitialized.Alpha = context.StrokeAlpha;

            Array.Clear(pathInitialized.StrokeCtx.Beg, 0, pathInitialized.StrokeCtx.Beg.Length);
            Array.Clear(pathInitialized.StrokeCtx.Seg, 0, pathInitialized.StrokeCtx.Seg.Length);
            pathInitialized.StrokeCtx.LineJoin = context.LineJoin;
            pathInitialized.StrokeCtx.LineCap = context.LineCap;
            pathInitialized.StrokeCtx.LineWidth = context.LineWidth;

            pathInitialized.StrokeCtx.MiterLimit = context.MiterLimit;
            pathInitialized.StrokeCtx.Sn = 0;
            pathInitialized.StrokeCtx.Bn = 0;
            pathInitialized.StrokeCtx.IsDot = false;
            pathInitialized.StrokeCtx.DashPattern = context.DashPattern;
            pathInitialized.StrokeCtx.DashPhase = context.DashPhase;
            pathInitialized.StrokeCtx.Toggle = false;
            pathInitialized.StrokeCtx.Offset = 0;
            pathInitialized.StrokeCtx.Phase = 0d;

            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindXmlFile(GraphicShading shading, PdfRenderingGraphicsState context, bool bbox, bool stroke)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.FillShading);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = shading;
            pathInitialized.CTM.UpdateFrom(context.CTM);
            // The stroke argument only picks which alpha applies; colour fields are not written
            // here.
            pathInitialized.Alpha = stroke ? context.StrokeAlpha : context.FillAlpha;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;
            // bbox sets bit 2 (value 4) and no other bit is set, so Flags ends as 0 or 4.
            if (bbox)
            { pathInitialized.Flags = pathInitialized.Flags + 4; }

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectQueue(GraphicImage image, PdfRenderingGraphicsState context)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.FillImage);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = image;
            pathInitialized.CTM.UpdateFrom(context.CTM);
            pathInitialized.Alpha = context.FillAlpha;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;
            // OR onto the zeroed Flags, so an image node carries exactly 0x10. Only alpha, blend
            // mode and soft mask come from the context; colour fields are not written.
            pathInitialized.Flags = pathInitialized.Flags | 0x10;
            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloneFunction(GraphicImage image, PdfRenderingGraphicsState context)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.FillImageMask);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = image;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            // Unlike a plain image, a mask node takes the fill colour space, colour and pattern,
            // which PDF image masks are painted with.
            pathInitialized.ColorSpace = context.FillColorSpace;
            pathInitialized.Color = context.FillColor;
            pathInitialized.Alpha = context.FillAlpha;
            pathInitialized.Pattern = context.FillPattern;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectMenuItem(GraphicPattern pattern, PdfRenderingGraphicsState context)
        {
            // Opens a pattern tile; only the pattern, CTM and soft mask are written, and
            // DeleteVector emits the EndPatternTile node.
            pathInitialized = CreateRenderNode(PdfRenderCommand.BeginPatternTile);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = pattern;
            pathInitialized.CTM.UpdateFrom(context.CTM);
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DeleteVector(GraphicPattern pattern)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.EndPatternTile);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = pattern;
            // No graphics state is passed here, so the node's matrix is replaced by a new
            // PdfMatrix object instead of being copied from a CTM; later UpdateFrom calls write
            // into that new object.
            pathInitialized.CTM = new PdfMatrix();

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ViewActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState context, PdfMatrix patternMatrix, bool adjust)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.RenderPattern);
            // Here adjust selects the stroke side. It chooses the stroke or fill pattern, which is
            // packed after the path in a two-element array, and it also picks the alpha and sets
            // Flags to 8 rather than 0.
            pathInitialized.DisplayItem = new object[] { path, adjust ? context.StrokePattern : context.FillPattern };
            pathInitialized.CTM.UpdateFrom(context.CTM);
            pathInitialized.Flags = adjust ? 8u : 0u;
            pathInitialized.Alpha = adjust ? context.StrokeAlpha : context.FillAlpha;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DeployPackage(double[] matte, PdfRenderingGraphicsState context)
        {
            // With no soft mask in the context, no node is sent at all. ReplaceEditor uses the
            // same test, so a begin and an end pair up only if ToggleMenuItem is non-null at both
            // calls.
            if (context.ToggleMenuItem != null)
            {
                pathInitialized = CreateRenderNode(PdfRenderCommand.BeginSoftMask);
                pathInitialized.Flags = 0;
                // The mask travels with its matte array in a two-element array, mask first.
                pathInitialized.DisplayItem = new object[] { context.ToggleMenuItem, matte };
                pathInitialized.SoftMask = context.ToggleMenuItem;
                pathInitialized.CTM.UpdateFrom(context.CTM);

                tileRenderer.CheckGroup(pathInitialized, rendererSettings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReplaceEditor(PdfRenderingGraphicsState context)
        {
            if (context.ToggleMenuItem != null)
            {
                pathInitialized = CreateRenderNode(PdfRenderCommand.EndSoftMask);
                pathInitialized.Flags = 0;
                pathInitialized.DisplayItem = context.ToggleMenuItem;
                pathInitialized.SoftMask = context.ToggleMenuItem;
                pathInitialized.CTM.UpdateFrom(context.CTM);

                tileRenderer.CheckGroup(pathInitialized, rendererSettings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ResolveIcon(PdfRenderingGraphicsState context)
        {
            // Unlike the begin and end soft-mask methods, there is no null test here, so a null
            // ToggleMenuItem is sent as both DisplayItem and SoftMask.
            pathInitialized = CreateRenderNode(PdfRenderCommand.SetSoftMask);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = context.ToggleMenuItem;
            pathInitialized.SoftMask = context.ToggleMenuItem;
            pathInitialized.CTM.UpdateFrom(context.CTM);

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BatchBuildImage(double[] matte, double[] backdrop, PdfRenderingGraphicsState context, PdfTransparencyGroup transparencyGroup)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            pathInitialized.Flags = 0;
            // The array order is group, backdrop, matte, which differs from the parameter order.
            pathInitialized.DisplayItem = new object[] { transparencyGroup, backdrop, matte };
            pathInitialized.CTM.UpdateFrom(context.CTM);
            // The group's own fill alpha, blend mode and soft mask are captured on the node before
            // the context is reset; stroke alpha is not captured.
            pathInitialized.Alpha = context.FillAlpha;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            // Content inside the group then starts from alpha 1, Normal blending and no soft mask
            // on the caller's state object. Moving this block above the captures would send these
            // neutral values instead.
            context.FillAlpha = 1;
            context.StrokeAlpha = 1;
            context.BlendMode = PdfBlendMode.Normal;
            context.ToggleMenuItem = null;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ConnectWindow(PdfRenderingGraphicsState context, PdfTransparencyGroup transaprencyGroup)
        {
            pathInitialized = CreateRenderNode(PdfRenderCommand.EndTransparencyGroup);
            pathInitialized.Flags = 0;
            pathInitialized.DisplayItem = transaprencyGroup;
            // The end node gets a new PdfMatrix rather than the context CTM.
            pathInitialized.CTM = new PdfMatrix();
            // Alpha, blend mode and soft mask are read from the context at this call, not from
            // what BatchBuildImage captured at the group's start.
            pathInitialized.Alpha = context.FillAlpha;
            pathInitialized.BlendMode = context.BlendMode;
            pathInitialized.SoftMask = context.ToggleMenuItem;

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterFile()
        {
            // Builds a fresh node with the constructor instead of CreateRenderNode and so replaces
            // the shared node; later calls reuse this new object, and no graphics-state field is
            // copied onto it.
            pathInitialized = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            tileRenderer.CheckGroup(pathInitialized, rendererSettings);
        }

        /// <summary>
        /// Passed with every node to tileRenderer.CheckGroup.
        /// </summary>
        private PdfRendererSettings rendererSettings;
        /// <summary>
        /// Receives every node; assigned only in the constructor.
        /// </summary>
        private PdfTileRenderer tileRenderer;
    }
}
