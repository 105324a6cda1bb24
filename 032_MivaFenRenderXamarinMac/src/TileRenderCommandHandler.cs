/*
 * Turns each graphics operation into a render node and passes it to a PdfTileRenderer through
 * AddForm, together with the renderer settings given at construction. Every override follows the
 * same order: PrepareNode tags the shared node with its command, Flags is cleared, values from the
 * graphics state are copied in, and then AddForm is called. The state values include CTM, colors,
 * alpha, blend mode, soft mask and stroke settings. The node object is reused from call to call,
 * so a field a method does not set keeps the previous command's value. Strokes and fills also get
 * a bounding box mapped through the CTM. Some calls write back to the state: clips raise
 * ClipDepth, and transparency groups reset alpha, blend mode and soft mask.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TileRenderCommandHandler : GraphicsOperationHandler
    {
        /// <summary>
        /// Receives every node built here. Each operation ends with AddForm on this renderer.
        /// </summary>
        private PdfTileRenderer tileRenderer;
        /// <summary>
        /// Passed unchanged to AddForm with each node.
        /// </summary>
        private PdfRendererSettings rendererSettings;



        /// <summary>
        /// StrokeCtx is created once, on the node inherited from the base constructor. Because
        /// PrepareNode reuses that node, StrokePath and ClipStrokePath clear and refill this same
        /// StrokeCtx instead of creating a new one.
        /// </summary>
        internal TileRenderCommandHandler(PdfTileRenderer tileRenderer, PdfRendererSettings rendererSettings)
        {
            this.tileRenderer = tileRenderer;
            this.rendererSettings = rendererSettings;
            this.currentNode.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer TileRenderer
        {
            get
            {
                return this.tileRenderer;
            }
        }



        /// <summary>
        /// Sets the command on the existing node and returns that same node without allocating.
        /// Every caller assigns the result back to currentNode, so an override that returned a
        /// different node would redirect all the writes that follow it.
        /// </summary>
        internal virtual PdfRenderNode PrepareNode(PdfRenderCommand command)
        {

            this.currentNode.Command = command;
            return this.currentNode;

        }




        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
        {


            // Records the stroke color values, CTM, blend mode and soft mask as they are at the
            // save point, with the state's RegisterConfig as the display item.
            this.currentNode = this.PrepareNode(PdfRenderCommand.SaveGraphicsState);

            this.currentNode.Flags = 0;


            this.currentNode.DisplayItem = state.RegisterConfig;
            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.ColorSpace = state.StrokeColorSpace;
            this.currentNode.Color = state.StrokeColor;
            this.currentNode.Alpha = state.StrokeAlpha;
            this.currentNode.Pattern = state.StrokePattern;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {

            // Writes the same fields as SaveGraphicsState, read from the state exactly as it is
            // passed to this call.
            this.currentNode = this.PrepareNode(PdfRenderCommand.RestoreGraphicsState);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = state.RegisterConfig;
            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.ColorSpace = state.StrokeColorSpace;
            this.currentNode.Color = state.StrokeColor;
            this.currentNode.Alpha = state.StrokeAlpha;
            this.currentNode.Pattern = state.StrokePattern;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);

        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are written. Color, alpha, pattern and soft mask keep
            // whatever the previous command left on the shared node.
            this.currentNode = this.PrepareNode(PdfRenderCommand.SetBlendMode);

            this.currentNode.Flags = 0;

            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.BlendMode = state.BlendMode;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            this.currentNode = this.PrepareNode(PdfRenderCommand.StrokePath);

            this.currentNode.Flags = 0;

            // The path sets the node's LLX/LLY/URX/URY by reference, starting from its own
            // sentinels, so nothing held by the shared node carries over.
            path.IncreasePartition(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

            // Each side grows by half the line width, because a stroke reaches that far past the
            // path. For example, a path box (10,10)-(20,30) with width 4 becomes (8,8)-(22,32)
            // before the CTM is applied.
            double halfWidth = state.LineWidth / 2.0;

            this.currentNode.LLX -= halfWidth;
            this.currentNode.LLY -= halfWidth;
            this.currentNode.URX += halfWidth;
            this.currentNode.URY += halfWidth;

            double x1, y1, x2, y2, x3, y3, x4, y4;

            // All four corners are transformed, and Min/Max reorder them. A flip such as a
            // negative y scale still gives LLY <= URY, and under rotation or skew the box is
            // built from all four corners.
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out x1, out y1);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out x2, out y2);
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out x3, out y3);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out x4, out y4);

            // The axis-aligned box is the min and max over the four transformed corners. With a
            // CTM mapping (x,y) to (2x,-y), the box (8,8)-(22,32) gives x from 16 to 44 and y from
            // -32 to -8.
            this.currentNode.LLX = System.Math.Min(System.Math.Min(x1, x2), System.Math.Min(x3, x4));
            this.currentNode.LLY = System.Math.Min(System.Math.Min(y1, y2), System.Math.Min(y3, y4));
            this.currentNode.URX = System.Math.Max(System.Math.Max(x1, x2), System.Math.Max(x3, x4));
            this.currentNode.URY = System.Math.Max(System.Math.Max(y1, y2), System.Math.Max(y3, y4));


            this.currentNode.DisplayItem = path;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            // Bit 1 marks text. Flags was zeroed above, so a stroke node carries either 0 or 1.
            if (isText) { this.currentNode.Flags = 1; }

            this.currentNode.ColorSpace = state.StrokeColorSpace;
            this.currentNode.Color = state.StrokeColor;
            this.currentNode.Alpha = state.StrokeAlpha;
            this.currentNode.Pattern = state.StrokePattern;


            // StrokeCtx belongs to the shared node, so the Beg and Seg arrays and the fields below
            // are reset to keep values from an earlier stroke out of this one.
            Array.Clear(this.currentNode.StrokeCtx.Beg, 0, this.currentNode.StrokeCtx.Beg.Length);
            Array.Clear(this.currentNode.StrokeCtx.Seg, 0, this.currentNode.StrokeCtx.Seg.Length);

            this.currentNode.StrokeCtx.LineJoin = state.LineJoin;
            this.currentNode.StrokeCtx.LineCap = state.LineCap;
            this.currentNode.StrokeCtx.LineWidth = state.LineWidth;
            this.currentNode.StrokeCtx.MiterLimit = state.MiterLimit;
            // Sn, Bn, IsDot, Toggle, Offset and Phase go back to fixed starting values. Only the
            // line style and dash fields are taken from the state.
            this.currentNode.StrokeCtx.Sn = 0;
            this.currentNode.StrokeCtx.Bn = 0;
            this.currentNode.StrokeCtx.IsDot = false;
            this.currentNode.StrokeCtx.DashPattern = state.DashPattern;
            this.currentNode.StrokeCtx.DashPhase = state.DashPhase;
            this.currentNode.StrokeCtx.Toggle = false;
            this.currentNode.StrokeCtx.Offset = 0;
            this.currentNode.StrokeCtx.Phase = 0;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;


            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);

        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {

            this.currentNode = this.PrepareNode(PdfRenderCommand.FillPath);

            this.currentNode.Flags = 0;


            // Same bounding-box step as in StrokePath, but without the half-width margin, because
            // a fill covers only the area inside the path.
            path.IncreasePartition(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

            double x1, y1, x2, y2, x3, y3, x4, y4;


            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out x1, out y1);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out x2, out y2);
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out x3, out y3);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out x4, out y4);

            this.currentNode.LLX = System.Math.Min(System.Math.Min(x1, x2), System.Math.Min(x3, x4));
            this.currentNode.LLY = System.Math.Min(System.Math.Min(y1, y2), System.Math.Min(y3, y4));
            this.currentNode.URX = System.Math.Max(System.Math.Max(x1, x2), System.Math.Max(x3, x4));
            this.currentNode.URY = System.Math.Max(System.Math.Max(y1, y2), System.Math.Max(y3, y4));

            this.currentNode.DisplayItem = path;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;
            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.Pattern = state.FillPattern;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            // Bits are built up from zero: 1 for text and 2 for even-odd filling. A text fill with
            // even-odd gives 3, and a non-text nonzero-winding fill gives 0.
            this.currentNode.Flags = 0;
            if (isText) { this.currentNode.Flags += 1; }
            if (fillMode == PdfFillMode.EvenOdd) { this.currentNode.Flags += 2; }

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {

            // Raises the clip nesting count on the caller's state before the node is built. No
            // bounding box is computed for a clip, so LLX through URY and Pattern keep the values
            // left by an earlier command.
            state.ClipDepth++;

            this.currentNode = this.PrepareNode(PdfRenderCommand.ClipPath);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = path;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;
            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.currentNode.Flags = 0;
            // The low two bits mean the same as in FillPath. For text, the low byte of
            // ToggleMethod is shifted into bits 24 to 31. For example, even-odd text with
            // ToggleMethod 3 gives 2 + 1 + 0x03000000 = 0x03000003.
            if (fillMode == PdfFillMode.EvenOdd) { this.currentNode.Flags += 2; }
            if (isText)
            {
                this.currentNode.Flags += 1;

                uint flags = (uint)(state.ToggleMethod & 0xFF);

                this.currentNode.Flags += flags << 24;
            }

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {

            // Like ClipPath, this raises ClipDepth. Like StrokePath, it copies the stroke color
            // and resets StrokeCtx. Pattern and the bounding box are not set here.
            state.ClipDepth++;

            this.currentNode = this.PrepareNode(PdfRenderCommand.ClipStrokePath);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = path;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.StrokeColorSpace;
            this.currentNode.Color = state.StrokeColor;
            this.currentNode.Alpha = state.StrokeAlpha;

            Array.Clear(this.currentNode.StrokeCtx.Beg, 0, this.currentNode.StrokeCtx.Beg.Length);
            Array.Clear(this.currentNode.StrokeCtx.Seg, 0, this.currentNode.StrokeCtx.Seg.Length);

            this.currentNode.StrokeCtx.LineJoin = state.LineJoin;
            this.currentNode.StrokeCtx.LineCap = state.LineCap;
            this.currentNode.StrokeCtx.LineWidth = state.LineWidth;
            this.currentNode.StrokeCtx.MiterLimit = state.MiterLimit;
            this.currentNode.StrokeCtx.Sn = 0;
            this.currentNode.StrokeCtx.Bn = 0;
            this.currentNode.StrokeCtx.IsDot = false;
            this.currentNode.StrokeCtx.DashPattern = state.DashPattern;
            this.currentNode.StrokeCtx.DashPhase = state.DashPhase;
            this.currentNode.StrokeCtx.Toggle = false;
            this.currentNode.StrokeCtx.Offset = 0;
            this.currentNode.StrokeCtx.Phase = 0;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool isPattern, bool isStroke)
        {
            // Alpha comes from the stroke side or the fill side according to isStroke. Color,
            // color space and pattern are left as the previous command set them.
            this.currentNode = this.PrepareNode(PdfRenderCommand.FillShading);
            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = shading;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.Alpha = (isStroke) ? state.StrokeAlpha : state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            // Bit 4 marks a shading reached through a pattern.
            if (isPattern) { this.currentNode.Flags += 4; }


            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Only alpha, CTM, blend mode and soft mask come from the state. Flags ends as 0x10,
            // because that bit is ORed into the value just zeroed.
            this.currentNode = this.PrepareNode(PdfRenderCommand.FillImage);
            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = image;
            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;
            this.currentNode.Flags |= 0x10;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike FillImage, this copies the fill color, color space and pattern, and Flags
            // stays 0.
            this.currentNode = this.PrepareNode(PdfRenderCommand.FillImageMask);
            this.currentNode.Flags = 0;


            this.currentNode.DisplayItem = image;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;
            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.Pattern = state.FillPattern;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Only the pattern, CTM and soft mask are written. EndPatternTile passes the same kind
            // of pattern object as its display item.
            this.currentNode = this.PrepareNode(PdfRenderCommand.BeginPatternTile);
            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = pattern;
            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndPatternTile(GraphicPattern pattern)
        {
            this.currentNode = this.PrepareNode(PdfRenderCommand.EndPatternTile);
            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = pattern;
            // No state is passed here, so a new matrix object replaces the node's CTM instead of
            // being copied into it. Later UpdateFrom calls then write into this new object.
            this.currentNode.CTM = new PdfMatrix();
            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool isStroke)
        {
            this.currentNode = this.PrepareNode(PdfRenderCommand.RenderPattern);
            // The display item is a two-element array: the path, then the stroke or fill pattern
            // chosen by isStroke.
            this.currentNode.DisplayItem = new object[] { path, (isStroke) ? state.StrokePattern : state.FillPattern };

            this.currentNode.CTM.UpdateFrom(state.CTM);
            // Flags is set outright: 8 for a stroke pattern, 0 for a fill. BlendMode is not
            // written by this method.
            this.currentNode.Flags = (uint)((isStroke) ? 8 : 0);
            this.currentNode.Alpha = (isStroke) ? state.StrokeAlpha : state.FillAlpha;

            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] boundingBox, PdfRenderingGraphicsState state)
        {
            // When the state has no soft mask, nothing is emitted and currentNode is left as it
            // was.
            if (state.UnregisterSelection != null)
            {
                this.currentNode = this.PrepareNode(PdfRenderCommand.BeginSoftMask);
                this.currentNode.Flags = 0;

                // The display item is an array of the soft mask followed by the bounding box.
                this.currentNode.DisplayItem = new object[] { state.UnregisterSelection, boundingBox };

                this.currentNode.SoftMask = state.UnregisterSelection;

                this.currentNode.CTM.UpdateFrom(state.CTM);

                this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState state)
        {
            // Uses the same null check as BeginSoftMask, so the end node is emitted only when a
            // soft mask is present at this call.
            if (state.UnregisterSelection != null)
            {
                this.currentNode = this.PrepareNode(PdfRenderCommand.EndSoftMask);
                this.currentNode.Flags = 0;

                this.currentNode.DisplayItem = state.UnregisterSelection;
                this.currentNode.SoftMask = state.UnregisterSelection;
                this.currentNode.CTM.UpdateFrom(state.CTM);

                this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState state)
        {
            // Unlike BeginSoftMask and EndSoftMask, there is no null check here, so a null soft
            // mask is emitted as the display item.
            this.currentNode = this.PrepareNode(PdfRenderCommand.SetSoftMask);
            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = state.UnregisterSelection;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] boundingBox, double[] groupMatrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.currentNode = this.PrepareNode(PdfRenderCommand.BeginTransparencyGroup);
            this.currentNode.Flags = 0;
            // The display item is an array of the group, groupMatrix and boundingBox, in that
            // order.
            this.currentNode.DisplayItem = new object[] { group, groupMatrix, boundingBox };

            this.currentNode.CTM.UpdateFrom(state.CTM);
            // The outer alpha, blend mode and soft mask are captured on the node before the state
            // is reset below. Swapping the two steps would record the reset values instead.
            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            // Content inside the group then sees alpha 1, Normal blending and no soft mask on the
            // state object passed in.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.UnregisterSelection = null;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {

            this.currentNode = this.PrepareNode(PdfRenderCommand.EndTransparencyGroup);
            this.currentNode.Flags = 0;
            this.currentNode.DisplayItem = group;


            // A fresh matrix replaces the CTM, as in EndPatternTile. Alpha, blend mode and soft
            // mask are read from the state as it is at this call.
            this.currentNode.CTM = new PdfMatrix();
            this.currentNode.Alpha = state.FillAlpha;


            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.UnregisterSelection;

            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CompleteParsing()
        {
            // A new node built from the ParseComplete command alone replaces the shared one, with
            // no state copied into it. From here on, FirstNode and CurrentNode are different
            // objects.
            this.currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.tileRenderer.AddForm(this.currentNode, this.rendererSettings);
        }


    }
}
