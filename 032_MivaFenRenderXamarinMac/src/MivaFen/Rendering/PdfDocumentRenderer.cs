/*
 * Renders a chosen set of pages of a PdfFixedDocument and writes them as frames of one multipage
 * TIFF stream. The shorter overloads fill in defaults and end in the four-argument
 * ConvertToMultipageImage. That method parses the page range and derives the pixel layout from the
 * caller's rendering surface. For each page it renders into a surface, may binarize and
 * CCITT-encode the result, and hands it to TiffEncoder as one frame. After each page it raises
 * PageRenderingCompleted, whose handler can stop the run, and errors from every page renderer are
 * gathered into RenderingErrors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering;
using MivaFen.Rendering.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
namespace MivaFen.Rendering {
    public class PdfDocumentRenderer {
        private PdfFixedDocument document;
        /// <summary>
        /// Passed on to page renderers only under the condition checked inside the page loop.
        /// </summary>
        private Core.IGraphicRenderer graphicRenderer;
        private PdfRenderingError[] renderingErrors;
        private EventHandler<PdfPageRenderingCompletedEventArgs> pageRenderingCompleted;
        /// <summary>
        /// A null document throws here, so the conversion methods use document without checking it
        /// again.
        /// </summary>
        public PdfDocumentRenderer(PdfFixedDocument document) {
            if (document == null) {
                throw new ArgumentNullException(Render.Xamarin.Mac.Assistant.DetachQueue(2182));
            }
            this.document = document;
        }
        public Core.IGraphicRenderer GraphicRenderer {
            get {
                return graphicRenderer;
            }
            set {
                graphicRenderer = value;
            }
        }
        public PdfRenderingError[] RenderingErrors {
            get {
                return renderingErrors;
            }
        }
        public event EventHandler<PdfPageRenderingCompletedEventArgs> PageRenderingCompleted {
            add {
                // Subscribes without a lock: the handler is combined with a snapshot of the list
                // and stored only if the field still holds that snapshot; if another thread
                // changed it meanwhile, CompareExchange returns the newer list and the loop
                // retries with it.
                EventHandler<PdfPageRenderingCompletedEventArgs> current = pageRenderingCompleted;
                EventHandler<PdfPageRenderingCompletedEventArgs> previous;
                do {
                    previous = current;
                    EventHandler<PdfPageRenderingCompletedEventArgs> combined = (EventHandler<PdfPageRenderingCompletedEventArgs>)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref pageRenderingCompleted, combined, previous);
                }
                while (current != previous);
            }
            remove {
                // The same compare-and-swap retry as add, using Delegate.Remove, so a concurrent
                // add or remove is not lost.
                EventHandler<PdfPageRenderingCompletedEventArgs> current = pageRenderingCompleted;
                EventHandler<PdfPageRenderingCompletedEventArgs> previous;
                do {
                    previous = current;
                    EventHandler<PdfPageRenderingCompletedEventArgs> combined = (EventHandler<PdfPageRenderingCompletedEventArgs>)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref pageRenderingCompleted, combined, previous);
                }
                while (current != previous);
            }
        }
        public void ConvertToMultipageImage(PdfRendererSettings settings, Stream output) {
            // Converts every page: the range is a fixed prefix followed by the zero-based index of
            // the last page, so a document with 5 pages gives last index 4.
            string rangePrefix = Render.Xamarin.Mac.Assistant.DetachQueue(1823);
            string pageRange;
            int lastPage = document.Pages.Count - 1;
            pageRange = rangePrefix + lastPage.ToString(CultureInfo.InvariantCulture);
            ConvertToMultipageImage(pageRange, settings, output);
        }
        public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, Stream output) {
            // Defaults the output to zip-compressed TIFF.
            ConvertToMultipageImage(pageRange, settings, PdfPageImageFormat.TiffZipCompressed, output);
        }
        public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, PdfPageImageFormat imageFormat, Stream output) {
            if (string.IsNullOrEmpty(pageRange)) {
                throw new ArgumentNullException(Render.Xamarin.Mac.Assistant.DetachQueue(1828));
            }
            if (settings == null) {
                throw new ArgumentNullException(Render.Xamarin.Mac.Assistant.DetachQueue(1847));
            }
            if (output == null) {
                throw new ArgumentNullException(Render.Xamarin.Mac.Assistant.DetachQueue(1864));
            }
            // Only these three formats are accepted; any other value throws before anything is
            // rendered or written.
            if (imageFormat != PdfPageImageFormat.Rgb && imageFormat != PdfPageImageFormat.TiffZipCompressed && imageFormat != PdfPageImageFormat.TiffLzwCompressed) {
                throw new ArgumentOutOfRangeException(Render.Xamarin.Mac.Assistant.DetachQueue(1877), Render.Xamarin.Mac.Assistant.DetachQueue(1900));
            }
            int[] pageNumbers = ParsePageRange(pageRange);
            // The defaults describe 8-bit RGB at 3 bytes per pixel; in TIFF terms photometric
            // interpretation 2 is RGB and 1 is min-is-black grayscale.
            short photometricInterpretation = 2;
            int bitsPerComponent = 8;
            bool blackWhite = false;
            // Selects which surface class is created below: 0 for RGB, 1 for RGBA, 2 for Gray8.
            int surfaceKind = 0;
            int bytesPerPixel = 3;
            PdfBinarizationFilter binarizationFilter = null;
            // The checks run in order and a later match overrides an earlier one, so a BlackWhite
            // surface ends with kind 2 and 1 byte per pixel even if it reports an alpha channel.
            if (settings.RenderingSurface != null) {
                if (settings.RenderingSurface.HasAlphaChannel) {
                    surfaceKind = 1;
                    bytesPerPixel = 4;
                }
                if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.Gray8) {
                    photometricInterpretation = 1;
                    surfaceKind = 2;
                    bytesPerPixel = 1;
                }
                // Black-and-white output is first rendered into an 8-bit gray surface and reduced
                // to 1 bit per pixel after rendering, using the filter taken from the caller's
                // surface.
                if (settings.RenderingSurface.Type == PdfRenderingSurfaceType.BlackWhite) {
                    photometricInterpretation = 1;
                    bitsPerComponent = 1;
                    blackWhite = true;
                    surfaceKind = 2;
                    bytesPerPixel = 1;
                    if (settings.RenderingSurface is PdfBlackWhiteStripRenderingSurface) {
                        binarizationFilter = ((PdfBlackWhiteStripRenderingSurface)settings.RenderingSurface).BinarizationFilter;
                    } else {
                        binarizationFilter = ((PdfBlackWhiteRenderingSurface)settings.RenderingSurface).BinarizationFilter;
                    }
                }
            }
            int encodingFormat = (int)imageFormat;
            PdfRenderingSurface surface = null;
            // Kept so that the caller's surface can be reused as the black-and-white target and
            // put back into settings after the loop.
            PdfRenderingSurface originalSurface = settings.RenderingSurface;
            PdfStream ccittData = null;
            int frameFlags = 0;
            List<PdfRenderingError> errors = new List<PdfRenderingError>();
            // An empty page list writes no frames; the stream is only flushed.
            for (int index = 0; index < pageNumbers.Length; index++) {
                PdfPageRenderer pageRenderer = new PdfPageRenderer(document.Pages[pageNumbers[index]]);
                PdfSize imageSize = pageRenderer.GetPageImageSize(settings.DpiX, settings.DpiY);
                bool isStrip = false;
                // When the caller gave no surface, only the first page takes this path: the
                // surface created here is stored in settings, so later pages go through the reuse
                // logic below.
                if (settings.RenderingSurface == null) {
                    // Rejects a page whose full pixel buffer would reach int.MaxValue bytes: 20000
                    // x 20000 at 3 bytes is 1.2e9 and passes, while 30000 x 30000 at 3 bytes is
                    // 2.7e9 and throws.
                    if ((long)(imageSize.Width * imageSize.Height * bytesPerPixel) >= 2147483647L) {
                        throw new ArgumentOutOfRangeException(string.Format(Render.Xamarin.Mac.Assistant.DetachQueue(2048), index, settings.DpiX));
                    }
                    switch (surfaceKind) {
                    case 0:
                        surface = pageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
                        break;
                    case 1:
                        surface = pageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
                        break;
                    case 2:
                        surface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
                        break;
                    }
                    settings.RenderingSurface = surface;
                } else {
                    surface = settings.RenderingSurface;
                    // Strip surfaces are compared one dimension at a time, and a new strip surface
                    // of the same kind is made only when the page is wider or taller than the
                    // current one.
                    if (surface is PdfStripRenderingSurface<byte> || surface is PdfStripRenderingSurface<int>) {
                        isStrip = true;
                        if (imageSize.Width > settings.RenderingSurface.Width || imageSize.Height > settings.RenderingSurface.Height) {
                            switch (surfaceKind) {
                            case 0:
                                surface = pageRenderer.CreateRenderingSurface<PdfRgbStripRenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                            case 1:
                                surface = pageRenderer.CreateRenderingSurface<PdfRgbaStripRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
                                break;
                            case 2:
                                surface = pageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                            }
                        } else if (blackWhite) {
                            surface = pageRenderer.CreateRenderingSurface<PdfGray8StripRenderingSurface>(settings.DpiX, settings.DpiY);
                        }
                        settings.RenderingSurface = surface;
                    } else {
                        // Full-size surfaces are compared by total byte count rather than by
                        // dimension, so a surface with enough bytes is reused even if its shape
                        // differs from the page.
                        long requiredSize = (long)(imageSize.Width * imageSize.Height * bytesPerPixel);
                        if (requiredSize >= 2147483647L) {
                            throw new ArgumentOutOfRangeException(string.Format(Render.Xamarin.Mac.Assistant.DetachQueue(2048), index, settings.DpiX));
                        }
                        long availableSize = settings.RenderingSurface.Width * settings.RenderingSurface.Height * bytesPerPixel;
                        if (requiredSize > availableSize) {
                            switch (surfaceKind) {
                            case 0:
                                surface = pageRenderer.CreateRenderingSurface<PdfRgbRenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                            case 1:
                                surface = pageRenderer.CreateRenderingSurface<PdfRgbaRenderingSurface<byte>>(settings.DpiX, settings.DpiY);
                                break;
                            case 2:
                                surface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                            }
                        } else if (blackWhite) {
                            surface = pageRenderer.CreateRenderingSurface<PdfGray8RenderingSurface>(settings.DpiX, settings.DpiY);
                        }
                        // settings.RenderingSurface now points at the surface used for this page;
                        // it is put back to the caller's surface after the loop only in
                        // black-and-white mode.
                        settings.RenderingSurface = surface;
                    }
                }
                // The shared graphic renderer is handed to the page renderer only when ReduceMenu
                // equals 4 and the surface is not a strip surface.
                if (settings.RenderingSurface.ReduceMenu == 4 && !isStrip) {
                    pageRenderer.GraphicRenderer = graphicRenderer;
                }
                pageRenderer.ConvertPageToImage(settings);
                // A surface that has no bounds gets the whole page image area.
                if (settings.RenderingSurface.Bounds == null) {
                    settings.RenderingSurface.Bounds = new BoundingBox(0, 0, imageSize.Width, imageSize.Height);
                }
                if (pageRenderer.RenderingErrors != null) {
                    errors.AddRange(pageRenderer.RenderingErrors);
                }
                if (blackWhite) {
                    Stream imageData;
                    if (isStrip) {
                        PdfBlackWhiteStripRenderingSurface blackWhiteStrip = null;
                        // The caller's strip surface is cleared and reused with this page's bounds
                        // when it is at least as large as the gray surface in both dimensions;
                        // otherwise a new one is allocated for this page.
                        if (originalSurface.Width >= surface.Width && originalSurface.Height >= surface.Height) {
                            blackWhiteStrip = originalSurface as PdfBlackWhiteStripRenderingSurface;
                            blackWhiteStrip.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
                            blackWhiteStrip.Clear(0, 0, 0, 0);
                        } else {
                            blackWhiteStrip = new PdfBlackWhiteStripRenderingSurface(surface.Width, surface.Height);
                        }
                        // Reads the rendered gray strip and writes the 1-bit result into the
                        // black-and-white strip, which then becomes the surface that is encoded.
                        binarizationFilter.ChangeNode(surface as PdfGray8StripRenderingSurface, blackWhiteStrip);
                        surface = blackWhiteStrip;
                        imageData = surface.BatchBuildTemplate();
                        (imageData as Render.Xamarin.Mac.NetworkAttribute).ListSelection = (int)(imageSize.Width + 7) / 8;
                    } else {
                        PdfBlackWhiteRenderingSurface blackWhiteSurface = null;
                        // Here the caller's surface decides reuse through AllocateResource instead
                        // of a size comparison.
                        if (originalSurface.AllocateResource(surface.Width, surface.Height)) {
                            blackWhiteSurface = originalSurface as PdfBlackWhiteRenderingSurface;
                            blackWhiteSurface.Bounds = new BoundingBox(0, 0, surface.Width, surface.Height);
                            blackWhiteSurface.Clear(0, 0, 0, 0);
                        } else {
                            blackWhiteSurface = new PdfBlackWhiteRenderingSurface(surface.Width, surface.Height);
                        }
                        binarizationFilter.ChangeNode(surface as PdfByteRenderingSurface, blackWhiteSurface);
                        surface = blackWhiteSurface;
                        imageData = surface.BatchBuildTemplate();
                    }
                    // The 1-bit data is CCITT-encoded, and encodingFormat becomes 0 for this and
                    // every later frame, replacing the value taken from imageFormat.
                    ccittData = new CcittEncoder((int)imageSize.Width, (int)imageSize.Height, imageData, true).Encode();
                    encodingFormat = 0;
                }
                TiffEncoder encoder;
                // In black-and-white mode ccittData is rebuilt for every page; otherwise it stays
                // null and the encoder reads pixels straight from the rendered surface.
                if (ccittData != null) {
                    encoder = new TiffEncoder(0, 0, ccittData);
                } else {
                    encoder = new TiffEncoder(0, 0, surface, surface.BuildConnection);
                }
                encoder.Width = (int)imageSize.Width;
                encoder.Height = (int)imageSize.Height;
                // The resolution written to the TIFF comes from InfoDpiX and InfoDpiY, not from
                // the DpiX and DpiY used for rendering.
                encoder.DpiX = (int)settings.InfoDpiX;
                encoder.DpiY = (int)settings.InfoDpiY;
                encoder.PhotometricInterpretation = photometricInterpretation;
                encoder.IncludeAlphaChannel = surface.HasAlphaChannel;
                encoder.BitsPerComponent = bitsPerComponent;
                PdfPageRenderingCompletedEventArgs eventArgs = new PdfPageRenderingCompletedEventArgs(pageNumbers[index]);
                // The event fires before the frame is written, so a handler that sets Cancel still
                // gets this page written, marked as the final frame.
                pageRenderingCompleted?.Invoke(this, eventArgs);
                // Bit 2 marks the first frame and bit 1 the last; a one-page range sets both,
                // giving 3.
                frameFlags = 0;
                if (index == 0) {
                    frameFlags |= 2;
                }
                if (index == pageNumbers.Length - 1 || eventArgs.Cancel) {
                    frameFlags |= 1;
                }
                encoder.EncodeFrame(output, frameFlags, encodingFormat, index);
                if (eventArgs.Cancel) {
                    // Moving index to the end makes the loop's increment exit, skipping the
                    // remaining pages.
                    index = pageNumbers.Length;
                }
            }
            output.Flush();
            if (blackWhite) {
                settings.RenderingSurface = originalSurface;
            }
            // Errors from an earlier call are dropped, and the property stays null when no page
            // reported any.
            renderingErrors = null;
            if (errors.Count > 0) {
                renderingErrors = errors.ToArray();
            }
        }
        /// <summary>
        /// Splits on commas, and each part is either a single number or a first-last span. Parts
        /// that don't parse, negative numbers and spans with first greater than last are skipped
        /// without error; duplicates and order are kept, and numbers are not checked against the
        /// page count. For example, "0-2,5,1" gives [0,1,2,5,1] and "3-1,x" gives an empty array.
        /// </summary>
        private int[] ParsePageRange(string pageRange) {
            List<int> pages = new List<int>();
            int page = 0, first, last;
            string[] parts = pageRange.Split(',');
            for (int index = 0; index < parts.Length; index++) {
                int dash = parts[index].IndexOf('-');
                // Requiring dash > 0 means a leading dash, as in "-3", is parsed as a plain
                // number, which then fails the page >= 0 test.
                if (dash > 0) {
                    if (int.TryParse(parts[index].Substring(0, dash), NumberStyles.Integer, CultureInfo.InvariantCulture, out first) && int.TryParse(parts[index].Substring(dash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out last) && first >= 0 && first <= last) {
                        for (int number = first; number <= last; number++) {
                            pages.Add(number);
                        }
                    }
                } else if (int.TryParse(parts[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out page) && page >= 0) {
                    pages.Add(page);
                }
            }
            return pages.ToArray();
        }
    }
}
