/*
 * Builds a WPF Canvas tree from PDF drawing callbacks. Each override first lets the base class
 * run, then reads base.logSet (CTM, color, display item) and adds a Path, Image or Rectangle to
 * currentCanvas. Clips, pattern tiles and soft masks each push a Canvas onto canvasStack and make
 * it current. ShowLine pops clip canvases using the per-frame counters that SortBuilder pushes
 * onto clipCounts, while PrintNode/TestProcess and AddToolbar/EditRegistry pop their own canvas
 * and restore pageMatrix from the Tag stored on the parent canvas. pageMatrix maps PDF user space
 * to canvas units, and prevBounds (the latest clip's bounds) limits how far shadings and pattern
 * fills extend.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;

namespace SeldaZo
{
	internal class CommandStream : AssemblyEventArgs
	{
		/// <summary>
		/// Canvas whose Clip collects the union of text clip paths; it is set by ShowComponent in
		/// text mode and cleared by ShowLine.
		/// </summary>
		private System.Windows.Controls.Canvas textClipCanvas;
		/// <summary>
		/// Holds the page canvas at the bottom, with clip, pattern-tile and soft-mask canvases
		/// pushed above it; Peek gives the canvas drawing should return to after a pop.
		/// </summary>
		private Stack<System.Windows.Controls.Canvas> canvasStack;
		/// <summary>
		/// Target for every element added by the drawing overrides; it is reassigned whenever a
		/// canvas is pushed or popped.
		/// </summary>
		private System.Windows.Controls.Canvas currentCanvas;
		/// <summary>
		/// Page size in canvas units after the rotation swap in the constructor; new clip and
		/// soft-mask wrapper canvases are sized to it.
		/// </summary>
		private double width;
		private double height;
		/// <summary>
		/// One frame per SortBuilder call, each a one-element array counting clip canvases pushed
		/// in that frame. An array is used so Peek()[0]++ changes the stored count in place, which
		/// a boxed int would not allow.
		/// </summary>
		private Stack<int[]> clipCounts;
		/// <summary>
		/// Its RenderGraphics, RenderText and RenderImages flags make the matching overrides return
		/// before doing anything.
		/// </summary>
		private MivaFen.Rendering.PdfRendererSettings settings;
		/// <summary>
		/// Maps PDF user space to the current canvas and is multiplied by the CTM before placing
		/// geometry. PrintNode and AddToolbar replace it while drawing into a tile or mask canvas,
		/// and TestProcess and EditRegistry restore it from the parent canvas's Tag.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Base for pattern-fill placement in ClearConnection. It is kept apart from pageMatrix so
		/// that a pattern fill inside a pattern tile is still positioned against the page, or
		/// against the enclosing soft-mask canvas.
		/// </summary>
		private PdfMatrix patternBaseMatrix;
		/// <summary>
		/// Scratch buffer for ConvertToRgb output; only the first three bytes are read as R, G and
		/// B.
		/// </summary>
		private byte[] rgb;
		/// <summary>
		/// Bounds of the most recent clip in canvas units, used to crop shadings and pattern fills.
		/// It is reset to the full page by ShowLine.
		/// </summary>
		private System.Windows.Rect prevBounds;
		/// <summary>
		/// Saves patternBaseMatrix across AddToolbar/EditRegistry pairs so nested soft masks
		/// restore the right value.
		/// </summary>
		private Stack<PdfMatrix> patternBaseMatrices = new Stack<PdfMatrix>();

		/// <summary>
		/// The crop box and page rotation fix the page size and the page-to-canvas matrix. Every
		/// later drawing call adds to the canvas this constructor pushes first.
		/// </summary>
		internal CommandStream(MivaFen.Rendering.PdfRendererSettings settings, PdfStandardRectangle crop, int rotationAngle)
			: base(null)
		{
			this.settings = settings;
			this.canvasStack = new Stack<System.Windows.Controls.Canvas>();

			System.Windows.Controls.Canvas page = new System.Windows.Controls.Canvas();
			this.canvasStack.Push(page);

			// Only 0 and ±180 keep the crop orientation; every other angle swaps the sides, e.g. a
			// 612 x 792 crop at 90 gives a 792-wide, 612-high page.
			if (rotationAngle == 0 || rotationAngle == 180 || rotationAngle == -180)
			{
				this.width = crop.Width;
				this.height = crop.Height;
			}
			else
			{
				this.width = crop.Height;
				this.height = crop.Width;
			}

			page.Width = this.width;
			page.Height = this.height;
			// Clipping the page canvas to its own rectangle keeps elements drawn outside the crop
			// box from showing.
			page.Clip = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, this.width, this.height));

			// Built from the crop corners so that the crop box's corner lands at the canvas origin
			// for the given rotation.
			this.pageMatrix = SplitDirectory(crop.LLX, crop.LLY, crop.URX, crop.URY, rotationAngle);
			// Starts equal to pageMatrix; only AddToolbar and EditRegistry change it later.
			this.patternBaseMatrix = new PdfMatrix(this.pageMatrix);
			this.currentCanvas = page;
			// Sized well above the three bytes read, presumably so ConvertToRgb can write any
			// component count; only indexes 0 to 2 are used.
			this.rgb = new byte[16384];
			this.clipCounts = new Stack<int[]>();
			// A starting frame lets clip operations before any SortBuilder call increment a
			// counter.
			this.clipCounts.Push(new int[1]);
			// No clip has been set yet, so shadings and patterns may cover the whole page.
			this.prevBounds = new Rect(0, 0, this.width, this.height);
		}

		/// <summary>
		/// Returns the canvas on top of canvasStack. Once every pushed canvas has been popped, this
		/// is the page canvas created in the constructor.
		/// </summary>
		internal System.Windows.Controls.Canvas SaveLine()
		{
			return this.canvasStack.Peek();
		}

		/// <summary>
		/// Builds the page-to-canvas matrix for a rotation angle from the crop corners (x0,y0) and
		/// (x1,y1). sx and sy stay 1, so only the sign changes flip axes.
		/// </summary>
		internal PdfMatrix SplitDirectory(double x0, double y0, double x1, double y1, int rotationAngle)
		{
			double sx = 1, sy = 1;
			PdfMatrix pageOriginMatrix = new PdfMatrix();

			switch (rotationAngle)
			{
				// Unrotated case: a translation by (-x0, y1) combined with a y flip, since PDF y
				// grows upward while canvas y grows downward.
				case 0:
					pageOriginMatrix.Translate(-x0, y1);
					pageOriginMatrix.Scale(sx, -sy);
					break;
				case 90:
				case -270:
					// The ±90 and ±270 cases rotate first and then flip and translate, using the
					// corner that ends up at the canvas origin for that direction.
					pageOriginMatrix.Rotate(90);
					pageOriginMatrix.Scale(sx, -sy);
					pageOriginMatrix.Translate(-x0, -y0);
					break;
				case 180:
				case -180:
					// A 180-degree turn is a rotation plus a y flip, which is the same as flipping
					// x alone, so only x is negated here.
					pageOriginMatrix.Scale(-sx, sy);
					pageOriginMatrix.Translate(-x1, -y0);
					break;
				case -90:
				case 270:
					pageOriginMatrix.Rotate(-90);
					pageOriginMatrix.Scale(sx, -sy);
					pageOriginMatrix.Translate(-x1, -y1);
					// An angle outside the listed cases leaves the matrix as constructed.
					break;
			}

			return pageOriginMatrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortBuilder(PdfRenderingGraphicsState currentGState)
		{
			// The base call runs first here and in every override; the assignment of optionsLength
			// to logSet always comes last, after any reads of logSet.
			base.SortBuilder(currentGState);
			this.clipCounts.Push(new int[1]);
			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowLine(PdfRenderingGraphicsState currentGState)
		{
			base.ShowLine(currentGState);
			// The guard stops Pop from throwing when clipCounts is already empty, for example
			// after an extra ShowLine.
			if (this.clipCounts.Count > 0)
			{
				int[] counters = this.clipCounts.Pop();
				while (counters[0] > 0)
				{
					System.Windows.Controls.Canvas removedCanvas = this.canvasStack.Pop();
					counters[0]--;
				}
			}

			this.currentCanvas = this.canvasStack.Peek();
			// Restores the clip-derived state; text clip unions do not carry over into the outer
			// frame.
			this.prevBounds = new Rect(0, 0, this.width, this.height);
			this.textClipCanvas = null;
			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceProcess(PdfRenderingGraphicsState currentGState)
		{
			base.ReplaceProcess(currentGState);
			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState currentGState, bool stroking)
		{
			if (!this.settings.RenderGraphics) return;
			base.TestCommand(path, currentGState, stroking);

			base.logSet.ColorSpace.ConvertToRgb(base.logSet.Color, 0, this.rgb, 0);

			// The geometry is left in user space and this matrix is applied as a RenderTransform,
			// so the stroke thickness is scaled by the same transform.
			PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
			matrix.Multiply(base.logSet.CTM);

			double lineWidth = currentGState.LineWidth;
			double magnifier = DirectoryProvider.OrderMemory(matrix);
			// Enforces a minimum visible width: with a magnifier of 2 and a width of 0.1, 0.1 × 2
			// = 0.2 < 0.3, so the width becomes 1/2 = 0.5, which is one canvas unit after the
			// transform.
			if (lineWidth * magnifier < 0.3) lineWidth = 1.0 / magnifier;

			Path path2 = MenuInfo.ExtractIcon(base.logSet.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);

			// Alpha is rounded to a byte: 0.5 × 255 + 0.5 = 128.
			path2.Stroke = new SolidColorBrush(Color.FromArgb((byte)(currentGState.StrokeAlpha * 255 + 0.5), this.rgb[0], this.rgb[1], this.rgb[2]));
			path2.StrokeThickness = lineWidth;
			path2.StrokeMiterLimit = currentGState.MiterLimit;
			// LineJoin and LineCap are used directly as indexes into the MenuInfo lookup arrays.
			path2.StrokeLineJoin = MenuInfo.valuesEnabled[(int)currentGState.LineJoin];
			path2.StrokeStartLineCap = MenuInfo.optionsCollection[(int)currentGState.LineCap];
			path2.StrokeEndLineCap = MenuInfo.optionsCollection[(int)currentGState.LineCap];

			// A null or empty dash array leaves the stroke solid.
			if (currentGState.DashPattern != null)
			{
				if (currentGState.DashPattern.Length != 0)
				{
					path2.StrokeDashArray = new DoubleCollection(currentGState.DashPattern);
					path2.StrokeDashOffset = currentGState.DashPhase;
					path2.StrokeDashCap = MenuInfo.optionsCollection[(int)currentGState.LineCap];
				}
			}

			path2.RenderTransform = new System.Windows.Media.MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			// When the graphics state has a soft mask with a rendered Canvas, the path is wrapped
			// in a page-sized canvas whose OpacityMask is that bitmap, placed at the mask's page
			// bounds.
			if (currentGState.SelectStub != null)
			{
				if (currentGState.SelectStub.Canvas != null)
				{
					System.Windows.Controls.Canvas softmaskTemplateCanvas = new System.Windows.Controls.Canvas();
					softmaskTemplateCanvas.Width = this.width;
					softmaskTemplateCanvas.Height = this.height;
					softmaskTemplateCanvas.Clip = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, this.width, this.height));
					System.Windows.Media.ImageBrush brush = new ImageBrush();
					brush.ImageSource = currentGState.SelectStub.Canvas as System.Windows.Media.Imaging.WriteableBitmap;
					// Bounds is [x1, y1, x2, y2], so the viewport size is the difference of the
					// pairs; {10, 20, 110, 70} gives the rectangle (10, 20, 100, 50).
					brush.Viewport = new Rect(currentGState.SelectStub.Bounds[0], currentGState.SelectStub.Bounds[1], currentGState.SelectStub.Bounds[2] - currentGState.SelectStub.Bounds[0], currentGState.SelectStub.Bounds[3] - currentGState.SelectStub.Bounds[1]);
					// Absolute units place the mask bitmap in the page canvas's own coordinates
					// instead of stretching it over the wrapper.
					brush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
					softmaskTemplateCanvas.OpacityMask = brush;
					System.Windows.Controls.Canvas.SetLeft(softmaskTemplateCanvas, 0);
					System.Windows.Controls.Canvas.SetTop(softmaskTemplateCanvas, 0);
					softmaskTemplateCanvas.Children.Add(path2);
					this.currentCanvas.Children.Add(softmaskTemplateCanvas);
				}
				else
					this.currentCanvas.Children.Add(path2);
			}
			else
				this.currentCanvas.Children.Add(path2);

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState currentGState, PdfFillMode fillMode, bool textMode)
		{
			if (!this.settings.RenderGraphics && !textMode) return;
			if (!this.settings.RenderText && textMode) return;
			base.FreeMemory(path, currentGState, fillMode, textMode);

			base.logSet.ColorSpace.ConvertToRgb(base.logSet.Color, 0, this.rgb, 0);

			PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
			matrix.Multiply(base.logSet.CTM);

			// Unlike the stroke case, the geometry is transformed here and no RenderTransform is
			// set. Bit 1 of Flags picks the fill-rule entry, e.g. Flags 2 gives index 1 and Flags
			// 1 gives index 0.
			Path path2 = MenuInfo.ExtractIcon(base.logSet.DisplayItem as GraphicPath, matrix, false, true, MenuInfo.currentMessage[((int)base.logSet.Flags & 2) >> 1 & 1]);

			path2.Fill = new SolidColorBrush(Color.FromArgb((byte)(currentGState.FillAlpha * 255 + 0.5), this.rgb[0], this.rgb[1], this.rgb[2]));

			// Same soft-mask wrapping as in TestCommand.
			if (currentGState.SelectStub != null)
			{
				if (currentGState.SelectStub.Canvas != null)
				{
					System.Windows.Controls.Canvas softmaskTemplateCanvas = new System.Windows.Controls.Canvas();
					softmaskTemplateCanvas.Width = this.width;
					softmaskTemplateCanvas.Height = this.height;
					softmaskTemplateCanvas.Clip = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, this.width, this.height));
					System.Windows.Media.ImageBrush brush = new ImageBrush();
					brush.ImageSource = currentGState.SelectStub.Canvas as System.Windows.Media.Imaging.WriteableBitmap;
					brush.Viewport = new Rect(currentGState.SelectStub.Bounds[0], currentGState.SelectStub.Bounds[1], currentGState.SelectStub.Bounds[2] - currentGState.SelectStub.Bounds[0], currentGState.SelectStub.Bounds[3] - currentGState.SelectStub.Bounds[1]);
					brush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
					softmaskTemplateCanvas.OpacityMask = brush;
					System.Windows.Controls.Canvas.SetLeft(softmaskTemplateCanvas, 0);
					System.Windows.Controls.Canvas.SetTop(softmaskTemplateCanvas, 0);
					softmaskTemplateCanvas.Children.Add(path2);
					this.currentCanvas.Children.Add(softmaskTemplateCanvas);
				}
				else
					this.currentCanvas.Children.Add(path2);
			}
			else
			this.currentCanvas.Children.Add(path2);

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState currentGState, PdfFillMode fillMode, bool textMode)
		{
			base.ShowComponent(path, currentGState, fillMode, textMode);

			PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
			matrix.Multiply(base.logSet.CTM);

			Path path2 = MenuInfo.ExtractIcon(base.logSet.DisplayItem as GraphicPath, matrix, false, true, MenuInfo.currentMessage[((int)base.logSet.Flags & 2) >> 1 & 1]);

			// Recorded before branching so ShowDomain and ClearConnection crop to this clip.
			this.prevBounds = path2.Data.Bounds;

			// Later text clips widen the existing text clip canvas by union instead of nesting, so
			// each glyph adds area rather than intersecting with earlier glyphs.
			if (textMode && this.textClipCanvas != null)
			{
				System.Windows.Media.CombinedGeometry combinedGeometry = new System.Windows.Media.CombinedGeometry(System.Windows.Media.GeometryCombineMode.Union, this.textClipCanvas.Clip, path2.Data);
				this.textClipCanvas.Clip = combinedGeometry;
				this.prevBounds = combinedGeometry.Bounds;
			}
			else
			{
				// Counted in the current frame so the matching ShowLine pops this canvas.
				this.clipCounts.Peek()[0]++;

				System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();
				this.canvasStack.Push(canvas);

				canvas.Width = this.width;
				canvas.Height = this.height;
				// The new canvas covers the page but shows only its children inside the clip
				// geometry; nesting inside the previous canvas intersects it with earlier clips.
				canvas.Clip = path2.Data;

				this.currentCanvas.Children.Add(canvas);
				System.Windows.Controls.Canvas.SetLeft(canvas, 0);
				System.Windows.Controls.Canvas.SetTop(canvas, 0);

				this.currentCanvas = canvas;

				// Only the first text clip of a frame creates the canvas; the branch above extends
				// it afterwards.
				if (textMode)
				this.textClipCanvas = canvas;
			}

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState currentGState)
		{
			base.ListDevice(path, currentGState);
			// Counted like a fill clip so the matching ShowLine pops it.
			this.clipCounts.Peek()[0]++;

			System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();
			this.canvasStack.Push(canvas);

			canvas.Width = this.width;
			canvas.Height = this.height;

			PdfMatrix deviceToPageMatrix = new PdfMatrix(this.pageMatrix);
			deviceToPageMatrix.Multiply(base.logSet.CTM);

			// Takes the x scale from M11; when M11 is below 0.0001, as under a 90-degree rotation,
			// M12 is used instead. Abs below covers a negative value.
			double magnifier = deviceToPageMatrix.M11;
			if (magnifier < 0.0001) magnifier = deviceToPageMatrix.M12;

			double delta = Math.Abs(currentGState.LineWidth * magnifier);
			// The widened outline is at least one unit wide, e.g. a 0.5 width at magnifier 1.5
			// gives 0.75, which becomes 1.
			if (delta < 1) delta = 1;

			// The geometry is already in canvas units, so the pen thickness computed above is in
			// canvas units too.
			Path path2 = MenuInfo.ExtractIcon(base.logSet.DisplayItem as GraphicPath, deviceToPageMatrix, true, false, FillRule.EvenOdd);

			Pen pen = new Pen();
			pen.Thickness = delta;
			pen.MiterLimit = currentGState.MiterLimit;
			pen.LineJoin = MenuInfo.valuesEnabled[(int)currentGState.LineJoin];
			pen.StartLineCap = MenuInfo.optionsCollection[(int)currentGState.LineCap];
			pen.EndLineCap = MenuInfo.optionsCollection[(int)currentGState.LineCap];

			if (currentGState.DashPattern != null)
			{
				if (currentGState.DashPattern.Length != 0)
				{
					pen.DashStyle = new System.Windows.Media.DashStyle(currentGState.DashPattern, currentGState.DashPhase);
					pen.DashCap = MenuInfo.optionsCollection[(int)currentGState.LineCap];
				}
			}

			// Widening turns the stroke outline into a fillable area, which WPF can use as a Clip.
			PathGeometry transformedGeometry = path2.Data.GetWidenedPathGeometry(pen);

			canvas.Clip = transformedGeometry;
			this.prevBounds = transformedGeometry.Bounds;

			this.currentCanvas.Children.Add(canvas);
			System.Windows.Controls.Canvas.SetLeft(canvas, 0);
			System.Windows.Controls.Canvas.SetTop(canvas, 0);

			this.currentCanvas = canvas;

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowDomain(GraphicShading shading, PdfRenderingGraphicsState currentGState, bool softMask, bool checkPatternBBox)
		{
			if (!this.settings.RenderGraphics) return;
			base.ShowDomain(shading, currentGState, softMask, checkPatternBBox);

			// No color space means nothing can be converted, so nothing is drawn.
			if (shading.ColorSpace == null) return;

			PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
			matrix.Multiply(shading.CTM);

			// Starts from the last clip's bounds, which is the full page after ShowLine.
			BoundingBox rect = new BoundingBox(this.prevBounds.Left, this.prevBounds.Top, this.prevBounds.Right, this.prevBounds.Bottom);
			byte[] background = null;

			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			// Only a well-ordered Bbox (x0 < x2 and y0 < y2) narrows the area. An empty
			// intersection stops here, before any bitmap is created.
			if (shading.Bbox[0] < shading.Bbox[2])
			{
				if (shading.Bbox[1] < shading.Bbox[3])
				{
					double[] bboxPoints = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
					BoundingBox rectBBox = new BoundingBox(bboxPoints[0], bboxPoints[1], bboxPoints[2], bboxPoints[3]);
					rect = BoundingBox.Intersect(rect, rectBBox);

					if (rect.Width == 0 || rect.Height == 0) return;
				}
			}

			// Shifts the crop to the origin so the surface is exactly the crop's size, and the
			// shading functions draw in surface pixels once the shading matrix is appended.
			PdfMatrix adjMatrix = PdfMatrix.TranslatedMatrix(-rect.X1, -rect.Y1);
			double[] points = adjMatrix.TransformRectangle(rect.X1, rect.Y1, rect.X2, rect.Y2);

			BoundingBox bbox = new BoundingBox(points[0], points[1], points[2], points[3]);

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(bbox.Width, bbox.Height);
			adjMatrix.Multiply(matrix);

			if (background != null)
			{
				// Packs the background as opaque ARGB, e.g. (255, 0, 0) gives 0xFFFF0000. In
				// little-endian memory that is the B, G, R, A byte order expected by Bgra32.
				int back = unchecked((int)0xFF000000) + (background[0] << 16) + (background[1] << 8) + (background[2]);

				for (int count = 0; count < surface.Bitmap.Length; count++)
					surface.Bitmap[count] = back;
			}

			// ShadingType is read from the shading dictionary with 0 as its default. Each case
			// passes the fill alpha as 0 to 255.
			int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

			switch (shadingType)
			{
				case 1: // function-based
					PluginType.ExtractIcon(shading, surface, adjMatrix, (int)(base.logSet.Alpha * 255 + 0.5), 0);
					break;

				case 2: // axial
					PluginType.AddDatabase(shading, surface, adjMatrix, (int)(base.logSet.Alpha * 255 + 0.5), 0);
					break;

				case 3: // radial
					PluginType.ChangeGroup(shading, surface, adjMatrix, (int)(base.logSet.Alpha * 255 + 0.5), 0);
					break;

				case 4: // free-form triangle mesh
					PluginType.CloneXmlFile(shading, surface, adjMatrix, (int)(base.logSet.Alpha * 255 + 0.5), 0);
					break;

				case 5: // lattice-form triangle mesh
					PluginType.HideActivity(shading, surface, adjMatrix, (int)(base.logSet.Alpha * 255 + 0.5), 0);
					break;

				case 6: // Coons patch mesh
					break;

				case 7: // tensor-product patch mesh
					break;
			}

			Int32Rect rect1 = new Int32Rect(0, 0, bbox.Width, bbox.Height);

			System.Windows.Media.Imaging.WriteableBitmap image = new System.Windows.Media.Imaging.WriteableBitmap(bbox.Width, bbox.Height, 96, 96, PixelFormats.Bgra32, null);
			// The stride is four bytes per pixel, one int per pixel in surface.Bitmap.
			image.WritePixels(rect1, surface.Bitmap, bbox.Width * 4, 0);

			System.Windows.Controls.Image image1 = new System.Windows.Controls.Image();
			image1.Source = image;
			this.currentCanvas.Children.Add(image1);
			// Canvas placement undoes the translation in adjMatrix, putting the surface back at
			// the crop rectangle.
			System.Windows.Controls.Canvas.SetLeft(image1, rect.X1);
			System.Windows.Controls.Canvas.SetTop(image1, rect.Y1);

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinToolbox(GraphicImage image, PdfRenderingGraphicsState currentGState)
		{
			if (!this.settings.RenderImages) return;
			base.JoinToolbox(image, currentGState);

			PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
			matrix.Multiply(base.logSet.CTM);

			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

			System.Windows.Media.Imaging.WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// A strip of exactly width × height × 4 bytes is taken as BGRA; without a palette it
			// is read as packed RGB, three bytes per pixel.
			if (imageStream.Strips[0].Length == surface.Width * surface.Height * 4)
			{
				bitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
				bitmap.WritePixels(rect, imageStream.Strips[0], image.Image.Width * 4, 0);
			}
			else
			{
				if (surface.VisualImage.Palette == null)
				{
					bitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
					bitmap.WritePixels(rect, imageStream.Strips[0], image.Image.Width * 3, 0);
				}
				else
				{
					int stride = 0;
					int colors = 0;
					System.Windows.Media.PixelFormat pixelFormat = PixelFormats.Default;

					// Indexed rows are padded to whole bytes, e.g. 4 bits at width 5 gives (5 + 1)
					// / 2 = 3 bytes, and 1 bit at width 10 gives (10 + 7) / 8 = 2 bytes. The color
					// count is 2 raised to the bits per component.
					switch (surface.VisualImage.BitsPerComponent)
					{
						case 8:
							stride = image.Image.Width;
							colors = 256;
							pixelFormat = PixelFormats.Indexed8;
							break;

						case 4:
							stride = (image.Image.Width + 1) / 2;
							colors = 16;
							pixelFormat = PixelFormats.Indexed4;
							break;

						case 2:
							stride = (image.Image.Width + 3) / 4;
							colors = 4;
							pixelFormat = PixelFormats.Indexed2;
							break;

						case 1:
							stride = (image.Image.Width + 7) / 8;
							colors = 2;
							pixelFormat = PixelFormats.Indexed1;
							break;

						case 3:
							break;
					}

					if (stride != 0)
					{
						System.Collections.Generic.List<Color> list = new System.Collections.Generic.List<Color>();

						for (int index = 0; index < colors; index++)
						{
							// Palette entries are four bytes each, with R, G and B at offsets 0 to
							// 2 and alpha at offset 3, so the palette needs 4 × colors bytes.
							list.Add(Color.FromArgb(surface.VisualImage.Palette[4 * index + 3], surface.VisualImage.Palette[4 * index], surface.VisualImage.Palette[4 * index + 1], surface.VisualImage.Palette[4 * index + 2]));
						}

						System.Windows.Media.Imaging.BitmapPalette palette = new System.Windows.Media.Imaging.BitmapPalette(list);
						bitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, pixelFormat, palette);
						bitmap.WritePixels(rect, imageStream.Strips[0], stride, 0);
					}
				}
			}

			System.Windows.Controls.Image image2 = new System.Windows.Controls.Image();
			image2.Source = bitmap;
			image2.Opacity = currentGState.FillAlpha;
			// Scales pixel coordinates into the unit square and flips y: pixel (0, 0) goes to (0,
			// 1) and (w, h) to (1, 0). After the CTM this puts the bitmap's top row at the top of
			// the image.
			PdfMatrix unitMatrixInv = new PdfMatrix(1.0 / image.Image.Width, 0.0, 0.0, -1.0 / image.Image.Height, 0.0, 1.0);
			matrix.Multiply(unitMatrixInv);
			image2.RenderTransform = new System.Windows.Media.MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			int element = this.currentCanvas.Children.Add(image2);

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitProject(GraphicImage image, PdfRenderingGraphicsState currentGState)
		{
			if (!this.settings.RenderImages) return;
			base.ExitProject(image, currentGState);

			PdfMatrix matrix = new PdfMatrix(this.pageMatrix);
			matrix.Multiply(base.logSet.CTM);

			base.logSet.ColorSpace.ConvertToRgb(base.logSet.Color, 0, this.rgb, 0);

			ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
			PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

			System.Windows.Media.Imaging.WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

			// Index 0 is fully transparent, so only set bits show, in the opaque fill color taken
			// from rgb.
			System.Windows.Media.Imaging.BitmapPalette palette = new System.Windows.Media.Imaging.BitmapPalette(new System.Collections.Generic.List<System.Windows.Media.Color>() { System.Windows.Media.Color.FromArgb(0, 255, 255, 255), System.Windows.Media.Color.FromArgb(255, this.rgb[0], this.rgb[1], this.rgb[2]) });

			bitmap = new System.Windows.Media.Imaging.WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, palette);
			bitmap.WritePixels(rect, imageStream.Strips[0], (image.Image.Width + 7) / 8, 0);

			System.Windows.Controls.Image image2 = new System.Windows.Controls.Image();
			image2.Source = bitmap;
			image2.Opacity = currentGState.FillAlpha;
			// Same unit-square mapping as in JoinToolbox.
			PdfMatrix unitMatrixInv = new PdfMatrix(1.0 / image.Image.Width, 0.0, 0.0, -1.0 / image.Image.Height, 0.0, 1.0);
			matrix.Multiply(unitMatrixInv);
			image2.RenderTransform = new System.Windows.Media.MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			this.currentCanvas.Children.Add(image2);

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintNode(GraphicPattern pattern, PdfRenderingGraphicsState currentGState)
		{
			base.PrintNode(pattern, currentGState);

			MivaFen.Rendering.Xaml.XamlCanvasState xamlCanvasState = new MivaFen.Rendering.Xaml.XamlCanvasState();
			// The outer pageMatrix is kept in the parent canvas's Tag; TestProcess restores it
			// from there.
			xamlCanvasState.QVRenderingMatrix = this.pageMatrix;

			this.currentCanvas.Tag = xamlCanvasState;

			PdfMatrix mtrx = new PdfMatrix(pattern.Matrix);
			mtrx.Multiply(this.pageMatrix);

			double[] bbox = pattern.Bbox;
			double[] points = mtrx.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			// Moves the transformed Bbox to the origin, leaving only its size, e.g. (50, 100, 70,
			// 130) becomes (0, 0, 20, 30).
			points[2] = points[2] - points[0];
			points[0] = 0;
			points[3] = points[3] - points[1];
			points[1] = 0;

			bbox = pattern.Bbox;
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = this.pageMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			// The mapping moves the page-space Bbox onto that origin rectangle, so tile content is
			// drawn relative to the tile canvas's corner.
			PdfMatrix tileMatrix = this.GetRectMappingMatrix(bbox, points);
			tileMatrix.Multiply(this.pageMatrix);

			// Rounded to whole units, e.g. 20.4 gives 20 and 20.6 gives 21.
			int width = (int)(points[2] - points[0] + 0.5);
			int height = (int)(points[3] - points[1] + 0.5);

			System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();
			// The tile canvas is pushed but not added to any parent, and no clip counter is
			// raised; TestProcess pops it and ClearConnection paints it through a VisualBrush.
			this.canvasStack.Push(canvas);

			canvas.Width = width;
			canvas.Height = height;
			canvas.Clip = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, width, height));

			this.currentCanvas = canvas;
			this.pageMatrix = tileMatrix;

			base.logSet = base.optionsLength;
		}

		/// <summary>
		/// Builds an axis-aligned scale-plus-translate matrix taking srcRect onto dstRect, both
		/// given as [x0, y0, x1, y1]. For (50, 100, 70, 130) onto (0, 0, 20, 30): M11 = (0 − 20) /
		/// (50 − 70) = 1, M22 = 1, TX = −50, TY = −100.
		/// </summary>
		private PdfMatrix GetRectMappingMatrix(double[] srcRect, double[] dstRect)
		{
			const int x0 = 0;
			const int y0 = 1;
			const int x1 = 2;
			const int y1 = 3;

			PdfMatrix matrix = new PdfMatrix();

			double delta = srcRect[x0] - srcRect[x1];
			// An extent under 0.001 would make the division unstable, so the scale for that axis
			// falls back to 1.
			matrix.M11 = Math.Abs(delta) < 0.001f ? 1 : (dstRect[x0] - dstRect[x1]) / delta;

			delta = srcRect[y0] - srcRect[y1];
			matrix.M22 = Math.Abs(delta) < 0.001f ? 1 : (dstRect[y0] - dstRect[y1]) / delta;

			matrix.TX = dstRect[x0] - srcRect[x0] * matrix.M11;
			matrix.TY = dstRect[y0] - srcRect[y0] * matrix.M22;

			matrix.M12 = 0;
			matrix.M21 = 0;

			return matrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestProcess(GraphicPattern pattern)
		{
			base.TestProcess(pattern);

			pattern.Canvas = this.canvasStack.Pop();

			this.currentCanvas = this.canvasStack.Peek();
			// This relies on PrintNode having set the parent's Tag; without it the cast yields
			// null.
			XamlCanvasState xamlUtilities = this.currentCanvas.Tag as XamlCanvasState;
			this.pageMatrix = xamlUtilities.QVRenderingMatrix;

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState currentGState, PdfMatrix matrix, bool stroking)
		{
			if (!this.settings.RenderGraphics) return;
			base.ClearConnection(path, currentGState, matrix, stroking);

			GraphicPattern pattern = stroking ? currentGState.StrokePattern : currentGState.FillPattern;

			BoundingBox rect = new BoundingBox(this.prevBounds.Left, this.prevBounds.Top, this.prevBounds.Right, this.prevBounds.Bottom);

			// An empty clip area draws nothing.
			if (rect.Width <= 0 || rect.Height <= 0) return;

			PdfMatrix mtrx = new PdfMatrix(this.patternBaseMatrix);
			mtrx.Multiply(pattern.Matrix);

			bool align = false;
			// When the Bbox equals one step cell and the matrix is only scaled or rotated by 90
			// degrees, tiles fall on a whole-unit grid, and tile indexes are computed in canvas
			// units instead of pattern space.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (mtrx.IsScaled() || mtrx.Is90Rotated()))
				align = true;

			double[] points = mtrx.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double width = points[2] - points[0];
			double height = points[3] - points[1];
			// The tile's canvas size is rounded up, with at least one unit per side, so the counts
			// below never divide by zero.
			int w = (int)Math.Ceiling(points[2] - points[0]);
			int h = (int)Math.Ceiling(points[3] - points[1]);

			if (w == 0) w = 1;
			if (h == 0) h = 1;

			PdfMatrix tilePosMatrix = new PdfMatrix(mtrx);
			tilePosMatrix.Invert();
			// Maps the clip rectangle back into pattern space to find which tile indexes can
			// overlap it.
			double[] clipSrc = tilePosMatrix.TransformRectangle(rect.X1, rect.Y1, rect.X2, rect.Y2);

			// Subtracting the far Bbox edge for the first index and the near edge for the last
			// widens the range to include tiles that only partly overlap.
			int tx0 = (int)Math.Floor((clipSrc[0] - pattern.Bbox[2]) / pattern.XStep);
			int tx1 = (int)Math.Ceiling((clipSrc[2] - pattern.Bbox[0]) / pattern.XStep);
			int ty0 = (int)Math.Floor((clipSrc[1] - pattern.Bbox[3]) / pattern.YStep);
			int ty1 = (int)Math.Ceiling((clipSrc[3] - pattern.Bbox[1]) / pattern.YStep);

			if (align)
			{
				int tx = (int)Math.Round(mtrx.TX);
				int ty = (int)Math.Round(mtrx.TY);
				// Integer division truncates toward zero, so a start left of the grid origin is
				// moved one tile lower: X1 = 3, tx = 5, w = 20 gives (3 − 5) / 20 = 0, then −1.
				tx0 = (rect.X1 - tx) / w;
				if (rect.X1 < tx) tx0--;
				tx1 = (rect.X2 - tx) / w;
				if (rect.X2 <= tx) tx1--;
				ty0 = (rect.Y1 - ty) / h;
				if (rect.Y1 < ty) ty0--;
				ty1 = (rect.Y2 - ty) / h;
				if (rect.Y2 <= ty) ty1--;
			}

			int x = (int)(mtrx.TX + tx0 * width + 0.5);
			// If rounding leaves the first tile starting after the clip's left edge, one more tile
			// is added on the left so no gap shows; the same applies to y below.
			if (x > rect.X1)
			{
				tx0--;
				x = (int)(mtrx.TX + tx0 * width + 0.5);
			}

			int y = (int)(mtrx.TY + ty0 * height + 0.5);
			if (y > rect.Y1)
			{
				ty0--;
				y = (int)(mtrx.TY + ty0 * height + 0.5);
			}

			if (align)
			{
				// tile x- and y-origin on page grid
				x = (int)(mtrx.TX + tx0 * width + 0.5);
				y = (int)(mtrx.TY + ty0 * height + 0.5);
			}

			// The rectangle spans whole tiles, e.g. indexes −1 through 2 at w = 21 give 4 × 21 =
			// 84 units.
			int w1 = (tx1 - tx0 + 1) * w;
			int h1 = (ty1 - ty0 + 1) * h;

			if (w1 > 0 && h1 > 0)
			{
				VisualBrush brush = new VisualBrush((System.Windows.Controls.Canvas)pattern.Canvas);

				// The Viewport is anchored at the rectangle's corner and tiles from there, which
				// is why x and y were aligned to a tile origin. The unrounded width keeps the
				// spacing exact.
				brush.Viewbox = new Rect(0, 0, width, height);
				brush.ViewboxUnits = BrushMappingMode.Absolute;
				brush.Viewport = new Rect(0, 0, width, height);
				brush.ViewportUnits = BrushMappingMode.Absolute;
				brush.TileMode = TileMode.Tile;

				System.Windows.Shapes.Rectangle rectangle = new System.Windows.Shapes.Rectangle();
				rectangle.Width = w1;
				rectangle.Height = h1;
				System.Windows.Controls.Canvas.SetLeft(rectangle, x);
				System.Windows.Controls.Canvas.SetTop(rectangle, y);

				rectangle.Fill = brush;
				int element = this.currentCanvas.Children.Add(rectangle);
			}

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddToolbar(double[] source, PdfRenderingGraphicsState currentGState)
		{
			if (currentGState.SelectStub == null) return;
			base.AddToolbar(source, currentGState);

			MivaFen.Rendering.Xaml.XamlCanvasState xamlCanvasState = new MivaFen.Rendering.Xaml.XamlCanvasState();
			xamlCanvasState.QVRenderingMatrix = this.pageMatrix;

			this.currentCanvas.Tag = xamlCanvasState;
			this.patternBaseMatrices.Push(this.patternBaseMatrix);

			// DisplayItem is expected to be an object array holding the GraphicSoftMask at index 0
			// and its bounding box at index 1.
			object[] xs = base.logSet.DisplayItem as object[];
			GraphicSoftMask graphicSoftMask = xs[0] as GraphicSoftMask;
			double[] objBbox = xs[1] as double[];

			// Corners are sorted first so a reversed box still gives a positive size.
			double left = Math.Min(objBbox[0], objBbox[2]);
			double right = Math.Max(objBbox[0], objBbox[2]);
			double bottom = Math.Min(objBbox[1], objBbox[3]);
			double top = Math.Max(objBbox[1], objBbox[3]);

			PdfPoint p00 = new PdfPoint(left, bottom);
			PdfPoint p10 = new PdfPoint(right, bottom);
			PdfPoint p01 = new PdfPoint(left, top);
			PdfPoint p11 = new PdfPoint(right, top);

			// All four corners are transformed so that a rotated CTM still yields an axis-aligned
			// box enclosing the whole mask.
			p00 = base.logSet.CTM.TransformPoint(p00); p10 = base.logSet.CTM.TransformPoint(p10);
			p01 = base.logSet.CTM.TransformPoint(p01); p11 = base.logSet.CTM.TransformPoint(p11);
			p00 = this.pageMatrix.TransformPoint(p00);   p10 = this.pageMatrix.TransformPoint(p10);
			p01 = this.pageMatrix.TransformPoint(p01);   p11 = this.pageMatrix.TransformPoint(p11);

			left = Math.Min(Math.Min(p00.X, p10.X), Math.Min(p01.X, p11.X));
			bottom = Math.Min(Math.Min(p00.Y, p10.Y), Math.Min(p01.Y, p11.Y));
			right = Math.Max(Math.Max(p00.X, p10.X), Math.Max(p01.X, p11.X));
			top = Math.Max(Math.Max(p00.Y, p10.Y), Math.Max(p01.Y, p11.Y));

			BoundingBox bboxI = new BoundingBox(left, bottom, right, top);

			System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();
			this.canvasStack.Push(canvas);

			canvas.Width = bboxI.Width;
			canvas.Height = bboxI.Height;
			canvas.Clip = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, bboxI.Width, bboxI.Height));

			this.currentCanvas = canvas;

			// A zero-size box leaves the mask without a canvas, and the matrices stay as they
			// were; EditRegistry then skips rasterizing.
			if (bboxI.Width > 0 && bboxI.Height > 0)
			{
				graphicSoftMask.Canvas = canvas;

				// These page-space bounds position the mask bitmap later, through the ImageBrush
				// viewport in TestCommand and FreeMemory.
				graphicSoftMask.Bounds = new int[] { bboxI.X1, bboxI.Y1, bboxI.X2, bboxI.Y2 };

				this.pageMatrix = new PdfMatrix(this.pageMatrix);
				// Offsets the matrices by the box corner so content drawn into the mask canvas
				// lands at local (0, 0). patternBaseMatrix follows so pattern fills align inside
				// the mask.
				this.pageMatrix.TX -= bboxI.X1;
				this.pageMatrix.TY -= bboxI.Y1;

				this.patternBaseMatrix = new PdfMatrix(this.pageMatrix);
			}

			// A luminosity mask starts from its backdrop color, converted through the group's
			// color space or through gray when the group has none.
			if (graphicSoftMask.Luminosity)
			{
				if (graphicSoftMask.Canvas != null)
				{
					System.Windows.Controls.Canvas smCanvas = this.currentCanvas as System.Windows.Controls.Canvas;

					PdfColorSpace csp = (graphicSoftMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

					if (csp == null)
						csp = new PdfGrayColorSpace();

					byte[] bg = new byte[3];
					csp.ConvertToRgb(graphicSoftMask.BackdropColor, 0, bg, 0);

					Color color = Color.FromArgb(255, bg[0], bg[1], bg[2]);

					smCanvas.Background = new SolidColorBrush(color);
				}
			}

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditRegistry(PdfRenderingGraphicsState currentGState)
		{
			// The same null guard as AddToolbar keeps these pops paired with that method's pushes.
			if (currentGState.SelectStub == null) return;
			base.EditRegistry(currentGState);

			System.Windows.Controls.Canvas  smCanvas = this.canvasStack.Pop();

			this.currentCanvas = this.canvasStack.Peek();
			MivaFen.Rendering.Xaml.XamlCanvasState xamlCanvasState = this.currentCanvas.Tag as MivaFen.Rendering.Xaml.XamlCanvasState;
			this.pageMatrix = xamlCanvasState.QVRenderingMatrix;
			this.patternBaseMatrix = this.patternBaseMatrices.Pop();

			if (currentGState.SelectStub.Canvas != null)
			{
				System.Windows.Controls.Canvas	canvas = currentGState.SelectStub.Canvas as System.Windows.Controls.Canvas;

				int width = (int)(canvas.Width + 0.5);
				int height = (int)(canvas.Height + 0.5);

				System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Default);
				// The mask canvas is not part of a live visual tree, so layout is forced before
				// rendering; without it the render could be empty.
				canvas.Measure(new System.Windows.Size(width, height));
				canvas.Arrange(new System.Windows.Rect(0, 0, width, height));
				canvas.UpdateLayout();
				rtb.Render(canvas);

				System.Windows.Media.Imaging.WriteableBitmap bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
				bitmap.Lock();
				// Copies the rendered pixels through the locked back buffer; the dirty rect marks
				// the whole image as changed.
				rtb.CopyPixels(new Int32Rect(0, 0, width, height), bitmap.BackBuffer, bitmap.BackBufferStride * bitmap.PixelHeight, bitmap.BackBufferStride);
				bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
				bitmap.Unlock();

				if (currentGState.SelectStub.Luminosity)
				{
					byte[] buf = new byte[width * height * 4];
					bitmap.CopyPixels(buf, width * 4, 0);

					// We copy R, G & B components into alpha-channel.
					for (int index = 0; index < buf.Length; index += 4)
						buf[index + 3] = (byte)((buf[index] + buf[index + 1] + buf[index + 2]) / 3);

					bitmap.WritePixels(new Int32Rect(0, 0, width, height), buf, width * 4, 0);
				}

				if (currentGState.SelectStub.TransferFunction != null)
				{
					// The transfer function takes alpha as 0 to 1 and is called at most once for
					// each of the 256 alpha values, with later pixels read from the dictionary.
					Dictionary<byte, byte> memoAlpha = new Dictionary<byte, byte>();

					MivaFen.PdfFunctions.PdfFunction transferFunction = currentGState.SelectStub.TransferFunction;
					double[] arg = new double[1];
					double[] result;

					byte[] buf = new byte[width * height * 4];
					bitmap.CopyPixels(buf, width * 4, 0);

					for (int index = 0; index < buf.Length; index += 4)
					{
						if (memoAlpha.ContainsKey(buf[index + 3]))
							buf[index + 3] = memoAlpha[buf[index + 3]];
						else
						{
							byte sourceAlpha = buf[index + 3];
							arg[0] = sourceAlpha / 255.0;
							result = transferFunction.Calculate(arg);

							buf[index + 3] = (byte)(result[0] * 255 + 0.5);
							memoAlpha[sourceAlpha] = buf[index + 3];
						}
					}

					bitmap.WritePixels(new Int32Rect(0, 0, width, height), buf, width * 4, 0);
				}

				// Replaces the mask's Canvas with the bitmap; TestCommand and FreeMemory read it
				// back as a WriteableBitmap.
				currentGState.SelectStub.Canvas = bitmap;
			}

			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchTemplate(PdfRenderingGraphicsState currentGState)
		{
			base.SearchTemplate(currentGState);
			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeSelection(double[] xyPoint, double[] pageRatio, PdfRenderingGraphicsState currentGState, PdfTransparencyGroup group)
		{
			base.DisposeSelection(xyPoint, pageRatio, currentGState, group);
			base.logSet = base.optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableClient(PdfRenderingGraphicsState currentGState, PdfTransparencyGroup group)
		{
			base.EnableClient(currentGState, group);
			base.logSet = base.optionsLength;
		}

		/// <summary>
		/// Renders any element to a BMP file at the given scale. The output size is the element
		/// size times the scale, rounded, e.g. 612 wide at 2.0 gives 1224 pixels.
		/// </summary>
		internal static void ReduceDevice(System.Windows.FrameworkElement element, double scaleX, double scaleY, string path)
		{
			int pixelWidth = (int)(scaleX * element.Width + 0.5);
			int pixelHeight = (int)(scaleY * element.Height + 0.5);

			System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, System.Windows.Media.PixelFormats.Default);

			element.Measure(new System.Windows.Size(pixelWidth, pixelHeight));
			element.Arrange(new System.Windows.Rect(0, 0, pixelWidth, pixelHeight));
    		// The scale transform is set after Arrange, and UpdateLayout runs layout again with
    		// it, so the rendered content fills the larger bitmap.
    		element.LayoutTransform = new System.Windows.Media.ScaleTransform(scaleX, scaleY);
			element.UpdateLayout();
			rtb.Render(element);

			System.Windows.Media.Imaging.BmpBitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
			System.Windows.Media.Imaging.BitmapFrame frame = System.Windows.Media.Imaging.BitmapFrame.Create(rtb);
			encoder.Frames.Add(frame);
			// File.Create replaces any existing file at the path.
			System.IO.FileStream file = System.IO.File.Create(path);
			encoder.Save(file);
			file.Flush();
			file.Close();
		}
	}
}
