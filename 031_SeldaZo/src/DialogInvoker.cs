/*
 * Turns each drawing callback of AspectCollection into a render command and hands it, together
 * with fixed renderer settings, to a tile renderer. Every override fills in the one shared node
 * held in messageEnabled: AttachBitmap sets its command, the method copies the relevant
 * graphics-state values onto it, and the node goes to the renderer's DeployOutline. Because the
 * same node is reused, any field a method does not set keeps what the previous command left there.
 * Stroke and fill commands also carry a device-space bounding box. The clip and transparency-group
 * commands change the caller's graphics state as a side effect.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;


namespace SeldaZo
{
    /// <summary>
    /// The renderer receives the same node object on every call, so it has to take what it needs
    /// before the next callback overwrites the node.
    /// </summary>
    internal class DialogInvoker : AspectCollection
    {
        /// <summary>
        /// Settings passed unchanged with every command.
        /// </summary>
        private PdfRendererSettings filterMap;
        /// <summary>
        /// Renderer that receives every command; also exposed through ListStream.
        /// </summary>
        private PdfTileRenderer uriHeader;

        internal DialogInvoker(PdfTileRenderer logPosition, PdfRendererSettings managerInitialized) 
        {
            uriHeader = logPosition;
            filterMap = managerInitialized;
            // The stroke context lives on the shared node and is cleared and refilled by each
            // stroke command rather than reallocated. ChangeVector replaces the node, so this
            // instance is no longer on it afterwards.
            messageEnabled.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer ListStream
        {
            get { return uriHeader; }
        }

        /// <summary>
        /// Only Command changes. The same instance is returned, and every caller stores it back
        /// into messageEnabled.
        /// </summary>
        internal virtual PdfRenderNode AttachBitmap(PdfRenderCommand logPosition)
        {
            messageEnabled.Command = logPosition;
            return messageEnabled;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CleanBuilder(PdfRenderingGraphicsState logPosition)
        {
            // Save and restore record the stroke colour space, colour, alpha and pattern, not the
            // fill ones, along with CTM, blend mode and soft mask.
            messageEnabled = AttachBitmap(PdfRenderCommand.SaveGraphicsState);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition.DisposeResource;
            messageEnabled.CTM.UpdateFrom(logPosition.CTM);
            messageEnabled.ColorSpace = logPosition.StrokeColorSpace;
            messageEnabled.Color = logPosition.StrokeColor;
            messageEnabled.Alpha = logPosition.StrokeAlpha;
            messageEnabled.Pattern = logPosition.StrokePattern;
            messageEnabled.BlendMode = logPosition.BlendMode;
            messageEnabled.SoftMask = logPosition.SavePlugin;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildResource(PdfRenderingGraphicsState logPosition)
        {
            // Mirrors CleanBuilder with the restore command; the values come from the state passed
            // in at restore time.
            messageEnabled = AttachBitmap(PdfRenderCommand.RestoreGraphicsState);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition.DisposeResource;
            messageEnabled.CTM.UpdateFrom(logPosition.CTM);
            messageEnabled.ColorSpace = logPosition.StrokeColorSpace;
            messageEnabled.Color = logPosition.StrokeColor;
            messageEnabled.Alpha = logPosition.StrokeAlpha;
            messageEnabled.Pattern = logPosition.StrokePattern;
            messageEnabled.BlendMode = logPosition.BlendMode;
            messageEnabled.SoftMask = logPosition.SavePlugin;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindPage(PdfRenderingGraphicsState logPosition)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.SetBlendMode);
            messageEnabled.Flags = 0;
            // Only CTM and blend mode are refreshed, so colour, alpha and bounds stay as the
            // previous command left them.
            messageEnabled.CTM.UpdateFrom(logPosition.CTM);
            messageEnabled.BlendMode = logPosition.BlendMode;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckEditor(ExtensibleGraphicPath logPosition, PdfRenderingGraphicsState managerInitialized, bool pathHeader)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.StrokePath);
            messageEnabled.Flags = 0;

            // Fills the node's LLX, LLY, URX and URY through refs in user space; the next steps
            // widen and transform that box.
            logPosition.PublishComponent(ref messageEnabled.LLX, ref messageEnabled.LLY, ref messageEnabled.URX, ref messageEnabled.URY);

            // account for line width
            double deltaX = managerInitialized.LineWidth / 2;
            messageEnabled.LLX -= deltaX; messageEnabled.LLY -= deltaX;
            messageEnabled.URX += deltaX; messageEnabled.URY += deltaX;

            // transform to device space
            double device_llx; double device_lly;
            // Only the two stored corners are transformed and then ordered with Min and Max. Under
            // a CTM that flips y, the transformed lower corner gets the larger y, and Min/Max put
            // the corners back as LL and UR.
            managerInitialized.CTM.TransformPoint(messageEnabled.LLX, messageEnabled.LLY, out device_llx, out device_lly);
            double device_urx; double device_ury;
            managerInitialized.CTM.TransformPoint(messageEnabled.URX, messageEnabled.URY, out device_urx, out device_ury);
            messageEnabled.LLX = System.Math.Min(device_llx, device_urx); messageEnabled.LLY = System.Math.Min(device_lly, device_ury);
            messageEnabled.URX = System.Math.Max(device_llx, device_urx); messageEnabled.URY = System.Math.Max(device_lly, device_ury);

            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            // Bit 0 is set only when pathHeader is true; otherwise Flags stays 0.
            if (pathHeader)
                messageEnabled.Flags = 1 << 0; // PDF_FLAG_STROKE

            messageEnabled.ColorSpace = managerInitialized.StrokeColorSpace;
            messageEnabled.Color = managerInitialized.StrokeColor;
            messageEnabled.Alpha = managerInitialized.StrokeAlpha;
            messageEnabled.Pattern = managerInitialized.StrokePattern;

            // Beg, Seg and the counters below are reset because the same StrokeContext still holds
            // the previous stroke's values.
            System.Array.Clear(messageEnabled.StrokeCtx.Beg, 0, messageEnabled.StrokeCtx.Beg.Length);
            System.Array.Clear(messageEnabled.StrokeCtx.Seg, 0, messageEnabled.StrokeCtx.Seg.Length);
            messageEnabled.StrokeCtx.LineJoin = managerInitialized.LineJoin;
            messageEnabled.StrokeCtx.LineCap = managerInitialized.LineCap;
            messageEnabled.StrokeCtx.LineWidth = managerInitialized.LineWidth;
            messageEnabled.StrokeCtx.MiterLimit = managerInitialized.MiterLimit;
            messageEnabled.StrokeCtx.Sn = 0;
            messageEnabled.StrokeCtx.Bn = 0;
            messageEnabled.StrokeCtx.IsDot = false;
            messageEnabled.StrokeCtx.DashPattern = managerInitialized.DashPattern;
            messageEnabled.StrokeCtx.DashPhase = managerInitialized.DashPhase;
            messageEnabled.StrokeCtx.Toggle = false;
            messageEnabled.StrokeCtx.Offset = 0;
            messageEnabled.StrokeCtx.Phase = 0;

            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;
            uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceNode(ExtensibleGraphicPath logPosition, PdfRenderingGraphicsState managerInitialized, Graphics.PdfFillMode pathHeader, bool firstWindow)
        {
            // Uses the same bounding box as UncheckEditor but without the line-width margin, and
            // takes the fill colour space, colour, alpha and pattern.
            messageEnabled = AttachBitmap(PdfRenderCommand.FillPath);
            messageEnabled.Flags = 0;

            logPosition.PublishComponent(ref messageEnabled.LLX, ref messageEnabled.LLY, ref messageEnabled.URX, ref messageEnabled.URY);

            // transform to device space
            double device_llx; double device_lly;
            managerInitialized.CTM.TransformPoint(messageEnabled.LLX, messageEnabled.LLY, out device_llx, out device_lly);
            double device_urx; double device_ury;
            managerInitialized.CTM.TransformPoint(messageEnabled.URX, messageEnabled.URY, out device_urx, out device_ury);
            messageEnabled.LLX = System.Math.Min(device_llx, device_urx); messageEnabled.LLY = System.Math.Min(device_lly, device_ury);
            messageEnabled.URX = System.Math.Max(device_llx, device_urx); messageEnabled.URY = System.Math.Max(device_lly, device_ury);

            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.ColorSpace = managerInitialized.FillColorSpace;
            messageEnabled.Color = managerInitialized.FillColor;
            messageEnabled.Alpha = managerInitialized.FillAlpha;
            messageEnabled.Pattern = managerInitialized.FillPattern;
            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;

            // Flags are rebuilt from zero: bit 0 when firstWindow is true and bit 1 for Alternate.
            // For example, Alternate with firstWindow gives 3.
            messageEnabled.Flags = 0;
            if (firstWindow)
                messageEnabled.Flags += 1 << 0; // PDF_FLAG_FILL

            if (pathHeader == Graphics.PdfFillMode.Alternate)
                messageEnabled.Flags += 1 << 1; // PDF_FLAG_EOFILL

            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceMenuItem(ExtensibleGraphicPath logPosition, PdfRenderingGraphicsState managerInitialized, Graphics.PdfFillMode pathHeader, bool firstWindow)
        {
            // Raises ClipDepth on the caller's state before emitting. No bounding box is computed,
            // so LLX through URY keep the previous command's values.
            managerInitialized.ClipDepth = managerInitialized.ClipDepth + 1;

            // Clip paths take the fill colour values but not the fill pattern.
            messageEnabled = AttachBitmap(PdfRenderCommand.ClipPath);
            messageEnabled.Flags = 0;

            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.ColorSpace = managerInitialized.FillColorSpace;
            messageEnabled.Color = managerInitialized.FillColor;
            messageEnabled.Alpha = managerInitialized.FillAlpha;
            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;

            messageEnabled.Flags = 0;
            if (pathHeader == Graphics.PdfFillMode.Alternate)
                messageEnabled.Flags += 1 << 1; // PDF_FLAG_EOFILL

            // With firstWindow, bit 0 is set and the low byte of ToggleDevice goes into bits
            // 24–31: ToggleDevice 0x1FF contributes 0xFF << 24.
            if (firstWindow)
            {
                messageEnabled.Flags += 1 << 0; // PDF_FLAG_FILL
                uint deviceInfoPair = (uint)(managerInitialized.ToggleDevice & 255);
                messageEnabled.Flags += (deviceInfoPair << 24);  // PDF_FLAG_BMASK
            }            

            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintDrive(ExtensibleGraphicPath logPosition, PdfRenderingGraphicsState managerInitialized)
        {
            // Also raises ClipDepth on the caller's state. Stroke settings are copied as in
            // UncheckEditor, but without a bounding box or pattern.
            managerInitialized.ClipDepth = managerInitialized.ClipDepth + 1;
            messageEnabled = AttachBitmap(PdfRenderCommand.ClipStrokePath);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.ColorSpace = managerInitialized.StrokeColorSpace;
            messageEnabled.Color = managerInitialized.StrokeColor;
            messageEnabled.Alpha = managerInitialized.StrokeAlpha;

            System.Array.Clear(messageEnabled.StrokeCtx.Beg, 0, messageEnabled.StrokeCtx.Beg.Length);
            System.Array.Clear(messageEnabled.StrokeCtx.Seg, 0, messageEnabled.StrokeCtx.Seg.Length);
            messageEnabled.StrokeCtx.LineJoin = managerInitialized.LineJoin;
            messageEnabled.StrokeCtx.LineCap = managerInitialized.LineCap;
            messageEnabled.StrokeCtx.LineWidth = managerInitialized.LineWidth;
            messageEnabled.StrokeCtx.MiterLimit = managerInitialized.MiterLimit;
            messageEnabled.StrokeCtx.Sn = 0;
            messageEnabled.StrokeCtx.Bn = 0;
            messageEnabled.StrokeCtx.IsDot = false;
            messageEnabled.StrokeCtx.DashPattern = managerInitialized.DashPattern;
            messageEnabled.StrokeCtx.DashPhase = managerInitialized.DashPhase;
            messageEnabled.StrokeCtx.Toggle = false;
            messageEnabled.StrokeCtx.Offset = 0;
            messageEnabled.StrokeCtx.Phase = 0;

            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;
            uriHeader.DeployOutline(messageEnabled, filterMap);

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewXmlFile(GraphicShading logPosition, PdfRenderingGraphicsState managerInitialized, bool pathHeader, bool firstWindow)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.FillShading);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            // Uses stroke alpha when firstWindow is true and fill alpha otherwise; bit 2 is set
            // only when pathHeader is true.
            messageEnabled.Alpha = (!firstWindow) ? managerInitialized.FillAlpha : managerInitialized.StrokeAlpha;
            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;
            if (pathHeader)
                messageEnabled.Flags += 1 << 2; // PDF_FLAG_CLIP
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewAspect(GraphicImage logPosition, PdfRenderingGraphicsState managerInitialized)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.FillImage);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.Alpha = managerInitialized.FillAlpha;
            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;
            // Bit 4 is set on every image command sent from here.
            messageEnabled.Flags |= 1 << 4;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindSymbol(GraphicImage logPosition, PdfRenderingGraphicsState managerInitialized)
        {
            // Image masks carry the fill colour space, colour and pattern, which plain images in
            // ViewAspect do not.
            messageEnabled = AttachBitmap(PdfRenderCommand.FillImageMask);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.ColorSpace = managerInitialized.FillColorSpace;
            messageEnabled.Color = managerInitialized.FillColor;
            messageEnabled.Alpha = managerInitialized.FillAlpha;
            messageEnabled.Pattern = managerInitialized.FillPattern;
            messageEnabled.BlendMode = managerInitialized.BlendMode;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DetachOutline(GraphicPattern logPosition, PdfRenderingGraphicsState managerInitialized)
        {
            // Only CTM and soft mask are refreshed from the state; colour and alpha keep earlier
            // values.
            messageEnabled = AttachBitmap(PdfRenderCommand.BeginPatternTile);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition;
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.SoftMask = managerInitialized.SavePlugin;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisablePackage(GraphicPattern logPosition)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.EndPatternTile);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition;
            // No state is passed, so the node gets a new PdfMatrix object instead of a copy, and
            // later UpdateFrom calls write into this new object.
            messageEnabled.CTM = new Graphics.PdfMatrix();
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolveSelection(ExtensibleGraphicPath logPosition, PdfRenderingGraphicsState managerInitialized, Graphics.PdfMatrix pathHeader, bool firstWindow)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.RenderPattern);
            // DisplayItem pairs the path with the stroke or the fill pattern chosen by
            // firstWindow, and bit 3 records which one: 8 for stroke, 0 for fill.
            messageEnabled.DisplayItem = new object[2] { logPosition, firstWindow ? managerInitialized.StrokePattern : managerInitialized.FillPattern };
            messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
            messageEnabled.Flags = (uint)(firstWindow ? (1 << 3) : (0 << 3));
            messageEnabled.Alpha = firstWindow ? managerInitialized.StrokeAlpha : managerInitialized.FillAlpha;
            messageEnabled.SoftMask = managerInitialized.SavePlugin;

            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckMethod(double[] logPosition, PdfRenderingGraphicsState managerInitialized)
        {
            // Without a soft mask, no command is sent and the shared node is left untouched.
            if (managerInitialized.SavePlugin != null)
            {
                messageEnabled = AttachBitmap(PdfRenderCommand.BeginSoftMask);
                messageEnabled.Flags = 0;
                // The mask and the double array travel together in DisplayItem, in that order.
                messageEnabled.DisplayItem = new object[] { managerInitialized.SavePlugin, logPosition };
                messageEnabled.SoftMask = managerInitialized.SavePlugin;
                messageEnabled.CTM.UpdateFrom(managerInitialized.CTM);
                this.uriHeader.DeployOutline(messageEnabled, filterMap);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ToggleToolbar(PdfRenderingGraphicsState logPosition)
        {
            // Same guard as UncheckMethod, so begin and end soft-mask commands come in pairs only
            // if SavePlugin is set at both calls.
            if (logPosition.SavePlugin != null)
            {
                // Here DisplayItem holds only the soft mask, without the double array.
                messageEnabled = AttachBitmap(PdfRenderCommand.EndSoftMask);
                messageEnabled.Flags = 0;
                messageEnabled.DisplayItem = logPosition.SavePlugin;
                messageEnabled.SoftMask = logPosition.SavePlugin;
                messageEnabled.CTM.UpdateFrom(logPosition.CTM);
                this.uriHeader.DeployOutline(messageEnabled, filterMap);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RebuildTeltanex(PdfRenderingGraphicsState logPosition)
        {
            // Unlike the begin and end calls, this command is sent even when SavePlugin is null.
            messageEnabled = AttachBitmap(PdfRenderCommand.SetSoftMask);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = logPosition.SavePlugin;
            messageEnabled.SoftMask = logPosition.SavePlugin;
            messageEnabled.CTM.UpdateFrom(logPosition.CTM);
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void HideAddin(double[] logPosition, double[] managerInitialized, PdfRenderingGraphicsState pathHeader, Graphics.PdfTransparencyGroup firstWindow)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.BeginTransparencyGroup);
            messageEnabled.Flags = 0;
            // Order in DisplayItem is the group, then managerInitialized, then logPosition.
            messageEnabled.DisplayItem = new object[] { firstWindow, managerInitialized, logPosition };
            messageEnabled.CTM.UpdateFrom(pathHeader.CTM);
            // The node records the current alpha, blend mode and soft mask before they are reset
            // below. The group keeps them, while its content is drawn with alpha 1, Normal
            // blending and no soft mask.
            messageEnabled.Alpha = pathHeader.FillAlpha;
            messageEnabled.BlendMode = pathHeader.BlendMode;
            messageEnabled.SoftMask = pathHeader.SavePlugin;
            // These writes go to the caller's graphics state itself, so they apply to every later
            // command drawn through that state.
            pathHeader.FillAlpha = 1;
            pathHeader.StrokeAlpha = 1;
            pathHeader.BlendMode = Graphics.PdfBlendMode.Normal;
            pathHeader.SavePlugin = null;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CheckPath(PdfRenderingGraphicsState logPosition, Graphics.PdfTransparencyGroup managerInitialized)
        {
            messageEnabled = AttachBitmap(PdfRenderCommand.EndTransparencyGroup);
            messageEnabled.Flags = 0;
            messageEnabled.DisplayItem = managerInitialized;
            // The node gets a new matrix, as at the end of a pattern tile; alpha, blend mode and
            // soft mask come from the state at the time the group ends.
            messageEnabled.CTM = new Graphics.PdfMatrix();
            messageEnabled.Alpha = logPosition.FillAlpha;
            messageEnabled.BlendMode = logPosition.BlendMode;
            messageEnabled.SoftMask = logPosition.SavePlugin;
            this.uriHeader.DeployOutline(messageEnabled, filterMap);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ChangeVector()
        {
            // A new node replaces the shared one, so nothing from earlier commands carries over,
            // including the stroke context set in the constructor. Any later command starts from
            // this node.
            messageEnabled = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            uriHeader.DeployOutline(messageEnabled, filterMap);
        }

    }
}
