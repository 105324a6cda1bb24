/*
 * Decodes JPEG 2000 data with the BitMiracle.Jpeg2k library. InsertMethod only opens the image to
 * report its size and component count. ConnectActivity decodes the image and writes its samples,
 * interleaved per pixel, into the first strip of a PdfImageStream. It can leave out an alpha
 * component, and it resizes the output when the image size differs from the size passed in.
 */
using System;
using System.Linq;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal class AssistantConverter
	{
        public AssistantConverter()
        { }

        internal void InsertMethod(Stream stream, out int width, out int height, out int componentCount)
        {
            // A licence is set from two stored strings before each use of the library.
            BitMiracle.Jpeg2k.LicenseManager.SetLicense(ActivatorEditor.ConnectActivity(541233), ActivatorEditor.ConnectActivity(541292));
            using (BitMiracle.Jpeg2k.J2kImage j2kImage = new BitMiracle.Jpeg2k.J2kImage(stream))
            {
                BitMiracle.Jpeg2k.J2kDecodingOptions dopts = new BitMiracle.Jpeg2k.J2kDecodingOptions();
                dopts.UpsampleComponents = true;

                width = j2kImage.Width;
                height = j2kImage.Height;
                componentCount = j2kImage.ComponentsInfo.Count;
            }
        }

        internal PdfImageStream ConnectActivity(Stream stream, bool skipAlpha, int expectedComponents, ref int width, ref int height)
        {
            PdfImageStream ret = new PdfImageStream(1, 1);
            ConnectActivity(stream, ret, skipAlpha, expectedComponents, ref width, ref height);
            return ret;
        }

        internal void ConnectActivity(Stream stream, PdfImageStream output, bool skipAlpha, int expectedComponents, ref int width, ref int height)
        {
            BitMiracle.Jpeg2k.LicenseManager.SetLicense(ActivatorEditor.ConnectActivity(541335), ActivatorEditor.ConnectActivity(541292));

            BitMiracle.Jpeg2k.J2kOpenOptions oopts = new BitMiracle.Jpeg2k.J2kOpenOptions();
            oopts.IgnoreColorInformation = true;

            using (BitMiracle.Jpeg2k.J2kImage j2kImage = new BitMiracle.Jpeg2k.J2kImage(stream, oopts))
            {
                BitMiracle.Jpeg2k.J2kDecodingOptions dopts = new BitMiracle.Jpeg2k.J2kDecodingOptions();
                dopts.UpsampleComponents = true;

                // This is the number of components to copy. Each case below drops the last
                // component when skipAlpha is set and the colour space has one more component than
                // its colour channels, e.g. 4 in sRGB becomes 3.
                var componentsNumber = j2kImage.ComponentsInfo.Count;

                var colorSpace = j2kImage.ColorSpace;
                switch (colorSpace)
                {
                    case BitMiracle.Jpeg2k.J2kColorSpace.Srgb:
                        if (componentsNumber == 4 && skipAlpha)
                            componentsNumber = 3;
                        break;
                    case BitMiracle.Jpeg2k.J2kColorSpace.Cmyk:
                        if (componentsNumber == 5 && skipAlpha)
                            componentsNumber = 4;
                        break;
                    case (BitMiracle.Jpeg2k.J2kColorSpace.Gray):
                        if (componentsNumber == 2 && skipAlpha)
                            componentsNumber = 1;
                        break;
                    default:
                        // For other colour spaces, a count that differs from a nonzero
                        // expectedComponents loses one component.
                        if (expectedComponents != 0 && componentsNumber != expectedComponents && skipAlpha)
                            componentsNumber--;
                        break;
                }

                // When the size differs or the output is empty, the caller's width and height take
                // the image's values and the strips are rebuilt with width * components bytes per
                // row.
                if (width != j2kImage.Width || height != j2kImage.Height || output.Length == 0)
                {
                    width = j2kImage.Width;
                    height = j2kImage.Height;
                    PdfImageStream newPs = new PdfImageStream(width * componentsNumber, height);
                    output.SetStrips(width * componentsNumber, height, newPs.Strips);
                }

                try
                {
                    BitMiracle.Jpeg2k.J2kImageData imageData = j2kImage.Decode(dopts);


                    BitMiracle.Jpeg2k.J2kPixels[] pixels = new BitMiracle.Jpeg2k.J2kPixels[componentsNumber];
                    for (int i = 0; i < pixels.Length; i++)
                    {
                        pixels[i] = imageData.Components[i].GetPixels();
                    }

                    int pixelsCount = pixels[0].Count;
                    int c = 0;
                    byte[] strip0 = output.Strips[0];
                    int strip0Position = 0;
                    // Sample i of component c goes to byte i * components + c. For example, with 3
                    // components pixel 2 fills bytes 6 to 8. The cast keeps only the low 8 bits.
                    for (int i = 0; i < pixelsCount; i++)
                    {
                        c = 0;
                        for (; c < pixels.Length; c++)
                        {
                            strip0[strip0Position++] = (byte)pixels[c][i];
                        }
                    }
                }
                catch
                { }

                // Decoding errors are swallowed above. The length is then raised to width * height
                // * the full component count, which includes an alpha component even when it was
                // skipped.
                if (output.Length < width * height * j2kImage.ComponentsInfo.Count)
                {
                    output.SetLength(width * height * j2kImage.ComponentsInfo.Count);
                }

                output.Position = 0;
            }
        }
    }
}
