/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects. lineInstance is the
 * head and variableCollection the tail. Each override builds one node tagged with a
 * PdfRenderCommand, copies the state values it needs, and appends the node by linking it after the
 * tail and then moving the tail to it. Node order is therefore call order. Most nodes get a new
 * PdfMatrix built from state.CTM rather than the state's own matrix. A few calls also change the
 * shared state: clip recording increments ClipDepth, and beginning a transparency group resets
 * alpha, blend mode and soft mask.
 */
using MivaFen.Rendering.Core;
using System.ComponentModel;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuItemTable : ActionOptions
    {
        internal MenuItemTable(PdfRenderNode firstNode)
        {
            // A null first node is replaced by a None placeholder, so the head is never null and
            // appends need no empty-list check. The tail starts at the head.
            lineInstance = (firstNode != null) ? firstNode : new PdfRenderNode(PdfRenderCommand.None);
            variableCollection = lineInstance;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveDialog(PdfRenderingGraphicsState state)
        {
            // save graphics state
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            // The save node records the stroke color space, color, alpha and pattern, not the fill
            // ones, together with CTM, blend mode and soft mask.
            renderNode.DisplayItem = state.SplitDatabase;
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            renderNode.ColorSpace = state.StrokeColorSpace;
            renderNode.Color = state.StrokeColor;
            renderNode.Alpha = state.StrokeAlpha;
            renderNode.Pattern = state.StrokePattern;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectImage(PdfRenderingGraphicsState state)
        {
            // restore graphics state
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            // Restore records the same fields as save, read from the state as it stands when this
            // call is made.
            renderNode.DisplayItem = state.SplitDatabase;
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            renderNode.ColorSpace = state.StrokeColorSpace;
            renderNode.Color = state.StrokeColor;
            renderNode.Alpha = state.StrokeAlpha;
            renderNode.Pattern = state.StrokePattern;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void TestToolbar(PdfRenderingGraphicsState state)
        {
            // set blend mode
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            // Only the CTM and the blend mode are set on this node.
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            renderNode.BlendMode = state.BlendMode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ShowForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool strokeFlag)
        {
            // Stroke nodes carry a device-space bounding box in LLX, LLY, URX and URY, computed
            // from the path bounds below.
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // get path bbox
            path.SelectImage(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);

            // inflate bbox to take line width into account
            double lineWidth = state.LineWidth / 2.0d;
            // Half the line width is added on every side so the box covers the stroke. For
            // example, bounds (10,10)-(20,20) with LineWidth 4 become (8,8)-(22,22).
            renderNode.LLX -= lineWidth;
            renderNode.LLY -= lineWidth;
            renderNode.URX += lineWidth;
            renderNode.URY += lineWidth;

            // apply CTM
            double x0;
            double y0;
            // Only the lower-left and upper-right corners are transformed.
            state.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out x0, out y0);

            double x1;
            double y1;
            state.CTM.TransformPoint(renderNode.URX, renderNode.URY, out x1, out y1);

            // Min and Max reorder the transformed corners so LL keeps the smaller values even when
            // the CTM flips an axis. With a y-scale of -1, LLY 0 and URY 10 map to 0 and -10, and
            // are stored as LLY -10 and URY 0.
            renderNode.LLX = System.Math.Min(x0, x1);
            renderNode.LLY = System.Math.Min(y0, y1);
            renderNode.URX = System.Math.Max(x0, x1);
            renderNode.URY = System.Math.Max(y0, y1);

            // DisplayItem holds whatever path.AddMemory returns; the path object itself is not
            // stored.
            renderNode.DisplayItem = path.AddMemory();

            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);

            // Flags gets 1 only when strokeFlag is true; otherwise this method does not touch
            // Flags.
            if (strokeFlag)
            {
                renderNode.Flags = 1;
            }

            renderNode.ColorSpace = state.StrokeColorSpace;
            renderNode.Color = state.StrokeColor;
            renderNode.Alpha = state.StrokeAlpha;
            renderNode.Pattern = state.StrokePattern;

            // The StrokeContext copies join, cap, width, miter limit and dash settings from the
            // state. Sn, Bn, Offset and Phase start at 0, and IsDot and Toggle start false.
            renderNode.StrokeCtx = new StrokeContext();
            renderNode.StrokeCtx.LineJoin = state.LineJoin;
            renderNode.StrokeCtx.LineCap = state.LineCap;
            renderNode.StrokeCtx.LineWidth = state.LineWidth;
            renderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            renderNode.StrokeCtx.Sn = 0;
            renderNode.StrokeCtx.Bn = 0;
            renderNode.StrokeCtx.IsDot = false;
            renderNode.StrokeCtx.DashPattern = state.DashPattern;
            renderNode.StrokeCtx.DashPhase = state.DashPhase;
            renderNode.StrokeCtx.Toggle = false;
            renderNode.StrokeCtx.Offset = 0;
            renderNode.StrokeCtx.Phase = 0;

            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OpenTeltanex(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool fillModeSet)
        {
            // Fill nodes get the same transformed bounding box as stroke nodes, but without
            // line-width inflation, and they use the fill-side color values.
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillPath);

            // get path bbox
            path.SelectImage(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);

            // apply CTM
            double x0;
            double y0;
            state.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out x0, out y0);

            double x1;
            double y1;
            state.CTM.TransformPoint(renderNode.URX, renderNode.URY, out x1, out y1);

            renderNode.LLX = System.Math.Min(x0, x1);
            renderNode.LLY = System.Math.Min(y0, y1);
            renderNode.URX = System.Math.Max(x0, x1);
            renderNode.URY = System.Math.Max(y0, y1);

            renderNode.DisplayItem = path.AddMemory();

            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);

            renderNode.ColorSpace = state.FillColorSpace;
            renderNode.Color = state.FillColor;
            renderNode.Alpha = state.FillAlpha;
            renderNode.Pattern = state.FillPattern;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;

            // Flags is zeroed before the bits are added. The result is 1 when fillModeSet is true,
            // 2 for Alternate, 3 for both and 0 for neither.
            renderNode.Flags = 0;

            // byte 1 current even/odd fill mode is set
            if (fillModeSet)
            {
                renderNode.Flags = renderNode.Flags + 1;
            }

            if (fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
            {
                renderNode.Flags = renderNode.Flags + 2;
            }

            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void GenerateSymbol(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool fillModeSet)
        {
            // ClipDepth on the shared state is raised before the node is built, so each recorded
            // clip adds one. No bounding box is computed for clip nodes.
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

            renderNode.DisplayItem = path.AddMemory();

            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);

            renderNode.ColorSpace = state.FillColorSpace;
            renderNode.Color = state.FillColor;
            renderNode.Alpha = state.FillAlpha;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;

            renderNode.Flags = 0;

            // byte 2 0: clip fill mode - nonzero, 1: evenodd
            if (fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
            {
                renderNode.Flags = renderNode.Flags + 2;
            }

            // byte 1 current even/odd fill mode is set
            if (fillModeSet)
            {
                renderNode.Flags = renderNode.Flags + 1;

                // byte 4 is graphics state pop index
                uint idValue = (uint)(state.ReduceBookmark & 0xFF);
                // Only the low 8 bits of ReduceBookmark are kept, shifted into bits 24–31 so they
                // stay clear of the mode bits. This happens only when fillModeSet is true. For
                // example, ReduceBookmark 0x1234 with Alternate and fillModeSet gives 0x34000003.
                renderNode.Flags = renderNode.Flags + (idValue << 24);
            }

            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemoveClient(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Stroke clips also raise ClipDepth. They record stroke color, alpha and a
            // StrokeContext, but no pattern and no bounding box.
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            renderNode.DisplayItem = path.AddMemory();

            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);

            renderNode.ColorSpace = state.StrokeColorSpace;
            renderNode.Color = state.StrokeColor;
            renderNode.Alpha = state.StrokeAlpha;

            renderNode.StrokeCtx = new StrokeContext();
            renderNode.StrokeCtx.LineJoin = state.LineJoin;
            renderNode.StrokeCtx.LineCap = state.LineCap;
            renderNode.StrokeCtx.LineWidth = state.LineWidth;
            renderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            renderNode.StrokeCtx.Sn = 0;
            renderNode.StrokeCtx.Bn = 0;
            renderNode.StrokeCtx.IsDot = false;
            renderNode.StrokeCtx.DashPattern = state.DashPattern;
            renderNode.StrokeCtx.DashPhase = state.DashPhase;
            renderNode.StrokeCtx.Toggle = false;
            renderNode.StrokeCtx.Offset = 0;
            renderNode.StrokeCtx.Phase = 0;

            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;

            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableActivator(GraphicShading shading, PdfRenderingGraphicsState state, bool shadingFlag, bool isStroke)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillShading);

            renderNode.DisplayItem = shading;

            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);

            // The shading node takes the stroke or the fill alpha, chosen by isStroke, and records
            // no color.
            renderNode.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;

            if (shadingFlag)
            {
                // shadingFlag adds 4 to Flags.
                renderNode.Flags = renderNode.Flags + 4;
            }

            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void NavigateDomain(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
            renderNode.DisplayItem = image;
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            renderNode.Alpha = state.FillAlpha;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;
            // Image nodes OR 16 into Flags and record the fill alpha, but no color or color space.
            renderNode.Flags = renderNode.Flags | 16;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void LoadStream(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // use ImageMask option
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            // Image masks record the fill color space, color and pattern, because a PDF image mask
            // is painted with the current fill paint.
            renderNode.DisplayItem = image;

            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);

            renderNode.ColorSpace = state.FillColorSpace;
            renderNode.Color = state.FillColor;
            renderNode.Alpha = state.FillAlpha;
            renderNode.Pattern = state.FillPattern;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;

            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FreeTreeNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            // The tile-start node records the pattern with the current CTM and soft mask.
            renderNode.DisplayItem = pattern;
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UnregisterBitmap(GraphicPattern pattern)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            renderNode.DisplayItem = pattern;
            // No state is passed here, so the end node gets a new PdfMatrix() instead of a copy of
            // a CTM.
            renderNode.CTM = new Graphics.PdfMatrix();
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SearchTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfMatrix matrix, bool isStroke)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: first the path's AddMemory result, then the
            // stroke or fill pattern chosen by isStroke. Flags is 8 for stroke and 0 for fill.
            renderNode.DisplayItem = new object[] { path.AddMemory(), isStroke ? state.StrokePattern : state.FillPattern };
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            renderNode.Flags = isStroke ? 8U : 0U;
            renderNode.StrokeCtx = new StrokeContext();
            // Only line width and miter limit are copied into this StrokeContext.
            renderNode.StrokeCtx.LineWidth = state.LineWidth;
            renderNode.StrokeCtx.MiterLimit = state.MiterLimit;
            renderNode.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveDisk(double[] bounds, PdfRenderingGraphicsState state)
        {
            // A node is appended only when the state has a soft mask; with none, this call records
            // nothing.
            if (state.CloneTreeNode != null)
            {
                PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem pairs the soft mask with the bounds array passed in.
                renderNode.DisplayItem = new object[] { state.CloneTreeNode, bounds };
                renderNode.SoftMask = state.CloneTreeNode;
                renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
                variableCollection.Next = renderNode;
                variableCollection = renderNode;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanNetwork(PdfRenderingGraphicsState state)
        {
            // Uses the same null check as SaveDisk, so no end node is recorded when the state has
            // no soft mask at the time of this call.
            if (state.CloneTreeNode != null)
            {
                PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                renderNode.DisplayItem = state.CloneTreeNode;
                renderNode.SoftMask = state.CloneTreeNode;
                renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
                variableCollection.Next = renderNode;
                variableCollection = renderNode;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterDisk(PdfRenderingGraphicsState state)
        {
            // Unlike SaveDisk and CleanNetwork, this appends a node even when CloneTreeNode is
            // null.
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            renderNode.DisplayItem = state.CloneTreeNode;
            renderNode.SoftMask = state.CloneTreeNode;
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableDatabase(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem is a three-element array ordered group, matrix, bounds.
            renderNode.DisplayItem = new object[] { group, matrix, bounds };
            renderNode.CTM = new Graphics.PdfMatrix(state.CTM);
            // The node captures the current alpha, blend mode and soft mask before the state is
            // reset below. Swapping these steps would record the reset values instead.
            renderNode.Alpha = state.FillAlpha;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
            // from group alpha is 1
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            // Everything recorded after this call sees Normal blending and no soft mask. Nothing
            // here restores the old values, so SortAddin records whatever the state holds when it
            // runs.
            state.BlendMode = Graphics.PdfBlendMode.Normal;
            state.CloneTreeNode = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortAddin(PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            renderNode.DisplayItem = group;
            // The end node uses a new PdfMatrix() and takes the state's alpha, blend mode and soft
            // mask as they stand at this call.
            renderNode.CTM = new Graphics.PdfMatrix();
            renderNode.Alpha = state.FillAlpha;
            renderNode.BlendMode = state.BlendMode;
            renderNode.SoftMask = state.CloneTreeNode;
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UpdateDockingPane()
        {
            // Appends a ParseComplete node after everything recorded so far.
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            variableCollection.Next = renderNode;
            variableCollection = renderNode;
        }
    }
}
