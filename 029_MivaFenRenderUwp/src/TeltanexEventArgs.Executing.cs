/*
 * Turns graphics-state and drawing callbacks into PdfRenderNode commands and passes each one to
 * the tile renderer together with the stored settings. Every override works the same way.
 * CloneCommand stamps a command code onto the single inherited versionList node. The method then
 * copies the fields it needs from the PdfRenderingGraphicsState, such as colour space, colour,
 * alpha, pattern, blend mode, soft mask and CTM, sets Flags bits, and calls
 * renderer.QuoteBookmark. Because the node is reused, any field a method does not assign keeps the
 * value left by the previous command.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class TeltanexEventArgs : ReferenceList
	{
		/// <summary>
		/// Passed unchanged to every renderer.QuoteBookmark call made by this class.
		/// </summary>
		private PdfRendererSettings settings;
		private PdfTileRenderer renderer;

		/// <summary>
		/// Gives the shared node its StrokeContext once. The stroke and stroke-clip commands later
		/// clear and refill this context in place rather than replacing it.
		/// </summary>
		internal TeltanexEventArgs(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			versionList.StrokeCtx = new StrokeContext();
		}


		internal PdfTileRenderer SortCommand
		{
			get
			{
				return renderer;
			}
		}


		/// <summary>
		/// Allocates nothing: it sets Command on the existing shared node and returns that same
		/// node. Assigning the result back to versionList therefore changes nothing in this class,
		/// though an override may return another node.
		/// </summary>
		internal virtual PdfRenderNode CloneCommand(PdfRenderCommand command)
		{
			versionList.Command = command;
			return versionList;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinDomain(PdfRenderingGraphicsState state)
		{
			// Save and restore (below) fill exactly the same fields from the stroke side of the
			// state. They differ only in the command code.
			versionList = CloneCommand(PdfRenderCommand.SaveGraphicsState);
			versionList.Flags = 0U;
			versionList.DisplayItem = state.ChangeReference;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.ColorSpace = state.StrokeColorSpace;
			versionList.Color = state.StrokeColor;
			versionList.Alpha = state.StrokeAlpha;
			versionList.Pattern = state.StrokePattern;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PrintDeployment(PdfRenderingGraphicsState state)
		{
			versionList = CloneCommand(PdfRenderCommand.RestoreGraphicsState);
			versionList.Flags = 0U;
			versionList.DisplayItem = state.ChangeReference;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.ColorSpace = state.StrokeColorSpace;
			versionList.Color = state.StrokeColor;
			versionList.Alpha = state.StrokeAlpha;
			versionList.Pattern = state.StrokePattern;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractDrive(PdfRenderingGraphicsState state)
		{
			// Only CTM and BlendMode are refreshed here. Colour, alpha, soft mask and DisplayItem
			// still hold whatever the previous command left on the shared node.
			versionList = CloneCommand(PdfRenderCommand.SetBlendMode);
			versionList.Flags = 0U;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.BlendMode = state.BlendMode;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AddProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
		{
			versionList = CloneCommand(PdfRenderCommand.StrokePath);
			versionList.Flags = 0U;
			// Writes the path's untransformed bounds straight into the node's LLX/LLY/URX/URY
			// through ref parameters.
			path.PrintDeployment(ref versionList.LLX, ref versionList.LLY, ref versionList.URX, ref versionList.URY);
			// The box is widened by half the line width in user space, before the transform, so
			// the stroke's thickness is covered. Example: bounds (0,0)-(10,5) with LineWidth 2
			// become (-1,-1)-(11,6).
			double halfWidth = state.LineWidth / 2;
			versionList.LLX -= halfWidth;
			versionList.LLY -= halfWidth;
			versionList.URX += halfWidth;
			versionList.URY += halfWidth;
			double x;
			double y;
			state.CTM.TransformPoint(versionList.LLX, versionList.LLY, out x, out y);
			double x2;
			double y2;
			state.CTM.TransformPoint(versionList.URX, versionList.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(versionList.LLX, versionList.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(versionList.URX, versionList.LLY, out x4, out y4);
			// All four corners are transformed, so Min/Max reorders them after a flip or a
			// negative scale. Under rotation or skew the box is still the full image of the
			// rectangle.
			versionList.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			versionList.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			versionList.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			versionList.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			versionList.DisplayItem = path;
			versionList.CTM.UpdateFrom(state.CTM);
			// For strokes, bit 1 is the only flag set.
			if (flagged)
			{
				versionList.Flags = 1U;
			}
			versionList.ColorSpace = state.StrokeColorSpace;
			versionList.Color = state.StrokeColor;
			versionList.Alpha = state.StrokeAlpha;
			versionList.Pattern = state.StrokePattern;
			// The context belongs to the reused node. Its segment and begin arrays are zeroed and
			// its counters, dash offset, phase and toggle are reset so that no state from an
			// earlier stroke carries into this one. After that, the line parameters are copied
			// from the graphics state.
			Array.Clear(versionList.StrokeCtx.Beg, 0, versionList.StrokeCtx.Beg.Length);
			Array.Clear(versionList.StrokeCtx.Seg, 0, versionList.StrokeCtx.Seg.Length);
			versionList.StrokeCtx.LineJoin = state.LineJoin;
			versionList.StrokeCtx.LineCap = state.LineCap;
			versionList.StrokeCtx.LineWidth = state.LineWidth;
			versionList.StrokeCtx.MiterLimit = state.MiterLimit;
			versionList.StrokeCtx.Sn = 0;
			versionList.StrokeCtx.Bn = 0;
			versionList.StrokeCtx.IsDot = false;
			versionList.StrokeCtx.DashPattern = state.DashPattern;
			versionList.StrokeCtx.DashPhase = state.DashPhase;
			versionList.StrokeCtx.Toggle = false;
			versionList.StrokeCtx.Offset = 0;
			versionList.StrokeCtx.Phase = 0.0;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemoveImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			this.versionList = CloneCommand(PdfRenderCommand.FillPath);
			this.versionList.Flags = 0U;
			// Unlike a stroke, the fill box is the path bounds with no widening. It is then
			// transformed through all four corners in the same way.
			path.PrintDeployment(ref this.versionList.LLX, ref this.versionList.LLY, ref this.versionList.URX, ref this.versionList.URY);
			double x;
			double y;
			state.CTM.TransformPoint(this.versionList.LLX, this.versionList.LLY, out x, out y);
			double x2;
			double y2;
			state.CTM.TransformPoint(this.versionList.URX, this.versionList.URY, out x2, out y2);
			double x3;
			double y3;
			state.CTM.TransformPoint(this.versionList.LLX, this.versionList.URY, out x3, out y3);
			double x4;
			double y4;
			state.CTM.TransformPoint(this.versionList.URX, this.versionList.LLY, out x4, out y4);
			this.versionList.LLX = Math.Min(Math.Min(x, x2), Math.Min(x3, x4));
			this.versionList.LLY = Math.Min(Math.Min(y, y2), Math.Min(y3, y4));
			this.versionList.URX = Math.Max(Math.Max(x, x2), Math.Max(x3, x4));
			this.versionList.URY = Math.Max(Math.Max(y, y2), Math.Max(y3, y4));
			this.versionList.DisplayItem = path;
			this.versionList.CTM.UpdateFrom(state.CTM);
			this.versionList.ColorSpace = state.FillColorSpace;
			this.versionList.Color = state.FillColor;
			this.versionList.Alpha = state.FillAlpha;
			this.versionList.Pattern = state.FillPattern;
			this.versionList.BlendMode = state.BlendMode;
			this.versionList.SoftMask = state.FreeDockingPane;
			this.versionList.Flags = 0U;
			// Bit 1 marks flagged and bit 2 marks the even-odd rule, so both together give Flags =
			// 3, while a plain nonzero-winding fill gives 0.
			if (flagged)
			{
				this.versionList.Flags += 1U;
			}
			if (fillMode == PdfFillMode.EvenOddRule)
			{
				this.versionList.Flags += 2U;
			}
			renderer.QuoteBookmark(this.versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void QuoteBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			// Every clip, whether filled or stroked, raises the caller's ClipDepth before the node
			// is built. The node itself does not record the depth.
			state.ClipDepth++;
			this.versionList = CloneCommand(PdfRenderCommand.ClipPath);
			// No bounds are computed for a clip, so LLX to URY keep the values from the previous
			// command on the shared node.
			this.versionList.Flags = 0U;
			this.versionList.DisplayItem = path;
			this.versionList.CTM.UpdateFrom(state.CTM);
			this.versionList.ColorSpace = state.FillColorSpace;
			this.versionList.Color = state.FillColor;
			this.versionList.Alpha = state.FillAlpha;
			this.versionList.BlendMode = state.BlendMode;
			this.versionList.SoftMask = state.FreeDockingPane;
			this.versionList.Flags = 0U;
			if (fillMode == PdfFillMode.EvenOddRule)
			{
				this.versionList.Flags += 2U;
			}
			if (flagged)
			{
				this.versionList.Flags += 1U;
				// When flagged, the low byte of TestPage goes into bits 24 to 31 of Flags.
				// Example: TestPage 0x1234 with even-odd gives 2 + 1 + (0x34 << 24) = 0x34000003.
				uint lowByte = (uint)(state.TestPage & 255);
				this.versionList.Flags += (lowByte << 24);
			}
			renderer.QuoteBookmark(this.versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void HideControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// A stroke clip carries the same freshly reset StrokeContext as a stroke, but it has
			// no pattern and no bounding box.
			state.ClipDepth++;
			versionList = CloneCommand(PdfRenderCommand.ClipStrokePath);
			versionList.Flags = 0U;
			versionList.DisplayItem = path;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.ColorSpace = state.StrokeColorSpace;
			versionList.Color = state.StrokeColor;
			versionList.Alpha = state.StrokeAlpha;
			Array.Clear(versionList.StrokeCtx.Beg, 0, versionList.StrokeCtx.Beg.Length);
			Array.Clear(versionList.StrokeCtx.Seg, 0, versionList.StrokeCtx.Seg.Length);
			versionList.StrokeCtx.LineJoin = state.LineJoin;
			versionList.StrokeCtx.LineCap = state.LineCap;
			versionList.StrokeCtx.LineWidth = state.LineWidth;
			versionList.StrokeCtx.MiterLimit = state.MiterLimit;
			versionList.StrokeCtx.Sn = 0;
			versionList.StrokeCtx.Bn = 0;
			versionList.StrokeCtx.IsDot = false;
			versionList.StrokeCtx.DashPattern = state.DashPattern;
			versionList.StrokeCtx.DashPhase = state.DashPhase;
			versionList.StrokeCtx.Toggle = false;
			versionList.StrokeCtx.Offset = 0;
			versionList.StrokeCtx.Phase = 0.0;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EnableStub(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
		{
			this.versionList = CloneCommand(PdfRenderCommand.FillShading);
			this.versionList.Flags = 0U;
			this.versionList.DisplayItem = shading;
			this.versionList.CTM.UpdateFrom(state.CTM);
			// A shading takes the stroke alpha or the fill alpha depending on useStroke. No colour
			// or colour space is set, because the shading object in DisplayItem provides its own.
			this.versionList.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
			this.versionList.BlendMode = state.BlendMode;
			this.versionList.SoftMask = state.FreeDockingPane;
			if (flagged)
			{
				// Shadings use bit 4 for the flagged case instead of bit 1.
				this.versionList.Flags += 4U;
			}
			renderer.QuoteBookmark(this.versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneQueue(GraphicImage image, PdfRenderingGraphicsState state)
		{
			versionList = CloneCommand(PdfRenderCommand.FillImage);
			versionList.Flags = 0U;
			versionList.DisplayItem = image;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.Alpha = state.FillAlpha;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			// Bit 16 is set on every image command, so this command always reaches the renderer
			// with Flags = 16.
			versionList.Flags |= 16U;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemoveDockingPane(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// An image mask is painted in the current fill colour or fill pattern, so it copies
			// the fill-side fields that a plain image skips.
			versionList = CloneCommand(PdfRenderCommand.FillImageMask);
			versionList.Flags = 0U;
			versionList.DisplayItem = image;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.ColorSpace = state.FillColorSpace;
			versionList.Color = state.FillColor;
			versionList.Alpha = state.FillAlpha;
			versionList.Pattern = state.FillPattern;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisposeContext(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			versionList = CloneCommand(PdfRenderCommand.BeginPatternTile);
			versionList.Flags = 0U;
			versionList.DisplayItem = pattern;
			versionList.CTM.UpdateFrom(state.CTM);
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RegisterComponent(GraphicPattern pattern)
		{
			versionList = CloneCommand(PdfRenderCommand.EndPatternTile);
			versionList.Flags = 0U;
			versionList.DisplayItem = pattern;
			// Replaces the node's matrix object with a new PdfMatrix instead of copying the state
			// CTM. Later UpdateFrom calls then write into this new object.
			versionList.CTM = new PdfMatrix();
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SelectFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			this.versionList = CloneCommand(PdfRenderCommand.RenderPattern);
			PdfRenderNode node = this.versionList;
			// DisplayItem becomes a two-element array holding the path and the pattern, taken from
			// the stroke or fill side according to useStroke.
			object[] array = new object[]
			{
				path,
				useStroke ? state.StrokePattern : state.FillPattern
			};
			node.DisplayItem = array;
			this.versionList.CTM.UpdateFrom(state.CTM);
			// Flags is assigned outright rather than zeroed first: 8 for a stroke pattern and 0
			// for a fill pattern.
			this.versionList.Flags = (uint)(useStroke ? 8 : 0);
			this.versionList.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
			this.versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(this.versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BuildDockingPane(double[] values, PdfRenderingGraphicsState state)
		{
			// A begin-mask node is emitted only while a soft mask is active. With no mask the call
			// produces nothing, and DeleteMenuItem below follows the same rule for the end node.
			if (state.FreeDockingPane != null)
			{
				versionList = CloneCommand(PdfRenderCommand.BeginSoftMask);
				versionList.Flags = 0U;
				versionList.DisplayItem = new object[]
				{
					state.FreeDockingPane,
					values
				};
				versionList.SoftMask = state.FreeDockingPane;
				versionList.CTM.UpdateFrom(state.CTM);
				renderer.QuoteBookmark(versionList, settings);
			}
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DeleteMenuItem(PdfRenderingGraphicsState state)
		{
			if (state.FreeDockingPane != null)
			{
				versionList = CloneCommand(PdfRenderCommand.EndSoftMask);
				versionList.Flags = 0U;
				versionList.DisplayItem = state.FreeDockingPane;
				versionList.SoftMask = state.FreeDockingPane;
				versionList.CTM.UpdateFrom(state.CTM);
				renderer.QuoteBookmark(versionList, settings);
			}
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RegisterClient(PdfRenderingGraphicsState state)
		{
			// Unlike begin and end, set-soft-mask is emitted even when FreeDockingPane is null.
			// The null then travels in both DisplayItem and SoftMask.
			versionList = CloneCommand(PdfRenderCommand.SetSoftMask);
			versionList.Flags = 0U;
			versionList.DisplayItem = state.FreeDockingPane;
			versionList.SoftMask = state.FreeDockingPane;
			versionList.CTM.UpdateFrom(state.CTM);
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneDevice(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.versionList = CloneCommand(PdfRenderCommand.BeginTransparencyGroup);
			this.versionList.Flags = 0U;
			// The arrays are stored in reverse parameter order: the group first, then
			// secondValues, then firstValues.
			this.versionList.DisplayItem = new object[]
			{
				group,
				secondValues,
				firstValues
			};
			this.versionList.CTM.UpdateFrom(state.CTM);
			this.versionList.Alpha = state.FillAlpha;
			this.versionList.BlendMode = state.BlendMode;
			this.versionList.SoftMask = state.FreeDockingPane;
			// The group's own alpha, blend mode and soft mask have already been captured in the
			// node. Resetting them on the state afterwards means content drawn inside the group
			// starts at alpha 1, Normal blend and no mask, so these two steps must keep this
			// order.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.FreeDockingPane = null;
			renderer.QuoteBookmark(this.versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void PrintPage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			versionList = CloneCommand(PdfRenderCommand.EndTransparencyGroup);
			versionList.Flags = 0U;
			versionList.DisplayItem = group;
			// The end node gets a new matrix rather than the state CTM. Alpha, blend mode and soft
			// mask are read from the state as they stand when the group closes.
			versionList.CTM = new PdfMatrix();
			versionList.Alpha = state.FillAlpha;
			versionList.BlendMode = state.BlendMode;
			versionList.SoftMask = state.FreeDockingPane;
			renderer.QuoteBookmark(versionList, settings);
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ShowDirectory()
		{
			// Builds a new node directly instead of going through CloneCommand. That new node
			// becomes versionList, so later CloneCommand calls return it.
			versionList = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.QuoteBookmark(versionList, settings);
		}
	}
}
