/*
 * Turns PDF page drawing callbacks into a tree of WPF elements: most overrides first call the base
 * method, then read the item it leaves in handlerPosition and build a Path, Image, Rectangle or
 * nested Canvas under _currentCanvas, and finally reset handlerPosition to messageEnabled. Clips,
 * clip strokes, pattern cells and soft masks push new canvases onto _canvasStack. A one-slot
 * counter per save level records how many clip canvases to pop when that level is restored.
 * Coordinates pass through _currentBaseMatrix, which maps the page into a top-left, y-flipped
 * device space. Pattern cells and soft masks swap that matrix, store the old one in the parent
 * canvas Tag, and their closing methods read it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Xaml;
using System.Windows;
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	 /// <summary>
	 /// Builds the canvas tree for one page; GetRenderingResult returns the root once every pushed
	 /// canvas has been popped again.
	 /// </summary>
	 internal class NetworkStream : FileProvider
	{
		/// <summary>
		/// Device width of the page; the constructor swaps width and height for quarter-turn
		/// rotations.
		/// </summary>
		private double _width;

		private double _height;

		/// <summary>
		/// Output buffer for ConvertToRgb; only the first three bytes are read as R, G and B.
		/// </summary>
		private byte[] _colorBuffer;

		/// <summary>
		/// Bounds of the most recent clip or clip stroke in device space; shadings and pattern
		/// fills use it as the area to paint, and a restore resets it to the whole page.
		/// </summary>
		private Rect _lastRect;

		private PdfRendererSettings _rendererSettings;

		/// <summary>
		/// The bottom entry is the root page canvas created in the constructor; clips, pattern
		/// cells and soft masks push above it.
		/// </summary>
		private Stack<Canvas> _canvasStack;

		/// <summary>
		/// One int[1] per save level holding the number of clip canvases pushed at that level; an
		/// array is used so Peek()[0]++ changes the entry in place without popping it.
		/// </summary>
		private Stack<int[]> _canvasLevelCounterStack;

		private Canvas _currentCanvas;

		/// <summary>
		/// Canvas made by the last clip with clone set, so later clone clips are unioned into its
		/// Clip instead of nesting another canvas; cleared on restore.
		/// </summary>
		private Canvas _currentClipCanvas;

		/// <summary>
		/// Maps user space to the device space of the canvas currently being filled; replaced while
		/// a pattern cell or soft mask is open.
		/// </summary>
		private PdfMatrix _currentBaseMatrix;

		/// <summary>
		/// Copy of the base matrix that pattern fills use as pattern space; only the constructor
		/// and soft mask setup assign it.
		/// </summary>
		private PdfMatrix _currentMatrix;

		/// <summary>
		/// Pages rotated by 90 or 270 degrees get swapped sides, so a 612 by 792 page at rotate 90
		/// gives a 792 by 612 canvas; any rotate value outside 0 and ±180 takes the swapped branch.
		/// </summary>
		internal NetworkStream(PdfRendererSettings rendererSettings, PdfStandardRectangle pageSize, int rotate)
			: base(null)
		{
			_rendererSettings = rendererSettings;
			_canvasStack = new Stack<Canvas>();
			Canvas canvas = new Canvas();
			_canvasStack.Push(canvas);
			if (rotate == 0 || rotate == 180 || rotate == -180)
			{
				_width = pageSize.Width;
				_height = pageSize.Height;
			}
			else
			{
				_width = pageSize.Height;
				_height = pageSize.Width;
			}
			canvas.Width = _width;
			canvas.Height = _height;
			// Clips the root canvas to the page so content that falls outside the page is not
			// shown.
			canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, _width, _height));
			_currentBaseMatrix = CalculatePageCTM(pageSize.LLX, pageSize.LLY, pageSize.URX, pageSize.URY, rotate);
			_currentMatrix = new PdfMatrix(_currentBaseMatrix);
			_currentCanvas = canvas;
			_colorBuffer = new byte[16384];
			_canvasLevelCounterStack = new Stack<int[]>();
			// Counter for the page level itself, so the first restore has an entry to pop.
			_canvasLevelCounterStack.Push(new int[1]);
			_lastRect = new Rect(0.0, 0.0, _width, _height);
		}

		/// <summary>
		/// Returns the top of the stack, which is the innermost open canvas while drawing is still
		/// in progress.
		/// </summary>
		internal Canvas GetRenderingResult()
		{
			return _canvasStack.Peek();
		}

		/// <summary>
		/// num and num2 are both 1.0, so each Scale only flips the sign of one axis; the cases
		/// combine that flip with a translation by a crop box corner and, for quarter turns, a
		/// rotation. A rotate value not listed returns the identity matrix.
		/// </summary>
		internal PdfMatrix CalculatePageCTM(double cropBoxLLX, double cropBoxLLY, double cropBoxURX, double cropBoxURY, int rotate)
		{
			double num = 1.0;
			double num2 = 1.0;
			PdfMatrix result = new PdfMatrix();
			switch (rotate)
			{
			case 90:
			case -270:
				result.Rotate(90.0);
				result.Scale(num, 0.0 - num2);
				result.Translate(-cropBoxLLX, -cropBoxLLY);
				break;
			case 0:
				result.Translate(0.0 - cropBoxLLX, cropBoxURY);
				result.Scale(num, 0.0 - num2);
				break;
			case 180:
			case -180:
				result.Scale(0.0 - num, num2);
				result.Translate(0.0 - cropBoxURX, -cropBoxLLY);
				break;
			case -90:
			case 270:
				result.Rotate(-90.0);
				result.Scale(num, 0.0 - num2);
				result.Translate(0.0 - cropBoxURX, 0.0 - cropBoxURY);
				break;
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanBuilder(PdfRenderingGraphicsState graphicState)
		{
			base.CleanBuilder(graphicState);
			// A new save level starts with no clip canvases; BuildResource pops this counter on
			// the matching restore.
			_canvasLevelCounterStack.Push(new int[1]);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildResource(PdfRenderingGraphicsState graphicState)
		{
			// Clip canvases pushed since the matching save are popped, so drawing returns to the
			// canvas active before them; they stay in the tree as children. For example, two clips
			// at one level leave a count of 2, and two canvases are popped. If there are more
			// restores than saves, the Count check pops nothing.
			base.BuildResource(graphicState);
			if (_canvasLevelCounterStack.Count > 0)
			{
				int[] array = _canvasLevelCounterStack.Pop();
				while (array[0] > 0)
				{
					_canvasStack.Pop();
					array[0]--;
				}
			}
			_currentCanvas = _canvasStack.Peek();
			// After a restore the clip area is the whole page again, and later clone clips start a
			// new canvas.
			_lastRect = new Rect(0.0, 0.0, _width, _height);
			_currentClipCanvas = null;
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindPage(PdfRenderingGraphicsState graphicState)
		{
			base.FindPage(graphicState);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckEditor(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, bool stroke)
		{
			// When graphics are disabled nothing is built and the base method is not called.
			if (!_rendererSettings.RenderGraphics)
			{
				return;
			}
			base.UncheckEditor(graphicsPath, graphicState, stroke);
			handlerPosition.ColorSpace.ConvertToRgb(handlerPosition.Color, 0, _colorBuffer, 0);
			PdfMatrix ctm = new PdfMatrix(_currentBaseMatrix);
			ctm.Multiply(handlerPosition.CTM);
			double num = graphicState.LineWidth;
			// Stroke widths whose scaled size falls under 0.3 are widened so num times num2
			// becomes 1. For example, a width of 0.1 with a factor of 2 gives 0.2, so num becomes
			// 0.5.
			double num2 = SymbolToken.QuoteAction(ctm);
			if (num * num2 < 0.3)
			{
				num = 1.0 / num2;
			}
			// The geometry is built with an identity matrix and ctm goes into RenderTransform, so
			// WPF scales the stroke thickness together with the path.
			Path path = DeviceQueue.CopyAddin(handlerPosition.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
			// Alpha is rounded to the nearest byte, so a StrokeAlpha of 0.5 gives 128.
			path.Stroke = new SolidColorBrush(Color.FromArgb((byte)(graphicState.StrokeAlpha * 255.0 + 0.5), _colorBuffer[0], _colorBuffer[1], _colorBuffer[2]));
			path.StrokeThickness = num;
			path.StrokeMiterLimit = graphicState.MiterLimit;
			// Line join and cap enums are used as indexes into DeviceQueue lookup tables.
			path.StrokeLineJoin = DeviceQueue.logPosition[(int)graphicState.LineJoin];
			path.StrokeStartLineCap = DeviceQueue.managerInitialized[(int)graphicState.LineCap];
			path.StrokeEndLineCap = DeviceQueue.managerInitialized[(int)graphicState.LineCap];
			if (graphicState.DashPattern != null && graphicState.DashPattern.Length != 0)
			{
				path.StrokeDashArray = new DoubleCollection(graphicState.DashPattern);
				path.StrokeDashOffset = graphicState.DashPhase;
				path.StrokeDashCap = DeviceQueue.managerInitialized[(int)graphicState.LineCap];
			}
			path.RenderTransform = new MatrixTransform(ctm.M11, ctm.M12, ctm.M21, ctm.M22, ctm.TX, ctm.TY);
			// When a soft mask has produced a bitmap, the path is wrapped in a page-sized canvas
			// whose opacity mask is that bitmap. The bitmap is placed at the mask Bounds, so
			// bounds (10,20,110,70) give a viewport at (10,20) that is 100 wide and 50 high.
			if (graphicState.SavePlugin != null && graphicState.SavePlugin.Canvas != null)
			{
				Canvas canvas = new Canvas();
				canvas.Width = _width;
				canvas.Height = _height;
				canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, _width, _height));
				ImageBrush opacityMask = new ImageBrush
				{
					ImageSource = (graphicState.SavePlugin.Canvas as WriteableBitmap),
					Viewport = new Rect(graphicState.SavePlugin.Bounds[0], graphicState.SavePlugin.Bounds[1], graphicState.SavePlugin.Bounds[2] - graphicState.SavePlugin.Bounds[0], graphicState.SavePlugin.Bounds[3] - graphicState.SavePlugin.Bounds[1]),
					ViewportUnits = BrushMappingMode.Absolute
				};
				canvas.OpacityMask = opacityMask;
				canvas.Children.Add(path);
				_currentCanvas.Children.Add(canvas);
				Canvas.SetLeft(canvas, 0.0);
				Canvas.SetTop(canvas, 0.0);
			}
			else
			{
				_currentCanvas.Children.Add(path);
			}
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceNode(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, PdfFillMode fillrule, bool clone)
		{
			// clone selects which setting applies: with clone set the fill is checked against
			// RenderText, otherwise against RenderGraphics.
			if (!_rendererSettings.RenderGraphics && !clone)
			{
				return;
			}
			if (!_rendererSettings.RenderText && clone)
			{
				return;
			}
			base.ReduceNode(graphicsPath, graphicState, fillrule, clone);
			handlerPosition.ColorSpace.ConvertToRgb(handlerPosition.Color, 0, _colorBuffer, 0);
			PdfMatrix ctm = new PdfMatrix(_currentBaseMatrix);
			ctm.Multiply(handlerPosition.CTM);
			// Here ctm is applied to the geometry itself, since a fill has no thickness to scale.
			// The fill rule table is indexed by bit 1 of Flags, so Flags 6 gives index 1 and Flags
			// 4 gives index 0.
			Path path = DeviceQueue.CopyAddin(handlerPosition.DisplayItem as GraphicPath, ctm, false, true, DeviceQueue.pathHeader[((int)handlerPosition.Flags & 2) >> 1 & 1]);
			path.Fill = new SolidColorBrush(Color.FromArgb((byte)(graphicState.FillAlpha * 255.0 + 0.5), _colorBuffer[0], _colorBuffer[1], _colorBuffer[2]));
			if (graphicState.SavePlugin != null && graphicState.SavePlugin.Canvas != null)
			{
				Canvas canvas = new Canvas();
				canvas.Width = _width;
				canvas.Height = _height;
				canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, _width, _height));
				ImageBrush opacityMask = new ImageBrush
				{
					ImageSource = (graphicState.SavePlugin.Canvas as WriteableBitmap),
					Viewport = new Rect(graphicState.SavePlugin.Bounds[0], graphicState.SavePlugin.Bounds[1], graphicState.SavePlugin.Bounds[2] - graphicState.SavePlugin.Bounds[0], graphicState.SavePlugin.Bounds[3] - graphicState.SavePlugin.Bounds[1]),
					ViewportUnits = BrushMappingMode.Absolute
				};
				canvas.OpacityMask = opacityMask;
				canvas.Children.Add(path);
				_currentCanvas.Children.Add(canvas);
				Canvas.SetLeft(canvas, 0.0);
				Canvas.SetTop(canvas, 0.0);
			}
			else
			{
				_currentCanvas.Children.Add(path);
			}
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceMenuItem(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, PdfFillMode fillRule, bool clone)
		{
			// Clips are not filtered by the render settings, so they still take effect when
			// drawing of some content is turned off.
			base.ReduceMenuItem(graphicsPath, graphicState, fillRule, clone);
			PdfMatrix ctm = new PdfMatrix(_currentBaseMatrix);
			ctm.Multiply(handlerPosition.CTM);
			Path path = DeviceQueue.CopyAddin(handlerPosition.DisplayItem as GraphicPath, ctm, false, true, DeviceQueue.pathHeader[((int)handlerPosition.Flags & 2) >> 1 & 1]);
			_lastRect = path.Data.Bounds;
			// A clone clip after an earlier clone clip at the same level widens the existing clip
			// by union. Any other clip nests a new canvas that is clipped to the path, counts it
			// against the current save level, and makes it current.
			if (clone && _currentClipCanvas != null)
			{
				CombinedGeometry clip = new CombinedGeometry(GeometryCombineMode.Union, _currentClipCanvas.Clip, path.Data);
				_currentClipCanvas.Clip = clip;
				_lastRect = clip.Bounds;
			}
			else
			{
				_canvasLevelCounterStack.Peek()[0]++;
				Canvas canvas = new Canvas();
				_canvasStack.Push(canvas);
				canvas.Width = _width;
				canvas.Height = _height;
				canvas.Clip = path.Data;
				_currentCanvas.Children.Add(canvas);
				Canvas.SetLeft(canvas, 0.0);
				Canvas.SetTop(canvas, 0.0);
				_currentCanvas = canvas;
				if (clone)
				{
					_currentClipCanvas = canvas;
				}
			}
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintDrive(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState)
		{
			// Clips to the outline of a stroke rather than its interior; the canvas is counted at
			// the current save level so a restore pops it.
			base.PrintDrive(graphicsPath, graphicState);
			_canvasLevelCounterStack.Peek()[0]++;
			Canvas canvas = new Canvas();
			_canvasStack.Push(canvas);
			canvas.Width = _width;
			canvas.Height = _height;
			PdfMatrix ctm = new PdfMatrix(_currentBaseMatrix);
			ctm.Multiply(handlerPosition.CTM);
			// The pen width is scaled by M11, or by M12 if the size of M11 is under 0.0001 (90
			// degree rotation). A negative value is made positive by Math.Abs below.
			double num = ctm.M11;
			if (Math.Abs(num) < 0.0001)
			{
				num = ctm.M12;
			}
			// The scaled pen is at least 1 wide; for example, a LineWidth of 0.5 with M11 near 0
			// and M12 of -1.5 gives 0.75, which is raised to 1.
			double num2 = Math.Abs(graphicState.LineWidth * num);
			if (num2 < 1.0)
			{
				num2 = 1.0;
			}
			Path path = DeviceQueue.CopyAddin(handlerPosition.DisplayItem as GraphicPath, ctm, true, false, FillRule.EvenOdd);
			Pen pen = new Pen();
			pen.Thickness = num2;
			pen.MiterLimit = graphicState.MiterLimit;
			pen.LineJoin = DeviceQueue.logPosition[(int)graphicState.LineJoin];
			pen.StartLineCap = DeviceQueue.managerInitialized[(int)graphicState.LineCap];
			pen.EndLineCap = DeviceQueue.managerInitialized[(int)graphicState.LineCap];
			if (graphicState.DashPattern != null && graphicState.DashPattern.Length != 0)
			{
				pen.DashStyle = new DashStyle(graphicState.DashPattern, graphicState.DashPhase);
				pen.DashCap = DeviceQueue.managerInitialized[(int)graphicState.LineCap];
			}
			// The widened geometry is the area the stroke would cover, and its bounds become the
			// area later shadings and patterns paint.
			PathGeometry pathGeometry = path.Data.GetWidenedPathGeometry(pen);
			canvas.Clip = pathGeometry;
			_lastRect = pathGeometry.Bounds;
			_currentCanvas.Children.Add(canvas);
			Canvas.SetLeft(canvas, 0.0);
			Canvas.SetTop(canvas, 0.0);
			_currentCanvas = canvas;
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewXmlFile(GraphicShading Shading, PdfRenderingGraphicsState graphicState, bool clone, bool autoResize)
		{
			if (!_rendererSettings.RenderGraphics)
			{
				return;
			}
			base.ViewXmlFile(Shading, graphicState, clone, autoResize);
			// With no colour space the method returns before handlerPosition is reset.
			if (Shading.ColorSpace == null)
			{
				return;
			}
			PdfMatrix pdfMatrix = new PdfMatrix(_currentBaseMatrix);
			pdfMatrix.Multiply(Shading.CTM);
			// The shading area starts as the last clip bounds and is narrowed by the shading Bbox
			// when that Bbox is non-empty.
			BoundingBox boundingBox = new BoundingBox(_lastRect.Left, _lastRect.Top, _lastRect.Right, _lastRect.Bottom);
			byte[] array = null;
			if (Shading.UseBackground)
			{
				array = new byte[3];
				Shading.ColorSpace.ConvertToRgb(Shading.Background, 0, array, 0);
			}
			if (Shading.Bbox[0] < Shading.Bbox[2] && Shading.Bbox[1] < Shading.Bbox[3])
			{
				double[] array2 = pdfMatrix.TransformRectangle(Shading.Bbox[0], Shading.Bbox[1], Shading.Bbox[2], Shading.Bbox[3]);
				BoundingBox b = new BoundingBox(array2[0], array2[1], array2[2], array2[3]);
				boundingBox = BoundingBox.Intersect(boundingBox, b);
				// An empty intersection means nothing is visible, so no bitmap is made.
				if (boundingBox.Width == 0 || boundingBox.Height == 0)
				{
					return;
				}
			}
			// The surface is sized to the box and pdfMatrix2 moves its top-left corner to the
			// origin, so pixel (0,0) of the surface is the box corner.
			PdfMatrix pdfMatrix2 = PdfMatrix.TranslatedMatrix(-boundingBox.X1, -boundingBox.Y1);
			double[] array3 = pdfMatrix2.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
			BoundingBox boundingBox2 = new BoundingBox(array3[0], array3[1], array3[2], array3[3]);
			PdfArgbIntRenderingSurface renderingSurface = new PdfArgbIntRenderingSurface(boundingBox2.Width, boundingBox2.Height);
			pdfMatrix2.Multiply(pdfMatrix);
			if (array != null)
			{
				// -16777216 is 0xFF000000 as a signed int, so the result is an opaque ARGB pixel;
				// an RGB of (255,0,0) gives 0xFFFF0000.
				int num = -16777216 + (array[0] << 16) + (array[1] << 8) + array[2];
				for (int i = 0; i < renderingSurface.Bitmap.Length; i++)
				{
					renderingSurface.Bitmap[i] = num;
				}
			}
			int num2;
			// The ShadingType entry picks the painter, with 0 when it is missing. Types 6 and 7
			// and any other value paint nothing, so the surface keeps only its background, if any.
			switch (num2 = (int)Shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0.0))
			{
			case 1:
				SelectionTree.CopyAddin(Shading, renderingSurface, pdfMatrix2, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
				break;
			case 2:
				SelectionTree.ProcessSelection(Shading, renderingSurface, pdfMatrix2, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
				break;
			case 3:
				SelectionTree.ShowCondition(Shading, renderingSurface, pdfMatrix2, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
				break;
			case 4:
				SelectionTree.ProcessAssistant(Shading, renderingSurface, pdfMatrix2, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
				break;
			case 5:
				SelectionTree.PublishComponent(Shading, renderingSurface, pdfMatrix2, (int)(handlerPosition.Alpha * 255.0 + 0.5), 0);
				break;
			case 6:
				break;
			case 7:
				break;
			}
			WriteableBitmap writeableBitmap = null;
			Int32Rect sourceRect = new Int32Rect(0, 0, boundingBox2.Width, boundingBox2.Height);
			writeableBitmap = new WriteableBitmap(boundingBox2.Width, boundingBox2.Height, 96.0, 96.0, PixelFormats.Bgra32, null);
			// The int ARGB pixels are written with a stride of four bytes per pixel; on
			// little-endian machines their bytes fall in Bgra32 order.
			writeableBitmap.WritePixels(sourceRect, renderingSurface.Bitmap, boundingBox2.Width * 4, 0);
			Image image = new Image();
			image.Source = writeableBitmap;
			_currentCanvas.Children.Add(image);
			// The bitmap is placed back at the box corner, undoing the translation used while
			// painting.
			Canvas.SetLeft(image, boundingBox.X1);
			Canvas.SetTop(image, boundingBox.Y1);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewAspect(GraphicImage graphImage, PdfRenderingGraphicsState graphicState)
		{
			if (!_rendererSettings.RenderImages)
			{
				return;
			}
			base.ViewAspect(graphImage, graphicState);
			PdfMatrix ctm = new PdfMatrix(_currentBaseMatrix);
			ctm.Multiply(handlerPosition.CTM);
			ImageRenderingSurface imageRenderingSurface = graphImage.Image as ImageRenderingSurface;
			PdfImageStream pdfImageStream = imageRenderingSurface.VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap writeableBitmap = null;
			Int32Rect sourceRect = new Int32Rect(0, 0, graphImage.Image.Width, graphImage.Image.Height);
			// Three cases are tried in order: strip data of exactly four bytes per pixel is taken
			// as BGRA, palette-free data of at least three bytes per pixel as RGB, and anything
			// with a palette as indexed data. If no case matches, the Image is added with no
			// source.
			if (pdfImageStream.Strips[0].Length == imageRenderingSurface.Width * imageRenderingSurface.Height * 4)
			{
				writeableBitmap = new WriteableBitmap(graphImage.Image.Width, graphImage.Image.Height, 96.0, 96.0, PixelFormats.Bgra32, null);
				writeableBitmap.WritePixels(sourceRect, pdfImageStream.Strips[0], graphImage.Image.Width * 4, 0);
			}
			else if (imageRenderingSurface.VisualImage.Palette == null)
			{
				if (pdfImageStream.Strips[0].Length >= (long)graphImage.Image.Width * graphImage.Image.Height * 3)
				{
					writeableBitmap = new WriteableBitmap(graphImage.Image.Width, graphImage.Image.Height, 96.0, 96.0, PixelFormats.Rgb24, null);
					writeableBitmap.WritePixels(sourceRect, pdfImageStream.Strips[0], graphImage.Image.Width * 3, 0);
				}
			}
			else
			{
				int num = 0;
				int num2 = 0;
				var pixelFormat = PixelFormats.Default;
				// Row length in bytes depends on bit depth; for example, a width of 10 at 4 bits
				// gives (10+1)/2 = 5 bytes per row. Other depths leave num at 0, and the check
				// below then skips the bitmap.
				switch (imageRenderingSurface.VisualImage.BitsPerComponent)
				{
				case 8:
					num = graphImage.Image.Width;
					num2 = 256;
					pixelFormat = PixelFormats.Indexed8;
					break;
				case 4:
					num = (graphImage.Image.Width + 1) / 2;
					num2 = 16;
					pixelFormat = PixelFormats.Indexed4;
					break;
				case 2:
					num = (graphImage.Image.Width + 3) / 4;
					num2 = 4;
					pixelFormat = PixelFormats.Indexed2;
					break;
				case 1:
					num = (graphImage.Image.Width + 7) / 8;
					num2 = 2;
					pixelFormat = PixelFormats.Indexed1;
					break;
				}
				// Each palette entry takes four bytes, so the colour count is capped by how many
				// whole entries the palette holds.
				num2 = Math.Min(num2, imageRenderingSurface.VisualImage.Palette.Length / 4);
				if (num != 0 && num2 > 0 && pdfImageStream.Strips[0].Length >= (long)num * graphImage.Image.Height)
				{
					List<Color> list = new List<Color>();
					for (int i = 0; i < num2; i++)
					{
						// Palette bytes are read as red, green, blue, then alpha at offset 3.
						list.Add(Color.FromArgb(imageRenderingSurface.VisualImage.Palette[4 * i + 3], imageRenderingSurface.VisualImage.Palette[4 * i], imageRenderingSurface.VisualImage.Palette[4 * i + 1], imageRenderingSurface.VisualImage.Palette[4 * i + 2]));
					}
					BitmapPalette palette = new BitmapPalette(list);
					writeableBitmap = new WriteableBitmap(graphImage.Image.Width, graphImage.Image.Height, 96.0, 96.0, pixelFormat, palette);
					writeableBitmap.WritePixels(sourceRect, pdfImageStream.Strips[0], num, 0);
				}
			}
			Image image = new Image();
			image.Source = writeableBitmap;
			image.Opacity = graphicState.FillAlpha;
			// Maps the pixel grid onto a unit square with y flipped: for a 200 by 100 image, pixel
			// (0,0) goes to (0,1) and pixel (200,100) goes to (1,0). ctm then places the unit
			// square on the page.
			PdfMatrix pdfMatrix = new PdfMatrix(1.0 / (double)graphImage.Image.Width, 0.0, 0.0, -1.0 / (double)graphImage.Image.Height, 0.0, 1.0);
			ctm.Multiply(pdfMatrix);
			image.RenderTransform = new MatrixTransform(ctm.M11, ctm.M12, ctm.M21, ctm.M22, ctm.TX, ctm.TY);
			_currentCanvas.Children.Add(image);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindSymbol(GraphicImage graphImage, PdfRenderingGraphicsState graphicState)
		{
			if (!_rendererSettings.RenderImages)
			{
				return;
			}
			base.FindSymbol(graphImage, graphicState);
			PdfMatrix ctm = new PdfMatrix(_currentBaseMatrix);
			ctm.Multiply(handlerPosition.CTM);
			handlerPosition.ColorSpace.ConvertToRgb(handlerPosition.Color, 0, _colorBuffer, 0);
			PdfImageStream pdfImageStream = (graphImage.Image as ImageRenderingSurface).VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap writeableBitmap = null;
			Int32Rect sourceRect = new Int32Rect(0, 0, graphImage.Image.Width, graphImage.Image.Height);
            // Renders a 1-bit mask: index 0 is fully transparent and index 1 is the current
            // colour, fully opaque.
            BitmapPalette palette = new BitmapPalette(new List<Color>
			{
				Color.FromArgb(0, 255, 255, 255),
				Color.FromArgb(255, _colorBuffer[0], _colorBuffer[1], _colorBuffer[2])
			});
			// Each row takes whole bytes, so a width of 10 needs 2 bytes per row; shorter data
			// leaves the bitmap null.
			if (pdfImageStream.Strips[0].Length >= (long)((graphImage.Image.Width + 7) / 8) * graphImage.Image.Height)
			{
				writeableBitmap = new WriteableBitmap(graphImage.Image.Width, graphImage.Image.Height, 96.0, 96.0, PixelFormats.Indexed1, palette);
				writeableBitmap.WritePixels(sourceRect, pdfImageStream.Strips[0], (graphImage.Image.Width + 7) / 8, 0);
			}
			Image image = new Image();
			image.Source = writeableBitmap;
			image.Opacity = graphicState.FillAlpha;
			PdfMatrix pdfMatrix = new PdfMatrix(1.0 / (double)graphImage.Image.Width, 0.0, 0.0, -1.0 / (double)graphImage.Image.Height, 0.0, 1.0);
			ctm.Multiply(pdfMatrix);
			image.RenderTransform = new MatrixTransform(ctm.M11, ctm.M12, ctm.M21, ctm.M22, ctm.TX, ctm.TY);
			_currentCanvas.Children.Add(image);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachOutline(GraphicPattern pattern, PdfRenderingGraphicsState graphicState)
		{
			base.DetachOutline(pattern, graphicState);
			// Saves the current base matrix in the parent canvas Tag; DisablePackage reads it back
			// when the cell is finished.
			XamlCanvasState xamlCanvasState = new XamlCanvasState();
			xamlCanvasState.QVRenderingMatrix = _currentBaseMatrix;
			_currentCanvas.Tag = xamlCanvasState;
			PdfMatrix pdfMatrix = new PdfMatrix(pattern.Matrix);
			pdfMatrix.Multiply(_currentBaseMatrix);
			double[] array = pattern.Bbox;
			double[] array2 = pdfMatrix.TransformRectangle(array[0], array[1], array[2], array[3]);
			// The cell bounds in device space are moved to the origin, keeping their size; for
			// example, (50,60,150,110) becomes (0,0,100,50).
			array2[2] -= array2[0];
			array2[0] = 0.0;
			array2[3] -= array2[1];
			array2[1] = 0.0;
			array = pattern.Bbox;
			array = pattern.Matrix.TransformRectangle(array[0], array[1], array[2], array[3]);
			array = _currentBaseMatrix.TransformRectangle(array[0], array[1], array[2], array[3]);
			// The matrix maps the cell box onto the origin-based rectangle and becomes the base
			// matrix while the cell is drawn, so cell content lands inside the new canvas. This
			// canvas is not counted at any save level; DisablePackage pops it.
			PdfMatrix pdfMatrix2 = CalculateActualCTM(array, array2);
			pdfMatrix2.Multiply(_currentBaseMatrix);
			// Cell size is rounded to whole units, so 100.4 gives 100 and 100.6 gives 101.
			int num = (int)(array2[2] - array2[0] + 0.5);
			int num2 = (int)(array2[3] - array2[1] + 0.5);
			Canvas canvas = new Canvas();
			_canvasStack.Push(canvas);
			canvas.Width = num;
			canvas.Height = num2;
			canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, num, num2));
			_currentCanvas = canvas;
			_currentBaseMatrix = pdfMatrix2;
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Builds a scale and translation matrix with no rotation that maps initBBox onto outRect.
		/// For example, init (50,60,150,110) and out (0,0,100,50) give M11 = (0-100)/(50-150) = 1,
		/// M22 = 1, TX = -50 and TY = -60. A side shorter than 0.001 keeps a scale of 1, so there
		/// is no division by zero.
		/// </summary>
		private PdfMatrix CalculateActualCTM(double[] initBBox, double[] outRect)
		{
			int num = 0;
			int num2 = 1;
			int num3 = 2;
			int num4 = 3;
			PdfMatrix pdfMatrix = new PdfMatrix();
			double num5 = initBBox[num] - initBBox[num3];
			pdfMatrix.M11 = ((Math.Abs(num5) < 0.0010000000474974513) ? 1.0 : ((outRect[num] - outRect[num3]) / num5));
			num5 = initBBox[num2] - initBBox[num4];
			pdfMatrix.M22 = ((Math.Abs(num5) < 0.0010000000474974513) ? 1.0 : ((outRect[num2] - outRect[num4]) / num5));
			pdfMatrix.TX = outRect[num] - initBBox[num] * pdfMatrix.M11;
			pdfMatrix.TY = outRect[num2] - initBBox[num2] * pdfMatrix.M22;
			pdfMatrix.M12 = 0.0;
			pdfMatrix.M21 = 0.0;
			return pdfMatrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisablePackage(GraphicPattern pattern)
		{
			base.DisablePackage(pattern);
			// The finished cell canvas is handed to the pattern, where ResolveSelection uses it as
			// a tiling brush. This depends on DetachOutline having stored the base matrix in the
			// parent Tag.
			pattern.Canvas = _canvasStack.Pop();
			_currentCanvas = _canvasStack.Peek();
			XamlCanvasState xamlCanvasState = (XamlCanvasState)_currentCanvas.Tag;
			_currentBaseMatrix = xamlCanvasState.QVRenderingMatrix;
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveSelection(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, PdfMatrix baseMatrix, bool stroke)
		{
			if (!_rendererSettings.RenderGraphics)
			{
				return;
			}
			base.ResolveSelection(graphicsPath, graphicState, baseMatrix, stroke);
			GraphicPattern graphicPattern = stroke ? graphicState.StrokePattern : graphicState.FillPattern;
			// Tiles cover the last clip bounds; an empty clip area paints nothing.
			BoundingBox boundingBox = new BoundingBox(_lastRect.Left, _lastRect.Top, _lastRect.Right, _lastRect.Bottom);
			if (boundingBox.Width <= 0 || boundingBox.Height <= 0)
			{
				return;
			}
			PdfMatrix pdfMatrix = new PdfMatrix(_currentMatrix);
			pdfMatrix.Multiply(graphicPattern.Matrix);
			// A simple tile starts at the origin, is exactly one step in size, and is only scaled
			// or turned by 90 degrees, so tile positions can be found by integer division in
			// device space.
			bool isSimpleTile = graphicPattern.Bbox[0] == 0.0 && graphicPattern.Bbox[1] == 0.0 && graphicPattern.Bbox[2] == graphicPattern.XStep && graphicPattern.Bbox[3] == graphicPattern.YStep && (pdfMatrix.IsScaled() || pdfMatrix.Is90Rotated());
			double[] array = pdfMatrix.TransformRectangle(graphicPattern.Bbox[0], graphicPattern.Bbox[1], graphicPattern.Bbox[2], graphicPattern.Bbox[3]);
			double num = array[2] - array[0];
			double num2 = array[3] - array[1];
			// Tile sizes in device units are rounded up and are never less than 1.
			int num3 = (int)Math.Ceiling(array[2] - array[0]);
			int num4 = (int)Math.Ceiling(array[3] - array[1]);
			if (num3 == 0)
			{
				num3 = 1;
			}
			if (num4 == 0)
			{
				num4 = 1;
			}
			PdfMatrix pdfMatrix2 = new PdfMatrix(pdfMatrix);
			pdfMatrix2.Invert();
			// Maps the clip bounds back into pattern space to find the range of tile indexes. For
			// example, an x range of 0 to 300 with Bbox width 100 and XStep 100 gives indexes from
			// floor(-100/100) = -1 to ceil(300/100) = 3.
			double[] array2 = pdfMatrix2.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
			int num5 = (int)Math.Floor((array2[0] - graphicPattern.Bbox[2]) / graphicPattern.XStep);
			int num6 = (int)Math.Ceiling((array2[2] - graphicPattern.Bbox[0]) / graphicPattern.XStep);
			int num7 = (int)Math.Floor((array2[1] - graphicPattern.Bbox[3]) / graphicPattern.YStep);
			int num8 = (int)Math.Ceiling((array2[3] - graphicPattern.Bbox[1]) / graphicPattern.YStep);
			if (isSimpleTile)
			{
				int num10 = (int)Math.Round(pdfMatrix.TX);
				int num11 = (int)Math.Round(pdfMatrix.TY);
				// Integer division truncates toward zero, so each decrement turns it into a floor
				// when the edge lies before the tile origin. For example, X1 = 5, origin 20 and
				// size 10 give -15/10 = -1, and the decrement makes it -2.
				num5 = (boundingBox.X1 - num10) / num3;
				if (boundingBox.X1 < num10)
				{
					num5--;
				}
				num6 = (boundingBox.X2 - num10) / num3;
				if (boundingBox.X2 <= num10)
				{
					num6--;
				}
				num7 = (boundingBox.Y1 - num11) / num4;
				if (boundingBox.Y1 < num11)
				{
					num7--;
				}
				num8 = (boundingBox.Y2 - num11) / num4;
				if (boundingBox.Y2 <= num11)
				{
					num8--;
				}
			}
			// Device position of the first tile; if it starts after the clip edge, one more tile
			// is added before it so the edge is covered.
			int num12 = (int)(pdfMatrix.TX + (double)num5 * num + 0.5);
			if (num12 > boundingBox.X1)
			{
				num5--;
			}
			int num13 = (int)(pdfMatrix.TY + (double)num7 * num2 + 0.5);
			if (num13 > boundingBox.Y1)
			{
				num7--;
			}
			if (isSimpleTile)
			{
				num12 = (int)(pdfMatrix.TX + (double)num5 * num + 0.5);
				num13 = (int)(pdfMatrix.TY + (double)num7 * num2 + 0.5);
			}
			// The rectangle spans every tile in the index range, and the VisualBrush repeats the
			// cell canvas at its unrounded size across it.
			int num14 = (num6 - num5 + 1) * num3;
			int num15 = (num8 - num7 + 1) * num4;
			if (num14 > 0 && num15 > 0)
			{
				VisualBrush fill = new VisualBrush((Canvas)graphicPattern.Canvas)
				{
					Viewbox = new Rect(0.0, 0.0, num, num2),
					ViewboxUnits = BrushMappingMode.Absolute,
					Viewport = new Rect(0.0, 0.0, num, num2),
					ViewportUnits = BrushMappingMode.Absolute,
					TileMode = TileMode.Tile
				};
				Rectangle rectangle = new Rectangle();
				rectangle.Width = num14;
				rectangle.Height = num15;
				Canvas.SetLeft(rectangle, num12);
				Canvas.SetTop(rectangle, num13);
				rectangle.Fill = fill;
				_currentCanvas.Children.Add(rectangle);
			}
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckMethod(double[] bbox, PdfRenderingGraphicsState graphicState)
		{
			// With no soft mask pending, the base method is not called and no canvas is pushed,
			// which matches the same check in ToggleToolbar.
			if (graphicState.SavePlugin == null)
			{
				return;
			}
			base.UncheckMethod(bbox, graphicState);
			XamlCanvasState xamlCanvasState = new XamlCanvasState();
			xamlCanvasState.QVRenderingMatrix = _currentBaseMatrix;
			_currentCanvas.Tag = xamlCanvasState;
			// DisplayItem holds the soft mask at index 0 and its bbox at index 1.
			object[] array = handlerPosition.DisplayItem as object[];
			GraphicSoftMask graphicSoftMask = array[0] as GraphicSoftMask;
			double[] array2 = array[1] as double[];
			double num = Math.Min(array2[0], array2[2]);
			double num2 = Math.Max(array2[0], array2[2]);
			double num3 = Math.Min(array2[1], array2[3]);
			double num4 = Math.Max(array2[1], array2[3]);
			PdfPoint pdfPoint = new PdfPoint(num, num3);
			PdfPoint pdfPoint2 = new PdfPoint(num2, num3);
			PdfPoint pdfPoint3 = new PdfPoint(num, num4);
			PdfPoint pdfPoint4 = new PdfPoint(num2, num4);
			// All four corners are transformed, so a rotated bbox still gets a device box that
			// fully contains it.
			pdfPoint = handlerPosition.CTM.TransformPoint(pdfPoint);
			pdfPoint2 = handlerPosition.CTM.TransformPoint(pdfPoint2);
			pdfPoint3 = handlerPosition.CTM.TransformPoint(pdfPoint3);
			pdfPoint4 = handlerPosition.CTM.TransformPoint(pdfPoint4);
			pdfPoint = _currentBaseMatrix.TransformPoint(pdfPoint);
			pdfPoint2 = _currentBaseMatrix.TransformPoint(pdfPoint2);
			pdfPoint3 = _currentBaseMatrix.TransformPoint(pdfPoint3);
			pdfPoint4 = _currentBaseMatrix.TransformPoint(pdfPoint4);
			double num5 = Math.Min(Math.Min(pdfPoint.X, pdfPoint2.X), Math.Min(pdfPoint3.X, pdfPoint4.X));
			double num6 = Math.Min(Math.Min(pdfPoint.Y, pdfPoint2.Y), Math.Min(pdfPoint3.Y, pdfPoint4.Y));
			double num7 = Math.Max(Math.Max(pdfPoint.X, pdfPoint2.X), Math.Max(pdfPoint3.X, pdfPoint4.X));
			double num8 = Math.Max(Math.Max(pdfPoint.Y, pdfPoint2.Y), Math.Max(pdfPoint3.Y, pdfPoint4.Y));
			BoundingBox boundingBox = new BoundingBox(num5, num6, num7, num8);
			Canvas canvas = new Canvas();
			_canvasStack.Push(canvas);
			canvas.Width = boundingBox.Width;
			canvas.Height = boundingBox.Height;
			canvas.Clip = new RectangleGeometry(new Rect(0.0, 0.0, boundingBox.Width, boundingBox.Height));
			_currentCanvas = canvas;
			// For a non-empty box the canvas becomes the mask target, and the base matrix is
			// shifted so the box corner maps to (0,0); for example, an X1 of 40 lowers TX by 40.
			if (boundingBox.Width > 0 && boundingBox.Height > 0)
			{
				graphicSoftMask.Canvas = canvas;
				graphicSoftMask.Bounds = new int[4]
				{
					boundingBox.X1,
					boundingBox.Y1,
					boundingBox.X2,
					boundingBox.Y2
				};
				_currentBaseMatrix = new PdfMatrix(_currentBaseMatrix);
				_currentBaseMatrix.TX -= boundingBox.X1;
				_currentBaseMatrix.TY -= boundingBox.Y1;
				_currentMatrix = new PdfMatrix(_currentBaseMatrix);
			}
			// A luminosity mask starts from its backdrop colour, converted through the group
			// colour space, or through gray when the group has none.
			if (graphicSoftMask.Luminosity && graphicSoftMask.Canvas != null)
			{
				PdfColorSpace pdfColorSpace = (graphicSoftMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
				if (pdfColorSpace == null)
				{
					pdfColorSpace = new PdfGrayColorSpace();
				}
				byte[] array3 = new byte[3];
				pdfColorSpace.ConvertToRgb(graphicSoftMask.BackdropColor, 0, array3, 0);
				_currentCanvas.Background = new SolidColorBrush(Color.FromArgb((byte)255, array3[0], array3[1], array3[2]));
			}
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleToolbar(PdfRenderingGraphicsState graphicState)
		{
			if (graphicState.SavePlugin == null)
			{
				return;
			}
			base.ToggleToolbar(graphicState);
			// Pops the mask canvas pushed by UncheckMethod and restores the base matrix saved in
			// the parent Tag.
			_canvasStack.Pop();
			_currentCanvas = _canvasStack.Peek();
			XamlCanvasState xamlCanvasState = (XamlCanvasState)_currentCanvas.Tag;
			_currentBaseMatrix = xamlCanvasState.QVRenderingMatrix;
			if (graphicState.SavePlugin.Canvas != null)
			{
				Canvas canvas = graphicState.SavePlugin.Canvas as Canvas;
				int num = (int)(canvas.Width + 0.5);
				int num2 = (int)(canvas.Height + 0.5);
				RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(num, num2, 96.0, 96.0, PixelFormats.Default);
				// The canvas is not part of a displayed visual tree, so it is measured, arranged
				// and laid out by hand before it is rendered.
				canvas.Measure(new Size(num, num2));
				canvas.Arrange(new Rect(0.0, 0.0, num, num2));
				canvas.UpdateLayout();
				renderTargetBitmap.Render(canvas);
				WriteableBitmap writeableBitmap = new WriteableBitmap(num, num2, 96.0, 96.0, PixelFormats.Pbgra32, null);
				// Copies the rendered pixels into the WriteableBitmap back buffer while it is
				// locked, then marks the whole area dirty.
				writeableBitmap.Lock();
				renderTargetBitmap.CopyPixels(new Int32Rect(0, 0, num, num2), writeableBitmap.BackBuffer, writeableBitmap.BackBufferStride * writeableBitmap.PixelHeight, writeableBitmap.BackBufferStride);
				writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, num, num2));
				writeableBitmap.Unlock();
				if (graphicState.SavePlugin.Luminosity)
				{
					byte[] array = new byte[num * num2 * 4];
					writeableBitmap.CopyPixels(array, num * 4, 0);
					for (int i = 0; i < array.Length; i += 4)
					{
						// For a luminosity mask, alpha becomes the mean of the three colour bytes;
						// for example, (90,150,210) gives 150.
						array[i + 3] = (byte)((array[i] + array[i + 1] + array[i + 2]) / 3);
					}
					writeableBitmap.WritePixels(new Int32Rect(0, 0, num, num2), array, num * 4, 0);
				}
				if (graphicState.SavePlugin.TransferFunction != null)
				{
					// Each distinct alpha byte is passed through the transfer function only once
					// and the result is cached, so at most 256 calls are made. For example, alpha
					// 128 is passed as about 0.502.
					Dictionary<byte, byte> dictionary = new Dictionary<byte, byte>();
					PdfFunction transferFunction = graphicState.SavePlugin.TransferFunction;
					double[] array2 = new double[1];
					double[] array3;
					byte[] array4 = new byte[num * num2 * 4];
					writeableBitmap.CopyPixels(array4, num * 4, 0);
					for (int j = 0; j < array4.Length; j += 4)
					{
						if (dictionary.ContainsKey(array4[j + 3]))
						{
							array4[j + 3] = dictionary[array4[j + 3]];
							continue;
						}
						byte alpha = array4[j + 3];
						array2[0] = (double)(int)alpha / 255.0;
						array3 = transferFunction.Calculate(array2);
						array4[j + 3] = (byte)(array3[0] * 255.0 + 0.5);
						dictionary[alpha] = array4[j + 3];
					}
					writeableBitmap.WritePixels(new Int32Rect(0, 0, num, num2), array4, num * 4, 0);
				}
				// Replaces the canvas with its bitmap; UncheckEditor and ReduceNode then read this
				// property as a WriteableBitmap for their opacity masks.
				graphicState.SavePlugin.Canvas = writeableBitmap;
			}
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildTeltanex(PdfRenderingGraphicsState graphicState)
		{
			// Only forwards to the base method and resets handlerPosition; no canvas is added or
			// popped.
			base.RebuildTeltanex(graphicState);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideAddin(double[] gsTransferCurve, double[] gsTransferCurveInv, PdfRenderingGraphicsState graphicState, PdfTransparencyGroup transparencyGroup)
		{
			base.HideAddin(gsTransferCurve, gsTransferCurveInv, graphicState, transparencyGroup);
			handlerPosition = messageEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckPath(PdfRenderingGraphicsState graphicState, PdfTransparencyGroup transparencyGroup)
		{
			base.CheckPath(graphicState, transparencyGroup);
			handlerPosition = messageEnabled;
		}

		/// <summary>
		/// Renders an element scaled by x and y into a BMP file; for example, a width of 612 with x
		/// = 2 gives 1224 pixels. File.Create replaces any existing file with that name.
		/// </summary>
		internal static void SavePlugin(FrameworkElement element, double x, double y, string fileName)
		{
			int pixelWidth = (int)(x * element.Width + 0.5);
			int pixelHeight = (int)(y * element.Height + 0.5);
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, 96.0, 96.0, PixelFormats.Default);
			element.Measure(new Size(pixelWidth, pixelHeight));
			element.Arrange(new Rect(0.0, 0.0, pixelWidth, pixelHeight));
			// The scale transform is set after Measure and Arrange and picked up by UpdateLayout
			// before rendering.
			element.LayoutTransform = new ScaleTransform(x, y);
			element.UpdateLayout();
			renderTargetBitmap.Render(element);
			BitmapFrame item = BitmapFrame.Create(renderTargetBitmap);
			BmpBitmapEncoder bmpBitmapEncoder = new BmpBitmapEncoder();
			bmpBitmapEncoder.Frames.Add(item);
			System.IO.FileStream fileStream = System.IO.File.Create(fileName);
			bmpBitmapEncoder.Save(fileStream);
			fileStream.Flush();
			fileStream.Close();
		}
	}
}
