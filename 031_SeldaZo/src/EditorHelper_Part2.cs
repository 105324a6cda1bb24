/*
 * Turns the drawing callbacks of a PDF rendering walk into WPF elements: strokes and fills become
 * Path shapes, clips become nested clipped canvases, shadings and images become Image elements,
 * and tiling patterns become tiled VisualBrush rectangles. All output goes into m_CurrentCanvas,
 * which follows the top of m_CanvasStack. Save and restore callbacks pair up through
 * m_IndexerStack: the save pushes a counter, each clip increments it, and the restore pops that
 * many canvases. Pattern and soft-mask begin callbacks push a canvas and replace the device
 * matrix, storing the old matrix in the parent canvas Tag so the matching end callback can restore
 * it. Most overrides call the base first and finish by resetting activeNode to handlerList.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using MivaFen.Rendering.Xaml;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace SeldaZo
{
    internal partial class EditorHelper
    {

        /// <summary>
        /// Opens a save scope: the fresh counter records how many clip canvases this scope pushes,
        /// so ConnectPage can unwind exactly those.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessNetwork(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {

            base.ProcessNetwork(graphicsState);
            m_IndexerStack.Push(new int[1]);
            activeNode = handlerList;

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectPage(PdfRenderingGraphicsState graphicsState)
        {
            // Closes a save scope by popping as many canvases as clips were counted; for example
            // two clips in the scope leave a count of 2 and pop two canvases, returning drawing to
            // the canvas that was current at the save.
            base.ConnectPage(graphicsState);

            if (m_IndexerStack.Count > 0)
            {
                int[] indexer = m_IndexerStack.Pop();

                while (indexer[0] > 0)
                {
                    Canvas canvas = m_CanvasStack.Pop();
                    indexer[0]--;

                }

            }

            // After unwinding, the clip area is the whole page again and no text clip canvas is
            // open, so later text clips start a new canvas.
            m_CurrentCanvas = m_CanvasStack.Peek();

            m_LastBounds = new System.Windows.Rect(0, 0, m_PageWidth, m_PageHeight);
            m_ClipCanvas = null;

            activeNode = handlerList;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortPackage(MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            base.SortPackage(graphicsState);
            activeNode = handlerList;

        }


        /// <summary>
        /// Stroke callback: draws the path outline with the graphics state pen settings, skipped
        /// entirely when graphics rendering is off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitConnection(MivaFen.Rendering.Core.GraphicPath graphicPath,
                    MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
                    bool isText)
        {

            if (!m_RendererSettings.RenderGraphics)
            {
                return;
            }


            base.SplitConnection(graphicPath, graphicsState, isText);


            activeNode.ColorSpace.ConvertToRgb(activeNode.Color, 0, m_Rgb, 0);


            // Combined device and current-transformation matrix, applied below as a
            // RenderTransform rather than baked into the geometry.
            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(activeNode.CTM);


            double strokeWidth = graphicsState.LineWidth;
            // Keeps hairlines visible: if the width after scaling falls below 0.3 device units,
            // the width becomes 1/scale so it renders one unit thick; for example width 0.1 at
            // scale 2 gives 0.2, so the width becomes 0.5. A zero line width takes this branch
            // too.
            double scale = VectorSerializer.SplitReference(matrix);

            if (strokeWidth * scale < 0.3)
            {
                strokeWidth = 1 / scale;
            }



            // The geometry is built with an identity matrix because the transform is applied
            // afterwards through RenderTransform, which also scales the stroke thickness; that is
            // why strokeWidth above stays in user units.
            Path path = DockingPaneInfo.AllocateXmlFile(activeNode.DisplayItem as MivaFen.Rendering.Core.GraphicPath, new MivaFen.Graphics.PdfMatrix(), true, false, FillRule.EvenOdd);
            // Alpha is rounded to the nearest byte, for example a stroke alpha of 0.5 gives 128;
            // the RGB bytes come from the conversion into m_Rgb above.
            path.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(graphicsState.StrokeAlpha * 255 + 0.5) /* Alpha */, m_Rgb[0],
                                m_Rgb[1],
                                m_Rgb[2]));

            path.StrokeThickness = strokeWidth;
            path.StrokeMiterLimit = graphicsState.MiterLimit;
            // The join and cap tables are indexed by the integer values of the graphics state
            // enums, so their order must match those enums.
            path.StrokeLineJoin = DockingPaneInfo.nextPath[(int)graphicsState.LineJoin];
            path.StrokeStartLineCap = DockingPaneInfo.userDataHeader[(int)graphicsState.LineCap];
            path.StrokeEndLineCap = DockingPaneInfo.userDataHeader[(int)graphicsState.LineCap];


            // A null or empty dash array leaves the stroke solid.
            if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
            {
                DoubleCollection dashes = new DoubleCollection(graphicsState.DashPattern);
                path.StrokeDashArray = dashes;
                path.StrokeDashOffset = graphicsState.DashPhase;
                path.StrokeDashCap = DockingPaneInfo.userDataHeader[(int)graphicsState.LineCap];
            }


            path.RenderTransform = new System.Windows.Media.MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);



            // With a soft mask bitmap present, the path is wrapped in a page-sized clipped canvas
            // whose OpacityMask is that bitmap, placed at the mask bounds in absolute units; mask
            // Bounds hold x1, y1, x2, y2, so bounds 10, 20, 110, 70 give a viewport at 10, 20
            // sized 100 by 50.
            if (graphicsState.ToggleDockingPane != null && graphicsState.ToggleDockingPane.Canvas != null)
            {

                Canvas masked = new Canvas();
                masked.Width = m_PageWidth;
                masked.Height = m_PageHeight;

                RectangleGeometry clip0 = new RectangleGeometry(new System.Windows.Rect(0, 0, m_PageWidth, m_PageHeight));
                masked.Clip = clip0;


                ImageBrush mask = new ImageBrush();
                mask.ImageSource = graphicsState.ToggleDockingPane.Canvas as WriteableBitmap;
                mask.Viewport = new System.Windows.Rect(graphicsState.ToggleDockingPane.Bounds[0], graphicsState.ToggleDockingPane.Bounds[1], graphicsState.ToggleDockingPane.Bounds[2] - graphicsState.ToggleDockingPane.Bounds[0],
                    graphicsState.ToggleDockingPane.Bounds[3] - graphicsState.ToggleDockingPane.Bounds[1]);
                mask.ViewportUnits = BrushMappingMode.Absolute;

                masked.OpacityMask = mask;


                int addedSoFar4 = masked.Children.Add(path);


                int addedSoFar5 = m_CurrentCanvas.Children.Add(masked);


                Canvas.SetLeft(masked, 0);
                Canvas.SetTop(masked, 0);

            }
            else
            {
                int addedSoFar = m_CurrentCanvas.Children.Add(path);
            }

            activeNode = handlerList;
        }


        /// <summary>
        /// Fill callback: paints the path interior with the current colour and fill alpha, using
        /// the same soft-mask wrapping as the stroke callback.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteNode(MivaFen.Rendering.Core.GraphicPath graphicPath, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
                    MivaFen.Graphics.PdfFillMode fillMode, bool isText)
        {

            // Together with the next check, this makes text depend only on RenderText and non-text
            // fills only on RenderGraphics.
            if (!(m_RendererSettings.RenderGraphics || isText))
            {
                return;
            }


            if (!m_RendererSettings.RenderText && isText)
            {
                return;
            }


            base.DeleteNode(graphicPath, graphicsState, fillMode, isText);



            activeNode.ColorSpace.ConvertToRgb(activeNode.Color, 0, m_Rgb, 0);


            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(activeNode.CTM);



            // Unlike the stroke callback, the matrix is baked into the geometry here; bit 1 of
            // Flags selects the fill rule, for example Flags 6 gives (6 & 2) >> 1 = 1.
            Path path = DockingPaneInfo.AllocateXmlFile(activeNode.DisplayItem as MivaFen.Rendering.Core.GraphicPath, matrix, false, true,
                DockingPaneInfo.variableHandle[((int)activeNode.Flags & 2) >> 1 & 1]);
            path.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(graphicsState.FillAlpha * 255 + 0.5) /* Alpha */, m_Rgb[0],
                                m_Rgb[1],
                                m_Rgb[2]));



            if (graphicsState.ToggleDockingPane != null && graphicsState.ToggleDockingPane.Canvas != null)
            {


                Canvas masked = new Canvas();
                masked.Width = m_PageWidth;
                masked.Height = m_PageHeight;

                RectangleGeometry clip0 = new RectangleGeometry(new System.Windows.Rect(0, 0, m_PageWidth, m_PageHeight));
                masked.Clip = clip0;


                ImageBrush mask = new ImageBrush();
                mask.ImageSource = graphicsState.ToggleDockingPane.Canvas as WriteableBitmap;
                mask.Viewport = new System.Windows.Rect(graphicsState.ToggleDockingPane.Bounds[0], graphicsState.ToggleDockingPane.Bounds[1], graphicsState.ToggleDockingPane.Bounds[2] - graphicsState.ToggleDockingPane.Bounds[0],
                    graphicsState.ToggleDockingPane.Bounds[3] - graphicsState.ToggleDockingPane.Bounds[1]);
                mask.ViewportUnits = BrushMappingMode.Absolute;

                masked.OpacityMask = mask;

                int addedSoFar4 = masked.Children.Add(path);


                int addedSoFar5 = m_CurrentCanvas.Children.Add(masked);
                Canvas.SetLeft(masked, 0);
                Canvas.SetTop(masked, 0);

            }
            else
            {
                int addedSoFar = m_CurrentCanvas.Children.Add(path);
            }

            activeNode = handlerList;


        }


        /// <summary>
        /// Clip callback: builds the clip geometry in device space, records its bounds for later
        /// shading and pattern fills, and either merges it into the open text clip or pushes a new
        /// clipped canvas.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectTeltanex(GraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText)
        {

            base.ConnectTeltanex(graphicPath, graphicsState, fillMode, isText);


            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(activeNode.CTM);


            Path path = DockingPaneInfo.AllocateXmlFile(activeNode.DisplayItem as MivaFen.Rendering.Core.GraphicPath, matrix, false, true,
                DockingPaneInfo.variableHandle[((int)activeNode.Flags & 2) >> 1 & 1]);

            m_LastBounds = path.Data.Bounds;

            // Successive text clips in one scope are unioned into a single canvas clip instead of
            // nesting a canvas per glyph; the counter is not incremented in that case because no
            // canvas is pushed.
            if (isText)
            {

                if (m_ClipCanvas != null)
                {

                    CombinedGeometry g = new CombinedGeometry(GeometryCombineMode.Union, m_ClipCanvas.Clip, path.Data);

                    m_ClipCanvas.Clip = g;

                    m_LastBounds = g.Bounds;

                    activeNode = handlerList;
                    return;
                }
            }
            // Counting the pushed canvas against the current save scope lets ConnectPage pop it
            // when the scope ends.
            m_IndexerStack.Peek()[0]++;

            Canvas canvas = new Canvas();
            m_CanvasStack.Push(canvas);

            canvas.Width = m_PageWidth;
            canvas.Height = m_PageHeight;

            canvas.Clip = path.Data;

            // The clip canvas is page-sized at offset 0,0 so device coordinates inside it match
            // the parent.
            m_CurrentCanvas.Children.Add(canvas);

            Canvas.SetLeft(canvas, 0);
            Canvas.SetTop(canvas, 0);

            m_CurrentCanvas = canvas;

            if (isText)
            {

                m_ClipCanvas = canvas;
            }

            activeNode = handlerList;
        }


        /// <summary>
        /// Stroke-clip callback: clips later drawing to the outline of the stroked path, which is
        /// why the pen is widened into a geometry instead of drawn.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListPlugin(MivaFen.Rendering.Core.GraphicPath graphicPath,
                MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            base.ListPlugin(graphicPath, graphicsState);

            m_IndexerStack.Peek()[0]++;

            Canvas canvas = new Canvas();
            m_CanvasStack.Push(canvas);

            canvas.Width = m_PageWidth;
            canvas.Height = m_PageHeight;

            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(activeNode.CTM);

            // M11 is near zero under a quarter-turn rotation, so M12 serves as the scale there;
            // the width is needed in device units because the geometry is already in device space.
            double scale = matrix.M11;
            if (Math.Abs(scale) < 0.0001)
            {
                scale = matrix.M12;
            }

            double lineWidth = Math.Abs(graphicsState.LineWidth * scale);
            // The clip outline is kept at least one device unit wide.
            if (lineWidth < 1)
            {
                lineWidth = 1;
            }


            Path path = DockingPaneInfo.AllocateXmlFile(activeNode.DisplayItem as MivaFen.Rendering.Core.GraphicPath, matrix, true, false, FillRule.EvenOdd);

            System.Windows.Media.Pen pen = new System.Windows.Media.Pen();
            pen.Thickness = lineWidth;

            pen.MiterLimit = graphicsState.MiterLimit;

            pen.LineJoin = DockingPaneInfo.nextPath[(int)graphicsState.LineJoin];
            pen.StartLineCap = DockingPaneInfo.userDataHeader[(int)graphicsState.LineCap];
            pen.EndLineCap = DockingPaneInfo.userDataHeader[(int)graphicsState.LineCap];


            if (graphicsState.DashPattern != null && graphicsState.DashPattern.Length > 0)
            {
                pen.DashStyle = new System.Windows.Media.DashStyle(graphicsState.DashPattern, graphicsState.DashPhase);
                pen.DashCap = DockingPaneInfo.userDataHeader[(int)graphicsState.LineCap];
            }

            // Widening turns the stroke, with its joins, caps and dashes, into a filled area that
            // serves as the clip.
            System.Windows.Media.PathGeometry g = path.Data.GetWidenedPathGeometry(pen);
            canvas.Clip = g;

            m_LastBounds = g.Bounds;

            int addedSoFar = m_CurrentCanvas.Children.Add(canvas);

            Canvas.SetLeft(canvas, 0);
            Canvas.SetTop(canvas, 0);

            m_CurrentCanvas = canvas;

            activeNode = handlerList;
        }


        /// <summary>
        /// Shading callback: renders the shading into a pixel surface covering the current clip
        /// bounds, intersected with the shading box when one is given, and places the result as an
        /// Image at that area.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildQueue(GraphicShading shading, PdfRenderingGraphicsState graphicsState, bool vector, bool flag)
        {
            if (!m_RendererSettings.RenderGraphics)
            {
                return;
            }
            base.RebuildQueue(shading, graphicsState, vector, flag);

            // Without a colour space nothing is drawn, although the base has already run.
            if (shading.ColorSpace == null)
            {
                return;
            }
            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(shading.CTM);


            BoundingBox area = new BoundingBox(m_LastBounds.Left, m_LastBounds.Top, m_LastBounds.Right, m_LastBounds.Bottom);

            byte[] backgroundColor = null;

            if (shading.UseBackground)
            {
                backgroundColor = new byte[3];
                shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
            }

            // The box is used only when it is non-empty with x1 < x2 and y1 < y2; an empty
            // intersection with the clip area means nothing would be visible, so the method
            // returns.
            if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
            {
                double[] patternBoundingBox = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);

                BoundingBox patternBounds = new BoundingBox(patternBoundingBox[0], patternBoundingBox[1], patternBoundingBox[2], patternBoundingBox[3]);
                area = BoundingBox.Intersect(area, patternBounds);

                if (area.Width == 0 || area.Height == 0)
                {
                    return;
                }

            }


            // Shifting by the area origin makes the surface start at 0,0; for example an area from
            // 40,30 to 140,80 gives a 100 by 50 surface, and the Image is placed back at 40,30
            // below.
            PdfMatrix translateMatrix = MivaFen.Graphics.PdfMatrix.TranslatedMatrix(-area.X1, -area.Y1);

            double[] translatedBounds = translateMatrix.TransformRectangle(area.X1, area.Y1, area.X2, area.Y2);

            BoundingBox translatedArea = new BoundingBox(translatedBounds[0], translatedBounds[1], translatedBounds[2], translatedBounds[3]);


            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(translatedArea.Width, translatedArea.Height);


            // Appending the shading matrix gives one transform from shading space straight into
            // surface pixels.
            translateMatrix.Multiply(matrix);

            if (backgroundColor != null)
            {
                // Packs the background RGB bytes into one int per pixel with red shifted 16 bits,
                // green 8 and blue 0, and fills every pixel so the shading paints over it.
                int intColor = -16777216 + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + backgroundColor[2];

                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    surface.Bitmap[i] = intColor;
                }

            }


            // The shading type defaults to 0, which matches no case; types 6 and 7 draw nothing,
            // so the surface keeps only the background if one was set.
            int shadingType = (int)shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ShadingType, 0);

            switch (shadingType)
            {
                case 1:
                    {

                        // Each branch receives the same surface, matrix and alpha, rounded to a
                        // byte as in the stroke callback.
                        MethodSite.AllocateXmlFile(shading, surface, translateMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    }
                    break;
                case 2:
                    {
                        MethodSite.HideSelection(shading, surface, translateMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    }
                    break;
                case 3:
                    {
                        MethodSite.ExitTeltanex(shading, surface, translateMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    }
                    break;
                case 4:
                    {
                        MethodSite.ReducePlugin(shading, surface, translateMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    }
                    break;
                case 5:
                    {
                        MethodSite.DetachTextFile(shading, surface, translateMatrix, (int)(activeNode.Alpha * 255 + 0.5), 0);
                    }
                    break;
                case 6:
                    {
                    }
                    break;
                case 7:
                    {
                    }
                    break;

            }


            WriteableBitmap wpfBitmap = null;
            System.Windows.Int32Rect updateRect = new System.Windows.Int32Rect(0, 0, translatedArea.Width, translatedArea.Height);
            // The int pixels are written as Bgra32 with a stride of four bytes per pixel.
            wpfBitmap = new WriteableBitmap(translatedArea.Width, translatedArea.Height, 96, 96, PixelFormats.Bgra32, null);
            wpfBitmap.WritePixels(updateRect, surface.Bitmap, translatedArea.Width * 4, 0);


            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = wpfBitmap;

            m_CurrentCanvas.Children.Add(image);
            Canvas.SetLeft(image, area.X1);
            Canvas.SetTop(image, area.Y1);

            activeNode = handlerList;
        }

        /// <summary>
        /// Image callback: converts the decoded image buffer into a WriteableBitmap, choosing the
        /// pixel format from the buffer size and palette, and places it through a transform that
        /// maps the image onto the unit square of the current transformation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditDeployment(MivaFen.Rendering.Core.GraphicImage graphicImage, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {


            if (!m_RendererSettings.RenderImages)
            {
                return;
            }

            base.EditDeployment(graphicImage, graphicsState);


            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(activeNode.CTM);




            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = graphicImage.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as MivaFen.Core.PdfImageStream;


            WriteableBitmap wpfBitmap = default(WriteableBitmap);

            System.Windows.Int32Rect updateRect = new System.Windows.Int32Rect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height);



            // A buffer of exactly four bytes per pixel is taken as Bgra32; otherwise images
            // without a palette are read as three bytes per pixel.
            if (imageStream.Strips[0].Length == imageSurface.Width * imageSurface.Height * 4)
            {
                wpfBitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, PixelFormats.Bgra32, null);
                wpfBitmap.WritePixels(updateRect, imageStream.Strips[0], graphicImage.Image.Width * 4, 0);

            }
            else
            {
                if (imageSurface.VisualImage.Palette == null)
                {
                    wpfBitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, PixelFormats.Rgb24, null);
                    wpfBitmap.WritePixels(updateRect, imageStream.Strips[0], graphicImage.Image.Width * 3, 0);
                }
                else
                {

                    int stride = 0;
                    int pColors = 0;
                    PixelFormat pixelFormat = PixelFormats.Default;


                    switch (imageSurface.VisualImage.BitsPerComponent)
                    {

                        case 1:
                            // Indexed rows are padded to whole bytes: a 10-pixel-wide row at 1 bit
                            // needs (10 + 7) / 8 = 2 bytes.
                            stride = (graphicImage.Image.Width + 7) / 8;
                            pColors = 2;
                            pixelFormat = PixelFormats.Indexed1;
                            break;
                        case 2:

                            stride = (graphicImage.Image.Width + 3) / 4;
                            pColors = 4;
                            pixelFormat = PixelFormats.Indexed2;
                            break;
                        case 4:

                            stride = (graphicImage.Image.Width + 1) / 2;
                            pColors = 16;
                            pixelFormat = PixelFormats.Indexed4;
                            break;
                        case 8:

                            stride = graphicImage.Image.Width;
                            pColors = 256;
                            pixelFormat = PixelFormats.Indexed8;
                            break;
                        // Three bits per component, and any value not listed, leave stride at 0,
                        // so no bitmap is created and the Image gets a null source.
                        case 3:
                            break;
                    }


                    if (stride > 0)
                    {

                        System.Collections.Generic.List<System.Windows.Media.Color> colors = new System.Collections.Generic.List<System.Windows.Media.Color>();

                        for (int i = 0; i < pColors; i++)
                        {
                            // Palette entries are four bytes each; the fourth byte is used as
                            // alpha and the first three as red, green and blue.
                            colors.Add(System.Windows.Media.Color.FromArgb(imageSurface.VisualImage.Palette[i * 4 + 3],
                                imageSurface.VisualImage.Palette[i * 4],
                                imageSurface.VisualImage.Palette[i * 4 + 1],
                                imageSurface.VisualImage.Palette[i * 4 + 2]));
                        }

                        BitmapPalette imagePalette = new BitmapPalette(colors);

                        wpfBitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, pixelFormat, imagePalette);
                        wpfBitmap.WritePixels(updateRect, imageStream.Strips[0], stride, 0);
                    }
                }
            }

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = wpfBitmap;
            image.Opacity = graphicsState.FillAlpha;




            // Maps pixel coordinates into the unit square and flips y: pixel 0,0 goes to 0,1 and
            // pixel width,height goes to 1,0, so the image fills the CTM unit square upright.
            PdfMatrix transformImage = new Graphics.PdfMatrix(1.0 / graphicImage.Image.Width, 0, 0, -1.0 / graphicImage.Image.Height, 0, 1);

            matrix.Multiply(transformImage);

            image.RenderTransform = new System.Windows.Media.MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);



            int addedSoFar = m_CurrentCanvas.Children.Add(image);






            activeNode = handlerList;
        }

        /// <summary>
        /// Stencil-mask callback: draws a 1-bit image in which set bits take the current fill
        /// colour and clear bits stay transparent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneAssistant(MivaFen.Rendering.Core.GraphicImage graphicImage, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {
            if (!m_RendererSettings.RenderImages)
            {
                return;
            }

            base.CloneAssistant(graphicImage, graphicsState);


            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_DeviceMatrix);
            matrix.Multiply(activeNode.CTM);


            activeNode.ColorSpace.ConvertToRgb(activeNode.Color, 0, m_Rgb, 0);

            MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface imageSurface = graphicImage.Image as MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface;
            MivaFen.Core.PdfImageStream imageStream = imageSurface.VisualImage.ImageStream as Core.PdfImageStream;


            WriteableBitmap wpfBitmap = null;

            Int32Rect updateRect = new Int32Rect(0, 0, graphicImage.Image.Width, graphicImage.Image.Height);


            // Index 0 is transparent and index 1 is the fill colour at full alpha; overall
            // transparency comes from the Image opacity below.
            BitmapPalette imagePalette = new BitmapPalette(new List<Color>() { Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, m_Rgb[0], m_Rgb[1], m_Rgb[2]) });

            wpfBitmap = new WriteableBitmap(graphicImage.Image.Width, graphicImage.Image.Height, 96, 96, PixelFormats.Indexed1, imagePalette);
            wpfBitmap.WritePixels(updateRect, imageStream.Strips[0], (graphicImage.Image.Width + 7) / 8, 0);


            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = wpfBitmap;
            image.Opacity = graphicsState.FillAlpha;


            MivaFen.Graphics.PdfMatrix transformImage = new MivaFen.Graphics.PdfMatrix(1.0 / graphicImage.Image.Width, 0, 0, -1.0 / graphicImage.Image.Height, 0, 1);

            matrix.Multiply(transformImage);

            image.RenderTransform = new System.Windows.Media.MatrixTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);

            int addedSoFar = m_CurrentCanvas.Children.Add(image);

            activeNode = handlerList;
        }

        /// <summary>
        /// Pattern-begin callback: pushes a canvas the size of one pattern cell and swaps in a
        /// matrix that draws the cell content into it; CloseSymbol undoes both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatSelection(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState graphicsState)
        {

            base.FormatSelection(pattern, graphicsState);



            MivaFen.Rendering.Xaml.XamlCanvasState state = new MivaFen.Rendering.Xaml.XamlCanvasState();
            // Saving the device matrix on the parent canvas is what lets CloseSymbol restore it.
            state.QVRenderingMatrix = m_DeviceMatrix;

            m_CurrentCanvas.Tag = state;


            PdfMatrix matrix = new PdfMatrix(pattern.Matrix);
            matrix.Multiply(m_DeviceMatrix);


            double[] tilingBounds = pattern.Bbox;
            tilingBounds = matrix.TransformRectangle(tilingBounds[0], tilingBounds[1], tilingBounds[2], tilingBounds[3]);


            // Only the cell size is kept; the origin is moved to 0,0 so the cell content starts at
            // the canvas corner.
            tilingBounds[2] = tilingBounds[2] - tilingBounds[0];
            tilingBounds[0] = 0;

            tilingBounds[3] = tilingBounds[3] - tilingBounds[1];
            tilingBounds[1] = 0;



            double[] bounds = pattern.Bbox;
            bounds = pattern.Matrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);

            bounds = m_DeviceMatrix.TransformRectangle(bounds[0], bounds[1], bounds[2], bounds[3]);


            // Maps the cell device bounds onto the origin-based cell rectangle, then appends the
            // device matrix, giving the matrix used while drawing the cell.
            PdfMatrix patternMatrix = CreateTransformMatrix(bounds, tilingBounds);
            patternMatrix.Multiply(m_DeviceMatrix);


            // The cell size is rounded to whole units for the canvas and its clip.
            int width = (int)(tilingBounds[2] - tilingBounds[0] + 0.5);
            int height = (int)(tilingBounds[3] - tilingBounds[1] + 0.5);

            Canvas canvas = new Canvas();
            m_CanvasStack.Push(canvas);

            canvas.Width = width;
            canvas.Height = height;

            RectangleGeometry clip0 = new RectangleGeometry(new System.Windows.Rect(0, 0, width, height));
            canvas.Clip = clip0;

            m_CurrentCanvas = canvas;

            m_DeviceMatrix = patternMatrix;

            activeNode = handlerList;
        }

        /// <summary>
        /// Builds a scale-and-translate matrix, with no rotation or skew, that maps the source
        /// rectangle onto the destination rectangle, both given as x1, y1, x2, y2; for example
        /// source 50, 100, 150, 300 onto 0, 0, 100, 200 gives scales 1 and 1 and offsets -50 and
        /// -100.
        /// </summary>
        private PdfMatrix CreateTransformMatrix(double[] sourceBounds, double[] destBounds)
        {

            int sourceX1 = 0;
            int sourceY1 = 1;
            int sourceX2 = 2;
            int sourceY2 = 3;

            PdfMatrix matrix = new PdfMatrix();

            double sourceWidth = sourceBounds[sourceX1] - sourceBounds[sourceX2];

            // A source width under 0.001 would divide by nearly zero, so the scale falls back to
            // 1; the height is treated the same way.
            matrix.M11 = Math.Abs(sourceWidth) < 0.001f ? 1 : (destBounds[sourceX1] - destBounds[sourceX2]) / sourceWidth;

            double sourceHeight = sourceBounds[sourceY1] - sourceBounds[sourceY2];

            matrix.M22 = Math.Abs(sourceHeight) < 0.001f ? 1 : (destBounds[sourceY1] - destBounds[sourceY2]) / sourceHeight;

            matrix.TX = destBounds[sourceX1] - sourceBounds[sourceX1] * matrix.M11;
            matrix.TY = destBounds[sourceY1] - sourceBounds[sourceY1] * matrix.M22;

            matrix.M12 = 0;
            matrix.M21 = 0;

            return matrix;
        }

        /// <summary>
        /// Pattern-end callback: the popped cell canvas is handed to the pattern for later fills,
        /// and drawing returns to the parent canvas.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseSymbol(MivaFen.Rendering.Core.GraphicPattern pattern)
        {

            base.CloseSymbol(pattern);

            pattern.Canvas = m_CanvasStack.Pop();

            m_CurrentCanvas = m_CanvasStack.Peek();

            // The parent Tag must hold the state stored by FormatSelection; otherwise this cast
            // throws.
            MivaFen.Rendering.Xaml.XamlCanvasState state = (MivaFen.Rendering.Xaml.XamlCanvasState)m_CurrentCanvas.Tag;

            m_DeviceMatrix = state.QVRenderingMatrix;

            activeNode = handlerList;
        }


        /// <summary>
        /// Pattern-fill callback: covers the current clip bounds with a rectangle whose VisualBrush
        /// tiles the pattern cell canvas, working out which cell indices are needed and where the
        /// first cell lands.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertConfig(MivaFen.Rendering.Core.GraphicPath graphicPath,
                MivaFen.Rendering.PdfRenderingGraphicsState graphicsState,
                PdfMatrix transform,
                bool isStroke)
        {
            if (!m_RendererSettings.RenderGraphics)
            {
                return;
            }

            base.InsertConfig(graphicPath, graphicsState, transform, isStroke);




            GraphicPattern graphicPattern = isStroke ? graphicsState.StrokePattern : graphicsState.FillPattern;





            // The fill area is the bounds recorded by the latest clip; an empty area draws
            // nothing.
            BoundingBox bounds = new BoundingBox(m_LastBounds.Left, m_LastBounds.Top, m_LastBounds.Right, m_LastBounds.Bottom);

            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }


            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(m_ImageDeviceMatrix);
            matrix.Multiply(graphicPattern.Matrix);



            // Treated as unskewed when the cell box starts at the origin, matches the step sizes,
            // and the matrix only scales or turns by 90 degrees; cells then align to whole device
            // units.
            bool unskewed = (graphicPattern.Bbox[0] == 0 && graphicPattern.Bbox[1] == 0 &&
                graphicPattern.Bbox[2] == graphicPattern.XStep && graphicPattern.Bbox[3] == graphicPattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated()));


            double[] actualCellBounds = matrix.TransformRectangle(graphicPattern.Bbox[0], graphicPattern.Bbox[1], graphicPattern.Bbox[2], graphicPattern.Bbox[3]);

            double actualCellWidth = actualCellBounds[2] - actualCellBounds[0];
            double actualCellHeight = actualCellBounds[3] - actualCellBounds[1];

            // Cell size is rounded up and kept at least 1 so the integer divisions below never
            // divide by zero.
            int patternWidth = (int)Math.Ceiling(actualCellBounds[2] - actualCellBounds[0]);
            int patternHeight = (int)Math.Ceiling(actualCellBounds[3] - actualCellBounds[1]);

            if (patternWidth == 0)
            {
                patternWidth = 1;
            }

            if (patternHeight == 0)
            {
                patternHeight = 1;
            }


            // The inverse maps the fill area back into pattern space, where cell indices are
            // counted in multiples of XStep and YStep.
            PdfMatrix invertedMatrix = new PdfMatrix(matrix);
            invertedMatrix.Invert();

            Double[] logicalBounds = invertedMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);


            int cellStartX = (int)Math.Floor((logicalBounds[0] - graphicPattern.Bbox[2]) / graphicPattern.XStep);
            int cellEndX = (int)Math.Ceiling((logicalBounds[2] - graphicPattern.Bbox[0]) / graphicPattern.XStep);


            int cellStartY = (int)Math.Floor((logicalBounds[1] - graphicPattern.Bbox[3]) / graphicPattern.YStep);
            int cellEndY = (int)Math.Ceiling((logicalBounds[3] - graphicPattern.Bbox[1]) / graphicPattern.YStep);


            if (unskewed)
            {

                int originX = (int)Math.Round(matrix.TX);
                int originY = (int)Math.Round(matrix.TY);


                // Integer division truncates toward zero, so starts left of or above the origin
                // step down one to reach the floor; for example X1 = -5 with origin 0 and width 10
                // gives 0, corrected to -1.
                cellStartX = (bounds.X1 - originX) / patternWidth;

                if (bounds.X1 < originX)
                {
                    cellStartX--;
                }

                cellEndX = (bounds.X2 - originX) / patternWidth;

                if (bounds.X2 <= originX)
                {
                    cellEndX--;
                }


                cellStartY = (bounds.Y1 - originY) / patternHeight;

                if (bounds.Y1 < originY)
                {
                    cellStartY--;
                }

                cellEndY = (bounds.Y2 - originY) / patternHeight;

                if (bounds.Y2 <= originY)
                {
                    cellEndY--;
                }

            }






            // If the first cell would begin past the fill edge, one more cell is added on that
            // side so the tiling covers the edge.
            int left = (int)(matrix.TX + cellStartX * actualCellWidth + 0.5);

            if (left > bounds.X1)
            {
                cellStartX--;
            }


            int top = (int)(matrix.TY + cellStartY * actualCellHeight + 0.5);

            if (top > bounds.Y1)
            {
                cellStartY--;
            }




            if (unskewed)
            {

                // In the unskewed case the origin is recomputed after the step-back above so the
                // rectangle starts where the first cell really is.
                left = (int)(matrix.TX + cellStartX * actualCellWidth + 0.5);
                top = (int)(matrix.TY + cellStartY * actualCellHeight + 0.5);

            }




            // Brush size is the cell count times the rounded cell size, for example cells -1 to 2
            // at width 10 give 40.
            int brushWidth = (cellEndX - cellStartX + 1) * patternWidth;
            int brushHeight = (cellEndY - cellStartY + 1) * patternHeight;

            if (brushWidth > 0 && brushHeight > 0)
            {
                VisualBrush brush = new VisualBrush((Canvas)graphicPattern.Canvas);

                // Viewbox and viewport both equal one cell, so each tile shows the cell canvas at
                // its own scale.
                brush.Viewbox = new System.Windows.Rect(0, 0, actualCellWidth, actualCellHeight);
                brush.ViewboxUnits = BrushMappingMode.Absolute;


                brush.Viewport = new System.Windows.Rect(0, 0, actualCellWidth, actualCellHeight);
                brush.ViewportUnits = BrushMappingMode.Absolute;

                brush.TileMode = TileMode.Tile;

                System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle();
                rect.Width = brushWidth;
                rect.Height = brushHeight;
                Canvas.SetLeft(rect, left);
                Canvas.SetTop(rect, top);

                rect.Fill = brush;

                m_CurrentCanvas.Children.Add(rect);
            }




            activeNode = handlerList;
        }


        /// <summary>
        /// Soft-mask-begin callback: pushes a canvas covering the transformed group box, on which
        /// the mask content is drawn, and shifts the device matrix so that box starts at the canvas
        /// origin.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildVector(double[] bbox, PdfRenderingGraphicsState graphicsState)
        {

            if (graphicsState.ToggleDockingPane == null)
            {
                return;
            }

            base.BatchBuildVector(bbox, graphicsState);

            MivaFen.Rendering.Xaml.XamlCanvasState state = new MivaFen.Rendering.Xaml.XamlCanvasState();
            state.QVRenderingMatrix = m_DeviceMatrix;

            m_CurrentCanvas.Tag = state;

            // The display item holds the soft mask as element 0 and the group bounding box as
            // element 1.
            object[] shObj = activeNode.DisplayItem as object[];

            GraphicSoftMask softMask = shObj[0] as GraphicSoftMask;
            double[] groupBounds = shObj[1] as double[];


            double[] tilingBounds = groupBounds;



            // The box corners are normalised first, then all four are sent through the CTM and the
            // device matrix, because a rotation can reorder them; the axis-aligned box around the
            // results becomes the mask area.
            double left = Math.Min(tilingBounds[0], tilingBounds[2]);
            double right = Math.Max(tilingBounds[0], tilingBounds[2]);
            double top = Math.Min(tilingBounds[1], tilingBounds[3]);
            double bottom = Math.Max(tilingBounds[1], tilingBounds[3]);



            PdfPoint tl = new PdfPoint(left, top);
            PdfPoint tr = new PdfPoint(right, top);
            PdfPoint bl = new PdfPoint(left, bottom);
            PdfPoint br = new PdfPoint(right, bottom);

            tl = activeNode.CTM.TransformPoint(tl);
            tr = activeNode.CTM.TransformPoint(tr);
            bl = activeNode.CTM.TransformPoint(bl);
            br = activeNode.CTM.TransformPoint(br);

            tl = m_DeviceMatrix.TransformPoint(tl);
            tr = m_DeviceMatrix.TransformPoint(tr);
            bl = m_DeviceMatrix.TransformPoint(bl);
            br = m_DeviceMatrix.TransformPoint(br);


            double l = Math.Min(Math.Min(tl.X, tr.X), Math.Min(bl.X, br.X));
            double t = Math.Min(Math.Min(tl.Y, tr.Y), Math.Min(bl.Y, br.Y));
            double r = Math.Max(Math.Max(tl.X, tr.X), Math.Max(bl.X, br.X));
            double b = Math.Max(Math.Max(tl.Y, tr.Y), Math.Max(bl.Y, br.Y));



            BoundingBox updateRect = new BoundingBox(l, t, r, b);







            // The canvas is pushed even when the area is empty, so QuoteDialog always has one to
            // pop.
            Canvas canvas = new Canvas();
            m_CanvasStack.Push(canvas);

            canvas.Width = updateRect.Width;
            canvas.Height = updateRect.Height;

            RectangleGeometry clip0 = new RectangleGeometry(new System.Windows.Rect(0, 0, updateRect.Width, updateRect.Height));
            canvas.Clip = clip0;

            m_CurrentCanvas = canvas;



            if (updateRect.Width > 0 && updateRect.Height > 0)
            {

                softMask.Canvas = canvas;

                softMask.Bounds = new int[] { updateRect.X1, updateRect.Y1, updateRect.X2, updateRect.Y2 };

                // A new matrix is made before shifting so the matrix stored in the parent Tag
                // stays unchanged; for example a box starting at 40,30 moves device point 40,30 to
                // 0,0.
                m_DeviceMatrix = new PdfMatrix(m_DeviceMatrix);

                m_DeviceMatrix.TX -= updateRect.X1;
                m_DeviceMatrix.TY -= updateRect.Y1;

                m_ImageDeviceMatrix = new PdfMatrix(m_DeviceMatrix);
            }




            // For a luminosity mask the canvas background is the backdrop colour, converted
            // through the group colour space or a gray space when the group has none.
            if (softMask.Luminosity)
            {
                if (softMask.Canvas != null)
                {
                    PdfColorSpace csp = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;

                    if (csp == null)
                    {
                        //use package's default
                        csp = new MivaFen.Graphics.PdfGrayColorSpace();
                    }


                    byte[] color = new byte[3];


                    csp.ConvertToRgb(softMask.BackdropColor, 0, color, 0);

                    m_CurrentCanvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, color[0], color[1], color[2]));
                }
            }

            activeNode = handlerList;
        }

        /// <summary>
        /// Soft-mask-end callback: pops the mask canvas, restores the saved device matrix, then
        /// rasterises the mask into a bitmap whose alpha channel the stroke and fill callbacks use
        /// as an opacity mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteDialog(PdfRenderingGraphicsState graphicsState)
        {

            if (graphicsState.ToggleDockingPane == null)
            {
                return;
            }

            base.QuoteDialog(graphicsState);

            Canvas canvas = m_CanvasStack.Pop();

            m_CurrentCanvas = m_CanvasStack.Peek();

            MivaFen.Rendering.Xaml.XamlCanvasState state = (MivaFen.Rendering.Xaml.XamlCanvasState)m_CurrentCanvas.Tag;

            m_DeviceMatrix = state.QVRenderingMatrix;

            if (graphicsState.ToggleDockingPane.Canvas != null)
            {


                Canvas g = graphicsState.ToggleDockingPane.Canvas as Canvas;

                int width = (int)(g.Width + 0.5);
                int height = (int)(g.Height + 0.5);

                RenderTargetBitmap target = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

                // Measure, Arrange and UpdateLayout lay the canvas out at its size before
                // RenderTargetBitmap renders it.
                g.Measure(new System.Windows.Size(width, height));
                g.Arrange(new System.Windows.Rect(0, 0, width, height));
                g.UpdateLayout();

                target.Render(g);


                WriteableBitmap wpfBitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);

                wpfBitmap.Lock();

                // The back buffer is written only between Lock and Unlock, and the dirty rectangle
                // marks the whole image as changed.
                target.CopyPixels(new System.Windows.Int32Rect(0, 0, width, height), wpfBitmap.BackBuffer, wpfBitmap.BackBufferStride * wpfBitmap.PixelHeight, wpfBitmap.BackBufferStride);

                wpfBitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));

                wpfBitmap.Unlock();

                if (graphicsState.ToggleDockingPane.Luminosity)
                {

                    byte[] source = new byte[width * height * 4];
                    wpfBitmap.CopyPixels(source, width * 4, 0);


                    // Luminosity masks get alpha from the average of the first three bytes of each
                    // pixel, for example 30, 60 and 90 give 60.
                    for (int i = 0; i < source.Length; i += 4)
                    {
                        source[i + 3] = (byte)((source[i] + source[i + 1] + source[i + 2]) / 3);
                    }

                    wpfBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), source, width * 4, 0);
                }


                if (graphicsState.ToggleDockingPane.TransferFunction != null)
                {
                    // At most 256 different alpha values can occur, so each is sent through the
                    // transfer function once and the result is cached.
                    Dictionary<byte, byte> alphas = new Dictionary<byte, byte>();

                    MivaFen.PdfFunctions.PdfFunction transferFunction = graphicsState.ToggleDockingPane.TransferFunction;
                    double[] inputs = new double[1];
                    double[] result;
                    byte[] source = new byte[width * height * 4];
                    wpfBitmap.CopyPixels(source, width * 4, 0);

                    for (int i = 0; i < source.Length; i += 4)
                    {
                        if (alphas.ContainsKey(source[i + 3]))
                        {
                            source[i + 3] = alphas[source[i + 3]];
                        }
                        else
                        {
                            byte inputAlpha = source[i + 3];
                            inputs[0] = (double)inputAlpha / 255;
                            result = transferFunction.Calculate(inputs);
                            source[i + 3] = (byte)(result[0] * 255 + 0.5);
                            alphas[inputAlpha] = source[i + 3];
                        }
                    }

                    wpfBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), source, width * 4, 0);

                }
                // The mask canvas is replaced by the bitmap, which is the form the stroke and fill
                // callbacks read as the mask image source.
                graphicsState.ToggleDockingPane.Canvas = wpfBitmap;

            }
            activeNode = handlerList;
        }


        /// <summary>
        /// Passes through to the base and resets activeNode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddPlugin(PdfRenderingGraphicsState graphicsState)
        {
            base.AddPlugin(graphicsState);
            activeNode = handlerList;


        }

        /// <summary>
        /// Passes through to the base and resets activeNode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Rebuild(double[] bbox, double[] values, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            base.Rebuild(bbox, values, graphicsState, group);

            activeNode = handlerList;


        }



        /// <summary>
        /// Passes through to the base and resets activeNode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveEditor(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group)
        {
            base.RemoveEditor(graphicsState, group);


            activeNode = handlerList;

        }

        /// <summary>
        /// Renders an element at the given scale into a BMP file; the pixel size is the element
        /// size times the scale, rounded, so a 300-wide element at scale 2 gives 600 pixels.
        /// </summary>
        internal static void ToggleDockingPane(FrameworkElement element, double scaleX, double scaleY, string fileName)
        {



            // target width and height in pixels
            int width = (int)(scaleX * element.Width + 0.5);
            int height = (int)(scaleY * element.Height + 0.5);

            RenderTargetBitmap target = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);

            element.Measure(new Size(width, height));
            element.Arrange(new System.Windows.Rect(0, 0, width, height));

            // The scale is applied as a LayoutTransform, and UpdateLayout runs after it so the
            // rendered element reflects the scale.
            element.LayoutTransform = new ScaleTransform(scaleX, scaleY);

            element.UpdateLayout();

            target.Render(element);


            BitmapFrame bitmap = BitmapFrame.Create(target);

            BmpBitmapEncoder encoder2 = new BmpBitmapEncoder();

            encoder2.Frames.Add(bitmap);

            // File.Create overwrites any existing file with that name.
            System.IO.Stream stream = System.IO.File.Create(fileName);

            encoder2.Save(stream);
            stream.Flush();
            stream.Close();
        }

    }
}
