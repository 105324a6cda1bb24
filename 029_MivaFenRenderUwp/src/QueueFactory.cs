using System;
using System.ComponentModel;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
#if WINDOWS_UWP
namespace MivaFen.Render.Uwp
#elif PDF_RENDER_WPF
namespace SeldaZo
#else
namespace MivaFen.Render.Desktop
#endif
{
    internal class QueueFactory : PartitionFactory
    {
        internal QueueFactory(PdfRenderNode controlNode)
        {
            idToken = controlNode != null ? controlNode : new PdfRenderNode(PdfRenderCommand.None);

            userDataToken = idToken;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void NavigateEditor(PdfRenderingGraphicsState State)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            renderNode.DisplayItem = State.ToggleBuilder;
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.ColorSpace = State.StrokeColorSpace;
            renderNode.Color = State.StrokeColor;
            renderNode.Alpha = State.StrokeAlpha;
            renderNode.Pattern = State.StrokePattern;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FreeQueue(PdfRenderingGraphicsState State)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            renderNode.DisplayItem = State.ToggleBuilder;
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.ColorSpace = State.StrokeColorSpace;
            renderNode.Color = State.StrokeColor;
            renderNode.Alpha = State.StrokeAlpha;
            renderNode.Pattern = State.StrokePattern;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void JoinToolbox(PdfRenderingGraphicsState State)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.BlendMode = State.BlendMode;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CopyImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, bool strokeAdjust)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
            path.FreeQueue(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);
            double halfWidth = State.LineWidth / 2;
            renderNode.LLX -= halfWidth;
            renderNode.LLY -= halfWidth;
            renderNode.URX += halfWidth;
            renderNode.URY += halfWidth;
            double llx, lly;
            State.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out llx, out lly);
            double urx, ury;
            State.CTM.TransformPoint(renderNode.URX, renderNode.URY, out urx, out ury);
            double ulx, uly;
            State.CTM.TransformPoint(renderNode.LLX, renderNode.URY, out ulx, out uly);
            double lrx, lry;
            State.CTM.TransformPoint(renderNode.URX, renderNode.LLY, out lrx, out lry);

            renderNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            renderNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            renderNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            renderNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));




            renderNode.DisplayItem = path.ConnectAspect();
            renderNode.CTM = new PdfMatrix(State.CTM);
            if (strokeAdjust == true)
            {
                renderNode.Flags = 1;
            }
            renderNode.ColorSpace = State.StrokeColorSpace;
            renderNode.Color = State.StrokeColor;
            renderNode.Alpha = State.StrokeAlpha;
            renderNode.Pattern = State.StrokePattern;

            renderNode.StrokeCtx = new StrokeContext();
            renderNode.StrokeCtx.LineJoin = State.LineJoin;
            renderNode.StrokeCtx.LineCap = State.LineCap;

            renderNode.StrokeCtx.LineWidth = State.LineWidth;
            renderNode.StrokeCtx.MiterLimit = State.MiterLimit;
            renderNode.StrokeCtx.Sn = 0;
            renderNode.StrokeCtx.Bn = 0;
            renderNode.StrokeCtx.IsDot = false;
            renderNode.StrokeCtx.DashPattern = State.DashPattern;
            renderNode.StrokeCtx.DashPhase = State.DashPhase;

            renderNode.StrokeCtx.Toggle = false;

            renderNode.StrokeCtx.Offset = 0;
            renderNode.StrokeCtx.Phase = 0;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CheckEmulator(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, PdfFillMode fillMode, bool textClip)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillPath);

            path.FreeQueue(ref renderNode.LLX, ref renderNode.LLY, ref renderNode.URX, ref renderNode.URY);
            double llx, lly;
            State.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out llx, out lly);
            double urx, ury;
            State.CTM.TransformPoint(renderNode.URX, renderNode.URY, out urx, out ury);
            double ulx, uly;
            State.CTM.TransformPoint(renderNode.LLX, renderNode.URY, out ulx, out uly);
            double lrx, lry;
            State.CTM.TransformPoint(renderNode.URX, renderNode.LLY, out lrx, out lry);
            renderNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            renderNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            renderNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            renderNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
            renderNode.DisplayItem = path.ConnectAspect();
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.ColorSpace = State.FillColorSpace;
            renderNode.Color = State.FillColor;
            renderNode.Alpha = State.FillAlpha;
            renderNode.Pattern = State.FillPattern;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            renderNode.Flags = 0;

            if (textClip == true)
            {
                renderNode.Flags += 1;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                renderNode.Flags += 2;
            }

            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ExtractSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, PdfFillMode fillMode, bool textClip)
        {
            State.ClipDepth = State.ClipDepth + 1;
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

            renderNode.DisplayItem = path.ConnectAspect();
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.ColorSpace = State.FillColorSpace;
            renderNode.Color = State.FillColor;
            renderNode.Alpha = State.FillAlpha;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            renderNode.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd)
            {
                renderNode.Flags += 2;
            }

            if (textClip == true)
            {
                renderNode.Flags += 1;
                uint clipDepth = (uint)(State.ViewFunction & 0xff);
                renderNode.Flags += (clipDepth << 24);
            }

            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DeployAddin(ExtensibleGraphicPath path, PdfRenderingGraphicsState State)
        {
            State.ClipDepth = State.ClipDepth + 1;
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            renderNode.DisplayItem = path.ConnectAspect();
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.ColorSpace = State.StrokeColorSpace;
            renderNode.Color = State.StrokeColor;
            renderNode.Alpha = State.StrokeAlpha;

            renderNode.StrokeCtx = new StrokeContext();
            renderNode.StrokeCtx.LineJoin = State.LineJoin;
            renderNode.StrokeCtx.LineCap = State.LineCap;
            renderNode.StrokeCtx.LineWidth = State.LineWidth;
            renderNode.StrokeCtx.MiterLimit = State.MiterLimit;
            renderNode.StrokeCtx.Sn = 0;
            renderNode.StrokeCtx.Bn = 0;
            renderNode.StrokeCtx.IsDot = false;
            renderNode.StrokeCtx.DashPattern = State.DashPattern;
            renderNode.StrokeCtx.DashPhase = State.DashPhase;
            renderNode.StrokeCtx.Toggle = false;
            renderNode.StrokeCtx.Offset = 0;
            renderNode.StrokeCtx.Phase = 0;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitTemplate(GraphicShading shading, PdfRenderingGraphicsState State, bool softMask, bool stroke)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
            renderNode.DisplayItem = shading;
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.Alpha = stroke == false ? State.FillAlpha : State.StrokeAlpha;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;

            if (softMask == true)
            {
                renderNode.Flags += 4;
            }

            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UncheckNetwork(GraphicImage image, PdfRenderingGraphicsState State)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImage);

            renderNode.DisplayItem = image;
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.Alpha = State.FillAlpha;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            renderNode.Flags = renderNode.Flags | 16u;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void QuoteResource(GraphicImage mask, PdfRenderingGraphicsState State)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            renderNode.DisplayItem = mask;
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.ColorSpace = State.FillColorSpace;
            renderNode.Color = State.FillColor;
            renderNode.Alpha = State.FillAlpha;
            renderNode.Pattern = State.FillPattern;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BatchBuildComponent(GraphicPattern tilingPattern, PdfRenderingGraphicsState State)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            renderNode.DisplayItem = tilingPattern;
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OrderPage(GraphicPattern tilingPattern)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            renderNode.DisplayItem = tilingPattern;
            renderNode.CTM = new PdfMatrix();
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SearchPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState State, PdfMatrix patternMatrix, bool stroke)
        {
            PdfRenderNode patternNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            patternNode.DisplayItem = new object[] { path.ConnectAspect(), ((stroke == false) ? State.FillPattern : State.StrokePattern) };
            patternNode.CTM = new PdfMatrix(State.CTM);
            patternNode.Flags = (stroke == false) ? 0u : 8u;
            patternNode.StrokeCtx = new StrokeContext();
            patternNode.StrokeCtx.LineWidth = State.LineWidth;
            patternNode.StrokeCtx.MiterLimit = State.MiterLimit;
            patternNode.Alpha = (stroke == false) ? State.FillAlpha : State.StrokeAlpha;
            patternNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = patternNode;
            userDataToken = patternNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BuildActivator(double[] backDropColor, PdfRenderingGraphicsState State)
        {
            if (State.DisconnectDomain != null)
            {
                PdfRenderNode beginSoftMaskNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                beginSoftMaskNode.DisplayItem = new object[] { State.DisconnectDomain, backDropColor };
                beginSoftMaskNode.SoftMask = State.DisconnectDomain;
                beginSoftMaskNode.CTM = new PdfMatrix(State.CTM);
                userDataToken.Next = beginSoftMaskNode;
                userDataToken = beginSoftMaskNode;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UpdateFile(PdfRenderingGraphicsState State)
        {
            if (State.DisconnectDomain != null)
            {
                PdfRenderNode endSoftMaskNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                endSoftMaskNode.DisplayItem = State.DisconnectDomain;
                endSoftMaskNode.SoftMask = State.DisconnectDomain;
                endSoftMaskNode.CTM = new PdfMatrix(State.CTM);
                userDataToken.Next = endSoftMaskNode;
                userDataToken = endSoftMaskNode;
            }

        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectFile(PdfRenderingGraphicsState State)
        {
            PdfRenderNode setSoftMaskNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            setSoftMaskNode.DisplayItem = State.DisconnectDomain;
            setSoftMaskNode.SoftMask = State.DisconnectDomain;
            setSoftMaskNode.CTM = new PdfMatrix(State.CTM);
            userDataToken.Next = setSoftMaskNode;
            userDataToken = setSoftMaskNode;

        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisposeClient(double[] group, double[] bbox, PdfRenderingGraphicsState State, PdfTransparencyGroup transparencyGroup)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            renderNode.DisplayItem = new object[] { transparencyGroup, bbox, group };
            renderNode.CTM = new PdfMatrix(State.CTM);
            renderNode.Alpha = State.FillAlpha;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
            State.FillAlpha = 1;
            State.StrokeAlpha = 1;
            State.BlendMode = PdfBlendMode.Normal;
            State.DisconnectDomain = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OrderDevice(PdfRenderingGraphicsState State, PdfTransparencyGroup transparencyGroup)
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            renderNode.DisplayItem = transparencyGroup;
            renderNode.CTM = new PdfMatrix();
            renderNode.Alpha = State.FillAlpha;
            renderNode.BlendMode = State.BlendMode;
            renderNode.SoftMask = State.DisconnectDomain;
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SelectEmulator()
        {
            PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            userDataToken.Next = renderNode;
            userDataToken = renderNode;
        }

    }
}
