/*
 * Turns drawing callbacks from the PathDesigner base into render commands for a tile renderer.
 * Each override sets a command on outputToken through DeleteBookmark and copies the needed parts
 * of the graphics state into it: matrix, color space, color, alpha, pattern, blend mode, soft
 * mask, stroke settings or a bounding box. It then passes the node, with the stored settings, to
 * renderer.OpenAddin. Except in OrderEmulator, which builds a fresh node, the same outputToken is
 * reused from call to call, so any field a method does not assign keeps the value left by the
 * previous command.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace SeldaZo
{
	internal class ConfigAttribute : PathDesigner
	{
		/// <summary>
		/// Passed unchanged with every node to the renderer.
		/// </summary>
		private PdfRendererSettings settings;

		/// <summary>
		/// Receives every node this class builds; also exposed through SelectToolbox.
		/// </summary>
		private PdfTileRenderer renderer;

		internal PdfTileRenderer SelectToolbox
		{
			get
			{
				return renderer;
			}
		}

		internal ConfigAttribute(PdfTileRenderer tileRenderer, PdfRendererSettings rendererSettings)
		{
			renderer = tileRenderer;
			settings = rendererSettings;
			// The stroke context is created once here and reused by every stroke and stroke-clip
			// command, which clear and reset it before each use.
			outputToken.StrokeCtx = new StrokeContext();
		}

		/// <summary>
		/// Sets the command on the shared node and returns that same node, so callers assign it
		/// back to outputToken and then overwrite only the fields they need.
		/// </summary>
		internal virtual PdfRenderNode DeleteBookmark(PdfRenderCommand command)
		{
			outputToken.Command = command;
			return outputToken;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortAction(PdfRenderingGraphicsState state)
		{
			// Save and restore both carry the stroke-side color space, color, alpha and pattern of
			// the state, not the fill side.
			outputToken = DeleteBookmark(PdfRenderCommand.SaveGraphicsState);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = state.TestMemory;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.ColorSpace = state.StrokeColorSpace;
			outputToken.Color = state.StrokeColor;
			outputToken.Alpha = state.StrokeAlpha;
			outputToken.Pattern = state.StrokePattern;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceBuilder(PdfRenderingGraphicsState state)
		{
			// Same field set as SortAction; only the command differs.
			outputToken = DeleteBookmark(PdfRenderCommand.RestoreGraphicsState);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = state.TestMemory;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.ColorSpace = state.StrokeColorSpace;
			outputToken.Color = state.StrokeColor;
			outputToken.Alpha = state.StrokeAlpha;
			outputToken.Pattern = state.StrokePattern;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FormatQueue(PdfRenderingGraphicsState state)
		{
			// Only the matrix and blend mode are refreshed; color, alpha and the other fields stay
			// as the previous command left them on the reused node.
			outputToken = DeleteBookmark(PdfRenderCommand.SetBlendMode);
			outputToken.Flags = 0u;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.BlendMode = state.BlendMode;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortPackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.StrokePath);
			outputToken.Flags = 0u;
			// LoadDomain fills the node's LLX, LLY, URX and URY with the path's bounds in user
			// space before they are widened and transformed.
			path.LoadDomain(ref outputToken.LLX, ref outputToken.LLY, ref outputToken.URX, ref outputToken.URY);
			// Half the line width is added on every side because the stroke reaches that far past
			// the path; bounds (0,0)-(10,10) with width 2 become (-1,-1)-(11,11).
			double halfLineWidth = state.LineWidth / 2.0;
			outputToken.LLX -= halfLineWidth;
			outputToken.LLY -= halfLineWidth;
			outputToken.URX += halfLineWidth;
			outputToken.URY += halfLineWidth;
			double x;
			double y;
			// Only the lower-left and upper-right corners are mapped through the CTM, and Min and
			// Max then reorder them, so a flipping matrix y' = -y that turns -1 and 11 into 1 and
			// -11 still yields LLY = -11 and URY = 1.
			state.CTM.TransformPoint(outputToken.LLX, outputToken.LLY, out x, out y);
			double x2;
			double y2;
			state.CTM.TransformPoint(outputToken.URX, outputToken.URY, out x2, out y2);
			outputToken.LLX = Math.Min(x, x2);
			outputToken.LLY = Math.Min(y, y2);
			outputToken.URX = Math.Max(x, x2);
			outputToken.URY = Math.Max(y, y2);
			outputToken.DisplayItem = path;
			outputToken.CTM.UpdateFrom(state.CTM);
			// Bit 0 marks the flagged case and is the only flag bit a stroke sets.
			if (flagged)
			{
				outputToken.Flags = 1u;
			}
			outputToken.ColorSpace = state.StrokeColorSpace;
			outputToken.Color = state.StrokeColor;
			outputToken.Alpha = state.StrokeAlpha;
			outputToken.Pattern = state.StrokePattern;
			// Clearing the arrays and zeroing Sn, Bn, Offset, Phase, IsDot and Toggle removes
			// whatever the previous stroke left in the shared context before the new line style is
			// copied in.
			Array.Clear(outputToken.StrokeCtx.Beg, 0, outputToken.StrokeCtx.Beg.Length);
			Array.Clear(outputToken.StrokeCtx.Seg, 0, outputToken.StrokeCtx.Seg.Length);
			outputToken.StrokeCtx.LineJoin = state.LineJoin;
			outputToken.StrokeCtx.LineCap = state.LineCap;
			outputToken.StrokeCtx.LineWidth = state.LineWidth;
			outputToken.StrokeCtx.MiterLimit = state.MiterLimit;
			outputToken.StrokeCtx.Sn = 0;
			outputToken.StrokeCtx.Bn = 0;
			outputToken.StrokeCtx.IsDot = false;
			outputToken.StrokeCtx.DashPattern = state.DashPattern;
			outputToken.StrokeCtx.DashPhase = state.DashPhase;
			outputToken.StrokeCtx.Toggle = false;
			outputToken.StrokeCtx.Offset = 0;
			outputToken.StrokeCtx.Phase = 0.0;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseFunction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.FillPath);
			outputToken.Flags = 0u;
			// Same bounds-to-device step as SortPackage, but without the half-line-width margin.
			path.LoadDomain(ref outputToken.LLX, ref outputToken.LLY, ref outputToken.URX, ref outputToken.URY);
			double x;
			double y;
			state.CTM.TransformPoint(outputToken.LLX, outputToken.LLY, out x, out y);
			double x2;
			double y2;
			state.CTM.TransformPoint(outputToken.URX, outputToken.URY, out x2, out y2);
			outputToken.LLX = Math.Min(x, x2);
			outputToken.LLY = Math.Min(y, y2);
			outputToken.URX = Math.Max(x, x2);
			outputToken.URY = Math.Max(y, y2);
			outputToken.DisplayItem = path;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.ColorSpace = state.FillColorSpace;
			outputToken.Color = state.FillColor;
			outputToken.Alpha = state.FillAlpha;
			outputToken.Pattern = state.FillPattern;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			// Flags is built as flagged (1) plus winding (2): a flagged winding fill gets 3, an
			// unflagged one 2, and any other fill mode adds nothing.
			outputToken.Flags = 0u;
			if (flagged)
			{
				outputToken.Flags++;
			}
			if (fillMode == PdfFillMode.Winding)
			{
				outputToken.Flags += 2u;
			}
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			// Each clip command raises the caller's ClipDepth by one, so this method changes the
			// passed state as well as emitting a node.
			state.ClipDepth++;
			outputToken = DeleteBookmark(PdfRenderCommand.ClipPath);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = path;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.ColorSpace = state.FillColorSpace;
			outputToken.Color = state.FillColor;
			outputToken.Alpha = state.FillAlpha;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			outputToken.Flags = 0u;
			if (fillMode == PdfFillMode.Winding)
			{
				outputToken.Flags += 2u;
			}
			// When flagged, bit 0 is set and the low byte of PublishForm is packed into bits 24 to
			// 31; PublishForm 0x1234 with a flagged winding clip gives 1 + 2 + (0x34 << 24) =
			// 0x34000003.
			if (flagged)
			{
				outputToken.Flags++;
				uint extra = (uint)(state.PublishForm & 0xFF);
				outputToken.Flags += extra << 24;
			}
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clipping also raises ClipDepth and resets the shared stroke context in the
			// same way as SortPackage, but computes no bounding box.
			state.ClipDepth++;
			outputToken = DeleteBookmark(PdfRenderCommand.ClipStrokePath);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = path;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.ColorSpace = state.StrokeColorSpace;
			outputToken.Color = state.StrokeColor;
			outputToken.Alpha = state.StrokeAlpha;
			Array.Clear(outputToken.StrokeCtx.Beg, 0, outputToken.StrokeCtx.Beg.Length);
			Array.Clear(outputToken.StrokeCtx.Seg, 0, outputToken.StrokeCtx.Seg.Length);
			outputToken.StrokeCtx.LineJoin = state.LineJoin;
			outputToken.StrokeCtx.LineCap = state.LineCap;
			outputToken.StrokeCtx.LineWidth = state.LineWidth;
			outputToken.StrokeCtx.MiterLimit = state.MiterLimit;
			outputToken.StrokeCtx.Sn = 0;
			outputToken.StrokeCtx.Bn = 0;
			outputToken.StrokeCtx.IsDot = false;
			outputToken.StrokeCtx.DashPattern = state.DashPattern;
			outputToken.StrokeCtx.DashPhase = state.DashPhase;
			outputToken.StrokeCtx.Toggle = false;
			outputToken.StrokeCtx.Offset = 0;
			outputToken.StrokeCtx.Phase = 0.0;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneNetwork(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool stroke)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.FillShading);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = shading;
			outputToken.CTM.UpdateFrom(state.CTM);
			// Alpha comes from the stroke or fill side according to stroke, and flagged adds bit 2
			// (value 4).
			outputToken.Alpha = (stroke ? state.StrokeAlpha : state.FillAlpha);
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			if (flagged)
			{
				outputToken.Flags += 4u;
			}
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortTextFile(GraphicImage image, PdfRenderingGraphicsState state)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.FillImage);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = image;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.Alpha = state.FillAlpha;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			// Images always get bit 4 (0x10), so Flags ends as 16 here.
			outputToken.Flags = outputToken.Flags | 0x10u;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestPackage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// An image mask takes color space, color and pattern from the fill state, unlike
			// FillImage, which carries only alpha, blend mode and soft mask.
			outputToken = DeleteBookmark(PdfRenderCommand.FillImageMask);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = image;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.ColorSpace = state.FillColorSpace;
			outputToken.Color = state.FillColor;
			outputToken.Alpha = state.FillAlpha;
			outputToken.Pattern = state.FillPattern;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeployTreeNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.BeginPatternTile);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = pattern;
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildPartition(GraphicPattern pattern)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.EndPatternTile);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = pattern;
			// The end of a pattern tile carries a new default matrix instead of the state's CTM.
			outputToken.CTM = new PdfMatrix();
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckAddin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.RenderPattern);
			// The node carries both the path and the pattern picked from the stroke or fill side;
			// Flags 8 marks the stroke case.
			outputToken.DisplayItem = new object[2]
			{
				path,
				stroke ? state.StrokePattern : state.FillPattern
			};
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.Flags = (uint)(stroke ? 8 : 0);
			outputToken.Alpha = (stroke ? state.StrokeAlpha : state.FillAlpha);
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenMenu(double[] values, PdfRenderingGraphicsState state)
		{
			// Soft mask begin and end are emitted only when GenerateRegistry is set; with none,
			// nothing reaches the renderer.
			if (state.GenerateRegistry != null)
			{
				outputToken = DeleteBookmark(PdfRenderCommand.BeginSoftMask);
				outputToken.Flags = 0u;
				outputToken.DisplayItem = new object[2]
				{
					state.GenerateRegistry,
					values
				};
				outputToken.SoftMask = state.GenerateRegistry;
				outputToken.CTM.UpdateFrom(state.CTM);
				renderer.OpenAddin(outputToken, settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideServer(PdfRenderingGraphicsState state)
		{
			if (state.GenerateRegistry != null)
			{
				outputToken = DeleteBookmark(PdfRenderCommand.EndSoftMask);
				outputToken.Flags = 0u;
				outputToken.DisplayItem = state.GenerateRegistry;
				outputToken.SoftMask = state.GenerateRegistry;
				outputToken.CTM.UpdateFrom(state.CTM);
				renderer.OpenAddin(outputToken, settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeFunction(PdfRenderingGraphicsState state)
		{
			// Unlike begin and end, this command is sent even when GenerateRegistry is null.
			outputToken = DeleteBookmark(PdfRenderCommand.SetSoftMask);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = state.GenerateRegistry;
			outputToken.SoftMask = state.GenerateRegistry;
			outputToken.CTM.UpdateFrom(state.CTM);
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckSymbol(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.BeginTransparencyGroup);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = new object[3]
			{
				group,
				matrix,
				bounds
			};
			// The node records the current alpha, blend mode and soft mask. The state is then
			// reset to alpha 1, Normal blending and no soft mask, so the group's content is drawn
			// without them while the recorded values travel with the node.
			outputToken.CTM.UpdateFrom(state.CTM);
			outputToken.Alpha = state.FillAlpha;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			state.FillAlpha = (state.StrokeAlpha = 1.0);
			state.BlendMode = PdfBlendMode.Normal;
			state.GenerateRegistry = null;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateComponent(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			outputToken = DeleteBookmark(PdfRenderCommand.EndTransparencyGroup);
			outputToken.Flags = 0u;
			outputToken.DisplayItem = group;
			// The end node uses a default matrix and takes alpha, blend mode and soft mask from
			// the state passed in.
			outputToken.CTM = new PdfMatrix();
			outputToken.Alpha = state.FillAlpha;
			outputToken.BlendMode = state.BlendMode;
			outputToken.SoftMask = state.GenerateRegistry;
			renderer.OpenAddin(outputToken, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderEmulator()
		{
			// The completion signal uses a newly created node, which replaces the reused one.
			outputToken = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.OpenAddin(outputToken, settings);
		}
	}
}
