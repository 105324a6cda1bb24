/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. cancelID holds the head and versionPosition the tail. Each method builds one node tagged
 * with a PdfRenderCommand, fills it from the PdfRenderingGraphicsState passed in, and appends it
 * at the tail, so node order is call order. Stroke and fill nodes also carry a device-space
 * bounding box, the clip methods raise state.ClipDepth, and the transparency-group method resets
 * parts of the state after recording them. DeleteQueue appends a closing ParseComplete node.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using Math = System.Math;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class OutlineConverter : ServerList
	{
		/// <summary>
		/// A null first node is replaced by a None node, so the list always has a head and
		/// appending at the tail needs no null check.
		/// </summary>
		internal OutlineConverter(PdfRenderNode firstNode)
		{
			cancelID = firstNode ?? new PdfRenderNode(PdfRenderCommand.None);
			versionPosition = cancelID;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildAspect(PdfRenderingGraphicsState state)
		{
			// Captures stroke colour space, colour, alpha, pattern, blend mode and soft mask as
			// they stand when the save is recorded.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = state.SearchDevice;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckVector(PdfRenderingGraphicsState state)
		{
			// The restore node records the same fields as the save node, read from the state
			// passed at restore time.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = state.SearchDevice;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateGroup(PdfRenderingGraphicsState state)
		{
			// A blend-mode change carries only the CTM and the new mode.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FindPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool markFlag)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// path.CheckVector writes the path's box, in path coordinates, into the four node
			// fields through the ref arguments.
			path.CheckVector(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			// The box is widened by half the line width before the transform, so the widening is
			// in path units; for example, width 4 turns box (10,10)-(20,30) into (8,8)-(22,32).
			double halfWidth = state.LineWidth / 2;
			node.LLX -= halfWidth;
			node.LLY -= halfWidth;
			node.URX += halfWidth;
			node.URY += halfWidth;
			double x1;
			double y1;
			// All four corners are mapped, so under rotation or skew the box spans the whole
			// transformed rectangle.
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			double x3, y3, x4, y4;
			state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
			state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
			// Min and max over the four mapped corners give the device box. If the CTM maps (x,y)
			// to (-y,x), the corners of (8,8)-(22,32) map to x values -8, -32, -32, -8 and y
			// values 8, 22, 8, 22, giving (-32,8)-(-8,22).
			node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			node.DisplayItem = path.SavePane();
			node.CTM = new PdfMatrix(state.CTM);
			// markFlag sets Flags to 1 by assignment, so a stroke node carries only bit 1.
			if (markFlag)
				node.Flags = 1;
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			// Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false on each new stroke
			// context, while the dash pattern and dash phase come from the state.
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markFlag)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			// The fill box is the path box without any half-width added, then mapped through the
			// CTM the same way as for strokes.
			path.CheckVector(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			double x3, y3, x4, y4;
			state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
			state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
			node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			node.DisplayItem = path.SavePane();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			// Flags is reset to 0 and then built from bits: 1 for markFlag and 2 for an even-odd
			// fill, so both together give 3.
			node.Flags = 0;
			if (markFlag)
				node.Flags += 1;
			if (fillMode == PdfFillMode.EvenOdd)
				node.Flags += 2;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisableComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markFlag)
		{
			// ClipDepth is raised before the node is built, and clip nodes record no bounding box.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
			node.DisplayItem = path.SavePane();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			node.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd)
				node.Flags += 2;
			if (markFlag)
			{
				node.Flags += 1;
				// The low byte of state.FreeAddin goes into the top 8 bits only when markFlag is
				// set; for example, FreeAddin 0x1234 with an even-odd fill gives 2 + 1 + (0x34 <<
				// 24) = 0x34000003.
				var moduleId = (uint)(state.FreeAddin & 0xff);
				node.Flags += moduleId << 24;
			}

			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// A stroke clip also raises ClipDepth and copies the stroke settings the same way
			// FindPane does, but it records no pattern and no bounding box.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			node.DisplayItem = path.SavePane();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PrintXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, bool markFlag, bool isStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			// Alpha comes from the stroke side when isStroke is set, and from the fill side
			// otherwise.
			node.Alpha = (!isStroke ? state.FillAlpha : state.StrokeAlpha);
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			// The value 4 is added to whatever Flags the node constructor left.
			if (markFlag)
				node.Flags += 4;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearBookmark(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			// 16 is OR-ed in, so any other bits already set are kept.
			node.Flags |= 16;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderProcess(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// An image mask takes the fill colour space, colour and pattern, which the plain image
			// node in ClearBookmark does not record.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckDomain(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(state.CTM);
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearMenu(GraphicPattern pattern)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = pattern;
			// The end-of-tile node gets a newly built PdfMatrix rather than a CTM, since no state
			// is passed in.
			node.CTM = new PdfMatrix();
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddStub(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the saved path first, then the fill or stroke
			// pattern chosen by isStroke.
			node.DisplayItem = new object[] { path.SavePane(), (!isStroke ? state.FillPattern : state.StrokePattern) };
			node.CTM = new PdfMatrix(state.CTM);
			node.Flags = (uint)(isStroke ? 8 : 0);
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UncheckEmulator(double[] values, PdfRenderingGraphicsState state)
		{
			// Begin and end soft-mask nodes are appended only when HideNode is set; otherwise the
			// call records nothing.
			if (state.HideNode != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new object[] { state.HideNode, values };
				node.SoftMask = state.HideNode;
				node.CTM = new PdfMatrix(state.CTM);
				versionPosition.Next = node;
				versionPosition = node;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachQueue(PdfRenderingGraphicsState state)
		{
			if (state.HideNode != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.HideNode;
				node.SoftMask = state.HideNode;
				node.CTM = new PdfMatrix(state.CTM);
				versionPosition.Next = node;
				versionPosition = node;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExtractFile(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end pair, a SetSoftMask node is appended even when HideNode is
			// null.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.HideNode;
			node.SoftMask = state.HideNode;
			node.CTM = new PdfMatrix(state.CTM);
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReduceSymbol(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The group comes first, followed by the two arrays in reverse parameter order:
			// secondValues, then firstValues.
			node.DisplayItem = new object[] { group, secondValues, firstValues };
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
			// The reset runs only after the node has captured alpha, blend mode and soft mask. The
			// group node therefore keeps the outer values, while nodes recorded afterwards see
			// alpha 1, Normal blending and no soft mask.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.HideNode = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UnregisterAddin(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = group;
			// The end-of-group node uses a new PdfMatrix rather than the CTM, and records alpha,
			// blend mode and mask from the state as it stands at that call.
			node.CTM = new PdfMatrix();
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.HideNode;
			versionPosition.Next = node;
			versionPosition = node;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DeleteQueue()
		{
			// The closing node carries no state and becomes the new tail.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			versionPosition.Next = node;
			versionPosition = node;
		}
	}
}
