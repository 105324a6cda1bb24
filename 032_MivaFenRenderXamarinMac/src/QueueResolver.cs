/*
 * Records graphics operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. pathMap holds the head and rootValues the tail. Each override builds a node, fills it from
 * the current PdfRenderingGraphicsState, sets the tail's Next to it and makes it the new tail, so
 * nodes stay in call order. Every node that takes state gets a fresh PdfMatrix built from
 * state.CTM rather than the state's own instance. SelectOptions appends the closing ParseComplete
 * node.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class QueueResolver : DirectoryList
	{
		internal QueueResolver(PdfRenderNode startNode)
		{
			// A null start node is replaced by a None command, so there is always a tail to append
			// to. Head and tail begin as the same node.
			this.pathMap = ((startNode != null) ? startNode : new PdfRenderNode(PdfRenderCommand.None));
			this.rootValues = this.pathMap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanEditor(PdfRenderingGraphicsState state)
		{
			// Save and restore nodes carry the stroke color space, color, alpha and pattern. They
			// carry no fill values.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			pdfRenderNode.DisplayItem = state.EditNetwork;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditEditor(PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			pdfRenderNode.DisplayItem = state.EditNetwork;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddFunction(PdfRenderingGraphicsState state)
		{
			// Only the CTM and the blend mode are recorded here.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.BlendMode = state.BlendMode;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GenerateDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// The path writes its user-space bounds into the node through the ref arguments. These
			// are then widened by half the line width, since a stroke reaches that far past the
			// path. For example, bounds (0,0)-(10,10) with width 2 become (-1,-1)-(11,11).
			path.EditEditor(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			double halfWidth = state.LineWidth / 2.0;
			pdfRenderNode.LLX -= halfWidth;
			pdfRenderNode.LLY -= halfWidth;
			pdfRenderNode.URX += halfWidth;
			pdfRenderNode.URY += halfWidth;
			double x1;
			double y1;
			// All four corners are transformed and the min and max are taken, so the box stays
			// axis-aligned in device space even when the CTM rotates or skews. For a CTM that
			// scales by 2, (-1,-1)-(11,11) becomes (-2,-2)-(22,22).
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x4, out y4);
			pdfRenderNode.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			pdfRenderNode.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			pdfRenderNode.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			pdfRenderNode.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			pdfRenderNode.DisplayItem = path.CloneRegistry();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			if (flag)
			{
				pdfRenderNode.Flags = 1U;
			}
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			// The per-stroke dash progress fields start from zero, false or 0.0. Only the dash
			// pattern and phase come from the state.
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReplacePage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Same bounding-box step as the stroke, but without widening by the line width.
			path.EditEditor(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(pdfRenderNode.LLX, pdfRenderNode.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(pdfRenderNode.URX, pdfRenderNode.LLY, out x4, out y4);
			pdfRenderNode.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			pdfRenderNode.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			pdfRenderNode.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			pdfRenderNode.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
			pdfRenderNode.DisplayItem = path.CloneRegistry();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			// Flags start at 0, and the two bits add independently: flag gives 1 and fill mode 2
			// gives 2, so both together give 3.
			pdfRenderNode.Flags = 0U;
			if (flag)
			{
				pdfRenderNode.Flags += 1U;
			}
			if (fillMode == (PdfFillMode)2)
			{
				pdfRenderNode.Flags += 2U;
			}
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SearchAspect(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// The clip depth on the caller's state is raised before the node is built, so each
			// clip call leaves state.ClipDepth one higher. No bounding box is computed for clips.
			int clipDepth = state.ClipDepth;
			state.ClipDepth = clipDepth + 1;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			pdfRenderNode.DisplayItem = path.CloneRegistry();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			pdfRenderNode.Flags = 0U;
			if (fillMode == (PdfFillMode)2)
			{
				pdfRenderNode.Flags += 2U;
			}
			if (flag)
			{
				pdfRenderNode.Flags += 1U;
				// Only when flag is set, the low byte of DisableToolbox is packed into the top
				// byte of Flags. For example, 0x1234 gives 0x34, so with fill mode 2 the flags
				// become 0x34000003.
				uint extraBits = (uint)(state.DisableToolbox & 255);
				pdfRenderNode.Flags += extraBits << 24;
			}
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Also increments state.ClipDepth. This is the stroke variant, so it records stroke
			// color and the stroke context instead of fill values.
			int clipDepth = state.ClipDepth;
			state.ClipDepth = clipDepth + 1;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			pdfRenderNode.DisplayItem = path.CloneRegistry();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeAspect(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			pdfRenderNode.DisplayItem = shading;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// useStroke picks which alpha applies to the shading; flag adds bit 4.
			pdfRenderNode.Alpha = ((!useStroke) ? state.FillAlpha : state.StrokeAlpha);
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			if (flag)
			{
				pdfRenderNode.Flags += 4U;
			}
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildToolbar(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			pdfRenderNode.DisplayItem = image;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			// Bit 16 is OR'd into whatever flags the node starts with. No color space or color is
			// recorded for this command.
			pdfRenderNode.Flags |= 16U;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachStream(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			pdfRenderNode.DisplayItem = image;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// Unlike FillImage, this records the fill color space, color and pattern along with
			// the image.
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowMethod(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExitDirectory(GraphicPattern pattern)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			// This command gets a new parameterless PdfMatrix instead of a CTM, because no state
			// is passed in.
			pdfRenderNode.CTM = new PdfMatrix();
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisableFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the cloned path at 0 and the pattern at 1. Which
			// pattern is stored depends on useStroke, which also sets flag 8 and selects the
			// alpha.
			object[] items = new object[2];
			items[0] = path.CloneRegistry();
			int patternIndex = 1;
			GraphicPattern pattern;
			if (useStroke)
			{
				pattern = state.StrokePattern;
			}
			else
			{
				pattern = state.FillPattern;
			}
			items[patternIndex] = pattern;
			pdfRenderNode.DisplayItem = items;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Flags = (uint)(useStroke ? 8 : 0);
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DeleteQueue(double[] bounds, PdfRenderingGraphicsState state)
		{
			// A begin node is appended only when a soft mask is set, and the same test guards
			// ShowAddin's end node. With no mask, neither node appears.
			if (state.RebuildToolbar != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				// The mask and the bounds travel together in one array, in that order.
				pdfRenderNode.DisplayItem = new object[]
				{
					state.RebuildToolbar,
					bounds
				};
				pdfRenderNode.SoftMask = state.RebuildToolbar;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				this.rootValues.Next = pdfRenderNode;
				this.rootValues = pdfRenderNode;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowAddin(PdfRenderingGraphicsState state)
		{
			if (state.RebuildToolbar != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				pdfRenderNode.DisplayItem = state.RebuildToolbar;
				pdfRenderNode.SoftMask = state.RebuildToolbar;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				this.rootValues.Next = pdfRenderNode;
				this.rootValues = pdfRenderNode;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisableCommand(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask calls, this always appends a node, even when
			// RebuildToolbar is null.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			pdfRenderNode.DisplayItem = state.RebuildToolbar;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildClient(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem is the array group, matrix, bounds, in that order.
			pdfRenderNode.DisplayItem = new object[]
			{
				group,
				matrix,
				bounds
			};
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
			// The node has already captured the current alpha, blend mode and soft mask. The state
			// is then reset to alpha 1.0, blend mode 0 and no mask. Moving these resets above the
			// node would record the reset values instead.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = 0;
			state.RebuildToolbar = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachBuilder(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			pdfRenderNode.DisplayItem = group;
			// The end node records whatever alpha, blend mode and mask the state holds at this
			// point, not the values saved at the group's start.
			pdfRenderNode.CTM = new PdfMatrix();
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.RebuildToolbar;
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectOptions()
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.rootValues.Next = pdfRenderNode;
			this.rootValues = pdfRenderNode;
		}
	}
}
