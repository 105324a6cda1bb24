using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Stencil image mask is a special type one bit depth image.
    /// Default drawing color is black, but drawn color may be changed by SetColor method and fill operator. 
    /// If value in image stream data is 0, then image mask color is drawing. Typically black color.
    /// If value in image stream data is 1, then color is not draws (color is transparent). Color may be previously drawn.
    /// </summary>
    public class PdfStencilMask : PdfImageMask
    {
        /// <summary>
        /// The stream for this mask, set by each public constructor; the protected constructor
        /// leaves it for derived classes to set.
        /// </summary>
        protected PdfCosStream maskObject;

        /// <summary>
        /// Init new empty instance.
        /// </summary>
        protected PdfStencilMask()
        {
        }

        /// <summary>
        /// Initialize new instance.
        /// </summary>
        /// <param name="sourceImage">Source image for stencil mask.</param>
        public PdfStencilMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException("sourceImage");
            }

            if (sourceImage.ColorSpace == null)
            {
                throw new ArgumentNullException("colorSpace");
            }

            // Requires exactly one bit per pixel: one component with a depth of one.
            if (sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount != 1)
            {
                throw new ArgumentOutOfRangeException("sourceImage", "Wrong image mask parameters.");
            }

            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;

            // Marks the source image stream itself as an image mask, so the passed image is
            // changed too.
            sourceImage.ReplaceFile[PdfNames.ImageMask] = new PdfCosBoolean(true);

            maskObject = sourceImage.ReplaceFile;
        }

        public PdfStencilMask(String fileName)
        {
            Uri uri = new Uri(fileName, UriKind.RelativeOrAbsolute);

            BitmapImage bitmap = new BitmapImage(uri);

            // Only BlackWhite or Indexed1 bitmaps are accepted.
            if (bitmap.Format != PixelFormats.BlackWhite && bitmap.Format != PixelFormats.Indexed1)
            {
                throw new ArgumentOutOfRangeException("image", "Wrong image mask parameters.");
            }

            maskObject = ImageConverter.BatchBuildMethod(bitmap, 0);
        }

        public PdfStencilMask(Stream stream)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            bitmap.EndInit();

            if (bitmap.Format != PixelFormats.BlackWhite && bitmap.Format != PixelFormats.Indexed1)
            {
                throw new ArgumentOutOfRangeException("image", "Wrong image mask parameters.");
            }

            maskObject = ImageConverter.BatchBuildMethod(bitmap, 0);
        }

        public PdfStencilMask(BitmapSource image)
        {
            if (image.Format != PixelFormats.BlackWhite && image.Format != PixelFormats.Indexed1)
            {
                throw new ArgumentOutOfRangeException("image", "Wrong image mask parameters.");
            }

            maskObject = ImageConverter.BatchBuildMethod(image, 0);
        }

        internal override PdfCosObject GetMaskObject()
        {
            return maskObject;
        }
    }
}
