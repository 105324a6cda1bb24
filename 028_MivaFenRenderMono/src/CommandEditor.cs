/*
 * Turns graphics operations into render commands for a tile renderer. Each override picks a
 * PdfRenderCommand through GetNode, copies the parts of the graphics state that command needs onto
 * the shared lockHandle node, and hands that node to renderer.ConnectDrive with the stored
 * settings. With the base GetNode the same node object is reused for every command, so any field a
 * method does not set keeps whatever the previous command left there. Path commands also compute a
 * device-space bounding box, stroke commands reset the node's stroke context, and clip commands
 * raise the state's clip depth; PrintQueue closes the stream with a ParseComplete node.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Works through one inherited node, lockHandle. The constructor writes a StrokeContext onto
    /// it, so that node must already exist when the constructor runs, or the assignment throws.
    /// </summary>
    internal class CommandEditor : AddinSite
    {
        /// <summary>
        /// Passed unchanged to the renderer with every node this class sends.
        /// </summary>
        private PdfRendererSettings rendererSettings;
        private PdfTileRenderer renderer;

        internal CommandEditor(PdfTileRenderer renderer, PdfRendererSettings rendererSettings)
        {
            this.renderer = renderer;
            this.rendererSettings = rendererSettings;

            // Created once and reused: the stroke methods clear its Beg and Seg arrays and refill
            // its fields for each stroke instead of allocating a new context.
            lockHandle.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer Renderer
        {
            get { return this.renderer; }
        }

        /// <summary>
        /// Stamps the command onto the shared node and returns that same instance, not a copy. A
        /// subclass may override this to supply another node, and every override below except
        /// PrintQueue goes through it.
        /// </summary>
        internal virtual PdfRenderNode GetNode(PdfRenderCommand cmd)
        {
            lockHandle.Command = cmd;
            return lockHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneView(PdfRenderingGraphicsState graphics)
        {
            // The save node carries the stroke side of the state (colour space, colour, alpha,
            // pattern) plus the CTM, blend mode and soft mask; fill values are not copied onto it.
            this.lockHandle = GetNode(PdfRenderCommand.SaveGraphicsState);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = graphics.DisconnectEditor;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.ColorSpace = graphics.StrokeColorSpace;
            this.lockHandle.Color = graphics.StrokeColor;
            this.lockHandle.Alpha = graphics.StrokeAlpha;
            this.lockHandle.Pattern = graphics.StrokePattern;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateImage(PdfRenderingGraphicsState graphics)
        {
            // Sends the same fields as the save node, read from graphics as it stands when this is
            // called.
            this.lockHandle = GetNode(PdfRenderCommand.RestoreGraphicsState);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = graphics.DisconnectEditor;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.ColorSpace = graphics.StrokeColorSpace;
            this.lockHandle.Color = graphics.StrokeColor;
            this.lockHandle.Alpha = graphics.StrokeAlpha;
            this.lockHandle.Pattern = graphics.StrokePattern;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchBitmap(PdfRenderingGraphicsState graphics)
        {
            // Only the CTM and blend mode are written here, so colour, alpha, soft mask and bounds
            // on the node still hold the previous command's values.
            this.lockHandle = GetNode(PdfRenderCommand.SetBlendMode);

            this.lockHandle.Flags = 0;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.BlendMode = graphics.BlendMode;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphics, bool drawingToMask)
        {
            // For a stroked path, the node's bounds become an axis-aligned device-space box around
            // the path including the stroke width.
            this.lockHandle = GetNode(PdfRenderCommand.StrokePath);

            this.lockHandle.Flags = 0;
            // path.NavigateImage writes the path's extent into the four bound fields through ref,
            // before the CTM is applied.
            path.NavigateImage(ref this.lockHandle.LLX, ref this.lockHandle.LLY, ref this.lockHandle.URX, ref this.lockHandle.URY);

            // Padding by half the line width in user space, before transforming, keeps the
            // stroke's thickness inside the box. Example: bounds (10,10)-(20,30) with LineWidth 4
            // grow to (8,8)-(22,32).
            double offset = (graphics.LineWidth / 2);

            this.lockHandle.LLX -= offset;
            this.lockHandle.LLY -= offset;
            this.lockHandle.URX += offset;
            this.lockHandle.URY += offset;

            double x1, y1;
            // All four corners are transformed so that the box covers the path under rotation,
            // skew or mirroring.
            graphics.CTM.TransformPoint(this.lockHandle.LLX, this.lockHandle.LLY, out x1, out y1);

            double x2, y2;
            graphics.CTM.TransformPoint(this.lockHandle.URX, this.lockHandle.URY, out x2, out y2);

            double x3, y3;
            graphics.CTM.TransformPoint(this.lockHandle.LLX, this.lockHandle.URY, out x3, out y3);

            double x4, y4;
            graphics.CTM.TransformPoint(this.lockHandle.URX, this.lockHandle.LLY, out x4, out y4);

            // Taking min and max over all four transformed corners keeps LL below and left of UR
            // even when the CTM mirrors an axis.
            this.lockHandle.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.lockHandle.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.lockHandle.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.lockHandle.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.lockHandle.DisplayItem = path;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);

            // Bit 1 marks drawing into a mask; it is the only flag a stroke sets.
            if (drawingToMask)
            {
                this.lockHandle.Flags = 1u;
            }

            this.lockHandle.ColorSpace = graphics.StrokeColorSpace;
            this.lockHandle.Color = graphics.StrokeColor;
            this.lockHandle.Alpha = graphics.StrokeAlpha;
            this.lockHandle.Pattern = graphics.StrokePattern;

            //reset stroke context
            Array.Clear(this.lockHandle.StrokeCtx.Beg, 0, this.lockHandle.StrokeCtx.Beg.Length);
            Array.Clear(this.lockHandle.StrokeCtx.Seg, 0, this.lockHandle.StrokeCtx.Seg.Length);
            // Clearing Beg and Seg and zeroing Sn, Bn, Offset and Phase drops the segment state of
            // the previous stroke, since the StrokeContext object is shared across commands. Line
            // style and dash values are then reloaded from graphics.
            this.lockHandle.StrokeCtx.LineJoin = graphics.LineJoin;
            this.lockHandle.StrokeCtx.LineCap = graphics.LineCap;
            this.lockHandle.StrokeCtx.LineWidth = graphics.LineWidth;
            this.lockHandle.StrokeCtx.MiterLimit = graphics.MiterLimit;
            this.lockHandle.StrokeCtx.Sn = 0;
            this.lockHandle.StrokeCtx.Bn = 0;
            this.lockHandle.StrokeCtx.IsDot = false;
            this.lockHandle.StrokeCtx.DashPattern = graphics.DashPattern;
            this.lockHandle.StrokeCtx.DashPhase = graphics.DashPhase;
            this.lockHandle.StrokeCtx.Toggle = false;
            this.lockHandle.StrokeCtx.Offset = 0;
            this.lockHandle.StrokeCtx.Phase = 0;
            
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplacePane(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphics, PdfFillMode fillingMode, bool drawingToMask)
        {
            // Uses the same corner transform as the stroke path but without the half-line-width
            // padding, because a fill does not extend past its outline.
            this.lockHandle = GetNode(PdfRenderCommand.FillPath);

            this.lockHandle.Flags = 0;
            path.NavigateImage(ref this.lockHandle.LLX, ref this.lockHandle.LLY, ref this.lockHandle.URX, ref this.lockHandle.URY);

            double x1, y1;
            graphics.CTM.TransformPoint(this.lockHandle.LLX, this.lockHandle.LLY, out x1, out y1);

            double x2, y2;
            graphics.CTM.TransformPoint(this.lockHandle.URX, this.lockHandle.URY, out x2, out y2);

            double x3, y3;
            graphics.CTM.TransformPoint(this.lockHandle.LLX, this.lockHandle.URY, out x3, out y3);

            double x4, y4;
            graphics.CTM.TransformPoint(this.lockHandle.URX, this.lockHandle.LLY, out x4, out y4);

            this.lockHandle.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.lockHandle.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.lockHandle.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.lockHandle.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.lockHandle.DisplayItem = path;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.ColorSpace = graphics.FillColorSpace;
            this.lockHandle.Color = graphics.FillColor;
            this.lockHandle.Alpha = graphics.FillAlpha;
            this.lockHandle.Pattern = graphics.FillPattern;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;
            // Flags are rebuilt from zero here: bit 1 for mask drawing and bit 2 for
            // PdfFillMode.Alternate, so a mask fill in Alternate mode sends 3.
            this.lockHandle.Flags = 0;

            if (drawingToMask)
            {
                this.lockHandle.Flags += 1u;
            }

            if (fillingMode == PdfFillMode.Alternate)
            {
                this.lockHandle.Flags += 2u;
            }

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphics, PdfFillMode fillingMode, bool drawingToMask)
        {
            // The clip depth on graphics is raised before the node is built, one step per clip,
            // whether or not anything is drawn to a mask. No bounds are computed here, so LLX
            // through URY on the node keep the last box written.
            graphics.ClipDepth++;

            this.lockHandle = GetNode(PdfRenderCommand.ClipPath);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = path;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.ColorSpace = graphics.FillColorSpace;
            this.lockHandle.Color = graphics.FillColor;
            this.lockHandle.Alpha = graphics.FillAlpha;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.lockHandle.Flags = 0;

            if (fillingMode == PdfFillMode.Alternate)
            {
                this.lockHandle.Flags += 2u;
            }

            if (drawingToMask)
            {
                this.lockHandle.Flags += 1u;

                // When drawing to a mask, the low 8 bits of graphics.CloneDomain go into bits 24
                // to 31 of Flags. Example: mask, Alternate, CloneDomain 300 gives 300 & 255 = 44,
                // so Flags = 3 + (44 << 24). Values of 256 and above wrap, so only 0 to 255 can be
                // told apart.
                uint rendererClipDepth = (uint)(graphics.CloneDomain & 255);
                this.lockHandle.Flags += rendererClipDepth << 24;
            }

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphics)
        {
            // A stroke clip raises the clip depth like the fill clip, takes the stroke colour
            // state and rebuilds the stroke context. It carries no mask flag, fill-mode flag or
            // clip depth in Flags.
            graphics.ClipDepth++;

            this.lockHandle = GetNode(PdfRenderCommand.ClipStrokePath);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = path;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.ColorSpace = graphics.StrokeColorSpace;
            this.lockHandle.Color = graphics.StrokeColor;
            this.lockHandle.Alpha = graphics.StrokeAlpha;

            //reset stroke context
            Array.Clear(this.lockHandle.StrokeCtx.Beg, 0, this.lockHandle.StrokeCtx.Beg.Length);
            Array.Clear(this.lockHandle.StrokeCtx.Seg, 0, this.lockHandle.StrokeCtx.Seg.Length);
            this.lockHandle.StrokeCtx.LineJoin = graphics.LineJoin;
            this.lockHandle.StrokeCtx.LineCap = graphics.LineCap;
            this.lockHandle.StrokeCtx.LineWidth = graphics.LineWidth;
            this.lockHandle.StrokeCtx.MiterLimit = graphics.MiterLimit;
            this.lockHandle.StrokeCtx.Sn = 0;
            this.lockHandle.StrokeCtx.Bn = 0;
            this.lockHandle.StrokeCtx.IsDot = false;
            this.lockHandle.StrokeCtx.DashPattern = graphics.DashPattern;
            this.lockHandle.StrokeCtx.DashPhase = graphics.DashPhase;
            this.lockHandle.StrokeCtx.Toggle = false;
            this.lockHandle.StrokeCtx.Offset = 0;
            this.lockHandle.StrokeCtx.Phase = 0;
            
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableDirectory(GraphicShading shading, PdfRenderingGraphicsState graphics, bool drawingToMask, bool isStroke)
        {
            // Shading uses bit 4 for mask drawing rather than bit 1, and takes stroke or fill
            // alpha according to isStroke; no colour space or colour is copied onto the node.
            this.lockHandle = GetNode(PdfRenderCommand.FillShading);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = shading;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.Alpha = !isStroke ? graphics.FillAlpha : graphics.StrokeAlpha;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            if (drawingToMask == true)
            {
                this.lockHandle.Flags += 4u;
            }

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewOutline(GraphicImage image, PdfRenderingGraphicsState graphics)
        {
            // Images always set bit 16 in Flags, and only fill alpha is taken.
            this.lockHandle = GetNode(PdfRenderCommand.FillImage);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = image;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.Alpha = graphics.FillAlpha;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;
            this.lockHandle.Flags |= 16u;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteActivator(GraphicImage imageMask, PdfRenderingGraphicsState graphics)
        {
            // The image mask carries the full fill colour state, including the pattern, unlike the
            // plain image node.
            this.lockHandle = GetNode(PdfRenderCommand.FillImageMask);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = imageMask;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.ColorSpace = graphics.FillColorSpace;
            this.lockHandle.Color = graphics.FillColor;
            this.lockHandle.Alpha = graphics.FillAlpha;
            this.lockHandle.Pattern = graphics.FillPattern;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceReference(GraphicPattern pattern, PdfRenderingGraphicsState graphics)
        {
            // Opens a pattern tile that PrintFile closes; only the CTM and soft mask are taken
            // from graphics.
            this.lockHandle = GetNode(PdfRenderCommand.BeginPatternTile);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = pattern;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintFile(GraphicPattern pattern)
        {
            // The end node has no graphics state to read, so it gets a fresh PdfMatrix. Assigning
            // it replaces the node's matrix object, so later UpdateFrom calls write into this new
            // instance.
            this.lockHandle = GetNode(PdfRenderCommand.EndPatternTile);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = pattern;
            this.lockHandle.CTM = new PdfMatrix();

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphics, PdfMatrix matrix, bool isStroke)
        {
            // DisplayItem is a two-element array: the path, then the stroke or fill pattern chosen
            // by isStroke. Flags is assigned outright here, 8 for a stroke and 0 for a fill.
            this.lockHandle = GetNode(PdfRenderCommand.RenderPattern);

            this.lockHandle.DisplayItem = new object[] { path, (isStroke ? graphics.StrokePattern : graphics.FillPattern) };
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.Flags = (uint)(isStroke == true ? 8 : 0);
            this.lockHandle.Alpha = isStroke == true ? graphics.StrokeAlpha : graphics.FillAlpha;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertTeltanex(double[] transferFunction, PdfRenderingGraphicsState graphics)
        {
            // No node is sent when there is no soft mask, so begin and end soft-mask nodes appear
            // only for a non-null mask. The array holds the mask, then the transfer function.
            if (graphics.ReduceAspect != null)
            {
                this.lockHandle = GetNode(PdfRenderCommand.BeginSoftMask);

                this.lockHandle.Flags = 0;
                this.lockHandle.DisplayItem = new object[] { graphics.ReduceAspect, transferFunction };
                this.lockHandle.SoftMask = graphics.ReduceAspect;
                this.lockHandle.CTM.UpdateFrom(graphics.CTM);

                this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteConfig(PdfRenderingGraphicsState graphics)
        {
            // Applies the same null test as the begin call.
            if (graphics.ReduceAspect != null)
            {
                this.lockHandle = GetNode(PdfRenderCommand.EndSoftMask);

                this.lockHandle.Flags = 0;
                this.lockHandle.DisplayItem = graphics.ReduceAspect;
                this.lockHandle.SoftMask = graphics.ReduceAspect;
                this.lockHandle.CTM.UpdateFrom(graphics.CTM);

                this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatSymbol(PdfRenderingGraphicsState graphics)
        {
            // Unlike begin and end, this is sent even when ReduceAspect is null, so a null soft
            // mask is passed on as well.
            this.lockHandle = GetNode(PdfRenderCommand.SetSoftMask);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = graphics.ReduceAspect;
            this.lockHandle.SoftMask = graphics.ReduceAspect;
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeNetwork(double[] mediaBox, double[] clipBox, PdfRenderingGraphicsState graphics, PdfTransparencyGroup group)
        {
            // DisplayItem order is group, clipBox, mediaBox, which reverses the order of the two
            // box parameters.
            this.lockHandle = GetNode(PdfRenderCommand.BeginTransparencyGroup);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = new object[] { group, clipBox, mediaBox };
            this.lockHandle.CTM.UpdateFrom(graphics.CTM);
            this.lockHandle.Alpha = graphics.FillAlpha;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            // The group's alpha, blend mode and soft mask are copied onto the node first, then
            // reset on graphics (alpha 1, Normal, no mask) so the group's contents are not drawn
            // with them. Swapping these steps would send the reset values instead.
            graphics.FillAlpha = 1;
            graphics.StrokeAlpha = 1;
            graphics.BlendMode = PdfBlendMode.Normal;
            graphics.ReduceAspect = null;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanIcon(PdfRenderingGraphicsState graphics, PdfTransparencyGroup group)
        {
            // Ends a group with a fresh PdfMatrix, like the pattern end. Alpha, blend mode and
            // soft mask are read from graphics at this call; after DisposeNetwork these are the
            // reset values unless the caller has changed them.
            this.lockHandle = GetNode(PdfRenderCommand.EndTransparencyGroup);

            this.lockHandle.Flags = 0;
            this.lockHandle.DisplayItem = group;
            this.lockHandle.CTM = new PdfMatrix();
            this.lockHandle.Alpha = graphics.FillAlpha;
            this.lockHandle.BlendMode = graphics.BlendMode;
            this.lockHandle.SoftMask = graphics.ReduceAspect;

            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintQueue()
        {
            // This node is not taken from GetNode, so any GetNode override is bypassed and
            // lockHandle no longer refers to the earlier shared node.
            this.lockHandle = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.renderer.ConnectDrive(this.lockHandle, this.rendererSettings);
        }
    }
}
