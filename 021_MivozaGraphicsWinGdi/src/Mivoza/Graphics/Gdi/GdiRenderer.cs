using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using Mivoza.Graphics.Win.Gdi;

namespace Mivoza.Graphics.Gdi
{
	// Inside this namespace the plain name Graphics is the namespace Mivoza.Graphics.
	using Graphics = System.Drawing.Graphics;

	/// <summary>
	/// Represents <see cref="IGraphicRenderer"/> based on GDI+ (System.Drawing).
	/// </summary>
	/// <remarks>
	/// GDI+ draws straight into the pinned memory of a surface only in the premultiplied layout (under
	/// libgdiplus a straight-alpha bitmap over caller memory is drawn on a copy), so every surface this
	/// renderer draws on holds premultiplied pixels: Init turns the page into them, and they are turned
	/// back where a surface is handed on: the page in PostProcessRenderingSurface, a pattern tile in
	/// EndPatternTile, a soft mask in EndSoftMask. GDI+ has no blend modes: every blend mode draws as Normal.
	/// </remarks>
	public class GdiRenderer : IGraphicRenderer
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <c>GdiRenderer</c>.
		/// </summary>
		public GdiRenderer()
		{
			capabilities = new Dictionary<string, string>();
			// The page parser reads these option names (PageContentRenderer): the next-gen engine path and
			// images decoded to 32-bit BGRA or to palette indices, the layouts RenderImage takes.
			capabilities["Quadrifoglio"] = "On";
			capabilities["DecodeToBgra"] = "On";
			capabilities["Force32BitImages"] = "On";
			graphicsStack = new Stack<Graphics>();
			bitmapStack = new Stack<Bitmap>();
			surfaceStack = new Stack<PdfRenderingSurface>();
			matrixStack = new Stack<PdfMatrix>();
			stateStack = new Stack<GraphicsState>();
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets capabilities (list of features) supported by this renderer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<string, string> Capabilities
		{
			get { return this.capabilities; }
		}

		#endregion
		#region Initialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
		{
			// Page space to device space, y growing downward, for the page rotation.
			PdfMatrix matrix = new PdfMatrix();
			switch (rotation)
			{
				case -270:
				case 90:
					matrix.Rotate(90);
					matrix.Scale(1, -1);
					matrix.Translate(-llx, -lly);
					break;
				case -180:
				case 180:
					matrix.Scale(-1, 1);
					matrix.Translate(-urx, -lly);
					break;
				case -90:
				case 270:
					matrix.Rotate(-90);
					matrix.Scale(1, -1);
					matrix.Translate(-urx, -ury);
					break;
				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(1, -1);
					break;
			}
			return matrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
		{
			return CreatePreferredSurface(new int[width * height], x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
		{
			// ARGB ints are BGRA bytes in memory, the layout of GDI+'s 32-bit formats.
			return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
		{
			this.pageBox = pageBox;
			this.snapToGrid = snapRectanglesToGrid;
			this.colorBuffer = new byte[4];

			// GDI+ under libgdiplus draws no 24-bit or 8-bit grey layout, so an RGB, BGR or Gray8 surface (also
			// the one PdfPageRenderer draws a black-and-white page into) is drawn in an opaque BGRA copy
			// (which needs no premultiplying) that PostProcessRenderingSurface writes back.
			packedSurface = renderingSurface.EditToolbar < 4 ? (PdfByteRenderingSurface)renderingSurface : null;
			if (packedSurface != null)
			{
				renderingSurface = CreatePreferredSurface(packedSurface.X, packedSurface.Y, packedSurface.Width, packedSurface.Height);
				CopyPacked(packedSurface, renderingSurface, true);
			}

			// The caller has cleared the surface to its background colour with straight alpha (by default
			// transparent white, which ConvertFromBgra flattens onto white at the end). Its colour is given
			// back to the pixels left transparent when PostProcessRenderingSurface unpremultiplies.
			GCHandle handle;
			this.backgroundColor = Marshal.ReadInt32(renderingSurface.Pin(out handle)) & 0x00FFFFFF;
			renderingSurface.Unpin(handle);
			SetPremultiplied(renderingSurface, true, 0);

			this.currentSurface = renderingSurface;
			this.currentGraphics = CreateGraphics(renderingSurface, out this.currentBitmap);
			if (initialClipRectangle != null)
			{
				currentGraphics.SetClip(Rectangle.FromLTRB(initialClipRectangle.X1, initialClipRectangle.Y1, initialClipRectangle.X2, initialClipRectangle.Y2));
			}

			currentMatrix = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			currentMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);

			// A surface covering only part of the page image (a band or a tile) has its own top-left
			// corner at pixel 0,0.
			currentMatrix.TX -= renderingSurface.Bounds.X1 - pageImageBounds.X1;
			currentMatrix.TY -= renderingSurface.Bounds.Y1 - pageImageBounds.Y1;

			// Patterns are placed with the page matrix; currentMatrix changes inside groups, masks and tiles.
			pageMatrix = new PdfMatrix(currentMatrix);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Release()
		{
			currentGraphics.Dispose();
			currentBitmap.Dispose();
			currentSurface.Unpin();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PostProcessRenderingSurface()
		{
			SetPremultiplied(currentSurface, false, backgroundColor);
			if (packedSurface != null)
				CopyPacked(packedSurface, currentSurface, false);
			else
				currentSurface.ConvertFromBgra();
		}

		// Copies 3-byte RGB (or BGR) or 1-byte grey pixels to opaque BGRA, or back. A grey byte is read as
		// all three channels and written back as the BT.709 luminance Skia gives its Gray8 surfaces.
		private static unsafe void CopyPacked(PdfByteRenderingSurface packed, PdfRenderingSurface bgraSurface, bool toBgra)
		{
			byte[] p = packed.Bitmap;
			int n = packed.EditToolbar, r = packed.Type == PdfRenderingSurfaceType.BgrByte ? 2 : 0, g = n / 2, b = n - 1 - r;
			GCHandle handle;
			byte* bgra = (byte*)bgraSurface.Pin(out handle);
			for (int i = 0, j = 0, count = n * packed.Width * packed.Height; i < count; i += n, j += 4)
			{
				if (toBgra)
				{
					bgra[j] = p[i + b]; bgra[j + 1] = p[i + g]; bgra[j + 2] = p[i + r]; bgra[j + 3] = 255;
				}
				else if (n == 1)
				{
					p[i] = (byte)(0.2126 * bgra[j + 2] + 0.7152 * bgra[j + 1] + 0.0722 * bgra[j] + 0.5);
				}
				else
				{
					p[i + b] = bgra[j]; p[i + 1] = bgra[j + 1]; p[i + r] = bgra[j + 2];
				}
			}
			bgraSurface.Unpin(handle);
		}

		#endregion
		#region Multithreaded rendering

		/// <summary>
		/// Returns a new, uninitialised renderer; Init must be called before it draws.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IGraphicRenderer Clone()
		{
			return new GdiRenderer();
		}

		/// <summary>
		/// Tells the renderer which rendering thread renders the page (it picks that thread's colour
		/// conversion and soft mask slots).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetThreadID(int threadID)
		{
			this.threadId = threadID;
		}

		#endregion
		#region Graphic states

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SaveGraphicsState(PdfRenderNode node)
		{
			// The GDI+ state holds the clip (and the transform), so q/Q nest one-to-one with Save/Restore.
			stateStack.Push(currentGraphics.Save());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RestoreGraphicsState(PdfRenderNode node)
		{
			currentGraphics.Restore(stateStack.Pop());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBlendMode(PdfRenderNode node)
		{
		}

		#endregion
		#region Paths

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StrokePath(PdfRenderNode node)
		{
			using (GraphicsPath path = GdiConverter.ToGraphicsPath(node.DisplayItem as GraphicPath))
			using (Pen pen = CreatePen(node))
			{
				Graphics g = BeginDraw(node);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.Transform = GetDeviceMatrix(node.CTM);
				g.DrawPath(pen, path);
				EndDraw();
			}
		}

		/// <summary>
		/// Intersects the clip with the outline of the stroked path (GDI+'s GraphicsPath.Widen; libgdiplus
		/// does not implement it and leaves the path as it is).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClipStrokePath(PdfRenderNode node)
		{
			using (GraphicsPath path = GdiConverter.ToGraphicsPath(node.DisplayItem as GraphicPath))
			using (Pen pen = CreatePen(node))
			{
				path.Widen(pen);
				path.FillMode = FillMode.Winding;
				currentGraphics.Transform = GetDeviceMatrix(node.CTM);
				currentGraphics.SetClip(path, CombineMode.Intersect);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillPath(PdfRenderNode node)
		{
			GraphicPath graphicPath = node.DisplayItem as GraphicPath;
			using (GraphicsPath path = GdiConverter.ToGraphicsPath(graphicPath))
			using (Brush brush = new SolidBrush(GetColor(node)))
			{
				// Bit 2 of Flags selects nonzero winding; otherwise the even-odd rule applies.
				path.FillMode = (node.Flags & 2) == 2 ? FillMode.Winding : FillMode.Alternate;

				Graphics g = BeginDraw(node);
				// When grid snapping is on, rectangles are antialiased only if bit 1 of Flags is set,
				// so snapped edges stay hard.
				bool antialias = (snapToGrid && graphicPath.AsRectangle() != null) ? (node.Flags & 1) == 1 : true;
				g.SmoothingMode = antialias ? SmoothingMode.AntiAlias : SmoothingMode.None;
				g.Transform = GetDeviceMatrix(node.CTM);
				g.FillPath(brush, path);
				EndDraw();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClipPath(PdfRenderNode node)
		{
			using (GraphicsPath path = GdiConverter.ToGraphicsPath(node.DisplayItem as GraphicPath))
			{
				path.FillMode = (node.Flags & 2) == 2 ? FillMode.Winding : FillMode.Alternate;
				// The clip is kept in device space and narrows until RestoreGraphicsState.
				currentGraphics.Transform = GetDeviceMatrix(node.CTM);
				currentGraphics.SetClip(path, CombineMode.Intersect);
			}
		}

		#endregion
		#region Shading

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void FillShading(PdfRenderNode node)
		{
			GraphicShading shading = node.DisplayItem as GraphicShading;
			if (shading.ColorSpace == null)
				return;

			PdfMatrix ctm = new PdfMatrix(currentMatrix);
			ctm.Multiply(shading.CTM);

			// The shading is rasterised over the device clip only, narrowed by its own Bbox when it has one.
			BoundingBox renderBbox = GetClipBounds(currentGraphics);
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] bbox = ctm.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				renderBbox = BoundingBox.Intersect(renderBbox, new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]));
			}
			if (renderBbox.Width <= 0 || renderBbox.Height <= 0)
				return;

			PdfArgbIntRenderingSurface buffer = new PdfArgbIntRenderingSurface(renderBbox.Width, renderBbox.Height);
			PdfMatrix bufferMatrix = PdfMatrix.TranslatedMatrix(-renderBbox.X1, -renderBbox.Y1);
			bufferMatrix.Multiply(ctm);

			if (shading.UseBackground)
			{
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, colorBuffer, 0, threadId);
				buffer.Clear(colorBuffer[0], colorBuffer[1], colorBuffer[2], 255);
			}

			int alpha = (int)(node.Alpha * 255 + 0.5);
			// Types 6 and 7 (Coons and tensor patches) have no rasterizer: only their background is drawn.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					ShadingRasterizer.RenderFunctionShading(shading, buffer, bufferMatrix, alpha, threadId);
					break;
				case 2:
					ShadingRasterizer.RenderAxialShading(shading, buffer, bufferMatrix, alpha, threadId);
					break;
				case 3:
					ShadingRasterizer.RenderRadialShading(shading, buffer, bufferMatrix, alpha, threadId);
					break;
				case 4:
					ShadingRasterizer.RenderFreeFormMeshShading(shading, buffer, bufferMatrix, alpha, threadId);
					break;
				case 5:
					ShadingRasterizer.RenderLatticeMeshShading(shading, buffer, bufferMatrix, alpha, threadId);
					break;
			}

			Graphics g = BeginDraw(node);
			DrawSurface(g, buffer, renderBbox.X1, renderBbox.Y1, PixelFormat.Format32bppArgb);
			EndDraw();
		}

		#endregion
		#region Images

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImage(PdfRenderNode node)
		{
			GraphicImage graphicImage = node.DisplayItem as GraphicImage;
			PdfVisualImage image = (graphicImage.Image as ImageRenderingSurface).VisualImage;
			byte[] data = (image.ImageStream as PdfImageStream).Strips[0];
			int width = graphicImage.Image.Width;
			int height = graphicImage.Image.Height;

			// The decoder gives palette indices (palette entries are R, G, B, A) or 32-bit BGRA pixels.
			int[] pixels;
			if (image.Palette != null)
			{
				int[] palette = new int[image.Palette.Length / 4];
				for (int i = 0; i < palette.Length; i++)
				{
					palette[i] = Color.FromArgb(image.Palette[4 * i + 3], image.Palette[4 * i], image.Palette[4 * i + 1], image.Palette[4 * i + 2]).ToArgb();
				}
				pixels = ExpandSamples(data, width, height, image.BitsPerComponent, palette);
			}
			else if (data.Length == width * height * 4)
			{
				pixels = new int[width * height];
				Buffer.BlockCopy(data, 0, pixels, 0, data.Length);
			}
			else
			{
				throw new NotSupportedException();
			}

			if (node.Alpha < 1.0)
			{
				for (int i = 0; i < pixels.Length; i++)
				{
					pixels[i] = (int)(((uint)pixels[i] & 0x00FFFFFF) | ((uint)((pixels[i] >> 24 & 0xFF) * node.Alpha) << 24));
				}
			}

			DrawImage(node, pixels, width, height, graphicImage.Interpolate);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImageMask(PdfRenderNode node)
		{
			GraphicImage graphicImage = node.DisplayItem as GraphicImage;
			PdfVisualImage image = (graphicImage.Image as ImageRenderingSurface).VisualImage;
			byte[] data = (image.ImageStream as PdfImageStream).Strips[0];

			// A 1-bit stencil: samples set to 1 are painted in the fill colour, the others are transparent.
			Color color = GetColor(node);
			int[] palette = new int[] { Color.FromArgb(0, color).ToArgb(), color.ToArgb() };
			int[] pixels = ExpandSamples(data, graphicImage.Image.Width, graphicImage.Image.Height, 1, palette);

			DrawImage(node, pixels, graphicImage.Image.Width, graphicImage.Image.Height, graphicImage.Interpolate);
		}

		/// <summary>
		/// Unpacks rows of 1, 2, 4 or 8-bit samples (most significant bits first, rows padded to whole
		/// bytes) into ARGB pixels through a palette. Too little data or another depth gives a transparent image.
		/// </summary>
		private static int[] ExpandSamples(byte[] data, int width, int height, int bitsPerSample, int[] palette)
		{
			int[] pixels = new int[width * height];
			int stride = (width * bitsPerSample + 7) / 8;
			if ((bitsPerSample != 1 && bitsPerSample != 2 && bitsPerSample != 4 && bitsPerSample != 8) || data == null || data.Length < (long)stride * height)
				return pixels;

			int sampleMask = (1 << bitsPerSample) - 1;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int bit = x * bitsPerSample;
					int index = (data[y * stride + bit / 8] >> (8 - bitsPerSample - bit % 8)) & sampleMask;
					pixels[y * width + x] = index < palette.Length ? palette[index] : 0;
				}
			}
			return pixels;
		}

		/// <summary>
		/// Draws straight-alpha ARGB pixels over the unit square of the node's CTM, first row at the top.
		/// </summary>
		private void DrawImage(PdfRenderNode node, int[] pixels, int width, int height, bool interpolate)
		{
			PdfMatrix ctm = new PdfMatrix(currentMatrix);
			ctm.Multiply(node.CTM);
			ctm.Multiply(new PdfMatrix(1.0 / width, 0, 0, -1.0 / height, 0, 1));

			GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			using (Bitmap bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, handle.AddrOfPinnedObject()))
			{
				Graphics g = BeginDraw(node);
				g.Transform = GdiConverter.ToMatrix(ctm);
				g.InterpolationMode = interpolate ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
				g.DrawImage(bitmap, new Rectangle(0, 0, width, height));
				EndDraw();
			}
			handle.Free();
		}

		#endregion
		#region Patterns

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginPatternTile(PdfRenderNode node)
		{
			PushState();

			GraphicPattern pattern = node.DisplayItem as GraphicPattern;

			// A tile reaching past the page's upper-right corner is clipped to the page, so its raster
			// stays bounded.
			double[] bbox = pattern.Bbox;
			double[] pageBbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			if (pageBbox[2] > this.pageBox.URX || pageBbox[3] > this.pageBox.URY)
			{
				bbox = pattern.GetBboxClippedByPage(this.pageBox);
				pageBbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			}
			double[] deviceBbox = this.currentMatrix.TransformRectangle(pageBbox[0], pageBbox[1], pageBbox[2], pageBbox[3]);

			PdfMatrix tileCtm = new PdfMatrix(currentMatrix);
			tileCtm.Multiply(pattern.Matrix);
			double[] tileBbox = tileCtm.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			double tileWidth = tileBbox[2] - tileBbox[0];
			double tileHeight = tileBbox[3] - tileBbox[1];

			// The tile matrix scales and moves the device box onto the tile raster (0, 0, width, height),
			// leaving out any rotation; an axis narrower than 0.001 keeps scale 1.
			PdfMatrix matrix = new PdfMatrix();
			double deviceWidth = deviceBbox[2] - deviceBbox[0];
			double deviceHeight = deviceBbox[3] - deviceBbox[1];
			matrix.M11 = Math.Abs(deviceWidth) < 0.001 ? 1 : tileWidth / deviceWidth;
			matrix.M22 = Math.Abs(deviceHeight) < 0.001 ? 1 : tileHeight / deviceHeight;
			matrix.M12 = 0;
			matrix.M21 = 0;
			matrix.TX = -deviceBbox[0] * matrix.M11;
			matrix.TY = -deviceBbox[1] * matrix.M22;
			matrix.Multiply(this.currentMatrix);

			// GDI+ makes no empty bitmap, so a tile smaller than half a pixel gets one pixel.
			int width = Math.Max(1, (int)(tileWidth + 0.5));
			int height = Math.Max(1, (int)(tileHeight + 0.5));

			// The new surface is transparent, so unpainted areas let the background show through.
			this.currentSurface = this.currentSurface.CreateCompatibleSurface(0, 0, width, height);
			this.currentGraphics = CreateGraphics(this.currentSurface, out this.currentBitmap);
			this.currentMatrix = matrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			GraphicPattern pattern = node.DisplayItem as GraphicPattern;

			CloseGraphics();
			// The tile is kept straight-alpha, the layout RenderPattern recolours and draws.
			SetPremultiplied(this.currentSurface, false, 0);
			pattern.Tile = this.currentSurface;
			renderingCache[pattern] = this.currentSurface;

			PopState();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			GraphicPattern pattern = (node.DisplayItem as object[])[1] as GraphicPattern;

			// A pattern whose tile was never produced is skipped.
			if (pattern == null || pattern.Tile == null)
				return;

			BoundingBox clip = GetClipBounds(currentGraphics);
			if (clip.Width <= 0 || clip.Height <= 0)
				return;

			PdfRenderingSurface tile = pattern.Tile;
			// A non-zero ArgbFill recolours the tile's painted pixels (an uncoloured pattern takes the
			// fill colour).
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixelsInNativeFormat(pattern.ArgbFill);
			}

			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(pattern.Matrix);

			double[] realBbox = ctm.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double width = realBbox[2] - realBbox[0];
			double height = realBbox[3] - realBbox[1];

			// The range of steps whose cells may reach the clip, widened by the Bbox so partly visible
			// tiles are drawn too.
			PdfMatrix inverse = new PdfMatrix(ctm);
			inverse.Invert();
			double[] clipInPattern = inverse.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
			int xstart = (int)Math.Floor((clipInPattern[0] - pattern.Bbox[2]) / pattern.XStep) - 1;
			int xend = (int)Math.Ceiling((clipInPattern[2] - pattern.Bbox[0]) / pattern.XStep);
			int ystart = (int)Math.Floor((clipInPattern[1] - pattern.Bbox[3]) / pattern.YStep) - 1;
			int yend = (int)Math.Ceiling((clipInPattern[3] - pattern.Bbox[1]) / pattern.YStep);

			// When the tile fills its step cell exactly and the transform is axis-aligned, tiles are placed
			// by whole-pixel steps from the pattern origin, so neighbouring tiles neither overlap nor leave
			// gaps; the range then also covers the steps from that origin to the clip.
			bool pixelSteps = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (ctm.IsScaled() || ctm.Is90Rotated());
			if (pixelSteps)
			{
				double stepWidth = Math.Max(1, (int)width);
				double stepHeight = Math.Max(1, (int)height);
				xstart = Math.Min(xstart, (int)Math.Floor((clip.X1 - (int)(ctm.TX + 0.5)) / stepWidth) - 1);
				xend = Math.Max(xend, (int)Math.Floor((clip.X2 - (int)(ctm.TX + 0.5)) / stepWidth));
				ystart = Math.Min(ystart, (int)Math.Floor((clip.Y1 - (int)(ctm.TY + 0.5)) / stepHeight) - 1);
				yend = Math.Max(yend, (int)Math.Floor((clip.Y2 - (int)(ctm.TY + 0.5)) / stepHeight));
			}

			// The tiles are laid on a surface covering the clip, then drawn once at the clip's origin.
			PdfRenderingSurface area = this.currentSurface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			Bitmap areaBitmap;
			using (Graphics areaGraphics = CreateGraphics(area, out areaBitmap))
			using (Bitmap tileBitmap = new Bitmap(tile.Width, tile.Height, tile.Width * 4, PixelFormat.Format32bppArgb, tile.Pin()))
			{
				areaGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
				for (int i = xstart; i <= xend; i++)
				{
					for (int j = ystart; j <= yend; j++)
					{
						int x, y;
						if (pixelSteps)
						{
							x = (int)(ctm.TX + i * width - clip.X1 + 0.5);
							y = (int)(ctm.TY + j * height - clip.Y1 + 0.5);
						}
						else
						{
							double xpos = i * pattern.XStep, ypos = j * pattern.YStep;
							ctm.TransformPoint(ref xpos, ref ypos);
							x = (int)(xpos + realBbox[0] - ctm.TX + 0.5) - clip.X1;
							y = (int)(ypos + realBbox[1] - ctm.TY + 0.5) - clip.Y1;
						}
						if (x + tile.Width < 0 || x >= clip.Width || y + tile.Height < 0 || y >= clip.Height)
							continue;
						areaGraphics.DrawImage(tileBitmap, new Rectangle(x, y, tile.Width, tile.Height));
					}
				}
			}
			areaBitmap.Dispose();
			tile.Unpin();
			area.Unpin();

			Graphics g = BeginDraw(node);
			DrawSurface(g, area, clip.X1, clip.Y1, PixelFormat.Format32bppPArgb);
			EndDraw();
		}

		#endregion
		#region Soft masks

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
		{
			object[] ctxt = node.DisplayItem as object[];
			GraphicSoftMask mask = ctxt[0] as GraphicSoftMask;

			BoundingBox clip = GetClipBounds(currentGraphics);
			BoundingBox softMaskBbox = BoundingBox.Intersect(GetDeviceBounds(node.CTM, ctxt[1] as double[]), clip);

			PushState();
			this.currentMatrix = new PdfMatrix(currentMatrix);

			// A mask area that misses the clip gets a one-pixel surface on which nothing is drawn, so the
			// mask hides everything drawn under it.
			bool empty = softMaskBbox.Width <= 0 || softMaskBbox.Height <= 0;
			if (empty)
			{
				softMaskBbox = new BoundingBox(clip.X1, clip.Y1, clip.X1 + 1, clip.Y1 + 1);
			}

			this.currentSurface = this.currentSurface.CreateCompatibleSurface(0, 0, softMaskBbox.Width, softMaskBbox.Height);
			this.currentGraphics = CreateGraphics(this.currentSurface, out this.currentBitmap);
			if (empty)
			{
				currentGraphics.SetClip(Rectangle.Empty);
			}

			// Drawing is moved so the mask's device box starts at pixel 0,0 of its own surface.
			currentMatrix.TX -= softMaskBbox.X1;
			currentMatrix.TY -= softMaskBbox.Y1;

			mask.SoftMaskSurface[threadId] = this.currentSurface;
			mask.SoftMaskBounds[threadId] = softMaskBbox;

			if (mask.Luminosity)
			{
				// A luminosity mask starts filled with the backdrop colour; an alpha mask starts transparent.
				PdfColorSpace colorSpace = mask.Group.ColorSpace ?? PdfGrayColorSpace.Instance;
				colorSpace.ConvertToRgb(mask.BackdropColor, 0, colorBuffer, 0, threadId);
				currentGraphics.Clear(Color.FromArgb(colorBuffer[0], colorBuffer[1], colorBuffer[2]));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndSoftMask(PdfRenderNode node)
		{
			GraphicSoftMask mask = node.DisplayItem as GraphicSoftMask;

			CloseGraphics();
			SetPremultiplied(this.currentSurface, false, 0);
			PopState();

			// The drawn mask is reduced to 8 bits, placed at its device bounds and expanded over the
			// whole current clip.
			IMaskRenderingSurface alphaSurface = mask.SoftMaskSurface[threadId].ConvertToSoftMask(mask.Luminosity);
			(alphaSurface as PdfRenderingSurface).Bounds = mask.SoftMaskBounds[threadId];
			alphaSurface = alphaSurface.Expand(GetClipBounds(currentGraphics));
			if (mask.TransferFunction != null)
			{
				alphaSurface.ApplyTransferFunction(mask.TransferFunction);
			}
			mask.SoftMaskSurface[threadId] = alphaSurface as PdfGray8RenderingSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSoftMask(PdfRenderNode node)
		{
		}

		#endregion
		#region Transparency groups

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
		{
			object[] ctxt = node.DisplayItem as object[];
			PdfTransparencyGroup group = ctxt[0] as PdfTransparencyGroup;

			BoundingBox groupBbox = BoundingBox.Intersect(GetDeviceBounds(node.CTM, ctxt[2] as double[]), GetClipBounds(currentGraphics));

			PushState();
			PdfMatrix ctm = new PdfMatrix(currentMatrix);

			if (groupBbox.Width <= 0 || groupBbox.Height <= 0)
			{
				// An empty group draws on a one-pixel surface clipped to nothing, so EndTransparencyGroup
				// unwinds the same way.
				this.currentSurface = this.currentSurface.CreateCompatibleSurface(0, 0, 1, 1, false);
				this.currentGraphics = CreateGraphics(this.currentSurface, out this.currentBitmap);
				currentGraphics.SetClip(Rectangle.Empty);
				return;
			}

			// Only a non-isolated group with Normal blending starts from the backdrop.
			this.currentSurface = this.currentSurface.CreateCompatibleSurface(groupBbox.X1, groupBbox.Y1, groupBbox.Width, groupBbox.Height, !group.Isolated && node.BlendMode == PdfBlendMode.Normal);
			this.currentGraphics = CreateGraphics(this.currentSurface, out this.currentBitmap);

			ctm.TX -= groupBbox.X1;
			ctm.TY -= groupBbox.Y1;
			this.currentMatrix = ctm;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndTransparencyGroup(PdfRenderNode node)
		{
			CloseGraphics();
			PdfRenderingSurface groupSurface = this.currentSurface;
			PopState();

			// The group's opacity and soft mask are applied to its pixels, then it is drawn at its device
			// offset.
			ApplySoftMask(groupSurface, node, node.Alpha);
			DrawSurface(currentGraphics, groupSurface, groupSurface.Bounds.X1, groupSurface.Bounds.Y1, PixelFormat.Format32bppPArgb);
		}

		#endregion
		#region Helpers

		private static Graphics CreateGraphics(PdfRenderingSurface surface, out Bitmap bitmap)
		{
			bitmap = new Bitmap(surface.Width, surface.Height, surface.Width * 4, PixelFormat.Format32bppPArgb, surface.Pin());
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.PixelOffsetMode = PixelOffsetMode.Half;
			graphics.SetClip(new Rectangle(0, 0, surface.Width, surface.Height));
			return graphics;
		}

		private void CloseGraphics()
		{
			currentGraphics.Dispose();
			currentBitmap.Dispose();
			currentSurface.Unpin();
		}

		/// <summary>
		/// Pushes the current surface, its graphics and the current matrix; PopState brings them back.
		/// </summary>
		private void PushState()
		{
			graphicsStack.Push(currentGraphics);
			bitmapStack.Push(currentBitmap);
			surfaceStack.Push(currentSurface);
			matrixStack.Push(currentMatrix);
		}

		private void PopState()
		{
			currentGraphics = graphicsStack.Pop();
			currentBitmap = bitmapStack.Pop();
			currentSurface = surfaceStack.Pop();
			currentMatrix = matrixStack.Pop();
		}

		/// <summary>
		/// Returns the graphics a drawing command paints on: the current one, or, under a soft mask, a
		/// transparent layer the size of the current surface that EndDraw merges back through the mask.
		/// </summary>
		private Graphics BeginDraw(PdfRenderNode node)
		{
			drawNode = node;
			PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;
			if (softMaskSurface == null)
			{
				layerSurface = null;
				return currentGraphics;
			}

			layerSurface = this.currentSurface.CreateCompatibleSurface(0, 0, this.currentSurface.Width, this.currentSurface.Height);
			layerGraphics = CreateGraphics(layerSurface, out layerBitmap);
			return layerGraphics;
		}

		private void EndDraw()
		{
			if (layerSurface == null)
				return;

			layerGraphics.Dispose();
			layerBitmap.Dispose();
			layerSurface.Unpin();
			ApplySoftMask(layerSurface, drawNode, 1.0);
			DrawSurface(currentGraphics, layerSurface, 0, 0, PixelFormat.Format32bppPArgb);
			layerSurface = null;
		}

		/// <summary>
		/// Scales the premultiplied pixels of a surface placed at its Bounds (device pixels of the
		/// current surface) by opacity and by the node's soft mask, which hides everything outside its bounds.
		/// </summary>
		private unsafe void ApplySoftMask(PdfRenderingSurface surface, PdfRenderNode node, double opacity)
		{
			PdfGray8RenderingSurface mask = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;
			if (mask == null && opacity == 1.0)
				return;

			int scale = (int)(opacity * 255 + 0.5);
			GCHandle handle;
			byte* pixels = (byte*)surface.Pin(out handle);
			for (int y = 0; y < surface.Height; y++)
			{
				for (int x = 0; x < surface.Width; x++)
				{
					int factor = scale;
					if (mask != null)
					{
						int maskX = surface.Bounds.X1 + x - mask.Bounds.X1;
						int maskY = surface.Bounds.Y1 + y - mask.Bounds.Y1;
						factor = (maskX < 0 || maskY < 0 || maskX >= mask.Width || maskY >= mask.Height) ? 0 : factor * mask.Bitmap[maskY * mask.Width + maskX] / 255;
					}
					byte* pixel = pixels + 4 * (y * surface.Width + x);
					for (int c = 0; c < 4; c++)
					{
						pixel[c] = (byte)(pixel[c] * factor / 255);
					}
				}
			}
			surface.Unpin(handle);
		}

		/// <summary>
		/// Turns the straight-alpha pixels of a surface into premultiplied ones, or back; fully transparent
		/// pixels get the colour transparentColor (0xRRGGBB) when turned back.
		/// </summary>
		private static unsafe void SetPremultiplied(PdfRenderingSurface surface, bool premultiplied, int transparentColor)
		{
			GCHandle handle;
			byte* pixels = (byte*)surface.Pin(out handle);
			for (int i = 0, count = 4 * surface.Width * surface.Height; i < count; i += 4)
			{
				int alpha = pixels[i + 3];
				if (alpha == 255)
					continue;
				for (int c = 0; c < 3; c++)
				{
					if (premultiplied)
						pixels[i + c] = (byte)((pixels[i + c] * alpha + 127) / 255);
					else if (alpha == 0)
						pixels[i + c] = (byte)(transparentColor >> (8 * c));
					else
						pixels[i + c] = (byte)Math.Min(255, (pixels[i + c] * 255 + alpha / 2) / alpha);
				}
			}
			surface.Unpin(handle);
		}

		/// <summary>
		/// Draws a surface pixel for pixel at a device position of the graphics.
		/// </summary>
		private static void DrawSurface(Graphics g, PdfRenderingSurface surface, int x, int y, PixelFormat format)
		{
			GCHandle handle;
			using (Bitmap bitmap = new Bitmap(surface.Width, surface.Height, surface.Width * 4, format, surface.Pin(out handle)))
			{
				g.ResetTransform();
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.DrawImage(bitmap, new Rectangle(x, y, surface.Width, surface.Height));
			}
			surface.Unpin(handle);
		}

		private Color GetColor(PdfRenderNode node)
		{
			node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0, threadId);
			return Color.FromArgb((int)(node.Alpha * 255), colorBuffer[0], colorBuffer[1], colorBuffer[2]);
		}

		private Pen CreatePen(PdfRenderNode node)
		{
			StrokeContext stroke = node.StrokeCtx;
			Pen pen = new Pen(GetColor(node), (float)stroke.LineWidth);

			LineCap cap = stroke.LineCap == PdfLineCap.Round ? LineCap.Round : (stroke.LineCap == PdfLineCap.Square ? LineCap.Square : LineCap.Flat);
			pen.SetLineCap(cap, cap, stroke.LineCap == PdfLineCap.Round ? DashCap.Round : DashCap.Flat);
			pen.LineJoin = stroke.LineJoin == PdfLineJoin.Round ? LineJoin.Round : (stroke.LineJoin == PdfLineJoin.Bevel ? LineJoin.Bevel : LineJoin.Miter);
			pen.MiterLimit = (float)stroke.MiterLimit;

			double[] dashes = stroke.DashPattern;
			if (dashes != null && dashes.Length > 0 && Array.Exists(dashes, d => d > 0))
			{
				// GDI+ counts dashes in line widths and takes no zero lengths; an odd PDF array repeats
				// with on and off swapped, so it is written out twice.
				double unit = stroke.LineWidth > 0 ? stroke.LineWidth : 1;
				float[] pattern = new float[dashes.Length % 2 == 1 ? 2 * dashes.Length : dashes.Length];
				for (int i = 0; i < pattern.Length; i++)
				{
					pattern[i] = (float)Math.Max(dashes[i % dashes.Length] / unit, 0.0001);
				}
				pen.DashPattern = pattern;
				pen.DashOffset = (float)(stroke.DashPhase / unit);
			}
			return pen;
		}

		private Matrix GetDeviceMatrix(PdfMatrix ctm)
		{
			PdfMatrix matrix = new PdfMatrix(currentMatrix);
			matrix.Multiply(ctm);
			return GdiConverter.ToMatrix(matrix);
		}

		/// <summary>
		/// The device pixels covered by a box in user space (all four corners, for a rotated CTM).
		/// </summary>
		private BoundingBox GetDeviceBounds(PdfMatrix ctm, double[] box)
		{
			PdfMatrix matrix = new PdfMatrix(currentMatrix);
			matrix.Multiply(ctm);
			double[] corners = { box[0], box[1], box[2], box[1], box[0], box[3], box[2], box[3] };
			matrix.TransformPoints(corners);
			return new BoundingBox(Math.Min(Math.Min(corners[0], corners[2]), Math.Min(corners[4], corners[6])), Math.Min(Math.Min(corners[1], corners[3]), Math.Min(corners[5], corners[7])),
				Math.Max(Math.Max(corners[0], corners[2]), Math.Max(corners[4], corners[6])), Math.Max(Math.Max(corners[1], corners[3]), Math.Max(corners[5], corners[7])));
		}

		private static BoundingBox GetClipBounds(Graphics g)
		{
			Matrix transform = g.Transform;
			g.ResetTransform();
			RectangleF bounds = g.ClipBounds;
			g.Transform = transform;
			return new BoundingBox(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
		}

		#endregion
		#region Private members

		private Dictionary<string, string> capabilities;
		private int threadId = 0;

		private PdfMatrix currentMatrix;
		private PdfMatrix pageMatrix;
		private PdfRenderingSurface currentSurface;
		// The RGB, BGR or grey page surface drawn in an opaque BGRA copy (see Init), null for the other surfaces.
		private PdfByteRenderingSurface packedSurface;
		private Bitmap currentBitmap;
		private Graphics currentGraphics;

		private Stack<PdfMatrix> matrixStack;
		private Stack<PdfRenderingSurface> surfaceStack;
		private Stack<Bitmap> bitmapStack;
		private Stack<Graphics> graphicsStack;
		private Stack<GraphicsState> stateStack;

		// The soft-mask layer of the drawing command in progress (BeginDraw/EndDraw).
		private PdfRenderNode drawNode;
		private PdfRenderingSurface layerSurface;
		private Bitmap layerBitmap;
		private Graphics layerGraphics;

		private byte[] colorBuffer;
		private int backgroundColor;
		private bool snapToGrid;
		private PdfStandardRectangle pageBox;

		#endregion
	}
}
