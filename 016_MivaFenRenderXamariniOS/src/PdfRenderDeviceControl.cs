#if MONOTOUCH

using System;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TileRenderDevice : RenderDevice
	{
		private PdfRendererSettings settings;
		private PdfTileRenderer tileRenderer;

		internal TileRenderDevice(PdfTileRenderer tileRenderer, PdfRendererSettings settings)
		{
			this.tileRenderer = tileRenderer;
			this.settings = settings;

			this.currentNode.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer TileRenderer
		{
			get
			{
				return this.tileRenderer;
			}
		}

		internal virtual PdfRenderNode PrepareNode(PdfRenderCommand command)
		{
			this.currentNode.Command = command;

			return this.currentNode;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.SaveGraphicsState);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = graphicsState.RemoveNetwork;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.ColorSpace = graphicsState.StrokeColorSpace;
			this.currentNode.Color = graphicsState.StrokeColor;
			this.currentNode.Alpha = graphicsState.StrokeAlpha;
			this.currentNode.Pattern = graphicsState.StrokePattern;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.RestoreGraphicsState);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = graphicsState.RemoveNetwork;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.ColorSpace = graphicsState.StrokeColorSpace;
			this.currentNode.Color = graphicsState.StrokeColor;
			this.currentNode.Alpha = graphicsState.StrokeAlpha;
			this.currentNode.Pattern = graphicsState.StrokePattern;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SetBlendMode(PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.SetBlendMode);
			this.currentNode.Flags = 0;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool closePath)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.StrokePath);
			this.currentNode.Flags = 0;

			path.LoadDialog(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

			double halfWidth = graphicsState.LineWidth / 2.0;

			this.currentNode.LLX -= halfWidth;
			this.currentNode.LLY -= halfWidth;
			this.currentNode.URX += halfWidth;
			this.currentNode.URY += halfWidth;

			double x0, y0;
			graphicsState.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out x0, out y0);
			double x1, y1;
			graphicsState.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out x1, out y1);
			double x2, y2;
			graphicsState.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out x2, out y2);
			double x3, y3;
			graphicsState.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out x3, out y3);

			this.currentNode.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
			this.currentNode.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
			this.currentNode.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
			this.currentNode.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));

			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);

			if (closePath)
			{
				this.currentNode.Flags = 1;
			}

			this.currentNode.ColorSpace = graphicsState.StrokeColorSpace;
			this.currentNode.Color = graphicsState.StrokeColor;
			this.currentNode.Alpha = graphicsState.StrokeAlpha;
			this.currentNode.Pattern = graphicsState.StrokePattern;
			Array.Clear(this.currentNode.StrokeCtx.Beg, 0, this.currentNode.StrokeCtx.Beg.Length);
			Array.Clear(this.currentNode.StrokeCtx.Seg, 0, this.currentNode.StrokeCtx.Seg.Length);
			this.currentNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
			this.currentNode.StrokeCtx.LineCap = graphicsState.LineCap;
			this.currentNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
			this.currentNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
			this.currentNode.StrokeCtx.Sn = 0;
			this.currentNode.StrokeCtx.Bn = 0;
			this.currentNode.StrokeCtx.IsDot = false;
			this.currentNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
			this.currentNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
			this.currentNode.StrokeCtx.Toggle = false;
			this.currentNode.StrokeCtx.Offset = 0;
			this.currentNode.StrokeCtx.Phase = 0.0;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool closePath)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.FillPath);
			this.currentNode.Flags = 0;

			path.LoadDialog(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);

			double x0, y0;
			graphicsState.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out x0, out y0);
			double x1, y1;
			graphicsState.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out x1, out y1);
			double x2, y2;
			graphicsState.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out x2, out y2);
			double x3, y3;
			graphicsState.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out x3, out y3);

			this.currentNode.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
			this.currentNode.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
			this.currentNode.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
			this.currentNode.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));

			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.ColorSpace = graphicsState.FillColorSpace;
			this.currentNode.Color = graphicsState.FillColor;
			this.currentNode.Alpha = graphicsState.FillAlpha;
			this.currentNode.Pattern = graphicsState.FillPattern;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.currentNode.Flags = 0;

			if (closePath)
			{
				this.currentNode.Flags += 1;
			}

			if (fillMode == PdfFillMode.EvenOdd)
			{
				this.currentNode.Flags += 2;
			}

			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool textClip)
		{
			++graphicsState.ClipDepth;

			this.currentNode = this.PrepareNode(PdfRenderCommand.ClipPath);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.ColorSpace = graphicsState.FillColorSpace;
			this.currentNode.Color = graphicsState.FillColor;
			this.currentNode.Alpha = graphicsState.FillAlpha;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.currentNode.Flags = 0;

			if (fillMode == PdfFillMode.EvenOdd)
			{
				this.currentNode.Flags += 2;
			}

			if (textClip)
			{
				this.currentNode.Flags += 1;

				uint asn = (uint)(graphicsState.ConnectAssistant & 0xFF);
				this.currentNode.Flags += (asn << 24);
			}

			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
		{
			++graphicsState.ClipDepth;

			this.currentNode = this.PrepareNode(PdfRenderCommand.ClipStrokePath);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.ColorSpace = graphicsState.StrokeColorSpace;
			this.currentNode.Color = graphicsState.StrokeColor;
			this.currentNode.Alpha = graphicsState.StrokeAlpha;
			Array.Clear(this.currentNode.StrokeCtx.Beg, 0, this.currentNode.StrokeCtx.Beg.Length);
			Array.Clear(this.currentNode.StrokeCtx.Seg, 0, this.currentNode.StrokeCtx.Seg.Length);
			this.currentNode.StrokeCtx.LineJoin = graphicsState.LineJoin;
			this.currentNode.StrokeCtx.LineCap = graphicsState.LineCap;
			this.currentNode.StrokeCtx.LineWidth = graphicsState.LineWidth;
			this.currentNode.StrokeCtx.MiterLimit = graphicsState.MiterLimit;
			this.currentNode.StrokeCtx.Sn = 0;
			this.currentNode.StrokeCtx.Bn = 0;
			this.currentNode.StrokeCtx.IsDot = false;
			this.currentNode.StrokeCtx.DashPattern = graphicsState.DashPattern;
			this.currentNode.StrokeCtx.DashPhase = graphicsState.DashPhase;
			this.currentNode.StrokeCtx.Toggle = false;
			this.currentNode.StrokeCtx.Offset = 0;
			this.currentNode.StrokeCtx.Phase = 0.0;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool clipToBounds, bool useStrokeAlpha)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.FillShading);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = shading;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.Alpha = useStrokeAlpha ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;

			if (clipToBounds)
			{
				this.currentNode.Flags += 4;
			}

			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.FillImage);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = image;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.Alpha = graphicsState.FillAlpha;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.currentNode.Flags |= 16;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.FillImageMask);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = image;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.ColorSpace = graphicsState.FillColorSpace;
			this.currentNode.Color = graphicsState.FillColor;
			this.currentNode.Alpha = graphicsState.FillAlpha;
			this.currentNode.Pattern = graphicsState.FillPattern;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.BeginPatternTile);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = pattern;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndPatternTile(GraphicPattern pattern)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.EndPatternTile);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = pattern;
			this.currentNode.CTM = new PdfMatrix();
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix matrix, bool stroke)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.RenderPattern);
			this.currentNode.DisplayItem = new object[] { path, stroke ? graphicsState.StrokePattern : graphicsState.FillPattern };
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.Flags = stroke ? 8U : 0;
			this.currentNode.Alpha = stroke ? graphicsState.StrokeAlpha : graphicsState.FillAlpha;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.ReplaceClient != null)
			{
				this.currentNode = this.PrepareNode(PdfRenderCommand.BeginSoftMask);
				this.currentNode.Flags = 0;
				this.currentNode.DisplayItem = new object[] { graphicsState.ReplaceClient, bounds };
				this.currentNode.SoftMask = graphicsState.ReplaceClient;
				this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
				this.tileRenderer.NavigateNode(this.currentNode, this.settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndSoftMask(PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.ReplaceClient != null)
			{
				this.currentNode = this.PrepareNode(PdfRenderCommand.EndSoftMask);
				this.currentNode.Flags = 0;
				this.currentNode.DisplayItem = graphicsState.ReplaceClient;
				this.currentNode.SoftMask = graphicsState.ReplaceClient;
				this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
				this.tileRenderer.NavigateNode(this.currentNode, this.settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SetSoftMask(PdfRenderingGraphicsState graphicsState)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.SetSoftMask);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = graphicsState.ReplaceClient;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup(double[] bounds, double[] matrix, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.BeginTransparencyGroup);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = new object[] { group, matrix, bounds };
			this.currentNode.CTM.UpdateFrom(graphicsState.CTM);
			this.currentNode.Alpha = graphicsState.FillAlpha;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			graphicsState.FillAlpha = 1.0;
			graphicsState.StrokeAlpha = 1.0;
			graphicsState.BlendMode = PdfBlendMode.Normal;
			graphicsState.ReplaceClient = null;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
			this.currentNode = this.PrepareNode(PdfRenderCommand.EndTransparencyGroup);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = group;
			this.currentNode.CTM = new PdfMatrix();
			this.currentNode.Alpha = graphicsState.FillAlpha;
			this.currentNode.BlendMode = graphicsState.BlendMode;
			this.currentNode.SoftMask = graphicsState.ReplaceClient;
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CompleteParsing()
		{
			this.currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.tileRenderer.NavigateNode(this.currentNode, this.settings);
		}
	}

	internal class RenderDevice
	{
		protected PdfRenderNode currentNode;
		protected PdfRenderNode firstNode;

		internal RenderDevice()
		{
			this.currentNode = new PdfRenderNode(PdfRenderCommand.None);
			this.currentNode.CTM = new PdfMatrix();
			this.firstNode = this.currentNode;
		}

		internal PdfRenderNode CurrentNode
		{
			get
			{
				return this.currentNode;
			}
			set
			{
				this.currentNode = value;
			}
		}

		internal PdfRenderNode FirstNode
		{
			get
			{
				return this.firstNode;
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SaveGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SetBlendMode(PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool closePath)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool closePath)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool closePath)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool textClip)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndPath()
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool clipToBounds, bool useStrokeAlpha)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void FillImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndPatternTile(GraphicPattern pattern)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix matrix, bool stroke)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndSoftMask(PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void SetSoftMask(PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginGroupContent(double[] bounds, PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndGroupContent(PdfRenderingGraphicsState graphicsState)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void BeginTransparencyGroup(double[] bounds, double[] matrix, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CompleteParsing()
		{
		}
	}

	internal class RectanglePath : ExtensibleGraphicPath
	{
		internal RectanglePath(double[] rect)
			: base(8)
		{
			this.points[0] = rect[0];
			this.points[1] = rect[1];

			this.points[2] = rect[2];
			this.points[3] = rect[1];

			this.points[4] = rect[2];
			this.points[5] = rect[3];

			this.points[6] = rect[0];
			this.points[7] = rect[3];

			this.pointsCount = this.points.Length;
			this.pointsStart = 0;

			this.operators[0] = 0;
			this.operators[1] = 1;
			this.operators[2] = 1;
			this.operators[3] = 1;
			this.operators[4] = 5;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		internal override void BatchBuildAction()
		{
		}
	}

	internal class DoublePoint
	{
		double x, y;
		internal DoublePoint()
			: this(0.0, 0.0)
		{
		}

		internal DoublePoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = value;
			}
		}

		internal double Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = value;
			}
		}
	}
}
#endif
