/*
 * Turns each drawing command from a PDF content parser into a render node and passes it straight
 * to a tile renderer, one command at a time. Every override follows the same steps. PrepareNode
 * stamps the command onto the shared currentNode inherited from PdfRendererRenderInfoStore. The
 * method copies the parts of the graphics state it needs into that node (matrix, colour, alpha,
 * pattern, blend mode, soft mask, stroke settings), packs its options into Flags, and calls
 * GeneratePage with the stored settings. Because one node object is reused, anything that keeps a
 * reference to it sees it change with the next command, and any field a method leaves unset still
 * holds the previous command's value.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PdfDirectRenderer : PdfRendererRenderInfoStore
    {
        /// <summary>
        /// Passed unchanged to every GeneratePage call.
        /// </summary>
        private PdfRendererSettings settings;
        /// <summary>
        /// Receives every node this class builds, synchronously, inside each override.
        /// </summary>
        private PdfTileRenderer tileRenderer;

		/// <summary>
		/// The base constructor has already created the shared node; this adds the one
		/// StrokeContext that StrokePath and ClipStrokePath clear and refill on each call.
		/// </summary>
		internal PdfDirectRenderer(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
			tileRenderer = renderer;
            this.settings = settings;

            currentNode.StrokeCtx = new StrokeContext();
		}

        internal PdfTileRenderer TileRenderer => tileRenderer;

        /// <summary>
        /// Returns the same node object every time with only Command changed. Callers assign the
        /// result back to currentNode, which changes nothing here but makes currentNode follow a
        /// different node if an override returns one.
        /// </summary>
        internal virtual PdfRenderNode PrepareNode(PdfRenderCommand command)
        {
            currentNode.Command = command;
            return currentNode;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            // Records stroke colour, alpha and pattern only; the fill colour fields are not
            // written by this command.
            currentNode = PrepareNode(PdfRenderCommand.SaveGraphicsState);

            // Flags is cleared first because the reused node still carries the previous command's
            // bits.
            currentNode.Flags = 0;

            // DisplayItem holds the state's UpdateOptions here rather than something to draw.
            currentNode.DisplayItem = state.UpdateOptions;

            // UpdateFrom is called on the node's own matrix object, so the node never holds
            // state.CTM itself and later changes to state.CTM do not reach it through this field.
            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;
            currentNode.Pattern = state.StrokePattern;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            tileRenderer.GeneratePage(currentNode, settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            // Same fields as SaveGraphicsState, differing only in the command sent.
            currentNode = PrepareNode(PdfRenderCommand.RestoreGraphicsState);

            currentNode.Flags = 0;

            currentNode.DisplayItem = state.UpdateOptions;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;
            currentNode.Pattern = state.StrokePattern;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            tileRenderer.GeneratePage(currentNode, settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState state)
        {
            // Only Flags, CTM and BlendMode are refreshed; DisplayItem, colour, alpha and soft
            // mask still hold whatever the previous command set.
            currentNode = PrepareNode(PdfRenderCommand.SetBlendMode);

            currentNode.Flags = 0;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.BlendMode = state.BlendMode;

            tileRenderer.GeneratePage(currentNode, settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool strokeFlag)
        {
            currentNode = PrepareNode(PdfRenderCommand.StrokePath);

            currentNode.Flags = 0;

            // SelectStore writes the path's bounds into the four box fields through ref, in path
            // coordinates before any transform.
            path.SelectStore(ref currentNode.LLX, ref currentNode.LLY, ref currentNode.URX, ref currentNode.URY);

            // A stroke reaches half the line width past the path on each side. For example, width
            // 4 turns a box (10,10)-(20,20) into (8,8)-(22,22) before the transform.
            double d = state.LineWidth / 2.0;

            currentNode.LLX -= d;
            currentNode.LLY -= d;
            currentNode.URX += d;
            currentNode.URY += d;

            // All four corners are transformed. Under a rotation or a flip they can swap
            // or cross, so the Min and Max below put the box back in order.
            state.CTM.TransformPoint(currentNode.LLX, currentNode.LLY, out double llx, out double lly);
            state.CTM.TransformPoint(currentNode.URX, currentNode.URY, out double urx, out double ury);
            state.CTM.TransformPoint(currentNode.LLX, currentNode.URY, out double ulx, out double uly);
            state.CTM.TransformPoint(currentNode.URX, currentNode.LLY, out double lrx, out double lry);

            // Example: a CTM that mirrors x maps the corners (0,0), (10,5), (0,5) and (10,0) to x
            // values 0, -10, 0 and -10, so LLX becomes -10 and URX 0.
            currentNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            currentNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            currentNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            currentNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            currentNode.DisplayItem = path;

            currentNode.CTM.UpdateFrom(state.CTM);

            // Bit 0 is the only flag a stroke uses.
            if (strokeFlag)
            {
                currentNode.Flags = 1u;
            }

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;
            currentNode.Pattern = state.StrokePattern;

            // The StrokeContext object is shared by every stroke command. Its Beg and Seg arrays
            // and its running counters (Sn, Bn, Toggle, Offset, Phase) are reset so that no
            // segment or dash position carries over from the previous stroke.
            Array.Clear(currentNode.StrokeCtx.Beg, 0, currentNode.StrokeCtx.Beg.Length);
            Array.Clear(currentNode.StrokeCtx.Seg, 0, currentNode.StrokeCtx.Seg.Length);

            currentNode.StrokeCtx.LineJoin = state.LineJoin;
            currentNode.StrokeCtx.LineCap = state.LineCap;
            currentNode.StrokeCtx.LineWidth = state.LineWidth;
            currentNode.StrokeCtx.MiterLimit = state.MiterLimit;

            currentNode.StrokeCtx.Sn = 0;
            currentNode.StrokeCtx.Bn = 0;

            currentNode.StrokeCtx.IsDot = false;

            // Dash pattern and phase come from state; the running Phase counter below is separate
            // and restarts at zero for each stroke.
            currentNode.StrokeCtx.DashPattern = state.DashPattern;
            currentNode.StrokeCtx.DashPhase = state.DashPhase;

            currentNode.StrokeCtx.Toggle = false;

            currentNode.StrokeCtx.Offset = 0;

            currentNode.StrokeCtx.Phase = 0;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            this.tileRenderer.GeneratePage(currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool fillFlag)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.FillPath);

            this.currentNode.Flags = 0;

            // Same bounds and corner transform as StrokePath, but the box is not widened by line
            // width.
            path.SelectStore(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out double llx, out double lly);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out double urx, out double ury);
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out double ulx, out double uly);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out double lrx, out double lry);

            this.currentNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            this.currentNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            this.currentNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            this.currentNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            this.currentNode.DisplayItem = path;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            // Fill colour, alpha and pattern are used here, not the stroke ones.
            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;

            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.Pattern = state.FillPattern;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.SplitBuilder;

            this.currentNode.Flags = 0;

            // Flags layout: bit 0 is fillFlag and bit 1 is Alternate fill mode. For example,
            // fillFlag true with Alternate gives 3; fillFlag false with any other mode gives 0.
            if (fillFlag)
            {
                this.currentNode.Flags++;
            }

            if (fillMode == PdfFillMode.Alternate)
            {
                this.currentNode.Flags += 2u;
            }

            this.tileRenderer.GeneratePage(this.currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool includeDepth)
        {
            // Raises ClipDepth on the caller's state object on every clip, before the node is
            // built.
            state.ClipDepth++;

            this.currentNode = PrepareNode(PdfRenderCommand.ClipPath);

            this.currentNode.Flags = 0;

            // No bounds are computed for a clip, so LLX to URY keep the previous command's values;
            // Pattern is also left as it was.
            this.currentNode.DisplayItem = path;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;

            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.SplitBuilder;

            this.currentNode.Flags = 0;

            if (fillMode == PdfFillMode.Alternate)
            {
                this.currentNode.Flags += 2u;
            }

            // Flags layout: bit 1 is Alternate, bit 0 is includeDepth, and bits 24 to 31 hold the
            // low byte of state.AllocateFile. For example, AllocateFile 0x1234 with both options
            // set gives 0x34000003; the 0x12 byte is dropped.
            if (includeDepth)
            {
                this.currentNode.Flags += 1u;

                uint num = (uint)(state.AllocateFile & 0xff);
                this.currentNode.Flags += num << 24;
            }

            this.tileRenderer.GeneratePage(this.currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Stroke-based clip: raises ClipDepth like ClipPath, uses stroke colour and alpha, and
            // resets the shared StrokeContext the same way StrokePath does. Flags stays 0 and no
            // bounds are computed.
            state.ClipDepth++;

            currentNode = PrepareNode(PdfRenderCommand.ClipStrokePath);

            currentNode.Flags = 0;

            currentNode.DisplayItem = path;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;

            Array.Clear(currentNode.StrokeCtx.Beg, 0, currentNode.StrokeCtx.Beg.Length);
            Array.Clear(currentNode.StrokeCtx.Seg, 0, currentNode.StrokeCtx.Seg.Length);

            currentNode.StrokeCtx.LineJoin = state.LineJoin;
            currentNode.StrokeCtx.LineCap = state.LineCap;
            currentNode.StrokeCtx.LineWidth = state.LineWidth;
            currentNode.StrokeCtx.MiterLimit = state.MiterLimit;

            currentNode.StrokeCtx.Sn = 0;
            currentNode.StrokeCtx.Bn = 0;

            currentNode.StrokeCtx.IsDot = false;

            currentNode.StrokeCtx.DashPattern = state.DashPattern;
            currentNode.StrokeCtx.DashPhase = state.DashPhase;

            currentNode.StrokeCtx.Toggle = false;

            currentNode.StrokeCtx.Offset = 0;

            currentNode.StrokeCtx.Phase = 0;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            tileRenderer.GeneratePage(currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool shadingFlag, bool useStrokeAlpha)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.FillShading);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = shading;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            // useStrokeAlpha chooses which constant alpha the shading takes, stroke or fill.
            this.currentNode.Alpha = (useStrokeAlpha ? state.StrokeAlpha : state.FillAlpha);

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.SplitBuilder;

            // Bit 2 (value 4) marks shadingFlag. Colour, colour space and pattern are not set, so
            // they keep earlier values.
            if (shadingFlag)
            {
                this.currentNode.Flags += 4u;
            }

            this.tileRenderer.GeneratePage(this.currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.FillImage);

            currentNode.Flags = 0;

            currentNode.DisplayItem = image;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.Alpha = state.FillAlpha;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            // Bit 4 (0x10) is set for every image. No colour is recorded, since an image carries
            // its own samples.
            currentNode.Flags |= 0x10;

            tileRenderer.GeneratePage(currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.FillImageMask);

            currentNode.Flags = 0;

            currentNode.DisplayItem = image;

            currentNode.CTM.UpdateFrom(state.CTM);

            // Unlike FillImage, a mask is painted in the fill colour and pattern, so those are
            // copied and Flags stays 0.
            currentNode.ColorSpace = state.FillColorSpace;
            currentNode.Color = state.FillColor;

            currentNode.Alpha = state.FillAlpha;
            currentNode.Pattern = state.FillPattern;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            tileRenderer.GeneratePage(currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Records only the pattern, CTM and soft mask; alpha, colour and blend mode are left
            // from the previous command.
            currentNode = PrepareNode(PdfRenderCommand.BeginPatternTile);

            currentNode.Flags = 0;

            currentNode.DisplayItem = pattern;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.SoftMask = state.SplitBuilder;

            tileRenderer.GeneratePage(currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EndPatternTile(GraphicPattern pattern)
        {
            currentNode = PrepareNode(PdfRenderCommand.EndPatternTile);

            currentNode.Flags = 0;

            currentNode.DisplayItem = pattern;

            // Assigns a new PdfMatrix object instead of calling UpdateFrom, since there is no
            // state to copy from. This replaces the node's matrix instance, and later UpdateFrom
            // calls write into the new one.
            currentNode.CTM = new PdfMatrix();

            tileRenderer.GeneratePage(currentNode, settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array: [0] is the path and [1] is the stroke or fill
            // pattern, chosen by isStroke.
            this.currentNode.DisplayItem = new object[] { path, (isStroke ? state.StrokePattern : state.FillPattern) };

            this.currentNode.CTM.UpdateFrom(state.CTM);

            // Flags is set outright rather than cleared first: 8 for a stroke, 0 for a fill.
            this.currentNode.Flags = (uint)(isStroke ? 8 : 0);

            this.currentNode.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);

            this.currentNode.SoftMask = state.SplitBuilder;

            this.tileRenderer.GeneratePage(this.currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] values, PdfRenderingGraphicsState state)
        {
            // With no soft mask in state, nothing is sent and currentNode is left untouched.
            if (state.SplitBuilder != null)
            {
                currentNode = PrepareNode(PdfRenderCommand.BeginSoftMask);

                currentNode.Flags = 0;

                // DisplayItem holds the array [soft mask, values].
                currentNode.DisplayItem = new object[] { state.SplitBuilder, values };
                currentNode.SoftMask = state.SplitBuilder;

                currentNode.CTM.UpdateFrom(state.CTM);

                tileRenderer.GeneratePage(currentNode, this.settings);
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState state)
        {
            // Same null guard as BeginSoftMask; DisplayItem here is the soft mask alone.
            if (state.SplitBuilder != null)
            {
                currentNode = PrepareNode(PdfRenderCommand.EndSoftMask);

                currentNode.Flags = 0;

                currentNode.DisplayItem = state.SplitBuilder;
                currentNode.SoftMask = state.SplitBuilder;

                currentNode.CTM.UpdateFrom(state.CTM);

                tileRenderer.GeneratePage(currentNode, settings);
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState state)
        {
            // There is no null check here: a null SplitBuilder is sent as is, and the node's
            // SoftMask becomes null.
            currentNode = PrepareNode(PdfRenderCommand.SetSoftMask);

            currentNode.Flags = 0;

            currentNode.DisplayItem = state.SplitBuilder;
            currentNode.SoftMask = state.SplitBuilder;

            currentNode.CTM.UpdateFrom(state.CTM);

            tileRenderer.GeneratePage(currentNode, settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] matrix, double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.BeginTransparencyGroup);

            this.currentNode.Flags = 0;

            // DisplayItem holds the array [group, bbox, matrix].
            this.currentNode.DisplayItem = new object[] { group, bbox, matrix };

            this.currentNode.CTM.UpdateFrom(state.CTM);

            // The outer fill alpha, blend mode and soft mask are captured on the node first. The
            // state is then reset, so commands inside the group see alpha 1, Normal blend and no
            // soft mask. Reversing these steps would record the reset values instead.
            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.SplitBuilder;

            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.SplitBuilder = null;

            this.tileRenderer.GeneratePage(this.currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            currentNode = PrepareNode(PdfRenderCommand.EndTransparencyGroup);

            currentNode.Flags = 0;

            currentNode.DisplayItem = group;

            // The CTM is replaced with a new matrix object, as in EndPatternTile. Alpha, blend
            // mode and soft mask are read from state as it stands at this call, not from the
            // values captured at BeginTransparencyGroup.
            currentNode.CTM = new PdfMatrix();

            currentNode.Alpha = state.FillAlpha;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SplitBuilder;

            tileRenderer.GeneratePage(currentNode, this.settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ParseComplete()
        {
            // Builds a new node instead of calling PrepareNode. From here on currentNode refers to
            // an object other than FirstNode, and that object lacks the StrokeContext the
            // constructor created.
            currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            tileRenderer.GeneratePage(currentNode, settings);
        }
    }
}
