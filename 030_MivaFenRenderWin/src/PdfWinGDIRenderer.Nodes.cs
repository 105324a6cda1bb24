using System;
using System.Linq;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents PdfRenderNode handler which invoked before every page rendering operation.
	/// </summary>
	/// <seealso cref="MivaFen.Rendering.Core.PdfRenderNode"/>
	internal class PaneType : StoreToken
	{

		/// <summary>
		/// Initializes new PaneType instance.
		/// </summary>
		/// <param name="node">The PdfRenderNode to associate with PdfRenderNodeRef.</param>
		internal PaneType(PdfRenderNode node)
		{
			// A null head is replaced by a None node, so the chain always has a head and the tail
			// below is never null.
			this.keywords = node ?? new PdfRenderNode(PdfRenderCommand.None);

			// The tail starts at the head; every handler links its node after the tail and then
			// advances the tail, so nodes stay in call order.
			this.syncObjectLength = this.keywords;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterOutline(PdfRenderingGraphicsState renderingState)
		{
			// The save node snapshots the current stroke colour, alpha, pattern, blend mode and
			// soft mask, not the fill ones.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			renderNode.DisplayItem = renderingState.SearchServer;
			// The CTM is copied, so later changes to the state matrix do not alter a node already
			// in the chain.
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.ColorSpace = renderingState.StrokeColorSpace;
			renderNode.Color = renderingState.StrokeColor;
			renderNode.Alpha = renderingState.StrokeAlpha;
			renderNode.Pattern = renderingState.StrokePattern;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTextFile(PdfRenderingGraphicsState renderingState)
		{
			// The restore node records the state as it is after the restore, with the same
			// stroke-side fields as the save node.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			renderNode.DisplayItem = renderingState.SearchServer;
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.ColorSpace = renderingState.StrokeColorSpace;
			renderNode.Color = renderingState.StrokeColor;
			renderNode.Alpha = renderingState.StrokeAlpha;
			renderNode.Pattern = renderingState.StrokePattern;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinActivator(PdfRenderingGraphicsState renderingState)
		{
			// Only the CTM and blend mode are recorded; colour and mask fields keep their
			// defaults.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.BlendMode = renderingState.BlendMode;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}
		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="shape">The PdfRenderShape to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
		/// <param name="isAxiallyAligned">True when path is axially aligned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddFunction(ExtensibleGraphicPath shape, PdfRenderingGraphicsState renderingState, bool isAxiallyAligned)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// Fills the node's bounds with the path box in user space; they are transformed to
			// device space below.
			shape.ConnectGroup(
				ref renderNode.LLX,
				ref renderNode.LLY,
				ref renderNode.URX,
				ref renderNode.URY);
			// Half the line width is added on every side so the box covers the stroke. For
			// example, a width of 4 grows a 10 by 10 box to 14 by 14.
			double lineWidth = renderingState.LineWidth / 2;
			renderNode.LLX -= lineWidth;
			renderNode.LLY -= lineWidth;
			renderNode.URX += lineWidth;
			renderNode.URY += lineWidth;
			double ax;
			double ay;
			// Only two opposite corners are transformed, so the box is exact under scale and
			// translation but may be too small under rotation or skew.
			renderingState.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out ax, out ay);
			double cx;
			double cy;
			renderingState.CTM.TransformPoint(renderNode.URX, renderNode.URY, out cx, out cy);
			// Min and max put the corners back in order when the CTM flips an axis.
			renderNode.LLX = Math.Min(ax, cx);
			renderNode.LLY = Math.Min(ay, cy);
			renderNode.URX = Math.Max(ax, cx);
			renderNode.URY = Math.Max(ay, cy);
			renderNode.DisplayItem = shape.SplitMenu();
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			// Flag bit 1 marks an axis-aligned path.
			if (isAxiallyAligned)
				renderNode.Flags = 1;
			renderNode.ColorSpace = renderingState.StrokeColorSpace;
			renderNode.Color = renderingState.StrokeColor;
			renderNode.Alpha = renderingState.StrokeAlpha;
			renderNode.Pattern = renderingState.StrokePattern;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineJoin = renderingState.LineJoin;
			renderNode.StrokeCtx.LineCap = renderingState.LineCap;
			renderNode.StrokeCtx.LineWidth = renderingState.LineWidth;
			renderNode.StrokeCtx.MiterLimit = renderingState.MiterLimit;
			// The dash-walk fields start at zero so stroking begins at the start of the dash
			// pattern, offset only by DashPhase.
			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = renderingState.DashPattern;
			renderNode.StrokeCtx.DashPhase = renderingState.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="shape">The PdfRenderShape to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
		/// <param name="fillMode">The type of fill algorithm to use.</param>
		/// <param name="isAxiallyAligned">True when path is axially aligned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderReference(ExtensibleGraphicPath shape, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool isAxiallyAligned)
		{
			// A fill node takes its box, colour, alpha and pattern from the fill side of the
			// state.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			shape.ConnectGroup(
				ref renderNode.LLX,
				ref renderNode.LLY,
				ref renderNode.URX,
				ref renderNode.URY);
			// As with the stroke node, only two corners are transformed, and no line width is
			// added.
			double ax;
			double ay;
			renderingState.CTM.TransformPoint(renderNode.LLX, renderNode.LLY, out ax, out ay);
			double cx;
			double cy;
			renderingState.CTM.TransformPoint(renderNode.URX, renderNode.URY, out cx, out cy);
			renderNode.LLX = Math.Min(ax, cx);
			renderNode.LLY = Math.Min(ay, cy);
			renderNode.URX = Math.Max(ax, cx);
			renderNode.URY = Math.Max(ay, cy);
			renderNode.DisplayItem = shape.SplitMenu();
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.ColorSpace = renderingState.FillColorSpace;
			renderNode.Color = renderingState.FillColor;
			renderNode.Alpha = renderingState.FillAlpha;
			renderNode.Pattern = renderingState.FillPattern;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			// Flags: bit 1 means axis-aligned and bit 2 means even-odd. For example, an
			// axis-aligned even-odd fill gives 3, and non-zero winding adds nothing.
			renderNode.Flags = 0;
			if (isAxiallyAligned)
				++renderNode.Flags;
			if (fillMode == PdfFillMode.EvenOdd)
				renderNode.Flags += 2;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="shape">The PdfRenderShape of the PdfRenderNode.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
		/// <param name="fillMode">The type of fill algorithm to use.</param>
		/// <param name="isAxiallyAligned">True when path is axially aligned.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterActivator(ExtensibleGraphicPath shape, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool isAxiallyAligned)
		{
			// The clip depth is raised before the node is built, so every clip node, aligned or
			// not, counts toward it.
			renderingState.ClipDepth = renderingState.ClipDepth + 1;
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			renderNode.DisplayItem = shape.SplitMenu();
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.ColorSpace = renderingState.FillColorSpace;
			renderNode.Color = renderingState.FillColor;
			renderNode.Alpha = renderingState.FillAlpha;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			renderNode.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd)
				renderNode.Flags += 2;
			// For an axis-aligned clip, the low byte of BatchBuildConfig is stored in bits 24 to
			// 31 of Flags. For example, 0x05 with even-odd gives 0x05000003. Bits 3 to 23 are left
			// clear.
			if (isAxiallyAligned)
			{
				++renderNode.Flags;
				uint axiallyClipDepth = (uint)(renderingState.BatchBuildConfig & 0xFF);
				renderNode.Flags += axiallyClipDepth << 24;
			}
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}
		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="shape">The PdfRenderShape to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewStore(ExtensibleGraphicPath shape, PdfRenderingGraphicsState renderingState)
		{
			// A stroke clip also raises the clip depth, but it records no bounds and sets no
			// flags.
			renderingState.ClipDepth = renderingState.ClipDepth + 1;
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			renderNode.DisplayItem = shape.SplitMenu();
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.ColorSpace = renderingState.StrokeColorSpace;
			renderNode.Color = renderingState.StrokeColor;
			renderNode.Alpha = renderingState.StrokeAlpha;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineJoin = renderingState.LineJoin;
			renderNode.StrokeCtx.LineCap = renderingState.LineCap;
			renderNode.StrokeCtx.LineWidth = renderingState.LineWidth;
			renderNode.StrokeCtx.MiterLimit = renderingState.MiterLimit;
			renderNode.StrokeCtx.Sn = 0;
			renderNode.StrokeCtx.Bn = 0;
			renderNode.StrokeCtx.IsDot = false;
			renderNode.StrokeCtx.DashPattern = renderingState.DashPattern;
			renderNode.StrokeCtx.DashPhase = renderingState.DashPhase;
			renderNode.StrokeCtx.Toggle = false;
			renderNode.StrokeCtx.Offset = 0;
			renderNode.StrokeCtx.Phase = 0;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}
		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="shading">The PdfRenderShading to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
		/// <param name="isAxiallyAligned">True when shading is axially aligned.</param>
		/// <param name="stroke">True to use the stroke alpha, false to use the fill alpha.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveForm(GraphicShading shading, PdfRenderingGraphicsState renderingState, bool isAxiallyAligned, bool stroke)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			renderNode.DisplayItem = shading;
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			// The stroke argument picks which alpha the shading uses; colour and pattern are not
			// recorded.
			renderNode.Alpha = stroke ? renderingState.StrokeAlpha : renderingState.FillAlpha;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			// Flag bit 4 marks an axis-aligned shading; it is separate from the path flags 1 and
			// 2.
			if (isAxiallyAligned)
				renderNode.Flags += 4;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="image">The PdfRenderImage to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisablePartition(GraphicImage image, PdfRenderingGraphicsState renderingState)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			renderNode.DisplayItem = image;
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.Alpha = renderingState.FillAlpha;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			// Flag bit 0x10 marks an image node; it is ORed so that any earlier bits are kept.
			renderNode.Flags = renderNode.Flags | 0x10;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="mask">The PdfRenderImageMask to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertClient(GraphicImage mask, PdfRenderingGraphicsState renderingState)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			renderNode.DisplayItem = mask;
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.ColorSpace = renderingState.FillColorSpace;
			renderNode.Color = renderingState.FillColor;
			renderNode.Alpha = renderingState.FillAlpha;
			renderNode.Pattern = renderingState.FillPattern;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="pattern">The PdfRenderPattern to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDialog(GraphicPattern pattern, PdfRenderingGraphicsState renderingState)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			renderNode.DisplayItem = pattern;
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="pattern">The PdfRenderPattern whose tile ends.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitMenu(GraphicPattern pattern)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			renderNode.DisplayItem = pattern;
			// The end-of-tile node uses an identity matrix instead of the current CTM.
			renderNode.CTM = new PdfMatrix();
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="shape">The PdfRenderShape to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
		/// <param name="tilingPatternCTM">The PdfMatrix CTM of Tiling pattern by which given path was tranformed.</param>
		/// <param name="stroke">True to stroke the given path, false to fill it.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDirectory(ExtensibleGraphicPath shape, PdfRenderingGraphicsState renderingState, PdfMatrix tilingPatternCTM, bool stroke)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem holds a two-element array: the path, then the stroke or fill pattern,
			// picked by the stroke argument.
			renderNode.DisplayItem = new object[] { shape.SplitMenu(), stroke ? renderingState.StrokePattern : renderingState.FillPattern };
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			// Flag bit 8 marks a stroked pattern; without it the path is filled.
			renderNode.Flags = stroke ? (uint)8 : (uint)0;
			renderNode.StrokeCtx = new StrokeContext();
			renderNode.StrokeCtx.LineWidth = renderingState.LineWidth;
			renderNode.StrokeCtx.MiterLimit = renderingState.MiterLimit;
			renderNode.Alpha = stroke ? renderingState.StrokeAlpha : renderingState.FillAlpha;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}
		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="bbox">The array of numbers specifying the pane bounding box, in default coordinates.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDockingPane(double[] bbox, PdfRenderingGraphicsState renderingState)
		{
			// Without an active soft mask nothing is appended, so begin and end soft-mask nodes
			// appear only in pairs made while a mask is set.
			if (renderingState.AttachBuilder != null)
			{
				PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				// DisplayItem is an array: the mask, then the bounding box.
				renderNode.DisplayItem = new object[] { renderingState.AttachBuilder, bbox };
				renderNode.SoftMask = renderingState.AttachBuilder;
				renderNode.CTM = new PdfMatrix(renderingState.CTM);
				this.syncObjectLength.Next = renderNode;
				this.syncObjectLength = renderNode;
			}
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckSelection(PdfRenderingGraphicsState renderingState)
		{
			// This matches the null check in ShowDockingPane, so no end node is added without a
			// begin node.
			if (renderingState.AttachBuilder != null)
			{
				PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				renderNode.DisplayItem = renderingState.AttachBuilder;
				renderNode.SoftMask = renderingState.AttachBuilder;
				renderNode.CTM = new PdfMatrix(renderingState.CTM);
				this.syncObjectLength.Next = renderNode;
				this.syncObjectLength = renderNode;
			}
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowMenuItem(PdfRenderingGraphicsState renderingState)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			renderNode.DisplayItem = renderingState.AttachBuilder;
			renderNode.SoftMask = renderingState.AttachBuilder;
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="bbox">The array of numbers specifying the transparency group bounding box, in default coordinates.</param>
		/// <param name="matrix">The transparency group matrix.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
		/// <param name="transparencyGroup">The PdfTransparencyGroup to be rendered.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseDeployment(double[] bbox, double[] matrix, PdfRenderingGraphicsState renderingState, PdfTransparencyGroup transparencyGroup)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem order is group, matrix, bbox, and readers of the node depend on it.
			renderNode.DisplayItem = new object[] { transparencyGroup, matrix, bbox };
			renderNode.CTM = new PdfMatrix(renderingState.CTM);
			renderNode.Alpha = renderingState.FillAlpha;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;

			// Once the group's alpha, blend mode and mask are recorded on its node, they are reset
			// in the state so the group's contents are drawn plainly and the effect is applied
			// once, when the group is composited.
			renderingState.FillAlpha = 1.0;
			renderingState.StrokeAlpha = 1.0;
			renderingState.BlendMode = PdfBlendMode.Normal;
			renderingState.AttachBuilder = null;
		}

		/// <summary>
		/// Handles new PdfRenderNode instance before handing it over to the context processing methods.
		/// </summary>
		/// <param name="transparencyGroup">The PdfTransparencyGroup to be rendered.</param>
		/// <param name="renderingState">The PdfRenderingGraphicsState to use to render current node.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseAssistant(PdfRenderingGraphicsState renderingState, PdfTransparencyGroup transparencyGroup)
		{
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			renderNode.DisplayItem = transparencyGroup;
			// Like the end-of-tile node, this uses an identity matrix.
			renderNode.CTM = new PdfMatrix();
			renderNode.Alpha = renderingState.FillAlpha;
			renderNode.BlendMode = renderingState.BlendMode;
			renderNode.SoftMask = renderingState.AttachBuilder;
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}

		/// <summary>
		/// Indicates that render node handler has parsed all nodes form current surface and can start a rendering process.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployPath()
		{
			// The ParseComplete node ends the chain; nodes after it are not part of this page.
			PdfRenderNode renderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.syncObjectLength.Next = renderNode;
			this.syncObjectLength = renderNode;
		}
	}
}
