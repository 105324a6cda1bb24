/*
 * Turns each graphics operation reported through the TeltanexOptions overrides into a
 * PdfRenderNode command and hands it to the PdfTileRenderer along with the fixed settings. Every
 * override follows the same sequence. DetachToolbox stamps the command onto the shared
 * nodePosition, the method resets Flags and copies the CTM and the paint fields it needs from the
 * PdfRenderingGraphicsState, and then it calls PrintPlugin. Because one node object is reused, any
 * field a method does not assign keeps the value written by the previous command. Clip commands
 * also raise state.ClipDepth, and the transparency-group start resets the state's alpha, blend
 * mode and soft mask.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class LineSet : TeltanexOptions
    {
        /// <summary>
        /// Passed unchanged to every PrintPlugin call made by this class.
        /// </summary>
        private PdfRendererSettings settings;
        private PdfTileRenderer renderer;

        internal LineSet(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.renderer = renderer;
            this.settings = settings;

            // StrokeCtx is created once here and then reused; the stroke and clip-stroke commands
            // clear and refill it rather than allocating a new one.
            this.nodePosition.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Exposes the renderer given to the constructor.
        /// </summary>
        internal PdfTileRenderer LoadConfig
        {
            get { return this.renderer; }
        }

        /// <summary>
        /// Stamps the command on the shared nodePosition and returns that same object, so callers
        /// that assign the result back keep using one node. An override may return a different
        /// node, which the callers then adopt as nodePosition.
        /// </summary>
        internal virtual PdfRenderNode DetachToolbox(PdfRenderCommand command)
        {
            this.nodePosition.Command = command;

            return this.nodePosition;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddStub(PdfRenderingGraphicsState state)
        {
            // Save carries the stroke-side paint (color space, color, alpha, pattern), the blend
            // mode and the soft mask, with the state's RebuildReference as the display item.
            this.nodePosition = DetachToolbox(PdfRenderCommand.SaveGraphicsState);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = state.RebuildReference;

            nodePosition.CTM.UpdateFrom(state.CTM);
            nodePosition.ColorSpace = state.StrokeColorSpace;
            nodePosition.Color = state.StrokeColor;
            nodePosition.Alpha = state.StrokeAlpha;
            nodePosition.Pattern = state.StrokePattern;
            nodePosition.BlendMode = state.BlendMode;
            nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void QuoteTemplate(PdfRenderingGraphicsState state)
        {
            // Sends the same field set as AddStub, read from the state at the time of this call.
            this.nodePosition = DetachToolbox(PdfRenderCommand.RestoreGraphicsState);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = state.RebuildReference;

            nodePosition.CTM.UpdateFrom(state.CTM);
            nodePosition.ColorSpace = state.StrokeColorSpace;
            nodePosition.Color = state.StrokeColor;
            nodePosition.Alpha = state.StrokeAlpha;
            nodePosition.Pattern = state.StrokePattern;
            nodePosition.BlendMode = state.BlendMode;
            nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddView(PdfRenderingGraphicsState state)
        {
            // Only Flags, CTM and BlendMode are written here; color, alpha, soft mask and
            // DisplayItem keep their values from the previous command.
            this.nodePosition = DetachToolbox(PdfRenderCommand.SetBlendMode);

            nodePosition.Flags = 0;

            nodePosition.CTM.UpdateFrom(state.CTM);
            nodePosition.BlendMode = state.BlendMode;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderAction(GraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.StrokePath);

            nodePosition.Flags = 0;
            // Fills the four box fields by reference with the path bounds before the CTM is
            // applied, since those fields are transformed into device space below.
            path.NavigateXmlFile(ref this.nodePosition.LLX, ref this.nodePosition.LLY, ref this.nodePosition.URX, ref this.nodePosition.URY);

            // Grows the box by half the line width on every side so the stroke outline is covered.
            // For example, bounds (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11), and a CTM
            // scaling by 2 then yields (-2,-2)-(22,22).
            double halfLineWidth = state.LineWidth / 2;
            nodePosition.LLX -= halfLineWidth;
            nodePosition.LLY -= halfLineWidth;
            nodePosition.URX += halfLineWidth;
            nodePosition.URY += halfLineWidth;

            // All four corners are transformed, so under rotation or skew the box still covers
            // the whole shape in device space.
            double deviceLLX, deviceLLY;
            state.CTM.TransformPoint(nodePosition.LLX, nodePosition.LLY, out deviceLLX, out deviceLLY);

            double deviceURX, deviceURY;
            state.CTM.TransformPoint(nodePosition.URX, nodePosition.URY, out deviceURX, out deviceURY);

            double deviceULX, deviceULY;
            state.CTM.TransformPoint(nodePosition.LLX, nodePosition.URY, out deviceULX, out deviceULY);

            double deviceLRX, deviceLRY;
            state.CTM.TransformPoint(nodePosition.URX, nodePosition.LLY, out deviceLRX, out deviceLRY);

            // Min and max over the four transformed corners give an axis-aligned device box. Under
            // rotation this box bounds the rotated rectangle, so it can be larger than the shape
            // itself.
            this.nodePosition.LLX = Math.Min(Math.Min(deviceLLX, deviceURX), Math.Min(deviceULX, deviceLRX));
            this.nodePosition.LLY = Math.Min(Math.Min(deviceLLY, deviceURY), Math.Min(deviceULY, deviceLRY));

            this.nodePosition.URX = Math.Max(Math.Max(deviceLLX, deviceURX), Math.Max(deviceULX, deviceLRX));
            this.nodePosition.URY = Math.Max(Math.Max(deviceLLY, deviceURY), Math.Max(deviceULY, deviceLRY));

            this.nodePosition.DisplayItem = path;

            this.nodePosition.CTM.UpdateFrom(state.CTM);

            // Flags was zeroed above, so 0x0001 is the only bit the stroke command can carry.
            if (setFlag)
            {
                this.nodePosition.Flags |= 0x0001;
            }

            this.nodePosition.ColorSpace = state.StrokeColorSpace;
            this.nodePosition.Color = state.StrokeColor;
            this.nodePosition.Alpha = state.StrokeAlpha;
            this.nodePosition.Pattern = state.StrokePattern;

            // Clearing Beg and Seg and zeroing Sn, Bn, Toggle, Offset and Phase makes this stroke
            // start with empty segment arrays and no dash progress. Only the style values and dash
            // settings come from the state.
            Array.Clear(nodePosition.StrokeCtx.Beg, 0, nodePosition.StrokeCtx.Beg.Length);
            Array.Clear(nodePosition.StrokeCtx.Seg, 0, nodePosition.StrokeCtx.Seg.Length);

            this.nodePosition.StrokeCtx.LineJoin = state.LineJoin;
            this.nodePosition.StrokeCtx.LineCap = state.LineCap;
            this.nodePosition.StrokeCtx.LineWidth = state.LineWidth;
            this.nodePosition.StrokeCtx.MiterLimit = state.MiterLimit;

            this.nodePosition.StrokeCtx.Sn = 0;
            this.nodePosition.StrokeCtx.Bn = 0;

            this.nodePosition.StrokeCtx.IsDot = false;
            this.nodePosition.StrokeCtx.DashPattern = state.DashPattern;
            this.nodePosition.StrokeCtx.DashPhase = state.DashPhase;
            this.nodePosition.StrokeCtx.Toggle = false;
            this.nodePosition.StrokeCtx.Offset = 0;
            this.nodePosition.StrokeCtx.Phase = 0;

            this.nodePosition.BlendMode = state.BlendMode;
            this.nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseMethod(GraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool setFlag)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.FillPath);

            nodePosition.Flags = 0;

            // Unlike the stroke command, no half-width padding is added before the corners are
            // transformed.
            path.NavigateXmlFile(ref this.nodePosition.LLX, ref this.nodePosition.LLY, ref this.nodePosition.URX, ref this.nodePosition.URY);

            double deviceLLX, deviceLLY;
            state.CTM.TransformPoint(nodePosition.LLX, nodePosition.LLY, out deviceLLX, out deviceLLY);

            double deviceURX, deviceURY;
            state.CTM.TransformPoint(nodePosition.URX, nodePosition.URY, out deviceURX, out deviceURY);

            double deviceULX, deviceULY;
            state.CTM.TransformPoint(nodePosition.LLX, nodePosition.URY, out deviceULX, out deviceULY);

            double deviceLRX, deviceLRY;
            state.CTM.TransformPoint(nodePosition.URX, nodePosition.LLY, out deviceLRX, out deviceLRY);

            this.nodePosition.LLX = Math.Min(Math.Min(deviceLLX, deviceURX), Math.Min(deviceULX, deviceLRX));
            this.nodePosition.LLY = Math.Min(Math.Min(deviceLLY, deviceURY), Math.Min(deviceULY, deviceLRY));

            this.nodePosition.URX = Math.Max(Math.Max(deviceLLX, deviceURX), Math.Max(deviceULX, deviceLRX));
            this.nodePosition.URY = Math.Max(Math.Max(deviceLLY, deviceURY), Math.Max(deviceULY, deviceLRY));

            this.nodePosition.DisplayItem = path;

            this.nodePosition.CTM.UpdateFrom(state.CTM);
            // Fill-side paint is used here, where the stroke command uses the stroke-side fields.
            this.nodePosition.ColorSpace = state.FillColorSpace;
            this.nodePosition.Color = state.FillColor;
            this.nodePosition.Alpha = state.FillAlpha;
            this.nodePosition.Pattern = state.FillPattern;
            this.nodePosition.BlendMode = state.BlendMode;
            this.nodePosition.SoftMask = state.FormatSymbol;

            // Flags is zeroed again so the additions below act as bit sets. setFlag adds 1 and the
            // even-odd rule adds 2, so both together give 3, and a nonzero-winding fill without
            // setFlag gives 0.
            nodePosition.Flags = 0;

            if (setFlag)
            {
                nodePosition.Flags += 1;
            }

            if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
            {
                nodePosition.Flags += 2;
            }

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchOptions(GraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool withId)
        {
            // ClipDepth is raised on the caller's state before the command is built, so each clip
            // command adds one level of nesting.
            state.ClipDepth += 1;

            this.nodePosition = DetachToolbox(PdfRenderCommand.ClipPath);

            nodePosition.Flags = 0;
            // No bounds are computed for clips, so the box fields keep the values left by the
            // previous command.
            nodePosition.DisplayItem = path;

            this.nodePosition.CTM.UpdateFrom(state.CTM);
            this.nodePosition.ColorSpace = state.FillColorSpace;
            this.nodePosition.Color = state.FillColor;
            this.nodePosition.Alpha = state.FillAlpha;
            this.nodePosition.BlendMode = state.BlendMode;
            this.nodePosition.SoftMask = state.FormatSymbol;

            nodePosition.Flags = 0;

            if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
            {
                nodePosition.Flags += 2;
            }

            // With withId, bit 1 is set and the low eight bits of DeletePartition go into bits
            // 24-31. For example, DeletePartition 0x1234 with the even-odd rule gives 0x34000003.
            if (withId)
            {
                nodePosition.Flags += 1;

                uint id = (uint)(state.DeletePartition & 255);

                nodePosition.Flags += id << 24;
            }

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessCondition(GraphicPath path, PdfRenderingGraphicsState state)
        {
            // Raises ClipDepth like the fill clip and resets StrokeCtx the same way the stroke
            // command does, but sends no bounds and no stroke pattern.
            state.ClipDepth += 1;

            this.nodePosition = DetachToolbox(PdfRenderCommand.ClipStrokePath);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = path;

            this.nodePosition.CTM.UpdateFrom(state.CTM);
            this.nodePosition.ColorSpace = state.StrokeColorSpace;
            this.nodePosition.Color = state.StrokeColor;
            this.nodePosition.Alpha = state.StrokeAlpha;

            Array.Clear(nodePosition.StrokeCtx.Beg, 0, nodePosition.StrokeCtx.Beg.Length);
            Array.Clear(nodePosition.StrokeCtx.Seg, 0, nodePosition.StrokeCtx.Seg.Length);

            this.nodePosition.StrokeCtx.LineJoin = state.LineJoin;
            this.nodePosition.StrokeCtx.LineCap = state.LineCap;
            this.nodePosition.StrokeCtx.LineWidth = state.LineWidth;
            this.nodePosition.StrokeCtx.MiterLimit = state.MiterLimit;

            this.nodePosition.StrokeCtx.Sn = 0;
            this.nodePosition.StrokeCtx.Bn = 0;

            this.nodePosition.StrokeCtx.IsDot = false;
            this.nodePosition.StrokeCtx.DashPattern = state.DashPattern;
            this.nodePosition.StrokeCtx.DashPhase = state.DashPhase;
            this.nodePosition.StrokeCtx.Toggle = false;
            this.nodePosition.StrokeCtx.Offset = 0;
            this.nodePosition.StrokeCtx.Phase = 0;

            this.nodePosition.BlendMode = state.BlendMode;
            this.nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterForm(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool isStroke)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.FillShading);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = shading;
            nodePosition.CTM.UpdateFrom(state.CTM);
            // isStroke chooses which alpha is applied to the shading, and setFlag sets bit 0x0004.
            nodePosition.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            nodePosition.BlendMode = state.BlendMode;
            nodePosition.SoftMask = state.FormatSymbol;

            if (setFlag)
            {
                nodePosition.Flags += 0x0004;
            }

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SplitWindow(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.FillImage);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = image;

            nodePosition.CTM.UpdateFrom(state.CTM);
            nodePosition.Alpha = state.FillAlpha;
            nodePosition.BlendMode = state.BlendMode;
            nodePosition.SoftMask = state.FormatSymbol;
            // Bit 0x0010 is set on every image command; the image gets fill alpha, but no color
            // fields are written.
            nodePosition.Flags |= 0x0010;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateClient(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // The mask is sent with the fill color space, color and pattern, so it is painted in
            // the fill paint.
            this.nodePosition = DetachToolbox(PdfRenderCommand.FillImageMask);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = image;

            this.nodePosition.CTM.UpdateFrom(state.CTM);
            this.nodePosition.ColorSpace = state.FillColorSpace;
            this.nodePosition.Color = state.FillColor;
            this.nodePosition.Alpha = state.FillAlpha;
            this.nodePosition.Pattern = state.FillPattern;
            this.nodePosition.BlendMode = state.BlendMode;
            this.nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void JoinTreeNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Opens a pattern tile using the current CTM and soft mask; ProcessPackage emits the
            // matching end command.
            this.nodePosition = DetachToolbox(PdfRenderCommand.BeginPatternTile);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = pattern;
            nodePosition.CTM.UpdateFrom(state.CTM);
            nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ProcessPackage(GraphicPattern pattern)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.EndPatternTile);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = pattern;
            // Replaces the node's matrix object with a new PdfMatrix because no state is passed
            // here. Later UpdateFrom calls then write into this new instance.
            nodePosition.CTM = new PdfMatrix();

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EditImage(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array holding the path and the pattern chosen by
            // isStroke. Flags is set outright: 0x0008 for stroke and 0 for fill.
            nodePosition.DisplayItem = new object[] { path, isStroke ? state.StrokePattern : state.FillPattern };
            nodePosition.CTM.UpdateFrom(state.CTM);
            nodePosition.Flags = isStroke ? (uint)0x0008 : (uint)0x0000;
            nodePosition.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolveMethod(double[] values, PdfRenderingGraphicsState state)
        {
            // The begin command is skipped entirely when the state has no soft mask. DisplayItem
            // pairs the mask with the values array, in that order.
            if (state.FormatSymbol != null)
            {
                this.nodePosition = DetachToolbox(PdfRenderCommand.BeginSoftMask);

                nodePosition.Flags = 0;
                nodePosition.DisplayItem = new object[] { state.FormatSymbol, values };
                nodePosition.SoftMask = state.FormatSymbol;
                nodePosition.CTM.UpdateFrom(state.CTM);

                renderer.PrintPlugin(nodePosition, settings);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UnregisterAddin(PdfRenderingGraphicsState state)
        {
            // Uses the same null guard as ResolveMethod, so begin and end are emitted or skipped
            // together as long as FormatSymbol does not change between the two calls.
            if (state.FormatSymbol != null)
            {
                this.nodePosition = DetachToolbox(PdfRenderCommand.EndSoftMask);

                nodePosition.Flags = 0;
                nodePosition.DisplayItem = state.FormatSymbol;
                nodePosition.SoftMask = state.FormatSymbol;
                nodePosition.CTM.UpdateFrom(state.CTM);

                renderer.PrintPlugin(nodePosition, settings);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OpenServer(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end commands, this one is sent even when FormatSymbol is null,
            // and the null then reaches the renderer as both the display item and the soft mask.
            this.nodePosition = DetachToolbox(PdfRenderCommand.SetSoftMask);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = state.FormatSymbol;
            nodePosition.SoftMask = state.FormatSymbol;
            nodePosition.CTM.UpdateFrom(state.CTM);

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListActivator(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.BeginTransparencyGroup);

            nodePosition.Flags = 0;
            // The array order is group, then secondValues, then firstValues; a reader of
            // DisplayItem must use that order.
            nodePosition.DisplayItem = new object[] { group, secondValues, firstValues };

            nodePosition.CTM.UpdateFrom(state.CTM);
            // Alpha, blend mode and soft mask are copied to the node before the state is reset
            // below, so the group carries those values while the state used inside the group
            // starts at opaque, Normal blending and no mask. Swapping the two steps would send the
            // defaults instead.
            nodePosition.Alpha = state.FillAlpha;
            nodePosition.BlendMode = state.BlendMode;
            nodePosition.SoftMask = state.FormatSymbol;

            //reset these values to default
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.FormatSymbol = null;

            renderer.PrintPlugin(nodePosition, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ChangeNetwork(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.nodePosition = DetachToolbox(PdfRenderCommand.EndTransparencyGroup);

            nodePosition.Flags = 0;
            nodePosition.DisplayItem = group;
            // Alpha, blend mode and soft mask are read from the state as it is when this is
            // called, not from the values captured when the group began.
            nodePosition.CTM = new PdfMatrix();

            nodePosition.Alpha = state.FillAlpha;
            nodePosition.BlendMode = state.BlendMode;
            nodePosition.SoftMask = state.FormatSymbol;

            renderer.PrintPlugin(nodePosition, settings);
        }
    }
}
