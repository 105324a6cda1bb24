/*
 * Converts a decoded WPF bitmap into PDF stream data, either as packed 32-bit ARGB ints or as raw
 * component bytes. The constructor reads Height, ColorSpace and DecodeParms from the image
 * dictionary. ProcessAssistant decides from the color space whether pixels have four components,
 * and that flag picks which conversion path PublishComponent takes. The first PublishComponent
 * overload allocates a PdfBlockStream and delegates to the second, which decodes only the first
 * frame and copies its pixels into one byte array before converting.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class NetworkAttribute
    {
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Set by ProcessAssistant. When true, pixels are read as four components and every byte is
        /// inverted on output.
        /// </summary>
        private bool encodeTempSet;

        private int height;

        private int colorTransform;

        private bool isBlackIsOne;

        internal NetworkAttribute(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // -1 marks ColorTransform as absent. It stays -1 when the dictionary is null, or when
            // DecodeParms is missing or not a dictionary.
            this.colorTransform = -1;

            if (this.dictionary != null)
            {
                string filter = this.dictionary.ReduceStore(FunctionContext.SearchEditor(1550), string.Empty);
                this.encodeTempSet = ProcessAssistant(this.dictionary);

                // Height defaults to -1 when the entry is missing.
                this.height = this.dictionary.GenerateIcon(PdfNames.Height, -1);
                PdfCosDictionary decodeParams = this.dictionary[PdfNames.DecodeParms] as PdfCosDictionary;
                if (decodeParams != null)
                {
                    this.colorTransform = decodeParams.GenerateIcon(PdfNames.ColorTransform, -1);
                }
            }
        }

        /// <summary>
        /// Plain get and set over isBlackIsOne. The constructor never assigns it, so it starts
        /// false.
        /// </summary>
        internal bool ShowCondition
        {
            get { return this.isBlackIsOne; }
            set { this.isBlackIsOne = value; }
        }

        /// <summary>
        /// Returns true when ColorSpace is a name equal to either of two looked-up names. It also
        /// returns true when ColorSpace is an array whose first name matches a third looked-up name
        /// and whose second element is a stream with N equal to 4. Every other shape gives false,
        /// including a missing entry or an empty array.
        /// </summary>
        private bool ProcessAssistant(PdfCosDictionary dictionary)
        {
            bool isIndexed = false;
            PdfCosName colorSpace = dictionary[PdfNames.ColorSpace] as PdfCosName;

            if (colorSpace != null)
            {
                isIndexed = (colorSpace.Value == FunctionContext.SearchEditor(14950) ||
                             colorSpace.Value == FunctionContext.SearchEditor(35146));
            }
            else
            {
                PdfCosArray colorSpaceArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;

                if (colorSpaceArray != null)
                {
                    if (colorSpaceArray.Length > 0)
                    {
                        colorSpace = colorSpaceArray[0] as PdfCosName;

                        if (colorSpace != null)
                        {
                            if (colorSpace.Value == FunctionContext.SearchEditor(35162))
                            {
                                PdfCosStream iccData = colorSpaceArray[1] as PdfCosStream;
                                if (iccData != null)
                                {
                                    isIndexed = (iccData.GenerateIcon(PdfNames.N, 0) == 4);
                                }
                            }
                        }
                    }
                }
            }

            return isIndexed;
        }

        internal PdfStream PublishComponent(Stream inputStream, bool argbOutput, bool cmyk)
        {
            PdfBlockStream bitmapStream = new PdfBlockStream();
            this.PublishComponent(inputStream, bitmapStream, argbOutput, cmyk);
            return bitmapStream;
        }

        internal void PublishComponent(Stream inputStream, PdfStream targetstream, bool argbOutput, bool cmyk)
        {
            // Four components when encodeTempSet is set, else three. A Gray8 frame overrides this
            // to one just below.
            int componentsPerPixel = this.encodeTempSet ? 4 : 3;

            // BitmapCacheOption.OnLoad decodes the frame immediately. PreservePixelFormat keeps
            // the source format, so the Gray8 check sees the real format.
            BitmapFrame firstFrame = BitmapDecoder.Create(inputStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];
            if (firstFrame.Format == PixelFormats.Gray8)
            {
                componentsPerPixel = 1;
            }

            int totalWidth = firstFrame.PixelWidth;
            int totalHeight = firstFrame.PixelHeight;

            // checked makes oversized images throw OverflowException instead of wrapping. For
            // example, width 100 with 3 components gives stride 300, and height 50 then gives a
            // 15000-byte array.
            int sourceStride = checked(totalWidth * componentsPerPixel);
            byte[] sourcepixels = new byte[checked(totalHeight * sourceStride)];

            firstFrame.CopyPixels(sourcepixels, sourceStride, 0);

            // Create the pixel stream 
            PdfArgbStream alphaStream = targetstream as PdfArgbStream;

            if (!this.encodeTempSet)
            {
                if (argbOutput)
                {
                    if (componentsPerPixel == 1)
                    {
                        // gray scale image
                        for (int i = 0; i < sourcepixels.Length; i++)
                        {
                            // Gray value v is copied into red, green and blue under full alpha, so
                            // v = 0x80 becomes 0xFF808080.
                            alphaStream.Buffer[i] =
                                    unchecked((int)0xFF000000) +
                                    (sourcepixels[i] << 16) +
                                    (sourcepixels[i] << 8) +
                                    (sourcepixels[i])
                                ;
                        }
                    }
                    else
                    {
                        // i steps one pixel at a time, so i / 3 is the pixel index: i = 6 fills
                        // Buffer[2]. Byte i+2 goes to the red bits and byte i to the low bits.
                        for (int i = 0; i < sourcepixels.Length; i += componentsPerPixel)
                        {
                            // B G R - 3 bytes per pixel
                            alphaStream.Buffer[i / componentsPerPixel] =
                                 unchecked((int)0xFF000000) +
                                 (sourcepixels[i + 2] << 16) +
                                 (sourcepixels[i + 1] << 8) +
                                 (sourcepixels[i])
                                ;
                        }
                    }
                }
                else
                {
                    if (componentsPerPixel == 1)
                    {
                        // One component per pixel needs no reordering, so the bytes are written
                        // out unchanged.
                        targetstream.Write(sourcepixels, 0, sourcepixels.Length);
                    }
                    else
                    {
                        // swap the blue and red components of each pixel, row by row
                        for (int row = 0; row < totalHeight; row++)
                        {
                            for (int column = 0; column < totalWidth; column++)
                            {
                                // Bytes 0 and 2 of each pixel are swapped in place, turning BGR
                                // into RGB order. sourcepixels is modified as it is written, and
                                // each row is written once all of its pixels are swapped.
                                int offset = row * sourceStride + componentsPerPixel * column;
                                byte blue = sourcepixels[offset];
                                sourcepixels[offset] = sourcepixels[offset + 2];
                                sourcepixels[offset + 2] = blue;
                            }
                            targetstream.Write(sourcepixels, row * sourceStride, totalWidth * componentsPerPixel);
                        }
                    }
                }
            }
            else
            {
                if (argbOutput)
                {
                    double red = 0.0;
                    double green = 0.0;
                    double blue = 0.0;

                    byte[] rgb = new byte[3];
                    double[] cmykValues = new double[4];

                    // the cmyk values should be reversed
                    for (int i = 0; i < sourcepixels.Length; i += 4)
                    {
                        // Each byte b is inverted to (255 - b) / 255, so 0 becomes 1.0 and 255
                        // becomes 0.0.
                        cmykValues[0] = (255 - sourcepixels[i]) / 255.0;
                        cmykValues[1] = (255 - sourcepixels[i + 1]) / 255.0;
                        cmykValues[2] = (255 - sourcepixels[i + 2]) / 255.0;
                        cmykValues[3] = (255 - sourcepixels[i + 3]) / 255.0;

                        PdfColorUtility.ConvertCmykToRgb(cmykValues, 0, ref red, ref green, ref blue);

                        // Adding 0.5 before the cast rounds to the nearest value: red 0.5 gives
                        // 127.5 + 0.5 = 128.0, which is stored as 128.
                        rgb[0] = (byte)((red * 255.0) + 0.5);
                        rgb[1] = (byte)((green * 255.0) + 0.5);
                        rgb[2] = (byte)((blue * 255.0) + 0.5);

                        // i steps four bytes per pixel, so i / 4 is the pixel index: i = 8 fills
                        // Buffer[2].
                        alphaStream.Buffer[i / 4] =
                             unchecked((int)0xFF000000) +
                             (rgb[0] << 16) +
                             (rgb[1] << 8) +
                             (rgb[2])
                            ;
                    }
                }
                else
                {
                    for (int i = 0; i < sourcepixels.Length; i++)
                    {
                        // This is the same inversion as the ARGB branch, but done in place on raw
                        // bytes (10 becomes 245). The whole buffer is then written in one call.
                        sourcepixels[i] = (byte)(255 - sourcepixels[i]);
                    }
                    targetstream.Write(sourcepixels, 0, sourcepixels.Length);
                }
            }
        }
    }
}
