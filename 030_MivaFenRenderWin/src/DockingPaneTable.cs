/*
 * Turns each drawing event from a graphics state walker into a PdfRenderNode and hands it to the
 * PdfTileRenderer through JoinBuilder, together with the settings given at construction. The
 * events cover saving and restoring state, blend changes, strokes, fills, clips, shadings, images,
 * pattern tiles, soft masks, transparency groups and end of parse. One node object is reused for
 * all events except end of parse: AllocateDevice only retags the node held in childNode, and each
 * method then overwrites the fields its command needs. Stroke and fill compute a device-space
 * bounding box, the two clip methods raise state.ClipDepth, and starting a transparency group
 * resets alpha, blend mode and soft mask on the state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
namespace MivaFen.Render.Win
{
	internal class DockingPaneTable : StoreFactory
	{
		private PdfRendererSettings settings;
		private PdfTileRenderer renderer;
		/// <summary>
		/// Exposes the renderer passed to the constructor, the same instance every node is handed
		/// to.
		/// </summary>
		internal PdfTileRenderer SaveAspect
		{
			get
			{
				return this.renderer;
			}
		}
		internal DockingPaneTable(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// The shared node gets its only StrokeContext here; the stroke methods clear and
			// refill its Beg and Seg arrays in place instead of allocating new ones.
			childNode.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
		}
		/// <summary>
		/// Returns the node already held in childNode with only Command changed, so no node is
		/// allocated per command. Callers reset Flags and overwrite the fields their command uses;
		/// the rest keep whatever the previous command wrote. Because the same object goes to every
		/// JoinBuilder call, the next command overwrites anything still kept in it.
		/// </summary>
		internal virtual PdfRenderNode AllocateDevice(PdfRenderCommand command)
		{
			childNode.Command = command;
			return childNode;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderComponent(PdfRenderingGraphicsState state)
		{
			// Save and restore fill the node identically from the stroke colour settings, blend
			// mode and soft mask, with state.SaveAspect as the display item; only the command tag
			// tells them apart.
			childNode = this.AllocateDevice(PdfRenderCommand.SaveGraphicsState);
			childNode.Flags = 0u;
			childNode.DisplayItem = state.SaveAspect;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.ColorSpace = state.StrokeColorSpace;
			childNode.Color = state.StrokeColor;
			childNode.Alpha = state.StrokeAlpha;
			childNode.Pattern = state.StrokePattern;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckActivity(PdfRenderingGraphicsState state)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.RestoreGraphicsState);
			childNode.Flags = 0u;
			childNode.DisplayItem = state.SaveAspect;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.ColorSpace = state.StrokeColorSpace;
			childNode.Color = state.StrokeColor;
			childNode.Alpha = state.StrokeAlpha;
			childNode.Pattern = state.StrokePattern;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditComponent(PdfRenderingGraphicsState state)
		{
			// Only CTM and BlendMode are refreshed; colour, alpha, soft mask and display item keep
			// the values the previous command left on the shared node.
			childNode = this.AllocateDevice(PdfRenderCommand.SetBlendMode);
			childNode.Flags = 0u;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.BlendMode = state.BlendMode;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterPage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.StrokePath);
			childNode.Flags = 0u;
			// AddOutline writes the path's bounds into the four corner fields through the ref
			// parameters, before any transform.
			path.AddOutline(ref childNode.LLX, ref childNode.LLY, ref childNode.URX, ref childNode.URY);
			// A stroke reaches half the line width beyond the path on each side, so the box grows
			// by that much first. Example: bounds (10,20)-(50,60) with line width 4 become
			// (8,18)-(52,62).
			double halfWidth = state.LineWidth / 2.0;
			childNode.LLX -= halfWidth;
			childNode.LLY -= halfWidth;
			childNode.URX += halfWidth;
			childNode.URY += halfWidth;
			double x1;
			double y1;
			state.CTM.TransformPoint(childNode.LLX, childNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(childNode.URX, childNode.URY, out x2, out y2);
			// The corners are reordered after transforming because a mirroring CTM swaps them.
			// With a y flip, (8,18) and (52,62) map to (8,-18) and (52,-62), giving LLY -62 and
			// URY -18.
			childNode.LLX = Math.Min(x1, x2);
			childNode.LLY = Math.Min(y1, y2);
			childNode.URX = Math.Max(x1, x2);
			childNode.URY = Math.Max(y1, y2);
			childNode.DisplayItem = path;
			childNode.CTM.UpdateFrom(state.CTM);
			// Stroke nodes use only flag value 1, set when setFlag is true.
			if (setFlag)
			{
				childNode.Flags = 1u;
			}
			childNode.ColorSpace = state.StrokeColorSpace;
			childNode.Color = state.StrokeColor;
			childNode.Alpha = state.StrokeAlpha;
			childNode.Pattern = state.StrokePattern;
			// Clears the segment arrays and restarts the counters and dash position (Toggle,
			// Offset, Phase), so this stroke does not continue where the previous stroke on the
			// same StrokeContext stopped. The dash pattern and phase come fresh from the state.
			Array.Clear(childNode.StrokeCtx.Beg, 0, childNode.StrokeCtx.Beg.Length);
			Array.Clear(childNode.StrokeCtx.Seg, 0, childNode.StrokeCtx.Seg.Length);
			childNode.StrokeCtx.LineJoin = state.LineJoin;
			childNode.StrokeCtx.LineCap = state.LineCap;
			childNode.StrokeCtx.LineWidth = state.LineWidth;
			childNode.StrokeCtx.MiterLimit = state.MiterLimit;
			childNode.StrokeCtx.Sn = 0;
			childNode.StrokeCtx.Bn = 0;
			childNode.StrokeCtx.IsDot = false;
			childNode.StrokeCtx.DashPattern = state.DashPattern;
			childNode.StrokeCtx.DashPhase = state.DashPhase;
			childNode.StrokeCtx.Toggle = false;
			childNode.StrokeCtx.Offset = 0;
			childNode.StrokeCtx.Phase = 0.0;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.FillPath);
			childNode.Flags = 0u;
			// Unlike stroking, there is no line-width padding: the fill box is the path bounds,
			// transformed and reordered as in RegisterPage.
			path.AddOutline(ref childNode.LLX, ref childNode.LLY, ref childNode.URX, ref childNode.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint(childNode.LLX, childNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint(childNode.URX, childNode.URY, out x2, out y2);
			childNode.LLX = Math.Min(x1, x2);
			childNode.LLY = Math.Min(y1, y2);
			childNode.URX = Math.Max(x1, x2);
			childNode.URY = Math.Max(y1, y2);
			childNode.DisplayItem = path;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.ColorSpace = state.FillColorSpace;
			childNode.Color = state.FillColor;
			childNode.Alpha = state.FillAlpha;
			childNode.Pattern = state.FillPattern;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			// Flags are rebuilt as a bit set: 1 for setFlag and 2 for non-zero winding, with
			// even-odd leaving bit 2 clear. Example: setFlag with NonZero gives 3, and even-odd
			// without setFlag gives 0.
			childNode.Flags = 0u;
			if (setFlag)
			{
				childNode.Flags += 1u;
			}
			if (fillMode == PdfFillMode.NonZero)
			{
				childNode.Flags += 2u;
			}
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			// ClipDepth is raised on the state before the node is emitted. No bounding box is
			// computed for clip nodes and no pattern is set.
			state.ClipDepth++;
			childNode = this.AllocateDevice(PdfRenderCommand.ClipPath);
			childNode.Flags = 0u;
			childNode.DisplayItem = path;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.ColorSpace = state.FillColorSpace;
			childNode.Color = state.FillColor;
			childNode.Alpha = state.FillAlpha;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			childNode.Flags = 0u;
			if (fillMode == PdfFillMode.NonZero)
			{
				childNode.Flags += 2u;
			}
			// With setFlag, the low byte of state.RemoveToolbar is placed in bits 24 to 31 above
			// the low flag bits. Example: RemoveToolbar 261 masks to 5, so NonZero plus setFlag
			// yields 0x05000003.
			if (setFlag)
			{
				childNode.Flags += 1u;
				uint extra = (uint)(state.RemoveToolbar & 255);
				childNode.Flags += extra << 24;
			}
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// A clip built from a stroke: depth counting as in SplitContext, and the stroke colour
			// plus a freshly reset StrokeContext as in RegisterPage, but no bounding box and no
			// flags.
			state.ClipDepth++;
			childNode = this.AllocateDevice(PdfRenderCommand.ClipStrokePath);
			childNode.Flags = 0u;
			childNode.DisplayItem = path;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.ColorSpace = state.StrokeColorSpace;
			childNode.Color = state.StrokeColor;
			childNode.Alpha = state.StrokeAlpha;
			Array.Clear(childNode.StrokeCtx.Beg, 0, childNode.StrokeCtx.Beg.Length);
			Array.Clear(childNode.StrokeCtx.Seg, 0, childNode.StrokeCtx.Seg.Length);
			childNode.StrokeCtx.LineJoin = state.LineJoin;
			childNode.StrokeCtx.LineCap = state.LineCap;
			childNode.StrokeCtx.LineWidth = state.LineWidth;
			childNode.StrokeCtx.MiterLimit = state.MiterLimit;
			childNode.StrokeCtx.Sn = 0;
			childNode.StrokeCtx.Bn = 0;
			childNode.StrokeCtx.IsDot = false;
			childNode.StrokeCtx.DashPattern = state.DashPattern;
			childNode.StrokeCtx.DashPhase = state.DashPhase;
			childNode.StrokeCtx.Toggle = false;
			childNode.StrokeCtx.Offset = 0;
			childNode.StrokeCtx.Phase = 0.0;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FormatConnection(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.FillShading);
			childNode.Flags = 0u;
			childNode.DisplayItem = shading;
			childNode.CTM.UpdateFrom(state.CTM);
			PdfRenderNode node = childNode;
			double alpha;
			// The alpha comes from the stroke or the fill side according to useStroke. setFlag
			// sets value 4, a different bit from the ones path nodes use.
			if (useStroke)
			{
				alpha = state.StrokeAlpha;
			}
			else
			{
				alpha = state.FillAlpha;
			}
			node.Alpha = alpha;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			if (setFlag)
			{
				childNode.Flags += 4u;
			}
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteConfig(GraphicImage image, PdfRenderingGraphicsState state)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.FillImage);
			childNode.Flags = 0u;
			childNode.DisplayItem = image;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.Alpha = state.FillAlpha;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			// FillImage nodes always carry bit 16. Colour space and colour are not taken from the
			// state here, only alpha, blend mode and soft mask.
			childNode.Flags |= 16u;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindMenuItem(GraphicImage image, PdfRenderingGraphicsState state)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.FillImageMask);
			childNode.Flags = 0u;
			childNode.DisplayItem = image;
			childNode.CTM.UpdateFrom(state.CTM);
			// An image mask is painted with the fill colour space, colour and pattern, which
			// FillImage does not set.
			childNode.ColorSpace = state.FillColorSpace;
			childNode.Color = state.FillColor;
			childNode.Alpha = state.FillAlpha;
			childNode.Pattern = state.FillPattern;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateMemory(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// This node and EndPatternTile, emitted by CloneResource, bracket the commands of a
			// pattern tile; both carry the pattern as display item.
			childNode = this.AllocateDevice(PdfRenderCommand.BeginPatternTile);
			childNode.Flags = 0u;
			childNode.DisplayItem = pattern;
			childNode.CTM.UpdateFrom(state.CTM);
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneResource(GraphicPattern pattern)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.EndPatternTile);
			childNode.Flags = 0u;
			childNode.DisplayItem = pattern;
			// This method receives no state, so the node's matrix is replaced by a newly
			// constructed PdfMatrix instead of being copied from one.
			childNode.CTM = new PdfMatrix();
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.RenderPattern);
			PdfRenderNode node = childNode;
			// The display item is a two-element array: the path at index 0 and, at index 1, the
			// stroke or fill pattern chosen by useStroke.
			object[] displayItem = new object[2];
			displayItem[0] = path;
			GraphicPattern pattern;
			if (useStroke)
			{
				pattern = state.StrokePattern;
			}
			else
			{
				pattern = state.FillPattern;
			}
			displayItem[1] = pattern;
			node.DisplayItem = displayItem;
			childNode.CTM.UpdateFrom(state.CTM);
			// Flags are assigned outright, 8 for a stroke and 0 for a fill, and the alpha is taken
			// from the same side.
			childNode.Flags = (uint)(useStroke ? 8 : 0);
			childNode.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateLine(double[] values, PdfRenderingGraphicsState state)
		{
			// BeginSoftMask is emitted only while a soft mask is set; its display item pairs the
			// mask with the values array.
			if (state.AttachMethod != null)
			{
				childNode = this.AllocateDevice(PdfRenderCommand.BeginSoftMask);
				childNode.Flags = 0u;
				childNode.DisplayItem = new object[]
				{
					state.AttachMethod,
					values
				};
				childNode.SoftMask = state.AttachMethod;
				childNode.CTM.UpdateFrom(state.CTM);
				this.renderer.JoinBuilder(childNode, this.settings);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopyPath(PdfRenderingGraphicsState state)
		{
			// EndSoftMask is likewise skipped when no soft mask is set on the state at the time of
			// this call.
			if (state.AttachMethod != null)
			{
				childNode = this.AllocateDevice(PdfRenderCommand.EndSoftMask);
				childNode.Flags = 0u;
				childNode.DisplayItem = state.AttachMethod;
				childNode.SoftMask = state.AttachMethod;
				childNode.CTM.UpdateFrom(state.CTM);
				this.renderer.JoinBuilder(childNode, this.settings);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestMemory(PdfRenderingGraphicsState state)
		{
			// SetSoftMask is emitted unconditionally, so its display item and SoftMask may both be
			// null.
			childNode = this.AllocateDevice(PdfRenderCommand.SetSoftMask);
			childNode.Flags = 0u;
			childNode.DisplayItem = state.AttachMethod;
			childNode.SoftMask = state.AttachMethod;
			childNode.CTM.UpdateFrom(state.CTM);
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void NavigateEditor(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.BeginTransparencyGroup);
			childNode.Flags = 0u;
			// The display item order is group, secondValues, firstValues, which reverses the order
			// of the two value parameters.
			childNode.DisplayItem = new object[]
			{
				group,
				secondValues,
				firstValues
			};
			childNode.CTM.UpdateFrom(state.CTM);
			// The node records fill alpha, blend mode and soft mask before the state is reset to
			// alpha 1, Normal blending and no mask. The group's contents are then drawn without
			// them, while the group node keeps them, in line with the PDF transparency group
			// model. Resetting first would lose the recorded values.
			childNode.Alpha = state.FillAlpha;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.AttachMethod = null;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConnectSymbol(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			childNode = this.AllocateDevice(PdfRenderCommand.EndTransparencyGroup);
			childNode.Flags = 0u;
			childNode.DisplayItem = group;
			// The end node also gets a newly constructed matrix, plus the alpha, blend mode and
			// soft mask on the state at the time of this call.
			childNode.CTM = new PdfMatrix();
			childNode.Alpha = state.FillAlpha;
			childNode.BlendMode = state.BlendMode;
			childNode.SoftMask = state.AttachMethod;
			this.renderer.JoinBuilder(childNode, this.settings);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceBookmark()
		{
			// ParseComplete uses a newly constructed node, which replaces childNode instead of
			// retagging the shared one.
			childNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.renderer.JoinBuilder(childNode, this.settings);
		}
	}
}
