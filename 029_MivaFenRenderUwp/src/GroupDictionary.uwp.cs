using System;
using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#if UWP
namespace MivaFen.Render.Uwp
#else
namespace MivaFen.Render
#endif
{
    internal class TileRenderNodeBuilder : RenderNodeBuilder
    {

        #region fields

        private PdfRendererSettings settings;

        private PdfTileRenderer tileRenderer;

        #endregion

        #region constructors

        internal TileRenderNodeBuilder(PdfTileRenderer tileRenderer, PdfRendererSettings settings)
        {
            this.tileRenderer = tileRenderer;
            this.settings = settings;
            currentNode.StrokeCtx = new StrokeContext();
        }

        #endregion


        #region properties

        internal PdfTileRenderer TileRenderer => tileRenderer;

        #endregion

        #region methods


        internal virtual PdfRenderNode PrepareNode(PdfRenderCommand command)
        {
            currentNode.Command = command;
            return currentNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.SaveGraphicsState);

            currentNode.Flags = 0;

            currentNode.DisplayItem = state.ConnectPage;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;

            currentNode.Pattern = state.StrokePattern;

            currentNode.BlendMode = state.BlendMode;

            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.RestoreGraphicsState);

            currentNode.Flags = 0;

            currentNode.DisplayItem = state.ConnectPage;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;

            currentNode.Pattern = state.StrokePattern;

            currentNode.BlendMode = state.BlendMode;

            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.SetBlendMode);

            currentNode.Flags = 0;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.BlendMode = state.BlendMode;

            tileRenderer.ProcessCondition(currentNode, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool clip)
        {
            currentNode = PrepareNode(PdfRenderCommand.StrokePath);

            currentNode.Flags = 0;

            path.ShowCommand(ref currentNode.LLX, ref currentNode.LLY, ref currentNode.URX, ref currentNode.URY);

            var d = state.LineWidth / 2;
            currentNode.LLX -= d;
            currentNode.LLY -= d;
            currentNode.URX += d;
            currentNode.URY += d;

            double l, b, r, t, l2, t2, r2, b2;

            state.CTM.TransformPoint(currentNode.LLX, currentNode.LLY, out l, out b);
            state.CTM.TransformPoint(currentNode.URX, currentNode.URY, out r, out t);
            state.CTM.TransformPoint(currentNode.LLX, currentNode.URY, out l2, out t2);
            state.CTM.TransformPoint(currentNode.URX, currentNode.LLY, out r2, out b2);

            currentNode.LLX = Math.Min(Math.Min(l, r), Math.Min(l2, r2));
            currentNode.LLY = Math.Min(Math.Min(b, t), Math.Min(t2, b2));
            currentNode.URX = Math.Max(Math.Max(l, r), Math.Max(l2, r2));
            currentNode.URY = Math.Max(Math.Max(b, t), Math.Max(t2, b2));

            currentNode.DisplayItem = path;

            currentNode.CTM.UpdateFrom(state.CTM);

            if (clip)
            {
                currentNode.Flags = 1;
            }

            currentNode.ColorSpace = state.StrokeColorSpace;
            currentNode.Color = state.StrokeColor;

            currentNode.Alpha = state.StrokeAlpha;

            currentNode.Pattern = state.StrokePattern;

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
            currentNode.StrokeCtx.Phase = 0;

            currentNode.BlendMode = state.BlendMode;

            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clip)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.FillPath);

            this.currentNode.Flags = 0;

            path.ShowCommand(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

            double l, b, r, t, l2, t2, r2, b2;

            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out l, out b);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out r, out t);
            state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out l2, out t2);
            state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out r2, out b2);

            this.currentNode.LLX = Math.Min(Math.Min(l, r), Math.Min(l2, r2));
            this.currentNode.LLY = Math.Min(Math.Min(b, t), Math.Min(t2, b2));
            this.currentNode.URX = Math.Max(Math.Max(l, r), Math.Max(l2, r2));
            this.currentNode.URY = Math.Max(Math.Max(b, t), Math.Max(t2, b2));

            this.currentNode.DisplayItem = path;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;

            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.Pattern = state.FillPattern;

            this.currentNode.BlendMode = state.BlendMode;

            this.currentNode.SoftMask = state.SortProject;

            this.currentNode.Flags = 0;

            if (clip)
            {
                this.currentNode.Flags++;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                this.currentNode.Flags += 2;
            }

            this.tileRenderer.ProcessCondition(this.currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markLayer)
        {
            state.ClipDepth++;

            this.currentNode = PrepareNode(PdfRenderCommand.ClipPath);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = path;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.ColorSpace = state.FillColorSpace;
            this.currentNode.Color = state.FillColor;

            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;

            this.currentNode.SoftMask = state.SortProject;

            this.currentNode.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd)
            {
                this.currentNode.Flags += 2;
            }

            if (markLayer)
            {
                this.currentNode.Flags++;

                var x = (uint)(state.SplitToolbar & 0xff);
                this.currentNode.Flags += x << 24;
            }

            this.tileRenderer.ProcessCondition(this.currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth++;

            currentNode = PrepareNode(PdfRenderCommand.ClipStrokePath);

            currentNode.Flags = 0;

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
            currentNode.StrokeCtx.Phase = 0;

            currentNode.BlendMode = state.BlendMode;

            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool fromPattern, bool stroke)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.FillShading);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = shading;

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;

            this.currentNode.SoftMask = state.SortProject;

            if (fromPattern)
            {
                this.currentNode.Flags += 4;
            }

            this.tileRenderer.ProcessCondition(this.currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.FillImage);

            currentNode.Flags = 0;

            currentNode.DisplayItem = image;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.Alpha = state.FillAlpha;

            currentNode.BlendMode = state.BlendMode;

            currentNode.SoftMask = state.SortProject;

            currentNode.Flags |= 0x10;

            tileRenderer.ProcessCondition(currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.FillImageMask);

            currentNode.Flags = 0;

            currentNode.DisplayItem = image;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.ColorSpace = state.FillColorSpace;
            currentNode.Color = state.FillColor;

            currentNode.Alpha = state.FillAlpha;

            currentNode.Pattern = state.FillPattern;

            currentNode.BlendMode = state.BlendMode;

            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.BeginPatternTile);
            currentNode.Flags = 0;

            currentNode.DisplayItem = pattern;

            currentNode.CTM.UpdateFrom(state.CTM);

            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndPatternTile(GraphicPattern pattern)
        {
            currentNode = PrepareNode(PdfRenderCommand.EndPatternTile);

            currentNode.Flags = 0;

            currentNode.DisplayItem = pattern;

            currentNode.CTM = new PdfMatrix();

            tileRenderer.ProcessCondition(currentNode, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.RenderPattern);

            this.currentNode.DisplayItem = new object[]{path, stroke ? state.StrokePattern : state.FillPattern};

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.Flags =  (uint)(stroke ? 8 : 0);

            this.currentNode.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;

            this.currentNode.SoftMask = state.SortProject;

            this.tileRenderer.ProcessCondition(this.currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] backdrop, PdfRenderingGraphicsState state)
        {
            if (state.SortProject != null)
            {
                currentNode = PrepareNode(PdfRenderCommand.BeginSoftMask);

                currentNode.Flags = 0;

                currentNode.DisplayItem = new object[]{state.SortProject, backdrop};

                currentNode.SoftMask = state.SortProject;

                currentNode.CTM.UpdateFrom(state.CTM);

                tileRenderer.ProcessCondition(currentNode, this.settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState state)
        {
            if (state.SortProject != null)
            {
                currentNode = PrepareNode(PdfRenderCommand.EndSoftMask);

                currentNode.Flags = 0;

                currentNode.DisplayItem = state.SortProject;

                currentNode.SoftMask = state.SortProject;

                currentNode.CTM.UpdateFrom(state.CTM);

                tileRenderer.ProcessCondition(currentNode, settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState state)
        {
            currentNode = PrepareNode(PdfRenderCommand.SetSoftMask);

            currentNode.Flags = 0;

            currentNode.DisplayItem = state.SortProject;

            currentNode.SoftMask = state.SortProject;

            currentNode.CTM.UpdateFrom(state.CTM);

            tileRenderer.ProcessCondition(currentNode, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.currentNode = PrepareNode(PdfRenderCommand.BeginTransparencyGroup);

            this.currentNode.Flags = 0;

            this.currentNode.DisplayItem = new object[]{group, matrix, bounds};

            this.currentNode.CTM.UpdateFrom(state.CTM);

            this.currentNode.Alpha = state.FillAlpha;

            this.currentNode.BlendMode = state.BlendMode;
            
            this.currentNode.SoftMask = state.SortProject;

            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.SortProject = null;
            

            this.tileRenderer.ProcessCondition(this.currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            currentNode = PrepareNode(PdfRenderCommand.EndTransparencyGroup);
            currentNode.Flags = 0;
            currentNode.DisplayItem = group;
            currentNode.CTM = new PdfMatrix();
            currentNode.Alpha = state.FillAlpha;
            currentNode.BlendMode = state.BlendMode;
            currentNode.SoftMask = state.SortProject;

            tileRenderer.ProcessCondition(currentNode, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CompleteParsing()
        {
            currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            tileRenderer.ProcessCondition(currentNode, settings);
        }

        #endregion

    }
}
