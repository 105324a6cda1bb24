/*
 * Builds a WPF Canvas tree for one PDF page inside overrides of ProjectSet callbacks. Strokes and
 * fills become Path elements, shadings and images become bitmaps in Image elements, and patterns
 * become rectangles filled with a tiled VisualBrush. A stack of canvases holds the current drawing
 * target: clips, pattern tiles and soft masks push nested canvases, and the matching restore or
 * end callback pops them. RenderMatrix maps PDF user space into whichever canvas is on top, while
 * QVMatrix places pattern tiles; both are saved and restored as canvases nest. A static helper
 * renders any element, scaled, into a BMP file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;
using DashStyle = System.Windows.Media.DashStyle;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using MatrixTransform = System.Windows.Media.MatrixTransform;
using ScaleTransform = System.Windows.Media.ScaleTransform;
using GeometryCombineMode = System.Windows.Media.GeometryCombineMode;
using FileStream = System.IO.FileStream;
using File = System.IO.File;
using Math = System.Math;

namespace SeldaZo
{
	/// <summary>
	/// Converter that converts page into Canvas for rendering.
	/// </summary>
	internal class ClientConverter: ProjectSet
	{
		/// <summary>
		/// Page size in canvas units. The constructor swaps crop box width and height for any
		/// rotation other than 0 or ±180.
		/// </summary>
		double pageWidth;
		double pageHeight;
		/// <summary>
		/// Scratch buffer that ConvertToRgb writes into. Only its first three bytes (red, green,
		/// blue) are read back when building brushes.
		/// </summary>
		byte[] color;

		/// <summary>
		/// Device-space bounds of the latest clip. It starts as the whole page and is reset to it
		/// on each restore. Shadings and patterns are only painted inside it.
		/// </summary>
		Rect clipBounds;
		PdfRendererSettings rendererSettings;

		/// <summary>
		/// Nested drawing targets. The bottom entry is the page canvas made in the constructor, and
		/// each clip, pattern tile or soft mask pushes one more.
		/// </summary>
		Stack<Canvas> canvases;
		/// <summary>
		/// One single-element counter per saved graphics state. It counts the clip canvases pushed
		/// while that state was current, so RemoveServer can pop exactly that many.
		/// </summary>
		Stack<int[]> levels;

		/// <summary>
		/// Canvas that new elements are added to. It is set to the new top whenever a canvas is
		/// pushed or popped.
		/// </summary>
		Canvas last;

		/// <summary>
		/// Canvas made by a FreeConfig call with yes set. Later calls with yes set union their clip
		/// into it instead of nesting a new canvas. It is cleared on restore.
		/// </summary>
		Canvas clipCanvas;
		/// <summary>
		/// Maps PDF user space (before the CTM) to the coordinates of the current target canvas. It
		/// is replaced while a pattern tile or soft mask is drawn, then restored from the parent
		/// canvas's Tag.
		/// </summary>
		PdfMatrix RenderMatrix;
		/// <summary>
		/// Matrix used to place pattern tiles. DeleteNode leaves it alone and only soft masks
		/// change it, so tiles are positioned relative to the page or mask canvas rather than the
		/// tile canvas.
		/// </summary>
		PdfMatrix QVMatrix;
		/// <summary>
		/// Holds QVMatrix across nested soft masks: UncheckStore pushes it and SortAddin pops it.
		/// </summary>
		Stack<PdfMatrix> savedQVMatrices = new Stack<PdfMatrix>();

		/// <summary>
		/// Creates new instance of the converter that converts page into the canvas.
		/// </summary>
		/// <param name="rendererSettings">Renderer settings.</param>
		/// <param name="cropBox">Crop box.</param>
		/// <param name="rotation">Page rotation.</param>
		internal ClientConverter(PdfRendererSettings rendererSettings, PdfStandardRectangle cropBox, int rotation) : base(null)
		{
			this.rendererSettings = rendererSettings;

			this.canvases = new Stack<Canvas>();

			Canvas rootCanvas = new Canvas();

			this.canvases.Push(rootCanvas);

			// Rotations of 90 and 270, and any value not listed, lay the page on its side, so
			// width and height trade places.
			if (rotation == 0 || rotation == 180 || rotation == -180)
			{
				this.pageWidth = cropBox.Width;
				this.pageHeight = cropBox.Height;
			}
			else
			{
				this.pageWidth = cropBox.Height;
				this.pageHeight = cropBox.Width;
			}

			rootCanvas.Width = this.pageWidth;
			rootCanvas.Height = this.pageHeight;
			// Clips everything drawn to the page area, since content may reach beyond the crop
			// box.
			rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.pageWidth, this.pageHeight));

			this.RenderMatrix = this.CalculateMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, rotation);
			QVMatrix = new PdfMatrix(RenderMatrix);

			this.last = rootCanvas;
			this.color = new byte[16384];
			this.levels = new Stack<int[]>();
			// The page itself gets a counter, so clips made before any save are tracked too.
			this.levels.Push(new int[1]);

			this.clipBounds = new Rect(0, 0, this.pageWidth, this.pageHeight);
		}

		/// <summary>
		/// Returns converted canvas.
		/// </summary>
		internal Canvas GetCanvas()
		{
			// Returns the top of the stack. This is the page canvas only once every pushed clip,
			// tile and mask canvas has been popped again.
			return this.canvases.Peek();
		}

		/// <summary>
		/// Calculates final rendering matrix.
		/// </summary>
		/// <param name="llx">llx.</param>
		/// <param name="lly">lly.</param>
		/// <param name="urx">urx.</param>
		/// <param name="ury">ury.</param>
		/// <param name="rotation">Rotation.</param>
		internal PdfMatrix CalculateMatrix(double llx, double lly, double urx, double ury, int rotation)
		{
			// Both stay 1, so the matrix only flips the y axis (PDF's upward y becomes WPF's
			// downward y) and moves the crop box corner. Nothing is scaled to a target size.
			double canvasWidth = 1;
			double canvasHeight = 1;
			PdfMatrix matrix = new PdfMatrix();

			// Any rotation not listed leaves the identity matrix.
			switch (rotation)
			{
				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(canvasWidth, -canvasHeight);
					break;
				case 90:
				case -270:
					matrix.Rotate(90);
					matrix.Scale(canvasWidth, -canvasHeight);
					matrix.Translate(-llx, -lly);
					break;
				case 180:
				case -180:
					matrix.Scale(-canvasWidth, canvasHeight);
					matrix.Translate(-urx, -lly);
					break;
				case 270:
				case -90:
					matrix.Rotate(-90);
					matrix.Scale(canvasWidth, -canvasHeight);
					matrix.Translate(-urx, -ury);
					break;
			}

			return matrix;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishCommand(PdfRenderingGraphicsState gs)
		{
			base.PublishCommand(gs);
			// Opens a counter for the state just saved. Clip canvases pushed from now on are
			// charged to it.
			this.levels.Push(new int[1]);
			// As in every override here, parentMessage is pointed back at session once the work is
			// done. The overrides read the current colour, CTM and path from parentMessage after
			// their base call.
			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveServer(PdfRenderingGraphicsState gs)
		{
			base.RemoveServer(gs);

			// Pops this state's counter, then pops one canvas per clip it created, which undoes
			// those clips. Example: two FreeConfig calls without yes after a save push two
			// canvases and set the counter to 2, and this restore pops both.
			if (this.levels.Count > 0)
			{
				var item = this.levels.Pop();

				while (item[0] > 0)
				{
					var cv = this.canvases.Pop();
					item[0]--;
				}
			}

			// Drawing resumes on whatever canvas is now on top. The clip bounds go back to the
			// full page rather than being recomputed, and the union target is forgotten.
			this.last = this.canvases.Peek();
			this.clipBounds = new Rect(0, 0, this.pageWidth, this.pageHeight);
			this.clipCanvas = null;
			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneBuilder(PdfRenderingGraphicsState gs)
		{
			base.CloneBuilder(gs);
			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool strokingAlphaUsed)
		{
			// Strokes are skipped entirely when graphics rendering is off, before the base call.
			if (this.rendererSettings.RenderGraphics == false)
			{
				return;
			}

			base.ReduceTreeNode(path, gs, strokingAlphaUsed);

			// Puts the current colour, converted to RGB, into the scratch buffer for the stroke
			// brush.
			this.parentMessage.ColorSpace.ConvertToRgb(this.parentMessage.Color, 0, this.color, 0);

			// Create path rendering matrix.
			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(this.parentMessage.CTM);

			// Strokes thinner than 0.3 device units are widened to exactly one device unit.
			// Example: a width of 0.1 at a scale of 2 gives 0.2, so the width becomes 1/2 = 0.5,
			// which the transform scales back up to 1. A zero width is handled the same way.
			double lineWidth = gs.LineWidth;
			double ctmScale = RegistryQueue.ShowDatabase(matrix);
			double minLW = 0.3;
			double realLW = lineWidth * ctmScale;
			if (realLW < minLW)
			{
				lineWidth = 1.0 / ctmScale;
			}

			// The geometry is built with an identity matrix and the full transform is set as
			// RenderTransform below. That way thickness, dashes and caps are scaled along with the
			// path.
			var wpfPath = ComponentManager.OpenPackage(this.parentMessage.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
			// Alpha is rounded to the nearest byte: 0.5 becomes 128.
			wpfPath.Stroke = new SolidColorBrush(Color.FromArgb((byte)(gs.StrokeAlpha * 255 + 0.5), this.color[0], this.color[1], this.color[2]));
			wpfPath.StrokeThickness = lineWidth;
			wpfPath.StrokeMiterLimit = gs.MiterLimit;
			// The line join and cap enum values index the ComponentManager lookup arrays directly.
			wpfPath.StrokeLineJoin = ComponentManager.urlPosition[(int)gs.LineJoin];
			wpfPath.StrokeStartLineCap = ComponentManager.filterEnabled[(int)gs.LineCap];
			wpfPath.StrokeEndLineCap = ComponentManager.filterEnabled[(int)gs.LineCap];

			// A null or empty dash pattern leaves a solid line.
			if (gs.DashPattern != null && gs.DashPattern.Length > 0)
			{
				wpfPath.StrokeDashArray = new DoubleCollection(gs.DashPattern);
				wpfPath.StrokeDashOffset = gs.DashPhase;
				wpfPath.StrokeDashCap = ComponentManager.filterEnabled[(int)gs.LineCap];
			}

			wpfPath.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			// With an active soft mask whose bitmap exists, the path goes into a page-sized
			// wrapper canvas. Its opacity mask is that bitmap, placed at the mask's recorded
			// device bounds in absolute units, so the mask lines up with the area it was rendered
			// from.
			if (gs.ChangeAddin != null && gs.ChangeAddin.Canvas != null)
			{
				var canvas = new Canvas();
				canvas.Width = this.pageWidth;
				canvas.Height = this.pageHeight;
				canvas.Clip = new RectangleGeometry(new Rect(0, 0, this.pageWidth, this.pageHeight));

				var imageBrush = new ImageBrush();
				imageBrush.ImageSource = gs.ChangeAddin.Canvas as WriteableBitmap;
				imageBrush.Viewport = new Rect(gs.ChangeAddin.Bounds[0], gs.ChangeAddin.Bounds[1], gs.ChangeAddin.Bounds[2] - gs.ChangeAddin.Bounds[0], gs.ChangeAddin.Bounds[3] - gs.ChangeAddin.Bounds[1]);
				imageBrush.ViewportUnits = BrushMappingMode.Absolute;

				canvas.OpacityMask = imageBrush;
				canvas.Children.Add(wpfPath);

				var idx = this.last.Children.Add(canvas);
				Canvas.SetLeft(canvas, 0);
				Canvas.SetTop(canvas, 0);
			}
			else
			{
				// Without a mask the path is added straight to the current target.
				var idx = this.last.Children.Add(wpfPath);
			}

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool strokingAlphaUsed)
		{
			// The strokingAlphaUsed flag picks the setting that controls this fill: RenderText
			// when it is set, RenderGraphics when it is not.
			if (!this.rendererSettings.RenderGraphics && !strokingAlphaUsed)
			{
				return;
			}

			if (!this.rendererSettings.RenderText && strokingAlphaUsed)
			{
				return;
			}

			base.ViewIcon(path, gs, fillMode, strokingAlphaUsed);

			this.parentMessage.ColorSpace.ConvertToRgb(this.parentMessage.Color, 0, this.color, 0);

			// Create path rendering matrix.

			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(this.parentMessage.CTM);

			// Here the transform is baked into the geometry, so no RenderTransform is needed. Bit
			// 1 of Flags picks the fill rule from the two-entry table.
			var wpfPath = ComponentManager.OpenPackage(this.parentMessage.DisplayItem as GraphicPath, matrix, false, true, ComponentManager.rootReason[(int)this.parentMessage.Flags >> 1 & 1]);
			wpfPath.Fill = new SolidColorBrush(Color.FromArgb((byte)(gs.FillAlpha * 255 + 0.5), this.color[0], this.color[1], this.color[2]));

			// Same soft-mask wrapping as for strokes.
			if (gs.ChangeAddin != null && gs.ChangeAddin.Canvas != null)
			{
				var canvas = new Canvas();
				canvas.Width = this.pageWidth;
				canvas.Height = this.pageHeight;
				canvas.Clip = new RectangleGeometry(new Rect(0, 0, this.pageWidth, this.pageHeight));

				var imageBrush = new ImageBrush();
				imageBrush.ImageSource = gs.ChangeAddin.Canvas as WriteableBitmap;
				imageBrush.Viewport = new Rect(gs.ChangeAddin.Bounds[0], gs.ChangeAddin.Bounds[1], gs.ChangeAddin.Bounds[2] - gs.ChangeAddin.Bounds[0], gs.ChangeAddin.Bounds[3] - gs.ChangeAddin.Bounds[1]);
				imageBrush.ViewportUnits = BrushMappingMode.Absolute;

				canvas.OpacityMask = imageBrush;
				canvas.Children.Add(wpfPath);

				var idx = this.last.Children.Add(canvas);
				Canvas.SetLeft(canvas, 0);
				Canvas.SetTop(canvas, 0);
			}
			else
			{
				var idx = this.last.Children.Add(wpfPath);
			}

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeConfig(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode mode, bool yes)
		{
			base.FreeConfig(path, gs, mode, yes);

			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(this.parentMessage.CTM);

			var wpfPath = ComponentManager.OpenPackage(this.parentMessage.DisplayItem as GraphicPath, matrix, false, true, ComponentManager.rootReason[(int)this.parentMessage.Flags >> 1 & 1]);
			// Taken before any union, so a newly created clip canvas reports just its own path's
			// bounds.
			this.clipBounds = wpfPath.Data.Bounds;

			// When yes is set and a union target exists, the new path is added to that canvas's
			// clip. The counter is left alone, since no canvas is pushed.
			if (yes && this.clipCanvas != null) //add to current clip
			{
				var clip = new CombinedGeometry(GeometryCombineMode.Union, this.clipCanvas.Clip, wpfPath.Data);
				this.clipCanvas.Clip = clip;
				this.clipBounds = clip.Bounds;
			}
			else //create new canvas
			{
				// The new canvas is charged to the current state so that restore pops it.
				this.levels.Peek()[0]++;

				var canvas = new Canvas();
				this.canvases.Push(canvas);
				canvas.Width = this.pageWidth;
				canvas.Height = this.pageHeight;
				// Because this canvas is nested inside the previous target, what is drawn in it is
				// limited both by this clip and by every outer one.
				canvas.Clip = wpfPath.Data;

				var idx = this.last.Children.Add(canvas);
				Canvas.SetLeft(canvas, 0);
				Canvas.SetTop(canvas, 0);

				this.last = canvas;

				// Only a canvas made with yes set becomes the union target for later calls.
				if (yes)
				{
					this.clipCanvas = canvas;
				}
			}

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs)
		{
			base.ReplaceGroup(path, gs);

			// Like FreeConfig, this pushes a counted canvas, but here it is clipped to the area
			// the stroked path would cover.
			this.levels.Peek()[0]++;

			var clip = new Canvas();
			this.canvases.Push(clip);

			clip.Width = this.pageWidth;
			clip.Height = this.pageHeight;

			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(this.parentMessage.CTM);

			// The x scale is read from M11, or from M12 when M11 is below 0.0001. That covers a
			// 90-degree rotation, where M11 is about zero; a negative M11 also falls to M12.
			double ctmScale = matrix.M11;
			if (ctmScale < 0.0001)
			{
				ctmScale = matrix.M12;
			}

			double realLW = Math.Abs(gs.LineWidth * ctmScale);

			// The widened outline is never thinner than one device unit. Example: width 0.5 at
			// scale 1.5 gives 0.75, which is raised to 1.
			if (realLW < 1)
			{
				realLW = 1;
			}

			// The geometry already carries the full transform, so the pen thickness is in device
			// units.
			var wpfPath = ComponentManager.OpenPackage(this.parentMessage.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);

			Pen pen = new Pen();
			pen.Thickness = realLW;
			pen.MiterLimit = gs.MiterLimit;
			pen.LineJoin = ComponentManager.urlPosition[(int)gs.LineJoin];
			pen.StartLineCap = ComponentManager.filterEnabled[(int)gs.LineCap];
			pen.EndLineCap = ComponentManager.filterEnabled[(int)gs.LineCap];

			if (gs.DashPattern != null && gs.DashPattern.Length > 0)
			{
				pen.DashStyle = new DashStyle(gs.DashPattern, gs.DashPhase);
				pen.DashCap = ComponentManager.filterEnabled[(int)gs.LineCap];
			}

			// GetWidenedPathGeometry turns the stroke into the area it would cover. That area
			// becomes both the clip and the new clip bounds.
			var clipGeometry = wpfPath.Data.GetWidenedPathGeometry(pen);
			clip.Clip = clipGeometry;
			this.clipBounds = clipGeometry.Bounds;

			var idx = this.last.Children.Add(clip);
			Canvas.SetLeft(clip, 0);
			Canvas.SetTop(clip, 0);

			this.last = clip;

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteDirectory(GraphicShading shading, PdfRenderingGraphicsState gs, bool yes, bool newgs)
		{
			if (this.rendererSettings.RenderGraphics == false)
			{
				return;
			}

			base.DeleteDirectory(shading, gs, yes, newgs);

			// A shading without a colour space draws nothing.
			if (shading.ColorSpace == null)
			{
				return;
			}

			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(shading.CTM);
			// The painted area starts as the current clip bounds.
			var bbox = new BoundingBox(this.clipBounds.Left, this.clipBounds.Top, this.clipBounds.Right, this.clipBounds.Bottom);

			byte[] background = null;

			if (shading.UseBackground == true)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			// Only a well-formed shading Bbox (min below max on both axes) narrows the area. It is
			// moved to device space and intersected with the clip, and an empty result stops here.
			if (shading.Bbox[0] < shading.Bbox[2] &&
				shading.Bbox[1] < shading.Bbox[3])
			{
				var shadingBbox = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				var intersectBbox = new BoundingBox(shadingBbox[0], shadingBbox[1], shadingBbox[2], shadingBbox[3]);

				bbox = BoundingBox.Intersect(bbox, intersectBbox);

				if (bbox.Width == 0 || bbox.Height == 0)
				{
					return;
				}
			}

			// The shift moves the area's top-left to the origin so the surface can be exactly the
			// area's size. Example: the area (100, 50)-(300, 150) gives a 200 by 100 surface, and
			// shiftMatrix, composed with matrix, draws into surface coordinates.
			var shiftMatrix = PdfMatrix.TranslatedMatrix(-bbox.X1, -bbox.Y1);
			var st = shiftMatrix.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			var shiftBbox = new BoundingBox(st[0], st[1], st[2], st[3]);
			var bmp = new PdfArgbIntRenderingSurface(shiftBbox.Width, shiftBbox.Height);

			shiftMatrix.Multiply(matrix);

			if (background != null)
			{
				// Packs an opaque ARGB int. Stored little-endian, it reads as B, G, R, A bytes,
				// which matches the Bgra32 format used below.
				var col = unchecked((int)0xFF000000) | background[0] << 16 | background[1] << 8 | background[2];

				for (var i = 0; i < bmp.Bitmap.Length; i++)
				{
					bmp.Bitmap[i] = col;
				}
			}

			// The ShadingType entry, defaulting to 0, picks the painter. Types 1 to 5 are handled;
			// any other value leaves the surface holding only the background fill, if there is
			// one.
			var shType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

			switch (shType)
			{
				case 1:
					SymbolDesigner.OpenPackage(shading, bmp, shiftMatrix, (int)(this.parentMessage.Alpha * 255 + 0.5), 0);
					break;
				case 2:
					SymbolDesigner.ShowSymbol(shading, bmp, shiftMatrix, (int)(this.parentMessage.Alpha * 255 + 0.5), 0);
					break;
				case 3:
					SymbolDesigner.CleanResource(shading, bmp, shiftMatrix, (int)(this.parentMessage.Alpha * 255 + 0.5), 0);
					break;
				case 4:
					SymbolDesigner.FreeConnection(shading, bmp, shiftMatrix, (int)(this.parentMessage.Alpha * 255 + 0.5), 0);
					break;
				case 5:
					SymbolDesigner.ClearDeployment(shading, bmp, shiftMatrix, (int)(this.parentMessage.Alpha * 255 + 0.5), 0);
					break;
				default:
					break;
			}

			WriteableBitmap wb = null;
			var intRect = new Int32Rect(0, 0, shiftBbox.Width, shiftBbox.Height);
			wb = new WriteableBitmap(shiftBbox.Width, shiftBbox.Height, 96, 96, PixelFormats.Bgra32, null);
			// Stride is the width times 4 bytes per pixel.
			wb.WritePixels(intRect, bmp.Bitmap, shiftBbox.Width * 4, 0);

			var image = new Image();
			image.Source = wb;

			var idx = this.last.Children.Add(image);
			// Placing the image at the area's device corner undoes the shift.
			Canvas.SetLeft(image, bbox.X1);
			Canvas.SetTop(image, bbox.Y1);

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachOutline(GraphicImage image, PdfRenderingGraphicsState gs)
		{
			if (this.rendererSettings.RenderImages == false)
			{
				return;
			}

			base.DetachOutline(image, gs);

			// Create image rendering matrix.
			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(this.parentMessage.CTM);

			// The decoded pixels are in the first strip of the image stream, and that strip's
			// length decides the pixel format.
			var visualImg = image.Image as ImageRenderingSurface;
			var stream = visualImg.VisualImage.ImageStream as PdfImageStream;

			WriteableBitmap wb = null;
			var intRect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// Exactly 4 bytes per pixel is taken as ready-made BGRA data.
			if (stream.Strips[0].Length == (visualImg.Width * visualImg.Height * 4))
			{
				wb = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
				wb.WritePixels(intRect, stream.Strips[0], image.Image.Width * 4, 0);
			}
			else
			{
				// Without a palette, the data is read as RGB with 3 bytes per pixel.
				if (visualImg.VisualImage.Palette == null)
				{
					wb = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
					wb.WritePixels(intRect, stream.Strips[0], image.Image.Width * 3, 0);
				}
				else
				{
					int stride = 0;
					int colorCount = 0;
					PixelFormat format = PixelFormats.Default;

					// Indexed data packs several pixels per byte, so the row stride rounds up.
					// Example: a 10-pixel row is 10 bytes at 8 bits, (10+1)/2 = 5 at 4 bits,
					// (10+3)/4 = 3 at 2 bits and (10+7)/8 = 2 at 1 bit.
					switch (visualImg.VisualImage.BitsPerComponent)
					{
						case 8:
							stride = image.Image.Width;
							colorCount = 256;
							format = PixelFormats.Indexed8;
							break;
						case 4:
							stride = (image.Image.Width + 1) / 2;
							colorCount = 16;
							format = PixelFormats.Indexed4;
							break;
						case 2:
							stride = (image.Image.Width + 3) / 4;
							colorCount = 4;
							format = PixelFormats.Indexed2;
							break;
						case 1:
							stride = (image.Image.Width + 7) / 8;
							colorCount = 2;
							format = PixelFormats.Indexed1;
							break;
					}

					// Other bit depths leave stride at 0, so no bitmap is built and the Image
					// added below has no source.
					if (stride != 0)
					{
						var colors = new List<Color>();

						for (int i = 0; i < colorCount; i++)
						{
							// Each palette entry takes 4 bytes, read as red, green, blue and
							// alpha.
							colors.Add(Color.FromArgb(visualImg.VisualImage.Palette[(4 * i) + 3], visualImg.VisualImage.Palette[(4 * i)], visualImg.VisualImage.Palette[(4 * i) + 1], visualImg.VisualImage.Palette[(4 * i) + 2]));
						}

						var bitmapPalette = new BitmapPalette(colors);
						wb = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, format, bitmapPalette);
						wb.WritePixels(intRect, stream.Strips[0], stride, 0);
					}
				}
			}

			var img = new Image();
			img.Source = wb;
			img.Opacity = gs.FillAlpha;

			// PDF images fill the unit square, and this matrix maps pixel coordinates into it with
			// the first row on top. Example: for a 200 by 100 image, pixel (0, 0) goes to (0, 1)
			// and pixel (200, 100) goes to (1, 0).
			var m = new PdfMatrix(1d / image.Image.Width, 0, 0, -1d / image.Image.Height, 0, 1);
			matrix.Multiply(m);

			img.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			var idx = this.last.Children.Add(img);

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteClient(GraphicImage image, PdfRenderingGraphicsState gs)
		{
			if (this.rendererSettings.RenderImages == false)
			{
				return;
			}

			base.DeleteClient(image, gs);

			// Create image rendering matrix.
			var matrix = new PdfMatrix(this.RenderMatrix);
			matrix.Multiply(this.parentMessage.CTM);

			// The current fill colour paints the set bits of the mask.
			this.parentMessage.ColorSpace.ConvertToRgb(this.parentMessage.Color, 0, this.color, 0);

			var visualImg = image.Image as ImageRenderingSurface;
			var stream = visualImg.VisualImage.ImageStream as PdfImageStream;

			var intRect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);
			// Index 0 is fully transparent and index 1 is the opaque fill colour, so only bits set
			// to 1 are painted. Opacity then comes from FillAlpha.
			var bitmapPalette = new BitmapPalette(new List <Color> {
																	Color.FromArgb(0,255, 255, 255),
																	Color.FromArgb(255, this.color[0], this.color[1], this.color[2]),
																});

			var wb = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, bitmapPalette);
			// One bit per pixel, with rows padded to whole bytes: (width + 7) / 8.
			wb.WritePixels(intRect, stream.Strips[0], (image.Image.Width + 7) / 8, 0);

			var img = new Image();
			img.Source = wb;
			img.Opacity = gs.FillAlpha;

			var m = new PdfMatrix(1d / image.Image.Width, 0, 0, -1d / image.Image.Height, 0, 1);
			matrix.Multiply(m);

			img.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			var idx = this.last.Children.Add(img);

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteNode(GraphicPattern form, PdfRenderingGraphicsState gs)
		{
			base.DeleteNode(form, gs);

			// Saves the current RenderMatrix in the parent canvas's Tag so HideDomain can restore
			// it once the tile is drawn.
			XamlCanvasState state = new XamlCanvasState();
			state.QVRenderingMatrix = this.RenderMatrix;

			this.last.Tag = state;

			var mt = new PdfMatrix(form.Matrix);
			mt.Multiply(this.RenderMatrix);

			var ba = form.Bbox;
			// Gives the tile's size in device units, shifted so its corner sits at (0, 0).
			var tp = mt.TransformRectangle(ba[0], ba[1], ba[2], ba[3]);
			tp[2] -= tp[0];
			tp[0] = 0;
			tp[3] -= tp[1];
			tp[1] = 0;

			ba = form.Bbox;
			// The same Bbox in device units at its real position, which is the source rectangle
			// for the mapping below.
			ba = form.Matrix.TransformRectangle(ba[0], ba[1], ba[2], ba[3]);
			ba = this.RenderMatrix.TransformRectangle(ba[0], ba[1], ba[2], ba[3]);

			// mb maps the real position onto the tile canvas and is then composed with
			// RenderMatrix, so content drawn in pattern space lands inside the tile.
			PdfMatrix mb = CalculateMatrix(ba, tp);

			mb.Multiply(this.RenderMatrix);

			// The tile canvas size is rounded to whole units.
			int width = (int)(tp[2] - tp[0] + 0.5);
			int height = (int)(tp[3] - tp[1] + 0.5);

			var rootCanvas = new Canvas();

			this.canvases.Push(rootCanvas);

			rootCanvas.Width = width;
			rootCanvas.Height = height;
			rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

			this.last = rootCanvas;
			// From here on, drawing goes into the tile canvas until HideDomain.
			this.RenderMatrix = mb;

			this.parentMessage = this.session;
		}

		/// <summary>
		/// Builds an axis-aligned scale and offset that maps rectangle src onto dst, each given as
		/// x0, y0, x1, y1. Example: src x from 10 to 30 and dst x from 0 to 40 give M11 = -40 / -20
		/// = 2 and TX = 0 - 10 * 2 = -20, so 10 maps to 0 and 30 maps to 40. An extent under 0.001
		/// keeps a scale of 1 instead of dividing by almost zero.
		/// </summary>
		private PdfMatrix CalculateMatrix(double[] src, double[] dst)
		{
			int x0 = 0;
			int y0 = 1;
			int x1 = 2;
			int y1 = 3;

			PdfMatrix ret = new PdfMatrix();

			double ss = src[x0] - src[x1];
			ret.M11 = Math.Abs(ss) < 1e-3 ? 1 : (dst[x0] - dst[x1]) / ss;
			ss = src[y0] - src[y1];
			ret.M22 = Math.Abs(ss) < 1e-3 ? 1 : (dst[y0] - dst[y1]) / ss;
			ret.TX = dst[x0] - (src[x0]) * ret.M11;
			ret.TY = dst[y0] - (src[y0]) * ret.M22;
			ret.M12 = 0;
			ret.M21 = 0;

			return ret;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideDomain(GraphicPattern form)
		{
			base.HideDomain(form);

			// Hands the finished tile canvas, pushed by DeleteNode, to the pattern.
			// PublishComponent later uses it as a VisualBrush.
			form.Canvas = this.canvases.Pop();
			this.last = this.canvases.Peek();

			// The parent's Tag must hold the XamlCanvasState stored earlier for the matrix to be
			// restored.
			XamlCanvasState state = (XamlCanvasState)this.last.Tag;
			this.RenderMatrix = state.QVRenderingMatrix;

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix ctm, bool strokePattern)
		{
			if (this.rendererSettings.RenderGraphics == false)
			{
				return;
			}

			base.PublishComponent(path, gs, ctm, strokePattern);

			// The flag picks the stroke pattern or the fill pattern.
			var pattern = strokePattern ? gs.StrokePattern : gs.FillPattern;
			var bbox = new BoundingBox(this.clipBounds.Left, this.clipBounds.Top, this.clipBounds.Right, this.clipBounds.Bottom);

			// Nothing is drawn when the current clip area is empty.
			if (bbox.Width <= 0 || bbox.Height <= 0) return;

			// Tiles are placed with QVMatrix, not the tile-drawing RenderMatrix, combined with the
			// pattern's own matrix.
			PdfMatrix resultMatrix = new PdfMatrix(this.QVMatrix);
			resultMatrix.Multiply(pattern.Matrix);

			bool canTile1 = false;
			// When one tile exactly fills one step and the matrix only scales or turns by 90
			// degrees, tiles fall on a whole-unit grid. Their indices can then be found with
			// integer arithmetic.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(resultMatrix.IsScaled() || resultMatrix.Is90Rotated()))
			{
				canTile1 = true;
			}

			// wf and hf keep the exact device size of one tile for the brush. w0 and h0 round up,
			// to at least 1, and size the painted rectangle.
			var rect = resultMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double wf = rect[2] - rect[0];
			double hf = rect[3] - rect[1];

			int w0 = (int)Math.Ceiling(rect[2] - rect[0]);
			int h0 = (int)Math.Ceiling(rect[3] - rect[1]);

			if (w0 == 0) { w0 = 1; }
			if (h0 == 0) { h0 = 1; }

			PdfMatrix invRM = new PdfMatrix(resultMatrix);
			invRM.Invert();
			// Maps the clip bounds back into pattern space, so the range of tile indices that may
			// touch the clip can be computed.
			var invRect = invRM.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			// Calculate tiling.
			int i0 = (int)Math.Floor((invRect[0] - pattern.Bbox[2]) / pattern.XStep);
			// The index ranges reach one tile Bbox past each side of the clip, so tiles that only
			// partly overlap it are included.
			int i1 = (int)Math.Ceiling((invRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int j0 = (int)Math.Floor((invRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int j1 = (int)Math.Ceiling((invRect[3] - pattern.Bbox[1]) / pattern.YStep);

			if (canTile1)
			{
				// The grid origin is rounded to whole units. C# integer division truncates toward
				// zero, so each index is stepped down when the clip edge lies before the origin.
				// Example: X1 = -5, origin 0 and w0 = 10 give -5 / 10 = 0, then -1.
				int tx0 = (int)Math.Round(resultMatrix.TX);
				int ty0 = (int)Math.Round(resultMatrix.TY);

				i0 = (bbox.X1 - tx0) / w0;
				if (bbox.X1 < tx0) i0--;
				i1 = (bbox.X2 - tx0) / w0;
				if (bbox.X2 <= tx0) i1--;

				j0 = (bbox.Y1 - ty0) / h0;
				if (bbox.Y1 < ty0) j0--;
				j1 = (bbox.Y2 - ty0) / h0; ;
				if (bbox.Y2 <= ty0) j1--;
			}

			// If the first tile would start right of the clip edge, one more tile is added on that
			// side.
			int newX = (int)(resultMatrix.TX + i0 * wf + 0.5);
			if (newX > bbox.X1) i0--;
			int newY = (int)(resultMatrix.TY + j0 * hf + 0.5);
			if (newY > bbox.Y1) j0--;

			// Only on the grid path are the start positions recomputed after that step.
			if (canTile1)
			{
				newX = (int)(resultMatrix.TX + i0 * wf + 0.5);
				newY = (int)(resultMatrix.TY + j0 * hf + 0.5);
			}

			// The painted rectangle covers every index in the range. Example: i0 = -1, i1 = 3 and
			// w0 = 20 give a width of 5 * 20 = 100.
			int boundsWidth = (i1 - i0 + 1) * w0;
			int boundsHeight = (j1 - j0 + 1) * h0;

			if (boundsWidth > 0 && boundsHeight > 0)
			{
				//set canvas to render to
				VisualBrush vb = new VisualBrush(((Canvas)pattern.Canvas));
				// The tile canvas is repeated every wf by hf units, in absolute units measured
				// from the rectangle's own top-left corner, which sits on the tile grid.
				vb.Viewbox = new Rect(0, 0, wf, hf);
				vb.ViewboxUnits = BrushMappingMode.Absolute;
				vb.Viewport = new Rect(0, 0, wf, hf);
				vb.ViewportUnits = BrushMappingMode.Absolute;
				vb.TileMode = TileMode.Tile;

				Rectangle rect2 = new Rectangle();

				rect2.Width = boundsWidth;
				rect2.Height = boundsHeight;
				Canvas.SetLeft(rect2, newX);
				Canvas.SetTop(rect2, newY);
				rect2.Fill = vb;
				var idx = this.last.Children.Add(rect2);
			}

			this.parentMessage = this.session;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckStore(double[] bc, PdfRenderingGraphicsState gs)
		{
			// Starts a soft mask: content goes into a new canvas that SortAddin later turns into
			// an opacity bitmap. Nothing happens without gs.ChangeAddin.
			if (gs.ChangeAddin != null)
			{
				base.UncheckStore(bc, gs);

				// Both matrices are saved for SortAddin: RenderMatrix in the parent canvas's Tag
				// and QVMatrix on its own stack.
				XamlCanvasState state = new XamlCanvasState();
				state.QVRenderingMatrix = this.RenderMatrix;

				this.last.Tag = state;
				this.savedQVMatrices.Push(this.QVMatrix);

				// DisplayItem carries the mask object and its bounding box as a two-element array.
				object[] data = this.parentMessage.DisplayItem as object[];
				GraphicSoftMask softMask = data[0] as GraphicSoftMask;
				double[] bbox1 = data[1] as double[];

				// The box corners are sorted and all four are transformed, so the device bounding
				// box stays correct under rotation or flips.
				double minX = Math.Min(bbox1[0], bbox1[2]);
				double maxX = Math.Max(bbox1[0], bbox1[2]);
				double minY = Math.Min(bbox1[1], bbox1[3]);
				double maxY = Math.Max(bbox1[1], bbox1[3]);

				PdfPoint p1 = new PdfPoint(minX, minY);
				PdfPoint p2 = new PdfPoint(maxX, minY);
				PdfPoint p3 = new PdfPoint(minX, maxY);
				PdfPoint p4 = new PdfPoint(maxX, maxY);
				p1 = parentMessage.CTM.TransformPoint(p1);
				p2 = parentMessage.CTM.TransformPoint(p2);
				p3 = parentMessage.CTM.TransformPoint(p3);
				p4 = parentMessage.CTM.TransformPoint(p4);
				p1 = this.RenderMatrix.TransformPoint(p1);
				p2 = this.RenderMatrix.TransformPoint(p2);
				p3 = this.RenderMatrix.TransformPoint(p3);
				p4 = this.RenderMatrix.TransformPoint(p4);

				double r1 = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
				double r2 = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
				double r3 = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
				double r4 = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

				var vtt = new BoundingBox(r1, r2, r3, r4);

				// Pushed even when the box is empty, so SortAddin always has one canvas to pop.
				var rootCanvas = new Canvas();

				this.canvases.Push(rootCanvas);

				rootCanvas.Width = vtt.Width;
				rootCanvas.Height = vtt.Height;
				rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, vtt.Width, vtt.Height));

				this.last = rootCanvas;

				// Only a non-empty box links the canvas to the mask and records its device bounds.
				// ReduceTreeNode and ViewIcon later use those bounds as the opacity-mask viewport.
				if (vtt.Width > 0 && vtt.Height > 0)
				{
					softMask.Canvas = rootCanvas;
					softMask.Bounds = new int[] { vtt.X1, vtt.Y1, vtt.X2, vtt.Y2 };

					this.RenderMatrix = new PdfMatrix(this.RenderMatrix);

					// Shifting by the box corner draws mask content relative to this canvas.
					// Example: with X1 = 100, device x 100 lands at canvas x 0.
					this.RenderMatrix.TX -= vtt.X1;
					this.RenderMatrix.TY -= vtt.Y1;
					this.QVMatrix = new PdfMatrix(this.RenderMatrix);
				}

				// A luminosity mask starts from its backdrop colour, converted through the group's
				// colour space (or gray when it has none). Areas the group leaves uncovered get
				// that backdrop value.
				if (softMask.Luminosity)
				{
					if (softMask.Canvas != null)
					{
						var r = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
						if (r == null)
						{
							r = new PdfGrayColorSpace();
						}
						byte[] ba = new byte[3];
						r.ConvertToRgb(softMask.BackdropColor, 0, ba, 0);

						this.last.Background = new SolidColorBrush(Color.FromArgb(255, ba[0], ba[1], ba[2]));
					}
				}

				this.parentMessage = this.session;
			}
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortAddin(PdfRenderingGraphicsState gs)
		{
			if (gs.ChangeAddin != null)
			{
				base.SortAddin(gs);

				// Pops the mask canvas pushed by UncheckStore and restores both matrices it saved,
				// so the two calls must pair.
				var canvas2 = this.canvases.Pop();

				this.last = this.canvases.Peek();

				XamlCanvasState state = (XamlCanvasState)this.last.Tag;
				this.RenderMatrix = state.QVRenderingMatrix;
				this.QVMatrix = this.savedQVMatrices.Pop();

				// The canvas is measured, arranged and laid out at its rounded size before
				// rendering, so that it has a layout to draw even when it sits in no visual tree.
				if (gs.ChangeAddin.Canvas != null)
				{
					Canvas c = gs.ChangeAddin.Canvas as Canvas;
					int width = (int)(c.Width + 0.5);
					int height = (int)(c.Height + 0.5);

					var rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

					c.Measure(new Size(width, height));
					c.Arrange(new Rect(0, 0, width, height));
					c.UpdateLayout();
					rtb.Render(c);

					WriteableBitmap wbitmap1 = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
					// The rendered pixels are copied into the back buffer while it is locked, and
					// the whole area is marked dirty before unlocking.
					wbitmap1.Lock();        // Lock the bitmap
					// Copy pixels from c to the bitmap
					rtb.CopyPixels(new Int32Rect(0, 0, width, height), wbitmap1.BackBuffer, wbitmap1.BackBufferStride * wbitmap1.PixelHeight, wbitmap1.BackBufferStride);
					wbitmap1.AddDirtyRect(new Int32Rect(0, 0, width, height));
					wbitmap1.Unlock();      // Unlock the bitmap

					// For luminosity, the alpha of each Pbgra32 pixel becomes the plain average of
					// its blue, green and red bytes. Example: 30, 60 and 90 give 60.
					if (gs.ChangeAddin.Luminosity)
					{
						byte[] data = new byte[width * height * 4];
						wbitmap1.CopyPixels(data, width * 4, 0);
						for (int i = 0; i < data.Length; i += 4)
						{
							data[i + 3] = (byte)((data[i] + data[i + 1] + data[i + 2]) / 3);
						}

						wbitmap1.WritePixels(new Int32Rect(0, 0, width, height), data, width * 4, 0);
					}

					// Each alpha byte is scaled to 0..1, passed through the transfer function and
					// scaled back with rounding. Results are cached per byte value, so the
					// function runs at most 256 times. Example: 128 becomes 0.502, and a result of
					// 0.25 gives byte 64.
					if (gs.ChangeAddin.TransferFunction != null)
					{
						Dictionary<byte, byte> dic = new Dictionary<byte, byte>();
						PdfFunction function = gs.ChangeAddin.TransferFunction;
						double[] temp = new double[1];
						byte[] data = new byte[width * height * 4];
						wbitmap1.CopyPixels(data, width * 4, 0);
						for (int i = 0; i < data.Length; i += 4)
						{
							byte val = data[i + 3];
							if (!dic.ContainsKey(val))
							{
								temp[0] = val / 255.0;
								double[] ret = function.Calculate(temp);
								byte result = (byte)(ret[0] * 255 + 0.5);
								data[i + 3] = result;
								dic[val] = result;
							}
							else
							{
								data[i + 3] = dic[val];
							}
						}
						wbitmap1.WritePixels(new Int32Rect(0, 0, width, height), data, width * 4, 0);
					}

					// The Canvas slot now holds the bitmap, which the masked drawing calls read
					// back as a WriteableBitmap.
					gs.ChangeAddin.Canvas = wbitmap1;
				}

				this.parentMessage = this.session;
			}
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestStore(PdfRenderingGraphicsState gs)
		{
			base.TestStore(gs);

			this.parentMessage = this.session;

		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestConnection(double[] matrix, double[] tw, PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
		{
			base.TestConnection(matrix, tw, gs, group);

			this.parentMessage = this.session;

		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceDisk(PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
		{
			base.ReplaceDisk(gs, group);
			this.parentMessage = this.session;

		}

		/// <summary>
		/// Renders element into a BMP file at path, scaled by the two factors. Example: a 612 by
		/// 792 element with both factors at 2 becomes a 1224 by 1584 bitmap. As a side effect, the
		/// element is measured and arranged at the scaled size and keeps the ScaleTransform
		/// afterwards. File.Create replaces any existing file.
		/// </summary>
		internal static void IncreaseTextFile(FrameworkElement element, double kMagnifyWidth, double kMagnifyHeight, string path)
		{
			int width = (int)(kMagnifyWidth * element.Width + 0.5);
			int height = (int)(kMagnifyHeight * element.Height + 0.5);

			var rtb = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

			element.Measure(new Size(width, height));
			element.Arrange(new Rect(0, 0, width, height));
			element.LayoutTransform = new ScaleTransform(kMagnifyWidth, kMagnifyHeight);
			element.UpdateLayout();

			rtb.Render(element);

			BitmapFrame frame1 = BitmapFrame.Create(rtb);

			// save into a file format
			BmpBitmapEncoder encoder = new BmpBitmapEncoder();
			encoder.Frames.Add(frame1);

			var stream = File.Create(path);

			encoder.Save(stream);
			stream.Flush();
			stream.Close();
		}
	}
}
