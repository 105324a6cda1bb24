/*
 * Turns an encoded image into pixel rows written to a PDF stream. The constructor reads the image
 * dictionary once and caches a CMYK flag, the height and the colour-transform value. Of these,
 * only the CMYK flag steers the copy. UnregisterLine decodes the input through AppKit and walks
 * the bitmap row by row, either copying each row whole or packing four-byte pixels down to three
 * bytes before writing. The overload taking an output stream does the work, and the other overload
 * wraps it around a fresh PdfBlockStream.
 */
using System.IO;

using AppKit;
using CoreGraphics;
using Foundation;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class FormManager
    {
        PdfCosDictionary imageDictionary;
        bool isCmyk;
        int height;
        int colorTransform;
        bool enabled;

        internal FormManager(PdfCosDictionary imageDictionary)
        {
            this.imageDictionary = imageDictionary;
            // colorTransform stays -1 when the dictionary is null or its DecodeParms entry is not
            // a dictionary.
            colorTransform = -1;

            if (this.imageDictionary != null)
            {
                string filter = this.imageDictionary.UncheckMenu(ProcessTable.HideMenu(1384), "");
                isCmyk = IsCmykImage(this.imageDictionary);
                height = this.imageDictionary.FindFunction(PdfNames.Height, -1);
                PdfCosDictionary decodeDictionary = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;

                if (decodeDictionary != null)
                {
                    colorTransform = decodeDictionary.FindFunction(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal PdfStream UnregisterLine(Stream input, bool firstOption, bool secondOption)
        {
            PdfBlockStream imageStream = new PdfBlockStream();

            UnregisterLine(input, imageStream, firstOption, secondOption);

            return imageStream;
        }

        internal void UnregisterLine(Stream input, PdfStream output, bool firstOption, bool secondOption)
        {
            NSImage image = NSImage.FromStream(input);
            CGImage bitmap = image.CGImage;
            NSData data = bitmap.DataProvider.CopyData();
            Stream stream = data.AsStream();

            // Sized to one row as the bitmap lays it out, which can include padding beyond width
            // times bytes per pixel.
            byte[] lines = new byte[bitmap.BytesPerRow];

            int heigth = (int)bitmap.Height;
            int width = (int)bitmap.Width;

            if (!this.isCmyk)
            {
                // Rows of 8 bits per pixel are copied whole, padding included.
                if (bitmap.BitsPerPixel == 8)
                {
                    for (int r = 0; r < heigth; r++)
                    {
                        stream.Read(lines, 0, lines.Length);
                        output.Write(lines, 0, lines.Length);
                    }
                }
                else
                {
                    for (int r = 0; r < heigth; r++)
                    {
                        int read = stream.Read(lines, 0, lines.Length);

                        // Packs pixels in place, keeping the first three bytes of each four-byte
                        // pixel; pixel 0 already sits at bytes 0-2, so i starts at 1. Ascending
                        // order works because the target 3i never passes the source 4i, so no
                        // unread byte is overwritten. With width 2, bytes 4-6 move to 3-5 and 6
                        // bytes are written.
                        for (int i = 1; i < width; i++)
                        {
                            lines[3 * i] = lines[4 * i];
                            lines[3 * i + 1] = lines[4 * i + 1];
                            lines[3 * i + 2] = lines[4 * i + 2];
                        }

                        output.Write(lines, 0, width * 3);
                    }
                }
            }
            else
            {
                // CMYK rows pass through whole, with no bytes dropped.
                for (int r = 0; r < heigth; r++)
                {
                    int read = stream.Read(lines, 0, lines.Length);
                    output.Write(lines, 0, lines.Length);
                }
            }

            // Disposed in the reverse order of creation.
            stream.Dispose();
            data.Dispose();
            bitmap.Dispose();
            image.Dispose();
        }

        internal bool BatchBuildOutline
        {
            get
            {
                return enabled;
            }

            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Gives true when ColorSpace is one of two names from ProcessTable.HideMenu. It also gives
        /// true when ColorSpace is an array whose first name matches a third such name and whose
        /// second element is a stream with N equal to 4. Any other shape, including a missing
        /// entry, gives false.
        /// </summary>
        bool IsCmykImage(PdfCosDictionary dictionary)
        {
            bool isGdiCmyk = false;
            PdfCosName colorSpace = dictionary[PdfNames.ColorSpace] as PdfCosName;

            if (colorSpace != null)
            {
                isGdiCmyk = colorSpace.Value == ProcessTable.HideMenu(15302) || colorSpace.Value == ProcessTable.HideMenu(77864);
            }
            else
            {
                PdfCosArray colorSpaceArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;

                if (colorSpaceArray != null && colorSpaceArray.Length > 0)
                {
                    colorSpace = colorSpaceArray[0] as PdfCosName;

                    if (colorSpace != null)
                    {
                        if (colorSpace.Value == ProcessTable.HideMenu(33021))
                        {
                            PdfCosStream iccStream = colorSpaceArray[1] as PdfCosStream;

                            if (iccStream != null)
                            {
                                isGdiCmyk = iccStream.FindFunction(PdfNames.N, 0) == 4;
                            }
                        }
                    }
                }
            }

            return isGdiCmyk;
        }
    }
}
