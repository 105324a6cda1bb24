/*
 * Draws PDF page content as a tree of WPF elements rooted in one Canvas sized to the rotated page
 * box. The base converter calls the overrides here. Each one that draws calls its base method,
 * reads the prepared item from managerSet, builds a WPF Path, Image or Rectangle and adds it to
 * currentCanvas. Clips, pattern cells and soft masks push a child Canvas onto canvasStack. Clip
 * canvases are counted in the int[] on top of clipCountStack, which AllocateBitmap opens and
 * TestVector closes by popping that many canvases. Pattern cells and soft masks save pageMatrix in
 * the parent Canvas's Tag, and UncheckTeltanex or ExitReference restores it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SeldaZo
{
	/// <summary>
	/// Passes null to its base constructor and depends on base state (managerSet, childWrapper)
	/// that each drawing override reads after calling its base method.
	/// </summary>
	internal class SolutionTree : TeltanexConverter
	{
		/// <summary>
		/// For 90 and 270 degree rotations the constructor stores the page box height here and the
		/// width in canvasHeight.
		/// </summary>
		private double canvasWidth; // The actual width of the Canvas.
		private double canvasHeight; // The actual height of the Canvas.

		/// <summary>
		/// Only the first three bytes (red, green, blue) are read back after each ConvertToRgb call
		/// in this class.
		/// </summary>
		private byte[] rgbBuffer; // A buffer used for convertion of RGB pixels.

		/// <summary>
		/// Canvas-space bounds of the latest clip; TestVector resets it to the whole canvas, and
		/// RemoveRegistry and CloneNetwork use it to limit the area they fill.
		/// </summary>
		private Rect clipBounds;

		private PdfRendererSettings rendererSettings; // The current rendering settings.
		private Stack<Canvas> canvasStack; // Keeps track of which canvas to use next.
		/// <summary>
		/// Each entry is a one-element array, so Peek()[0]++ changes the counter in place without
		/// popping and pushing.
		/// </summary>
		private Stack<int[]> clipCountStack; // Keeps track of how many children Canvases have been added to the top-of-stack Canvas; this helps when clipping, to ensure clipping applies to future children.

		private Canvas currentCanvas; // The current Canvas.
		/// <summary>
		/// Set only by text clips, so that later text clips at the same level can be united into
		/// the same Canvas.
		/// </summary>
		private Canvas lastClipCanvas; // The most recently added Canvas to which a clip has been added.
		/// <summary>
		/// Pattern cells and soft masks replace this for the duration of their content; the
		/// previous value is restored from the parent Canvas's Tag.
		/// </summary>
		private PdfMatrix pageMatrix; // Used for converting PDF coordinates into WPF coordinates.

		/// <summary>
		/// Used by CloneNetwork to place pattern tiles; unlike pageMatrix it is not replaced while
		/// a pattern cell is drawn, only while a soft mask is drawn.
		/// </summary>
		private PdfMatrix formMatrix;
		// Saves formMatrix while a soft mask is built.
		private Stack<PdfMatrix> formMatrixStack = new Stack<PdfMatrix>();

		/// <summary>
		/// Sets up the root Canvas as the bottom of canvasStack and the starting target for all
		/// drawing, sized and clipped to the page box after rotation.
		/// </summary>
		internal SolutionTree(PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
			: base(null)
		{
			rendererSettings = settings;
			canvasStack = new Stack<Canvas>();

			Canvas rootCanvas = new Canvas();
			canvasStack.Push(rootCanvas);

			// Any rotation outside 0 and ±180 swaps the sides; for example a 612 x 792 box at
			// rotation 90 gives a canvas 792 wide and 612 high.
			if (rotation == 0 || rotation == 180 || rotation == -180)
			{
				canvasWidth = pageBox.Width;
				canvasHeight = pageBox.Height;
			}
			else
			{
				canvasWidth = pageBox.Height;
				canvasHeight = pageBox.Width;
			}

			rootCanvas.Width = canvasWidth;
			rootCanvas.Height = canvasHeight;
			// Clips the root so content outside the page box is not shown.
			rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, canvasWidth, canvasHeight));

			pageMatrix = ClearAssembly(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);

			// formMatrix starts from the same page transform and diverges only when a soft mask
			// shifts it.
			formMatrix = new PdfMatrix(pageMatrix);

			currentCanvas = rootCanvas;
			rgbBuffer = new byte[16384];
			clipCountStack = new Stack<int[]>();
			// A counter for the root level, so clips made before any AllocateBitmap call still
			// have a counter to increment.
			clipCountStack.Push(new int[1]);
			clipBounds = new Rect(0, 0, canvasWidth, canvasHeight);
		}

		/// <summary>
		/// Returns the top of canvasStack, which is the root canvas once every pushed clip, cell
		/// and mask canvas has been popped again.
		/// </summary>
		internal Canvas ReplaceAssistant()
		{
			return canvasStack.Peek();
		}

		/// <summary>
		/// Builds the transform from PDF space (y up) to canvas space (y down) for the four
		/// quarter-turn rotations, at one canvas unit per PDF unit since both scales stay 1. Any
		/// other rotation value, such as 45, falls through the switch and returns the untouched new
		/// matrix.
		/// </summary>
		internal PdfMatrix ClearAssembly(double llx, double lly, double urx, double ury, int rotation)
		{
			PdfMatrix matrix = new PdfMatrix();
			double scaleX = 1;
			double scaleY = 1;
			switch (rotation)
			{
				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(scaleX, -scaleY);
					break;
				case 90:
				case -270:
					matrix.Rotate(90);
					matrix.Scale(scaleX, -scaleY);
					matrix.Translate(-llx, -lly);
					break;
				case 180:
				case -180:
					matrix.Scale(-scaleX, scaleY);
					matrix.Translate(-urx, -lly);
					break;
				case -90:
				case 270:
					matrix.Rotate(-90);
					matrix.Scale(scaleX, -scaleY);
					matrix.Translate(-urx, -ury);
					break;
			}
			return matrix;
		}

		/// <summary>
		/// Opens a new clip-count level; the TestVector call that closes it pops every clip canvas
		/// pushed while this level was on top.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateBitmap(PdfRenderingGraphicsState state)
		{
			base.AllocateBitmap(state);

			clipCountStack.Push(new int[1]);
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestVector(PdfRenderingGraphicsState state)
		{
			base.TestVector(state);

			// If two clip canvases were pushed since the level was opened, the counter is 2 and
			// two canvases are popped, so currentCanvas goes back to the canvas that was current
			// before those clips. With no counter left on the stack the canvas stack is left
			// alone.
			if (clipCountStack.Count > 0)
			{
				int[] clipCount = clipCountStack.Pop();
				while (clipCount[0] > 0)
				{
					canvasStack.Pop();
					clipCount[0]--;
				}
			}
			currentCanvas = canvasStack.Peek();

			// Bounds go back to the whole canvas rather than to the enclosing level's clip, and
			// clearing lastClipCanvas makes the next text clip start a new Canvas.
			clipBounds = new Rect(0, 0, canvasWidth, canvasHeight);
			lastClipCanvas = null;
			// Like the other overrides here, this resets managerSet to childWrapper once it is
			// done with it.
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveTemplate(PdfRenderingGraphicsState state)
		{
			base.ResolveTemplate(state);
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool strokeFlag)
		{
			// With graphics rendering turned off the stroke is skipped entirely, including the
			// base call.
			if (!rendererSettings.RenderGraphics)
				return;

			base.EditStore(path, state, strokeFlag);

			managerSet.ColorSpace.ConvertToRgb(managerSet.Color, 0, rgbBuffer, 0);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(managerSet.CTM);

			double lineWidth = state.LineWidth;
			// If the line width times this scale is below 0.3, the width becomes 1 / scale; for
			// example, a scale of 2 and a width of 0.1 give 0.2, so the width becomes 0.5, which
			// the transform turns into 1 unit.
			double scale = DriveSite.InsertAssistant(matrix);
			double minWidth = 0.3;

			if (lineWidth * scale < minWidth) // Hairline line width must be at least 1px for XAML visuals.
			{
				lineWidth = 1 / scale;
			}

			// The path is built with an identity matrix and the real transform goes on
			// RenderTransform, which WPF also applies to the stroke thickness; this is why
			// lineWidth stays in user units above.
			System.Windows.Shapes.Path shape = ProcessToken.ConnectStub(managerSet.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);

			// Alpha is rounded to a byte: a StrokeAlpha of 0.5 gives (byte)(127.5 + 0.5) = 128.
			shape.Stroke = new SolidColorBrush(Color.FromArgb((byte)((state.StrokeAlpha * 255) + 0.5), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
			shape.StrokeThickness = lineWidth;
			shape.StrokeMiterLimit = state.MiterLimit;
			// previousName and nextLog are lookup arrays indexed by the integer value of the join
			// and cap enums.
			shape.StrokeLineJoin = ProcessToken.previousName[(int)state.LineJoin];
			shape.StrokeStartLineCap = ProcessToken.nextLog[(int)state.LineCap];
			shape.StrokeEndLineCap = ProcessToken.nextLog[(int)state.LineCap];
			if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				shape.StrokeDashArray = new DoubleCollection(state.DashPattern);
				shape.StrokeDashOffset = state.DashPhase;
				shape.StrokeDashCap = ProcessToken.nextLog[(int)state.LineCap]; // No difference here: StrokeDashCap and DashCap use the same enum.
			}
			shape.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			// Add the output to the current Canvas.
			if (state.InsertComponent != null && state.InsertComponent.Canvas != null)
			{
				// With a soft mask present, the shape goes into a full-canvas wrapper whose
				// OpacityMask is the bitmap that ExitReference produced for the mask.
				Canvas maskCanvas = new Canvas();
				maskCanvas.Width = canvasWidth;
				maskCanvas.Height = canvasHeight;
				maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, canvasWidth, canvasHeight));

				ImageBrush maskBrush = new ImageBrush();
				maskBrush.ImageSource = state.InsertComponent.Canvas as WriteableBitmap;
				// Viewport is placed at the mask's stored pixel bounds in absolute units, so
				// Bounds {10, 20, 110, 70} gives a 100 x 50 mask image at (10, 20) on the wrapper.
				maskBrush.Viewport = new Rect(state.InsertComponent.Bounds[0], state.InsertComponent.Bounds[1], state.InsertComponent.Bounds[2] - state.InsertComponent.Bounds[0], state.InsertComponent.Bounds[3] - state.InsertComponent.Bounds[1]);
				maskBrush.ViewportUnits = BrushMappingMode.Absolute;
				maskCanvas.OpacityMask = maskBrush;

				maskCanvas.Children.Add(shape);
				currentCanvas.Children.Add(maskCanvas);

				// The wrapper is pinned at the parent's origin so the canvas-space coordinates of
				// the shape and the mask line up.
				Canvas.SetLeft(maskCanvas, 0);
				Canvas.SetTop(maskCanvas, 0);
			}
			else
			{
				currentCanvas.Children.Add(shape);
			}
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Text fills are controlled by RenderText and all other fills by RenderGraphics; a
			// skipped fill never reaches the base call.
			if (!rendererSettings.RenderGraphics && !isText)
				return;
			if (!rendererSettings.RenderText && isText)
				return;

			base.CloneStore(path, state, fillMode, isText);

			managerSet.ColorSpace.ConvertToRgb(managerSet.Color, 0, rgbBuffer, 0);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(managerSet.CTM);
			// Unlike a stroke, the fill has no thickness to scale, so the full matrix goes
			// straight into the geometry. The fill rule is picked by bit 1 of Flags: a Flags value
			// of 2 or 3 selects versionList[1], and 0 or 1 selects versionList[0].
			System.Windows.Shapes.Path shape = ProcessToken.ConnectStub(managerSet.DisplayItem as GraphicPath, matrix, false, true, ProcessToken.versionList[((int)managerSet.Flags >> 1) & 1]);

			// The same alpha rounding as strokes, using FillAlpha.
			shape.Fill = new SolidColorBrush(Color.FromArgb((byte)((state.FillAlpha * 255) + 0.5), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));

			// Add the output to the current Canvas.
			if (state.InsertComponent != null && state.InsertComponent.Canvas != null)
			{
				// Same soft-mask wrapping as for strokes: a full-canvas wrapper with the mask
				// bitmap as its OpacityMask.
				Canvas maskCanvas = new Canvas();
				maskCanvas.Width = canvasWidth;
				maskCanvas.Height = canvasHeight;
				maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, canvasWidth, canvasHeight));

				ImageBrush maskBrush = new ImageBrush();
				maskBrush.ImageSource = state.InsertComponent.Canvas as WriteableBitmap;
				maskBrush.Viewport = new Rect(state.InsertComponent.Bounds[0], state.InsertComponent.Bounds[1], state.InsertComponent.Bounds[2] - state.InsertComponent.Bounds[0], state.InsertComponent.Bounds[3] - state.InsertComponent.Bounds[1]);
				maskBrush.ViewportUnits = BrushMappingMode.Absolute;
				maskCanvas.OpacityMask = maskBrush;

				maskCanvas.Children.Add(shape);

				currentCanvas.Children.Add(maskCanvas);

				Canvas.SetLeft(maskCanvas, 0);
				Canvas.SetTop(maskCanvas, 0);
			}
			else
			{
				currentCanvas.Children.Add(shape);
			}
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextClip)
		{
			// Turns the current path into a clip. Later drawing goes into a new child Canvas, or
			// for text clips it widens the last text clip.
			base.ChangeActivity(path, state, fillMode, isTextClip);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(managerSet.CTM);
			System.Windows.Shapes.Path shape = ProcessToken.ConnectStub(managerSet.DisplayItem as GraphicPath, matrix, false, true, ProcessToken.versionList[((int)managerSet.Flags >> 1) & 1]);

			// The geometry already contains the full transform, so its bounds are in canvas units.
			clipBounds = shape.Data.Bounds;

			if (isTextClip && lastClipCanvas != null)
			{
				// Successive text clips, such as one per glyph, are united into the Canvas of the
				// first one until TestVector clears lastClipCanvas. This avoids nesting one Canvas
				// per glyph, which would intersect the clips instead.
				CombinedGeometry combined = new CombinedGeometry(GeometryCombineMode.Union, lastClipCanvas.Clip, shape.Data);
				lastClipCanvas.Clip = combined;
				clipBounds = combined.Bounds;
			}
			else
			{
				// Counted on the current level so the matching TestVector pops this canvas.
				clipCountStack.Peek()[0]++;

				Canvas clipCanvas = new Canvas();
				canvasStack.Push(clipCanvas);

				clipCanvas.Width = canvasWidth;
				clipCanvas.Height = canvasHeight;
				// Because this canvas is a child of the current one, its clip is applied inside
				// the clips of its ancestors, so nested clips intersect.
				clipCanvas.Clip = shape.Data;

				currentCanvas.Children.Add(clipCanvas);

				Canvas.SetLeft(clipCanvas, 0);
				Canvas.SetTop(clipCanvas, 0);

				// From here on, drawing goes into the clipped canvas.
				currentCanvas = clipCanvas;
				if (isTextClip)
				{
					lastClipCanvas = clipCanvas;
				}
			}
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildProject(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.BuildProject(path, state);

			clipCountStack.Peek()[0]++;

			Canvas clipCanvas = new Canvas();
			canvasStack.Push(clipCanvas);

			clipCanvas.Width = canvasWidth;
			clipCanvas.Height = canvasHeight;

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(managerSet.CTM);

			// M11 is about 0 for a 90 or 270 degree page, so M12 gives the scale instead; for
			// example, M11 = 0 and M12 = 1 give a scale of 1.
			double scale = matrix.M11;
			if (scale < 0.0001) // Rotated 90 or 270 degrees; just use the width instead.
			{
				scale = matrix.M12;
			}

			// The geometry below already contains the transform, so the pen thickness is in canvas
			// units and is never allowed below 1; for example, a line width of 0.5 at a scale of 1
			// becomes 1.
			double thickness = Math.Abs(state.LineWidth * scale);
			if (thickness < 1)
			{
				thickness = 1;
			}

			System.Windows.Shapes.Path shape = ProcessToken.ConnectStub(managerSet.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);
			Pen pen = new Pen();
			pen.Thickness = thickness;
			pen.MiterLimit = state.MiterLimit;
			pen.LineJoin = ProcessToken.previousName[(int)state.LineJoin];
			pen.StartLineCap = ProcessToken.nextLog[(int)state.LineCap];
			pen.EndLineCap = ProcessToken.nextLog[(int)state.LineCap];

			if (state.DashPattern != null && state.DashPattern.Length != 0)
			{
				pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
				pen.DashCap = ProcessToken.nextLog[(int)state.LineCap]; // No difference here: StrokeDashCap and DashCap use the same enum.
			}
			// The widened geometry is the outline of the stroke's area, which then acts as an
			// ordinary clip region.
			PathGeometry outlinePath = shape.Data.GetWidenedPathGeometry(pen);

			clipCanvas.Clip = outlinePath;
			clipBounds = outlinePath.Bounds;

			currentCanvas.Children.Add(clipCanvas);

			Canvas.SetLeft(clipCanvas, 0);
			Canvas.SetTop(clipCanvas, 0);

			currentCanvas = clipCanvas;
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveRegistry(GraphicShading shading, PdfRenderingGraphicsState state, bool firstOption, bool secondOption)
		{
			if (!rendererSettings.RenderGraphics)
				return;

			base.RemoveRegistry(shading, state, firstOption, secondOption);

			// Without a color space there is nothing to convert, so nothing is drawn.
			if (shading.ColorSpace == null)
				return;

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(shading.CTM);
			// The starting area is the current clip bounds, already in canvas units.
			BoundingBox bbox = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);
			byte[] colorBytes = null;

			if (shading.UseBackground)
			{ // Fill pixels outside the shading extension with the background color.
				colorBytes = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, colorBytes, 0);
			}

			// The shading box is used only if x0 < x2 and y0 < y3. Its transformed rectangle is
			// intersected with the clip area, and an empty intersection draws nothing.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				// Shading BBox exists.
				double[] corners = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox shadingBox = new BoundingBox(corners[0], corners[1], corners[2], corners[3]);
				bbox = BoundingBox.Intersect(bbox, shadingBox);
				if (bbox.Width == 0 || bbox.Height == 0)
					return;
			}

			// Offset the matrix, so it transforms PDF coordinates to the box in one corner.
			PdfMatrix offsetMatrix = PdfMatrix.TranslatedMatrix(-bbox.X1, -bbox.Y1);
			double[] offsetCorners;
			offsetCorners = offsetMatrix.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
			BoundingBox surfaceBox = new BoundingBox(offsetCorners[0], offsetCorners[1], offsetCorners[2], offsetCorners[3]);

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBox.Width, surfaceBox.Height);

			// Combines the shift with the page transform and the shading's CTM, so the shading
			// routines draw straight into surface pixels.
			offsetMatrix.Multiply(matrix);

			if (colorBytes != null)
			{ // Fill the entire surface with the background color.
				// Packs the background as opaque ARGB; RGB (255, 0, 0) gives 0xFFFF0000. The
				// unchecked cast is needed because 0xFF000000 is above int.MaxValue.
				int background = unchecked((int)0xFF000000 + (colorBytes[0] << 16) + (colorBytes[1] << 8) + colorBytes[2]);
				for (int index = 0; index < surface.Bitmap.Length; index++)
				{
					surface.Bitmap[index] = background;
				}
			}

			// Types 1 to 5 go to their PageContext routines with the alpha rounded to 0 to 255.
			// Types 6 and 7, like any unknown type, leave only the optional background fill.
			int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);
			switch (shadingType)
			{ // Shading type.
				case 1:
					PageContext.EnableControl(shading, surface, offsetMatrix, (int)((managerSet.Alpha * 255) + 0.5), 0);
					break;
				case 2:
					PageContext.ConnectStub(shading, surface, offsetMatrix, (int)((managerSet.Alpha * 255) + 0.5), 0);
					break;
				case 3:
					PageContext.ViewIcon(shading, surface, offsetMatrix, (int)((managerSet.Alpha * 255) + 0.5), 0);
					break;
				case 4:
					PageContext.TestCondition(shading, surface, offsetMatrix, (int)((managerSet.Alpha * 255) + 0.5), 0);
					break;
				case 5:
					PageContext.FindStub(shading, surface, offsetMatrix, (int)((managerSet.Alpha * 255) + 0.5), 0);
					break;
				case 6:
					break;
				case 7:
					break;
			}

			WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, surfaceBox.Width, surfaceBox.Height);

			// Packed ARGB ints laid out in little-endian memory read as B, G, R, A bytes, which
			// matches Bgra32 with a stride of four bytes per pixel.
			bitmap = new WriteableBitmap(surfaceBox.Width, surfaceBox.Height, 96, 96, PixelFormats.Bgra32, null);
			bitmap.WritePixels(rect, surface.Bitmap, surfaceBox.Width * 4, 0);

			Image image = new Image();
			image.Source = bitmap;
			currentCanvas.Children.Add(image);
			// The bitmap has no transform; it is positioned at the area's corner in canvas units.
			Canvas.SetLeft(image, bbox.X1);
			Canvas.SetTop(image, bbox.Y1);
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishAssembly(GraphicImage graphicImage, PdfRenderingGraphicsState state)
		{
			if (!rendererSettings.RenderImages)
				return;

			base.PublishAssembly(graphicImage, state);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(managerSet.CTM);

			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height);

			// A strip of exactly four bytes per pixel is taken as ready-made BGRA data.
			if (stream.Strips[0].Length == surface.Width * surface.Height * 4)
			{ // Masks and ColorKeyMasks.
				bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, PixelFormats.Bgra32, null);
				bitmap.WritePixels(rect, stream.Strips[0], graphicImage.Image.Width * 4, 0);
			}
			else if (surface.VisualImage.Palette == null)
			{ // 8 bits per component.
				// Without a palette, the strip is read as three bytes per pixel.
				bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, PixelFormats.Rgb24, null);
				bitmap.WritePixels(rect, stream.Strips[0], graphicImage.Image.Width * 3, 0);
			}
			else
			{
				int stride = 0; // Bytes in each row.
				int paletteSize = 0;
				PixelFormat format = PixelFormats.Default;
				// Stride is the row size rounded up to whole bytes; a 10-pixel row takes 5 bytes
				// at 4 bits and 2 bytes at 1 bit.
				switch (surface.VisualImage.BitsPerComponent)
				{
					case 8:
						stride = graphicImage.Image.Width;
						paletteSize = 256;
						format = PixelFormats.Indexed8;
						break;
					case 4:
						stride = (graphicImage.Image.Width + 1) / 2;
						paletteSize = 16;
						format = PixelFormats.Indexed4;
						break;
					case 2:
						stride = (graphicImage.Image.Width + 3) / 4;
						paletteSize = 4;
						format = PixelFormats.Indexed2;
						break;
					case 1:
						stride = (graphicImage.Image.Width + 7) / 8;
						paletteSize = 2;
						format = PixelFormats.Indexed1;
						break;
				}
				// Any other bit depth leaves the stride at 0, so no bitmap is made and the Image
				// gets a null source.
				if (stride != 0) // Indexed with at least 1 bit per component.
				{
					List<Color> colors = new List<Color>();
					for (int index = 0; index < paletteSize; index++)
					{
						// As read here, each palette entry holds 4 bytes: red, green and blue at
						// offsets 0 to 2 and alpha at offset 3. Exactly paletteSize entries are
						// read for the chosen depth.
						colors.Add(Color.FromArgb(surface.VisualImage.Palette[4 * index + 3], surface.VisualImage.Palette[4 * index], surface.VisualImage.Palette[4 * index + 1], surface.VisualImage.Palette[4 * index + 2]));
					}
					BitmapPalette palette = new BitmapPalette(colors);
					bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, format, palette);
					bitmap.WritePixels(rect, stream.Strips[0], stride, 0);
				}
			}

			Image image = new Image();
			image.Source = bitmap;
			image.Opacity = state.FillAlpha;

			// Maps the pixel grid onto the unit square with y flipped: for a 200 x 100 image,
			// pixel (0, 0) goes to (0, 1) and pixel (200, 100) goes to (1, 0). The CTM then takes
			// the unit square onto the page.
			PdfMatrix imageMatrix = new PdfMatrix(1d / graphicImage.Image.Width, 0, 0, -1d / graphicImage.Image.Height, 0, 1);
			matrix.Multiply(imageMatrix);

			image.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			currentCanvas.Children.Add(image);
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachNode(GraphicImage graphicImage, PdfRenderingGraphicsState state)
		{
			if (!rendererSettings.RenderImages)
				return;

			base.AttachNode(graphicImage, state);

			PdfMatrix matrix = new PdfMatrix(pageMatrix);
			matrix.Multiply(managerSet.CTM);
			managerSet.ColorSpace.ConvertToRgb(managerSet.Color, 0, rgbBuffer, 0);

			ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
			PdfImageStream stream = surface.VisualImage.ImageStream as PdfImageStream;
			WriteableBitmap bitmap = null;
			Int32Rect rect = new Int32Rect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height);

			// Palette index 0 is fully transparent and index 1 is the opaque fill color from
			// rgbBuffer.
			BitmapPalette palette = new BitmapPalette(new List<Color>() { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]) });

			bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, PixelFormats.Indexed1, palette);
			// The stride rounds each row up to whole bytes: a 10-pixel row takes 2 bytes.
			bitmap.WritePixels(rect, stream.Strips[0], (graphicImage.Image.Width + 7) / 8, 0);

			Image image = new Image();
			image.Source = bitmap;
			image.Opacity = state.FillAlpha;

			PdfMatrix imageMatrix = new PdfMatrix(1d / graphicImage.Image.Width, 0, 0, -1d / graphicImage.Image.Height, 0, 1);
			matrix.Multiply(imageMatrix);

			image.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

			currentCanvas.Children.Add(image);
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenMenuItem(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.OpenMenuItem(pattern, state);
			// The current page matrix is saved in the parent Canvas's Tag. UncheckTeltanex restores
			// it when the pattern cell is finished.
			XamlCanvasState canvasState = new XamlCanvasState();
			canvasState.QVRenderingMatrix = pageMatrix;
			currentCanvas.Tag = canvasState;

			// The transformed box is moved to the origin while its size is kept; for example, (50,
			// 100, 80, 130) becomes (0, 0, 30, 30).
			PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
			patternMatrix.Multiply(pageMatrix);
			double[] box = pattern.Bbox;
			double[] cellBox = patternMatrix.TransformRectangle(box[0], box[1], box[2], box[3]);

			cellBox[2] = cellBox[2] - cellBox[0];
			cellBox[0] = 0;
			cellBox[3] = cellBox[3] - cellBox[1];
			cellBox[1] = 0;

			// Scale.
			box = pattern.Bbox;
			// The same box is transformed again in two steps so ComputeScaleMatrix can map it onto
			// the origin-based cell.
			box = pattern.Matrix.TransformRectangle(box[0], box[1], box[2], box[3]);
			box = pageMatrix.TransformRectangle(box[0], box[1], box[2], box[3]);

			PdfMatrix scaleMatrix = ComputeScaleMatrix(box, cellBox);
			scaleMatrix.Multiply(pageMatrix);

			// The cell size is rounded to whole units: 30.4 becomes 30 and 30.5 becomes 31.
			int width = (int)(cellBox[2] - cellBox[0] + 0.5);
			int height = (int)(cellBox[3] - cellBox[1] + 0.5);

			// The cell Canvas is pushed but not added as a child of any canvas, and it is not
			// counted in clipCountStack; UncheckTeltanex pops it and CloneNetwork uses it as a
			// brush source.
			Canvas cellCanvas = new Canvas();
			canvasStack.Push(cellCanvas);
			cellCanvas.Width = width;
			cellCanvas.Height = height;
			cellCanvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));

			currentCanvas = cellCanvas;
			pageMatrix = scaleMatrix;
			managerSet = childWrapper;
		}

		/// <summary>
		/// Returns an axis-aligned scale and translation mapping source corner (x1, y1) to target
		/// (x1, y1) and source x2/y2 to target x2/y2. An axis narrower than 0.001 keeps a scale of
		/// 1. For example, source (50, 100, 80, 130) and target (0, 0, 30, 30) give M11 = M22 = 1,
		/// TX = -50 and TY = -100.
		/// </summary>
		private PdfMatrix ComputeScaleMatrix(double[] source, double[] target)
		{
			int x1 = 0;
			int y1 = 1;
			int x2 = 2;
			int y2 = 3;

			PdfMatrix result = new PdfMatrix();
			double delta = source[x1] - source[x2];
			result.M11 = System.Math.Abs(delta) < 0.001f ? 1 : (target[x1] - target[x2]) / delta;
			delta = source[y1] - source[y2];
			result.M22 = System.Math.Abs(delta) < 0.001f ? 1 : (target[y1] - target[y2]) / delta;
			result.TX = target[x1] - source[x1] * result.M11;
			result.TY = target[y1] - source[y1] * result.M22;
			result.M12 = 0;
			result.M21 = 0;
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckTeltanex(GraphicPattern pattern)
		{
			base.UncheckTeltanex(pattern);

			pattern.Canvas = canvasStack.Pop();
			currentCanvas = canvasStack.Peek();
			XamlCanvasState canvasState = (XamlCanvasState)currentCanvas.Tag;
			pageMatrix = canvasState.QVRenderingMatrix;
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloneNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			if (!rendererSettings.RenderGraphics)
				return;

			base.CloneNetwork(path, state, matrix, isStroke);

			// How many pattern cells need to be drawn?
			GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;
			// An empty or inverted clip area draws nothing.
			BoundingBox bounds = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;

			PdfMatrix cellMatrix = new PdfMatrix(formMatrix);
			cellMatrix.Multiply(pattern.Matrix);

			bool isTransformed;

			// Integer tile stepping on the canvas is used only when the cell box starts at the
			// origin, is exactly one step in size, and the cell matrix is scaled or rotated by 90
			// degrees.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				isTransformed = cellMatrix.IsScaled() || cellMatrix.Is90Rotated();
			}
			else
			{
				isTransformed = false;
			}

			double[] cell = cellMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double cellWidth = cell[2] - cell[0];
			double cellHeight = cell[3] - cell[1];
			// Tiles are rounded up to whole units and are at least 1; a cell 30.2 wide gives tiles
			// 31 wide.
			int tileWidth = (int)Math.Ceiling(cell[2] - cell[0]);
			int tileHeight = (int)Math.Ceiling(cell[3] - cell[1]);

			if (tileWidth == 0)
				tileWidth = 1;
			if (tileHeight == 0)
				tileHeight = 1;

			// Get the area of the clipping path; this determines the area to be updated.
			PdfMatrix inverse = new PdfMatrix(cellMatrix);
			inverse.Invert();
			double[] area = inverse.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			// Finds the range of cells, in pattern space, that touch the clip area. For an area
			// from x = 0 to 100, a box from 0 to 30 and XStep 30, the first column is floor(-30 /
			// 30) = -1 and the last is ceil(100 / 30) = 4.
			int firstColumn = (int)(System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep));
			int lastColumn = (int)(System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep));
			int firstRow = (int)(System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep));
			int lastRow = (int)(System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep));

			int left, top, width, height;

			if (isTransformed)
			{
				int originX = (int)Math.Round(cellMatrix.TX);
				int originY = (int)Math.Round(cellMatrix.TY);

				// Integer division truncates toward zero, so offsets left of or above the origin
				// are stepped back by one; for example, X1 = -5 with tiles 31 wide gives 0,
				// corrected to -1.
				firstColumn = (bounds.X1 - originX) / tileWidth;
				if (bounds.X1 < originX)
					firstColumn--;
				lastColumn = (bounds.X2 - originX) / tileWidth;
				if (bounds.X2 <= originX)
					lastColumn--;
				firstRow = (bounds.Y1 - originY) / tileHeight;
				if (bounds.Y1 < originY)
					firstRow--;
				lastRow = (bounds.Y2 - originY) / tileHeight;
				if (bounds.Y2 <= originY)
					lastRow--;
			}

			// If the first tile starts right of the clip's left edge, one more column is added on
			// the left so the tiles cover the edge; the same is done for rows at the top.
			left = (int)(cellMatrix.TX + firstColumn * cellWidth + 0.5); // Left
			if (left > bounds.X1)
				firstColumn--;
			top = (int)(cellMatrix.TY + firstRow * cellHeight + 0.5); // Top.
			if (top > bounds.Y1)
				firstRow--;

			if (isTransformed)
			{
				left = (int)(cellMatrix.TX + firstColumn * cellWidth + 0.5);
				top = (int)(cellMatrix.TY + firstRow * cellHeight + 0.5);
			}

			// The rectangle spans whole tiles; for example, columns -1 to 4 with tiles 31 wide
			// give 6 x 31 = 186.
			width = (lastColumn - firstColumn + 1) * tileWidth;
			height = (lastRow - firstRow + 1) * tileHeight;

			if (width > 0 && height > 0)
			{
				// Viewbox and Viewport both use the cell's size in absolute units, so the cell is
				// tiled at 1:1 scale across the rectangle.
				VisualBrush brush = new VisualBrush((Canvas)pattern.Canvas);
				brush.Viewbox = new Rect(0, 0, cellWidth, cellHeight);
				brush.ViewboxUnits = BrushMappingMode.Absolute;
				brush.Viewport = new Rect(0, 0, cellWidth, cellHeight);
				brush.ViewportUnits = BrushMappingMode.Absolute;
				brush.TileMode = TileMode.Tile;

				System.Windows.Shapes.Rectangle rectangle = new System.Windows.Shapes.Rectangle();
				rectangle.Width = width;
				rectangle.Height = height;
				Canvas.SetLeft(rectangle, left);
				Canvas.SetTop(rectangle, top);
				rectangle.Fill = brush;

				currentCanvas.Children.Add(rectangle);
			}
			managerSet = childWrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintDeployment(double[] values, PdfRenderingGraphicsState state)
		{
			if (state.InsertComponent != null)
			{
				base.PrintDeployment(values, state);
				XamlCanvasState canvasState = new XamlCanvasState();
				canvasState.QVRenderingMatrix = pageMatrix;
				currentCanvas.Tag = canvasState;

				// The saved formMatrix is brought back by ExitReference, so the push and pop must
				// pair one to one.
				formMatrixStack.Push(formMatrix);
				// The display item holds the soft mask at index 0 and its box in mask space at
				// index 1.
				object[] item = managerSet.DisplayItem as object[];
				GraphicSoftMask softMask = item[0] as GraphicSoftMask;
				double[] box = item[1] as double[];

				double minX = Math.Min(box[0], box[2]);
				double maxX = Math.Max(box[0], box[2]);
				double minY = Math.Min(box[1], box[3]);
				double maxY = Math.Max(box[1], box[3]);

				PdfPoint lowerLeft = new PdfPoint(minX, minY);
				PdfPoint lowerRight = new PdfPoint(maxX, minY);
				PdfPoint upperLeft = new PdfPoint(minX, maxY);
				PdfPoint upperRight = new PdfPoint(maxX, maxY);

				// The four corners are taken through the CTM and then the page transform, and the
				// mask box is their axis-aligned bounds, so rotated masks are covered too.
				lowerLeft = managerSet.CTM.TransformPoint(lowerLeft);
				lowerRight = managerSet.CTM.TransformPoint(lowerRight);
				upperLeft = managerSet.CTM.TransformPoint(upperLeft);
				upperRight = managerSet.CTM.TransformPoint(upperRight);
				lowerLeft = pageMatrix.TransformPoint(lowerLeft);
				lowerRight = pageMatrix.TransformPoint(lowerRight);
				upperLeft = pageMatrix.TransformPoint(upperLeft);
				upperRight = pageMatrix.TransformPoint(upperRight);

				double left = Math.Min(Math.Min(lowerLeft.X, lowerRight.X), Math.Min(upperLeft.X, upperRight.X));
				double top = Math.Min(Math.Min(lowerLeft.Y, lowerRight.Y), Math.Min(upperLeft.Y, upperRight.Y));
				double right = Math.Max(Math.Max(lowerLeft.X, lowerRight.X), Math.Max(upperLeft.X, upperRight.X));
				double bottom = Math.Max(Math.Max(lowerLeft.Y, lowerRight.Y), Math.Max(upperLeft.Y, upperRight.Y));

				BoundingBox maskBox = new BoundingBox(left, top, right, bottom);

				// This canvas is always pushed, even when the box is empty, so ExitReference's pop
				// stays balanced; with an empty box the mask simply gets no Canvas.
				Canvas maskCanvas = new Canvas();
				canvasStack.Push(maskCanvas);

				maskCanvas.Width = (int)maskBox.Width;
				maskCanvas.Height = (int)maskBox.Height;
				maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, maskBox.Width, maskBox.Height));

				currentCanvas = maskCanvas;

				if (maskBox.Width > 0 && maskBox.Height > 0)
				{
					softMask.Canvas = maskCanvas;
					softMask.Bounds = new int[] { maskBox.X1, maskBox.Y1, maskBox.X2, maskBox.Y2 };

					// Translate the CTM to consider the new startup position.
					pageMatrix = new PdfMatrix(pageMatrix);
					pageMatrix.TX -= maskBox.X1;
					pageMatrix.TY -= maskBox.Y1;

					formMatrix = new PdfMatrix(pageMatrix);
				}

				// For a luminosity mask, the mask canvas background is the backdrop color, opaque.
				// The group's color space is used for it, or gray when the group has none.
				if (softMask.Luminosity)
				{
					if (softMask.Canvas != null)
					{
						PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
						if (colorSpace == null)
							colorSpace = new PdfGrayColorSpace();
						byte[] backdrop = new byte[3];
						colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);

						currentCanvas.Background = new SolidColorBrush(Color.FromArgb((byte)255, backdrop[0], backdrop[1], backdrop[2]));
					}
				}

				managerSet = childWrapper;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitReference(PdfRenderingGraphicsState state)
		{
			if (state.InsertComponent != null)
			{
				base.ExitReference(state);
				canvasStack.Pop();

				currentCanvas = canvasStack.Peek();
				XamlCanvasState canvasState = (XamlCanvasState)currentCanvas.Tag;
				pageMatrix = canvasState.QVRenderingMatrix;
				formMatrix = formMatrixStack.Pop();

				if (state.InsertComponent.Canvas != null)
				{
					Canvas maskCanvas = state.InsertComponent.Canvas as Canvas;
					int width = (int)(maskCanvas.Width + 0.5);
					int height = (int)(maskCanvas.Height + 0.5);

					RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
					// The mask canvas is not in any visual tree, so layout is run here by hand
					// before RenderTargetBitmap can draw it.
					maskCanvas.Measure(new Size(width, height));
					maskCanvas.Arrange(new Rect(0, 0, width, height));
					maskCanvas.UpdateLayout();
					renderBitmap.Render(maskCanvas);

					// The rendered pixels are copied through the back buffer into a writable
					// Pbgra32 bitmap so later steps can read and change them.
					WriteableBitmap bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
					bitmap.Lock();
					renderBitmap.CopyPixels(new Int32Rect(0, 0, width, height), bitmap.BackBuffer, bitmap.BackBufferStride * bitmap.PixelHeight, bitmap.BackBufferStride);
					bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
					bitmap.Unlock();

					if (state.InsertComponent.Luminosity)
					{ // Convert to luminosity.
						byte[] pixels = new byte[width * height * 4];
						bitmap.CopyPixels(pixels, width * 4, 0);
						for (int index = 0; index < pixels.Length; index += 4)
						{
							// Alpha becomes the plain average of the three color bytes; for
							// example, bytes 90, 120 and 150 give 120.
							pixels[index + 3] = (byte)((pixels[index] + pixels[index + 1] + pixels[index + 2]) / 3);
						}
						bitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, width * 4, 0);
					}

					if (state.InsertComponent.TransferFunction != null)
					{ // Convert the alpha layer according to the transfer function
						// Results are cached per alpha byte, so the function runs at most 256
						// times. An input of 128 becomes 128 / 255 ≈ 0.502 before evaluation, and
						// the output is scaled back to 0 to 255 with rounding.
						Dictionary<byte, byte> cache = new Dictionary<byte, byte>();
						PdfFunctions.PdfFunction function = state.InsertComponent.TransferFunction;
						double[] input = new double[1];
						double[] output;

						byte[] alphaPixels = new byte[width * height * 4];
						bitmap.CopyPixels(alphaPixels, width * 4, 0);
						for (int index = 0; index < alphaPixels.Length; index += 4)
						{
							byte alpha = alphaPixels[index + 3];
							if (cache.ContainsKey(alpha))
							{
								alphaPixels[index + 3] = cache[alpha];
							}
							else
							{
								input[0] = alpha / 255.0;
								output = function.Calculate(input);
								alphaPixels[index + 3] = (byte)((output[0] * 255) + 0.5);
								cache[alpha] = alphaPixels[index + 3];
							}
						}
						bitmap.WritePixels(new Int32Rect(0, 0, width, height), alphaPixels, width * 4, 0);
					}

					// The Canvas is replaced by the finished bitmap, which EditStore and
					// CloneStore read as a WriteableBitmap for their opacity masks.
					state.InsertComponent.Canvas = bitmap;
				}
				managerSet = childWrapper;
			}
		}

		/// <summary>
		/// Only forwards to the base and resets managerSet; nothing is drawn.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckFile(PdfRenderingGraphicsState state)
		{
			base.CheckFile(state);
			managerSet = childWrapper;
		}

		/// <summary>
		/// Only forwards to the base and resets managerSet; it adds no WPF element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertStub(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.InsertStub(firstValues, secondValues, state, group);
			managerSet = childWrapper;
		}

		/// <summary>
		/// Only forwards to the base and resets managerSet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void IncreaseVector(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.IncreaseVector(state, group);
			managerSet = childWrapper;
		}

		/// <summary>
		/// Renders an element to a BMP file at the given scale. The bitmap size is the element's
		/// Width and Height times the scales, rounded; a 612-wide canvas at scaleX 2 gives 1224
		/// pixels.
		/// </summary>
		internal static void ConnectOutline(FrameworkElement element, double scaleX, double scaleY, string fileName)
		{
			int width = (int)(scaleX * element.Width + .5);
			int height = (int)(scaleY * element.Height + .5);

			RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

			element.Measure(new Size(width, height));
			element.Arrange(new Rect(0, 0, width, height));
			// The ScaleTransform is set after Arrange, and UpdateLayout then runs layout again
			// with it in place before rendering.
			element.LayoutTransform = new ScaleTransform(scaleX, scaleY);
			element.UpdateLayout();
			renderBitmap.Render(element);

			BitmapFrame frame = BitmapFrame.Create(renderBitmap);
			BmpBitmapEncoder encoder = new BmpBitmapEncoder();
			encoder.Frames.Add(frame);

			// File.Create creates the file, or overwrites one that already exists under that name.
			System.IO.FileStream stream = System.IO.File.Create(fileName);
			encoder.Save(stream);
			stream.Flush();
			stream.Close();
		}
	}
}
