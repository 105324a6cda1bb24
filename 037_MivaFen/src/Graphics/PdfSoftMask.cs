/*
 * Builds a soft-mask image object from an 8-bit single-channel grey source: a PdfImage, a file
 * name or URI, a stream, or a WPF BitmapSource. The result is stored in the inherited maskObject
 * field, which PdfStencilMask.GetMaskObject returns. Every constructor chains to the protected
 * empty base constructor, so the one-bit stencil checks never run. Any source that is not grey is
 * rejected with ArgumentOutOfRangeException.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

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

            // Requires exactly 8 bits and one component; an 8-bit RGB image has three components
            // and is rejected.
            if (!(sourceImage.BitsPerComponent == 8 && sourceImage.ColorSpace.ColorComponentCount == 1))
            {
                throw new ArgumentOutOfRangeException("sourceImage", "Wrong gray image parameters.");
            }

            // Changes the caller's image: its colour space is replaced by the shared grey
            // instance.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;

            // Unlike the stencil constructor, this path does not set the ImageMask flag.
            maskObject = sourceImage.ReplaceFile;
        }

        public PdfSoftMask(string fileName)
        {
            Uri uri = new Uri(fileName, UriKind.RelativeOrAbsolute);

            BitmapImage bitmap = new BitmapImage(uri);

            // Gray8 and Indexed8 are the only pixel formats accepted; all others throw.
            if (bitmap.Format != PixelFormats.Gray8 && bitmap.Format != PixelFormats.Indexed8)
            {
                throw new ArgumentOutOfRangeException("image", "Wrong gray image parameters.");
            }

            maskObject = ImageConverter.GetSoftMaskCosImage(bitmap);
        }

        public PdfSoftMask(Stream stream)
        {
            BitmapImage bitmap = new BitmapImage();
            // WPF requires StreamSource to be set between BeginInit and EndInit.
            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            bitmap.EndInit();

            if (bitmap.Format != PixelFormats.Gray8 && bitmap.Format != PixelFormats.Indexed8)
            {
                throw new ArgumentOutOfRangeException("image", "Wrong gray image parameters.");
            }

            maskObject = ImageConverter.GetSoftMaskCosImage(bitmap);
        }

        public PdfSoftMask(BitmapSource image)
        {
            if (image.Format != PixelFormats.Gray8 && image.Format != PixelFormats.Indexed8)
            {
                throw new ArgumentOutOfRangeException("image", "Wrong gray image parameters.");
            }

            maskObject = ImageConverter.GetSoftMaskCosImage(image);
        }
    }
}
