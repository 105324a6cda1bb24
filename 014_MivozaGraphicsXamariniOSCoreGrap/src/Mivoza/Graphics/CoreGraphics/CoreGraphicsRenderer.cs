/*
 * Draws PDF display items (paths, shadings, images, image masks, tiling patterns, soft masks and
 * transparency groups) into a pixel surface through a CoreGraphics bitmap context. Init pins the
 * target surface, wraps it in a context, clips it and builds pageMatrix, which maps page space to
 * surface pixels. Each drawing call combines pageMatrix with the node CTM and concatenates the
 * result onto the context. A clip marked by flag bit 1 is held back and applied by the next
 * drawing or clipping call. Pattern tiles, soft masks and groups push the surface, context and
 * pageMatrix onto three stacks, draw offscreen, and pop them in the matching End call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CoreGraphics;
using Mivoza.Graphics.Xamarin.iOS.CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.CoreGraphics
{
	/// <summary>
	/// Implements graphic renderer using CoreGraphic.
	/// </summary>
	public class CoreGraphicsRenderer : IGraphicRenderer
	{
		/// <summary>
		/// Set by SetThreadID; passed to every colour conversion and shading call, and used as the
		/// slot index into the soft mask's per-thread surface and bounds arrays.
		/// </summary>
		private int currentThreadId;
		private BoundingBox surfaceclippingRectangle;
		/// <summary>
		/// The target surface given to Init. Offscreen surfaces for soft masks and groups are
		/// created compatible with it. Release reads it and PostProcessRenderingSurface sets it to
		/// null, so Release must run first.
		/// </summary>
		private PdfRenderingSurface finalsession;
		/// <summary>
		/// Scratch buffer for converting a node colour to RGB. The code here reads bytes 0 to 2 for
		/// the colour and overwrites byte 3 with the node alpha.
		/// </summary>
		private byte[] colorBytes;
		/// <summary>
		/// The three stacks move in step: each Begin call pushes one entry onto each, and the
		/// matching End call pops one from each, restoring the outer drawing target.
		/// </summary>
		private Stack<CGBitmapContext> contextStack;
		private Stack<PdfRenderingSurface> surfaceStack;
		/// <summary>
		/// Holds saved pageMatrix values, not contextMatrix values.
		/// </summary>
		private Stack<PdfMatrix> contextMatrixStack;
		/// <summary>
		/// Clip path gathered by withheld ClipPath calls. Every drawing call applies it to the
		/// context first, then disposes it and resets it to null.
		/// </summary>
		private CGPath pushClip;
		/// <summary>
		/// Matrix of the most recent withheld clip. The whole gathered path is applied with this
		/// one matrix.
		/// </summary>
		private PdfMatrix pushClipMatrix;
		/// <summary>
		/// Surface that graphics currently draws into. It is the final surface after Init and an
		/// offscreen surface between Begin and End calls.
		/// </summary>
		private PdfRenderingSurface rendersession;
		private CGBitmapContext graphics;
		private bool snaptogrid;
		/// <summary>
		/// True once a withheld clip has started pushClip. RestoreGraphicsState clears it, so the
		/// next withheld clip starts a new path.
		/// </summary>
		private bool hasPushClip;
		/// <summary>
		/// Maps page space to pixels of the current surface. Begin calls replace it with an offset
		/// or tile-specific matrix, and End calls pop the saved one back.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Copy of pageMatrix taken at the end of Init. Begin and End calls never change it, so
		/// RenderPattern always places tiles with the final surface's mapping.
		/// </summary>
		private PdfMatrix contextMatrix;
		private int rotation;
		private double sx;
		private double sy;
		private PdfStandardRectangle pageBox;
		private BoundingBox pageImageBounds;
		private Dictionary<string, string> renderingCapabilities;

		public CoreGraphicsRenderer()
		{
			renderingCapabilities = new Dictionary<string, string>();
			// Registers two capability entries. Their keys and values come from the string table.
			renderingCapabilities[StringTable.GetString(1)] = StringTable.GetString(26);
			renderingCapabilities[StringTable.GetString(35)] = StringTable.GetString(26);
			contextStack = new Stack<CGBitmapContext>();
			surfaceStack = new Stack<PdfRenderingSurface>();
			contextMatrixStack = new Stack<PdfMatrix>();
			hasPushClip = false;
		}

		/// <summary>
		/// Gets the capabilities of this graphics renderer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<string, string> Capabilities
		{
			get
			{
				return renderingCapabilities;
			}
		}

		/// <summary>
		/// Gets rendering matrix.
		/// </summary>
		/// <param name="llx">Media box bottom left corner x coordinate.</param>
		/// <param name="lly">Media box bottom left corner y coordinate.</param>
		/// <param name="urx">Media box top right corner x coordinate.</param>
		/// <param name="ury">Media box top right corner y coordinate.</param>
		/// <param name="rotation">Page rotation in degree.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
		{
			// Both scale factors are fixed at 1. Init applies the caller's sx and sy after this
			// matrix is built.
			double scale_x = 1;
			double scale_y = 1;
			var matrix = new PdfMatrix();

			// Each case flips y and offsets by the page box corner that matches the rotation. Any
			// rotation outside the eight listed values reaches default and returns the identity
			// matrix.
			switch (rotation)
			{
				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(scale_x, -scale_y);
					break;

				case 90:
				case -270:
					matrix.Rotate(90);
					matrix.Scale(scale_x, -scale_y);
					matrix.Translate(-llx, -lly);
					break;

				case 180:
				case -180:
					matrix.Scale(-scale_x, scale_y);
					matrix.Translate(-urx, -lly);
					break;

				case 270:
				case -90:
					matrix.Rotate(-90);
					matrix.Scale(scale_x, -scale_y);
					matrix.Translate(-urx, -ury);
					break;

				default:
					break;
			}
			return matrix;
		}

		/// <summary>
		/// Created graphic render context from rendering surface.
		/// </summary>
		/// <param name="renderingSurface">Rendering surface to create context from.</param>
		private CGBitmapContext CreateContext(PdfRenderingSurface renderingSurface)
		{
			// Returns null when the surface has zero width or height, because no bitmap context
			// can be made for an empty area.
			BoundingBox renderingSurfaceBounds = renderingSurface.Bounds;
			CGBitmapContext context = null;

			if (renderingSurfaceBounds.Width > 0 && renderingSurfaceBounds.Height > 0)
			{
				// The context writes straight into the pinned surface memory: 8 bits per channel,
				// 4 bytes per pixel, premultiplied RGBA. For example, a surface 100 wide gets a
				// row stride of 400 bytes.
				context = new CGBitmapContext(renderingSurface.Pin(), renderingSurfaceBounds.Width, renderingSurfaceBounds.Height, 8, renderingSurfaceBounds.Width * 4, CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.PremultipliedLast);
			}

			return context;
		}

		/// <summary>
		/// Preferred renderering method for Create Preferred Surface
		/// </summary>
		public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
		{
			// Allocates one int per pixel. For example, 200 by 100 gives 20000 ints, which the
			// overload below wraps as an ARGB surface at origin x, y.
			var surface = new int[width * height];
			return CreatePreferredSurface(surface, x, y, width, height);
		}

		public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
		}

		/// <summary>
		/// Initializes graphic renderer before graphic instructions playback.
		/// </summary>
		/// <param name="renderingSurface">Rendering surface that will be used to playback graphic instructions.</param>
		/// <param name="renderingMatrix">Rendering matrix.</param>
		/// <param name="pageImageBounds">Bounds of rendered image.</param>
		/// <param name="initialClipRectangle">Initial clip rectangle.</param>
		/// <param name="pageBox">Renderered page box.</param>
		/// <param name="rotation">Page rendering rotation.</param>
		/// <param name="sx">X scale factor.</param>
		/// <param name="sy">Y scale factor.</param>
		/// <param name="snapRectanglesToGrid">Determines whether to snap rectangle sides to device grid.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
		{
			this.finalsession = renderingSurface;
			this.surfaceclippingRectangle = new BoundingBox(renderingSurface.Bounds);
			this.pageImageBounds = new BoundingBox(pageImageBounds);
			this.pageBox = pageBox;
			this.rotation = rotation;
			this.sx = sx;
			this.sy = sy;
			// 256 * 256 bytes of scratch space for colour conversion.
			this.colorBytes = new byte[256 * 256];
			this.snaptogrid = snapRectanglesToGrid;
			this.rendersession = renderingSurface;
			// graphics and rendersession both start on the final surface, so drawing goes straight
			// to it until a Begin call redirects it.
			this.graphics = CreateContext(renderingSurface);

			// Without an initial clip rectangle, the whole surface becomes the clip.
			if (initialClipRectangle != null)
			{
				graphics.ClipToRect(new CGRect(initialClipRectangle.X1, initialClipRectangle.Y1, initialClipRectangle.Width, (float)initialClipRectangle.Height));
			}
			else
			{
				graphics.ClipToRect(new CGRect(0, 0, renderingSurface.Width, renderingSurface.Height));
			}

			// Starts from the rotation-aware page matrix and combines it with the sx, sy scale, so
			// page units become device pixels.
			pageMatrix = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			pageMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);
			// Moves the origin from the page image to this surface. For example, with surface X1 =
			// 100 and image X1 = 0, TX drops by 100, so a point at device x = 150 lands in surface
			// column 50.
			pageMatrix.TX -= renderingSurface.Bounds.X1 - pageImageBounds.X1;
			pageMatrix.TY -= renderingSurface.Bounds.Y1 - pageImageBounds.Y1;
			contextMatrix = new PdfMatrix(pageMatrix);
		}

		/// <summary>
		/// Releases resources used by graphic renderer.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Release()
		{
			// The context is disposed before the memory it writes into is unpinned.
			graphics.Dispose();
			finalsession.Unpin();
			finalsession.FlipVertical();
		}

		/// <summary>
		/// Post process rendering surface.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PostProcessRenderingSurface()
		{
			finalsession.ConvertFromRgba();
			finalsession = null;
		}

		/// <summary>
		/// Creates a copy of graphic renderer.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IGraphicRenderer Clone()
		{
			// Returns a fresh renderer and copies no state, so Init must be called on the clone
			// before it draws.
			return new CoreGraphicsRenderer();
		}

		/// <summary>
		/// Sets current thread ID.
		/// </summary>
		/// <param name="threadID">Current thread ID.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetThreadID(int threadID)
		{
			this.currentThreadId = threadID;
		}

		/// <summary>
		/// Saves current graphics state.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SaveGraphicsState(PdfRenderNode node)
		{
			graphics.SaveState();
		}

		/// <summary>
		/// Restores last graphic state.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RestoreGraphicsState(PdfRenderNode node)
		{
			graphics.RestoreState();
			// Resets the gathering of withheld clips. A later withheld ClipPath then copies its
			// path into a new pushClip instead of appending to one gathered before the restore.
			hasPushClip = false;
		}

		/// <summary>
		/// Sets blend mode.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetBlendMode(PdfRenderNode node)
		{
			graphics.SetBlendMode(node.BlendMode.ToCGBlendMode());
		}

		/// <summary>
		/// Stroke graphic path.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void StrokePath(PdfRenderNode node)
		{
			// CoreGraphics reads the line width in user space when StrokePath runs. Because the
			// transform is concatenated before that, the width is scaled by the page and node
			// matrix together.
			var width = node.StrokeCtx.LineWidth;

			using (var path = (node.DisplayItem as GraphicPath).BuildCGPath())
			{
				node.ColorSpace.ConvertToRgb(node.Color, 0, colorBytes, 0, currentThreadId);
				// Alpha is truncated to a byte. For example, 0.5 gives 127.
				colorBytes[3] = (byte)(node.Alpha * 255);

				graphics.SetStrokeColorSpace(CGColorSpace.CreateDeviceRGB());
				// The bytes are divided by 255 to get the 0 to 1 range that CoreGraphics colour
				// components use.
				graphics.SetStrokeColor(colorBytes[0] / 255f, colorBytes[1] / 255f, colorBytes[2] / 255f, colorBytes[3] / 255f);

				graphics.SetLineWidth((float)width);
				graphics.SetLineCap(node.StrokeCtx.LineCap);
				graphics.SetLineJoin(node.StrokeCtx.LineJoin);
				graphics.SetMiterLimit((float)node.StrokeCtx.MiterLimit);
				graphics.SetAllowsAntialiasing(true);

				var pageData = new PdfMatrix(pageMatrix);
				pageData.Multiply(node.CTM);

				// The pending clip is applied under its own matrix, and then the inverse undoes
				// that matrix. The clip stays in the context, but the CTM returns to where it was.
				if (pushClip != null)
				{
					var ctm = pushClipMatrix.ToCGAffineTransform();
					graphics.ConcatCTM(ctm);
					graphics.AddPath(pushClip);
					graphics.Clip();
					ctm = ctm.Invert();
					graphics.ConcatCTM(ctm);
					pushClip.Dispose();
					pushClip = null;
					pushClipMatrix = null;
				}

				var transform = pageData.ToCGAffineTransform();
				// The save and restore pair keeps this node's transform from building up on the
				// context. The pending clip applied above sits outside that pair, so it lasts
				// until the caller restores state.
				graphics.SaveState();
				graphics.ConcatCTM(transform);

				graphics.AddPath(path);
				graphics.StrokePath();

				graphics.RestoreState();
			}
		}

		/// <summary>
		/// Creates stroked path and clips it.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ClipStrokePath(PdfRenderNode node)
		{
			// Uses no SaveState. The concatenated transform is undone later with its inverse, so
			// the resulting clip stays in the graphics state.
			using (var path = (node.DisplayItem as GraphicPath).BuildCGPath())
			{
				graphics.SetLineWidth((float)node.StrokeCtx.LineWidth);
				graphics.SetLineCap(node.StrokeCtx.LineCap);
				graphics.SetLineJoin(node.StrokeCtx.LineJoin);
				graphics.SetMiterLimit((float)node.StrokeCtx.MiterLimit);
				graphics.SetAllowsAntialiasing(true);

				var dataConverted = new PdfMatrix(pageMatrix);
				dataConverted.Multiply(node.CTM);

				var transform = dataConverted.ToCGAffineTransform();
				graphics.ConcatCTM(transform);
				graphics.AddPath(path);
				// Turns the path into the outline of its stroke, using the line settings set
				// above, so the clip covers the painted stroke area.
				graphics.ReplacePathWithStrokedPath();

				// When flag bit 2 is clear, the even-odd rule is used; when it is set, the nonzero
				// winding rule is used.
				if (!((node.Flags & 2u) == 2u))
				{
					graphics.EOClip();
				}
				else
				{
					graphics.Clip();
				}

				transform = transform.Invert();
				graphics.ConcatCTM(transform);
			}
		}

		/// <summary>
		/// Fills graphic path.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void FillPath(PdfRenderNode node)
		{
			node.ColorSpace.ConvertToRgb(node.Color, 0, colorBytes, 0, currentThreadId);
			colorBytes[3] = (byte)(node.Alpha * 255);

			using (var path = (node.DisplayItem as GraphicPath).BuildCGPath())
			{
				var isEvenFill = !((node.Flags & 2u) == 2u);
				var isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;

				graphics.SetFillColorSpace(CGColorSpace.CreateDeviceRGB());
				graphics.SetFillColor(colorBytes[0] / 255f, colorBytes[1] / 255f, colorBytes[2] / 255f, colorBytes[3] / 255f);

				var withholding = (node.Flags & 1u) == 1u;
				// Rectangles with grid snapping turned on are antialiased only when flag bit 1 is
				// set; every other path is antialiased. For example, a rectangle with snaptogrid
				// on and flags 0 gets hard pixel edges.
				graphics.SetAllowsAntialiasing(isRectangle && snaptogrid ? withholding : true);

				var dataConverted = new PdfMatrix(pageMatrix);
				dataConverted.Multiply(node.CTM);

				if (pushClip != null)
				{
					var ctm = pushClipMatrix.ToCGAffineTransform();
					graphics.ConcatCTM(ctm);
					graphics.AddPath(pushClip);
					graphics.Clip();
					ctm = ctm.Invert();
					graphics.ConcatCTM(ctm);
					pushClip.Dispose();
					pushClip = null;
					pushClipMatrix = null;
				}

				var transform = dataConverted.ToCGAffineTransform();
				graphics.SaveState();
				graphics.ConcatCTM(transform);

				graphics.AddPath(path);

				// Flag bit 2 picks the fill rule, as in ClipStrokePath.
				if (isEvenFill)
				{
					graphics.EOFillPath();
				}
				else
				{
					graphics.FillPath();
				}

				graphics.RestoreState();
			}
		}

		/// <summary>
		/// Clips path or pushs the path until PopClip is invoked.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ClipPath(PdfRenderNode node)
		{
			using (var path = (node.DisplayItem as GraphicPath).BuildCGPath())
			{
				var isEvenFill = !((node.Flags & 2u) == 2u);
				var isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;
				var withholding = (node.Flags & 1u) == 1u;

				graphics.SetAllowsAntialiasing(isRectangle && snaptogrid ? withholding : true);

				var dataConverted = new PdfMatrix(pageMatrix);
				dataConverted.Multiply(node.CTM);

				// A withheld clip is not applied yet. Its untransformed path is merged into
				// pushClip, and pushClipMatrix is replaced. For example, paths A under M1 and B
				// under M2 are both clipped under M2 when the next call applies them.
				if (withholding)
				{
					if (hasPushClip && pushClip != null)
					{
						pushClip.AddPath(path);
					}
					else
					{
						// The path is copied because the using block disposes the original when it
						// ends.
						pushClip = path.Copy();
						hasPushClip = true;
					}

					pushClipMatrix = dataConverted;
					return;
				}

				// The pending clip is applied first, so this clip intersects with it.
				if (pushClip != null)
				{
					var ctm = pushClipMatrix.ToCGAffineTransform();
					graphics.ConcatCTM(ctm);
					graphics.AddPath(pushClip);
					graphics.Clip();
					ctm = ctm.Invert();
					graphics.ConcatCTM(ctm);
					pushClip.Dispose();
					pushClip = null;
					pushClipMatrix = null;
				}

				var transform = dataConverted.ToCGAffineTransform();

				// No SaveState is used here, so the clip outlives this call. The inverse at the
				// end restores only the CTM.
				graphics.ConcatCTM(transform);
				graphics.AddPath(path);

				if (isEvenFill)
				{
					graphics.EOClip();
				}
				else
				{
					graphics.Clip();
				}

				transform = transform.Invert();
				graphics.ConcatCTM(transform);
			}
		}

		/// <summary>
		/// Fill graphic shading.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void FillShading(PdfRenderNode node)
		{
			var graphicShading = node.DisplayItem as GraphicShading;

			// A shading without a colour space draws nothing.
			if (graphicShading.ColorSpace == null)
			{
				return;
			}

			var dataConverted = new PdfMatrix(pageMatrix);
			dataConverted.Multiply(graphicShading.CTM);
			// The clip box is in device coordinates of the current context. It bounds the
			// offscreen shading surface.
			var clipRect = graphics.GetClipBoundingBox();
			var clipBounds = new BoundingBox(clipRect.Left, clipRect.Top, clipRect.Right, clipRect.Bottom);

			byte[] shadingBackgroundColor = null;

			if (graphicShading.UseBackground)
			{
				shadingBackgroundColor = new byte[3];
				graphicShading.ColorSpace.ConvertToRgb(graphicShading.Background, 0, shadingBackgroundColor, 0, currentThreadId);
			}

			// Only a well-formed Bbox (lower corner below and left of the upper one) narrows the
			// area, to its device-space box intersected with the clip. An empty intersection draws
			// nothing.
			if (graphicShading.Bbox[0] < graphicShading.Bbox[2] && graphicShading.Bbox[1] < graphicShading.Bbox[3])
			{
				var transformedBbox = dataConverted.TransformRectangle(graphicShading.Bbox[0], graphicShading.Bbox[1], graphicShading.Bbox[2], graphicShading.Bbox[3]);
				var bboxBounds = new BoundingBox(transformedBbox[0], transformedBbox[1], transformedBbox[2], transformedBbox[3]);

				clipBounds = BoundingBox.Intersect(clipBounds, bboxBounds);

				if (clipBounds.Width == 0 || clipBounds.Height == 0)
				{
					return;
				}
			}

			// Translates the clip box to the origin. For example, a clip from (50,20) to (250,120)
			// gives a 200 by 100 surface.
			var shadingRotationtranslationsurface = PdfMatrix.TranslatedMatrix(-clipBounds.X1, -clipBounds.Y1);
			var shadingCTMd = shadingRotationtranslationsurface.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);
			var surfaceBounds = new BoundingBox(shadingCTMd[0], shadingCTMd[1], shadingCTMd[2], shadingCTMd[3]);

			var renderingSurface = new PdfRgbaByteRenderingSurface(surfaceBounds.Width, surfaceBounds.Height);
			// Appends the shading-to-device matrix, so shading space maps directly onto surface
			// pixels.
			shadingRotationtranslationsurface.Multiply(dataConverted);

			if (shadingBackgroundColor != null)
			{
				// Fills every RGBA pixel with the opaque background colour before the shading is
				// drawn over it.
				for (var i = 0; i < renderingSurface.Bitmap.Length;)
				{
					renderingSurface.Bitmap[i] = shadingBackgroundColor[0];
					renderingSurface.Bitmap[i + 1] = shadingBackgroundColor[1];
					renderingSurface.Bitmap[i + 2] = shadingBackgroundColor[2];
					renderingSurface.Bitmap[i + 3] = 255;

					i += 4;
				}
			}

			// Reads the shading type, defaulting to 0. Types 1 to 5 render into the surface. Any
			// other type leaves the surface empty, or background-filled, but it is still drawn
			// below.
			var shadingType = (int)graphicShading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ShadingType, 0);

			switch (shadingType)
			{
				case 1:
					{
						// Alpha is rounded to a byte. For example, 0.5 gives 128.
						CoreGraphicsRenderingContext3D.RenderFunctionShading(graphicShading, renderingSurface, shadingRotationtranslationsurface, (int)(node.Alpha * 255 + 0.5), currentThreadId);
					}
					break;

				case 2:
					{
						CoreGraphicsRenderingContext3D.RenderAxialShading(graphicShading, renderingSurface, shadingRotationtranslationsurface, (int)(node.Alpha * 255 + 0.5), currentThreadId);
					}
					break;

				case 3:
					{
						CoreGraphicsRenderingContext3D.RenderRadialShading(graphicShading, renderingSurface, shadingRotationtranslationsurface, (int)(node.Alpha * 255 + 0.5), currentThreadId);
					}
					break;

				case 4:
					{
						CoreGraphicsRenderingContext3D.RenderFreeFormShading(graphicShading, renderingSurface, shadingRotationtranslationsurface, (int)(node.Alpha * 255 + 0.5), currentThreadId);
						break;
					}

				case 5:
					{
						CoreGraphicsRenderingContext3D.RenderLatticeFormShading(graphicShading, renderingSurface, shadingRotationtranslationsurface, (int)(node.Alpha * 255 + 0.5), currentThreadId);
						break;
					}

				case 6:
					break;

				case 7:
					break;
			}

			if (pushClip != null)
			{
				var ctm = pushClipMatrix.ToCGAffineTransform();
				graphics.ConcatCTM(ctm);
				graphics.AddPath(pushClip);
				graphics.Clip();
				ctm = ctm.Invert();
				graphics.ConcatCTM(ctm);
				pushClip.Dispose();
				pushClip = null;
				pushClipMatrix = null;
			}

			// The data provider reads the pinned RGBA bitmap, 4 bytes per pixel.
			var gptr = new CGDataProvider(renderingSurface.Pin(), renderingSurface.Width * renderingSurface.Height * 4);
			var colorSpace = CGColorSpace.CreateDeviceRGB();
			CGImageAlphaInfo shadingAlphaInfo = CGImageAlphaInfo.PremultipliedLast;

			using (var img = new CGImage(renderingSurface.Width, renderingSurface.Height, 8, 32, renderingSurface.Width * 4, colorSpace, shadingAlphaInfo, gptr, null, true, CGColorRenderingIntent.Default))
			{
				// Translating to (X1, Y2) and flipping y maps the rect 0..H onto device Y2 down to
				// Y1. Because CoreGraphics puts image row 0 at the top of the rect, surface row 0
				// lands at device Y1. The scale and translate are then undone in reverse order.
				graphics.TranslateCTM(clipBounds.X1, clipBounds.Y2);
				graphics.ScaleCTM(1, -1);
				graphics.DrawImage(new CGRect(0f, 0f, renderingSurface.Width, renderingSurface.Height), img);
				graphics.ScaleCTM(1, -1);
				graphics.TranslateCTM(-clipBounds.X1, -clipBounds.Y2);
			}

			renderingSurface.Unpin();
		}

		/// <summary>
		/// Renders an image.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RenderImage(PdfRenderNode node)
		{
			// The pending clip is applied even when the image turns out to be degenerate and is
			// skipped below.
			if (pushClip != null)
			{
				var ctm = pushClipMatrix.ToCGAffineTransform();
				graphics.ConcatCTM(ctm);
				graphics.AddPath(pushClip);
				graphics.Clip();
				ctm = ctm.Invert();
				graphics.ConcatCTM(ctm);
				pushClip.Dispose();
				pushClip = null;
				pushClipMatrix = null;
			}

			// An all-zero linear part collapses the image to a point, so nothing is drawn.
			if (node.CTM.M11 == 0 && node.CTM.M12 == 0 && node.CTM.M21 == 0 && node.CTM.M22 == 0)
			{
				return;
			}

			var data = new PdfMatrix(pageMatrix);
			data.Multiply(node.CTM);

			var graphicImage = node.DisplayItem as GraphicImage;
			var renderingSurface = graphicImage.Image as ImageRenderingSurface;
			var nativeImage = renderingSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;

			// The first strip is pinned so that the GC cannot move it while CoreGraphics reads
			// from the raw pointer. The handle is freed after the state is restored.
			var bufferHandle = System.Runtime.InteropServices.GCHandle.Alloc(nativeImage.Strips[0], System.Runtime.InteropServices.GCHandleType.Pinned);
			var ptr = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(nativeImage.Strips[0], 0);
			// Scales the image's pixel rect down to a unit square. For example, a 400 by 200 image
			// is drawn at 400 by 200 and shrunk to 1 by 1, which the node CTM then places on the
			// page.
			var transSurface = new PdfMatrix(1d / graphicImage.Image.Width, 0, 0, 1d / graphicImage.Image.Height, 0, 0);  // PDF image coordinate system is y bottom up!
			data.Multiply(transSurface);

			var transform = data.ToCGAffineTransform();
			graphics.SaveState();
			graphics.ConcatCTM(transform);

			// A strip that holds exactly 4 bytes per pixel is read as premultiplied RGBA.
			if (nativeImage.Strips[0].Length == renderingSurface.Width * renderingSurface.Height * 4)
			{
				var colorSpace = CGColorSpace.CreateDeviceRGB();
				int bytesPerPixel = 4;
				CGImageAlphaInfo imageAlphaInfo = CGImageAlphaInfo.PremultipliedLast;

				var gptr = new CGDataProvider(ptr, graphicImage.Image.Width * graphicImage.Image.Height * bytesPerPixel);

				using (var img = new CGImage(graphicImage.Image.Width, graphicImage.Image.Height, 8, bytesPerPixel * 8, graphicImage.Image.Width * bytesPerPixel, colorSpace, imageAlphaInfo, gptr, null, true, CGColorRenderingIntent.Default))
				{
					graphics.DrawImage(new CGRect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height), img);
				}
			}
			else if (renderingSurface.VisualImage.Palette == null)
			{
				var colorSpace = CGColorSpace.CreateDeviceRGB();
				int bytesPerPixel = 3;
				var imageAlphaInfo = CGImageAlphaInfo.None;

				int stride = graphicImage.Image.Width * bytesPerPixel;
				// Without a palette, the data is read as 3-byte RGB with rows padded to a multiple
				// of 4 bytes. For example, width 5 gives 15 bytes, padded to 16.
				stride = (stride + 3) / 4 * 4;

				// The product is computed in long to avoid int overflow. Only a strip large enough
				// for every padded row is drawn. Palette images and strips of any other size draw
				// nothing, but still restore the state and free the handle.
				if (stride > 0 && graphicImage.Image.Height > 0 && (long)graphicImage.Image.Height * stride <= nativeImage.Strips[0].Length)
				{
					var gptr = new CGDataProvider(ptr, graphicImage.Image.Height * stride);

					using (var img = new CGImage(graphicImage.Image.Width, graphicImage.Image.Height, 8, bytesPerPixel * 8, stride, colorSpace, imageAlphaInfo, gptr, null, true, CGColorRenderingIntent.Default))
					{
						graphics.DrawImage(new CGRect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height), img);
					}
				}
			}

			graphics.RestoreState();
			bufferHandle.Free();
		}

		/// <summary>
		/// Renders an image mask.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RenderImageMask(PdfRenderNode node)
		{
			if (pushClip != null)
			{
				var ctm = pushClipMatrix.ToCGAffineTransform();
				graphics.ConcatCTM(ctm);
				graphics.AddPath(pushClip);
				graphics.Clip();
				ctm = ctm.Invert();
				graphics.ConcatCTM(ctm);
				pushClip.Dispose();
				pushClip = null;
				pushClipMatrix = null;
			}

			if (node.CTM.M11 == 0 && node.CTM.M12 == 0 && node.CTM.M21 == 0 && node.CTM.M22 == 0)
			{
				return;
			}

			var matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(node.CTM);

			var imageMask = node.DisplayItem as GraphicImage;

			var renderingSurface = imageMask.Image as ImageRenderingSurface;
			var nativeImage = renderingSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;
			var bufferHandle = System.Runtime.InteropServices.GCHandle.Alloc(nativeImage.Strips[0], System.Runtime.InteropServices.GCHandleType.Pinned);
			var ptr = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(nativeImage.Strips[0], 0);
			// Scales to the unit square and flips y around it. For example, with height 100, y = 0
			// maps to 1 and y = 100 maps to 0.
			var transSurface = new PdfMatrix(1d / imageMask.Image.Width, 0, 0, -1d / imageMask.Image.Height, 0, 1);
			matrix.Multiply(transSurface);

			var transform = matrix.ToCGAffineTransform();
			graphics.SaveState();
			graphics.ConcatCTM(transform);

			var colorSpace = CGColorSpace.CreateDeviceRGB();
			int bytesPerPixel = 4;
			CGImageAlphaInfo imageAlphaInfo = CGImageAlphaInfo.PremultipliedLast;

			// A strip with one byte per pixel is read as gray with no alpha. Otherwise it is read
			// as premultiplied RGBA.
			if (nativeImage.Strips[0].Length == renderingSurface.Width * renderingSurface.Height)
			{
				colorSpace = CGColorSpace.CreateDeviceGray();
				bytesPerPixel = 1;
				imageAlphaInfo = CGImageAlphaInfo.None;
			}

			// Draws only when the dimensions are positive and the strip is long enough for the
			// chosen pixel size. The product uses long to avoid overflow.
			if (imageMask.Image.Width > 0 && imageMask.Image.Height > 0 && (long)imageMask.Image.Width * imageMask.Image.Height * bytesPerPixel <= nativeImage.Strips[0].Length)
			{
				var dataProvider = new CGDataProvider(ptr, imageMask.Image.Width * imageMask.Image.Height * bytesPerPixel);

				using (var img = new CGImage(imageMask.Image.Width, imageMask.Image.Height, 8, bytesPerPixel * 8, imageMask.Image.Width * bytesPerPixel, colorSpace, imageAlphaInfo, dataProvider, null, true, CGColorRenderingIntent.Default))
				{
					graphics.DrawImage(new CGRect(0, 0, 1, 1), img);
				}
			}

			graphics.RestoreState();
			bufferHandle.Free();
		}

		/// <summary>
		/// Creates pattern tile.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void BeginPatternTile(PdfRenderNode node)
		{
			var pattern = node.DisplayItem as GraphicPattern;
			var tileMatrix = new PdfMatrix(pattern.Matrix);
			tileMatrix.Multiply(pageMatrix);
			var bbox = pattern.Bbox;
			// The pattern Bbox, taken through the pattern matrix and pageMatrix, is moved to the
			// origin. For example, (30,40,130,90) becomes (0,0,100,50).
			var transformedRect = tileMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			transformedRect[2] = transformedRect[2] - transformedRect[0];
			transformedRect[0] = 0;
			transformedRect[3] = transformedRect[3] - transformedRect[1];
			transformedRect[1] = 0;

			bbox = pattern.Bbox;
			// The Bbox goes through each matrix in turn to get its device-space corners, which
			// TranslateMatricx maps onto the tile rect.
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = pageMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			var transSurface = TranslateMatricx(bbox, transformedRect);
			transSurface.Multiply(pageMatrix);

			// Rounds to the nearest pixel. For example, 100.4 gives 100 and 100.5 gives 101.
			int width = (int)(((transformedRect[2] - transformedRect[0]) + 0.5));
			int height = (int)(((transformedRect[3] - transformedRect[1]) + 0.5));

			// Saves the current target. EndPatternTile pops these three stacks to return to it.
			surfaceStack.Push(this.rendersession);
			contextStack.Push(graphics);
			contextMatrixStack.Push(pageMatrix);

			this.rendersession = new PdfRgbaByteRenderingSurface(width, height);
			graphics = CreateContext(this.rendersession);
			graphics.ClipToRect(new CGRect(0, 0, width, height));
			// Later drawing calls now go through the tile matrix into the tile surface.
			pageMatrix = transSurface;
		}

		/// <summary>
		/// Builds a scale-and-translate matrix with no rotation that maps the bounds rect onto
		/// transformedRect, axis by axis, using indices 0 and 2 for x and 1 and 3 for y. For
		/// example, bounds (10,20,110,70) onto (0,0,100,50) gives M11 = M22 = 1, TX = -10 and TY =
		/// -20.
		/// </summary>
		private PdfMatrix TranslateMatricx(double[] bounds, double[] transformedRect)
		{
			int tilingType = 0;
			int maxIndex = 1;
			int minIndex = 3;
			int minPoint = 2;
			var transf = new PdfMatrix();
			double denominator = bounds[tilingType] - bounds[minPoint];

			// A width or height below 0.001 would make the division blow up, so the scale falls
			// back to 1.
			if (Math.Abs(denominator) >= 0.001f)
			{
				transf.M11 = (transformedRect[tilingType] - transformedRect[minPoint]) / denominator;
			}
			else
			{
				transf.M11 = 1;
			}

			denominator = bounds[maxIndex] - bounds[minIndex];

			if (Math.Abs(denominator) >= 0.001f)
			{
				transf.M22 = (transformedRect[maxIndex] - transformedRect[minIndex]) / denominator;
			}
			else
			{
				transf.M22 = 1;
			}

			transf.TX = transformedRect[tilingType] - bounds[tilingType] * transf.M11;
			transf.TY = transformedRect[maxIndex] - bounds[maxIndex] * transf.M22;
			transf.M12 = 0;
			transf.M21 = 0;

			return transf;
		}

		/// <summary>
		/// Ends pattern tile.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		/// <param name="renderingCache">Rendering cache.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			var pattern = node.DisplayItem as GraphicPattern;
			// The finished tile is stored on the pattern and in the cache keyed by that pattern,
			// where RenderPattern reads it from pattern.Tile.
			pattern.Tile = rendersession;

			renderingCache[pattern] = rendersession;
			// The tile context is disposed before unpinning. The three pops restore what
			// BeginPatternTile pushed.
			graphics.Dispose();
			rendersession.Unpin();
			rendersession = surfaceStack.Pop();
			pageMatrix = contextMatrixStack.Pop();
			graphics = contextStack.Pop();
		}

		/// <summary>
		/// Renders tiling pattern.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		/// <param name="renderingCache">Rendering cache.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			if (pushClip != null)
			{
				var ctm = pushClipMatrix.ToCGAffineTransform();
				graphics.ConcatCTM(ctm);
				graphics.AddPath(pushClip);
				graphics.Clip();
				ctm = ctm.Invert();
				graphics.ConcatCTM(ctm);
				pushClip.Dispose();
				pushClip = null;
				pushClipMatrix = null;
			}

			// The display item is an object array, and index 1 holds the pattern. A pattern with
			// no tile draws nothing.
			var displayItem = node.DisplayItem as object[];
			var pattern = displayItem[1] as GraphicPattern;

			if (pattern == null || pattern.Tile == null)
			{
				return;
			}

			var renderingSurface = pattern.Tile as PdfRgbaByteRenderingSurface;

			var rect1 = graphics.GetClipBoundingBox();
			var clipBounds = new BoundingBox(rect1.Left, rect1.Top, rect1.Right, rect1.Bottom);

			// An empty clip box means no tile could show.
			if (clipBounds.Width <= 0 || clipBounds.Height <= 0)
			{
				return;
			}

			var matrix = new PdfMatrix(contextMatrix);
			matrix.Multiply(pattern.Matrix);

			// The fast path needs a Bbox that starts at the origin and is exactly one step in
			// size, under a matrix that only scales or rotates by 90 degrees. Tile indices can
			// then be computed in whole pixels.
			bool fastTranslation = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
			var matrixBounds = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double width = matrixBounds[2] - matrixBounds[0];
			double height = matrixBounds[3] - matrixBounds[1];

			int bitmapWidth = renderingSurface.Width;
			int bitmapHeight = renderingSurface.Height;

			// A zero size is raised to 1 so that the integer divisions below cannot divide by
			// zero.
			if (bitmapWidth == 0)
			{
				bitmapWidth = 1;
			}

			if (bitmapHeight == 0)
			{
				bitmapHeight = 1;
			}

			var patternmatrix = new PdfMatrix(matrix);
			patternmatrix.Invert();
			// The inverse takes the clip box into pattern space to find which tiles overlap it.
			var transformedClip = patternmatrix.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);

			// The index range covers every tile that touches the clip. For example, with XStep 10,
			// Bbox x from 0 to 10 and clip x from 25 to 55: startX = ceil(15/10) = 2 and endX =
			// floor(55/10) = 5.
			int startX = (int)Math.Ceiling((transformedClip[0] - pattern.Bbox[2]) / pattern.XStep);
			int endX = (int)Math.Floor((transformedClip[2] - pattern.Bbox[0]) / pattern.XStep);
			int startY = (int)Math.Ceiling((transformedClip[1] - pattern.Bbox[3]) / pattern.YStep);
			int endY = (int)Math.Floor((transformedClip[3] - pattern.Bbox[1]) / pattern.YStep);

			if (fastTranslation)
			{
				int tx = (int)Math.Round(matrix.TX);
				int ty = (int)Math.Round(matrix.TY);

				// Integer division truncates toward zero, so negative offsets step down by one.
				// For example, tx = 5, width 10 and clip X1 = -12: -17/10 = -1, and the decrement
				// makes it -2. That tile starts at -15.
				startX = (clipBounds.X1 - tx) / bitmapWidth;

				if (clipBounds.X1 < tx)
				{
					startX--;
				}

				endX = (clipBounds.X2 - tx) / bitmapWidth;

				if (clipBounds.X2 <= tx)
				{
					endX--;
				}

				startY = (clipBounds.Y1 - ty) / bitmapHeight;

				if (clipBounds.Y1 < ty)
				{
					startY--;
				}

				endY = (clipBounds.Y2 - ty) / bitmapHeight;

				if (clipBounds.Y2 <= ty)
				{
					endY--;
				}
			}

			// Origin of the first tile, rounded. If it starts past the clip edge, one more tile is
			// added before it.
			int x0 = (int)(matrix.TX + (startX * width) + 0.5);

			if (x0 > clipBounds.X1)
			{
				startX--;
				x0 = (int)(matrix.TX + (startX * width) + 0.5);
			}

			int y0 = (int)(matrix.TY + (startY * height) + 0.5);

			if (y0 > clipBounds.Y1)
			{
				startY--;
				y0 = (int)(matrix.TY + (startY * height) + 0.5);
			}

			// The area spans the tile count times the tile size. For example, startX 2 to endX 5
			// with 10-pixel tiles gives a width of 40.
			var tilingArea = new CGRect(x0, y0, (endX - startX + 1) * bitmapWidth, (endY - startY + 1) * bitmapHeight);

			if (tilingArea.Width > 0 && tilingArea.Height > 0)
			{
				var newSurface = new PdfRgbaByteRenderingSurface((int)tilingArea.Width, (int)tilingArea.Height);
				CoreGraphicsExtensions.Transform(newSurface, renderingSurface);

				// The filled surface is pinned for the data provider and unpinned once the image
				// has been drawn.
				var gptr = new CGDataProvider(newSurface.Pin(), newSurface.Width * newSurface.Height * 4);
				var colorSpace = CGColorSpace.CreateDeviceRGB();
				CGImageAlphaInfo imageAlphaInfo = CGImageAlphaInfo.PremultipliedLast;

				using (var img = new CGImage(newSurface.Width, newSurface.Height, 8, 32, newSurface.Width * 4, colorSpace, imageAlphaInfo, gptr, null, true, CGColorRenderingIntent.Default))
				{
					// Draws the tiled area at (x0, y0) and translates back. Unlike the shading
					// path, it uses no y flip.
					graphics.TranslateCTM(x0, y0);
					graphics.DrawImage(new CGRect(0f, 0f, newSurface.Width, newSurface.Height), img);
					graphics.TranslateCTM(-x0, -y0);
				}

				newSurface.Unpin();
			}
		}

		/// <summary>
		/// Begins render soft masked item.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		/// <param name="sx">X scale factor.</param>
		/// <param name="sy">Y scale factor.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
		{
			// Saves the outer target. EndSoftMask pops the context and surface first, then
			// pageMatrix.
			surfaceStack.Push(rendersession);
			contextStack.Push(graphics);
			contextMatrixStack.Push(pageMatrix);

			// The display item is an object array: index 0 holds the soft mask and index 1 holds
			// its bounds.
			var displayItem = node.DisplayItem as object[];
			var maskDescription = displayItem[0] as GraphicSoftMask;
			double[] bounds = displayItem[1] as double[];

			var minX = Math.Min(bounds[0], bounds[2]); // LLX
			var maxX = Math.Max(bounds[0], bounds[2]); // URX
			var minY = Math.Min(bounds[1], bounds[3]); // LLY
			var maxY = Math.Max(bounds[1], bounds[3]); // URY

			var ptl = new PdfPoint(minX, minY);
			var ptr = new PdfPoint(maxX, minY);
			var pbr = new PdfPoint(minX, maxY);
			var pbl = new PdfPoint(maxX, maxY);

			// The four corners of the normalized box go through the node CTM and then pageMatrix.
			// Their min and max then give an axis-aligned device box, even when the CTM rotates.
			ptl = node.CTM.TransformPoint(ptl);
			ptr = node.CTM.TransformPoint(ptr);
			pbl = node.CTM.TransformPoint(pbl);
			pbr = node.CTM.TransformPoint(pbr);

			ptl = pageMatrix.TransformPoint(ptl);
			ptr = pageMatrix.TransformPoint(ptr);
			pbl = pageMatrix.TransformPoint(pbl);
			pbr = pageMatrix.TransformPoint(pbr);

			var minXModified = Math.Min(Math.Min(ptl.X, ptr.X), Math.Min(pbl.X, pbr.X)); // LLX
			var minYModified = Math.Min(Math.Min(ptl.Y, ptr.Y), Math.Min(pbl.Y, pbr.Y)); // LLY
			var maxXModified = Math.Max(Math.Max(ptl.X, ptr.X), Math.Max(pbl.X, pbr.X)); // URX
			var maxYModified = Math.Max(Math.Max(ptl.Y, ptr.Y), Math.Max(pbl.Y, pbr.Y)); // URY

			var dataConverted = new BoundingBox(minXModified, minYModified, maxXModified, maxYModified);

			var rectagle = graphics.GetClipBoundingBox();
			var clipBounds = new BoundingBox(rectagle.Left, rectagle.Top, rectagle.Right, rectagle.Bottom);
			// Clipping the mask box to the current clip keeps the offscreen surface no larger than
			// the area that can show.
			var intersectBoundingBox = BoundingBox.Intersect(dataConverted, clipBounds);

			// A copy is made so that the offsets below do not change the instance pushed on
			// contextMatrixStack.
			pageMatrix = new PdfMatrix(pageMatrix);

			if (intersectBoundingBox.Width <= 0 || intersectBoundingBox.Height <= 0)
			{
				// An empty intersection still gets a 1x1 surface so the nested drawing calls have
				// a context to draw into. The mask for this thread is cleared, so EndSoftMask and
				// SetSoftMask find no mask and nothing is masked.
				rendersession = finalsession.CreateCompatibleSurface(0, 0, 1, 1);
				graphics = CreateContext(rendersession);
				maskDescription.SoftMaskSurface[currentThreadId] = null;
				maskDescription.SoftMaskBounds[currentThreadId] = null;
			}
			else
			{
				// The surface covers just the intersection and is created at origin 0,0.
				rendersession = finalsession.CreateCompatibleSurface(0, 0, intersectBoundingBox.Width, intersectBoundingBox.Height);
				graphics = CreateContext(rendersession);
				graphics.ClipToRect(new CGRect(0, 0, intersectBoundingBox.Width, intersectBoundingBox.Height));
				// Shifts the intersection's lower-left corner to surface pixel (0,0). For example,
				// X1 = 40 maps device x = 40 to column 0.
				pageMatrix.TX -= intersectBoundingBox.X1;
				pageMatrix.TY -= intersectBoundingBox.Y1;

				// EndSoftMask and SetSoftMask find the mask surface and bounds through the current
				// thread's slot.
				maskDescription.SoftMaskSurface[currentThreadId] = rendersession;
				maskDescription.SoftMaskBounds[currentThreadId] = intersectBoundingBox;
			}

			// A luminosity mask starts filled with its backdrop colour, converted through the
			// group colour space. Gray is used when the group has none.
			if (maskDescription.Luminosity)
			{
				var csp = maskDescription.Group.ColorSpace;

				if (csp == null)
				{
					csp = new PdfGrayColorSpace();
				}

				var rgb = new byte[3];
				csp.ConvertToRgb(maskDescription.BackdropColor, 0, rgb, 0, currentThreadId);
				graphics.SetFillColor(new CGColor(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f));
				graphics.FillRect(new CGRect(0, 0, rendersession.Width, rendersession.Height));
			}
		}

		/// <summary>
		/// Transforms soft masked item into soft mask.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void EndSoftMask(PdfRenderNode node)
		{
			var maskDescription = node.DisplayItem as GraphicSoftMask;
			// Pops the outer context and surface. pageMatrix is popped last, after the offscreen
			// context is released.
			var gtx = contextStack.Pop();
			var gts = surfaceStack.Pop();

			var maskSurface = maskDescription.SoftMaskSurface[currentThreadId];
			var maskSurfaceBounds = maskDescription.SoftMaskBounds[currentThreadId];

			// The slot is null when the mask area was empty, and then no mask is built.
			if (maskSurface != null)
			{
				// The mask is converted, given the device-space bounds of its area, and expanded
				// to the outer context's clip box.
				var sm = maskSurface.ConvertToSoftMask(maskDescription.Luminosity);
				((PdfRenderingSurface)sm).Bounds = maskSurfaceBounds;
				var q1 = gtx.GetClipBoundingBox();
				var clipBounds = new BoundingBox(q1.Left, q1.Top, q1.Right, q1.Bottom);
				sm = sm.Expand(clipBounds);

				if (maskDescription.TransferFunction != null)
				{
					sm.ApplyTransferFunction(maskDescription.TransferFunction);
				}

				var gray8RenderingSurface = sm as PdfGray8RenderingSurface;
				var bitmap = gray8RenderingSurface.Bitmap;

				// Inverts each byte. For example, 0 becomes 255 and 200 becomes 55.
				for (int i = 0; i < bitmap.Length; i++)
				{
					bitmap[i] = (byte)(255 - bitmap[i]);
				}

				// The slot now holds the gray surface that SetSoftMask reads.
				maskDescription.SoftMaskSurface[currentThreadId] = gray8RenderingSurface;
			}

			// The offscreen context is disposed before its surface is unpinned.
			graphics.Dispose();
			rendersession.Unpin();
			graphics = gtx;
			rendersession = gts;
			pageMatrix = contextMatrixStack.Pop();
		}

		/// <summary>
		/// Sets soft mask.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetSoftMask(PdfRenderNode node)
		{
			var maskDescription = node.DisplayItem as GraphicSoftMask;

			if (maskDescription != null)
			{
				// Applies no mask when the slot is empty or does not hold a gray 8-bit surface.
				var softMask = maskDescription.SoftMaskSurface[currentThreadId] as PdfGray8RenderingSurface;
				if (softMask == null)
				{
					return;
				}

				var colorSpace = CGColorSpace.CreateDeviceGray();
				CGImageAlphaInfo imageAlphaInfo = CGImageAlphaInfo.None;

				// One byte per pixel, so the row stride equals the width.
				var gptr = new CGDataProvider(softMask.Pin(), softMask.Width * softMask.Height);

				using (var img = new CGImage(softMask.Width, softMask.Height, 8, 8, softMask.Width, colorSpace, imageAlphaInfo, gptr, null, true, CGColorRenderingIntent.Default))
				{
					var b = softMask.Bounds;
					// Clips to the mask over its device-space bounds. The clip lasts in the
					// graphics state until the caller restores it.
					graphics.ClipToMask(new CGRect(b.X1, b.Y1, b.X2 - b.X1, b.Y2 - b.Y1), img);
				}

				softMask.Unpin();
			}
		}

		/// <summary>
		/// Begins render transparency group.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		/// <param name="sx">X scale factor.</param>
		/// <param name="sy">Y scale factor.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
		{
			surfaceStack.Push(rendersession);
			contextStack.Push(graphics);
			contextMatrixStack.Push(pageMatrix);

			// The display item is an object array: index 0 holds the group and index 2 holds its
			// bounds. The device box is built the same way as in BeginSoftMask.
			var displayItem = node.DisplayItem as object[];
			var group = displayItem[0] as PdfTransparencyGroup;
			double[] bounds = displayItem[2] as double[];

			var minX = Math.Min(bounds[0], bounds[2]); // LLX
			var maxX = Math.Max(bounds[0], bounds[2]); // URX
			var minY = Math.Min(bounds[1], bounds[3]); // LLY
			var maxY = Math.Max(bounds[1], bounds[3]); // URY

			var ptl = new PdfPoint(minX, minY);
			var ptr = new PdfPoint(maxX, minY);
			var pbr = new PdfPoint(minX, maxY);
			var pbl = new PdfPoint(maxX, maxY);

			ptl = node.CTM.TransformPoint(ptl);
			ptr = node.CTM.TransformPoint(ptr);
			pbl = node.CTM.TransformPoint(pbl);
			pbr = node.CTM.TransformPoint(pbr);

			ptl = pageMatrix.TransformPoint(ptl);
			ptr = pageMatrix.TransformPoint(ptr);
			pbl = pageMatrix.TransformPoint(pbl);
			pbr = pageMatrix.TransformPoint(pbr);

			var minXModified = Math.Min(Math.Min(ptl.X, ptr.X), Math.Min(pbl.X, pbr.X)); // LLX
			var minYModified = Math.Min(Math.Min(ptl.Y, ptr.Y), Math.Min(pbl.Y, pbr.Y)); // LLY
			var maxXModified = Math.Max(Math.Max(ptl.X, ptr.X), Math.Max(pbl.X, pbr.X)); // URX
			var maxYModified = Math.Max(Math.Max(ptl.Y, ptr.Y), Math.Max(pbl.Y, pbr.Y)); // URY

			var dataConverted = new BoundingBox(minXModified, minYModified, maxXModified, maxYModified);
			var f = graphics.GetClipBoundingBox();
			var clipBounds = new BoundingBox(f.Left, f.Top, f.Right, f.Bottom);
			var intersectBoundingBox = BoundingBox.Intersect(dataConverted, clipBounds);
			// A copy is made so that the offsets below leave the pushed matrix untouched.
			pageMatrix = new PdfMatrix(pageMatrix);

			if (intersectBoundingBox.Width <= 0 || intersectBoundingBox.Height <= 0)
			{
				rendersession = finalsession.CreateCompatibleSurface(0, 0, 1, 1);
				graphics = CreateContext(rendersession);
			}
			else
			{
				// The group surface is created at the intersection's origin, and
				// EndTransparencyGroup draws it back there. The last argument is true only for a
				// non-isolated group drawn with the normal blend mode.
				rendersession = finalsession.CreateCompatibleSurface(intersectBoundingBox.X1, intersectBoundingBox.Y1, intersectBoundingBox.Width, intersectBoundingBox.Height, !group.Isolated && node.BlendMode == PdfBlendMode.Normal);
				graphics = CreateContext(rendersession);
				graphics.ClipToRect(new CGRect(0, 0, intersectBoundingBox.Width, intersectBoundingBox.Height));
				pageMatrix.TX -= intersectBoundingBox.X1;
				pageMatrix.TY -= intersectBoundingBox.Y1;
			}
		}

		/// <summary>
		/// Finish rendering of transparen group.
		/// </summary>
		/// <param name="node">PDF render node.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void EndTransparencyGroup(PdfRenderNode node)
		{
			// gptr here is the outer context that the group is composited into.
			var gptr = contextStack.Pop();
			var gts = surfaceStack.Pop();
			// The group context is disposed and the surface unpinned before its alpha is adjusted.
			graphics.Dispose();
			rendersession.Unpin();
			var bounds = rendersession.Bounds;

			if (node.Alpha != 1)
			{
				// Group alpha is rounded to a byte. For example, 0.5 gives 128.
				rendersession.AdjustAlpha((byte)(node.Alpha * 255 + 0.5));
			}

			// The surface is pinned again for the data provider and unpinned after the image is
			// drawn.
			var gptr1 = new CGDataProvider(rendersession.Pin(), rendersession.Width * rendersession.Height * 4);
			var colorSpace = CGColorSpace.CreateDeviceRGB();
			CGImageAlphaInfo imageAlphaInfo = CGImageAlphaInfo.PremultipliedLast;

			using (var img = new CGImage(rendersession.Width, rendersession.Height, 8, 32, rendersession.Width * 4, colorSpace, imageAlphaInfo, gptr1, null, true, CGColorRenderingIntent.Default))
			{
				// Draws the group at its bounds origin in the outer context, then translates back.
				gptr.TranslateCTM(bounds.X1, bounds.Y1);
				gptr.DrawImage(new CGRect(0f, 0f, rendersession.Width, rendersession.Height), img);
				gptr.TranslateCTM(-bounds.X1, -bounds.Y1);
			}

			rendersession.Unpin();

			// Restores the outer context, surface and pageMatrix saved by BeginTransparencyGroup.
			graphics = gptr;
			rendersession = gts;
			pageMatrix = contextMatrixStack.Pop();
		}
	}
}
