/*
 * Renders paths, clip shapes, images and tiling patterns onto one rendering surface, against a
 * stack of rasterizer states that hold the clip box, an optional clip mask, the blend mode and a
 * soft mask. Each path or image draw resets the shared scratch storages, flattens the geometry
 * through m_fontCtm, limits the rasterizer to the top state's clip box, picks a composer from the
 * blend mode, attaches the clip mask when there is one, and hands the result to the scanline
 * renderer. Clip calls render a mask surface, taken from a pool or newly created, and store it in
 * the top state. PushState and PopState copy and discard states, and PopState returns mask
 * surfaces to the pool. Tiling patterns are drawn by a second loader on a clip-sized scratch
 * surface, which is then composited back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Content;

namespace SeldaZo
{
	/// <summary>
	/// One instance owns one complete rasterizing pipeline. Its storages are reused by every draw
	/// call, so one call's geometry lives only until the next call resets them.
	/// </summary>
	internal class NodeLoader
	{
		/// <summary>
		/// Passed unchanged to every CreateWriter call and to the nested loader built for tiling
		/// patterns.
		/// </summary>
		private int m_surrogatePairXLow;
		/// <summary>
		/// Passed to Initialize on the main surface, on every newly created mask surface and on the
		/// nested loader.
		/// </summary>
		private int m_surrogatePairYLow;
		private object m_context;
		/// <summary>
		/// The transform that every draw method applies. It is rebuilt by SetCtm from m_textCtm and
		/// the given matrix, and it is also used to measure image device size.
		/// </summary>
		private PdfMatrix m_fontCtm;
		private PdfMatrix m_textCtm;
		/// <summary>
		/// Only DrawTilingPattern reads this. It combines it with the pattern's own matrix.
		/// </summary>
		private PdfMatrix m_textLineCtm;
		/// <summary>
		/// The bottom entry is the root state pushed by the constructor. PopState never removes it,
		/// so Peek always has a state to return.
		/// </summary>
		private Stack<VersionedPdfRasterizerState> m_stateStack;
		/// <summary>
		/// Indexed by the integer value of the top state's blend mode. All 16 slots are filled, so
		/// any value from 0 to 15 finds a composer.
		/// </summary>
		private ContentWriter[] m_writersInstances;
		/// <summary>
		/// Shared by every render call. Brush, Mask and Overprint are set before each render, and
		/// Overprint is set back to false afterwards.
		/// </summary>
		private PaintInfo m_paintInfo;
		private MaskInfo m_maskInfo;
		/// <summary>
		/// The flattener writes into m_vertices and m_polygons, and the rasterizer feeds
		/// m_cellBuilder, which fills m_cells. All four are reset at the start of each path, clip
		/// or image draw.
		/// </summary>
		private CellStorage m_cells;
		private CellBuilder m_cellBuilder;
		private VertexStorage m_vertices;
		private PolygonStorage m_polygons;
		private PathFlattener m_flattener;
		private PathRasterizer m_rasterizer;
		private ScanlineRenderer m_renderer;
		/// <summary>
		/// ClipPath takes mask surfaces from this pool, and PopState clears them and gives them
		/// back when the state that held them is discarded.
		/// </summary>
		private MaskSurfacePool m_surfacePool;
		private PdfRenderingSurface m_surface;

		/// <summary>
		/// Builds the pipeline and pushes a root state whose clip and surface bounds both equal the
		/// surface bounds. arrayWidth goes to the scanline renderer; a nested loader receives its
		/// parent's CoverageTable here.
		/// </summary>
		internal NodeLoader(PdfRenderingSurface surface, int surrogatePairXLow, int surrogatePairYLow, int[] arrayWidth)
		{
			m_surface = surface;
			m_surrogatePairXLow = surrogatePairXLow;
			m_surrogatePairYLow = surrogatePairYLow;
			m_fontCtm = new PdfMatrix();
			m_textCtm = new PdfMatrix();
			m_textLineCtm = new PdfMatrix();
			m_paintInfo = new PaintInfo();
			m_cells = new CellStorage();
			m_cellBuilder = new CellBuilder(m_cells);
			m_vertices = new VertexStorage();
			m_polygons = new PolygonStorage();
			m_flattener = new PathFlattener(1, m_vertices);
			m_rasterizer = new PathRasterizer(m_cellBuilder);
			m_renderer = new ScanlineRenderer(arrayWidth);
			m_maskInfo = new MaskInfo();
			m_surfacePool = new MaskSurfacePool();
			m_stateStack = new Stack<VersionedPdfRasterizerState>();
			// The surface is initialized before the root state reads surface.Bounds.
			m_surface.Initialize(m_surrogatePairYLow);
			PdfRasterizerState versionedRasterizerState = new PdfRasterizerState();
			versionedRasterizerState.Clip = new BoundingBox(surface.Bounds);
			versionedRasterizerState.SurfaceBounds = new BoundingBox(surface.Bounds);
			VersionedPdfRasterizerState rootState = new VersionedPdfRasterizerState();
			rootState.State = versionedRasterizerState;

			m_stateStack.Push(rootState);
			// Slots 0, 13, 14 and 15 all hold a ContentWriterV, so those blend mode values compose
			// the same way.
			m_writersInstances = new ContentWriter[16];
			m_writersInstances[0] = new ContentWriterV();
			m_writersInstances[1] = new PartialWriter();
			m_writersInstances[2] = new ContentWriterL();
			m_writersInstances[3] = new ContentWriterXyz();
			m_writersInstances[4] = new ContentWriterRgb();
			m_writersInstances[5] = new ContentWriterK();
			m_writersInstances[6] = new ContentWriterCmyk();
			m_writersInstances[7] = new ContentWriterH();
			m_writersInstances[8] = new ContentWriterLab();
			m_writersInstances[9] = new ContentWriterI();
			m_writersInstances[10] = new ContentWriterIndexed();
			m_writersInstances[11] = new ContentWriterSeparation();
			m_writersInstances[12] = new ContentWriterDeviceN();
			m_writersInstances[13] = new ContentWriterV();
			m_writersInstances[14] = new ContentWriterV();
			m_writersInstances[15] = new ContentWriterV();
		}

		#region Properties

		/// <summary>
		/// Only stored and returned here; no method of this class reads it.
		/// </summary>
		internal object RenderingContext
		{
			get
			{
				return m_context;
			}
			set
			{
				m_context = value;
			}
		}

		internal PdfMatrix TextCtm
		{
			get
			{
				return m_textCtm;
			}
		}

		internal PdfRenderingSurface Surface
		{
			get
			{
				return m_surface;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns null when the clip is purely rectangular, or when the last ClipPath produced an
		/// empty box.
		/// </summary>
		internal IMaskRenderingSurface GetCurrentClipSurface()
		{
			return m_stateStack.Peek().State.ClipSurface;
		}

		/// <summary>
		/// m_fontCtm is first reset to a copy of m_textCtm and then multiplied by the matrix, so
		/// repeated calls do not accumulate. SetTextCtm has to come first for its value to take
		/// effect.
		/// </summary>
		internal void SetCtm(PdfMatrix matrix)
		{
			m_fontCtm.UpdateFrom(m_textCtm);
			m_fontCtm.Multiply(matrix);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix are not seen. m_fontCtm is only
		/// updated at the next SetCtm.
		/// </summary>
		internal void SetTextCtm(PdfMatrix matrix)
		{
			m_textCtm = new PdfMatrix(matrix);
		}

		internal void SetTextLineCtm(PdfMatrix matrix)
		{
			m_textLineCtm = new PdfMatrix(matrix);
		}

		/// <summary>
		/// The last two outputs receive the clip's Width and Height, not its X2 and Y2.
		/// </summary>
		internal void GetCurrentClip(ref int clipX1, ref int clipY1, ref int clipX2, ref int clipY2)
		{
			VersionedPdfRasterizerState state = m_stateStack.Peek();
			clipX1 = state.State.Clip.X1;
			clipY1 = state.State.Clip.Y1;
			clipX2 = state.State.Clip.Width;
			clipY2 = state.State.Clip.Height;
		}

		/// <summary>
		/// Fills the whole surface with the given colour, ignoring the clip and the blend mode.
		/// </summary>
		internal void MoveVisualSurface(byte red, byte green, byte blue, byte alpha)
		{
			m_surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// The new entry copies the top state. The token marks it so that PopState can unwind to
		/// this point.
		/// </summary>
		internal void PushState(string stateToken)
		{
			VersionedPdfRasterizerState newState = new VersionedPdfRasterizerState(m_stateStack.Peek());
			newState.StateToken = stateToken;
			m_stateStack.Push(newState);
		}

		internal void SetBlendMode(PdfBlendMode blendMode)
		{
			m_stateStack.Peek().BlendMode = blendMode;
		}

		internal PdfBlendMode GetBlendMode()
		{
			return m_stateStack.Peek().BlendMode;
		}

		/// <summary>
		/// With a token, entries are popped until one whose token matches, stopping before the
		/// root. For example, with [root, A("t"), B, C] on the stack, PopState("t") pops C, then B,
		/// then A. If no entry matches, everything except the root is popped. A null token pops
		/// exactly one entry. A call with only the root on the stack does nothing.
		/// </summary>
		internal void PopState(string stateToken)
		{
			if (m_stateStack.Count > 1)
			{
				VersionedPdfRasterizerState versionedRasterizerState;

				if (stateToken != null)
				{
					versionedRasterizerState = m_stateStack.Pop();

					while (versionedRasterizerState.StateToken != stateToken && m_stateStack.Count > 1)
					{
						versionedRasterizerState = m_stateStack.Pop();
					}
				}
				else
				{
					versionedRasterizerState = m_stateStack.Pop();
				}

				// The popped entry's unmodified surface goes back to the pool only when the new
				// top does not share it. The pooled surface is cleared first, so it is blank when
				// reused.
				if (versionedRasterizerState.State.NonChangedSurface != null)
				{
					// When only the root remains, the surface is returned without being compared
					// to the root's.
					if (m_stateStack.Count == 1 || versionedRasterizerState.State.NonChangedSurface != m_stateStack.Peek().State.NonChangedSurface)
					{
						PdfRenderingSurface nonChangedSurface = versionedRasterizerState.State.NonChangedSurface as PdfRenderingSurface;
						nonChangedSurface.Clear(0);
						m_surfacePool.Return(versionedRasterizerState.State.NonChangedSurface);
					}
				}
			}
		}

		/// <summary>
		/// The path is flattened untransformed, and AddStroke applies m_fontCtm while it builds the
		/// stroke outline. The width that AddStroke returns is forwarded to the renderer.
		/// </summary>
		internal void StrokePath(GraphicPath path, StrokeContext strokeContext, bool strokeAdjust, byte[] color)
		{
			m_cells.Reset();
			m_vertices.Reset();
			m_polygons.Reset();
			m_rasterizer.Reset();

			// The flattening scale is clamped to at least 1. A CTM expansion of 0.25 still
			// flattens at scale 1, while an expansion of 3 flattens three times finer.
			double scale = m_fontCtm.Expansion;
			if (scale < 1)
			{
				scale = 1;
			}

			m_flattener.SetScale(scale);
			m_flattener.Flatten(path, false, m_polygons);

			VersionedPdfRasterizerState state = m_stateStack.Peek();
			m_rasterizer.SetClipBox(state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.X2, state.State.Clip.Y2);
			double lineWidth = m_rasterizer.AddStroke(m_flattener, strokeContext, m_fontCtm, 1, false, strokeAdjust);

			// The colour array is ordered red, green, blue, alpha and is packed as ARGB. For
			// example, {255, 0, 0, 128} gives 0x80FF0000. An alpha of 128 or more sets the sign
			// bit, but the bit pattern is kept.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			SurfaceWriter writer = m_surface.CreateWriter(m_surrogatePairXLow);
			m_paintInfo.Brush = writer.CreateBrush(argb);
			writer.Composer = m_writersInstances[(int)state.BlendMode];

			// With a clip mask, each pixel is also weighted by the mask over the clip rectangle.
			// Without one, only the rectangular clip box limits the drawing.
			if (state.State.ClipSurface != null)
			{
				m_maskInfo.Set(state.State.ClipSurface, state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.Width, state.State.Clip.Height);
				m_paintInfo.Mask = m_maskInfo;
			}
			else
			{
				m_paintInfo.Mask = null;
			}

			m_renderer.Render(m_rasterizer, m_paintInfo, writer, false, lineWidth);
		}

		/// <summary>
		/// Unlike StrokePath, the path is transformed by m_fontCtm during flattening at scale 1 and
		/// closed (true), then filled with the given fill rule.
		/// </summary>
		internal void FillPath(GraphicPath path, PdfFillMode fillMode, bool overprint, byte[] color)
		{
			m_cells.Reset();
			m_vertices.Reset();
			m_polygons.Reset();
			m_rasterizer.Reset();

			m_flattener.SetScale(1);
			m_flattener.Flatten(path, m_fontCtm, true, m_polygons);

			VersionedPdfRasterizerState state = m_stateStack.Peek();
			m_rasterizer.SetClipBox(state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.X2, state.State.Clip.Y2);
			m_rasterizer.AddPath(m_flattener, 0);
			m_rasterizer.FillMode = fillMode;

			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			SurfaceWriter writer = m_surface.CreateWriter(m_surrogatePairXLow);
			m_paintInfo.Brush = writer.CreateBrush(argb);
			m_paintInfo.Overprint = overprint;
			writer.Composer = m_writersInstances[(int)state.BlendMode];

			if (state.State.ClipSurface != null)
			{
				m_maskInfo.Set(state.State.ClipSurface, state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.Width, state.State.Clip.Height);
				m_paintInfo.Mask = m_maskInfo;
			}
			else
			{
				m_paintInfo.Mask = null;
			}

			m_renderer.Render(m_rasterizer, m_paintInfo, writer, false, 1);
			// The flag is cleared again so that later draws sharing m_paintInfo do not inherit
			// overprint.
			m_paintInfo.Overprint = false;
		}

		/// <summary>
		/// Rasterizes a fill or a stroke into a mask surface and stores it as the top state's new
		/// clip. The current clip mask is used while rendering, so the new mask is intersected with
		/// the old one, except in accumulate mode.
		/// </summary>
		internal void ClipPath(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool accumulate)
		{
			m_cells.Reset();
			m_vertices.Reset();
			m_polygons.Reset();
			m_rasterizer.Reset();

			m_flattener.SetScale(1);

			if (strokeContext != null)
			{
				// As in StrokePath, a stroke is flattened with the identity matrix, and the CTM is
				// applied by AddStroke below.
				m_flattener.Flatten(path, new PdfMatrix(), false, m_polygons);
			}
			else
			{
				m_flattener.Flatten(path, m_fontCtm, true, m_polygons);
			}

			VersionedPdfRasterizerState state = m_stateStack.Peek();
			// Accumulation needs both the state's flag and the argument. In that case the path is
			// not limited by the current clip box, and the existing mask is not applied.
			bool unbounded = state.State.AccumulateClip && accumulate;

			if (unbounded)
			{
				m_rasterizer.SetClipBox(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				m_rasterizer.SetClipBox(state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.X2, state.State.Clip.Y2);
			}

			double lineWidth = 1;

			if (strokeContext != null)
			{
				// The horizontal scale comes from M11. If M11 is below 0.0001, as under a 90
				// degree rotation where M11 is 0 (or when M11 is negative), M12 is used instead.
				double scale = m_fontCtm.M11;
				if (scale < 0.0001)
				{
					scale = m_fontCtm.M12;
				}

				lineWidth = m_rasterizer.AddStroke(m_flattener, strokeContext, m_fontCtm, scale, false, false);
			}
			else
			{
				m_rasterizer.AddPath(m_flattener, 0);
				m_rasterizer.FillMode = fillMode;
			}

			IMaskRenderingSurface clipSurface = null;
			BoundingBox clipBBox;

			if (m_rasterizer.Bounds.HasBounds)
			{
				// The rasterizer's maximums are inclusive, so 1 is added to make the box
				// exclusive. MinX 10 and MaxX 19 give X1 10, X2 20 and a width of 10.
				clipBBox = new BoundingBox(m_rasterizer.Bounds.MinX, m_rasterizer.Bounds.MinY, m_rasterizer.Bounds.MaxX + 1, m_rasterizer.Bounds.MaxY + 1);
			}
			else
			{
				clipBBox = new BoundingBox();
			}

			// Only the right and bottom edges are clamped to the current clip. The left and top
			// edges keep the path's own bounds.
			if (!unbounded)
			{
				if (clipBBox.X2 > state.State.Clip.X2)
				{
					clipBBox.X2 = state.State.Clip.X2;
				}

				if (clipBBox.Y2 > state.State.Clip.Y2)
				{
					clipBBox.Y2 = state.State.Clip.Y2;
				}
			}

			// An empty box leaves clipSurface null, so SetClip below stores a null mask with an
			// empty box.
			if (clipBBox.X2 > clipBBox.X1 && clipBBox.Y2 > clipBBox.Y1)
			{
				clipSurface = m_surfacePool.GetWith(clipBBox.Width, clipBBox.Height);

				// A pooled surface only has its bounds moved to the new box. A new mask is
				// initialized the same way as the main surface.
				if (clipSurface == null)
				{
					clipSurface = m_surface.CreateMask(clipBBox.X1, clipBBox.Y1, clipBBox.Width, clipBBox.Height);
					(clipSurface as PdfRenderingSurface).Initialize(m_surrogatePairYLow);
				}
				else
				{
					clipSurface.MaskBounds.X1 = clipBBox.X1;
					clipSurface.MaskBounds.Y1 = clipBBox.Y1;
					clipSurface.MaskBounds.X2 = clipBBox.X2;
					clipSurface.MaskBounds.Y2 = clipBBox.Y2;
				}

				SurfaceWriter clipWriter = clipSurface.GetMaskRenderer() as SurfaceWriter;

				if (state.State.ClipSurface != null && !unbounded)
				{
					m_maskInfo.Set(state.State.ClipSurface, state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.Width, state.State.Clip.Height);
					m_paintInfo.Mask = m_maskInfo;
				}
				else
				{
					m_paintInfo.Mask = null;
				}

				m_renderer.Render(m_rasterizer, m_paintInfo, clipWriter, false, lineWidth);
			}

			// Runs even for an empty box, so later draws are clipped to nothing.
			state.State.SetClip(clipSurface, clipBBox, accumulate);
		}

		/// <summary>
		/// The new box is the given rectangle intersected with the current clip. A mask is cut from
		/// the state's unmodified surface only when one exists; otherwise the clip becomes purely
		/// rectangular with no mask.
		/// </summary>
		internal void ClipRectangle(int x, int y, int width, int height)
		{
			VersionedPdfRasterizerState state = m_stateStack.Peek();
			BoundingBox clipBBox = new BoundingBox(x, y, x + width, y + height);
			clipBBox = BoundingBox.Intersect(clipBBox, state.State.Clip);

			IMaskRenderingSurface clipSurface = null;

			if (state.State.NonChangedSurface != null)
			{
				clipSurface = state.State.NonChangedSurface.Extract(clipBBox);
			}

			state.State.SetClip(clipSurface, clipBBox, false);
		}

		internal void SetSoftMask(IMaskRenderingSurface mask)
		{
			m_stateStack.Peek().State.SetSoftMask(mask);
		}

		/// <summary>
		/// Each sampler's transform is m_fontCtm combined with a scaling of 1/width and 1/height,
		/// then inverted, so that device pixels map back into image pixels; a 200 by 100 image uses
		/// scales of 0.005 and 0.01. The unit square flattened through m_fontCtm gives the area to
		/// cover. The brush colour is 0 because the colours come from the sampler.
		/// </summary>
		internal void DrawImage(ImageSampler sampler, ImageSampler maskSampler, bool overprint)
		{
			PdfMatrix imageMatrix = new PdfMatrix(m_fontCtm);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / sampler.Image.Width, 1.0 / sampler.Image.Height));
			imageMatrix.Invert();
			sampler.Transform = new ImageTransform(imageMatrix);

			if (maskSampler != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(m_fontCtm);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskSampler.Image.Width, 1.0 / maskSampler.Image.Height));
				maskMatrix.Invert();
				maskSampler.Transform = new ImageTransform(maskMatrix);
				// Only the mask sampler is prepared here. The main sampler is used as configured
				// by its creator.
				maskSampler.Prepare();
			}

			m_cells.Reset();
			m_vertices.Reset();
			m_polygons.Reset();
			m_rasterizer.Reset();

			m_flattener.SetScale(1);
			GraphicPath unitSquare = new RectanglePath(new double[] { 0, 0, 1, 1 });
			m_flattener.Flatten(unitSquare, m_fontCtm, false, m_polygons);

			VersionedPdfRasterizerState state = m_stateStack.Peek();
			m_rasterizer.SetClipBox(state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.X2, state.State.Clip.Y2);
			m_rasterizer.AddPath(m_flattener, 0);

			SurfaceWriter writer = m_surface.CreateWriter(m_surrogatePairXLow);
			m_paintInfo.Brush = writer.CreateBrush(0);
			writer.Composer = m_writersInstances[(int)state.BlendMode];

			if (state.State.ClipSurface != null)
			{
				m_maskInfo.Set(state.State.ClipSurface, state.State.Clip.X1, state.State.Clip.Y1, state.State.Clip.Width, state.State.Clip.Height);
				m_paintInfo.Mask = m_maskInfo;
			}
			else
			{
				m_paintInfo.Mask = null;
			}

			// When the target is a single pixel and bilinear sampling is used, the first strip is
			// read as RGB triples. Every triple is overwritten with the integer average, so the
			// image renders as its mean colour. For example, (10,20,30) and (30,40,50) both become
			// (20,30,40). The image's own stream data is changed in place.
			if (m_surface.Width == 1 && m_surface.Height == 1 && sampler is BilinearImageSampler)
			{
				byte[] pixels = (sampler.Image.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;

				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}

				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;

				for (int i = 0; i < pixels.Length; i += 3)
				{
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}

			m_paintInfo.Overprint = overprint;
			m_renderer.RenderImage(m_rasterizer, m_paintInfo, writer, sampler);
			m_paintInfo.Overprint = false;
		}

		/// <summary>
		/// The downscaling mode is chosen only when the device size is no larger than the image in
		/// both dimensions. Otherwise the upscaling mode is used.
		/// </summary>
		internal void DrawOpaqueImage(PdfVisualImage image, double opacity, bool overprint, PdfRendererImageOptions options)
		{
			int deviceWidth;
			int deviceHeight;
			GetImageDeviceSize(out deviceWidth, out deviceHeight);

			ImageSampler sampler = null;
			PdfRendererImageScalingMode scalingMode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				scalingMode = options.OpaqueImageUpscalingMode;
			}

			// The opacity is rounded to a byte: 0.5 gives 128, and 1.0 gives 255.
			byte alpha = (byte)(opacity * 255 + 0.5);

			// A scaling mode outside these three cases leaves sampler null when it reaches
			// DrawImage.
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new NearestNeighbourImageSampler(image, null, alpha);
				break;

			case PdfRendererImageScalingMode.Bilinear:
				sampler = new BilinearImageSampler(image, null, alpha);
				break;

			case PdfRendererImageScalingMode.Bicubic:
				BicubicFilter filter = new BicubicFilter();
				filter.Initialize(new BicubicKernel(), true);
				sampler = new BicubicImageSampler(image, null, filter, alpha);
				break;
			}

			DrawImage(sampler, null, overprint);
		}

		/// <summary>
		/// A mask sampler is built only for 1-bit or 8-bit masks; any other depth leaves it null.
		/// Bilinear mode falls back to the nearest-neighbour transparent sampler. Only the bicubic
		/// sampler is also given the mask sampler at construction, and DrawImage transforms and
		/// prepares the mask sampler in both cases.
		/// </summary>
		internal void DrawMaskedImage(PdfVisualImage image, double opacity, bool overprint, PdfRendererImageOptions options)
		{
			int deviceWidth;
			int deviceHeight;
			GetImageDeviceSize(out deviceWidth, out deviceHeight);

			ImageSampler sampler = null;
			ImageSampler maskSampler = null;
			byte alpha = (byte)(opacity * 255 + 0.5);

			if (image.Mask != null)
			{
				int bitsPerComponent = image.Mask.BitsPerComponent;
				// A smooth bicubic mask is used when the mask is downscaled in both dimensions, or
				// when the mask asks for interpolation.
				bool smoothMask = (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate;

				if (bitsPerComponent == 1)
				{
					// 1-bit masks are sampled through this fixed palette.
					byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

					if (smoothMask)
					{
						BicubicFilter maskFilter = new BicubicFilter();
						maskFilter.Initialize(new BicubicKernel(), true);
						maskSampler = new BicubicPaletteImageSampler(image.Mask, null, maskFilter, palette, alpha);
					}
					else
					{
						maskSampler = new NearestNeighbourPaletteImageSampler(image.Mask, null, palette, alpha);
					}
				}
				else if (bitsPerComponent == 8)
				{
					if (smoothMask)
					{
						BicubicFilter maskFilter = new BicubicFilter();
						maskFilter.Initialize(new BicubicKernel(), true);
						maskSampler = new BicubicSingleChannelImageSampler(image.Mask, null, maskFilter, alpha);
					}
					else
					{
						maskSampler = new NearestNeighbourSingleChannelImageSampler(image.Mask, null, alpha);
					}
				}
			}

			PdfRendererImageScalingMode scalingMode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				scalingMode = options.TransparentImageUpscalingMode;
			}

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
			case PdfRendererImageScalingMode.Bilinear:
				sampler = new NearestNeighbourTransparentImageSampler(image, null, alpha);
				break;

			case PdfRendererImageScalingMode.Bicubic:
				BicubicFilter filter = new BicubicFilter();
				filter.Initialize(new BicubicKernel(), true);
				sampler = new BicubicTransparentImageSampler(image, null, filter, alpha, maskSampler);
				break;
			}

			DrawImage(sampler, maskSampler, overprint);
		}

		/// <summary>
		/// Uses the same device-size test as the other image methods, but with the indexed-image
		/// options and single-channel samplers.
		/// </summary>
		internal void DrawIndexedImage(PdfVisualImage image, double opacity, bool overprint, PdfRendererImageOptions options)
		{
			int deviceWidth;
			int deviceHeight;
			GetImageDeviceSize(out deviceWidth, out deviceHeight);

			ImageSampler sampler = null;
			PdfRendererImageScalingMode scalingMode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			byte alpha = (byte)(opacity * 255 + 0.5);

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new NearestNeighbourSingleChannelImageSampler(image, null, alpha);
				break;

			case PdfRendererImageScalingMode.Bilinear:
				sampler = new BilinearSingleChannelImageSampler(image, null, alpha);
				break;

			case PdfRendererImageScalingMode.Bicubic:
				BicubicFilter filter = new BicubicFilter();
				filter.Initialize(new BicubicKernel(), true);
				sampler = new BicubicSingleChannelImageSampler(image, null, filter, alpha);
				break;
			}

			DrawImage(sampler, null, overprint);
		}

		/// <summary>
		/// Shares the indexed-image scaling options with DrawIndexedImage, and samples the image
		/// through the supplied palette.
		/// </summary>
		internal void DrawPaletteImage(PdfVisualImage image, byte[] palette, double opacity, bool overprint, PdfRendererImageOptions options)
		{
			int deviceWidth;
			int deviceHeight;
			GetImageDeviceSize(out deviceWidth, out deviceHeight);

			ImageSampler sampler = null;
			PdfRendererImageScalingMode scalingMode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			byte alpha = (byte)(opacity * 255 + 0.5);

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new NearestNeighbourPaletteImageSampler(image, null, palette, alpha);
				break;

			case PdfRendererImageScalingMode.Bilinear:
				sampler = new BilinearPaletteImageSampler(image, null, palette, alpha);
				break;

			case PdfRendererImageScalingMode.Bicubic:
				BicubicFilter filter = new BicubicFilter();
				filter.Initialize(new BicubicKernel(), true);
				sampler = new BicubicPaletteImageSampler(image, null, filter, palette, alpha);
				break;
			}

			DrawImage(sampler, null, overprint);
		}

		/// <summary>
		/// Uses the black-and-white options. Only the bicubic case uses a dedicated black-and-white
		/// sampler; the other modes reuse the palette samplers.
		/// </summary>
		internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] palette, double opacity, bool overprint, PdfRendererImageOptions options)
		{
			int deviceWidth;
			int deviceHeight;
			GetImageDeviceSize(out deviceWidth, out deviceHeight);

			ImageSampler sampler = null;
			PdfRendererImageScalingMode scalingMode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}

			byte alpha = (byte)(opacity * 255 + 0.5);

			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new NearestNeighbourPaletteImageSampler(image, null, palette, alpha);
				break;

			case PdfRendererImageScalingMode.Bilinear:
				sampler = new BilinearPaletteImageSampler(image, null, palette, alpha);
				break;

			case PdfRendererImageScalingMode.Bicubic:
				BicubicFilter filter = new BicubicFilter();
				filter.Initialize(new BicubicKernel(), true);
				sampler = new BicubicBlackWhiteImageSampler(image, null, filter, palette, alpha);
				break;
			}

			DrawImage(sampler, null, overprint);
		}

		/// <summary>
		/// Copies the whole source, from its own bounds origin, to the destination, with no mask.
		/// </summary>
		internal void DrawSurface(PdfRenderingSurface source, int destinationX, int destinationY)
		{
			DrawSurface(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destinationX, destinationY, null, 0);
		}

		/// <summary>
		/// Composes with the top state's blend mode. The state's clip box and clip mask are not
		/// applied here; only the mask passed in is used.
		/// </summary>
		internal void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOptions)
		{
			SurfaceWriter writer = m_surface.CreateWriter(m_surrogatePairXLow);
			VersionedPdfRasterizerState state = m_stateStack.Peek();
			writer.Composer = m_writersInstances[(int)state.BlendMode];
			writer.DrawSurface(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, maskOptions);
		}

		/// <summary>
		/// The tile grid is laid out relative to the clip's top-left corner.
		/// </summary>
		internal void FillTilingPattern(GraphicPattern pattern, double opacity)
		{
			DrawTilingPattern(pattern, opacity, true);
		}

		/// <summary>
		/// The tile grid is laid out from the device origin, and the area is measured from 0,0 to
		/// the clip's far corner.
		/// </summary>
		internal void FillTilingPatternAtOrigin(GraphicPattern pattern, double opacity)
		{
			DrawTilingPattern(pattern, opacity, false);
		}

		#endregion

		/// <summary>
		/// Measures the image's device size as the transformed lengths of the unit square's bottom
		/// edge and right edge, each rounded. A CTM that scales by 300 and 150 gives 300 by 150,
		/// and rotation does not change the result.
		/// </summary>
		private void GetImageDeviceSize(out int width, out int height)
		{
			double originX;
			double originY;
			m_fontCtm.TransformPoint(0, 0, out originX, out originY);

			double rightX;
			double rightY;
			m_fontCtm.TransformPoint(1, 0, out rightX, out rightY);

			double cornerX;
			double cornerY;
			m_fontCtm.TransformPoint(1, 1, out cornerX, out cornerY);

			width = (int)(Math.Sqrt((rightX - originX) * (rightX - originX) + (rightY - originY) * (rightY - originY)) + 0.5);
			height = (int)(Math.Sqrt((cornerX - rightX) * (cornerX - rightX) + (cornerY - rightY) * (cornerY - rightY)) + 0.5);
		}

		/// <summary>
		/// Tiles the pattern cell over a clip-sized scratch surface using a nested loader, then
		/// composites that surface at the clip origin through the clip mask, with the opacity
		/// applied.
		/// </summary>
		private void DrawTilingPattern(GraphicPattern pattern, double opacity, bool relativeToClip)
		{
			VersionedPdfRasterizerState state = m_stateStack.Peek();

			// An empty clip draws nothing and allocates no scratch surface.
			if (state.State.Clip.Width == 0 || state.State.Clip.Height == 0)
			{
				return;
			}

			BoundingBox clip = state.State.Clip;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix patternMatrix = new PdfMatrix(m_textLineCtm);
			patternMatrix.Multiply(pattern.Matrix);

			bool axisAligned = false;

			// The fast path is used only when the cell's bounding box starts at 0,0, equals one
			// step in each direction, and the matrix only scales or rotates by a multiple of 90
			// degrees.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				axisAligned = patternMatrix.IsScaled() || patternMatrix.Is90Rotated();
			}

			double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			// Device tile sizes are truncated to integers and forced to at least 1, so that the
			// divisions below never divide by zero.
			int stepX = (int)tileWidth;
			int stepY = (int)tileHeight;

			if (stepX == 0)
			{
				stepX = 1;
			}

			if (stepY == 0)
			{
				stepY = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();

			double[] area;

			if (relativeToClip)
			{
				// The area to cover is the clip mapped back into pattern space.
				area = inverseMatrix.TransformRectangle((double)clip.X1, (double)clip.Y1, (double)clip.X2, (double)clip.Y2);
			}
			else
			{
				area = inverseMatrix.TransformRectangle(0, 0, (double)clip.X2, (double)clip.Y2);
			}

			// A tile is counted if it overlaps the area at all. With XStep 10, a box from 0 to 10,
			// and an area from 25 to 47, the columns run from floor(15/10)=1 to ceil(47/10)=5.
			int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

			// The range is widened using device coordinates. Integer division truncates toward
			// zero, so the decrement turns it into a floor for edges left of or above the origin.
			// With clip.X1 5, originX 20 and stepX 10, (5-20)/10 gives -1, and the decrement makes
			// it -2.
			if (axisAligned)
			{
				int originX = (int)(patternMatrix.TX + 0.5);
				int originY = (int)(patternMatrix.TY + 0.5);

				int column = (clip.X1 - originX) / stepX;
				if (clip.X1 < originX)
				{
					column--;
				}
				if (column < firstColumn)
				{
					firstColumn = column;
				}

				column = (clip.X2 - originX) / stepX;
				// Right and bottom edges are exclusive, so an edge exactly on the origin also
				// moves back one tile.
				if (clip.X2 <= originX)
				{
					column--;
				}
				if (column > lastColumn)
				{
					lastColumn = column;
				}

				int row = (clip.Y1 - originY) / stepY;
				if (clip.Y1 < originY)
				{
					row--;
				}
				if (row < firstRow)
				{
					firstRow = row;
				}

				row = (clip.Y2 - originY) / stepY;
				if (clip.Y2 <= originY)
				{
					row--;
				}
				if (row > lastRow)
				{
					lastRow = row;
				}
			}

			// The offset from the matrix translation to the transformed box's top-left corner.
			// Only the general loop uses it.
			double offsetX = tileRect[0] - patternMatrix.TX;
			double offsetY = tileRect[1] - patternMatrix.TY;
			int shiftX = relativeToClip ? clip.X1 : 0;
			int shiftY = relativeToClip ? clip.Y1 : 0;

			// The scratch surface is only as large as the clip. Tile positions are shifted into
			// its coordinates before copying.
			PdfRenderingSurface patternSurface = m_surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			NodeLoader patternLoader = new NodeLoader(patternSurface, m_surrogatePairXLow, m_surrogatePairYLow, m_renderer.CoverageTable);

			// A non-zero ArgbFill recolours the tile's opaque pixels before they are copied.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first tile would start right of the surface's left or top edge, one more
			// column or row is added so that no gap is left.
			if ((int)(patternMatrix.TX + firstColumn * tileWidth + 0.5) - shiftX > 0)
			{
				firstColumn--;
			}

			if ((int)(patternMatrix.TY + firstRow * tileHeight + 0.5) - shiftY > 0)
			{
				firstRow--;
			}

			IMaskRenderingSurface mask = state.State.ClipSurface;
			int sourceX;
			int sourceY;
			int targetX;
			int targetY;
			int copyWidth;
			int copyHeight;

			// Tiles are placed by rounding the translation plus a whole number of device tile
			// sizes. Tiles entirely outside the surface are skipped, and partial tiles are
			// trimmed. For example, a left of -3 with a tile width of 10 copies from source x 3 to
			// target x 0 with a width of 7.
			if (axisAligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					int left = (int)(patternMatrix.TX + column * tileWidth + 0.5) - shiftX;

					if (left + tile.Bounds.Width < 0 || left >= clip.Width)
					{
						continue;
					}

					if (left < 0)
					{
						sourceX = -left;
						targetX = 0;
						copyWidth = tile.Bounds.Width + left;
					}
					else
					{
						sourceX = 0;
						targetX = left;
						copyWidth = tile.Bounds.Width;
					}

					if (targetX + copyWidth > clip.Width)
					{
						copyWidth = clip.Width - targetX;
					}

					for (int row = firstRow; row <= lastRow; row++)
					{
						int top = (int)(patternMatrix.TY + row * tileHeight + 0.5) - shiftY;

						if (top + tile.Bounds.Height < 0 || top >= clip.Height)
						{
							continue;
						}

						if (top < 0)
						{
							sourceY = -top;
							targetY = 0;
							copyHeight = tile.Bounds.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							targetY = top;
							copyHeight = tile.Bounds.Height;
						}

						if (targetY + copyHeight > clip.Height)
						{
							copyHeight = clip.Height - targetY;
						}

						patternLoader.DrawSurface(tile, sourceX, sourceY, copyWidth, copyHeight, targetX, targetY, null, 0);
					}
				}
			}
			else
			{
				// Each cell origin is transformed through the full pattern matrix, and the clip
				// origin is subtracted whatever relativeToClip says. The same trimming as above is
				// then applied to each tile.
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double x = column * pattern.XStep;
						double y = row * pattern.YStep;
						patternMatrix.TransformPoint(ref x, ref y);

						int left = (int)(x + offsetX + 0.5) - clip.X1;

						if (left + tile.Width < 0 || left >= clip.Width)
						{
							continue;
						}

						int top = (int)(y + offsetY + 0.5) - clip.Y1;

						if (top + tile.Height < 0 || top >= clip.Height)
						{
							continue;
						}

						if (left < 0)
						{
							sourceX = -left;
							targetX = 0;
							copyWidth = tile.Width + left;
						}
						else
						{
							sourceX = 0;
							targetX = left;
							copyWidth = tile.Width;
						}

						if (targetX + copyWidth > clip.Width)
						{
							copyWidth = clip.Width - targetX;
						}

						if (top < 0)
						{
							sourceY = -top;
							targetY = 0;
							copyHeight = tile.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							targetY = top;
							copyHeight = tile.Height;
						}

						if (targetY + copyHeight > clip.Height)
						{
							copyHeight = clip.Height - targetY;
						}

						// Tiles are copied without a mask. The clip mask and opacity are applied
						// once, in the final composite.
						patternLoader.DrawSurface(tile, sourceX, sourceY, copyWidth, copyHeight, targetX, targetY, null, 0);
					}
				}
			}

			// A copy of the clip mask, or a full mask over the clip when there is none, is scaled
			// by the opacity before the final composite, so the state's own mask stays unchanged.
			// For example, an opacity of 0.5 gives the factor 128.
			if (opacity < 1)
			{
				if (mask != null)
				{
					mask = mask.Merge(mask, new BoundingBox());
				}
				else
				{
					mask = m_surface.CreateMask(clip.X1, clip.Y1, clip.Width, clip.Height);
					(mask as PdfRenderingSurface).Initialize(m_surrogatePairYLow);
					(mask as PdfRenderingSurface).Clear(255, 255, 255, 255);
				}
				mask.Adjust((byte)(255 * opacity + 0.5));
			}

			// Composites the tiled surface at the clip origin through the top state's blend mode,
			// using the clip mask or the opacity-scaled mask.
			DrawSurface(patternSurface, 0, 0, patternSurface.Width, patternSurface.Height, clip.X1, clip.Y1, mask, 0);
		}
	}
}
