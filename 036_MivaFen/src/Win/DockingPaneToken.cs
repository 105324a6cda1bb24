/*
 * Reads JPEG 2000 images through BitMiracle.Jpeg2k. CleanFunction reports the size and component
 * count without decoding pixels. GenerateActivity decodes the pixels into a PdfImageStream as
 * interleaved bytes. Both methods register the library license before opening the stream. The
 * three-argument overload starts from a 1x1 stream, and the main overload then rebuilds its strips
 * to the real image size.
 */
using BitMiracle.Jpeg2k;
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class DockingPaneToken
    {
        internal void CleanFunction(Stream s, out int width, out int height, out int bitsPerComponent)
        {
            LicenseManager.SetLicense(ImageEditor.HideConnection(541233), ImageEditor.HideConnection(541292));

            J2kImage image = new J2kImage(s);
            try
            {
                J2kDecodingOptions options = new J2kDecodingOptions();
                options.UpsampleComponents = true;
                width = image.Width;
                height = image.Height;
                // bitsPerComponent receives the number of components, not a bit depth;
                // GenerateActivity later compares its own component count against this value.
                bitsPerComponent = image.ComponentsInfo.Count;
            }
            finally
            {
                // Runs in finally, so the image is disposed even if a property read throws.
                if (image != null)
                    ((IDisposable)image).Dispose();
            }
        }

        internal PdfImageStream GenerateActivity(Stream s, bool fixMask, int bitsPerComponent, ref int width, ref int height)
        {
            // The 1x1 size is temporary; the main overload replaces the strips whenever the image
            // size differs from width and height.
            PdfImageStream imageStream = new PdfImageStream(1, 1);
            this.GenerateActivity(s, imageStream, fixMask, bitsPerComponent, ref width, ref height);
            return imageStream;
        }

        internal void GenerateActivity(Stream s, PdfImageStream imageStream, bool fixMask, int bitsPerComponent, ref int streamWidth, ref int streamHeight)
        {
            LicenseManager.SetLicense(ImageEditor.HideConnection(541335), ImageEditor.HideConnection(541292));

            var openOptions = new J2kOpenOptions();
            openOptions.IgnoreColorInformation = true;
            using (J2kImage image = new J2kImage(s, openOptions))
            {
                J2kDecodingOptions options = new J2kDecodingOptions { UpsampleComponents = true };

                int n = image.ComponentsInfo.Count;

                // n is how many leading components get written. With fixMask, one trailing
                // component is dropped: for example, sRGB with 4 components gives n = 3, so each
                // pixel takes 3 bytes. An unlisted color space drops one whenever its count
                // differs from a nonzero caller value.
                switch (image.ColorSpace)
                {
                    case J2kColorSpace.Srgb:
                        if ((n == 4) && fixMask)
                            n = 3;
                        break;

                    case J2kColorSpace.Cmyk:
                        if ((n == 5) && fixMask)
                        {
                            n = 4;
                        }
                        break;

                    case J2kColorSpace.Gray:
                        if ((n == 2) && fixMask)
                            n = 1;
                        break;

                    default:
                        if (bitsPerComponent != 0 && n != bitsPerComponent && fixMask)
                            n--;
                        break;
                }

                // The strips are rebuilt on the caller's own stream object, so the caller's
                // reference stays valid. The ref sizes return the real dimensions; for a 100x50
                // image with n = 3, this gives 50 rows of 300 bytes.
                if (streamWidth != image.Width || streamHeight != image.Height || imageStream.Length == 0)
                {
                    streamWidth = image.Width;
                    streamHeight = image.Height;

                    PdfImageStream imageStream2 = new PdfImageStream(streamWidth * n, streamHeight);
                    imageStream.SetStrips(streamWidth * n, streamHeight, imageStream2.Strips);
                }

                try
                {
                    J2kImageData imageData = image.Decode(options);

                    // The loop reads every component up to rows[0].Count, so it relies on
                    // upsampling to give all components the same pixel count.
                    J2kPixels[] rows = new J2kPixels[n];
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i] = imageData.Components[i].GetPixels();
                    }

                    int size = rows[0].Count;

                    int componentIndex = 0;

                    // Only the first strip is filled, pixel by pixel: all n component bytes of
                    // pixel i come before those of pixel i+1. The byte cast keeps the low 8 bits,
                    // so a sample of 300 is written as 44.
                    byte[] strip = imageStream.Strips[0];
                    int p = 0;

                    for (int i = 0; i < size; i++)
                    {
                        componentIndex = 0;

                        while (componentIndex < rows.Length)
                        {
                            strip[p++] = (byte)rows[componentIndex][i];
                            componentIndex++;
                        }
                    }
                }
                catch { }

                // The length is padded using the full component count, not n; a 100x50 image with
                // 4 components gets at least 20000 bytes.
                if (imageStream.Length < streamWidth * streamHeight * image.ComponentsInfo.Count)
                {
                    imageStream.SetLength(streamWidth * streamHeight * image.ComponentsInfo.Count);
                }

                // Rewinds the stream so that readers start at the first pixel.
                imageStream.Position = 0;
            }
        }
    }
}
