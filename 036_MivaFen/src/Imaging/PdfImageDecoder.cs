/*
 * Turns a PDF image stream object into a PdfVisualImage. Decode reads the image dictionary (size,
 * bits per component, color space, Decode and Mask entries), runs the stream filters, and then
 * post-processes raw samples: it infers JPEG 2000 color layouts, converts DeviceN to gray or RGB,
 * remaps samples through decode arrays and inverts image masks. A Mask or SMask stream is decoded
 * by a recursive Decode call, and an alpha channel split from JPEG 2000 data becomes an 8-bit gray
 * mask. When the context asks for the next-gen engine, ConvertToNextGenOptimizedImage rewrites the
 * samples as palette, RGB24 or RGBA32 buffers using the private conversion, expansion, resize and
 * mask helpers. Those helpers replace Strips[0] of the PdfImageStream in place and return the same
 * PdfVisualImage, so each helper sees the layout left by the one before it.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Content;
using System.ComponentModel;
using MivaFen.Win;

namespace MivaFen.Imaging
{
    /// <summary>
    /// Holds only static decoding helpers. The public constructor keeps no state, and Decode is
    /// hidden from editor browsing in the same way as the class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfImageDecoder
    {
        public PdfImageDecoder()
        { }

        /// <summary>
        /// Decodes imageObject into a PdfVisualImage. When decodeJpeg is false, DCT and JPX data
        /// stay encoded and only ImageFormat is tagged; decodeMask enables the Mask/SMask lookup;
        /// isMask marks a recursive call for a mask, which skips the next-gen conversion. A null
        /// context turns off every context-driven option. The returned image carries a null
        /// ImageStream when the size checks fail or decoding yields no bytes, and the next-gen
        /// conversion can return null for formats it does not handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeJpeg, bool decodeMask, bool isMask, PdfImageDecoderContext context)
        {
            // With a null context all four flags are false. BGRA output and 4-byte stride
            // alignment take effect only together with DecodeForNextGenEngine; Force32BitImages is
            // read on its own but is used only inside the next-gen conversion.
            bool decodeForNextGenEngine = context != null && context.DecodeForNextGenEngine;
            bool decodeToBgra = context != null && context.DecodeToBgra && decodeForNextGenEngine;
            bool alignStrideTo4Bytes = context != null && context.AlignStrideTo4Bytes && decodeForNextGenEngine;
            bool force32BitImages = context != null && context.Force32BitImages;

            // Width, Height and BitsPerComponent come from SplitCommand with second arguments 0, 0
            // and 8. colorComponents starts at 0 and stays 0 when there is neither an ImageMask
            // flag nor a ColorSpace entry.
            int width = imageObject.SplitCommand(PdfNames.Width, 0);
            int height = imageObject.SplitCommand(PdfNames.Height, 0);
            int bitsPerComponent = imageObject.SplitCommand(PdfNames.BitsPerComponent, 8);
            int colorComponents = 0;

            //valid for image mask only
            bool isInlineImageLocal = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
            //components is 1 for image mask
            if (isInlineImageLocal)
            {
                // For an image mask the sample format is fixed at one 1-bit component, whatever
                // the dictionary says. The ColorSpace entry is then skipped below, so colorSpace
                // stays null.
                bitsPerComponent = 1;
                colorComponents = 1;
            }

            PdfColorSpace colorSpace = null;
            if ((imageObject[PdfNames.ColorSpace] != null) && (!isInlineImageLocal))
            {
                // colorComponents follows the parsed color space, for example 3 for RGB. It sizes
                // the decode array, the chroma key and the scan line.
                colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
                colorComponents = colorSpace.ColorComponentCount;
            }

            //init decode array
            double[] decodeArray = InitDecodeArray(imageObject, colorSpace, colorComponents, bitsPerComponent);

            //init mask
            int[] chromaKeyMask = InitChromaKeyMask(imageObject, colorComponents);

            // ImageFormat stays Raw unless decodeJpeg is false and the filter string matches the
            // DCT or JPX test. Only Raw images get the sample post-processing further down.
            PdfVisualImageFormat imageFormat = PdfVisualImageFormat.Raw;
            PdfImageStream decodedImageStream = null;
            PdfBlockStream decodedImageMask = null;
            // The Filter value is read as a string and tested with IndexOf, so a match anywhere in
            // that string sets the corresponding flag.
            string imageStreamFilter = imageObject.GetKeyValueAsString(PdfNames.Filter, "");

            bool imageObjectHasDctEncoding = imageStreamFilter.IndexOf(ActivatorEditor.ConnectActivity(27237)) != -1;
            bool imageObjectHasJpxEncoding = imageStreamFilter.IndexOf(ActivatorEditor.ConnectActivity(27246)) != -1;
            // jpxDecodedCount is read only when the JPX flag is set. It is added to
            // colorComponents when sizing the scan line, and a value of exactly 1 later makes a
            // fourth byte per pixel count as alpha rather than as CMYK.
            int jpxDecodedCount = 0;
            if (imageObjectHasJpxEncoding)
                jpxDecodedCount = imageObject.SplitCommand(ActivatorEditor.ConnectActivity(27255), 0);

            // When decodeJpeg is false the compressed data is not expanded here. DCT takes
            // precedence over JPX when both flags are set.
            if (!decodeJpeg)
            {
                if (imageObjectHasDctEncoding)
                    imageFormat = PdfVisualImageFormat.Jpeg;
                else if (imageObjectHasJpxEncoding)
                    imageFormat = PdfVisualImageFormat.Jpeg2000;
            }

            //calculate scan line
            long bitsPerPixel = ((long)colorComponents + jpxDecodedCount) * bitsPerComponent;
            // scanLineLength stays -1 when any size is negative or bitsPerPixel exceeds
            // int.MaxValue. The product width * bitsPerPixel is computed in long so it cannot
            // overflow. Example: width 10 with 3 components at 8 bits gives 24 bits per pixel and
            // (240 + 7) / 8 = 30 bytes; a 1-bit mask 10 pixels wide gives (10 + 7) / 8 = 2 bytes.
            long scanLineLength = -1;
            if ((width >= 0) && (height >= 0) && (bitsPerComponent >= 0) && (bitsPerPixel >= 0) && (bitsPerPixel <= int.MaxValue))
                scanLineLength = ((width * bitsPerPixel) + 7) / 8;
            // Clamps the value into 0..int.MaxValue, so an invalid -1 becomes 0 for the int-sized
            // calls below.
            int scanLineLengthInBytes = (int)Math.Max(0, Math.Min(scanLineLength, int.MaxValue));
            // The whole image, scan line times height, must stay below int.MaxValue. Otherwise
            // nothing is decoded and decodedImageStream stays null, yet a PdfVisualImage is still
            // built and returned.
            if ((scanLineLength >= 0) && (scanLineLength < int.MaxValue) && ((scanLineLength * height) < int.MaxValue))
            {
                // The raw RGB shortcut needs both context.DecodeForRendering and IsRawRgbImage.
                // Its result is always labelled RGB, overriding any parsed color space.
                if ((context != null) && (context.DecodeForRendering) && IsRawRgbImage(imageObject))
                {
                    decodedImageStream = DecodeRawRgbImage(imageObject, width, height);
                    colorSpace = PdfRgbColorSpace.Instance;
                }
                else
                {
                    // A JPX image without a ColorSpace entry has an unknown final layout. Passing
                    // a scan line length of zero asks DecodeStreamFilters for an unpadded stream,
                    // and the color space is inferred from the byte count afterwards.
                    if (imageObjectHasJpxEncoding)
                    {
                        //for JPEG2000 decoded image we may not know final bpc, so passing scanLineLengthInBytes = 0 will generate uncompressed image stream.
                        if (colorSpace == null)
                            scanLineLengthInBytes = 0;
                    }

                    //decode filters applied to the image.
                    decodedImageStream = DecodeStreamFilters(imageObject, scanLineLengthInBytes, decodeJpeg, jpxDecodedCount == 0,
                        colorComponents, ref width, ref height);

                    // An empty result is treated like a failed decode, so every later step only
                    // needs to test for null.
                    if (decodedImageStream != null && decodedImageStream.Length == 0) 
                        decodedImageStream = null;

                    // JPX-specific post-processing runs only when something was decoded.
                    if ((decodedImageStream != null) && imageObjectHasJpxEncoding)
                    {
                        if (colorSpace == null)
                        {
                            // With no ColorSpace entry the layout is guessed from the decoded
                            // length. For 100 x 50 pixels, 5000 bytes means gray and 15000 means
                            // RGB; 20000 means RGB plus alpha when jpxDecodedCount is 1 and CMYK
                            // otherwise. Each match also removes the Decode entry from imageObject
                            // itself, so the dictionary is changed for later readers.
                            if (decodedImageStream.Length == (width * height))
                            {
                                colorSpace = PdfGrayColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                colorComponents = 1;
                            }
                            else if ((decodedImageStream.Length == (width * height * 3)) ||
                                (decodedImageStream.Length == (width * height * 4) && jpxDecodedCount == 1))
                            {
                                colorSpace = PdfRgbColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                colorComponents = 3;
                            }
                            else if (decodedImageStream.Length == (width * height * 4))
                            {
                                colorSpace = PdfCmykColorSpace.Instance;
                                imageObject[PdfNames.Decode] = null;
                                colorComponents = 4;
                            }
                        }

                        // DeviceN samples are converted here to gray when there is one component
                        // and to RGB otherwise, so later steps never see DeviceN data.
                        if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.DeviceN)
                        {
                            PdfDeviceNColorSpace deviceColor = colorSpace as PdfDeviceNColorSpace;
                            int sourceColorComponents = deviceColor.ColorComponentCount;
                            byte[] scratchBuff = new byte[3];
                            double[] deviceArray = null;
                            if (sourceColorComponents == 1)
                            {
                                // A 256-entry table maps each one-component value to the rounded
                                // mean of its RGB conversion. For example, an RGB result of (255,
                                // 0, 0) gives 255 / 3 + 0.5 = 85.5, stored as 85.
                                byte[] tableRgb = new byte[256];
                                deviceArray = new double[1];

                                for (int i = 0; i < tableRgb.Length; i++)
                                {
                                    deviceArray[0] = ((double)i) / 255d;

                                    deviceColor.ConvertToRgb(deviceArray, 0, scratchBuff, 0);

                                    tableRgb[i] = (byte)(((((double)scratchBuff[0]) + ((double)scratchBuff[1]) + ((double)scratchBuff[2])) / 3d) + 0.5d);
                                }

                                // Rewinds the stream, then replaces each byte with its table entry
                                // in the same stream.
                                decodedImageStream.Position = 0;

                                for (int i = 0; i < decodedImageStream.Length; i++)
                                {
                                    decodedImageStream.WriteByte(tableRgb[decodedImageStream.Peek()]);
                                }

                                colorSpace = PdfGrayColorSpace.Instance;
                            }
                            else
                            {
                                // Output rows are width * 3 bytes. Pixels are read
                                // sourceColorComponents bytes at a time and each byte is scaled to
                                // 0..1. The loop stops at the first short read, so a trailing
                                // partial pixel is dropped.
                                PdfImageStream convertedRgbStream = new PdfImageStream(width * 3, height);
                                decodedImageStream.Position = 0;
                                int len;
                                byte[] scanBuff = new byte[sourceColorComponents];

                                deviceArray = new double[sourceColorComponents];
                                while ((len = decodedImageStream.Read(scanBuff, 0, sourceColorComponents)) == sourceColorComponents)
                                {
                                    for (int o = 0; o < sourceColorComponents; o++)
                                    {
                                        deviceArray[o] = scanBuff[o] / 255d;
                                    }

                                    deviceColor.ConvertToRgb(deviceArray, 0, scratchBuff, 0);

                                    convertedRgbStream.Write(scratchBuff, 0, 3);
                                }

                                decodedImageStream = convertedRgbStream;
                                colorSpace = PdfRgbColorSpace.Instance;
                            }
                        }

                        // Handles a fourth byte per pixel in RGB data, or in ICC data whose
                        // alternate space is RGB. Lab data is excluded.
                        if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Lab)
                        {
                            if (colorSpace.Type == PdfColorSpaceType.IccBased || colorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                bool nativeColorSpace = true;
                                if (colorSpace is PdfIccColorSpace)
                                {
                                    PdfIccColorSpace iccColorSpace = colorSpace as PdfIccColorSpace;
                                    nativeColorSpace = iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb;
                                }

                                if (nativeColorSpace)
                                {
                                    int cmykCompLen = width * height * 4;
                                    // The fourth byte is treated as extra only when the length is
                                    // exactly width * height * 4. Any other length passes through
                                    // unchanged.
                                    if (decodedImageStream.Length == cmykCompLen)
                                    {
                                        // The next-gen path keeps four bytes per pixel in place.
                                        // Unless jpxDecodedCount is 1, every fourth byte is forced
                                        // to 255, which assumes each strip length is a multiple of
                                        // 4.
                                        if (decodeForNextGenEngine)
                                        {
                                            if (jpxDecodedCount != 1)
                                            {
                                                byte[][] decodedImageStrips = decodedImageStream.Strips;
                                                for (int i = 0; i < decodedImageStrips.Length; i++)
                                                {
                                                    for (int j = 0; j < decodedImageStrips[i].Length; j += 4)
                                                    {
                                                        decodedImageStrips[i][j + 3] = 255;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise each pixel is split: the first three bytes
                                            // go to a new RGB stream and the fourth to
                                            // decodedImageMask. The scan line is recomputed from
                                            // the current components, so 100 pixels x 3 x 8 bits
                                            // gives 300 bytes. The split mask is kept only when
                                            // jpxDecodedCount is 1; otherwise the fourth bytes are
                                            // discarded.
                                            scanLineLengthInBytes = (width * colorComponents * bitsPerComponent + 7) / 8;
                                            PdfImageStream convertedRgbStream = new PdfImageStream(scanLineLengthInBytes, height);
                                            decodedImageMask = new PdfBlockStream();
                                            byte[] scanBuff = new byte[4];

                                            for (int i = 0; i < cmykCompLen; i += 4)
                                            {
                                                int len = decodedImageStream.Read(scanBuff, 0, 4);

                                                convertedRgbStream.Write(scanBuff, 0, 3);
                                                decodedImageMask.WriteByte(scanBuff[3]);
                                            }
                                            // Both new streams are rewound so the next reader
                                            // starts at the first byte.
                                            decodedImageMask.Position = 0;
                                            convertedRgbStream.Position = 0;

                                            decodedImageStream = convertedRgbStream;
                                            if (jpxDecodedCount != 1)
                                                decodedImageMask = null;
                                        }
                                    }
                                }
                            }
                        }

                        // The decode array is rebuilt because colorSpace, colorComponents and the
                        // Decode entry may all have changed above.
                        decodeArray = InitDecodeArray(imageObject, colorSpace, colorComponents, bitsPerComponent);
                    }

                    // Post-processing applies only to Raw data. JPEG or JPEG 2000 data left
                    // encoded keeps its bytes untouched.
                    if ((imageFormat == PdfVisualImageFormat.Raw) && (decodedImageStream != null))
                    {
                        // A stream without strips is copied into a strip-based PdfImageStream of
                        // height rows, each scanLineLengthInBytes long, because the inversion and
                        // indexed decode below work directly on Strips.
                        if (decodedImageStream.Strips == null)
                        {
                            PdfImageStream padPixelStream = new PdfImageStream(scanLineLengthInBytes, height);
                            byte[] readBuff = new byte[height * scanLineLengthInBytes];
                            int len = decodedImageStream.Read(readBuff, 0, readBuff.Length);
                            padPixelStream.Write(readBuff, 0, readBuff.Length);
                            decodedImageStream = padPixelStream;
                            decodedImageStream.Position = 0;
                        }

                        // Gray JPEG 2000 output that came back with three bytes per pixel is
                        // averaged down to one byte. For example, (30, 60, 90) gives 60; integer
                        // division truncates.
                        if (((decodedImageStream.Length == (height * scanLineLengthInBytes * 3)) && (colorSpace != null)))
                        {
                            //Gray Jpeg 2000 images
                            if (colorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                decodedImageStream.Position = 0;
                                PdfImageStream graySteam = new PdfImageStream(scanLineLengthInBytes, height);
                                byte[] pixelBuff = new byte[3];
                                while (decodedImageStream.Read(pixelBuff, 0, pixelBuff.Length) == pixelBuff.Length)
                                {
                                    graySteam.WriteByte((byte)((pixelBuff[0] + pixelBuff[1] + pixelBuff[2]) / 3));
                                }
                                decodedImageStream = graySteam;
                                decodedImageStream.Position = 0;
                            }
                        }

                        //reverse the mask
                        if (isInlineImageLocal)
                        {
                            // For an image mask every sample byte is bitwise inverted, so 0xB0
                            // becomes 0x4F.
                            for (int i = 0; i < decodedImageStream.Strips.Length; i++)
                            {
                                for (int j = 0; j < decodedImageStream.Strips[i].Length; j++)
                                {
                                    decodedImageStream.Strips[i][j] = (byte)~(decodedImageStream.Strips[i][j]);
                                }
                            }
                        }

                        // Indexed samples are remapped with the bound (1 << bpc) - 1, which is 255
                        // for 8 bits. Other color spaces go through ApplyDecodeArray, which
                        // changes nothing when the decode array is the default.
                        if ((colorSpace != null) && (colorSpace.Type == PdfColorSpaceType.Indexed))
                        {
                            ApplyIndexedDecode(decodedImageStream, decodeArray, (1 << bitsPerComponent) - 1);
                        }
                        else
                        {
                            //check for default decode
                            ApplyDecodeArray(decodedImageStream, decodeArray, colorComponents);
                        }
                    }
                }
            }

            // The result is assembled even when decoding failed, in which case ImageStream is
            // null.
            PdfVisualImage imageXObject = new PdfVisualImage();
            imageXObject.CosStream = imageObject;
            imageXObject.ImageFormat = imageFormat;
            imageXObject.ImageStream = decodedImageStream;
            imageXObject.BitsPerComponent = bitsPerComponent;
            imageXObject.ColorSpace = colorSpace;
            //Update image width/height. they may change for JPEG 2000 images.
            imageXObject.Width = width;
            imageXObject.Height = height;
            imageXObject.IsImageMask = isInlineImageLocal;
            imageXObject.ChromaKeyMask = chromaKeyMask;

            // The Mask key is tried first as a stream, then SMask. An array under Mask is the
            // chroma key read by InitChromaKeyMask.
            if (decodeMask)
            {
                PdfCosStream maskStreamCos;
                maskStreamCos = imageObject[PdfNames.Mask] as PdfCosStream;
                if (maskStreamCos == null)
                {
                    maskStreamCos = imageObject[PdfNames.SMask] as PdfCosStream;
                }

                if (maskStreamCos != null)
                {
                    // AlignStrideTo4Bytes on the shared context is cleared while the mask decodes,
                    // because the mask appliers index mask bytes as y * width + x and padded rows
                    // would misalign them. Afterwards the flag is set to alignStrideTo4Bytes as
                    // computed at entry.
                    if (alignStrideTo4Bytes && context != null)
                        context.AlignStrideTo4Bytes = false;

                    // The recursive call decodes JPEG data, does not look for a mask of the mask,
                    // and passes isMask as true. The mask therefore skips the next-gen conversion
                    // and keeps its decoded layout.
                    imageXObject.Mask = Decode(maskStreamCos, true, false, true, context);

                    if (context != null)
                        context.AlignStrideTo4Bytes = alignStrideTo4Bytes;
                }
            }

            // An alpha channel split from JPEG 2000 data becomes an 8-bit gray mask of the same
            // size. It replaces any Mask or SMask decoded above.
            if (decodedImageMask != null)
            {
                PdfVisualImage maskImage = new PdfVisualImage();
                maskImage.CosStream = imageObject;
                maskImage.ImageStream = decodedImageMask;
                maskImage.BitsPerComponent = 8;
                maskImage.ColorSpace = PdfGrayColorSpace.Instance;
                //Update image width/height. they may change for JPEG 2000 images.
                maskImage.Width = width;
                maskImage.Height = height;
                imageXObject.Mask = maskImage;
            }

            // The next-gen conversion runs only for the top-level image. decodeForNextGenEngine is
            // true only with a non-null context, so reading context here cannot hit null. The
            // conversion may return null for a format it does not handle.
            if (decodeForNextGenEngine && !isMask)
                imageXObject = ConvertToNextGenOptimizedImage(imageXObject, decodeToBgra, context.DecodeForNextGenNativeEngine, alignStrideTo4Bytes, force32BitImages);

            return imageXObject;
        }

        /// <summary>
        /// Runs the filter chain on a clone of the image's internal stream. When ReduceToolbar is
        /// false the clone starts at position 0. When it is true, the clone is moved to the
        /// internal stream's position after Filter.InsertMethod has run, and afterwards the
        /// internal stream is moved to where decoding stopped, so the two stay in step. filterList
        /// and filterDecodeParamList start empty, are passed with imageObject to
        /// Filter.InsertMethod, and are then handed to Filter.RegisterClient together with the
        /// sizes, which may update width and height.
        /// </summary>
        private static PdfImageStream DecodeStreamFilters(PdfCosStream imageObject, int scanLineLengthInBytes, bool decodeJpeg, 
            bool numComponentsAndWidth, int colorComponents, ref int width, ref int height)
        {
            PdfStream stream = imageObject.InternalStream.Clone();
            if (!imageObject.ReduceToolbar)
                stream.Position = 0;
            PdfCosArray filterList = new PdfCosArray();
            PdfCosArray filterDecodeParamList = new PdfCosArray();
            Filter.InsertMethod(imageObject, filterList, filterDecodeParamList);
            if (imageObject.ReduceToolbar)
                stream.Position = imageObject.InternalStream.Position;
            PdfImageStream isToReturn = Filter.RegisterClient(stream, filterList, filterDecodeParamList, decodeJpeg, imageObject.ReduceToolbar, 
                numComponentsAndWidth, colorComponents, scanLineLengthInBytes, ref width, ref height);
            if (imageObject.ReduceToolbar)
                imageObject.InternalStream.Position = stream.Position;
            return isToReturn;
        }

        /// <summary>
        /// Builds a fixed 64-slot array of min/max pairs, one pair per component. With a Decode
        /// entry, up to colorComponents * 2 values are copied and the remaining slots stay 0.
        /// Without one, each pair runs from 0 to 1, or from 0 to (1 &lt;&lt; bpc) - 1 for indexed
        /// spaces. For example, RGB gives [0,1,0,1,0,1] and 4-bit indexed gives [0,15].
        /// </summary>
        private static double[] InitDecodeArray(PdfCosStream imageObject, PdfColorSpace colorSpace, int colorComponents, int bitsPerComponent)
        {
            double[] decodeArray = new double[64];
            PdfCosArray userDecodeArray = (imageObject[PdfNames.Decode] as PdfCosArray);
            if (userDecodeArray != null)
            {
                double[] decodeVals = userDecodeArray.ExtractCommand();
                int decLength = Math.Min(colorComponents * 2, decodeVals.Length);
                for (int i = 0; i < decLength; i++)
                {
                    decodeArray[i] = decodeVals[i];
                }
            }
            else
            {
                double defaultMax = 1;
                if ((colorSpace != null) && (colorSpace.Type == PdfColorSpaceType.Indexed))
                {
                    defaultMax = (1 << bitsPerComponent) - 1;
                }
                for (int i = 0; i < colorComponents * 2; i++)
                {
                    decodeArray[i] = (i & 1) == 1 ? defaultMax : 0;
                }
            }

            return decodeArray;
        }

        /// <summary>
        /// Reads a Mask given as an array of integers and returns colorComponents * 2 entries,
        /// zero-padding a short array and cutting a long one. For example, RGB with [250, 255]
        /// yields [250, 255, 0, 0, 0, 0]. Returns null when Mask is absent or is not an array.
        /// </summary>
        private static int[] InitChromaKeyMask(PdfCosStream imageObject, int colorComponents)
        {
            int[] chromaKeyMask = null;
            PdfCosArray rangeMask = imageObject[PdfNames.Mask] as PdfCosArray;
            if (rangeMask != null)
            {
                int[] vals = rangeMask.FormatCondition();
                int maskLength = Math.Min(vals.Length, colorComponents * 2);
                chromaKeyMask = new int[colorComponents * 2];
                for (int i = 0; i < maskLength; i++)
                {
                    chromaKeyMask[i] = vals[i];
                }
            }
            return chromaKeyMask;
        }

        /// <summary>
        /// Remaps indexed samples in place using 8.8 fixed point. alta and altamax are the decode
        /// bounds times 256, each truncated to int before scaling, and mid is the step per index.
        /// The default pair [0, bitMask] changes nothing, and for 1-bit data any other pair inverts
        /// every byte. Example with bitMask 15 and decode [15, 0]: alta is 3840 and mid is -256, so
        /// a sample v becomes (3840 - 256 v) &gt;&gt; 8 = 15 - v.
        /// </summary>
        private static void ApplyIndexedDecode(PdfImageStream iStream, double[] decodeArray, int bitMask)
        {
            int alta = (int)decodeArray[0] * 0x100;
            int altamax = (int)decodeArray[1] * 0x100;
            int baseline = alta;
            int mid = (altamax - alta) / bitMask;

            if (alta != 0 || altamax != (bitMask * 0x100))
            {
                if (bitMask == 1)
                {
                    for (int i = 0; i < iStream.Strips.Length; i++)
                    {
                        for (int j = 0; j < iStream.Strips[i].Length; j++)
                        {
                            iStream.Strips[i][j] = (byte)~(iStream.Strips[i][j]);
                        }
                    }
                    return;
                }

                for (int i = 0; i < iStream.Strips.Length; i++)
                {
                    for (int j = 0; j < iStream.Strips[i].Length; j++)
                    {
                        iStream.Strips[i][j] = (byte)((baseline + ((((iStream.Strips[i][j] << 8) * mid) >> 8))) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Scales each component by its decode pair mapped to 0..255: alta is the low end times 255
        /// and mid is the span. Nothing happens when every pair maps to 0 and 255. Otherwise bytes
        /// are processed from the current position, cycling through colorComponents per pixel; each
        /// is replaced by alta plus ProcessSerializer.InsertMethod of the byte and the span,
        /// clamped at 255. For example, decode [1, 0] gives alta 255 and mid -255. The
        /// per-component arrays hold 32 entries.
        /// </summary>
        private static void ApplyDecodeArray(PdfImageStream decodedImageStream, double[] decodeArray, int colorComponents)
        {
            int[] alta = new int[0x20];
            int[] mid = new int[0x20];
            bool diffFromStandardDecode = false;
            for (int i = 0; i < colorComponents; i++)
            {
                int cAlta = (int)(decodeArray[i * 2] * 0xFF);
                int cAltaMax = (int)(decodeArray[(i * 2) + 1] * 0xFF);
                alta[i] = cAlta;
                mid[i] = cAltaMax - cAlta;
                diffFromStandardDecode = diffFromStandardDecode || ((cAlta != 0) || (cAltaMax != 255));
            }

            if (diffFromStandardDecode)
            {
                int currentVal = 0;
                // The position is restored after remapping, so the caller sees the stream where it
                // was before.
                long position = decodedImageStream.Position;
                while (decodedImageStream.Peek() != -1)
                {
                    for (int i = 0; i < colorComponents; i++)
                    {
                        currentVal = decodedImageStream.Peek();
                        currentVal = alta[i] + ProcessSerializer.InsertMethod(currentVal, mid[i]);
                        if (currentVal > 0xFF)
                        {
                            currentVal = 0xFF;
                        }
                        decodedImageStream.WriteByte((byte)currentVal);
                    }
                }
                decodedImageStream.Position = position;
            }
        }

        /// <summary>
        /// Builds an image stream with rows of width * 3 bytes. The internal stream is rewound to
        /// 0, and StoreService.FindTemplate fills the result from it. Width and height are not
        /// changed.
        /// </summary>
        private static PdfImageStream DecodeRawRgbImage(PdfCosStream imageObject, int width, int height)
        {
            PdfImageStream result = new PdfImageStream(width * 3, height);
            imageObject.InternalStream.Position = 0;
            StoreService storeService = new StoreService(imageObject);
            storeService.DisconnectMemory = false;
            storeService.FindTemplate(imageObject.InternalStream, result, true, false);
            return result;
        }
        /// <summary>
        /// Tests for the raw RGB shortcut: exactly 8 bits per component, a ColorSpace string equal
        /// to one of two names, no Decode entry, and a single filter equal to one name. A lone
        /// filter name is wrapped in an array so both Filter forms are checked the same way. With
        /// no Filter entry at all, isNoFilters stays false.
        /// </summary>
        private static bool IsRawRgbImage(PdfCosStream imageObject)
        {
            int bitsPerComp = imageObject.SplitCommand(PdfNames.BitsPerComponent, 0);
            string colorSpace = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
            PdfCosArray filter = imageObject[PdfNames.Filter] as PdfCosArray;
            PdfCosArray decode = imageObject[PdfNames.Decode] as PdfCosArray;
            
            bool isNoFilters = false;
            if (filter == null)
            {
                PdfCosName fname = imageObject[PdfNames.Filter] as PdfCosName;
                if (fname != null)
                {
                    filter = new PdfCosArray();
                    filter.Add(fname);
                }
            }
            if (filter != null)
            {
                if (filter.Length == 1)
                {
                    isNoFilters = (filter[0] as PdfCosName).Value == ActivatorEditor.ConnectActivity(27280);
                }
            }
            bool isNoDecode = decode == null;
            return (bitsPerComp == 8) && 
                (colorSpace == ActivatorEditor.ConnectActivity(14929) || colorSpace == ActivatorEditor.ConnectActivity(14950)) &&
                isNoFilters && isNoDecode;
        }
        /// <summary>
        /// Rewrites the decoded samples into a layout the next-gen engine takes: a palette with
        /// index data, RGB24, or RGBA32. A null color space counts as gray, and ICC spaces are
        /// unwrapped to their alternates. transparent is fixed from the Mask and chroma key before
        /// any conversion, and it decides whether the result must be expanded to RGBA32 so the
        /// final mask step can write the alpha byte. Color spaces or bit depths not handled here
        /// return null.
        /// </summary>
        private static PdfVisualImage ConvertToNextGenOptimizedImage(PdfVisualImage imageXObject, bool decodeToBgra, bool decodeForNextGenNativeEngine, bool alignStrideTo4Bytes, bool force32BitImages)
        {
            int[] chromaKeyMask = imageXObject.ChromaKeyMask;
            bool transparent = imageXObject.Mask != null || chromaKeyMask != null;
            byte[] palette = null;
            PdfColorSpace resolvedCs = imageXObject.ColorSpace;
            if (resolvedCs == null)
                resolvedCs = PdfGrayColorSpace.Instance;
            PdfColorSpaceType resolvedCsType = resolvedCs.Type;
            while (resolvedCsType == PdfColorSpaceType.IccBased)
            {
                resolvedCs = (resolvedCs as PdfIccColorSpace).AlternateColorSpace;
                resolvedCsType = resolvedCs.Type;
            }
            switch (resolvedCsType)
            {
                //grayscale image.
                case PdfColorSpaceType.Gray:
                case PdfColorSpaceType.CalGray:
                    switch (imageXObject.BitsPerComponent)
                    {
                        // 1-bit gray gets a black and white RGBA palette. A chroma key is clamped
                        // to indices 0..1 and baked into the palette alpha, marking only the two
                        // listed indices transparent, and is then dropped. For example, [0, 0]
                        // makes black transparent.
                        case 1:
                            palette = new byte[]{
                                0x00, 0x00, 0x00, 0xff,
                                0xff, 0xff, 0xff, 0xff};
                            if (chromaKeyMask != null)
                            {
                                if (chromaKeyMask[0] > (1))
                                    chromaKeyMask[0] = 1;
                                if (chromaKeyMask[1] > (1))
                                    chromaKeyMask[1] = 1;
                                palette[(4 * chromaKeyMask[0]) + 3] = 0x00;
                                palette[(4 * chromaKeyMask[1]) + 3] = 0x00;
                                chromaKeyMask = null;
                            }
                            // With a real mask stream the indices are expanded to RGBA32 so the
                            // mask step can write alpha. The break leaves the inner switch before
                            // the palette is attached.
                            if (transparent)
                            {
                                if (imageXObject.Mask != null && imageXObject.Mask.ImageStream != null)
                                {
                                    imageXObject = ExpandIndexed1ToRgba32(imageXObject, palette);
                                    break;
                                }
                            }
                            imageXObject.Palette = palette;
                            // Index rows are padded to 4 bytes only on this palette path, where no
                            // RGBA expansion took place.
                            if (alignStrideTo4Bytes)
                                imageXObject = AlignPaletteImageStride(imageXObject);
                            break;
                        case 2:
                            // The 2-bit gray palette spans 0x00, 0x55, 0xAA and 0xFF. A chroma key
                            // range is baked into the palette alpha by ApplyChromaKeyToPalette and
                            // then dropped.
                            palette = new byte[]{
                                    0x00, 0x00, 0x00, 0xff,
                                    0x55, 0x55, 0x55, 0xff,
                                    0xaa, 0xaa, 0xaa, 0xff,
                                    0xff, 0xff, 0xff, 0xff};
                            if (chromaKeyMask != null)
                            {
                                ApplyChromaKeyToPalette(palette, chromaKeyMask);
                                chromaKeyMask = null;
                            }
                            imageXObject.Palette = palette;
                            if (alignStrideTo4Bytes)
                                imageXObject = AlignPaletteImageStride(imageXObject);
                            break;
                        case 4:
                            // The 4-bit gray palette steps by 0x11, so index n maps to n * 17.
                            palette = new byte[] {
                                0x00, 0x00, 0x00, 0xff,
                                0x11, 0x11, 0x11, 0xff,
                                0x22, 0x22, 0x22, 0xff,
                                0x33, 0x33, 0x33, 0xff,
                                0x44, 0x44, 0x44, 0xff,
                                0x55, 0x55, 0x55, 0xff,
                                0x66, 0x66, 0x66, 0xff,
                                0x77, 0x77, 0x77, 0xff,
                                  0x88, 0x88, 0x88, 0xff,
                                0x99, 0x99, 0x99, 0xff,
                                0xaa, 0xaa, 0xaa, 0xff,
                                0xbb, 0xbb, 0xbb, 0xff,
                                0xcc, 0xcc, 0xcc, 0xff,
                                0xdd, 0xdd, 0xdd, 0xff,
                                0xee, 0xee, 0xee, 0xff,
                                0xff, 0xff, 0xff, 0xff
                                };
                            if (chromaKeyMask != null)
                            {
                                ApplyChromaKeyToPalette(palette, chromaKeyMask);
                                chromaKeyMask = null;
                            }
                            // The image is expanded to RGBA32 only when a mask stream exists; a
                            // chroma key alone is already in the palette.
                            if (transparent && imageXObject.Mask != null)
                            {
                                if (imageXObject.Mask.ImageStream != null)
                                {
                                    imageXObject = ExpandIndexed4ToRgba32(imageXObject, palette);
                                    break;
                                }
                            }
                            imageXObject.Palette = palette;
                            if (alignStrideTo4Bytes)
                                imageXObject = AlignPaletteImageStride(imageXObject);
                            break;
                        case 8:
                        case 16:
                            // 16-bit gray is first cut to 8 bits by keeping each sample's high
                            // byte, so both depths share the 256-entry palette.
                            if(imageXObject.BitsPerComponent==16)
                                imageXObject = ConvertGray16ToGray8(imageXObject, false);
                            // Identity palette: entry i is (i, i, i, 255).
                            palette = new byte[1024];

                            int rgbCompCount = 0;
                            for (int i = 0; i < 256; i++)
                            {
                                rgbCompCount = 4 * i;
                                palette[rgbCompCount] = palette[rgbCompCount + 1] = palette[rgbCompCount + 2] = ((byte)i);
                                palette[rgbCompCount + 3] = 0xff;
                            }
                            // Any transparency expands the image to RGBA32. A two-value gray key
                            // [min, max] is widened to six values [min, min, min, max, max, max],
                            // which ApplyChromaKeyMask reads as consecutive min/max pairs for R, G
                            // and B.
                            if (transparent)
                            {
                                imageXObject = ExpandIndexed8ToRgba32(imageXObject, palette);
                                if (chromaKeyMask != null)
                                {
                                    chromaKeyMask = new int[] { chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[1], chromaKeyMask[1] };
                                }
                            }
                            else
                            {
                                imageXObject.Palette = palette;
                                if (alignStrideTo4Bytes)
                                    imageXObject = AlignPaletteImageStride(imageXObject);
                            }
                            break;
                        default:
                            imageXObject = null;
                            break;
                    }
                    break;
                //indexed color image
                case PdfColorSpaceType.Indexed:
                    {
                        // Without a chroma key, the default [256, 256] leaves every entry opaque,
                        // because no index can reach 256. maskIsSet records whether the key came
                        // from the image.
                        bool maskIsSet = chromaKeyMask != null;
                        if (chromaKeyMask == null) {chromaKeyMask=new int[] { 256, 256 };}

                        int grayCompIter = 0;
                        PdfIndexedColorSpace indexCs = resolvedCs as PdfIndexedColorSpace;
                        indexCs.Init();
                        byte[] indexedPalette = indexCs.RgbColorTable;
                        int offset = 0;
                        int tabLen = indexCs.ColorCount;
                        // The palette is capped at 256 entries and at what the RGB table holds;
                        // for example, ColorCount 300 with a 900-byte table gives 256. Entries
                        // beyond the cap stay zero, which means fully transparent.
                        tabLen = Math.Min(256, Math.Min(tabLen, indexedPalette.Length / 3));
                        palette = new byte[1024];

                        // tabLen becomes a byte count in the 4-byte RGBA palette.
                        tabLen = 4 * tabLen;

                        for (int i = 0; i < tabLen; i += 4)
                        {
                            // Each 3-byte table entry is copied as RGB, and its alpha is set to 0
                            // when the index lies inside the chroma key range. For example, key
                            // [3, 5] makes indices 3, 4 and 5 transparent.
                            Buffer.BlockCopy(indexedPalette, offset, palette, i, 3);
                            
                            //alpha
                            palette[i + 3] = grayCompIter < chromaKeyMask[0] || grayCompIter > chromaKeyMask[1] ? (byte)0xff : (byte)0x00;
                            offset = offset + 3;
                            grayCompIter = grayCompIter + 1;
                        }

                        // This branch runs only when transparency comes from a mask stream, since
                        // a chroma key is already in the palette alpha. For BGRA output the
                        // palette's red and blue are swapped first, so the expanded pixels come
                        // out in BGRA order.
                        if (transparent && !maskIsSet)
                        {
                            if (decodeToBgra)
                            {
                                for (int i = 0; i < palette.Length; i += 4)
                                {
                                    byte temp = palette[i];
                                    palette[i] = palette[i + 2];
                                    palette[i + 2] = temp;
                                }
                            }
                            switch (imageXObject.BitsPerComponent)
                            {
                                // 3-bit indices are not expanded and keep their index layout.
                                case 3: break;
                                case 1: imageXObject = ExpandIndexed1ToRgba32(imageXObject, palette); break;
                                case 2: imageXObject = ExpandIndexed2ToRgba32(imageXObject, palette); break;
                                case 4: imageXObject = ExpandIndexed4ToRgba32(imageXObject, palette); break;
                                case 8: imageXObject = ExpandIndexed8ToRgba32(imageXObject, palette); break;
                            }
                        }
                        else
                        {
                            // With a chroma key, or with no transparency, the palette carries the
                            // alpha. ChromaKeyMask and transparent are cleared, so the final mask
                            // step skips this image.
                            imageXObject.ChromaKeyMask = null;
                            transparent = false;
                            imageXObject.Palette = palette;
                            if (alignStrideTo4Bytes)
                                imageXObject = AlignPaletteImageStride(imageXObject);
                        }
                        break;

                    }
                case PdfColorSpaceType.Separation:
                    {
                        PdfSeparationColorSpace sepCs = resolvedCs as PdfSeparationColorSpace;
                        double[] tint = new double[1];
                        switch (imageXObject.BitsPerComponent)
                        {
                            case 1:
                                // 1-bit Separation data gets two entries, the RGB of tint 0 and of
                                // tint 1. 8-bit data gets 256 entries for tints i / 255. Other
                                // depths leave palette null.
                                palette = new byte[8];
                                tint[0] = 0;
                                sepCs.ConvertToRgb(tint, 0, palette, 0);
                                palette[3] = 0xff;
                                tint[0] = 1;
                                sepCs.ConvertToRgb(tint, 0, palette, 4);
                                palette[7] = 0xff;
                                break;
                            case 8:
                                palette = new byte[1024];
                                for (int i = 0; i < 256; i++)
                                {
                                    tint[0] = ((double)(i)) / 255;
                                    sepCs.ConvertToRgb(tint, 0, palette, i * 4);
                                    palette[4 * i + 3] = 255;
                                }
                                break;
                        }

                        // With transparency, 1-bit indices go through the 1-bit expander and every
                        // other depth through the 8-bit one.
                        if (transparent)
                        {
                            if (imageXObject.BitsPerComponent == 1)
                                imageXObject = ExpandIndexed1ToRgba32(imageXObject, palette);
                            else
                                imageXObject = ExpandIndexed8ToRgba32(imageXObject, palette);
                        }
                        else
                        {
                            imageXObject.Palette = palette;
                            if (alignStrideTo4Bytes)
                                imageXObject = AlignPaletteImageStride(imageXObject);
                        }
                    }
                    break;
                case PdfColorSpaceType.DeviceN:
                    {
                        PdfDeviceNColorSpace deviceNCs = resolvedCs as PdfDeviceNColorSpace;
                        double[] deviceNColor = new double[deviceNCs.ColorComponentCount];
                        palette = new byte[1024];

                        // A one-component DeviceN space is handled like an 8-bit palette of 256
                        // converted tints.
                        if (deviceNCs.ColorComponentCount == 1)
                        {
                            for (int i = 0; i < 256; i++)
                            {
                                deviceNColor[0] = ((double)(i)) / 255;
                                deviceNCs.ConvertToRgb(deviceNColor, 0, palette, i * 4);
                                palette[4 * i + 3] = 255;
                            }

                            if (transparent)
                            {
                                imageXObject = ExpandIndexed8ToRgba32(imageXObject, palette);
                            }
                            else
                            {
                                imageXObject.Palette = palette;
                                if (alignStrideTo4Bytes)
                                    imageXObject = AlignPaletteImageStride(imageXObject);
                            }
                        }
                        else
                        {
                            // Multi-component DeviceN is converted directly from Strips[0], read
                            // as packed srcPixelSize bytes per pixel. The output is RGB24, or
                            // RGBA32 when transparent, and the last byte of each output pixel is
                            // preset to 255 before the conversion call. Only Strips[0] is
                            // replaced; the dimensions stay the same.
                            deviceNCs.PrepareForImageColorConversion();
                            int width = imageXObject.Width;
                            int height = imageXObject.Height;
                            byte[] src = (imageXObject.ImageStream as PdfImageStream).Strips[0];
                            int dstPixelSize = transparent ? 4 : 3;
                            byte[] dst = new byte[width * height * dstPixelSize];
                            int srcPixelSize = deviceNCs.ColorComponentCount;
                            for (int j = 0; j < height; j++)
                            {
                                for (int i = 0; i < width; i++)
                                {
                                    int ptrSrc = ((j * width) + i) * srcPixelSize;
                                    dst[((j * width + i) * dstPixelSize) + dstPixelSize - 1] = 255; //alpha
                                    deviceNCs.ConvertImageSamplesToRgb(src, ptrSrc, srcPixelSize, dst, ((j * width + i) * dstPixelSize));
                                }
                            }
                            (imageXObject.ImageStream as PdfImageStream).Strips[0] = dst;
                        }
                    }
                    break;
                case PdfColorSpaceType.Cmyk:
                    // Only 8-bit CMYK is handled. Output is RGBA32 when the image is transparent
                    // or 32-bit images are forced, and decodeToBgra swaps red and blue.
                    if (imageXObject.BitsPerComponent == 8)
                    {
                        imageXObject = ConvertCmykImageToRgb(imageXObject, transparent || force32BitImages, decodeToBgra, alignStrideTo4Bytes);
                        // An 8-value chroma key is rewritten for the RGB output. Its first four
                        // values are converted as one CMYK color and its last four as another, and
                        // each is rounded to three RGB bytes, giving the six values
                        // ApplyChromaKeyMask reads.
                        if (chromaKeyMask != null && chromaKeyMask.Length == 8)
                        {
                            int[] cmykChromaKeyAsRgb = new int[6];
                            double[] colorComps = new double[4];
                            double r = 0, g = 0, b = 0;
                            colorComps[0] = ((double)chromaKeyMask[0]) / 255d;
                            colorComps[1] = ((double)chromaKeyMask[1]) / 255d;
                            colorComps[2] = ((double)chromaKeyMask[2]) / 255d;
                            colorComps[3] = ((double)chromaKeyMask[3]) / 255d;
                            PdfColorUtility.ConvertCmykToRgb(colorComps, 0, ref r, ref g, ref b);
                            cmykChromaKeyAsRgb[0] = (int)(r * 255d + 0.5d);
                            cmykChromaKeyAsRgb[1] = (int)(g * 255d + 0.5d);
                            cmykChromaKeyAsRgb[2] = (int)(b * 255d + 0.5d);
                            colorComps[0] = ((double)chromaKeyMask[4]) / 255d;
                            colorComps[1] = ((double)chromaKeyMask[5]) / 255d;
                            colorComps[2] = ((double)chromaKeyMask[6]) / 255d;
                            colorComps[3] = ((double)chromaKeyMask[7]) / 255d;
                            PdfColorUtility.ConvertCmykToRgb(colorComps, 0, ref r, ref g, ref b);
                            cmykChromaKeyAsRgb[3] = (int)(r * 255d + 0.5d);
                            cmykChromaKeyAsRgb[4] = (int)(g * 255d + 0.5d);
                            cmykChromaKeyAsRgb[5] = (int)(b * 255d + 0.5d);
                            chromaKeyMask = cmykChromaKeyAsRgb;
                        }
                    }
                    else
                    {
                        imageXObject = null;
                    }
                    break;
                case PdfColorSpaceType.Rgb:
                case PdfColorSpaceType.CalRgb:
                    switch (imageXObject.BitsPerComponent)
                    {
                        // 16-bit RGB keeps each sample's high byte. The swap and stride padding
                        // are done in that step only when no RGBA32 step follows, because
                        // ConvertRgb24ToRgba32 walks the buffer in unpadded 3-byte steps and does
                        // its own swap.
                        case 16:
                            imageXObject = PackReducedRgbImageToRgb24(imageXObject, decodeToBgra && !transparent, alignStrideTo4Bytes && !transparent);
                            if (transparent)
                            {
                                imageXObject = ConvertRgb24ToRgba32(imageXObject, decodeToBgra);
                            }
                            break;
                        case 8:
                            // 8-bit RGB becomes RGBA32 when forced or transparent. Otherwise rows
                            // are padded, and red and blue swapped, only when alignStrideTo4Bytes
                            // is set.
                            if (force32BitImages || transparent)
                            {
                                imageXObject = ConvertRgb24ToRgba32(imageXObject, decodeToBgra);
                            }
                            else if (alignStrideTo4Bytes)
                            {
                                imageXObject = AlignRgb24Stride(imageXObject, decodeToBgra);
                            }
                            break;
                        // 4-bit and 1-bit RGB are widened to RGB24, with the swap and padding done
                        // inside each converter.
                        case 4:
                            imageXObject = ConvertRgb4ToRgb24(imageXObject, decodeToBgra, alignStrideTo4Bytes);
                            break;
                        case 1:
                            imageXObject = ConvertRgb1ToRgb24(imageXObject, decodeToBgra, alignStrideTo4Bytes);
                            break;
                        default:
                            imageXObject = null;
                            break;
                    }
                    break;
                case PdfColorSpaceType.Lab:
                    // Only 8-bit Lab is handled; it is converted to RGB24 or RGBA32 under the same
                    // rules as CMYK.
                    if (imageXObject.BitsPerComponent == 8)
                    {
                        imageXObject = ConvertLabImageToRgb(imageXObject, transparent || force32BitImages,
                            decodeToBgra, alignStrideTo4Bytes);
                    }
                    else
                    {
                        imageXObject = null;
                    }
                    break;
                default:
                    imageXObject = null;
                    break;
            }
            // Final transparency step. A 1-bit mask is applied as a stencil, an 8-bit mask as soft
            // alpha, and a 16-bit mask as soft alpha after cutting it to 8 bits; other mask depths
            // leave the image unchanged. Without a mask stream, a remaining chroma key clears the
            // alpha of matching pixels. All of these write every fourth byte, so they rely on the
            // RGBA32 layout produced above.
            if (transparent && imageXObject != null)
            {
                if (imageXObject.Mask != null && imageXObject.Mask.ImageStream != null)
                {
                    switch (imageXObject.Mask.BitsPerComponent)
                    {
                        case 1: imageXObject = ApplyStencilMask(imageXObject, decodeForNextGenNativeEngine); break;
                        case 8: imageXObject = ApplySoftMask(imageXObject); break;
                        case 16: imageXObject = ApplySoftMask16(imageXObject); break;
                    }
                }//mask
                else
                {
                    if (chromaKeyMask != null)
                    {
                        imageXObject = ApplyChromaKeyMask(imageXObject, chromaKeyMask);
                    }
                }//chromo
            }
            return imageXObject;
        }

        /// <summary>
        /// Expands packed RGB24 to RGBA32 with opaque alpha, reading the input in 3-byte steps with
        /// no row padding, then optionally swaps red and blue to give BGRA. For example, bytes 10,
        /// 20, 30 become 10, 20, 30, 255, or 30, 20, 10, 255 when swapped.
        /// </summary>
        private static PdfVisualImage ConvertRgb24ToRgba32(PdfVisualImage imageXObject, bool swapRedAndBlue)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] inputBuffer = streamToDecode.Strips[0];
            byte[] outputBuffer = new byte[imageXObject.Width * imageXObject.Height * 4];
            int rgbaPtr = 0;
            for (int i = 0; i < inputBuffer.Length; i += 3)
            {
                Buffer.BlockCopy(inputBuffer, i, outputBuffer, rgbaPtr, 3);
                outputBuffer[rgbaPtr + 3] = 0xFF;
                rgbaPtr += 4;
            }
            streamToDecode.Strips[0] = outputBuffer;

            if (swapRedAndBlue)
            {
                for (int i = 0; i < outputBuffer.Length; i += 4)
                {
                    byte temp = outputBuffer[i];
                    outputBuffer[i] = outputBuffer[i + 2];
                    outputBuffer[i + 2] = temp;
                }
            }

            return imageXObject;
        }

        /// <summary>
        /// Converts 16-bit RGB, 6 bytes per pixel, to RGB24 by keeping the first (high) byte of
        /// each sample. For example, a pixel 0x12 0x34 0x56 0x78 0x9A 0xBC becomes 0x12 0x56 0x9A.
        /// Output rows are width * 3 bytes, padded to a multiple of 4 when asked, and
        /// BitsPerComponent becomes 8.
        /// </summary>
        private static PdfVisualImage PackReducedRgbImageToRgb24(PdfVisualImage imageXObject, bool swapRedAndBlue, bool alignStrideTo4Bytes)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] inputBuffer = streamToDecode.Strips[0];
            int reqCompLen = imageXObject.Width * 6;
            int reqScanLen = imageXObject.Width * 3;

            if (alignStrideTo4Bytes)
                reqScanLen = (reqScanLen + 3) / 4 * 4;

            byte[] outputBuffer = new byte[reqScanLen * imageXObject.Height];

            for (int j = 0; j < imageXObject.Height; j++)
            {
                for (int i = 0; i < imageXObject.Width; i++)
                {
                    int ptr = (j * reqCompLen) + (6 * i);
                    int rgbPtr = (j * reqScanLen) + (3 * i);

                    //red
                    outputBuffer[rgbPtr] = inputBuffer[ptr];
                    outputBuffer[rgbPtr + 1] = inputBuffer[ptr + 2];
                    outputBuffer[rgbPtr + 2] = inputBuffer[ptr + 4];
                }
            }
            streamToDecode.Strips[0] = outputBuffer;
            imageXObject.BitsPerComponent = 8;

            if (swapRedAndBlue)
            {
                for (int j = 0; j < imageXObject.Height; j++)
                {
                    for (int i = 0; i < imageXObject.Width; i++)
                    {
                        int rgbPtr = (j * reqScanLen) + (3 * i);
                        byte temp = outputBuffer[rgbPtr];
                        outputBuffer[rgbPtr] = outputBuffer[rgbPtr + 2];
                        outputBuffer[rgbPtr + 2] = temp;
                    }
                }
            }

            return imageXObject;
        }
        /// <summary>
        /// Unpacks 4-bit RGB, where two pixels share three bytes and each row takes (width * 3 + 1)
        /// / 2 bytes. An even pixel takes the high and low nibble of the current byte and the high
        /// nibble of the next. An odd pixel takes the low nibble of the current byte and both
        /// nibbles of the next, after which sample moves past both bytes.
        /// </summary>
        private static PdfVisualImage ConvertRgb4ToRgb24(PdfVisualImage imageXObject, bool swapRedAndBlue, bool alignStrideTo4Bytes)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] inputBuffer = streamToDecode.Strips[0];
            int reqCompLen = ((imageXObject.Width*3)+1)/2;
            int reqScanLen = imageXObject.Width * 3;

            if (alignStrideTo4Bytes)
                reqScanLen = (reqScanLen + 3) / 4 * 4;

            byte[] outputBuffer = new byte[reqScanLen * imageXObject.Height];
            byte red, green,blue;

            for (int j = 0; j < imageXObject.Height; j++)
            {
                int sample = 0;
                bool flip = false;
                for (int i = 0; i < imageXObject.Width; i++)
                {
                    if (flip)
                    {
                        red = ((byte)(((inputBuffer[(j * reqCompLen) + sample])) & (0x0F)));
                        green = ((byte)(((inputBuffer[(j * reqCompLen) + sample + 1] >> 4)) & (0x0F)));
                        blue = ((byte)(((inputBuffer[(j * reqCompLen) + sample + 1])) & (0x0F)));
                        sample++;
                    }
                    else
                    {
                        red = ((byte)(((inputBuffer[(j * reqCompLen) + sample] >> 4)) & (0x0F)));
                        green = ((byte)(((inputBuffer[(j * reqCompLen) + sample])) & (0x0F)));
                        blue = ((byte)(((inputBuffer[(j * reqCompLen) + sample + 1] >> 4)) & (0x0F)));
                    }
                    sample++;
                    flip = !flip;
                    //expand from 4 bit to 8 bit.
                    red *= 16 + 1;
                    green *= 16 + 1;
                    blue *= 16 + 1;
                    int ptr = (j * reqScanLen) + (3 * i);
                    outputBuffer[ptr] = red;
                    outputBuffer[ptr + 1] = green;
                    outputBuffer[ptr + 2] = blue;
                }
            }

            streamToDecode.Strips[0] = outputBuffer;

            if (swapRedAndBlue)
            {
                for (int j = 0; j < imageXObject.Height; j++)
                {
                    for (int i = 0; i < imageXObject.Width; i++)
                    {
                        int ptr = (j * reqScanLen) + (3 * i);
                        byte temp = outputBuffer[ptr];
                        outputBuffer[ptr] = outputBuffer[ptr + 2];
                        outputBuffer[ptr + 2] = temp;
                    }
                }
            }

            return imageXObject;
        }

        /// <summary>
        /// Unpacks 1-bit RGB, three bits per pixel read most significant first, mapping each bit to
        /// 0 or 255. Output rows are width * 3 bytes, padded to a multiple of 4 when asked.
        /// </summary>
        private static PdfVisualImage ConvertRgb1ToRgb24(PdfVisualImage imageXObject, bool swapRedAndBlue, bool alignStrideTo4Bytes)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            //actual scan length is 3*width, stride is the scan length while aligning to 4 bytes.
            int scanLenInBytes = imageXObject.Width * 3;

            if (alignStrideTo4Bytes)
                scanLenInBytes = (scanLenInBytes + 3) / 4 * 4;

            byte[] outputBuffer = new byte[scanLenInBytes * imageXObject.Height];
            BitStreamReader bitStreamReader = new BitStreamReader(new PdfMemoryStream(streamToDecode.Strips[0]));
            int ptr = 0;

            for (int y = 0; y < imageXObject.Height; y++)
            {
                // Init is called at the start of each row, in line with PDF's rule that each
                // sample row starts on a byte boundary.
                bitStreamReader.Init();

                for (int x = 0; x < imageXObject.Width; x++)
                {
                    byte r = (byte)(bitStreamReader.ReadBits(1) * 255);
                    byte g = (byte)(bitStreamReader.ReadBits(1) * 255);
                    byte b = (byte)(bitStreamReader.ReadBits(1) * 255);
                    ptr = (y * scanLenInBytes) + (x * 3);

                    outputBuffer[ptr] = r;
                    outputBuffer[ptr + 1] = g;
                    outputBuffer[ptr + 2] = b;
                }
            }
            streamToDecode.Strips[0] = outputBuffer;

            if (swapRedAndBlue)
            {
                for (int y = 0; y < imageXObject.Height; y++)
                {
                    for (int x = 0; x < imageXObject.Width; x++)
                    {
                        ptr = (y * scanLenInBytes) + (x * 3);
                        byte temp = outputBuffer[ptr];
                        outputBuffer[ptr] = outputBuffer[ptr + 2];
                        outputBuffer[ptr + 2] = temp;
                    }
                }
            }
            return imageXObject;
        }

        /// <summary>
        /// Pads RGB24 rows to a multiple of 4 bytes; for example, width 5 gives 15 bytes, padded to
        /// 16. When the row length already fits, the buffer is kept as is. The optional swap then
        /// visits only the curLen data bytes of each padded row.
        /// </summary>
        private static PdfVisualImage AlignRgb24Stride(PdfVisualImage imageXObject,bool swapRedAndBlue)
        {
            //check for scanline padding to 1 byte boundary and make it to 4 byte boundary.
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            int desLen = ((imageXObject.Width * 3) + 3) / 4 * 4;
            int curLen = imageXObject.Width * 3;
            if ((desLen != curLen))
            {
                byte[] inputBuffer = streamToDecode.Strips[0];
                byte[] outputBuffer = new byte[desLen * imageXObject.Height];

                for (int y = 0; y < imageXObject.Height; y++)
                {
                    // Copies one unpadded row into its padded slot; the padding bytes stay zero.
                    Buffer.BlockCopy(inputBuffer, y * curLen, outputBuffer, (y * desLen), curLen);
                }
                streamToDecode.Strips[0] = outputBuffer;
            }

            if (swapRedAndBlue)
            {
                byte[] outputBuffer = streamToDecode.Strips[0];
                for (int y = 0; y < imageXObject.Height; y++)
                {
                    for (int x = 0; x < curLen; x += 3)
                    {
                        int ptr = (y * desLen) + x;
                        byte temp = outputBuffer[ptr];
                        outputBuffer[ptr] = outputBuffer[ptr + 2];
                        outputBuffer[ptr + 2] = temp;
                    }
                }
            }
            return imageXObject;
        }

        /// <summary>
        /// Keeps the high byte of each 16-bit sample, so 0xAB 0xCD gives 0xAB. Input rows are width
        /// * 2 bytes; output rows are width bytes, padded to 4 only when asked. The only call here
        /// passes false.
        /// </summary>
        private static PdfVisualImage ConvertGray16ToGray8(PdfVisualImage imageXObject, bool alignStrideTo4Bytes)
        {
            //read 16 bit gray and convert it to 8 bit gray.
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] inputBuffer = streamToDecode.Strips[0];
            int reqCompLen = (imageXObject.Width * 2);
            int reqScanLen = imageXObject.Width;
            if (alignStrideTo4Bytes)
                reqScanLen = (reqScanLen + 3) / 4 * 4;

            byte[] outputBuffer = new byte[reqScanLen * imageXObject.Height];

            for (int j = 0; j < imageXObject.Height; j++)
            {
                for (int i = 0; i < imageXObject.Width; i++)
                {
                    int ptr = (j * reqCompLen) + (2 * i);
                    int grayPtr = (j * reqScanLen) + i;

                    //keep only MSB.
                    outputBuffer[grayPtr] = inputBuffer[ptr];
                }
            }

            streamToDecode.Strips[0] = outputBuffer;
            imageXObject.BitsPerComponent = 8;

            return imageXObject;
        }

        /// <summary>
        /// Maps 1-bit indices to 4-byte palette entries, reading bits most significant first from
        /// rows of (width + 7) / 8 bytes. For example, x = 9 reads byte 1 of the row shifted right
        /// by 7 - 1 = 6. The output is unpadded RGBA32 of width * height * 4 bytes.
        /// </summary>
        private static PdfVisualImage ExpandIndexed1ToRgba32(PdfVisualImage imageXObject, byte[] palette)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] sourceBuff = streamToDecode.Strips[0];
            byte[] rgbaData = new byte[imageXObject.Width * imageXObject.Height * 4];
            int scanLenInBytes = (imageXObject.Width + 7) / 8;
            int ptr = 0;

            for (int y = 0; y < imageXObject.Height; y++)
            {
                for (int x = 0; x < imageXObject.Width; x++)
                {
                    ptr = (sourceBuff[(y * scanLenInBytes) + (x / 8)] >> (7 - (x % 8))) & 0x01;
                    Buffer.BlockCopy(palette, 4 * ptr, rgbaData, 4 * ((y * imageXObject.Width) + x), 4);
                }
            }
            streamToDecode.Strips[0] = rgbaData;
            return imageXObject;
        }

        /// <summary>
        /// Works like the 1-bit expander with four indices per byte; for example, x = 5 reads byte
        /// 1, shifts it right by 6 - 2 = 4 and masks with 0x03.
        /// </summary>
        private static PdfVisualImage ExpandIndexed2ToRgba32(PdfVisualImage imageXObject, byte[] palette)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] sourceBuff = streamToDecode.Strips[0];
            byte[] rgbaData = new byte[imageXObject.Width * imageXObject.Height * 4];
            int scanLenInBytes = (imageXObject.Width + 3) / 4;
            int ptr = 0;

            for (int y = 0; y < imageXObject.Height; y++)
            {
                for (int x = 0; x < imageXObject.Width; x++)
                {
                    ptr = (sourceBuff[(y * scanLenInBytes) + (x / 4)] >> (6 - (2 * (x % 4)))) & 0x03;
                    Buffer.BlockCopy(palette, 4 * ptr, rgbaData, 4 * ((y * imageXObject.Width) + x), 4);
                }
            }

            streamToDecode.Strips[0] = rgbaData;
            return imageXObject;
        }

        /// <summary>
        /// Two indices per byte, high nibble first; for example, x = 3 reads byte 1 with shift 0,
        /// which gives its low nibble.
        /// </summary>
        private static PdfVisualImage ExpandIndexed4ToRgba32(PdfVisualImage imageXObject, byte[] palette)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] sourceBuff = streamToDecode.Strips[0];
            byte[] rgbaData = new byte[imageXObject.Width * imageXObject.Height * 4];
            int scanLenInBytes = (imageXObject.Width + 1) / 2;
            int ptr = 0;

            for (int y = 0; y < imageXObject.Height; y++)
            {
                for (int x = 0; x < imageXObject.Width; x++)
                {
                    ptr = (sourceBuff[(y * scanLenInBytes) + (x / 2)] >> (4 - (4 * (x % 2)))) & 0x0F;
                    Buffer.BlockCopy(palette, 4 * ptr, rgbaData, 4 * ((y * imageXObject.Width) + x), 4);
                }
            }
            streamToDecode.Strips[0] = rgbaData;
            return imageXObject;
        }

        /// <summary>
        /// One source byte per pixel, so the source must have no row padding. Each byte selects a
        /// 4-byte palette entry.
        /// </summary>
        private static PdfVisualImage ExpandIndexed8ToRgba32(PdfVisualImage imageXObject, byte[] palette)
        {
            PdfImageStream streamToDecode = imageXObject.ImageStream as PdfImageStream;
            byte[] sourceBuff = streamToDecode.Strips[0];
            byte[] rgbaData = new byte[imageXObject.Width * imageXObject.Height * 4];
            for (int i = 0; i < sourceBuff.Length; i++)
            {
                Buffer.BlockCopy(palette, 4 * sourceBuff[i], rgbaData, 4 * i, 4);
            }
            streamToDecode.Strips[0] = rgbaData;
            return imageXObject;
        }

        /// <summary>
        /// Pads index rows to a multiple of 4 bytes based on bits per component. For example, 10
        /// pixels at 1 bit take 2 bytes padded to 4, and at 8 bits take 10 bytes padded to 12. A
        /// depth not listed, such as 3, leaves scanLenInBytes at 0, which equals its padded length,
        /// so nothing changes.
        /// </summary>
        private static PdfVisualImage AlignPaletteImageStride(PdfVisualImage imageXObject)
        {
            int scanLenInBytes = 0;
            switch (imageXObject.BitsPerComponent)
            {
                case 1:scanLenInBytes = (imageXObject.Width + 7) / 8;break;
                case 2: scanLenInBytes = (imageXObject.Width + 3) / 4;break;
                case 3: break;
                case 4: scanLenInBytes = (imageXObject.Width + 1) / 2; break;
                case 8: scanLenInBytes = imageXObject.Width; break;
            }

            int pad4BitMaskLen = ((scanLenInBytes + 3) / 4) * 4;
            if (scanLenInBytes != pad4BitMaskLen)
            {
                PdfImageStream iStream = imageXObject.ImageStream as PdfImageStream;
                byte[] orgMask = iStream.Strips[0];
                byte[] pad4BitMask = new byte[pad4BitMaskLen * imageXObject.Height];
                for (int j = 0; j < imageXObject.Height; j++)
                {
                    Buffer.BlockCopy(orgMask, j * scanLenInBytes, pad4BitMask, (j * pad4BitMaskLen), scanLenInBytes);
                }
                iStream.Strips[0] = pad4BitMask;
            }
            return imageXObject;
        }

        /// <summary>
        /// Sets alpha to 0 for every palette index in the inclusive range [chromaKeyMask[0],
        /// chromaKeyMask[1]], clipped to the palette. For example, [1, 2] on the 4-entry 2-bit
        /// palette hides 0x55 and 0xAA.
        /// </summary>
        private static void ApplyChromaKeyToPalette(byte[] palette, int[] chromaKeyMask)
        {
            int count = palette.Length / 4;
            for (int i = Math.Max(0, chromaKeyMask[0]); i <= Math.Min(count - 1, chromaKeyMask[1]); i++)
            {
                palette[(4 * i) + 3] = 0x00;
            }
        }

        /// <summary>
        /// Converts 8-bit CalRGB through a new PdfCalRgbColorSpace built with no arguments, scaling
        /// each byte to 0..1. useBgra selects 4-byte output with alpha 255 in the last byte, and
        /// row padding to 4 bytes applies only to 3-byte output. swapRedAndBlue then exchanges the
        /// first and third byte of each output pixel.
        /// </summary>
        private static PdfVisualImage ConvertCalRgbImageToRgb(PdfVisualImage imageXObject, bool useBgra, bool swapRedAndBlue, bool alignStrideTo4Bytes)
        {
            PdfImageStream iStream = imageXObject.ImageStream as PdfImageStream;
            int width = imageXObject.Width;
            int height = imageXObject.Height;
            int inPixelSize = 3;
            int outPixelSize = useBgra ? 4 : 3;
            byte[] outPixel = new byte[outPixelSize];
            if (useBgra)
                outPixel[3] = 0xFF;//for BGRA alpha value = 1, A is last byte.
            int scanLineOutWithoutPeddingInBytes = width * outPixelSize;
            int scanLineOutWithPeddingInBytes = scanLineOutWithoutPeddingInBytes;

            if (alignStrideTo4Bytes && !useBgra)
            {
                scanLineOutWithPeddingInBytes = ((width * 3) + 3) / 4 * 4;
            }

            byte[] localRgbaData = new byte[scanLineOutWithPeddingInBytes * height];
            int scanLineInBytes = width * inPixelSize;
            byte[] localXYZData = iStream.Strips[0];
            double[] inPixelEcmData = new double[3];
            PdfCalRgbColorSpace iccCs = new PdfCalRgbColorSpace();
            int scanLineInBytesIter;
            int scanLineOutBytesIter;
            for (int y = 0; y < height; y++)
            {
                scanLineInBytesIter = y * scanLineInBytes;
                scanLineOutBytesIter = y * scanLineOutWithPeddingInBytes;
                int xIn = 0;
                int xOut = 0;
                while (xIn < scanLineInBytes)
                {
                    //divide by 255.0 to normalize.
                    inPixelEcmData[0] = ((double)localXYZData[scanLineInBytesIter + xIn]) / 255.0;
                    inPixelEcmData[1] = ((double)localXYZData[scanLineInBytesIter + xIn + 1]) / 255.0;
                    inPixelEcmData[2] = ((double)localXYZData[scanLineInBytesIter + xIn + 2]) / 255.0;

                    iccCs.ConvertToRgb(inPixelEcmData, 0, outPixel, 0);

                    Buffer.BlockCopy(outPixel, 0, localRgbaData, scanLineOutBytesIter + xOut, outPixelSize);

                    xIn = xIn + 3;
                    xOut = xOut + outPixelSize;
                }
            }
            if ((swapRedAndBlue))
            {
                int rLocal = width * outPixelSize;
                for (int y = 0; y < height; y++)
                {
                    scanLineOutBytesIter = y * scanLineOutWithPeddingInBytes;
                    int x = 0;
                    while (x < rLocal)
                    {
                        int xIndex = scanLineOutBytesIter + x;
                        byte tempByte = localRgbaData[xIndex];
                        localRgbaData[xIndex] = localRgbaData[xIndex + 2];
                        localRgbaData[xIndex + 2] = tempByte;

                        x = x + outPixelSize;
                    }
                }
            }
            iStream.Strips[0] = localRgbaData;
            return imageXObject;
        }

        /// <summary>
        /// Converts 8-bit CMYK pixels to RGB with PdfColorUtility.ConvertCmykToRgb, rounding each
        /// channel by adding 0.5. Output pixels are 3 bytes, or 4 with alpha 255 when useBgra is
        /// set. Rows of 3-byte output are padded to a multiple of 4 when asked, so width 5 gives 16
        /// bytes. swapRedAndBlue then exchanges bytes 0 and 2 of each pixel.
        /// </summary>
        private static PdfVisualImage ConvertCmykImageToRgb(PdfVisualImage imageXObject, bool useBgra, bool swapRedAndBlue, bool alignStrideTo4Bytes)
        {
            PdfImageStream iStream = imageXObject.ImageStream as PdfImageStream;
            int width = imageXObject.Width;
            int height = imageXObject.Height;
            int inPixelSize = 4; //CMYK
            int outPixelSize = useBgra ? 4 : 3;
            byte[] outPixel = new byte[outPixelSize];

            // outPixel is reused for every pixel, so the alpha byte set once stays 255 while only
            // bytes 0 to 2 are rewritten.
            if (useBgra)
                outPixel[3] = 0xFF;//for BGRA alpha value = 1, A is last byte.

            int scanLineOutWithoutPeddingInBytes = width * outPixelSize;
            int scanLineOutWithPeddingInBytes = scanLineOutWithoutPeddingInBytes;

            if (alignStrideTo4Bytes && !useBgra)
            {
                scanLineOutWithPeddingInBytes = ((width * 3) + 3) / 4 * 4;
            }

            byte[] localRgbaData = new byte[scanLineOutWithPeddingInBytes * height];
            int scanLineInBytes = width * inPixelSize;
            byte[] localCmykData = iStream.Strips[0];
            double[] colorComponents = new double[4];
            double red = 0;
            double green = 0;
            double blue = 0;
            int scanLineInBytesIter;
            int scanLineOutBytesIter;
            for (int y = 0; y < height; y++)
            {
                scanLineInBytesIter = y * scanLineInBytes;
                scanLineOutBytesIter = y * scanLineOutWithPeddingInBytes;
                int xIn = 0;
                int xOut = 0;
                while (xIn < scanLineInBytes)
                {
                    colorComponents[0] = ((double)localCmykData[scanLineInBytesIter + xIn]) / 255.0d;
                    colorComponents[1] = ((double)localCmykData[scanLineInBytesIter + xIn + 1]) / 255.0d;
                    colorComponents[2] = ((double)localCmykData[scanLineInBytesIter + xIn + 2]) / 255.0d;
                    colorComponents[3] = ((double)localCmykData[scanLineInBytesIter + xIn + 3]) / 255.0d;

                    PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref red, ref green, ref blue);

                    outPixel[0] = (byte)(red * 255.0d + 0.5d);
                    outPixel[1] = (byte)(green * 255.0d + 0.5d);
                    outPixel[2] = (byte)(blue * 255.0d + 0.5d);

                    Buffer.BlockCopy(outPixel, 0, localRgbaData, scanLineOutBytesIter + xOut, outPixelSize);

                    xIn = xIn + 4;
                    xOut = xOut + outPixelSize;
                }
            }
            if ((swapRedAndBlue))
            {
                int rLocal = width * outPixelSize;
                for (int y = 0; y < height; y++)
                {
                    scanLineOutBytesIter = y * scanLineOutWithPeddingInBytes;
                    int x = 0;
                    while (x < rLocal)
                    {
                        int xIndex = scanLineOutBytesIter + x;
                        byte tempByte = localRgbaData[xIndex];
                        localRgbaData[xIndex] = localRgbaData[xIndex + 2];
                        localRgbaData[xIndex + 2] = tempByte;

                        x = x + outPixelSize;
                    }
                }
            }

            iStream.Strips[0] = localRgbaData;
            return imageXObject;
        }

        /// <summary>
        /// Converts 8-bit Lab through a new PdfLabColorSpace built with no arguments, using the
        /// same output layout, padding and swap rules as the CMYK converter.
        /// </summary>
        private static PdfVisualImage ConvertLabImageToRgb(PdfVisualImage imageXObject, bool useBgra, bool swapRedAndBlue, bool alignStrideTo4Bytes)
        {
            PdfImageStream iStream = imageXObject.ImageStream as PdfImageStream;
            int width = imageXObject.Width;
            int height = imageXObject.Height;
            int inPixelSize = 3; //LAB
            int outPixelSize = useBgra ? 4 : 3;
            byte[] outPixel = new byte[outPixelSize];
            if (useBgra)
                outPixel[3] = 0xFF;//for BGRA alpha value = 1, A is last byte.
            int scanLineOutWithoutPeddingInBytes = width * outPixelSize;
            int scanLineOutWithPeddingInBytes = scanLineOutWithoutPeddingInBytes;

            if (alignStrideTo4Bytes && !useBgra)
            {
                scanLineOutWithPeddingInBytes = ((width * 3) + 3) / 4 * 4;
            }
            byte[] localRgbaData = new byte[scanLineOutWithPeddingInBytes * height];
            int scanLineInBytes = width * inPixelSize;
            byte[] localLABData = iStream.Strips[0];
            double[] inPixelEcmData = new double[3];
            PdfLabColorSpace labCs = new PdfLabColorSpace();
            int scanLineInBytesIter;
            int scanLineOutBytesIter;
            for (int y = 0; y < height; y++)
            {
                scanLineInBytesIter = y * scanLineInBytes;
                scanLineOutBytesIter = y * scanLineOutWithPeddingInBytes;
                int xIn = 0;
                int xOut = 0;
                while (xIn < scanLineInBytes)
                {
                    // L* range is 0 to 100
                    inPixelEcmData[0] = (((double)localLABData[scanLineInBytesIter + xIn]) / 255.0d) * 100;

                    // a* and b* range is -128 to 127
                    inPixelEcmData[1] = localLABData[scanLineInBytesIter + xIn + 1] - 128;
                    inPixelEcmData[2] = localLABData[scanLineInBytesIter + xIn + 2] - 128;

                    // Bytes 255, 0, 128 arrive here as L 100, a -128 and b 0.
                    labCs.ConvertToRgb(inPixelEcmData, 0, outPixel, 0);

                    Buffer.BlockCopy(outPixel, 0, localRgbaData, scanLineOutBytesIter + xOut, outPixelSize);

                    xIn = xIn + 3;
                    xOut = xOut + outPixelSize;
                }
            }
            if ((swapRedAndBlue))
            {
                int rLocal = width * outPixelSize;
                for (int y = 0; y < height; y++)
                {
                    scanLineOutBytesIter = y * scanLineOutWithPeddingInBytes;
                    int x = 0;
                    while (x < rLocal)
                    {
                        int xIndex = scanLineOutBytesIter + x;
                        byte tempByte = localRgbaData[xIndex];
                        localRgbaData[xIndex] = localRgbaData[xIndex + 2];
                        localRgbaData[xIndex + 2] = tempByte;
                        x = x + outPixelSize;
                    }
                }
            }
            iStream.Strips[0] = localRgbaData;
            return imageXObject;
        }

        /// <summary>
        /// Clears alpha for each RGBA32 pixel whose R, G and B all lie in the inclusive ranges
        /// mask[0..1], mask[2..3] and mask[4..5]. For example, [250, 255, 250, 255, 250, 255] hides
        /// near-white pixels.
        /// </summary>
        private static PdfVisualImage ApplyChromaKeyMask(PdfVisualImage imageXObject, int[] mask)
        {
            PdfImageStream iStream = imageXObject.ImageStream as PdfImageStream;
            byte[] sourceBuff = iStream.Strips[0];
            for (int i = 0; i < sourceBuff.Length; i += 4)
            {
                if ((sourceBuff[i] >= mask[0] && sourceBuff[i] <= mask[1]) &&
                    (sourceBuff[i + 1] >= mask[2] && sourceBuff[i + 1] <= mask[3]) &&
                    (sourceBuff[i + 2] >= mask[4] && sourceBuff[i + 2] <= mask[5])
                    )
                {
                    //totally transparent
                    sourceBuff[i + 3] = 0;
                }
            }
            return imageXObject;
        }

        /// <summary>
        /// Writes a 1-bit mask into the alpha byte of an RGBA32 image. If the image is larger than
        /// the mask in either dimension, the mask is scaled up to the image size as 0..255 gray. If
        /// the image is no larger in either dimension but smaller in one, the image is scaled up to
        /// the mask size, nearest-neighbour when both image sides are at least 16 and bilinear
        /// otherwise, and its Width and Height change to match.
        /// </summary>
        private static PdfVisualImage ApplyStencilMask(PdfVisualImage imageXObject, bool decodeForNextGenNativeEngine)
        {
            PdfImageStream srcIStream = imageXObject.ImageStream as PdfImageStream;
            byte[] srcRgba32Buff = srcIStream.Strips[0];

            PdfImageStream maskIStream = imageXObject.Mask.ImageStream as PdfImageStream;
            byte[] maskBuff = maskIStream.Strips[0];

            int height = imageXObject.Height;
            int width = imageXObject.Width;
            bool maskIsGrayscale = false;

            if ((width != imageXObject.Mask.Width) || (height != imageXObject.Mask.Height))
            {
                if ((width > imageXObject.Mask.Width) || (height > imageXObject.Mask.Height))
                {
                    // The resized mask holds one byte per pixel at the image size, which switches
                    // the alpha loop to the gray path.
                    maskBuff = ResizeBitMaskBilinear(maskBuff, imageXObject.Mask.Width, imageXObject.Mask.Height, width, height);
                    maskIsGrayscale = true;
                }
                else if ((width < imageXObject.Mask.Width) || (height < imageXObject.Mask.Height))
                {
                    if ((width >= 16) && (height >= 16))
                    {
                        srcRgba32Buff = ResizeRgbaNearest(srcRgba32Buff, width, height, imageXObject.Mask.Width, imageXObject.Mask.Height);

                    }
                    else
                    {
                        srcRgba32Buff = ResizeRgbaBilinear(srcRgba32Buff, width, height, imageXObject.Mask.Width, imageXObject.Mask.Height);
                    }
                    srcIStream.Strips[0] = srcRgba32Buff;
                    // The image takes the mask's dimensions, so the alpha loop below covers both
                    // buffers.
                    width = imageXObject.Width = imageXObject.Mask.Width;
                    height = imageXObject.Height = imageXObject.Mask.Height;
                }
                else
                {
                    maskBuff = ResizeBitMaskBilinear(maskBuff, imageXObject.Mask.Width, imageXObject.Mask.Height, width, height);
                    maskIsGrayscale = true;
                }
            }

            // A resized mask already holds one byte per pixel and is copied straight into alpha.
            if (maskIsGrayscale)
            {
                for (int y = 0; y < height; y++)
                {
                    int scanLineRgba32 = y * width;
                    for (int x = 0; x < width; x++)
                    {
                        //alpha component/A
                        srcRgba32Buff[((scanLineRgba32 + x) * 4) + 3] = maskBuff[(scanLineRgba32 + x)];
                    }
                }
            }
            else
            {
                // Otherwise mask bits are read most significant first from rows of (width + 7) / 8
                // bytes and set alpha to 0 or 255. For example, a mask byte 0x80 leaves only the
                // first of its eight pixels opaque.
                int maskScanLenInByte = (width + 7) / 8;

                for (int y = 0; y < height; y++)
                {
                    int scanLine4 = y * width;
                    int maskScanLenInBytesIter = y * maskScanLenInByte;

                    for (int x = 0; x < width; x++)
                    {
                        byte maskByte = maskBuff[maskScanLenInBytesIter + (x / 8)];
                        //bits left to right from MSB to LSB
                        //multiply with 255 to make mask bit as 0x00 and 0xFF.
                        srcRgba32Buff[((scanLine4 + x) * 4) + 3] = (byte)(0xFF * ((maskByte >> (7 - (x % 8))) & 0x01));
                    }
                }
                //full width and full height mask support.
                if ((width == imageXObject.Mask.Width))
                {
                    if ((height == imageXObject.Mask.Height))
                    {
                        int maskScanLenInByte2 = (width + 7) / 8;

                        for (int y = 0; y < height; y++)
                        {
                            int scanLine4 = y * width;
                            int maskScanLenInBytesIter = y * maskScanLenInByte2;

                            for (int x = 0; x < width; x++)
                            {
                                byte maskByte = maskBuff[maskScanLenInBytesIter + (x / 8)];
                                //bits left to right from MSB to LSB
                                //multiply with 255 to make mask bit as 0x00 and 0xFF.
                                srcRgba32Buff[((scanLine4 + x) * 4) + 3] = (byte)(0xFF * ((maskByte >> (7 - (x % 8))) & 0x01));
                            }
                        }
                        // Clearing Mask marks it as applied; on the gray-resized path Mask stays
                        // set.
                        imageXObject.Mask = null;//done with mask so do not need it now.
                    }
                }
            }

            return imageXObject;
        }

        /// <summary>
        /// Copies an 8-bit mask into the alpha byte of an RGBA32 image, one mask byte per pixel. If
        /// the image is larger in either dimension, the mask is scaled bilinearly to the image
        /// size. Otherwise a 1 x 1 image is repeated to the mask size, an image with both sides at
        /// least 16 gets the mask scaled down to it, and a smaller image is scaled up bilinearly to
        /// the mask size. Mask is always cleared at the end.
        /// </summary>
        private static PdfVisualImage ApplySoftMask(PdfVisualImage imageXObject)
        {
            PdfImageStream srcIStream = imageXObject.ImageStream as PdfImageStream;
            byte[] srcRgba32Buff = srcIStream.Strips[0];

            PdfImageStream maskIStream = imageXObject.Mask.ImageStream as PdfImageStream;
            byte[] maskBuff = maskIStream.Strips[0];

            int height = imageXObject.Height;
            int width = imageXObject.Width;

            if ((width != imageXObject.Mask.Width) || (height != imageXObject.Mask.Height))
            {
                if ((width > imageXObject.Mask.Width) || (height > imageXObject.Mask.Height))
                {
                    maskBuff = ResizeGray8Bilinear(maskBuff, imageXObject.Mask.Width, imageXObject.Mask.Height, width, height);
                }
                else
                {
                    if ((width == 1) && (height == 1))
                    {
                        //special case of constant color image with 1*1 size.
                        int maskImageYxWidth = imageXObject.Mask.Width * imageXObject.Mask.Height;
                        // Each copy repeats the single RGBA pixel, so a 1 x 1 image under a 4 x 3
                        // mask becomes 12 identical pixels.
                        byte[] rgba = new byte[maskImageYxWidth * 4];
                        for (int j = 0; j < rgba.Length; j += 4)
                        {
                            Buffer.BlockCopy(srcRgba32Buff, 0, rgba, j, 4);
                        }
                        srcRgba32Buff = rgba;
                        srcIStream.Strips[0] = srcRgba32Buff;
                        width = imageXObject.Width = imageXObject.Mask.Width;
                        height = imageXObject.Height = imageXObject.Mask.Height;
                    }
                    else
                    {
                        if ((width < imageXObject.Mask.Width) || (height < imageXObject.Mask.Height))
                        {
                            if ((width >= 16) && (height >= 16))
                            {
                                maskBuff = ResizeGray8Bilinear(maskBuff, imageXObject.Mask.Width, imageXObject.Mask.Height, width, height);
                            }
                            else
                            {
                                srcRgba32Buff = ResizeRgbaBilinear(srcRgba32Buff, width, height, imageXObject.Mask.Width, imageXObject.Mask.Height);
                                srcIStream.Strips[0] = srcRgba32Buff;
                                width = imageXObject.Width = imageXObject.Mask.Width;
                                height = imageXObject.Height = imageXObject.Mask.Height;
                            }
                        }
                        else
                        {
                            maskBuff = ResizeGray8Bilinear(maskBuff, imageXObject.Mask.Width, imageXObject.Mask.Height, width, height);
                        }

                    }
                }
            }

            for (int y = 0; y < height; y++)
            {
                int scanLineRgba32 = y * width;
                for (int x = 0; x < width; x++)
                {
                    //A alpha component
                    srcRgba32Buff[((scanLineRgba32 + x) * 4) + 3] = maskBuff[(scanLineRgba32 + x)];
                }
            }
            imageXObject.Mask = null;//done with mask so do not need it now.
            return imageXObject;
        }

        /// <summary>
        /// Cuts a 16-bit mask to 8 bits by keeping each sample's high byte, in a buffer of
        /// Mask.Width * Mask.Height bytes. It then replaces the mask strip and runs ApplySoftMask.
        /// </summary>
        private static PdfVisualImage ApplySoftMask16(PdfVisualImage imageXObject)
        {
            PdfImageStream maskIStream = imageXObject.Mask.ImageStream as PdfImageStream;
            byte[] maskLocalBuff = maskIStream.Strips[0];
            byte[] mask8Buff = new byte[imageXObject.Mask.Width * imageXObject.Mask.Height];

            for (int i = 0; i < maskLocalBuff.Length / 2; i++)
            {
                //keep only MSB.
                mask8Buff[i] = maskLocalBuff[2 * i];
            }

            maskIStream.Strips[0] = mask8Buff;
            return ApplySoftMask(imageXObject);
        }

        /// <summary>
        /// Resamples RGBA32 bilinearly. Destination pixel i maps back to source position i / (dst /
        /// src); left is the floor of that, and right is the next column except at the last one;
        /// rows work the same way. Example, 2 pixels wide to 4: i = 1 maps to 0.5 and averages
        /// columns 0 and 1, while i = 3 maps to 1.5, where right is clamped to 1 so both weights
        /// land on column 1.
        /// </summary>
        private static byte[] ResizeRgbaBilinear(byte[] srcBuffer, int srcWidth, int srcHeight, int dstWidth, int dstHeight)
        {
            byte[] resizedBuff = new byte[dstWidth * dstHeight * 4];
            double xRatio = ((double)dstWidth) / srcWidth;
            double yRatio = ((double)dstHeight) / srcHeight;
            double interpolationColor;
            double fraction0;
            double fraction1;
            for (int j = 0; j < dstHeight; j++)
            {
                for (int i = 0; i < dstWidth; i++)
                {
                    double targetX = ((double)i) / xRatio;
                    double targetY = ((double)j) / yRatio;
                    int left = (int)Math.Floor(((double)i) / xRatio);
                    int top = (int)Math.Floor(((double)j) / yRatio);
                    int right = left >= (srcWidth - 1) ? left : left + 1;
                    int bottom = top < (srcHeight - 1) ? top + 1 : top;
                    fraction0 = targetX - left;
                    fraction1 = targetY - top;

                    interpolationColor = (
                                          srcBuffer[((top * srcWidth) + left) * 4] * (1 - fraction0) * (1 - fraction1) +
                                          srcBuffer[((top * srcWidth) + right) * 4] * (fraction0) * (1 - fraction1) +
                                          srcBuffer[((bottom * srcWidth) + left) * 4] * (1 - fraction0) * (fraction1) +
                                          srcBuffer[((bottom * srcWidth) + right) * 4] * (fraction0) * (fraction1));
                    // The four weights sum to 1, so the rounded result stays within 0..255. Alpha
                    // is set to 255 rather than interpolated.
                    resizedBuff[((j * dstWidth) + i) * 4] = (byte)(Math.Round(interpolationColor));

                    interpolationColor = (
                                          srcBuffer[((top * srcWidth) + left) * 4 + 1] * (1 - fraction0) * (1 - fraction1) +
                                          srcBuffer[((top * srcWidth) + right) * 4 + 1] * (fraction0) * (1 - fraction1) +
                                          srcBuffer[((bottom * srcWidth) + left) * 4 + 1] * (1 - fraction0) * (fraction1) +
                                          srcBuffer[((bottom * srcWidth) + right) * 4 + 1] * (fraction0) * (fraction1));
                    resizedBuff[((j * dstWidth) + i) * 4 + 1] = (byte)(Math.Round(interpolationColor));

                    interpolationColor = (
                                          srcBuffer[((top * srcWidth) + left) * 4 + 2] * (1 - fraction0) * (1 - fraction1) +
                                          srcBuffer[((top * srcWidth) + right) * 4 + 2] * (fraction0) * (1 - fraction1) +
                                          srcBuffer[((bottom * srcWidth) + left) * 4 + 2] * (1 - fraction0) * (fraction1) +
                                          srcBuffer[((bottom * srcWidth) + right) * 4 + 2] * (fraction0) * (fraction1));
                    resizedBuff[((j * dstWidth) + i) * 4 + 2] = (byte)(Math.Round(interpolationColor));
                    resizedBuff[((j * dstWidth) + i) * 4 + 3] = 0xff;
                }
            }
            return resizedBuff;
        }

        /// <summary>
        /// Picks the source pixel at the truncated position i / (dst / src); for example, shrinking
        /// 4 pixels to 2 maps i = 1 to column 2. Alpha becomes 255.
        /// </summary>
        private static byte[] ResizeRgbaNearest(byte[] srcBuffer, int srcWidth, int srcHeight, int dstWidth, int dstHeight)
        {
            byte[] resizedBuff = new byte[dstWidth * dstHeight * 4];
            double xRatio = ((double)dstWidth) / srcWidth;
            double yRatio = ((double)dstHeight) / srcHeight;
            for (int j = 0; j < dstHeight; j++)
            {
                for (int i = 0; i < dstWidth; i++)
                {
                    int sourceX = (int)(((double)i) / xRatio);
                    int sourceY = (int)(((double)j) / yRatio);
                    resizedBuff[((j * dstWidth) + i) * 4] = srcBuffer[(sourceY * srcWidth + sourceX) * 4];
                    resizedBuff[((j * dstWidth) + i) * 4 + 1] = srcBuffer[(sourceY * srcWidth + sourceX) * 4 + 1];
                    resizedBuff[((j * dstWidth) + i) * 4 + 2] = srcBuffer[(sourceY * srcWidth + sourceX) * 4 + 2];

                    resizedBuff[((j * dstWidth) + i) * 4 + 3] = 0xff;
                }
            }

            return resizedBuff;
        }

        /// <summary>
        /// Uses the same sampling as ResizeRgbaBilinear, for one byte per pixel.
        /// </summary>
        private static byte[] ResizeGray8Bilinear(byte[] srcGray8Buffer, int srcWidth, int srcHeight, int dstWidth, int dstHeight)
        {
            byte[] resizedBuff = new byte[dstWidth * dstHeight];
            double xRatio = ((double)dstWidth) / srcWidth;
            double yRatio = ((double)dstHeight) / srcHeight;
            double interpolationVal;
            double fraction0;
            double fraction1;
            for (int j = 0; j < dstHeight; j++)
            {
                for (int i = 0; i < dstWidth; i++)
                {
                    double targetX = ((double)i) / xRatio;
                    double targetY = ((double)j) / yRatio;
                    int left = (int)(Math.Floor(((double)i) / xRatio));
                    int top = (int)(Math.Floor(((double)j) / yRatio));
                    int right = left >= (srcWidth - 1) ? left : left + 1;
                    int bottom = top < (srcHeight - 1) ? top + 1 : top;
                    fraction0 = targetX - left;
                    fraction1 = targetY - top;
                    interpolationVal = (
                                srcGray8Buffer[(top * srcWidth) + left] * (1 - fraction0) * (1 - fraction1) +
                                srcGray8Buffer[(top * srcWidth) + right] * (fraction0) * (1 - fraction1) +
                                srcGray8Buffer[(bottom * srcWidth) + left] * (1 - fraction0) * (fraction1) +
                                srcGray8Buffer[(bottom * srcWidth) + right] * (fraction0) * (fraction1));
                    resizedBuff[(j * dstWidth) + i] = (byte)(Math.Round(interpolationVal));
                }
            }
            return resizedBuff;
        }

        /// <summary>
        /// Bilinear resize of a 1-bit mask into one byte per pixel. Each of the four neighbours is
        /// read most significant bit first from rows of (srcWidth + 7) / 8 bytes and expanded to 0
        /// or 255 before weighting, so edges get intermediate values; halfway between a set and a
        /// clear bit gives 127.5, which rounds to 128.
        /// </summary>
        private static byte[] ResizeBitMaskBilinear(byte[] srcBuffer, int srcWidth, int srcHeight, int dstWidth, int dstHeight)
        {
            byte[] resizedBuff = new byte[dstWidth * dstHeight];
            double xRatio = ((double)dstWidth) / srcWidth;
            double yRatio = ((double)dstHeight) / srcHeight;

            int maskScanLenInBytes = (srcWidth + 7) / 8;
            for (int j = 0; j < dstHeight; j++)
            {
                for (int i = 0; i < dstWidth; i++)
                {
                    //source pixel position.
                    double targetX = ((double)i) / xRatio;
                    double targetY = ((double)j) / yRatio;

                    //left top pixel position.
                    int left = (int)(Math.Floor(((double)i) / xRatio));
                    int top = (int)(Math.Floor(((double)j) / yRatio));
                    int right = left >= (srcWidth - 1) ? left : left + 1;
                    int bottom = top < (srcHeight - 1) ? top + 1 : top;
                    double fraction0 = targetX - left;
                    double fraction1 = targetY - top;

                    //source pixel.
                    byte topLeft = srcBuffer[(top * maskScanLenInBytes) + (left / 8)];
                    topLeft = (byte)(0xFF * ((topLeft >> (7 - (left % 8))) & 0x01));

                    byte topRight = srcBuffer[(top * maskScanLenInBytes) + (right / 8)];
                    topRight = (byte)(0xFF * ((topRight >> (7 - (right % 8))) & 0x01));

                    byte bottomRight = srcBuffer[(bottom * maskScanLenInBytes) + (right / 8)];
                    bottomRight = (byte)(0xFF * ((bottomRight >> (7 - (right % 8))) & 0x01));

                    byte bottomLeft = srcBuffer[(bottom * maskScanLenInBytes) + (left / 8)];
                    bottomLeft = (byte)(0xFF * ((bottomLeft >> (7 - (left % 8))) & 0x01));

                    double interpolationVal = (topLeft * (1 - fraction0) * (1 - fraction1)
                         + topRight * (fraction0) * (1 - fraction1)
                         + bottomLeft * (1 - fraction0) * (fraction1)
                        + bottomRight * (fraction0) * (fraction1));
                    resizedBuff[(j * dstWidth) + i] = (byte)(Math.Round(interpolationVal));
                }
            }
            return resizedBuff;
        }

        /// <summary>
        /// Decodes a stream with JPEG data decoded, no mask lookup, not as a mask and with a null
        /// context, so none of the next-gen or rendering options apply.
        /// </summary>
        internal static PdfVisualImage InsertMethod(PdfCosStream lastFont)
        {
            return Decode(lastFont, true, false, false, null);
        }
    }
}
