/*
 * Reads JPEG 2000 images from a stream, either to report their width, height and component count
 * or to decode them into a PdfImageStream. Before opening an image, each reading method registers
 * the codec license with strings produced by TreeNodeStream.RebuildEmulator. The decoder writes
 * each pixel's component samples side by side as bytes into the target's first strip. Width and
 * height are passed by ref so a caller can keep them between calls, letting the target's strips be
 * reused when the size is unchanged.
 */
using System;
using System.Linq;
using MivaFen.Core;
using System.IO;
using BitMiracle.Jpeg2k;

namespace MivaFen.Win
{
    internal class FileEventArgs
    {
        #region Constructors

        public FileEventArgs()
        {}

        #endregion

        #region Methods

        /// <summary>
        /// Reads only the header data it needs and returns the width, height and component count
        /// through the out parameters; the stream is not decoded into pixels.
        /// </summary>
        internal void AllocateTextFile(Stream previousMessage, out int wrapperInitialized, out int fontCollection, out int handlerDisposed)
        {
            LicenseManager.SetLicense(TreeNodeStream.RebuildEmulator(541233), TreeNodeStream.RebuildEmulator(541292));
            using (J2kImage image = new J2kImage(previousMessage))
            {
                J2kDecodingOptions options = new J2kDecodingOptions();
                options.UpsampleComponents = true;
                wrapperInitialized = image.Width;
                fontCollection = image.Height;
                handlerDisposed = image.ComponentsInfo.Count;
            }
        }

        /// <summary>
        /// Starts from a 1x1 stream, so its strips are always rebuilt by the overload below to the
        /// image's real size, then returns it.
        /// </summary>
        internal PdfImageStream RebuildEmulator(Stream previousMessage, bool wrapperInitialized, int fontCollection, ref int handlerDisposed, ref int windowCollection)
        {
            PdfImageStream writeMenu = new PdfImageStream(1, 1);

            RebuildEmulator(previousMessage, writeMenu, wrapperInitialized, fontCollection, ref handlerDisposed, ref windowCollection);

            return writeMenu;
        }


        internal void RebuildEmulator(Stream previousMessage, PdfImageStream wrapperInitialized, bool fontCollection, int handlerDisposed, ref int windowCollection, ref int uriLength)
        {
            LicenseManager.SetLicense(TreeNodeStream.RebuildEmulator(541335), TreeNodeStream.RebuildEmulator(541292));
            J2kOpenOptions openOptions = new J2kOpenOptions();
            openOptions.IgnoreColorInformation = true;
            // Colour information is ignored on open, so the decoded samples are written as they
            // are stored.
            using (J2kImage image = new J2kImage(previousMessage, openOptions))
            {
                J2kDecodingOptions decodingOptions = new J2kDecodingOptions()
                {
                    UpsampleComponents = true
                };

                int j2kcomponents = image.ComponentsInfo.Count;
                J2kColorSpace j2kColorSpace = image.ColorSpace;
                
                // When the flag is set, one component beyond the colour space's base count is
                // dropped, e.g. sRGB with 4 components writes 3 per pixel. In other colour spaces,
                // one component is dropped only when an expected count is given and the actual
                // count differs from it.
                switch (j2kColorSpace)
                {
                    case J2kColorSpace.Srgb:
                        if ((j2kcomponents == 4) && fontCollection)
                        {
                            j2kcomponents = 3;
                        }
                        break;
                    case J2kColorSpace.Cmyk:
                        if ((j2kcomponents == 5) && fontCollection)
                        {
                            j2kcomponents = 4;
                        }
                        break;
                    case J2kColorSpace.Gray:
                        if ((j2kcomponents == 2) && fontCollection)
                        {
                            j2kcomponents = 1;
                        }
                        break;
                    default:
                        if ((handlerDisposed != 0) && (j2kcomponents != handlerDisposed))
                        {
                            if (fontCollection)
                            {
                                j2kcomponents--;
                            }
                        }
                        break;
                }

                // Strips are resized when the size differs from the cached width and height, or
                // when the target is empty. Strip rows are width * components bytes wide, e.g. 100
                // * 3 = 300.
                if ((windowCollection != image.Width) || (uriLength != image.Height) || (wrapperInitialized.Length == 0))
                {
                    windowCollection = image.Width;
                    uriLength = image.Height;
                    PdfImageStream tempImageStream = new PdfImageStream(windowCollection * j2kcomponents, uriLength);
                    wrapperInitialized.SetStrips(windowCollection * j2kcomponents, uriLength, tempImageStream.Strips);
                }

                J2kImageData j2kImageData = image.Decode(decodingOptions);
                J2kPixels[] j2kPixels = new J2kPixels[j2kcomponents];

                for (int i = 0; i < j2kPixels.Length; i++)
                {
                    j2kPixels[i] = j2kImageData.Components[i].GetPixels();
                }

                int count = j2kPixels[0].Count;

                int j = 0;
                byte[] currentStrip = wrapperInitialized.Strips[0];
                int currentStripIndex = 0;

                // Interleaves the samples as component 0, 1, 2 … for each pixel, narrowing each
                // one to a byte; all of them go into strip 0, which must therefore hold count *
                // components bytes.
                for (int i = 0; i < count; i++)
                {
                    j = 0;

                    for (; j < j2kPixels.Length; j++)
                    {
                        currentStrip[currentStripIndex++] = (byte)j2kPixels[j][i];
                    }
                }

                // Grows the length to at least width * height times the image's full component
                // count.
                if (wrapperInitialized.Length < (windowCollection * uriLength * image.ComponentsInfo.Count))
                {
                    wrapperInitialized.SetLength(windowCollection * uriLength * image.ComponentsInfo.Count);
                }

                // Rewinds so reading starts at the first byte.
                wrapperInitialized.Position = 0;
            }
        }

        #endregion
    }
}
