/*
 * Decodes image bytes through UIKit and Core Graphics and writes the raw pixel rows to a PDF
 * stream. The PDF image dictionary decides the layout of each row. The constructor reads that
 * dictionary once and records whether the color space is CMYK, along with Height and the
 * DecodeParms ColorTransform entry. SplitBookmark then uses the CMYK flag to choose how many bytes
 * per pixel each row keeps. Non-CMYK rows keep one byte per pixel when the pixel layout is 8 bits
 * and three bytes otherwise. CMYK rows keep four bytes per pixel.
 */
using CoreGraphics;
using Foundation;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class AspectManager
    {
        PdfCosDictionary imageDictionary;
        Boolean isCmyk;
        Int32 height;
        Int32 colorTransform;
        Boolean option;

        /// <summary>
        /// A null dictionary leaves isCmyk false, so decoding takes the non-CMYK path.
        /// colorTransform stays -1 unless DecodeParms is a dictionary.
        /// </summary>
        internal AspectManager(PdfCosDictionary imageDictionary)
        {
            this.imageDictionary = imageDictionary;
            this.colorTransform = -1;
            if (this.imageDictionary != null)
            {
                string tmp = this.imageDictionary.ReplaceContext("ColorSpace", "");
                this.isCmyk = this.IsCmykColorSpace(this.imageDictionary);
                this.height = this.imageDictionary.ListActivator(PdfNames.Height, -1);
                PdfCosDictionary parms = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;
                if (parms != null)
                {
                    this.colorTransform = parms.ListActivator(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal Boolean DeleteAddin
        {
            get { return option; }
            set { option = value; }
        }

        /// <summary>
        /// Counts as CMYK when ColorSpace is the name DeviceCMYK or CMYK, or an ICCBased array
        /// whose stream has an N entry of 4 components. Any other form, including a missing entry,
        /// yields false.
        /// </summary>
        Boolean IsCmykColorSpace(PdfCosDictionary imageDictionary)
        {
            Boolean isCmykSpace = false;            
            PdfCosName colorSpaceName = imageDictionary[PdfNames.ColorSpace] as PdfCosName;
            if (colorSpaceName != null)
            {
                isCmykSpace = (colorSpaceName.Value == PdfNames.DeviceCMYK || colorSpaceName.Value == "CMYK");
            }
            else
            {
                PdfCosArray array = imageDictionary[PdfNames.ColorSpace] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length > 0)
                    {
                        colorSpaceName = array[0] as PdfCosName;
                        if (colorSpaceName != null)
                        {
                            if (colorSpaceName.Value == PdfNames.ICCBased)
                            {
                                PdfCosStream stream = array[1] as PdfCosStream;
                                if (stream != null)
                                {
                                    var value = stream.ListActivator(PdfNames.N, 0);
                                    isCmykSpace = (value == 4);
                                }
                            }
                        }
                    }
                }
            }
            return isCmykSpace;
        }

        /// <summary>
        /// Collects the decoded rows in a new PdfBlockStream and returns it.
        /// </summary>
        internal PdfStream SplitBookmark(System.IO.Stream input, Boolean firstFlag, Boolean secondFlag)
        {
            PdfBlockStream result = new PdfBlockStream();
            this.SplitBookmark(input, result, firstFlag, secondFlag);
            return result;
        }

        internal void SplitBookmark(System.IO.Stream input, PdfStream output, Boolean firstFlag, Boolean secondFlag)
        {
            // UIKit decodes the encoded input, and CopyData exposes the decoded pixel buffer,
            // which is read back one row at a time as a stream.
            NSData data = NSData.FromStream(input);
            UIKit.UIImage image = new UIKit.UIImage(data);
            CGImage cgImage = image.CGImage;
            NSData cgData = cgImage.DataProvider.CopyData();
            System.IO.Stream stream = cgData.AsStream();
            // BytesPerRow can exceed the pixel bytes because of row padding, so each write below
            // takes only the pixel portion of the row.
            byte[] line = new byte[cgImage.BytesPerRow];
            int height = (int)cgImage.Height;
            int width = (int)cgImage.Width;
            if(!this.isCmyk)
            {
                // At 8 bits per pixel each pixel is one byte, so a row holds width bytes.
                if (cgImage.BitsPerPixel == 8)
                {
                    for (int i = 0; i < height; i++)
                    {
                        stream.Read(line, 0, line.Length);
                        output.Write(line, 0, width);
                    }
                }
                else
                {
                    for (int i = 0; i < height; i++)
                    {
                        stream.Read(line, 0, line.Length);

                        // Compacts 4-byte pixels to 3 bytes in place and drops each fourth byte.
                        // Pixel 0 already sits at bytes 0 to 2, so the loop starts at 1. The
                        // destination j*3 always lies below the source j*4, so going forward never
                        // overwrites unread bytes; for j=2, bytes 8 to 10 move to 6 to 8.
                        for (int j = 1; j < width; j++)
                        {
                            line[j * 3] = line[j * 4];
                            line[j * 3 + 1] = line[j * 4 + 1];
                            line[j * 3 + 2] = line[j * 4 + 2];
                        }

                        output.Write(line, 0, width * 3);
                    }
                }
            }
            else
            {
                // CMYK rows keep all four bytes per pixel.
                for (int i = 0; i < height; i++)
                {
                    stream.Read(line, 0, line.Length);

                    output.Write(line, 0, width * 4);
                }
            }

            // Releases the objects in the reverse order of their creation.
            stream.Dispose();
            cgData.Dispose();
            cgImage.Dispose();
            image.Dispose();
            data.Dispose();
        }
    }
}
