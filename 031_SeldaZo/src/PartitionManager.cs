/*
 * Builds a WPF element tree for one PDF page by stacking Canvas objects. The root canvas is
 * page-sized and clipped to the page. Each clip, pattern cell or soft mask pushes a nested canvas,
 * and later drawing goes into that canvas. The overrides take paths, shadings, images and
 * patterns, combine renderingMatrix with the current CTM, convert colors into a shared RGB buffer,
 * and add Path, Image or Rectangle elements to currentCanvas. Some calls must come in pairs:
 * ReduceControl with ClosePage, UnregisterStore with DetachDrive, and DisableGroup with
 * SaveConfig, so each pop matches an earlier push and each saved matrix is restored.
 */
namespace SeldaZo
{
    using Core;
    using Graphics;
    using PdfFunctions;
    using Rendering;
    using Rendering.Core;
    using Rendering.RenderingSurfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    internal class PartitionManager : MemoryType
    {
        #region Fields

        /// <summary>
        /// Page size after rotation. Width and height are swapped for quarter turns. Every clip
        /// canvas and mask canvas is sized from these values so that page-space geometry lines up
        /// at (0,0).
        /// </summary>
        private double pageWidth;
        private double pageHeight;

        /// <summary>
        /// Scratch target for ConvertToRgb. Only its first three bytes are read here. Because the
        /// buffer is shared, each method reads it straight after converting and before any other
        /// conversion can overwrite it.
        /// </summary>
        private byte[] rgbBuffer;

        /// <summary>
        /// Device-space bounds of the most recent clip. It is reset to the full page by ClosePage,
        /// and EditSolution and ReduceDirectory use it to limit how much area they rasterize or
        /// tile.
        /// </summary>
        private Rect clipBounds;

        private PdfRendererSettings settings;

        /// <summary>
        /// The bottom of this stack is the root page canvas. Clip, pattern cell and mask canvases
        /// are pushed above it and popped by ClosePage, DetachDrive and SaveConfig.
        /// </summary>
        private Stack<Canvas> canvasStack;

        /// <summary>
        /// Holds one single-element array per save level, counting the clip canvases pushed at that
        /// level. An array is used so that Peek()[0]++ can update the counter in place without a
        /// pop and a push.
        /// </summary>
        private Stack<int[]> clipCounts;

        /// <summary>
        /// Receives new child elements. It always tracks the canvas that the most recent push or
        /// pop left in effect.
        /// </summary>
        private Canvas currentCanvas;
        /// <summary>
        /// The canvas created by the first text clip since the last ClosePage. Later text clips are
        /// unioned into its Clip instead of nesting further canvases.
        /// </summary>
        private Canvas textClipCanvas;

        /// <summary>
        /// Maps PDF user space to canvas units. Inside a pattern cell or soft mask it is replaced,
        /// and the old value is restored from the parent canvas's Tag.
        /// </summary>
        private PdfMatrix renderingMatrix;
        /// <summary>
        /// Page matrix used for pattern tiling, independent of the CTM. Soft masks shift it and
        /// save the old value on baseMatrices, and SaveConfig restores it.
        /// </summary>
        private PdfMatrix baseMatrix;
        private Stack<PdfMatrix> baseMatrices;
        #endregion Fields

        #region Constructors

        internal PartitionManager(PdfRendererSettings rendererSettings, PdfStandardRectangle pageBox, int rotation) : base(null)
        {
            settings = rendererSettings;
            canvasStack = new Stack<Canvas>();
            Canvas rootCanvas = new Canvas();
            canvasStack.Push(rootCanvas);

            // Only 0 and ±180 keep the box orientation. Any other value, including 90, 270 and
            // unexpected values, swaps the sides. For example, a 612×792 box at 90 gives a canvas
            // 792 wide and 612 tall.
            if ((rotation == 0) || (rotation == 180) || (rotation == -180))
            {
                pageWidth = pageBox.Width;
                pageHeight = pageBox.Height;
            }
            else
            {
                pageWidth = pageBox.Height;
                pageHeight = pageBox.Width;
            }
            rootCanvas.Width = pageWidth;
            rootCanvas.Height = pageHeight;
            // The root clip hides any content that falls outside the rotated page rectangle.
            rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));
            renderingMatrix = ReduceComponent(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            // Copied so that later changes to renderingMatrix, such as the soft-mask offset, do
            // not alter baseMatrix through a shared reference.
            baseMatrix = new PdfMatrix(renderingMatrix);
            baseMatrices = new Stack<PdfMatrix>();

            currentCanvas = rootCanvas;
            rgbBuffer = new byte[16384];
            clipCounts = new Stack<int[]>();
            // Counter for the outermost level. It lets SelectVector and ClearPane call Peek()
            // before any ReduceControl has pushed a level.
            clipCounts.Push(new int[1]);
            clipBounds = new Rect(0, 0, pageWidth, pageHeight);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the top of canvasStack. This is the root page canvas only once every pushed
        /// clip, pattern and mask canvas has been popped again.
        /// </summary>
        internal Canvas ShowForm() { return canvasStack.Peek(); }

        /// <summary>
        /// Builds the page-to-canvas matrix for a rotation. Both scale factors stay 1.0, so one PDF
        /// unit becomes one WPF unit, and a negative scale flips PDF's upward y axis into WPF's
        /// downward one. Rotation values not listed fall to default and return the identity matrix.
        /// </summary>
        internal PdfMatrix ReduceComponent(double llx, double lly, double urx, double ury, int rotation)
        {
            double scaleX = 1.0;
            double scaleY = 1.0;

            PdfMatrix matrix = new PdfMatrix();

            switch (rotation)
            {
                case 0:                    
                    matrix.Translate(-llx, ury);
                    matrix.Scale(scaleX, -scaleY);
                    break;

                case 90:
                case -270:                    
                    matrix.Rotate(+90);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-llx, -lly);
                    break;

                case 180:
                case -180:                    
                    matrix.Scale(-scaleX, scaleY);
                    matrix.Translate(-urx, -lly);
                    break;

                case 270:
                case -90:
                    matrix.Rotate(-90);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-urx, -ury);
                    break;

                default:
                    break;
            }

