/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. Each override builds one node tagged with a PdfRenderCommand and copies into it the parts
 * of the graphics state that command needs, such as matrix, colour, alpha, pattern, blend mode,
 * soft mask and stroke settings. It then links the node after the current tail and makes it the
 * new tail. The head is fixed at construction, so whoever holds it can walk the nodes in call
 * order, and SaveSymbol appends a ParseComplete node. A few calls also change the passed state:
 * clip calls raise ClipDepth, and opening a transparency group resets alpha, blend mode and soft
 * mask.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
 
namespace MivaFen.Render.Mono
{
	internal class FormTable : ResourceStream
	{
		/// <summary>
		/// colorDisposed keeps the head and optionsAvailable the tail. Both start as the given
		/// node, or as a new None node when head is null, so every append can write tail.Next
		/// without a null check.
		/// </summary>
		internal FormTable(PdfRenderNode head)
		{
			this.colorDisposed = head ?? new PdfRenderNode(PdfRenderCommand.None);
			this.optionsAvailable = this.colorDisposed;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeployIcon(PdfRenderingGraphicsState state)
		{
			// Save nodes take the stroke-side colour space, colour, alpha and pattern plus blend
			// mode and soft mask. No fill colour is stored.
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			descriptor.DisplayItem = state.RebuildAspect;
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.ColorSpace = state.StrokeColorSpace;
			descriptor.Color = state.StrokeColor;
			descriptor.Alpha = state.StrokeAlpha;
			descriptor.Pattern = state.StrokePattern;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			// Every method here appends the same way: link after the tail, then advance the tail.
			// Swapping these two lines would make the new node point to itself.
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertStore(PdfRenderingGraphicsState state)
		{
			// Restore nodes store the same set of fields as save nodes, tagged
			// RestoreGraphicsState instead.
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			descriptor.DisplayItem = state.RebuildAspect;
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.ColorSpace = state.StrokeColorSpace;
			descriptor.Color = state.StrokeColor;
			descriptor.Alpha = state.StrokeAlpha;
			descriptor.Pattern = state.StrokePattern;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveAddin(PdfRenderingGraphicsState state)
		{
			// A blend-mode change records only the matrix and blend mode. Colour, alpha and soft
			// mask stay unset on this node.
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.BlendMode = state.BlendMode;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// path.InsertStore fills the node's four bound fields through ref arguments; they are
			// in the space before the CTM is applied below.
			path.InsertStore(ref descriptor.LLX, ref descriptor.LLY, ref descriptor.URX, ref descriptor.URY);
			// The box is widened by half the line width on each side, since a stroke reaches that
			// far past the path. For example, LineWidth 4 over x 10..20 gives 8..22.
			double halfLineWidth = state.LineWidth / 2.0;
			descriptor.LLX -= halfLineWidth;
			descriptor.LLY -= halfLineWidth;
			descriptor.URX += halfLineWidth;
			descriptor.URY += halfLineWidth;
			double x1;
			double y1;
			// Only two opposite corners go through the CTM, and Min/Max reorder the results so LL
			// stays below UR even when the matrix flips an axis. For example, y' = 800 - y maps 8
			// to 792 and 22 to 778, giving LLY 778 and URY 792.
			state.CTM.TransformPoint(descriptor.LLX, descriptor.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(descriptor.URX, descriptor.URY, out x2, out y2);
			descriptor.LLX = Math.Min(x1, x2);
			descriptor.LLY = Math.Min(y1, y2);
			descriptor.URX = Math.Max(x1, x2);
			descriptor.URY = Math.Max(y1, y2);			
			descriptor.DisplayItem = path.ReplaceContext();
			descriptor.CTM = new PdfMatrix(state.CTM);
			// On stroke nodes, flag sets Flags to 1; nothing else is stored in Flags here.
			if (flag)
			{
				descriptor.Flags = 1;
			}
			descriptor.ColorSpace = state.StrokeColorSpace;
			descriptor.Color = state.StrokeColor;
			descriptor.Alpha = state.StrokeAlpha;
			descriptor.Pattern = state.StrokePattern;
			// Line join, cap, width, miter limit and dash settings come from the state, and the
			// other stroke fields start at zero or false. Each stroke node gets its own new
			// StrokeContext.
			StrokeContext ctx = new StrokeContext();
			ctx.LineJoin = state.LineJoin;
			ctx.LineCap = state.LineCap;
			ctx.LineWidth = state.LineWidth;
			ctx.MiterLimit = state.MiterLimit;
			ctx.Sn = 0;
			ctx.Bn = 0;
			ctx.IsDot = false;
			ctx.DashPattern = state.DashPattern;
			ctx.DashPhase = state.DashPhase;
			ctx.Toggle = false;
			ctx.Offset = 0;
			ctx.Phase = 0.0;
			descriptor.StrokeCtx = ctx;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;			
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds get no half-line-width padding, because a fill covers only the path area
			// itself.
			path.InsertStore(ref descriptor.LLX, ref descriptor.LLY, ref descriptor.URX, ref descriptor.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(descriptor.LLX, descriptor.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(descriptor.URX, descriptor.URY, out x2, out y2);
			descriptor.LLX = Math.Min(x1, x2);
			descriptor.LLY = Math.Min(y1, y2);
			descriptor.URX = Math.Max(x1, x2);
			descriptor.URY = Math.Max(y1, y2);
			descriptor.DisplayItem = path.ReplaceContext();
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.ColorSpace = state.FillColorSpace;
			descriptor.Color = state.FillColor;
			descriptor.Alpha = state.FillAlpha;
			descriptor.Pattern = state.FillPattern;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			// Flags starts from zero, adds 1 when flag is set and adds 2 for even-odd filling. So
			// flag with EvenOdd gives 3, and neither gives 0.
			descriptor.Flags = 0;
			if (flag)
			{
				descriptor.Flags++;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				descriptor.Flags += 2;
			}
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// Each recorded clip raises the state's ClipDepth by one before the node is built; the
			// node itself does not store the depth.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.ClipPath);
			// Clip nodes get no bounding box. Only the path, matrix, fill-side colour, blend mode
			// and soft mask are stored.
			descriptor.DisplayItem = path.ReplaceContext();
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.ColorSpace = state.FillColorSpace;
			descriptor.Color = state.FillColor;
			descriptor.Alpha = state.FillAlpha;
			descriptor.BlendMode = state.BlendMode;			
			descriptor.SoftMask = state.DeleteClient;
			// Bit values: 2 for even-odd and 1 when flag is set; with flag, the low byte of
			// PrintView also goes into the top byte. For example, EvenOdd, flag and PrintView
			// 0x1A3 give 2 + 1 + (0xA3 << 24) = 0xA3000003.
			descriptor.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				descriptor.Flags += 2;
			}
			if (flag)
			{
				descriptor.Flags++;
				uint printing_rendering_hint = (uint) (state.PrintView & 0xFF);
				descriptor.Flags += printing_rendering_hint << 24;
			}
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clips also raise ClipDepth and store a full StrokeContext. Unlike StrokePath
			// nodes, they carry no bounds and no pattern.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			descriptor.DisplayItem = path.ReplaceContext();
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.ColorSpace = state.StrokeColorSpace;
			descriptor.Color = state.StrokeColor;
			descriptor.Alpha = state.StrokeAlpha;
			StrokeContext ctx = new StrokeContext();
			ctx.LineJoin = state.LineJoin;
			ctx.LineCap = state.LineCap;
			ctx.LineWidth = state.LineWidth;
			ctx.MiterLimit = state.MiterLimit;
			ctx.Sn = 0;
			ctx.Bn = 0;
			ctx.IsDot = false;
			ctx.DashPattern = state.DashPattern;
			ctx.DashPhase = state.DashPhase;
			ctx.Toggle = false;
			ctx.Offset = 0;
			ctx.Phase = 0.0;
			descriptor.StrokeCtx = ctx;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveAssembly(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.FillShading);
			descriptor.DisplayItem = shading;
			descriptor.CTM = new PdfMatrix(state.CTM);
			// useStroke picks whether the shading node takes the stroke or the fill alpha; the
			// shading object itself goes in DisplayItem.
			descriptor.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			// flag adds 4 to whatever Flags value the new node starts with.
			if (flag)
			{
				descriptor.Flags += 4;
			}
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindControl(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.FillImage);
			descriptor.DisplayItem = image;
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.Alpha = state.FillAlpha;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			// FillImage nodes get bit value 16 and store no colour, colour space or pattern.
			// Image-mask nodes below do store the fill colour space, colour and pattern.
			descriptor.Flags |= 16;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterSolution(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			descriptor.DisplayItem = image;
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.ColorSpace = state.FillColorSpace;
			descriptor.Color = state.FillColor;
			descriptor.Alpha = state.FillAlpha;
			descriptor.Pattern = state.FillPattern;
			descriptor.BlendMode = state.BlendMode;			
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadAspect(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Nodes appended between this call and ExitBookmark sit between the BeginPatternTile
			// and EndPatternTile nodes in the list.
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			descriptor.DisplayItem = pattern;
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitBookmark(GraphicPattern pattern)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			descriptor.DisplayItem = pattern;
			// The end node gets a PdfMatrix built with no arguments rather than the current CTM.
			descriptor.CTM = new PdfMatrix();
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path at index 0 and, chosen by useStroke,
			// the stroke or fill pattern at index 1. Flags 8 marks the stroke case, and only line
			// width and miter limit go into the StrokeContext.
			descriptor.DisplayItem = new object[] { path.ReplaceContext(), useStroke ? state.StrokePattern : state.FillPattern };
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.Flags = useStroke ? (uint) 8 : (uint) 0;
			descriptor.StrokeCtx = new StrokeContext();
			descriptor.StrokeCtx.LineWidth = state.LineWidth;
			descriptor.StrokeCtx.MiterLimit = state.MiterLimit;
			descriptor.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;			
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckDrive(double[] values, PdfRenderingGraphicsState state)
		{
			// Nothing is appended when the state has no soft mask. When one is set, DisplayItem
			// holds the mask at index 0 and values at index 1.
			if (state.DeleteClient != null)
			{
				PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				descriptor.DisplayItem = new object[]{state.DeleteClient, values};
				descriptor.SoftMask = state.DeleteClient;
				descriptor.CTM = new PdfMatrix(state.CTM);
				this.optionsAvailable.Next = descriptor;
				this.optionsAvailable = descriptor;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectPane(PdfRenderingGraphicsState state)
		{
			// Same guard as UncheckDrive: a null DeleteClient appends nothing.
			if (state.DeleteClient != null)
			{
				PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				descriptor.DisplayItem = state.DeleteClient;
				descriptor.SoftMask = state.DeleteClient;
				descriptor.CTM = new PdfMatrix(state.CTM);
				this.optionsAvailable.Next = descriptor;
				this.optionsAvailable = descriptor;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteNetwork(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end calls, this node is appended even when DeleteClient is
			// null; its DisplayItem and SoftMask are then null.
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			descriptor.DisplayItem = state.DeleteClient;
			descriptor.SoftMask = state.DeleteClient;
			descriptor.CTM = new PdfMatrix(state.CTM);
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Uncheck(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The array order is group, secondValues, firstValues, the reverse of the parameter
			// order, so code reading this node must index it that way.
			descriptor.DisplayItem =  new object[]{group, secondValues, firstValues};
			descriptor.CTM = new PdfMatrix(state.CTM);
			descriptor.Alpha = state.FillAlpha;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
			// The group node has already captured alpha, blend mode and soft mask. These are then
			// reset to 1.0, Normal and null, so nodes recorded after this call carry the reset
			// values rather than the group's.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.DeleteClient = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisableMenu(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			descriptor.DisplayItem =  group;
			// Like EndPatternTile, the end node uses a PdfMatrix built with no arguments. Alpha,
			// blend mode and soft mask are whatever the state holds when this is called.
			descriptor.CTM = new PdfMatrix();
			descriptor.Alpha = state.FillAlpha;
			descriptor.BlendMode = state.BlendMode;
			descriptor.SoftMask = state.DeleteClient;
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveSymbol()
		{
			// The ParseComplete node carries only its command; no graphics state is copied into
			// it.
			PdfRenderNode descriptor = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.optionsAvailable.Next = descriptor;
			this.optionsAvailable = descriptor;
		}
	}
}
