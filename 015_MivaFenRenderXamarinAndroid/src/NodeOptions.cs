/*
 * Turns each drawing, clipping, masking and grouping callback into a PdfRenderNode and passes it
 * to the PdfTileRenderer together with the renderer settings. Each override asks SearchDirectory
 * for the node held in nextSyncObject and stamps a PdfRenderCommand on it. It then copies the
 * parts of the graphics state that this command needs, packs mode bits into Flags and calls
 * contextProvider.SplitToolbar. SearchDirectory returns that same node on every call, so one
 * object is rewritten for every command. Any field an override does not set keeps the value the
 * previous command wrote, until DetachDomain swaps in a fresh node.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class NodeOptions : MemoryType
    {
        #region constructors

        /// <summary>
        /// Both arguments are kept for the object's lifetime. Every override sends its node to
        /// contextProvider with rendererSettings.
        /// </summary>
        internal NodeOptions(PdfTileRenderer contextProvider, PdfRendererSettings rendererSettings)
        {
            this.contextProvider = contextProvider;
            this.rendererSettings = rendererSettings;
            // One StrokeContext is created here and stays on the reused node. The stroke overrides
            // clear and refill it in place rather than allocating a new one per path.
            this.nextSyncObject.StrokeCtx = new StrokeContext();
        }

        #endregion constructors

        #region fields

        /// <summary>
        /// Passed unchanged with every node handed to the tile renderer.
        /// </summary>
        private PdfRendererSettings rendererSettings;
        /// <summary>
        /// Receives every node this class builds, through SplitToolbar.
        /// </summary>
        private PdfTileRenderer contextProvider;

        #endregion fields

        #region properties

        /// <summary>
        /// Exposes the renderer given to the constructor, the same object that receives the nodes.
        /// </summary>
        internal PdfTileRenderer NavigateContext
        {
            get { return contextProvider; }
        }

        #endregion properties

        #region members

        /// <summary>
        /// Only sets Command and returns the shared node. A caller that assigns the result back to
        /// nextSyncObject changes nothing unless an override returns a different node.
        /// </summary>
        internal virtual PdfRenderNode SearchDirectory(PdfRenderCommand command)
        {
            nextSyncObject.Command = command;
            return nextSyncObject;
        }

        #endregion members

        #region MemoryType overrides

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitAspect(PdfRenderingGraphicsState desiredState)
        {
            // Save and restore carry the same snapshot: display item, CTM, stroke color space,
            // color, alpha and pattern, blend mode and soft mask. Fill values are not copied.
            nextSyncObject = SearchDirectory(PdfRenderCommand.SaveGraphicsState);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = desiredState.ChangeDialog;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.ColorSpace = desiredState.StrokeColorSpace;
            nextSyncObject.Color = desiredState.StrokeColor;
            nextSyncObject.Alpha = desiredState.StrokeAlpha;
            nextSyncObject.Pattern = desiredState.StrokePattern;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FreeFunction(PdfRenderingGraphicsState desiredState)
        {
            // Mirrors ExitAspect field for field, differing only in the command, so a renderer can
            // match a restore against its save.
            nextSyncObject = SearchDirectory(PdfRenderCommand.RestoreGraphicsState);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = desiredState.ChangeDialog;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.ColorSpace = desiredState.StrokeColorSpace;
            nextSyncObject.Color = desiredState.StrokeColor;
            nextSyncObject.Alpha = desiredState.StrokeAlpha;
            nextSyncObject.Pattern = desiredState.StrokePattern;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortBuilder(PdfRenderingGraphicsState desiredState)
        {
            // Only Flags, CTM and BlendMode are written. Color, alpha, pattern and DisplayItem on
            // the node still hold whatever the previous command left.
            nextSyncObject = SearchDirectory(PdfRenderCommand.SetBlendMode);
            nextSyncObject.Flags = 0;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.BlendMode = desiredState.BlendMode;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void LoadDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState desiredState, bool keepPath)
        {
            // Builds a stroke node whose LLX/LLY/URX/URY hold the device-space bounds of the
            // stroked path. Flags bit 1 means keepPath.
            nextSyncObject = SearchDirectory(PdfRenderCommand.StrokePath);
            nextSyncObject.Flags = 0;
            // The path writes its user-space bounding box straight into the node's four
            // coordinates through the ref arguments.
            path.FreeFunction(ref nextSyncObject.LLX, ref nextSyncObject.LLY, ref nextSyncObject.URX, ref nextSyncObject.URY);

            // A stroke reaches half the line width past the geometry on each side, so the box
            // grows by that much before transforming. Example: box (0,0)-(10,5) with width 2
            // becomes (-1,-1)-(11,6).
            Double halfWidth = desiredState.LineWidth/2;

            nextSyncObject.LLX -= halfWidth;
            nextSyncObject.LLY -= halfWidth;
            nextSyncObject.URX += halfWidth;
            nextSyncObject.URY += halfWidth;

            Double llx, lly;
            // All four corners are transformed, so the device box also holds under rotation or
            // skew.
            desiredState.CTM.TransformPoint(nextSyncObject.LLX, nextSyncObject.LLY, out llx, out lly);
            Double urx, ury;
            desiredState.CTM.TransformPoint(nextSyncObject.URX, nextSyncObject.URY, out urx, out ury);
            Double ulx, uly;
            desiredState.CTM.TransformPoint(nextSyncObject.LLX, nextSyncObject.URY, out ulx, out uly);
            Double lrx, lry;
            desiredState.CTM.TransformPoint(nextSyncObject.URX, nextSyncObject.LLY, out lrx, out lry);

            // Taking min and max over the four transformed corners gives an axis-aligned device
            // box. If the CTM maps (x, y) to (-y, x), the corners (-1,-1), (11,6), (-1,6), (11,-1)
            // become (1,-1), (-6,11), (-6,-1), (1,11), giving (-6,-1)-(1,11).
            nextSyncObject.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            nextSyncObject.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            nextSyncObject.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            nextSyncObject.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            nextSyncObject.DisplayItem = path;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);

            // Flags was zeroed above, so keepPath leaves exactly 1 here.
            if (keepPath)
                nextSyncObject.Flags = 1;

            nextSyncObject.ColorSpace = desiredState.StrokeColorSpace;
            nextSyncObject.Color = desiredState.StrokeColor;
            nextSyncObject.Alpha = desiredState.StrokeAlpha;
            nextSyncObject.Pattern = desiredState.StrokePattern;

            // Beg and Seg are cleared and Sn, Bn, Toggle, Offset and Phase are reset. This keeps
            // state from an earlier stroke on the reused context from leaking into this path. Only
            // the pen settings come from the graphics state.
            Array.Clear(nextSyncObject.StrokeCtx.Beg, 0, nextSyncObject.StrokeCtx.Beg.Length);
            Array.Clear(nextSyncObject.StrokeCtx.Seg, 0, nextSyncObject.StrokeCtx.Seg.Length);
            nextSyncObject.StrokeCtx.LineJoin = desiredState.LineJoin;
            nextSyncObject.StrokeCtx.LineCap = desiredState.LineCap;
            nextSyncObject.StrokeCtx.LineWidth = desiredState.LineWidth;
            nextSyncObject.StrokeCtx.MiterLimit = desiredState.MiterLimit;
            nextSyncObject.StrokeCtx.Sn = 0;
            nextSyncObject.StrokeCtx.Bn = 0;
            nextSyncObject.StrokeCtx.IsDot = false;
            nextSyncObject.StrokeCtx.DashPattern = desiredState.DashPattern;
            nextSyncObject.StrokeCtx.DashPhase = desiredState.DashPhase;
            nextSyncObject.StrokeCtx.Toggle = false;
            nextSyncObject.StrokeCtx.Offset = 0;
            nextSyncObject.StrokeCtx.Phase = 0;

            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState desiredState, PdfFillMode fillmode, bool keepPath)
        {
            // Like LoadDrive but without widening by line width, since a fill stays inside the
            // path. It uses the fill color space, color, alpha and pattern.
            nextSyncObject = SearchDirectory(PdfRenderCommand.FillPath);
            nextSyncObject.Flags = 0;
            path.FreeFunction(ref nextSyncObject.LLX, ref nextSyncObject.LLY, ref nextSyncObject.URX, ref nextSyncObject.URY);

            Double llx, lly;
            desiredState.CTM.TransformPoint(nextSyncObject.LLX, nextSyncObject.LLY, out llx, out lly);
            Double urx, ury;
            desiredState.CTM.TransformPoint(nextSyncObject.URX, nextSyncObject.URY, out urx, out ury);
            Double ulx, uly;
            desiredState.CTM.TransformPoint(nextSyncObject.LLX, nextSyncObject.URY, out ulx, out uly);
            Double lrx, lry;
            desiredState.CTM.TransformPoint(nextSyncObject.URX, nextSyncObject.LLY, out lrx, out lry);

            nextSyncObject.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            nextSyncObject.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            nextSyncObject.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            nextSyncObject.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            nextSyncObject.DisplayItem = path;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.ColorSpace = desiredState.FillColorSpace;
            nextSyncObject.Color = desiredState.FillColor;
            nextSyncObject.Alpha = desiredState.FillAlpha;
            nextSyncObject.Pattern = desiredState.FillPattern;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;

            // Bit 1 is keepPath and bit 2 is even-odd. Both together give 3, nonzero winding
            // without keepPath gives 0.
            nextSyncObject.Flags = 0;
            if (keepPath)
                nextSyncObject.Flags++;

            if (fillmode == PdfFillMode.EvenOdd)
                nextSyncObject.Flags = nextSyncObject.Flags + 2;

            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState desiredState, PdfFillMode fillmode, bool keepPath)
        {
            // ClipDepth is raised on the caller's state before the node is built. Each clip adds
            // one level, whether or not the renderer later uses it.
            desiredState.ClipDepth = desiredState.ClipDepth + 1;

            nextSyncObject = SearchDirectory(PdfRenderCommand.ClipPath);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = path;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            // A clip node carries fill color space, color and alpha but no pattern and no bounding
            // box, unlike FillPath.
            nextSyncObject.ColorSpace = desiredState.FillColorSpace;
            nextSyncObject.Color = desiredState.FillColor;
            nextSyncObject.Alpha = desiredState.FillAlpha;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            nextSyncObject.Flags = 0;
            if (fillmode == PdfFillMode.EvenOdd)
                nextSyncObject.Flags = nextSyncObject.Flags + 2;

            // The clip tag from RebuildPane is packed into the top byte only when keepPath is set.
            // Otherwise the top byte stays zero.
            if (keepPath)
            {
                nextSyncObject.Flags++;
                // Keeps the low 8 bits of RebuildPane and shifts them into bits 24-31. Example:
                // RebuildPane 0x1234 gives 0x34 and then 0x34000000. With keepPath and even-odd,
                // Flags ends as 0x34000003.
                UInt32 clip_flag = (UInt32) (desiredState.RebuildPane & ((1 << 8) - 1));
                nextSyncObject.Flags += (clip_flag << 24);
            }

            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OrderPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState desiredState)
        {
            // Stroke-based clip: it raises ClipDepth like SplitToolbar but takes stroke colors and
            // a freshly reset StrokeContext. It never sets a keep or even-odd bit.
            desiredState.ClipDepth = desiredState.ClipDepth + 1;

            nextSyncObject = SearchDirectory(PdfRenderCommand.ClipStrokePath);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = path;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.ColorSpace = desiredState.StrokeColorSpace;
            nextSyncObject.Color = desiredState.StrokeColor;
            nextSyncObject.Alpha = desiredState.StrokeAlpha;

            // Same reset of the shared StrokeContext as in LoadDrive, so the clip outline is
            // stroked from a clean start.
            Array.Clear(nextSyncObject.StrokeCtx.Beg, 0, nextSyncObject.StrokeCtx.Beg.Length);
            Array.Clear(nextSyncObject.StrokeCtx.Seg, 0, nextSyncObject.StrokeCtx.Seg.Length);
            nextSyncObject.StrokeCtx.LineJoin = desiredState.LineJoin;
            nextSyncObject.StrokeCtx.LineCap = desiredState.LineCap;
            nextSyncObject.StrokeCtx.LineWidth = desiredState.LineWidth;
            nextSyncObject.StrokeCtx.MiterLimit = desiredState.MiterLimit;
            nextSyncObject.StrokeCtx.Sn = 0;
            nextSyncObject.StrokeCtx.Bn = 0;
            nextSyncObject.StrokeCtx.IsDot = false;
            nextSyncObject.StrokeCtx.DashPattern = desiredState.DashPattern;
            nextSyncObject.StrokeCtx.DashPhase = desiredState.DashPhase;
            nextSyncObject.StrokeCtx.Toggle = false;
            nextSyncObject.StrokeCtx.Offset = 0;
            nextSyncObject.StrokeCtx.Phase = 0;

            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisableIcon(GraphicShading shading, PdfRenderingGraphicsState desiredState, bool keepPath, bool isStroke)
        {
            // Shadings record keepPath in bit 4 rather than bit 1, and use no color or color
            // space, only the alpha chosen by isStroke.
            nextSyncObject = SearchDirectory(PdfRenderCommand.FillShading);

            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = shading;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            // isStroke picks which alpha applies, since a shading can stand in for either a stroke
            // or a fill paint.
            nextSyncObject.Alpha = isStroke ? desiredState.StrokeAlpha : desiredState.FillAlpha;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            if (keepPath)
                nextSyncObject.Flags = nextSyncObject.Flags + 4;

            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UnregisterPane(GraphicImage image, PdfRenderingGraphicsState desiredState)
        {
            // Images take only fill alpha, blend mode and soft mask. Color and pattern on the node
            // are left from earlier commands.
            nextSyncObject = SearchDirectory(PdfRenderCommand.FillImage);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = image;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.Alpha = desiredState.FillAlpha;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;

            // Flags starts at 0 just above, so image nodes always carry exactly 16.
            nextSyncObject.Flags = nextSyncObject.Flags | 16;

            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseTreeNode(GraphicImage imagemask, PdfRenderingGraphicsState desiredState)
        {
            // Image masks are painted in the fill color, so unlike FillImage this node also
            // carries fill color space, color and pattern.
            nextSyncObject = SearchDirectory(PdfRenderCommand.FillImageMask);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = imagemask;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.ColorSpace = desiredState.FillColorSpace;
            nextSyncObject.Color = desiredState.FillColor;
            nextSyncObject.Alpha = desiredState.FillAlpha;
            nextSyncObject.Pattern = desiredState.FillPattern;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReduceActivity(GraphicPattern pattern, PdfRenderingGraphicsState desiredState)
        {
            // Opens a pattern tile with the current CTM and soft mask. AllocateDrive closes it for
            // the same pattern.
            nextSyncObject = SearchDirectory(PdfRenderCommand.BeginPatternTile);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = pattern;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AllocateDrive(GraphicPattern pattern)
        {
            // The closing node gets a new default PdfMatrix instead of the current CTM, since no
            // graphics state is passed here.
            nextSyncObject = SearchDirectory(PdfRenderCommand.EndPatternTile);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = pattern;

            var matrix = new PdfMatrix();
            nextSyncObject.CTM = matrix;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterAction(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState desiredState, PdfMatrix lastCTM, Boolean isStroke)
        {
            // DisplayItem becomes a two-element array: the path, then the stroke or fill pattern.
            // Bit 8 in Flags marks the stroke case, and alpha follows the same choice.
            nextSyncObject = SearchDirectory(PdfRenderCommand.RenderPattern);
            nextSyncObject.DisplayItem = new Object[] {graphicsPath, isStroke ? desiredState.StrokePattern : desiredState.FillPattern};
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            nextSyncObject.Flags = (UInt32) (isStroke ? 8 : 0);
            nextSyncObject.Alpha = isStroke ? desiredState.StrokeAlpha : desiredState.FillAlpha;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintActivity(Double[] maskTransferFunction, PdfRenderingGraphicsState desiredState)
        {
            // Only emits a node when a soft mask is active. With no mask the call does nothing,
            // and ReplaceToolbar uses the same test, so begin and end nodes stay paired.
            if (desiredState.CopyDialog != null)
            {
                nextSyncObject = SearchDirectory(PdfRenderCommand.BeginSoftMask);
                nextSyncObject.Flags = 0;
                // The array holds the mask first and the transfer function second, so a consumer
                // must read it in that order.
                nextSyncObject.DisplayItem = new Object[] {desiredState.CopyDialog, maskTransferFunction};
                nextSyncObject.SoftMask = desiredState.CopyDialog;
                nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
                contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReplaceToolbar(PdfRenderingGraphicsState desiredState)
        {
            // Same null test as PrintActivity, so an EndSoftMask is only sent when a matching
            // BeginSoftMask could have been sent.
            if (desiredState.CopyDialog != null)
            {
                nextSyncObject = SearchDirectory(PdfRenderCommand.EndSoftMask);
                nextSyncObject.Flags = 0;
                nextSyncObject.DisplayItem = desiredState.CopyDialog;
                nextSyncObject.SoftMask = desiredState.CopyDialog;
                nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
                contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisableComponent(PdfRenderingGraphicsState desiredState)
        {
            // Unlike begin and end, this node is emitted even when the soft mask is null, so a
            // consumer may receive a null DisplayItem.
            nextSyncObject = SearchDirectory(PdfRenderCommand.SetSoftMask);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = desiredState.CopyDialog;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseImage(Double[] isolatedGroupBox, Double[] background, PdfRenderingGraphicsState desiredState, PdfTransparencyGroup group)
        {
            // Opens a transparency group. DisplayItem is the array group, background,
            // isolatedGroupBox, which is not the parameter order.
            nextSyncObject = SearchDirectory(PdfRenderCommand.BeginTransparencyGroup);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = new Object[] {group, background, isolatedGroupBox};
            nextSyncObject.CTM.UpdateFrom(desiredState.CTM);
            // The group's alpha, blend mode and soft mask are captured on the node before the
            // reset below. Doing the reset first would lose them.
            nextSyncObject.Alpha = desiredState.FillAlpha;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;

            // The caller's state is reset to full opacity, Normal blending and no soft mask. The
            // group's contents then draw neutrally, and the outer settings apply once when the
            // group is composited.
            desiredState.FillAlpha = 1;
            desiredState.StrokeAlpha = 1;
            desiredState.BlendMode = PdfBlendMode.Normal;
            desiredState.CopyDialog = null;

            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ToggleActivator(PdfRenderingGraphicsState desiredState, PdfTransparencyGroup group)
        {
            // Closes the group using whatever alpha, blend mode and soft mask the state holds at
            // this point. The CTM is replaced by a new default PdfMatrix.
            nextSyncObject = SearchDirectory(PdfRenderCommand.EndTransparencyGroup);
            nextSyncObject.Flags = 0;
            nextSyncObject.DisplayItem = group;

            var matrix = new PdfMatrix();
            nextSyncObject.CTM = matrix;
            nextSyncObject.Alpha = desiredState.FillAlpha;
            nextSyncObject.BlendMode = desiredState.BlendMode;
            nextSyncObject.SoftMask = desiredState.CopyDialog;
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DetachDomain()
        {
            // Replaces the shared node with a new ParseComplete node. Later SearchDirectory calls
            // return this new object, not the one set up in the constructor.
            nextSyncObject = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            contextProvider.SplitToolbar(nextSyncObject, rendererSettings);
        }

        #endregion MemoryType overrides
    }
}