            return matrix;
        }

        /// <summary>
        /// Starts a new save level with a zero clip counter, which ClosePage later consumes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceControl(PdfRenderingGraphicsState state)
        {
            base.ReduceControl(state);
            clipCounts.Push(new int[1]);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClosePage(PdfRenderingGraphicsState state)
        {           
            // Undoes the level opened by the matching ReduceControl. It pops that level's counter
            // and removes exactly as many canvases as clips were added at that level, so drawing
            // resumes in the canvas that was current before those clips.
            base.ClosePage(state);

            // The Count check lets an unmatched ClosePage pass without popping an empty stack.
            if (clipCounts.Count > 0)
            {
                int[] count = clipCounts.Pop();
                while (count[0] > 0)
                {
                    canvasStack.Pop();
                    count[0]--;
                }
            }
            currentCanvas = canvasStack.Peek();
            // Clip bounds go back to the whole page and textClipCanvas is dropped, so the next
            // text clip creates a fresh canvas.
            clipBounds = new Rect(0, 0, pageWidth, pageHeight);
            textClipCanvas = null;
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectOutline(PdfRenderingGraphicsState state)
        {
            base.SelectOutline(state);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (!settings.RenderGraphics)
                return;

            // versionInitialized is read straight after the base call for its color, CTM and path.
            // The method then assigns fontHandle to it at the end.
            base.RebuildActivity(path, state, isText);
            versionInitialized.ColorSpace.ConvertToRgb(versionInitialized.Color, 0, rgbBuffer, 0);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(versionInitialized.CTM);

            double lineWidth = state.LineWidth;

            double scale = PackageSet.PrintForm(matrix);

            // Widths that would appear under 0.3 device units are raised to one device unit. For
            // example, lineWidth 0.1 with scale 2 gives 0.2, so lineWidth becomes 0.5, which the
            // transform draws as 1.
            if (((lineWidth * scale) < 0.3))
                lineWidth = (1 / scale);

            Path shape = MenuLayout.SortImage(versionInitialized.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
            // Alpha is rounded to a byte. For example, StrokeAlpha 0.5 gives 0.5×255+0.5 = 128.
            shape.Stroke = new SolidColorBrush(Color.FromArgb((byte)(state.StrokeAlpha * 255 + 0.5), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            shape.StrokeThickness = lineWidth;
            shape.StrokeMiterLimit = state.MiterLimit;
            // LineJoin and LineCap are cast to int and used as indexes into lookup arrays, so the
            // enum order must match the array order.
            shape.StrokeLineJoin = MenuLayout.generator[(int)state.LineJoin];
            shape.StrokeStartLineCap = MenuLayout.currentManager[(int)(state.LineCap)];
            shape.StrokeEndLineCap = MenuLayout.currentManager[(int)(state.LineCap)];

            // A dash array is set only when the pattern is non-empty. Otherwise the stroke stays
            // solid.
            if ((state.DashPattern != null) && (state.DashPattern.Length > 0))
            {
                shape.StrokeDashArray = new DoubleCollection(state.DashPattern);
                shape.StrokeDashOffset = state.DashPhase;
                shape.StrokeDashCap = MenuLayout.currentManager[(int)(state.LineCap)];
            }
            shape.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

            // When a soft mask has been rasterized, the shape is wrapped in a page-sized canvas.
            // Its OpacityMask is the mask bitmap placed at the mask's device bounds. For example,
            // bounds [10,20,110,70] give a viewport at (10,20) that is 100 wide and 50 high.
            if (state.ShowForm != null)
            {
                if (state.ShowForm.Canvas != null)
                {
                    Canvas maskedCanvas = new Canvas();
                    maskedCanvas.Width = pageWidth;
                    maskedCanvas.Height = pageHeight;
                    maskedCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));
                    ImageBrush maskBrush = new ImageBrush();
                    maskBrush.ImageSource = state.ShowForm.Canvas as WriteableBitmap;
                    maskBrush.Viewport = new Rect(state.ShowForm.Bounds[0], state.ShowForm.Bounds[1], state.ShowForm.Bounds[2] - state.ShowForm.Bounds[0], state.ShowForm.Bounds[3] - state.ShowForm.Bounds[1]);
                    maskBrush.ViewportUnits = BrushMappingMode.Absolute;
                    maskedCanvas.OpacityMask = maskBrush;
                    maskedCanvas.Children.Add(shape);

                    currentCanvas.Children.Add(maskedCanvas);
                    Canvas.SetLeft(maskedCanvas, 0);
                    Canvas.SetTop(maskedCanvas, 0);
                }
                else
                {
                    // The mask object exists but has no rasterized canvas, which happens when its
                    // area was empty, so the shape is drawn unmasked.
                    currentCanvas.Children.Add(shape);
                }
            }
            else
            {
                currentCanvas.Children.Add(shape);
            }
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if ((!settings.RenderGraphics) && (!isText))
                return;
            if ((!settings.RenderText) && isText)
                return;

            base.SelectImage(path, state, fillMode, isText);
            versionInitialized.ColorSpace.ConvertToRgb(versionInitialized.Color, 0, rgbBuffer, 0);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(versionInitialized.CTM);

            // Bit 1 of Flags selects one of two fill rules. For example, Flags 2 gives index 1,
            // and Flags 5 gives (5&2)>>1 = 0.
            Path shape = MenuLayout.SortImage(versionInitialized.DisplayItem as GraphicPath, matrix, false, true, MenuLayout.parentAddress[(((int)versionInitialized.Flags) & 2) >> 1 & 1]);
            shape.Fill = new SolidColorBrush(Color.FromArgb((byte)(state.FillAlpha * 255 + 0.5), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));

            // Uses the same soft-mask wrapping as stroking, so masked fills and strokes share the
            // same bitmap placement.
            if (state.ShowForm != null)
            {
                if (state.ShowForm.Canvas != null)
                {
                    Canvas maskedCanvas = new Canvas();
                    maskedCanvas.Width = pageWidth;
                    maskedCanvas.Height = pageHeight;
                    maskedCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));
                    ImageBrush maskBrush = new ImageBrush();
                    maskBrush.ImageSource = state.ShowForm.Canvas as WriteableBitmap;
                    maskBrush.Viewport = new Rect(state.ShowForm.Bounds[0], state.ShowForm.Bounds[1], state.ShowForm.Bounds[2] - state.ShowForm.Bounds[0], state.ShowForm.Bounds[3] - state.ShowForm.Bounds[1]);
                    maskBrush.ViewportUnits = BrushMappingMode.Absolute;
                    maskedCanvas.OpacityMask = maskBrush;

                    maskedCanvas.Children.Add(shape);
                    currentCanvas.Children.Add(maskedCanvas);
                    Canvas.SetLeft(maskedCanvas, 0);
                    Canvas.SetTop(maskedCanvas, 0);
                }
                else
                {
                    currentCanvas.Children.Add(shape);
                }
            }
            else
            {
                currentCanvas.Children.Add(shape);
            }
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            base.SelectVector(path, state, fillMode, isText);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(versionInitialized.CTM);

            Path shape = MenuLayout.SortImage(versionInitialized.DisplayItem as GraphicPath, matrix, false, true, MenuLayout.parentAddress[(((int)versionInitialized.Flags) & 2) >> 1 & 1]);
            // Records the bounds of this clip's own geometry for later shading and pattern area
            // limits.
            clipBounds = shape.Data.Bounds;

            // Text clips are gathered into one canvas. The first creates it and each later one
            // unions its glyph outline into the same Clip, so text shows through any glyph instead
            // of only their intersection.
            if (isText)
            {
                if (textClipCanvas != null)
                {
                    System.Windows.Media.CombinedGeometry combined = new CombinedGeometry(GeometryCombineMode.Union, textClipCanvas.Clip, shape.Data);
                    textClipCanvas.Clip = combined;
                    clipBounds = combined.Bounds;
                }
                else
                {
                    // Counts the new canvas at the current level so that ClosePage pops it.
                    clipCounts.Peek()[0]++;

                    Canvas clipCanvas = new Canvas();
                    canvasStack.Push(clipCanvas);
                    clipCanvas.Width = pageWidth;
                    clipCanvas.Height = pageHeight;
                    clipCanvas.Clip = shape.Data;
                    currentCanvas.Children.Add(clipCanvas);
                    Canvas.SetLeft(clipCanvas, 0);
                    Canvas.SetTop(clipCanvas, 0);

                    currentCanvas = clipCanvas;

                    // isText is true inside this branch, so the new canvas always becomes
                    // textClipCanvas.
                    if (isText)
                        textClipCanvas = clipCanvas;
                }
            }
            else
            {
                // A path clip always nests a new canvas, intersecting it with the clips already in
                // effect.
                clipCounts.Peek()[0]++;

                Canvas clipCanvas = new Canvas();
                canvasStack.Push(clipCanvas);
                clipCanvas.Width = pageWidth;
                clipCanvas.Height = pageHeight;
                clipCanvas.Clip = shape.Data;
                currentCanvas.Children.Add(clipCanvas);
                Canvas.SetLeft(clipCanvas, 0);
                Canvas.SetTop(clipCanvas, 0);

                currentCanvas = clipCanvas;

                if (isText)
                    textClipCanvas = clipCanvas;
            }
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.ClearPane(path, state);

            clipCounts.Peek()[0]++;

            Canvas clipCanvas = new Canvas();
            canvasStack.Push(clipCanvas);
            clipCanvas.Width = pageWidth;
            clipCanvas.Height = pageHeight;

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(versionInitialized.CTM);

            // The scale comes from M11, or from M12 when the magnitude of M11 is below 0.0001, as
            // under a 90-degree rotation. The absolute value is taken below.
            double scale = matrix.M11;
            if (Math.Abs(scale) < 0.0001)
                scale = matrix.M12;

            // Thickness is in device units, because the geometry is already transformed, and is
            // never less than 1. For example, LineWidth 0.5 with M11 -1.5 gives 0.75, which is
            // raised to 1.
            double thickness = Math.Abs(state.LineWidth * scale);
            if (thickness < 1)
                thickness = 1;

            Path shape = MenuLayout.SortImage(versionInitialized.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);

            Pen pen = new Pen();
            pen.Thickness = thickness;
            pen.MiterLimit = state.MiterLimit;
            pen.LineJoin = MenuLayout.generator[(int)state.LineJoin];
            pen.StartLineCap = MenuLayout.currentManager[(int)(state.LineCap)];
            pen.EndLineCap = MenuLayout.currentManager[(int)(state.LineCap)];

            if ((state.DashPattern != null) && (state.DashPattern.Length > 0))
            {
                pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
                pen.DashCap = MenuLayout.currentManager[(int)(state.LineCap)];
            }
            // The widened geometry is the outline area the stroke would cover. Using it as the
            // clip limits drawing to that band.
            System.Windows.Media.PathGeometry widened = shape.Data.GetWidenedPathGeometry(pen);
            clipCanvas.Clip = widened;
            clipBounds = widened.Bounds;

            currentCanvas.Children.Add(clipCanvas);
            Canvas.SetLeft(clipCanvas, 0);
            Canvas.SetTop(clipCanvas, 0);

            currentCanvas = clipCanvas;
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditSolution(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
        {
            if (!settings.RenderGraphics)
                return;

            base.EditSolution(shading, state, firstFlag, secondFlag);

            // Without a color space neither the background nor the shading can be converted, so
            // nothing is drawn.
            if (shading.ColorSpace == null)
                return;

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(shading.CTM);

            BoundingBox area = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

            byte[] background = null;

            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }

            // A degenerate bounding box, where min is not below max, is ignored. A valid one is
            // mapped to device space and intersected with the clip area, and an empty result ends
            // the call.
            if ((shading.Bbox[0] < shading.Bbox[2]) && (shading.Bbox[1] < shading.Bbox[3]))
            {
                double[] shadingRect = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox shadingBox = new BoundingBox(shadingRect[0], shadingRect[1], shadingRect[2], shadingRect[3]);
                area = BoundingBox.Intersect(area, shadingBox);
                if ((area.Width == 0) || (area.Height == 0))
                    return;
            }
            // Moves the area's top-left corner to the origin, so the surface spans only localBox.
            // Composing the offset with the shading matrix lets the fill routines draw directly in
            // surface pixels.
            PdfMatrix offset = PdfMatrix.TranslatedMatrix(-area.X1, -area.Y1);
            double[] localRect = offset.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);
            BoundingBox localBox = new BoundingBox(localRect[0], localRect[1], localRect[2], localRect[3]);

            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(localBox.Width, localBox.Height);

            offset.Multiply(matrix);            

            if (background != null)
            {
                // Packs an opaque 0xAARRGGBB integer. For example, background (255,128,0) gives
                // 0xFFFF8000.
                int backgroundColor = unchecked((int)0xFF000000) + (background[0] << 16) + (background[1] << 8) + background[2];

                for (int index = 0; index < surface.Bitmap.Length; index++)
                    surface.Bitmap[index] = backgroundColor;
            }

            // The ShadingType entry defaults to 0, which matches no case. Types 0, 6 and 7 draw
            // nothing here, so only the background, if any, shows.
            int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

            switch (shadingType)
            {
                case 1:
                    // Alpha is passed as an integer from 0 to 255, rounded to nearest. For
                    // example, alpha 0.2 gives 51.
                    ActivityQueue.SortImage(shading, surface, offset, (int)((versionInitialized.Alpha * 255) + 0.5), 0);
                    break;

                case 2:
                    ActivityQueue.FindVector(shading, surface, offset, (int)((versionInitialized.Alpha * 255) + 0.5), 0);
                    break;

                case 3:
                    ActivityQueue.OpenAssistant(shading, surface, offset, (int)((versionInitialized.Alpha * 255) + 0.5), 0);
                    break;

                case 4:
                    ActivityQueue.RegisterSymbol(shading, surface, offset, (int)((versionInitialized.Alpha * 255) + 0.5), 0);
                    break;

                case 5:
                    ActivityQueue.RemoveStream(shading, surface, offset, (int)((versionInitialized.Alpha * 255) + 0.5), 0);
                    break;

                case 6:
                    break;

                case 7:
                    break;
            }

            WriteableBitmap bitmap = null;

            System.Windows.Int32Rect pixelRect = new System.Windows.Int32Rect(0, 0, localBox.Width, localBox.Height);
            bitmap = new WriteableBitmap(localBox.Width, localBox.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);
            // On a little-endian machine each packed 0xAARRGGBB integer lies in memory as B, G, R,
            // A bytes, which matches Bgra32. The stride is four bytes per pixel.
            bitmap.WritePixels(pixelRect, surface.Bitmap, localBox.Width * 4, 0);

            Image image = new Image();
            image.Source = bitmap;

            currentCanvas.Children.Add(image);
            // The surface origin corresponds to the area's top-left corner, so the image is
            // positioned there in device units.
            Canvas.SetLeft(image, area.X1);
            Canvas.SetTop(image, area.Y1);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanPath(GraphicImage graphicImage, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
                return;

            base.CleanPath(graphicImage, state);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(versionInitialized.CTM);

            ImageRenderingSurface surface = graphicImage.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;

            WriteableBitmap bitmap = null;
            System.Windows.Int32Rect pixelRect = new System.Windows.Int32Rect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height);

            // A first strip of exactly width×height×4 bytes is taken as BGRA. For example, a 10×10
            // image needs 400 bytes. Any other size without a palette is read as 24-bit RGB.
            if (imageStream.Strips[0].Length == (surface.Width * surface.Height * 4))
            {
                bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null);
                bitmap.WritePixels(pixelRect, imageStream.Strips[0], graphicImage.Image.Width * 4, 0);
            }
            else
            {
                if (surface.VisualImage.Palette == null)
                {
                    bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Rgb24, null);
                    bitmap.WritePixels(pixelRect, imageStream.Strips[0], graphicImage.Image.Width * 3, 0);
                }
                else
                {
                    int stride = 0;
                    int paletteSize = 0;
                    System.Windows.Media.PixelFormat format = System.Windows.Media.PixelFormats.Default;

                    switch (surface.VisualImage.BitsPerComponent)
                    {
                        case 8:
                            stride = (graphicImage.Image.Width);
                            paletteSize = 256;
                            format = System.Windows.Media.PixelFormats.Indexed8;
                            break;

                        case 4:
                            // Rows are padded to whole bytes. For example, width 5 at 4 bits gives
                            // (5+1)/2 = 3 bytes.
                            stride = ((graphicImage.Image.Width + 1) / 2);
                            paletteSize = 16;
                            format = System.Windows.Media.PixelFormats.Indexed4;
                            break;

                        case 2:
                            stride = ((graphicImage.Image.Width + 3) / 4);
                            paletteSize = 4;
                            format = System.Windows.Media.PixelFormats.Indexed2;
                            break;

                        case 1:
                            stride = ((graphicImage.Image.Width + 7) / 8);
                            paletteSize = 2;
                            format = System.Windows.Media.PixelFormats.Indexed1;
                            break;
                    }

                    // A bits-per-component value outside 1, 2, 4 and 8 leaves stride at 0, so
                    // bitmap stays null and the Image is added with no source.
                    if (stride != 0)
                    {
                        List<System.Windows.Media.Color> colors = new List<System.Windows.Media.Color>();

                        // Each palette entry takes four bytes in R, G, B, A order, read at
                        // index×4.
                        for (int index = 0; index < paletteSize; index++)
                            colors.Add(System.Windows.Media.Color.FromArgb(surface.VisualImage.Palette[(4 * index) + 3], surface.VisualImage.Palette[4 * index], surface.VisualImage.Palette[(4 * index) + 1], surface.VisualImage.Palette[(4 * index) + 2]));

                        BitmapPalette palette = new BitmapPalette(colors);
                        bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, format, palette);
                        bitmap.WritePixels(pixelRect, imageStream.Strips[0], stride, 0);
                    }
                }
            }

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = bitmap;

            image.Opacity = state.FillAlpha;

            // Scales pixels by 1/width and -1/height and shifts up by 1, mapping the pixel grid
            // onto the unit square that the CTM places on the page. For example, for a 200×100
            // image, pixel (0,0) maps to (0,1) and pixel (200,100) maps to (1,0).
            PdfMatrix imageMatrix = new PdfMatrix(1.0 / graphicImage.Image.Width, 0, 0, -1.0 / graphicImage.Image.Height, 0, 1);
            matrix.Multiply(imageMatrix);
            image.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

            currentCanvas.Children.Add(image);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListBitmap(GraphicImage graphicImage, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
                return;

            base.ListBitmap(graphicImage, state);

            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            matrix.Multiply(versionInitialized.CTM);

            versionInitialized.ColorSpace.ConvertToRgb(versionInitialized.Color, 0, rgbBuffer, 0);
            PdfImageStream imageStream = ((graphicImage.Image as ImageRenderingSurface).VisualImage.ImageStream as PdfImageStream);

            WriteableBitmap bitmap = null;
            System.Windows.Int32Rect pixelRect = new System.Windows.Int32Rect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height);
            BitmapPalette palette = new BitmapPalette(new List<System.Windows.Media.Color>() { System.Windows.Media.Color.FromArgb(0, 255, 255, 255), System.Windows.Media.Color.FromArgb(255, rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]) });
            bitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, System.Windows.Media.PixelFormats.Indexed1, palette);
            // Rows of a 1-bit image are padded to whole bytes. For example, width 10 gives
            // (10+7)/8 = 2 bytes per row.
            bitmap.WritePixels(pixelRect, imageStream.Strips[0], (graphicImage.Image.Width + 7) / 8, 0);

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = bitmap;

            image.Opacity = state.FillAlpha;

            PdfMatrix imageMatrix = new PdfMatrix(1.0 / graphicImage.Image.Width, 0, 0, -1.0 / graphicImage.Image.Height, 0, 1);
            matrix.Multiply(imageMatrix);
            image.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            currentCanvas.Children.Add(image);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterStore(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.UnregisterStore(pattern, state);

            Rendering.Xaml.XamlCanvasState canvasState = new Rendering.Xaml.XamlCanvasState();
            canvasState.QVRenderingMatrix = renderingMatrix;
            currentCanvas.Tag = canvasState;

            PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
            patternMatrix.Multiply(renderingMatrix);

            double[] sourceBox = pattern.Bbox;
            double[] targetBox = patternMatrix.TransformRectangle(sourceBox[0], sourceBox[1], sourceBox[2], sourceBox[3]);
            // Keeps the width and height but moves the box to the origin. For example,
            // [30,40,80,60] becomes [0,0,50,20].
            targetBox[2] = targetBox[2] - targetBox[0];
            targetBox[0] = 0;
            targetBox[3] = targetBox[3] - targetBox[1];
            targetBox[1] = 0;

            sourceBox = pattern.Bbox;
            sourceBox = pattern.Matrix.TransformRectangle(sourceBox[0], sourceBox[1], sourceBox[2], sourceBox[3]);
            sourceBox = renderingMatrix.TransformRectangle(sourceBox[0], sourceBox[1], sourceBox[2], sourceBox[3]);

            // Maps the device-space cell box onto the origin box, then composes the result with
            // the page matrix so cell content draws straight into the cell canvas.
            PdfMatrix cellMatrix = ComputeBoxMapping(sourceBox, targetBox);
            cellMatrix.Multiply(renderingMatrix);

            // Cell size is rounded to whole units. For example, 49.6 becomes 50.
            int cellWidth = (int)((targetBox[2] - targetBox[0]) + 0.5);
            int cellHeight = (int)((targetBox[3] - targetBox[1]) + 0.5);

            Canvas cellCanvas = new Canvas();
            // This canvas is not counted in clipCounts. DetachDrive pops it directly.
            canvasStack.Push(cellCanvas);
            cellCanvas.Width = cellWidth;
            cellCanvas.Height = cellHeight;
            cellCanvas.Clip = new RectangleGeometry(new Rect(0, 0, cellWidth, cellHeight));
            currentCanvas = cellCanvas;
            renderingMatrix = cellMatrix;
            versionInitialized = fontHandle;
        }

        /// <summary>
        /// Builds an axis-aligned scale and translate matrix that maps sourceBox onto targetBox. An
        /// extent under 0.001 gets scale 1 instead of a division by nearly zero. For example,
        /// source [10,20,60,70] and target [0,0,100,50] give M11 = -100/-50 = 2, M22 = 1, TX = -20
        /// and TY = -20, so 60 maps to 100.
        /// </summary>
        private PdfMatrix ComputeBoxMapping(double[] sourceBox, double[] targetBox)
        {
            int left = 0;
            int bottom = 1;
            int right = 2;
            int top = 3;
            PdfMatrix mapping = new PdfMatrix();
            double extent;

            extent = sourceBox[left] - sourceBox[right];
            mapping.M11 = Math.Abs(extent) < 0.001f ? 1 : (targetBox[left] - targetBox[right]) / extent;
            extent = sourceBox[bottom] - sourceBox[top];
            mapping.M22 = Math.Abs(extent) < 0.001f ? 1 : (targetBox[bottom] - targetBox[top]) / extent;

            mapping.TX = targetBox[left] - (sourceBox[left] * mapping.M11);
            mapping.TY = targetBox[bottom] - (sourceBox[bottom] * mapping.M22);

            mapping.M12 = 0;
            mapping.M21 = 0;

            return mapping;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachDrive(GraphicPattern pattern)
        {
            base.DetachDrive(pattern);

            pattern.Canvas = canvasStack.Pop();

            currentCanvas = canvasStack.Peek();

            Rendering.Xaml.XamlCanvasState canvasState = (Rendering.Xaml.XamlCanvasState)currentCanvas.Tag;
            renderingMatrix = canvasState.QVRenderingMatrix;
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            if (!settings.RenderGraphics)
                return;

            base.ReduceDirectory(path, state, matrix, isStroke);

            GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;
            BoundingBox area = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);

            // An empty clip area means no tile is visible, so nothing is added.
            if ((area.Width <= 0) || (area.Height <= 0))
                return;

            // Tiling starts from baseMatrix rather than the CTM, so tile positions depend only on
            // the page and the pattern's own matrix.
            PdfMatrix patternMatrix = new PdfMatrix(baseMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            // When the cell box starts at the origin, is exactly one step in size, and the matrix
            // only scales or turns by 90 degrees, tile edges fall on a regular device grid and can
            // be found by integer division.
            bool alignedTiles = ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()));
            double[] cell = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double cellWidth = cell[2] - cell[0];
            double cellHeight = cell[3] - cell[1];

            // Tile size is rounded up and never 0. For example, a cell 12.3 wide gives tiles 13
            // wide.
            int tileWidth = (int)Math.Ceiling(cell[2] - cell[0]);
            int tileHeight = (int)Math.Ceiling(cell[3] - cell[1]);

            if (tileWidth == 0)
                tileWidth = 1;

            if (tileHeight == 0)
                tileHeight = 1;

            PdfMatrix inverse = new PdfMatrix(patternMatrix);
            inverse.Invert();

            double[] patternArea = inverse.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);

            // The area is mapped back into pattern space and widened by the cell box, so partly
            // visible tiles at each edge are included. For example, left 25, Bbox[2] 10 and XStep
            // 10 give floor(15/10) = 1.
            int firstColumn = (int)Math.Floor((patternArea[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)Math.Ceiling((patternArea[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)Math.Floor((patternArea[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)Math.Ceiling((patternArea[3] - pattern.Bbox[1]) / pattern.YStep);

            if (alignedTiles)
            {
                int originX = (int)Math.Round(patternMatrix.TX);
                int originY = (int)Math.Round(patternMatrix.TY);

                // C# integer division truncates toward zero, so areas left of or above the origin
                // are moved down one column or row. For example, X1 -5, origin 0 and width 10 give
                // 0, which becomes -1.
                firstColumn = (area.X1 - originX) / tileWidth;
                if (area.X1 < originX)
                    firstColumn--;

                lastColumn = (area.X2 - originX) / tileWidth;
                if ((area.X2 <= originX))
                    lastColumn--;

                firstRow = (area.Y1 - originY) / tileHeight;
                if (area.Y1 < originY)
                    firstRow--;

                lastRow = (area.Y2 - originY) / tileHeight;
                if (area.Y2 <= originY)
                    lastRow--;
            }

            // If the first column's rounded left edge lies right of the area, one more column is
            // added on the left. The same applies to the first row.
            int left = (int)(patternMatrix.TX + (firstColumn * cellWidth) + 0.5);
            if (left > area.X1)
                firstColumn--;

            int top = (int)(patternMatrix.TY + (firstRow * cellHeight) + 0.5);
            if (top > area.Y1)
                firstRow--;

            if (alignedTiles)
            {
                left = (int)(patternMatrix.TX + (firstColumn * cellWidth) + 0.5);
                top = (int)(patternMatrix.TY + (firstRow * cellHeight) + 0.5);
            }           

            // The rectangle spans all selected columns and rows. For example, columns -1 to 3 with
            // tiles 13 wide give 5×13 = 65.
            int width = ((lastColumn - firstColumn) + 1) * tileWidth;
            int height = ((lastRow - firstRow) + 1) * tileHeight;

            if ((width > 0) && (height > 0))
            {
                // The viewport starts at the rectangle's own origin and repeats every cell, so
                // tile edges line up with left and top.
                VisualBrush brush = new VisualBrush((Canvas)pattern.Canvas);
                brush.Viewbox = new Rect(0, 0, cellWidth, cellHeight);
                brush.ViewboxUnits = BrushMappingMode.Absolute;
                brush.Viewport = new Rect(0, 0, cellWidth, cellHeight);
                brush.ViewportUnits = BrushMappingMode.Absolute;
                brush.TileMode = TileMode.Tile;

                Rectangle tiles = new Rectangle();
                tiles.Width = width;
                tiles.Height = height;
                Canvas.SetLeft(tiles, left);
                Canvas.SetTop(tiles, top);
                tiles.Fill = brush;

                currentCanvas.Children.Add(tiles);
            }
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableGroup(double[] bounds, PdfRenderingGraphicsState state)
        {
            if (state.ShowForm != null)
            {
                base.DisableGroup(bounds, state);

                Rendering.Xaml.XamlCanvasState canvasState = new Rendering.Xaml.XamlCanvasState();
                canvasState.QVRenderingMatrix = renderingMatrix;
                currentCanvas.Tag = canvasState;
                baseMatrices.Push(baseMatrix);

                // DisplayItem is expected to be an array holding the soft mask first and its box
                // second.
                object[] item = versionInitialized.DisplayItem as object[];
                GraphicSoftMask softMask = item[0] as GraphicSoftMask;
                double[] maskBox = item[1] as double[];

                double minX = Math.Min(maskBox[0], maskBox[2]);
                double maxX = Math.Max(maskBox[0], maskBox[2]);
                double minY = Math.Min(maskBox[1], maskBox[3]);
                double maxY = Math.Max(maskBox[1], maskBox[3]);

                PdfPoint lowerLeft = new PdfPoint(minX, minY);
                PdfPoint lowerRight = new PdfPoint(maxX, minY);
                PdfPoint upperLeft = new PdfPoint(minX, maxY);
                PdfPoint upperRight = new PdfPoint(maxX, maxY);

                // All four corners are transformed before taking minimum and maximum, so a rotated
                // box still gets a complete axis-aligned device rectangle.
                lowerLeft = versionInitialized.CTM.TransformPoint(lowerLeft);
                lowerRight = versionInitialized.CTM.TransformPoint(lowerRight);
                upperLeft = versionInitialized.CTM.TransformPoint(upperLeft);
                upperRight = versionInitialized.CTM.TransformPoint(upperRight);

                lowerLeft = renderingMatrix.TransformPoint(lowerLeft);
                lowerRight = renderingMatrix.TransformPoint(lowerRight);
                upperLeft = renderingMatrix.TransformPoint(upperLeft);
                upperRight = renderingMatrix.TransformPoint(upperRight);

                double left = Math.Min(Math.Min(lowerLeft.X, lowerRight.X), Math.Min(upperLeft.X, upperRight.X));
                double top = Math.Min(Math.Min(lowerLeft.Y, lowerRight.Y), Math.Min(upperLeft.Y, upperRight.Y));
                double right = Math.Max(Math.Max(lowerLeft.X, lowerRight.X), Math.Max(upperLeft.X, upperRight.X));
                double bottom = Math.Max(Math.Max(lowerLeft.Y, lowerRight.Y), Math.Max(upperLeft.Y, upperRight.Y));
                BoundingBox area = new BoundingBox(left, top, right, bottom);

                Canvas maskCanvas = new Canvas();
                // The canvas is pushed even when the area is empty, so the pop in SaveConfig stays
                // balanced.
                canvasStack.Push(maskCanvas);
                maskCanvas.Width = area.Width;
                maskCanvas.Height = area.Height;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, area.Width, area.Height));
                currentCanvas = maskCanvas;

                // Only a non-empty area records the canvas and bounds on the mask. Shifting TX and
                // TY moves the area into the canvas. For example, with X1 50 and Y1 30, device
                // point (60,40) lands at (10,10).
                if ((area.Width > 0) && (area.Height > 0))
                {
                    softMask.Canvas = maskCanvas;
                    softMask.Bounds = new int[4] { area.X1, area.Y1, area.X2, area.Y2 };

                    renderingMatrix = new PdfMatrix(renderingMatrix);
                    renderingMatrix.TX -= area.X1;
                    renderingMatrix.TY -= area.Y1;

                    baseMatrix = new PdfMatrix(renderingMatrix);                   
                }

                // For luminosity masks the canvas background is the backdrop color, converted
                // through the group's color space or gray when the group has none. Places where
                // the mask content draws nothing then get the backdrop's brightness.
                if (softMask.Luminosity)
                {
                    if (softMask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                        if (colorSpace == null)
                            colorSpace = new PdfGrayColorSpace();

                        byte[] backdrop = new byte[3];
                        colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);
                        currentCanvas.Background = new SolidColorBrush(Color.FromArgb(255, backdrop[0], backdrop[1], backdrop[2]));
                    }
                    
                }
                versionInitialized = fontHandle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveConfig(PdfRenderingGraphicsState state)
        {
            if (state.ShowForm != null)
            {
                base.SaveConfig(state);
                canvasStack.Pop();
                currentCanvas = canvasStack.Peek();

                Rendering.Xaml.XamlCanvasState canvasState = (Rendering.Xaml.XamlCanvasState)currentCanvas.Tag;
                renderingMatrix = canvasState.QVRenderingMatrix;
                baseMatrix = baseMatrices.Pop();

                // A null Canvas means DisableGroup found an empty area. The matrices are still
                // restored but no bitmap is made.
                if (state.ShowForm.Canvas != null)
                {
                    Canvas maskCanvas = state.ShowForm.Canvas as Canvas;

                    int width = (int)(maskCanvas.Width + 0.5);
                    int height = (int)(maskCanvas.Height + 0.5);

                    // Rendering at 96 dpi keeps one pixel per WPF unit. Measure and Arrange run
                    // layout on the detached canvas before Render draws it.
                    RenderTargetBitmap renderTarget = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
                    maskCanvas.Measure(new Size(width, height));
                    maskCanvas.Arrange(new Rect(0, 0, width, height));
                    maskCanvas.UpdateLayout();
                    renderTarget.Render(maskCanvas);

                    WriteableBitmap bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
                    bitmap.Lock();

                    renderTarget.CopyPixels(new Int32Rect(0, 0, width, height), bitmap.BackBuffer, bitmap.BackBufferStride * bitmap.PixelHeight, bitmap.BackBufferStride);

                    bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
                    bitmap.Unlock();

                    // Luminosity becomes alpha as the plain mean of the three color bytes. For
                    // example, (255,255,0) gives 170.
                    if (state.ShowForm.Luminosity)
                    {
                        byte[] pixels = new byte[width * height * 4];
                        bitmap.CopyPixels(pixels, width * 4, 0);

                        for (int index = 0; index < pixels.Length; index += 4)
                            pixels[index + 3] = (byte)((pixels[index] + pixels[index + 1] + pixels[index + 2]) / 3);

                        bitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, width * 4, 0);
                    }

                    if (state.ShowForm.TransferFunction != null)
                    {
                        // The cache is keyed by alpha byte, so the transfer function runs at most
                        // 256 times. For example, alpha 128 is evaluated once with input 128/255.
                        Dictionary<byte, byte> cache = new Dictionary<byte, byte>();
                        PdfFunction transfer = state.ShowForm.TransferFunction;
                        byte[] alphaPixels = new byte[width * height * 4];
                        bitmap.CopyPixels(alphaPixels, width * 4, 0);

                        double[] input = new double[1];
                        double[] output;

                        for (int index = 0; index < alphaPixels.Length; index += 4)
                        {
                            if (cache.ContainsKey(alphaPixels[index + 3]))
                                alphaPixels[index + 3] = cache[alphaPixels[index + 3]];
                            else
                            {
                                byte sourceAlpha = alphaPixels[index + 3];
                                input[0] = sourceAlpha / 255.0;
                                output = transfer.Calculate(input);
                                alphaPixels[index + 3] = (byte)(output[0] * 255.0 + 0.5);
                                cache[sourceAlpha] = alphaPixels[index + 3];
                            }
                        }

                        bitmap.WritePixels(new Int32Rect(0, 0, width, height), alphaPixels, width * 4, 0);
                    }
                    // Mask.Canvas changes type here, from the Canvas set by DisableGroup to this
                    // WriteableBitmap, which the masked drawing code casts back.
                    state.ShowForm.Canvas = bitmap;
                }
                versionInitialized = fontHandle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinDisk(PdfRenderingGraphicsState state)
        {
            // No canvas, clip counter or matrix changes here. Only the base work runs, then the
            // versionInitialized assignment.
            base.JoinDisk(state);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchToolbox(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.SearchToolbox(bbox, matrix, state, group);
            versionInitialized = fontHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleAssistant(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            base.ToggleAssistant(state, group);
            versionInitialized = fontHandle;
        }

        #endregion Methods

        /// <summary>
        /// Rasterizes any element at the given scale and writes it as a BMP file. File.Create
        /// replaces an existing file with the same name.
        /// </summary>
        internal static void RebuildForm(FrameworkElement element, double scaleX, double scaleY, string fileName)
        {
            // Output pixel size is the element size times the scale, rounded. For example, width
            // 612 at scale 2 gives 1224.
            int width = (int)((scaleX * element.Width) + 0.5);
            int height = (int)((scaleY * element.Height) + 0.5);

            RenderTargetBitmap renderTarget = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
            // The LayoutTransform is set after Arrange, so UpdateLayout runs layout again with the
            // scale before Render. The transform stays on the element afterwards.
            element.LayoutTransform = new ScaleTransform(scaleX, scaleY);
            element.UpdateLayout();
            renderTarget.Render(element);

            BitmapFrame frame = BitmapFrame.Create(renderTarget);
            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(frame);

            System.IO.FileStream stream = System.IO.File.Create(fileName);
            encoder.Save(stream);
            stream.Flush();
            stream.Close();
        }
    }
}
