/*
 * Turns each graphics operation it is called for into a PdfRenderNode and passes it to the
 * PdfTileRenderer's FindComponent together with the stored PdfRendererSettings. The operations are
 * state save and restore, blend-mode change, stroke, fill, clip, shading, image, image mask,
 * pattern tiles, soft masks, transparency groups and end of parsing. Every override except
 * InsertComponent gets its node from GenerateSelection, which hands back the one inherited
 * userDataCollection node with only Command changed, and then writes just the fields that command
 * uses. Because the node is reused, any field a method does not write keeps the previous command's
 * value, and the next call overwrites what FindComponent was given.
 */
using System;
using System.Drawing;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class PluginSerializer
        : WindowManager
    {
        /// <summary>
        /// Sent unchanged as the second argument of every FindComponent call.
        /// </summary>
        private PdfRendererSettings previousNode;

        private PdfTileRenderer sessionPosition;

        internal PluginSerializer(PdfTileRenderer lastFont, PdfRendererSettings lastPath)
            : base()
        {
            // Stores the renderer that receives every node and the settings sent along with it;
            // neither is checked for null, so a null renderer would throw at the first emitted
            // node.
            this.sessionPosition = lastFont;
            this.previousNode = lastPath;
            // The stroke context is created once on the shared node; the stroke and stroke-clip
            // emitters clear and reset it per command instead of allocating a new one.
            this.userDataCollection.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer DeployLine
        {
            get { return this.sessionPosition; }
        }

        internal virtual PdfRenderNode GenerateSelection(PdfRenderCommand lastFont)
        {
            // Only Command is set, and all other fields still hold what the previous emitter
            // wrote, which is why each caller resets Flags and assigns the fields it needs. Being
            // virtual, an override could return a different node instead.
            this.userDataCollection.Command = lastFont;
            return this.userDataCollection;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ConnectMemory(PdfRenderingGraphicsState lastFont)
        {
            // A save-state node snapshots the stroke-side colour values (colour space, colour,
            // alpha, pattern), not the fill ones, plus blend mode, soft mask and the state's
            // DisableSelection value as DisplayItem. CTM is updated in place through UpdateFrom
            // rather than by assigning the state's matrix.
            this.userDataCollection = GenerateSelection(PdfRenderCommand.SaveGraphicsState);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont.DisableSelection;
            this.userDataCollection.CTM.UpdateFrom(lastFont.CTM);
            this.userDataCollection.ColorSpace = lastFont.StrokeColorSpace;
            this.userDataCollection.Color = lastFont.StrokeColor;
            this.userDataCollection.Alpha = lastFont.StrokeAlpha;
            this.userDataCollection.Pattern = lastFont.StrokePattern;
            this.userDataCollection.BlendMode = lastFont.BlendMode;
            this.userDataCollection.SoftMask = lastFont.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ChangePlugin(PdfRenderingGraphicsState lastFont)
        {
            // Fills the same fields as ConnectMemory under RestoreGraphicsState; keep the two
            // lists matching.
            this.userDataCollection = GenerateSelection(PdfRenderCommand.RestoreGraphicsState);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont.DisableSelection;
            this.userDataCollection.CTM.UpdateFrom(lastFont.CTM);
            this.userDataCollection.ColorSpace = lastFont.StrokeColorSpace;
            this.userDataCollection.Color = lastFont.StrokeColor;
            this.userDataCollection.Alpha = lastFont.StrokeAlpha;
            this.userDataCollection.Pattern = lastFont.StrokePattern;
            this.userDataCollection.BlendMode = lastFont.BlendMode;
            this.userDataCollection.SoftMask = lastFont.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EditDatabase(PdfRenderingGraphicsState lastFont)
        {
            // Only CTM and BlendMode are written; colour, pattern, soft mask and bounds carry over
            // from the previous node.
            this.userDataCollection = GenerateSelection(PdfRenderCommand.SetBlendMode);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.CTM.UpdateFrom(lastFont.CTM);
            this.userDataCollection.BlendMode = lastFont.BlendMode;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisposeSymbol(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, bool wrapperCount)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.StrokePath);
            this.userDataCollection.Flags = 0;
            // FindTemplate writes the bounds straight into the node's LLX to URY fields, which the
            // steps below then pad and transform.
            lastFont.FindTemplate(ref this.userDataCollection.LLX, ref this.userDataCollection.LLY, ref this.userDataCollection.URX, ref this.userDataCollection.URY);

            // Pads by half the line width on every side, since a stroke extends that far either
            // side of the path; a box (10,10)-(50,30) with LineWidth 4 becomes (8,8)-(52,32).
            // Padding happens before the transform, so a CTM scale of 2 makes the device-space pad
            // 4 instead of 2.
            double width = lastPath.LineWidth / 2;
            this.userDataCollection.LLX -= width;
            this.userDataCollection.LLY -= width;
            this.userDataCollection.URX += width;
            this.userDataCollection.URY += width;

            double vx, vy;
            // All four corners are transformed, then sorted with Min and Max. This gives correct
            // bounds under scaling, flipping, translation, rotation and shear.
            lastPath.CTM.TransformPoint(this.userDataCollection.LLX, this.userDataCollection.LLY, out vx, out vy);
            double ux, uy;
            lastPath.CTM.TransformPoint(this.userDataCollection.URX, this.userDataCollection.URY, out ux, out uy);
            double wx, wy, zx, zy;
            lastPath.CTM.TransformPoint(this.userDataCollection.LLX, this.userDataCollection.URY, out wx, out wy);
            lastPath.CTM.TransformPoint(this.userDataCollection.URX, this.userDataCollection.LLY, out zx, out zy);

            // Worked example: a y-flip CTM [1 0 0 -1 0 800] maps (8,8) to (8,792) and (52,32) to
            // (52,768). The box therefore becomes LL (8,768), UR (52,792).
            this.userDataCollection.LLX = Math.Min(Math.Min(vx, ux), Math.Min(wx, zx));
            this.userDataCollection.LLY = Math.Min(Math.Min(vy, uy), Math.Min(wy, zy));
            this.userDataCollection.URX = Math.Max(Math.Max(vx, ux), Math.Max(wx, zx));
            this.userDataCollection.URY = Math.Max(Math.Max(vy, uy), Math.Max(wy, zy));

            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            // Flags is 0 from above, so it ends as exactly 1 when wrapperCount is true and 0
            // otherwise.
            if (wrapperCount)
                this.userDataCollection.Flags = 1;
            this.userDataCollection.ColorSpace = lastPath.StrokeColorSpace;
            this.userDataCollection.Color = lastPath.StrokeColor;
            this.userDataCollection.Alpha = lastPath.StrokeAlpha;
            this.userDataCollection.Pattern = lastPath.StrokePattern;

            // The shared stroke context's Beg and Seg arrays are zeroed and its counters, toggle,
            // offset and phase are reset below, so nothing left by the previous stroke command
            // carries into this one.
            Array.Clear(this.userDataCollection.StrokeCtx.Beg, 0, this.userDataCollection.StrokeCtx.Beg.Length);
            Array.Clear(this.userDataCollection.StrokeCtx.Seg, 0, this.userDataCollection.StrokeCtx.Seg.Length);

            this.userDataCollection.StrokeCtx.LineJoin = lastPath.LineJoin;
            this.userDataCollection.StrokeCtx.LineCap = lastPath.LineCap;
            this.userDataCollection.StrokeCtx.LineWidth = lastPath.LineWidth;
            this.userDataCollection.StrokeCtx.MiterLimit = lastPath.MiterLimit;
            this.userDataCollection.StrokeCtx.Sn = 0;
            this.userDataCollection.StrokeCtx.Bn = 0;
            this.userDataCollection.StrokeCtx.IsDot = false;
            this.userDataCollection.StrokeCtx.DashPattern = lastPath.DashPattern;
            this.userDataCollection.StrokeCtx.DashPhase = lastPath.DashPhase;
            this.userDataCollection.StrokeCtx.Toggle = false;
            this.userDataCollection.StrokeCtx.Offset = 0;
            this.userDataCollection.StrokeCtx.Phase = 0;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateTemplate(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.FillPath);
            this.userDataCollection.Flags = 0;
            lastFont.FindTemplate(ref this.userDataCollection.LLX, ref this.userDataCollection.LLY, ref this.userDataCollection.URX, ref this.userDataCollection.URY);

            // The fill box is the path box transformed corner by corner exactly as in
            // DisposeSymbol, but without the half-line-width padding, since a fill has no stroke
            // width.
            double vx, vy;
            lastPath.CTM.TransformPoint(this.userDataCollection.LLX, this.userDataCollection.LLY, out vx, out vy);
            double ux, uy;
            lastPath.CTM.TransformPoint(this.userDataCollection.URX, this.userDataCollection.URY, out ux, out uy);
            double wx, wy, zx, zy;
            lastPath.CTM.TransformPoint(this.userDataCollection.LLX, this.userDataCollection.URY, out wx, out wy);
            lastPath.CTM.TransformPoint(this.userDataCollection.URX, this.userDataCollection.LLY, out zx, out zy);

            this.userDataCollection.LLX = Math.Min(Math.Min(vx, ux), Math.Min(wx, zx));
            this.userDataCollection.LLY = Math.Min(Math.Min(vy, uy), Math.Min(wy, zy));
            this.userDataCollection.URX = Math.Max(Math.Max(vx, ux), Math.Max(wx, zx));
            this.userDataCollection.URY = Math.Max(Math.Max(vy, uy), Math.Max(wy, zy));

            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            this.userDataCollection.ColorSpace = lastPath.FillColorSpace;
            this.userDataCollection.Color = lastPath.FillColor;
            this.userDataCollection.Alpha = lastPath.FillAlpha;
            this.userDataCollection.Pattern = lastPath.FillPattern;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            // Flags is rebuilt from zero: +1 when propStoreHeader is true and +2 for
            // NonzeroWinding. Both together give 3, and any other fill mode with propStoreHeader
            // false gives 0. StrokeCtx is not touched and keeps the last stroke's values.
            this.userDataCollection.Flags = 0;
            if (propStoreHeader)
                this.userDataCollection.Flags++;
            if (wrapperCount == PdfFillMode.NonzeroWinding)
                this.userDataCollection.Flags += 2;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindSolution(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfFillMode wrapperCount, bool propStoreHeader)
        {
            // ClipDepth on the caller's graphics state is raised before the node is built, so
            // every clip emitted here counts once on that state. No bounds are computed, so LLX to
            // URY keep the previous node's values.
            lastPath.ClipDepth++;
            this.userDataCollection = GenerateSelection(PdfRenderCommand.ClipPath);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            this.userDataCollection.ColorSpace = lastPath.FillColorSpace;
            this.userDataCollection.Color = lastPath.FillColor;
            this.userDataCollection.Alpha = lastPath.FillAlpha;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            // The winding rule adds 2, and propStoreHeader adds 1 and places the low byte of
            // QuoteDeployment in bits 24 to 31. For example, nonzero winding, propStoreHeader true
            // and QuoteDeployment 0x1A3 give 2 + 1 + (0xA3 << 24) = 0xA3000003. Without
            // propStoreHeader the top byte stays 0.
            this.userDataCollection.Flags = 0;
            if (wrapperCount == PdfFillMode.NonzeroWinding)
                this.userDataCollection.Flags += 2;
            if (propStoreHeader)
            {
                this.userDataCollection.Flags++;
                var idx = (uint)(lastPath.QuoteDeployment & 0xFF);
                this.userDataCollection.Flags += (idx << 24);
            }
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RemoveAssistant(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath)
        {
            // Like FindSolution this raises ClipDepth first, but it clips to the stroke outline.
            // It therefore takes stroke colours and resets the shared stroke context as
            // DisposeSymbol does, and sets no flags or bounds.
            lastPath.ClipDepth++;
            this.userDataCollection = GenerateSelection(PdfRenderCommand.ClipStrokePath);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            this.userDataCollection.ColorSpace = lastPath.StrokeColorSpace;
            this.userDataCollection.Color = lastPath.StrokeColor;
            this.userDataCollection.Alpha = lastPath.StrokeAlpha;

            Array.Clear(this.userDataCollection.StrokeCtx.Beg, 0, this.userDataCollection.StrokeCtx.Beg.Length);
            Array.Clear(this.userDataCollection.StrokeCtx.Seg, 0, this.userDataCollection.StrokeCtx.Seg.Length);

            this.userDataCollection.StrokeCtx.LineJoin = lastPath.LineJoin;
            this.userDataCollection.StrokeCtx.LineCap = lastPath.LineCap;
            this.userDataCollection.StrokeCtx.LineWidth = lastPath.LineWidth;
            this.userDataCollection.StrokeCtx.MiterLimit = lastPath.MiterLimit;
            this.userDataCollection.StrokeCtx.Sn = 0;
            this.userDataCollection.StrokeCtx.Bn = 0;
            this.userDataCollection.StrokeCtx.IsDot = false;
            this.userDataCollection.StrokeCtx.DashPattern = lastPath.DashPattern;
            this.userDataCollection.StrokeCtx.DashPhase = lastPath.DashPhase;
            this.userDataCollection.StrokeCtx.Toggle = false;
            this.userDataCollection.StrokeCtx.Offset = 0;
            this.userDataCollection.StrokeCtx.Phase = 0d;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterGroup(GraphicShading lastFont, PdfRenderingGraphicsState lastPath, bool wrapperCount, bool propStoreHeader)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.FillShading);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            // Alpha comes from the stroke side when propStoreHeader is true and from the fill side
            // otherwise, and Flags gets 4 when wrapperCount is true. Colour, colour space and
            // pattern are left from the previous node.
            this.userDataCollection.Alpha = propStoreHeader ? lastPath.StrokeAlpha : lastPath.FillAlpha;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            if (wrapperCount)
                this.userDataCollection.Flags += 4;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintToolbar(GraphicImage lastFont, PdfRenderingGraphicsState lastPath)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.FillImage);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            this.userDataCollection.Alpha = lastPath.FillAlpha;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            // OR onto the zeroed Flags, so an image node always carries exactly 16; no colour or
            // pattern is set, unlike the image-mask node below.
            this.userDataCollection.Flags |= 16;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortSolution(GraphicImage lastFont, PdfRenderingGraphicsState lastPath)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.FillImageMask);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            // An image mask is painted with the current fill, so fill colour space, colour, alpha
            // and pattern are all recorded.
            this.userDataCollection.ColorSpace = lastPath.FillColorSpace;
            this.userDataCollection.Color = lastPath.FillColor;
            this.userDataCollection.Alpha = lastPath.FillAlpha;
            this.userDataCollection.Pattern = lastPath.FillPattern;
            this.userDataCollection.BlendMode = lastPath.BlendMode;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachStream(GraphicPattern lastFont, PdfRenderingGraphicsState lastPath)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.BeginPatternTile);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            // Only CTM and soft mask are written for a tile start; the GraphicPattern itself
            // travels as DisplayItem.
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortControl(GraphicPattern lastFont)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.EndPatternTile);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont;
            // The node gets a new PdfMatrix object instead of an in-place update, and later
            // UpdateFrom calls write into that new object.
            this.userDataCollection.CTM = new PdfMatrix();
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListComponent(ExtensibleGraphicPath lastFont, PdfRenderingGraphicsState lastPath, PdfMatrix wrapperCount, bool propStoreHeader)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.RenderPattern);
            // DisplayItem pairs the path with the stroke pattern when propStoreHeader is true and
            // with the fill pattern otherwise. Flags becomes 8 or 0 under the same choice,
            // assigned directly rather than reset first.
            this.userDataCollection.DisplayItem = new object[] { lastFont, propStoreHeader ? lastPath.StrokePattern : lastPath.FillPattern };
            this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
            this.userDataCollection.Flags = propStoreHeader ? 8u : 0u;
            this.userDataCollection.Alpha = propStoreHeader ? lastPath.StrokeAlpha : lastPath.FillAlpha;
            this.userDataCollection.SoftMask = lastPath.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachSolution(double[] lastFont, PdfRenderingGraphicsState lastPath)
        {
            // Nothing is emitted without a soft mask. Since ReplaceStream checks the same
            // PrintAddin, begin and end nodes pair up only if that value is unchanged between the
            // two calls.
            if (lastPath.PrintAddin != null)
            {
                this.userDataCollection = GenerateSelection(PdfRenderCommand.BeginSoftMask);
                this.userDataCollection.Flags = 0;
                this.userDataCollection.DisplayItem = new object[] { lastPath.PrintAddin, lastFont };
                this.userDataCollection.SoftMask = lastPath.PrintAddin;
                this.userDataCollection.CTM.UpdateFrom(lastPath.CTM);
                this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReplaceStream(PdfRenderingGraphicsState lastFont)
        {
            if (lastFont.PrintAddin != null)
            {
                this.userDataCollection = GenerateSelection(PdfRenderCommand.EndSoftMask);
                this.userDataCollection.Flags = 0;
                this.userDataCollection.DisplayItem = lastFont.PrintAddin;
                this.userDataCollection.SoftMask = lastFont.PrintAddin;
                this.userDataCollection.CTM.UpdateFrom(lastFont.CTM);
                this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EnableTemplate(PdfRenderingGraphicsState lastFont)
        {
            // Unlike the begin and end calls, this emits a SetSoftMask node even when PrintAddin
            // is null, in which case both DisplayItem and SoftMask are null.
            this.userDataCollection = GenerateSelection(PdfRenderCommand.SetSoftMask);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastFont.PrintAddin;
            this.userDataCollection.SoftMask = lastFont.PrintAddin;
            this.userDataCollection.CTM.UpdateFrom(lastFont.CTM);
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisconnectPartition(double[] lastFont, double[] lastPath, PdfRenderingGraphicsState wrapperCount, PdfTransparencyGroup propStoreHeader)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.BeginTransparencyGroup);
            this.userDataCollection.Flags = 0;
            // DisplayItem lists the group first, then lastPath, then lastFont, the reverse of the
            // parameter order.
            this.userDataCollection.DisplayItem = new object[] { propStoreHeader, lastPath, lastFont };
            this.userDataCollection.CTM.UpdateFrom(wrapperCount.CTM);
            // The state's alpha, blend mode and soft mask are captured on the node first, then
            // reset on the caller's state to opaque, Normal and no mask, so content drawn inside
            // the group starts from those defaults. Reversing the two steps would record the
            // defaults instead.
            this.userDataCollection.Alpha = wrapperCount.FillAlpha;
            this.userDataCollection.BlendMode = wrapperCount.BlendMode;
            this.userDataCollection.SoftMask = wrapperCount.PrintAddin;
            wrapperCount.FillAlpha = 1.0;
            wrapperCount.StrokeAlpha = 1.0;
            wrapperCount.BlendMode = PdfBlendMode.Normal;
            wrapperCount.PrintAddin = null;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void LoadOptions(PdfRenderingGraphicsState lastFont, PdfTransparencyGroup lastPath)
        {
            this.userDataCollection = GenerateSelection(PdfRenderCommand.EndTransparencyGroup);
            this.userDataCollection.Flags = 0;
            this.userDataCollection.DisplayItem = lastPath;
            // Like EndPatternTile, this gives the node a new PdfMatrix; alpha, blend mode and soft
            // mask are read from whatever state the caller passes.
            this.userDataCollection.CTM = new PdfMatrix();
            this.userDataCollection.Alpha = lastFont.FillAlpha;
            this.userDataCollection.BlendMode = lastFont.BlendMode;
            this.userDataCollection.SoftMask = lastFont.PrintAddin;
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InsertComponent()
        {
            // Builds a fresh node rather than using GenerateSelection, so it has the constructor
            // defaults: Flags 0, bounds of plus or minus 999999 and other fields null or 0. It
            // also replaces userDataCollection, so later emitters reuse this node.
            this.userDataCollection = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.sessionPosition.FindComponent(this.userDataCollection, this.previousNode);
        }
    }
}
