/*
 * Builds a WPF Canvas tree from PDF page drawing: strokes, fills, clips, shadings, images, stencil
 * masks, tiled patterns and soft masks. The overrides draw into currentCanvas, which tracks the
 * top of canvasStack. Clips, pattern cells and soft masks each push a canvas, so later content
 * nests inside it. Clip canvases are counted per save level in clipCountStack and popped by
 * DisconnectReference, while UnregisterForm must pair with SearchFile and QuoteComponent with
 * DisposeAddin, because those pairs pass the saved renderingMatrix through the parent canvas's
 * Tag. Geometry reaches device space through renderingMatrix combined with the current CTM.
 */
namespace SeldaZo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using MivaFen.Rendering;
	using MivaFen.PdfFunctions;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Xaml;

	using MivaFen;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering.Core;
	using System.Windows.Controls;
	using System.Windows.Shapes;
	using MivaFen.Core;

	internal class SymbolLayout : OptionsQueue
	{
		// Fields
		private double pageWidth;
		private double pageHeight;
		/// <summary>
		/// Scratch buffer for colour conversion; only the first three bytes (red, green, blue) are
		/// read after ConvertToRgb.
		/// </summary>
		private byte[] rgbColor;
		/// <summary>
		/// Device-space bounds of the latest clip, or the whole page after a restore; shadings and
		/// patterns are painted only over this area.
		/// </summary>
		private Rect clipBounds;

		private PdfRendererSettings settings;
		/// <summary>
		/// The top canvas is the one being drawn into; the bottom one is the root page canvas
		/// pushed by the constructor.
		/// </summary>
		private Stack<Canvas> canvasStack;
		/// <summary>
		/// One counter per save level, held in a one-element array so Peek()[0]++ changes the
		/// counter in place; a Stack&lt;int&gt; would hand back a copy.
		/// </summary>
		private Stack<int[]> clipCountStack;

		private Canvas currentCanvas;
		/// <summary>
		/// Canvas created by the first text-mode clip in the current level; later text clips union
		/// into its Clip instead of nesting another canvas.
		/// </summary>
		private Canvas textClipCanvas;

		/// <summary>
		/// Maps user space to the current canvas; it is swapped out while a pattern cell or soft
		/// mask canvas is being drawn and restored from the parent's Tag afterwards.
		/// </summary>
		private PdfMatrix renderingMatrix;
		/// <summary>
		/// Page-level device matrix that pattern tiling starts from; QuoteComponent shifts it for a
		/// soft mask and DisposeAddin restores it from pageMatrixStack.
		/// </summary>
		private PdfMatrix pageMatrix;
		private Stack<PdfMatrix> pageMatrixStack = new Stack<PdfMatrix>();

		// Methods
		internal SymbolLayout(PdfRendererSettings rendererSettings, PdfStandardRectangle pageBox, int rotation)
		{
			settings = rendererSettings;
			canvasStack = new Stack<Canvas>();

			Canvas root = new Canvas();
			this.canvasStack.Push(root);

			// A quarter turn swaps the page's sides, e.g. a 612 x 792 box with rotation 90 gives a
			// canvas 792 wide and 612 high.
			if (rotation == 0 || rotation == 180 || rotation == -180)
			{
				pageWidth = pageBox.Width;
				pageHeight = pageBox.Height;
			}
			else
			{
				pageWidth = pageBox.Height;
				pageHeight = pageBox.Width;
			}

			root.Width = pageWidth;
			root.Height = pageHeight;
			// Clipping the root to the page keeps content that lies outside the box out of the
			// rendered result.
			root.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

			this.renderingMatrix = this.DeployDrive(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			this.pageMatrix = new PdfMatrix(this.renderingMatrix);

			this.currentCanvas = root;
			// The counter for the outermost level, so clips made before any save can still be
			// counted.
			this.rgbColor = new byte[1024 * 4 * 4];

			clipCountStack = new Stack<int[]>();
			clipCountStack.Push(new int[1]);

			this.clipBounds = new Rect(0, 0, this.pageWidth, this.pageHeight);
		}

		/// <summary>
		/// Returns the top of canvasStack, which is the root page canvas once every pushed level
		/// has been popped.
		/// </summary>
		internal Canvas JoinClient()
		{
			return canvasStack.Peek();
		}

		/// <summary>
		/// Builds the matrix from PDF user space to canvas space for a given page rotation,
		/// combining a translation by the box corner with a flip or a turn; the y flip is needed
		/// because WPF's y axis grows downward. sx and sy stay 1, so no extra scaling is applied. A
		/// rotation outside the listed cases matches no branch and returns the identity matrix.
		/// </summary>
		internal PdfMatrix DeployDrive(double llx, double lly, double urx, double ury, int rotation)
		{
			double sx = 1;
			double sy = 1;

			PdfMatrix devMatrix = new PdfMatrix();

			switch (rotation)
			{
				case 0:
					devMatrix.Translate(-llx, ury);
					devMatrix.Scale(sx, -sy);
					break;

				case 90:
				case -270:

					devMatrix.Rotate(90);
					devMatrix.Scale(sx, -sy);
					devMatrix.Translate(-llx, -lly);
					break;

				case 180:
				case -180:
					devMatrix.Scale(-sx, sy);
					devMatrix.Translate(-urx, -lly);
					break;

				case 270:
				case -90:
					devMatrix.Rotate(-90);
					devMatrix.Scale(sx, -sy);
					devMatrix.Translate(-urx, -ury);
					break;
			}

			return devMatrix;
		}

		/// <summary>
		/// Starts a new clip level.
		/// </summary>
		/// <param name="graphicsState">Renderer graphic state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleAction(PdfRenderingGraphicsState graphicsState)
		{
			// Opens a fresh counter so the clip canvases pushed at this level can be popped at the
			// matching DisconnectReference.
			base.ToggleAction(graphicsState);
			this.clipCountStack.Push(new int[1]);
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Ends the current clip level and drops the clip canvases created in it.
		/// </summary>
		/// <param name="graphicsState">Renderer graphic state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectReference(PdfRenderingGraphicsState graphicsState)
		{
			base.DisconnectReference(graphicsState);

			if (clipCountStack.Count > 0)
			{
				// Pops as many canvases as clips were counted at this level, so the stack returns
				// to the canvas that was current at the matching save.
				int[] refCount = clipCountStack.Pop();

				while (refCount[0] > 0)
				{
					canvasStack.Pop();
					refCount[0]--;
				}
			}

			this.currentCanvas = canvasStack.Peek();

			// The restored bounds are the whole page, not the bounds of an outer clip, so a
			// shading painted after a restore covers the full page and is limited only by the
			// canvases it is nested in.
			clipBounds = new Rect(0, 0, this.pageWidth, this.pageHeight);
			this.textClipCanvas = null;

			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Only defers to the base and resets keywordsInstance; it pushes no canvas and leaves the
		/// stack alone.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterBitmap(PdfRenderingGraphicsState graphicsState)
		{
			base.RegisterBitmap(graphicsState);
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Strokes the current path.
		/// </summary>
		/// <param name="path">Graphics object that contains information about path.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterMemory(GraphicPath path, PdfRenderingGraphicsState graphicsState, bool strokeFlag)
		{
			if (!settings.RenderGraphics)
				return;

			base.UnregisterMemory(path, graphicsState, strokeFlag);

			this.keywordsInstance.ColorSpace.ConvertToRgb(this.keywordsInstance.Color, 0, this.rgbColor, 0);

			PdfMatrix viewMatrix = new PdfMatrix(renderingMatrix);
			viewMatrix.Multiply(keywordsInstance.CTM);

			// Converts alpha to a byte with rounding, e.g. 0.5 * 255 + 0.5 = 128.
			byte a = (byte)(graphicsState.StrokeAlpha * 255 + 0.5);
			double lineWidth = graphicsState.LineWidth;

			// The geometry is built without the view matrix and the transform is applied as a
			// RenderTransform, so the stroke thickness is scaled with it and stays in user units.
			// Widths that would end up below 0.3 device units are raised so they come out as about
			// one unit: with LineWidth 0 and a scale of 2, 0 < 0.3, so the thickness becomes 1 / 2
			// = 0.5, which is 1 after scaling.
			double clampedScale = MethodList.CleanGroup(viewMatrix);
			double deviceLineWidth = lineWidth * clampedScale;

			if (deviceLineWidth < 0.3)
			{
				lineWidth = (double)1 / (clampedScale);
			}

			Path viewShape = ConfigLoader.ViewGroup(keywordsInstance.DisplayItem as GraphicPath, new PdfMatrix(), true, false, System.Windows.Media.FillRule.EvenOdd);
			viewShape.Stroke = new SolidColorBrush(Color.FromArgb(a, this.rgbColor[0], this.rgbColor[1], this.rgbColor[2]));
			viewShape.StrokeThickness = lineWidth;
			viewShape.StrokeMiterLimit = graphicsState.MiterLimit;
			// The join and cap tables are indexed by the enums' integer values, so their order
			// must match the order of those enum values.
			viewShape.StrokeLineJoin = ConfigLoader.cancelList[(int)graphicsState.LineJoin];
			viewShape.StrokeStartLineCap = ConfigLoader.wrapperID[(int)graphicsState.LineCap];
			viewShape.StrokeEndLineCap = ConfigLoader.wrapperID[(int)graphicsState.LineCap];

			if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
			{
				// An empty dash array means a solid line, so the dash settings are applied only
				// when at least one entry is present.
				viewShape.StrokeDashArray = new DoubleCollection(graphicsState.DashPattern);
				viewShape.StrokeDashOffset = graphicsState.DashPhase;
				viewShape.StrokeDashCap = ConfigLoader.wrapperID[(int)graphicsState.LineCap];
			}

			viewShape.RenderTransform = new MatrixTransform(viewMatrix.M11, viewMatrix.M12, viewMatrix.M21, viewMatrix.M22, viewMatrix.TX, viewMatrix.TY);

			// With a soft mask whose bitmap is ready, the shape is wrapped in a page-sized canvas
			// whose opacity mask is that bitmap, positioned at the mask bounds in absolute units.
			// For example, Bounds [10, 20, 110, 70] give a viewport of (10, 20, 100, 50). Without
			// a bitmap the shape is added directly, unmasked.
			if (graphicsState.AllocateDockingPane != null)
			{
				if (graphicsState.AllocateDockingPane.Canvas != null)
				{
					Canvas baseCanvas = new Canvas();
					baseCanvas.Width = pageWidth;
					baseCanvas.Height = pageHeight;
					baseCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

					ImageBrush baseCanvasBrush = new System.Windows.Media.ImageBrush();
					// DisposeAddin replaces the mask's canvas with a WriteableBitmap, so this cast
					// expects that step to have run.
					baseCanvasBrush.ImageSource = graphicsState.AllocateDockingPane.Canvas as WriteableBitmap;
					baseCanvasBrush.Viewport = new Rect(graphicsState.AllocateDockingPane.Bounds[0], graphicsState.AllocateDockingPane.Bounds[1], graphicsState.AllocateDockingPane.Bounds[2] - graphicsState.AllocateDockingPane.Bounds[0], graphicsState.AllocateDockingPane.Bounds[3] - graphicsState.AllocateDockingPane.Bounds[1]);
					baseCanvasBrush.ViewportUnits = BrushMappingMode.Absolute;
					baseCanvas.OpacityMask = baseCanvasBrush;

					baseCanvas.Children.Add(viewShape);
					int index = this.currentCanvas.Children.Add(baseCanvas);

					Canvas.SetLeft(baseCanvas, 0);
					Canvas.SetTop(baseCanvas, 0);
				}
				else
				{
					int index = this.currentCanvas.Children.Add(viewShape);
				}
			}
			else
			{
				int index = this.currentCanvas.Children.Add(viewShape);
			}

			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Fills the current path.
		/// </summary>
		/// <param name="path">Graphics object that contains information about path.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		/// <param name="fillMode">Winding option.</param>
		/// <param name="isText">Indicates that the path belongs to text.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditPackage(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText)
		{
			// Non-text fills are governed by RenderGraphics and glyph fills by RenderText, so
			// either can be switched off on its own.
			if (settings.RenderGraphics == false && isText == false)
				return;

			if (settings.RenderText == false && isText == true)
				return;

			base.EditPackage(path, graphicsState, fillMode, isText);

			this.keywordsInstance.ColorSpace.ConvertToRgb(this.keywordsInstance.Color, 0, this.rgbColor, 0);

			PdfMatrix viewMatrix = new PdfMatrix(renderingMatrix);
			viewMatrix.Multiply(this.keywordsInstance.CTM);
			// Unlike the stroke path, the fill geometry is built with the view matrix applied. Bit
			// 1 of Flags picks one of two fill-rule entries: ((Flags & 2) >> 1) & 1 yields 0 or 1,
			// e.g. Flags 3 gives index 1.
			Path viewShape = ConfigLoader.ViewGroup(this.keywordsInstance.DisplayItem as GraphicPath, viewMatrix, false, true, ConfigLoader.addressList[((int)keywordsInstance.Flags & 2) >> 1 & 1]);
			viewShape.Fill = new SolidColorBrush(Color.FromArgb((byte)(graphicsState.FillAlpha * 255 + 0.5), rgbColor[0], rgbColor[1], rgbColor[2]));

			if (graphicsState.AllocateDockingPane != null)
			{
				if (graphicsState.AllocateDockingPane.Canvas != null)
				{
					Canvas baseCanvas = new Canvas();
					baseCanvas.Width = this.pageWidth;
					baseCanvas.Height = this.pageHeight;
					baseCanvas.Clip = new RectangleGeometry(new Rect(0, 0, this.pageWidth, this.pageHeight));

					ImageBrush baseCanvasBrush = new System.Windows.Media.ImageBrush();
					baseCanvasBrush.ImageSource = graphicsState.AllocateDockingPane.Canvas as WriteableBitmap;
					// Same soft-mask wrapping as in UnregisterMemory: the mask bitmap covers the
					// page-sized wrapper canvas at the mask bounds.
					baseCanvasBrush.Viewport = new Rect(graphicsState.AllocateDockingPane.Bounds[0], graphicsState.AllocateDockingPane.Bounds[1], graphicsState.AllocateDockingPane.Bounds[2] - graphicsState.AllocateDockingPane.Bounds[0], graphicsState.AllocateDockingPane.Bounds[3] - graphicsState.AllocateDockingPane.Bounds[1]);
					baseCanvasBrush.ViewportUnits = BrushMappingMode.Absolute;
					baseCanvas.OpacityMask = baseCanvasBrush;

					baseCanvas.Children.Add(viewShape);
					int index = this.currentCanvas.Children.Add(baseCanvas);

					Canvas.SetLeft(baseCanvas, 0);
					Canvas.SetTop(baseCanvas, 0);
				}
				else
				{
					int index = this.currentCanvas.Children.Add(viewShape);
				}
			}
			else
			{
				int index = this.currentCanvas.Children.Add(viewShape);
			}

			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Restricts area of all following operations to the current path.
		/// </summary>
		/// <param name="path">Graphics path used for clipping.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		/// <param name="fillMode">Winding option.</param>
		/// <param name="isTextMode">Indicates that clip is for text clipping mode.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConnectAction(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isTextMode)
		{
			base.ConnectAction(path, graphicsState, fillMode, isTextMode);
			PdfMatrix viewMatrix = new PdfMatrix(this.renderingMatrix);
			viewMatrix.Multiply(this.keywordsInstance.CTM);
			// The clip geometry is built in device space so it can be assigned directly as a
			// page-sized canvas's Clip.
			Path viewShape = ConfigLoader.ViewGroup(this.keywordsInstance.DisplayItem as GraphicPath, viewMatrix, false, true, ConfigLoader.addressList[((int)this.keywordsInstance.Flags & 2) >> 1 & 1]);

			clipBounds = viewShape.Data.Bounds;

			// Nested canvases intersect their clips, but glyph clips in text mode must add up. The
			// first text clip creates a canvas, and later ones union their geometry into that
			// canvas's Clip and widen clipBounds to the union.
			if (isTextMode && textClipCanvas != null)
			{
				CombinedGeometry savedClip = new System.Windows.Media.CombinedGeometry(GeometryCombineMode.Union, textClipCanvas.Clip, viewShape.Data);
				textClipCanvas.Clip = savedClip;

				clipBounds = savedClip.Bounds;
			}
			else
			{
				// Counted so DisconnectReference pops this canvas when the level ends.
				this.clipCountStack.Peek()[0]++;

				Canvas controller = new Canvas();
				this.canvasStack.Push(controller);

				controller.Width = pageWidth;
				controller.Height = pageHeight;
				controller.Clip = viewShape.Data;

				// Adding the clip canvas as a child and then making it current means everything
				// drawn afterwards is nested in it and clipped by it and by every clip canvas
				// above it.
				int index = this.currentCanvas.Children.Add(controller);
				Canvas.SetLeft(controller, 0);
				Canvas.SetTop(controller, 0);

				currentCanvas = controller;

				if (isTextMode)
				{
					textClipCanvas = controller;
				}
			}

			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Restricts area of all following operations to the outline of the stroked path.
		/// </summary>
		/// <param name="path">Graphics path used for clipping.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConnectPlugin(GraphicPath path, PdfRenderingGraphicsState graphicsState)
		{
			base.ConnectPlugin(path, graphicsState);

			// A stroke clip is counted and pushed the same way as a path clip, but it never
			// becomes the text-clip canvas.
			this.clipCountStack.Peek()[0]++;

			Canvas controller = new Canvas();
			this.canvasStack.Push(controller);

			controller.Width = pageWidth;
			controller.Height = pageHeight;

			PdfMatrix viewMatrix = new PdfMatrix(renderingMatrix);
			viewMatrix.Multiply(this.keywordsInstance.CTM);

			// Takes the scale from M11, or from M12 when M11 is near zero or negative, as happens
			// when the matrix is turned. A pen narrower than one device unit is widened to 1:
			// LineWidth 0.2 at scale 2 gives 0.4, which is raised to 1.
			double curScale = viewMatrix.M11;

			if (curScale < 1.0E-4)
				curScale = viewMatrix.M12;

			double a = Math.Abs(graphicsState.LineWidth * curScale);

			if (a < 1.0f)
				a = 1.0f;

			Path viewShape = ConfigLoader.ViewGroup(this.keywordsInstance.DisplayItem as GraphicPath, viewMatrix, true, false, System.Windows.Media.FillRule.EvenOdd);

			Pen widenPen = new Pen();
			widenPen.Thickness = a;
			widenPen.MiterLimit = graphicsState.MiterLimit;
			widenPen.LineJoin = ConfigLoader.cancelList[(int)graphicsState.LineJoin];
			widenPen.StartLineCap = ConfigLoader.wrapperID[(int)graphicsState.LineCap];
			widenPen.EndLineCap = ConfigLoader.wrapperID[(int)graphicsState.LineCap];

			if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
			{
				widenPen.DashStyle = new DashStyle(graphicsState.DashPattern, graphicsState.DashPhase);
				widenPen.DashCap = ConfigLoader.wrapperID[(int)graphicsState.LineCap];
			}

			// Widening turns the stroke outline into filled geometry, so the area the stroke would
			// paint becomes the clip region.
			System.Windows.Media.PathGeometry wpg = viewShape.Data.GetWidenedPathGeometry(widenPen);
			controller.Clip = wpg;

			clipBounds = wpg.Bounds;

			int index = this.currentCanvas.Children.Add(controller);
			Canvas.SetLeft(controller, 0);
			Canvas.SetTop(controller, 0);

			currentCanvas = controller;
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Paints a shading within the current clip bounds.
		/// </summary>
		/// <param name="shading">Shading object to paint.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneSolution(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool forceImageMask, bool isInline)
		{
			if (this.settings.RenderGraphics == false)
				return;

			base.CloneSolution(shading, graphicsState, forceImageMask, isInline);

			// Without a colour space there is nothing to convert, so nothing is painted.
			if (shading.ColorSpace == null)
				return;

			PdfMatrix objMatrix = new PdfMatrix(this.renderingMatrix);
			objMatrix.Multiply(shading.CTM);

			// The painted area starts as the current clip bounds and is narrowed to the shading's
			// own box when that box is valid, meaning x0 < x2 and y0 < y2. An empty intersection
			// paints nothing.
			BoundingBox refBBox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

			byte[] backdropColor = null;

			if (shading.UseBackground)
			{
				backdropColor = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, backdropColor, 0);
			}

			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] shBBoxF = objMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox shBBox = new BoundingBox(shBBoxF[0], shBBoxF[1], shBBoxF[2], shBBoxF[3]);
				refBBox = BoundingBox.Intersect(refBBox, shBBox);

				if (refBBox.Width == 0 || refBBox.Height == 0)
					return;
			}

			// Shifts the area so its top-left corner is (0, 0); the bitmap then has exactly the
			// area's size, and the same shift is folded into the shading matrix.
			PdfMatrix matrix = PdfMatrix.TranslatedMatrix(-refBBox.X1, -refBBox.Y1);
			double[] bboxF = matrix.TransformRectangle(refBBox.X1, refBBox.Y1, refBBox.X2, refBBox.Y2);
			BoundingBox bbox = new BoundingBox(bboxF[0], bboxF[1], bboxF[2], bboxF[3]);

			PdfArgbIntRenderingSurface imageSurface = new PdfArgbIntRenderingSurface(bbox.Width, bbox.Height);

			matrix.Multiply(objMatrix);

			if (backdropColor != null)
			{
				// Packs the backdrop as opaque ARGB in one int; stored little-endian, that is the
				// Bgra32 byte order the bitmap uses. For example, red (255, 0, 0) packs to
				// 0xFFFF0000.
				int backdropColorInt = ((byte)255 << 24) + (backdropColor[0] << 16) + (backdropColor[1] << 8) + backdropColor[2];
				for (int i = 0; i < imageSurface.Bitmap.Length; i++)
				{
					imageSurface.Bitmap[i] = backdropColorInt;
				}
			}

			// The shading type read from the dictionary picks the painter, with the current alpha
			// scaled to 0–255. Types 6, 7 and any other value draw nothing, leaving the surface at
			// the backdrop or blank.
			int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

			switch (shadingType)
			{
				case 1:
					ControlLayout.ViewGroup(shading, imageSurface, matrix, (int)(keywordsInstance.Alpha * byte.MaxValue + 0.5), 0);
					break;
				case 2:
					ControlLayout.ConnectPath(shading, imageSurface, matrix, (int)(keywordsInstance.Alpha * byte.MaxValue + 0.5), 0);
					break;
				case 3:
					ControlLayout.ResolveBitmap(shading, imageSurface, matrix, (int)(keywordsInstance.Alpha * byte.MaxValue + 0.5), 0);
					break;
				case 4:
					ControlLayout.SaveQueue(shading, imageSurface, matrix, (int)(keywordsInstance.Alpha * byte.MaxValue + 0.5), 0);
					break;
				case 5:
					ControlLayout.FreeBitmap(shading, imageSurface, matrix, (int)(keywordsInstance.Alpha * byte.MaxValue + 0.5), 0);
					break;
				case 6:
					break;
				case 7:
					break;
			}

			WriteableBitmap writeableBitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, bbox.Width, bbox.Height);

			writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(bbox.Width, bbox.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);

			// The stride is four bytes per pixel, matching the Bgra32 format.
			writeableBitmap.WritePixels(rect, imageSurface.Bitmap, bbox.Width * 4, 0);

			Image addedImage = new Image();
			addedImage.Source = writeableBitmap;

			currentCanvas.Children.Add(addedImage);
			// The bitmap was drawn relative to the area's corner, so the image is placed back at
			// that corner.
			Canvas.SetLeft(addedImage, refBBox.X1);
			Canvas.SetTop(addedImage, refBBox.Y1);

			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Paints an image.
		/// </summary>
		/// <param name="image">Image to paint.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeCondition(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			if (settings.RenderImages == false)
				return;

			base.ChangeCondition(image, graphicsState);

			PdfMatrix trMatrix = new PdfMatrix(renderingMatrix);
			trMatrix.Multiply(this.keywordsInstance.CTM);

			ImageRenderingSurface vImage = image.Image as ImageRenderingSurface;
			PdfImageStream strImage = vImage.VisualImage.ImageStream as PdfImageStream;

			WriteableBitmap writeableBitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// The pixel data is decoded in one of three ways. Data of exactly four bytes per pixel
			// is used as Bgra32. Otherwise it is Rgb24 when there is no palette, or an indexed
			// format chosen by bits per component when there is one.
			if (strImage.Strips[0].Length == vImage.Width * vImage.Height * 4)
			{
				writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);
				writeableBitmap.WritePixels(rect, strImage.Strips[0], image.Image.Width * 4, 0);
			}
			else if (vImage.VisualImage.Palette == null)
			{
				writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Rgb24, null);
				// PadPixels makes sure the buffer covers the full stride × height that WritePixels
				// reads.
				writeableBitmap.WritePixels(rect, PadPixels(strImage.Strips[0], image.Image.Width * 3 * image.Image.Height), image.Image.Width * 3, 0);
			}
			else
			{
				int iStrideBytes = 0;
				int iBaseColorCount = 0;
				System.Windows.Media.PixelFormat iPixelFormat = System.Windows.Media.PixelFormats.Default;

				switch (vImage.VisualImage.BitsPerComponent)
				{
					case 1:
						// A row of sub-byte pixels rounds up to whole bytes, e.g. width 10 at one
						// bit per pixel needs (10 + 7) / 8 = 2 bytes.
						iStrideBytes = (image.Image.Width + 7) / 8;
						iBaseColorCount = 2;
						iPixelFormat = System.Windows.Media.PixelFormats.Indexed1;
						break;
					case 2:
						iStrideBytes = (image.Image.Width + 3) / 4;
						iBaseColorCount = 4;
						iPixelFormat = System.Windows.Media.PixelFormats.Indexed2;
						break;
					case 4:
						iStrideBytes = (image.Image.Width + 1) / 2;
						iBaseColorCount = 16;
						iPixelFormat = System.Windows.Media.PixelFormats.Indexed4;
						break;
					case 8:
						iStrideBytes = image.Image.Width;
						iBaseColorCount = 256;
						iPixelFormat = System.Windows.Media.PixelFormats.Indexed8;
						break;
				}

				// Bit depths other than 1, 2, 4 or 8 leave the stride at 0, so no bitmap is built
				// and the Image is added with a null Source.
				if (iStrideBytes != 0)
				{
					List<System.Windows.Media.Color> colorList = new List<System.Windows.Media.Color>();
					// Palette entries are four bytes each, with offsets 0–2 taken as red, green,
					// blue and offset 3 as alpha. Missing entries are filled with opaque black, so
					// the palette always has exactly 2^bits colours.
					int paletteCount = Math.Min(iBaseColorCount, vImage.VisualImage.Palette.Length / 4);
					for (int i = 0; i < iBaseColorCount; i++)
					{
						if (i < paletteCount)
							colorList.Add(System.Windows.Media.Color.FromArgb(vImage.VisualImage.Palette[4 * i + 3], vImage.VisualImage.Palette[4 * i + 0], vImage.VisualImage.Palette[4 * i + 1], vImage.VisualImage.Palette[4 * i + 2]));
						else
							colorList.Add(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
					}

					System.Windows.Media.Imaging.BitmapPalette bitmapPalette = new System.Windows.Media.Imaging.BitmapPalette(colorList);

					writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, iPixelFormat, bitmapPalette);
					writeableBitmap.WritePixels(rect, PadPixels(strImage.Strips[0], iStrideBytes * image.Image.Height), iStrideBytes, 0);
				}
			}

			Image addedImage = new Image();
			addedImage.Source = writeableBitmap;
			addedImage.Opacity = graphicsState.FillAlpha;

			// Maps the image's pixel grid onto the unit square with the y axis flipped: pixel (0,
			// 0) goes to (0, 1) and (width, height) to (1, 0). The CTM then places that square on
			// the page.
			PdfMatrix imMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1.0);
			trMatrix.Multiply(imMatrix);

			addedImage.RenderTransform = new MatrixTransform(trMatrix.M11, trMatrix.M12, trMatrix.M21, trMatrix.M22, trMatrix.TX, trMatrix.TY);

			int index = currentCanvas.Children.Add(addedImage);
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Paints the area within the image mask, where mask bits set to 1, with current
		/// fill color. Other pixels are not drawn.
		/// </summary>
		/// <param name="image">Image as a stencil mask that paints by using current fill color.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectTemplate(GraphicImage image, PdfRenderingGraphicsState graphicsState)
		{
			if (settings.RenderImages == false)
				return;

			base.DisconnectTemplate(image, graphicsState);

			PdfMatrix trMatrix = new PdfMatrix(renderingMatrix);
			trMatrix.Multiply(this.keywordsInstance.CTM);

			this.keywordsInstance.ColorSpace.ConvertToRgb(this.keywordsInstance.Color, 0, this.rgbColor, 0);

			ImageRenderingSurface vImage = image.Image as ImageRenderingSurface;
			PdfImageStream strImage = vImage.VisualImage.ImageStream as PdfImageStream;

			WriteableBitmap writeableBitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			System.Windows.Media.PixelFormat iPixelFormat = System.Windows.Media.PixelFormats.Indexed1;
			// A one-bit palette: index 0 is fully transparent, so unset mask bits paint nothing,
			// and index 1 is the current fill colour, opaque. FillAlpha is applied through the
			// Image's Opacity instead.
			System.Windows.Media.Color[] currColors = new System.Windows.Media.Color[] { System.Windows.Media.Color.FromArgb(0, 255, 255, 255), System.Windows.Media.Color.FromArgb(255, this.rgbColor[0], this.rgbColor[1], this.rgbColor[2]) };

			writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, iPixelFormat, new System.Windows.Media.Imaging.BitmapPalette(new List<System.Windows.Media.Color>(currColors)));
			// Mask rows are one bit per pixel rounded up to whole bytes, e.g. width 20 gives 3
			// bytes per row.
			writeableBitmap.WritePixels(rect, PadPixels(strImage.Strips[0], ((image.Image.Width + 7) / 8) * image.Image.Height), (image.Image.Width + 7) / 8, 0);

			Image addedImage = new Image();
			addedImage.Source = writeableBitmap;
			addedImage.Opacity = graphicsState.FillAlpha;

			PdfMatrix imMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1.0);
			trMatrix.Multiply(imMatrix);

			addedImage.RenderTransform = new MatrixTransform(trMatrix.M11, trMatrix.M12, trMatrix.M21, trMatrix.M22, trMatrix.TX, trMatrix.TY);

			int index = this.currentCanvas.Children.Add(addedImage);
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Returns the given array when it is already long enough; otherwise returns a copy
		/// extended with zero bytes, e.g. 100 bytes with 120 needed gives 20 trailing zeros.
		/// </summary>
		private static byte[] PadPixels(byte[] pixels, int length)
		{
			if (pixels.Length >= length)
				return pixels;

			byte[] padded = new byte[length];
			Buffer.BlockCopy(pixels, 0, padded, 0, pixels.Length);
			return padded;
		}

		/// <summary>
		/// Starts rendering of a pattern cell on its own canvas.
		/// </summary>
		/// <param name="pattern">Pattern to render.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterForm(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
		{
			base.UnregisterForm(pattern, graphicsState);

			// The parent canvas keeps the current renderingMatrix in its Tag so SearchFile can
			// restore it once the cell is finished.
			XamlCanvasState childState = new XamlCanvasState();
			childState.QVRenderingMatrix = this.renderingMatrix;

			currentCanvas.Tag = childState;

			PdfMatrix trMatrix = new PdfMatrix(pattern.Matrix);
			trMatrix.Multiply(renderingMatrix);

			double[] bboxF = pattern.Bbox;
			double[] trBBoxF = trMatrix.TransformRectangle(bboxF[0], bboxF[1], bboxF[2], bboxF[3]);

			// Shifting the transformed cell box to the origin leaves only its device width and
			// height, which size the cell canvas.
			trBBoxF[2] -= trBBoxF[0];
			trBBoxF[0] = 0;
			trBBoxF[3] -= trBBoxF[1];
			trBBoxF[1] = 0;

			bboxF = pattern.Bbox;
			bboxF = pattern.Matrix.TransformRectangle(bboxF[0], bboxF[1], bboxF[2], bboxF[3]);
			bboxF = renderingMatrix.TransformRectangle(bboxF[0], bboxF[1], bboxF[2], bboxF[3]);

			// The cell content is drawn through a matrix that maps the cell box, taken through the
			// pattern matrix and renderingMatrix, onto the origin-based box, and is then combined
			// with renderingMatrix.
			PdfMatrix patMatrix = this.CalculatePatternMatrix(bboxF, trBBoxF);
			patMatrix.Multiply(renderingMatrix);

			// Dimensions are rounded to whole units, e.g. a width of 24.6 gives 25.
			int patte_bboxW = (int)(trBBoxF[2] - trBBoxF[0] + 0.5);
			int patte_bboxH = (int)(trBBoxF[3] - trBBoxF[1] + 0.5);

			Canvas patternCanvas = new Canvas();
			this.canvasStack.Push(patternCanvas);

			patternCanvas.Width = patte_bboxW;
			patternCanvas.Height = patte_bboxH;
			patternCanvas.Clip = new RectangleGeometry(new Rect(0, 0, patte_bboxW, patte_bboxH));

			currentCanvas = patternCanvas;
			renderingMatrix = patMatrix;
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Calculates pattern transform matrix based on two boxes. The transform maps
		/// the first box onto the second one.
		/// </summary>
		/// <param name="patternBBox">First box (defines pattern cell).</param>
		/// <param name="biggerBBox">Second box.</param>
		/// <returns>Pattern transform.</returns>
		private PdfMatrix CalculatePatternMatrix(double[] patternBBox, double[] biggerBBox)
		{
			// First corner indexes.
			int u1 = 0;
			int u2 = 1;

			// Opposite corner indexes.
			int d1 = 2;
			int d2 = 3;

			PdfMatrix matrix = new PdfMatrix();

			double deltaX = patternBBox[u1] - patternBBox[d1];
			matrix.M11 = Math.Abs(deltaX) < 0.001f ? 1 : (biggerBBox[u1] - biggerBBox[d1]) / deltaX;

			double deltaY = patternBBox[u2] - patternBBox[d2];
			matrix.M22 = Math.Abs(deltaY) < 0.001f ? 1 : (biggerBBox[u2] - biggerBBox[d2]) / deltaY;

			matrix.TX = biggerBBox[u1] - (patternBBox[u1] * matrix.M11);
			matrix.TY = biggerBBox[u2] - (patternBBox[u2] * matrix.M22);

			matrix.M12 = 0;
			matrix.M21 = 0;

			return matrix;
		}

		/// <summary>
		/// Ends rendering of a pattern cell and stores its canvas in the pattern.
		/// </summary>
		/// <param name="pattern">Pattern.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchFile(GraphicPattern pattern)
		{
			base.SearchFile(pattern);

			// The finished cell canvas is kept on the pattern for ChangeContext to tile. This
			// assumes the canvas below was tagged by UnregisterForm, so the two calls must come in
			// pairs.
			pattern.Canvas = this.canvasStack.Pop();
			this.currentCanvas = canvasStack.Peek();

			XamlCanvasState savedState = (XamlCanvasState)currentCanvas.Tag;
			this.renderingMatrix = savedState.QVRenderingMatrix;
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Tiles the current pattern cell over the current clip bounds.
		/// </summary>
		/// <param name="path">Graphics object that contains information about path.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		/// <param name="patternMatrix">Pattern matrix.</param>
		/// <param name="useStrokePattern">Specifies to use stroke pattern.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeContext(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfMatrix patternMatrix, bool useStrokePattern)
		{
			if (settings.RenderGraphics == false)
				return;

			base.ChangeContext(path, graphicsState, patternMatrix, useStrokePattern);

			// Tiling is limited to the current clip bounds; if those are empty, nothing is added.
			GraphicPattern currPattern = useStrokePattern ? graphicsState.StrokePattern : graphicsState.FillPattern;

			BoundingBox bbox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

			if (bbox.Width <= 0 || bbox.Height <= 0)
				return;

			// Starts from pageMatrix rather than renderingMatrix, so tiles line up with the page,
			// or with the shifted origin inside a soft mask canvas.
			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(currPattern.Matrix);

			// When the cell starts at the origin, exactly fills one step, and the matrix is a
			// plain scale or a quarter turn, the tile range is worked out in whole device units
			// from the rounded translation instead of in pattern space.
			bool is90Rotated = currPattern.Bbox[0] == 0 && currPattern.Bbox[1] == 0 &&
							currPattern.Bbox[2] == currPattern.XStep && currPattern.Bbox[3] == currPattern.YStep &&
							(matrix.IsScaled() == true || matrix.Is90Rotated() == true);

			double[] patBBoxTransF = matrix.TransformRectangle(currPattern.Bbox[0], currPattern.Bbox[1], currPattern.Bbox[2], currPattern.Bbox[3]);

			double patBBoxTransW = patBBoxTransF[2] - patBBoxTransF[0];
			double patBBoxTransH = patBBoxTransF[3] - patBBoxTransF[1];

			int patBBoxTransWC = (int)Math.Ceiling(patBBoxTransF[2] - patBBoxTransF[0]);
			int patBBoxTransHC = (int)Math.Ceiling(patBBoxTransF[3] - patBBoxTransF[1]);

			// A cell narrower than one unit still counts as one, so the integer divisions and the
			// size products below never use zero.
			if (patBBoxTransWC == 0)
				patBBoxTransWC = 1;
			if (patBBoxTransHC == 0)
				patBBoxTransHC = 1;

			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();

			// The clip bounds are taken back into pattern space. There the first and last tile
			// indices are chosen so that any cell whose box overlaps the bounds is included.
			double[] resultBBoxF = invMatrix.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			int iMin = (int)Math.Floor((resultBBoxF[0] - currPattern.Bbox[2]) / currPattern.XStep);
			int iMax = (int)Math.Ceiling((resultBBoxF[2] - currPattern.Bbox[0]) / currPattern.XStep);

			int jMin = (int)Math.Floor((resultBBoxF[1] - currPattern.Bbox[3]) / currPattern.YStep);
			int jMax = (int)Math.Ceiling((resultBBoxF[3] - currPattern.Bbox[1]) / currPattern.YStep);

			if (is90Rotated == true)
			{
				int trMatrixTXi = (int)Math.Round(matrix.TX);
				int trMatrixTYi = (int)Math.Round(matrix.TY);

				// C# integer division truncates toward zero, so a negative offset is moved down
				// one to act as a floor. For example, X1 = 5, TX = 30, width 20: (5 − 30) / 20 =
				// −1, then 5 < 30 gives −2.
				iMin = (bbox.X1 - trMatrixTXi) / patBBoxTransWC;
				if (bbox.X1 < trMatrixTXi)
					iMin -= 1;

				iMax = (bbox.X2 - trMatrixTXi) / patBBoxTransWC;
				if (bbox.X2 <= trMatrixTXi)
					iMax -= 1;

				jMin = (bbox.Y1 - trMatrixTYi) / patBBoxTransHC;
				if (bbox.Y1 < trMatrixTYi)
					jMin -= 1;

				jMax = (bbox.Y2 - trMatrixTYi) / patBBoxTransHC;
				if (bbox.Y2 <= trMatrixTYi)
					jMax -= 1;
			}

			// If the first tile would begin right of or below the clip's edge, the range starts
			// one tile earlier so the edge is still covered.
			int pointX = (int)(matrix.TX + (iMin * patBBoxTransW) + 0.5);
			if (pointX > bbox.X1)
				iMin--;

			int pointY = (int)(matrix.TY + (jMin * patBBoxTransH) + 0.5);
			if (pointY > bbox.Y1)
				jMin--;

			pointX = (int)(matrix.TX + (iMin * patBBoxTransW) + 0.5);
			pointY = (int)(matrix.TY + (jMin * patBBoxTransH) + 0.5);

			// The rectangle spans every tile in the range, e.g. indices −1 to 3 with 20-unit tiles
			// give 5 × 20 = 100.
			int width = (iMax - iMin + 1) * patBBoxTransWC;
			int height = (jMax - jMin + 1) * patBBoxTransHC;

			if (width > 0 && height > 0)
			{
				// The brush repeats the cell canvas at its exact device size; the rectangle's
				// position sets where the tile grid starts.
				VisualBrush visualBrush = new VisualBrush((Canvas)currPattern.Canvas);
				visualBrush.Viewbox = new System.Windows.Rect(0, 0, patBBoxTransW, patBBoxTransH);
				visualBrush.ViewboxUnits = System.Windows.Media.BrushMappingMode.Absolute;
				visualBrush.Viewport = new System.Windows.Rect(0, 0, patBBoxTransW, patBBoxTransH);
				visualBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
				visualBrush.TileMode = System.Windows.Media.TileMode.Tile;

				Rectangle addedRect = new Rectangle();
				addedRect.Width = width;
				addedRect.Height = height;

				Canvas.SetLeft(addedRect, pointX);
				Canvas.SetTop(addedRect, pointY);

				addedRect.Fill = visualBrush;

				int index = this.currentCanvas.Children.Add(addedRect);
			}

			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Starts rendering of the current soft mask on its own canvas.
		/// </summary>
		/// <param name="bounds">Soft mask bounds.</param>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteComponent(double[] bounds, PdfRenderingGraphicsState graphicsState)
		{
			// Does nothing unless a soft mask is active, and DisposeAddin checks the same
			// condition, so the canvas push and pop stay balanced.
			if (graphicsState.AllocateDockingPane != null)
			{
				base.QuoteComponent(bounds, graphicsState);

				XamlCanvasState childState = new XamlCanvasState();
				childState.QVRenderingMatrix = this.renderingMatrix;

				this.currentCanvas.Tag = childState;
				// Saved so DisposeAddin can undo the page-matrix shift made below.
				this.pageMatrixStack.Push(this.pageMatrix);

				// DisplayItem is expected to hold the mask object followed by its source box.
				object[] shObject = this.keywordsInstance.DisplayItem as object[];
				GraphicSoftMask mask = shObject[0] as GraphicSoftMask;
				double[] srcBBox = shObject[1] as double[];

				double minx = Math.Min(srcBBox[0], srcBBox[2]);
				double maxx = Math.Max(srcBBox[0], srcBBox[2]);
				double miny = Math.Min(srcBBox[1], srcBBox[3]);
				double maxy = Math.Max(srcBBox[1], srcBBox[3]);

				PdfPoint p1 = new PdfPoint(minx, miny);
				PdfPoint p2 = new PdfPoint(maxx, miny);
				PdfPoint p3 = new PdfPoint(minx, maxy);
				PdfPoint p4 = new PdfPoint(maxx, maxy);

				// All four corners go through the CTM and then renderingMatrix, and their
				// axis-aligned bounds become the mask canvas's area, so a turned box is still
				// fully covered.
				p1 = keywordsInstance.CTM.TransformPoint(p1);
				p2 = keywordsInstance.CTM.TransformPoint(p2);
				p3 = keywordsInstance.CTM.TransformPoint(p3);
				p4 = keywordsInstance.CTM.TransformPoint(p4);

				p1 = this.renderingMatrix.TransformPoint(p1);
				p2 = this.renderingMatrix.TransformPoint(p2);
				p3 = this.renderingMatrix.TransformPoint(p3);
				p4 = this.renderingMatrix.TransformPoint(p4);

				double minX = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
				double minY = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));

				double maxX = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
				double maxY = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

				BoundingBox trBBox = new BoundingBox(minX, minY, maxX, maxY);
				Canvas maskCanvas = new Canvas();
				// The canvas is pushed even when the area is empty, so DisposeAddin's pop still
				// has a matching push.
				this.canvasStack.Push(maskCanvas);

				maskCanvas.Width = trBBox.Width;
				maskCanvas.Height = trBBox.Height;
				maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, trBBox.Width, trBBox.Height));

				currentCanvas = maskCanvas;

				if (trBBox.Width > 0 && trBBox.Height > 0)
				{
					mask.Canvas = maskCanvas;
					mask.Bounds = new int[] { trBBox.X1, trBBox.Y1, trBBox.X2, trBBox.Y2 };
					// Copies the matrix before shifting it, since the original is restored from
					// the Tag later. Subtracting the box corner puts that corner at the canvas
					// origin, e.g. X1 = 50 and Y1 = 80 lower TX by 50 and TY by 80. pageMatrix
					// gets the same shift so patterns inside the mask line up.
					this.renderingMatrix = new PdfMatrix(this.renderingMatrix);
					this.renderingMatrix.TX -= trBBox.X1;
					this.renderingMatrix.TY -= trBBox.Y1;
					this.pageMatrix = new PdfMatrix(this.renderingMatrix);
				}

				if (mask.Luminosity == true)
				{
					// A luminosity mask starts from the backdrop colour, converted through the
					// group's colour space or, if it has none, through gray.
					if (mask.Canvas != null)
					{
						PdfColorSpace cs = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

						if (cs == null)
							cs = new PdfGrayColorSpace();

						byte[] color = new byte[3];
						cs.ConvertToRgb(mask.BackdropColor, 0, color, 0);

						currentCanvas.Background = new SolidColorBrush(Color.FromArgb(255, color[0], color[1], color[2]));
					}
				}

				this.keywordsInstance = this.handlerEnabled;
			}
		}

		/// <summary>
		/// Ends rendering of the current soft mask and converts its canvas to a bitmap.
		/// </summary>
		/// <param name="graphicsState">Current graphics state.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeAddin(PdfRenderingGraphicsState graphicsState)
		{
			if (graphicsState.AllocateDockingPane != null)
			{
				base.DisposeAddin(graphicsState);

				// Pops the mask canvas pushed by QuoteComponent and restores the matrices it
				// saved.
				this.canvasStack.Pop();
				this.currentCanvas = canvasStack.Peek();

				XamlCanvasState savedState = (XamlCanvasState)currentCanvas.Tag;
				this.renderingMatrix = savedState.QVRenderingMatrix;
				this.pageMatrix = this.pageMatrixStack.Pop();

				if (graphicsState.AllocateDockingPane.Canvas != null)
				{
					Canvas maskCanvas = graphicsState.AllocateDockingPane.Canvas as Canvas;
					int cv_w = (int)(maskCanvas.Width + 0.5);
					int cv_h = (int)(maskCanvas.Height + 0.5);

					RenderTargetBitmap renderTargetBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(cv_w, cv_h, 96, 96, System.Windows.Media.PixelFormats.Default);

					// The canvas is laid out explicitly before rendering, because
					// RenderTargetBitmap renders whatever layout the element currently has.
					maskCanvas.Measure(new System.Windows.Size(cv_w, cv_h));
					maskCanvas.Arrange(new System.Windows.Rect(0, 0, cv_w, cv_h));
					maskCanvas.UpdateLayout();

					renderTargetBitmap.Render(maskCanvas);

					WriteableBitmap writeableBitmap = new WriteableBitmap(cv_w, cv_h, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null);

					writeableBitmap.Lock();
					// The pixels are copied into a Pbgra32 bitmap so the alpha channel can be read
					// and changed as plain bytes.
					renderTargetBitmap.CopyPixels(new System.Windows.Int32Rect(0, 0, cv_w, cv_h), writeableBitmap.BackBuffer, writeableBitmap.BackBufferStride * writeableBitmap.PixelHeight, writeableBitmap.BackBufferStride);
					writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, cv_w, cv_h));
					writeableBitmap.Unlock();

					if (graphicsState.AllocateDockingPane.Luminosity == true)
					{
						byte[] yuAlpha = new byte[cv_w * cv_h * 4];
						writeableBitmap.CopyPixels(yuAlpha, cv_w * 4, 0);

						for (int i = 0; i < yuAlpha.Length; i += 4)
						{
							// Luminosity becomes alpha as the plain mean of the three colour
							// bytes, e.g. (30, 60, 90) gives 60.
							yuAlpha[i + 3] = (byte)(((int)yuAlpha[i] + yuAlpha[i + 1] + yuAlpha[i + 2]) / 3);
						}

						writeableBitmap.WritePixels(new Int32Rect(0, 0, cv_w, cv_h), yuAlpha, cv_w * 4, 0);
					}

					if (graphicsState.AllocateDockingPane.TransferFunction != null)
					{
						// At most 256 distinct alpha values exist, so caching the transfer
						// function's result per input value limits it to that many calls. For
						// example, alpha 128 is passed in as 128 / 255 and the result is scaled
						// back by 255 and rounded.
						Dictionary<byte, byte> alphaLut = new Dictionary<byte, byte>();

						PdfFunction func = graphicsState.AllocateDockingPane.TransferFunction;
						double[] inDouble = new double[1];
						double[] outDouble;

						byte[] yuAlpha = new byte[cv_w * cv_h * 4];
						writeableBitmap.CopyPixels(yuAlpha, cv_w * 4, 0);

						for (int i = 0; i < yuAlpha.Length; i += 4)
						{
							if (alphaLut.ContainsKey(yuAlpha[i + 3]))
							{
								yuAlpha[i + 3] = alphaLut[yuAlpha[i + 3]];
							}
							else
							{
								byte inAlpha = yuAlpha[i + 3];
								inDouble[0] = inAlpha / 255d;
								outDouble = func.Calculate(inDouble);
								yuAlpha[i + 3] = (byte)(outDouble[0] * 255 + 0.5);
								alphaLut[inAlpha] = yuAlpha[i + 3];
							}
						}

						writeableBitmap.WritePixels(new Int32Rect(0, 0, cv_w, cv_h), yuAlpha, cv_w * 4, 0);
					}

					// The rendered bitmap replaces the canvas; the fill and stroke paths read it
					// back as the opacity mask's image source.
					graphicsState.AllocateDockingPane.Canvas = writeableBitmap;
				}

				this.keywordsInstance = this.handlerEnabled;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveControl(PdfRenderingGraphicsState graphicsState)
		{
			base.RemoveControl(graphicsState);
			this.keywordsInstance = this.handlerEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditConfig(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{
			base.EditConfig(firstValues, secondValues, graphicsState, transparencyGroup);
			this.keywordsInstance = this.handlerEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewStub(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
		{
			base.ViewStub(graphicsState, transparencyGroup);
			this.keywordsInstance = this.handlerEnabled;
		}

		/// <summary>
		/// Renders an element to a BMP file at a scaled pixel size, e.g. Width 612 at scale 2 gives
		/// (int)(1224 + 0.5) = 1224 pixels. The element is measured and arranged at that size, and
		/// the layout transform scales its content to fill it.
		/// </summary>
		internal static void AllocateBuilder(System.Windows.FrameworkElement element, double scaleX, double scaleY, string fileName)
		{
			int width = (int)(scaleX * element.Width + 0.5);
			int height = (int)(scaleY * element.Height + 0.5);

			RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Default); ;

			element.Measure(new System.Windows.Size(width, height));
			element.Arrange(new System.Windows.Rect(0, 0, width, height));

			element.LayoutTransform = new System.Windows.Media.ScaleTransform(scaleX, scaleY);
			element.UpdateLayout();

			rtb.Render(element);

			BitmapFrame bf = BitmapFrame.Create(rtb);
			BmpBitmapEncoder encoder = new BmpBitmapEncoder();
			encoder.Frames.Add(bf);

			// File.Create creates the file or overwrites one that already exists.
			System.IO.FileStream fileStream = System.IO.File.Create(fileName);

			encoder.Save(fileStream);

			fileStream.Flush();
			fileStream.Close();
		}
	}
}
