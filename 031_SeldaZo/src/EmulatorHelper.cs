/*
 * Turns the drawing callbacks of a PDF rendering pass into a tree of WPF elements: paths, images,
 * shading bitmaps and tiled rectangles, nested inside Canvas objects sized to the page. Most
 * overrides let the base class run first, then read the prepared outputToken (its CTM, colour,
 * colour space and display item), build an element, and reset outputToken to userDataInitialized.
 * Clips, pattern tiles and soft masks push new canvases onto canvasStack and make them
 * currentCanvas. The pairs FormatDisk/CleanSymbol, ChangeComponent/AllocateServer and
 * GeneratePackage/HideTemplate must be called in matched order so the right canvas and matrices
 * come back. A static helper rasterizes a finished element into a BMP file.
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

namespace SeldaZo
{
    /// <summary>
    /// Holds the canvas tree and transform state for one page; one instance is built per page box
    /// and rotation, and the overrides rely on the state left by earlier calls.
    /// </summary>
    internal class EmulatorHelper : StreamTable
    {
        /// <summary>
        /// Canvas width and height in PDF units, with the page box sides swapped for quarter-turn
        /// rotations.
        /// </summary>
        private double pageWidth;
        private double pageHeight;
        /// <summary>
        /// Supplies the RenderGraphics, RenderText and RenderImages flags that decide which
        /// callbacks add any elements.
        /// </summary>
        private PdfRendererSettings settings;

        /// <summary>
        /// Scratch target for ConvertToRgb; only bytes 0 to 2 are read afterwards, as red, green
        /// and blue.
        /// </summary>
        private byte[] colorBuffer;
        /// <summary>
        /// Bounds of the most recent clip in canvas coordinates, or the whole page after
        /// construction and CleanSymbol; limits the shading bitmap size and the pattern tiling
        /// area.
        /// </summary>
        private Rect clipBounds;

        /// <summary>
        /// The root page canvas sits at the bottom; clip, pattern tile and soft mask canvases are
        /// pushed above it and popped by their matching calls.
        /// </summary>
        private Stack<Canvas> canvasStack;
        /// <summary>
        /// One counter per FormatDisk level records how many clip canvases that level pushed; an
        /// int[1] is used so Peek()[0]++ can change the top counter in place without popping it.
        /// </summary>
        private Stack<int[]> clipCountStack;

        private Canvas currentCanvas;
        /// <summary>
        /// The canvas made by the first text clip since the last CleanSymbol; later text clips
        /// union into its Clip instead of nesting new canvases.
        /// </summary>
        private Canvas textClipCanvas;

        /// <summary>
        /// Maps PDF user space to the coordinates of currentCanvas; it is replaced while a pattern
        /// tile or soft mask is being drawn and restored from the parent canvas's Tag afterwards.
        /// </summary>
        private PdfMatrix renderingMatrix;
        /// <summary>
        /// Page-level mapping used to place pattern tiles; it changes only inside a soft mask,
        /// where it is shifted with renderingMatrix.
        /// </summary>
        private PdfMatrix baseMatrix;
        /// <summary>
        /// Saves baseMatrix across nested soft masks: GeneratePackage pushes it and HideTemplate
        /// pops it.
        /// </summary>
        private Stack<PdfMatrix> baseMatrixStack = new Stack<PdfMatrix>();

        /// <summary>
        /// Sets up the root canvas clipped to the page, the page matrix, and one clip counter, so
        /// clip calls made before any FormatDisk still have a counter to increment.
        /// </summary>
        internal EmulatorHelper(PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
        {
            this.settings = settings;

            canvasStack = new Stack<Canvas>();
            Canvas rootCanvas = new Canvas();
            canvasStack.Push(rootCanvas);

            // Only 0 and ±180 keep the box orientation; any other value swaps sides, so a 612 by
            // 792 box at rotation 90 gives pageWidth 792 and pageHeight 612.
            switch (rotation)
            {
                //0, 180, -180
                case 0:
                case 180:
                case -180:
                    pageWidth = pageBox.Width;
                    pageHeight = pageBox.Height;
                    break;
                //90, 270, -90, -270
                default:
                    pageWidth = pageBox.Height;
                    pageHeight = pageBox.Width;
                    break;
            }

            rootCanvas.Width = pageWidth;
            rootCanvas.Height = pageHeight;
            // The root clip keeps content that falls outside the page from showing in the canvas.
            rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

            renderingMatrix = EditOptions(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            // baseMatrix is a separate copy, so later changes to renderingMatrix do not alter it.
            baseMatrix = new PdfMatrix(renderingMatrix);

            currentCanvas = rootCanvas;

            // Only the first three bytes are read after each conversion.
            colorBuffer = new byte[16384];

            clipCountStack = new Stack<int[]>();
            clipCountStack.Push(new int[1]);

            clipBounds = new Rect(0, 0, pageWidth, pageHeight);
        }

        /// <summary>
        /// Returns the top of canvasStack, which is the root page canvas once every pushed canvas
        /// has been popped again.
        /// </summary>
        internal Canvas ConnectAssembly()
        {
            return canvasStack.Peek();
        }

        /// <summary>
        /// Builds the page matrix from the box corners and rotation. Each case combines a y flip (a
        /// scale with one negative factor) with a translation by box corners and, for quarter
        /// turns, a ±90 rotation, so y grows downward as WPF expects. scale_x and scale_y are fixed
        /// at 1, so the result works in PDF units.
        /// </summary>
        internal PdfMatrix EditOptions(double llx, double lly, double urx, double ury, int rotation)
        {
            double scale_x = 1;
            double scale_y = 1;
            PdfMatrix result = new PdfMatrix();
            switch (rotation)
            {
                case 0:
                    result.Translate(-llx, ury);
                    result.Scale(scale_x, -scale_y);
                    break;
                case 90:
                case -270:
                    result.Rotate(90);
                    result.Scale(scale_x, -scale_y);
                    result.Translate(-llx, -lly);
                    break;
                case 180:
                case -180:
                    result.Scale(-scale_x, scale_y);
                    result.Translate(-urx, -lly);
                    break;
                case 270:
                case -90:
                    result.Rotate(-90);
                    result.Scale(scale_x, -scale_y);
                    result.Translate(-urx, -ury);
                    break;
            }
            // Any rotation outside 0, ±90, ±180 and ±270 matches no case and returns the matrix as
            // constructed, with no flip applied.
            return result;
        }

        /// <summary>
        /// Opens a new clip level by pushing a zero counter; CleanSymbol later uses that counter to
        /// pop the canvases added at this level.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatDisk(PdfRenderingGraphicsState state)
        {
            base.FormatDisk(state);
            clipCountStack.Push(new int[1]);
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Ends a clip level: pops its counter and pops that many canvases, so a level with two
        /// clips removes two canvases. currentCanvas returns to the new top, the clip bounds go
        /// back to the full page, and text clip merging starts over. If no counter is left, only
        /// the reset steps run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanSymbol(PdfRenderingGraphicsState state)
        {
            base.CleanSymbol(state);
            if (clipCountStack.Count > 0)
            {
                int[] clipCount = clipCountStack.Pop();
                // The counter is decremented in place while canvases are popped, so each canvas
                // pushed by a clip at this level is removed once.
                while (clipCount[0] > 0)
                {
                    canvasStack.Pop();
                    clipCount[0]--;
                }
            }

            currentCanvas = canvasStack.Peek();

            clipBounds = new Rect(0, 0, pageWidth, pageHeight);
            textClipCanvas = null;

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Adds no elements; it only lets the base class run and resets outputToken.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeContext(PdfRenderingGraphicsState state)
        {
            base.FreeContext(state);

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Strokes a path. Returns early, without resetting outputToken, when graphics are off. The
        /// geometry is built without a matrix and placed through RenderTransform, so
        /// StrokeThickness is in user space and is scaled with the path. When a soft mask bitmap is
        /// present, the path goes inside a page-sized canvas that uses it as OpacityMask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteForm(GraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.DeleteForm(path, state, isText);

            // Converts the current colour into red, green and blue bytes in colorBuffer[0..2].
            outputToken.ColorSpace.ConvertToRgb(outputToken.Color, 0, colorBuffer, 0);
            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(outputToken.CTM);
            double lineWidth = state.LineWidth;
            // scale is the factor ActivatorConverter.NavigateProject derives from the combined
            // matrix; the thickness check below compares the drawn width against it.
            double scale = ActivatorConverter.NavigateProject(matrix);
            // Widths that would draw under 0.3 units, including a width of 0, become one unit
            // after the transform: width 0.1 at scale 2 gives 0.2, so lineWidth becomes 1 / 2 =
            // 0.5.
            if (lineWidth * scale < 0.3)
            {
                lineWidth = 1 / scale;
            }

            Path strokePath = DockingPaneTree.ListStub(outputToken.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
            // Alpha is rounded to the nearest byte: 0.5 gives 0.5 * 255 + 0.5 = 128.
            strokePath.Stroke = new SolidColorBrush(Color.FromArgb((byte)(state.StrokeAlpha * 255 + 0.5), colorBuffer[0], colorBuffer[1], colorBuffer[2]));
            strokePath.StrokeThickness = lineWidth;
            strokePath.StrokeMiterLimit = state.MiterLimit;
            // The line join and cap enum values are used directly as indices into the
            // DockingPaneTree lookup arrays.
            strokePath.StrokeLineJoin = DockingPaneTree.colorAvailable[(int)state.LineJoin];
            strokePath.StrokeStartLineCap = DockingPaneTree.outputCount[(int)state.LineCap];
            strokePath.StrokeEndLineCap = DockingPaneTree.outputCount[(int)state.LineCap];

            // A null or empty dash array leaves the stroke solid; dash caps use the same table as
            // the line caps.
            if (state.DashPattern != null)
            {
                if (state.DashPattern.Length > 0)
                {
                    strokePath.StrokeDashArray = new DoubleCollection(state.DashPattern);
                    strokePath.StrokeDashOffset = state.DashPhase;
                    strokePath.StrokeDashCap = DockingPaneTree.outputCount[(int)state.LineCap];
                }
            }
            strokePath.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

            bool masked = false;
            // RebuildActivity.Canvas is the WriteableBitmap produced by HideTemplate; only when it
            // exists is the path wrapped in a masked canvas.
            if (state.RebuildActivity != null)
            {
                if (state.RebuildActivity.Canvas != null)
                {
                    Canvas canvas = new Canvas();
                    canvas.Width = pageWidth;
                    canvas.Height = pageHeight;

                    canvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

                    ImageBrush brush = new ImageBrush();
                    brush.ImageSource = (state.RebuildActivity.Canvas as WriteableBitmap);
                    // The mask bitmap is placed at the integer Bounds GeneratePackage recorded, in
                    // absolute canvas units, so it lines up with the area the mask was drawn for.
                    brush.Viewport = new Rect(state.RebuildActivity.Bounds[0], state.RebuildActivity.Bounds[1], (state.RebuildActivity.Bounds[2] - state.RebuildActivity.Bounds[0]),
                                                                                      (state.RebuildActivity.Bounds[3] - state.RebuildActivity.Bounds[1]));
                    brush.ViewportUnits = BrushMappingMode.Absolute;

                    canvas.OpacityMask = brush;

                    canvas.Children.Add(strokePath);
                    currentCanvas.Children.Add(canvas);

                    Canvas.SetLeft(canvas, 0);
                    Canvas.SetTop(canvas, 0);
                    masked = true;
                }
            }

            // Without a mask bitmap the path is added straight to currentCanvas, inside whatever
            // clips are active.
            if (!masked)
            {
                currentCanvas.Children.Add(strokePath);
            }
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Fills a path. Unlike DeleteForm, the matrix is applied to the geometry itself rather
        /// than set as RenderTransform. The masking step is the same as in DeleteForm.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleConfig(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // Non-text fills are skipped when graphics are off and text fills when text is off;
            // either early return leaves outputToken as it is.
            if (!settings.RenderGraphics)
            {
                if (!isText)
                {
                    return;
                }
            }

            if (!settings.RenderText)
            {
                if (isText)
                {
                    return;
                }
            }

            base.ToggleConfig(path, state, fillMode, isText);

            outputToken.ColorSpace.ConvertToRgb(outputToken.Color, 0, colorBuffer, 0);
            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(outputToken.CTM);
            // Bit 1 of outputToken.Flags picks the fill rule table entry: Flags 3 gives (3 & 2) >>
            // 1 = 1, Flags 1 gives 0.
            Path fillPath = DockingPaneTree.ListStub(outputToken.DisplayItem as GraphicPath, matrix, false, true, DockingPaneTree.session[((int)outputToken.Flags & 2) >> 1 & 1]);
            fillPath.Fill = new SolidColorBrush(Color.FromArgb((byte)(state.FillAlpha * 255 + 0.5), colorBuffer[0], colorBuffer[1], colorBuffer[2]));

            bool masked = false;
            if (state.RebuildActivity != null)
            {
                if (state.RebuildActivity.Canvas != null)
                {
                    Canvas canvas = new Canvas();
                    canvas.Width = pageWidth;
                    canvas.Height = pageHeight;

                    canvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));

                    ImageBrush brush = new ImageBrush();
                    brush.ImageSource = (state.RebuildActivity.Canvas as WriteableBitmap);
                    brush.Viewport = new Rect(state.RebuildActivity.Bounds[0], state.RebuildActivity.Bounds[1], (state.RebuildActivity.Bounds[2] - state.RebuildActivity.Bounds[0]),
                                                                                      (state.RebuildActivity.Bounds[3] - state.RebuildActivity.Bounds[1]));
                    brush.ViewportUnits = BrushMappingMode.Absolute;

                    canvas.OpacityMask = brush;

                    canvas.Children.Add(fillPath);
                    currentCanvas.Children.Add(canvas);

                    Canvas.SetLeft(canvas, 0);
                    Canvas.SetTop(canvas, 0);
                    masked = true;
                }
            }

            if (!masked)
            {
                currentCanvas.Children.Add(fillPath);
            }
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Applies a fill-shaped clip by nesting a new canvas whose Clip is the path, so all later
        /// drawing goes inside it, and counts that canvas in the current clip level. Text clips
        /// after the first one in a level are merged into the existing text clip canvas instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableQueue(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            base.DisableQueue(path, state, fillMode, isText);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(outputToken.CTM);
            Path clipPath = DockingPaneTree.ListStub(outputToken.DisplayItem as GraphicPath, matrix, false, true, DockingPaneTree.session[((int)outputToken.Flags & 2) >> 1 & 1]);
            // clipBounds is set from this path before any merge, and replaced by the union's
            // bounds if a merge happens.
            clipBounds = clipPath.Data.Bounds;

            bool merged = false;
            if (isText)
            {
                if (textClipCanvas != null)
                {
                    // Union lets a run of glyph clips act as one clip region, matching text
                    // clipping where every glyph outline adds to the area.
                    CombinedGeometry combined = new CombinedGeometry(GeometryCombineMode.Union, textClipCanvas.Clip, clipPath.Data);
                    textClipCanvas.Clip = combined;
                    clipBounds = combined.Bounds;
                    merged = true;
                }
            }

            if (!merged)
            {
                // The new canvas is counted in the top clip level so CleanSymbol pops it.
                clipCountStack.Peek()[0]++;

                Canvas canvas = new Canvas();
                canvasStack.Push(canvas);
                canvas.Width = pageWidth;
                canvas.Height = pageHeight;

                // The clip geometry already carries the matrix, so it sits in the same coordinates
                // as the canvas, which spans the whole page at offset 0, 0.
                canvas.Clip = clipPath.Data;

                currentCanvas.Children.Add(canvas);

                Canvas.SetLeft(canvas, 0);
                Canvas.SetTop(canvas, 0);

                currentCanvas = canvas;

                if (isText)
                {
                    textClipCanvas = canvas;
                }
            }
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Applies a stroke-shaped clip: the outline is widened with a pen built from the line
        /// state, and the widened geometry becomes the Clip of a new nested canvas counted in the
        /// current clip level.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeNode(GraphicPath path, PdfRenderingGraphicsState state)
        {
            base.DisposeNode(path, state);

            clipCountStack.Peek()[0]++;
            Canvas canvas = new Canvas();
            canvasStack.Push(canvas);
            canvas.Width = pageWidth;
            canvas.Height = pageHeight;

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(outputToken.CTM);
            // M11 gives the horizontal scale; if it is near zero, as under a quarter-turn
            // rotation, M12 is used instead.
            double scale = matrix.M11;
            if (Math.Abs(scale) < 0.0001)
            {
                scale = matrix.M12;
            }

            // The scaled width is kept at one unit or more: a 0.5 width at scale 1 becomes 1.
            double scalected_line_width = Math.Abs(state.LineWidth * scale);
            if (scalected_line_width < 1)
            {
                scalected_line_width = 1;
            }

            Path strokePath = DockingPaneTree.ListStub(outputToken.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);
            Pen pen = new Pen();
            pen.Thickness = scalected_line_width;
            pen.MiterLimit = state.MiterLimit;
            pen.LineJoin = DockingPaneTree.colorAvailable[(int)state.LineJoin];
            pen.StartLineCap = DockingPaneTree.outputCount[(int)state.LineCap];
            pen.EndLineCap = DockingPaneTree.outputCount[(int)state.LineCap];
            if (state.DashPattern != null)
            {
                if (state.DashPattern.Length > 0)
                {
                    pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
                    pen.DashCap = DockingPaneTree.outputCount[(int)state.LineCap];
                }
            }

            // Widening turns the stroke outline into a fillable area, which is what a Clip needs.
            PathGeometry geometry = strokePath.Data.GetWidenedPathGeometry(pen);
            canvas.Clip = geometry;
            clipBounds = geometry.Bounds;

            currentCanvas.Children.Add(canvas);

            Canvas.SetLeft(canvas, 0);
            Canvas.SetTop(canvas, 0);

            currentCanvas = canvas;

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Paints a shading into a bitmap covering the current clip bounds, cut down to the
        /// shading's BBox when it has one, and places it as an Image at that area's top left
        /// corner. Returns early when graphics are off, when there is no colour space, or when the
        /// area becomes empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateFile(GraphicShading shading, PdfRenderingGraphicsState state, bool isFill, bool isText)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.GenerateFile(shading, state, isFill, isText);

            if (shading.ColorSpace == null)
            {
                return;
            }

            PdfMatrix shadingMatrix = new PdfMatrix(renderingMatrix);
            shadingMatrix.Multiply(shading.CTM);

            // BoundingBox holds integer coordinates, as its use in integer arithmetic elsewhere
            // shows, so the bitmap is sized in whole pixels.
            BoundingBox bounds = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);
            byte[] background = null;
            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }

            // The BBox only limits the area when both its x and y ranges are increasing; otherwise
            // the clip bounds are used alone.
            if (shading.Bbox[0] < shading.Bbox[2])
            {
                if (shading.Bbox[1] < shading.Bbox[3])
                {
                    double[] bbox1 = shadingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                    BoundingBox bbox2 = new BoundingBox(bbox1[0], bbox1[1], bbox1[2], bbox1[3]);
                    bounds = BoundingBox.Intersect(bounds, bbox2);
                    if (bounds.Width == 0 || bounds.Height == 0)
                    {
                        return;
                    }
                }
            }

            // Moving the area's corner to the origin sizes the surface to the area alone;
            // surfaceMatrix then maps shading space straight into surface pixels.
            PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);
            double[] scalected_bbox = surfaceMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            BoundingBox scalected_bounding_box = new BoundingBox(scalected_bbox[0], scalected_bbox[1], scalected_bbox[2], scalected_bbox[3]);
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(scalected_bounding_box.Width, scalected_bounding_box.Height);

            surfaceMatrix.Multiply(shadingMatrix);

            if (background != null)
            {
                // Packs the background as opaque ARGB: red 255, green 0, blue 0 gives 0xFFFF0000,
                // and every pixel starts with it before the shading paints.
                int argb = unchecked((int)0xff000000) + (background[0] << 16) + (background[1] << 8) + background[2];
                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    surface.Bitmap[i] = argb;
                }
            }

            // The ShadingType entry, 0 when missing, picks the EmulatorProvider routine; each call
            // receives the outputToken alpha as a 0 to 255 value.
            int shadingType = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0));
            switch (shadingType)
            {
                case 1:
                    EmulatorProvider.ListStub(shading, surface, surfaceMatrix, (int)(outputToken.Alpha * 255 + 0.5), 0);
                    break;
                case 2:
                    EmulatorProvider.DisconnectServer(shading, surface, surfaceMatrix, (int)(outputToken.Alpha * 255 + 0.5), 0);
                    break;
                case 3:
                    EmulatorProvider.QuoteServer(shading, surface, surfaceMatrix, (int)(outputToken.Alpha * 255 + 0.5), 0);
                    break;
                case 4:
                    EmulatorProvider.ReduceMemory(shading, surface, surfaceMatrix, (int)(outputToken.Alpha * 255 + 0.5), 0);
                    break;
                case 5:
                    EmulatorProvider.ListImage(shading, surface, surfaceMatrix, (int)(outputToken.Alpha * 255 + 0.5), 0);
                    break;
                // Types 6 and 7, and any other value, draw nothing, so the bitmap keeps only the
                // background or stays fully transparent.
                case 6:
                    break;
                case 7:
                    break;
            }

            WriteableBitmap bitmap = null;
            // Each int pixel is written as four bytes, so the stride is width * 4; on
            // little-endian machines 0xAARRGGBB lands in memory as B, G, R, A, matching Bgra32.
            Int32Rect rect = new Int32Rect(0, 0, scalected_bounding_box.Width, scalected_bounding_box.Height);
            bitmap = new WriteableBitmap(scalected_bounding_box.Width, scalected_bounding_box.Height, 96, 96, PixelFormats.Bgra32, null);
            bitmap.WritePixels(rect, surface.Bitmap, scalected_bounding_box.Width * 4, 0);

            Image image = new Image();
            image.Source = bitmap;
            currentCanvas.Children.Add(image);

            Canvas.SetLeft(image, bounds.X1);
            Canvas.SetTop(image, bounds.Y1);

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Draws an image XObject. The pixel data in Strips[0] is read as BGRA, RGB or palette
        /// indices depending on its length and palette, then drawn through the CTM with FillAlpha
        /// as opacity.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishPlugin(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }

            base.PublishPlugin(image, state);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(outputToken.CTM);

            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            WriteableBitmap bitmap = null;
            Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

            // A strip of width * height * 4 bytes is taken as ready BGRA: a 10 by 5 image needs
            // 200 bytes.
            if (imageStream.Strips[0].Length == surface.Width * surface.Height * 4)
            {
                bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
                bitmap.WritePixels(rect, imageStream.Strips[0], image.Image.Width * 4, 0);
            }
            else if (surface.VisualImage.Palette == null)
            {
                // With no palette, the strip is read as packed RGB, three bytes per pixel per row.
                bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
                bitmap.WritePixels(rect, imageStream.Strips[0], image.Image.Width * 3, 0);
            }
            else
            {
                int stride = 0;
                int palette_size = 0;
                PixelFormat pixel_format = PixelFormats.Default;
                // Row stride is the width in bits rounded up to whole bytes: width 5 at 4 bits
                // gives (5 + 1) / 2 = 3 bytes, at 1 bit gives (5 + 7) / 8 = 1 byte.
                switch (surface.VisualImage.BitsPerComponent)
                {
                    case 8:
                        stride = image.Image.Width;
                        palette_size = 256;
                        pixel_format = PixelFormats.Indexed8;
                        break;
                    case 4:
                        stride = (image.Image.Width + 1) / 2;
                        palette_size = 16;
                        pixel_format = PixelFormats.Indexed4;
                        break;
                    case 2:
                        stride = (image.Image.Width + 3) / 4;
                        palette_size = 4;
                        pixel_format = PixelFormats.Indexed2;
                        break;
                    case 1:
                        stride = (image.Image.Width + 7) / 8;
                        palette_size = 2;
                        pixel_format = PixelFormats.Indexed1;
                        break;
                    case 3:
                        break;
                }

                // A bit depth of 3 or any value not listed leaves stride 0, so no bitmap is made
                // and the Image is added with a null Source.
                if (stride != 0)
                {
                    List<Color> colors = new List<Color>();

                    for (int i = 0; i < palette_size; i++)
                    {
                        // Palette entries are four bytes each, read as red, green, blue, then
                        // alpha at offset 3.
                        colors.Add(Color.FromArgb(surface.VisualImage.Palette[4 * i + 3], surface.VisualImage.Palette[4 * i], surface.VisualImage.Palette[4 * i + 1], surface.VisualImage.Palette[4 * i + 2]));
                    }
                    BitmapPalette palette = new BitmapPalette(colors);

                    bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, pixel_format, palette);
                    bitmap.WritePixels(rect, imageStream.Strips[0], stride, 0);
                }
            }

            Image imageElement = new Image();
            imageElement.Source = bitmap;
            imageElement.Opacity = state.FillAlpha;

            // Maps the pixel grid onto the unit square with the rows flipped: pixel 0, 0 goes to
            // 0, 1 and pixel w, h goes to 1, 0, so the CTM can place the image as a PDF
            // unit-square image.
            PdfMatrix visual_matrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);
            matrix.Multiply(visual_matrix);

            imageElement.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            currentCanvas.Children.Add(imageElement);

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Draws a 1-bit stencil mask: set bits take the current fill colour and clear bits stay
        /// transparent, placed through the same unit-square matrix as PublishPlugin.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterProcess(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }

            base.RegisterProcess(image, state);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(outputToken.CTM);

            outputToken.ColorSpace.ConvertToRgb(outputToken.Color, 0, colorBuffer, 0);

            PdfImageStream imageStream = ((image.Image as ImageRenderingSurface).VisualImage.ImageStream as PdfImageStream);
            WriteableBitmap bitmap = null;
            Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);

            // Palette index 0 is fully transparent and index 1 is the opaque fill colour from
            // colorBuffer.
            BitmapPalette palette = new BitmapPalette(new List<Color>() { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, colorBuffer[0], colorBuffer[1], colorBuffer[2]) } );
            bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, palette);
            // One bit per pixel, rows padded to whole bytes: width 10 gives (10 + 7) / 8 = 2 bytes
            // per row.
            bitmap.WritePixels(rect, imageStream.Strips[0], (image.Image.Width + 7) / 8, 0);

            Image imageElement = new Image();
            imageElement.Source = bitmap;
            imageElement.Opacity = state.FillAlpha;

            PdfMatrix visual_matrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);
            matrix.Multiply(visual_matrix);

            imageElement.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            currentCanvas.Children.Add(imageElement);

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Starts drawing a pattern cell into a detached tile canvas. The current matrix is saved
        /// in the parent canvas's Tag for AllocateServer to restore; the tile canvas is pushed but
        /// not counted as a clip, and is never added as a child, since it is shown only through a
        /// brush later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeComponent(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.ChangeComponent(pattern, state);
            XamlCanvasState canvasState = new XamlCanvasState();
            canvasState.QVRenderingMatrix = renderingMatrix;
            currentCanvas.Tag = canvasState;

            PdfMatrix patternMatrixCTM = new PdfMatrix(pattern.Matrix);
            patternMatrixCTM.Multiply(renderingMatrix);

            double[] bbox = pattern.Bbox;
            double[] tileBox = patternMatrixCTM.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // The transformed cell box is moved to the origin, keeping only its size, so the tile
            // is drawn from 0, 0.
            tileBox[2] = tileBox[2] - tileBox[0];
            tileBox[0] = 0;
            tileBox[3] = tileBox[3] - tileBox[1];
            tileBox[1] = 0;

            bbox = pattern.Bbox;
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = renderingMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // tileMatrix maps the cell's page-space box onto the origin-based tile box and then
            // applies the page matrix, so content drawn with it lands inside the tile.
            PdfMatrix tileMatrix = CalculateCTM(bbox, tileBox);
            tileMatrix.Multiply(renderingMatrix);

            // Tile sizes are rounded to whole units: 12.4 gives 12 and 12.5 gives 13.
            int tileWidth = (int)(tileBox[2] - tileBox[0] + 0.5);
            int tileHeight = (int)(tileBox[3] - tileBox[1] + 0.5);

            Canvas tileCanvas = new Canvas();
            canvasStack.Push(tileCanvas);
            tileCanvas.Width = tileWidth;
            tileCanvas.Height = tileHeight;

            tileCanvas.Clip = new RectangleGeometry(new Rect(0, 0, tileWidth, tileHeight));

            currentCanvas = tileCanvas;
            renderingMatrix = tileMatrix;

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Returns a scale-and-translate matrix that maps the source rectangle's corners onto the
        /// target's. Source 10, 20, 30, 60 and target 0, 0, 40, 80 give M11 = (0 - 40) / (10 - 30)
        /// = 2, M22 = 2, TX = 0 - 10 * 2 = -20 and TY = -40, so 30, 60 maps to 40, 80.
        /// </summary>
        private PdfMatrix CalculateCTM(double[] source, double[] target)
        {
            int first_x = 0, first_y = 1,
                second_x = 2, second_y = 3;

            PdfMatrix result = new PdfMatrix();

            double delta = source[first_x] - source[second_x];

            // A side shorter than 0.001 would divide by almost zero, so its scale falls back to 1.
            result.M11 = Math.Abs(delta) < 0.001f ? 1.0 : (target[first_x] - target[second_x]) / delta;

            delta = source[first_y] - source[second_y];
            result.M22 = Math.Abs(delta) < 0.001f ? 1.0 : (target[first_y] - target[second_y]) / delta;

            result.TX = target[first_x] - source[first_x] * result.M11;
            result.TY = target[first_y] - source[first_y] * result.M22;

            result.M12 = 0;
            result.M21 = 0;

            return result;
        }

        /// <summary>
        /// Ends the tile begun by ChangeComponent: pops the tile canvas into pattern.Canvas,
        /// returns to the parent canvas and takes the matrix saved in its Tag. It must follow
        /// ChangeComponent with every other push already undone, or the wrong canvas is popped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateServer(GraphicPattern pattern)
        {
            base.AllocateServer(pattern);
            pattern.Canvas = canvasStack.Pop();

            currentCanvas = canvasStack.Peek();
            XamlCanvasState canvasState = (XamlCanvasState)currentCanvas.Tag;
            renderingMatrix = canvasState.QVRenderingMatrix;
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Fills with a tiling pattern by adding one Rectangle, painted by a tiled VisualBrush over
        /// pattern.Canvas, that covers the tiles overlapping the clip bounds; the enclosing clip
        /// canvases trim it to shape. Tile placement uses baseMatrix, not the current rendering
        /// matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterDeployment(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }

            base.UnregisterDeployment(path, state, matrix, isStroke);

            GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;

            BoundingBox area = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);
            // An empty clip area draws nothing and returns without resetting outputToken.
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }

            PdfMatrix patternMatrix = new PdfMatrix(baseMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            // Snapping applies when the cell is exactly one step in size at the origin and the
            // pattern matrix has no skew, being scale-only or a quarter turn, so tiles can be
            // placed on a whole-unit grid.
            Boolean snapToGrid = ((pattern.Bbox[0] == 0) &&
                                  (pattern.Bbox[1] == 0) &&
                                  (pattern.Bbox[2] == pattern.XStep) &&
                                  (pattern.Bbox[3] == pattern.YStep) &&
                                  (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()));

            double[] tileBox = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double width = tileBox[2] - tileBox[0];
            double height = tileBox[3] - tileBox[1];

            // Integer steps are ceiled and kept at least 1: a 9.2 unit tile gives 10, and a
            // zero-width one gives 1, which keeps the later divisions safe.
            int xstep_ = (int)(Math.Ceiling(tileBox[2] - tileBox[0]));
            int ystep_ = (int)(Math.Ceiling(tileBox[3] - tileBox[1]));

            if (xstep_ == 0)
            {
                xstep_ = 1;
            }

            if (ystep_ == 0)
            {
                ystep_ = 1;
            }

            // The inverse maps the clip area back into pattern space, where the tile indices are
            // counted.
            PdfMatrix inverse = new PdfMatrix(patternMatrix);
            inverse.Invert();

            double[] patternArea = inverse.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);

            double xstep = pattern.XStep;
            double ystep = pattern.YStep;

            // Floor and ceiling widen the index range to every cell touching the area: area x 0 to
            // 100, BBox 0 to 10, step 10 give start_i = floor(-10 / 10) = -1 and end_i = ceil(100
            // / 10) = 10.
            int start_i = (int)(Math.Floor((patternArea[0] - pattern.Bbox[2]) / xstep));
            int end_i = (int)(Math.Ceiling((patternArea[2] - pattern.Bbox[0]) / xstep));

            int start_j = (int)(Math.Floor((patternArea[1] - pattern.Bbox[3]) / ystep));
            int end_j = (int)(Math.Ceiling((patternArea[3] - pattern.Bbox[1]) / ystep));

            // On the grid the indices come from whole-unit division; C# integer division truncates
            // toward zero, so each start or end left of the offset is lowered by one: X1 5, offset
            // 12, step 10 give (5 - 12) / 10 = 0, then -1.
            if (snapToGrid)
            {
                int translateX = (int)(Math.Round(patternMatrix.TX));
                int translateY = (int)(Math.Round(patternMatrix.TY));

                start_i = (area.X1 - translateX) / xstep_;
                if (area.X1 < translateX)
                {
                    start_i--;
                }

                end_i = (area.X2 - translateX) / xstep_;
                if (area.X2 <= translateX)
                {
                    end_i--;
                }

                start_j = (area.Y1 - translateY) / ystep_;
                if (area.Y1 < translateY)
                {
                    start_j--;
                }

                end_j = (area.Y2 - translateY) / ystep_;
                if (area.Y2 <= translateY)
                {
                    end_j--;
                }
            }

            // If the first tile would begin right of or below the area's edge, one more row or
            // column is added in front so the edge is covered.
            int startX = (int)(patternMatrix.TX + start_i * width + 0.5);
            if (startX > area.X1)
            {
                start_i--;
                startX = (int)(patternMatrix.TX + start_i * width + 0.5);
            }

            int startY = (int)(patternMatrix.TY + start_j * height + 0.5);
            if (startY > area.Y1)
            {
                start_j--;
                startY = (int)(patternMatrix.TY + start_j * height + 0.5);
            }

            if (snapToGrid)
            {
                startX = (int)(patternMatrix.TX + start_i * width + 0.5);
                startY = (int)(patternMatrix.TY + start_j * height + 0.5);
            }

            // These are the rectangle's width and height, not end coordinates: tile count times
            // the integer step, so indices -1 to 10 with step 10 give 12 * 10 = 120.
            int endX = ((end_i - start_i + 1) * xstep_);
            int endY = ((end_j - start_j + 1) * ystep_);

            if (endX > 0 && endY > 0)
            {
                // Viewbox and Viewport both match one tile's size in absolute units, so the brush
                // repeats the tile canvas unscaled from the rectangle's top left corner.
                VisualBrush brush = new VisualBrush(pattern.Canvas as Canvas);
                brush.Viewbox = new Rect(0, 0, width, height);
                brush.ViewboxUnits = BrushMappingMode.Absolute;
                brush.Viewport = new Rect(0, 0, width, height);
                brush.ViewportUnits = BrushMappingMode.Absolute;
                brush.TileMode = TileMode.Tile;

                Rectangle tileRectangle = new Rectangle();
                tileRectangle.Width = endX;
                tileRectangle.Height = endY;

                Canvas.SetLeft(tileRectangle, startX);
                Canvas.SetTop(tileRectangle, startY);

                tileRectangle.Fill = brush;

                currentCanvas.Children.Add(tileRectangle);
            }

            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Starts a soft mask when one is active: saves the current matrix in the parent canvas's
        /// Tag and pushes baseMatrix, then pushes a detached mask canvas sized to the mask's
        /// bounding box as it appears on the canvas. Drawing until HideTemplate goes into that
        /// canvas, with both matrices shifted so the box's corner is at 0, 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GeneratePackage(double[] bbox, PdfRenderingGraphicsState state)
        {
            if (state.RebuildActivity != null)
            {
                base.GeneratePackage(bbox, state);

                XamlCanvasState canvasState = new XamlCanvasState();
                canvasState.QVRenderingMatrix = renderingMatrix;
                currentCanvas.Tag = canvasState;

                baseMatrixStack.Push(baseMatrix);

                // The display item is an array holding the soft mask first and its bounding box
                // second.
                Object[] displayItem = outputToken.DisplayItem as Object[];
                GraphicSoftMask softMask = displayItem[0] as GraphicSoftMask;

                double[] maskBbox = displayItem[1] as double[];
                double minX = Math.Min(maskBbox[0], maskBbox[2]);
                double maxX = Math.Max(maskBbox[0], maskBbox[2]);
                double minY = Math.Min(maskBbox[1], maskBbox[3]);
                double maxY = Math.Max(maskBbox[1], maskBbox[3]);

                // All four corners are mapped because a rotated CTM can turn any corner into the
                // minimum or maximum; the axis-aligned box around them becomes the mask canvas
                // size.
                PdfPoint lowerLeft = new PdfPoint(minX, minY);
                PdfPoint lowerRight = new PdfPoint(maxX, minY);
                PdfPoint upperLeft = new PdfPoint(minX, maxY);
                PdfPoint upperRight = new PdfPoint(maxX, maxY);

                lowerLeft = outputToken.CTM.TransformPoint(lowerLeft);
                lowerRight = outputToken.CTM.TransformPoint(lowerRight);
                upperLeft = outputToken.CTM.TransformPoint(upperLeft);
                upperRight = outputToken.CTM.TransformPoint(upperRight);

                lowerLeft = renderingMatrix.TransformPoint(lowerLeft);
                lowerRight = renderingMatrix.TransformPoint(lowerRight);
                upperLeft = renderingMatrix.TransformPoint(upperLeft);
                upperRight = renderingMatrix.TransformPoint(upperRight);

                double left = Math.Min(Math.Min(lowerLeft.X, lowerRight.X), Math.Min(upperLeft.X, upperRight.X));
                double top = Math.Min(Math.Min(lowerLeft.Y, lowerRight.Y), Math.Min(upperLeft.Y, upperRight.Y));
                double right = Math.Max(Math.Max(lowerLeft.X, lowerRight.X), Math.Max(upperLeft.X, upperRight.X));
                double bottom = Math.Max(Math.Max(lowerLeft.Y, lowerRight.Y), Math.Max(upperLeft.Y, upperRight.Y));

                BoundingBox maskBounds = new BoundingBox(left, top, right, bottom);

                Canvas maskCanvas = new Canvas();
                canvasStack.Push(maskCanvas);
                maskCanvas.Width = maskBounds.Width;
                maskCanvas.Height = maskBounds.Height;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, maskBounds.Width, maskBounds.Height));
                currentCanvas = maskCanvas;

                // A zero-sized box leaves softMask.Canvas and Bounds unset and the matrices
                // unshifted, though the empty mask canvas is still pushed and becomes current.
                if (maskBounds.Width > 0 && maskBounds.Height > 0)
                {
                    softMask.Canvas = maskCanvas;
                    softMask.Bounds = new int[] { maskBounds.X1, maskBounds.Y1, maskBounds.X2, maskBounds.Y2 };
                    // A new matrix is made before shifting, so the one saved in the parent's Tag
                    // stays unchanged.
                    renderingMatrix = new PdfMatrix(renderingMatrix);
                    renderingMatrix.TX -= maskBounds.X1;
                    renderingMatrix.TY -= maskBounds.Y1;
                    baseMatrix = new PdfMatrix(renderingMatrix);
                }

                // A luminosity mask starts from its backdrop colour, converted from the group's
                // colour space or from gray when the group names none.
                if (softMask.Luminosity)
                {
                    if (softMask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
                        if (colorSpace == null)
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }

                        byte[] backdrop = new byte[3];
                        colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);
                        currentCanvas.Background = new SolidColorBrush(Color.FromArgb(255, backdrop[0], backdrop[1], backdrop[2]));
                    }
                }

                outputToken = userDataInitialized;
            }
        }

        /// <summary>
        /// Ends a soft mask: pops the mask canvas, restores the matrix from the parent's Tag and
        /// baseMatrix from its stack, then rasterizes the mask canvas into a WriteableBitmap and
        /// stores it in RebuildActivity.Canvas, where DeleteForm and ToggleConfig use it as an
        /// opacity mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideTemplate(PdfRenderingGraphicsState state)
        {
            if (state.RebuildActivity != null)
            {
                base.HideTemplate(state);

                canvasStack.Pop();
                currentCanvas = canvasStack.Peek();
                XamlCanvasState canvasState = (XamlCanvasState)currentCanvas.Tag;
                renderingMatrix = canvasState.QVRenderingMatrix;
                baseMatrix = baseMatrixStack.Pop();

                if (state.RebuildActivity.Canvas != null)
                {
                    Canvas maskCanvas = state.RebuildActivity.Canvas as Canvas;

                    // The mask canvas size is rounded to whole pixels and rendered at 96 dpi, so
                    // one canvas unit is one pixel.
                    int width = ((int)(maskCanvas.Width + 0.5));
                    int height = ((int)(maskCanvas.Height + 0.5));

                    RenderTargetBitmap image = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
                    maskCanvas.Measure(new Size(width, height));
                    maskCanvas.Arrange(new Rect(0, 0, width, height));
                    maskCanvas.UpdateLayout();

                    image.Render(maskCanvas);

                    WriteableBitmap output = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
                    output.Lock();

                    // Lock, copy into the back buffer, AddDirtyRect and Unlock fill the bitmap in
                    // one step.
                    image.CopyPixels(new Int32Rect(0, 0, width, height), output.BackBuffer, output.BackBufferStride * output.PixelHeight, output.BackBufferStride);

                    output.AddDirtyRect(new Int32Rect(0, 0, width, height));

                    output.Unlock();

                    // For luminosity masks, alpha becomes the unweighted mean of the three colour
                    // bytes: 30, 60, 90 gives 60.
                    if (state.RebuildActivity.Luminosity)
                    {
                        byte[] pixels = new byte[width * height * 4];
                        output.CopyPixels(pixels, width * 4, 0);

                        for (int i = 0; i < pixels.Length; i += 4)
                        {
                            pixels[i + 3] = (byte)((int)(pixels[i] + pixels[i + 1] + pixels[i + 2]) / 3);
                        }
                        output.WritePixels(new Int32Rect(0, 0, width, height), pixels, width * 4, 0);
                    }

                    // The transfer function is applied to alpha only, evaluated once per distinct
                    // value, so at most 256 calls: alpha 128 is passed as 128 / 255 and the result
                    // is scaled back by 255 and rounded.
                    if (state.RebuildActivity.TransferFunction != null)
                    {
                        Dictionary<byte, byte> alphaCache = new Dictionary<byte, byte>();
                        PdfFunction transferFunction = state.RebuildActivity.TransferFunction;

                        double[] input = new double[1];
                        double[] result;

                        byte[] pixels = new byte[width * height * 4];
                        output.CopyPixels(pixels, width * 4, 0);

                        for (int i = 0; i < pixels.Length; i += 4)
                        {
                            byte alpha = pixels[i + 3];
                            if (alphaCache.ContainsKey(alpha))
                            {
                                pixels[i + 3] = alphaCache[alpha];
                            }
                            else
                            {
                                input[0] = alpha / 255.0;
                                result = transferFunction.Calculate(input);
                                pixels[i + 3] = (byte)((result[0] * 255) + 0.5);
                                alphaCache[alpha] = pixels[i + 3];
                            }
                        }

                        output.WritePixels(new Int32Rect(0, 0, width, height), pixels, width * 4, 0);
                    }

                    // The mask canvas is replaced by its bitmap, which later fills see as a
                    // WriteableBitmap.
                    state.RebuildActivity.Canvas = output;
                }
                outputToken = userDataInitialized;
            }
        }

        /// <summary>
        /// Adds no elements; it only lets the base class run and resets outputToken.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateTemplate(PdfRenderingGraphicsState state)
        {
            base.UpdateTemplate(state);
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Passes the group's box, matrix and group on to the base class without adding elements,
        /// then resets outputToken.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindDockingPane(double[] bbox, double[] matrixValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.FindDockingPane(bbox, matrixValues, state, group);
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Passes the group on to the base class without adding elements, then resets outputToken.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveFunction(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.SaveFunction(state, group);
            outputToken = userDataInitialized;
        }

        /// <summary>
        /// Renders an element at scaleX by scaleY into a BMP file. A 612 unit wide element at scale
        /// 2 gives a (int)(1224 + 0.5) = 1224 pixel wide bitmap.
        /// </summary>
        internal static void BuildSolution(FrameworkElement element, double scaleX, double scaleY, string fileName)
        {
            int width = (int)(scaleX * element.Width + 0.5);
            int height = (int)(scaleY * element.Height + 0.5);

            RenderTargetBitmap renderBitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
            // The scale is set as LayoutTransform after Arrange, and UpdateLayout runs layout
            // again with it before the render.
            element.LayoutTransform = new ScaleTransform(scaleX, scaleY);
            element.UpdateLayout();
            renderBitmap.Render(element);

            BitmapFrame frame = BitmapFrame.Create(renderBitmap);

            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(frame);

            // File.Create creates or overwrites the named file; the stream is closed only after
            // the encoder has written and the stream is flushed.
            System.IO.FileStream stream = System.IO.File.Create(fileName);

            encoder.Save(stream);
            stream.Flush();
            stream.Close();
        }
    }
}
