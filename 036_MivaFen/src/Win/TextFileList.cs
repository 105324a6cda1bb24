/*
 * Reads JPEG 2000 images through BitMiracle.Jpeg2k into PdfImageStream objects as interleaved
 * 8-bit samples. AttachEditor only opens the image to report its dimensions and component count.
 * The JoinLine overloads decode pixels, either into a new stream or into one the caller supplies,
 * whose strips are reused when the dimensions match. Each entry point first registers a licence
 * with values from ProcessAttribute.JoinLine.
 */
using System;
using System.IO;
using BitMiracle.Jpeg2k;
using MivaFen;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class TextFileList
    {
        internal void AttachEditor(Stream stream, out int width, out int height, out int componentCount)
        {
            LicenseManager.SetLicense(ProcessAttribute.JoinLine(541233), ProcessAttribute.JoinLine(541292));
            using (J2kImage j2kImage = new J2kImage(stream))
            {
                J2kDecodingOptions j2kDecodingOptions = new J2kDecodingOptions();
                j2kDecodingOptions.UpsampleComponents = true;
                width = j2kImage.Width;
                height = j2kImage.Height;
                componentCount = j2kImage.ComponentsInfo.Count;
            }
        }

        internal PdfImageStream JoinLine(Stream stream, bool ignoreAlpha, int expectedComponentCount, ref int width, ref int height)
        {
            // Starts from a 1x1 stream, which the overload below resizes as needed.
            PdfImageStream pdfImageStream = new PdfImageStream(1, 1);
            JoinLine(stream, pdfImageStream, ignoreAlpha, expectedComponentCount, ref width, ref height);
            return pdfImageStream;
        }

        internal void JoinLine(Stream stream, PdfImageStream imageStream, bool ignoreAlpha, int expectedComponentCount, ref int width, ref int height)
        {
            LicenseManager.SetLicense(ProcessAttribute.JoinLine(541335), ProcessAttribute.JoinLine(541292));
            J2kOpenOptions j2kOpenOptions = new J2kOpenOptions();
            j2kOpenOptions.IgnoreColorInformation = true;
            using (J2kImage j2kImage = new J2kImage(stream, j2kOpenOptions))
            {
                J2kDecodingOptions j2kDecodingOptions = new J2kDecodingOptions();
                j2kDecodingOptions.UpsampleComponents = true;
                int componentCount = j2kImage.ComponentsInfo.Count;
                // With ignoreAlpha, a trailing extra component is dropped for sRGB (4 to 3), CMYK
                // (5 to 4) and gray (2 to 1). For other color spaces, one is dropped only when
                // expectedComponentCount is nonzero and differs from the image's count.
                switch (j2kImage.ColorSpace)
                {
                    case J2kColorSpace.Srgb:
                        if (componentCount == 4 && ignoreAlpha)
                        {
                            componentCount = 3;
                        }
                        break;
                    case J2kColorSpace.Cmyk:
                        if (componentCount == 5 && ignoreAlpha)
                        {
                            componentCount = 4;
                        }
                        break;
                    case J2kColorSpace.Gray:
                        if (componentCount == 2 && ignoreAlpha)
                        {
                            componentCount = 1;
                        }
                        break;
                    default:
                        if (expectedComponentCount != 0 && componentCount != expectedComponentCount && ignoreAlpha)
                        {
                            componentCount--;
                        }
                        break;
                }
                // The caller's width and height decide reuse: strips are rebuilt only when they
                // differ from the image or the stream is empty, taking correctly sized strips from
                // a temporary stream. A 100x50 RGBA image with ignoreAlpha gets rows of 300 bytes.
                if (width != j2kImage.Width || height != j2kImage.Height || imageStream.Length == 0)
                {
                    width = j2kImage.Width;
                    height = j2kImage.Height;
                    PdfImageStream pdfImageStream = new PdfImageStream(width * componentCount, height);
                    imageStream.SetStrips(width * componentCount, height, pdfImageStream.Strips);
                }
                try
                {
                    J2kImageData j2kImageData = j2kImage.Decode(j2kDecodingOptions);
                    // Only the first componentCount components are read, so a dropped alpha
                    // component is never copied.
                    J2kPixels[] pixels = new J2kPixels[componentCount];
                    int i;
                    for (i = 0; i < pixels.Length; i++)
                    {
                        pixels[i] = j2kImageData.Components[i].GetPixels();
                    }
                    int pixelCount = pixels[0].Count;
                    int arrayIndex = 0;
                    byte[] strip = imageStream.Strips[0];
                    int offset = 0;
                    // Samples are interleaved per pixel into strip 0 and cast to byte, so only the
                    // low 8 bits of each sample are kept.
                    for (i = 0; i < pixelCount; i++)
                    {
                        for (int j = 0; j < pixels.Length; j++)
                        {
                            arrayIndex = j;
                            strip[offset++] = (byte)pixels[arrayIndex][i];
                        }
                    }
                }
                catch
                {
                }
                // Any exception from decoding is swallowed and this still runs. It uses the full
                // component count, so the 100x50 RGBA case is extended to at least 20000 bytes.
                if (imageStream.Length < width * height * j2kImage.ComponentsInfo.Count)
                {
                    imageStream.SetLength(width * height * j2kImage.ComponentsInfo.Count);
                }
                // Rewinds so the caller reads from the first sample.
                imageStream.Position = 0L;
            }
        }
    }
}
