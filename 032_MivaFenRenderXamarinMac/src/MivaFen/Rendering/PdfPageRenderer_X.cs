using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Imaging.Png;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using CoreGraphics;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Provides functions to convert PDF page to raster image.
    /// </summary>
    public partial class PdfPageRenderer
    {
        /// <summary>
        /// Converts PDF page to image data.
        /// </summary>
        /// <param name="dpi">Resolution in DPI.</param>
        /// <returns>Image containing rasterized page.</returns>
        public CGImage ConvertPageToImage(double dpi)
        {
            return ConvertPageToImage(dpi, dpi);
        }

        /// <summary>
        /// Converts PDF page to image data.
        /// </summary>
        /// <param name="dpiX">Horizontal resolution in DPI.</param>
        /// <param name="dpiY">Vertical resolution in DPI.</param>
        /// <returns>Image containing rasterized page.</returns>		
        public CGImage ConvertPageToImage(double dpiX, double dpiY)
        {
            // The surface is sized for this dpi before rendering, so its bitmap dimensions match
            // the image built below.
            PdfRgbaByteRenderingSurface surface = CreateRenderingSurface<PdfRgbaByteRenderingSurface>(dpiX, dpiY);

            PdfRendererSettings settings = new PdfRendererSettings(dpiX, dpiY, surface);
            // ConvertPageToImage renders into the given surface's buffer, and the bitmap is read
            // back from it afterwards.
            ConvertPageToImage(settings);


            var provider = new CGDataProvider(surface.Bitmap, 0, surface.Bitmap.Length);


            // Describes the buffer as 8 bits per channel, 4 bytes per pixel, with rows tightly
            // packed and alpha stored last (RGBA).
            return new CGImage(surface.Width, surface.Height, 
                              8, 32, surface.Width * 4,
                              CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.Last,
                              provider, null, false, CGColorRenderingIntent.Default);
        }
    }
}
