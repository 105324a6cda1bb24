/*
 * Builds a singly linked display list for a page. Each override creates a PdfRenderNode for one
 * drawing command, copies the parts of the graphics state that command needs, and appends the node
 * at the tail. dataList holds the head and captionInstance the tail, so nodes stay in call order.
 * Most nodes get their own PdfMatrix built from the current CTM rather than a reference to
 * state.CTM. Flags packs per-command options as bit values.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac {
	
	/// <summary>
	/// Records the rendering commands of a PDF page as a linked list of render nodes.
	/// </summary>
	internal class PluginProvider : PageSettings {
		internal PluginProvider(PdfRenderNode rootNode) {
			// Without a root node, a None node serves as head. Appending starts right after the
			// head, so the first recorded node becomes its Next.
			dataList = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
			captionInstance = dataList;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreeForm(PdfRenderingGraphicsState state) {
			// Save records the stroke-side color space, color, alpha and pattern with the blend
			// mode and soft mask; the restore node below records the same set.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = state.ViewMethod;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TestDrive(PdfRenderingGraphicsState state) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = state.ViewMethod;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideEmulator(PdfRenderingGraphicsState state) {
			// A blend mode change records only the CTM and the blend mode.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ListAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// Bounds are filled by path.TestDrive through ref arguments, then widened by half the
			// line width in user space to cover the stroke's thickness: a box from 10 to 20 with
			// width 4 becomes 8 to 22.
			path.TestDrive(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			double halfWidth = state.LineWidth / 2;
			node.LLX -= halfWidth;
			node.LLY -= halfWidth;
			node.URX += halfWidth;
			node.URY += halfWidth;
			double x1; double y1;
			// Only the two opposite corners go through the CTM, and Min/Max reorder them so an
			// axis flip still leaves LL below UR: y 10 and 20 under a y scale of -1 map to -10 and
			// -20, giving LLY -20 and URY -10.
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			double x2; double y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);
			node.DisplayItem = path.EditOutline();
			node.CTM = new PdfMatrix(state.CTM);
			// Flags is set to 1 only when flagged; otherwise it keeps its initial value.
			if (flagged)
				node.Flags = 1;
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			// StrokeCtx copies join, cap, width, miter limit, dash pattern and dash phase from the
			// state. It also sets Sn, Bn, Offset and Phase to 0 and IsDot and Toggle to false.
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
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds use the path box without widening and map through the CTM as the stroke
			// bounds do.
			path.TestDrive(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			double x1; double y1;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			double x2; double y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);
			node.DisplayItem = path.EditOutline();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			// Value 1 marks flagged and value 2 marks even-odd filling, so a flagged even-odd fill
			// gets 3 and a plain nonzero fill gets 0.
			node.Flags = 0;
			if (flagged) {
				++node.Flags;
			}
			if (fillMode == PdfFillMode.EvenOdd) {
				node.Flags += 2;
			}
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SortMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged) {
			// Each clip raises state.ClipDepth before its node is recorded; nothing in this class
			// lowers it.
			++state.ClipDepth;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
			node.DisplayItem = path.EditOutline();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			node.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd) {
				node.Flags += 2;
			}
			// A flagged clip also stores the low byte of state.ClearConnection in the top 8 bits:
			// with ClearConnection 3, flagged and even-odd, Flags becomes 1 + 2 + (3 << 24) =
			// 0x03000003.
			if (flagged) {
				++node.Flags;
				uint level = (uint)(state.ClearConnection & 0xFF);
				node.Flags += level << 24;
			}
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CleanReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
			++state.ClipDepth;
			// A stroke clip records the stroke color side and a StrokeCtx filled as in StrokePath,
			// but no bounds and no flags.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			node.DisplayItem = path.EditOutline();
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
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinNode(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStrokeAlpha) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			// useStrokeAlpha selects which alpha applies, and flagged adds 4 to Flags.
			node.Alpha = useStrokeAlpha ? state.StrokeAlpha : state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			if (flagged) {
				node.Flags += 4;
			}
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ConnectOutline(GraphicImage image, PdfRenderingGraphicsState state) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			// Images set the value 16 in Flags and record fill alpha but no color space, color or
			// pattern.
			node.Flags |= 16;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinImage(GraphicImage image, PdfRenderingGraphicsState state) {
			// Unlike FillImage, an image mask records the fill color space, color and pattern and
			// leaves Flags untouched.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideResource(GraphicPattern pattern, PdfRenderingGraphicsState state) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = pattern;
			// The begin-tile node records the CTM and soft mask. The end-tile node below carries
			// the same pattern object but a default-constructed PdfMatrix.
			node.CTM = new PdfMatrix(state.CTM);
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckActivator(GraphicPattern pattern) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix();
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreaseCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path outline and the pattern for the chosen
			// side. Flags 8 marks stroking, and only width and miter limit go into StrokeCtx.
			node.DisplayItem = new Object[] {
				path.EditOutline(),
				stroke ? state.StrokePattern : state.FillPattern
			};
			node.CTM = new PdfMatrix(state.CTM);
			node.Flags = stroke ? (uint)8 : (uint)0;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OrderTemplate(double[] values, PdfRenderingGraphicsState state) {
			// Begin and end soft-mask nodes are recorded only when a soft mask is set, while the
			// SetSoftMask node below is recorded even when it is null.
			if (state.SplitToolbar != null) {
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new Object[] {
					state.SplitToolbar,
					values
				};
				node.SoftMask = state.SplitToolbar;
				node.CTM = new PdfMatrix(state.CTM);
				captionInstance.Next = node;
				captionInstance = node;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EnableView(PdfRenderingGraphicsState state) {
			if (state.SplitToolbar != null) {
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.SplitToolbar;
				node.SoftMask = state.SplitToolbar;
				node.CTM = new PdfMatrix(state.CTM);
				captionInstance.Next = node;
				captionInstance = node;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeleteStub(PdfRenderingGraphicsState state) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.SplitToolbar;
			node.SoftMask = state.SplitToolbar;
			node.CTM = new PdfMatrix(state.CTM);
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ShowPane(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem order is group, secondValues, firstValues, the reverse of the parameter
			// order for the two arrays.
			node.DisplayItem = new Object[] {
				group,
				secondValues,
				firstValues
			};
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
			// Once the group node has captured the current alpha, blend mode and soft mask, the
			// state is reset to alpha 1, Normal and no soft mask, so nodes recorded afterwards
			// carry these values until the state changes again.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.SplitToolbar = null;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisconnectSymbol(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = group;
			// The end-group node takes the state's alpha, blend mode and soft mask as they are
			// now, with a default-constructed PdfMatrix instead of the CTM.
			node.CTM = new PdfMatrix();
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SplitToolbar;
			captionInstance.Next = node;
			captionInstance = node;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinLine() {
			// The ParseComplete node carries only its command and is appended like any other node.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			captionInstance.Next = node;
			captionInstance = node;
		}
	}
}
