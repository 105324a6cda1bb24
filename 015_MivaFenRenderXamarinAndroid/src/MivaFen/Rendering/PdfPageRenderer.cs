/*
 * Renders one PDF page to pixels or to a render list, and draws an existing render list to pixels.
 * Each pixel path first gets its pixel box from EnableMenu. EnableMenu builds a transform from a
 * shift by the area's left and top edges, a scale of UserUnit·dpi/72 with Y negated, and the page
 * rotation. The path then picks or builds a surface of that size and drives a PageAttribute page
 * processor and a tile renderer over it. It saves the surface to a stream when one is given. The
 * instance keeps the last transform, the last page processor (which a stop request reaches), a
 * stop flag and the errors of the latest conversion.
 */
using Android.Graphics;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Each conversion overwrites pageTransform, pageProcessor and renderingErrors, so the values
    /// seen after a call always belong to the most recent conversion on this instance.
    /// </summary>
    public class PdfPageRenderer
    {

        PdfPage page;
        /// <summary>
        /// Last page-to-pixel transform built by EnableMenu; every size query and every conversion
        /// replaces it with a fresh one.
        /// </summary>
        PdfMatrix pageTransform;
        /// <summary>
        /// Page processor of the most recent conversion; the render-list methods assign it before
        /// checking the stop flag, so a stop issued while they run reaches the processor doing the
        /// work.
        /// </summary>
        PageAttribute pageProcessor;
        /// <summary>
        /// Set only by StopPageToRenderListConversion; volatile so a write from another thread is
        /// seen by a thread already inside a conversion. Only the render-list methods read it, and
        /// nothing in this class sets it back to false, so after a stop every later render-list
        /// call on this instance returns null.
        /// </summary>
        volatile bool stopRequested = false;
        IGraphicRenderer graphicRenderer;
        /// <summary>
        /// Errors of the last conversion; null rather than an empty array when there were none.
        /// </summary>
        PdfRenderingError[] renderingErrors;

        public PdfPageRenderer(PdfPage page)
        {
            this.page = page;
        }

        /// <summary>
        /// When set, conversions use its Capabilities and let it post-process the surface; when
        /// null, a one-entry default capability map is used and the surface's own AttachDatabase
        /// step runs instead.
        /// </summary>
        public IGraphicRenderer GraphicRenderer
        {
            get => graphicRenderer;
            set => graphicRenderer = value;
        }

        public PdfRenderingError[] RenderingErrors => renderingErrors;

        /// <summary>
        /// Sizes a new surface of type T to the visible box at the given DPI, e.g. a 612×792 pt box
        /// at 150 dpi with UserUnit 1 gives about 1275×1650 pixels; only the size is set here, the
        /// bounds are set later by ConvertPageToImage.
        /// </summary>
        public T CreateRenderingSurface<T>(double dpiX, double dpiY) where T : PdfRenderingSurface, new()
        {
            BoundingBox pageBox = EnableMenu(dpiX, dpiY, null);
            T result = new T();
            result.SetSize(pageBox.Width, pageBox.Height);
            return result;
        }

        public PdfSize GetPageImageSize(double dpi)
            => GetPageImageSize(dpi, dpi);

        /// <summary>
        /// Width and height are X2−X1 and Y2−Y1 of the integer box, so they swap for a page rotated
        /// by 90 or 270 degrees.
        /// </summary>
        public PdfSize GetPageImageSize(double dpiX, double dpiY)
        {
            int[] imageBox = GetPageImageBox(dpiX, dpiY);
            return new PdfSize(imageBox[2] - imageBox[0], imageBox[3] - imageBox[1]);
        }

        /// <summary>
        /// Returned in the order X1, Y1, X2, Y2; like every EnableMenu caller it also replaces
        /// pageTransform as a side effect.
        /// </summary>
        public int[] GetPageImageBox(double dpiX, double dpiY)
        {
            BoundingBox pageBox = EnableMenu(dpiX, dpiY, null);
            return new int[] { pageBox.X1, pageBox.Y1, pageBox.X2, pageBox.Y2 };
        }

        /// <summary>
        /// Static form of EnableMenu for any rectangle and rotation: the same shift, negated Y
        /// scale and rotation but without UserUnit, with the transformed corners passed through
        /// NormalizeAndAdjust to get four integer edges. At 72 dpi the scale is 1, so a 200×100 box
        /// maps to about 200×100 pixels, or 100×200 at rotation 90.
        /// </summary>
        public static int[] GetImageBoxForVisual(PdfStandardRectangle pageBox, int rotation, double dpiX, double dpiY)
        {
            PdfMatrix image = new PdfMatrix();
            double num = dpiX / 72.0;
            double num2 = dpiY / 72.0;
            // The shift uses the top edge URY rather than LLY because the Y scale below is
            // negated, turning PDF's upward Y into downward pixel rows.
            image.Translate(0.0 - pageBox.LLX, 0.0 - pageBox.URY);
            image.Multiply(PdfMatrix.ScaledMatrix(num, 0.0 - num2), prepend: true);
            image.Multiply(PdfMatrix.RotatedMatrix(rotation), prepend: true);
            double[] array = image.TransformRectangle(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
            int[] result = new int[4];
            BoundingBox.NormalizeAndAdjust(array[0], array[1], array[2], array[3], out result[0], out result[1], out result[2], out result[3]);
            return result;
        }

        /// <summary>
        /// Computes the pixel box of targetRectangle, or of the page's VisibleBox when it is null,
        /// and stores the transform in pageTransform. The scale is UserUnit·dpi/72 per axis:
        /// UserUnit 1 at 144 dpi gives 2, so a 612×792 pt box becomes about 1224×1584 pixels.
        /// </summary>
        internal BoundingBox EnableMenu(double dpiX, double dpiY, PdfStandardRectangle targetRectangle)
        {
            double userUnit = this.page.UserUnit;
            PdfStandardRectangle pdfStandardRectangle = targetRectangle;
            if (pdfStandardRectangle == null)
            {
                pdfStandardRectangle = this.page.VisibleBox;
            }
            // A fresh matrix each call, so transforms from earlier calls never accumulate.
            this.pageTransform = new PdfMatrix();
            // dpi/72 converts points to pixels and UserUnit enlarges the page unit, so UserUnit 2
            // at 72 dpi doubles the pixel size.
            double num = userUnit * dpiX / 72.0;
            double num2 = userUnit * dpiY / 72.0;
            this.pageTransform.Translate(0.0 - pdfStandardRectangle.LLX, 0.0 - pdfStandardRectangle.URY);
            this.pageTransform.Multiply(PdfMatrix.ScaledMatrix(num, 0.0 - num2), prepend: true);
            this.pageTransform.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), prepend: true);
            // The transformed corners give the pixel-space extent used to size surfaces and
            // returned as the page box.
            double[] array = this.pageTransform.TransformRectangle(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY);
            BoundingBox result = new BoundingBox(array[0], array[1], array[2], array[3]);
            return result;
        }

        /// <summary>
        /// Renders into settings.RenderingSurface, or into a new ARGB surface stored there, without
        /// writing to a stream; unlike the three-argument overload it rejects null settings.
        /// </summary>
        public PdfSize ConvertPageToImage(PdfRendererSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(TemplateDesigner.OpenNode(1847));
            }
            return ConvertPageToImage(null, PdfPageImageFormat.Raw, settings);
        }

        /// <summary>
        /// Builds default settings with one resolution on both axes, e.g. 96 gives DpiX = DpiY =
        /// 96, and delegates.
        /// </summary>
        public PdfSize ConvertPageToImage(double resolution, Stream stream, PdfPageImageFormat pageImageFormat)
        {
            PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
            pdfRendererSettings.DpiX = pdfRendererSettings.DpiY = resolution;
            return ConvertPageToImage(stream, pageImageFormat, pdfRendererSettings);
        }

        /// <summary>
        /// Full page-to-pixels path: resolve area and DPI, size the pixel box, choose a surface,
        /// build a tile renderer for the thread count, run the page processor on this thread or as
        /// a task, raise fatal errors, save when a stream is given, then restore the caller's DPI.
        /// </summary>
        public PdfSize ConvertPageToImage(Stream stream, PdfPageImageFormat pageImageFormat, PdfRendererSettings settings)
        {
            if (settings == null)
            {
                settings = new PdfRendererSettings();
            }
            // The document's optional content properties are copied onto the settings, so the
            // caller's settings object is changed by this call.
            if (page.Document != null && page.Document.OptionalContentProperties != null)
            {
                settings.AllocateDevice = page.Document.OptionalContentProperties.CosOptionalContentCProperties;
            }
            // The original DPI values are kept because OutputImageSize handling overwrites
            // settings.DpiX/DpiY; they are written back before a normal return.
            double dpiX = settings.DpiX;
            double dpiY = settings.DpiY;
            double userUnit = page.UserUnit;
            // RenderArea is converted to page space; a null result falls back to the visible box,
            // the same fallback EnableMenu uses.
            PdfStandardRectangle targetRectangle = page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea);
            if (targetRectangle == null)
            {
                targetRectangle = page.VisibleBox;
            }
            // A requested pixel size overrides DPI: each side is rounded to the nearest int and
            // turned into pixels·72/points. Width 1275.4 on a 612 pt area gives 1275 and then 150
            // dpi; a height of 0 makes DpiY copy DpiX, keeping the aspect ratio. Both sides at or
            // below 0 throw ArgumentException.
            if (settings.OutputImageSize != null)
            {
                int num = (int)(settings.OutputImageSize.Width + 0.5);
                int num2 = (int)(settings.OutputImageSize.Height + 0.5);
                if (num > 0 && num2 > 0)
                {
                    settings.DpiX = (double)num * 72.0 / targetRectangle.Width;
                    settings.DpiY = (double)num2 * 72.0 / targetRectangle.Height;
                }
                else if (num > 0)
                {
                    settings.DpiX = (double)num * 72.0 / targetRectangle.Width;
                    settings.DpiY = settings.DpiX;
                }
                else
                {
                    if (num2 <= 0)
                    {
                        throw new ArgumentException(TemplateDesigner.OpenNode(3622));
                    }
                    settings.DpiY = (double)num2 * 72.0 / targetRectangle.Height;
                    settings.DpiX = settings.DpiY;
                }
            }
            // From here on settings.DpiX/DpiY hold the effective DPI used both for the pixel box
            // and for the page processor's scale.
            BoundingBox pageBox = EnableMenu(settings.DpiX, settings.DpiY, targetRectangle);
            // A caller-supplied surface is unwrapped to its BaseSurface before any check or
            // drawing.
            PdfRenderingSurface pdfRenderingSurface = settings.RenderingSurface;
            if (pdfRenderingSurface != null)
            {
                pdfRenderingSurface = pdfRenderingSurface.BaseSurface;
                // Black-and-white surfaces are not drawn into directly: a Gray8 surface of the
                // pixel box, strip or full to match the caller's kind, is drawn instead.
                // settings.RenderingSurface still holds the black-and-white one, which the
                // SaveAsPng and SaveAsTiff helpers binarize the gray pixels into.
                if (pdfRenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
                {
                    if (pdfRenderingSurface is PdfBlackWhiteStripRenderingSurface)
                    {
                        pdfRenderingSurface = new PdfGray8StripRenderingSurface(pageBox.X1, pageBox.Y1, pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
                    }
                    else
                    {
                        pdfRenderingSurface = new PdfGray8RenderingSurface(pageBox.X1, pageBox.Y1, pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
                    }
                }
                // SearchView gets the pixel width and height; when it returns false the surface
                // cannot take this box, and the message reports both the surface size and the page
                // box size.
                if (!pdfRenderingSurface.SearchView(pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1))
                {
                    throw new ArgumentException(TemplateDesigner.OpenNode(3675) + Environment.NewLine + string.Format(TemplateDesigner.OpenNode(3762), pdfRenderingSurface.Width, pdfRenderingSurface.Height) + Environment.NewLine + string.Format(TemplateDesigner.OpenNode(3829), pageBox.Width, pageBox.Height));
                }
            }
            else
            {
                // With no surface given, an ARGB int surface of the box is created and stored back
                // into settings so the caller can read the pixels afterwards.
                pdfRenderingSurface = new PdfArgbIntRenderingSurface(pageBox.X1, pageBox.Y1, pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
                settings.RenderingSurface = pdfRenderingSurface;
            }
            // Bounds go on the drawn surface and, when it differs, on the caller's surface too, as
            // in the black-and-white replacement or when BaseSurface is not the wrapper itself.
            pdfRenderingSurface.Bounds = new BoundingBox(pageBox);
            if (settings.RenderingSurface != null && settings.RenderingSurface != pdfRenderingSurface)
            {
                settings.RenderingSurface.Bounds = new BoundingBox(pageBox);
            }
            // Completion events for threaded rendering. The array has one slot more than the
            // worker count given to VectorDesigner (2 for 1, 5 for 4, 3 for 2), and slot 0 is
            // filled below for the page-processing task.
            ManualResetEventSlim[] array = null;
            // The surface receives at least 1, since a count of 0 still renders, synchronously
            // with one tile renderer.
            int num3 = settings.RenderThreadCount;
            if (num3 == 0)
            {
                num3 = 1;
            }
            pdfRenderingSurface.ExtractMethod(num3);
            // -1 marks a page with no document; it is passed on to the tile renderer and the page
            // processor.
            int pageIndex = (page.Document != null) ? page.Document.Pages.IndexOf(page) : (-1);
            PdfTileRenderer pdfTileRenderer;
            // Only 0, 1 and 4 are matched exactly; any other count, such as 2, 3 or 8, builds a
            // VectorDesigner with 2 workers.
            switch (settings.RenderThreadCount)
            {
                case 0:
                    pdfTileRenderer = new PdfTileRenderer(0, 1, settings.EnableRenderingCache);
                    pdfTileRenderer.GraphicRenderer = graphicRenderer;
                    break;
                case 1:
                    array = new ManualResetEventSlim[2];
                    pdfTileRenderer = new VectorDesigner(pageIndex, 1, graphicRenderer, array);
                    break;
                case 4:
                    array = new ManualResetEventSlim[5];
                    pdfTileRenderer = new VectorDesigner(pageIndex, 4, graphicRenderer, array);
                    break;
                default:
                    array = new ManualResetEventSlim[3];
                    pdfTileRenderer = new VectorDesigner(pageIndex, 2, graphicRenderer, array);
                    break;
            }
            // The tile renderer is bound to the surface, pixel box, area, settings, rotation and
            // UserUnit before the page processor starts producing output for it.
            pdfTileRenderer.RemoveStream(pdfRenderingSurface, pageBox, null, targetRectangle, settings, page.Rotation, userUnit);
            List<PdfRenderingError> list = new List<PdfRenderingError>();
            // The error list is handed to the page processor here and read back at the end to fill
            // RenderingErrors.
            pageProcessor = new PageAttribute(page, pageIndex, settings, list);
            // The default capability map, used when no graphic renderer is set, has a single
            // entry.
            Dictionary<string, string> capabilities = (graphicRenderer != null) ? graphicRenderer.Capabilities : new Dictionary<string, string>
            {
                [TemplateDesigner.OpenNode(2199)] = TemplateDesigner.OpenNode(3894)
            };
            // Counts below 1 run the page processor on this thread, with a scale of
            // UserUnit·dpi/72 per axis, e.g. 2 at 144 dpi with UserUnit 1.
            if (settings.RenderThreadCount < 1)
            {
                NetworkEventArgs tileTarget = new NetworkEventArgs(pdfTileRenderer, settings);
                pageProcessor.PrintCommand(pdfTileRenderer, tileTarget, userUnit * settings.DpiX / 72.0, userUnit * settings.DpiY / 72.0, settings, capabilities);
                // SplitTextFile runs only after all page output is produced. Only then is the
                // surface post-processed, either by the graphic renderer or by AttachDatabase on
                // the settings' base surface.
                pdfTileRenderer.SplitTextFile();
                if (graphicRenderer != null)
                {
                    graphicRenderer.PostProcessRenderingSurface();
                }
                else
                {
                    settings.RenderingSurface.BaseSurface.AttachDatabase();
                }
            }
            else
            {
                // Threaded path: the page processor runs as a DiskService task that signals
                // array[0], and this thread then blocks on every event in the array in turn.
                IconService tileTarget = new IconService(pdfTileRenderer, settings);
                array[0] = new ManualResetEventSlim(initialState: false);
                DiskService renderTask = new DiskService(pageProcessor, tileTarget, userUnit, settings, capabilities, array[0]);
                renderTask.SplitTextFile();
                WaitHandle[] waitHandles = new WaitHandle[array.Length];
                for (int i = 0; i < waitHandles.Length; i++)
                {
                    waitHandles[i] = array[i].WaitHandle;
                }
                ManualResetEventSlim[] array2 = array;
                foreach (ManualResetEventSlim manualResetEventSlim in array2)
                {
                    // WaitOne has no timeout, so if any event is never set this call does not
                    // return.
                    manualResetEventSlim.WaitHandle.WaitOne();
                }
                // Events are disposed only after all of them have been waited on, so none is
                // disposed while still unsignalled.
                for (int j = 0; j < array.Length; j++)
                {
                    array[j].Dispose();
                }
                // As on the synchronous path, SplitTextFile runs after all output is in; the cast
                // holds because every count of 1 or more builds a VectorDesigner.
                pdfTileRenderer.SplitTextFile();
                VectorDesigner vectorDesigner = (VectorDesigner)pdfTileRenderer;
                if (graphicRenderer != null)
                {
                    // With a graphic renderer, VectorDesigner's ExtractMethod takes the place of
                    // the PostProcessRenderingSurface call made on the synchronous path.
                    vectorDesigner.ExtractMethod();
                }
                else
                {
                    settings.RenderingSurface.BaseSurface.AttachDatabase();
                }
                // Error from the page-processing task: UnhandledException always throws. Other
                // kinds throw when ErrorHandling is its default value or
                // ThrowExceptionForAnyErrors, and otherwise rendering goes on to the save step.
                PdfRenderingError renderError = renderTask.NavigateRegistry;
                if (renderError != null)
                {
                    if (renderError.ErrorType == PdfRenderingErrorType.UnhandledException)
                    {
                        throw new PdfInvalidDataException(renderError.Message);
                    }
                    if (settings.ErrorHandling == default(PdfRenderingErrorHandling) || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidDataException(renderError.Message);
                    }
                }
                // Errors reported by the tile workers abort only for UnhandledException; other
                // kinds are neither thrown nor added to RenderingErrors here.
                List<PdfRenderingError> list2 = vectorDesigner.OpenTreeNode();
                for (int k = 0; k < list2.Count; k++)
                {
                    if (list2[k].ErrorType == PdfRenderingErrorType.UnhandledException)
                    {
                        throw new PdfInvalidDataException(list2[k].Message);
                    }
                }
            }
            // The surface is saved only for a non-null stream, in the requested format, after all
            // drawing and post-processing.
            if (stream != null)
            {
                pdfRenderingSurface.Save(stream, settings, pageImageFormat);
            }
            // Reset first so a conversion without errors leaves null rather than the previous
            // call's errors.
            renderingErrors = null;
            if (list.Count > 0)
            {
                renderingErrors = list.ToArray();
            }
            // The caller's DPI is put back, so a reused settings object with OutputImageSize
            // computes DPI afresh next time.
            settings.DpiX = dpiX;
            settings.DpiY = dpiY;
            // The result is the pixel box size, e.g. 1224×1584 for a 612×792 pt page at 144 dpi
            // and UserUnit 1.
            return new PdfSize(pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
        }

        public PdfRenderList ConvertPageToRenderList()
        {
            return ConvertPageToRenderList(null);
        }

        /// <summary>
        /// Records the page's drawing into a render list instead of pixels: the page processor runs
        /// with no tile renderer and scales of 0.0, and FunctionManager collects its output.
        /// </summary>
        public PdfRenderList ConvertPageToRenderList(PdfRendererSettings settings)
        {
            if (settings == null)
            {
                settings = new PdfRendererSettings();
            }
            var pdfRenderingErrorList = new List<PdfRenderingError>();
            var pageIndex = -1;
            if (page.Document != null)
            {
                pageIndex = page.Document.Pages.IndexOf(page);
            }
            pageProcessor = new PageAttribute(page, pageIndex, settings, pdfRenderingErrorList);
            if (stopRequested)
            {
                return null;
            }
            Dictionary<string, string> capabilities;
            if (graphicRenderer != null)
            {
                capabilities = graphicRenderer.Capabilities;
            }
            else
            {
                capabilities = new Dictionary<string, string>();
                capabilities[TemplateDesigner.OpenNode(2199)] = TemplateDesigner.OpenNode(3894);
            }
            PdfRenderNode pdfRenderNode = null;
            // When InternalContext.Data holds a render list, its Root is given to FunctionManager
            // so the new output is built under it; otherwise FunctionManager starts from null.
            PdfRenderList pdfRenderList = settings.InternalContext.Data as PdfRenderList;
            if (pdfRenderList != null)
            {
                pdfRenderNode = pdfRenderList.Root;
            }
            FunctionManager functionManager = new FunctionManager(pdfRenderNode);
            pageProcessor.PrintCommand(null, functionManager, 0.0, 0.0, settings, capabilities);
            // The list is built from FunctionManager.DisposeIcon and records page.Rotation in
            // FreeDialog.
            var renderList = new PdfRenderList(functionManager.DisposeIcon);
            renderList.FreeDialog = page.Rotation;
            renderingErrors = null;
            if (pdfRenderingErrorList.Count > 0)
            {
                renderingErrors = pdfRenderingErrorList.ToArray();
            }
            return renderList;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderList ConvertAnnotationToRenderList(PdfAnnotation annotation, PdfRendererSettings settings, int appearanceIndex)
        {
            if (settings == null)
            {
                settings = new PdfRendererSettings();
            }
            var pdfRenderingErrorList = new List<PdfRenderingError>();
            var pageIndex = -1;
            if (page.Document != null)
            {
                pageIndex = page.Document.Pages.IndexOf(page);
            }
            pageProcessor = new PageAttribute(page, pageIndex, settings, pdfRenderingErrorList);
            if (stopRequested)
            {
                return null;
            }
            Dictionary<string, string> capabilities;
            if (graphicRenderer != null)
            {
                capabilities = graphicRenderer.Capabilities;
            }
            else
            {
                capabilities = new Dictionary<string, string>();
                capabilities[TemplateDesigner.OpenNode(2199)] = TemplateDesigner.OpenNode(3894);
            }
            PdfRenderNode pdfRenderNode = null;
            PdfRenderList pdfRenderList = settings.InternalContext.Data as PdfRenderList;
            if (pdfRenderList != null)
            {
                pdfRenderNode = pdfRenderList.Root;
            }
            FunctionManager functionManager = new FunctionManager(pdfRenderNode);
            pageProcessor.SortCommand(annotation, functionManager, 0.0, 0.0, settings, capabilities, appearanceIndex);
            var renderList = new PdfRenderList(functionManager.DisposeIcon);
            renderList.FreeDialog = page.Rotation;
            renderingErrors = null;
            if (pdfRenderingErrorList.Count > 0)
            {
                renderingErrors = pdfRenderingErrorList.ToArray();
            }
            return renderList;
        }

        /// <summary>
        /// Sets the flag first, then calls EditFunction on the processor of the current or last
        /// conversion; before any conversion only the flag is set, which makes the next render-list
        /// call return null.
        /// </summary>
        public void StopPageToRenderListConversion()
        {
            stopRequested = true;
            if (pageProcessor != null)
            {
                pageProcessor.EditFunction();
            }
        }

        /// <summary>
        /// Draws an existing render list to pixels with one synchronous tile renderer. Area and DPI
        /// handling match ConvertPageToImage, but the default surface is RGBA bytes and is not
        /// stored back into settings.
        /// </summary>
        public PdfSize ConvertRenderListToImage(PdfRenderList renderList, Stream stream, PdfPageImageFormat pageImageFormat, PdfRendererSettings settings)
        {
            if (settings == null)
            {
                settings = new PdfRendererSettings();
            }
            double dpiX = settings.DpiX;
            double dpiY = settings.DpiY;
            PdfStandardRectangle targetRectangle = page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea);
            if (targetRectangle == null)
            {
                targetRectangle = page.VisibleBox;
            }
            if (settings.OutputImageSize != null)
            {
                int num = (int)(settings.OutputImageSize.Width + 0.5);
                int num2 = (int)(settings.OutputImageSize.Height + 0.5);
                if (num > 0 && num2 > 0)
                {
                    settings.DpiX = (double)num * 72.0 / targetRectangle.Width;
                    settings.DpiY = (double)num2 * 72.0 / targetRectangle.Height;
                }
                else if (num > 0)
                {
                    settings.DpiX = (double)num * 72.0 / targetRectangle.Width;
                    settings.DpiY = settings.DpiX;
                }
                else
                {
                    if (num2 <= 0)
                    {
                        throw new ArgumentException(TemplateDesigner.OpenNode(3622));
                    }
                    settings.DpiY = (double)num2 * 72.0 / targetRectangle.Height;
                    settings.DpiX = settings.DpiY;
                }
            }
            // The area is converted again here; a null result falls back to VisibleBox inside
            // EnableMenu, matching the fallback for targetRectangle.
            BoundingBox pageBox = EnableMenu(settings.DpiX, settings.DpiY, page.ConvertVisualRectangleToStandardRectangle(settings.RenderArea));
            PdfRenderingSurface pdfRenderingSurface = settings.RenderingSurface;
            if (pdfRenderingSurface != null)
            {
                pdfRenderingSurface = pdfRenderingSurface.BaseSurface;
                // Black-and-white surfaces are always replaced by a full Gray8 surface, strip ones
                // included, unlike ConvertPageToImage.
                if (pdfRenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
                {
                    pdfRenderingSurface = new PdfGray8RenderingSurface(pageBox.X1, pageBox.Y1, pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
                }
            }
            else
            {
                pdfRenderingSurface = new PdfRgbaByteRenderingSurface(pageBox.X1, pageBox.Y1, pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
            }
            // Unlike ConvertPageToImage, the size check here also runs for a surface created just
            // above.
            if (!pdfRenderingSurface.SearchView(pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1))
            {
                throw new ArgumentException(TemplateDesigner.OpenNode(3675) + Environment.NewLine + string.Format(TemplateDesigner.OpenNode(3762), pdfRenderingSurface.Width, pdfRenderingSurface.Height) + Environment.NewLine + string.Format(TemplateDesigner.OpenNode(3829), pageBox.Width, pageBox.Height));
            }
            pdfRenderingSurface.Bounds = new BoundingBox(pageBox);
            PdfTileRenderer tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;
            // RenderSurface draws the given list; rotation and UserUnit come from this page, not
            // from the list.
            tileRenderer.RenderSurface(pdfRenderingSurface, pageBox, null, targetRectangle, settings, renderList, page.Rotation, page.UserUnit);
            tileRenderer.SplitTextFile();
            if (graphicRenderer != null)
            {
                graphicRenderer.PostProcessRenderingSurface();
            }
            else
            {
                pdfRenderingSurface.BaseSurface.AttachDatabase();
            }
            if (stream != null)
            {
                pdfRenderingSurface.Save(stream, settings, pageImageFormat);
            }
            settings.DpiX = dpiX;
            settings.DpiY = dpiY;
            return new PdfSize(pageBox.X2 - pageBox.X1, pageBox.Y2 - pageBox.Y1);
        }

        /// <summary>
        /// Encodes the surface as PNG at 8 bits per component. When the caller's surface is
        /// black-and-white, the gray pixels are first binarized into it by its BinarizationFilter
        /// and that surface is encoded at 1 bit instead.
        /// </summary>
        void SaveAsPng(PdfRenderingSurface surface, PdfRendererSettings settings, Stream stream)
        {
            short num = 8;
            if (settings.RenderingSurface != null && settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
            {
                num = 1;
                PdfBlackWhiteRenderingSurface pdfBlackWhiteRenderingSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
                if (pdfBlackWhiteRenderingSurface != null)
                {
                    // The drawn surface is cast to PdfByteRenderingSurface here and to
                    // PdfGray8StripRenderingSurface in the strip branch, matching the Gray8 kinds
                    // ConvertPageToImage draws into.
                    pdfBlackWhiteRenderingSurface.BinarizationFilter.ExtractDisk(surface as PdfByteRenderingSurface, pdfBlackWhiteRenderingSurface);
                    surface = pdfBlackWhiteRenderingSurface;
                }
                else
                {
                    PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
                    if (pdfBlackWhiteStripRenderingSurface != null)
                    {
                        pdfBlackWhiteStripRenderingSurface.BinarizationFilter.ExtractDisk(surface as PdfGray8StripRenderingSurface, pdfBlackWhiteStripRenderingSurface);
                        surface = pdfBlackWhiteStripRenderingSurface;
                    }
                }
            }
            PngEncoder pngEncoder = new PngEncoder(surface.Width, surface.Height, surface, surface.NavigateDrive);
            pngEncoder.BitsPerComponent = num;
            pngEncoder.Encode(stream);
        }

        /// <summary>
        /// Encodes the surface as TIFF: colour output uses photometric interpretation 2 (RGB) and
        /// Gray8 uses 1 (black is zero), as TIFF defines them. A black-and-white target is
        /// binarized, CCITT-encoded with black as 1 and given to the TIFF encoder as
        /// already-encoded data.
        /// </summary>
        void SaveAsTiff(PdfRenderingSurface surface, PdfRendererSettings settings, Stream stream, int compression)
        {
            short photometricInterpretation = 2;
            int bitsPerComponent = 8;
            PdfStream encodedData = null;
            if (surface.Type == PdfRenderingSurfaceType.Gray8)
            {
                photometricInterpretation = 1;
            }
            if (settings.RenderingSurface != null && settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
            {
                bitsPerComponent = 1;
                Stream frameData;
                if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
                {
                    PdfBlackWhiteStripRenderingSurface pdfBlackWhiteStripRenderingSurface = settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface;
                    // The caller's black-and-white surface is reused only when SearchView accepts
                    // the size; otherwise a new one of the drawn size replaces it in settings.
                    if (!pdfBlackWhiteStripRenderingSurface.SearchView(surface.Width, surface.Height))
                    {
                        pdfBlackWhiteStripRenderingSurface = new PdfBlackWhiteStripRenderingSurface(surface.Width, surface.Height);
                        settings.RenderingSurface = pdfBlackWhiteStripRenderingSurface;
                    }
                    pdfBlackWhiteStripRenderingSurface.BinarizationFilter.ExtractDisk(surface as PdfGray8StripRenderingSurface, pdfBlackWhiteStripRenderingSurface);
                    // The row length set below is (width+7)/8, the bytes holding one 1-bit row
                    // rounded up: 1000 pixels give 125, 1001 give 126.
                    frameData = pdfBlackWhiteStripRenderingSurface.PrintCommand();
                    (frameData as VectorSettings).AttachPartition = (surface.Width + 7) / 8;
                    surface = pdfBlackWhiteStripRenderingSurface;
                }
                else
                {
                    PdfBlackWhiteRenderingSurface pdfBlackWhiteRenderingSurface = settings.RenderingSurface as PdfBlackWhiteRenderingSurface;
                    if (!pdfBlackWhiteRenderingSurface.SearchView(surface.Width, surface.Height))
                    {
                        pdfBlackWhiteRenderingSurface = new PdfBlackWhiteRenderingSurface(surface.Width, surface.Height);
                        settings.RenderingSurface = pdfBlackWhiteRenderingSurface;
                    }
                    // Bounds are reset to start at 0,0 with the drawn size before binarizing.
                    pdfBlackWhiteRenderingSurface.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
                    pdfBlackWhiteRenderingSurface.BinarizationFilter.ExtractDisk(surface as PdfByteRenderingSurface, pdfBlackWhiteRenderingSurface);
                    frameData = pdfBlackWhiteRenderingSurface.PrintCommand();
                    surface = pdfBlackWhiteRenderingSurface;
                }
                CcittEncoder ccittEncoder = new CcittEncoder(surface.Width, surface.Height, frameData, blackIs1: true);
                encodedData = ccittEncoder.Encode();
                // Set to 0 once CCITT data exists, so the caller's compression value applies only
                // to output that is not black-and-white.
                compression = 0;
            }
            TiffEncoder tiffEncoder = null;
            if (encodedData != null)
            {
                tiffEncoder = new TiffEncoder(surface.Width, surface.Height, encodedData);
            }
            else
            {
                tiffEncoder = new TiffEncoder(surface.Width, surface.Height, surface, surface.NavigateDrive);
            }
            // Resolution values take InfoDpiX/InfoDpiY truncated to int, e.g. 299.9 becomes 299.
            tiffEncoder.DpiX = (int)settings.InfoDpiX;
            tiffEncoder.DpiY = (int)settings.InfoDpiY;
            tiffEncoder.PhotometricInterpretation = photometricInterpretation;
            // The alpha flag follows the surface being encoded, which after binarization is the
            // black-and-white one.
            tiffEncoder.IncludeAlphaChannel = surface.HasAlphaChannel;
            tiffEncoder.BitsPerComponent = bitsPerComponent;
            tiffEncoder.EncodeFrame(stream, 3, compression, 0);
        }

        /// <summary>
        /// Writes a text block into the stream. It holds a transform centred on pageBox and turned
        /// 45 degrees, then one table string per character of a looked-up sequence, each followed
        /// by that character's table number plus 1.5. Numbers are formatted with the invariant
        /// culture so decimals use '.', and the stream is rewound to 0 at the end.
        /// </summary>
        internal static void RemoveStream(Stream stream, PdfStandardRectangle pageBox)
        {
            string text = TemplateDesigner.OpenNode(3903);

            Dictionary<char, string> dictionary = new Dictionary<char, string>
            {
                ['0'] = TemplateDesigner.OpenNode(17807),
                ['1'] = TemplateDesigner.OpenNode(19149),
                ['2'] = TemplateDesigner.OpenNode(19204),
                ['3'] = TemplateDesigner.OpenNode(20432),
                ['4'] = TemplateDesigner.OpenNode(22284),
                ['5'] = TemplateDesigner.OpenNode(22670),
                ['6'] = TemplateDesigner.OpenNode(23728),
                ['7'] = TemplateDesigner.OpenNode(25458),
                ['8'] = TemplateDesigner.OpenNode(25624),
                ['9'] = TemplateDesigner.OpenNode(28008),
                ['.'] = TemplateDesigner.OpenNode(29598)
            };
            // The number per character is written after that character's string with 1.5 added,
            // e.g. '1' writes 4.625.
            Dictionary<char, double> dictionary2 = new Dictionary<char, double>
            {
                ['0'] = 14.0625,
                ['1'] = 3.125,
                ['2'] = 13.8125,
                ['3'] = 11.515626,
                ['4'] = 14.71875,
                ['5'] = 12.421874,
                ['6'] = 13.46875,
                ['7'] = 14.125,
                ['8'] = 13.937504,
                ['9'] = 13.593752,
                ['.'] = 3.812504
            };
            WriteText(stream, TemplateDesigner.OpenNode(30190));
            WriteText(stream, TemplateDesigner.OpenNode(30219));
            // Centre of the box: LLX plus half the width and LLY plus half the height, e.g.
            // 0,0,612,792 gives 306, 396.
            PdfMatrix pdfMatrix = new PdfMatrix(1.0, 0.0, 0.0, 1.0, pageBox.LLX + Math.Abs(pageBox.URX - pageBox.LLX) / 2.0, pageBox.LLY + Math.Abs(pageBox.URY - pageBox.LLY) / 2.0);
            pdfMatrix.Rotate(45.0);
            // Boxes narrower or shorter than 428.5714 points shrink the transform uniformly by the
            // smaller ratio: a 300×600 box gives min(0.7, 1.4) = 0.7, while larger boxes keep
            // scale 1.
            if (pageBox.Width < 428.5714285714286 || pageBox.Height < 428.5714285714286)
            {
                double num = pageBox.Width / 428.5714285714286;
                double num2 = pageBox.Height / 428.5714285714286;
                pdfMatrix.Scale(Math.Min(num, num2), Math.Min(num, num2));
            }
            pdfMatrix.Translate(-300.0, 0.0);
            // Matrix entries are formatted with the invariant culture so they use '.' whatever the
            // device locale.
            WriteText(stream, string.Format(CultureInfo.InvariantCulture, TemplateDesigner.OpenNode(30238), pdfMatrix.M11, pdfMatrix.M12, pdfMatrix.M21, pdfMatrix.M22, pdfMatrix.TX, pdfMatrix.TY));
            WriteText(stream, text);
            WriteText(stream, TemplateDesigner.OpenNode(30406));
            // Each character of the looked-up sequence must be a key of both tables; any other
            // character makes the dictionary indexer throw KeyNotFoundException.
            for (int i = 0; i < TemplateDesigner.OpenNode(30443).Length; i++)
            {
                string val = dictionary[TemplateDesigner.OpenNode(30443)[i]];
                WriteText(stream, val);
                WriteText(stream, string.Format(CultureInfo.InvariantCulture, TemplateDesigner.OpenNode(30460), dictionary2[TemplateDesigner.OpenNode(30443)[i]] + 1.5));
            }
            WriteText(stream, TemplateDesigner.OpenNode(30511));
            // Rewound so the caller can read the written bytes from the start.
            stream.Position = 0L;
        }

        /// <summary>
        /// Encodes text as UTF-8 and writes it at the stream's current position.
        /// </summary>
        static void WriteText(Stream stream, string text)
        {
            stream.Write(Encoding.UTF8.GetBytes(text), 0, text.Length);
        }

        /// <summary>
        /// Converts specified page to device dependent Android bitmap.
        /// </summary>
        /// <param name="dpi">Dots per inch to use for image size calculations.</param>
        /// <returns>Page representation as Android bitmap.</returns>
        public Bitmap ConvertPageToImage(double dpi)
        {
            return ConvertPageToImage(dpi, dpi);
        }

        /// <summary>
        /// Converts specified page to device dependent Android bitmap.
        /// </summary>
        /// <param name="dpiX">Horizontal dots per inch to use for image size calculations.</param>
        /// <param name="dpiY">Vertical dots per inch to use for image size calculations.</param>
        /// <returns>Page representation as Android bitmap.</returns>
        public Bitmap ConvertPageToImage(double dpiX, double dpiY)
        {
            // The surface is sized from the page box at the requested DPI and given to the
            // settings, so ConvertPageToImage draws into this same surface.
            var surface = CreateRenderingSurface<PdfArgbRenderingSurface<int>>(dpiX, dpiY);
            PdfRendererSettings settings = new PdfRendererSettings(dpiX, dpiY, surface);
            // The returned size is not used; width and height are read from the surface instead.
            PdfSize size = ConvertPageToImage(settings);
            // Argb8888 gives the bitmap 8 bits for each of alpha, red, green and blue.
            var nativeBitmap = Bitmap.CreateBitmap(surface.Bitmap, surface.Width, surface.Height, Bitmap.Config.Argb8888);
            return nativeBitmap;
        }
    }
}
