/*
 * Turns each rendering hook into a record on one reusable PdfRenderNode and hands it to the tile
 * renderer. Every override except CompleteParsing calls PrepareNode, which by default stamps the
 * command onto the existing node rather than making a new one. The override then copies the
 * relevant parts of the graphics state and the bounds or display items onto the node, and passes
 * node and settings to renderer.UncheckBookmark. Because the same node is overwritten by the next
 * hook, the renderer sees each operation's values only until then. CompleteParsing is the one
 * override that builds a fresh node.
 */
using System;
using MivaFen.Rendering;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class TileRenderCommandHandler : RenderCommandHandler
	{
		/// <summary>
		/// Handed along with every node to the renderer; this class never reads its contents.
		/// </summary>
		private PdfRendererSettings settings;

		/// <summary>
		/// Receives every recorded node through UncheckBookmark, one call per hook.
		/// </summary>
		private PdfTileRenderer renderer;

		internal TileRenderCommandHandler(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// Created once on the shared node. Since PrepareNode reuses that node, every stroke
			// and clip-stroke operation writes into this same StrokeContext, which is why those
			// hooks clear its buffers and counters first.
			currentNode.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer Renderer
		{
			get
			{
				return renderer;
			}
		}

		/// <summary>
		/// The default keeps the node object and only changes its Command, so fields a hook does
		/// not set keep the previous operation's values. An override could return another node, and
		/// every hook stores the result back into currentNode.
		/// </summary>
		internal virtual PdfRenderNode PrepareNode(PdfRenderCommand command)
		{
			currentNode.Command = command;
			return currentNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			// Records the stroke-side color space, color, alpha and pattern, not the fill ones,
			// together with blend mode and soft mask; RestoreGraphicsState records exactly the
			// same fields.
			currentNode = PrepareNode(PdfRenderCommand.SaveGraphicsState);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = state.RemoveSymbol;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			currentNode.Pattern = state.StrokePattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			currentNode = PrepareNode(PdfRenderCommand.RestoreGraphicsState);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = state.RemoveSymbol;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			currentNode.Pattern = state.StrokePattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SetBlendMode(PdfRenderingGraphicsState state)
		{
			// Only flags, matrix and blend mode are updated; color, alpha and pattern stay
			// whatever the previous hook left on the reused node.
			currentNode = PrepareNode(PdfRenderCommand.SetBlendMode);
			currentNode.Flags = 0u;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.BlendMode = state.BlendMode;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			currentNode = PrepareNode(PdfRenderCommand.StrokePath);
			currentNode.Flags = 0u;
			// The four bound fields are passed by reference and afterwards treated as the path's
			// box in path coordinates.
			path.IncreasePage(ref currentNode.LLX, ref currentNode.LLY, ref currentNode.URX, ref currentNode.URY);
			// The box is widened by half the line width on every side before transforming; for
			// example, box (0,0)-(10,20) with width 2 becomes (-1,-1)-(11,21).
			double halfWidth = state.LineWidth / 2.0;
			currentNode.LLX -= halfWidth;
			currentNode.LLY -= halfWidth;
			currentNode.URX += halfWidth;
			currentNode.URY += halfWidth;
			double x1;
			double y1;
			// Only the two opposite corners are mapped through the CTM, so the result is the box
			// spanned by those two points; a uniform scale of 2 turns the example into
			// (-2,-2)-(22,42).
			state.CTM.TransformPoint(currentNode.LLX, currentNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(currentNode.URX, currentNode.URY, out x2, out y2);
			// Min and max restore lower-left/upper-right order when the matrix flips an axis; for
			// example, a y scale of -1 sends -1 to 1 and 21 to -21.
			currentNode.LLX = Math.Min(x1, x2);
			currentNode.LLY = Math.Min(y1, y2);
			currentNode.URX = Math.Max(x1, x2);
			currentNode.URY = Math.Max(y1, y2);
			currentNode.DisplayItem = path;
			currentNode.CTM.UpdateFrom(state.CTM);
			// This is an assignment, not an addition: Flags is 1 when flag is true and stays 0
			// otherwise.
			if (flag)
			{
				currentNode.Flags = 1u;
			}
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			currentNode.Pattern = state.StrokePattern;
			// The StrokeContext is shared across operations, so its buffers, counters, dot state
			// and dash progress are reset here to keep the previous stroke's values out of this
			// one.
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
			currentNode.StrokeCtx.Phase = 0.0;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			currentNode = PrepareNode(PdfRenderCommand.FillPath);
			currentNode.Flags = 0u;
			// Same bounds step as StrokePath, but with no line-width padding.
			path.IncreasePage(ref currentNode.LLX, ref currentNode.LLY, ref currentNode.URX, ref currentNode.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(currentNode.LLX, currentNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(currentNode.URX, currentNode.URY, out x2, out y2);
			currentNode.LLX = Math.Min(x1, x2);
			currentNode.LLY = Math.Min(y1, y2);
			currentNode.URX = Math.Max(x1, x2);
			currentNode.URY = Math.Max(y1, y2);
			currentNode.DisplayItem = path;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.FillColorSpace;
			currentNode.Color = state.FillColor;
			currentNode.Alpha = state.FillAlpha;
			currentNode.Pattern = state.FillPattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			// Flag bits add up: 1 for flag and 2 for even-odd, so both together give 3.
			currentNode.Flags = 0u;
			if (flag)
			{
				currentNode.Flags += 1u;
			}
			if (fillMode == PdfFillMode.EvenOdd)
			{
				currentNode.Flags += 2u;
			}
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// This changes the caller's state: ClipDepth goes up by one on every clip, before the
			// node is recorded.
			state.ClipDepth++;
			currentNode = PrepareNode(PdfRenderCommand.ClipPath);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = path;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.FillColorSpace;
			currentNode.Color = state.FillColor;
			currentNode.Alpha = state.FillAlpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			currentNode.Flags = 0u;
			if (fillMode == PdfFillMode.EvenOdd)
			{
				currentNode.Flags += 2u;
			}
			if (flag)
			{
				currentNode.Flags += 1u;
				// Only when flag is true is the low byte of state.DisableRegistry packed into bits
				// 24–31. For example, even-odd, flag true and DisableRegistry 3 give 2 + 1 + (3 <<
				// 24) = 50331651, and a value of 259 would be cut to 3.
				uint depthBits = (uint)(state.DisableRegistry & 255);
				currentNode.Flags += depthBits << 24;
			}
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Same ClipDepth increment as ClipPath; this variant records stroke color and full
			// stroke settings instead of fill data, and sets no flag bits.
			state.ClipDepth++;
			currentNode = PrepareNode(PdfRenderCommand.ClipStrokePath);
			currentNode.Flags = 0u;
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
			currentNode.StrokeCtx.Phase = 0.0;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
		{
			currentNode = PrepareNode(PdfRenderCommand.FillShading);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = shading;
			currentNode.CTM.UpdateFrom(state.CTM);
			PdfRenderNode pdfRenderNode = currentNode;
			double alpha;
			// isStroke only chooses which alpha is recorded; flag adds bit 4, separate from the
			// bits 1 and 2 used by path operations.
			if (!isStroke)
			{
				alpha = state.FillAlpha;
			}
			else
			{
				alpha = state.StrokeAlpha;
			}
			pdfRenderNode.Alpha = alpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			if (flag)
			{
				currentNode.Flags += 4u;
			}
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			currentNode = PrepareNode(PdfRenderCommand.FillImage);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = image;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.Alpha = state.FillAlpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			// Flags was just zeroed, so every image node carries exactly 16.
			currentNode.Flags |= 16u;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			currentNode = PrepareNode(PdfRenderCommand.FillImageMask);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = image;
			currentNode.CTM.UpdateFrom(state.CTM);
			// Unlike FillImage, this records fill color space, color and pattern and sets no flag
			// bit.
			currentNode.ColorSpace = state.FillColorSpace;
			currentNode.Color = state.FillColor;
			currentNode.Alpha = state.FillAlpha;
			currentNode.Pattern = state.FillPattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			currentNode = PrepareNode(PdfRenderCommand.BeginPatternTile);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = pattern;
			currentNode.CTM.UpdateFrom(state.CTM);
			// Besides the pattern, only matrix and soft mask are recorded; alpha, color and blend
			// mode remain from earlier operations on the reused node.
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EndPatternTile(GraphicPattern pattern)
		{
			currentNode = PrepareNode(PdfRenderCommand.EndPatternTile);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = pattern;
			// A new matrix object replaces the node's CTM instead of being copied into. Later
			// hooks' UpdateFrom calls therefore write into this new object, not the one the
			// constructor made.
			currentNode.CTM = new PdfMatrix();
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool isStroke)
		{
			currentNode = PrepareNode(PdfRenderCommand.RenderPattern);
			PdfRenderNode pdfRenderNode = currentNode;
			// DisplayItem becomes a two-element array: the path first, then the fill or stroke
			// pattern picked by isStroke.
			object[] items = new object[2];
			items[0] = path;
			GraphicPattern graphicPattern;
			if (!isStroke)
			{
				graphicPattern = state.FillPattern;
			}
			else
			{
				graphicPattern = state.StrokePattern;
			}
			items[1] = graphicPattern;
			pdfRenderNode.DisplayItem = items;
			currentNode.CTM.UpdateFrom(state.CTM);
			// Flags is assigned outright rather than zeroed and added to: 8 for stroke patterns, 0
			// otherwise.
			currentNode.Flags = (isStroke ? 8u : 0u);
			currentNode.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state)
		{
			// Nothing is recorded when no soft mask is set, so a call without a mask produces no
			// node; EndSoftMask applies the same test.
			if (state.ListMenu != null)
			{
				currentNode = PrepareNode(PdfRenderCommand.BeginSoftMask);
				currentNode.Flags = 0u;
				// DisplayItem holds the mask object and then the bounds array.
				currentNode.DisplayItem = new object[]
				{
					state.ListMenu,
					bounds
				};
				currentNode.SoftMask = state.ListMenu;
				currentNode.CTM.UpdateFrom(state.CTM);
				renderer.UncheckBookmark(currentNode, settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EndSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.ListMenu != null)
			{
				currentNode = PrepareNode(PdfRenderCommand.EndSoftMask);
				currentNode.Flags = 0u;
				currentNode.DisplayItem = state.ListMenu;
				currentNode.SoftMask = state.ListMenu;
				currentNode.CTM.UpdateFrom(state.CTM);
				renderer.UncheckBookmark(currentNode, settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SetSoftMask(PdfRenderingGraphicsState state)
		{
			// Unlike the begin/end pair, this records even when ListMenu is null, so the renderer
			// can receive a node whose mask is null.
			currentNode = PrepareNode(PdfRenderCommand.SetSoftMask);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = state.ListMenu;
			currentNode.SoftMask = state.ListMenu;
			currentNode.CTM.UpdateFrom(state.CTM);
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup(double[] groupBounds, double[] groupMatrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			currentNode = PrepareNode(PdfRenderCommand.BeginTransparencyGroup);
			currentNode.Flags = 0u;
			// The order inside DisplayItem is group, matrix, bounds, which differs from the
			// parameter order.
			currentNode.DisplayItem = new object[]
			{
				group,
				groupMatrix,
				groupBounds
			};
			currentNode.CTM.UpdateFrom(state.CTM);
			// The group's alpha, blend mode and soft mask are captured on the node before the
			// state is reset. The state is then set to alpha 1, Normal blend and no soft mask, so
			// hooks called afterwards record those neutral values; this method does not put the
			// old ones back.
			currentNode.Alpha = state.FillAlpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.ListMenu = null;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			currentNode = PrepareNode(PdfRenderCommand.EndTransparencyGroup);
			currentNode.Flags = 0u;
			currentNode.DisplayItem = group;
			// As in EndPatternTile, a fresh matrix replaces the CTM; alpha, blend mode and soft
			// mask are read from the state as it is now.
			currentNode.CTM = new PdfMatrix();
			currentNode.Alpha = state.FillAlpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.ListMenu;
			renderer.UncheckBookmark(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CompleteParsing()
		{
			// A brand-new node replaces the shared one, so currentNode no longer refers to the
			// node that holds the StrokeContext, and CurrentNode and RootNode now differ.
			currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.UncheckBookmark(currentNode, settings);
		}
	}
}
