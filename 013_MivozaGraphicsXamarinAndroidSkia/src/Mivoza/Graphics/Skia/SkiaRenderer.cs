/*
 * Draws PDF display items (paths, clips, shadings, images, image masks, patterns, soft masks and
 * transparency groups) into a pixel buffer through SkiaSharp. Init wraps the caller's rendering
 * surface in an SKSurface over its pinned memory and builds a page-to-device matrix. Each draw
 * method multiplies that matrix by the node's CTM, sets it on the canvas and draws. Pattern tiles,
 * soft masks and groups are drawn off-screen: each Begin call pushes the canvas, surface,
 * rendering surface and matrix onto parallel stacks, and the matching End call pops them, so
 * Begin/End calls must nest. Soft masks built here are applied later by drawing them with DstOut
 * over a saved layer, and Release must run after rendering to dispose the Skia surface and unpin
 * memory.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen;
using MivaFen.Core;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Mivoza.Graphics.Xamarin.Android.Skia;

using SkiaSharp;

namespace Mivoza.Graphics.Skia
{
	public class SkiaRenderer : IGraphicRenderer
	{
		/// <summary>
		/// Index into per-thread slots such as SoftMaskSurface and SoftMaskBounds, and passed to
		/// every color conversion; set by SetThreadID and 0 by default.
		/// </summary>
		int _threadID;
		bool _clipAntiAlias;
		/// <summary>
		/// Current user-to-device matrix; swapped while a pattern tile, soft mask or group is drawn
		/// so that device coordinates fall on the off-screen surface.
		/// </summary>
		PdfMatrix _renderingMatrix;
		/// <summary>
		/// Set only by Init and left alone by the Begin/End methods, so fillPatternBlit can anchor
		/// pattern tiles to page device space even inside a group.
		/// </summary>
		PdfMatrix _baseRenderingMatrix;
		PdfRenderingSurface _renderingSurface;
		/// <summary>
		/// The Begin methods push these four stacks together and the End methods pop them together,
		/// so all four keep the same depth.
		/// </summary>
		Stack<PdfMatrix> _matrixStack;
		Stack<PdfRenderingSurface> _renderingSurfaceStack;
		Stack<SKCanvas> _canvasStack;
		Stack<SKSurface> _surfaceStack;
		SKSurface _surface;
		SKCanvas _canvas;
		/// <summary>
		/// Scratch output for ColorSpace.ConvertToRgb: bytes 0..2 are read as red, green and blue,
		/// and byte 3 is overwritten with the node alpha before an SKColor is built.
		/// </summary>
		byte[] _colorBuffer;
		/// <summary>
		/// When set, filled or clipped rectangles use the node's Anti_Aliasing flag instead of
		/// always being anti-aliased.
		/// </summary>
		bool _snapRectanglesToGrid;
		int _rotation;
		double _scaleX;
		double _scaleY;
		/// <summary>
		/// Used by BeginPatternTile to detect pattern boxes that reach past the page's upper-right
		/// corner.
		/// </summary>
		PdfStandardRectangle _pageBox;
		BoundingBox _pageImageBounds;
		/// <summary>
		/// Returned as-is by Capabilities, so callers see and can change this same dictionary.
		/// </summary>
		Dictionary<string, string> _capabilities = new Dictionary<string, string>();

		/// <summary>
		/// Only fills the capability table and creates empty stacks; the surface, canvas and
		/// matrices stay null until Init runs, so no draw method may be called before it.
		/// </summary>
		public SkiaRenderer()
		{
			_capabilities["system_drawing_Format32bppArgb"] = "4595722";
			_capabilities["system_drawing_Format32bppRgb"] = "2236425";
			_capabilities["system_drawing_Format32bppPArgb"] = "2236425";
			_capabilities["system_drawing_Format24bppRgb"] = "2236425";

			_clipAntiAlias = false;

			_canvasStack = new Stack<SKCanvas>();
			_surfaceStack = new Stack<SKSurface>();
			_renderingSurfaceStack = new Stack<PdfRenderingSurface>();
			_matrixStack = new Stack<PdfMatrix>();
		}

		///<lead>
		/// The list of the rendering capabilities, such as preferred rendering surface formats.
		/// </lead>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<string, string> Capabilities
		{
			get
			{
				return _capabilities;
			}
		}

		///<lead>
		/// Gets the pre-processing transform matrix that is applied to display items when rendering.
		/// </lead>
		/// <param name="llx">
		/// The lower-left x coordinate of the rendering area.
		/// </param>
		/// <param name="lly">
		/// The lower-left y coordinate of the rendering area.
		/// </param>
		/// <param name="urx">
		/// The upper-right x coordinate of the rendering area.
		/// </param>
		/// <param name="ury">
		/// The upper-right y coordinate of the rendering area.
		/// </param>
		/// <param name="rotation">
		/// The rotation.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfMatrix GetRenderingMatrix(double llx, double lly, double urx, double ury, int rotation)
		{
			// Both factors stay 1, so this matrix maps page units one to one; resolution scaling
			// is multiplied in later by Init.
			double scale = 1;
			double scaleY = 1;

			PdfMatrix renderingMatrix = new PdfMatrix();

			// Only 0, ±90, ±180 and ±270 are handled, each by a rotation or axis flip plus a
			// translation by the page box corners; any other angle falls through and returns the
			// identity matrix.
			switch (rotation)
			{
				case 0:
					{
						renderingMatrix.Translate(-llx, ury);
						renderingMatrix.Scale(scale, -scaleY);
						break;
					}
				case 90:
				case -270:
					{
						renderingMatrix.Rotate(90);
						renderingMatrix.Scale(scale, -scaleY);
						renderingMatrix.Translate(-llx, -lly);
						break;
					}
				case 180:
				case -180:
					{
						renderingMatrix.Scale(-scale, scaleY);
						renderingMatrix.Translate(-urx, -lly);
						break;
					}
				case 270:
				case -90:
					{
						renderingMatrix.Rotate(-90);
						renderingMatrix.Scale(scale, -scaleY);
						renderingMatrix.Translate(-urx, -ury);
						break;
					}
			}

			return renderingMatrix;
		}

		///<lead>
		/// Creates preferred rendering surface.
		/// </lead>
		/// <param name="x">
		/// The x-coordinate of the surface.
		/// </param>
		/// <param name="y">
		/// The y-coordinate of the surface.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		/// <returns>
		/// Returns preferred rendering surface.
		/// </returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int x, int y, int width, int height)
		{
			// One int per pixel, zero-filled by the runtime, so the new ARGB surface starts fully
			// transparent.
			var bitmap = new int[width * height];
			return CreatePreferredSurface(bitmap, x, y, width, height);
		}

		///<lead>
		/// Creates preferred rendering surface.
		/// </lead>
		/// <param name="surface">
		/// The bitmap.
		/// </param>
		/// <param name="x">
		/// The x-coordinate of the bitmap.
		/// </param>
		/// <param name="y">
		/// The y-coordinate of the bitmap.
		/// </param>
		/// <param name="width">
		/// The width.
		/// </param>
		/// <param name="height">
		/// The height.
		/// </param>
		/// <returns>
		/// Returns preferred rendering surface.
		/// </returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height)
		{
			return new PdfArgbIntRenderingSurface(surface, x, y, width, height);
		}

		///<lead>
		/// Initializes rendering surface and environment for rendering.
		/// </lead>
		/// <param name="renderingSurface">
		/// The rendering surface.
		/// </param>
		/// <param name="renderingMatrix">
		/// The initial rendering matrix.
		/// </param>
		/// <param name="pageImageBounds">
		/// The page image bounds.
		/// </param>
		/// <param name="initialClipRectangle">
		/// The initial clip rectangle.
		/// </param>
		/// <param name="pageBox">
		/// The page box.
		/// </param>
		/// <param name="rotation">
		/// The rotation.
		/// </param>
		/// <param name="sx">
		/// The horizontal resolution scale.
		/// </param>
		/// <param name="sy">
		/// The vertical resolution scale.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Init(PdfRenderingSurface renderingSurface, PdfMatrix renderingMatrix, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid)
		{
			_renderingSurface = renderingSurface;
			_pageImageBounds = new BoundingBox(pageImageBounds);
			_pageBox = pageBox;
			_rotation = rotation;
			_scaleX = sx;
			_scaleY = sy;
			_colorBuffer = new byte[256 * 256];
			_snapRectanglesToGrid = snapRectanglesToGrid;
			// Four bytes per pixel in BGRA order, premultiplied; PostProcessRenderingSurface
			// converts the BGRA result once rendering is done.
			SKImageInfo imageInfo = new SKImageInfo(renderingSurface.Width, renderingSurface.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			// The Skia surface draws straight into the pinned buffer with a row stride of Width *
			// 4 bytes; the pin is held until Release, which disposes this surface before
			// unpinning.
			_surface = SKSurface.Create(imageInfo, renderingSurface.Pin(), renderingSurface.Width * 4);
			_canvas = _surface.Canvas;

            // The clip is set in device pixels before any matrix is applied; without an initial
            // rectangle the whole surface is drawable.
            if (initialClipRectangle != null)
            {
                _canvas.ClipRect(new SKRect(
                    (float)initialClipRectangle.X1, 
                    (float)initialClipRectangle.Y1, 
                    (float)initialClipRectangle.X2, 
                    (float)initialClipRectangle.Y2));
            }
            else
            {
                _canvas.ClipRect(new SKRect(0, 0, renderingSurface.Width, renderingSurface.Height));
            }

			// Page space to device: rotate or flip by the page box, scale by the resolution
			// factors, then shift by how far this surface's origin sits from the page image
			// origin. Example: surface Bounds.X1 = 500 and pageImageBounds.X1 = 0 lower TX by 500,
			// so device column 500 of the page image lands on column 0 of this surface.
			_renderingMatrix = GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(sx, sy), true);
			_renderingMatrix.TX -= renderingSurface.Bounds.X1 - pageImageBounds.X1;
			_renderingMatrix.TY -= renderingSurface.Bounds.Y1 - pageImageBounds.Y1;

			// Kept apart because _renderingMatrix is replaced during patterns, soft masks and
			// groups; fillPatternBlit builds its tile grid from this one.
			_baseRenderingMatrix = new PdfMatrix(_renderingMatrix);
		}

		///<lead>
		/// Releases rendering surface and environment.
		/// </lead>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Release()
		{
			// The SKSurface writes into the pinned buffer, so it is disposed before the pin is
			// released.
			_surface.Dispose();
			_renderingSurface.Unpin();
		}

		///<lead>
		/// Performs surface post-processing as is requred for the particular rendering surface and rendering system.
		/// For example, convert BGRa to RGBa surface.
		/// </lead>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PostProcessRenderingSurface()
		{
            // The canvas writes Bgra8888 pixels, so the channels are reordered here after all
            // drawing.
            _renderingSurface.ConvertFromBgra();
		}

		///<lead>
		/// Clones graphic renderer.
		/// </lead>
		/// <returns>
		/// Returns the clone of IGraphicRenderer.
		/// </returns>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IGraphicRenderer Clone()
		{
			// Returns a new renderer carrying no state from this one; the clone needs its own Init
			// and SetThreadID before use.
			return new SkiaRenderer();
		}

		///<lead>
		/// Sets the thread id for multi-threaded rendering.
		/// </lead>
		/// <param name="threadID">
		/// The thread identifier.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetThreadID(int threadID)
		{
			_threadID = threadID;
		}

		///<lead>
		/// Saves the graphics state for the subsequent rendering operations. The graphics state should be stored on a stack.
		/// </lead>
		/// <param name="node">
		/// The rendering node.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SaveGraphicsState(PdfRenderNode node)
		{
			// SKCanvas.Save stores the current matrix and clip, so clips added by ClipPath and
			// ClipStrokePath are undone by the matching RestoreGraphicsState.
			_canvas.Save();
		}

		///<lead>
		/// Restores the graphics state. The graphics state should be retrieved from the stack.
		/// </lead>
		/// <param name="node">
		/// The rendering node.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RestoreGraphicsState(PdfRenderNode node)
		{
			// Pops the save level pushed by SaveGraphicsState; an unmatched call would pop a level
			// saved elsewhere.
			_canvas.Restore();
		}

		///<lead>
		/// Sets the blend mode.
		/// </lead>
		/// <param name="node">
		/// The rendering node.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetBlendMode(PdfRenderNode node)
		{
		}

		/// <summary>
		/// Maps the node's PDF blend mode to the Skia mode set on each paint; Normal and any mode
		/// not listed fall back to SrcOver. Every draw method reads node.BlendMode through here, so
		/// SetBlendMode has nothing to store.
		/// </summary>
		SKBlendMode GetBlendMode(PdfRenderNode node)
		{
			SKBlendMode ret = SKBlendMode.SrcOver;

			switch (node.BlendMode)
			{
				case (PdfBlendMode.Multiply):
					ret = SKBlendMode.Multiply;
					break;
				case (PdfBlendMode.Screen):
					ret = SKBlendMode.Screen;
					break;
				case (PdfBlendMode.Overlay):
					ret = SKBlendMode.Overlay;
					break;
				case (PdfBlendMode.Darken):
					ret = SKBlendMode.Darken;
					break;
				case (PdfBlendMode.Lighten):
					ret = SKBlendMode.Lighten;
					break;
				case (PdfBlendMode.Color_Dogde):
					ret = SKBlendMode.ColorDodge;
					break;
				case (PdfBlendMode.Color_Burn):
					ret = SKBlendMode.ColorBurn;
					break;
				case (PdfBlendMode.Hard_Light):
					ret = SKBlendMode.HardLight;
					break;
				case (PdfBlendMode.Soft_Light):
					ret = SKBlendMode.SoftLight;
					break;
				case (PdfBlendMode.Difference):
					ret = SKBlendMode.Difference;
					break;
				case (PdfBlendMode.Exclusion):
					ret = SKBlendMode.Exclusion;
					break;
				case (PdfBlendMode.Hue):
					ret = SKBlendMode.Hue;
					break;
				case (PdfBlendMode.Saturation):
					ret = SKBlendMode.Saturation;
					break;
				case (PdfBlendMode.Color):
					ret = SKBlendMode.Color;
					break;
				case (PdfBlendMode.Luminosity):
					ret = SKBlendMode.Luminosity;
					break;
			}

			return ret;
		}

		///<lead>
		/// Performs path stroking operation.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds path rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void StrokePath(PdfRenderNode node)
		{
            // The GraphicPath becomes an SKPath owned by this using block and disposed after
            // drawing.
            using(var path = TypeHelper.ToSKPath(node.DisplayItem as GraphicPath))
			{
				// Writes the node color into _colorBuffer[0..2]; the alpha byte then truncates, so
				// Alpha 0.5 gives 127.
				node.ColorSpace.ConvertToRgb(node.Color, 0, _colorBuffer, 0, _threadID);
				_colorBuffer[3] = (byte)(node.Alpha * 255);


                using (SKPaint sketch = new SKPaint())
				{
					sketch.Color = new SKColor(_colorBuffer[0], _colorBuffer[1], _colorBuffer[2], _colorBuffer[3]);
					sketch.IsAntialias = true;
					sketch.IsStroke = true;
					sketch.StrokeWidth = (float)node.StrokeCtx.LineWidth;
					sketch.StrokeCap = node.StrokeCtx.LineCap;
					sketch.StrokeJoin = node.StrokeCtx.LineJoin;
					sketch.StrokeMiter = (float)node.StrokeCtx.MiterLimit;
					sketch.BlendMode = GetBlendMode(node);

					// A null or empty dash pattern leaves the stroke solid.
					if (node.StrokeCtx.DashPattern != null)
					{
						if (node.StrokeCtx.DashPattern.Length > 0)
						{
							double[] newDashPattern = node.StrokeCtx.DashPattern;

							// Skia's dash effect takes on/off pairs, so an odd-length pattern gets
							// its last entry repeated: [3] becomes [3, 3] and [2, 1, 4] becomes
							// [2, 1, 4, 4].
							if (newDashPattern.Length % 2 == 1)
							{
								double[] doubleDashPattern = new double[newDashPattern.Length + 1];
								Array.Copy(newDashPattern, doubleDashPattern, newDashPattern.Length);
								doubleDashPattern[doubleDashPattern.Length - 1] = doubleDashPattern[doubleDashPattern.Length - 2];
								newDashPattern = doubleDashPattern;
							}

                            sketch.PathEffect = SKPathEffect.CreateDash(TypeHelper.ToFloatArray(newDashPattern), (float)node.StrokeCtx.DashPhase);
						}
					}


                    // A new matrix built from _renderingMatrix is combined with the node CTM to
                    // map user space to device pixels.
                    PdfMatrix renderMatrix = new PdfMatrix(_renderingMatrix);
                    renderMatrix.Multiply(node.CTM);
                    // The mask is read from this thread's slot; anything that is not a
                    // PdfGray8RenderingSurface counts as no mask.
                    var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
                        ? node.SoftMask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface
                        : null;

                    // With a mask, drawing goes into a saved layer clipped to the mask bounds in
                    // device pixels (hence the identity matrix), so the mask can cut the layer
                    // before it is merged back.
                    if (softMask != null)
                    {
                        _canvas.SaveLayer();

                        _canvas.SetMatrix (SKMatrix.MakeIdentity ());
                        _canvas.ClipRect(new SKRect(
                            softMask.Bounds.X1,
                            softMask.Bounds.Y1,
                            softMask.Bounds.X2,
                            softMask.Bounds.Y2));
                    }

                    // The matrix is set on every call because other methods leave the canvas at
                    // the identity or at their own matrix.
                    var sketchMatrix = TypeHelper.ToSKMatrix(renderMatrix);
					_canvas.SetMatrix (sketchMatrix);
					_canvas.DrawPath(path, sketch);
                    // EndSoftMask stored 255 minus each mask value, and DstOut keeps the
                    // destination times one minus the source alpha, so a mask value of 200 keeps
                    // 200/255 of the stroke. Restore then merges the layer and pops the SaveLayer;
                    // the mask pixels stay pinned only while the bitmap points at them.
                    if (softMask != null)
                    {
                        using (SKPaint paint = new SKPaint())
                        {
                            paint.BlendMode = SKBlendMode.DstOut;
                            using (SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
                            {
                                b.SetPixels(softMask.Pin());
                                _canvas.SetMatrix(SKMatrix.MakeIdentity());
                                _canvas.DrawBitmap(b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
                                _canvas.Restore();
                                softMask.Unpin();
                            }
                        }
                    }
				}
			}
		}

		///<lead>
		/// Uses the current path as a clipping path.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds path rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ClipStrokePath(PdfRenderNode node)
		{
			// Turns the stroke into a clip: only the paint's geometry (width, caps, joins, miter
			// and dashes) shapes the result, and the color and blend mode have no effect on it.
			using(var path = TypeHelper.ToSKPath(node.DisplayItem as GraphicPath))
			{
				node.ColorSpace.ConvertToRgb(node.Color, 0, _colorBuffer, 0, _threadID);
				_colorBuffer[3] = (byte)(node.Alpha * 255);

				using(SKPaint sketch = new SKPaint())
				{
					sketch.Color = new SKColor(_colorBuffer[0], _colorBuffer[1], _colorBuffer[2], _colorBuffer[3]);
					sketch.IsAntialias = true;
					sketch.IsStroke = true;
					sketch.StrokeWidth = (float)node.StrokeCtx.LineWidth;
					sketch.StrokeCap = node.StrokeCtx.LineCap;
					sketch.StrokeJoin = node.StrokeCtx.LineJoin;
					sketch.StrokeMiter = (float)node.StrokeCtx.MiterLimit;
					sketch.BlendMode = GetBlendMode(node);

					if (node.StrokeCtx.DashPattern != null)
					{
						if (node.StrokeCtx.DashPattern.Length > 0)
						{
							double[] newDashPattern = node.StrokeCtx.DashPattern;

							if (newDashPattern.Length % 2 == 1)
							{
								double[] doubleDashPattern = new double[newDashPattern.Length + 1];
								Array.Copy(newDashPattern, doubleDashPattern, newDashPattern.Length);
								doubleDashPattern[doubleDashPattern.Length - 1] = doubleDashPattern[doubleDashPattern.Length - 2];
								newDashPattern = doubleDashPattern;
							}

							sketch.PathEffect = SKPathEffect.CreateDash(TypeHelper.ToFloatArray(newDashPattern), (float)node.StrokeCtx.DashPhase);
						}
					}

					// GetFillPath expands the stroke into a fillable outline in user space, which
					// the canvas matrix then maps to device pixels when clipping.
					using(var strokeOutline = sketch.GetFillPath (path))
					{

						PdfMatrix renderMatrix = new PdfMatrix(_renderingMatrix);
						renderMatrix.Multiply(node.CTM);

						var sketchMatrix = TypeHelper.ToSKMatrix(renderMatrix);
						_canvas.SetMatrix (sketchMatrix);

						// Intersect only narrows the clip; it lasts until the RestoreGraphicsState
						// that pops the enclosing save.
						_canvas.ClipPath(strokeOutline, SKClipOperation.Intersect, true);
					}
				}
			}
		}

		///<lead>
		/// Performs path filling operation.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds path rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void FillPath(PdfRenderNode node)
		{
			node.ColorSpace.ConvertToRgb(node.Color, 0, _colorBuffer, 0, _threadID);
			_colorBuffer[3] = (byte)(node.Alpha * 255);

            using (var path = TypeHelper.ToSKPath(node.DisplayItem as GraphicPath))
			{

                // Rectangle detection only decides the anti-aliasing choice below.
                bool isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;

                path.FillType = ((node.Flags & (uint)GraphicPathFlags.Even_Odd_Winding) == (uint)GraphicPathFlags.Even_Odd_Winding) ? SKPathFillType.Winding : SKPathFillType.EvenOdd;

                using (SKPaint brush = new SKPaint())
				{
					brush.Color = new SKColor(_colorBuffer[0], _colorBuffer[1], _colorBuffer[2], _colorBuffer[3]);
                    // Grid-snapped rectangles follow the node's Anti_Aliasing flag; every other
                    // path is always anti-aliased.
                    bool antiAlias = ((node.Flags & (uint)GraphicPathFlags.Anti_Aliasing) == (uint)GraphicPathFlags.Anti_Aliasing);
                    brush.IsAntialias = (isRectangle && _snapRectanglesToGrid) ? antiAlias :  true;

					brush.BlendMode = GetBlendMode(node);

					PdfMatrix renderMatrix = new PdfMatrix(_renderingMatrix);
					renderMatrix.Multiply(node.CTM);

					var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
						? node.SoftMask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface
						: null;

					// Same mask sequence as StrokePath: open a layer clipped to the mask bounds,
					// draw, then cut it with the inverted mask and merge.
					if (softMask != null)
					{

						int layer = _canvas.SaveLayer();

						_canvas.SetMatrix (SKMatrix.MakeIdentity ());
						_canvas.ClipRect(new SKRect(
							softMask.Bounds.X1,
							softMask.Bounds.Y1,
							softMask.Bounds.X2,
							softMask.Bounds.Y2));
					}
                        
					var brushMatrix = TypeHelper.ToSKMatrix(renderMatrix);
					_canvas.SetMatrix (brushMatrix);
					_canvas.DrawPath(path, brush);

					if (softMask != null)
					{
						using (SKPaint paint = new SKPaint ()) {
							paint.BlendMode = SKBlendMode.DstOut;
							using(SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
							{
								b.SetPixels (softMask.Pin ());
								_canvas.SetMatrix (SKMatrix.MakeIdentity ());
								_canvas.DrawBitmap (b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
								_canvas.Restore ();

								softMask.Unpin ();
							}
						}
					}
				}
			}
		}

		///<lead>
		/// Uses the current path as a clipping path.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds path rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ClipPath(PdfRenderNode node)
		{
			using(var path = TypeHelper.ToSKPath(node.DisplayItem as GraphicPath))
			{
		
				path.FillType = ((node.Flags & (uint)GraphicPathFlags.Even_Odd_Winding) == (uint)GraphicPathFlags.Even_Odd_Winding) ? SKPathFillType.Winding : SKPathFillType.EvenOdd;

				using(SKPaint pen = new SKPaint())
				{
					pen.Color = new SKColor (255, 255, 255, 255);
                    bool isRectangle = (node.DisplayItem as GraphicPath).AsRectangle() != null;
                    bool antiAlias = ((node.Flags & (uint)GraphicPathFlags.Anti_Aliasing) == (uint)GraphicPathFlags.Anti_Aliasing);
					pen.IsAntialias = (isRectangle && _snapRectanglesToGrid) ? antiAlias : true;

					PdfMatrix renderMatrix = new PdfMatrix(_renderingMatrix);
					renderMatrix.Multiply(node.CTM);

					var penMatrix = TypeHelper.ToSKMatrix(renderMatrix);
					_canvas.SetMatrix (penMatrix);

					// The path is mapped through the node's device matrix and intersected with the
					// current clip, with anti-aliased edges.
					_canvas.ClipPath(path, SKClipOperation.Intersect, true);

                    _clipAntiAlias = antiAlias;
				}
			}
		}

		///<lead>
		/// Performs shading filling operation.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds shading rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void FillShading(PdfRenderNode node)
		{
			var shading = node.DisplayItem as GraphicShading;

			// if there is no color space then it's invalid shading
			if (shading.ColorSpace == null)
			{
				return;
			}

			// Shading space to device: the rendering matrix times the shading's own CTM, not the
			// node CTM.
			PdfMatrix renderingMatrix = new PdfMatrix(_renderingMatrix);

			renderingMatrix.Multiply(shading.CTM);

            // Starts from the canvas clip in device pixels, so only visible pixels are computed.
            var clipBounds = _canvas.DeviceClipBounds;
            BoundingBox clipRectangle = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

			// Only a well-formed Bbox (x0 < x2 and y0 < y2) narrows the area; otherwise the whole
			// clip is filled. An empty intersection ends the call before any surface is allocated.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				var pbounds = renderingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				var boundingBox = new BoundingBox(pbounds[0], pbounds[1], pbounds[2], pbounds[3]);

				clipRectangle = BoundingBox.Intersect(clipRectangle, boundingBox);

				if (clipRectangle.Width == 0 || clipRectangle.Height == 0)
					return;
			}

			// m2 moves the clip corner to (0, 0): for a clip of (100, 50)-(300, 150), tempSurface
			// is 200 by 100 and device pixel (100, 50) becomes its pixel (0, 0).
			PdfMatrix m2 = PdfMatrix.TranslatedMatrix(-clipRectangle.X1, -clipRectangle.Y1);

			var newRect = m2.TransformRectangle (clipRectangle.X1, clipRectangle.Y1, clipRectangle.X2, clipRectangle.Y2);

			BoundingBox tempBounds = new BoundingBox (newRect [0], newRect [1], newRect [2], newRect[3]);

			PdfArgbIntRenderingSurface tempSurface = new PdfArgbIntRenderingSurface(tempBounds.Width, tempBounds.Height);
			// From here m2 maps shading space straight to tempSurface pixels, which is the matrix
			// the ShadingConstructor fill methods receive.
			m2.Multiply(renderingMatrix);

			if (shading.UseBackground)
			{
				// Fills every pixel with the background color packed as 0xAARRGGBB with alpha 255:
				// red 255, green 0, blue 0 gives 0xFFFF0000.
				byte[] bkr = new byte[3];

				shading.ColorSpace.ConvertToRgb(shading.Background, 0, bkr, 0, _threadID);

				int c = unchecked((int)0xff000000) + (((int)bkr[0]) << 16) + (((int)bkr[1]) << 8) + ((int)bkr[2]);

				for (int i = 0; i < tempSurface.Bitmap.Length; i++)
				{
					tempSurface.Bitmap[i] = c;
				}

			}

			// ShadingType defaults to 0; only types 1 to 5 are filled, and any other value leaves
			// tempSurface empty or holding just the background. Alpha is rounded to a byte, so 0.5
			// gives 128.
			int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

			switch (shadingType)
			{
				case (1):
					{
						// Function Based Shading
						ShadingConstructor.FillFunctionBasedPattern(shading, tempSurface, m2, (int)(node.Alpha * 255 + 0.5), _threadID);
						break;
					}
				case (2):
					{
						// Axial Shading
						ShadingConstructor.FillAxialPattern(shading, tempSurface, m2, (int)(node.Alpha * 255 + 0.5), _threadID);
						break;
					}
				case (3):
					{
						// Radial Shading
						ShadingConstructor.FillRadialPattern(shading, tempSurface, m2, (int)(node.Alpha * 255 + 0.5), _threadID);
						break;
					}
				case (4):
					{
						// Free-Form Gouraud-Shaded Triangle Mesh
						ShadingConstructor.FillFreeFormGouraudMesh(shading, tempSurface, m2, (int)(node.Alpha * 255 + 0.5), _threadID);
						break;
					}
				case (5):
					{
						// Lattice-Form Gouraud-Shaded Triangle Mesh
						ShadingConstructor.FillLatticeFormGouraudMesh(shading, tempSurface, m2, (int)(node.Alpha * 255 + 0.5), _threadID);
						break;
					}
			}

			var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
				? node.SoftMask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface
				: null;

			if (softMask != null)
			{

				int layer = _canvas.SaveLayer();

				_canvas.SetMatrix (SKMatrix.MakeIdentity ());
				_canvas.ClipRect(new SKRect(
					softMask.Bounds.X1,
					softMask.Bounds.Y1,
					softMask.Bounds.X2,
					softMask.Bounds.Y2));
			}

			// On little-endian hardware the ARGB ints lie in memory as B, G, R, A, which is why
			// they are read as Bgra8888; these pixels are not premultiplied.
			var imageInfo = new SKImageInfo(tempSurface.Width, tempSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			using (SKBitmap shadingBitmap = new SKBitmap (imageInfo)) {
				shadingBitmap.SetPixels (tempSurface.Pin ());
				var coordinates = new SKPoint((float)clipRectangle.X1, (float)clipRectangle.Y1);
				var boundaries = new SKRect((float)clipRectangle.X1, (float)clipRectangle.Y1, (float)clipRectangle.X2, (float)clipRectangle.Y2);
				// The bitmap is already in device pixels, so it is drawn with the identity matrix
				// into the clip rectangle, one bitmap pixel per device pixel.
				_canvas.SetMatrix (SKMatrix.MakeIdentity ());

				// Nothing is drawn for a zero-width or zero-height rectangle; the pin is released
				// either way.
				if (boundaries.Width > 0)
				{
					if (boundaries.Height > 0)
					{
						using (SKPaint paint = new SKPaint ()) {
							paint.BlendMode = GetBlendMode (node);
							_canvas.DrawBitmap (shadingBitmap, boundaries, paint);
						}
					}
				}

				tempSurface.Unpin ();
			}

			// Cuts the layer with the inverted mask and merges it, as in StrokePath.
			if (softMask != null)
			{
				using(SKPaint paint = new SKPaint ()) {
					paint.BlendMode = SKBlendMode.DstOut;
					using(SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
					{
						b.SetPixels (softMask.Pin ());
						_canvas.SetMatrix (SKMatrix.MakeIdentity ());
						_canvas.DrawBitmap (b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
						_canvas.Restore ();

						softMask.Unpin ();
					}
				}
			}
		}

		///<lead>
		/// Performs image rendering operation.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds image rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RenderImage(PdfRenderNode node)
		{

			PdfMatrix renderMatrix = new PdfMatrix(_renderingMatrix);
			renderMatrix.Multiply(node.CTM);

			GraphicImage image = node.DisplayItem as GraphicImage;

			ImageRenderingSurface visualImage = image.Image as ImageRenderingSurface;

			var stream = visualImage.VisualImage.ImageStream;

            PdfImageStream imageStream = stream as PdfImageStream;

			Array source = null;

			// Palette images are expanded to ARGB ints by TypeHelper; otherwise the first strip
			// must already hold 4 bytes per pixel, so 640 by 480 needs exactly 1,228,800 bytes,
			// and any other length throws NotSupportedException.
			if (visualImage.VisualImage.Palette != null)
			{
                PdfArgbIntRenderingSurface bitmap = TypeHelper.CreateImageSurface(image);
                source = bitmap.Bitmap;
			}
			else if (imageStream.Strips[0].Length == visualImage.Width * visualImage.Height * 4) {
				source = imageStream.Strips [0];
			} else  {
				throw new NotSupportedException();
			}

			// The managed array is pinned so Skia can read it through ptr; the handle is freed
			// only after the SKBitmap that points at it has been disposed.
			GCHandle handle = GCHandle.Alloc (source, GCHandleType.Pinned);
            IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(source, 0);
			SKImageInfo info = new SKImageInfo (visualImage.Width, visualImage.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			using (SKBitmap bitmap = new SKBitmap (info)) {

                bitmap.SetPixels(ptr);

				var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
					? node.SoftMask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface
					: null;

				if (softMask != null)
				{

					int layer = _canvas.SaveLayer();

					_canvas.SetMatrix (SKMatrix.MakeIdentity ());
					_canvas.ClipRect(new SKRect(
						softMask.Bounds.X1,
						softMask.Bounds.Y1,
						softMask.Bounds.X2,
						softMask.Bounds.Y2));
				}

				// Maps image pixels into the unit square with rows flipped, which the CTM then
				// places on the page: for a 400 by 200 image, pixel (0, 0) goes to (0, 1) and
				// pixel (400, 200) to (1, 0).
				PdfMatrix temporaryMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);

				renderMatrix.Multiply(temporaryMatrix);

				var imageMatrix = TypeHelper.ToSKMatrix(renderMatrix);

                using (SKPaint paint = new SKPaint ()) {
                    // A white paint color with reduced alpha scales the bitmap's opacity; at Alpha
                    // 1 the default paint leaves it unchanged.
                    if (node.Alpha < 1)
                    {
                        paint.Color = SKColors.White.WithAlpha((byte)(node.Alpha * 255));
                    }
					paint.BlendMode = GetBlendMode (node);
					paint.FilterQuality = SKFilterQuality.High;
					_canvas.SetMatrix (imageMatrix);
					_canvas.DrawBitmap (bitmap, new SKPoint (0, 0), paint);
				}

				if (softMask != null)
				{
					using(SKPaint paint = new SKPaint()) {
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							b.SetPixels (softMask.Pin ());
							_canvas.SetMatrix (SKMatrix.MakeIdentity ());
							_canvas.DrawBitmap (b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
							_canvas.Restore ();

							softMask.Unpin ();
						}
					}
				}
			}

			handle.Free ();
		}

		///<lead>
		/// Performs image rendering as a mask operation.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds image rendering information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RenderImageMask(PdfRenderNode node)
		{

			PdfMatrix renderMatrix = new PdfMatrix(_renderingMatrix);
			renderMatrix.Multiply(node.CTM);

			GraphicImage image = node.DisplayItem as GraphicImage;

			ImageRenderingSurface visualImage = image.Image as ImageRenderingSurface;

			// The fill color and its alpha byte are passed to TypeHelper.CreateImageMask, which
			// builds the mask bitmap from them, so no paint alpha is set below.
			node.ColorSpace.ConvertToRgb(node.Color, 0, _colorBuffer, 0, _threadID);

			_colorBuffer[3] = (byte)(node.Alpha * 255);

			PdfArgbRenderingSurface<int> mbitmap = TypeHelper.CreateImageMask(image, _colorBuffer);

			// Pinned as in RenderImage and freed after the SKBitmap is disposed.
			GCHandle handle = GCHandle.Alloc (mbitmap.Bitmap, GCHandleType.Pinned);
			IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(mbitmap.Bitmap, 0);

			var imageInfo = new SKImageInfo (visualImage.Width, visualImage.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			using (SKBitmap bitmap = new SKBitmap (imageInfo)) {

                bitmap.SetPixels(ptr);

				// Same pixel-to-unit-square mapping as RenderImage.
				PdfMatrix temporaryMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);

				var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
					? node.SoftMask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface
					: null;

				if (softMask != null)
				{

					int layer = _canvas.SaveLayer();

					_canvas.SetMatrix (SKMatrix.MakeIdentity ());
					_canvas.ClipRect(new SKRect(
						softMask.Bounds.X1,
						softMask.Bounds.Y1,
						softMask.Bounds.X2,
						softMask.Bounds.Y2));
				}

				renderMatrix.Multiply(temporaryMatrix);


				var imageMatrix = TypeHelper.ToSKMatrix(renderMatrix);

				using (SKPaint paint = new SKPaint ()) {
					paint.FilterQuality = SKFilterQuality.Medium;
					paint.BlendMode = GetBlendMode (node);
					_canvas.SetMatrix (imageMatrix);
					_canvas.DrawBitmap (bitmap, new SKPoint (0, 0), paint);
				}

				if (softMask != null)
				{
					using(SKPaint paint = new SKPaint ()) {
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							b.SetPixels(softMask.Pin ());
							_canvas.SetMatrix (SKMatrix.MakeIdentity ());
							_canvas.DrawBitmap (b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
							_canvas.Restore ();

							softMask.Unpin ();
						}
					}
				}

			}

			handle.Free ();
		}

		///<lead>
		/// Pushes current graphics state to the stack and creates a surface that is defined at the pattern bounding box.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the path rendering and pattern information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void BeginPatternTile(PdfRenderNode node)
		{
			// Saves the parent drawing target; EndPatternTile pops all four.
			_canvasStack.Push(_canvas);
			_surfaceStack.Push(_surface);
			_renderingSurfaceStack.Push(_renderingSurface);
			_matrixStack.Push(_renderingMatrix);

			GraphicPattern pattern = node.DisplayItem as GraphicPattern;

			bool hasBboxClippedByPage = false;

			// The pattern box is mapped from pattern space into its parent space by
			// pattern.Matrix.
			double[] boundingBox = pattern.Bbox;
			boundingBox = pattern.Matrix.TransformRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);

			// A box reaching past the page's upper-right corner is replaced by its page-clipped
			// part, and the flag makes the tile size below use that clipped box too.
			if (boundingBox[2] > _pageBox.URX || boundingBox[3] > _pageBox.URY)
			{
				boundingBox = pattern.GetBboxClippedByPage(_pageBox);
				boundingBox = pattern.Matrix.TransformRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
				hasBboxClippedByPage = true;
			}

			// boundingBox is now the tile's device rectangle, the source side of
			// getRootTransforms.
			boundingBox = _renderingMatrix.TransformRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);

			PdfMatrix patternBbox = new PdfMatrix(_renderingMatrix);
			patternBbox.Multiply(pattern.Matrix);

			var bbox = pattern.Bbox;
			if (hasBboxClippedByPage)
			{
				bbox = pattern.GetBboxClippedByPage(_pageBox);
			}

			// newBbox takes the box's device size and is moved to start at (0, 0): a device box
			// from (120, 40) to (220, 90) becomes (0, 0)-(100, 50).
			double[] newBbox = patternBbox.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			newBbox[2] = newBbox[2] - newBbox[0];
			newBbox[0] = 0;
			newBbox[3] = newBbox[3] - newBbox[1];
			newBbox[1] = 0;

			// tileMatrix first applies the rendering matrix, then moves the tile's device
			// rectangle onto the tile surface, so content drawn inside the tile lands at tile
			// pixel coordinates.
			PdfMatrix tileMatrix = getRootTransforms(boundingBox, newBbox);
			tileMatrix.Multiply(_renderingMatrix);

			// Sizes round to the nearest pixel: 99.6 becomes 100.
			int w = (int)(newBbox[2] - newBbox[0] + 0.5);
			int h = (int)(newBbox[3] - newBbox[1] + 0.5);
			_renderingSurface = _renderingSurface.CreateCompatibleSurface(0, 0, w, h);
			// The tile starts fully transparent, so parts the pattern does not cover stay
			// see-through when blitted.
			_renderingSurface.Clear(255, 255, 255, 0);

			var imageInfo = new SKImageInfo(_renderingSurface.Width, _renderingSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			// Unlike Init, this surface is Unpremul; it stays pinned until EndPatternTile unpins
			// it.
			_surface = SKSurface.Create(imageInfo, _renderingSurface.Pin(), _renderingSurface.Width * 4);
			_canvas = _surface.Canvas;
			_canvas.ClipRect(new SKRect(0, 0, w, h));
			_canvas.Clear(new SKColor(255, 255, 255, 0));
			_renderingMatrix = tileMatrix;
		}

		/// <summary>
		/// Builds a scale-and-translate matrix mapping tileOrigin onto newDestination axis by axis,
		/// with no rotation. Example: x from 100..300 onto 0..200 gives M11 = (0 - 200) / (100 -
		/// 300) = 1 and TX = 0 - 100 * 1 = -100. A span under 0.001 keeps scale 1 so there is no
		/// division by almost zero.
		/// </summary>
		PdfMatrix getRootTransforms(double[] tileOrigin, double[] newDestination)
		{
			int x1 = 0, y1 = 1, x2 = 2, y2 = 3;
			var transform = new PdfMatrix();

			double sx = tileOrigin[x1] - tileOrigin[x2];
			transform.M11 = Math.Abs(sx) < 0.001f ? 1 : (newDestination[x1] - newDestination[x2]) / sx;
			sx = tileOrigin[y1] - tileOrigin[y2];
			transform.M22 = Math.Abs(sx) < 0.001f ? 1 : (newDestination[y1] - newDestination[y2]) / sx;
			transform.TX = newDestination[x1] - tileOrigin[x1] * transform.M11;
			transform.TY = newDestination[y1] - tileOrigin[y1] * transform.M22;
			transform.M12 = 0;
			transform.M21 = 0;

			return transform;
		}

		///<lead>
		/// Stores rendering surface tile as a pattern and pops current graphics state from the stack.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the path rendering and pattern information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			GraphicPattern pattern = node.DisplayItem as GraphicPattern;

			// The finished tile becomes pattern.Tile and is cached under the pattern;
			// fillPatternBlit pins it again when it blits.
			_renderingSurface.Unpin();
			pattern.Tile = _renderingSurface;

			renderingCache[pattern] = _renderingSurface;

			// The tile's SKSurface is disposed, and the parent target and matrix come back from
			// the stacks.
			_surface.Dispose();
			_surface = _surfaceStack.Pop();
			_canvas = _canvasStack.Pop();
			_renderingSurface = _renderingSurfaceStack.Pop();
			_renderingMatrix = _matrixStack.Pop();
		}

		///<lead>
		/// Renders pattern.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the path rendering and pattern information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void RenderPattern(PdfRenderNode node, Dictionary<object, object> renderingCache)
		{
			// DisplayItem holds the path at index 0 and the pattern at index 1; without a tile
			// from a BeginPatternTile/EndPatternTile pair nothing is drawn.
			object[] o = node.DisplayItem as object[];

			GraphicPath path = o[0] as GraphicPath;
			GraphicPattern pattern = o[1] as GraphicPattern;

			if (pattern == null || pattern.Tile == null)
			{
				return;
			}
				
			PdfRenderingSurface b = pattern.Tile;
			fillPatternBlit(node, pattern, node.Alpha);
	
		}

		/// <summary>
		/// Tiles the pattern over the current device clip on a scratch surface the size of the
		/// clip, then draws that surface onto the canvas in one step. An empty clip returns at
		/// once.
		/// </summary>
		void fillPatternBlit(PdfRenderNode node, GraphicPattern pattern, double imageOpacity)
		{
			var clipBounds = _canvas.DeviceClipBounds;

			if (clipBounds.Width == 0 || clipBounds.Height == 0)
				return;

			BoundingBox clipRectangle = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

			PdfRenderingSurface tile = pattern.Tile;

			// Uses the Init matrix rather than _renderingMatrix, so the pattern grid stays fixed
			// to the page.
			PdfMatrix patternMatrix = new PdfMatrix(_baseRenderingMatrix);
			patternMatrix.Multiply(pattern.Matrix);

			bool simple;
			// Simple means the box is exactly one step cell at the origin and the matrix neither
			// scales nor rotates by 90 degrees; then cells sit sizex by sizey pixels apart and the
			// range can be checked in integer steps.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				!patternMatrix.IsScaled() && !patternMatrix.Is90Rotated())
			{
				simple = true;
			}
			else
			{
				simple = false;
			}

			PdfMatrix patternCTM = patternMatrix;

			double[] newOrigin = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double sizex = newOrigin[2] - newOrigin[0];
			double sizey = newOrigin[3] - newOrigin[1];


			// Truncated sizes are raised to at least 1 pixel because they divide the clip offsets
			// in the simple branch.
			int szw = (int)sizex;
			int szh = (int)sizey;

			if (szw == 0)
			{
				szw = 1;
			}
			if (szh == 0)
			{
				szh = 1;
			}

			// The inverse maps the clip back into pattern space to find which cells can touch it.
			PdfMatrix reversed = new PdfMatrix(patternMatrix);
			reversed.Invert();

			var devSpace = reversed.TransformRectangle(clipRectangle.X1, clipRectangle.Y1, clipRectangle.X2, clipRectangle.Y2);

			// Cell index ranges whose box can overlap the clip, widened by one box size: with a
			// clip from 0 to 250 in pattern space, Bbox 0..50 and XStep 50, x1 = floor(-50 / 50) =
			// -1 and x2 = ceil(250 / 50) = 5.
			int x1 = (int)(Math.Floor((devSpace[0] - pattern.Bbox[2]) / pattern.XStep));
			int x2 = (int)(Math.Ceiling((devSpace[2] - pattern.Bbox[0]) / pattern.XStep));
			int y1 = (int)(Math.Floor((devSpace[1] - pattern.Bbox[3]) / pattern.YStep));
			int y2 = (int)(Math.Ceiling((devSpace[3] - pattern.Bbox[1]) / pattern.YStep));



			if (simple)
			{
				int tTX = (int)(patternMatrix.TX + 0.5);
				int tTY = (int)(patternMatrix.TY + 0.5);

				// C# integer division truncates toward zero, so an edge left of the grid origin
				// steps down one more: X1 = 5, tTX = 30 and szw = 20 give -25 / 20 = -1, corrected
				// to -2. These checks only widen the ranges, never narrow them.
				int left = (clipRectangle.X1 - tTX) / szw;
				if (clipRectangle.X1 < tTX)
					left--;

				if (left < x1)
					x1 = left;

				// The right, bottom and top edges get the same correction; an edge exactly on or
				// before the origin also steps down.
				int right = (clipRectangle.X2 - tTX) / szw;
				if (clipRectangle.X2 <= tTX)
					right--;

				if (right > x2)
					x2 = right;

				int bottom = (clipRectangle.Y1 - tTY) / szh;
				if (clipRectangle.Y1 < tTY)
					bottom--;

				if (bottom < y1)
					y1 = bottom;

				int top = (clipRectangle.Y2 - tTY) / szh;
				if (clipRectangle.Y2 <= tTY)
					top--;

				if (top > y2)
					y2 = top;

			}

			// Device offset of the box corner from the transformed pattern origin; the general
			// case adds it to each cell origin.
			double trueSizeX = newOrigin[0] - patternMatrix.TX;
			double trueSizeY = newOrigin[1] - patternMatrix.TY;

			// Scratch surface the size of the clip, premultiplied BGRA, that collects all tile
			// copies before one composite onto the canvas.
			PdfRenderingSurface tileSurface = _renderingSurface.CreateCompatibleSurface(0, 0, clipRectangle.Width, clipRectangle.Height);
			var imageInfo = new SKImageInfo(tileSurface.Width, tileSurface.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
			var skSurface = SKSurface.Create(imageInfo, tileSurface.Pin(), tileSurface.Width * 4);
			var canvas = skSurface.Canvas;

			// A nonzero ArgbFill recolors the tile's opaque pixels before any copy is made.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixelsInNativeFormat(pattern.ArgbFill);
			}

			// If the first cell starts right of the clip edge, one more cell is added on the left,
			// and likewise on the top, so the edge is covered.
			int posOnFrameX = (int) (patternMatrix.TX + x1 * sizex - clipRectangle.X1 + 0.5);

			if (posOnFrameX > 0)
				x1--;

			int posOnFrameY = (int) (patternMatrix.TY + y1 * sizey - clipRectangle.Y1 + 0.5);

			if (posOnFrameY > 0)
				y1--;

			imageInfo = new SKImageInfo (tile.Width, tile.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
			using (SKBitmap source = new SKBitmap (imageInfo)) {
				source.SetPixels (tile.Pin ());
				if (simple)
				{
					// Each column's position is recomputed from its index; columns wholly left of
					// the clip, or at or past its right edge, are skipped.
					for (int i = x1; i <= x2; i++)
					{
						posOnFrameX = (int)(patternMatrix.TX + i * sizex - clipRectangle.X1 + 0.5);

						if (posOnFrameX + pattern.Tile.Bounds.Width < 0)
							continue;

						if (posOnFrameX >= clipRectangle.Width)
							continue;

						int x;
						int tileWidth;
						int offsetX;


						// A tile cut by the left edge is copied from source column -posOnFrameX:
						// posOnFrameX = -12 with a 40-pixel tile copies 28 columns starting at
						// column 12 to frame column 0. Copies running past the right edge are
						// narrowed to fit.
						if (posOnFrameX < 0)
						{
							x = -posOnFrameX;
							offsetX = 0;
							tileWidth = pattern.Tile.Bounds.Width + posOnFrameX;
						}
						else
						{
							x = 0;
							offsetX = posOnFrameX;
							tileWidth = pattern.Tile.Bounds.Width;
						}

						if (offsetX + tileWidth > clipRectangle.Width)
							tileWidth = clipRectangle.Width - offsetX;

						// Rows follow the same rule for the top edge; the source rectangle runs to
						// the tile bottom while the destination height is tileHeight.
						for (int ymin = y1; ymin <= y2; ymin++)
						{
							posOnFrameY = (int)(patternMatrix.TY + ymin * sizey - clipRectangle.Y1 + 0.5);

							if (posOnFrameY + pattern.Tile.Bounds.Height < 0)
								continue;

							if (posOnFrameY >= clipRectangle.Height)
								continue;

							int y;
							int offsetY;
							int tileHeight;

							if (posOnFrameY < 0)
							{
								y = -posOnFrameY;
								offsetY = 0;
								tileHeight = pattern.Tile.Bounds.Height - y;
							}
							else
							{
								y = 0;
								offsetY = posOnFrameY;
								tileHeight = pattern.Tile.Bounds.Height;
							}

							canvas.DrawBitmap(source, new SKRect (x, y, x + tileWidth, source.Height), new SKRect(offsetX, offsetY, offsetX + tileWidth, offsetY + tileHeight), null);
						}
					}

				} else {
					// General case: each cell origin (i * XStep, j * YStep) goes through the
					// pattern matrix, is shifted by the box offset and made relative to the clip
					// corner, then trimmed at the edges as above.
					for (int i = x1; i <= x2; i++)
					{
						for (int ymin = y1; ymin <= y2; ymin++)
						{
							double fx = i * pattern.XStep;
							double fy = ymin * pattern.YStep;

							patternMatrix.TransformPoint(ref fx, ref fy);
							posOnFrameX = (int)(fx + trueSizeX + 0.5) - clipRectangle.X1;

							if (posOnFrameX + pattern.Tile.Width < 0)
								continue;

							if (posOnFrameX >= clipRectangle.Width)
								continue;

							posOnFrameY = (int)(fy + trueSizeY + 0.5) - clipRectangle.Y1;

							if (posOnFrameY + pattern.Tile.Height < 0)
								continue;

							if (posOnFrameY >= clipRectangle.Height)
								continue;

							int x;
							int tileWidth;
							int offsetX;


							if (posOnFrameX < 0)
							{
								x = -posOnFrameX;
								offsetX = 0;
								tileWidth = pattern.Tile.Width + posOnFrameX;
							}
							else
							{
								x = 0;
								offsetX = posOnFrameX;
								tileWidth = pattern.Tile.Width;
							}

							if (offsetX + tileWidth > clipRectangle.Width)
								tileWidth = clipRectangle.Width - offsetX;

							int y;
							int tileHeight;
							int offsetY;

							if (posOnFrameY < 0)
							{
								y = -posOnFrameY;
								offsetY = 0;
								tileHeight = pattern.Tile.Height - y;
							}
							else
							{
								y = 0;
								offsetY = posOnFrameY;
								tileHeight = pattern.Tile.Height;
							}

							canvas.DrawBitmap(source, new SKRect(x, y, x + tileWidth, source.Height), new SKRect(offsetX, offsetY, offsetX + tileWidth, offsetY + tileHeight), null);
						}
					}
				}
		
			}

			// The finished frame is drawn with the identity matrix at the clip corner, inside the
			// same mask layer sequence as the other draw methods.
			var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
				? node.SoftMask.SoftMaskSurface[this._threadID] as PdfGray8RenderingSurface
				: null;

			if (softMask != null)
			{

				int layer = _canvas.SaveLayer();

				_canvas.SetMatrix (SKMatrix.MakeIdentity ());
				_canvas.ClipRect(new SKRect(
					softMask.Bounds.X1,
					softMask.Bounds.Y1,
					softMask.Bounds.X2,
					softMask.Bounds.Y2));
			}
				

			using (SKPaint ipaint = new SKPaint()) {
				ipaint.BlendMode = GetBlendMode (node);

				_canvas.SetMatrix (SKMatrix.MakeIdentity ());
				_canvas.DrawSurface(skSurface, new SKPoint ((float)clipRectangle.X1, (float)clipRectangle.Y1), ipaint);
			}

			if (softMask != null)
			{
				using(SKPaint paint = new SKPaint ()) {
					paint.BlendMode = SKBlendMode.DstOut;
					using(SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
					{
						b.SetPixels (softMask.Pin ());
						_canvas.SetMatrix (SKMatrix.MakeIdentity ());
						_canvas.DrawBitmap (b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
						_canvas.Restore ();

						softMask.Unpin ();
					}
				}
			}

			// Releases both pins and the scratch Skia surface; the tile itself stays cached on the
			// pattern.
			tile.Unpin();
			tileSurface.Unpin();
			skSurface.Dispose ();
		}

		///<lead>
		/// Pushes current graphics state to the stack and creates a surface that can be used as a soft mask surface in the subsequent rendering operations.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the soft mask information.
		/// </param>
		/// <param name="sx">
		/// The horizontal resolution scale that is used for rendering the stroked path for image resolution scaling.
		/// </param>
		/// <param name="sy">
		/// The vertical resolution scale that is used for rendering the stroked path for image resolution scaling.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void BeginSoftMask(PdfRenderNode node, double sx, double sy)
		{
			// Saves the parent drawing target; EndSoftMask pops all four.
			_surfaceStack.Push(_surface);
			_canvasStack.Push(_canvas);
			_matrixStack.Push(_renderingMatrix);
			_renderingSurfaceStack.Push(_renderingSurface);

			// DisplayItem holds the soft mask at index 0 and its user-space box at index 1.
			object[] o = node.DisplayItem as object[];
			GraphicSoftMask gSoftMask = o[0] as GraphicSoftMask;

			double[] nodeBoundingBox = o[1] as double[];

			// All four corners go through the CTM and the rendering matrix, and their minimum and
			// maximum give the device box, which stays correct under rotation or skew.
			double x1 = Math.Min(nodeBoundingBox[0], nodeBoundingBox[2]);
			double x2 = Math.Max(nodeBoundingBox[0], nodeBoundingBox[2]);
			double y1 = Math.Min(nodeBoundingBox[1], nodeBoundingBox[3]);
			double y2 = Math.Max(nodeBoundingBox[1], nodeBoundingBox[3]);

			PdfPoint p1 = new PdfPoint(x1, y1);
			PdfPoint p2 = new PdfPoint(x2, y1);
			PdfPoint p3 = new PdfPoint(x1, y2);
			PdfPoint p4 = new PdfPoint(x2, y2);

			p1 = node.CTM.TransformPoint(p1);
			p2 = node.CTM.TransformPoint(p2);
			p3 = node.CTM.TransformPoint(p3);
			p4 = node.CTM.TransformPoint(p4);

			p1 = _renderingMatrix.TransformPoint(p1);
			p2 = _renderingMatrix.TransformPoint(p2);
			p3 = _renderingMatrix.TransformPoint(p3);
			p4 = _renderingMatrix.TransformPoint(p4);

			var l = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
			var b = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
			var r = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
			var t = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

			BoundingBox bounding = new BoundingBox(l, b, r, t);
			var clipping = _canvas.DeviceClipBounds;
			BoundingBox clipRectangle = new BoundingBox(clipping.Left, clipping.Top, clipping.Right, clipping.Bottom);

			// Only the part inside the current device clip gets pixels.
			bounding = BoundingBox.Intersect(bounding, clipRectangle);

			// A new matrix is made before the shift below, so the matrix pushed on the stack is
			// not moved.
			_renderingMatrix = new PdfMatrix(_renderingMatrix);

			// An empty box gives a 1 by 1 canvas that draws nothing and a null _surface, which
			// tells EndSoftMask to dispose only the canvas; no per-thread mask surface is stored
			// in this case.
			if (bounding.Width <= 0 || bounding.Height <= 0)
			{
				_surface = null;
				_canvas = new SKNoDrawCanvas(1, 1);
			}
			else
			{
				// The mask content is drawn into its own surface the size of the box, and the
				// matrix shift puts the box corner at pixel (0, 0): a box starting at (300, 120)
				// lowers TX by 300 and TY by 120.
				PdfRenderingSurface softMaskSurface = _renderingSurface.CreateCompatibleSurface(0, 0, bounding.Width, bounding.Height);

				var imageInfo = new SKImageInfo(softMaskSurface.Width, softMaskSurface.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
				_surface = SKSurface.Create(imageInfo, softMaskSurface.Pin(), softMaskSurface.Width * 4);
				_canvas = _surface.Canvas;
				_canvas.ClipRect(new SKRect(0, 0, bounding.Width, bounding.Height));

				_renderingMatrix.TX -= bounding.X1;
				_renderingMatrix.TY -= bounding.Y1;

				// Stored per thread so EndSoftMask, and later draws on the same thread, find this
				// surface and its device bounds.
				gSoftMask.SoftMaskSurface[_threadID] = softMaskSurface;
				gSoftMask.SoftMaskBounds[_threadID] = bounding;
			}

			// A luminosity mask starts from its opaque backdrop color, converted to RGB through
			// the group color space, or through gray when the group has none.
			if (gSoftMask.Luminosity)
			{
				var cs = gSoftMask.Group.ColorSpace;

				if (cs == null)
				{
					cs = PdfGrayColorSpace.Instance;
				}

				byte[] c = new byte[3];

				cs.ConvertToRgb(gSoftMask.BackdropColor, 0, c, 0, _threadID);

				_canvas.Clear(new SKColor(c[0], c[1], c[2]));
			}
		}

		///<lead>
		/// Pops surface and converts it to soft mask.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the soft mask information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void EndSoftMask(PdfRenderNode node)
		{
			// Here DisplayItem is the GraphicSoftMask itself, not the array BeginSoftMask reads.
			GraphicSoftMask gSoftMask = node.DisplayItem as GraphicSoftMask;

			var parentCanvas = _canvasStack.Pop();
			var parentSurface = _surfaceStack.Pop();

			_renderingSurface = _renderingSurfaceStack.Pop();

			PdfRenderingSurface softMaskSurface = null;
			BoundingBox sb = null;

			softMaskSurface = gSoftMask.SoftMaskSurface[_threadID];
			sb = gSoftMask.SoftMaskBounds[_threadID];

			if (softMaskSurface != null)
			{
				// Converts the drawn content to a gray mask by luminosity or by alpha, as
				// gSoftMask.Luminosity selects, tags it with the device bounds saved by
				// BeginSoftMask, and expands it to the parent clip.
				var maskSurface = softMaskSurface.ConvertToSoftMask(gSoftMask.Luminosity);
				(maskSurface as PdfRenderingSurface).Bounds = sb;
				var clip = parentCanvas.DeviceClipBounds;

				BoundingBox clipspace = new BoundingBox(clip.Left, clip.Top, clip.Right, clip.Bottom);

				maskSurface = maskSurface.Expand(clipspace);

				// When a transfer function is present, it is applied to the gray values before the
				// inversion below.
				if (gSoftMask.TransferFunction != null)
				{
					maskSurface.ApplyTransferFunction(gSoftMask.TransferFunction);
				}

				// Each byte becomes 255 minus itself, so 200 becomes 55, so that drawing it with
				// DstOut keeps the destination in proportion to the original mask value.
				PdfGray8RenderingSurface afm = (maskSurface as PdfGray8RenderingSurface);
				byte[] a = afm.Bitmap;
				for (int i = 0; i < a.Length; i++)
					a[i] = (byte)(255 - a[i]);

				// The per-thread slot now holds the finished gray mask that the draw methods read.
				gSoftMask.SoftMaskSurface[_threadID] = afm;
			}

			// A null surface means BeginSoftMask made the no-draw canvas; otherwise the Skia
			// surface and the pin on the mask buffer are released.
			if (_surface == null)
			{
				_canvas.Dispose();
			}
			else
			{
				_surface.Dispose();
				softMaskSurface.Unpin();
			}

			_canvas = parentCanvas;
			_surface = parentSurface;

			_renderingMatrix = _matrixStack.Pop();
		}

		///<lead>
		/// Sets the active soft mask of the rendering surface.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the soft mask information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void SetSoftMask(PdfRenderNode node)
		{
		}

		///<lead>
		/// Pushes current graphics state to the stack and creates a surface that is defined at the transparency group bounding box.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the path rendering and pattern information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy)
		{
			// Saves the parent drawing target; EndTransparencyGroup pops all four.
			_surfaceStack.Push(_surface);
			_canvasStack.Push(_canvas);
			_matrixStack.Push(_renderingMatrix);
			_renderingSurfaceStack.Push(_renderingSurface);

			// Here the group is at index 0 and its user-space box at index 2.
			object[] o = node.DisplayItem as object[];
			PdfTransparencyGroup transparencyGroup = o[0] as PdfTransparencyGroup;
			double[] nodeBoundingBox = o[2] as double[];

			// Device box from all four transformed corners, cut to the current clip, as in
			// BeginSoftMask.
			double x1 = Math.Min(nodeBoundingBox[0], nodeBoundingBox[2]);
			double x2 = Math.Max(nodeBoundingBox[0], nodeBoundingBox[2]);
			double y1 = Math.Min(nodeBoundingBox[1], nodeBoundingBox[3]);
			double y2 = Math.Max(nodeBoundingBox[1], nodeBoundingBox[3]);

			PdfPoint p1 = new PdfPoint(x1, y1);
			PdfPoint p2 = new PdfPoint(x2, y1);
			PdfPoint p3 = new PdfPoint(x1, y2);
			PdfPoint p4 = new PdfPoint(x2, y2);

			p1 = node.CTM.TransformPoint(p1);
			p2 = node.CTM.TransformPoint(p2);
			p3 = node.CTM.TransformPoint(p3);
			p4 = node.CTM.TransformPoint(p4);

			p1 = _renderingMatrix.TransformPoint(p1);
			p2 = _renderingMatrix.TransformPoint(p2);
			p3 = _renderingMatrix.TransformPoint(p3);
			p4 = _renderingMatrix.TransformPoint(p4);

			var l = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
			var b = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
			var r = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
			var t = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

			BoundingBox bounding = new BoundingBox(l, b, r, t);
			var clipping = _canvas.DeviceClipBounds;
			BoundingBox clipRectangle = new BoundingBox(clipping.Left, clipping.Top, clipping.Right, clipping.Bottom);

			bounding = BoundingBox.Intersect(bounding, clipRectangle);

			// A new matrix, so the shift below leaves the pushed parent matrix unchanged.
			_renderingMatrix = new PdfMatrix(_renderingMatrix);

			SKImageInfo imageInfo;

			// An empty box still gets a real 1 by 1 surface, so EndTransparencyGroup takes its
			// normal path and composites that single pixel.
			if (bounding.Width <= 0 || bounding.Height <= 0)
			{
				_renderingSurface = _renderingSurface.CreateCompatibleSurface(0, 0, 1, 1, false);
				imageInfo = new SKImageInfo(_renderingSurface.Width, _renderingSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
				_surface = SKSurface.Create(imageInfo, _renderingSurface.Pin(), _renderingSurface.Width * 4);
				_canvas = _surface.Canvas;
			}
			else
			{
				bool clearForAliasing = !transparencyGroup.Isolated && node.BlendMode == PdfBlendMode.Normal;
				// The surface is placed at the box corner, so its Bounds tell EndTransparencyGroup
				// where to draw it back; the matrix shift makes the box corner its pixel (0, 0).
				PdfRenderingSurface transparencyGroupSurface = _renderingSurface.CreateCompatibleSurface(bounding.X1, bounding.Y1, bounding.Width, bounding.Height, clearForAliasing);
				imageInfo = new SKImageInfo(transparencyGroupSurface.Width, transparencyGroupSurface.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
				_surface = SKSurface.Create(imageInfo, transparencyGroupSurface.Pin(), transparencyGroupSurface.Width * 4);
				_canvas = _surface.Canvas;
				_canvas.ClipRect(new SKRect(0, 0, bounding.Width, bounding.Height));

				_renderingMatrix.TX -= bounding.X1;
				_renderingMatrix.TY -= bounding.Y1;

				_renderingSurface = transparencyGroupSurface;
			}
		}

		///<lead>
		/// Pops surface from the top of the stack and updates current graphics rendering surface and state.
		/// </lead>
		/// <param name="node">
		/// The rendering node which holds the transparency group information.
		/// </param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void EndTransparencyGroup(PdfRenderNode node)
		{
			PdfTransparencyGroup transparencyGroup = node.DisplayItem as PdfTransparencyGroup;

			// Pops the parent canvas and surface first; the group's own surface and rendering
			// surface stay current until they are composited.
			var parentCanvas = _canvasStack.Pop();
			var parentSurface = _surfaceStack.Pop();

			if (_surface == null)
			{
				_canvas.Dispose();
			}
			else
			{
				BoundingBox bounds = _renderingSurface.Bounds;
				// Group opacity is applied to the group pixels before compositing, rounded to a
				// byte: Alpha 0.25 gives 64.
				if (node.Alpha != 1)
				{
					_renderingSurface.AdjustAlpha((byte)(node.Alpha * 255 + .5f));
				}

				var softMask = node.SoftMask != null && node.SoftMask.SoftMaskSurface != null
					? node.SoftMask.SoftMaskSurface[_threadID] as PdfGray8RenderingSurface
					: null;

				// Same mask layer sequence as the draw methods, applied on the parent canvas.
				if (softMask != null)
				{

					int layer = parentCanvas.SaveLayer();

					parentCanvas.SetMatrix (SKMatrix.MakeIdentity ());
					parentCanvas.ClipRect(new SKRect(
						softMask.Bounds.X1,
						softMask.Bounds.Y1,
						softMask.Bounds.X2,
						softMask.Bounds.Y2));
				}

				using (SKPaint paint = new SKPaint ()) {
					paint.BlendMode = GetBlendMode (node);
					parentCanvas.SetMatrix (SKMatrix.MakeIdentity ());
					// Drawn with the identity matrix at Bounds.X1, Bounds.Y1, the device position
					// chosen in BeginTransparencyGroup.
					parentCanvas.DrawSurface (_surface, new SKPoint ((float)bounds.X1, (float)bounds.Y1), paint);
				}

				if (softMask != null)
				{
					using(SKPaint paint = new SKPaint ()) {
						paint.BlendMode = SKBlendMode.DstOut;
						using(SKBitmap b = new SKBitmap(softMask.Width, softMask.Height, SKColorType.Alpha8, SKAlphaType.Premul))
						{
							b.SetPixels (softMask.Pin ());
							parentCanvas.SetMatrix (SKMatrix.MakeIdentity ());
							parentCanvas.DrawBitmap (b, softMask.Bounds.X1, softMask.Bounds.Y1, paint);
							parentCanvas.Restore ();

							softMask.Unpin ();
						}
					}
				}
				// The group surface is disposed and unpinned before the parent state comes back
				// from the stacks.
				_surface.Dispose();
				_renderingSurface.Unpin();
			}

			_renderingSurface = _renderingSurfaceStack.Pop();
			_canvas = parentCanvas;
			_surface = parentSurface;
			_renderingMatrix = _matrixStack.Pop();
		}
	}
}
