/*
 * Turns a stream of PDF drawing calls into render nodes and passes each one to a tile renderer.
 * PdfRenderingDevice defines every drawing callback as an empty virtual method and owns the
 * current and root nodes. PdfTileRenderingDevice overrides most of these callbacks. Each override
 * takes the shared current node from GetNode, writes the command's fields into it, and then calls
 * the tile renderer's DeleteNode with the settings given at construction. One node object is
 * reused for all commands except ParseComplete, so every override must set the fields it needs
 * before that call.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Records each drawing callback onto one reused PdfRenderNode and hands it to the tile
    /// renderer. For strokes and fills it also computes a device-space bounding box.
    /// </summary>
    internal class PdfTileRenderingDevice : PdfRenderingDevice
    {

        /// <summary>
        /// Passed unchanged with every node to tileRenderer.DeleteNode; this class never reads it.
        /// </summary>
        MivaFen.Rendering.PdfRendererSettings settings;
        MivaFen.Rendering.PdfTileRenderer tileRenderer;

        /// <summary>
        /// The base constructor has already created currentNode, which is also rootNode. The
        /// StrokeContext attached here supplies the Beg and Seg arrays that StrokePath and
        /// ClipStrokePath clear, so it must exist before any stroke command arrives.
        /// </summary>
        internal PdfTileRenderingDevice(MivaFen.Rendering.PdfTileRenderer tileRenderer, MivaFen.Rendering.PdfRendererSettings settings)
        {
            this.tileRenderer = tileRenderer;
            this.settings = settings;

            this.currentNode.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer TileRenderer
        {
            get { return this.tileRenderer; }
        }

        /// <summary>
        /// Returns the same currentNode object every time and changes only its Command. Every other
        /// field keeps whatever the previous command left there, so each override first resets
        /// Flags and then overwrites the fields its command uses.
        /// </summary>
        internal virtual PdfRenderNode GetNode(PdfRenderCommand command)
        {
            currentNode.Command = command;

            return currentNode;
        }

        /// <summary>
        /// Copies the stroke-side colour space, colour, alpha and pattern from the state, not the
        /// fill-side values. It also copies the SplitSymbol, CTM, blend mode and soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.SaveGraphicsState);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = state.SplitSymbol;
            currentNode.CTM.UpdateFrom(state.CTM);
            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;
            currentNode.Alpha = state.StrokeAlpha;
            currentNode.Pattern = state.StrokePattern;
            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;

            // The node is handed over only after all of its fields are written; the next command
            // rewrites the same object.
            tileRenderer.DeleteNode(currentNode, settings);
        }

        /// <summary>
        /// Fills exactly the same fields as SaveGraphicsState from the state passed in; only the
        /// command differs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.RestoreGraphicsState);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = state.SplitSymbol;
            currentNode.CTM.UpdateFrom(state.CTM);
            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;
            currentNode.Alpha = state.StrokeAlpha;
            currentNode.Pattern = state.StrokePattern;
            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;

            tileRenderer.DeleteNode(currentNode, settings);
        }

        /// <summary>
        /// Writes only the CTM and blend mode. Colour, alpha, pattern and soft mask on the shared
        /// node still hold the previous command's values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.SetBlendMode);

            currentNode.Flags = 0u;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.BlendMode = state.BlendMode;

            tileRenderer.DeleteNode(currentNode, settings);
        }

        /// <summary>
        /// Computes the path's device-space box, widened for the line width, and copies every
        /// stroke parameter into the node's StrokeContext. Bit 1 of Flags marks anti-aliasing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool antiAlias)
        {
            currentNode = GetNode(PdfRenderCommand.StrokePath);

            currentNode.Flags = 0u;

            // DisposeMethod writes four values into the node's LLX, LLY, URX and URY through ref
            // arguments; these are in the path's own coordinates before the CTM is applied.
            path.DisposeMethod(ref currentNode.LLX, ref currentNode.LLY, ref currentNode.URX, ref currentNode.URY);

            // Half the line width is added on every side because the stroke reaches that far past
            // the path. For example, width 4 turns a box (10,10)-(20,20) into (8,8)-(22,22).
            double BoundExtend = state.LineWidth / 2.0f;

            currentNode.LLX -= BoundExtend;
            currentNode.LLY -= BoundExtend;
            currentNode.URX += BoundExtend;
            currentNode.URY += BoundExtend;

            double bllx, blly;
            // All four corners are transformed.
            state.CTM.TransformPoint(currentNode.LLX, currentNode.LLY, out bllx, out blly);
            double burx, bury;
            state.CTM.TransformPoint(currentNode.URX, currentNode.URY, out burx, out bury);
            double bulx, buly, blrx, blry;
            state.CTM.TransformPoint(currentNode.LLX, currentNode.URY, out bulx, out buly);
            state.CTM.TransformPoint(currentNode.URX, currentNode.LLY, out blrx, out blry);

            // Transforming only two corners is not enough once the CTM rotates or mirrors. For
            // example, with x mirrored (x becomes -x), the corners 8 and 22 become -8 and -22, so
            // the new minimum X comes from the old URX corner. Taking min and max over all four
            // corners handles every case.
            currentNode.LLX = Math.Min(Math.Min(bllx, burx), Math.Min(bulx, blrx));
            currentNode.LLY = Math.Min(Math.Min(blly, bury), Math.Min(buly, blry));

            currentNode.URX = Math.Max(Math.Max(bllx, burx), Math.Max(bulx, blrx));
            currentNode.URY = Math.Max(Math.Max(blly, bury), Math.Max(buly, blry));

            currentNode.DisplayItem = path;
            currentNode.CTM.UpdateFrom(state.CTM);


            // Flags was reset to 0 above, so after this line it is exactly 1 with anti-aliasing
            // and 0 without.
            if (antiAlias == true)
                currentNode.Flags = 1u;

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;
            currentNode.Alpha = state.StrokeAlpha;
            currentNode.Pattern = state.StrokePattern;

            // The Beg and Seg arrays belong to the reused node and may still hold the previous
            // stroke's entries. Clearing them keeps that data out of this command.
            Array.Clear(currentNode.StrokeCtx.Beg, 0, currentNode.StrokeCtx.Beg.Length);
            Array.Clear(currentNode.StrokeCtx.Seg, 0, currentNode.StrokeCtx.Seg.Length);

            currentNode.StrokeCtx.LineJoin = state.LineJoin;
            currentNode.StrokeCtx.LineCap = state.LineCap;
            currentNode.StrokeCtx.LineWidth = state.LineWidth;
            currentNode.StrokeCtx.MiterLimit = state.MiterLimit;

            // Resets the counters and dash-walk fields to their start values. The dash pattern and
            // phase themselves come from the state.
            currentNode.StrokeCtx.Sn = 0;
            currentNode.StrokeCtx.Bn = 0;
            currentNode.StrokeCtx.IsDot = false;
            currentNode.StrokeCtx.DashPattern = state.DashPattern;
            currentNode.StrokeCtx.DashPhase = state.DashPhase;

            currentNode.StrokeCtx.Toggle = false;
            currentNode.StrokeCtx.Offset = 0;
            currentNode.StrokeCtx.Phase = 0.0f;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;

            this.tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// Builds the same transformed bounding box as StrokePath, minus the half-line-width
        /// widening. It records fill-side colour values, and its Flags bits combine anti-aliasing
        /// (1) and even-odd filling (2).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool antiAlias)
        {
            this.currentNode = GetNode(PdfRenderCommand.FillPath);

            this.currentNode.Flags = 0u;

            path.DisposeMethod(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

            double bllx, blly;
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out bllx, out blly);
            double burx, bury;
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out burx, out bury);
            double bulx, buly, blrx, blry;
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out bulx, out buly);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out blrx, out blry);

            this.currentNode.LLX = Math.Min(Math.Min(bllx, burx), Math.Min(bulx, blrx));
            this.currentNode.LLY = Math.Min(Math.Min(blly, bury), Math.Min(buly, blry));

            this.currentNode.URX = Math.Max(Math.Max(bllx, burx), Math.Max(bulx, blrx));
            this.currentNode.URY = Math.Max(Math.Max(blly, bury), Math.Max(buly, blry));

            this.currentNode.DisplayItem = path;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;
            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.Pattern = state.FillPattern;
            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.DisconnectToolbar;

            this.currentNode.Flags = 0u;

            // The two bits add independently. Anti-aliased Alternate filling gives 1 + 2 = 3, and
            // non-anti-aliased Nonzero filling stays 0.
            if (antiAlias == true)
                this.currentNode.Flags += 1u;

            if (fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
                // eofill
                this.currentNode.Flags += 2u;

            this.tileRenderer.DeleteNode(this.currentNode, this.settings);
        }

        /// <summary>
        /// Raises ClipDepth on the caller's state before anything is recorded, so the depth grows
        /// even though the node carries no bounding box. Pattern is not written and keeps its
        /// previous value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool antiAlias)
        {
            state.ClipDepth = state.ClipDepth + 1;

            this.currentNode = GetNode(PdfRenderCommand.ClipPath);

            this.currentNode.Flags = 0u;

            this.currentNode.DisplayItem = path;
            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;
            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.DisconnectToolbar;

            this.currentNode.Flags = 0u;

            if (fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
                this.currentNode.Flags += 2u;

            // The clear-control byte goes into the node only when anti-aliasing is on.
            if (antiAlias == true)
            {
                this.currentNode.Flags += 1u;

                // Only the low 8 bits of ClearControl are kept, and they are placed in Flags bits
                // 24 to 31. For example, ClearControl 0x1A3 becomes 0xA3, shifted to 0xA3000000.
                // With Alternate mode added, Flags ends as 0xA3000003.
                uint clear = (uint)(state.ClearControl & 255);
                this.currentNode.Flags += clear << 24;
            }

            this.tileRenderer.DeleteNode(this.currentNode, this.settings);
        }

        /// <summary>
        /// Like ClipPath, it raises ClipDepth first, but it records stroke-side colour values and a
        /// freshly reset StrokeContext. Flags stays 0 and no bounding box is computed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth = state.ClipDepth + 1;

            currentNode = GetNode(PdfRenderCommand.ClipStrokePath);

            currentNode.Flags = 0u;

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
            currentNode.StrokeCtx.Phase = 0.0f;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;


            tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// Picks fill alpha or stroke alpha according to isStroke. Flags gets bit 4 when
        /// shadingFlag is set, and colour fields are left untouched.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool shadingFlag, bool isStroke)
        {
            this.currentNode = GetNode(PdfRenderCommand.FillShading);

            this.currentNode.Flags = 0u;

            this.currentNode.DisplayItem = shading;
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.Alpha = (isStroke == false) ? state.FillAlpha : state.StrokeAlpha;
            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.DisconnectToolbar;

            if (shadingFlag == true)
                this.currentNode.Flags += 4u;

            this.tileRenderer.DeleteNode(this.currentNode, this.settings);
        }

        /// <summary>
        /// Records the image, CTM, fill alpha, blend mode and soft mask, and marks the node with
        /// Flags bit 16.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.FillImage);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = image;
            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.Alpha = state.FillAlpha;
            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;

            currentNode.Flags = currentNode.Flags | 16u;

            tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// Unlike FillImage, this records the fill colour space, colour, alpha and pattern along
        /// with the image, and it sets no Flags bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.FillImageMask);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = image;
            currentNode.CTM.UpdateFrom(state.CTM);
            currentNode.ColorSpace = state.FillColorSpace;
            currentNode.Color = state.FillColor;
            currentNode.Alpha = state.FillAlpha;
            currentNode.Pattern = state.FillPattern;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;

            tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// Records only the pattern, the CTM and the soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.BeginPatternTile);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = pattern;
            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.SoftMask = state.DisconnectToolbar;

            tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// No state is passed in, so the CTM is replaced with a new PdfMatrix instead of being
        /// copied. Later UpdateFrom calls write into that new matrix object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndPatternTile(GraphicPattern pattern)
        {
            currentNode = GetNode(PdfRenderCommand.EndPatternTile);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = pattern;

            currentNode.CTM = new PdfMatrix();

            tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// DisplayItem is a two-element array holding the path and then either the fill or the
        /// stroke pattern. Flags is set directly to 8 for stroking and 0 for filling, which
        /// replaces any earlier bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            this.currentNode = GetNode(PdfRenderCommand.RenderPattern);

            this.currentNode.DisplayItem = new object[] { path, (isStroke == false) ? state.FillPattern : state.StrokePattern };
            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.Flags = (uint)((isStroke == true) ? 8 : 0);

            this.currentNode.Alpha = (isStroke == true) ? state.StrokeAlpha : state.FillAlpha;
            this.currentNode.SoftMask = state.DisconnectToolbar;

            this.tileRenderer.DeleteNode(this.currentNode, this.settings);
        }

        /// <summary>
        /// Records nothing when the state has no DisconnectToolbar. Otherwise DisplayItem holds the
        /// mask followed by the backdrop array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] backdrop, PdfRenderingGraphicsState state)
        {
            if (state.DisconnectToolbar != null)
            {
                currentNode = GetNode(PdfRenderCommand.BeginSoftMask);

                currentNode.Flags = 0u;

                currentNode.DisplayItem = new object[] { state.DisconnectToolbar, backdrop };

                currentNode.SoftMask = state.DisconnectToolbar;
                currentNode.CTM.UpdateFrom(state.CTM);

                tileRenderer.DeleteNode(currentNode, this.settings);
            }
        }

        /// <summary>
        /// Uses the same null check as BeginSoftMask, so a state whose DisconnectToolbar is null
        /// records neither the begin node nor the end node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState state)
        {
            if (state.DisconnectToolbar != null)
            {
                currentNode = GetNode(PdfRenderCommand.EndSoftMask);

                currentNode.Flags = 0u;

                currentNode.DisplayItem = state.DisconnectToolbar;

                currentNode.SoftMask = state.DisconnectToolbar;
                currentNode.CTM.UpdateFrom(state.CTM);

                tileRenderer.DeleteNode(currentNode, settings);
            }
        }


        /// <summary>
        /// Has no null check, so a null DisconnectToolbar is recorded as both DisplayItem and
        /// SoftMask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState state)
        {
            currentNode = GetNode(PdfRenderCommand.SetSoftMask);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = state.DisconnectToolbar;

            currentNode.SoftMask = state.DisconnectToolbar;
            currentNode.CTM.UpdateFrom(state.CTM);

            tileRenderer.DeleteNode(currentNode, settings);
        }


        /// <summary>
        /// DisplayItem stores group, boundingBox, matrixValues, which is not the parameter order.
        /// Readers must index the array as 0 = group, 1 = box, 2 = matrix values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] matrixValues, double[] boundingBox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.currentNode = GetNode(PdfRenderCommand.BeginTransparencyGroup);

            this.currentNode.Flags = 0u;

            this.currentNode.DisplayItem = new object[] { group, boundingBox, matrixValues };

            this.currentNode.CTM.UpdateFrom(state.CTM);
            this.currentNode.Alpha = state.FillAlpha;
            this.currentNode.BlendMode = state.BlendMode;
            this.currentNode.SoftMask = state.DisconnectToolbar;

            // The group's alpha, blend mode and soft mask stay on this node. The caller's state is
            // then neutralised, so commands inside the group read alpha 1, Normal blending and no
            // DisconnectToolbar.
            state.FillAlpha = 1.0d;
            state.StrokeAlpha = 1.0d;
            state.BlendMode = PdfBlendMode.Normal;
            state.DisconnectToolbar = null;

            this.tileRenderer.DeleteNode(this.currentNode, this.settings);
        }

        /// <summary>
        /// The CTM is replaced by a new PdfMatrix. Alpha, blend mode and soft mask are read from
        /// the state as it stands when the group ends.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            currentNode = GetNode(PdfRenderCommand.EndTransparencyGroup);

            currentNode.Flags = 0u;

            currentNode.DisplayItem = group;

            currentNode.CTM = new PdfMatrix();
            currentNode.Alpha = state.FillAlpha;

            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.DisconnectToolbar;

            tileRenderer.DeleteNode(currentNode, this.settings);
        }

        /// <summary>
        /// Builds a new node instead of calling GetNode, so currentNode now refers to that new node
        /// and no longer to rootNode. The node carries only the ParseComplete command.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ParseComplete()
        {
            currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            tileRenderer.DeleteNode(currentNode, settings);
        }
    }

    /// <summary>
    /// Base device. It owns the current and root nodes and gives every drawing callback an empty
    /// default.
    /// </summary>
    internal class PdfRenderingDevice
    {
        /// <summary>
        /// The node that GetNode in the derived class hands out and rewrites for each command.
        /// </summary>
        protected PdfRenderNode currentNode;
        /// <summary>
        /// Set once in the constructor to the first node and never reassigned here.
        /// </summary>
        protected PdfRenderNode rootNode;

        /// <summary>
        /// The first node has command None and a new PdfMatrix as its CTM, which later UpdateFrom
        /// calls write into. It is stored as both currentNode and rootNode, so both fields refer to
        /// one object at the start.
        /// </summary>
        internal PdfRenderingDevice()
        {
            currentNode = new PdfRenderNode(PdfRenderCommand.None);
            currentNode.CTM = new MivaFen.Graphics.PdfMatrix();
            rootNode = currentNode;
        }
        /// <summary>
        /// The setter replaces the node that later commands reuse. It does not change rootNode.
        /// </summary>
        internal PdfRenderNode CurrentNode
        {
            get { return currentNode; }
            set { currentNode = value; }
        }

        internal PdfRenderNode RootNode
        {
            get { return rootNode; }
        }

        /// <summary>
        /// Each callback here does nothing, so a derived device records only the ones it overrides.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetBlendMode(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool antiAlias)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antiAlias)
        {
        }
        /// <summary>
        /// Not overridden in PdfTileRenderingDevice, so a combined fill-and-stroke call records no
        /// node there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antiAlias)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antiAlias)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
        }
        /// <summary>
        /// Not overridden in PdfTileRenderingDevice, and no override there lowers ClipDepth, so a
        /// reset call records nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResetClip()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool shadingFlag, bool isStroke)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPatternTile(GraphicPattern pattern)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] backdrop, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndSoftMask(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetSoftMask(PdfRenderingGraphicsState state)
        {
        }
        /// <summary>
        /// BeginMaskGroup and EndMaskGroup are not overridden in PdfTileRenderingDevice and stay
        /// no-ops there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginMaskGroup(double[] backdrop, PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndMaskGroup(PdfRenderingGraphicsState state)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] matrixValues, double[] boundingBox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
        }

        /// <summary>
        /// Empty in the base class. The tile device overrides it to send a final node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ParseComplete()
        {
        }

    }
}
