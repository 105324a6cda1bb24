/*
 * Records drawing operations as a singly linked chain of PdfRenderNode commands instead of drawing
 * them. The constructor sets firstLine as the head and keywordsHeader as the tail. Most overrides
 * build one node for their command, fill it from the graphics state passed in, link it after the
 * tail and make it the new tail, so the chain keeps call order. Uncheck and AllocateComponent
 * append only when the state has a soft mask. Most nodes hold a new PdfMatrix built from the
 * state's CTM, plus the colour, alpha, blend mode and soft mask for their operation. SaveResource
 * and CloseIcon also raise the state's ClipDepth, and ShowAspect resets transparency settings
 * after recording them.
 */
using System;
using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class AssistantFactory : TemplateInfo
    {
        internal AssistantFactory(PdfRenderNode dataHeader)
        {
            // With no start node, a None node heads the chain, so the tail is never null and every
            // append can set Next without a check; given a node, new nodes link after it.
            firstLine = dataHeader != null ? dataHeader : new PdfRenderNode(PdfRenderCommand.None);
            keywordsHeader = firstLine;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckSelection(PdfRenderingGraphicsState dataHeader)
        {
            // The save node takes the stroke-side colour space, colour, alpha and pattern with the
            // blend mode and soft mask, and holds the state's AllocateAction as its display item.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            spanHeader.DisplayItem = dataHeader.AllocateAction;
            spanHeader.CTM = new PdfMatrix(dataHeader.CTM);
            spanHeader.ColorSpace = dataHeader.StrokeColorSpace;
            spanHeader.Color = dataHeader.StrokeColor;
            spanHeader.Alpha = dataHeader.StrokeAlpha;
            spanHeader.Pattern = dataHeader.StrokePattern;
            spanHeader.BlendMode = dataHeader.BlendMode;
            spanHeader.SoftMask = dataHeader.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveContext(PdfRenderingGraphicsState dataHeader)
        {
            // The restore node is filled from the state as it stands when this is called, with the
            // same fields as the save node, so both can be read the same way.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            spanHeader.DisplayItem = dataHeader.AllocateAction;
            spanHeader.CTM = new PdfMatrix(dataHeader.CTM);
            spanHeader.ColorSpace = dataHeader.StrokeColorSpace;
            spanHeader.Color = dataHeader.StrokeColor;
            spanHeader.Alpha = dataHeader.StrokeAlpha;
            spanHeader.Pattern = dataHeader.StrokePattern;
            spanHeader.BlendMode = dataHeader.BlendMode;
            spanHeader.SoftMask = dataHeader.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableReference(PdfRenderingGraphicsState dataHeader)
        {
            // Only the CTM and blend mode are set; colour, alpha and soft mask keep whatever the
            // node constructor leaves.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            spanHeader.CTM = new PdfMatrix(dataHeader.CTM);
            spanHeader.BlendMode = dataHeader.BlendMode;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectBuilder(ExtensibleGraphicPath dataHeader, PdfRenderingGraphicsState wrapperSet, bool variableHandle)
        {
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // The path writes its own bounds into the node's four corner fields; they stay in path
            // space until the CTM transform below.
            dataHeader.ResolveContext(ref spanHeader.LLX, ref spanHeader.LLY, ref spanHeader.URX, ref spanHeader.URY);

            //increment rectangle for line width
            double lineWidthExt = wrapperSet.LineWidth / 2.0;

            // Half the line width is added on each side because a stroke spreads equally across
            // the path; e.g. bounds (0,0)-(10,4) with LineWidth 2 become (-1,-1)-(11,5).
            spanHeader.LLX -= lineWidthExt;
            spanHeader.LLY -= lineWidthExt;

            spanHeader.URX += lineWidthExt;
            spanHeader.URY += lineWidthExt;

            double llx, lly;
            // The padding is added before the CTM is applied, so it is scaled and rotated together
            // with the path.
            wrapperSet.CTM.TransformPoint(spanHeader.LLX, spanHeader.LLY, out llx, out lly);
            double urx, ury;
            wrapperSet.CTM.TransformPoint(spanHeader.URX, spanHeader.URY, out urx, out ury);
            double ulx, uly;
            wrapperSet.CTM.TransformPoint(spanHeader.LLX, spanHeader.URY, out ulx, out uly);
            double lrx, lry;
            wrapperSet.CTM.TransformPoint(spanHeader.URX, spanHeader.LLY, out lrx, out lry);

            // All four corners are transformed, and min and max reorder them so a flipping or
            // rotating matrix still gives LLX <= URX and LLY <= URY.
            spanHeader.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            spanHeader.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            spanHeader.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            spanHeader.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            // DisplayItem gets whatever ReduceMethod returns for the path, not the path object
            // itself.
            spanHeader.DisplayItem = dataHeader.ReduceMethod();
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);

            // Flags value 1 is set only when variableHandle is true; otherwise Flags keeps its
            // initial value.
            if (variableHandle)
                spanHeader.Flags = 1u;

            spanHeader.ColorSpace = wrapperSet.StrokeColorSpace;
            spanHeader.Color = wrapperSet.StrokeColor;
            spanHeader.Alpha = wrapperSet.StrokeAlpha;
            spanHeader.Pattern = wrapperSet.StrokePattern;

            // The stroke settings go into a fresh StrokeContext; Sn, Bn, Offset, Phase, IsDot and
            // Toggle start at zero or false on every node, while the dash pattern and phase come
            // from the state.
            spanHeader.StrokeCtx = new StrokeContext();
            spanHeader.StrokeCtx.LineJoin = wrapperSet.LineJoin;
            spanHeader.StrokeCtx.LineCap = wrapperSet.LineCap;
            spanHeader.StrokeCtx.LineWidth = wrapperSet.LineWidth;
            spanHeader.StrokeCtx.MiterLimit = wrapperSet.MiterLimit;
            spanHeader.StrokeCtx.Sn = 0;
            spanHeader.StrokeCtx.Bn = 0;
            spanHeader.StrokeCtx.IsDot = false;
            spanHeader.StrokeCtx.DashPattern = wrapperSet.DashPattern;
            spanHeader.StrokeCtx.DashPhase = wrapperSet.DashPhase;
            spanHeader.StrokeCtx.Toggle = false;
            spanHeader.StrokeCtx.Offset = 0;
            spanHeader.StrokeCtx.Phase = 0d;

            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenBookmark(ExtensibleGraphicPath dataHeader, PdfRenderingGraphicsState wrapperSet, PdfFillMode variableHandle, bool firstLine)
        {
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Fill bounds go through the same four-corner CTM transform as strokes, but without
            // line-width padding.
            dataHeader.ResolveContext(ref spanHeader.LLX, ref spanHeader.LLY, ref spanHeader.URX, ref spanHeader.URY);

            double llx, lly;
            wrapperSet.CTM.TransformPoint(spanHeader.LLX, spanHeader.LLY, out llx, out lly);
            double urx, ury;
            wrapperSet.CTM.TransformPoint(spanHeader.URX, spanHeader.URY, out urx, out ury);
            double ulx, uly;
            wrapperSet.CTM.TransformPoint(spanHeader.LLX, spanHeader.URY, out ulx, out uly);
            double lrx, lry;
            wrapperSet.CTM.TransformPoint(spanHeader.URX, spanHeader.LLY, out lrx, out lry);

            spanHeader.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            spanHeader.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            spanHeader.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            spanHeader.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            spanHeader.DisplayItem = dataHeader.ReduceMethod();
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            // Fill nodes take the fill-side colour space, colour, alpha and pattern, where stroke
            // nodes take the stroke side.
            spanHeader.ColorSpace = wrapperSet.FillColorSpace;
            spanHeader.Color = wrapperSet.FillColor;
            spanHeader.Alpha = wrapperSet.FillAlpha;
            spanHeader.Pattern = wrapperSet.FillPattern;

            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            // Flags start from zero: 1 when firstLine is true, plus 2 for the Winding fill mode,
            // so both give 3 and neither gives 0.
            spanHeader.Flags = 0u;

            if (firstLine)
                spanHeader.Flags += 1u;

            if (variableHandle == PdfFillMode.Winding)
                spanHeader.Flags += 2u;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveResource(ExtensibleGraphicPath dataHeader, PdfRenderingGraphicsState wrapperSet, PdfFillMode variableHandle, bool firstLine)
        {
            // ClipDepth on the shared state goes up once for every clip node appended; nothing in
            // this class lowers it.
            wrapperSet.ClipDepth++;
            // Clip nodes get no bounds, pattern or stroke settings, only the reduced path, CTM,
            // fill colour data, blend mode and soft mask.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.ClipPath);

            spanHeader.DisplayItem = dataHeader.ReduceMethod();
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            spanHeader.ColorSpace = wrapperSet.FillColorSpace;
            spanHeader.Color = wrapperSet.FillColor;
            spanHeader.Alpha = wrapperSet.FillAlpha;

            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            // Flags: 2 for Winding, and when firstLine is true also 1 plus the low byte of
            // ViewPartition in bits 24 to 31; e.g. Winding with ViewPartition 0x1A3 gives 2 + 1 +
            // 0xA3000000 = 0xA3000003.
            spanHeader.Flags = 0u;

            if (variableHandle == PdfFillMode.Winding)
                spanHeader.Flags += 2u;

            if (firstLine)
            {
                spanHeader.Flags += 1u;
                // Masking with 0xFF keeps eight bits, so the shift by 24 cannot carry past bit 31
                // of the uint.
                uint viewPartitionUInt32 = (uint)(wrapperSet.ViewPartition & 0xFF);
                spanHeader.Flags += (uint)(viewPartitionUInt32 << 24);
            }

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseIcon(ExtensibleGraphicPath dataHeader, PdfRenderingGraphicsState wrapperSet)
        {
            // Raises ClipDepth as SaveResource does; the node carries the stroke-side colour data
            // and a StrokeContext built like a stroke node's.
            wrapperSet.ClipDepth++;

            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            spanHeader.DisplayItem = dataHeader.ReduceMethod();
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);

            spanHeader.ColorSpace = wrapperSet.StrokeColorSpace;

            spanHeader.Color = wrapperSet.StrokeColor;
            spanHeader.Alpha = wrapperSet.StrokeAlpha;

            spanHeader.StrokeCtx = new StrokeContext();
            spanHeader.StrokeCtx.LineJoin = wrapperSet.LineJoin;
            spanHeader.StrokeCtx.LineCap = wrapperSet.LineCap;
            spanHeader.StrokeCtx.LineWidth = wrapperSet.LineWidth;
            spanHeader.StrokeCtx.MiterLimit = wrapperSet.MiterLimit;
            spanHeader.StrokeCtx.Sn = 0;
            spanHeader.StrokeCtx.Bn = 0;
            spanHeader.StrokeCtx.IsDot = false;
            spanHeader.StrokeCtx.DashPattern = wrapperSet.DashPattern;
            spanHeader.StrokeCtx.DashPhase = wrapperSet.DashPhase;
            spanHeader.StrokeCtx.Toggle = false;
            spanHeader.StrokeCtx.Offset = 0;
            spanHeader.StrokeCtx.Phase = 0d;

            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitWindow(GraphicShading dataHeader, PdfRenderingGraphicsState wrapperSet, bool variableHandle, bool firstLine)
        {
            // The shading object itself is the display item, and no bounds, colour or colour space
            // are set.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.FillShading);

            spanHeader.DisplayItem = dataHeader;
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            // firstLine chooses stroke alpha over fill alpha; variableHandle true adds 4 to Flags.
            spanHeader.Alpha = firstLine ? wrapperSet.StrokeAlpha : wrapperSet.FillAlpha;
            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            if (variableHandle)
                spanHeader.Flags += 4u;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildTreeNode(GraphicImage dataHeader, PdfRenderingGraphicsState wrapperSet)
        {
            // Images take the image object, CTM, fill alpha, blend mode and soft mask, and value
            // 16 is ORed into Flags on every image node.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.FillImage);

            spanHeader.DisplayItem = dataHeader;
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            spanHeader.Alpha = wrapperSet.FillAlpha;
            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;
            spanHeader.Flags |= 16u;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideTreeNode(GraphicImage dataHeader, PdfRenderingGraphicsState wrapperSet)
        {
            // Unlike image nodes, image mask nodes also carry the fill colour space, colour and
            // pattern, and get no Flags change.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            spanHeader.DisplayItem = dataHeader;
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            spanHeader.ColorSpace = wrapperSet.FillColorSpace;
            spanHeader.Color = wrapperSet.FillColor;
            spanHeader.Alpha = wrapperSet.FillAlpha;
            spanHeader.Pattern = wrapperSet.FillPattern;

            spanHeader.BlendMode = wrapperSet.BlendMode;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceStore(GraphicPattern dataHeader, PdfRenderingGraphicsState wrapperSet)
        {
            // The begin node holds the pattern, CTM and soft mask; CopyToolbox appends the
            // matching end node for a pattern.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            spanHeader.DisplayItem = dataHeader;
            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyToolbox(GraphicPattern dataHeader)
        {
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            spanHeader.DisplayItem = dataHeader;
            // The end node gets a PdfMatrix from the parameterless constructor rather than a CTM,
            // since no state is passed in.
            spanHeader.CTM = new PdfMatrix();

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindActivator(ExtensibleGraphicPath dataHeader, PdfRenderingGraphicsState wrapperSet, PdfMatrix variableHandle, bool firstLine)
        {
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-item array: index 0 is the reduced path, index 1 is the stroke
            // pattern when firstLine is true or else the fill pattern; it is read by position.
            spanHeader.DisplayItem = new object[] { dataHeader.ReduceMethod(),
													(firstLine ? wrapperSet.StrokePattern : wrapperSet.FillPattern) };

            spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);
            // firstLine true gives Flags 8, false gives 0; only line width and miter limit go into
            // the StrokeContext.
            spanHeader.Flags = (uint)(firstLine ? 8 : 0);

            spanHeader.StrokeCtx = new StrokeContext();
            spanHeader.StrokeCtx.LineWidth = wrapperSet.LineWidth;
            spanHeader.StrokeCtx.MiterLimit = wrapperSet.MiterLimit;

            spanHeader.Alpha = firstLine ? wrapperSet.StrokeAlpha : wrapperSet.FillAlpha;
            spanHeader.SoftMask = wrapperSet.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Uncheck(double[] dataHeader, PdfRenderingGraphicsState wrapperSet)
        {
            // Nothing is appended when the state has no soft mask; AllocateComponent makes the
            // same test for its end node.
            if (wrapperSet.AttachDomain != null)
            {
                PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                // DisplayItem pairs the soft mask at index 0 with the double array passed in at
                // index 1.
                spanHeader.DisplayItem = new object[] { wrapperSet.AttachDomain, dataHeader };
                spanHeader.SoftMask = wrapperSet.AttachDomain;
                spanHeader.CTM = new PdfMatrix(wrapperSet.CTM);

                keywordsHeader.Next = spanHeader;
                keywordsHeader = spanHeader;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateComponent(PdfRenderingGraphicsState dataHeader)
        {
            if (dataHeader.AttachDomain != null)
            {
                PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                spanHeader.DisplayItem = dataHeader.AttachDomain;
                spanHeader.SoftMask = dataHeader.AttachDomain;
                spanHeader.CTM = new PdfMatrix(dataHeader.CTM);

                keywordsHeader.Next = spanHeader;
                keywordsHeader = spanHeader;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishTeltanex(PdfRenderingGraphicsState dataHeader)
        {
            // Unlike Uncheck and AllocateComponent, this appends its node even when AttachDomain
            // is null.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            spanHeader.DisplayItem = dataHeader.AttachDomain;
            spanHeader.SoftMask = dataHeader.AttachDomain;
            spanHeader.CTM = new PdfMatrix(dataHeader.CTM);

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowAspect(double[] dataHeader, double[] wrapperSet, PdfRenderingGraphicsState variableHandle, PdfTransparencyGroup firstLine)
        {
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            // The array order is group, wrapperSet, dataHeader, which differs from the parameter
            // order.
            spanHeader.DisplayItem = new object[] { firstLine,
													wrapperSet,
													dataHeader };
            spanHeader.CTM = new PdfMatrix(variableHandle.CTM);

            // The group node keeps the state's fill alpha, blend mode and soft mask before they
            // are reset below.
            spanHeader.Alpha = variableHandle.FillAlpha;
            spanHeader.BlendMode = variableHandle.BlendMode;
            spanHeader.SoftMask = variableHandle.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;

            // Once the group node is linked, the state is reset to alpha 1, Normal blend and no
            // soft mask, so nodes appended after it record these neutral values instead of the
            // group's.
            variableHandle.FillAlpha = 1d;
            variableHandle.StrokeAlpha = 1d;
            variableHandle.BlendMode = PdfBlendMode.Normal;
            variableHandle.AttachDomain = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractNetwork(PdfRenderingGraphicsState dataHeader, PdfTransparencyGroup wrapperSet)
        {
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            // The end node carries the group and the state's current fill alpha, blend mode and
            // soft mask, with a parameterless PdfMatrix instead of the CTM.
            spanHeader.DisplayItem = wrapperSet;
            spanHeader.CTM = new PdfMatrix();
            spanHeader.Alpha = dataHeader.FillAlpha;
            spanHeader.BlendMode = dataHeader.BlendMode;
            spanHeader.SoftMask = dataHeader.AttachDomain;

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddMenu()
        {
            // The ParseComplete node carries no state; the method has no guard, so later calls
            // still link nodes after it.
            PdfRenderNode spanHeader = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            keywordsHeader.Next = spanHeader;
            keywordsHeader = spanHeader;
        }
    }
}
