/*
 * Turns each drawing event (saving or restoring state, stroking, filling, clipping, shading,
 * images, pattern tiles, soft masks, transparency groups and end of parsing) into a PdfRenderNode
 * and hands it to the renderer's FormatAssembly together with the settings. By default every event
 * reuses the single node in timerList: DisconnectAssistant stamps the command on it and returns
 * it. Each method then resets Flags, copies the fields its command needs from the graphics state,
 * and sends the node. Fields a method does not set keep whatever the previous command left in
 * them. The renderer therefore sees one command's values at a time.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AssistantContext : TreeNodeInvoker
    {
        /// <summary>
        /// Passed unchanged with every node sent to the renderer.
        /// </summary>
        private PdfRendererSettings settings;
        /// <summary>
        /// Receives every node built by this class through FormatAssembly.
        /// </summary>
        private PdfTileRenderer renderer;

        /// <summary>
        /// The stroke context is allocated once on the shared node; stroke and stroke-clip calls
        /// later clear and refill it rather than creating a new one per path.
        /// </summary>
        internal AssistantContext(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.renderer = renderer;
            this.settings = settings;
            timerList.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Returns the renderer given to the constructor.
        /// </summary>
        internal PdfTileRenderer CloseTemplate { get { return renderer; } }

        /// <summary>
        /// By default sets the command and returns the same shared node, so earlier field values
        /// stay until each caller overwrites them. A subclass may override this to supply a
        /// different node.
        /// </summary>
        internal virtual PdfRenderNode DisconnectAssistant(PdfRenderCommand command)
        {
            timerList.Command = command;
            return timerList;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckComponent(PdfRenderingGraphicsState state)
        {
            // Save and restore copy the same stroke-side fields, so both nodes carry identical
            // colour space, colour, alpha, pattern, blend mode and soft mask from the state at
            // that moment.
            timerList = DisconnectAssistant(PdfRenderCommand.SaveGraphicsState);
            // Flags is reset on every command because the node is reused; otherwise a bit set by
            // an earlier fill, clip or image would carry over.
            timerList.Flags = 0U;
            timerList.DisplayItem = state.ShowCondition;
            timerList.CTM.UpdateFrom(state.CTM);
            timerList.ColorSpace = state.StrokeColorSpace;
            timerList.Color = state.StrokeColor;
            timerList.Alpha = state.StrokeAlpha;
            timerList.Pattern = state.StrokePattern;
            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;
            renderer.FormatAssembly(timerList, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Replace(PdfRenderingGraphicsState state)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.RestoreGraphicsState);
            timerList.Flags = 0U;
            timerList.DisplayItem = state.ShowCondition;
            timerList.CTM.UpdateFrom(state.CTM);
            timerList.ColorSpace = state.StrokeColorSpace;
            timerList.Color = state.StrokeColor;
            timerList.Alpha = state.StrokeAlpha;
            timerList.Pattern = state.StrokePattern;
            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;
            renderer.FormatAssembly(timerList, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneDockingPane(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are refreshed here; colour, alpha and other fields
            // still hold values from earlier commands.
            timerList = DisconnectAssistant(PdfRenderCommand.SetBlendMode);
            timerList.Flags = 0U;
            timerList.CTM.UpdateFrom(state.CTM);
            timerList.BlendMode = state.BlendMode;
            renderer.FormatAssembly(timerList, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.StrokePath);
            timerList.Flags = 0U;

            //get untransformed path control points bounding box
            path.Replace(ref timerList.LLX, ref timerList.LLY, ref timerList.URX, ref timerList.URY);

            //expand box by half line width before transformation
            double halfLineWidth = state.LineWidth / 2;
            // Example: a path box of (0,0)-(10,10) with LineWidth 4 gives halfLineWidth 2, and the
            // box becomes (-2,-2)-(12,12) in path space.
            timerList.LLX -= halfLineWidth;
            timerList.LLY -= halfLineWidth;
            timerList.URX += halfLineWidth;
            timerList.URY += halfLineWidth;

            //transform box coordinates to page coordinates
            double LLX, LLY, URX, URY;
            // Only the two corners are transformed, and the Min/Max below reorders them so that
            // LLX <= URX and LLY <= URY even when the matrix flips an axis. For example, an x
            // scale of -1 maps 0 and 10 to 0 and -10, which are stored as LLX -10 and URX 0.
            state.CTM.TransformPoint(timerList.LLX, timerList.LLY, out LLX, out LLY);
            state.CTM.TransformPoint(timerList.URX, timerList.URY, out URX, out URY);
            timerList.LLX = Math.Min(LLX, URX);
            timerList.LLY = Math.Min(LLY, URY);
            timerList.URX = Math.Max(LLX, URX);
            timerList.URY = Math.Max(LLY, URY);

            timerList.DisplayItem = path; 
            timerList.CTM.UpdateFrom(state.CTM);

            // Bit 0 (value 1) marks the flagged case; a stroke sets no other flag bit.
            if (flagged)
            {
                timerList.Flags = 1U;
            }

            timerList.ColorSpace = state.StrokeColorSpace;
            timerList.Color = state.StrokeColor;
            timerList.Alpha = state.StrokeAlpha;
            timerList.Pattern = state.StrokePattern;

            // Beg and Seg belong to the shared stroke context, so they are zeroed and the counters
            // Sn, Bn, Offset and Phase are reset before each stroke, leaving nothing from the
            // previous path in them.
            Array.Clear(timerList.StrokeCtx.Beg, 0, timerList.StrokeCtx.Beg.Length);
            Array.Clear(timerList.StrokeCtx.Seg, 0, timerList.StrokeCtx.Seg.Length);
            timerList.StrokeCtx.LineJoin = state.LineJoin;
            timerList.StrokeCtx.LineCap = state.LineCap;
            timerList.StrokeCtx.LineWidth = state.LineWidth;
            timerList.StrokeCtx.MiterLimit = state.MiterLimit;
            timerList.StrokeCtx.Sn = 0;
            timerList.StrokeCtx.Bn = 0;
            timerList.StrokeCtx.IsDot = false;
            timerList.StrokeCtx.DashPattern = state.DashPattern;
            timerList.StrokeCtx.DashPhase = state.DashPhase;
            timerList.StrokeCtx.Toggle = false;
            timerList.StrokeCtx.Offset = 0;
            timerList.StrokeCtx.Phase = 0;

            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;

            this.renderer.FormatAssembly(timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            this.timerList = DisconnectAssistant(PdfRenderCommand.FillPath);
            this.timerList.Flags = 0U;

            // The fill box goes through the same corner transform and reordering as a stroke, but
            // it is not widened by line width.
            path.Replace(ref this.timerList.LLX, ref this.timerList.LLY, ref this.timerList.URX, ref this.timerList.URY);

            double LLX, LLY, URX, URY;
            state.CTM.TransformPoint(this.timerList.LLX, this.timerList.LLY, out LLX, out LLY);
            state.CTM.TransformPoint(this.timerList.URX, this.timerList.URY, out URX, out URY);
            this.timerList.LLX = Math.Min(LLX, URX);
            this.timerList.LLY = Math.Min(LLY, URY);
            this.timerList.URX = Math.Max(LLX, URX);
            this.timerList.URY = Math.Max(LLY, URY);

            this.timerList.DisplayItem = path;

            this.timerList.CTM.UpdateFrom(state.CTM);
            this.timerList.ColorSpace = state.FillColorSpace;
            this.timerList.Color = state.FillColor;
            this.timerList.Alpha = state.FillAlpha;
            this.timerList.Pattern = state.FillPattern;
            this.timerList.BlendMode = state.BlendMode;
            this.timerList.SoftMask = state.JoinDeployment;
            // Flags is built by addition: flagged adds 1 and the Alternate fill mode adds 2.
            // Flagged with Alternate gives 3, flagged alone gives 1, and neither gives 0.
            this.timerList.Flags = 0U;
            if (flagged)
            {
                this.timerList.Flags++;
            }
            if (fillMode == PdfFillMode.Alternate)
            {
                this.timerList.Flags += 2U;
            }

            this.renderer.FormatAssembly(this.timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            // ClipDepth on the caller's state rises by one for each path clip. No bounding box is
            // computed for clips, so LLX to URY keep their earlier values.
            state.ClipDepth++;
            this.timerList = DisconnectAssistant(PdfRenderCommand.ClipPath);
            this.timerList.Flags = 0U;
            this.timerList.DisplayItem = path;

            this.timerList.CTM.UpdateFrom(state.CTM);
            this.timerList.ColorSpace = state.FillColorSpace;
            this.timerList.Color = state.FillColor;
            this.timerList.Alpha = state.FillAlpha;
            this.timerList.BlendMode = state.BlendMode;
            this.timerList.SoftMask = state.JoinDeployment;
            this.timerList.Flags = 0U;
            if (fillMode == PdfFillMode.Alternate)
            {
                this.timerList.Flags += 2U;
            }
            if (flagged)
            {
                this.timerList.Flags++;
                // For flagged clips, the low byte of CleanControl goes into bits 24 to 31. For
                // example, CleanControl 0x1234 keeps 0x34, which is shifted to 0x34000000; with
                // Alternate as well, Flags ends as 0x34000003.
                uint currentDepth = (uint)(state.CleanControl & 0xFF);
                this.timerList.Flags += (currentDepth << 24);
            }

            this.renderer.FormatAssembly(this.timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // A stroke clip also raises ClipDepth by one and resets the shared stroke context the
            // same way a stroke does. Its Flags always stays 0.
            state.ClipDepth++;
            timerList = DisconnectAssistant(PdfRenderCommand.ClipStrokePath);
            timerList.Flags = 0U;
            timerList.DisplayItem = path; 
            timerList.CTM.UpdateFrom(state.CTM);
            timerList.ColorSpace = state.StrokeColorSpace;
            timerList.Color = state.StrokeColor;
            timerList.Alpha = state.StrokeAlpha;
            Array.Clear(timerList.StrokeCtx.Beg, 0, timerList.StrokeCtx.Beg.Length);
            Array.Clear(timerList.StrokeCtx.Seg, 0, timerList.StrokeCtx.Seg.Length);
            timerList.StrokeCtx.LineJoin = state.LineJoin;
            timerList.StrokeCtx.LineCap = state.LineCap;
            timerList.StrokeCtx.LineWidth = state.LineWidth;
            timerList.StrokeCtx.MiterLimit = state.MiterLimit;
            timerList.StrokeCtx.Sn = 0;
            timerList.StrokeCtx.Bn = 0;
            timerList.StrokeCtx.IsDot = false;
            timerList.StrokeCtx.DashPattern = state.DashPattern;
            timerList.StrokeCtx.DashPhase = state.DashPhase;
            timerList.StrokeCtx.Toggle = false;
            timerList.StrokeCtx.Offset = 0;
            timerList.StrokeCtx.Phase = 0;
            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;
            renderer.FormatAssembly(timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
        {
            this.timerList = DisconnectAssistant(PdfRenderCommand.FillShading);
            this.timerList.Flags = 0U;
            this.timerList.DisplayItem = shading;
            this.timerList.CTM.UpdateFrom(state.CTM);
            // Alpha comes from the stroke side only when useStroke is true, otherwise from the
            // fill side. A flagged shading uses bit 2 (value 4) rather than bit 0.
            this.timerList.Alpha = !useStroke ? state.FillAlpha : state.StrokeAlpha;
            this.timerList.BlendMode = state.BlendMode;
            this.timerList.SoftMask = state.JoinDeployment;
            if (flagged)
            {
                this.timerList.Flags += 4U;
            }

            this.renderer.FormatAssembly(this.timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteEditor(GraphicImage image, PdfRenderingGraphicsState state)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.FillImage);
            timerList.Flags = 0U;
            timerList.DisplayItem = image; 
            timerList.CTM.UpdateFrom(state.CTM);
            timerList.Alpha = state.FillAlpha;
            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;
            // Images always carry bit 4 (0x10). The image mask below leaves Flags at 0 and takes
            // the fill colour space, colour and pattern instead.
            timerList.Flags |= 0x10U;
            renderer.FormatAssembly(timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseEditor(GraphicImage image, PdfRenderingGraphicsState state)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.FillImageMask);
            timerList.Flags = 0U;
            timerList.DisplayItem = image; 
            timerList.CTM.UpdateFrom(state.CTM);
            timerList.ColorSpace = state.FillColorSpace;
            timerList.Color = state.FillColor;
            timerList.Alpha = state.FillAlpha;
            timerList.Pattern = state.FillPattern;
            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;
            renderer.FormatAssembly(timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearMenuItem(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.BeginPatternTile);
            timerList.Flags = 0U;
            timerList.DisplayItem = pattern;
            timerList.CTM.UpdateFrom(state.CTM);
            // Starting a pattern tile copies only the matrix and soft mask; alpha, colour and
            // blend mode keep earlier values.
            timerList.SoftMask = state.JoinDeployment;
            renderer.FormatAssembly(timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddAspect(GraphicPattern pattern)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.EndPatternTile);
            timerList.Flags = 0U;
            timerList.DisplayItem = pattern; 
            // No state is passed here, so the node gets a new PdfMatrix object in place of its
            // matrix. Later UpdateFrom calls write into this new object.
            timerList.CTM = new PdfMatrix();
            renderer.FormatAssembly(timerList, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            this.timerList = DisconnectAssistant(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array holding the path and either the fill or the
            // stroke pattern, chosen by useStroke. Bit 3 (value 8) marks the stroke case.
            this.timerList.DisplayItem = new object[] { path, !useStroke ? state.FillPattern : state.StrokePattern };
            this.timerList.CTM.UpdateFrom(state.CTM);
            this.timerList.Flags = (uint)(!useStroke ? 0 : 8);
            this.timerList.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            this.timerList.SoftMask = state.JoinDeployment;
            this.renderer.FormatAssembly(this.timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditNetwork(double[] values, PdfRenderingGraphicsState state)
        {
            // Nothing is sent when the state has no soft mask. Begin and end (ListServer) nodes
            // are emitted only when JoinDeployment is non-null at that call.
            if (state.JoinDeployment != null)
            {
                timerList = DisconnectAssistant(PdfRenderCommand.BeginSoftMask);
                timerList.Flags = 0U;
                // DisplayItem pairs the soft mask with the values array, in that order.
                timerList.DisplayItem = new object[] { state.JoinDeployment, values };
                timerList.SoftMask = state.JoinDeployment;
                timerList.CTM.UpdateFrom(state.CTM);
                renderer.FormatAssembly(timerList, this.settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListServer(PdfRenderingGraphicsState state)
        {
            if (state.JoinDeployment != null)
            {
                timerList = DisconnectAssistant(PdfRenderCommand.EndSoftMask);
                timerList.Flags = 0U;
                timerList.DisplayItem = state.JoinDeployment;
                timerList.SoftMask = state.JoinDeployment;
                timerList.CTM.UpdateFrom(state.CTM);
                renderer.FormatAssembly(timerList, settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneLine(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end calls, this is emitted even when JoinDeployment is null, in
            // which case the node carries a null soft mask.
            timerList = DisconnectAssistant(PdfRenderCommand.SetSoftMask);
            timerList.Flags = 0U;
            timerList.DisplayItem = state.JoinDeployment;
            timerList.SoftMask = state.JoinDeployment;
            timerList.CTM.UpdateFrom(state.CTM);
            renderer.FormatAssembly(timerList, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectCommand(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.timerList = DisconnectAssistant(PdfRenderCommand.BeginTransparencyGroup);
            this.timerList.Flags = 0U;
            // The array order is group, secondValues, firstValues, which reverses the parameter
            // order of the two value arrays.
            this.timerList.DisplayItem = new object[] { group, secondValues, firstValues };
            this.timerList.CTM.UpdateFrom(state.CTM);
            // The parent's alpha, blend mode and soft mask are captured on the node before the
            // state is reset below. Swapping these steps would record 1, Normal and null instead.
            this.timerList.Alpha = state.FillAlpha;
            this.timerList.BlendMode = state.BlendMode;
            this.timerList.SoftMask = state.JoinDeployment;
            //if the parent layer is transparency group, alpha or blend mode parameters or soft mask are not inherited
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.JoinDeployment = null;
            this.renderer.FormatAssembly(this.timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveImage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            timerList = DisconnectAssistant(PdfRenderCommand.EndTransparencyGroup);
            timerList.Flags = 0U;
            timerList.DisplayItem = group;
            // The group end also gets a new matrix object. Its alpha, blend mode and soft mask are
            // read from the state at the time of this call, not from the values saved at the
            // group's start.
            timerList.CTM = new PdfMatrix();
            timerList.Alpha = state.FillAlpha;
            timerList.BlendMode = state.BlendMode;
            timerList.SoftMask = state.JoinDeployment;
            renderer.FormatAssembly(timerList, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildSelection()
        {
            // Completion allocates a new node instead of reusing the shared one, and timerList now
            // refers to it. Later commands made through DisconnectAssistant therefore reuse this
            // new node.
            timerList = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            renderer.FormatAssembly(timerList, settings);
        }
    }
}
