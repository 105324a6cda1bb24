/*
 * Turns graphics-state events into render nodes for a PdfTileRenderer. Each override selects a
 * PdfRenderCommand through ProcessDockingPane and copies the relevant parts of the
 * PdfRenderingGraphicsState onto the node held in firstColor. Those parts include the CTM, colour
 * space, colour, alpha, pattern, blend mode and soft mask. Per-command options are packed into
 * Flags, and the node is handed with the stored settings to the renderer's BatchBuildMethod. With
 * the base ProcessDockingPane the same node object is reused for every command, so each call
 * overwrites fields that the previous one set.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    using global::MivaFen.Rendering;
    using Core = global::MivaFen.Rendering.Core;

    internal class StreamQueue : ConfigProvider
    {
        private PdfRendererSettings _settings;
        private PdfTileRenderer _renderer;

        /// <summary>
        /// Creates the one StrokeContext that the stroke and stroke-clip commands clear and refill
        /// on every call.
        /// </summary>
        internal StreamQueue(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            _renderer = renderer;
            _settings = settings;

            firstColor.StrokeCtx = new Core.StrokeContext();
        }

        internal PdfTileRenderer NavigateDrive
        {
            get { return _renderer; }
        }

        /// <summary>
        /// Sets the command on the existing node and returns that same object. Each method here
        /// assigns the result back to firstColor before filling it in.
        /// </summary>
        internal virtual Core.PdfRenderNode ProcessDockingPane(Core.PdfRenderCommand cmd)
        {
            firstColor.Command = cmd;
            return firstColor;
        }

        /// <summary>
        /// Emits SaveGraphicsState with the stroke colour settings, blend mode and soft mask from
        /// gstate. The CTM is written into the node's own matrix through UpdateFrom.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ShowQueue(PdfRenderingGraphicsState gstate)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.SaveGraphicsState);
            firstColor.Flags = 0;

            firstColor.DisplayItem = gstate.AddCondition;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.ColorSpace = gstate.StrokeColorSpace;
            firstColor.Color = gstate.StrokeColor;
            firstColor.Alpha = gstate.StrokeAlpha;
            firstColor.Pattern = gstate.StrokePattern;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        /// <summary>
        /// Fills in the same fields as ShowQueue under RestoreGraphicsState, reading gstate exactly
        /// as the caller passes it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildAddin(PdfRenderingGraphicsState gstate)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.RestoreGraphicsState);
            firstColor.Flags = 0;

            firstColor.DisplayItem = gstate.AddCondition;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.ColorSpace = gstate.StrokeColorSpace;
            firstColor.Color = gstate.StrokeColor;
            firstColor.Alpha = gstate.StrokeAlpha;
            firstColor.Pattern = gstate.StrokePattern;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        /// <summary>
        /// Only the CTM and blend mode are written. With the base ProcessDockingPane, every other
        /// field still holds what the previous command left there.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildTextFile(PdfRenderingGraphicsState gstate)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.SetBlendMode);
            firstColor.Flags = 0;

            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.BlendMode = gstate.BlendMode;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        /// <summary>
        /// The path bounds are widened by half the line width on every side before transforming, so
        /// a width-2 stroke around a 0..10 box becomes -1..11.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RegisterAssembly(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, bool breakText)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.StrokePath);
            firstColor.Flags = 0;

            path.RebuildAddin(ref firstColor.LLX, ref firstColor.LLY, ref firstColor.URX, ref firstColor.URY);

            var bgx = gstate.LineWidth / 2;

            firstColor.LLX -= bgx;
            firstColor.LLY -= bgx;
            firstColor.URX += bgx;
            firstColor.URY += bgx;

            // All four corners are transformed because a rotated or skewed CTM can move any of
            // them to the extreme. The minimum and maximum of the results form the device-space
            // box.
            double llx, lly, urx, ure, ulx, uly, lrx, lry;

            gstate.CTM.TransformPoint(firstColor.LLX, firstColor.LLY, out llx, out lly);
            gstate.CTM.TransformPoint(firstColor.URX, firstColor.URY, out urx, out ure);
            gstate.CTM.TransformPoint(firstColor.LLX, firstColor.URY, out ulx, out uly);
            gstate.CTM.TransformPoint(firstColor.URX, firstColor.LLY, out lrx, out lry);

            firstColor.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            firstColor.LLY = Math.Min(Math.Min(lly, ure), Math.Min(uly, lry));
            firstColor.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            firstColor.URY = Math.Max(Math.Max(lly, ure), Math.Max(uly, lry));

            firstColor.DisplayItem = path;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            // Flag bit 1 marks breakText.
            if (breakText)
            {
                firstColor.Flags = 1;
            }
            firstColor.ColorSpace = gstate.StrokeColorSpace;
            firstColor.Color = gstate.StrokeColor;
            firstColor.Alpha = gstate.StrokeAlpha;
            firstColor.Pattern = gstate.StrokePattern;
            // Clears Beg and Seg and resets the counters, dash toggle, offset and phase, so state
            // from the previous stroke does not carry into this one.
            Array.Clear(firstColor.StrokeCtx.Beg, 0, firstColor.StrokeCtx.Beg.Length);
            Array.Clear(firstColor.StrokeCtx.Seg, 0, firstColor.StrokeCtx.Seg.Length);
            firstColor.StrokeCtx.LineJoin = gstate.LineJoin;
            firstColor.StrokeCtx.LineCap = gstate.LineCap;
            firstColor.StrokeCtx.LineWidth = gstate.LineWidth;
            firstColor.StrokeCtx.MiterLimit = gstate.MiterLimit;
            firstColor.StrokeCtx.Sn = 0;
            firstColor.StrokeCtx.Bn = 0;
            firstColor.StrokeCtx.IsDot = false;
            firstColor.StrokeCtx.DashPattern = gstate.DashPattern;
            firstColor.StrokeCtx.DashPhase = gstate.DashPhase;
            firstColor.StrokeCtx.Toggle = false;
            firstColor.StrokeCtx.Offset = 0;
            firstColor.StrokeCtx.Phase = 0;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreeDisk(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, Graphics.PdfFillMode mode, bool breakText)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.FillPath);
            firstColor.Flags = 0;

            // Computes the device box the same way as for stroking, but without widening it by the
            // line width.
            path.RebuildAddin(ref firstColor.LLX, ref firstColor.LLY, ref firstColor.URX, ref firstColor.URY);

            double llx, lly, urx, ure, ulx, uly, lrx, lry;

            gstate.CTM.TransformPoint(firstColor.LLX, firstColor.LLY, out llx, out lly);
            gstate.CTM.TransformPoint(firstColor.URX, firstColor.URY, out urx, out ure);
            gstate.CTM.TransformPoint(firstColor.LLX, firstColor.URY, out ulx, out uly);
            gstate.CTM.TransformPoint(firstColor.URX, firstColor.LLY, out lrx, out lry);

            firstColor.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            firstColor.LLY = Math.Min(Math.Min(lly, ure), Math.Min(uly, lry));
            firstColor.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            firstColor.URY = Math.Max(Math.Max(lly, ure), Math.Max(uly, lry));

            firstColor.DisplayItem = path;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.ColorSpace = gstate.FillColorSpace;
            firstColor.Color = gstate.FillColor;
            firstColor.Alpha = gstate.FillAlpha;
            firstColor.Pattern = gstate.FillPattern;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            // Flags are rebuilt here from zero. Bit 1 marks breakText and bit 2 the even-odd rule,
            // so even-odd with breakText gives 3.
            firstColor.Flags = 0;

            if (breakText)
            {
                firstColor.Flags += 1;
            }

            if (mode == Graphics.PdfFillMode.EvenOddRule)
            {
                firstColor.Flags += 2;
            }

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildMethod(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, Graphics.PdfFillMode mode, bool strokingShading)
        {
            // ClipDepth is raised on the caller's gstate before the node is emitted, so each clip
            // command adds one level to that state.
            gstate.ClipDepth++;

            firstColor = ProcessDockingPane(Core.PdfRenderCommand.ClipPath);
            firstColor.Flags = 0;

            firstColor.DisplayItem = path;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.ColorSpace = gstate.FillColorSpace;
            firstColor.Color = gstate.FillColor;
            firstColor.Alpha = gstate.FillAlpha;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            firstColor.Flags = 0;

            if (mode == Graphics.PdfFillMode.EvenOddRule)
            {
                firstColor.Flags += 2;
            }

            // Bit 1 marks strokingShading and also copies the low byte of AllocateComponent into
            // bits 24..31, so an even-odd clip with AllocateComponent 0x1234 gives 0x34000003.
            if (strokingShading)
            {
                firstColor.Flags += 1;
                firstColor.Flags += ((uint)(gstate.AllocateComponent & 0xFF)) << 24;
            }

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ResolveReference(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate)
        {
            // Also raises ClipDepth. The stroke context is reset as it is for StrokePath, but no
            // bounding box is computed.
            gstate.ClipDepth++;

            firstColor = ProcessDockingPane(Core.PdfRenderCommand.ClipStrokePath);
            firstColor.Flags = 0;

            firstColor.DisplayItem = path;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.ColorSpace = gstate.StrokeColorSpace;
            firstColor.Color = gstate.StrokeColor;
            firstColor.Alpha = gstate.StrokeAlpha;
            Array.Clear(firstColor.StrokeCtx.Beg, 0, firstColor.StrokeCtx.Beg.Length);
            Array.Clear(firstColor.StrokeCtx.Seg, 0, firstColor.StrokeCtx.Seg.Length);
            firstColor.StrokeCtx.LineJoin = gstate.LineJoin;
            firstColor.StrokeCtx.LineCap = gstate.LineCap;
            firstColor.StrokeCtx.LineWidth = gstate.LineWidth;
            firstColor.StrokeCtx.MiterLimit = gstate.MiterLimit;
            firstColor.StrokeCtx.Sn = 0;
            firstColor.StrokeCtx.Bn = 0;
            firstColor.StrokeCtx.IsDot = false;
            firstColor.StrokeCtx.DashPattern = gstate.DashPattern;
            firstColor.StrokeCtx.DashPhase = gstate.DashPhase;
            firstColor.StrokeCtx.Toggle = false;
            firstColor.StrokeCtx.Offset = 0;
            firstColor.StrokeCtx.Phase = 0;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AttachConfig(Core.GraphicShading shading, PdfRenderingGraphicsState gstate, bool clipping, bool strokingColor)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.FillShading);
            firstColor.Flags = 0;

            firstColor.DisplayItem = shading;
            firstColor.CTM.UpdateFrom(gstate.CTM);

            // Alpha is taken from the stroke side when strokingColor is set and from the fill side
            // otherwise. Flag bit 4 marks clipping.
            switch (strokingColor)
            {
                case true:
                    firstColor.Alpha = gstate.StrokeAlpha;
                    break;
                default:
                    firstColor.Alpha = gstate.FillAlpha;
                    break;
            }
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            if (clipping)
            {
                firstColor.Flags += 4;
            }

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DetachMenuItem(Core.GraphicImage image, PdfRenderingGraphicsState gstate)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.FillImage);
            firstColor.Flags = 0;

            firstColor.DisplayItem = image;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.Alpha = gstate.FillAlpha;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;
            // Bit 16 marks this command. No colour space, colour or pattern is assigned here,
            // unlike FillImageMask, which takes all three from the fill side.
            firstColor.Flags |= 16;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisconnectImage(Core.GraphicImage image, PdfRenderingGraphicsState gstate)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.FillImageMask);
            firstColor.Flags = 0;

            firstColor.DisplayItem = image;
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.ColorSpace = gstate.FillColorSpace;
            firstColor.Color = gstate.FillColor;
            firstColor.Alpha = gstate.FillAlpha;
            firstColor.Pattern = gstate.FillPattern;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideReference(Core.GraphicPattern pattern, PdfRenderingGraphicsState gstate)
        {
            // Only the pattern, CTM and soft mask are set for the start of a pattern tile.
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.BeginPatternTile);
            firstColor.Flags = 0;

            firstColor.DisplayItem = pattern;
            firstColor.CTM.UpdateFrom(gstate.CTM);

            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ShowDatabase(Core.GraphicPattern pattern)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.EndPatternTile);
            firstColor.Flags = 0;

            firstColor.DisplayItem = pattern;
            // A new PdfMatrix object replaces the node's CTM instead of being updated in place, so
            // later UpdateFrom calls write into that new object.
            firstColor.CTM = new Graphics.PdfMatrix();

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void LoadNetwork(Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gstate, Graphics.PdfMatrix matrix, bool strokingPattern)
        {

            firstColor = ProcessDockingPane(Core.PdfRenderCommand.RenderPattern);
            // DisplayItem packs the path together with whichever pattern matches strokingPattern.
            // Flag 8 marks stroking, and Flags is assigned outright rather than reset first.
            firstColor.DisplayItem = new object[] { path, strokingPattern ? gstate.StrokePattern : gstate.FillPattern };
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.Flags = strokingPattern ? 8u : 0;

            firstColor.Alpha = strokingPattern ? gstate.StrokeAlpha : gstate.FillAlpha;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CopyDevice(double[] bbox, PdfRenderingGraphicsState gstate)
        {
            // Nothing is emitted when there is no soft mask. Begin and end therefore stay paired
            // only if EnablePlugin has the same null state here and in CleanAssistant.
            if (gstate.EnablePlugin != null)
            {
                firstColor = ProcessDockingPane(Core.PdfRenderCommand.BeginSoftMask);
                firstColor.Flags = 0;

                firstColor.DisplayItem = new object[] { gstate.EnablePlugin, bbox };
                firstColor.SoftMask = gstate.EnablePlugin;
                firstColor.CTM.UpdateFrom(gstate.CTM);

                _renderer.BatchBuildMethod(firstColor, _settings);
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CleanAssistant(PdfRenderingGraphicsState gstate)
        {
            if (gstate.EnablePlugin != null)
            {
                firstColor = ProcessDockingPane(Core.PdfRenderCommand.EndSoftMask);
                firstColor.Flags = 0;

                firstColor.DisplayItem = gstate.EnablePlugin;
                firstColor.SoftMask = gstate.EnablePlugin;
                firstColor.CTM.UpdateFrom(gstate.CTM);

                _renderer.BatchBuildMethod(firstColor, _settings);
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OrderTemplate(PdfRenderingGraphicsState gstate)
        {
            // This node is emitted even when EnablePlugin is null, in which case the renderer
            // receives a null mask.
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.SetSoftMask);
            firstColor.Flags = 0;

            firstColor.DisplayItem = gstate.EnablePlugin;
            firstColor.SoftMask = gstate.EnablePlugin;
            firstColor.CTM.UpdateFrom(gstate.CTM);

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildMenuItem(double[] bbox, double[] matrix, PdfRenderingGraphicsState gstate, Graphics.PdfTransparencyGroup trgroup)
        {
            // The node captures the outer alpha, blend mode and soft mask before gstate is reset
            // to alpha 1, Normal and no mask, so content inside the group starts from neutral
            // values. Reversing these two steps would make the node record the neutral values
            // instead.
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.BeginTransparencyGroup);
            firstColor.Flags = 0;

            firstColor.DisplayItem = new object[] { trgroup, matrix, bbox };
            firstColor.CTM.UpdateFrom(gstate.CTM);
            firstColor.Alpha = gstate.FillAlpha;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            gstate.FillAlpha = 1;
            gstate.StrokeAlpha = 1;
            gstate.BlendMode = Graphics.PdfBlendMode.Normal;
            gstate.EnablePlugin = null;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemoveBitmap(PdfRenderingGraphicsState gstate, Graphics.PdfTransparencyGroup group)
        {
            firstColor = ProcessDockingPane(Core.PdfRenderCommand.EndTransparencyGroup);
            firstColor.Flags = 0;

            firstColor.DisplayItem = group;
            // Alpha, blend mode and mask are read from gstate as it stands when the group ends.
            firstColor.CTM = new Graphics.PdfMatrix();
            firstColor.Alpha = gstate.FillAlpha;
            firstColor.BlendMode = gstate.BlendMode;
            firstColor.SoftMask = gstate.EnablePlugin;

            _renderer.BatchBuildMethod(firstColor, _settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisconnectCondition()
        {
            // A new node replaces the shared one here instead of going through ProcessDockingPane.
            // As a result, the StrokeContext created in the constructor is no longer reachable
            // through firstColor afterwards.
            firstColor = new Core.PdfRenderNode(Core.PdfRenderCommand.ParseComplete);

            _renderer.BatchBuildMethod(firstColor, _settings);
        }
    }
}
