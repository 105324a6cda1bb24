/*
 * Builds a soft mask from an 8-bit grayscale image. It reuses PdfStencilMask's maskObject and
 * RegisterClient, but PdfImage.Mask recognizes this type and writes it as /SMask, without setting
 * ImageMask. The constructors use the base class's protected parameterless constructor, so the
 * 1-bit stencil checks do not apply. As with stencil masks, a mask built from a PdfImage shares
 * that image's stream.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfSoftMask : PdfStencilMask
    {
        public PdfSoftMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException("sourceImage");
            }
            if (sourceImage.ColorSpace == null)
            {
                throw new ArgumentNullException("colorSpace");
            }
            // Needs exactly 8 bits per component and a single component. An 8-bit RGB image (3
            // components) or a 1-bit gray image is rejected.
            if ((sourceImage.BitsPerComponent != 8) || (sourceImage.ColorSpace.ColorComponentCount != 1))
            {
                throw new ArgumentOutOfRangeException("sourceImage", "Image must be an instance of grayscale image with 8 bits per color component.");
            }

            // Unlike the stencil mask, /ImageMask is not set. The source's color space becomes
            // gray and the mask uses the same stream object.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
            maskObject = sourceImage.CosImage;
        }

        public PdfSoftMask(string fileName)
        {
            using (Bitmap image = new Bitmap(fileName))
            {
                // Only 8-bit indexed bitmaps are accepted. GenerateImageStream is called without a
                // frame argument.
                if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                {
                    throw new ArgumentOutOfRangeException("image", "Image must be an instance of grayscale image with 8 bits per color component.");
                }

                maskObject = ImageStreamBuilder.GenerateImageStream(image);
            }
        }

        public PdfSoftMask(Stream stream)
        {
            using (Bitmap image = new Bitmap(stream))
            {
                if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                {
                    throw new ArgumentOutOfRangeException("stream", "Image must be an instance of grayscale image with 8 bits per color component.");
                }

                maskObject = ImageStreamBuilder.GenerateImageStream(image);
            }
        }

        /// <summary>
        /// The caller keeps ownership of this Bitmap.
        /// </summary>
        public PdfSoftMask(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                throw new ArgumentOutOfRangeException("image", "Image must be an instance of grayscale image with 8 bits per color component.");
            }

            maskObject = ImageStreamBuilder.GenerateImageStream(image);
        }
    }
}
