/*
 * Turns drawing callbacks from a graphics-state interpreter into PdfRenderNode records and passes
 * each one, with the renderer settings, to a PdfTileRenderer. Every override follows the same
 * pattern. CloneDirectory stamps a PdfRenderCommand onto the shared activeKeywords node, the
 * method copies the relevant parts of the graphics state into that node and encodes options in
 * Flags, and InsertMenuItem hands it on. Because the node is reused rather than recreated, any
 * field a method leaves unassigned keeps what the previous command put there. Paired commands such
 * as save/restore, pattern tile begin/end, soft mask begin/end and transparency group begin/end
 * are emitted only when the caller invokes both matching methods. SortConfig ends the stream with
 * ParseComplete.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Utility device to convert render commands to render nodes for the tile renderer
    /// </summary>
    internal class DeviceTable : DriveType
    {
        /// <summary>
        /// Passed unchanged alongside every node handed to the tile renderer.
        /// </summary>
        private PdfRendererSettings Context;
        /// <summary>
        /// Receives every node built by this class; also exposed through ConnectDeployment.
        /// </summary>
        private PdfTileRenderer OutputNodes;

        /// <summary>
        /// The body runs after the base constructor and writes to activeKeywords.StrokeCtx, so it
        /// depends on the base class having already created that node.
        /// </summary>
        internal DeviceTable(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.OutputNodes = renderer;
            this.Context = settings;
            // This StrokeContext is reused by every stroke and stroke-clip node until SortConfig
            // replaces activeKeywords with a new node.
            this.activeKeywords.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Gives callers the same tile renderer that receives the nodes built here.
        /// </summary>
        internal PdfTileRenderer ConnectDeployment
        {
            get => OutputNodes; 
        }

        /// <summary>
        /// Allocates nothing. It sets Command on the existing activeKeywords node and returns that
        /// same object, so each caller's assignment back to activeKeywords leaves the reference
        /// unchanged and earlier field values stay until overwritten. Being virtual, a derived
        /// class may return a different node.
        /// </summary>
        internal virtual PdfRenderNode CloneDirectory(PdfRenderCommand command)
        {
            this.activeKeywords.Command = command;
            return this.activeKeywords;
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CheckServer(PdfRenderingGraphicsState state)
        {
            // The save marker records the stroke-side color, alpha and pattern together with blend
            // mode and soft mask. Fill color fields are not assigned.
            activeKeywords = CloneDirectory(PdfRenderCommand.SaveGraphicsState);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = state.ClearCondition;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.ColorSpace = state.StrokeColorSpace;
            activeKeywords.Color = state.StrokeColor;
            activeKeywords.Alpha = state.StrokeAlpha;
            activeKeywords.Pattern = state.StrokePattern;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;
            OutputNodes.InsertMenuItem(activeKeywords, Context); 
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ListMemory(PdfRenderingGraphicsState state)
        {
            // Copies exactly the same fields as CheckServer from the state it is given, so save
            // and restore nodes carry matching data.
            activeKeywords = CloneDirectory(PdfRenderCommand.RestoreGraphicsState);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = state.ClearCondition;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.ColorSpace = state.StrokeColorSpace;
            activeKeywords.Color = state.StrokeColor;
            activeKeywords.Alpha = state.StrokeAlpha;
            activeKeywords.Pattern = state.StrokePattern;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject; 
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void GenerateTreeNode(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are refreshed here. Color, alpha, pattern and soft
            // mask keep whatever the node last held.
            activeKeywords = CloneDirectory(PdfRenderCommand.SetBlendMode);
            activeKeywords.Flags = 0;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.BlendMode = state.BlendMode; 
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void PrintDeployment(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
        {
            // stroke path
            activeKeywords = CloneDirectory(PdfRenderCommand.StrokePath);
            activeKeywords.Flags = 0;


            // define area
            path.ListMemory(ref activeKeywords.LLX, ref activeKeywords.LLY, ref activeKeywords.URX, ref activeKeywords.URY);

            // Each side is padded by half the line width before transforming, because a stroke
            // reaches that far past the path outline. For example, a path box (10,10)-(20,20) with
            // LineWidth 4 becomes (8,8)-(22,22). The padding is applied in user space, so a CTM
            // that scales by 3 turns the 2-unit pad into 6 device units.
            double lwd = state.LineWidth / 2;
            activeKeywords.LLX -= lwd;
            activeKeywords.LLY -= lwd;
            activeKeywords.URX += lwd;
            activeKeywords.URY += lwd;

            // convert coordinates to device
            double x2, y2;
            // All four corners are transformed, then ordered with Min and Max so that a
            // flipping CTM (negative scale) still yields LLX <= URX and LLY <= URY. Under rotation
            // or shear all four corners are included, so the box covers the whole
            // transformed shape.
            state.CTM.TransformPoint(activeKeywords.LLX, activeKeywords.LLY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(activeKeywords.URX, activeKeywords.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(activeKeywords.LLX, activeKeywords.URY, out x4, out y4);
            double x5, y5;
            state.CTM.TransformPoint(activeKeywords.URX, activeKeywords.LLY, out x5, out y5);
            activeKeywords.LLX = Math.Min(Math.Min(x2, x3), Math.Min(x4, x5));
            activeKeywords.LLY = Math.Min(Math.Min(y2, y3), Math.Min(y4, y5));
            activeKeywords.URX = Math.Max(Math.Max(x2, x3), Math.Max(x4, x5));
            activeKeywords.URY = Math.Max(Math.Max(y2, y3), Math.Max(y4, y5));

            activeKeywords.DisplayItem = path;
            activeKeywords.CTM.UpdateFrom(state.CTM);

            // For stroke nodes, setFlag maps to Flags value 1; no other flag bits are used here.
            if (setFlag)
            {
                activeKeywords.Flags = 1;
            }

            activeKeywords.ColorSpace = state.StrokeColorSpace;
            activeKeywords.Color = state.StrokeColor;
            activeKeywords.Alpha = state.StrokeAlpha;
            activeKeywords.Pattern = state.StrokePattern;

            // StrokeContext fields
            Array.Clear(activeKeywords.StrokeCtx.Beg, 0, activeKeywords.StrokeCtx.Beg.Length);
            // Together with the Beg clear above, this empties the scratch arrays of the reused
            // StrokeContext in place, keeping their lengths, so segment data from an earlier
            // stroke does not carry into this one.
            Array.Clear(activeKeywords.StrokeCtx.Seg, 0, activeKeywords.StrokeCtx.Seg.Length);
            activeKeywords.StrokeCtx.LineJoin = state.LineJoin;
            activeKeywords.StrokeCtx.LineCap = state.LineCap;
            activeKeywords.StrokeCtx.LineWidth = state.LineWidth;
            activeKeywords.StrokeCtx.MiterLimit = state.MiterLimit;

            // The Sn and Bn counters restart at zero to match the emptied arrays.
            activeKeywords.StrokeCtx.Sn = 0;
            activeKeywords.StrokeCtx.Bn = 0;
            activeKeywords.StrokeCtx.IsDot = false;

            // Dash pattern and phase come from the state, while the running dash position (Toggle,
            // Offset, Phase) restarts so dashing begins anew for this path.
            activeKeywords.StrokeCtx.DashPattern = state.DashPattern;
            activeKeywords.StrokeCtx.DashPhase = state.DashPhase;
            activeKeywords.StrokeCtx.Toggle = false;
            activeKeywords.StrokeCtx.Offset = 0;
            activeKeywords.StrokeCtx.Phase = 0.0;

            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;
            OutputNodes.InsertMenuItem(activeKeywords, Context); 
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
        {
            // fill path
            activeKeywords = CloneDirectory(PdfRenderCommand.FillPath);
            activeKeywords.Flags = 0;

            // define area
            path.ListMemory(ref activeKeywords.LLX, ref activeKeywords.LLY, ref activeKeywords.URX, ref activeKeywords.URY);

            // convert coordinates to device
            double x2, y2;
            // Uses the same four-corner transform as PrintDeployment but without line-width
            // padding, since a fill does not reach past the path outline.
            state.CTM.TransformPoint(activeKeywords.LLX, activeKeywords.LLY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(activeKeywords.URX, activeKeywords.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(activeKeywords.LLX, activeKeywords.URY, out x4, out y4);
            double x5, y5;
            state.CTM.TransformPoint(activeKeywords.URX, activeKeywords.LLY, out x5, out y5);
            activeKeywords.LLX = Math.Min(Math.Min(x2, x3), Math.Min(x4, x5));
            activeKeywords.LLY = Math.Min(Math.Min(y2, y3), Math.Min(y4, y5));
            activeKeywords.URX = Math.Max(Math.Max(x2, x3), Math.Max(x4, x5));
            activeKeywords.URY = Math.Max(Math.Max(y2, y3), Math.Max(y4, y5));

            activeKeywords.DisplayItem = path;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.ColorSpace = state.FillColorSpace;
            activeKeywords.Color = state.FillColor;
            activeKeywords.Alpha = state.FillAlpha;
            activeKeywords.Pattern = state.FillPattern;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;

            // Flags is rebuilt as bits: 1 for setFlag and 2 for even-odd. For example, setFlag
            // with EvenOdd gives 3, while nonzero winding without setFlag gives 0.
            activeKeywords.Flags = 0;

            if (setFlag)
            {
                activeKeywords.Flags++;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                activeKeywords.Flags += 2;
            }

            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InsertMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool useStencil)
        {
            // ClipDepth is raised on the caller's state object before the node is built, so the
            // deeper count is visible to anyone holding that state.
            state.ClipDepth++;

            // clip path
            activeKeywords = CloneDirectory(PdfRenderCommand.ClipPath);
            // Clip nodes get no bounding box computed, so LLX through URY are whatever the shared
            // node last held.
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = path;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.ColorSpace = state.FillColorSpace;
            activeKeywords.Color = state.FillColor;
            activeKeywords.Alpha = state.FillAlpha;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;

            activeKeywords.Flags = 0;

            // Bit value 2 marks even-odd, the same meaning it has on fill nodes.
            if (fillMode == PdfFillMode.EvenOdd)
            {
                activeKeywords.Flags += 2;
            }

            if (useStencil)
            {
                activeKeywords.Flags++;
                // The low byte of PublishSolution goes into bits 24 to 31 of Flags, leaving bits 0
                // and 1 for the stencil and even-odd marks. For example, PublishSolution 0x1234
                // with EvenOdd and a stencil gives 2 + 1 + (0x34 << 24) = 0x34000003. Any bits
                // above the low byte are dropped by the mask.
                uint stencil_code = (uint)(state.PublishSolution & 255);
                activeKeywords.Flags += stencil_code << 24;
            }

            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceAspect(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Like InsertMenuItem, this raises ClipDepth first. This stroke-based clip carries the
            // full stroke parameters but sets no pattern and no flag bits.
            state.ClipDepth++;

            activeKeywords = CloneDirectory(PdfRenderCommand.ClipStrokePath);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = path;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.ColorSpace = state.StrokeColorSpace;
            activeKeywords.Color = state.StrokeColor;
            activeKeywords.Alpha = state.StrokeAlpha;

            // StrokeContext fields
            Array.Clear(activeKeywords.StrokeCtx.Beg, 0, activeKeywords.StrokeCtx.Beg.Length);
            // Resets the reused StrokeContext the same way PrintDeployment does, so this clip
            // starts with empty segment arrays, zeroed counters and a fresh dash position.
            Array.Clear(activeKeywords.StrokeCtx.Seg, 0, activeKeywords.StrokeCtx.Seg.Length);
            activeKeywords.StrokeCtx.LineJoin = state.LineJoin;
            activeKeywords.StrokeCtx.LineCap = state.LineCap;
            activeKeywords.StrokeCtx.LineWidth = state.LineWidth;
            activeKeywords.StrokeCtx.MiterLimit = state.MiterLimit;

            activeKeywords.StrokeCtx.Sn = 0;
            activeKeywords.StrokeCtx.Bn = 0;
            activeKeywords.StrokeCtx.IsDot = false;

            activeKeywords.StrokeCtx.DashPattern = state.DashPattern;
            activeKeywords.StrokeCtx.DashPhase = state.DashPhase;
            activeKeywords.StrokeCtx.Toggle = false;
            activeKeywords.StrokeCtx.Offset = 0;
            activeKeywords.StrokeCtx.Phase = 0.0;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;

            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterTemplate(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
        {
            activeKeywords = CloneDirectory(PdfRenderCommand.FillShading);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = shading;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            // Alpha follows useStroke, choosing either stroke or fill alpha. Color, color space
            // and pattern are not assigned for shading nodes.
            activeKeywords.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;

            if (setFlag)
            {
                // Value 4 marks setFlag on shading nodes, separate from the bits 1 and 2 used by
                // fill nodes.
                activeKeywords.Flags += 4;
            }

            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void IncreaseLine(GraphicImage image, PdfRenderingGraphicsState state)
        {
            activeKeywords = CloneDirectory(PdfRenderCommand.FillImage);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = image;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.Alpha = state.FillAlpha;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;
            // Image nodes are always marked with 0x10; since Flags was just zeroed, the result is
            // exactly 0x10.
            activeKeywords.Flags |= 0x10;
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SearchEditor(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // image mask
            activeKeywords = CloneDirectory(PdfRenderCommand.FillImageMask);
            // Unlike FillImage, mask nodes take fill color, color space and pattern, and set no
            // flag bits.
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = image;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.ColorSpace = state.FillColorSpace;
            activeKeywords.Color = state.FillColor;
            activeKeywords.Alpha = state.FillAlpha;
            activeKeywords.Pattern = state.FillPattern;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void QuoteRegistry(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Opens a pattern tile; only the matrix and soft mask are refreshed alongside the
            // pattern itself.
            activeKeywords = CloneDirectory(PdfRenderCommand.BeginPatternTile);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = pattern;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            activeKeywords.SoftMask = state.AddProject;
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterMenu(GraphicPattern pattern)
        {
            activeKeywords = CloneDirectory(PdfRenderCommand.EndPatternTile);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = pattern;
            // Replaces the node's matrix object instead of updating it, so later UpdateFrom calls
            // write into this new PdfMatrix rather than the previous one.
            activeKeywords.CTM = new PdfMatrix();
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UnregisterTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            activeKeywords = CloneDirectory(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array holding the path, then the stroke or fill pattern
            // chosen by useStroke.
            activeKeywords.DisplayItem = new object[] { path, useStroke ? state.StrokePattern : state.FillPattern };
            activeKeywords.CTM.UpdateFrom(state.CTM);
            // Value 8 marks a stroked pattern and 0 a filled one; alpha follows the same choice.
            activeKeywords.Flags = useStroke ? (uint)8 : 0;
            activeKeywords.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            activeKeywords.SoftMask = state.AddProject;
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveAssistant(double[] values, PdfRenderingGraphicsState state)
        {
            // Nothing is emitted when the state has no soft mask. When one exists, DisplayItem
            // pairs that mask with the values array.
            if (state.AddProject != null)
            {
                activeKeywords = CloneDirectory(PdfRenderCommand.BeginSoftMask);
                activeKeywords.Flags = 0;
                activeKeywords.DisplayItem = new object[] { state.AddProject, values };
                activeKeywords.SoftMask = state.AddProject;
                activeKeywords.CTM.UpdateFrom(state.CTM);
                OutputNodes.InsertMenuItem(activeKeywords, Context);
            }
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReducePackage(PdfRenderingGraphicsState state)
        {
            // Uses the same null check as SaveAssistant, so a begin node is matched by an end node
            // only when both calls see a non-null AddProject.
            if (state.AddProject != null)
            {
                activeKeywords = CloneDirectory(PdfRenderCommand.EndSoftMask);
                activeKeywords.Flags = 0;
                activeKeywords.DisplayItem = state.AddProject;
                activeKeywords.SoftMask = state.AddProject;
                activeKeywords.CTM.UpdateFrom(state.CTM);
                OutputNodes.InsertMenuItem(activeKeywords, Context);
            }
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CopyOptions(PdfRenderingGraphicsState state)
        {
            // Emitted unconditionally, so a SetSoftMask node may carry a null soft mask.
            activeKeywords = CloneDirectory(PdfRenderCommand.SetSoftMask);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = state.AddProject; 
            activeKeywords.SoftMask = state.AddProject;
            activeKeywords.CTM.UpdateFrom(state.CTM);
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SplitAction(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // DisplayItem holds the group, then secondValues, then firstValues, in that order.
            activeKeywords = CloneDirectory(PdfRenderCommand.BeginTransparencyGroup);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = new object[] { group, secondValues, firstValues };
            activeKeywords.CTM.UpdateFrom(state.CTM);
            // The group's alpha, blend mode and soft mask are captured from the state here, before
            // the reset below clears them.
            activeKeywords.Alpha = state.FillAlpha;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;
            // reset blend flags
            state.FillAlpha = 1;
            // Once the node holds those values, the state is set to alpha 1, Normal blend and no
            // soft mask. Commands emitted after this read neutral values from the state. The order
            // matters because nulling AddProject first would lose the soft mask reference.
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.AddProject = null;
            // The insert happens after the reset, but the node's Alpha, BlendMode and SoftMask
            // already hold the pre-reset values.
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolvePartition(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            activeKeywords = CloneDirectory(PdfRenderCommand.EndTransparencyGroup);
            activeKeywords.Flags = 0;
            activeKeywords.DisplayItem = group;
            // Replaces the matrix object, as RegisterMenu does. Alpha, blend mode and soft mask
            // are read from the state passed to this call, not from the values captured at the
            // group start.
            activeKeywords.CTM = new PdfMatrix();
            activeKeywords.Alpha = state.FillAlpha;
            activeKeywords.BlendMode = state.BlendMode;
            activeKeywords.SoftMask = state.AddProject;
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }

        /// <inheritdoc/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortConfig()
        {
            // Allocates a fresh node for ParseComplete and stores it in activeKeywords. Later
            // CloneDirectory calls therefore reuse this node instead of the one given a
            // StrokeContext in the constructor.
            activeKeywords = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            OutputNodes.InsertMenuItem(activeKeywords, Context);
        }
    }
}
