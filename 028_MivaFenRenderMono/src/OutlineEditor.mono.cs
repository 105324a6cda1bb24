using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.ComponentModel;

namespace MivaFen.Render.Mono
{
#if MONO
	internal class OutlineEditor : EmulatorManager
	{
		internal OutlineEditor(PdfRenderNode node) { currentLog = node == null ? new PdfRenderNode(PdfRenderCommand.None) : node; reasonHeader = currentLog; }

		#region EmulatorManager implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortAddin(PdfRenderingGraphicsState state)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			n.DisplayItem = state.FormatBitmap;
			n.CTM = new PdfMatrix(state.CTM);
			n.ColorSpace = state.StrokeColorSpace;
			n.Color = state.StrokeColor;
			n.Alpha = state.StrokeAlpha;
			n.Pattern = state.StrokePattern;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindContext(PdfRenderingGraphicsState state) {
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			n.DisplayItem = state.FormatBitmap;
			n.CTM = new PdfMatrix(state.CTM);
			n.ColorSpace = state.StrokeColorSpace;
			n.Color = state.StrokeColor;
			n.Alpha = state.StrokeAlpha;
			n.Pattern = state.StrokePattern;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FormatProject(PdfRenderingGraphicsState state) {
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			n.CTM = new PdfMatrix(state.CTM);
			n.BlendMode = state.BlendMode;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.StrokePath);
			path.FindContext(ref n.LLX, ref n.LLY, ref n.URX, ref n.URY);

			double strokeExpand = state.LineWidth / 2.0;

			n.LLX -= strokeExpand;
			n.LLY -= strokeExpand;
			n.URX += strokeExpand;
			n.URY += strokeExpand;
			double minX, minY, maxX, maxY;
			state.CTM.TransformPoint(n.LLX, n.LLY, out minX, out minY);
			state.CTM.TransformPoint(n.URX, n.URY, out maxX, out maxY);
			n.LLX = System.Math.Min(minX, maxX);
			n.LLY = System.Math.Min(minY, maxY);
			n.URX = System.Math.Max(minX, maxX);
			n.URY = System.Math.Max(minY, maxY);

			n.DisplayItem = path.BuildCondition();
			n.CTM = new PdfMatrix(state.CTM);
			if (setFlag)
				n.Flags = 0x01;
			n.ColorSpace = state.StrokeColorSpace;
			n.Color = state.StrokeColor;
			n.Alpha = state.StrokeAlpha;
			n.Pattern = state.StrokePattern;
			n.StrokeCtx = new StrokeContext();
			n.StrokeCtx.LineJoin = state.LineJoin;
			n.StrokeCtx.LineCap = state.LineCap;
			n.StrokeCtx.LineWidth = state.LineWidth;
			n.StrokeCtx.MiterLimit = state.MiterLimit;
			n.StrokeCtx.Sn = 0;
			n.StrokeCtx.Bn = 0;
			n.StrokeCtx.IsDot = false;
			n.StrokeCtx.DashPattern = state.DashPattern;
			n.StrokeCtx.DashPhase = state.DashPhase;
			n.StrokeCtx.Toggle = false;
			n.StrokeCtx.Offset = 0;
			n.StrokeCtx.Phase = 0.0;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.FillPath);
			path.FindContext(ref n.LLX, ref n.LLY, ref n.URX, ref n.URY);
			double minX, minY, maxX, maxY;
			state.CTM.TransformPoint(n.LLX, n.LLY, out minX, out minY);
			state.CTM.TransformPoint(n.URX, n.URY, out maxX, out maxY);
			n.LLX = System.Math.Min(minX, maxX);
			n.LLY = System.Math.Min(minY, maxY);
			n.URX = System.Math.Max(minX, maxX);
			n.URY = System.Math.Max(minY, maxY);
			n.DisplayItem = path.BuildCondition();
			n.CTM = new PdfMatrix(state.CTM);
			n.ColorSpace = state.FillColorSpace;
			n.Color = state.FillColor;
			n.Alpha = state.FillAlpha;
			n.Pattern = state.FillPattern;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			n.Flags = 0;
			if (setFlag)
				n.Flags += 0x01;
			if (fillMode == PdfFillMode.Clip)
				n.Flags += 0x02;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.ClipPath);
			n.DisplayItem = path.BuildCondition();
			n.CTM = new PdfMatrix(state.CTM);
			n.ColorSpace = state.FillColorSpace;
			n.Color = state.FillColor;
			n.Alpha = state.FillAlpha;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			n.Flags = 0;

