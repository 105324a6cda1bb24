using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
#if COMMERCIAL || TRIAL || RENDERING
using MivaFen;
#endif // COMMERCIAL || TRIAL || RENDERING



namespace MivaFen.Render.Mono
{
    internal class ContextTable : TreeNodeTable
    {
        #region Fields
        private PdfRendererSettings settings;
        private PdfTileRenderer tileRenderer;
        #endregion

        #region Constructors
        internal ContextTable(PdfTileRenderer tileRenderer, PdfRendererSettings settings)
        {
            this.tileRenderer = tileRenderer;
            this.settings = settings;
            this.logInitialized.StrokeCtx = new StrokeContext();
        }
        #endregion

        #region Properties
        internal PdfTileRenderer ListDatabase => this.tileRenderer;
        #endregion

        #region Methods
        internal virtual PdfRenderNode RebuildIcon(PdfRenderCommand command)
        {
            this.logInitialized.Command = command;
            return this.logInitialized;
        }

        //Graphics States
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateBuilder(PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.SaveGraphicsState);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = graphic.EditAssistant;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.ColorSpace = graphic.StrokeColorSpace;
            this.logInitialized.Color = graphic.StrokeColor;
            this.logInitialized.Alpha = graphic.StrokeAlpha;
            this.logInitialized.Pattern = graphic.StrokePattern;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExitTreeNode(PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.RestoreGraphicsState);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = graphic.EditAssistant;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.ColorSpace = graphic.StrokeColorSpace;
            this.logInitialized.Color = graphic.StrokeColor;
            this.logInitialized.Alpha = graphic.StrokeAlpha;
            this.logInitialized.Pattern = graphic.StrokePattern;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Blend Mode
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TestTeltanex(PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.SetBlendMode);
            this.logInitialized.Flags = 0;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Stroke Path
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void JoinNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphic, bool dashed)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.StrokePath);
            this.logInitialized.Flags = 0;
            path.ExitTreeNode(ref this.logInitialized.LLX, ref this.logInitialized.LLY, ref this.logInitialized.URX, ref this.logInitialized.URY);
            double w = graphic.LineWidth / 2;
            this.logInitialized.LLX -= w;
            this.logInitialized.LLY -= w;
            this.logInitialized.URX += w;
            this.logInitialized.URY += w;
            double lLX, lLY;
            graphic.CTM.TransformPoint(this.logInitialized.LLX, this.logInitialized.LLY, out lLX, out lLY);
            double uRX, uRY;
            graphic.CTM.TransformPoint(this.logInitialized.URX, this.logInitialized.URY, out uRX, out uRY);
            this.logInitialized.LLX = Math.Min(lLX, uRX);
            this.logInitialized.LLY = Math.Min(lLY, uRY);
            this.logInitialized.URX = Math.Max(lLX, uRX);
            this.logInitialized.URY = Math.Max(lLY, uRY);
            this.logInitialized.DisplayItem = path;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            if (dashed)
            {
                this.logInitialized.Flags = 1;
            }
            this.logInitialized.ColorSpace = graphic.StrokeColorSpace;
            this.logInitialized.Color = graphic.StrokeColor;
            this.logInitialized.Alpha = graphic.StrokeAlpha;
            this.logInitialized.Pattern = graphic.StrokePattern;
            Array.Clear(this.logInitialized.StrokeCtx.Beg, 0, this.logInitialized.StrokeCtx.Beg.Length);
            Array.Clear(this.logInitialized.StrokeCtx.Seg, 0, this.logInitialized.StrokeCtx.Seg.Length);
            this.logInitialized.StrokeCtx.LineJoin = graphic.LineJoin;
            this.logInitialized.StrokeCtx.LineCap = graphic.LineCap;
            this.logInitialized.StrokeCtx.LineWidth = graphic.LineWidth;
            this.logInitialized.StrokeCtx.MiterLimit = graphic.MiterLimit;
            this.logInitialized.StrokeCtx.Sn = 0;
            this.logInitialized.StrokeCtx.Bn = 0;
            this.logInitialized.StrokeCtx.IsDot = false;
            this.logInitialized.StrokeCtx.DashPattern = graphic.DashPattern;
            this.logInitialized.StrokeCtx.DashPhase = graphic.DashPhase;
            this.logInitialized.StrokeCtx.Toggle = false;
            this.logInitialized.StrokeCtx.Offset = 0;
            this.logInitialized.StrokeCtx.Phase = 0;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Fill Path
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FormatOutline(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphic, PdfFillMode mode, bool behind)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.FillPath);
            this.logInitialized.Flags = 0;
            path.ExitTreeNode(ref this.logInitialized.LLX, ref this.logInitialized.LLY, ref this.logInitialized.URX, ref this.logInitialized.URY);
            double lLX, lLY;
            graphic.CTM.TransformPoint(this.logInitialized.LLX, this.logInitialized.LLY, out lLX, out lLY);
            double uRX, uRY;
            graphic.CTM.TransformPoint(this.logInitialized.URX, this.logInitialized.URY, out uRX, out uRY);
            this.logInitialized.LLX = Math.Min(lLX, uRX);
            this.logInitialized.LLY = Math.Min(lLY, uRY);
            this.logInitialized.URX = Math.Max(lLX, uRX);
            this.logInitialized.URY = Math.Max(lLY, uRY);
            this.logInitialized.DisplayItem = path;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.ColorSpace = graphic.FillColorSpace;
            this.logInitialized.Color = graphic.FillColor;
            this.logInitialized.Alpha = graphic.FillAlpha;
            this.logInitialized.Pattern = graphic.FillPattern;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.logInitialized.Flags = 0;
            if (behind)
            {
                this.logInitialized.Flags += 1;
            }
            if (mode == PdfFillMode.EvenOdd)
            {
                this.logInitialized.Flags += 2;
            }
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Clip Path
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TestDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphic, PdfFillMode mode, bool behind)
        {
            graphic.ClipDepth += 1;
            this.logInitialized = RebuildIcon(PdfRenderCommand.ClipPath);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = path;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.ColorSpace = graphic.FillColorSpace;
            this.logInitialized.Color = graphic.FillColor;
            this.logInitialized.Alpha = graphic.FillAlpha;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.logInitialized.Flags = 0;
            if (mode == PdfFillMode.EvenOdd)
            {
                this.logInitialized.Flags += 2;
            }
            if (behind)
            {
                this.logInitialized.Flags += 1;
                uint depth = (uint)((graphic.DisconnectRegistry & 0xFF) << 24);
                this.logInitialized.Flags += depth;
            }
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Clip Stroke Path
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphic)
        {
            graphic.ClipDepth += 1;
            this.logInitialized = RebuildIcon(PdfRenderCommand.ClipStrokePath);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = path;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.ColorSpace = graphic.StrokeColorSpace;
            this.logInitialized.Color = graphic.StrokeColor;
            this.logInitialized.Alpha = graphic.StrokeAlpha;
            Array.Clear(this.logInitialized.StrokeCtx.Beg, 0, this.logInitialized.StrokeCtx.Beg.Length);
            Array.Clear(this.logInitialized.StrokeCtx.Seg, 0, this.logInitialized.StrokeCtx.Seg.Length);
            this.logInitialized.StrokeCtx.LineJoin = graphic.LineJoin;
            this.logInitialized.StrokeCtx.LineCap = graphic.LineCap;
            this.logInitialized.StrokeCtx.LineWidth = graphic.LineWidth;
            this.logInitialized.StrokeCtx.MiterLimit = graphic.MiterLimit;
            this.logInitialized.StrokeCtx.Sn = 0;
            this.logInitialized.StrokeCtx.Bn = 0;
            this.logInitialized.StrokeCtx.IsDot = false;
            this.logInitialized.StrokeCtx.DashPattern = graphic.DashPattern;
            this.logInitialized.StrokeCtx.DashPhase = graphic.DashPhase;
            this.logInitialized.StrokeCtx.Toggle = false;
            this.logInitialized.StrokeCtx.Offset = 0;
            this.logInitialized.StrokeCtx.Phase = 0;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Fill Shading
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void QuoteToolbox(GraphicShading shading, PdfRenderingGraphicsState graphic, bool behind, bool stroke)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.FillShading);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = shading;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.Alpha = stroke ? graphic.StrokeAlpha : graphic.FillAlpha;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            if (behind)
            {
                this.logInitialized.Flags += 4;
            }
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Fill Image
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseOutline(GraphicImage image, PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.FillImage);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = image;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.Alpha = graphic.FillAlpha;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.logInitialized.Flags |= 16;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Fill Image Mask
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterVector(GraphicImage image, PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.FillImageMask);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = image;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.ColorSpace = graphic.FillColorSpace;
            this.logInitialized.Color = graphic.FillColor;
            this.logInitialized.Alpha = graphic.FillAlpha;
            this.logInitialized.Pattern = graphic.FillPattern;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Begin Pattern Tile 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void IncreaseMemory(GraphicPattern pattern, PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.BeginPatternTile);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = pattern;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);

        }

        //End Pattern Tile 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeployAssembly(GraphicPattern pattern)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.EndPatternTile);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = pattern;
            this.logInitialized.CTM = new PdfMatrix();
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Render Pattern 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void TogglePlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphic, PdfMatrix matrix, bool stroke)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.RenderPattern);
            this.logInitialized.DisplayItem = new object[] { path, stroke ? graphic.StrokePattern : graphic.FillPattern };
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.Flags = (uint)(stroke ? 8 : 0);
            this.logInitialized.Alpha = stroke ? graphic.StrokeAlpha : graphic.FillAlpha;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }
        //Begin SoftMask
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BatchBuildSymbol(double[] backdrop, PdfRenderingGraphicsState graphic)
        {
            if (graphic.AttachProject != null)
            {
                this.logInitialized = RebuildIcon(PdfRenderCommand.BeginSoftMask);
                this.logInitialized.Flags = 0;
                this.logInitialized.DisplayItem = new object[] { graphic.AttachProject, backdrop };
                this.logInitialized.SoftMask = graphic.AttachProject;
                this.logInitialized.CTM.UpdateFrom(graphic.CTM);
                this.tileRenderer.TestDisk(this.logInitialized, this.settings);
            }
        }
        //End SoftMask
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachDomain(PdfRenderingGraphicsState graphic)
        {
            if (graphic.AttachProject != null)
            {
                this.logInitialized = RebuildIcon(PdfRenderCommand.EndSoftMask);
                this.logInitialized.Flags = 0;
                this.logInitialized.DisplayItem = graphic.AttachProject;
                this.logInitialized.SoftMask = graphic.AttachProject;
                this.logInitialized.CTM.UpdateFrom(graphic.CTM);
                this.tileRenderer.TestDisk(this.logInitialized, this.settings);
            }
        }
        //Set SoftMask
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReplacePane(PdfRenderingGraphicsState graphic)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.SetSoftMask);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = graphic.AttachProject;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Begin Transparency Group 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void EditNode(double[] bbox, double[] group, PdfRenderingGraphicsState graphic, PdfTransparencyGroup origin)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.BeginTransparencyGroup);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = new object[] { origin, group, bbox };
            this.logInitialized.CTM.UpdateFrom(graphic.CTM);
            this.logInitialized.Alpha = graphic.FillAlpha;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            graphic.FillAlpha = 1;
            graphic.StrokeAlpha = 1;
            graphic.BlendMode = PdfBlendMode.Normal;
            graphic.AttachProject = null;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //End Transparency Group 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateEmulator(PdfRenderingGraphicsState graphic, PdfTransparencyGroup origin)
        {
            this.logInitialized = RebuildIcon(PdfRenderCommand.EndTransparencyGroup);
            this.logInitialized.Flags = 0;
            this.logInitialized.DisplayItem = origin;
            this.logInitialized.CTM = new PdfMatrix();
            this.logInitialized.Alpha = graphic.FillAlpha;
            this.logInitialized.BlendMode = graphic.BlendMode;
            this.logInitialized.SoftMask = graphic.AttachProject;
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }

        //Parse Complete
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void QuoteDatabase()
        {
            this.logInitialized = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.tileRenderer.TestDisk(this.logInitialized, this.settings);
        }
        #endregion
    }
}
