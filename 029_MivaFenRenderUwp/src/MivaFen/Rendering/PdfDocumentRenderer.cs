/*
 * Converts chosen pages of a PdfFixedDocument into one multipage TIFF written to a caller's
 * stream. The public overloads reduce to a page-range string, which ParsePageRange turns into page
 * indices. For each page the main overload picks or reuses a rendering surface, renders the page
 * into it and collects rendering errors. In black-and-white mode it binarizes the page and
 * CCITT-encodes it. It then raises PageRenderingCompleted and writes the page as a TIFF frame,
 * with first and last frames flagged. The settings' RenderingSurface is reused and replaced across
 * pages, so it acts as shared state through the whole loop.
 */
using MivaFen.Rendering.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Imaging.Tiff;
using MivaFen.Imaging;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Imaging;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering
{
    /// <summary>
    /// One instance serves one document; RenderingErrors holds the result of the most recent
    /// ConvertToMultipageImage call.
    /// </summary>
    public class PdfDocumentRenderer
    {
        private PdfFixedDocument document;
        /// <summary>
        /// Passed to each page renderer only under the EditToolbar condition checked inside the
        /// page loop.
        /// </summary>
        private IGraphicRenderer graphicRenderer;
        public PdfDocumentRenderer(PdfFixedDocument document)
        {               
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            this.document = document;
        }

        public IGraphicRenderer GraphicRenderer
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        /// <summary>
        /// Null when the last conversion produced no errors, otherwise the errors of every
        /// converted page in page order.
        /// </summary>
        PdfRenderingError[] renderingErrors;

        public PdfRenderingError[] RenderingErrors
        {
            get { return renderingErrors; }
        }
       

        /// <summary>
        /// Raised once per page before its frame is encoded; a handler can set Cancel to make that
        /// page the last frame.
        /// </summary>
        public event EventHandler<PdfPageRenderingCompletedEventArgs> PageRenderingCompleted;

        /// <summary>
        /// converts all pdf pages into images and encodes multipage tiff file into output stream.
        /// </summary>
        /// <param name="settings">render settings and image properties</param>
        /// <param name="output">multipage tiff output</param>
        public void ConvertToMultipageImage(PdfRendererSettings settings, Stream output)
        {
            // Builds a range over all pages, e.g. "0-9" for 10 pages; with zero pages it becomes
            // "0--1", which parses to no pages.
            ConvertToMultipageImage("0-" + (document.Pages.Count - 1).ToString(CultureInfo.InvariantCulture), settings, output);
        }

        /// <summary>
        /// converts specified pdf pages into images and encodes multipage tiff file into output stream.
        /// </summary>
        /// <param name="pageRange">pages to convert.</param>
        /// <param name="settings">render settings and image properties</param>
        /// <param name="output">multipage tiff output</param>
        public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, Stream output)
        {
            this.ConvertToMultipageImage(pageRange, settings, PdfPageImageFormat.TiffZipCompressed, output);
        }

        public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, PdfPageImageFormat imageFormat, Stream output)
        {
           
            if (string.IsNullOrEmpty(pageRange))
            {
                throw new ArgumentNullException("pageRange");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            if (imageFormat != PdfPageImageFormat.Tiff &&
                imageFormat != PdfPageImageFormat.TiffZipCompressed &&
                imageFormat != PdfPageImageFormat.TiffLzwCompressed)
            {
                throw new ArgumentOutOfRangeException("imageFormat", "Supported image formats are Tiff, TiffLzwCompressed and TiffZipCompressed");
            }

            // Indices come back in the order written and may repeat or exceed the page count;
            // ParsePageRange does not check them against the document.
            int[] pages = ParsePageRange(pageRange);
            // TIFF PhotometricInterpretation values: 2 is RGB, and 1 (set below for gray and
            // bilevel) is BlackIsZero.
            short photometricInterpretation = 2;
            int bitsPerComponent = 8;
            bool isBitmap = false;
            // colorType selects the surface class in the switches below (0 RGB, 1 RGBA, 2 Gray8)
            // and alignBytesCount is its bytes per pixel. The Gray8 and BlackWhite checks run
            // after the alpha check, so they override it.
            int colorType = 0;
            int alignBytesCount = 3;
            PdfBinarizationFilter binarizationFilter = null;


            if (settings.RenderingSurface != null)
            {
                if (settings.RenderingSurface.HasAlphaChannel)
                {
                    colorType = 1;
                    alignBytesCount = 4;
                }

                if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.Gray8)
                {
                    photometricInterpretation = 1;
                    colorType = 2;
                    alignBytesCount = 1;
                }

                if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite)
                {
                    photometricInterpretation = 1;
                    bitsPerComponent = 1;
                    isBitmap = true;
                    colorType = 2;
                    alignBytesCount = 1;

                    // A black-and-white surface of either kind supplies the binarization filter
                    // used later to turn the Gray8 rendering into 1-bit pixels.
                    if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface)
                    {
                        binarizationFilter = (settings.RenderingSurface as PdfBlackWhiteStripRenderingSurface).BinarizationFilter;
                    }
                    else
                    {
                        binarizationFilter = (settings.RenderingSurface as PdfBlackWhiteRenderingSurface).BinarizationFilter;
                    }
                }

            }

            int compressionType = (int)imageFormat;

            PdfRenderingSurface tempSurface = null;

            // Keeps the caller's own surface: it can be reused as the black-and-white output
            // buffer, and it is put back into settings after a black-and-white run.
            PdfRenderingSurface surface = settings.RenderingSurface;
            // Only ever set in black-and-white mode, and then set again on every page, so its
            // non-null state selects the stream-based encoder below.
            PdfStream imageStream = null;
            int flags = 0;

            List<PdfRenderingError> errorList = new List<PdfRenderingError>();

            for (int i = 0; i < pages.Length; i++)
            {
                PdfPageRenderer pageRenderer = new PdfPageRenderer(document.Pages[pages[i]]);

                PdfSize imageSize = pageRenderer.GetPageImageSize(settings.DpiX, settings.DpiY);

                bool isStripSurface = false;

                // With no surface given, the first page creates one of the colorType kind and
                // stores it in settings. Later pages then take the reuse path in the else branch.
                if (settings.RenderingSurface == null)
                {
                
                    if (imageSize.Width * imageSize.Height * alignBytesCount >= int.MaxValue)
                    {
                        throw new ArgumentOutOfRangeException(string.Format("Page {0} cannot be rendered at {1} dpi, output bitmap exceeds 2GB.", i, settings.DpiX));
                    }

                    switch (colorType)
                    {
                        case 0: tempSurface = pageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY); break;
                        case 1: tempSurface = pageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY); break;
                        case 2: tempSurface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY); break;
                    }
                 
                    settings.RenderingSurface = tempSurface;
                }
                else
                {
                    tempSurface = settings.RenderingSurface;
                    if (tempSurface is PdfStripRenderingSurface<byte> || tempSurface is PdfStripRenderingSurface<int>)
                    {
                        isStripSurface = true;

                        // Strip surfaces are reused only when the page fits in both width and
                        // height; otherwise a new strip surface of the same colour kind is made.
                        if (imageSize.Width > settings.RenderingSurface.Width || imageSize.Height > settings.RenderingSurface.Height)
                        {
                            switch (colorType)
                            {
                                case 0: tempSurface = pageRenderer.CreateRenderingSurface<PdfRgbStripRenderingSurface>(settings.DpiX, settings.DpiY); break;
                                case 1: tempSurface = pageRenderer.CreateRenderingSurface<PdfRgbaStripRenderingSurface<byte>>(settings.DpiX, settings.DpiY); break;
                                case 2: tempSurface = pageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY); break;
                            }
                        }
                        else if (isBitmap)
                        {
                            //need to render to Gray8 surface first
                            tempSurface = pageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);

                        }
                        settings.RenderingSurface = tempSurface;
                    }
                    else
                    {
                        // Non-strip surfaces are compared by byte count, not by dimensions. For
                        // example, an existing 100×200 RGB buffer (60000 bytes) is kept for a
                        // 150×100 page (45000 bytes).
                        long newLen = (long)(imageSize.Width * imageSize.Height * alignBytesCount);
                        if (newLen >= int.MaxValue)
                        {
                            throw new ArgumentOutOfRangeException(string.Format("Page {0} cannot be rendered at {1} dpi, output bitmap exceeds 2GB.", i, settings.DpiX));
                        }

                        long oldLen = settings.RenderingSurface.Width * settings.RenderingSurface.Height * alignBytesCount;
                        if (newLen > oldLen)
                        {
                            switch (colorType)
                            {
                                case 0: tempSurface = pageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY); break;
                                case 1: tempSurface = pageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY); break;
                                case 2: tempSurface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY); break;
                            }

                        }
                        else if (isBitmap)
                        {
                            //need to render to Gray8 surface first
                            tempSurface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
                        }
                        settings.RenderingSurface = tempSurface;
                    }
                }


                // The graphic renderer is attached only when the surface's EditToolbar value
                // equals 4 and the surface is not a strip surface.
                if (settings.RenderingSurface.EditToolbar == 4 && !isStripSurface)
                {
                    pageRenderer.GraphicRenderer = graphicRenderer;
                }

                PdfSize actualSize = pageRenderer.ConvertPageToImage(settings);

                // Surfaces left without bounds by rendering get the full page rectangle.
                if (settings.RenderingSurface.Bounds == null)
                {
                    settings.RenderingSurface.Bounds = new BoundingBox(0.0d, 0.0d, imageSize.Width, imageSize.Height);
                }

                if (pageRenderer.RenderingErrors != null)
                {
                    errorList.AddRange(pageRenderer.RenderingErrors);
                }


                // Black-and-white pages are rendered to Gray8 and then binarized. The result goes
                // into the caller's original surface when it is large enough; otherwise a new
                // 1-bit surface of matching size is used.
                if (isBitmap)
                {
                    Stream pixelData = null;
                    if (isStripSurface)
                    {
                        PdfBlackWhiteStripRenderingSurface finalSurface = null;

                        // Strip surfaces decide reuse by width and height; the non-strip branch
                        // below asks the surface itself through CanReuseBuffer.
                        if (surface.Width >= tempSurface.Width && surface.Height >= tempSurface.Height)
                        {
                            finalSurface = surface as PdfBlackWhiteStripRenderingSurface;
                            finalSurface.Bounds = new BoundingBox(0, 0, tempSurface.Width, tempSurface.Height);
                            // The reused buffer is cleared so that pixels from an earlier, larger
                            // page cannot leak into this one.
                            finalSurface.Clear(0, 0, 0, 0);
                        }
                        else
                        {
                            finalSurface = new PdfBlackWhiteStripRenderingSurface(tempSurface.Width, tempSurface.Height);
                        }
                        binarizationFilter.Binarize(tempSurface as PdfGray8StripRenderingSurface, finalSurface);
                        tempSurface = finalSurface;
                        // RowLength is one bit per pixel rounded up to whole bytes, e.g. a width
                        // of 1700 gives (1700+7)/8 = 213 bytes.
                        pixelData = tempSurface.CreateStream();
                        (pixelData as PdfStripMemoryStream).RowLength = ((int)imageSize.Width + 7) / 8;
                    }
                    else
                    {
                        PdfBlackWhiteRenderingSurface finalSurface = null;

                        if (surface.CanReuseBuffer(tempSurface.Width, tempSurface.Height))
                        {
                            finalSurface = surface as PdfBlackWhiteRenderingSurface;
                            finalSurface.Bounds = new BoundingBox(0, 0, tempSurface.Width, tempSurface.Height);
                            finalSurface.Clear(0, 0, 0, 0);
                        }
                        else
                        {
                            finalSurface = new PdfBlackWhiteRenderingSurface(tempSurface.Width, tempSurface.Height);
                        }
                       
                        binarizationFilter.Binarize(tempSurface as PdfByteRenderingSurface, finalSurface);
                        tempSurface = finalSurface;
                        pixelData = tempSurface.CreateStream();
                    }

                    imageStream = new CcittEncoder((int)imageSize.Width, (int)imageSize.Height, pixelData, true).Encode();
                    // The pixels are already CCITT-encoded here, so the frame is written with
                    // compression code 0 rather than the requested TIFF format.
                    compressionType = 0;
                }
                TiffEncoder encoder;
                // The stream-based encoder is built with zero dimensions; the real page size is
                // set just below for both kinds of encoder.
                if (imageStream != null)
                {
                    encoder = new TiffEncoder(0, 0, imageStream);
                }
                else
                {
                    // The encoder reads the surface's lines when it is made, so it needs their count.
                    encoder = new TiffEncoder(tempSurface.Width, tempSurface.Height, tempSurface, tempSurface.BitmapLength);
                }

                encoder.Width = (int)imageSize.Width;
                encoder.Height = (int)imageSize.Height;
                // The resolution recorded in the file comes from InfoDpiX/InfoDpiY, which can
                // differ from the dpi used for rendering.
                encoder.DpiX = (int)settings.InfoDpiX;
                encoder.DpiY = (int)settings.InfoDpiY;
                encoder.PhotometricInterpretation = photometricInterpretation;
                // Alpha is taken from the surface actually being encoded, which after binarization
                // is the 1-bit surface, not the one that was rendered.
                encoder.IncludeAlphaChannel = tempSurface.HasAlphaChannel;
                encoder.BitsPerComponent = bitsPerComponent;

                PdfPageRenderingCompletedEventArgs e = new PdfPageRenderingCompletedEventArgs(pages[i]);

                PageRenderingCompleted?.Invoke(this, e);

                // Flag bit 2 marks the first frame and bit 1 the last one. A cancelled page is
                // also flagged last, so a stopped run still ends on a last-flagged frame.
                flags = 0;

                if (i == 0)
                {
                    flags |= 2;
                }

                if (i == pages.Length - 1 || e.Cancel)
                {
                    flags |= 1;
                }

                encoder.EncodeFrame(output, flags, compressionType, i);

                // The cancelled page has already been written; setting i to pages.Length ends the
                // loop after this iteration.
                if (e.Cancel)
                {
                    i = pages.Length;
                }
            }

            // Only black-and-white runs restore the caller's surface; otherwise
            // settings.RenderingSurface keeps the surface used for the final page.
            if (isBitmap)
            {
                settings.RenderingSurface = surface;
            }

            output.Flush();

            // Errors from an earlier call are discarded, so the property reflects only this
            // conversion.
            renderingErrors = null;

            if (errorList.Count > 0)
            {
                renderingErrors = errorList.ToArray();
            }
        }

        /// <summary>
        /// Splits on commas; each piece is either "a-b" (inclusive, needs 0 &lt;= a &lt;= b) or a
        /// single non-negative number. Invalid pieces are skipped silently. For example,
        /// "0-2,5,3-1,x" gives [0,1,2,5]. Duplicates such as "1,1" are kept.
        /// </summary>
        int[] ParsePageRange(string pageRange)
        {
            List<int> pageList = new List<int>();
            int page = 0;
            int min = 0;
            int max = 0;
            string[] pgs = pageRange.Split(new char[] { ',' });

            for (int i = 0; i < pgs.Length; i++)
            {
                int index = pgs[i].IndexOf('-');
                // A leading '-' has index 0, so "-4" is read as a single number and then rejected
                // by the page >= 0 check.
                if (index > 0)
                {
                    if (int.TryParse(pgs[i].Substring(0, index),
                           NumberStyles.Integer, CultureInfo.InvariantCulture, out min))
                    {
                        if (int.TryParse(pgs[i].Substring(index + 1),
                            NumberStyles.Integer, CultureInfo.InvariantCulture, out max))
                        {
                            if (min >= 0 && min <= max)
                            {
                                for (int j = min; j <= max; j++)
                                {
                                    pageList.Add(j);
                                }
                            }
                        }
                    }
                }
                else if (int.TryParse(pgs[i],
                   NumberStyles.Integer, CultureInfo.InvariantCulture, out page))
                {
                    if (page >= 0)
                    {
                        pageList.Add(page);
                    }
                }
            }

            return pageList.ToArray();
        }
    }
}
