/*
 * SkiaRenderer draws PDF render nodes through SkiaSharp into the memory of a rendering surface
 * that stays pinned while it is drawn. Init makes the Skia canvas and the device matrix. Each
 * drawing call combines that matrix with the node's own transform before it draws. Pattern tiles,
 * soft masks and transparency groups come as Begin/End pairs. Each Begin pushes the canvas, Skia
 * surface, rendering surface and matrix onto four stacks and sends drawing to an offscreen
 * surface, and the matching End pops all four. A finished soft mask is kept per thread as inverted
 * grey bytes, and every later draw applies it with a DstOut pass inside a saved layer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using Mivoza.Graphics.Win.Skia;
using System.Runtime.InteropServices;
using System.ComponentModel;

using SkiaSharp;

namespace Mivoza.Graphics.Skia
{
	/// <summary>
	/// Represents <see cref="IGraphicRenderer"/> based on Skia
	/// </summary>
	public class SkiaRenderer : IGraphicRenderer
	{
		// The BGRA copy an RGB or BGR surface is drawn in (see Init), null for the other surfaces.
		private byte[] bgraCopy;
		/// <summary>
		/// Pins bgraCopy from Init until Release frees it, so Skia can keep writing through the
		/// address it was given; it is allocated only when bgraCopy is non-null, and Release uses
		/// that same test to choose between freeing this handle and unpinning the surface.
		/// </summary>
		private GCHandle bgraCopyHandle;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <c>SkiaRenderer</c>.
		/// </summary>
		public SkiaRenderer()
		{
			capabilities = new Dictionary<string, string>();
			// The page parser reads these option names (PageContentRenderer): the next-gen engine path
			// and images decoded to 32-bit BGRA, the only layout RenderImage takes.
			capabilities["Quadrifoglio"] = "pictureContainerFilterKey";
			capabilities["DecodeToBgra"] = "cancelStyle";
			capabilities["Force32BitImages"] = "cancelStyle";
			capabilities["AlignStrideTo4Bytes"] = "cancelStyle";
			this.clipAntialias = false;
			// The four stacks start empty; Init sets up the base canvas, and only the Begin
			// methods push entries, each pushing one item onto every stack.
			canvasStack = new Stack<SKCanvas>();
			skSurfaceStack = new Stack<SKSurface>();
			surfaceStack = new Stack<PdfRenderingSurface>();
			matrixStack = new Stack<PdfMatrix>();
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
		#region Methods

		#region Initialization

		/// <summary>
		/// Builds the orientation-only matrix from page space to an unscaled device space: sx and
		/// sy are fixed at 1 here, so the Scale steps only flip axes, and Init multiplies the real
		/// scale in afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
		{
			double sx = 1;
			double sy = 1;

			PdfMatrix matrix = new PdfMatrix();

			// Each rotation is listed with its negative equivalent (90 with -270, and so on); a
			// rotation that matches no case, such as 45, leaves the identity matrix.
			switch(rotation)
			{
				case -270:
				case 90:
					matrix.Rotate(90);
					matrix.Scale(sx, -sy);
					matrix.Translate(-llx, -lly);
					break;
				case -180:
				case 180:
					matrix.Scale(-sx, sy);
					matrix.Translate(-urx, -lly);
					break;
				case -90:
				case 270:
					matrix.Rotate(-90);
					matrix.Scale(sx, -sy);
					matrix.Translate(-urx, -ury);
					break;
				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(sx, -sy);
					break;
			}
			return matrix;

		}

		/// <summary>
		/// Allocates one int per pixel (width * height, so a 300x200 surface gets 60000 ints) and
		/// hands the array to the overload below.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
		{
			int[] bitmap = new int[width * height];
			return CreatePreferredSurface(bitmap, x, y, width, height);
		}

        /// <summary>
        /// Wraps a caller-supplied ARGB int array without copying it; the array must hold at least
        /// width * height entries for the surface to cover it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
		}

        /// <summary>
        /// Prepares the renderer for one page or band and must run before any drawing call, because
        /// every drawing method uses currentCanvas and currentMatrix, which are set only here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
        {
			this.currentSurface = renderingSurface;
			this.pageImageBounds = new BoundingBox(pageImageBounds);
            this.pageBox = pageBox;
            this.rotation = rotation;
			scaleX = sx;
			scaleY = sy;

			// colorBuffer is scratch space for ConvertToRgb; the drawing methods write the colour
			// at offset 0 and then put alpha into index 3.
			colorBuffer = new byte[65536];

            snapToGrid = snapRectanglesToGrid;

			// The canvas writes premultiplied BGRA; PostProcessRenderingSurface converts the
			// buffer afterwards. A Gray8 surface (also the one PdfPageRenderer draws a
			// black-and-white page into) is drawn as one grey byte per pixel.
			SKColorType colorType = renderingSurface.Type == PdfRenderingSurfaceType.Gray8 ? SKColorType.Gray8 : SKColorType.Bgra8888;
			SKImageInfo info = new SKImageInfo(renderingSurface.Width, renderingSurface.Height, colorType, SKAlphaType.Premul);
			// Skia draws straight into the pinned surface memory with a row stride of width *
			// bytes per pixel. The pin stays until Release unpins it. Skia has no 24-bit format, so
			// an RGB or BGR surface is drawn in an opaque BGRA copy that PostProcessRenderingSurface
			// writes back.
			IntPtr pixels;
			// When EditToolbar equals 3, the surface is read as a PdfByteRenderingSurface of
			// packed pixels and copied into bgraCopy first, so the drawing starts from the
			// existing page content rather than from zeros.
			if (renderingSurface.EditToolbar == 3)
			{
				byte[] packed = ((PdfByteRenderingSurface)renderingSurface).Bitmap;
				bgraCopy = new byte[renderingSurface.Width * renderingSurface.Height * 4];
				CopyPacked(packed, bgraCopy, renderingSurface.Type == PdfRenderingSurfaceType.BgrByte, true);
				bgraCopyHandle = GCHandle.Alloc(bgraCopy, GCHandleType.Pinned);
				pixels = bgraCopyHandle.AddrOfPinnedObject();
			}
			else
			{
				bgraCopy = null;
				pixels = renderingSurface.Pin();
			}
			// The row stride is width times bytes per pixel with no padding, for example 1000 * 4
			// = 4000 bytes for a 1000-pixel Bgra8888 surface or 1000 bytes for Gray8.
			this.skSurface = SKSurface.Create(info, pixels, renderingSurface.Width * info.BytesPerPixel);
			this.currentCanvas = this.skSurface.Canvas;
			// This clip becomes the device clip that later DeviceClipBounds queries return, so it
			// bounds the shading, soft-mask, group and pattern surfaces sized from it.
			if(initialClipRectangle != null)
				currentCanvas.ClipRect(new SKRect((float)initialClipRectangle.X1, (float)initialClipRectangle.Y1, (float)initialClipRectangle.X2, (float)initialClipRectangle.Y2));
			else
				currentCanvas.ClipRect(new SKRect(0f, 0f, (float)renderingSurface.Width, (float)renderingSurface.Height));

            // The orientation matrix comes first and the scale is multiplied in after it, so sx
            // and sy act on the already rotated and flipped coordinates.
            currentMatrix = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            currentMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);

			// Moves the origin to the surface's own corner: if the page image starts at X1 = 0 and
			// this surface covers X1 = 200 onward, TX drops by 200, so page pixel column 200 lands
			// in the buffer's column 0.
			currentMatrix.TX -= renderingSurface.Bounds.X1 - pageImageBounds.X1;
			currentMatrix.TY -= renderingSurface.Bounds.Y1 - pageImageBounds.Y1;

			// A separate copy, so later changes to currentMatrix in groups, masks or tiles leave
			// pageMatrix as the page-level device matrix that RenderGraphicPattern starts from.
			pageMatrix = new PdfMatrix(currentMatrix);
        }

        /// <summary>
        /// Ends the pin Init took; the Skia surface is disposed first because it writes through
        /// that pinned address.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Release()
        {
			// Disposing here also invalidates currentCanvas, which came from this surface, so no
			// drawing call may follow without a new Init.
			skSurface.Dispose();
			if (bgraCopy != null)
				bgraCopyHandle.Free();
			else
				currentSurface.Unpin();
        }

        /// <summary>
        /// Turns the drawn premultiplied BGRA pixels into the surface's own format: a packed copy
        /// is written back byte by byte, and any other surface converts its own buffer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PostProcessRenderingSurface()
        {
			if (bgraCopy != null)
				CopyPacked(((PdfByteRenderingSurface)currentSurface).Bitmap, bgraCopy, currentSurface.Type == PdfRenderingSurfaceType.BgrByte, false);
			else
				currentSurface.ConvertFromBgra();
        }

		// Copies 3-byte RGB (or BGR) pixels to opaque BGRA, or back; a reused surface buffer may be
		// longer than the image.
		private static void CopyPacked(byte[] packed, byte[] bgra, bool bgr, bool toBgra)
		{
			// r and b are the byte offsets of red and blue inside one packed pixel: RGB gives r =
			// 0, b = 2 and BGR gives r = 2, b = 0, while green is always at offset 1.
			int r = bgr ? 2 : 0, b = bgr ? 0 : 2;
			// i walks 3 bytes and j walks 4 bytes per pixel, and the loop stops on the BGRA
			// length, so a 2x2 image touches 12 packed bytes and 16 BGRA bytes even if the packed
			// buffer is longer.
			for (int i = 0, j = 0; j < bgra.Length; i += 3, j += 4)
			{
				if (toBgra)
				{
					// Going to BGRA, RGB bytes (10, 20, 30) become (30, 20, 10, 255): every pixel
					// is opaque. Going back, only the three colour bytes are written and the alpha
					// byte is dropped.
					bgra[j] = packed[i + b]; bgra[j + 1] = packed[i + 1]; bgra[j + 2] = packed[i + r]; bgra[j + 3] = 255;
				}
				else
				{
					packed[i + b] = bgra[j]; packed[i + 1] = bgra[j + 1]; packed[i + r] = bgra[j + 2];
				}
			}
		}

        #endregion

        #region Multithreaded rendering

        /// <summary>
        /// Returns a new instance of the renderer clone.
        /// </summary>
        /// <returns>Returns a new instance of the renderer clone.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IGraphicRenderer Clone()
        {
			// The clone shares no state with this renderer, so it has no canvas or matrix until
			// its own Init runs.
			return new SkiaRenderer();
        }

        /// <summary>
        /// Telling the renderer which rendering thread will render a page, using an ID for this thread is optional.
        /// </summary>
        /// <param name="threadID"> thread identifier.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetThreadID(int threadID)
		{
			// threadId selects this thread's slot in each soft mask's SoftMaskSurface and
			// SoftMaskBounds and is passed to every ConvertToRgb call.
			this.threadId = threadID;
        }

        #endregion

        #region Graphic States

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SaveGraphicsState(PdfRenderNode node)
		{
			// Saves Skia's matrix and clip; each save must be matched by RestoreGraphicsState on
			// the same canvas, so a Begin/End pair in between must leave currentCanvas as it found
			// it.
			int count = this.currentCanvas.Save();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RestoreGraphicsState(PdfRenderNode node)
        {
			// Undoes the clip changes made by ClipPath and ClipStrokePath since the matching save.
			this.currentCanvas.Restore();
        }

        #endregion

        #region Path Operations

        #region Line properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBlendMode(PdfRenderNode node)
        {
        }

		// Groups, soft masks and pattern tiles are drawn as 32-bit BGRA. A Gray8 page surface makes
		// 2-byte grey-and-alpha compatible surfaces, so they get the preferred surface instead (a
		// non-isolated group then starts empty, not with a copy of the grey backdrop).
		private PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			if(currentSurface.Type == PdfRenderingSurfaceType.Gray8)
				return CreatePreferredSurface(x, y, width, height);
			return currentSurface.CreateCompatibleSurface(x, y, width, height, copyData);
		}

		/// <summary>
		/// Maps each PDF separable and non-separable blend mode to the Skia mode of the same name;
		/// Normal and any value not listed fall back to SrcOver.
		/// </summary>
		private SKBlendMode ConvertBlendMode(PdfRenderNode node)
		{
			SKBlendMode result = SKBlendMode.SrcOver;
			switch(node.BlendMode)
			{
				case PdfBlendMode.Multiply:
					result = SKBlendMode.Multiply;
					break;
				case PdfBlendMode.Screen:
					result = SKBlendMode.Screen;
					break;
				case PdfBlendMode.Overlay:
					result = SKBlendMode.Overlay;
					break;
				case PdfBlendMode.Darken:
					result = SKBlendMode.Darken;
					break;
				case PdfBlendMode.Lighten:
					result = SKBlendMode.Lighten;
					break;
				case PdfBlendMode.ColorDodge:
					result = SKBlendMode.ColorDodge;
					break;
				case PdfBlendMode.ColorBurn:
					result = SKBlendMode.ColorBurn;
					break;
				case PdfBlendMode.HardLight:
					result = SKBlendMode.HardLight;
					break;
				case PdfBlendMode.SoftLight:
					result = SKBlendMode.SoftLight;
					break;
				case PdfBlendMode.Difference:
					result = SKBlendMode.Difference;
					break;
				case PdfBlendMode.Exclusion:
					result = SKBlendMode.Exclusion;
					break;
				case PdfBlendMode.Hue:
					result = SKBlendMode.Hue;
					break;
				case PdfBlendMode.Saturation:
					result = SKBlendMode.Saturation;
					break;
				case PdfBlendMode.Color:
					result = SKBlendMode.Color;
					break;
				case PdfBlendMode.Luminosity:
					result = SKBlendMode.Luminosity;
					break;
			}

			return result;
		}

		#endregion

		#region Stroking operations

		/// <summary>
		/// Strokes a path.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StrokePath(PdfRenderNode node)
		{
			// The path is converted in PDF user space; the device transform is applied later
			// through the canvas matrix, so the stroke width and dash lengths are scaled by the
			// same matrix as the geometry.
			using(SKPath path = SkiaConverter.ToSkiaPath(node.DisplayItem as GraphicPath))
			{
				// ConvertToRgb fills bytes 0 to 2 with red, green and blue; alpha is then
				// truncated into byte 3, so Alpha 0.5 gives 127 rather than 128.
				node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0, threadId);
				colorBuffer[3] = (byte)(node.Alpha * 255);

				using(SKPaint skPaint = new SKPaint())
				{
					skPaint.Color = new SKColor(colorBuffer[0], colorBuffer[1], colorBuffer[2], colorBuffer[3]);
					skPaint.IsAntialias = true;
					skPaint.IsStroke = true;
					// The cap and join casts assume the PDF codes 0, 1 and 2 follow Skia's enum
					// order: butt, round, square and miter, round, bevel.
					skPaint.StrokeWidth = (float)node.StrokeCtx.LineWidth;
					skPaint.StrokeCap = (SKStrokeCap)node.StrokeCtx.LineCap;
					skPaint.StrokeJoin = (SKStrokeJoin)node.StrokeCtx.LineJoin;
					skPaint.StrokeMiter = (float)node.StrokeCtx.MiterLimit;
					skPaint.BlendMode = ConvertBlendMode(node);

					if((node.StrokeCtx.DashPattern != null) && (node.StrokeCtx.DashPattern.Length > 0))
					{
						double[] p = node.StrokeCtx.DashPattern;

						// Skia's dash effect takes an even number of intervals, so an odd-length
						// pattern gets its last entry repeated: [3] becomes [3, 3] and [2, 1, 3]
						// becomes [2, 1, 3, 3].
						if((p.Length % 2) == 1)
						{
							double[] norm = new double[p.Length + 1];
							Array.Copy(p, norm, p.Length);
							norm[norm.Length - 1] = norm[norm.Length - 2];
							p = norm;
						}

						skPaint.PathEffect = SKPathEffect.CreateDash(SkiaConverter.ToFloatArray(p), (float)node.StrokeCtx.DashPhase);
					}

					// A new matrix is made so that multiplying in the node's transform leaves
					// currentMatrix unchanged for the next node.
					PdfMatrix ctm = new PdfMatrix(currentMatrix);
					ctm.Multiply(node.CTM);

					{
						// A soft mask is present only when the node has one and EndSoftMask left a
						// grey surface for this thread; the slot is null when the mask area missed
						// the clip, and then the path is drawn unmasked.
						PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;

						if(softMaskSurface != null)
						{
							// The layer keeps the path apart from what is already on the canvas,
							// so the DstOut pass below reduces only the new stroke; the identity
							// matrix makes the clip use the mask's device-pixel bounds.
							int count = this.currentCanvas.SaveLayer();
							this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
							this.currentCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
						}

						this.currentCanvas.SetMatrix(SkiaConverter.ToSkiaMatrix(ctm));

						this.currentCanvas.DrawPath(path, skPaint);

						if(softMaskSurface != null)
						{
							using(SKPaint paint = new SKPaint())
							{
								// The mask bytes are stored inverted (255 - value), and DstOut
								// multiplies the layer by one minus the mask alpha: a mask value
								// of 255 is stored as 0 and keeps the stroke, while 64 is stored
								// as 191 and keeps about 25% of it.
								paint.BlendMode = SKBlendMode.DstOut;
								using(SKBitmap image = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
								{
									image.SetPixels(softMaskSurface.Pin());
									this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
									this.currentCanvas.DrawBitmap(image, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
									// Restore closes the layer that SaveLayer opened and blends it
									// onto the canvas below; the mask is pinned only while it is
									// drawn.
									this.currentCanvas.Restore();
									softMaskSurface.Unpin();
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region Clipping path operations

		/// <summary>
		/// Treats the current path as a stroked path and intersect the current clipping path with it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClipStrokePath(PdfRenderNode node)
		{
			// Builds the same stroke paint as StrokePath; for the clip only its geometry settings
			// (width, caps, joins, miter and dash) count.
			using(SKPath path = SkiaConverter.ToSkiaPath(node.DisplayItem as GraphicPath))
			{
				node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0, threadId);
				colorBuffer[3] = (byte)(node.Alpha * 255);

				using(SKPaint skPaint = new SKPaint())
				{
					skPaint.Color = new SKColor(colorBuffer[0], colorBuffer[1], colorBuffer[2], colorBuffer[3]);
					skPaint.IsAntialias = true;
					skPaint.IsStroke = true;
					skPaint.StrokeWidth = (float)node.StrokeCtx.LineWidth;
					skPaint.StrokeCap = (SKStrokeCap)node.StrokeCtx.LineCap;
					skPaint.StrokeJoin = (SKStrokeJoin)node.StrokeCtx.LineJoin;
					skPaint.StrokeMiter = (float)node.StrokeCtx.MiterLimit;
					skPaint.BlendMode = ConvertBlendMode(node);

					if((node.StrokeCtx.DashPattern != null) && (node.StrokeCtx.DashPattern.Length > 0))
					{
						double[] p = node.StrokeCtx.DashPattern;

						if((p.Length % 2) == 1)
						{
							double[] norm = new double[p.Length + 1];
							Array.Copy(p, norm, p.Length);
							norm[norm.Length - 1] = norm[norm.Length - 2];
							p = norm;
						}

						skPaint.PathEffect = SKPathEffect.CreateDash(SkiaConverter.ToFloatArray(p), (float)node.StrokeCtx.DashPhase);
					}


					// GetFillPath turns the stroke into the filled area it would cover, dashes
					// included, so the clip takes the shape of the stroke rather than its centre
					// line.
					using(var path2 = skPaint.GetFillPath(path))
					{
						PdfMatrix ctm = new PdfMatrix(currentMatrix);
						ctm.Multiply(node.CTM);

						this.currentCanvas.SetMatrix(SkiaConverter.ToSkiaMatrix(ctm));

						// The clip is anti-aliased and intersected with the existing clip; it
						// stays on the canvas until a RestoreGraphicsState removes it.
						this.currentCanvas.ClipPath(path2, SKClipOperation.Intersect, true);
					}
				}
			}

        }

        #endregion

        #region Filling operations

        /// <summary>
        /// Fills a path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPath(PdfRenderNode node)
		{
			// The colour is converted before the path so the paint below can be built from bytes 0
			// to 3.
			node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0, threadId);
			colorBuffer[3] = (byte)(node.Alpha * 255);

			using(SKPath path = SkiaConverter.ToSkiaPath(node.DisplayItem as GraphicPath))
			{
				bool isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;

				// Flag bit 2 selects the nonzero winding rule; without it the fill uses even-odd.
				path.FillType = (node.Flags & 2) == 2 ? SKPathFillType.Winding : SKPathFillType.EvenOdd;

				using(SKPaint skPaint = new SKPaint())
				{
					skPaint.Color = new SKColor(colorBuffer[0], colorBuffer[1], colorBuffer[2], colorBuffer[3]);
					// When grid snapping is on and the path is a rectangle, flag bit 1 decides
					// anti-aliasing, so an axis-aligned box can be drawn with hard edges; every
					// other path is anti-aliased.
					skPaint.IsAntialias = (isRectangle && this.snapToGrid) ? ((node.Flags & 1) == 1) : true;
					skPaint.BlendMode = ConvertBlendMode(node);

					PdfMatrix ctm = new PdfMatrix(currentMatrix);
					ctm.Multiply(node.CTM);

					{
						PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;
						
						if(softMaskSurface != null)
						{
						int count = this.currentCanvas.SaveLayer();
							this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
							this.currentCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
						}

						this.currentCanvas.SetMatrix(SkiaConverter.ToSkiaMatrix(ctm));

						this.currentCanvas.DrawPath(path, skPaint);

						if(softMaskSurface != null)
						{
							using(SKPaint paint = new SKPaint())
							{
								paint.BlendMode = SKBlendMode.DstOut;
								using(SKBitmap image = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
								{
									image.SetPixels(softMaskSurface.Pin());
									this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
									this.currentCanvas.DrawBitmap(image, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
									this.currentCanvas.Restore();
									softMaskSurface.Unpin();
								}
							}
						}

					}

				}

			}

        }

        #endregion

        #region Clipping path operations

        /// <summary>
        /// Clips the current path using non-zero or even-odd rule.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClipPath(PdfRenderNode node)
		{
			using(SKPath path = SkiaConverter.ToSkiaPath(node.DisplayItem as GraphicPath))
			{
				// The fill rule is chosen from flag bit 2 exactly as in FillPath, so a path clips
				// the same area it would fill.
				path.FillType = (node.Flags & 2) == 2 ? SKPathFillType.Winding : SKPathFillType.EvenOdd;

				bool isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;

				using(SKPaint skPaint = new SKPaint())
				{
					skPaint.Color = new SKColor(255, 255, 255, 255);
					// Anti-aliasing is chosen by the same rule as in FillPath.
					skPaint.IsAntialias = (isRectangle && this.snapToGrid) ? ((node.Flags & 1) == 1) : true;


					PdfMatrix ctm = new PdfMatrix(currentMatrix);
					ctm.Multiply(node.CTM);

					this.currentCanvas.SetMatrix(SkiaConverter.ToSkiaMatrix(ctm));

					this.currentCanvas.ClipPath(path, SKClipOperation.Intersect, true);

					// clipAntialias records flag bit 1 of the most recent clip.
					this.clipAntialias = (node.Flags & 1) == 1;
				}
			}
        }
        #endregion

        #region Shading

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillShading(PdfRenderNode node)
        {
            // Shadings are rasterised by ShadingRasterizer into a separate ARGB surface that
            // covers only the visible area, and that surface is then drawn onto the canvas in
            // device pixels.
            GraphicShading ctxt = (node.DisplayItem as GraphicShading);

			if(ctxt.ColorSpace == null)
                return;

			PdfMatrix ctm = new PdfMatrix(currentMatrix);
            ctm.Multiply(ctxt.CTM);

            // The device clip is the largest area that can be painted, so it is the starting size
            // of the raster surface.
            SKRect clipRect = this.currentCanvas.DeviceClipBounds; 
			BoundingBox renderBbox = new BoundingBox(clipRect.Left, clipRect.Top, clipRect.Right, clipRect.Bottom);

            byte[] background = null;

            if (ctxt.UseBackground)
            {
                background = new byte[3];
                ctxt.ColorSpace.ConvertToRgb(ctxt.Background, 0, background, 0, threadId);
            }
            // A shading bbox is used only when it is well formed (x1 < x2 and y1 < y2); it is
            // moved to device space and intersected with the clip, and an empty result ends the
            // call without drawing.
            if (ctxt.Bbox[0] < ctxt.Bbox[2] && ctxt.Bbox[1] < ctxt.Bbox[3])
            {
                double[] bbox = ctm.TransformRectangle(ctxt.Bbox[0], ctxt.Bbox[1], ctxt.Bbox[2], ctxt.Bbox[3]);
                BoundingBox shadingBbox = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
                renderBbox = BoundingBox.Intersect(renderBbox, shadingBbox);
                if (renderBbox.Width == 0 || renderBbox.Height == 0)
                    return;
            }

            // Moves the render box to the origin: a box from (120, 40) to (320, 90) becomes (0, 0)
            // to (200, 50), which gives a 200x50 surface, and rectCtm then maps shading space
            // straight to that surface's pixels.
            PdfMatrix rectCtm = PdfMatrix.TranslatedMatrix(-renderBbox.X1, -renderBbox.Y1);
            double[] rect = rectCtm.TransformRectangle(renderBbox.X1, renderBbox.Y1, renderBbox.X2, renderBbox.Y2);
            BoundingBox temp = new BoundingBox(rect[0], rect[1], rect[2], rect[3]);

            // The surface is sized in whole device pixels from the moved box.
            PdfIntRenderingSurface shading = new PdfArgbIntRenderingSurface(temp.Width, temp.Height);
            rectCtm.Multiply(ctm);

            {
                if(background != null)
                {
                    // Builds an opaque ARGB int as 0xFF000000 plus red << 16, green << 8 and blue;
                    // for red 255, green 0, blue 0 this is 0xFFFF0000, which is above
                    // int.MaxValue, hence unchecked.
                    int backgroundValue = unchecked((int)(0xFF000000 + (background[0] << 16) + (background[1] << 8) + background[2]));

                    for(int i = 0; i < shading.Bitmap.Length; i++)
                        shading.Bitmap[i] = backgroundValue;
                }

                // The ShadingType value from the shading dictionary picks the rasteriser; a
                // missing key reads as 0, which matches no case.
                int shadingType = (int)ctxt.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

                switch(shadingType)
                {
                    case 1:
                        ShadingRasterizer.RenderFunctionShading(ctxt, shading, rectCtm, (int)(node.Alpha * 255 + 0.5), threadId);
                        break;
                    case 2:
                        ShadingRasterizer.RenderAxialShading(ctxt, shading, rectCtm, (int)(node.Alpha * 255 + 0.5), threadId);
                        break;
                    case 3:
                        ShadingRasterizer.RenderRadialShading(ctxt, shading, rectCtm, (int)(node.Alpha * 255 + 0.5), threadId);
                        break;
                    case 4:
                        ShadingRasterizer.RenderFreeFormMeshShading(ctxt, shading, rectCtm, (int)(node.Alpha * 255 + 0.5), threadId);
                        break;
                    case 5:
                        ShadingRasterizer.RenderLatticeMeshShading(ctxt, shading, rectCtm, (int)(node.Alpha * 255 + 0.5), threadId);
                        break;
                    // Types 6 and 7, like any unlisted type, draw nothing here, so only the
                    // background fill, if any, reaches the page.
                    case 6:
                        break;
                    case 7:
						break;
                }

                // The soft mask for shadings uses the same layer and DstOut steps as StrokePath.
                PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;

                if (softMaskSurface != null)
				{
                    int count = this.currentCanvas.SaveLayer();
					this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
                    this.currentCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
				}
				
                // On a little-endian machine each ARGB int lies in memory as B, G, R, A bytes,
                // which is why the int surface can be read as unpremultiplied Bgra8888.
                using(SKBitmap image = new SKBitmap(new SKImageInfo(shading.Width, shading.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul)))
				{
                    image.SetPixels(shading.Pin());

                    SKRect rect2 = new SKRect((float)renderBbox.X1, (float)renderBbox.Y1, (float)renderBbox.X2, (float)renderBbox.Y2);

                    // The surface was rendered in device pixels, so it is drawn with the identity
                    // matrix at the render box's device position, with no further scaling.
                    this.currentCanvas.SetMatrix(SKMatrix.Identity);

                    if (rect2.Width > 0 && rect2.Height > 0)
                    {
                        using (SKPaint paint = new SKPaint())
                        {
                            paint.BlendMode = ConvertBlendMode(node);
                            this.currentCanvas.DrawBitmap(image, rect2, paint);
                        }
					}
                    shading.Unpin();
                }

				if(softMaskSurface != null)
				{
					using(SKPaint paint = new SKPaint())
					{
						// The mask pass runs after the shading has been drawn into the layer and
						// before the layer is restored, the same order StrokePath keeps.
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap image = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							image.SetPixels(softMaskSurface.Pin());
							this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
							this.currentCanvas.DrawBitmap(image, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
							this.currentCanvas.Restore();
							softMaskSurface.Unpin();
						}
					}
				}
            }
        }

        #endregion

        #region Images

        #region Path images

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImage(PdfRenderNode node)
		{
			PdfMatrix ctm = new PdfMatrix(currentMatrix);
			ctm.Multiply(node.CTM);

			GraphicImage graphicImage = node.DisplayItem as GraphicImage;

			// Images are drawn from their decoded pixel data as 32-bit BGRA, with the unit-square
			// convention of PDF images handled by ctm2 below.
			ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;
			PdfImageStream imageStream = image.VisualImage.ImageStream as PdfImageStream;
			Array pixels = null;

			// Palette images are expanded through SkiaConverter; other images must have a first
			// strip of exactly width * height * 4 bytes (400 bytes for 10x10), and any other size
			// ends in NotSupportedException.
			if(image.VisualImage.Palette != null)
			{
				pixels = SkiaConverter.CreateIndexedImageSurface(graphicImage).Bitmap;
			}
			else if(imageStream.Strips[0].Length == image.Width * image.Height * 4)
			{
				pixels = imageStream.Strips[0];
			}
			else
			{
				throw new NotSupportedException();
			}

			// The array is pinned so that Skia can read it in place; the handle is freed only
			// after the bitmap using its address has been disposed.
			GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);

			using(SKBitmap b = new SKBitmap(new SKImageInfo(image.Width, image.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul)))
			{
				b.SetPixels(ptr);

				PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;

				if(softMaskSurface != null)
				{
					int count = this.currentCanvas.SaveLayer();
					this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
					this.currentCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
				}

				// Maps image pixels into the PDF unit square with the y axis flipped: for a 100x50
				// image, pixel (0, 0) goes to (0, 1) and pixel (100, 50) goes to (1, 0), and the
				// node's transform then places that square on the page.
				PdfMatrix ctm2 = new PdfMatrix(1.0 / graphicImage.Image.Width, 0, 0, -1.0 / graphicImage.Image.Height, 0, 1);
				ctm.Multiply(ctm2);

				SKMatrix matrix = SkiaConverter.ToSkiaMatrix(ctm);

				using(SKPaint paint = new SKPaint())
				{
					// A paint colour of white with reduced alpha scales the bitmap's alpha when it
					// is drawn; at full Alpha the default opaque paint leaves the pixels as they
					// are.
					if(node.Alpha < 1.0)
					{
						paint.Color = SKColors.White.WithAlpha((byte)(node.Alpha * 255));
					}

					paint.BlendMode = ConvertBlendMode(node);
					// High filter quality smooths the resampling when the image matrix scales or
					// rotates the bitmap.
					paint.FilterQuality = SKFilterQuality.High;

					this.currentCanvas.SetMatrix(matrix);
					this.currentCanvas.DrawBitmap(b, new SKPoint(0, 0), paint);
				}

				if(softMaskSurface != null)
				{
					using(SKPaint paint = new SKPaint())
					{
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap image2 = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							image2.SetPixels(softMaskSurface.Pin());
							this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
							this.currentCanvas.DrawBitmap(image2, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
							this.currentCanvas.Restore();
							softMaskSurface.Unpin();
						}
					}
				}

			}

			// Freed after the using block, because Skia no longer reads the pixels once the bitmap
			// is disposed.
			handle.Free();
		}

		#endregion

		#region Image masks

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderImageMask(PdfRenderNode node)
		{
			PdfMatrix ctm = new PdfMatrix(currentMatrix);
			ctm.Multiply(node.CTM);

			GraphicImage graphicImage = node.DisplayItem as GraphicImage;

			ImageRenderingSurface image = graphicImage.Image as ImageRenderingSurface;

			node.ColorSpace.ConvertToRgb(node.Color, 0, colorBuffer, 0, threadId);
            colorBuffer[3] = (byte)(node.Alpha * 255);

			// The stencil mask comes back as a coloured ARGB surface built from the fill colour in
			// colorBuffer, so it is drawn as an ordinary bitmap.
			PdfArgbRenderingSurface<int> pixels = SkiaConverter.CreateStencilMaskSurface(graphicImage, colorBuffer);

			GCHandle handle = GCHandle.Alloc(pixels.Bitmap, GCHandleType.Pinned);
			IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement<int>(pixels.Bitmap, 0);

			using(SKBitmap b = new SKBitmap(new SKImageInfo(image.Width, image.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul)))
			{
				b.SetPixels(ptr);

				// The same unit-square mapping as in RenderImage, applied here before the
				// soft-mask layer opens; the SetMatrix call below then uses the combined matrix.
				PdfMatrix ctm2 = new PdfMatrix(1.0 / graphicImage.Image.Width, 0, 0, -1.0 / graphicImage.Image.Height, 0, 1);
				ctm.Multiply(ctm2);

				PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;

				if(softMaskSurface != null)
				{
					int count = this.currentCanvas.SaveLayer();
					this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
					this.currentCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
				}

				SKMatrix matrix = SkiaConverter.ToSkiaMatrix(ctm);

				using(SKPaint paint = new SKPaint())
				{
					// Masks use medium filtering rather than the high quality used for images.
					paint.FilterQuality = SKFilterQuality.Medium;
					paint.BlendMode = ConvertBlendMode(node);
					this.currentCanvas.SetMatrix(matrix);
					this.currentCanvas.DrawBitmap(b, new SKPoint(0, 0), paint);

				}

				if(softMaskSurface != null)
				{
					using(SKPaint paint = new SKPaint())
					{
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap image2 = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							image2.SetPixels(softMaskSurface.Pin());
							this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
							this.currentCanvas.DrawBitmap(image2, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
							this.currentCanvas.Restore();
							softMaskSurface.Unpin();
						}
					}
				}


			}

			handle.Free();
		}

		#endregion
		#endregion

        #region Patterns

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginPatternTile(PdfRenderNode node)
		{
			// Saves all four pieces of drawing state, because drawing now goes to a tile surface
			// until EndPatternTile pops them back.
			canvasStack.Push(currentCanvas);
			skSurfaceStack.Push(skSurface);
            surfaceStack.Push(currentSurface);
            matrixStack.Push(currentMatrix);

			GraphicPattern pattern = node.DisplayItem as GraphicPattern;

			bool clipped = false;

			double[] bbox = pattern.Bbox;

			// The tile box is first placed with the pattern matrix; if its far corner passes the
			// page box's upper-right corner, the page-clipped box is used instead, and clipped
			// records this so the tile-size box below is clipped the same way.
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			if (bbox[2] > this.pageBox.URX || bbox[3] > this.pageBox.URY)
			{
				bbox = pattern.GetBboxClippedByPage(this.pageBox);
				bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
				clipped = true;
			}


			// bbox ends in device space and is the box GetTileMatrix maps from.
			bbox = this.currentMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			PdfMatrix newctm = new PdfMatrix(currentMatrix);
			newctm.Multiply(pattern.Matrix);


			// newbbox takes the pattern box through the combined matrix and is then moved to start
			// at (0, 0), so it holds the tile's device size: a box from (40, 60) to (90, 85)
			// becomes (0, 0) to (50, 25).
			double[] newbbox = pattern.Bbox;

			if(clipped)
			{
				newbbox = pattern.GetBboxClippedByPage(this.pageBox);
			}

			newbbox = newctm.TransformRectangle(newbbox[0], newbbox[1], newbbox[2], newbbox[3]);
			newbbox[2] = newbbox[2] - newbbox[0];
			newbbox[0] = 0;
			newbbox[3] = newbbox[3] - newbbox[1];
			newbbox[1] = 0;

			// The tile matrix maps the device box onto the tile surface and is then combined with
			// currentMatrix, so content drawn with page coordinates lands inside the tile.
			PdfMatrix matrix = GetTileMatrix(bbox, newbbox);
			matrix.Multiply(this.currentMatrix);

			// Rounds the size to whole pixels: a tile 50.4 wide gets 50 columns and one 50.6 wide
			// gets 51.
			int width = (int)(newbbox[2] - newbbox[0] + 0.5);
			int height = (int)(newbbox[3] - newbbox[1] + 0.5);


			// The tile surface is cleared to transparent so that areas the pattern does not paint
			// stay see-through when the tile is stamped.
			this.currentSurface = CreateCompatibleSurface(0, 0, width, height, false);
			this.currentSurface.Clear(255, 255, 255, 0);

			SKImageInfo info = new SKImageInfo(this.currentSurface.Width, this.currentSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			// The row stride assumes 4 bytes per pixel, which matches the Bgra8888 info just
			// built; the pin stays until EndPatternTile.
			this.skSurface = SKSurface.Create(info, this.currentSurface.Pin(), this.currentSurface.Width * 4);
			this.currentCanvas = this.skSurface.Canvas;
			this.currentCanvas.ClipRect(new SKRect(0, 0, width, height));
			this.currentCanvas.Clear(new SKColor(255, 255, 255, 0));

			this.currentMatrix = matrix;

		}

		/// <summary>
		/// Builds a scale-and-translate matrix that maps originalBbox onto newBbox axis by axis;
		/// rotation and skew are set to zero.
		/// </summary>
		private PdfMatrix GetTileMatrix(double[] originalBbox, double[] newBbox)
		{
			int x1Index = 0;
			int y1Index = 1;
			int x2Index = 2;
			int y2Index = 3;

			PdfMatrix result = new PdfMatrix();

			// The scale is new extent over old extent: old x from 50 to 150 and new x from 0 to
			// 200 give M11 = -200 / -100 = 2. An extent under 0.001 keeps a scale of 1 instead of
			// dividing by nearly zero.
			double x2x1 = originalBbox[x1Index] - originalBbox[x2Index];
			if(Math.Abs(x2x1) < 0.001f)
			{
				result.M11 = 1;
			}
			else
			{
				result.M11 = (newBbox[x1Index] - newBbox[x2Index]) / x2x1;
			}

			x2x1 = originalBbox[y1Index] - originalBbox[y2Index];
			if(Math.Abs(x2x1) < 0.001f)
			{
				result.M22 = 1;
			}
			else
			{
				result.M22 = (newBbox[y1Index] - newBbox[y2Index]) / x2x1;
			}

			// The translation makes the first corners line up: with M11 = 2, TX = 0 - 50 * 2 =
			// -100, so x = 50 goes to 0 and x = 150 goes to 200.
			result.TX = newBbox[x1Index] - originalBbox[x1Index] * result.M11;
			result.TY = newBbox[y1Index] - originalBbox[y1Index] * result.M22;

			result.M12 = 0;
			result.M21 = 0;
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			GraphicPattern pattern = node.DisplayItem as GraphicPattern;

			// The tile is unpinned but kept: RenderGraphicPattern pins it again whenever the tile
			// is stamped.
			this.currentSurface.Unpin();

			pattern.Tile = currentSurface;

			// The tile is stored both on the pattern and in the cache keyed by the pattern object,
			// so later uses of the same pattern can find the rendered tile.
			renderingCache[pattern] = this.currentSurface;

			// Only the tile's Skia surface is disposed; the rendering surface lives on as the
			// tile, and the four pops restore the state BeginPatternTile pushed.
			this.skSurface.Dispose();
			this.skSurface = skSurfaceStack.Pop();
			this.currentCanvas = canvasStack.Pop();
            currentSurface = this.surfaceStack.Pop();
			this.currentMatrix = this.matrixStack.Pop();

        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			// The display item is an object array with the pattern at index 1; a missing pattern
			// or a tile that was never rendered draws nothing.
			object[] ctxt = node.DisplayItem as object[];

			GraphicPattern pattern = ctxt[1] as GraphicPattern;

			if(pattern == null || pattern.Tile == null)
				return;

			RenderGraphicPattern(node, pattern, node.Alpha);
		}
		#endregion

		#region Soft masks

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
		{
			// Saves all four pieces of drawing state; EndSoftMask pops the same four, so every
			// BeginSoftMask needs exactly one EndSoftMask.
			this.skSurfaceStack.Push(skSurface);
			this.canvasStack.Push(currentCanvas);
			this.matrixStack.Push(currentMatrix);
			this.surfaceStack.Push(currentSurface);


			object[] ctxt = node.DisplayItem as object[];

			GraphicSoftMask mask = ctxt[0] as GraphicSoftMask;
			double[] bound = ctxt[1] as double[];

			// Orders the bounds so that reversed input such as (100, 0, 0, 50) still gives left 0,
			// right 100, bottom 0 and top 50.
			double left = Math.Min(bound[0], bound[2]);
			double right = Math.Max(bound[0], bound[2]);
			double bottom = Math.Min(bound[1], bound[3]);
			double top = Math.Max(bound[1], bound[3]);

			PdfPoint a = new PdfPoint(left, bottom);
			PdfPoint b = new PdfPoint(right, bottom);
			PdfPoint c = new PdfPoint(left, top);
			PdfPoint d = new PdfPoint(right, top);

			a = node.CTM.TransformPoint(a);
			b = node.CTM.TransformPoint(b);
			c = node.CTM.TransformPoint(c);
			d = node.CTM.TransformPoint(d);

			// Each corner goes through the node's transform and then the device matrix; taking the
			// minimum and maximum of all four corners below gives a box that still covers the mask
			// area after rotation or skew.
			a = this.currentMatrix.TransformPoint(a);
			b = this.currentMatrix.TransformPoint(b);
			c = this.currentMatrix.TransformPoint(c);
			d = this.currentMatrix.TransformPoint(d);

			// The four-corner min and max also put the box in device order, where y grows
			// downward.
			double left2 = Math.Min(Math.Min(a.X, b.X), Math.Min(c.X, d.X));
			double bottom2 = Math.Min(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y));
			double right2 = Math.Max(Math.Max(a.X, b.X), Math.Max(c.X, d.X));
			double top2 = Math.Max(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y));

			BoundingBox softMaskBbox = new BoundingBox(left2, bottom2, right2, top2);

			// The box is cut to the device clip, so pixels that cannot be painted get no mask
			// storage.
			SKRectI skClipRect = this.currentCanvas.DeviceClipBounds;
			BoundingBox clipBbox = new BoundingBox(skClipRect.Left, skClipRect.Top, skClipRect.Right, skClipRect.Bottom);

			softMaskBbox = BoundingBox.Intersect(softMaskBbox, clipBbox);
			// A copy is taken because TX and TY are shifted below, and the pushed matrix must come
			// back unchanged in EndSoftMask.
			this.currentMatrix = new PdfMatrix(currentMatrix);

			// If the mask area misses the clip, drawing goes to a no-op canvas with no surface.
			// SoftMaskSurface for this thread is then cleared, and EndSoftMask uses a null
			// skSurface to detect this case.
			if(softMaskBbox.Width <= 0 || softMaskBbox.Height <= 0)
			{
				this.skSurface = null;
				this.currentCanvas = new SKNoDrawCanvas(1, 1);
				mask.SoftMaskSurface[threadId] = null;
				mask.SoftMaskBounds[threadId] = null;
			}
			else
			{
				PdfRenderingSurface mask1 = CreateCompatibleSurface(0, 0, softMaskBbox.Width, softMaskBbox.Height, false);

				SKImageInfo info = new SKImageInfo(mask1.Width, mask1.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
				this.skSurface = SKSurface.Create(info, mask1.Pin(), mask1.Width * 4);
				this.currentCanvas = this.skSurface.Canvas;
				currentCanvas.ClipRect(new SKRect(0, 0, softMaskBbox.Width, softMaskBbox.Height));

				currentMatrix.TX -= softMaskBbox.X1;
				currentMatrix.TY -= softMaskBbox.Y1;

				mask.SoftMaskSurface[threadId] = mask1;
				mask.SoftMaskBounds[threadId] = softMaskBbox;
			}

			// A luminosity mask starts filled with its backdrop colour, converted through the
			// group's colour space or through grey when the group has none; an alpha mask keeps
			// the surface as it was created.
			if(mask.Luminosity)
			{
				// Clearing a no-draw canvas has no effect, so the empty-area case goes through
				// this step harmlessly.
				PdfColorSpace colorSpace = mask.Group.ColorSpace ?? PdfGrayColorSpace.Instance;
				byte[] backdrop = new byte[3];
				colorSpace.ConvertToRgb(mask.BackdropColor, 0, backdrop, 0, threadId);

				this.currentCanvas.Clear(new SKColor(backdrop[0], backdrop[1], backdrop[2]));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndSoftMask(PdfRenderNode node)
		{
			GraphicSoftMask mask = node.DisplayItem as GraphicSoftMask;

			// The saved canvas and surfaces are taken off the stacks first because the drawn mask
			// is later expanded to the saved canvas's clip, not the mask canvas's clip.
			SKCanvas oldCanvas = this.canvasStack.Pop();
			SKSurface oldSkSurface = this.skSurfaceStack.Pop();
            currentSurface = this.surfaceStack.Pop();
			
			PdfRenderingSurface renderingSurface = null;
            BoundingBox bbox = null;

            // The slot still holds the surface BeginSoftMask drew into; it is null when the mask
            // area was empty, and then no mask is built.
            renderingSurface = mask.SoftMaskSurface[threadId];
            bbox = mask.SoftMaskBounds[threadId];

			if(renderingSurface != null)
            {
				// Converts the drawn pixels into one byte of mask value per pixel, from luminosity
				// or from alpha as the mask requires, and gives the result the device bounds
				// worked out in BeginSoftMask.
				IMaskRenderingSurface alphaSurface = renderingSurface.ConvertToSoftMask(mask.Luminosity);

                (alphaSurface as PdfRenderingSurface).Bounds = bbox;

				SKRectI skClipRect = oldCanvas.DeviceClipBounds;
				BoundingBox clipBbox = new BoundingBox(skClipRect.Left, skClipRect.Top, skClipRect.Right, skClipRect.Bottom);

				// Expand grows the mask to cover the whole clip of the canvas it will be used on,
				// so drawing code can clip to the mask's bounds.
				alphaSurface = alphaSurface.Expand(clipBbox);

                if(mask.TransferFunction != null)
                {
					alphaSurface.ApplyTransferFunction(mask.TransferFunction);
                }

				PdfGray8RenderingSurface surface8 = alphaSurface as PdfGray8RenderingSurface;
				byte[] surface8inverted = surface8.Bitmap;

				// Inverts every byte so DstOut can apply the mask directly: a mask value of 200 is
				// stored as 55 and keeps 200/255 of the drawn content.
				for(int i = 0; i < surface8inverted.Length; i++)
					surface8inverted[i] = (byte)(255 - surface8inverted[i]);

				mask.SoftMaskSurface[threadId] = surface8;
			}

			// a null surface means the mask was drawn on a no-draw canvas
			if(this.skSurface == null)
			{
				this.currentCanvas.Dispose();
			}
			else
			{
                // The else branch unpins the surface that was drawn into, not the converted mask
                // now in the slot.
                this.skSurface.Dispose();
				renderingSurface.Unpin();
			}
			this.currentCanvas = oldCanvas;
			this.skSurface = oldSkSurface;

			// The matrix is popped last, bringing back the value from before BeginSoftMask without
			// the offsets applied to its copy.
			this.currentMatrix = matrixStack.Pop();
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
			// Pushes the same four pieces of state as BeginSoftMask; EndTransparencyGroup pops
			// them and composites the group onto the canvas it returns to.
			this.skSurfaceStack.Push(skSurface);
			this.canvasStack.Push(currentCanvas);
			this.matrixStack.Push(currentMatrix);
			this.surfaceStack.Push(currentSurface);

			object[] ctxt = node.DisplayItem as object[];

			PdfTransparencyGroup group = ctxt[0] as PdfTransparencyGroup;

			// The display item is an object array: index 0 holds the group and index 2 its bounds,
			// which are turned into a device box just as BeginSoftMask does.
			double[] bound = ctxt[2] as double[];

			double left = Math.Min(bound[0], bound[2]);
			double right = Math.Max(bound[0], bound[2]);
			double bottom = Math.Min(bound[1], bound[3]);
			double top = Math.Max(bound[1], bound[3]);

			PdfPoint a = new PdfPoint(left, bottom);
			PdfPoint b = new PdfPoint(right, bottom);
			PdfPoint c = new PdfPoint(left, top);
			PdfPoint d = new PdfPoint(right, top);

			a = node.CTM.TransformPoint(a);
			b = node.CTM.TransformPoint(b);
			c = node.CTM.TransformPoint(c);
			d = node.CTM.TransformPoint(d);

			a = this.currentMatrix.TransformPoint(a);
			b = this.currentMatrix.TransformPoint(b);
			c = this.currentMatrix.TransformPoint(c);
			d = this.currentMatrix.TransformPoint(d);

			double left2 = Math.Min(Math.Min(a.X, b.X), Math.Min(c.X, d.X));
			double bottom2 = Math.Min(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y));
			double right2 = Math.Max(Math.Max(a.X, b.X), Math.Max(c.X, d.X));
			double top2 = Math.Max(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y));

			BoundingBox groupBbox = new BoundingBox(left2, bottom2, right2, top2);

			SKRectI skClipRect = this.currentCanvas.DeviceClipBounds;
			BoundingBox clipBbox = new BoundingBox(skClipRect.Left, skClipRect.Top, skClipRect.Right, skClipRect.Bottom);


			groupBbox = BoundingBox.Intersect(groupBbox, clipBbox);
			// The matrix is copied before the offset so the pushed matrix stays unchanged.
			PdfMatrix ctm = new PdfMatrix(currentMatrix);
			// When the group box misses the clip, drawing still goes to a real 1x1 surface with
			// currentMatrix left as pushed, so the group's content draws without error and is
			// mostly cut away.
			if(groupBbox.Width <= 0 || groupBbox.Height <= 0)
			{
				currentSurface = CreateCompatibleSurface(0, 0, 1, 1, false);
				SKImageInfo info2 = new SKImageInfo(this.currentSurface.Width, this.currentSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
				this.skSurface = SKSurface.Create(info2, this.currentSurface.Pin(), this.currentSurface.Width * 4);
				this.currentCanvas = this.skSurface.Canvas;
				return;
			}

			// A non-isolated group with Normal blending starts from a copy of the backdrop under
			// it; an isolated group or one with another blend mode starts empty.
			currentSurface = CreateCompatibleSurface(groupBbox.X1, groupBbox.Y1, groupBbox.Width, groupBbox.Height, (!group.Isolated && node.BlendMode == PdfBlendMode.Normal));

			SKImageInfo info = new SKImageInfo(currentSurface.Width, currentSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			this.skSurface = SKSurface.Create(info, currentSurface.Pin(), currentSurface.Width * 4);
			this.currentCanvas = this.skSurface.Canvas;
			currentCanvas.ClipRect(new SKRect(0, 0, (float)groupBbox.Width, (float)groupBbox.Height));

			// Shifts device coordinates so the group box's top-left corner is pixel (0, 0) of the
			// group surface: a group at (300, 120) moves TX by -300 and TY by -120.
			ctm.TX -= groupBbox.X1;
			ctm.TY -= groupBbox.Y1;

			this.currentMatrix = ctm;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndTransparencyGroup(PdfRenderNode node)
		{
			// The parent canvas and Skia surface come off the stacks first because the group is
			// drawn onto that parent canvas.
			SKCanvas oldCanvas = this.canvasStack.Pop();
			SKSurface oldSkSurface = this.skSurfaceStack.Pop();

			if(this.skSurface == null)
			{
				this.currentCanvas.Dispose();
			}
			else
			{
				BoundingBox bbox = currentSurface.Bounds;

				// Group opacity is applied to the finished group pixels, rounded: Alpha 0.5
				// becomes 128.
				if(node.Alpha != 1.0)
				{
					currentSurface.AdjustAlpha((byte)(node.Alpha * 255 + 0.5));
				}

				PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;

				if(softMaskSurface != null)
				{
					// The soft mask uses the same layer and DstOut steps as the drawing methods,
					// here on the parent canvas.
					int count = oldCanvas.SaveLayer();
					oldCanvas.SetMatrix(SKMatrix.CreateIdentity());
					oldCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
				}

				using(SKPaint paint = new SKPaint())
				{
					paint.BlendMode = ConvertBlendMode(node);

					oldCanvas.SetMatrix(SKMatrix.CreateIdentity());
					// The group surface is drawn back at its own bounds corner in device pixels
					// with the identity matrix, the inverse of the shift made in
					// BeginTransparencyGroup.
					oldCanvas.DrawSurface(this.skSurface, new SKPoint(bbox.X1, bbox.Y1), paint);
				}

				if(softMaskSurface != null)
				{
					using(SKPaint paint = new SKPaint())
					{
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap image = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							image.SetPixels(softMaskSurface.Pin());
							oldCanvas.SetMatrix(SKMatrix.CreateIdentity());
							oldCanvas.DrawBitmap(image, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
							oldCanvas.Restore();
							softMaskSurface.Unpin();
						}
					}
				}

				// The group's Skia surface is disposed only after it has been drawn onto the
				// parent, and the buffer is unpinned after that.
				this.skSurface.Dispose();
				currentSurface.Unpin();
			}

            // The rendering surface, canvas, Skia surface and matrix are all set back, so the
            // caller continues on the parent target.
            currentSurface = this.surfaceStack.Pop();
			this.currentCanvas = oldCanvas;
			this.skSurface = oldSkSurface;

            this.currentMatrix = matrixStack.Pop();
        }

        #endregion

        #endregion

        private void RenderGraphicPattern(PdfRenderNode node, GraphicPattern pattern, double opacity)
		{
			// Tiles are stamped only inside the device clip; an empty clip draws nothing.
			SKRectI skClipRect = this.currentCanvas.DeviceClipBounds;

			if(skClipRect.Width == 0 || skClipRect.Height == 0)
				return;

			BoundingBox clip = new BoundingBox(skClipRect.Left, skClipRect.Top, skClipRect.Right, skClipRect.Bottom);

			PdfRenderingSurface bitmap = pattern.Tile;

			// The pattern is placed with the page matrix, not currentMatrix, so its placement does
			// not depend on the transform that was current when it was used.
			PdfMatrix ctm = new PdfMatrix(pageMatrix);
			ctm.Multiply(pattern.Matrix);

			// The fast path needs a tile whose box starts at the origin and equals one step, under
			// a matrix that only scales or turns by a multiple of 90 degrees; then tiles butt
			// together and can be stepped by whole device pixels.
			bool isTileTransformationQuadrateRectPreserved = ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && (ctm.IsScaled() || ctm.Is90Rotated()));

			double[] realBbox = ctm.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double width = realBbox[2] - realBbox[0];
			double height = realBbox[3] - realBbox[1];

			// The integer tile size is at least 1 pixel, because the fast path divides by it.
			int intWidth = (int)width;
			int intHeight = (int)height;

			if(intWidth == 0)
			{
				intWidth = 1;
			}

			if(intHeight == 0)
			{
				intHeight = 1;
			}

			// The inverse matrix takes the device clip back into pattern space, where tile
			// positions are multiples of XStep and YStep.
			PdfMatrix invctm = new PdfMatrix(ctm);
            invctm.Invert();
			
			double[] invRealBbox = invctm.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			// Lists every tile that can touch the clip: with a clip x range of 0 to 25 in pattern
			// space, a box of 0 to 10 and a step of 10, xstart = floor(-10 / 10) = -1 and xend =
			// ceil(25 / 10) = 3.
			int xstart = (int)Math.Floor((invRealBbox[0] - pattern.Bbox[2]) / pattern.XStep);
			int xend = (int)Math.Ceiling((invRealBbox[2] - pattern.Bbox[0]) / pattern.XStep);
			int ystart = (int)Math.Floor((invRealBbox[1] - pattern.Bbox[3]) / pattern.YStep);
			int yend = (int)Math.Ceiling((invRealBbox[3] - pattern.Bbox[1]) / pattern.YStep);

			if(isTileTransformationQuadrateRectPreserved)
			{
				// The fast path works out the range again in device pixels from the rounded tile
				// origin and widens xstart to xend and ystart to yend if that gives more tiles.
				int ctmTX = (int)(ctm.TX + 0.5);
				int ctmTY = (int)(ctm.TY + 0.5);

				// C# integer division cuts toward zero, so the decrement turns it into a floor for
				// points left of the origin: (3 - 7) / 10 gives 0, and the decrement makes it -1.
				int xtemp = (clip.X1 - ctmTX) / intWidth;
				if(clip.X1 < ctmTX)
					xtemp--;

				if(xtemp < xstart)
					xstart = xtemp;

				xtemp = (clip.X2 - ctmTX) / intWidth;
				if(clip.X2 <= ctmTX)
					xtemp--;

				if(xtemp > xend)
					xend = xtemp;


				int ytemp = (clip.Y1 - ctmTY) / intHeight;
				if(clip.Y1 < ctmTY)
					ytemp--;

				if(ytemp < ystart)
					ystart = ytemp;

				ytemp = (clip.Y2 - ctmTY) / intHeight;
				if(clip.Y2 <= ctmTY)
					ytemp--;

				if(ytemp > yend)
					yend = ytemp;
			}

			// The offset from the tile origin to its device box's lower corner, added to each tile
			// position in the general path.
			double xRectL = realBbox[0] - ctm.TX;
			double yRectL = realBbox[1] - ctm.TY;

			// Tiles are gathered on an offscreen surface the size of the clip and then drawn onto
			// the canvas in a single blended draw.
			PdfRenderingSurface surface = CreateCompatibleSurface(0, 0, clip.Width, clip.Height, false);

			SKImageInfo info = new SKImageInfo(surface.Width, surface.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			SKSurface osurface = SKSurface.Create(info, surface.Pin(), surface.Width * 4);
			SKCanvas canvas = osurface.Canvas;

			// A non-zero ArgbFill recolours the tile's opaque pixels with that colour before the
			// tile is stamped.
			if(pattern.ArgbFill != 0)
			{
				bitmap.SetColorForOpaquePixelsInNativeFormat(pattern.ArgbFill);
			}

			// If the first tile would start right of the clip's left edge, one more column is
			// added in front so the left edge is covered; the rows get the same treatment below.
			int xSource = (int)(ctm.TX + xstart * width - clip.X1 + 0.5);
			if(xSource > 0)
				xstart--;

			int ySource = (int)(ctm.TY + ystart * height - clip.Y1 + 0.5);
			if(ySource > 0)
				ystart--;

			int srcLeft, srcTop, destLeft, destTop, drawWidth, drawHeight;

			// The Skia bitmap reads the tile's pinned pixels in place; it is disposed and the tile
			// unpinned only after all stamping is done.
			SKBitmap skBitmap = new SKBitmap(new SKImageInfo(bitmap.Width, bitmap.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul));
			skBitmap.SetPixels(bitmap.Pin());

			if(isTileTransformationQuadrateRectPreserved)
			{
				for(int i = xstart; i <= xend; i++)
				{
					// Tile i starts at the page origin plus i tile widths, rounded to a pixel and
					// made relative to the clip; a tile wholly left of or right of the clip is
					// skipped.
					xSource = (int)(ctm.TX + i * width - clip.X1 + 0.5);
					if(xSource + bitmap.Bounds.Width < 0 || xSource >= clip.Width)
						continue;

					// A tile that starts left of the clip has its left part cut off: xSource = -12
					// copies from source column 12 to destination column 0, with 12 fewer columns.
					if(xSource < 0)
					{
						srcLeft = -xSource;
						destLeft = 0;
						drawWidth = bitmap.Bounds.Width + xSource;
					}
					else
					{
						srcLeft = 0;
						destLeft = xSource;
						drawWidth = bitmap.Bounds.Width;
					}

					// The right side is cut so no column passes the clip width.
					if(destLeft + drawWidth > clip.Width)
						drawWidth = clip.Width - destLeft;

					for(int j = ystart; j <= yend; j++)
					{
						ySource = (int)(ctm.TY + j * height - clip.Y1 + 0.5);
						if(ySource + bitmap.Bounds.Height < 0 || ySource >= clip.Height)
							continue;

						if(ySource < 0)
						{
							srcTop = -ySource;
							destTop = 0;
							drawHeight = bitmap.Bounds.Height - srcTop;
						}
						else
						{
							srcTop = 0;
							destTop = ySource;
							drawHeight = bitmap.Bounds.Height;
						}

						canvas.DrawBitmap(skBitmap, new SKRect(srcLeft, srcTop, srcLeft + drawWidth, bitmap.Height), new SKRect(destLeft, destTop, destLeft + drawWidth, destTop + drawHeight));
					}
				}
			}
			else
			{
				// The general path places every tile by running its step position through the full
				// matrix, so it also works for rotated or skewed patterns, with the same cutting
				// rules as the fast path.
				for(int i = xstart; i <= xend; i++)
				{
					for(int j = ystart; j <= yend; j++)
					{
						double xpos = i * pattern.XStep, ypos = j * pattern.YStep;
						ctm.TransformPoint(ref xpos, ref ypos);

						// The tile's device box corner is the transformed step position plus the
						// xRectL offset, rounded and made relative to the clip.
						xSource = (int)(xpos + xRectL + 0.5) - clip.X1;
						if(xSource + bitmap.Width < 0 || xSource >= clip.Width)
							continue;

						ySource = (int)(ypos + yRectL + 0.5) - clip.Y1;
						if(ySource + bitmap.Height < 0 || ySource >= clip.Height)
							continue;

						if(xSource < 0)
						{
							srcLeft = -xSource;
							destLeft = 0;
							drawWidth = bitmap.Width + xSource;
						}
						else
						{
							srcLeft = 0;
							destLeft = xSource;
							drawWidth = bitmap.Width;
						}

						if(destLeft + drawWidth > clip.Width)
							drawWidth = clip.Width - destLeft;

						if(ySource < 0)
						{
							srcTop = -ySource;
							destTop = 0;
							drawHeight = bitmap.Height - srcTop;
						}
						else
						{
							srcTop = 0;
							destTop = ySource;
							drawHeight = bitmap.Height;
						}

						canvas.DrawBitmap(skBitmap, new SKRect(srcLeft, srcTop, srcLeft + drawWidth, bitmap.Height), new SKRect(destLeft, destTop, destLeft + drawWidth, destTop + drawHeight));
					}
				}
			}


			// The gathered tiles are composited with the same soft-mask layer and DstOut steps as
			// the drawing methods.
			PdfGray8RenderingSurface softMaskSurface = (node.SoftMask != null && node.SoftMask.SoftMaskSurface != null) ? node.SoftMask.SoftMaskSurface[threadId] as PdfGray8RenderingSurface : null;
			if(softMaskSurface != null)
			{
				int count = this.currentCanvas.SaveLayer();
				this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
				this.currentCanvas.ClipRect(new SKRect(softMaskSurface.Bounds.X1, softMaskSurface.Bounds.Y1, softMaskSurface.Bounds.X2, softMaskSurface.Bounds.Y2));
			}


			using(SKPaint paint = new SKPaint())
			{
				paint.BlendMode = ConvertBlendMode(node);

				// The offscreen surface is in device pixels, so it is drawn with the identity
				// matrix at the clip's corner.
				this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
				this.currentCanvas.DrawSurface(osurface, new SKPoint(clip.X1, clip.Y1), paint);
			}

			if(softMaskSurface != null)
			{
				using(SKPaint paint = new SKPaint())
				{
					paint.BlendMode = SKBlendMode.DstOut;
					using(SKBitmap image2 = new SKBitmap(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Alpha8, SKAlphaType.Premul))
					{
						image2.SetPixels(softMaskSurface.Pin());
						this.currentCanvas.SetMatrix(SKMatrix.CreateIdentity());
						this.currentCanvas.DrawBitmap(image2, (float)softMaskSurface.Bounds.X1, (float)softMaskSurface.Bounds.Y1, paint);
						this.currentCanvas.Restore();
						softMaskSurface.Unpin();
					}
				}
			}


			// Cleanup comes after every draw that reads these pixels: the tile bitmap, the tile
			// pin, the offscreen pin, then the offscreen Skia surface.
			skBitmap.Dispose();

			bitmap.Unpin();
			surface.Unpin();
			osurface.Dispose();

			return;
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Feature names and values returned through Capabilities; filled in the constructor.
		/// </summary>
		Dictionary<string, string> capabilities;

		/// <summary>
		/// Slot index for per-thread soft-mask data and colour conversion; 0 until SetThreadID is
		/// called.
		/// </summary>
		int threadId = 0;
		private bool clipAntialias = false;

		/// <summary>
		/// Device matrix of the current drawing target; the Begin methods replace it with tile-,
		/// mask- or group-relative matrices and the End methods restore it from matrixStack.
		/// </summary>
		private PdfMatrix currentMatrix;
        /// <summary>
        /// Page-level device matrix set once in Init; RenderGraphicPattern places tiles with it.
        /// </summary>
        private PdfMatrix pageMatrix;
        private PdfRenderingSurface currentSurface;
		/// <summary>
		/// matrixStack, surfaceStack, canvasStack and skSurfaceStack move together: each Begin
		/// method pushes one entry onto every stack and its End pops one from every stack, so their
		/// depths stay equal.
		/// </summary>
		private Stack<PdfMatrix> matrixStack;
		private Stack<PdfRenderingSurface> surfaceStack;
		private Stack<SKCanvas> canvasStack;

		private Stack<SKSurface> skSurfaceStack;

		/// <summary>
		/// The Skia surface over the current target's pinned memory; null only while a soft mask
		/// whose area missed the clip is being drawn.
		/// </summary>
		private SKSurface skSurface;
		private SKCanvas currentCanvas;

		/// <summary>
		/// Scratch colour bytes shared by all drawing methods; indices 0 to 2 hold RGB and index 3
		/// holds the alpha byte.
		/// </summary>
		private byte[] colorBuffer;
		/// <summary>
		/// Set from Init; when true, rectangles take their anti-aliasing from flag bit 1 in
		/// FillPath and ClipPath.
		/// </summary>
		private bool snapToGrid;

		private int rotation;
		private double scaleX;
		private double scaleY;
		private PdfStandardRectangle pageBox;
		private BoundingBox pageImageBounds;
		#endregion

	}
}
