/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. nextSyncObject holds the head and propStoreInitialized the tail. Each override builds a
 * node, copies the parts of the graphics state that the command needs into it, and links it at the
 * tail, so the list keeps the exact order of the calls. PrintActivity and ReplaceToolbar add a
 * node only when CopyDialog is set; every other override always adds one. A few overrides also
 * change the passed state: clips raise ClipDepth, and a group begin resets alpha, blend mode and
 * CopyDialog.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal class IconConverter : MemoryType
    {
        /// <summary>
        /// Initializes a new instance of the IconConverter class to record drawing commands.
        /// </summary>
        internal IconConverter(PdfRenderNode root)
        {
            // A null root becomes a node with PdfRenderCommand.None, so the list always has a head
            // and the appends below never dereference null.
            nextSyncObject = root ?? new PdfRenderNode(PdfRenderCommand.None);

            // The tail starts at the head and then advances with each append, while the head stays
            // in nextSyncObject.
            propStoreInitialized = nextSyncObject;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitAspect(PdfRenderingGraphicsState state)
        {
            // Save records only the stroke side of the state (stroke color space, color, alpha and
            // pattern), along with the CTM, blend mode and CopyDialog.
            PdfRenderNode saveState = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            saveState.DisplayItem = state.ChangeDialog;

            // A new PdfMatrix is built from state.CTM instead of storing the state's own instance,
            // so the node holds its own matrix object. Every override below does the same.
            saveState.CTM = new PdfMatrix(state.CTM);

            saveState.ColorSpace = state.StrokeColorSpace;

            saveState.Color = state.StrokeColor;

            saveState.Alpha = state.StrokeAlpha;

            saveState.Pattern = state.StrokePattern;

            saveState.BlendMode = state.BlendMode;

            saveState.SoftMask = state.CopyDialog;

            // The node is linked first and the tail advanced second; in the reverse order the new
            // node would be linked to itself and the old tail would lose its link. Every method
            // here ends with these same two steps.
            propStoreInitialized.Next = saveState;

            propStoreInitialized = saveState;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FreeFunction(PdfRenderingGraphicsState state)
        {
            // Restore records the same fields as save, read from the state as it is when restore
            // is called.
            PdfRenderNode freeState = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            freeState.DisplayItem = state.ChangeDialog;

            freeState.CTM = new PdfMatrix(state.CTM);

            freeState.ColorSpace = state.StrokeColorSpace;

            freeState.Color = state.StrokeColor;

            freeState.Alpha = state.StrokeAlpha;

            freeState.Pattern = state.StrokePattern;

            freeState.BlendMode = state.BlendMode;

            freeState.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = freeState;

            propStoreInitialized = freeState;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortBuilder(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are set on this node; color, alpha and soft mask are not
            // set here.
            PdfRenderNode setBlendMode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            setBlendMode.CTM = new PdfMatrix(state.CTM);

            setBlendMode.BlendMode = state.BlendMode;

            propStoreInitialized.Next = setBlendMode;

            propStoreInitialized = setBlendMode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void LoadDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isLastFigure)
        {
            PdfRenderNode strokeCommand = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // path.FreeFunction fills the node's LLX, LLY, URX and URY by reference before they
            // are adjusted below.
            path.FreeFunction(ref strokeCommand.LLX, ref strokeCommand.LLY, ref strokeCommand.URX, ref strokeCommand.URY);

            // The box grows by half the line width on every side so the stroke's outer edge stays
            // inside it; corners (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11).
            double lwd2 = state.LineWidth / 2;
            strokeCommand.LLX -= lwd2;
            strokeCommand.LLY -= lwd2;
            strokeCommand.URX += lwd2;
            strokeCommand.URY += lwd2;

            double lmx;
            double lmy;
            // Only these two corners are mapped through the CTM.
            state.CTM.TransformPoint(strokeCommand.LLX, strokeCommand.LLY, out lmx, out lmy);

            double rmx;
            double rmy;
            state.CTM.TransformPoint(strokeCommand.URX, strokeCommand.URY, out rmx, out rmy);

            // Min and max are needed because the transform can swap the corners. With a CTM that
            // negates x, (-1,-1) maps to (1,-1) and (11,11) to (-11,11), giving LLX -11, LLY -1,
            // URX 1 and URY 11.
            strokeCommand.LLX = Math.Min(lmx, rmx);
            strokeCommand.LLY = Math.Min(lmy, rmy);
            strokeCommand.URX = Math.Max(lmx, rmx);
            strokeCommand.URY = Math.Max(lmy, rmy);

            // The node stores what path.CloneContext returns, not the path instance passed in.
            strokeCommand.DisplayItem = path.CloneContext();

            strokeCommand.CTM = new PdfMatrix(state.CTM);

            if (isLastFigure)
            {
                strokeCommand.Flags = 1;
            }

            strokeCommand.ColorSpace = state.StrokeColorSpace;

            strokeCommand.Color = state.StrokeColor;

            strokeCommand.Alpha = state.StrokeAlpha;

            strokeCommand.Pattern = state.StrokePattern;

            // The stroke context takes join, cap, width, miter limit and dash settings from the
            // state, sets Sn, Bn, Offset and Phase to zero, and clears IsDot and Toggle, so every
            // stroke node starts with these fixed values.
            strokeCommand.StrokeCtx = new StrokeContext();

            strokeCommand.StrokeCtx.LineJoin = state.LineJoin;

            strokeCommand.StrokeCtx.LineCap = state.LineCap;

            strokeCommand.StrokeCtx.LineWidth = state.LineWidth;

            strokeCommand.StrokeCtx.MiterLimit = state.MiterLimit;

            strokeCommand.StrokeCtx.Sn = 0;

            strokeCommand.StrokeCtx.Bn = 0;

            strokeCommand.StrokeCtx.IsDot = false;

            strokeCommand.StrokeCtx.DashPattern = state.DashPattern;

            strokeCommand.StrokeCtx.DashPhase = state.DashPhase;

            strokeCommand.StrokeCtx.Toggle = false;

            strokeCommand.StrokeCtx.Offset = 0;

            strokeCommand.StrokeCtx.Phase = 0;

            strokeCommand.BlendMode = state.BlendMode;

            strokeCommand.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = strokeCommand;

            propStoreInitialized = strokeCommand;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitVector(
            ExtensibleGraphicPath path,
            PdfRenderingGraphicsState state,
            PdfFillMode fillMode,
            bool isLastFigure)
        {
            PdfRenderNode fillCommand = new PdfRenderNode(PdfRenderCommand.FillPath);

            path.FreeFunction(ref fillCommand.LLX, ref fillCommand.LLY, ref fillCommand.URX, ref fillCommand.URY);

            // Unlike the stroke box, the fill box is not widened; it is only mapped through the
            // CTM and reordered with min and max.
            double lmx;
            double lmy;
            state.CTM.TransformPoint(fillCommand.LLX, fillCommand.LLY, out lmx, out lmy);

            double rmx;
            double rmy;
            state.CTM.TransformPoint(fillCommand.URX, fillCommand.URY, out rmx, out rmy);

            fillCommand.LLX = Math.Min(lmx, rmx);
            fillCommand.LLY = Math.Min(lmy, rmy);
            fillCommand.URX = Math.Max(lmx, rmx);
            fillCommand.URY = Math.Max(lmy, rmy);

            fillCommand.DisplayItem = path.CloneContext();

            fillCommand.CTM = new PdfMatrix(state.CTM);

            // A fill uses the fill color space, color, alpha and pattern wherever a stroke uses
            // the stroke ones.
            fillCommand.ColorSpace = state.FillColorSpace;

            fillCommand.Color = state.FillColor;

            fillCommand.Alpha = state.FillAlpha;

            fillCommand.Pattern = state.FillPattern;

            fillCommand.BlendMode = state.BlendMode;

            fillCommand.SoftMask = state.CopyDialog;

            // Flags is rebuilt from 0 as a sum of bits, 1 for the last figure and 2 for NotZero. A
            // last NotZero figure gets 3; a figure that is not last with any other fill mode gets
            // 0.
            fillCommand.Flags = 0;

            if (isLastFigure)
            {
                fillCommand.Flags += 1;
            }

            if (fillMode == PdfFillMode.NotZero)
            {
                fillCommand.Flags += 2;
            }

            propStoreInitialized.Next = fillCommand;

            propStoreInitialized = fillCommand;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitToolbar(
            ExtensibleGraphicPath path,
            PdfRenderingGraphicsState state,
            PdfFillMode fillMode,
            bool isLastFigure)
        {
            // The clip raises ClipDepth on the caller's state before the node is recorded. In this
            // class the counter is only increased, here and in OrderPartition.
            state.ClipDepth++;

            // No bounding box is computed for clip nodes, unlike stroke and fill nodes.
            PdfRenderNode clipCommand = new PdfRenderNode(PdfRenderCommand.ClipPath);

            clipCommand.DisplayItem = path.CloneContext();

            clipCommand.CTM = new PdfMatrix(state.CTM);

            clipCommand.ColorSpace = state.FillColorSpace;

            clipCommand.Color = state.FillColor;

            clipCommand.Alpha = state.FillAlpha;

            clipCommand.BlendMode = state.BlendMode;

            clipCommand.SoftMask = state.CopyDialog;

            clipCommand.Flags = 0;

            if (fillMode == PdfFillMode.NotZero)
            {
                clipCommand.Flags += 2;
            }

            if (isLastFigure)
            {
                clipCommand.Flags += 1;
                // For the last figure, the low byte of RebuildPane goes into bits 24-31. A last
                // figure with NotZero and RebuildPane 0x1234 gives 1 + 2 + (0x34 << 24) =
                // 0x34000003.
                clipCommand.Flags += (uint)(state.RebuildPane & 0xFF) << 24;
            }

            propStoreInitialized.Next = clipCommand;

            propStoreInitialized = clipCommand;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OrderPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth++;

            // The stroke clip records stroke color and alpha and a stroke context built as in
            // LoadDrive, but no pattern, no box and no Flags.
            PdfRenderNode clipCommand = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            clipCommand.DisplayItem = path.CloneContext();

            clipCommand.CTM = new PdfMatrix(state.CTM);

            clipCommand.ColorSpace = state.StrokeColorSpace;

            clipCommand.Color = state.StrokeColor;

            clipCommand.Alpha = state.StrokeAlpha;

            clipCommand.StrokeCtx = new StrokeContext();

            clipCommand.StrokeCtx.LineJoin = state.LineJoin;

            clipCommand.StrokeCtx.LineCap = state.LineCap;

            clipCommand.StrokeCtx.LineWidth = state.LineWidth;

            clipCommand.StrokeCtx.MiterLimit = state.MiterLimit;

            clipCommand.StrokeCtx.Sn = 0;

            clipCommand.StrokeCtx.Bn = 0;

            clipCommand.StrokeCtx.IsDot = false;

            clipCommand.StrokeCtx.DashPattern = state.DashPattern;

            clipCommand.StrokeCtx.DashPhase = state.DashPhase;

            clipCommand.StrokeCtx.Toggle = false;

            clipCommand.StrokeCtx.Offset = 0;

            clipCommand.StrokeCtx.Phase = 0;

            clipCommand.BlendMode = state.BlendMode;

            clipCommand.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = clipCommand;

            propStoreInitialized = clipCommand;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisableIcon(
            GraphicShading shading,
            PdfRenderingGraphicsState state,
            bool isClipped,
            bool isStroke)
        {
            PdfRenderNode fillShading = new PdfRenderNode(PdfRenderCommand.FillShading);

            fillShading.DisplayItem = shading;

            fillShading.CTM = new PdfMatrix(state.CTM);

            // Alpha comes from the stroke or the fill side depending on isStroke; no color or
            // color space is recorded for a shading.
            fillShading.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;

            fillShading.BlendMode = state.BlendMode;

            fillShading.SoftMask = state.CopyDialog;

            // Bit 4 is added only for a clipped shading. Flags is not reset first, so the bit adds
            // to whatever value the node starts with.
            if (isClipped)
            {
                fillShading.Flags += 4;
            }

            propStoreInitialized.Next = fillShading;

            propStoreInitialized = fillShading;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UnregisterPane(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode fillImage = new PdfRenderNode(PdfRenderCommand.FillImage);

            fillImage.DisplayItem = image;

            fillImage.CTM = new PdfMatrix(state.CTM);

            fillImage.Alpha = state.FillAlpha;

            fillImage.BlendMode = state.BlendMode;

            fillImage.SoftMask = state.CopyDialog;

            // Image nodes set bit 16 with OR, which keeps any other bits of the starting value.
            fillImage.Flags |= 16;

            propStoreInitialized.Next = fillImage;

            propStoreInitialized = fillImage;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseTreeNode(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode fillImageMask = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            fillImageMask.DisplayItem = image;

            fillImageMask.CTM = new PdfMatrix(state.CTM);

            fillImageMask.ColorSpace = state.FillColorSpace;

            fillImageMask.Color = state.FillColor;

            fillImageMask.Alpha = state.FillAlpha;

            fillImageMask.Pattern = state.FillPattern;

            fillImageMask.BlendMode = state.BlendMode;

            fillImageMask.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = fillImageMask;

            propStoreInitialized = fillImageMask;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReduceActivity(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode beginTile = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            beginTile.DisplayItem = pattern;

            beginTile.CTM = new PdfMatrix(state.CTM);

            beginTile.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = beginTile;

            propStoreInitialized = beginTile;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AllocateDrive(GraphicPattern pattern)
        {
            PdfRenderNode endTile = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            endTile.DisplayItem = pattern;

            // End nodes get a PdfMatrix from the parameterless constructor instead of one built
            // from the state's CTM.
            endTile.CTM = new PdfMatrix();

            propStoreInitialized.Next = endTile;

            propStoreInitialized = endTile;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterAction(
            ExtensibleGraphicPath path,
            PdfRenderingGraphicsState state,
            PdfMatrix matrix,
            bool isStroke)
        {
            PdfRenderNode renderCommand = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array holding the path clone and the stroke or fill
            // pattern chosen by isStroke.
            renderCommand.DisplayItem = new object[] { path.CloneContext(), isStroke ? state.StrokePattern : state.FillPattern };

            renderCommand.CTM = new PdfMatrix(state.CTM);

            // Bit 8 marks a stroke pattern and a fill pattern gets 0. Only line width and miter
            // limit go into this stroke context.
            renderCommand.Flags = (uint)(isStroke ? 8 : 0);

            renderCommand.StrokeCtx = new StrokeContext();

            renderCommand.StrokeCtx.LineWidth = state.LineWidth;

            renderCommand.StrokeCtx.MiterLimit = state.MiterLimit;

            renderCommand.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;

            renderCommand.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = renderCommand;

            propStoreInitialized = renderCommand;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintActivity(double[] backdrop, PdfRenderingGraphicsState state)
        {
            // Nothing is appended when CopyDialog is null. If CopyDialog is null at one of
            // PrintActivity and ReplaceToolbar but not at the other, only half of the begin/end
            // pair is recorded.
            if (state.CopyDialog != null)
            {
                PdfRenderNode beginSoftMask = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                // The begin node carries both the CopyDialog value and the backdrop array.
                beginSoftMask.DisplayItem = new object[] { state.CopyDialog, backdrop };

                beginSoftMask.SoftMask = state.CopyDialog;

                beginSoftMask.CTM = new PdfMatrix(state.CTM);

                propStoreInitialized.Next = beginSoftMask;

                propStoreInitialized = beginSoftMask;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReplaceToolbar(PdfRenderingGraphicsState state)
        {
            if (state.CopyDialog != null)
            {
                PdfRenderNode endSoftMask = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                endSoftMask.DisplayItem = state.CopyDialog;

                endSoftMask.SoftMask = state.CopyDialog;

                endSoftMask.CTM = new PdfMatrix(state.CTM);

                propStoreInitialized.Next = endSoftMask;

                propStoreInitialized = endSoftMask;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisableComponent(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft mask methods, this one always appends, even when
            // CopyDialog is null.
            PdfRenderNode setSoftMask = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            setSoftMask.DisplayItem = state.CopyDialog;

            setSoftMask.SoftMask = state.CopyDialog;

            setSoftMask.CTM = new PdfMatrix(state.CTM);

            propStoreInitialized.Next = setSoftMask;

            propStoreInitialized = setSoftMask;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseImage(
            double[] bbox,
            double[] matrix,
            PdfRenderingGraphicsState state,
            PdfTransparencyGroup group)
        {
            // The begin node holds the group, matrix and bbox, in that order, and is recorded with
            // the outer alpha, blend mode and soft mask before the resets below. Reversing the
            // order would record the reset values.
            PdfRenderNode groupBegin = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            groupBegin.DisplayItem = new object[] { group, matrix, bbox };

            groupBegin.CTM = new PdfMatrix(state.CTM);

            groupBegin.Alpha = state.FillAlpha;

            groupBegin.BlendMode = state.BlendMode;

            groupBegin.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = groupBegin;

            propStoreInitialized = groupBegin;

            // After the begin node, the state is reset to alpha 1.0, blend mode Compatible and no
            // CopyDialog, so commands inside the group are recorded without the outer
            // transparency. Nothing in this class restores the old values.
            state.FillAlpha = 1.0;

            state.StrokeAlpha = 1.0;

            state.BlendMode = PdfBlendMode.Compatible;

            state.CopyDialog = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ToggleActivator(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode groupEnd = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            groupEnd.DisplayItem = group;

            // As with the tile end, the group end gets a PdfMatrix from the parameterless
            // constructor rather than one built from state.CTM.
            groupEnd.CTM = new PdfMatrix();

            // Alpha, blend mode and soft mask are read at the end call, so they differ from the
            // begin node's values unless the caller has restored the state by then.
            groupEnd.Alpha = state.FillAlpha;

            groupEnd.BlendMode = state.BlendMode;

            groupEnd.SoftMask = state.CopyDialog;

            propStoreInitialized.Next = groupEnd;

            propStoreInitialized = groupEnd;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DetachDomain()
        {
            // A ParseComplete node marks the end of the recording, though later calls would still
            // append after it.
            PdfRenderNode parseComplete = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            propStoreInitialized.Next = parseComplete;

            propStoreInitialized = parseComplete;
        }
    }
}
