/*
 * Turns graphics-state changes and drawing calls into render nodes and hands each one to a tile
 * renderer. Every override asks HideDevice for a node tagged with its command. It copies what that
 * command needs from the graphics state onto the node, such as the transform, colour, alpha,
 * pattern, blend mode, soft mask or stroke settings, and packs options into Flags. It then passes
 * the node and the stored settings to renderer.SortMethod. The base HideDevice returns the one
 * inherited dataList node each time, so every command overwrites the same object, and any field a
 * method leaves unset still holds the previous command's value.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DirectoryStream : PageSettings
	{
		/// <summary>
		/// Stored at construction and passed unchanged with every node sent to the renderer.
		/// </summary>
		private PdfRendererSettings settings;

		/// <summary>
		/// Receives every node produced here through its SortMethod.
		/// </summary>
		private PdfTileRenderer renderer;

		/// <summary>
		/// Needs the inherited dataList to exist already. It gets one StrokeContext here, and the
		/// stroke methods later clear and refill that context instead of replacing it.
		/// </summary>
		internal DirectoryStream(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			this.dataList.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer ReduceTemplate
		{
			get
			{
				return this.renderer;
			}
		}

		/// <summary>
		/// Stamps the command onto the shared node and returns that same node, not a new one. It is
		/// virtual, so a subclass can change how nodes are supplied.
		/// </summary>
		internal virtual PdfRenderNode HideDevice(PdfRenderCommand command)
		{
			this.dataList.Command = command;
			return this.dataList;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeForm(PdfRenderingGraphicsState state)
		{
			// Saving captures the stroke-side colour space, colour, alpha and pattern; the
			// fill-side values are not copied.
			this.dataList = HideDevice(PdfRenderCommand.SaveGraphicsState);
			this.dataList.Flags = 0;
			this.dataList.DisplayItem = state.ViewMethod;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.ColorSpace = state.StrokeColorSpace;
			this.dataList.Color = state.StrokeColor;
			this.dataList.Alpha = state.StrokeAlpha;
			this.dataList.Pattern = state.StrokePattern;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestDrive(PdfRenderingGraphicsState state)
		{
			// Restoring carries the same stroke-side snapshot as the save command.
			this.dataList = HideDevice(PdfRenderCommand.RestoreGraphicsState);
			this.dataList.Flags = 0;
			this.dataList.DisplayItem = state.ViewMethod;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.ColorSpace = state.StrokeColorSpace;
			this.dataList.Color = state.StrokeColor;
			this.dataList.Alpha = state.StrokeAlpha;
			this.dataList.Pattern = state.StrokePattern;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideEmulator(PdfRenderingGraphicsState state)
		{
			// Only the transform and blend mode are written, so colour, alpha, pattern and soft
			// mask still hold whatever the last command left on the shared node.
			this.dataList = HideDevice(PdfRenderCommand.SetBlendMode);
			this.dataList.Flags = 0;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.BlendMode = state.BlendMode;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
		{
			this.dataList = HideDevice(PdfRenderCommand.StrokePath);
			this.dataList.Flags = 0;
			// The path writes its extent into the node's LLX, LLY, URX and URY fields through
			// these refs, in untransformed coordinates.
			path.TestDrive(ref this.dataList.LLX, ref this.dataList.LLY, ref this.dataList.URX, ref this.dataList.URY);
			// The box grows by half the line width on every side to cover the stroke's thickness.
			// For example, extent (0,0)-(10,10) with width 2 becomes (-1,-1)-(11,11).
			double num = state.LineWidth / 2.0;
			ref double lLX = ref this.dataList.LLX;
			lLX -= num;
			ref double lLY = ref this.dataList.LLY;
			lLY -= num;
			ref double uRX = ref this.dataList.URX;
			uRX += num;
			ref double uRY = ref this.dataList.URY;
			uRY += num;
			// Both corners are mapped through the CTM and then re-sorted with Min/Max, because a
			// flipping transform can swap them. A y-flip turns (-1,-1) and (11,11) into (-1,1) and
			// (11,-11), which gives LLY -11 and URY 1.
			state.CTM.TransformPoint(this.dataList.LLX, this.dataList.LLY, out var x1, out var y1);
			state.CTM.TransformPoint(this.dataList.URX, this.dataList.URY, out var x2, out var y2);
			this.dataList.LLX = Math.Min(x1, x2);
			this.dataList.LLY = Math.Min(y1, y2);
			this.dataList.URX = Math.Max(x1, x2);
			this.dataList.URY = Math.Max(y1, y2);
			this.dataList.DisplayItem = path;
			this.dataList.CTM.UpdateFrom(state.CTM);
			// Flags value 1 marks setFlag; no other bit is set for a stroke.
			if (setFlag)
			{
				this.dataList.Flags = 1u;
			}
			this.dataList.ColorSpace = state.StrokeColorSpace;
			this.dataList.Color = state.StrokeColor;
			this.dataList.Alpha = state.StrokeAlpha;
			this.dataList.Pattern = state.StrokePattern;
			// Per-stroke working data is wiped and its counters zeroed, because the StrokeContext
			// object is shared across all stroke commands. Without this, segments from the
			// previous stroke would carry over.
			Array.Clear(this.dataList.StrokeCtx.Beg, 0, this.dataList.StrokeCtx.Beg.Length);
			Array.Clear(this.dataList.StrokeCtx.Seg, 0, this.dataList.StrokeCtx.Seg.Length);
			this.dataList.StrokeCtx.LineJoin = state.LineJoin;
			this.dataList.StrokeCtx.LineCap = state.LineCap;
			this.dataList.StrokeCtx.LineWidth = state.LineWidth;
			this.dataList.StrokeCtx.MiterLimit = state.MiterLimit;
			this.dataList.StrokeCtx.Sn = 0;
			this.dataList.StrokeCtx.Bn = 0;
			this.dataList.StrokeCtx.IsDot = false;
			this.dataList.StrokeCtx.DashPattern = state.DashPattern;
			this.dataList.StrokeCtx.DashPhase = state.DashPhase;
			this.dataList.StrokeCtx.Toggle = false;
			this.dataList.StrokeCtx.Offset = 0;
			this.dataList.StrokeCtx.Phase = 0.0;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			this.dataList = HideDevice(PdfRenderCommand.FillPath);
			this.dataList.Flags = 0u;
			// The extent is found and transformed the same way as for a stroke, but without the
			// half-line-width padding.
			path.TestDrive(ref this.dataList.LLX, ref this.dataList.LLY, ref this.dataList.URX, ref this.dataList.URY);
			state.CTM.TransformPoint(this.dataList.LLX, this.dataList.LLY, out var x1, out var y1);
			state.CTM.TransformPoint(this.dataList.URX, this.dataList.URY, out var x2, out var y2);
			this.dataList.LLX = Math.Min(x1, x2);
			this.dataList.LLY = Math.Min(y1, y2);
			this.dataList.URX = Math.Max(x1, x2);
			this.dataList.URY = Math.Max(y1, y2);
			this.dataList.DisplayItem = path;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.ColorSpace = state.FillColorSpace;
			this.dataList.Color = state.FillColor;
			this.dataList.Alpha = state.FillAlpha;
			this.dataList.Pattern = state.FillPattern;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			// Flags is rebuilt from zero because the bits below are added, not assigned. setFlag
			// adds 1 and even-odd fill adds 2, so both together give 3.
			this.dataList.Flags = 0u;
			if (setFlag)
			{
				this.dataList.Flags++;
			}
			if (fillMode == PdfFillMode.EoFill)
			{
				this.dataList.Flags += 2u;
			}
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
		{
			// The caller's ClipDepth goes up on every clip, which changes the state object passed
			// in.
			state.ClipDepth++;
			this.dataList = HideDevice(PdfRenderCommand.ClipPath);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = path;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.ColorSpace = state.FillColorSpace;
			this.dataList.Color = state.FillColor;
			this.dataList.Alpha = state.FillAlpha;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.dataList.Flags = 0u;
			// Bit value 2 marks even-odd filling, as for FillPath.
			if (fillMode == PdfFillMode.EoFill)
			{
				this.dataList.Flags += 2u;
			}
			if (setFlag)
			{
				this.dataList.Flags++;
				// The low byte of ClearConnection goes into the top byte of Flags, and only when
				// setFlag is true. For example, ClearConnection 0x1234 with even-odd and setFlag
				// gives 0x34000003.
				uint num = (uint)(state.ClearConnection & 0xFF);
				this.dataList.Flags += num << 24;
			}
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// ClipDepth is raised here as in the fill clip.
			state.ClipDepth++;
			this.dataList = HideDevice(PdfRenderCommand.ClipStrokePath);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = path;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.ColorSpace = state.StrokeColorSpace;
			this.dataList.Color = state.StrokeColor;
			this.dataList.Alpha = state.StrokeAlpha;
			// The stroke context is reset and filled as for StrokePath, but no bounding box or
			// pattern is computed for the stroke clip.
			Array.Clear(this.dataList.StrokeCtx.Beg, 0, this.dataList.StrokeCtx.Beg.Length);
			Array.Clear(this.dataList.StrokeCtx.Seg, 0, this.dataList.StrokeCtx.Seg.Length);
			this.dataList.StrokeCtx.LineJoin = state.LineJoin;
			this.dataList.StrokeCtx.LineCap = state.LineCap;
			this.dataList.StrokeCtx.LineWidth = state.LineWidth;
			this.dataList.StrokeCtx.MiterLimit = state.MiterLimit;
			this.dataList.StrokeCtx.Sn = 0;
			this.dataList.StrokeCtx.Bn = 0;
			this.dataList.StrokeCtx.IsDot = false;
			this.dataList.StrokeCtx.DashPattern = state.DashPattern;
			this.dataList.StrokeCtx.DashPhase = state.DashPhase;
			this.dataList.StrokeCtx.Toggle = false;
			this.dataList.StrokeCtx.Offset = 0;
			this.dataList.StrokeCtx.Phase = 0.0;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinNode(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
		{
			this.dataList = HideDevice(PdfRenderCommand.FillShading);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = shading;
			this.dataList.CTM.UpdateFrom(state.CTM);
			// useStroke chooses between stroke alpha and fill alpha; the shading has no colour or
			// pattern copied.
			this.dataList.Alpha = ((!useStroke) ? state.FillAlpha : state.StrokeAlpha);
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			if (setFlag)
			{
				// Shadings use bit value 4 for setFlag, unlike the value 1 used for paths.
				this.dataList.Flags += 4u;
			}
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConnectOutline(GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.dataList = HideDevice(PdfRenderCommand.FillImage);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = image;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.Alpha = state.FillAlpha;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			// Every plain image node carries bit value 16.
			this.dataList.Flags |= 16u;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// An image mask takes the fill colour, colour space and pattern, which the plain image
			// command does not copy.
			this.dataList = HideDevice(PdfRenderCommand.FillImageMask);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = image;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.ColorSpace = state.FillColorSpace;
			this.dataList.Color = state.FillColor;
			this.dataList.Alpha = state.FillAlpha;
			this.dataList.Pattern = state.FillPattern;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideResource(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Only the pattern, transform and soft mask are written for the start of a tile.
			this.dataList = HideDevice(PdfRenderCommand.BeginPatternTile);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = pattern;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckActivator(GraphicPattern pattern)
		{
			this.dataList = HideDevice(PdfRenderCommand.EndPatternTile);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = pattern;
			// The node's matrix is replaced with a new PdfMatrix rather than copied from state,
			// and later UpdateFrom calls write into this new object.
			this.dataList.CTM = new PdfMatrix();
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			this.dataList = HideDevice(PdfRenderCommand.RenderPattern);
			// The node carries the path together with the stroke or fill pattern as a two-element
			// array.
			this.dataList.DisplayItem = new object[2] { path, useStroke ? state.StrokePattern : state.FillPattern };
			this.dataList.CTM.UpdateFrom(state.CTM);
			// Flags is assigned outright here, 8 for stroke and 0 for fill, so it needs no earlier
			// reset.
			this.dataList.Flags = (uint)(useStroke ? 8 : 0);
			this.dataList.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderTemplate(double[] values, PdfRenderingGraphicsState state)
		{
			// Nothing is emitted when no soft mask is active, and the shared node is left
			// untouched.
			if (state.SplitToolbar != null)
			{
				this.dataList = HideDevice(PdfRenderCommand.BeginSoftMask);
				this.dataList.Flags = 0u;
				// The array packs the soft mask first and then the values.
				this.dataList.DisplayItem = new object[2] { state.SplitToolbar, values };
				this.dataList.SoftMask = state.SplitToolbar;
				this.dataList.CTM.UpdateFrom(state.CTM);
				this.renderer.SortMethod(this.dataList, this.settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableView(PdfRenderingGraphicsState state)
		{
			// The end marker is also skipped when there is no soft mask, which mirrors the start.
			if (state.SplitToolbar != null)
			{
				this.dataList = HideDevice(PdfRenderCommand.EndSoftMask);
				this.dataList.Flags = 0u;
				this.dataList.DisplayItem = state.SplitToolbar;
				this.dataList.SoftMask = state.SplitToolbar;
				this.dataList.CTM.UpdateFrom(state.CTM);
				this.renderer.SortMethod(this.dataList, this.settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteStub(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask commands, this one is emitted even when
			// SplitToolbar is null.
			this.dataList = HideDevice(PdfRenderCommand.SetSoftMask);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = state.SplitToolbar;
			this.dataList.SoftMask = state.SplitToolbar;
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowPane(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.dataList = HideDevice(PdfRenderCommand.BeginTransparencyGroup);
			this.dataList.Flags = 0u;
			// The array order is group, secondValues, firstValues, which is the reverse of the
			// parameter order.
			this.dataList.DisplayItem = new object[3] { group, secondValues, firstValues };
			this.dataList.CTM.UpdateFrom(state.CTM);
			this.dataList.Alpha = state.FillAlpha;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			// Once the group's alpha, blend mode and soft mask are on the node, the state is reset
			// to alpha 1, Normal blending and no soft mask. Content drawn inside the group then
			// starts from that neutral state while the group's own values travel on the node.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.SplitToolbar = null;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectSymbol(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.dataList = HideDevice(PdfRenderCommand.EndTransparencyGroup);
			this.dataList.Flags = 0u;
			this.dataList.DisplayItem = group;
			// The node's matrix is replaced with a new PdfMatrix, as at the end of a pattern tile.
			this.dataList.CTM = new PdfMatrix();
			// Alpha, blend mode and soft mask come from whatever state the caller passes at this
			// point.
			this.dataList.Alpha = state.FillAlpha;
			this.dataList.BlendMode = state.BlendMode;
			this.dataList.SoftMask = state.SplitToolbar;
			this.renderer.SortMethod(this.dataList, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinLine()
		{
			// The final node is newly built rather than taken from HideDevice, and it replaces the
			// shared dataList reference.
			this.dataList = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			this.renderer.SortMethod(this.dataList, this.settings);
		}
	}
}
