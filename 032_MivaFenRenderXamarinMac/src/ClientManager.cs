/*
 * Turns each drawing call it receives into a render node and passes that node to a tile renderer.
 * Most overrides get the one shared node through AddConnection, which only stamps the command on
 * it. They then copy the matrix, colour, alpha, blend mode and soft mask they need from the
 * graphics state, set bit flags, and pass the node with the stored settings to the renderer's
 * SearchAspect. Because the same node is reused, any field a method does not assign keeps the
 * value left by the previous command.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ClientManager : DirectoryList
	{
		/// <summary>
		/// Bit flags for a node's Flags. Each is a distinct power of two, so the += additions below
		/// give the same result as bitwise OR. Bits 24 to 31 stay free for the value packed in the
		/// clip-path method.
		/// </summary>
		private const uint UseAntialiasing = 1u;

		private const uint UseEvenOddFillRule = 2u;

		private const uint ForceDownSample = 4u;

		private const uint UseStrokeColor = 8u;

		private const uint UseSmoothImageDownSampling = 16u;

		/// <summary>
		/// Handed unchanged to the renderer alongside every node.
		/// </summary>
		private MivaFen.Rendering.PdfRendererSettings settings;

		/// <summary>
		/// Receives every node through SearchAspect, and is exposed as SortStore.
		/// </summary>
		private MivaFen.Rendering.PdfTileRenderer renderer;

		internal ClientManager(MivaFen.Rendering.PdfTileRenderer renderer, MivaFen.Rendering.PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// One stroke context is created here and reused by every stroke and stroke-clip node.
			// That is why GenerateDisk and OrderBitmap clear it before each use.
			this.pathMap.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
		}

		internal MivaFen.Rendering.PdfTileRenderer SortStore
		{
			get
			{
				return this.renderer;
			}
		}

		/// <summary>
		/// Returns the same shared node each time, with only its Command replaced. Callers must
		/// overwrite every field their command relies on, because all other fields still hold the
		/// previous command's values.
		/// </summary>
		internal virtual MivaFen.Rendering.Core.PdfRenderNode AddConnection(MivaFen.Rendering.Core.PdfRenderCommand command)
		{
			this.pathMap.Command = command;
			return this.pathMap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanEditor(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
			// Flags is cleared because the reused node may still carry bits from the previous
			// command.
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = state.EditNetwork;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.ColorSpace = state.StrokeColorSpace;
			this.pathMap.Color = state.StrokeColor;
			this.pathMap.Alpha = state.StrokeAlpha;
			this.pathMap.Pattern = state.StrokePattern;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditEditor(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Copies exactly the same set of fields as the save in CleanEditor, all taken from the
			// stroke side of the state.
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = state.EditNetwork;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.ColorSpace = state.StrokeColorSpace;
			this.pathMap.Color = state.StrokeColor;
			this.pathMap.Alpha = state.StrokeAlpha;
			this.pathMap.Pattern = state.StrokePattern;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddFunction(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
			this.pathMap.Flags = 0;
			// Only the matrix and blend mode are refreshed here. Colour, alpha and soft mask on
			// the node are whatever the previous command left.
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.BlendMode = state.BlendMode;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GenerateDisk(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool antialias)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
			this.pathMap.Flags = 0;
			// The path writes its bounding box into the node's four corner fields through the
			// refs.
			path.EditEditor(ref this.pathMap.LLX, ref this.pathMap.LLY, ref this.pathMap.URX, ref this.pathMap.URY);

			// Half the line width is added on every side because a stroke is centred on its path.
			// Example: box (0,0)-(10,10) with LineWidth 2 becomes (-1,-1)-(11,11), and under a CTM
			// that scales by 2 it ends as (-2,-2)-(22,22).
			double delta = state.LineWidth / 2.0;
			this.pathMap.LLX -= delta;
			this.pathMap.LLY -= delta;
			this.pathMap.URX += delta;
			this.pathMap.URY += delta;

			double llx;
			double lly;
			// All four corners are transformed, then re-sorted with Min/Max, so a flipping,
			// rotating or skewing CTM still yields LLX <= URX and LLY <= URY.
			state.CTM.TransformPoint(this.pathMap.LLX, this.pathMap.LLY, out llx, out lly);
			double urx;
			double ury;
			state.CTM.TransformPoint(this.pathMap.URX, this.pathMap.URY, out urx, out ury);
			double ulx, uly, lrx, lry;
			state.CTM.TransformPoint(this.pathMap.LLX, this.pathMap.URY, out ulx, out uly);
			state.CTM.TransformPoint(this.pathMap.URX, this.pathMap.LLY, out lrx, out lry);

			this.pathMap.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			this.pathMap.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			this.pathMap.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			this.pathMap.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

			this.pathMap.DisplayItem = path;
			this.pathMap.CTM.UpdateFrom(state.CTM);

			if (antialias)
			{
				this.pathMap.Flags = UseAntialiasing;
			}

			this.pathMap.ColorSpace = state.StrokeColorSpace;
			this.pathMap.Color = state.StrokeColor;
			this.pathMap.Alpha = state.StrokeAlpha;
			this.pathMap.Pattern = state.StrokePattern;

			// The stroke context is shared across calls, so its segment arrays and the counters
			// and dash position below are reset. Otherwise segments or dash phase left from the
			// previous stroke would carry into this one.
			Array.Clear(this.pathMap.StrokeCtx.Beg, 0, this.pathMap.StrokeCtx.Beg.Length);
			Array.Clear(this.pathMap.StrokeCtx.Seg, 0, this.pathMap.StrokeCtx.Seg.Length);
			this.pathMap.StrokeCtx.LineJoin = state.LineJoin;
			this.pathMap.StrokeCtx.LineCap = state.LineCap;
			this.pathMap.StrokeCtx.LineWidth = state.LineWidth;
			this.pathMap.StrokeCtx.MiterLimit = state.MiterLimit;
			this.pathMap.StrokeCtx.Sn = 0;
			this.pathMap.StrokeCtx.Bn = 0;
			this.pathMap.StrokeCtx.IsDot = false;
			this.pathMap.StrokeCtx.DashPattern = state.DashPattern;
			this.pathMap.StrokeCtx.DashPhase = state.DashPhase;
			this.pathMap.StrokeCtx.Toggle = false;
			this.pathMap.StrokeCtx.Offset = 0;
			this.pathMap.StrokeCtx.Phase = 0.0;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReplacePage(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antialias)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
			this.pathMap.Flags = 0;
			// Same four-corner transform as for strokes but with no line-width padding, since a
			// fill does not extend past its path.
			path.EditEditor(ref this.pathMap.LLX, ref this.pathMap.LLY, ref this.pathMap.URX, ref this.pathMap.URY);

			double llx;
			double lly;
			state.CTM.TransformPoint(this.pathMap.LLX, this.pathMap.LLY, out llx, out lly);
			double urx;
			double ury;
			state.CTM.TransformPoint(this.pathMap.URX, this.pathMap.URY, out urx, out ury);
			double ulx, uly, lrx, lry;
			state.CTM.TransformPoint(this.pathMap.LLX, this.pathMap.URY, out ulx, out uly);
			state.CTM.TransformPoint(this.pathMap.URX, this.pathMap.LLY, out lrx, out lry);

			this.pathMap.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			this.pathMap.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			this.pathMap.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			this.pathMap.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
			this.pathMap.DisplayItem = path;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.ColorSpace = state.FillColorSpace;
			this.pathMap.Color = state.FillColor;
			this.pathMap.Alpha = state.FillAlpha;
			this.pathMap.Pattern = state.FillPattern;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;

			// Flags is cleared again before the antialias and even-odd bits are added, so with
			// both set the value is 3.
			this.pathMap.Flags = 0;
			if (antialias)
			{
				this.pathMap.Flags += UseAntialiasing;
			}

			if (fillMode == PdfFillMode.EvenOdd)
			{
				this.pathMap.Flags += UseEvenOddFillRule;
			}

			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SearchAspect(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfFillMode fillMode, bool antialias)
		{
			// This raises the depth on the caller's state object; the node itself is given no
			// depth value.
			state.ClipDepth++;
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = path;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.ColorSpace = state.FillColorSpace;
			this.pathMap.Color = state.FillColor;
			this.pathMap.Alpha = state.FillAlpha;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;

			this.pathMap.Flags = 0;

			if (fillMode == PdfFillMode.EvenOdd)
			{
				this.pathMap.Flags += UseEvenOddFillRule;
			}

			if (antialias)
			{
				this.pathMap.Flags += UseAntialiasing;
				// Only when antialiasing, the low byte of state.DisableToolbox is placed in bits
				// 24 to 31. Example: DisableToolbox 3 with even-odd and antialias gives 2 + 1 + (3
				// << 24) = 0x03000003, and a value of 300 is masked to 44 first.
				uint clipDepthMask = (uint)(state.DisableToolbox & 0xFF);
				this.pathMap.Flags += clipDepthMask << 24;
			}

			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderBitmap(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Raises the depth just as a fill clip does. Stroke clips carry stroke colour and a
			// freshly reset stroke context, but never any flag bits.
			state.ClipDepth++;

			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = path;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.ColorSpace = state.StrokeColorSpace;
			this.pathMap.Color = state.StrokeColor;
			this.pathMap.Alpha = state.StrokeAlpha;

			// Cleared for the same reason as in GenerateDisk, since the shared context may still
			// hold the last stroke's segments.
			Array.Clear(this.pathMap.StrokeCtx.Beg, 0, this.pathMap.StrokeCtx.Beg.Length);
			Array.Clear(this.pathMap.StrokeCtx.Seg, 0, this.pathMap.StrokeCtx.Seg.Length);
			this.pathMap.StrokeCtx.LineJoin = state.LineJoin;
			this.pathMap.StrokeCtx.LineCap = state.LineCap;
			this.pathMap.StrokeCtx.LineWidth = state.LineWidth;
			this.pathMap.StrokeCtx.MiterLimit = state.MiterLimit;
			this.pathMap.StrokeCtx.Sn = 0;
			this.pathMap.StrokeCtx.Bn = 0;
			this.pathMap.StrokeCtx.IsDot = false;
			this.pathMap.StrokeCtx.DashPattern = state.DashPattern;
			this.pathMap.StrokeCtx.DashPhase = state.DashPhase;
			this.pathMap.StrokeCtx.Toggle = false;
			this.pathMap.StrokeCtx.Offset = 0;
			this.pathMap.StrokeCtx.Phase = 0.0;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisposeAspect(GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool downSample, bool useStroke)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = shading;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			// useStroke picks stroke or fill alpha. Colour and colour space are not assigned, so
			// they keep the previous command's values.
			this.pathMap.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;

			if (downSample)
			{
				// The only flag a shading node can carry is down-sampling, and only when the
				// caller asks for it.
				this.pathMap.Flags += ForceDownSample;
			}

			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BuildToolbar(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = image;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.Alpha = state.FillAlpha;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			// Image fills always request smooth down-sampling, so Flags is 16 for every image
			// node.
			this.pathMap.Flags = this.pathMap.Flags | UseSmoothImageDownSampling;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachStream(GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = image;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			// A mask image carries the fill colour, colour space and pattern, unlike the plain
			// image fill, which copies none of them.
			this.pathMap.ColorSpace = state.FillColorSpace;
			this.pathMap.Color = state.FillColor;
			this.pathMap.Alpha = state.FillAlpha;
			this.pathMap.Pattern = state.FillPattern;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowMethod(GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = pattern;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			// The tile start sets only matrix, pattern and soft mask.
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExitDirectory(GraphicPattern pattern)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = pattern;
			// The end node gets a fresh PdfMatrix instead of a copy of a CTM, since this call
			// receives no state to copy from.
			this.pathMap.CTM = new PdfMatrix();
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisableFile(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path first, then the stroke or fill pattern
			// picked by useStroke. Flags is assigned outright rather than cleared first: 8 for
			// stroke, 0 for fill.
			this.pathMap.DisplayItem = new object[] { path, useStroke ? state.StrokePattern : state.FillPattern };
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.Flags = useStroke ? UseStrokeColor : 0u;
			this.pathMap.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DeleteQueue(double[] bounds, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// With no soft mask on the state nothing is sent, and ShowAddin skips its end node
			// under the same test.
			if (state.RebuildToolbar != null)
			{
				this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
				this.pathMap.Flags = 0;
				this.pathMap.DisplayItem = new object[] { state.RebuildToolbar, bounds };
				this.pathMap.SoftMask = state.RebuildToolbar;
				this.pathMap.CTM.UpdateFrom(state.CTM);
				this.renderer.SearchAspect(this.pathMap, this.settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowAddin(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			if (state.RebuildToolbar != null)
			{
				this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
				this.pathMap.Flags = 0;
				this.pathMap.DisplayItem = state.RebuildToolbar;
				this.pathMap.SoftMask = state.RebuildToolbar;
				this.pathMap.CTM.UpdateFrom(state.CTM);
				this.renderer.SearchAspect(this.pathMap, this.settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DisableCommand(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end calls, this sends a node even when the soft mask is null,
			// in which case both DisplayItem and SoftMask are null.
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = state.RebuildToolbar;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildClient(double[] bounds, double[] matrix, MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
			this.pathMap.Flags = 0;
			// DisplayItem holds the group, its matrix and its bounds, in that order.
			this.pathMap.DisplayItem = new object[] { group, matrix, bounds };
			this.pathMap.CTM.UpdateFrom(state.CTM);
			this.pathMap.Alpha = state.FillAlpha;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;

			// The node has already captured the outer fill alpha, blend mode and soft mask. The
			// state is then reset to alpha 1, Normal blending and no mask, so commands issued
			// after this call carry those neutral values. Swapping these steps would record the
			// neutral values on the node instead.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.RebuildToolbar = null;

			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachBuilder(MivaFen.Rendering.PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.pathMap = this.AddConnection(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
			this.pathMap.Flags = 0;
			this.pathMap.DisplayItem = group;
			// A fresh matrix is used because this call gets no CTM to copy. Alpha, blend mode and
			// soft mask are read from whatever state the caller passes.
			this.pathMap.CTM = new PdfMatrix();
			this.pathMap.Alpha = state.FillAlpha;
			this.pathMap.BlendMode = state.BlendMode;
			this.pathMap.SoftMask = state.RebuildToolbar;
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectOptions()
		{
			// A new node replaces the shared one, so it carries the ParseComplete command and none
			// of the fields set by earlier commands.
			this.pathMap = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
			this.renderer.SearchAspect(this.pathMap, this.settings);
		}
	}
}
