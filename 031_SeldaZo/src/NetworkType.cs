/*
 * Converts drawing callbacks from the rendering base class into a tree of WPF elements. Strokes
 * and fills become Path shapes, shadings and images become Image elements, and stencil images
 * become two-colour indexed bitmaps, all added to whichever Canvas is current. Clips, pattern
 * cells and soft masks each push a child Canvas onto canvasStack, and clips are counted per saved
 * state in clipCounts so JoinConfig can pop exactly those canvases on restore. Drawing calls map
 * user space to canvas pixels with pageMatrix multiplied by the current CTM. Pattern and soft-mask
 * drawing swap pageMatrix for a local one and keep the old one in the parent canvas Tag, so their
 * begin and end calls must be paired.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Xaml;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Shapes;

namespace SeldaZo
{
    internal class NetworkType : TextFileType
    {
        /// <summary>
        /// Page size after rotation; width and height are swapped for quarter turns, and every
        /// full-page canvas and clip rectangle uses these values.
        /// </summary>
        private double pageWidth;
        private double pageHeight;
        /// <summary>
        /// Scratch output for ConvertToRgb; only its first three bytes are read here, as red, green
        /// and blue.
        /// </summary>
        private byte[] rgbBuffer;
        /// <summary>
        /// Bounds of the latest clip in page pixels; shadings and tiling patterns are painted only
        /// within this rectangle, and JoinConfig widens it back to the full page.
        /// </summary>
        private Rect clipBounds;
        private PdfRendererSettings settings;
        /// <summary>
        /// Canvases in nesting order, with the page root at the bottom; the top entry is normally
        /// currentCanvas.
        /// </summary>
        private Stack<Canvas> canvasStack;
        /// <summary>
        /// One counter per saved graphics state, held in a one-element array so the top entry can
        /// be incremented in place through Peek; it records how many clip canvases were pushed at
        /// that level.
        /// </summary>
        private Stack<int[]> clipCounts;
        private Canvas currentCanvas;
        /// <summary>
        /// Canvas made by the latest text clip, so later text clip paths are unioned into its Clip
        /// instead of nesting new canvases; cleared on restore.
        /// </summary>
        private Canvas textClipCanvas;
        /// <summary>
        /// Maps user space to the current canvas's pixels; replaced while a pattern cell or soft
        /// mask is being drawn.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Base transform for placing tiling-pattern cells; it follows pageMatrix for soft masks
        /// but is left unchanged when a pattern cell starts.
        /// </summary>
        private PdfMatrix patternMatrix;
        /// <summary>
        /// Saved patternMatrix values, pushed when a soft mask starts and popped when it ends.
        /// </summary>
        private Stack<PdfMatrix> patternMatrices = new Stack<PdfMatrix>();

        /// <summary>
        /// Builds the root page canvas clipped to the page, the initial page transform, and the
        /// clip counter for the outermost level.
        /// </summary>
        internal NetworkType(PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation) : base(null)
        {
            this.settings = settings;
            canvasStack = new Stack<Canvas>();
            Canvas rootCanvas = new Canvas();
            canvasStack.Push(rootCanvas);
            // Only 0 and ±180 keep the box orientation; any other rotation value swaps width and
            // height.
            if (rotation == 0 || (rotation == 180 || rotation == -180))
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
            rootCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));
            pageMatrix = ToggleCondition(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            patternMatrix = new PdfMatrix(pageMatrix);
            currentCanvas = rootCanvas;
            rgbBuffer = new byte[16384];
            clipCounts = new Stack<int[]>();
            // Counter for clips made before any save, so OpenWindow and ReplaceDirectory have an
            // entry to Peek before the first save.
            clipCounts.Push(new int[1]);
            clipBounds = new Rect(0, 0, pageWidth, pageHeight);
        }

        /// <summary>
        /// Returns the canvas on top of the stack; once all clip, pattern and mask canvases have
        /// been popped, this is the root page canvas made in the constructor.
        /// </summary>
        internal Canvas ResolveView()
        {
            return canvasStack.Peek();
        }

        /// <summary>
        /// Builds the transform from user space to page pixels for a page box and rotation,
        /// negating y so the page is drawn with y growing downward. Quarter turns add a ±90
        /// rotation, 180 mirrors x, and each case translates by a corner of the box; rotations not
        /// listed return the identity. scaleX and scaleY stay 1, so no scaling beyond the sign
        /// flips is applied.
        /// </summary>
        internal PdfMatrix ToggleCondition(double llx, double lly, double urx, double ury, int rotation)
        {
            double scaleX = 1;
            double scaleY = 1;
            PdfMatrix matrix = new PdfMatrix();
            switch (rotation)
            {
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
                case 270:
                case -90:
                    matrix.Rotate(-90);
                    matrix.Scale(scaleX, -scaleY);
                    matrix.Translate(-urx, -ury);
                    break;
                case 0:
                    matrix.Translate(-llx, ury);
                    matrix.Scale(scaleX, -scaleY);
                    break;
            }
            return matrix;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildServer(PdfRenderingGraphicsState state)
        {
            // The base save comes first, then a fresh zero counter is pushed so clips made at this
            // new level can be undone by the matching JoinConfig.
            base.BatchBuildServer(state);
            clipCounts.Push(new int[1]);
            // Resets activeNode from captionCount after the base call, as the other overrides here
            // do before returning.
            activeNode = captionCount;
        }

        /// <summary>
        /// On restore, pops as many canvases as clips were opened at the level being left. For
        /// example, two clips after a save push two canvases and raise the counter to 2, and this
        /// loop pops both, returning to the canvas that was current at the save.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinConfig(PdfRenderingGraphicsState state)
        {
            base.JoinConfig(state);
            // With no counter left, nothing is popped and only the resets below take place.
            if (clipCounts.Count > 0)
            {
                int[] count = clipCounts.Pop();
                while (count[0] > 0)
                {
                    canvasStack.Pop();
                    --count[0];
                }
            }
            currentCanvas = canvasStack.Peek();
            // The clip rectangle goes back to the whole page and the text clip canvas is dropped,
            // so the next text clip starts a new canvas.
            clipBounds = new Rect(0, 0, pageWidth, pageHeight);
            textClipCanvas = null;
            activeNode = captionCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessNetwork(PdfRenderingGraphicsState state)
        {
            // Forwards to the base class and then refreshes activeNode from captionCount.
            base.ProcessNetwork(state);
            activeNode = captionCount;
        }

        /// <summary>
        /// Strokes a path: skipped when graphics rendering is off; otherwise builds a WPF Path
        /// whose colour, width, joins, caps and dashes come from the graphics state, and adds it to
        /// the current canvas, inside an opacity-mask canvas when a soft mask is active.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.ResolveMemory(path, state, isText);
            // Converts the current colour into the first three bytes of rgbBuffer.
            activeNode.ColorSpace.ConvertToRgb(activeNode.Color, 0, rgbBuffer, 0);
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(activeNode.CTM);
            double lineWidth = state.LineWidth;
            // scale comes from the combined matrix through EditEmulator; when lineWidth times
            // scale falls below 0.3, lineWidth becomes 1 / scale so the product is exactly 1. For
            // example, width 0.1 at scale 2 gives 0.2, so lineWidth becomes 0.5 and draws at 1
            // pixel.
            double scale = PaneEventArgs.EditEmulator(matrix);
            if (lineWidth * scale < 0.3)
            {
                lineWidth = 1.0 / scale;
            }
            // Geometry is built with an identity matrix and the real transform goes into
            // RenderTransform below, so the stroke thickness, given in user units, is scaled
            // together with the path.
            System.Windows.Shapes.Path shape = CommandConverter.ConnectOptions(activeNode.DisplayItem as GraphicPath, new PdfMatrix(), true, false, FillRule.EvenOdd);
            // Alpha from 0 to 1 is rounded to a byte: 0.5 gives 0.5 × 255 + 0.5 = 128.
            shape.Stroke = new SolidColorBrush(Color.FromArgb((byte)(state.StrokeAlpha * 255 + 0.5), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            shape.StrokeThickness = lineWidth;
            shape.StrokeMiterLimit = state.MiterLimit;
            // urlList and colorHeader are lookup arrays indexed by the numeric line join and line
            // cap values.
            shape.StrokeLineJoin = CommandConverter.urlList[(int)state.LineJoin];
            shape.StrokeStartLineCap = CommandConverter.colorHeader[(int)state.LineCap];
            shape.StrokeEndLineCap = CommandConverter.colorHeader[(int)state.LineCap];
            // A null or empty dash array leaves the stroke solid.
            if (state.DashPattern != null && state.DashPattern.Length != 0)
            {
                shape.StrokeDashArray = new DoubleCollection(state.DashPattern);
                shape.StrokeDashOffset = state.DashPhase;
                shape.StrokeDashCap = CommandConverter.colorHeader[(int)state.LineCap];
            }
            shape.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            // Once a soft mask has been rendered, its WriteableBitmap becomes the opacity mask of
            // a full-page wrapper canvas that holds the shape.
            if (state.HideNetwork != null && state.HideNetwork.Canvas != null)
            {
                Canvas maskCanvas = new Canvas();
                maskCanvas.Width = pageWidth;
                maskCanvas.Height = pageHeight;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));
                ImageBrush maskBrush = new ImageBrush();
                maskBrush.ImageSource = state.HideNetwork.Canvas as WriteableBitmap;
                // Bounds holds x1, y1, x2, y2, so the mask image is placed at (x1, y1) with size
                // x2 − x1 by y2 − y1, in absolute page units.
                maskBrush.Viewport = new Rect(state.HideNetwork.Bounds[0], state.HideNetwork.Bounds[1], state.HideNetwork.Bounds[2] - state.HideNetwork.Bounds[0], state.HideNetwork.Bounds[3] - state.HideNetwork.Bounds[1]);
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
            activeNode = captionCount;
        }

        /// <summary>
        /// Fills a path with a solid colour. Text and graphics are gated separately, by RenderText
        /// and RenderGraphics. Unlike the stroke method, the transform is built into the geometry
        /// here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (!settings.RenderGraphics && !isText)
            {
                return;
            }
            // Text fills stop here when text rendering is off.
            if (!settings.RenderText & isText)
            {
                return;
            }
            base.ExtractPath(path, state, fillMode, isText);
            activeNode.ColorSpace.ConvertToRgb(activeNode.Color, 0, rgbBuffer, 0);
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(activeNode.CTM);
            // Bit 0x02 of the flags picks one of two fill rules from propStoreAvailable: flags
            // containing 0x02 give index 1, otherwise index 0.
            System.Windows.Shapes.Path shape = CommandConverter.ConnectOptions(activeNode.DisplayItem as GraphicPath, matrix, false, true, CommandConverter.propStoreAvailable[((int)activeNode.Flags & 0x02) >> 1 & 1]);
            shape.Fill = new SolidColorBrush(Color.FromArgb((byte)(state.FillAlpha * 255 + 0.5), rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]));
            // Same opacity-mask wrapping as in the stroke method.
            if (state.HideNetwork != null && state.HideNetwork.Canvas != null)
            {
                Canvas maskCanvas = new Canvas();
                maskCanvas.Width = pageWidth;
                maskCanvas.Height = pageHeight;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, pageWidth, pageHeight));
                ImageBrush maskBrush = new ImageBrush();
                maskBrush.ImageSource = state.HideNetwork.Canvas as WriteableBitmap;
                maskBrush.Viewport = new Rect(state.HideNetwork.Bounds[0], state.HideNetwork.Bounds[1], state.HideNetwork.Bounds[2] - state.HideNetwork.Bounds[0], state.HideNetwork.Bounds[3] - state.HideNetwork.Bounds[1]);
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
            activeNode = captionCount;
        }

        /// <summary>
        /// Applies a clip path. A text clip that follows an earlier text clip at the same level is
        /// unioned into that canvas's Clip; otherwise a full-page canvas clipped to the path is
        /// pushed, nested inside the current one and made current, and the level's counter goes up
        /// so JoinConfig can pop it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            base.OpenWindow(path, state, fillMode, isText);
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(activeNode.CTM);
            System.Windows.Shapes.Path clipPath = CommandConverter.ConnectOptions(activeNode.DisplayItem as GraphicPath, matrix, false, true, CommandConverter.propStoreAvailable[((int)activeNode.Flags & 0x02) >> 1 & 1]);
            // clipBounds becomes the bounding box of the clip geometry, which later limits
            // shadings and pattern cells.
            clipBounds = clipPath.Data.Bounds;
            if (isText && textClipCanvas != null)
            {
                // Union, not intersection: each further text clip path adds area to the combined
                // clip.
                CombinedGeometry combined = new CombinedGeometry(GeometryCombineMode.Union, textClipCanvas.Clip, clipPath.Data);
                textClipCanvas.Clip = combined;
                clipBounds = combined.Bounds;
            }
            else
            {
                // Raises the top counter in place; JoinConfig pops one canvas per count.
                ++clipCounts.Peek()[0];
                Canvas clipCanvas = new Canvas();
                canvasStack.Push(clipCanvas);
                clipCanvas.Width = pageWidth;
                clipCanvas.Height = pageHeight;
                clipCanvas.Clip = clipPath.Data;
                currentCanvas.Children.Add(clipCanvas);
                Canvas.SetLeft(clipCanvas, 0);
                Canvas.SetTop(clipCanvas, 0);
                currentCanvas = clipCanvas;
                if (isText)
                {
                    textClipCanvas = clipCanvas;
                }
            }
            activeNode = captionCount;
        }

        /// <summary>
        /// Clips to the outline of a stroked path: the path is widened by a Pen matching the stroke
        /// state, and the widened area becomes the Clip of a new canvas that is pushed and counted
        /// like any other clip.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            base.ReplaceDirectory(path, state);
            ++clipCounts.Peek()[0];
            Canvas clipCanvas = new Canvas();
            canvasStack.Push(clipCanvas);
            clipCanvas.Width = pageWidth;
            clipCanvas.Height = pageHeight;
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(activeNode.CTM);
            // The stroke width is scaled by M11, or by M12 when M11 is almost zero as under a
            // quarter turn, and kept at least 1 pixel. For example, width 0.5 with M11 = 0 and M12
            // = −3 gives |0.5 × −3| = 1.5.
            double scale = matrix.M11;
            if (Math.Abs(scale) < 0.0001)
            {
                scale = matrix.M12;
            }
            double thickness = Math.Abs(state.LineWidth * scale);
            if (thickness < 1.0)
            {
                thickness = 1.0;
            }
            System.Windows.Shapes.Path strokePath = CommandConverter.ConnectOptions(activeNode.DisplayItem as GraphicPath, matrix, true, false, FillRule.EvenOdd);
            Pen pen = new Pen();
            pen.Thickness = thickness;
            pen.MiterLimit = state.MiterLimit;
            pen.LineJoin = CommandConverter.urlList[(int)state.LineJoin];
            pen.StartLineCap = CommandConverter.colorHeader[(int)state.LineCap];
            pen.EndLineCap = CommandConverter.colorHeader[(int)state.LineCap];
            if (state.DashPattern != null && state.DashPattern.Length != 0)
            {
                pen.DashStyle = new DashStyle(state.DashPattern, state.DashPhase);
                pen.DashCap = CommandConverter.colorHeader[(int)state.LineCap];
            }
            PathGeometry clipGeometry = strokePath.Data.GetWidenedPathGeometry(pen);
            clipCanvas.Clip = clipGeometry;
            clipBounds = clipGeometry.Bounds;
            currentCanvas.Children.Add(clipCanvas);
            Canvas.SetLeft(clipCanvas, 0);
            Canvas.SetTop(clipCanvas, 0);
            currentCanvas = clipCanvas;
            activeNode = captionCount;
        }

        /// <summary>
        /// Paints a shading into an ARGB bitmap sized to the visible area and places it as an
        /// Image. The area starts as clipBounds and is narrowed to the shading's transformed Bbox
        /// when that box is non-empty; an empty intersection draws nothing. The shading type from
        /// the dictionary picks the PluginContext routine; types 6 and 7 and other values leave the
        /// bitmap as it is, showing only the background fill if one was set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearTeltanex(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isText)
        {
            if (!settings.RenderGraphics)
            {
                return;
            }
            base.ClearTeltanex(shading, state, flag, isText);
            // A shading without a colour space is dropped after the base call.
            if (shading.ColorSpace == null)
            {
                return;
            }
            PdfMatrix shadingMatrix = new PdfMatrix(pageMatrix);
            shadingMatrix.Multiply(shading.CTM);
            // BoundingBox takes the edges of clipBounds; its Width and Height are used as whole
            // pixel sizes below.
            BoundingBox bounds = new BoundingBox(clipBounds.Left, clipBounds.Top, clipBounds.Right, clipBounds.Bottom);
            byte[] background = null;
            if (shading.UseBackground)
            {
                background = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
            }
            // The shading's Bbox is used only when x1 < x2 and y1 < y2; otherwise the shading
            // covers the whole clip rectangle.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] bboxRect = shadingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
                BoundingBox bboxBounds = new BoundingBox(bboxRect[0], bboxRect[1], bboxRect[2], bboxRect[3]);
                bounds = BoundingBox.Intersect(bounds, bboxBounds);
                if (bounds.Width == 0 || bounds.Height == 0)
                {
                    return;
                }
            }
            // Moves the area so its top-left corner becomes the bitmap's (0, 0): an area from
            // (100, 50) to (300, 150) becomes a 200 × 100 surface.
            PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);
            double[] surfaceRect = surfaceMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            BoundingBox surfaceBounds = new BoundingBox(surfaceRect[0], surfaceRect[1], surfaceRect[2], surfaceRect[3]);
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(surfaceBounds.Width, surfaceBounds.Height);
            // Combines that shift with the shading's page transform, so the shading routines draw
            // directly in surface pixels.
            surfaceMatrix.Multiply(shadingMatrix);
            if (background != null)
            {
                // −16777216 is 0xFF000000 as a signed int, that is alpha 255; adding R << 16, G <<
                // 8 and B gives one opaque ARGB pixel, so RGB (255, 0, 0) becomes 0xFFFF0000.
                int argb = unchecked(-16777216 + (background[0] << 16) + (background[1] << 8) + background[2]);
                for (int i = 0; i < surface.Bitmap.Length; ++i)
                {
                    surface.Bitmap[i] = argb;
                }
            }
            int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);
            switch (shadingType)
            {
                case 1:
                    // Each routine gets the current alpha scaled to 0–255 and rounded, so 0.5
                    // becomes 128.
                    PluginContext.ConnectOptions(shading, surface, surfaceMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    break;
                case 2:
                    PluginContext.SortBookmark(shading, surface, surfaceMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    break;
                case 3:
                    PluginContext.ListBitmap(shading, surface, surfaceMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    break;
                case 4:
                    PluginContext.SearchAspect(shading, surface, surfaceMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    break;
                case 5:
                    PluginContext.DisconnectPage(shading, surface, surfaceMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    break;
                case 6:
                case 7:
                    break;
            }
            // The int pixels are written as Bgra32, 4 bytes per pixel per row; on little-endian
            // machines an ARGB int lies in memory as B, G, R, A.
            Int32Rect rect = new Int32Rect(0, 0, surfaceBounds.Width, surfaceBounds.Height);
            WriteableBitmap bitmap = new WriteableBitmap(surfaceBounds.Width, surfaceBounds.Height, 96, 96, PixelFormats.Bgra32, null);
            bitmap.WritePixels(rect, surface.Bitmap, surfaceBounds.Width * 4, 0);
            Image image = new Image();
            image.Source = bitmap;
            currentCanvas.Children.Add(image);
            // Placed at the area's top-left on the canvas, undoing the shift applied to the
            // surface.
            Canvas.SetLeft(image, bounds.X1);
            Canvas.SetTop(image, bounds.Y1);
            activeNode = captionCount;
        }

        /// <summary>
        /// Draws a decoded image from its first strip. A strip of exactly width × height × 4 bytes
        /// is read as Bgra32; otherwise, without a palette it is read as packed Rgb24, and with a
        /// palette as 1, 2, 4 or 8 bit indexed pixels. For any other bit depth bitmap stays null,
        /// and the Image element is still added without a source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachDevice(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }
            base.DetachDevice(image, state);
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(activeNode.CTM);
            ImageRenderingSurface surface = image.Image as ImageRenderingSurface;
            PdfImageStream imageStream = surface.VisualImage.ImageStream as PdfImageStream;
            WriteableBitmap bitmap = null;
            Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);
            if (imageStream.Strips[0].Length == surface.Width * surface.Height * 4)
            {
                bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Bgra32, null);
                bitmap.WritePixels(rect, imageStream.Strips[0], image.Image.Width * 4, 0);
            }
            else if (surface.VisualImage.Palette == null)
            {
                bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Rgb24, null);
                bitmap.WritePixels(rect, imageStream.Strips[0], image.Image.Width * 3, 0);
            }
            else
            {
                // Stride is bytes per row rounded up: at 1 bit per pixel, a 10-pixel row needs (10
                // + 7) / 8 = 2 bytes.
                int stride = 0;
                int paletteSize = 0;
                PixelFormat format = PixelFormats.Default;
                switch (surface.VisualImage.BitsPerComponent)
                {
                    case 1:
                        stride = (image.Image.Width + 7) / 8;
                        paletteSize = 2;
                        format = PixelFormats.Indexed1;
                        break;
                    case 2:
                        stride = (image.Image.Width + 3) / 4;
                        paletteSize = 4;
                        format = PixelFormats.Indexed2;
                        break;
                    case 4:
                        stride = (image.Image.Width + 1) / 2;
                        paletteSize = 16;
                        format = PixelFormats.Indexed4;
                        break;
                    case 8:
                        stride = image.Image.Width;
                        paletteSize = 256;
                        format = PixelFormats.Indexed8;
                        break;
                }
                if (stride != 0)
                {
                    List<Color> colors = new List<Color>();
                    for (int i = 0; i < paletteSize; ++i)
                    {
                        // Palette entries take 4 bytes each, read as R, G, B, A and passed to
                        // FromArgb as A, R, G, B.
                        colors.Add(Color.FromArgb(surface.VisualImage.Palette[4 * i + 3], surface.VisualImage.Palette[4 * i], surface.VisualImage.Palette[4 * i + 1], surface.VisualImage.Palette[4 * i + 2]));
                    }
                    BitmapPalette palette = new BitmapPalette(colors);
                    bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, format, palette);
                    bitmap.WritePixels(rect, imageStream.Strips[0], stride, 0);
                }
            }
            Image imageElement = new Image();
            imageElement.Source = bitmap;
            imageElement.Opacity = state.FillAlpha;
            // Squeezes the pixel grid into the unit square and flips y, so pixel (0, 0) goes to
            // (0, 1) and (width, height) to (1, 0); images are drawn into the unit square of user
            // space, and multiplied into the page transform this places the bitmap where the CTM
            // puts that square.
            PdfMatrix unitMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);
            matrix.Multiply(unitMatrix);
            imageElement.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            currentCanvas.Children.Add(imageElement);
            activeNode = captionCount;
        }

        /// <summary>
        /// Draws a 1-bit stencil image through a two-entry Indexed1 palette: index 1 takes the
        /// current fill colour at full alpha and index 0 is transparent. Rows are (width + 7) / 8
        /// bytes, and placement uses the same unit-square matrix as DetachDevice.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractPlugin(GraphicImage image, PdfRenderingGraphicsState state)
        {
            if (!settings.RenderImages)
            {
                return;
            }
            base.ExtractPlugin(image, state);
            PdfMatrix matrix = new PdfMatrix(pageMatrix);
            matrix.Multiply(activeNode.CTM);
            activeNode.ColorSpace.ConvertToRgb(activeNode.Color, 0, rgbBuffer, 0);
            PdfImageStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream as PdfImageStream;
            Int32Rect rect = new Int32Rect(0, 0, image.Image.Width, image.Image.Height);
            BitmapPalette palette = new BitmapPalette(new List<Color>() { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, rgbBuffer[0], rgbBuffer[1], rgbBuffer[2]) });
            WriteableBitmap bitmap = new WriteableBitmap(image.Image.Width, image.Image.Height, 96, 96, PixelFormats.Indexed1, palette);
            bitmap.WritePixels(rect, imageStream.Strips[0], (image.Image.Width + 7) / 8, 0);
            Image imageElement = new Image();
            imageElement.Source = bitmap;
            imageElement.Opacity = state.FillAlpha;
            PdfMatrix unitMatrix = new PdfMatrix(1.0 / image.Image.Width, 0, 0, -1.0 / image.Image.Height, 0, 1);
            matrix.Multiply(unitMatrix);
            imageElement.RenderTransform = new MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            currentCanvas.Children.Add(imageElement);
            activeNode = captionCount;
        }

        /// <summary>
        /// Starts drawing a tiling pattern's cell. pageMatrix is saved in the current canvas Tag, a
        /// canvas sized to the cell's transformed Bbox is pushed and made current, and pageMatrix
        /// is swapped for a transform that puts the cell at that canvas's origin. FormatStub must
        /// follow to pop the canvas and restore pageMatrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeAssistant(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            base.FreeAssistant(pattern, state);
            XamlCanvasState canvasState = new XamlCanvasState();
            canvasState.QVRenderingMatrix = pageMatrix;
            currentCanvas.Tag = canvasState;
            PdfMatrix tileMatrix = new PdfMatrix(pattern.Matrix);
            tileMatrix.Multiply(pageMatrix);
            double[] bbox = pattern.Bbox;
            double[] tileRect = tileMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // Keeps only the size: the rectangle moves to start at (0, 0), so (40, 60, 90, 100)
            // becomes (0, 0, 50, 40).
            tileRect[2] -= tileRect[0];
            tileRect[0] = 0;
            tileRect[3] -= tileRect[1];
            tileRect[1] = 0;
            bbox = pattern.Bbox;
            bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            bbox = pageMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
            // MapRectangle maps the cell's page-space box onto that zero-based rectangle, and
            // combining it with pageMatrix gives the transform from user space into the cell
            // canvas.
            PdfMatrix patternSpace = MapRectangle(bbox, tileRect);
            patternSpace.Multiply(pageMatrix);
            // Width and height round to the nearest pixel: 49.6 becomes 50.
            int width = (int)(tileRect[2] - tileRect[0] + 0.5);
            int height = (int)(tileRect[3] - tileRect[1] + 0.5);
            Canvas tileCanvas = new Canvas();
            canvasStack.Push(tileCanvas);
            tileCanvas.Width = width;
            tileCanvas.Height = height;
            tileCanvas.Clip = new RectangleGeometry(new Rect(0, 0, width, height));
            currentCanvas = tileCanvas;
            pageMatrix = patternSpace;
            activeNode = captionCount;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix with no rotation that sends source corner 1 to
        /// target corner 1 and corner 2 to corner 2. For x from 10 to 30 onto 0 to 40, M11 = (0 −
        /// 40) / (10 − 30) = 2 and TX = 0 − 10 × 2 = −20, so 10 maps to 0 and 30 to 40. An extent
        /// under 0.001 keeps the scale at 1 instead of dividing by almost zero.
        /// </summary>
        private PdfMatrix MapRectangle(double[] source, double[] target)
        {
            const int x1 = 0, y1 = 1, x2 = 2, y2 = 3;
            PdfMatrix matrix = new PdfMatrix();
            double extent = source[x1] - source[x2];
            matrix.M11 = Math.Abs(extent) < 0.001f ? 1 : (target[x1] - target[x2]) / extent;
            extent = source[y1] - source[y2];
            matrix.M22 = Math.Abs(extent) < 0.001f ? 1 : (target[y1] - target[y2]) / extent;
            matrix.TX = target[x1] - (source[x1] * matrix.M11);
            matrix.TY = target[y1] - (source[y1] * matrix.M22);
            matrix.M12 = 0;
            matrix.M21 = 0;
            return matrix;
        }

        /// <summary>
        /// Ends the pattern cell: the cell canvas is popped and given to the pattern, and the
        /// parent canvas becomes current again with the pageMatrix that FreeAssistant saved in its
        /// Tag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatStub(GraphicPattern pattern)
        {
            base.FormatStub(pattern);
            pattern.Canvas = canvasStack.Pop();
            currentCanvas = canvasStack.Peek();
            XamlCanvasState canvasState = currentCanvas.Tag as XamlCanvasState;
            pageMatrix = canvasState.QVRenderingMatrix;
            activeNode = captionCount;
        }

        /// <summary>
        /// Fills the current clip rectangle with copies of a pattern cell. The method finds the
        /// columns and rows of cells that can touch clipBounds, then adds one Rectangle covering
        /// them, painted with a VisualBrush that tiles the cell canvas built between FreeAssistant
        /// and FormatStub.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix transform, bool isStroke)
        {
            if (settings.RenderGraphics == false)
            {
                return;
            }

            base.UncheckTextFile(path, state, transform, isStroke);

            // The stroke or the fill pattern, chosen by isStroke.
            GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;

            BoundingBox bounds = new BoundingBox(this.clipBounds.Left, this.clipBounds.Top, this.clipBounds.Right, this.clipBounds.Bottom);

            // With no visible clip area there is nothing to tile.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            PdfMatrix tileMatrix = new PdfMatrix(this.patternMatrix);
            tileMatrix.Multiply(pattern.Matrix);

            // aligned holds when the cell box starts at the origin, is exactly one step wide and
            // high, and tileMatrix passes IsScaled or Is90Rotated; in that case the indices are
            // recomputed below in whole pixels.
            bool aligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (tileMatrix.IsScaled() || tileMatrix.Is90Rotated());

            double[] tileRect = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            // Cell size in pixels, rounded up, with a zero result raised to 1 so the divisions
            // below never divide by zero: a tile 12.2 wide gives 13.
            int cellWidth = (int)System.Math.Ceiling(tileRect[2] - tileRect[0]);
            int cellHeight = (int)System.Math.Ceiling(tileRect[3] - tileRect[1]);

            if (cellWidth == 0)
            {
                cellWidth = 1;
            }

            if (cellHeight == 0)
            {
                cellHeight = 1;
            }

            PdfMatrix inverse = new PdfMatrix(tileMatrix);
            inverse.Invert();

            // Maps the clip rectangle back into pattern space so indices can be counted in steps.
            double[] area = inverse.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // Cell n covers the Bbox shifted by n × XStep, so the first column that can reach the
            // area is floor((area left − Bbox right) / XStep). For an area from 25 to 95, Bbox 0
            // to 10 and XStep 10, columns run from floor(15 / 10) = 1 to ceil(95 / 10) = 10.
            int firstColumn = (int)System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

            // For an aligned grid, indices come from integer pixel offsets from the rounded cell
            // origin. Integer division truncates toward zero, so an edge left of the origin moves
            // down one column: X1 = −5 with origin 0 and cell width 10 gives 0, then −1.
            if (aligned == true)
            {
                int originX = (int)System.Math.Round(tileMatrix.TX);
                int originY = (int)System.Math.Round(tileMatrix.TY);
                firstColumn = (bounds.X1 - originX) / cellWidth;
                if (bounds.X1 < originX)
                {
                    firstColumn--;
                }

                lastColumn = (bounds.X2 - originX) / cellWidth;
                // Uses <=: a right edge exactly at the origin ends in the previous column.
                if (bounds.X2 <= originX)
                {
                    lastColumn--;
                }

                firstRow = (bounds.Y1 - originY) / cellHeight;
                if (bounds.Y1 < originY)
                {
                    firstRow--;
                }

                lastRow = (bounds.Y2 - originY) / cellHeight;
                if (bounds.Y2 <= originY)
                {
                    lastRow--;
                }
            }

            // Rounded pixel position of the first cell; if it lies right of the area's left edge,
            // one more column is added on the left so no gap remains.
            int left = (int)(tileMatrix.TX + (firstColumn * tileWidth) + 0.5);

            if (left > bounds.X1)
            {
                firstColumn--;
            }

            int top = (int)(tileMatrix.TY + (firstRow * tileHeight) + 0.5);
            if (top > bounds.Y1)
            {
                firstRow--;
            }

            // Only the aligned case recomputes the corner after that adjustment; otherwise left
            // and top keep their earlier values.
            if (aligned == true)
            {
                left = (int)(tileMatrix.TX + (firstColumn * tileWidth) + 0.5);
                top = (int)(tileMatrix.TY + (firstRow * tileHeight) + 0.5);
            }

            // Total size covers every counted cell: columns 1 to 10 with 13-pixel cells give 10 ×
            // 13 = 130 pixels.
            int areaWidth = ((lastColumn - firstColumn) + 1) * cellWidth;
            int areaHeight = ((lastRow - firstRow) + 1) * cellHeight;

            if (areaWidth > 0 && areaHeight > 0)
            {
                // Viewbox and Viewport both equal one unrounded tile in absolute units, so the
                // cell canvas repeats at its own size from the rectangle's top-left corner.
                VisualBrush tileBrush = new VisualBrush(pattern.Canvas as Visual);
                tileBrush.Viewbox = new Rect(0, 0, tileWidth, tileHeight);
                tileBrush.ViewboxUnits = BrushMappingMode.Absolute;
                tileBrush.Viewport = new Rect(0, 0, tileWidth, tileHeight);
                tileBrush.ViewportUnits = BrushMappingMode.Absolute;
                tileBrush.TileMode = TileMode.Tile;

                System.Windows.Shapes.Rectangle rectangle = new System.Windows.Shapes.Rectangle();
                rectangle.Width = areaWidth;
                rectangle.Height = areaHeight;
                Canvas.SetLeft(rectangle, left);
                Canvas.SetTop(rectangle, top);
                rectangle.Fill = tileBrush;

                this.currentCanvas.Children.Add(rectangle);
            }

            this.activeNode = this.captionCount;
        }

        /// <summary>
        /// Begins drawing a soft mask's group, only when the state has one. pageMatrix is saved in
        /// the current canvas Tag and patternMatrix on patternMatrices, the mask's bbox is taken to
        /// page space, and a canvas of that size is pushed as current. When that box is non-empty
        /// the mask records the canvas and its bounds, and pageMatrix is shifted so the box's
        /// top-left maps to the canvas origin. DeployControl undoes these steps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreasePlugin(double[] values, PdfRenderingGraphicsState state)
        {
            if (state.HideNetwork != null)
            {
                base.IncreasePlugin(values, state);

                XamlCanvasState canvasState = new XamlCanvasState();
                canvasState.QVRenderingMatrix = this.pageMatrix;
                this.currentCanvas.Tag = canvasState;
                this.patternMatrices.Push(this.patternMatrix);

                // DisplayItem is read as a pair: the soft mask object and its bounding box array.
                object[] maskData = this.activeNode.DisplayItem as object[];

                GraphicSoftMask softMask = maskData[0] as GraphicSoftMask;
                double[] maskBox = maskData[1] as double[];

                // Sorts each pair of coordinates so min and max are right whatever order the box
                // comes in.
                double minX = System.Math.Min(maskBox[0], maskBox[2]);
                double maxX = System.Math.Max(maskBox[0], maskBox[2]);
                double minY = System.Math.Min(maskBox[1], maskBox[3]);
                double maxY = System.Math.Max(maskBox[1], maskBox[3]);

                PdfPoint lowerLeft = new PdfPoint(minX, minY);
                PdfPoint lowerRight = new PdfPoint(maxX, minY);
                PdfPoint upperLeft = new PdfPoint(minX, maxY);
                PdfPoint upperRight = new PdfPoint(maxX, maxY);

                // All four corners go through the CTM and then pageMatrix, because a rotation can
                // make any corner the extreme one; the page box is the min and max of the results.
                lowerLeft = this.activeNode.CTM.TransformPoint(lowerLeft);
                lowerRight = this.activeNode.CTM.TransformPoint(lowerRight);
                upperLeft = this.activeNode.CTM.TransformPoint(upperLeft);
                upperRight = this.activeNode.CTM.TransformPoint(upperRight);

                lowerLeft = this.pageMatrix.TransformPoint(lowerLeft);
                lowerRight = this.pageMatrix.TransformPoint(lowerRight);
                upperLeft = this.pageMatrix.TransformPoint(upperLeft);
                upperRight = this.pageMatrix.TransformPoint(upperRight);

                double left = System.Math.Min(System.Math.Min(lowerLeft.X, lowerRight.X), System.Math.Min(upperLeft.X, upperRight.X));
                double top = System.Math.Min(System.Math.Min(lowerLeft.Y, lowerRight.Y), System.Math.Min(upperLeft.Y, upperRight.Y));
                double right = System.Math.Max(System.Math.Max(lowerLeft.X, lowerRight.X), System.Math.Max(upperLeft.X, upperRight.X));
                double bottom = System.Math.Max(System.Math.Max(lowerLeft.Y, lowerRight.Y), System.Math.Max(upperLeft.Y, upperRight.Y));

                BoundingBox maskBounds = new BoundingBox(left, top, right, bottom);

                Canvas maskCanvas = new Canvas();
                this.canvasStack.Push(maskCanvas);
                maskCanvas.Width = maskBounds.Width;
                maskCanvas.Height = maskBounds.Height;
                maskCanvas.Clip = new RectangleGeometry(new Rect(0, 0, maskBounds.Width, maskBounds.Height));
                this.currentCanvas = maskCanvas;

                if (maskBounds.Width > 0)
                {
                    if (maskBounds.Height > 0)
                    {
                        softMask.Canvas = maskCanvas;
                        softMask.Bounds = new int[] { maskBounds.X1, maskBounds.Y1, maskBounds.X2, maskBounds.Y2 };
                        // A new matrix is built so the one kept in the Tag stays unchanged; the
                        // shift makes page x equal to X1 land at canvas x 0.
                        this.pageMatrix = new PdfMatrix(this.pageMatrix);
                        this.pageMatrix.TX -= maskBounds.X1;
                        this.pageMatrix.TY -= maskBounds.Y1;
                        this.patternMatrix = new PdfMatrix(this.pageMatrix);
                    }
                }

                // For a luminosity mask, the canvas background takes the group's backdrop colour,
                // converted through the group's colour space or gray when it has none.
                if (softMask.Luminosity == true)
                {
                    if (softMask.Canvas != null)
                    {
                        PdfColorSpace colorSpace = ((softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace);
                        if (colorSpace == null)
                        {
                            colorSpace = new PdfGrayColorSpace();
                        }

                        byte[] backdrop = new byte[3];
                        colorSpace.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);

                        this.currentCanvas.Background = new SolidColorBrush(Color.FromArgb(255, backdrop[0], backdrop[1], backdrop[2]));
                    }
                }

                this.activeNode = this.captionCount;
            }
        }

        /// <summary>
        /// Ends a soft mask: pops the mask canvas, restores pageMatrix from the parent's Tag and
        /// patternMatrix from its stack, then renders the mask canvas to a bitmap and stores that
        /// WriteableBitmap in state.HideNetwork.Canvas, where the stroke and fill methods read it
        /// as an opacity mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployControl(PdfRenderingGraphicsState state)
        {
            if (state.HideNetwork != null)
            {
                base.DeployControl(state);

                this.canvasStack.Pop();
                this.currentCanvas = this.canvasStack.Peek();
                XamlCanvasState canvasState = this.currentCanvas.Tag as XamlCanvasState;
                this.pageMatrix = canvasState.QVRenderingMatrix;
                this.patternMatrix = this.patternMatrices.Pop();

                if (state.HideNetwork.Canvas != null)
                {
                    Canvas maskCanvas = state.HideNetwork.Canvas as Canvas;
                    // The canvas size rounds to whole pixels, so 99.5 becomes 100.
                    int width = (int)(maskCanvas.Width + 0.5);
                    int height = (int)(maskCanvas.Height + 0.5);
                    RenderTargetBitmap renderTarget = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

                    // Measure and Arrange lay out the canvas, which is not part of a shown window,
                    // before RenderTargetBitmap draws it.
                    maskCanvas.Measure(new Size(width, height));
                    maskCanvas.Arrange(new Rect(0, 0, width, height));
                    maskCanvas.UpdateLayout();
                    renderTarget.Render(maskCanvas);

                    WriteableBitmap maskBitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
                    maskBitmap.Lock();
                    // Copies the rendered pixels straight into the locked back buffer, then marks
                    // the whole area dirty before unlocking.
                    renderTarget.CopyPixels(new Int32Rect(0, 0, width, height), maskBitmap.BackBuffer, maskBitmap.BackBufferStride * maskBitmap.PixelHeight, maskBitmap.BackBufferStride);
                    maskBitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
                    maskBitmap.Unlock();

                    // Luminosity masks: alpha becomes the plain average of the three colour bytes,
                    // so (255, 0, 0) gives 85.
                    if (state.HideNetwork.Luminosity == true)
                    {
                        byte[] pixels = new byte[(width * height) * 4];
                        maskBitmap.CopyPixels(pixels, (width * 4), 0);
                        for (int i = 0; i < pixels.Length; i += 4)
                        {
                            pixels[i + 3] = (byte)((pixels[i] + pixels[i + 1] + pixels[i + 2]) / 3);
                        }
                        maskBitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, (width * 4), 0);
                    }

                    if (state.HideNetwork.TransferFunction != null)
                    {
                        // Applies the transfer function to every alpha, caching results per input
                        // byte so the function runs at most 256 times. Alpha 128 becomes input
                        // 0.502; an output of 0.25 gives (byte)(63.75 + 0.5) = 64.
                        Dictionary<byte, byte> cache = new Dictionary<byte, byte>();
                        PdfFunction function = state.HideNetwork.TransferFunction;
                        double[] input = new double[1];
                        double[] output;
                        byte[] pixels = new byte[(width * height) * 4];
                        maskBitmap.CopyPixels(pixels, (width * 4), 0);

                        for (int i = 0; i < pixels.Length; i += 4)
                        {
                            byte alpha = pixels[i + 3];
                            if (cache.ContainsKey(alpha) == true)
                            {
                                pixels[i + 3] = cache[alpha];
                            }
                            else
                            {
                                input[0] = alpha / 255d;
                                output = function.Calculate(input);
                                pixels[i + 3] = (byte)((output[0] * 255) + 0.5d);
                                cache[alpha] = pixels[i + 3];
                            }
                        }

                        maskBitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, (width * 4), 0);
                    }

                    state.HideNetwork.Canvas = maskBitmap;
                }

                this.activeNode = this.captionCount;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneDisk(PdfRenderingGraphicsState state)
        {
            // Forwards to the base class and then refreshes activeNode from captionCount.
            base.CloneDisk(state);
            this.activeNode = this.captionCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveActivity(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // Forwards to the base class and then refreshes activeNode from captionCount.
            base.RemoveActivity(bbox, matrix, state, group);
            this.activeNode = this.captionCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveLine(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // Forwards to the base class and then refreshes activeNode from captionCount.
            base.SaveLine(state, group);
            this.activeNode = this.captionCount;
        }

        /// <summary>
        /// Renders an element to a BMP file at a given scale. The bitmap size is the element's
        /// Width and Height times the scale factors, rounded, so 612 × 1.5 gives 918; the element
        /// gets a matching LayoutTransform before rendering, and File.Create creates or overwrites
        /// fileName.
        /// </summary>
        internal static void HideNetwork(FrameworkElement element, double scaleX, double scaleY, string fileName)
        {
            int width = (int)((scaleX * element.Width) + 0.5);
            int height = (int)((scaleY * element.Height) + 0.5);
            RenderTargetBitmap renderTarget = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
            element.LayoutTransform = new ScaleTransform(scaleX, scaleY);
            element.UpdateLayout();
            renderTarget.Render(element);
            BitmapFrame frame = BitmapFrame.Create(renderTarget);
            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(frame);
            FileStream stream = File.Create(fileName);
            encoder.Save(stream);
            stream.Flush();
            stream.Close();
        }
    }
}