			if (fillMode == PdfFillMode.Clip)
				n.Flags += 0x02;
			if (setFlag)
			{
				n.Flags += 0x01;
				uint cookie = (uint)(state.QuoteDockingPane & 0xFF);
				n.Flags += (cookie << 24);
			}

			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateConfig(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			n.DisplayItem = path.BuildCondition();
			n.CTM = new PdfMatrix(state.CTM);
			n.ColorSpace = state.StrokeColorSpace;
			n.Color = state.StrokeColor;
			n.Alpha = state.StrokeAlpha;
			n.StrokeCtx = new StrokeContext();
			n.StrokeCtx.LineJoin = state.LineJoin;
			n.StrokeCtx.LineCap = state.LineCap;
			n.StrokeCtx.LineWidth = state.LineWidth;
			n.StrokeCtx.MiterLimit = state.MiterLimit;
			n.StrokeCtx.Sn = 0;
			n.StrokeCtx.Bn = 0;
			n.StrokeCtx.IsDot = false;
			n.StrokeCtx.DashPattern = state.DashPattern;
			n.StrokeCtx.DashPhase = state.DashPhase;
			n.StrokeCtx.Toggle = false;
			n.StrokeCtx.Offset = 0;
			n.StrokeCtx.Phase = 0.0;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddMemory(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.FillShading);
			n.DisplayItem = shading;
			n.CTM = new PdfMatrix(state.CTM);
			n.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			if (setFlag)
				n.Flags += 0x4;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanConnection(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.FillImage);
			n.DisplayItem = image;
			n.CTM = new PdfMatrix(state.CTM);
			n.Alpha = state.FillAlpha;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;

			n.Flags |= 0x10;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisableSolution(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			n.DisplayItem = image;
			n.CTM = new PdfMatrix(state.CTM);
			n.ColorSpace = state.FillColorSpace;
			n.Color = state.FillColor;
			n.Alpha = state.FillAlpha;
			n.Pattern = state.FillPattern;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitComponent(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			n.DisplayItem = pattern;
			n.CTM = new PdfMatrix(state.CTM);
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterSelection(GraphicPattern pattern)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			n.DisplayItem = pattern;
			n.CTM = new PdfMatrix();
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnablePlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			n.DisplayItem = new object[] { path.BuildCondition(), useStroke ? state.StrokePattern : state.FillPattern };
			n.CTM = new PdfMatrix(state.CTM);
			n.Flags = (uint)(useStroke ? 0x08 : 0x00);
			n.StrokeCtx = new StrokeContext();
			n.StrokeCtx.LineWidth = state.LineWidth;
			n.StrokeCtx.MiterLimit = state.MiterLimit;
			n.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewAddin(double[] values, PdfRenderingGraphicsState state)
		{
			if (state.RegisterAction != null)
			{
				PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				n.DisplayItem = new object[] { state.RegisterAction, values };
				n.SoftMask = state.RegisterAction;
				n.CTM = new PdfMatrix(state.CTM);
				reasonHeader.Next = n;
				reasonHeader = n;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Register(PdfRenderingGraphicsState state)
		{
			if (state.RegisterAction != null)
			{
				PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				n.DisplayItem = state.RegisterAction;
				n.SoftMask = state.RegisterAction;
				n.CTM = new PdfMatrix(state.CTM);
				reasonHeader.Next = n;
				reasonHeader = n;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveTeltanex(PdfRenderingGraphicsState state)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			n.DisplayItem = state.RegisterAction;
			n.SoftMask = state.RegisterAction;
			n.CTM = new PdfMatrix(state.CTM);
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectStream(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			n.DisplayItem = new object[] { group, secondValues, firstValues };
			n.CTM = new PdfMatrix(state.CTM);
			n.Alpha = state.FillAlpha;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;

			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.RegisterAction = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildProcess(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			n.DisplayItem = group;
			n.CTM = new PdfMatrix();
			n.Alpha = state.FillAlpha;
			n.BlendMode = state.BlendMode;
			n.SoftMask = state.RegisterAction;
			reasonHeader.Next = n;
			reasonHeader = n;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinPartition()
		{
			PdfRenderNode n = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			reasonHeader.Next = n;
			reasonHeader = n;
		}
		#endregion
	}
#endif
}
