/*
 * Turns a sequence of PDF drawing callbacks into a tree of WPF Canvas elements that mirrors the
 * page. The constructor builds a root canvas the size of the rotated page and a matrix from PDF
 * page space to canvas units. Each drawing override converts the current colour to RGB, combines
 * that page matrix with the current CTM, builds a Path, Image or Rectangle and adds it to
 * qvCanvasElement, the canvas that currently receives output. Clips, patterns and soft-mask groups
 * push child canvases onto canvasStack: clip canvases are counted per saved state in parentCEStack
 * so that a restore pops exactly those, while patterns and mask groups save the page matrix in the
 * parent canvas's Tag and restore it in their matching end call. Every override ends by assigning
 * parentPropStore to handlerID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;

namespace SeldaZo
{
	internal class FileQueue : ContextLoader
	{
		/// <summary>
		/// Page size in canvas units after rotation; used for every full-page canvas and whenever
		/// clipBounds is reset.
		/// </summary>
		private double width;
		private double height;
		/// <summary>
		/// Scratch buffer for ConvertToRgb; only its first three bytes (R, G, B) are read when
		/// fill, stroke and stencil colours are built.
		/// </summary>
		private byte[] rtbBitmap;
		/// <summary>
		/// Bounds of the latest clip in canvas coordinates; shadings and pattern fills limit their
		/// output to it, and a restore resets it to the whole page.
		/// </summary>
		private System.Windows.Rect clipBounds;
		private PdfRendererSettings rendererSettings;
		/// <summary>
		/// Canvases that later canvases nest in; the root stays at the bottom because restores only
		/// pop the clip canvases they counted.
		/// </summary>
		private Stack<Canvas> canvasStack;
		/// <summary>
		/// One single-element counter per saved state; element 0 counts the clip canvases pushed
		/// since that save so the matching restore can pop them.
		/// </summary>
		private Stack<int[]> parentCEStack;
		/// <summary>
		/// Canvas that receives new drawn elements; usually the top of canvasStack, and moved into
		/// each new clip, pattern or mask canvas.
		/// </summary>
		private Canvas qvCanvasElement;
		/// <summary>
		/// Canvas created by the last clip call with clip set; further clips with clip set are
		/// unioned into its Clip rather than nested under it.
		/// </summary>
		private Canvas activeClipCanvas;
		/// <summary>
		/// Maps user space (before the CTM) to the current target canvas; replaced while a pattern
		/// cell or soft mask is being drawn and restored afterwards.
		/// </summary>
		private PdfMatrix rtbTransformMatrix;
		/// <summary>
		/// Copy of the page matrix used as the base for pattern tiling; kept in step when a soft
		/// mask shifts the origin.
		/// </summary>
		private PdfMatrix rtbRenderingTransformMatrix;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileQueue"/> class.
		/// </summary>
		/// <param name="settings">Renderer settings.</param>
		/// <param name="mediaBox">Media box.</param>
		/// <param name="rotation">Rotation.</param>
		internal FileQueue(PdfRendererSettings settings,
		   PdfStandardRectangle mediaBox, int rotation) : base(null)
		{
			// Builds the root canvas and page matrix; everything else assumes canvasStack and
			// parentCEStack are never empty.
			this.rendererSettings = settings;

			canvasStack = new Stack<Canvas>();
			Canvas canvas = new Canvas();
			canvasStack.Push(canvas);

			// Rotation 0 or ±180 keeps the media box orientation; any other value swaps the sides,
			// so a 612 x 792 box with rotation 90 gives a 792 x 612 canvas.
			if (rotation == 0 || rotation == 180 || rotation == -180)
			{
				width = mediaBox.Width;
				height = mediaBox.Height;
			}
			else
			{
				width = mediaBox.Height;
				height = mediaBox.Width;
			}

			canvas.Width = width;
			canvas.Height = height;
			// Clips the root to the page so content outside the media box is not shown.
			canvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

			rtbTransformMatrix = LoadResource(mediaBox.LLX, mediaBox.LLY,
			   mediaBox.URX, mediaBox.URY, rotation);
			// The rendering copy starts equal to the page matrix; only soft masks and restores
			// update it afterwards.
			rtbRenderingTransformMatrix = new PdfMatrix(rtbTransformMatrix);

			qvCanvasElement = canvas;
			// Sized well beyond the three RGB bytes each colour conversion writes.
			rtbBitmap = new byte[16384];

			parentCEStack = new Stack<int[]>();
			// Base counter for the page's own state, so clips made before any save are still
			// counted and popped by a restore.
			parentCEStack.Push(new int[1]);

			clipBounds = new System.Windows.Rect(0, 0, width, height);
		}

		internal Canvas ResolveDirectory()
		{
			return canvasStack.Peek();
		}

		/// <summary>
		/// Builds the matrix from PDF page space to canvas units for a page rotation; both ratios
		/// stay 1, so apart from the y flip no scaling occurs, and any rotation not listed (for
		/// example 45) returns the identity matrix.
		/// </summary>
		internal PdfMatrix LoadResource(double x1, double y1, double x2, double y2, int rotation)
		{
			double widthRatio = 1;
			double heightRatio = 1;

			PdfMatrix matrix = new PdfMatrix();
			switch (rotation)
			{
				case -270:
				case 90:
					matrix.Rotate(90);
					matrix.Scale(widthRatio, -heightRatio);
					matrix.Translate(-x1, -y1);
					break;
				case -180:
				case 180:
					matrix.Scale(-widthRatio, heightRatio);
					matrix.Translate(-x2, -y1);
					break;
				case -90:
				case 270:
					matrix.Rotate(-90);
					matrix.Scale(widthRatio, -heightRatio);
					matrix.Translate(-x2, -y2);
					break;
				// Unrotated page: the translate by (-x1, y2) and the vertical flip put the media
				// box's top-left corner at the canvas origin with y growing downward.
				case 0:
					matrix.Translate(-x1, y2);
					matrix.Scale(widthRatio, -heightRatio);
					break;
			}
			return matrix;
		}

		/// <summary>
		/// Save: after the base call, pushes a fresh zero counter so clip canvases created in the
		/// new state are tracked separately from the enclosing one.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal override void RebuildCondition(PdfRenderingGraphicsState state)
		{
			base.RebuildCondition(state);

			parentCEStack.Push(new int[1]);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Restore: pops the counter of the ending state and pops that many canvases, so after a
		/// save and two clips the counter is 2 and both clip canvases are popped; the popped
		/// canvases stay as children of their parents, so content already drawn into them remains
		/// visible.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal override void CopyReference(PdfRenderingGraphicsState state)
		{
			base.CopyReference(state);

			// With no counter left nothing is popped and drawing resumes in the current top
			// canvas.
			if (parentCEStack.Count > 0)
			{
				int[] reference = parentCEStack.Pop();
				while (reference[0] > 0)
				{
					Canvas canvas = canvasStack.Pop();
					reference[0]--;
				}
			}

			// The clip area and the union target both end with the state, so clipBounds goes back
			// to the full page and later clips nest afresh.
			qvCanvasElement = canvasStack.Peek();
			clipBounds = new System.Windows.Rect(0, 0, width, height);
			activeClipCanvas = null;
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Only the base call and the usual reset of handlerID; no canvas state changes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal override void EditRegistry(PdfRenderingGraphicsState state)
		{
			base.EditRegistry(state);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Strokes a path; skipped entirely when RenderGraphics is off.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      internal override void HideXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool singlePath)
		{
			if (!rendererSettings.RenderGraphics)
				return;

			base.HideXmlFile(path, state, singlePath);
			handlerID.ColorSpace.ConvertToRgb(handlerID.Color, 0, rtbBitmap, 0);

		   // The geometry is built untransformed and this matrix goes into RenderTransform, so the
		   // stroke thickness is scaled by the same matrix and lineWidth stays in user units.
		   PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(handlerID.CTM);

         double lineWidth = state.LineWidth;
			// Keeps thin and zero-width lines visible: when the width scaled to the canvas is
			// below 0.3, it becomes 1/ctmScale, which is one canvas unit once transformed; for
			// example width 0.1 at scale 2 gives 0.2, so the width becomes 0.5.
			double ctmScale = DeploymentEventArgs.ReduceResource(matrix);
			double minLineWidth = 0.3;
			if ((lineWidth * ctmScale) < minLineWidth)
			{
				lineWidth = 1 / ctmScale;
			}

			object displayItem = handlerID.DisplayItem;
			Path displayPath = XmlFileEventArgs.PublishStub(displayItem as GraphicPath, new PdfMatrix(), true, false, System.Windows.Media.FillRule.EvenOdd);
         // Alpha is rounded to the nearest byte, so a StrokeAlpha of 0.5 gives 128.
         displayPath.Stroke = new SolidColorBrush(Color.FromArgb((byte)(state.StrokeAlpha * 255 + 0.5), rtbBitmap[0], rtbBitmap[1], rtbBitmap[2]));
			displayPath.StrokeThickness = lineWidth;
			displayPath.StrokeMiterLimit = state.MiterLimit;
			// Join and cap lookups are indexed by the numeric value of the graphics-state enums.
			displayPath.StrokeLineJoin = XmlFileEventArgs.firstFont[(int)state.LineJoin];
			displayPath.StrokeStartLineCap = XmlFileEventArgs.categoryMap[(int)state.LineCap];
			displayPath.StrokeEndLineCap = XmlFileEventArgs.categoryMap[(int)state.LineCap];

			// Dashes are applied only for a non-null, non-empty pattern; otherwise the line is
			// solid.
			if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				displayPath.StrokeDashArray = new DoubleCollection(state.DashPattern);
				displayPath.StrokeDashOffset = state.DashPhase;
				displayPath.StrokeDashCap = XmlFileEventArgs.categoryMap[(int)state.LineCap];
			}

			displayPath.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

         // With a soft-mask bitmap present, the path goes into a page-sized canvas whose
         // OpacityMask is that bitmap, placed at its Bounds given as x1, y1, x2, y2; bounds {10,
         // 20, 110, 70} give the rectangle (10, 20, 100, 50).
         if (state.ResolveDirectory != null &&
				state.ResolveDirectory.Canvas != null)
			{
				Canvas canvas = new Canvas();
				canvas.Width = width;
				canvas.Height = height;
				canvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

				ImageBrush brush = new ImageBrush();
				brush.ImageSource = state.ResolveDirectory.Canvas as WriteableBitmap;
            brush.Viewport = new Rect(state.ResolveDirectory.Bounds[0], state.ResolveDirectory.Bounds[1],
                state.ResolveDirectory.Bounds[2] - state.ResolveDirectory.Bounds[0], state.ResolveDirectory.Bounds[3] - state.ResolveDirectory.Bounds[1]);
				brush.ViewportUnits = BrushMappingMode.Absolute;
				canvas.OpacityMask = brush;

				int index1 = canvas.Children.Add(displayPath);

				int index2 = qvCanvasElement.Children.Add(canvas);

				Canvas.SetLeft(canvas, 0);
				Canvas.SetTop(canvas, 0);
			}
			else
				qvCanvasElement.Children.Add(displayPath);

			handlerID = parentPropStore;
		}

		/// <summary>
		/// Fills a path, using the same soft-mask wrapping as the stroke method.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ChangeStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillType, bool strokePath)
		{
			// A plain fill is gated by RenderGraphics; a call with strokePath set is gated by
			// RenderText instead.
			if (!rendererSettings.RenderGraphics && !strokePath)
				return;

			if (!rendererSettings.RenderText && strokePath)
				return;

			base.ChangeStream(path, state, fillType, strokePath);
			handlerID.ColorSpace.ConvertToRgb(handlerID.Color, 0, rtbBitmap, 0);

			PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(handlerID.CTM);

			// Here the matrix is baked into the geometry rather than set as a RenderTransform; bit
			// 1 of Flags picks the fill rule table entry, so Flags 6 gives index 1 and Flags 4
			// gives index 0.
			Path displayPath = XmlFileEventArgs.PublishStub(handlerID.DisplayItem as GraphicPath, matrix, false, true, XmlFileEventArgs.fontInstance[((int)handlerID.Flags & 2) >> 1 & 1]);
         displayPath.Fill = new SolidColorBrush(Color.FromArgb((byte)(state.FillAlpha * 255 + 0.5), rtbBitmap[0], rtbBitmap[1], rtbBitmap[2]));

			if (state.ResolveDirectory != null &&
				state.ResolveDirectory.Canvas != null)
			{
				Canvas canvas = new Canvas();

				canvas.Width = width;
				canvas.Height = height;

				canvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

				ImageBrush brush = new ImageBrush();
				brush.ImageSource = state.ResolveDirectory.Canvas as WriteableBitmap;
            brush.Viewport = new Rect(state.ResolveDirectory.Bounds[0], state.ResolveDirectory.Bounds[1],
                state.ResolveDirectory.Bounds[2] - state.ResolveDirectory.Bounds[0], state.ResolveDirectory.Bounds[3] - state.ResolveDirectory.Bounds[1]);
				brush.ViewportUnits = BrushMappingMode.Absolute;
				canvas.OpacityMask = brush;

				int index1 = canvas.Children.Add(displayPath);

				int index2 = qvCanvasElement.Children.Add(canvas);

				Canvas.SetLeft(canvas, 0);
				Canvas.SetTop(canvas, 0);
			}
			else
			{
				int index = qvCanvasElement.Children.Add(displayPath);
			}

			handlerID = parentPropStore;
		}

		/// <summary>
		/// Sets a clip: either unions the path into the active clip canvas or nests a new canvas
		/// clipped to the path.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillType, bool clip)
		{
			base.ViewActivity(path, state, fillType, clip);

			PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(handlerID.CTM);

			Path displayPath = XmlFileEventArgs.PublishStub(handlerID.DisplayItem as GraphicPath, matrix, false, true, XmlFileEventArgs.fontInstance[((int)handlerID.Flags & 2) >> 1 & 1]);

			// clipBounds always follows the newest clip path, and is widened to the union when the
			// path is merged.
			clipBounds = displayPath.Data.Bounds;

			// Merging changes only the existing canvas's Clip, so no canvas is pushed and the
			// state's counter is unchanged.
			if (clip && activeClipCanvas != null)
			{
				CombinedGeometry geometry = new CombinedGeometry(GeometryCombineMode.Union, activeClipCanvas.Clip, displayPath.Data);

				activeClipCanvas.Clip = geometry;

				clipBounds = geometry.Bounds;
			}
			else
			{
				// Counting the new canvas lets the matching restore pop it.
				parentCEStack.Peek()[0]++;

				Canvas canvas = new Canvas();

				canvasStack.Push(canvas);

				canvas.Width = width;
				canvas.Height = height;
				canvas.Clip = displayPath.Data;

				int index = qvCanvasElement.Children.Add(canvas);

				Canvas.SetLeft(canvas, 0);
				Canvas.SetTop(canvas, 0);

				// Later drawing goes inside the clipped canvas; it is remembered for unions only
				// when clip is set.
				qvCanvasElement = canvas;

				if (clip)
					activeClipCanvas = canvas;
			}
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Clips to the area covered by stroking the path: the outline is widened by a pen built
		/// from the stroke settings and used as the clip of a new counted canvas.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UncheckFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.UncheckFile(path, state);
			parentCEStack.Peek()[0]++;

			Canvas canvas = new Canvas();

			canvasStack.Push(canvas);

			canvas.Width = width;
			canvas.Height = height;

			PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(handlerID.CTM);

			// Scale comes from M11, or from M12 when M11 is below 0.0001 (as in a 90-degree
			// rotation); with M11 0, M12 -2 and width 0.5 the result is |-1| = 1.
			double ctmScale = matrix.M11;

			if (ctmScale < 0.0001)
				ctmScale = matrix.M12;

			double lineWidth = Math.Abs(state.LineWidth * ctmScale);

         // The widened outline is never thinner than one canvas unit.
         if (lineWidth < 1.0)
				lineWidth = 1;

			Path displayPath = XmlFileEventArgs.PublishStub(handlerID.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);

			Pen pen = new Pen();
			pen.Thickness = lineWidth;
			pen.MiterLimit = state.MiterLimit;
			pen.LineJoin = XmlFileEventArgs.firstFont[(int)state.LineJoin];
			pen.StartLineCap = XmlFileEventArgs.categoryMap[(int)state.LineCap];
			pen.EndLineCap = XmlFileEventArgs.categoryMap[(int)state.LineCap];

         if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
				pen.DashCap = XmlFileEventArgs.categoryMap[(int)state.LineCap];
			}

			PathGeometry geometry = displayPath.Data.GetWidenedPathGeometry(pen);

			canvas.Clip = geometry;

			clipBounds = geometry.Bounds;

			int index = qvCanvasElement.Children.Add(canvas);

			Canvas.SetLeft(canvas, 0);
			Canvas.SetTop(canvas, 0);

			qvCanvasElement = canvas;

			handlerID = parentPropStore;
		}

		/// <summary>
		/// Paints a shading into a bitmap covering the clip area and places it as an Image; skipped
		/// when RenderGraphics is off.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleGroup(GraphicShading shading, PdfRenderingGraphicsState state, bool sMask, bool clip)
		{
			if (!rendererSettings.RenderGraphics)
				return;

			base.ToggleGroup(shading, state, sMask, clip);

			// Without a colour space nothing is drawn, though the base call has already run.
			if (shading.ColorSpace == null)
				return;

			PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(shading.CTM);

			BoundingBox bbox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

			byte[] background = null;

			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

         // A valid shading bounding box (min below max on both axes) is mapped to the canvas and
         // intersected with the clip bounds; an empty result draws nothing.
         if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] shadingBbox1 = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);

				BoundingBox shadingBbox = new BoundingBox(shadingBbox1[0], shadingBbox1[1], shadingBbox1[2], shadingBbox1[3]);

				bbox = BoundingBox.Intersect(bbox, shadingBbox);

				if (bbox.Width == 0 || bbox.Height == 0)
					return;
			}

         // Moves the box's corner to the origin so the surface covers only the box; for a box
         // starting at (50, 30) the surface origin is canvas point (50, 30), where the image is
         // placed below.
         PdfMatrix translation = PdfMatrix.TranslatedMatrix(-bbox.X1, -bbox.Y1);

			double[] qvBounds = translation.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			BoundingBox translatedBbox = new BoundingBox(qvBounds[0], qvBounds[1], qvBounds[2], qvBounds[3]);

			PdfArgbIntRenderingSurface renderingSurface = new PdfArgbIntRenderingSurface(translatedBbox.Width, translatedBbox.Height);

			// Combining the shift with the page and shading matrices lets the shading routines
			// write straight into surface pixels.
			translation.Multiply(matrix);

			if (background != null)
			{
				// Packs the background as opaque ARGB, so RGB (255, 0, 0) becomes 0xFFFF0000; each
				// pixel is prefilled so untouched areas show it.
				int backdropColor = unchecked((int)0xFF000000) + (background[0] << 16) + (background[1] << 8) + background[2];

            for (int index = 0; index < renderingSurface.Bitmap.Length; index++)
				{
					renderingSurface.Bitmap[index] = backdropColor;
				}
			}

			// Shading type defaults to 0; only types 1 to 5 are painted, and any other leaves the
			// surface blank or filled with the background.
			int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

         switch (shadingType)
			{
				case 1:
                    ComponentScope.PublishStub(shading, renderingSurface, translation, (int)(handlerID.Alpha * 255 + 0.5), 0);
					break;
				case 2:
                    ComponentScope.NavigateServer(shading, renderingSurface, translation, (int)(handlerID.Alpha * 255 + 0.5), 0);
					break;
				case 3:
                    ComponentScope.CheckProcess(shading, renderingSurface, translation, (int)(handlerID.Alpha * 255 + 0.5), 0);
					break;
				case 4:
                    ComponentScope.NavigateDialog(shading, renderingSurface, translation, (int)(handlerID.Alpha * 255 + 0.5), 0);
					break;
				case 5:
                    ComponentScope.ChangeDialog(shading, renderingSurface, translation, (int)(handlerID.Alpha * 255 + 0.5), 0);
					break;
			}

			WriteableBitmap writeResult = null;
			Int32Rect sourceResult = new Int32Rect(0, 0, translatedBbox.Width, translatedBbox.Height);

			writeResult = new WriteableBitmap(translatedBbox.Width, translatedBbox.Height, 96, 96, PixelFormats.Bgra32, null);
			// The int pixels are written as Bgra32 with four bytes per pixel per row.
			writeResult.WritePixels(sourceResult, renderingSurface.Bitmap, translatedBbox.Width * 4, 0);

			Image image = new Image();
			image.Source = writeResult;

			qvCanvasElement.Children.Add(image);

			Canvas.SetLeft(image, bbox.X1);
			Canvas.SetTop(image, bbox.Y1);

			handlerID = parentPropStore;
		}

		/// <summary>
		/// Draws a sampled image as a WPF Image; skipped when RenderImages is off.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchDisk(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!rendererSettings.RenderImages)
				return;

			base.SearchDisk(image, state);

			PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(handlerID.CTM);

			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;

			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;

			WriteableBitmap bitmap = null;

			Int32Rect source = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// Chooses the pixel format from the first strip: exactly width x height x 4 bytes is
			// taken as BGRA, no palette as 24-bit RGB, otherwise an indexed format.
			if (stream.Strips[0].Length == surface.Width * surface.Height * 4)
			{
				bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
				bitmap.WritePixels(source, stream.Strips[0], image.Image.Width * 4, 0);
			}
			else if (surface.VisualImage.Palette == null)
			{
				bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
				bitmap.WritePixels(source, stream.Strips[0], image.Image.Width * 3, 0);
			}
			else
			{
				int stride = 0;
				int count = 0;
				PixelFormat pixelFormat = PixelFormats.Default;

				switch (surface.VisualImage.BitsPerComponent)
				{
					case 1:
						// Stride is bytes per row rounded up, so a 10-pixel row at 1 bit needs 2
						// bytes; count is the palette size 2^bits.
						stride = (image.Image.Width + 7) / 8;
						count = 2;
						pixelFormat = PixelFormats.Indexed1;
						break;
					case 2:
						stride = (image.Image.Width + 3) / 4;
						count = 4;
						pixelFormat = PixelFormats.Indexed2;
						break;
					case 4:
						stride = (image.Image.Width + 1) / 2;
						count = 16;
						pixelFormat = PixelFormats.Indexed4;
						break;
					case 8:
						stride = image.Image.Width;
						count = 256;
						pixelFormat = PixelFormats.Indexed8;
						break;
				}

				if (stride != 0)
				{
					List<Color> pixels = new List<Color>();

					// Palette entries are four bytes each, with R, G, B at offsets 0 to 2 and
					// alpha at offset 3.
					for (int index = 0; index < count; index++)
					{
						pixels.Add(Color.FromArgb(surface.VisualImage.Palette[4 * index + 3],
							surface.VisualImage.Palette[4 * index], surface.VisualImage.Palette[4 * index + 1], surface.VisualImage.Palette[4 * index + 2]));
					}

					BitmapPalette palette = new BitmapPalette(pixels);

					bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, pixelFormat, palette);
					bitmap.WritePixels(source, stream.Strips[0], stride, 0);
				}
			}

			// A bits-per-component value not listed leaves bitmap null, so an Image with no source
			// is added.
			Image value = new Image();
			value.Source = bitmap;
			value.Opacity = state.FillAlpha;

			// Maps the image's pixel grid onto the unit square with y flipped, so pixel (0, 0)
			// lands at (0, 1) and (width, height) at (1, 0); the CTM then places that square on
			// the page, as PDF images are defined.
			PdfMatrix imageScaleTransform = new PdfMatrix(1.0 / image.Image.Width, 0, 0,
				-1.0 / image.Image.Height, 0, 1);

			matrix.Multiply(imageScaleTransform);

			value.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			int index2 = qvCanvasElement.Children.Add(value);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Draws a 1-bit stencil image: palette index 0 is fully transparent and index 1 is the
		/// current fill colour, so only set bits paint.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void TestRegistry(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!rendererSettings.RenderImages)
				return;

			base.TestRegistry(image, state);

			PdfMatrix matrix = new PdfMatrix(rtbTransformMatrix);
			matrix.Multiply(handlerID.CTM);

			handlerID.ColorSpace.ConvertToRgb(handlerID.Color, 0, rtbBitmap, 0);

			PdfImageStream stream = ((image.Image as ImageRenderingSurface).VisualImage.ImageStream as PdfImageStream);

			WriteableBitmap bitmap = null;

			Int32Rect source = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			BitmapPalette palette = new BitmapPalette(new List<Color>() { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, rtbBitmap[0], rtbBitmap[1], rtbBitmap[2]) });
			bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, palette);
			// Stride is the row width in bits rounded up to whole bytes.
			bitmap.WritePixels(source, stream.Strips[0], (image.Image.Width + 7) / 8, 0);

			Image value = new Image();
			value.Source = bitmap;
			value.Opacity = state.FillAlpha;

			PdfMatrix imageScaleTransform = new PdfMatrix(1.0 / image.Image.Width, 0, 0,
				-1.0 / image.Image.Height, 0, 1);

			matrix.Multiply(imageScaleTransform);

			value.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			int index2 = qvCanvasElement.Children.Add(value);
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Starts a pattern cell: saves the page matrix in the current canvas's Tag and redirects
		/// drawing into a new canvas sized to one cell.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachSymbol(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.AttachSymbol(pattern, state);

			XamlCanvasState canvasState = new XamlCanvasState();
            canvasState.QVRenderingMatrix = rtbTransformMatrix;

			qvCanvasElement.Tag = canvasState;

			PdfMatrix matrix = new PdfMatrix(pattern.Matrix);
			matrix.Multiply(rtbTransformMatrix);

			double[] bbox = pattern.Bbox;
			// transformedBbox is shifted to start at the origin, giving [0, 0, w, h] in canvas
			// units.
			double[] transformedBbox = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			transformedBbox[2] -= transformedBbox[0];
			transformedBbox[0] = 0;
			transformedBbox[3] -= transformedBbox[1];
			transformedBbox[1] = 0;

			bbox = pattern.Bbox;
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = rtbTransformMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			// The new matrix maps the cell's canvas-space box onto [0, 0, w, h], so the cell's
			// content lands at the temporary canvas's top-left.
			PdfMatrix normalizationMatrix = ConnectToolbox(bbox, transformedBbox);
			normalizationMatrix.Multiply(rtbTransformMatrix);
			// Sizes are rounded to whole units, so a width of 12.4 gives 12.
			int width = (int)(transformedBbox[2] - transformedBbox[0] + 0.5);
			int height = (int)(transformedBbox[3] - transformedBbox[1] + 0.5);

			Canvas tempCanvas = new Canvas();
			// The cell canvas is pushed but not counted in parentCEStack and not added to any
			// parent; the matching end call pops it and hands it to the pattern.
			canvasStack.Push(tempCanvas);
			tempCanvas.Width = width;
			tempCanvas.Height = height;
			tempCanvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

			qvCanvasElement = tempCanvas;
			rtbTransformMatrix = normalizationMatrix;
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Returns a scale-and-translate matrix mapping rect1 onto rect2 (x1, y1, x2, y2 each); an
		/// extent under 0.001 uses scale 1 on that axis. For rect1 [100, 200, 150, 260] and rect2
		/// [0, 0, 50, 60] both scales are 1 and the offsets are -100 and -200.
		/// </summary>
		private PdfMatrix ConnectToolbox(double[] rect1, double[] rect2)
		{
			int x1 = 0;
			int y1 = 1;
			int x2 = 2;
			int y2 = 3;

			PdfMatrix matrix = new PdfMatrix();

			double width = rect1[x1] - rect1[x2];
			matrix.M11 = Math.Abs(width) < 0.001f ? 1 : (rect2[x1] - rect2[x2]) / width;

			double height = rect1[y1] - rect1[y2];
			matrix.M22 = Math.Abs(height) < 0.001f ? 1 : (rect2[y1] - rect2[y2]) / height;

			matrix.TX = rect2[x1] - rect1[x1] * matrix.M11;
			matrix.TY = rect2[y1] - rect1[y1] * matrix.M22;

			matrix.M12 = 0;
			matrix.M21 = 0;

			return matrix;
		}

		/// <summary>
		/// Ends a pattern cell: the popped canvas becomes the pattern's content and the matrix
		/// saved by the start call is restored, so the two calls must be balanced on the same
		/// parent canvas.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BatchBuildSymbol(GraphicPattern pattern)
		{
			base.BatchBuildSymbol(pattern);

			pattern.Canvas = canvasStack.Pop();
			qvCanvasElement = canvasStack.Peek();

			XamlCanvasState canvasState = (XamlCanvasState)qvCanvasElement.Tag;
            rtbTransformMatrix = canvasState.QVRenderingMatrix;
			handlerID = parentPropStore;
		}

		/// <summary>
		/// Fills the clip area with a tiled pattern: one Rectangle sized to whole tiles, painted
		/// with a VisualBrush over the cell canvas; it is confined to the path only by the clip of
		/// the canvas it is added to.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BuildAssembly(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			if (!rendererSettings.RenderGraphics)
				return;

			base.BuildAssembly(path, state, matrix, stroke);

			GraphicPattern pattern = stroke ? state.StrokePattern : state.FillPattern;

			BoundingBox bbox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

			// Empty clip bounds draw nothing.
			if (bbox.Width <= 0 || bbox.Height <= 0)
				return;

			PdfMatrix matrixTransform = new PdfMatrix(rtbRenderingTransformMatrix);
			matrixTransform.Multiply(pattern.Matrix);

			// clear marks a cell whose box equals its step and whose matrix only scales or turns
			// by 90 degrees, so tiles sit on an integer grid computed directly.
			bool clear = ((pattern.Bbox[0] == 0) &&
				 (pattern.Bbox[1] == 0) &&
				 (pattern.Bbox[2] == pattern.XStep) &&
				 (pattern.Bbox[3] == pattern.YStep) &&
				 (matrixTransform.IsScaled() || matrixTransform.Is90Rotated()));

			double[] qvXAxisBounds = matrixTransform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double width = qvXAxisBounds[2] - qvXAxisBounds[0];
			double height = qvXAxisBounds[3] - qvXAxisBounds[1];
			int widthCeiling = (int)Math.Ceiling(qvXAxisBounds[2] - qvXAxisBounds[0]);
			int heightCeiling = (int)Math.Ceiling(qvXAxisBounds[3] - qvXAxisBounds[1]);

			// Rounded tile size is kept at least 1, since it is used as a divisor below.
			if (widthCeiling == 0)
				widthCeiling = 1;

			if (heightCeiling == 0)
				heightCeiling = 1;

			PdfMatrix inverted = new PdfMatrix(matrixTransform);
			inverted.Invert();

			double[] invertedBounds = inverted.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			// Tile index ranges come from the clip box mapped back into pattern space; with step
			// 10, cell [0, 0, 10, 10] and x from 25 to 47, from_x is floor(15/10) = 1 and to_x is
			// ceil(47/10) = 5.
			int from_x = (int)Math.Floor((invertedBounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int to_x = (int)Math.Ceiling((invertedBounds[2] - pattern.Bbox[0]) / pattern.XStep);
			int from_y = (int)Math.Floor((invertedBounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int to_y = (int)Math.Ceiling((invertedBounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (clear)
			{
				int origin_x = (int)Math.Round(matrixTransform.TX);
				int origin_y = (int)Math.Round(matrixTransform.TY);

				// Integer division truncates toward zero, so an edge left of the origin is stepped
				// down one tile; X1 -5 with origin 0 and size 10 gives 0, then -1.
				from_x = (bbox.X1 - origin_x) / widthCeiling;
				if (bbox.X1 < origin_x)
					from_x--;

				to_x = (bbox.X2 - origin_x) / widthCeiling;
				if (bbox.X2 <= origin_x)
					to_x--;

				from_y = (bbox.Y1 - origin_y) / heightCeiling;
				if (bbox.Y1 < origin_y)
					from_y--;

				to_y = (bbox.Y2 - origin_y) / heightCeiling;
				if (bbox.Y2 <= origin_y)
					to_y--;
			}

			// If the first tile would start right of the clip's left or top edge, one more tile is
			// added before it so the area is covered.
			int pos_x = (int)(matrixTransform.TX + from_x * width + 0.5);

			if (pos_x > bbox.X1)
				from_x--;

			int pos_y = (int)(matrixTransform.TY + from_y * height + 0.5);

			if (pos_y > bbox.Y1)
				from_y--;

			if (clear)
			{
				pos_x = (int)(matrixTransform.TX + from_x * width + 0.5);
				pos_y = (int)(matrixTransform.TY + from_y * height + 0.5);
			}

			// Rectangle size is the tile count times the rounded tile size, while the brush
			// repeats every unrounded width and height.
			int widthFinal = (to_x - from_x + 1) * widthCeiling;
			int heightFinal = (to_y - from_y + 1) * heightCeiling;

			if (widthFinal > 0 && heightFinal > 0)
			{
				VisualBrush brush = new VisualBrush((Canvas)pattern.Canvas);
				brush.Viewbox = new Rect(0, 0, width, height);
				brush.ViewboxUnits = BrushMappingMode.Absolute;
				brush.Viewport = new Rect(0, 0, width, height);
				brush.ViewportUnits = BrushMappingMode.Absolute;
				brush.TileMode = TileMode.Tile;
				Rectangle rect = new Rectangle();
				rect.Width = widthFinal;
				rect.Height = heightFinal;
				Canvas.SetLeft(rect, pos_x);
				Canvas.SetTop(rect, pos_y);
				rect.Fill = brush;

				int index = qvCanvasElement.Children.Add(rect);
			}

			handlerID = parentPropStore;
		}

		/// <summary>
		/// Starts a soft-mask group when a mask is present: saves the page matrix in the current
		/// Tag and redirects drawing into a canvas covering the mask's box.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewConnection(double[] bbox, PdfRenderingGraphicsState state)
		{
			if (state.ResolveDirectory != null)
			{
				base.ViewConnection(bbox, state);

				// Store canvas state.
				XamlCanvasState canvasState = new XamlCanvasState();
                canvasState.QVRenderingMatrix = rtbTransformMatrix;

				qvCanvasElement.Tag = canvasState;

				// DisplayItem holds the soft mask at index 0 and its box at index 1.
				object[] tag = handlerID.DisplayItem as object[];
                GraphicSoftMask soft = tag[0] as GraphicSoftMask;
				double[] actual = tag[1] as double[];

				double min_x = Math.Min(actual[0], actual[2]);
				double max_x = Math.Max(actual[0], actual[2]);
				double min_y = Math.Min(actual[1], actual[3]);
				double max_y = Math.Max(actual[1], actual[3]);

				PdfPoint p1 = new PdfPoint(min_x, min_y);
				PdfPoint p2 = new PdfPoint(max_x, min_y);
				PdfPoint p3 = new PdfPoint(min_x, max_y);
				PdfPoint p4 = new PdfPoint(max_x, max_y);

				// All four corners go through the CTM and the page matrix, and their extremes give
				// the box, so rotated or flipped boxes still yield min and max corners.
				p1 = handlerID.CTM.TransformPoint(p1);
				p2 = handlerID.CTM.TransformPoint(p2);
				p3 = handlerID.CTM.TransformPoint(p3);
				p4 = handlerID.CTM.TransformPoint(p4);

				p1 = rtbTransformMatrix.TransformPoint(p1);
				p2 = rtbTransformMatrix.TransformPoint(p2);
				p3 = rtbTransformMatrix.TransformPoint(p3);
				p4 = rtbTransformMatrix.TransformPoint(p4);

				double min_tx = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
				double min_ty = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
				double max_tx = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
				double max_ty = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

				BoundingBox drawingBounds = new BoundingBox(min_tx, min_ty, max_tx, max_ty);

				Canvas tempCanvas = new Canvas();
				// This canvas is pushed but not counted and not attached to the page tree; the
				// matching end call pops it.
				canvasStack.Push(tempCanvas);
				tempCanvas.Width = drawingBounds.Width;
				tempCanvas.Height = drawingBounds.Height;
				tempCanvas.Clip = new RectangleGeometry(new Rect(0, 0, drawingBounds.Width, drawingBounds.Height));

				qvCanvasElement = tempCanvas;

				if (drawingBounds.Width > 0 && drawingBounds.Height > 0)
				{
                    soft.Canvas = tempCanvas;
                    soft.Bounds = new int[]
					 {
						drawingBounds.X1,
						drawingBounds.Y1,
						drawingBounds.X2,
						drawingBounds.Y2
					 };

					// A fresh matrix is shifted so the box's corner maps to (0, 0); a box at (40,
					// 60) puts content drawn there at the canvas origin.
					rtbTransformMatrix = new PdfMatrix(rtbTransformMatrix);
					rtbTransformMatrix.TX -= drawingBounds.X1;
					rtbTransformMatrix.TY -= drawingBounds.Y1;

					rtbRenderingTransformMatrix = new PdfMatrix(rtbTransformMatrix);
				}

				// For a luminosity mask the backdrop colour, converted through the group's colour
				// space or gray by default, fills the canvas so unpainted areas carry the
				// backdrop's luminance.
				if (soft.Luminosity && soft.Canvas != null)
				{
                    PdfColorSpace luminosityColorspace = ((soft.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace);

					if (luminosityColorspace == null)
						luminosityColorspace = new PdfGrayColorSpace();

					byte[] backColor = new byte[3];
					luminosityColorspace.ConvertToRgb(soft.BackdropColor, 0, backColor, 0);
					qvCanvasElement.Background = new SolidColorBrush(Color.FromArgb(255, backColor[0], backColor[1], backColor[2]));
				}
				handlerID = parentPropStore;
			}
		}

		/// <summary>
		/// Ends a soft-mask group: pops its canvas, restores the matrices from the parent's Tag
		/// and, if a mask canvas exists, renders it into a bitmap that later fills and strokes use
		/// as an OpacityMask.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildStream(PdfRenderingGraphicsState state)
		{
			if (state.ResolveDirectory != null)
			{
				base.RebuildStream(state);

				canvasStack.Pop();
				qvCanvasElement = canvasStack.Peek();

				XamlCanvasState canvasState = (XamlCanvasState)qvCanvasElement.Tag;

				rtbTransformMatrix = canvasState.QVRenderingMatrix;
				rtbRenderingTransformMatrix = new PdfMatrix(rtbTransformMatrix);

				if (state.ResolveDirectory.Canvas != null)
				{
					Canvas groupCanvas = state.ResolveDirectory.Canvas as Canvas;

					// Size is rounded to whole pixels, and the canvas is measured and arranged
					// first so it renders at that size.
					int intWidth = (int)(groupCanvas.Width + 0.5);
					int intHeight = (int)(groupCanvas.Height + 0.5);

					RenderTargetBitmap resultBitmap = new RenderTargetBitmap(intWidth, intHeight, 96, 96, PixelFormats.Default);

					groupCanvas.Measure(new Size(intWidth, intHeight));
					groupCanvas.Arrange(new Rect(0, 0, intWidth, intHeight));
					groupCanvas.UpdateLayout();

					resultBitmap.Render(groupCanvas);

					WriteableBitmap result = new WriteableBitmap(intWidth, intHeight, 96, 96, PixelFormats.Pbgra32, null);
					result.Lock();

					// Copies the rendered pixels into a premultiplied BGRA bitmap whose rows the
					// loops below read four bytes per pixel.
					resultBitmap.CopyPixels(new Int32Rect(0, 0, intWidth, intHeight), result.BackBuffer, result.BackBufferStride * result.PixelHeight, result.BackBufferStride);
					result.AddDirtyRect(new Int32Rect(0, 0, intWidth, intHeight));
					result.Unlock();

					if (state.ResolveDirectory.Luminosity)
					{
						byte[] bResult = new byte[intWidth * intHeight * 4];
						result.CopyPixels(bResult, intWidth * 4, 0);

						// Luminosity: alpha becomes the plain average of the three colour bytes,
						// so (30, 60, 90) gives 60.
						for (int n = 0; n < bResult.Length; n += 4)
						{
							bResult[n + 3] = (byte)((bResult[n] + bResult[n + 1] + bResult[n + 2]) / 3);
						}

						result.WritePixels(new Int32Rect(0, 0, intWidth, intHeight), bResult, intWidth * 4, 0);
					}

					if (state.ResolveDirectory.TransferFunction != null)
					{
						// Caches the transfer result per alpha byte, so the function runs at most
						// once for each of the 256 values.
						Dictionary<byte, byte> alphaBuffer = new Dictionary<byte, byte>();

						PdfFunctions.PdfFunction transfer = state.ResolveDirectory.TransferFunction;

						double[] val = new double[1];
						double[] transfered;

						byte[] bResult = new byte[intWidth * intHeight * 4];
						result.CopyPixels(bResult, intWidth * 4, 0);

						for (int n = 0; n < bResult.Length; n += 4)
						{
							if (alphaBuffer.ContainsKey(bResult[n + 3]))
							{
								bResult[n + 3] = alphaBuffer[bResult[n + 3]];

								continue;
							}

							byte alpha = bResult[n + 3];

							val[0] = alpha / (double)255;

							transfered = transfer.Calculate(val);

							// The function's 0 to 1 output is scaled back to a byte and rounded.
							bResult[n + 3] = (byte)(transfered[0] * 255 + 0.5);

							alphaBuffer[alpha] = bResult[n + 3];
						}

						result.WritePixels(new Int32Rect(0, 0, intWidth, intHeight), bResult, intWidth * 4, 0);
					}

					// The mask canvas is replaced by the finished bitmap, which the fill and
					// stroke methods read through their WriteableBitmap cast.
					state.ResolveDirectory.Canvas = result;
				}
				handlerID = parentPropStore;
			}
		}

		/// <summary>
		/// This method and the two below only call the base and reset handlerID; they change no
		/// canvas state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ResolveStore(PdfRenderingGraphicsState state)
		{
			base.ResolveStore(state);
			handlerID = parentPropStore;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisconnectToolbar(double[] bbox, double[] group, PdfRenderingGraphicsState parentState, PdfTransparencyGroup groupSoftMask)
		{
			base.DisconnectToolbar(bbox, group, parentState, groupSoftMask);
			handlerID = parentPropStore;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewImage(PdfRenderingGraphicsState parentState, PdfTransparencyGroup groupSoftMask)
		{
			base.ViewImage(parentState, groupSoftMask);

			handlerID = parentPropStore;
		}

		/// <summary>
		/// Renders a framework element into a BMP file.
		/// </summary>
		/// <param name="group">Frame element.</param>
		/// <param name="widthScale">Width scale.</param>
		/// <param name="heightScale">Height scale.</param>
		/// <param name="fileName">File name.</param>
		internal static void UncheckForm(FrameworkElement group, double widthScale, double heightScale, string fileName)
		{
			// Output size is the element size times the scale, rounded; a width of 612 at scale 2
			// gives 1224 pixels at 96 dpi.
			int intWidth = (int)(widthScale * group.Width + 0.5);
			int intHeight = (int)(heightScale * group.Height + 0.5);

			RenderTargetBitmap resultBitmap = new RenderTargetBitmap(intWidth, intHeight, 96, 96, PixelFormats.Default);

			group.Measure(new Size(intWidth, intHeight));
			group.Arrange(new Rect(0, 0, intWidth, intHeight));
			// The scale goes on as a LayoutTransform after arranging, and UpdateLayout applies it
			// before rendering.
			group.LayoutTransform = new ScaleTransform(widthScale, heightScale);
			group.UpdateLayout();

			resultBitmap.Render(group);

			BitmapFrame frame = BitmapFrame.Create(resultBitmap);

			BmpBitmapEncoder encoder = new BmpBitmapEncoder();

			encoder.Frames.Add(frame);

			// File.Create overwrites any existing file of that name, and the BMP encoder writes
			// the single frame into it.
			System.IO.FileStream stream = System.IO.File.Create(fileName);

			encoder.Save(stream);

			stream.Flush();
			stream.Close();
		}
	}
}
